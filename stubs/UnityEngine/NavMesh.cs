/*
 * Unity engine stand-in: navigation. There is no baked mesh: an agent walks straight toward its
 * destination at its speed, each frame, and SamplePosition answers the point itself.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public static class NavMesh
	{
		static List<string> layers = new List<string> { "Default", "Not Walkable", "Jump" };
		/// <summary>
		/// An unknown name is appended and answered with a new index here, where Unity returns -1
		/// for a layer name the project does not define.
		/// </summary>
		public static int GetNavMeshLayerFromName(string layerName)
		{
			if (!layers.Contains(layerName)) layers.Add(layerName);
			return layers.IndexOf(layerName);
		}
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	public sealed class NavMeshAgent : Behaviour
	{
		[System.NonSerialized] bool m_Moving;
		Vector3 m_Destination;
		public float speed = 3.5f, acceleration = 8f, angularSpeed = 120f, radius = 0.5f, stoppingDistance;
		public bool updateRotation = true;
		public int walkableMask = -1;
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public Vector3 steeringTarget { get { return m_Destination; } }

		public Vector3 destination
		{
			get { return m_Destination; }
			set { m_Destination = value; m_Moving = true; }
		}
		public void Stop() { m_Moving = false; }

		internal void Move()
		{
			if (!m_Moving || !enabled) return;
			Vector3 to = m_Destination - transform.position;
			float left = to.magnitude - stoppingDistance, step = speed * Time.deltaTime;
			if (left <= 1e-4f) { m_Moving = false; return; }
			if (updateRotation && new Vector3(to.x, 0, to.z).sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
			transform.position += to.normalized * Mathf.Min(step, left);
		}
	}
}
