/*
 * Unity engine stand-in: Camera, a perspective projection from its transform, vertical fov,
 * near plane, aspect and the screen size. Camera.main is the first enabled camera tagged "MainCamera".
 */
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float fov = 60f, near = 0.3f, far = 1000f, orthographicSize = 5f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		float m_Aspect = -1;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (go.m_Destroyed || go.m_Tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public float aspect
		{
			get { return m_Aspect > 0 ? m_Aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1; }

		float TanHalf { get { return (float)Math.Tan(fov * 0.5f * Mathf.Deg2Rad); } }

		// viewport (0..1, z = distance along the view) <-> world
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			// Always a perspective mapping: orthographicSize and far take no part, whereas Unity
			// maps an orthographic camera through orthographicSize.
			Vector3 local = new Vector3((v.x * 2 - 1) * TanHalf * aspect * v.z, (v.y * 2 - 1) * TanHalf * v.z, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3((local.x / (local.z * TanHalf * aspect) + 1) * 0.5f, (local.y / (local.z * TanHalf) + 1) * 0.5f, local.z);
		}
		Vector3 ToViewport(Vector3 s) { return new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z); }
		Vector3 ToScreen(Vector3 v) { return new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z); }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ToViewport(position)); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ToScreen(WorldToViewportPoint(position)); }

		// from the near plane, through the screen point
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ToViewport(position);
			Vector3 onNear = ViewportToWorldPoint(new Vector3(v.x, v.y, near));
			return new Ray(onNear, onNear - transform.position);
		}
	}
}
