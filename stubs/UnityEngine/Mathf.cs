/*
 * Unity engine stand-in: Mathf and Random (a fixed seed, so runs repeat).
 */
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.17549435E-38f * 8f);
		}
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float DeltaAngle(float current, float target)
		{
			float d = (float)((target - current) % 360.0);
			if (d < 0f) d += 360f;
			return d > 180f ? d - 360f : d;
		}
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static int Max(params int[] values)
		{
			int r = 0;
			for (int i = 0; i < values.Length; i++) if (i == 0 || values[i] > r) r = values[i];
			return r;
		}
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
	}

	public sealed class Random
	{
		/// <summary>
		/// Unity seeds its generator differently at each start; this constant seed makes every run
		/// draw the same numbers, so Range results repeat from run to run.
		/// </summary>
		internal const int Seed = 12345;
		internal static System.Random rng = new System.Random(Seed);

		// both ends included
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		// max excluded
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
	}
}
