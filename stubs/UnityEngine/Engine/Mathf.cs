// Stand-in for Unity's Mathf (UnityEngine), for running the game off-engine.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		/// <summary>
		/// Always float.Epsilon here; Unity uses a larger value on platforms that flush denormals
		/// to zero, which changes Approximately for values near zero.
		/// </summary>
		public const float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(params float[] iValues)
		{
			if (iValues.Length == 0) return 0f;
			float m = iValues[0];
			for (int i = 1; i < iValues.Length; i++) if (iValues[i] < m) m = iValues[i];
			return m;
		}
		public static int Min(params int[] iValues)
		{
			if (iValues.Length == 0) return 0;
			int m = iValues[0];
			for (int i = 1; i < iValues.Length; i++) if (iValues[i] < m) m = iValues[i];
			return m;
		}
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Max(params float[] iValues)
		{
			if (iValues.Length == 0) return 0f;
			float m = iValues[0];
			for (int i = 1; i < iValues.Length; i++) if (iValues[i] > m) m = iValues[i];
			return m;
		}
		public static int Max(params int[] iValues)
		{
			if (iValues.Length == 0) return 0;
			int m = iValues[0];
			for (int i = 1; i < iValues.Length; i++) if (iValues[i] > m) m = iValues[i];
			return m;
		}

		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }

		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static int Clamp(int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return v < 0f ? 0f : (v > 1f ? 1f : v); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Sign(target - current) * maxDelta;
		}
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}
	}
}
