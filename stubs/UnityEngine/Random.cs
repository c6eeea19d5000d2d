// Stand-in for the Unity engine's Random (UnityEngine): seedable (Random.seed); int Range excludes max, float Range includes it.
namespace UnityEngine
{
	public static class Random
	{
		static int _seed = System.Environment.TickCount;
		static System.Random rng = new System.Random(_seed);

		public static int seed { get { return _seed; } set { _seed = value; rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
