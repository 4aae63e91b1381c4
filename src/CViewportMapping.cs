/*
 * Gives child meshes UVs taken from where their vertices appear on screen, then assigns a texture,
 * so the texture looks projected from the camera. For each MeshFilter under this object, each
 * triangle corner is moved from local to world space, projected to viewport coordinates, and the
 * viewport x and y become that vertex's UV. The public overload takes any camera; the private one
 * uses the main camera after setting its aspect ratio. Two static-style helpers build perspective
 * projection matrices from frustum values.
 */
using UnityEngine;

public class CViewportMapping : MonoBehaviour
{
	public Vector2 screenSize = new Vector2(1483, 768);
	
	public Texture textureToUse;
	
	private float tick = 0;
	private float aspectRatio;
	private Vector2 screenRect;
	private Vector2 screenCoef;
	
	private int firstTime = 0;

	void Start()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	
	/// <summary>
	/// Builds a perspective matrix from frustum bounds at the near plane; example: left -1, right
	/// 1, bottom -1, top 1, near 1 gives x = y = 1 and c = d = 0.
	/// </summary>
	private static Matrix4x4 PerspectiveOffCenter (float left, float right, float bottom, float top, float near, float far)
	{
	  float x = 2.0F * near / (right - left);
	  float y = 2.0F * near / (top - bottom);
	  float c = (right + left)/(right - left);
	  float d = (top + bottom)/(top - bottom);
	  float q = -(far + near)/(far - near);
	  float qn = -2*(far*near)/(far-near);
	  float e = -1;
	 
	  Matrix4x4 m = Matrix4x4.identity;
	  m[0,0]=x;
	  m[0,1]=0;
	  m[0,2]=c;
	  m[0,3]=0;
	  m[1,0]=0;
	  m[1,1]=y;
	  m[1,2]=d;
	  m[1,3]=0;
	  m[2,0]=0;
	  m[2,1]=0;
	  m[2,2]=q;
	  m[2,3]=qn;
	  m[3,0]=0;
	  m[3,1]=0;
	  m[3,2]=e;
	  m[3,3]=0;
	 
	  return m;
	}

	/// <summary>
	/// Builds a symmetric perspective matrix from a vertical field of view, with the x bounds first
	/// set equal to the y bounds.
	/// </summary>
	Matrix4x4 BuildPerspProjMat(float fov, float aspect, float znear, float zfar) { 
		Matrix4x4 m = Matrix4x4.identity; 

		float y_max = znear * Mathf.Tan(fov * 0.00872664625997f); float y_min = -y_max; 
		float x_min = -y_max; 
		float x_max = y_max; float width = x_max - x_min; 
		float height = y_max - y_min; float depth = zfar - znear; 
		float q = -(zfar + znear) / depth; 
		float qn = -2 * (zfar * znear) / depth; 
		float w = 2 * znear / width; 
		// Dividing by aspect narrows the horizontal scale so wider screens show more horizontally.
		w = w / aspect; 
		float h = 2 * znear / height; 
		// Single-index Matrix4x4 access is column-major, so m[11] is row 3 column 2 and m[14] row
		// 2 column 3, matching PerspectiveOffCenter's layout.
		m[0] = w; 
		m[1] = 0; 
		m[2] = 0; 
		m[3] = 0; 
		m[4] = 0; 
		m[5] = h; 
		m[6] = 0; 
		m[7] = 0; 
		m[8] = 0; 
		m[9] = 0; 
		m[10] = q; 
		m[11] = -1; 
		m[12] = 0; 
		m[13] = 0; 
		m[14] = qn; 
		m[15] = 0; return m; 
	} 
	 
	
	public void mapMesh(Camera mapCamera)
	{
		Component[] meshFilters = gameObject.GetComponentsInChildren(typeof(MeshFilter));
		Vector3[] result = new Vector3[3];
		GameObject obj;
		for (int z = 0; z < meshFilters.Length; ++z) {
			MeshFilter thisMeshFilter = meshFilters[z] as MeshFilter;
			obj = thisMeshFilter.gameObject;
			
			int i, j;
			
			// Reading .mesh gives this renderer its own mesh instance, so the UV changes do not
			// touch the shared asset.
			Mesh mesh = thisMeshFilter.mesh;
			Vector3[] vertices = mesh.vertices;
			int[] triangles = mesh.triangles;
			Vector2[] uvs = mesh.uv;
	
			for(i=0; i<triangles.Length/3; i++)
			{
				for(j=0; j<3; j++)
				{
					// Viewport coordinates run from 0 to 1 across the visible view; a vertex at
					// screen centre gets UV (0.5, 0.5). Vertices shared by several triangles are
					// written again with the same value.
					result[j] = mapCamera.WorldToViewportPoint(obj.transform.localToWorldMatrix.MultiplyPoint(vertices[triangles[i*3+j]]));

						uvs[triangles[i*3+j]].x = result[j].x;
						uvs[triangles[i*3+j]].y = result[j].y;
				}
			}
			obj.renderer.material.mainTexture = textureToUse;
			// mesh.uv returns a copy, so the edited array must be assigned back for the UVs to
			// take effect.
			mesh.uv = uvs;
		}
		
	}
	
	private void mapMesh(Texture _texture)
	{
		Component[] meshFilters = gameObject.GetComponentsInChildren(typeof(MeshFilter)); 
		Vector3[] result = new Vector3[3];
		GameObject obj;
		
		float xLimitMin = -1;
		float xLimitMax = 1;
		float yLimitMax = 1;
		float yLimitMin = -1;
		
		//Get Current camera
		Camera myCamera = Camera.mainCamera;
		//Change Aspect Ratio to screen
		myCamera.aspect = aspectRatio;
		
		Matrix4x4 projectionMatrix = Matrix4x4.identity;
		
		for (int z = 0; z < meshFilters.Length; ++z) { 
			MeshFilter thisMeshFilter = meshFilters[z] as MeshFilter; 
			obj = thisMeshFilter.gameObject; 
			 
			int i, j; 
			 
			Mesh mesh = thisMeshFilter.mesh; 
			Vector3[] vertices = mesh.vertices; 
			int[] triangles = mesh.triangles; 
			Vector2[] uvs = mesh.uv; 

			for(i=0; i<triangles.Length/3; i++) 
			{ 
				for(j=0; j<3; j++) 
				{
					//Get Viewport Point
					result[j] = Camera.main.WorldToViewportPoint(obj.transform.localToWorldMatrix.MultiplyPoint(vertices[triangles[i*3+j]])); 

					uvs[triangles[i*3+j]].x = result[j].x;
					uvs[triangles[i*3+j]].y = result[j].y;
				} 
			} 
			obj.renderer.material.mainTexture = _texture; 
			mesh.uv = uvs; 
		}
		
	}
}
