// Stand-in for the Unity engine's Application (UnityEngine): an Android player; level loads run at the end of the frame
// through EngineHost; persistentDataPath is EngineHost.DataPath; OpenURL and Quit are reported to the host.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, XBOX360, PS3, Android, NaCl, FlashPlayer, WiiPlayer
	}

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub; Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.DataPath); return EngineHost.DataPath; } }
		public static string dataPath { get { return Path.Combine(System.AppContext.BaseDirectory, "Data"); } }

		public static void LoadLevel(int index) { Queue(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Queue(IndexOf(name)); }

		static int IndexOf(string name)
		{
			for (int i = 0; i < EngineHost.scenes.Count; i++) if (EngineHost.scenes[i].Key == name) return i;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return -1;
		}
		static AsyncOperation Queue(int index)
		{
			AsyncOperation op = new AsyncOperation();
			if (index < 0 || index >= EngineHost.scenes.Count)
			{
				if (index >= EngineHost.scenes.Count) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				op.done = true;
				return op;
			}
			EngineHost.pendingLoad = index;
			EngineHost.pendingOp = op;
			return op;
		}

		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
		public static void Quit() { EngineHost.QuitRequested = true; }
	}
}
