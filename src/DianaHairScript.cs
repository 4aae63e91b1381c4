/*
 * Animates a mesh as swaying hair. Start keeps a copy of the original vertices, and each frame
 * every vertex is offset in x and z by cosine and sine waves computed from that copy, so the
 * offsets never accumulate.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class DianaHairScript : MonoBehaviour {
	
	private Vector3[] originalVertices;
	public float counter;
	private MeshFilter meshFilter;
	private Mesh mesh;
	int nVertices;
	
	public float mag = 30f;
	public float oy = 1f;
	public float yMul = 1f;
	public float speed = 1;
	
	void Start () {
		meshFilter = gameObject.GetComponent<MeshFilter>();	
		mesh = meshFilter.mesh;
		originalVertices = meshFilter.mesh.vertices.Clone() as Vector3[];
		nVertices = originalVertices.Length;
	}
	

	void Update () {
		
		
		// The rate factor 1+|cos|*|sin| stays between 1 and 2, so the sway speeds up irregularly.
		counter += Time.deltaTime*(1+Mathf.Abs(Mathf.Cos(Time.time*2))*Mathf.Abs(Mathf.Sin(Time.time/2)))*speed;
		Vector3[] tempVertices = mesh.vertices;
		
		for (int i=0;i<nVertices;i++){
			float o2 = originalVertices[i].z*1+originalVertices[0].z*oy;
			tempVertices[i] = originalVertices[i]+new Vector3(
					-Mathf.Cos(counter*3+o2*10)/mag,
					0,
					-Mathf.Sin(counter*2.5f+o2*50)/mag*yMul
				)*o2/2;
		}
		
		mesh.vertices = tempVertices;
	}
}
