/*
 * Shared machinery of a page mesh: a 24 by 24 grid of VerletPoint objects joined by VerletStick
 * links, drawn through a generated plane mesh and textured from BookFlip.texturePath. Start builds
 * the grid, or keeps points already copied in by CopyFrom, then calls the Initialize hook.
 * Subclasses move the points, UpdateRilegatura pins the binding row and UpdateGeom copies every
 * point into the mesh. SetShowedIndex picks the texture for a page number and side letter.
 */
using UnityEngine;

public class PageFlipBaseScript : MonoBehaviour
{
	protected const int ROWS = 24;

	protected const int COLS = 24;

	public int Side = 1;

	/// <summary>
	/// Index of the last grid point, 24 * 24 - 1.
	/// </summary>
	protected int lastVertex = 575;

	protected float pageWidth = 6f;

	protected float pageHeight = 10f;

	public string TextureName = "texture";

	public VerletPoint[] points;

	public VerletStick[] sticks;

	protected Renderer renderer;

	protected Material material;

	protected float mx;
	protected float my;

	public float pageAngle;

	protected float pageH;

	protected MeshFilter meshFilter;

	public Mesh mesh;

	protected PlaneMesh planeMesh;

	/// <summary>
	/// Copy of vertex 560 (lastVertex - 15) with x multiplied by Side, refreshed by UpdateGeom.
	/// </summary>
	public Vector3 HandlerVertex;

	public int FrontIndex;

	public int BackIndex;

	public int ShowedIndex;

	public string hardCodedPath
	{
		get
		{
			return BookFlip.texturePath;
		}
	}

	public void Start()
	{
		CreateStandardGeom();

		Initialize();
	}

	public virtual void Initialize()
	{

	}

	public void CreateStandardGeom()
	{
		// Points set earlier by CopyFrom are kept; only the mesh is built.
		if (points != null)
		{
			CreateForcedGeom();
			return;
		}
		CreatePlaneGeom();
		points = new VerletPoint[ROWS * COLS];
		// 1104 slots: 24 rows of 23 horizontal links plus 23 rows of 24 vertical links, which
		// fills the array exactly.
		sticks = new VerletStick[ROWS * 46];
		int st = 0;
		for (int y = 0; y < ROWS; y++)
		{
			for (int x = 0; x < COLS; x++)
			{
				// Outer y sets the x coordinate, 96 to 234 in steps of 6; inner x sets y, -110 to
				// 120 in steps of 10.
				points[y * ROWS + x] = new VerletPoint(240f - (y - COLS) * -pageWidth, 120f - ((x - COLS) + 1) * -pageHeight, 0f);
				if (x > 0)
				{
					sticks[st++] = new VerletStick(points[y * ROWS + x - 1], points[y * ROWS + x]);
				}
				if (y > 0)
				{
					sticks[st++] = new VerletStick(points[y * ROWS + x], points[(y - 1) * ROWS + x]);
				}
			}
		}
	}

	public void CreateForcedGeom()
	{
		if (points == null)
		{
			return;
		}
		CreatePlaneGeom();
	}

	protected void CreatePlaneGeom()
	{
		GameObject gameObject = base.gameObject;
		mesh = new Mesh();
		meshFilter = (gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter);
		planeMesh = new PlaneMesh(COLS, ROWS);
		planeMesh.ApplyToMesh(mesh);
		meshFilter.mesh = mesh;
		renderer = (gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer);
		material = GetMaterial();
		material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		// Before this, material is null and SetTexture(name, postFix) returns early, so the name
		// stored until now is loaded here.
		SetTexture(TextureName);
	}

	protected virtual Material GetMaterial()
	{
		return new Material(Shader.Find("Transparent/Cutout/BookFlip"));
	}

	public void SetTexture(string name, string postFix)
	{
		if (material == null)
		{
			return;
		}
		// Skips the reload when the combined name is unchanged, as on each frame the dynamic page
		// rechecks its face.
		if (TextureName == (name + postFix))
		{
			return;
		}
		TextureName = name + postFix;
		material.mainTexture = (Resources.Load(TextureName) as Texture2D);
		renderer.material = material;
	}

	/// <summary>
	/// Always reloads and needs material to exist already.
	/// </summary>
	public void SetTexture(string textureName)
	{
		TextureName = textureName;
		material.mainTexture = (Resources.Load(TextureName) as Texture2D);
		renderer.material = material;
	}

	public void SetFrontIndex(int index_)
	{
		FrontIndex = index_;
	}

	public void SetBackIndex(int index_)
	{
		BackIndex = index_;
	}

	/// <summary>
	/// Builds e.g. path + texture3 with postFix a; when empty, textureEmpty with no letter.
	/// TextureName is written after SetTexture so the name survives while no material exists.
	/// </summary>
	public void SetShowedIndex(int index_, string postFix, bool empty = false)
	{
		ShowedIndex = index_;
		
		string tt = hardCodedPath + "texture" + index_;
		if (empty)
		{
			tt = hardCodedPath + "textureEmpty";
			postFix = string.Empty;
		}

		SetTexture(tt, postFix);
		TextureName = tt + postFix;
	}

	/// <summary>
	/// Pins points 0 to 23, the binding edge, at x = z = 0 with y from -113 to 105.5 in steps of
	/// 9.5.
	/// </summary>
	protected void UpdateRilegatura()
	{
		for (int y = 0; y < ROWS; y++)
		{
			float value = -113f + y * 9.5f;
			points[y].SetPosition(0f, value, 0f);
		}
	}

	protected virtual void UpdateGeom()
	{
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		for (int v = 0; v < vertices.Length; v++)
		{
			// Reads one point per mesh vertex; points holds 576.
			vertices[v] = new Vector3(points[v].x, points[v].y, points[v].z);
		}
		mesh.vertices = vertices;
		mesh.RecalculateNormals();

		// Left pages are mirrored, so their recalculated normals are negated.
		if (Side == -1)
		{
			normals = mesh.normals;
			for (int v = 0; v < vertices.Length; v++)
			{
				normals[v] = -normals[v];
			}
			mesh.normals = normals;
		}

		Vector3 ha = vertices[lastVertex - 15];
		HandlerVertex = new Vector3(ha.x * Side, ha.y, ha.z);
	}

	/// <summary>
	/// Dynamic pages keep pageAngle in 0..3: near 3 the page lies on the opposite side, near 0 on
	/// its own.
	/// </summary>
	public bool IsOppositePosed()
	{
		return pageAngle >= 2.99f;
	}

	public bool IsSamePosed()
	{
		return pageAngle <= 0.1f;
	}

	/// <summary>
	/// Makes new points at the other page's positions and rebuilds the links, so the two pages
	/// share no point objects; does nothing if the other page has no points yet.
	/// </summary>
	public void CopyFrom(PageFlipBaseScript otherPage)
	{
		if (otherPage == null)
		{
			return;
		}
		if (otherPage.points == null)
		{
			return;
		}
		points = new VerletPoint[ROWS * COLS];
		sticks = new VerletStick[ROWS * 46];
		int st = 0;
		int aux = 0;
		for (int y = 0; y < ROWS; y++)
		{
			for (int x = 0; x < COLS; x++)
			{
				aux = y * ROWS + x;
				points[aux] = new VerletPoint(otherPage.points[aux].x, otherPage.points[aux].y, otherPage.points[aux].z);
				if (x > 0)
				{
					sticks[st++] = new VerletStick(points[y * ROWS + x - 1], points[y * ROWS + x]);
				}
				if (y > 0)
				{
					sticks[st++] = new VerletStick(points[y * ROWS + x], points[(y - 1) * ROWS + x]);
				}
			}
		}
		pageAngle = otherPage.pageAngle;
	}

}
