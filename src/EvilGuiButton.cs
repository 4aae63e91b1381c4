/*
 * Builds a button from a frame panel with a text label inside it, both named after the button.
 * create positions the label from the "Button" skin's padding and alignment. It then looks up both
 * children by "guiID.name_frame" and "guiID.name_label" before applying the skin. The frame
 * becomes the master component, with its own click gathering turned off. onSkinChange and
 * onComponentChange push the button's skin and size down to the children.
 */
using UnityEngine;

public class EvilGuiButton : EvilGuiComponent
{
	public EvilGuiPanel panelScript;
	public EvilGuiLabel labelScript;
	
	#region factory methods

	// full create
	public static EvilGuiButton create(string name, string btntext, int x, int y, int w, int h)
	{
		return (EvilGuiButton.create (name, btntext, x, y, w, h, null,EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left));
	}
	
	public static EvilGuiButton create(string name, string btntext, int x, int y, int w, int h, EvilGuiComponent parentComponent)
	{
		return (EvilGuiButton.create (name, btntext, x, y, w, h, parentComponent, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left));
	}
	
	// state creation
	public static EvilGuiButton create(string name, string btntext, int x, int y, int w, int h,EvilGuiComponent parentComponent, EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
	{
		GameObject go = new GameObject ();
		EvilGui evilgui = EvilGui.instance ();
		
		EvilGuiButton gui = go.AddComponent("EvilGuiButton") as EvilGuiButton;
		gui.setName (name);
		gui.attachTransform = gui.transform;
		gui.register (parentComponent);
		
		// The skin is read here only to seed the label's padding offset and alignment before the
		// button's own skin is set.
		EvilGuiSkin skin = evilgui.getSkin ("Button");
		gui.panelScript = EvilGuiPanel.create (name + "_frame", 0, 0, w, h, gui,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
		gui.labelScript = EvilGuiLabel.create (name + "_label", btntext, skin.textHorizontalPadding, skin.textVerticalPadding, gui.panelScript, skin.textVerticalAlign, skin.textHorizontalAlign);

		gui.w = w;
		gui.h = h;
		gui.x = x;
		gui.y = y;
		gui.verticalAlign = verticalAlign;
		gui.horizontalAlign = horizontalAlign;
		
			
		// The children are fetched back by their registered names, which start with this button's
		// guiID.
		gui.panelScript = EvilGui.instance ().getComponent (gui.guiID + "." + gui.name + "_frame") as EvilGuiPanel;
		gui.labelScript = EvilGui.instance ().getComponent (gui.guiID + "." + gui.name + "_label") as EvilGuiLabel;
		// onSkinChange dereferences labelScript and panelScript, so both must be assigned before
		// any skin change reaches it.
		gui.setSkin ("Button");
		gui.panelScript.gatherClicks = false;
		gui.masterComponent = gui.panelScript;
		gui.evilgui = evilgui;
			
		return gui;
	}
	#endregion

	/// <summary>
	/// The label is moved to the new skin's padding before reskinning, so a skin with different
	/// padding also repositions the text.
	/// </summary>
	public override void onSkinChange(string skinName)
	{
		labelScript.x = skin.textHorizontalPadding;
		labelScript.y = skin.textVerticalPadding;
		labelScript.setSkin (skinName);
		panelScript.setSkin(skinName);
	}
	public override void onComponentChange()
	{
		// panelScript is false while unassigned or destroyed, which skips calls that arrive before
		// create has built the frame.
		if (panelScript)
		{
			panelScript.w = w;
			panelScript.h = h;
			labelScript.refresh();
		}
	}
}
