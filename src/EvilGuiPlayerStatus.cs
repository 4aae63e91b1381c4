/*
 * Displays a health bar and an energy bar side by side. Each bar has a background panel, a fill
 * panel inside it and a frame, with a name label and a multiplier label above it. create builds
 * all children, applies their skins and gives the component a fixed 256x128 size. setHealth and
 * setPower map a fraction to the fill panel's pixel width. The setShip and setSpecial methods
 * rewrite the labels.
 */
using UnityEngine;

public class EvilGuiPlayerStatus : EvilGuiComponent
{
    /// <summary>
    /// barSize is the fill width in pixels at full value. SimpleEnergyBar also reads this value for
    /// its panel widths.
    /// </summary>
    public static int barSize = 166;

    // creation routines
    
    public static EvilGuiPlayerStatus create(string name, int x, int y)
    {
        return create(
            name, x, y,
            null,
            EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
    }
    public static EvilGuiPlayerStatus create(string name, int x, int y, EvilGuiComponent parentComponent)
    {
        return create(
            name, x, y,
            parentComponent,
            EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
    }
    public static EvilGuiPlayerStatus create(
        string name, int x, int y,
        EvilGuiComponent parentComponent,
        EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
    {
        GameObject go = new GameObject();
        EvilGui evilgui = EvilGui.instance();

        EvilGuiPlayerStatus gui = go.AddComponent("EvilGuiPlayerStatus") as EvilGuiPlayerStatus;
        gui.attachTransform = gui.transform;
        gui.setName(name);
        gui.register(parentComponent);

        // The energy background sits at x = barSize + 16 = 182 and y = 19, beside the health
        // background at 0,0.
        gui.energyBarBG = EvilGuiPanel.create(name + "_energyBarBG", barSize + 16, 19, barSize, 64, gui);
        gui.energyBar = EvilGuiPanel.create(name + "_energyBar", 0, 0, barSize, 64, gui.energyBarBG);
        // The frame is 40 wider than the bar and 128 tall, centred on the background. It is raised
        // five zorder steps from its initial value.
        EvilGuiPanel eframe = EvilGuiPanel.create(name + "_energyBar_Frame", 0, 0, barSize + 40, 128, gui.energyBarBG, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
        eframe.setSkin("BarFrame");
        eframe.zorder += 5;

        gui.healthBarBG = EvilGuiPanel.create(name + "_healthBarBG", 0, 0, barSize, 64, gui);
        gui.healthBar = EvilGuiPanel.create(name + "_healthBar", 0, 0, barSize, 64, gui.healthBarBG);
        EvilGuiPanel hframe = EvilGuiPanel.create(name + "_healthBar_Frame",0, 0, barSize + 40, 128, gui.healthBarBG,EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
        hframe.setSkin("BarFrame");
        hframe.zorder += 5;


        // Skins are applied once every panel exists.
        gui.healthBarBG.setSkin("HealthBar_BG");
        gui.healthBar.setSkin("HealthBar");
        gui.energyBarBG.setSkin("PowerBar_BG");
        gui.energyBar.setSkin("PowerBar");

        // The labels anchor top-right on their bar's background. A negative y lifts them above the
        // bar, and "---" and "x2" show until the setters are called.
        gui.shipName = EvilGuiLabel.create(name + "_shipname", "---", 30, -11, gui.healthBarBG, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);
        gui.shipName.setSkin("karnivore16");
        gui.shipName.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);

        gui.healthMul = EvilGuiLabel.create(name + "_hmul", "x2", -17, -28, gui.healthBarBG, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);
        gui.healthMul.setSkin("karnivore32");
        gui.healthMul.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);

        gui.specialName = EvilGuiLabel.create(name + "_specialname", "---", 30, -11, gui.energyBarBG, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);
        gui.specialName.setSkin("karnivore16");
        gui.specialName.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);

        gui.specialMul = EvilGuiLabel.create(name + "_smul", "x2", -17, -28, gui.energyBarBG, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);
        gui.specialMul.setSkin("karnivore32");
        gui.specialMul.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);

        gui.w = 256; gui.h = 128;
        gui.x = x;gui.y = y;
        gui.verticalAlign = verticalAlign;
        gui.horizontalAlign = horizontalAlign;
        gui.masterComponent = gui;
        gui.evilgui = evilgui;

        return gui;
    }

    public EvilGuiPanel energyBar;
    public EvilGuiPanel energyBarBG;
    public EvilGuiPanel healthBar;
    public EvilGuiPanel healthBarBG;
    private EvilGuiLabel shipName;
    private EvilGuiLabel specialName;
    private EvilGuiLabel healthMul;
    private EvilGuiLabel specialMul;


    public void setShipName(string name) {shipName.setText(name);}
    public void setSpecialName(string name) { specialName.setText(name); }
    /// <summary>
    /// The count is prefixed with "x", so 3 shows as "x3".
    /// </summary>
    public void setShipNum(int num) {healthMul.setText("x" + num);}
    public void setSpecialNum(int num) {specialMul.setText("x" + num);}
	public void setPower(float _energy)
	{
		// The fraction is rounded up, then clamped so the fill never drops below 1 pixel. For
		// example, 0.5 gives 83, 0.501 gives 84, 0 or a negative value gives 1, and 1.2 is clamped
		// from 200 to 166.
		int energy = Mathf.CeilToInt(_energy * barSize);
		energy = Mathf.Clamp(energy, 1, barSize);
		energyBar.w = energy;
	}
	public void setHealth(float _health)
	{
		// Uses the same mapping as setPower, applied to the health fill.
		int health = Mathf.CeilToInt(_health * barSize);
		health = Mathf.Clamp(health, 1, barSize);
		healthBar.w = health;
	}

    public override void onSkinChange(string skinName)
    {
    }
   
}
