/*
 * Single-bar variant of the player status display, made of a background, a fill panel and a frame.
 * create builds and skins the three panels and sets a fixed 256x128 size. setHealth turns a
 * fraction into the fill panel's width.
 */
using UnityEngine;

public class SimpleEnergyBar : EvilGuiComponent
{
    public static int barSize = 166;

    // creation routines
    public static SimpleEnergyBar create(string name, int x, int y)
    {
        return create(
            name, x, y,
            null,
            EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
    }
    public static SimpleEnergyBar create(string name, int x, int y, EvilGuiComponent parentComponent)
    {
        return create(
            name, x, y,
            parentComponent,
            EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
    }
    public static SimpleEnergyBar create(
        string name, int x, int y,
        EvilGuiComponent parentComponent,
        EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
    {
        GameObject go = new GameObject();
        EvilGui evilgui = EvilGui.instance();

        SimpleEnergyBar gui = go.AddComponent("SimpleEnergyBar") as SimpleEnergyBar;
        gui.attachTransform = gui.transform;
        gui.setName(name);
        gui.register(parentComponent);

        // The panel widths read EvilGuiPlayerStatus.barSize, while the x offset here and setHealth
        // read this class's barSize. Both are 166, so the fill at full matches the background.
        gui.energyBarBG = EvilGuiPanel.create(name + "_energyBarBG", barSize + 16, 19, EvilGuiPlayerStatus.barSize, 32, gui);
        // Middle-left alignment keeps the fill pinned to the left edge as setHealth narrows it.
        gui.energyBar = EvilGuiPanel.create(name + "_energyBar", 0, 0, EvilGuiPlayerStatus.barSize, 32, gui.energyBarBG, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
        // The frame is 32 wider than the bar and centred on it. It is raised five zorder steps
        // from its initial value.
        EvilGuiPanel eframe = EvilGuiPanel.create(name + "_energyBar_Frame", 0, 0, EvilGuiPlayerStatus.barSize + 32, 64, gui.energyBarBG, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
        eframe.setSkin("BarFrameSimple");
        eframe.zorder += 5;

        gui.energyBarBG.setSkin("HealthBar_BG_enemy");
        gui.energyBar.setSkin("HealthBar_enemy");

        gui.w = 256; gui.h = 128;
        gui.x = x; gui.y = y;
        gui.verticalAlign = verticalAlign;
        gui.horizontalAlign = horizontalAlign;
        gui.masterComponent = gui;
        gui.evilgui = evilgui;

        return gui;
    }

    public EvilGuiPanel energyBar;
    public EvilGuiPanel energyBarBG;


    public void setHealth(float _health)
    {
        // Rounds up and clamps to 1..166. For example, 0.25 gives ceil(41.5) = 42, and 0 gives 1.
        int health = Mathf.CeilToInt(_health * barSize);
        health = Mathf.Clamp(health, 1, barSize);
        energyBar.w = health;
    }
    public override void onSkinChange(string skinName)
    {
    }

}
