/*
 * Builds a test of three nested panels, each placed at 100,100 inside its parent, then sets clip
 * areas on the two outer panels.
 */
using UnityEngine;


using ZallaDex.Timers;
using ZallaDex.InputManagemet;

public class GuiSetup : MonoBehaviour {
	
	EvilGuiLabel title_label;
	EvilGuiButton first_button;
	
	void Start () {
		EvilGuiPanel testPanel0 = EvilGuiPanel.create("Test.Panel0", 0,0,400,400,null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
		EvilGuiPanel testPanel1 = EvilGuiPanel.create("Test.Panel1", 100,100,200,200,testPanel0, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
		EvilGuiPanel testPanel2 = EvilGuiPanel.create("Test.Panel2", 100,100,100,100,testPanel1, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
		testPanel1.setClipArea(50,50,100,100);
		testPanel0.setClipArea(50,50,300,300);
	}

	public void setup1() {
	}

	void Update() {
	}
}
