using System;
using UnityEngine;

/// <summary>
/// EvilGui Label component. Bitmap font text renderer.
/// </summary>
public class EvilGuiLabel : EvilGuiComponent {
	public Material guiMaterial;
	public string text;
	public int fontSize;
	protected int oldFontSize;
	public EvilGuiFont font;	
	public float floatY;
	public float _fontScale = 1.0f;
	public float fontScale{
		get{return _fontScale;}
		set{setFontScale(value);}
	}
	
	protected Vector3[] vertex;
	protected Vector2[] uv;
	protected int[] faces;
	
	protected float sfactor;

	private Mesh mesh;

	
	private string oldText;
	private int tripos;
	private int facpos;
	private Vector3 posZero;
	private Vector3 startPos;
	private Vector3 size;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="EvilGuiLabel"/> class.
	/// </summary>
	public EvilGuiLabel ()
	{
	}

	/// <summary>
	/// Creates an EvilGuiLabel
	/// </summary>
	/// <returns> EvilGuiLabel</returns>
	/// <param name="name">Name.</param>
	/// <param name="text">Text.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public static EvilGuiLabel create(string name, string text, int x,int y){
		return create(name, text, x, y, null, Align.Top, Align.Left);
	}
	
	/// <summary>
	/// Creates an EvilGuiLabel
	/// </summary>
	/// <returns> EvilGuiLabel</returns>
	/// <param name="name">Name.</param>
	/// <param name="text">Text.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="parentComponent">Parent component.</param>
	public static EvilGuiLabel create(string name, string text, int x,int y, EvilGuiComponent parentComponent){
		return create(name, text, x, y, parentComponent, Align.Top, Align.Left);
	}
	
	/// <summary>
	/// Create an EvilGuiLabel.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="name">Name.</param>
	/// <param name="text">Text.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="parentComponent">Parent component.</param>
	/// <param name="verticalAlign">Vertical align.</param>
	/// <param name="horizontalAlign">Horizontal align.</param>
	public static EvilGuiLabel create(string name, string text, int x,int y, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign){
		EvilGui gui = EvilGui.instance();
		GameObject go = new GameObject();
		EvilGuiLabel cmp = go.AddComponent("EvilGuiLabel") as EvilGuiLabel;
		
		cmp.setName(name);
		
		go.AddComponent("MeshFilter");
		MeshRenderer meshr = go.AddComponent("MeshRenderer") as MeshRenderer;
		
		cmp.setSkin("Label"); // get a default label skin
		cmp.setText(text);

		cmp.InitGui(x,y,0,0,verticalAlign,horizontalAlign);
		cmp.evilgui = gui;
		cmp.gatherClicks = false;
		
		cmp.attachTransform = cmp.transform;
		cmp.register(parentComponent);
		
		cmp.attachTransform.Rotate(0,0,0);

		return cmp;
	}

	
	/// <summary>
	/// Raises the skin change event.
	/// </summary>
	/// <param name="skinName">Skin name.</param>
	public override void onSkinChange(string skinName){
		guiMaterial = skin.textMaterial;
		fontSize = Mathf.FloorToInt(skin.textFontSize * _fontScale);
		font = EvilGui.instance().getFont(skin.textFont);
		GetComponent<Renderer>().material = guiMaterial;
		GetComponent<Renderer>().material.SetTexture("_Diffuse", font.fontTexture);
		GetComponent<Renderer>().material.SetColor("_Color", skin.textColor);
		verticalAlign = skin.textVerticalAlign;
		horizontalAlign = skin.textHorizontalAlign;
		refresh();
	}
	
	/// <summary>
	/// Sets the alignment of the EvilGuiLabel ( text alignment within the EvilGuiLabel)
	/// </summary>
	/// <param name="_valign">Vertical align.</param>
	/// <param name="_halign">Horizontal align.</param>
	public void setAlignment(Align _valign, Align _halign){
		
		verticalAlign = _valign;
		horizontalAlign = _halign;
		refresh();
		
	}
	
	void Start () {
	}
	
	/// <summary>
	/// Sets the font scale.
	/// </summary>
	/// <param name="scale">font scale.</param>
	public void setFontScale(float scale){
		_fontScale = scale;
		fontSize = Mathf.FloorToInt(skin.textFontSize * _fontScale);
		refresh();
	}
	


	/// <summary>
	/// Raises the before component change event.
	/// </summary>
	public override void beforeComponentChange(){
		if(text == oldText && fontSize == oldFontSize) return;
		oldFontSize = fontSize;
		oldText = text;
		int quadCount = text.Length;
		
		vertex = new Vector3[quadCount * 4];
		faces = new int[quadCount * 6];
		uv = new Vector2[quadCount * 4];
		mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		
		int cursor_x = 0;
		int cursor_y = 0;
		int hmax=0;
		w = 0;
		
		sfactor = fontSize / font.getBaseSize();
		
		int nlines = text.Split('\n').Length;
		cursor_y = Mathf.RoundToInt(font.getBaseSize() * sfactor * nlines) + skin.textLineSpacing * nlines;
		vertex = new Vector3[text.Length*4];
		faces = new int[text.Length*6];
		uv = new Vector2[text.Length*4];
		
		
		for(int i=0; i < text.Length; i++){
			EvilGuiChar ch = font.getChar(text[i].ToString());
			if(text[i] == '\n'){
				cursor_x = 0;
				cursor_y -= Mathf.RoundToInt(font.getBaseSize()*sfactor) + skin.textLineSpacing;
				hmax = 0;
				} else if(text[i] == ' '){
					cursor_x += Mathf.RoundToInt(font.getBaseSize()*0.3f*sfactor) + skin.textKerning;
				} else {
					buildCharQuad(cursor_x, cursor_y, ch, i);
					cursor_x += Mathf.RoundToInt(ch.width * sfactor) + skin.textKerning;
					}
			hmax = Mathf.Max(new int[]{hmax,Mathf.RoundToInt(ch.height * sfactor) + Mathf.RoundToInt(ch.yoffset * sfactor), fontSize});
			w = Mathf.Max(w, Mathf.Max(cursor_x,Mathf.RoundToInt(ch.width * sfactor) + skin.textKerning));
			}
			h = Mathf.RoundToInt(font.getBaseSize() * sfactor * nlines) + skin.textLineSpacing * nlines;
		mesh.vertices = vertex;
		mesh.uv = uv;
		mesh.triangles = faces;
		
		mesh.name = this.name;
		}
	
	private void buildCharQuad(int x, int y, EvilGuiChar ch, int pos){
		tripos = 4*pos;
		facpos = 6*pos;
		
		posZero = Map2D(0,0);
		startPos = Map2D(x,y - Mathf.RoundToInt(ch.height * sfactor) - Mathf.RoundToInt(ch.yoffset * sfactor)) - posZero;
		size = Map2D(Mathf.RoundToInt(ch.width * sfactor), Mathf.RoundToInt(ch.height * sfactor)) - posZero;
		vertex[tripos] = new Vector3(startPos.x, 0, startPos.z);
		vertex[tripos+1] = new Vector3(startPos.x+size.x,0,startPos.z);
		vertex[tripos+2] = new Vector3(startPos.x,0,startPos.z + size.z);
		vertex[tripos+3] = new Vector3(startPos.x + size.x,0,startPos.z + size.z);

		faces[facpos] = tripos;
		faces[facpos+1] = tripos+1;
		faces[facpos+2] = tripos+3;
		faces[facpos+3] = tripos;
		faces[facpos+4] = tripos+3;
		faces[facpos+5] = tripos+2;
		
		uv[tripos] = ch.uv3;
		uv[tripos+1] = ch.uv4;
		uv[tripos+2] = ch.uv1;
		uv[tripos+3] = ch.uv2;
		}
	
	
	public override void onComponentChange(){
	}
	
	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name="_text">_text.</param>
	public void setText(string _text){
		text = _text;
		changed = true;
		}
	
	/// <summary>
	/// Sets the size of the font.
	/// </summary>
	/// <param name="size">Font size.</param>
	public void setFontSize(int size){
		fontSize = Mathf.RoundToInt(size * _fontScale);
		refresh();
	}
	
	/// <summary>
	/// Sets the color of the text.
	/// </summary>
	/// <param name="_color">_color.</param>
	public void setColor(Color _color){
		GetComponent<Renderer>().material.color = _color;
	}

}
