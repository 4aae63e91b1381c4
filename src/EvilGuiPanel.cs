/*
 * EvilGui panel: a skinned rectangle. It draws the skin's panel texture over w x h pixels, the
 * panelBorderSize pixels of each edge kept unstretched, tinted with the skin's panelColor.
 * Components created with a panel as parent are placed inside it and clipped to the area given to
 * setClipArea. A panel takes no clicks of its own (the full-screen fade panel of a new game stays
 * over the scene); one that registers a mouse delegate does.
 */
using UnityEngine;

/// <summary>
/// EvilGui panel component. Skinned rectangle holding child components.
/// </summary>
public class EvilGuiPanel : EvilGuiComponent {
	public Material guiMaterial;

	protected Vector3[] vertex;
	protected Vector2[] uv;
	protected int[] faces;

	/// <summary>
	/// Creates a panel.
	/// </summary>
	/// <returns>The panel.</returns>
	/// <param name="name">Name.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	public static EvilGuiPanel create(string name, int x, int y, int w, int h){
		return create(name, x, y, w, h, null, Align.Top, Align.Left);
	}

	/// <summary>
	/// Creates a panel.
	/// </summary>
	/// <returns>The panel.</returns>
	/// <param name="name">Name.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="parentComponent">Parent component.</param>
	public static EvilGuiPanel create(string name, int x, int y, int w, int h, EvilGuiComponent parentComponent){
		return create(name, x, y, w, h, parentComponent, Align.Top, Align.Left);
	}

	/// <summary>
	/// Creates a panel.
	/// </summary>
	/// <returns>The panel.</returns>
	/// <param name="name">Name.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	/// <param name="parentComponent">Parent component.</param>
	/// <param name="verticalAlign">Vertical align.</param>
	/// <param name="horizontalAlign">Horizontal align.</param>
	public static EvilGuiPanel create(string name, int x, int y, int w, int h, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign){
		EvilGui gui = EvilGui.instance();
		GameObject go = new GameObject();
		EvilGuiPanel cmp = go.AddComponent("EvilGuiPanel") as EvilGuiPanel;
		cmp.setName(name);
		cmp.attachTransform = cmp.transform;
		cmp.register(parentComponent);

		go.AddComponent("MeshFilter");
		go.AddComponent("MeshRenderer");

		cmp.InitGui(x, y, w, h, verticalAlign, horizontalAlign);
		cmp.evilgui = gui;
		cmp.setSkin("Panel");
		cmp.gatherClicks = false;

		cmp.transform.Rotate(0,0,0);
		return cmp;
	}

	public override void onSkinChange(string skinName){
		if(skin == null) return;
		guiMaterial = skin.panelMaterial;
		GetComponent<Renderer>().material = guiMaterial;
		GetComponent<Renderer>().material.SetTexture("_Diffuse", skin.panelTexture);
		GetComponent<Renderer>().material.SetColor("_Color", skin.panelColor);
		refresh();
	}

	/// <summary>
	/// Builds the panel mesh: 3 x 3 quads, the corner ones panelBorderSize pixels wide.
	/// </summary>
	public override void beforeComponentChange(){
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();

		int border = 0;
		float uBorder = 0.0f;
		float vBorder = 0.0f;
		if(skin != null && skin.panelTexture != null && skin.panelBorderSize > 0){
			border = Mathf.Min(skin.panelBorderSize, Mathf.Min(w, h) / 2);
			uBorder = (float)border / skin.panelTexture.width;
			vBorder = (float)border / skin.panelTexture.height;
		}
		int[] px = new int[]{0, border, w - border, w};
		int[] py = new int[]{0, border, h - border, h};
		float[] pu = new float[]{0.0f, uBorder, 1.0f - uBorder, 1.0f};
		float[] pv = new float[]{0.0f, vBorder, 1.0f - vBorder, 1.0f};

		vertex = new Vector3[16];
		uv = new Vector2[16];
		faces = new int[54];

		Vector3 posZero = Map2D(0,0);
		for(int j = 0; j < 4; j++){
			for(int i = 0; i < 4; i++){
				Vector3 pos = Map2D(px[i], py[j]) - posZero;
				vertex[j * 4 + i] = new Vector3(pos.x, 0, pos.z);
				uv[j * 4 + i] = new Vector2(pu[i], pv[j]);
			}
		}
		int facpos = 0;
		for(int j = 0; j < 3; j++){
			for(int i = 0; i < 3; i++){
				int v = j * 4 + i;
				faces[facpos++] = v;
				faces[facpos++] = v + 1;
				faces[facpos++] = v + 5;
				faces[facpos++] = v;
				faces[facpos++] = v + 5;
				faces[facpos++] = v + 4;
			}
		}

		mesh.vertices = vertex;
		mesh.uv = uv;
		mesh.triangles = faces;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}

	public override void onComponentChange(){
	}

	/// <summary>
	/// Sets the tint color of the panel.
	/// </summary>
	/// <param name="_color">_color.</param>
	public void setColor(Color _color){
		GetComponent<Renderer>().material.color = _color;
	}

}
