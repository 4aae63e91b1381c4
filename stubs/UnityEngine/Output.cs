/*
 * Unity engine stand-in: what the game shows and plays, written to the console instead.
 * Debug.Log/LogWarning/LogError print lines ("[warning] ", "[error] " in front); a TextMesh or
 * GUIText whose text changes prints "[text] <object>: <text>"; a clip that starts playing
 * prints "[audio] <clip>".
 */
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("[error] " + Text(message)); }
		public static void LogException(Exception exception) { Console.WriteLine("[error] " + exception); }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new System.Diagnostics.StackTrace(1, true).ToString(); }
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum FFTWindow { Rectangular = 0, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public sealed class AudioClip : Object
	{
		internal float m_Length;
		public float length { get { return m_Length; } }
	}

	public sealed class AudioSource : Behaviour
	{
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_Start;

		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		// Playing until the clip's length has passed (for ever when it loops).
		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop || Time.time < m_Start + clip.length); }
		}

		public void Play()
		{
			if (clip == null) return;
			m_Playing = true;
			m_Start = Time.time;
			Console.WriteLine("[audio] " + clip.name);
		}
		public void Pause() { m_Playing = false; }
		public void Stop() { m_Playing = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip != null) Console.WriteLine("[audio] " + clip.name);
		}

		// No sound is mixed here: the spectrum is silent.
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
	}

	public sealed class TextMesh : Component
	{
		string m_Text = "";
		public Font font;
		public string text
		{
			get { return m_Text; }
			set { if (value != m_Text) { m_Text = value; Console.WriteLine("[text] " + name + ": " + value); } }
		}
	}

	public class GUIElement : Behaviour { }

	public sealed class GUIText : GUIElement
	{
		string m_Text = "";
		public string text
		{
			get { return m_Text; }
			set { if (value != m_Text) { m_Text = value; Console.WriteLine("[text] " + name + ": " + value); } }
		}
	}
}
