/*
 * Combines the meshes under the given models into one mesh on the target: a MeshFilter with all
 * their vertices (in the target's space), UVs and triangles, and a MeshRenderer with the models'
 * material. The models' own renderers are switched off, since the combined mesh draws them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCombineChildren
{
	public static void init(GameObject _target, CViewportMappingModels[] _models)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		Material material = null;

		foreach (CViewportMappingModels model in _models)
		{
			foreach (MeshFilter filter in model.model.GetComponentsInChildren<MeshFilter>())
			{
				Mesh mesh = filter.mesh;
				int first = vertices.Count;
				Matrix4x4 toWorld = filter.transform.localToWorldMatrix;
				foreach (Vector3 v in mesh.vertices)
				{
					vertices.Add(_target.transform.InverseTransformPoint(toWorld.MultiplyPoint(v)));
				}
				uv.AddRange(mesh.uv);
				foreach (int t in mesh.triangles)
				{
					triangles.Add(first + t);
				}
				if (filter.renderer != null)
				{
					if (material == null)
					{
						material = filter.renderer.sharedMaterial;
					}
					filter.renderer.enabled = false;
				}
			}
		}

		Mesh combined = new Mesh();
		combined.vertices = vertices.ToArray();
		combined.uv = uv.ToArray();
		combined.triangles = triangles.ToArray();
		combined.RecalculateBounds();
		combined.RecalculateNormals();

		MeshFilter meshFilter = (MeshFilter)_target.GetComponent(typeof(MeshFilter));
		if (meshFilter == null)
		{
			meshFilter = (MeshFilter)_target.AddComponent(typeof(MeshFilter));
		}
		meshFilter.mesh = combined;
		MeshRenderer meshRenderer = (MeshRenderer)_target.GetComponent(typeof(MeshRenderer));
		if (meshRenderer == null)
		{
			meshRenderer = (MeshRenderer)_target.AddComponent(typeof(MeshRenderer));
		}
		meshRenderer.sharedMaterial = material;
	}
}
