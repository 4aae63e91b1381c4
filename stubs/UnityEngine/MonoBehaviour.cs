/*
 * Unity engine stand-in: MonoBehaviour, coroutines and Time.
 * The messages (Awake, Start, Update ...) are found by reflection and called by the frame loop (Engine.cs).
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[System.NonSerialized] internal bool m_Awoken, m_Started;

		public static void print(object message) { Debug.Log(message); }

		// Runs the routine at once up to its first yield; the frame loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;
		internal float m_ResumeAt;
		internal int m_LastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }

		internal bool Ready
		{
			get
			{
				if (m_Wait is WaitForSeconds) return Time.time >= m_ResumeAt - 1e-4f;
				if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
				if (m_Wait is WWW) return ((WWW)m_Wait).isDone;
				if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
				return true;
			}
		}

		internal void Step()
		{
			m_LastFrame = Time.frameCount;
			while (m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Engine.LogException(e); m_Stack.Clear(); break; }
				if (!more) { m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
				m_Wait = y;
				if (y is WaitForSeconds) m_ResumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
			m_Done = true;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Each frame lasts exactly 1/30 s here, so deltaTime never varies and time is frameCount /
		/// 30 (frame 45 gives 1.5), unlike Unity, where both follow the real frame durations.
		/// </summary>
		internal const float step = 1f / 30f;
		internal static int m_Frame;
		public static float deltaTime { get { return step; } }
		public static float time { get { return (float)(m_Frame * (1.0 / 30.0)); } }
		public static int frameCount { get { return m_Frame; } }
	}
}
