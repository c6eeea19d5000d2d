using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does, with its own data folder and the studio API stand-in on a free
/// loopback port, and plays typed commands. The game keeps static state, so tests run one at a time.
/// </summary>
public static class TestHost
{
	public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	/// <summary>Runs the static constructor as the test assembly loads, so a test that touches the server first finds it running.</summary>
	[ModuleInitializer] internal static void Start() { RuntimeHelpers.RunClassConstructor(typeof(TestHost).TypeHandle); }

	static TestHost()
	{
		Directory.CreateDirectory(DataFolder);
		EngineHost.DataPath = DataFolder;
		EngineHost.WebAddress = StudioServer.Start(0);
	}

	/// <summary>
	/// Clears the engine and loads the given scene (0 splash, 1 menu, 2 game) from the host's scene list.
	/// </summary>
	public static void Load(int scene)
	{
		EngineHost.Reset();
		EngineHost.DataPath = DataFolder;
		Scenes.Register();
		EngineHost.LoadScene(scene);
	}

	/// <summary>
	/// Runs typed commands, one a line, as the host reads them.
	/// </summary>
	public static string Play(string commands)
	{
		foreach (string line in commands.Split('\n'))
			Program.Command(line.Trim());
		return Program.Show();
	}
}
