/*
 * Serializable appearance settings for panels, labels, buttons, images and modal windows, grouped
 * by the component kind that reads them.
 */
using UnityEngine;

[System.Serializable]
public class EvilGuiSkin
{
	/// <summary>
	/// Key used by EvilGui.getSkin; if two skins share it, the one loaded last wins.
	/// </summary>
	public string skinName;
	
	// Panel
	public Texture2D panelTexture;
	public Material panelMaterial;
	
	public int panelBorderSize;
	public Color panelColor;
	
	public int rectXoffset;
	public int rectYOffset;
	
	// Label
	public Material textMaterial;
	public string textFont;
	public int textFontSize;
	public int textLineSpacing;
	public int textKerning;
	public Color textColor;
	public int textVerticalPadding;
	public int textHorizontalPadding;
	public EvilGuiComponent.Align textVerticalAlign;
	public EvilGuiComponent.Align textHorizontalAlign;
	
	// Button
	public GameObject clickedSoundDown;
	public GameObject clickedSoundUp;
	public GameObject hoverSound;
	
	// Image
	public int imageVerticalPadding;
	public int imageHorizontalPadding;
	public EvilGuiComponent.Align imageVerticalAlign;
	public EvilGuiComponent.Align imageHorizontalAlign;
	
	// Window Modal
	public Texture2D windowModalBackground;

	public Material imageMaterial;

	public EvilGuiSkin()
	{}
	
	public EvilGuiSkin(string _skinName)
	{
		skinName = _skinName;
	}
}
