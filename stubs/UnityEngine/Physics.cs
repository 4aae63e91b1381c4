/*
 * Unity engine stand-in: colliders and ray tests. Rays hit active, enabled SphereColliders and
 * BoxColliders (world bounds from the transform's position and scale) that don't hold the ray's
 * start, and the triangles of MeshColliders (whose hits give the texture coordinate); other
 * colliders are holders.
 */
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		[NonSerialized] internal Vector2 m_HitCoord;

		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!Intersect(ray, out d) || d > distance) return false;
			hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), textureCoord = m_HitCoord };
			return true;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds()
		{
			// The box is axis-aligned in world space: the transform's rotation is left out, where
			// Unity's BoxCollider turns with its transform.
			return new Bounds(transform.TransformPoint(center), Renderer.Abs(Vector3.Scale(size, transform.lossyScale)));
		}
		internal override bool Intersect(Ray ray, out float distance) { return WorldBounds().IntersectRay(ray, out distance) && distance > 0; }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = Renderer.Abs(transform.lossyScale); return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
		internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * WorldRadius)); }
		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
			distance = 0;
			if (c <= 0) return false;
			float disc = b * b - c;
			if (b > 0 || disc < 0) return false;
			distance = -b - (float)Math.Sqrt(disc);
			return true;
		}
	}

	public sealed class MeshCollider : Collider
	{
		Mesh m_Mesh;
		// the mesh of the object's MeshFilter, as Unity gives a new MeshCollider
		public Mesh sharedMesh
		{
			get { if (m_Mesh == null) { MeshFilter mf = GetComponent<MeshFilter>(); if (mf != null) m_Mesh = mf.m_Mesh; } return m_Mesh; }
			set { m_Mesh = value; }
		}

		// the nearest triangle the ray crosses (either side), and the texture coordinate there
		internal override bool Intersect(Ray ray, out float distance)
		{
			distance = float.MaxValue;
			Mesh mesh = sharedMesh;
			if (mesh == null) return false;
			Vector3[] v = mesh.vertices;
			for (int i = 0; i < v.Length; i++) v[i] = transform.TransformPoint(v[i]);
			int[] tri = mesh.triangles;
			Vector2[] uv = mesh.uv;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a;
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-12f) continue;
				Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
				float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(ray.direction, q) / det, t = Vector3.Dot(e2, q) / det;
				if (u < 0 || w < 0 || u + w > 1 || t < 0 || t >= distance) continue;
				distance = t;
				m_HitCoord = uv.Length == v.Length ? uv[tri[i]] * (1 - u - w) + uv[tri[i + 1]] * u + uv[tri[i + 2]] * w : Vector2.zero;
			}
			return distance < float.MaxValue;
		}
	}

	public sealed class Rigidbody : Component
	{
		[NonSerialized] Vector3 m_Force;
		public bool isKinematic;
		public bool useGravity = true;
		// no simulation runs: a body sleeps until a force is added to it
		public void AddRelativeForce(float x, float y, float z) { m_Force += new Vector3(x, y, z); }
		public bool IsSleeping() { return isKinematic || m_Force == Vector3.zero; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit hit; return Raycast(ray, out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask); }

		// the nearest hit among the active colliders on the mask's layers
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				RaycastHit hit;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out hit, distance)) continue;
				if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
				found = true;
			}
			return found;
		}
	}
}
