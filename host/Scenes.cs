using UnityEngine;

/// <summary>
/// The build's scene list and Resources, as the editor would hold them: Splash (0), RideOrDie_Menu (1),
/// RideOrDie_Game (2).
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("Splash", BuildSplash);
		EngineHost.RegisterScene("RideOrDie_Menu", MenuScene.Build);
		EngineHost.RegisterScene("RideOrDie_Game", GameScene.Build);
		EngineHost.Build(Content.Register);
	}

	/// <summary>
	/// Registers everything and loads the splash scene, as the player's launch does.
	/// </summary>
	public static void Start()
	{
		Register();
		EngineHost.LoadScene(0);
	}

	static void BuildSplash()
	{
		GameObject splash = B.Obj("SplashScreen");
		B.Add<SplashScreenController>(splash);
		GameAnywhereInitializer init = B.Add<GameAnywhereInitializer>(splash);
		init.applicationName = TBUtilities.productName;
		init.appID = 1;
		init.apiKey = "local";
		init.version = 1;
		TrackAnywhereInitiator tracking = B.Add<TrackAnywhereInitiator>(splash);
		tracking.sendStartAppEvent = true;
	}
}
