// Stand-in for EZGUI's EZAnimation: the Interpolator delegate (elapsed time, start, change,
// duration) and the EASING_TYPE names, with GetInterpolator giving the curve for a name.
using System;

public static class EZAnimation
{
	public delegate float Interpolator(float time, float start, float delta, float duration);

	public enum EASING_TYPE
	{
		Linear,
		QuadraticIn,
		QuadraticOut,
		QuadraticInOut,
		SinusoidalIn,
		SinusoidalOut,
		SinusoidalInOut
	}

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		return (t, start, delta, duration) =>
		{
			float p = duration > 0 ? Math.Clamp(t / duration, 0f, 1f) : 1f;
			switch (type)
			{
				case EASING_TYPE.QuadraticIn: p = p * p; break;
				case EASING_TYPE.QuadraticOut: p = p * (2 - p); break;
				case EASING_TYPE.QuadraticInOut: p = p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p); break;
				case EASING_TYPE.SinusoidalIn: p = 1 - MathF.Cos(p * MathF.PI / 2); break;
				case EASING_TYPE.SinusoidalOut: p = MathF.Sin(p * MathF.PI / 2); break;
				case EASING_TYPE.SinusoidalInOut: p = (1 - MathF.Cos(p * MathF.PI)) / 2; break;
			}
			return start + delta * p;
		};
	}
}
