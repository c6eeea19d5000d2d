// Stand-in for the Unity engine's Screen (UnityEngine): a 960x540 Android phone screen; SetResolution changes it.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 540;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}
}
