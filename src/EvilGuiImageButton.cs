using UnityEngine;

/// <summary>
/// EvilGui image button control.
/// </summary>
public class EvilGuiImageButton : EvilGuiComponent {
	public EvilGuiPanel panelScript;
	public EvilGuiImage imageScript;
	public EvilGuiImage imageScriptOver;
	
	public static Vector2 frameOffset = new Vector2(0,0);
	/// <summary>
	/// Initializes a new instance of the <see cref="EvilGuiImageButton"/> class.
	/// </summary>
	public EvilGuiImageButton ()
	{
	}
	
	/// <summary>
	/// Creates a image button control.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="name">Name.</param>
	/// <param name="image">Image.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="imgw">Img width.</param>
	/// <param name="imgh">Img height.</param>
	public static EvilGuiImageButton create(string name, Texture2D image, int x, int y, int w, int h, int imgw, int imgh){
		return create(name, image, x, y, w, h, imgw, imgh, null, Align.Top, Align.Left);
	}
	
	/// <summary>
	/// Creates a image button control.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="name">Name.</param>
	/// <param name="image">Image.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="imgw">Img width.</param>
	/// <param name="imgh">Img height.</param>
	/// <param name="parentComponent">Parent component.</param>
	public static EvilGuiImageButton create(string name, Texture2D image, int x, int y, int w, int h, int imgw, int imgh, EvilGuiComponent parentComponent){
		return create(name, image, x, y, w, h, imgw, imgh, parentComponent, Align.Top, Align.Left);
	}
	
	/// <summary>
	/// Creates a image button control.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="name">Name.</param>
	/// <param name="image">Image.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="imgw">Img width.</param>
	/// <param name="imgh">Img height.</param>
	/// <param name="parentComponent">Parent component.</param>
	/// <param name="verticalAlign">Vertical align.</param>
	/// <param name="horizontalAlign">Horizontal align.</param>
	public static EvilGuiImageButton create(string name, Texture2D image, int x, int y, int w, int h, int imgw, int imgh, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign){
		GameObject go = new GameObject();
		EvilGui gui = EvilGui.instance();
		EvilGuiImageButton cmp = go.AddComponent("EvilGuiImageButton") as EvilGuiImageButton;
		cmp.setName(name);
		cmp.attachTransform = cmp.transform;
		cmp.register(parentComponent);
		
		//retrieve default skin for this component
		EvilGuiSkin skin = gui.getSkin("ImageButton");
		
		cmp.panelScript = EvilGuiPanel.create(name+"_frame", (int)frameOffset.x, (int)frameOffset.y, w, h, cmp, Align.Top, Align.Left);
		cmp.imageScript = EvilGuiImage.create(name+"_image", image, skin.imageHorizontalPadding, skin.imageVerticalPadding, imgw, imgh, cmp.panelScript, skin.imageVerticalAlign, skin.imageHorizontalAlign);
		cmp.imageScriptOver = EvilGuiImage.create(name+"_label", image, skin.imageHorizontalPadding, skin.imageVerticalPadding, imgw, imgh, cmp.panelScript, skin.imageVerticalAlign, skin.imageHorizontalAlign);
		
		cmp.imageScriptOver.setColor(new Color(1,1,1,0));
		
        cmp.w = w;
        cmp.h = h;
        cmp.x = x;
        cmp.y = y;
        
        cmp.verticalAlign = verticalAlign;
        cmp.horizontalAlign = horizontalAlign;
        cmp.setSkin("ImageButton");
        
        cmp.panelScript.gatherClicks = false;
        
        cmp.masterComponent = cmp.panelScript;
        
		cmp.evilgui = gui;
        return cmp;

	}

	
	public override void onSkinChange(string skinName){
		
		imageScript.setSkin(skinName);
		panelScript.setSkin(skinName);
	}
	

	/// <summary>
	/// Sets the color of the overlay image.
	/// </summary>
	/// <param name="_color">_color.</param>
	public void setColorOver(Color _color){
		imageScriptOver.setColor(_color);
	}
	
	/// <summary>
	/// Sets the overlay image.
	/// </summary>
	/// <param name="texture">Texture.</param>
	public void setTextureOver(Texture2D texture){
		imageScriptOver.GetComponent<Renderer>().material.SetTexture("_Diffuse", texture);
	}
	
	/// <summary>
	/// Sets the color of the base image.
	/// </summary>
	/// <param name="_color">_color.</param>
	public void setColorBase(Color _color){
		imageScript.setColor(_color);
	}
	
	/// <summary>
	/// Sets the base image.
	/// </summary>
	/// <param name="texture">Texture.</param>
	public void setColorBase(Texture2D texture){
		imageScript.GetComponent<Renderer>().material.SetTexture("_Diffuse", texture);
	}

}
