/*
 * Bends this object's mesh every frame with a travelling wave. Each vertex is computed from a copy
 * of the original vertices, so displacements never build up.
 */
using UnityEngine;

public class WaveScript : MonoBehaviour
{
	private Vector3[] originalVertices;
	private MeshFilter meshFilter;
	private Mesh mesh;

	private int nVertices;

	private float counter = 0;
	public float xDiv     = 25.0f;
	
	
	void Start()
	{
		meshFilter       = this.gameObject.GetComponent ("MeshFilter") as MeshFilter;
		mesh             = meshFilter.mesh;
		originalVertices = meshFilter.mesh.vertices.Clone () as Vector3[];
		nVertices        = (int)originalVertices.Length;
	}
	
	void Update()
	{
		// The growth factor lies between 1 and 2, so counter runs between one and two times real
		// time and the wave speeds up and slows down.
		counter += Time.deltaTime * (1.0f + Mathf.Abs(Mathf.Cos(Time.time * 2.0f)) * Mathf.Abs(Mathf.Sin(Time.time / 2.0f)));
		
		Vector3[] v = mesh.vertices;
		
		for (int i = 0; i < nVertices; i++)
		{
			// d scales the displacement by height: vertices at y 0.1 stay still, and the further a
			// vertex is from that height the more it sways, since the offset is multiplied by d /
			// 2.
			float d = originalVertices[i].y - 0.1f;
			
			v[i] = (originalVertices[i] + new Vector3(-Mathf.Cos(counter * 3.0f + d * 10.0f) / xDiv, 0.0f, -Mathf.Sin(counter * 2.5f + d * 50.0f) / 30.0f) * d / 2);
		}
		
		mesh.vertices = v;
	}
}
