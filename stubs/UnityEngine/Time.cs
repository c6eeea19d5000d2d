// Stand-in for the Unity engine's Time (UnityEngine): frame clock advanced by EngineHost.Step (scaled by timeScale).
namespace UnityEngine
{
	/// <summary>
	/// fixedTime reads the same clock as time here; Unity's fixedTime follows fixed steps instead.
	/// </summary>
	public static class Time
	{
		internal static double now, realNow, levelLoadAt;
		static float _timeScale = 1f;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float fixedTime { get { return (float)now; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoadAt); } }
		public static float realtimeSinceStartup { get { return (float)realNow; } }
		public static int frameCount { get; internal set; }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }

		internal static void Reset() { now = realNow = levelLoadAt = 0; deltaTime = 0f; frameCount = 0; _timeScale = 1f; }
	}
}
