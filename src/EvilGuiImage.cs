using UnityEngine;

/// <summary>
/// EvilGui image component. Basic unlit image component
/// </summary>
public class EvilGuiImage : EvilGuiComponent {
	public Material guiMaterial;
	public Texture guiImage;

	protected Vector3[] vertex;
	protected Vector2[] uv;
	protected int[] faces;
	protected float sfactor;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="EvilGuiImage"/> class.
	/// </summary>
	public EvilGuiImage ()
	{
	}
	
	/// <summary>
	/// Creates a new texture.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="name">Name.</param>
	/// <param name="image">Image.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	public static EvilGuiImage create(string name, Texture image, int x, int y, int w, int h){
		return create(name, image, x, y, w, h, null, Align.Top, Align.Left);
	}
	
	/// <summary>
	/// Creates a new texture.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="name">Name.</param>
	/// <param name="image">Image.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="parentComponent">Parent component.</param>
	public static EvilGuiImage create(string name, Texture image, int x, int y, int w, int h, EvilGuiComponent parentComponent){
		return create(name, image, x, y, w, h, parentComponent, Align.Top, Align.Left);
	}
	
	/// <summary>
	/// Creates a new texture.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="name">Name.</param>
	/// <param name="image">Image.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="parentComponent">Parent component.</param>
	/// <param name="verticalAlign">Vertical align.</param>
	/// <param name="horizontalAlign">Horizontal align.</param>
	public static EvilGuiImage create(string name, Texture image, int x, int y, int w, int h, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign){
		EvilGui gui = EvilGui.instance();
		GameObject go = new GameObject();
		EvilGuiImage cmp = go.AddComponent("EvilGuiImage") as EvilGuiImage;
		cmp.setName(name);
		cmp.attachTransform = cmp.transform;
		cmp.register(parentComponent);
		
		go.AddComponent("MeshFilter");
		MeshRenderer meshr = go.AddComponent("MeshRenderer") as MeshRenderer;
		
		cmp.guiImage = image;
		cmp.setSkin("Image");
		
		cmp.InitGui(x, y, w, h, verticalAlign, horizontalAlign);
		cmp.evilgui = gui;
		cmp.gatherClicks = false;
		
		cmp.transform.Rotate(0,0,0);
		return cmp;
	}
	

	
	public override void onSkinChange(string skinName){
		guiMaterial = skin.imageMaterial;
		GetComponent<Renderer>().material = guiMaterial;
		GetComponent<Renderer>().material.SetTexture("_Diffuse", guiImage);
		refresh();
	}
	
	void Start () {
	}
	
	public override void beforeComponentChange(){
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		vertex = new Vector3[4];
		faces = new int[6];
		uv = new Vector2[4];
		
		Vector3 size = Map2D(x+w,y+h) - Map2D(x,y);
		vertex[0] = new Vector3 (0, 0, 0);
		vertex[1] = new Vector3 (size.x, 0, 0);
		vertex[2] = new Vector3 (0, 0, size.z);
		vertex[3] = new Vector3 (size.x, 0, size.z);
		
		faces[0] = 0;
		faces[1] = 1;
		faces[2] = 3;
		faces[3] = 0;
		faces[4] = 3;
		faces[5] = 2;
		
		uv[0] = new Vector2(0,0);
		uv[1] = new Vector2(1,0);
		uv[2] = new Vector2(0,1);
		uv[3] = new Vector2(1,1);

		mesh.vertices = vertex;
		mesh.uv = uv;
		mesh.triangles = faces;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}
	
	public override void onComponentChange(){
	}
	
	/// <summary>
	/// Sets the image displayed by the component.
	/// </summary>
	/// <param name="image">Texture to display.</param>
	public void setImage(Texture2D image){
		guiImage = image;
		GetComponent<Renderer>().material.SetTexture("_Diffuse", guiImage);
		refresh();
	}
	
	/// <summary>
	/// Sets the color of the image tint.
	/// </summary>
	/// <param name="_color">_color.</param>
	public void setColor(Color _color){
		GetComponent<Renderer>().material.color = _color;
	}

}
