// Stand-in for the Unity engine's Mathf (UnityEngine): float math helpers the scripts call.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		/// <summary>
		/// Unity clamps this result to the range 0 to length; here it is returned unclamped.
		/// </summary>
		public static float Repeat(float t, float length) { return t - Floor(t / length) * length; }

		/// Critically damped spring towards target (the engine's smoothing), using Time.deltaTime.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			// Exact step of x'' = -2w x' - w*w x (critically damped, w = 2 / smoothTime) from x = current - target.
			float w = 2f / Max(0.0001f, smoothTime), c = Clamp(current - target, -maxSpeed * smoothTime, maxSpeed * smoothTime);
			// The decay uses Math.Exp exactly, where Unity uses a cubic approximation of the
			// exponential, so results differ slightly from Unity's.
			float k = currentVelocity + w * c, e = (float)Math.Exp(-w * deltaTime);
			float x = (c + k * deltaTime) * e;
			currentVelocity = (currentVelocity - w * k * deltaTime) * e;
			if (c != 0f && Sign(x) != Sign(c)) { x = 0f; currentVelocity = 0f; }
			return target + x;
		}
	}
}
