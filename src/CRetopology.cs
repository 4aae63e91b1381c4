/*
 * Builds a mesh that follows the scene as seen from the main camera and saves it to a binary file,
 * then rebuilds that mesh from the file at run time. doRetopology casts a ray through each point
 * of a screen grid onto colliders in the "Retopology" layer, fills the misses, and flattens the
 * grid into m_linearVertex and m_uv. It then triangulates the grid, lets CViewportMapping set the
 * mesh's UVs, and passes the arrays to exportData. Start picks the path: with m_loadData set, init
 * calls openEnvironments, which reads the file back through importData, so the write order and the
 * read order must match. Optional m_Models are mapped, combined into one texture and one mesh, and
 * saved under an "_objects" suffix.
 */
using UnityEngine;
using System;
using System.Collections;

public class CRetopology : MonoBehaviour {
	
	/// <summary>
	/// Pixel step between grid samples on x and y; smaller values give more vertices and triangles.
	/// </summary>
	public Vector2		m_density		= new Vector2(10,10);
	public Texture		m_RetopologyTexture;
	public GameObject[]	m_RetopologyList;
	/// <summary>
	/// Handed to CViewportMapping as its screenSize; the grid itself is sized from Screen.width and
	/// Screen.height.
	/// </summary>
	public Vector2		m_screenSize	= new Vector2(1483, 768);
	public bool			m_loadData		= true;
	public bool			showObjects		= true;
	public Material		m_RetopologyMaterial;
	public CViewportMappingModels[] m_Models;
	public Material		m_ModelsMaterial;
	
	/// <summary>
	/// Indexed [row, column], with row 0 at the top of the screen.
	/// </summary>
	private Vector3[,] 	m_newVertexList;
	
	private Vector2		m_listSize		= new Vector2(0,0);
	private GameObject	m_Object;
	private GameObject	m_OtherObjects;
	private Mesh		m_RetoMesh;
	private Vector3[]	m_linearVertex;
	private Vector2[]	m_uv;
	private int[] 		m_triList;
	
	/// <summary>
	/// Static, so it is shared by every instance; it is set once a grid mesh has been built.
	/// </summary>
	public static bool	m_generated	= false;
	
	void Start () {
		if (m_loadData) {
			init();
		}
		else {
			doRetopology(gameObject);
		}
	}
	
	void doRetopology(GameObject _container) {
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);
		Vector3 screenPointUnproj = new Vector3(0, 0, Camera.main.near);
		// Deactivates this hierarchy, then reactivates each listed object and gives it a
		// MeshCollider if it has none, because Physics.Raycast only hits colliders.
		gameObject.SetActiveRecursively(false);
		if (m_RetopologyList.Length > 0) {
			for (int i = 0; i < m_RetopologyList.Length; i++) {
				m_RetopologyList[i].SetActiveRecursively(true);
				MeshCollider col = (MeshCollider)m_RetopologyList[i].GetComponent(typeof(MeshCollider));
				if (col == null) {
					col = (MeshCollider)m_RetopologyList[i].AddComponent(typeof(MeshCollider));	
				}
			}
		}
		
		// With no MeshCollider found, the grid is skipped but m_Models are still processed.
		Component[] cmp = gameObject.GetComponentsInChildren(typeof(MeshCollider));
		if (cmp.Length > 0) {
			//Generate grid
			m_listSize.x = (int)(screenSize.x / m_density.x);
			// One extra column and one extra row are added on each axis; for example, a width of
			// 1483 at density 10 gives (int)148.3 = 148, plus 2 = 150 columns.
			m_listSize.x += 2;
			m_listSize.y = (int)(screenSize.y / m_density.y);
			m_listSize.y += 2;
			
			int col = (int)m_listSize.x; 
			int row = (int)m_listSize.y;
			Debug.Log("Res: " + screenSize + ", Grid: " + m_listSize);
			m_newVertexList = new Vector3[(int)m_listSize.y, (int)m_listSize.x];
			m_linearVertex = new Vector3[(int)m_listSize.x * (int)m_listSize.y];
			m_uv = new Vector2[m_linearVertex.Length];
			// Screen y grows upward, so rows start at Screen.height and step down by m_density.y,
			// clamped at 0; left is clamped at Screen.width, so the last columns sample the screen
			// edge.
			int cont = 0, contList = 0, top = Screen.height;
			Vector3 vert;
			for (int r = 0; r < row; r++) { 
				int left = 0;
				for (int c = 0; c < col; c++) { 
					screenPointUnproj.x = left;
					screenPointUnproj.y = top;
					Ray ray = Camera.main.ScreenPointToRay(screenPointUnproj);
					RaycastHit hit;
					// Rays reach the camera's far plane and test only the "Retopology" layer; a
					// miss stores (-10000,-10000,-10000) as a marker for the fill pass below.
					if (Physics.Raycast(ray, out hit, Camera.main.far, 1 << LayerMask.NameToLayer("Retopology"))) {
						vert = hit.point;
						m_newVertexList[contList,cont] = vert;
						cont++;
					}
					else {
						vert = new Vector3(-10000,-10000,-10000);
						m_newVertexList[contList,cont] = vert;
						cont++;
					}
					left += (int)m_density.x;
					if (left > Screen.width) left = Screen.width;
				}
				contList++;
				cont = 0;
				top -= (int)m_density.y;
				if (top < 0) top = 0;
			}
			
			//interpolate missing points
			int linearCont = 0;
			for (int r = 0; r < row; r++) { 
				for (int c = 0; c < col; c++) {
					vert = m_newVertexList[r,c];
					// Columns are visited left to right, so the left neighbour has already been
					// filled; at column 0 the first hit to the right is used instead. A row with
					// no hits keeps the marker value.
					if (vert.x == -10000 && vert.y == -10000 && vert.z == -10000) {
						int minCol = c-1;
						Vector3 start;
						if (minCol < 0) {
							start = vert;
							for (int i = c+1; i < col; i++) {
								start = m_newVertexList[r,i];
								if (start.x != -10000 && start.y != -10000 && start.z != -10000) {
									minCol = i;
									break;
								}
							}
						}
						else start = m_newVertexList[r,minCol];
							
						int maxCol = c+1;
						Vector3 end;
						if (maxCol >= col) {
							maxCol = c-1;
							end = m_newVertexList[r,maxCol];
						}
						else {
							end = m_newVertexList[r,maxCol];
							for (int i = maxCol; i < col; i++) {
								end = m_newVertexList[r,i];
								if (end.x != -10000 && end.y != -10000 && end.z != -10000) {
									maxCol = i;
									break;
								}
							}
						}
							
						if (end.x == -10000 && end.y == -10000 && end.z == -10000) end = start;
						// t is 1 over the column span between start and end. For example, start at
						// column 2 and end at column 6 give t = 0.25, a quarter of the way from
						// start.
						Vector3 result = Vector3.Lerp(start, end, 1.0f / Mathf.Abs(maxCol - minCol));
						m_newVertexList[r,c] = result;
					}	
					m_linearVertex[linearCont] = m_newVertexList[r,c];
					// UVs are zero here; they are re-read from the mesh after mapMesh.
					m_uv[linearCont] = new Vector2(0,0);
					linearCont++;
				}
			}
			
			//create gameobeject with mesh
			m_Object 				= new GameObject("retopologyMesh");
			m_RetoMesh 				= new Mesh();
			m_RetoMesh.vertices 	= m_linearVertex;
			
			ArrayList tri = new ArrayList();
			for (int r = 0; r < row-1; r++) {
				for (int c = 0; c < col-1; c++) {
					// Indices follow the row-major order of m_linearVertex, and each cell gives
					// two triangles. For example, with 150 columns, cell (0,0) yields 0,1,150 and
					// 1,151,150.
					int v1 = r * col + c;
					int v2 = r * col + (c+1);
					int v3 = (r+1) * col + (c+1);
					int v4 = (r+1) * col + c;
					tri.Add(v1); tri.Add(v2); tri.Add(v4);
					tri.Add(v2); tri.Add(v3); tri.Add(v4);
				}
			}
			m_triList 				= new int[tri.Count];
			for (int i = 0; i < tri.Count; i++) {
				m_triList[i] = (int)tri[i];
			}
			
			m_RetoMesh.triangles	= m_triList;
			m_RetoMesh.uv			= m_uv;
			m_RetoMesh.RecalculateBounds();
			m_RetoMesh.RecalculateNormals();
			MeshFilter meshFilter	= (MeshFilter)m_Object.AddComponent(typeof(MeshFilter));
			MeshRenderer mRenderer	= (MeshRenderer)m_Object.AddComponent(typeof(MeshRenderer));
			meshFilter.mesh			= m_RetoMesh;
			
			// With no material assigned, a white Transparent/Diffuse material is used.
			if (m_RetopologyMaterial == null) {
				mRenderer.renderer.material.shader			= Shader.Find("Transparent/Diffuse");
				mRenderer.renderer.material.color			= new Color(1,1,1,1);
			}
			else {
				mRenderer.renderer.material = m_RetopologyMaterial;
				// On HD platforms the platform manager also sets up this object's materials.
				if (PelveTec.AdventureEngine.PlatformManager.Self.HD) { PelveTec.AdventureEngine.PlatformManager.Self.SetUpMaterialsOfGameObject(mRenderer.gameObject, string.Empty); }
			}
			//CViewportMapping
			CViewportMapping code	= (CViewportMapping) m_Object.AddComponent(typeof(CViewportMapping));
			code.screenSize				= m_screenSize;
			code.textureToUse			= m_RetopologyTexture;
			code.mapMesh(Camera.main);
			// Taken from the mesh after mapMesh, so the export holds whatever UVs the mesh has
			// then, not the zeros set above.
			m_uv = meshFilter.mesh.uv;
			
			m_generated = true;
			gameObject.SetActiveRecursively(false);
			
			Debug.Log("Vertici: " + m_linearVertex.Length + ", uv: " + m_uv.Length + ", triangoli: " + m_triList.Length);
			// The file is named after this GameObject, the same name init later loads.
			exportData(name, m_linearVertex, m_triList, m_uv);
		}
		
		
		//Codice duplicato per esportare gli oggetti esterni all'environment principale
		if (m_Models.Length > 0) {
			// Each model is mapped with its own texture before the textures are combined.
			for (int i = 0; i < m_Models.Length; i++) {
				CViewportMappingModels obj = m_Models[i];
				obj.model.SetActiveRecursively(true);
				CViewportMapping code	= (CViewportMapping) obj.model.AddComponent(typeof(CViewportMapping));
				code.screenSize			= m_screenSize;
				code.textureToUse		= obj.texture;
				code.mapMesh(Camera.main);
			}
			//Gli oggetti devono avere lo stesso shader dei materiali dell'environment
			CCombineTextures ctex	= new CCombineTextures();
			ctex.init(m_Models, 2048, m_ModelsMaterial);
			//Unico oggetto
			GameObject obj2 = new GameObject("environmentObjects");
			obj2.transform.position		= Vector3.zero;
			obj2.transform.rotation		= Quaternion.identity;
			obj2.transform.localScale	= Vector3.one;
			obj2.transform.parent		= m_Object.transform;
			CCombineChildren.init(obj2, m_Models);
				
			//Save combined textures
			byte[] bytes			  	= ctex.m_Atlas.EncodeToPNG();
			// This PNG sits next to the "_objects" data; openEnvironments loads the data only if
			// this texture loads.
			string saveFile  			= Application.dataPath + "/Resources/Retopology/" + name + "_objects.png";
			System.IO.FileStream stream = new System.IO.FileStream(saveFile, System.IO.FileMode.Create);
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
			stream.Close();
			MeshFilter mFilter			= (MeshFilter)obj2.GetComponent(typeof(MeshFilter));
				
			exportData(name + "_objects", mFilter.mesh.vertices, mFilter.mesh.triangles, mFilter.mesh.uv);
		}
	}
	
	public void init () {
		openEnvironments(name);
	}
	
	///Not in play mode
	void OnGUI() {
		// The button is shown only when data is not being loaded.
		if (!m_loadData) {
			if ( GUILayout.Button ("Retopology") ) {
				doRetopology(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Layout: an int32 vertex count; then five floats per vertex (x, y, z, u, v), 20 bytes each;
	/// then an int32 index count and each index as an int32, all in BitConverter's native byte
	/// order. _uv needs at least as many entries as _vertex, and any existing file is deleted
	/// first.
	/// </summary>
	void exportData (string _fileName, Vector3[] _vertex, int[] _triangles, Vector2[] _uv) {
		string path = Application.dataPath + "/Resources/Retopology/" + _fileName + ".bytes";
		if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
		System.IO.FileStream fs = System.IO.File.Create(path);
		byte[] b = BitConverter.GetBytes(_vertex.Length);
		fs.Write(b, 0, b.Length);
		for (int i = 0; i < _vertex.Length; i++) {
			Vector3 vert = _vertex[i];
			Vector2 uv = _uv[i];
			byte[]	x = BitConverter.GetBytes(vert.x);
			byte[]	y = BitConverter.GetBytes(vert.y);
			byte[]	z = BitConverter.GetBytes(vert.z);
			byte[] u = BitConverter.GetBytes(uv.x);
			byte[] v = BitConverter.GetBytes(uv.y);
			fs.Write(x, 0, x.Length);
			fs.Write(y, 0, y.Length);
			fs.Write(z, 0, z.Length);
			fs.Write(u, 0, u.Length);
			fs.Write(v, 0, v.Length);
		}
		b = BitConverter.GetBytes(_triangles.Length);
		fs.Write(b, 0, b.Length);
		for (int i = 0; i < _triangles.Length; i++) {
			b = BitConverter.GetBytes(_triangles[i]);
			fs.Write(b, 0, b.Length);
		}
		fs.Close();
	}
	
	/// <summary>
	/// Both readers advance _index by the 4 bytes they consume, so successive calls walk the buffer
	/// in write order.
	/// </summary>
	float getFloat(byte[] binData, ref int _index) {
		float a = BitConverter.ToSingle(binData, _index);
		_index += 4;
		return a;
	}
	
	int getInt32(byte[] binData, ref int _index) {
		int a = BitConverter.ToInt32(binData, _index);
		_index += 4;
		return a;
	}
	
	/// <summary>
	/// Mirrors exportData and replaces m_linearVertex, m_uv and m_triList. For example, 2 vertices
	/// and 3 indices take 4 + 40 + 4 + 12 = 60 bytes.
	/// </summary>
	void importData(byte[] binData) {
		int index				= 0;
		int vCont				= getInt32(binData, ref index);
		m_linearVertex			= new Vector3[vCont];
		m_uv					= new Vector2[vCont];
		Vector3 vert			= new Vector3(0,0,0);
		for (int i = 0; i < vCont; i++) {
			vert.x				= getFloat(binData, ref index);
			vert.y				= getFloat(binData, ref index);
			vert.z				= getFloat(binData, ref index);
			Vector2 uv;
			uv.x				= getFloat(binData, ref index);
			uv.y				= getFloat(binData, ref index);
			m_linearVertex[i]	= vert;
			m_uv[i]				= uv;
		}
		int triangles		= getInt32(binData, ref index);
		m_triList			= new int[triangles];
		for (int i = 0; i < triangles; i++) {
			m_triList[i]	= getInt32(binData, ref index);
		}
	}
	
	public GameObject getCreatedGameObject () {
		return m_Object;
	}
	
	/// <summary>
	/// Loads the .bytes file as a TextAsset, builds a static object named _name + "_r" on the
	/// "Retopology" layer, and keeps it in m_Object for getCreatedGameObject.
	/// </summary>
	public void openEnvironments(string _name) {
		string name = _name + "_r";
		TextAsset binAsset		= (TextAsset) Resources.Load("Retopology/" + _name);
		importData(binAsset.bytes);
		m_Object				= new GameObject(name);
		m_RetoMesh				= new Mesh();
		m_Object.layer			= LayerMask.NameToLayer("Retopology");
		m_RetoMesh.vertices		= m_linearVertex;
		m_RetoMesh.triangles	= m_triList;
		m_RetoMesh.uv			= m_uv;
		m_RetoMesh.RecalculateBounds();
		m_RetoMesh.RecalculateNormals();
		MeshFilter meshFilter	= (MeshFilter) m_Object.AddComponent(typeof(MeshFilter));
		MeshRenderer mRenderer	= (MeshRenderer)m_Object.AddComponent(typeof(MeshRenderer));
		meshFilter.mesh			= m_RetoMesh;
		
		if (m_RetopologyMaterial == null) {
			mRenderer.renderer.material.shader			= Shader.Find("Transparent/Diffuse");
			mRenderer.renderer.material.mainTexture		= m_RetopologyTexture;
			mRenderer.renderer.material.color			= new Color(1,1,1,1);
		}
		else {
			mRenderer.renderer.material = m_RetopologyMaterial;
			if (PelveTec.AdventureEngine.PlatformManager.Self.HD) { PelveTec.AdventureEngine.PlatformManager.Self.SetUpMaterialsOfGameObject(mRenderer.gameObject, string.Empty); }
		}
		m_Object.isStatic		= true;
		
		if (showObjects) {
			//Considered optional. Eventually load oher objects
			UnityEngine.Object obj = Resources.Load("Retopology/" + _name + "_objects", typeof(Texture));
			if (obj != null) {
				binAsset			= (TextAsset) Resources.Load("Retopology/" + _name + "_objects", typeof(TextAsset));
				importData(binAsset.bytes);

				m_OtherObjects									= new GameObject(name + "objects");
				m_OtherObjects.transform.parent					= m_Object.transform;
				m_RetoMesh										= new Mesh();
				m_RetoMesh.vertices								= m_linearVertex;
				m_RetoMesh.triangles							= m_triList;
				m_RetoMesh.uv									= m_uv;
				m_RetoMesh.RecalculateBounds();
				m_RetoMesh.RecalculateNormals();
				meshFilter										= (MeshFilter) m_OtherObjects.AddComponent(typeof(MeshFilter));
				mRenderer										= (MeshRenderer)m_OtherObjects.AddComponent(typeof(MeshRenderer));
				meshFilter.mesh									= m_RetoMesh;
				mRenderer.renderer.material						= m_ModelsMaterial;
				mRenderer.renderer.material.mainTexture			= (Texture) obj;
				mRenderer.renderer.material.color				= new Color(1,1,1,1);
			}
			m_Object.isStatic = true;
		}
		
		//Disabilito le texture all'interno dell'ambiente
		MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer r in renderers) {
			r.enabled = false;
		}
	}
}
