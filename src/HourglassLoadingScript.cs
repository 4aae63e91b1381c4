/*
 * Shows a loading icon while the object exists. OnGUI draws the optional texture in a centred
 * 128-pixel square, and when an EvilGui instance exists an EvilGui image is also created, then
 * removed in OnDestroy. The object's own renderer is hidden.
 */
using UnityEngine;

using PelveTec.AdventureEngine;

public class HourglassLoadingScript : MonoBehaviour
{
	EvilGuiImage hglass;
	public Texture texture;
	Rect rect;
	
	void Start ()
	{
		// Computed once at Start, so a later resize does not re-centre it; for 1024x768 this gives
		// x 448 and y 320.
		rect = new Rect(Screen.width/2-64, Screen.height/2-64, 128, 128);
		
		renderer.enabled = false;
		
		if (EvilGui.instance() == false)
			return;
		
		hglass = EvilGuiImage.create("LOADING.hourglass", ResourcesManager.Self.LoadGUICommonTexture("loadingIcon"), 0, 0, 128, 128, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle); 
		// The render queue and zorder both get the same value.
		hglass.renderer.material.renderQueue = hglass.zorder = 90000;
		hglass.drawComponent(true);
		hglass.refresh(); //needed to refresh rtt parameters and so on
	}
	
	void OnDestroy()
	{
		if (hglass != null)
		{
			EvilGui.instance().destroyGuiComponent("LOADING", "hourglass");
			hglass = null;
		}
	}
	
	void OnGUI()
	{
		if (texture != null)
		{
			GUI.DrawTexture(rect, texture);
		}
	}
	
}
