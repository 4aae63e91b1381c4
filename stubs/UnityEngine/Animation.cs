/*
 * Unity engine stand-in: Animation holds the states it was asked to play (one per clip name,
 * made at first use, 1 s long unless a clip says otherwise); nothing is animated.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationClip : Object
	{
		internal float m_Length = 1f;
		/// <summary>
		/// Every clip lasts 1 s here, because nothing sets m_Length from animation data; in Unity,
		/// length is the clip's real duration in seconds.
		/// </summary>
		internal float length { get { return m_Length; } }
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value) : this() { this.time = time; this.value = value; }
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public int tangentMode { get; set; }
	}

	public class AnimationCurve
	{
		Keyframe[] m_Keys;
		public AnimationCurve(params Keyframe[] keys) { m_Keys = keys ?? new Keyframe[0]; }
		public Keyframe this[int index] { get { return m_Keys[index]; } }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart) { outTangent = t, inTangent = t },
				new Keyframe(timeEnd, valueEnd) { outTangent = t, inTangent = t });
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal float m_Start;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public int layer { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 1f; } }
		// time since it started playing, at its speed
		public float time { get { return enabled ? (Time.time - m_Start) * speed : 0f; } set { m_Start = Time.time - (speed != 0 ? value / speed : 0); } }
		internal bool Playing { get { return enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length); } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = m_States.Find(x => x.name == name);
				// An unknown name makes and keeps a new, empty state; Unity's indexer returns null
				// for a name it has no clip for.
				if (s == null) m_States.Add(s = new AnimationState { name = name });
				return s;
			}
		}
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
		public void RemoveClip(string clipName) { m_States.RemoveAll(x => x.name == clipName); }

		public bool isPlaying { get { return m_States.Exists(x => x.Playing); } }
		public bool IsPlaying(string name) { return m_States.Exists(x => x.name == name && x.Playing); }

		/// <summary>
		/// This plays the first state in the list, and returns true even when there is none; Unity
		/// plays the default clip and returns false when there is none.
		/// </summary>
		public bool Play() { return m_States.Count > 0 ? Play(m_States[0].name) : true; }
		public bool Play(string animation)
		{
			Stop();
			AnimationState s = this[animation];
			s.enabled = true; s.weight = 1f; s.m_Start = Time.time;
			return true;
		}
		/// <summary>
		/// No blend: fadeLength and mode are ignored, and the clip starts at full weight at once,
		/// as Play does.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		public void Stop() { foreach (AnimationState s in m_States) s.enabled = false; }
		public void Stop(string name) { foreach (AnimationState s in m_States) if (s.name == name) s.enabled = false; }
	}
}
