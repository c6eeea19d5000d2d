/*
 * Builds the whole game scene in code and wires every part to the DODGameController. Build
 * creates, in order, the GUI camera, the player camera rig and the intro camera, then the player
 * with its effects and PlayerCarControllerC. It goes on to the pools of traffic cars, coins,
 * explosions and bonus popups, then music, sounds and the GUI panels (HUD, loading screen, game
 * over, pause and tweet popups). Most references are filled in right after both ends exist, and
 * the controller receives its references in one block at the end. The enemy prefabs are read
 * through Resources.Load under the paths GameContent.Register uses, so that registration is
 * expected to run before Build.
 */
using UnityEngine;

/// <summary>
/// The RideOrDie_Game scene as the editor holds it, built from the game's own components with the names the
/// scripts look up (". GameController", "LevelProgress", "-CarPool", "CoinPool", "MusicPlayer") and blank
/// placeholder art. Tap names: PlayButton, BoostButton, PunchButton, KickButton, PauseOkButton, and once the
/// game is over RetryButton, MenuButton (reads "Next" after a win), FacebookButton, TwitterButton,
/// and the tweet popup's TweetOkButton, TweetCancelButton.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		// Made first, before any camera or EZGUI control exists.
		B.Obj<UIManager>("UIManager");

		// Cameras: the GUI camera, the player camera rig (shake on the camera under the follower), the intro camera.
		Camera guiCamera = B.Obj<Camera>("GUICamera", null, new Vector3(0, 0, -1000f));
		// An orthographic size of 50 makes the view run from y -50 to 50, so GUI parts such as the
		// heart bar at y 40 and the level progress bar at y 45 sit just inside the top edge.
		guiCamera.orthographic = true;
		guiCamera.orthographicSize = 50f;
		B.Add<GUICameraResize>(guiCamera.gameObject);

		GameObject rig = B.Obj("PlayerCameraRig", null, new Vector3(0, 10f, -10f));
		GameObject mainCameraObj = B.Obj("Main Camera", rig.transform);
		mainCameraObj.tag = "MainCamera";
		Camera mainCamera = B.Add<Camera>(mainCameraObj);
		// Starts switched off; the controller receives it as playerCamera at the end of Build,
		// next to the intro camera.
		mainCamera.enabled = false;
		CameraShake shake = B.Add<CameraShake>(mainCameraObj);

		GameObject introCamera = B.Obj("IntroCamera", null, new Vector3(20f, 15f, -30f));
		B.Add<Camera>(introCamera);
		// IntroFlyover is the camera's only clip, so it is also its default clip.
		B.Anim(introCamera, "IntroFlyover", 3f);
		// The flyover's clip has no curves here: the camera drifts forward until BeginGame destroys it.
		B.Add<ConstantMotion>(introCamera).motionPerSecond = new Vector3(0, 0, 12f);
		// Inactive until the game turns it on. Over the 3-second flyover it would drift 3 × 12 =
		// 36 units along z.
		introCamera.SetActive(false);

		// The player: a CharacterController on the player layer; its bike is added at BeginGame.
		GameObject player = B.Obj("Player", null, new Vector3(-0.5f, 0.7f, 0));
		// Sits on the layer the scripts test as Player. The shadow below is at local y -0.65,
		// which puts it at world y 0.05, just above the road at y 0.
		player.layer = GameContent.Player;
		GameObject magnet = B.Obj("CoinMagnet", player.transform);
		GameObject shadow = B.Obj("PlayerShadow", player.transform, new Vector3(0, -0.65f, 0));
		GameObject trail = B.Obj("BoostTrail", player.transform, new Vector3(0, 0.5f, -1f));
		ParticleEmitter smoke = B.Obj<ParticleEmitter>("Smoke", player.transform);
		ParticleEmitter boostParticles = B.Obj<ParticleEmitter>("BoostParticles", player.transform);
		ParticleEmitter transformSmoke = B.Obj<ParticleEmitter>("TransformSmoke", player.transform);
		ParticleEmitter sparks = B.Obj<ParticleEmitter>("Sparks", player.transform, new Vector3(0, 0.5f, 1f));
		// The chained assignment switches emission off on three of the four emitters;
		// transformSmoke keeps its default.
		smoke.emit = boostParticles.emit = sparks.emit = false;
		magnet.layer = GameContent.Pickup;
		// With a scale of 3, the unit trigger box becomes 3 × 3 × 3 in the world, and its local
		// centre offset of 1 becomes 3 units ahead of the player.
		magnet.transform.localScale = new Vector3(3f, 3f, 3f);
		// The magnet reaches ahead of the bike, so an enemy's punch from the side still meets the bike.
		B.Box(magnet, Vector3.one, true).center = new Vector3(0, 0, 1f);
		GameContent.Look(shadow);
		B.Add<ShadowFollow>(shadow).worldCursor = player.transform;
		TrailRenderer boostTrail = B.Add<TrailRenderer>(trail);
		boostTrail.enabled = false;
		boostTrail.startWidth = 2.5f;
		boostTrail.endWidth = 5f;
		CharacterController body = B.Add<CharacterController>(player);
		// A radius of 0.6 gives a width of 1.2, which matches the width of the box below.
		body.radius = 0.6f;
		body.height = 1.6f;
		// The bike's length, behind the controller: what an enemy's punch from the side meets.
		B.Box(player, new Vector3(1.2f, 1.6f, 5f)).center = new Vector3(0, 0, -1f);
		Rigidbody playerRigidbody = B.Add<Rigidbody>(player);
		playerRigidbody.useGravity = false;
		// Twice the mass of a traffic car (50), with no gravity, like the cars and cones.
		playerRigidbody.mass = 100f;
		AudioSource engine = B.Add<AudioSource>(player);
		engine.clip = new AudioClip("Engine", 2f);
		engine.loop = true;
		PlayerCarControllerC playerScript = B.Add<PlayerCarControllerC>(player);
		playerScript.timeController = B.Add<TimeController>(player);
		playerScript.maxHealth = 3;
		playerScript.shadowTransform = shadow.transform;
		playerScript.carShadow = shadow;
		playerScript.cameraShake = shake;
		playerScript.smokeParticle = smoke;
		playerScript.boostParticleEmitter = boostParticles;
		playerScript.transformSmokeEmitter = transformSmoke;
		playerScript.sparkEmitter = sparks;
		playerScript.boostTrail = boostTrail;
		playerScript.coinMagnet = magnet.transform;
		// A prefab, not a scene object: the player script receives it as explosionPrefab.
		GameObject explosion = EngineHost.Prefab("PlayerExplosion");
		B.Add<ParticleEmitter>(explosion);
		// Debris that falls on the desert floor, stops at its first contact (ColSensorPE) and lies there.
		foreach (float x in new[] { -2f, 2f })
		{
			GameObject debris = B.Obj("Debris", explosion.transform, new Vector3(x, 1f, 0));
			GameContent.Look(debris);
			B.Box(debris, new Vector3(0.4f, 0.4f, 0.4f));
			B.Add<Rigidbody>(debris);
			B.Add<ColSensorPE>(debris);
		}
		playerScript.explosionPrefab = explosion;

		// The desert below the road, kept under the player along z (its top at y -1, below every box on the road).
		MoveAlongZPlane floor = B.Obj<MoveAlongZPlane>("DesertFloor", null, new Vector3(0, -1.5f, 100f));
		GameContent.Look(floor.gameObject);
		// The box is 400 long and centred 100 ahead, so it covers z -100 to 300 around the player.
		// The offset below repeats the start position, so the floor keeps that place relative to
		// the player.
		B.Box(floor.gameObject, new Vector3(120f, 1f, 400f));
		floor.worldCursor = player.transform;
		floor.offset = new Vector3(0, -1.5f, 100f);

		PlayerCamera follow = B.Add<PlayerCamera>(rig);
		follow.target = player.transform;
		follow.targetCar = playerScript;
		follow.myCamera = mainCamera;

		// Where traffic, coins and ramps appear: 80 ahead of the player, on the road's centre line.
		AxisFollow cursor = B.Obj<AxisFollow>("EnemyCarSpawnCursor");
		cursor.worldCursor = player.transform;
		cursor.lockX = cursor.lockY = true;
		cursor.offset = new Vector3(0, 0, 80f);

		// Its name begins with ". " because scripts find it by that exact name. ResetScoreOnStart
		// shares the object.
		GameObject controllerObj = B.Obj(". GameController");
		DODGameController controller = B.Add<DODGameController>(controllerObj);
		B.Add<ResetScoreOnStart>(controllerObj);

		// Pools: traffic, coins, explosions.
		GameObject carPool = B.Obj("-CarPool");
		// There are 14 cars, each inactive until the pool hands it out.
		for (int i = 0; i < 14; i++)
		{
			GameObject car = B.Obj("TrafficCar", carPool.transform);
			GameObject sensor = B.Obj("BlowUpSensor", car.transform);
			car.layer = GameContent.Traffic;
			GameContent.Look(car);
			B.Box(car, new Vector3(2f, 1.6f, 4.4f)).center = new Vector3(0, 0.8f, 0);
			Rigidbody carBody = B.Add<Rigidbody>(car);
			carBody.useGravity = false;
			carBody.mass = 50f;
			TrafficCar trafficCar = B.Add<TrafficCar>(car);
			// Each car gets the controller, which its DeactivateWhenFarAway needs.
			B.Add<DeactivateWhenFarAway>(car).gameController = controller;
			B.Add<HonkOnEnter>(car);
			// The sensor trigger is 0.1 larger than the car's solid box on each side, so anything
			// driving into the car reaches the sensor first. BlowUpOnEnter receives that car's
			// TrafficCar.
			B.Box(sensor, new Vector3(2.2f, 1.8f, 4.6f), true).center = new Vector3(0, 0.8f, 0);
			B.Add<BlowUpOnEnter>(sensor).theCar = trafficCar;
			car.SetActive(false);
		}
		B.Add<EditedObjectPool>(carPool);

		// The coins wait out of sight below the road (awake, so a coin handed out flies to its collector at once).
		GameObject coinPool = B.Obj("CoinPool");
		// 30 coins are parked at y -100. Each box is 1.5 high and centred at 0.75, so once a coin
		// is placed on the road its bottom rests at its origin.
		for (int i = 0; i < 30; i++)
		{
			GameObject coin = B.Obj("Coin", coinPool.transform, new Vector3(0, -100f, 0));
			GameContent.Look(coin);
			B.Box(coin, new Vector3(1.5f, 1.5f, 1.5f), true).center = new Vector3(0, 0.75f, 0);
			B.Add<PickupItem>(coin).itemType = PickupItem.ItemType.Coin;
		}
		B.Add<EditedObjectPool>(coinPool);

		GameObject explosionPool = B.Obj("ExplosionPool");
		// Ten explosions are held inactive. DriveOrDieExplosionPool sits on the same object as
		// their EditedObjectPool.
		for (int i = 0; i < 10; i++)
		{
			GameObject blast = B.Obj("Explosion", explosionPool.transform);
			B.Add<ParticleEmitter>(blast);
			B.Add<DeactivateWhenFarAway>(blast).gameController = controller;
			blast.SetActive(false);
		}
		B.Add<EditedObjectPool>(explosionPool);
		B.Add<DriveOrDieExplosionPool>(explosionPool);

		ChunkMover road = B.Obj<ChunkMover>("RoadChunks");
		// Keeps 8 chunks in one column following the player. The controller receives this mover as
		// roadChunkMover.
		road.ChunkCount = 8;
		road.ChunkCountWidth = 1;
		road.PlayerTransform = player.transform;

		// Music (the boost has its own track) and a sound library.
		GameObject musicObj = B.Obj("MusicPlayer");
		GameObject boostMusicObj = B.Obj("BoostMusic", musicObj.transform);
		// The normal track gets no clip here; the controller receives this source as gameMusic.
		AudioSource music = B.Add<AudioSource>(musicObj);
		music.loop = true;
		music.playOnAwake = false;
		AudioSource boostMusic = B.Add<AudioSource>(boostMusicObj);
		boostMusic.clip = new AudioClip("BoostMusic", 30f);
		boostMusic.loop = true;
		boostMusic.playOnAwake = false;
		// MusicSwitcher holds both sources. musicObj is one of the player's boostDelegates, so
		// boosts reach the switcher.
		MusicSwitcher switcher = B.Add<MusicSwitcher>(musicObj);
		switcher.musicPlayerNonboost = music;
		switcher.musicPlayerBoost = boostMusic;

		GameObject soundObj = B.Obj("-QF_GlobalSound");
		B.Add<AudioSource>(soundObj).playOnAwake = false;
		QF_GlobalSound sounds = B.Add<QF_GlobalSound>(soundObj);
		// Every SoundLibrary value fills the slot given by its integer value, so the enum's values
		// must fit inside clips. Here each clip lasts 0.3 s, while Content.SoundLibrary gives
		// Bonus_Coin a shorter 0.1 s clip.
		foreach (SoundLibrary sound in System.Enum.GetValues(typeof(SoundLibrary)))
			sounds.clips[(int)sound] = new AudioClip(sound.ToString(), 0.3f);

		MissionSetup setup = B.Obj<MissionSetup>("MissionSetup");
		setup.playerTransform = player.transform;
		setup.mainCameraTransform = mainCameraObj.transform;
		setup.gameController = controller;

		// The game GUI; DismissGameGUI slides it away at game over and back (played backwards) at the start.
		GameObject gui = B.Obj("GameGUI", guiCamera.transform, new Vector3(0, 0, 100f));
		GameObject heartBarObj = B.Obj("HeartBar", gui.transform, new Vector3(-60f, 40f, 0));
		GameObject heartRoot = B.Obj("Hearts", heartBarObj.transform);
		HeartBarController heartBar = B.Add<HeartBarController>(heartBarObj);
		heartBar.heartRoot = heartRoot;
		heartBar.player = playerScript;
		heartBar.hearts = new System.Collections.Generic.List<GameObject>();
		// Five heart slots are placed 6 apart. A slot is active only when its number is at most
		// maxHealth, so with maxHealth 3 slots 1 to 3 show and 4 and 5 start hidden.
		for (int i = 1; i <= 5; i++)
		{
			GameObject slot = B.Obj("HeartSlot" + i, heartRoot.transform, new Vector3(i * 6f, 0, 0));
			GameObject heart = B.Obj("Heart" + i, slot.transform);
			B.Add<SpriteText>(heart).Text = "\u2665";
			// The Deactivate event at the end of the clip reaches the CommonMessageReceivers on
			// the same heart.
			B.Anim(heart, "HeartDismiss", 0.3f, "Deactivate", 0.3f);
			B.Add<CommonMessageReceivers>(heart);
			heartBar.hearts.Add(heart);
			slot.SetActive(i <= playerScript.maxHealth);
		}

		GameObject healthObj = B.Obj("HealthBar", gui.transform, new Vector3(-60f, 34f, 0));
		ParticleEmitter healthSpark = B.Obj<ParticleEmitter>("HealthSpark", healthObj.transform);
		// The 30-wide health bar sits just below the hearts (y 34 against 40).
		UIProgressBar healthBar = Bar(healthObj, 30f);
		HealthBarController health = B.Add<HealthBarController>(healthObj);
		health.playerCar = playerScript;
		health.healthBar = healthBar;
		health.sparkEmitter = healthSpark.gameObject;

		GameObject speedObj = B.Obj("Speedometer", gui.transform, new Vector3(60f, -40f, 0));
		SpeedometerController speedometer = B.Add<SpeedometerController>(speedObj);
		speedometer.playerCar = playerScript;
		speedometer.speedText = Text("SpeedText", speedObj.transform, "");

		GameObject goldObj = B.Obj("GoldCounter", gui.transform, new Vector3(50f, 40f, 0));
		SpriteText goldText = Text("GoldText", goldObj.transform, "");
		AlignToSpriteText goldIcon = B.Obj<AlignToSpriteText>("GoldIcon", goldObj.transform);
		GameContent.Look(goldIcon.gameObject);
		goldIcon.targetText = goldText;
		// The icon tracks the right edge of the gold text as the count changes length.
		goldIcon.alignHorizontal = AlignToSpriteText.AlignHorizontalEnum.Right;
		GUIGoldController goldCounter = B.Add<GUIGoldController>(goldObj);
		goldCounter.gameController = controller;
		goldCounter.goldText = goldText;
		goldCounter.goldIcon = goldIcon;

		GameObject boostObj = B.Obj("BoostGUI", gui.transform, new Vector3(60f, -20f, 0));
		// The button is made with no script because BoostController does not exist yet; boost is
		// set as its script once it does.
		UIButton boostButton = B.Button("BoostButton", boostObj.transform, "Boost", null, "BoostButtonTapped");
		UIProgressBar boostButtonBar = Bar(B.Obj("BoostButtonBar", boostObj.transform), 8f);
		UIProgressBar boostChargeBar = Bar(B.Obj("BoostChargeBar", boostObj.transform, new Vector3(0, 6f, 0)), 8f);
		// ShowBoostBar is added first, so it is the default clip of the charge bar.
		B.Anim(boostChargeBar.gameObject, "ShowBoostBar", 0.3f);
		B.Anim(boostChargeBar.gameObject, "HideBoostBar", 0.3f);
		GameObject[] fliers = new GameObject[5];
		for (int i = 0; i < fliers.Length; i++)
		{
			// Fliers step left from x -10 by 4 each, ending at -26. Each flier's own BoostFly clip
			// is its default. BoostDismiss ends with a Deactivate event, and the flier starts
			// inactive.
			fliers[i] = B.Obj("BoostFlier" + (i + 1), boostObj.transform, new Vector3(-10f - 4f * i, 0, 0));
			B.Add<SpriteText>(fliers[i]).Text = "BOOST";
			B.Anim(fliers[i], "BoostFly" + (i + 1), 0.5f);
			B.Anim(fliers[i], "BoostDismiss", 0.5f, "Deactivate", 0.5f);
			B.Add<CommonMessageReceivers>(fliers[i]);
			fliers[i].SetActive(false);
		}
		B.Anim(boostObj, "BoostActive", 1f);
		BoostController boost = B.Add<BoostController>(boostObj);
		boost.playerCar = playerScript;
		boost.boostButton = boostButton;
		boost.boostButtonProgressBar = boostButtonBar;
		boost.boostChargeProgressBar = boostChargeBar;
		boost.boostFliers = fliers;
		boostButton.scriptWithMethodToInvoke = boost;

		GameObject attackObj = B.Obj("AttackButtons", gui.transform, new Vector3(0, -40f, 0));
		// Neither button gets a script or method. AttackButtonController holds them, with the kick
		// button stored as punchRightButton.
		UIButton punchButton = B.Button("PunchButton", attackObj.transform, "Punch", null, null);
		UIButton kickButton = B.Button("KickButton", attackObj.transform, "Kick", null, null);
		AttackButtonController attack = B.Add<AttackButtonController>(attackObj);
		attack.punchLeftButton = punchButton;
		attack.punchRightButton = kickButton;
		attack.player = playerScript;

		// No reference is kept here; this bar is found by its name, LevelProgress.
		Bar(B.Obj("LevelProgress", gui.transform, new Vector3(0, 45f, 0)), 60f);

		// The tilt hint fades in, holds, fades out and goes; the keyboard hint is for desktop builds (off on Android).
		SpriteText tilt = Text("TiltToSteer", gui.transform, "Tilt to steer");
		// GetClip returns the TiltHint clip, which already has its Deactivate event at 3 s. The
		// hint then runs TextFadeIn at 0 s, TextFadeOut at 2.4 s, and deactivates at 3 s.
		AnimationClip tiltHint = B.Anim(tilt.gameObject, "TiltHint", 3f, "Deactivate", 3f).GetClip("TiltHint");
		tiltHint.AddEvent(new AnimationEvent { functionName = "TextFadeIn", time = 0f });
		tiltHint.AddEvent(new AnimationEvent { functionName = "TextFadeOut", time = 2.4f, floatParameter = 1f });
		B.Add<CommonMessageReceivers>(tilt.gameObject);
		B.Add<FadeEZGUIText>(tilt.gameObject);
		SpriteText keys = Text("MacControls", gui.transform, "Keys: U punch, I kick, Space wheelie, P or Escape pause");
		EnableBasedOnPlatform keysPlatform = B.Add<EnableBasedOnPlatform>(keys.gameObject);
		// Enabled on Mac and in the editor; other platforms keep EnableBasedOnPlatform's own
		// default.
		keysPlatform.EnableOnMac = keysPlatform.EnableOnEditor = true;
		GameObject smashCars = B.Obj("SmashCars", gui.transform);
		GameContent.Look(smashCars);
		B.Anim(smashCars, "SmashCarsHint", 2f);

		GameObject popupPool = B.Obj("BonusPopupPool", gui.transform);
		// Six popups are held inactive. The pool is handed to the player script as BonusPopupPool.
		for (int i = 0; i < 6; i++)
		{
			GameObject popupObj = B.Obj("BonusPopup", popupPool.transform);
			SpriteText popupText = B.Add<SpriteText>(popupObj);
			B.Anim(popupObj, "BonusPop", 0.3f);
			BonusPopupController popup = B.Add<BonusPopupController>(popupObj);
			popup.textObject = popupText;
			popup.resetZ = true;
			popupObj.SetActive(false);
		}
		EditedObjectPool bonusPool = B.Add<EditedObjectPool>(popupPool);
		B.Anim(gui, "DismissGameGUI", 1f);

		// The loading screen: progress, the powerups to take along, and Play once everything has loaded.
		GameObject loading = B.Obj("LoadingScreen", guiCamera.transform, new Vector3(0, 0, 50f));
		// At 60 wide, the loading bar matches the level progress bar.
		UIProgressBar loadingBar = Bar(B.Obj("LoadingBar", loading.transform, new Vector3(0, -30f, 0)), 60f);
		SpriteText loadingTitle = Text("LoadingTitle", loading.transform, TBUtilities.productName);
		SpriteText instructions = Text("MissionInstructions", loading.transform, "");
		GameObject powerupPanel = B.Obj("PowerupPanel", loading.transform);
		GameObject powerupList = B.Obj("PowerupList", powerupPanel.transform);
		GameObject playPanel = B.Obj("PlayButtonPanel", loading.transform);
		UIButton playButton = B.Button("PlayButton", playPanel.transform, "Play", null, "PlayGame");
		// The Play panel stays hidden until the loading screen shows it.
		playPanel.SetActive(false);
		// PowerupItem is a prefab used as the row template by both PowerupScroller and
		// LoadingScreenController.
		GameObject powerupItem = EngineHost.Prefab("PowerupItem");
		GameObject itemIcon = B.Obj("Icon", powerupItem.transform);
		SpriteText itemQuantity = Text("Quantity", powerupItem.transform, "");
		GameObject itemCheck = B.Obj("Checkmark", powerupItem.transform);
		GameContent.Look(itemCheck);
		B.Anim(itemCheck, "Checkmark", 0.3f);
		B.Add<UIListItem>(powerupItem);
		PowerupItemController itemController = B.Add<PowerupItemController>(powerupItem);
		itemController.quantityText = itemQuantity;
		itemController.iconRoot = itemIcon;
		itemController.checkmark = itemCheck;
		UIScrollList scroller = B.Add<UIScrollList>(powerupList);
		scroller.renderCamera = guiCamera;
		scroller.viewableArea = new Vector2(60f, 20f);
		B.Add<PowerupScroller>(powerupList).powerupItemPrefab = powerupItem;
		// The dismiss clip deactivates the screen at its end, 0.5 s in, through the
		// CommonMessageReceivers beside it.
		B.Anim(loading, "LoadingScreenDismiss", 0.5f, "Deactivate", 0.5f);
		B.Add<CommonMessageReceivers>(loading);
		LoadingScreenController loadingScreen = B.Add<LoadingScreenController>(loading);
		loadingScreen.showPowerups = true;
		loadingScreen.powerupItemPrefab = powerupItem;
		// Play leads on to BeginGame, sent to the game controller's object.
		loadingScreen.playGameDelegate = controllerObj;
		loadingScreen.playGameMethod = "BeginGame";
		loadingScreen.powerupPanel = B.Add<UIPanel>(powerupPanel);
		loadingScreen.playButtonPanel = B.Add<UIPanel>(playPanel);
		loadingScreen.powerupScroller = scroller;
		loadingScreen.progressBar = loadingBar;
		loadingScreen.titleText = loadingTitle;
		loadingScreen.instructionText = instructions;
		// The Play button's PlayGame goes to the loading screen controller, assigned now that it
		// exists.
		playButton.scriptWithMethodToInvoke = loadingScreen;

		// Game over: its clip starts the gold add-up part way through.
		GameObject over = B.Obj("GameOver", guiCamera.transform, new Vector3(0, 0, 40f));
		GameObject goldIconOver = B.Obj("GoldIcon", over.transform, new Vector3(-20f, 0, 0));
		GameObject bonusIconOver = B.Obj("BonusGoldIcon", over.transform, new Vector3(-20f, -6f, 0));
		GameObject totalIconOver = B.Obj("TotalGoldIcon", over.transform, new Vector3(-20f, -12f, 0));
		GameOverController gameOver = B.Add<GameOverController>(over);
		gameOver.title = Text("GameOverTitle", over.transform, "");
		gameOver.scoreText = Text("ScoreLabel", over.transform, "");
		gameOver.score = Text("Score", over.transform, "");
		gameOver.gold = Text("GameOverGold", over.transform, "");
		gameOver.bonusText = Text("BonusLabel", over.transform, "First clear bonus");
		// The first-clear bonus label starts hidden.
		gameOver.bonusText.gameObject.SetActive(false);
		gameOver.bonus = Text("GameOverBonus", over.transform, "");
		gameOver.totalGold = Text("GameOverTotal", over.transform, "");
		gameOver.quote = Text("GameOverQuote", over.transform, "");
		// The buttons come within reach as the panel opens; a win still hides the retry button under them.
		GameObject overButtons = B.Obj("GameOverButtons", over.transform);
		// The buttons' parent starts inactive; GameOverButtons on the panel switches it on.
		overButtons.SetActive(false);
		B.Add<GameOverButtons>(over).buttons = overButtons;
		gameOver.menuButton = B.Button("MenuButton", overButtons.transform, "Menu", controller, "BackToMenu");
		gameOver.retryButton = B.Button("RetryButton", overButtons.transform, "Retry", controller, "PlayAgain");
		// An empty text makes B.Button leave the label unset.
		B.Button("FacebookButton", overButtons.transform, "", gameOver, "ClickedFacebook");
		B.Button("TwitterButton", overButtons.transform, "", gameOver, "ClickedTwitter");
		gameOver.goldIcon = goldIconOver;
		gameOver.bonusGoldIcon = bonusIconOver;
		gameOver.totalGoldIcon = totalIconOver;
		GameObject addUp = EngineHost.Prefab("GoldAddUp");
		GameContent.Look(addUp);
		B.Add<UIPanel>(addUp);
		B.Add<CommonMessageReceivers>(addUp);
		// Here playAutomatically is turned back on, overriding the false that B.Anim sets, so each
		// copy plays GoldFly by itself. The clip's Destroy event at 0.3 s ends it.
		B.Anim(addUp, "GoldFly", 0.3f, "Destroy", 0.3f).playAutomatically = true;
		gameOver.goldAddUpPrefab = addUp;
		gameOver.gameController = controller;
		// GameOverOpen is the panel's first clip, so .clip is that clip. It runs ShowButtons at 0
		// s and StartAddUp at 0.5 s.
		B.Anim(over, "GameOverOpen", 1f, "StartAddUp", 0.5f).clip.AddEvent(new AnimationEvent { functionName = "ShowButtons", time = 0f });

		// Pause popup: its open clip shows the OK button, its dismiss clip hides it again.
		GameObject pauseObj = B.Obj("PausePopup", guiCamera.transform, new Vector3(1000f, 1000f, 1000f));
		UIButton pauseOk = B.Button("PauseOkButton", pauseObj.transform, "OK", null, "OkButtonPressed");
		// The text hangs under the OK button, so it is hidden and shown along with it.
		SpriteText pauseText = Text("PauseText", pauseOk.transform, "Paused");
		pauseOk.gameObject.SetActive(false);
		// ShowOkButton fires as the open clip starts; HideOkButton fires at the end of the dismiss
		// clip.
		B.Anim(pauseObj, "OpenPopup", 0.3f, "ShowOkButton", 0f);
		B.Anim(pauseObj, "DismissPopup", 0.3f, "HideOkButton", 0.3f);
		B.Add<AudioSource>(pauseObj).playOnAwake = false;
		Popup1ButtonController pause = B.Add<Popup1ButtonController>(pauseObj);
		pause.guiCamera = guiCamera;
		// Matches the name given to the GUI camera at the top of Build.
		pause.guiCameraName = "GUICamera";
		pause.messageText = pauseText;
		pause.okButton = pauseOk;
		pause.openSound = new AudioClip("PopupOpen", 0.3f);
		// Passed to Popup1ButtonController as false.
		pause.closeOnOkPressed = false;
		pauseOk.scriptWithMethodToInvoke = pause;

		// The tweet popup the game over's Twitter button opens.
		GameObject tweetObj = B.Obj("TwitterPopup", guiCamera.transform, new Vector3(1000f, 1000f, 1000f));
		UIButton tweetOk = B.Button("TweetOkButton", tweetObj.transform, "Tweet", null, "OkButtonPressed");
		UIButton tweetCancel = B.Button("TweetCancelButton", tweetObj.transform, "Cancel", null, "CancelButtonPressed");
		UITextField tweetText = B.Obj<UITextField>("TweetText", tweetObj.transform);
		SpriteText tweetMessage = Text("TweetMessage", tweetObj.transform, "");
		SpriteText charsLeft = Text("TweetCharsLeft", tweetObj.transform, "");
		// Both buttons start hidden; the open clip's ShowAllButtons event brings them in.
		tweetOk.gameObject.SetActive(false);
		tweetCancel.gameObject.SetActive(false);
		B.Anim(tweetObj, "OpenPopup", 0.3f, "ShowAllButtons", 0f);
		B.Anim(tweetObj, "DismissPopup", 0.3f, "HideAllButtons", 0.3f);
		PopupTwitterController tweet = B.Add<PopupTwitterController>(tweetObj);
		tweet.guiCamera = guiCamera;
		tweet.messageText = tweetMessage;
		tweet.okButton = tweetOk;
		tweet.cancelButton = tweetCancel;
		tweet.textBox = tweetText;
		tweet.charsLeftText = charsLeft;
		tweet.playOpenSound = false;
		// OK leads on to ConfirmSend, sent to the popup's own object.
		tweet.okDelegate = tweetObj;
		tweet.okMethodToCall = "ConfirmSend";
		tweetOk.scriptWithMethodToInvoke = tweet;
		tweetCancel.scriptWithMethodToInvoke = tweet;
		// The game over controller and the tweet popup are handed on to OnlineScene.AddToGame.
		OnlineScene.AddToGame(gameOver, tweet);

		// The debug overlay: a window listing QDebug.Log lines.
		B.Obj<QDebugGUI>("QDebug").isActive = true;

		// The player's boosts are heard by the boost GUI and the music.
		playerScript.boostDelegates = new[] { boostObj, musicObj };
		playerScript.boostGUI = boostObj;
		playerScript.BonusPopupPool = bonusPool;

		controller.playerScript = playerScript;
		controller.playerTransform = player.transform;
		controller.missionSetup = setup;
		// The as-casts leave these fields null if nothing is registered under the path.
		controller.enemyBikerPrefab = Resources.Load("Enemies/EnemyBiker") as GameObject;
		controller.enemyHondaPrefab = Resources.Load("Enemies/EnemyHonda") as GameObject;
		controller.enemyCarSpawnCursor = cursor.transform;
		controller.loadingScreen = loading;
		controller.gameGUIRoot = gui;
		controller.healthBar = heartBar;
		controller.attackButtons = attack;
		controller.guiCamera = guiCamera;
		controller.gameOverController = gameOver;
		controller.tiltToSteer = tilt.gameObject;
		controller.macControls = keys.gameObject;
		controller.smashCars = smashCars;
		controller.pausePopup = pause;
		controller.gameMusic = music;
		controller.roadChunkMover = road;
		controller.playerCamera = mainCamera;
		controller.introCamera = introCamera;
	}

	static SpriteText Text(string name, Transform parent, string text)
	{
		// Sets the text even when it is empty, unlike B.Button.
		SpriteText sprite = B.Obj<SpriteText>(name, parent);
		sprite.Text = text;
		return sprite;
	}

	static UIProgressBar Bar(GameObject go, float width)
	{
		UIProgressBar bar = B.Add<UIProgressBar>(go);
		bar.width = width;
		// Every bar is 2 high; callers pick the width: 60 for progress, 30 for health and 8 for
		// boost.
		bar.height = 2f;
		return bar;
	}
}

/// <summary>
/// Stands in for the GameOverOpen clip's curve that switches the panel's buttons on as it opens (the engine
/// stand-in samples no curves): the clip's ShowButtons event activates them.
/// </summary>
public class GameOverButtons : MonoBehaviour
{
	/// <summary>
	/// The GameOverButtons object that Build holds inactive under the game over panel.
	/// </summary>
	public GameObject buttons;

	public void ShowButtons() { buttons.SetActive(true); }
}
