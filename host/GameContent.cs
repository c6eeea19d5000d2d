using UnityEngine;

/// <summary>
/// The game scene's Resources and the game parts of the bikes and missions, built in code as the editor's prefabs
/// hold them (blank placeholder art): stage prefabs, road and scenery chunks, obstacle pools, skyboxes, music clips
/// and the enemy bikers. Content.Register (the menu's resources) calls FitBike and FitMission.
/// </summary>
public static class GameContent
{
	/// <summary>Layers as the scripts test them.</summary>
	public const int Standable = 2, Player = 8, Civilian = 11, Traffic = 12, PlayerWeapon = 15, Pickup = 18;
	/// <summary>The road's six lanes, 3 wide; the left three are oncoming.</summary>
	public static readonly float[] LaneX = { -7.5f, -4.5f, -1.5f, 1.5f, 4.5f, 7.5f };
	public static readonly string[] MusicPaths = { "Music/RideOrDie1", "Music/RideOrDie2" };

	static GameObject traffic, rivalTraffic, ramp, enemy, warning;

	/// <summary>
	/// The rider of a Cars/ prefab: PlayerBikeAnimator on an Animator whose punch (Kick1) and kick (Kick2) states go
	/// back to the drive loop, the two attack spheres on the player-weapon layer and the hand the weapon goes in.
	/// </summary>
	public static void FitBike(GameObject bikePrefab, PlayerCarStats stats)
	{
		GameObject rider = B.Obj("Rider", bikePrefab.transform);
		GameObject hand = B.Obj("Hand", rider.transform, new Vector3(0.3f, 1.3f, 0.4f));
		GameObject punch = AttackSphere("PunchSphere", rider.transform, -2f);
		GameObject kick = AttackSphere("KickSphere", rider.transform, 2f);
		Animator animator = RiderStates(B.Add<Animator>(rider), false);
		animator.HostAddState("Base.RampTrick", 1f, "RampTrick");
		PlayerBikeAnimator bike = B.Add<PlayerBikeAnimator>(rider);
		bike.attackSpheres = new[] { punch, kick };
		bike.handAttachTransform = hand.transform;
		stats.bikeAnimator = bike;
	}

	static GameObject AttackSphere(string name, Transform rider, float x)
	{
		GameObject sphere = B.Obj(name, rider, new Vector3(x, 1.5f, 1.5f));
		sphere.layer = PlayerWeapon;
		B.Box(sphere, new Vector3(3.5f, 2.5f, 7f));
		sphere.SetActive(false);
		return sphere;
	}

	/// <summary>A rider's states as the scripts hash them; a crash (enemies) is registered before a hit.</summary>
	static Animator RiderStates(Animator animator, bool canCrash)
	{
		animator.HostAddState("Base.DriveLoop", 1f);
		if (canCrash) animator.HostAddState("Base.Crash", 2f, "Killed");
		animator.HostAddState("Base.Hit", 0.5f, "Hit");
		animator.HostAddState("Base.Kick1", 0.5f, "Punch");
		animator.HostAddState("Base.Kick2", 0.5f, "Kick");
		return animator;
	}

	/// <summary>
	/// A mission prefab's scene definition (six lanes, road and scenery chunks, skybox, music) and its stages, by id:
	/// 1 traffic then a ramp; 2 traffic, the enemy biker, a ramp; later ones a rival's traffic, a ramp, the enemy and
	/// more traffic, harder with the id.
	/// </summary>
	public static void FitMission(MissionManager mission)
	{
		EnsureStages();
		GameObject laneRoot = B.Obj("Lanes", mission.transform);
		Lane[] lanes = new Lane[LaneX.Length];
		for (int i = 0; i < lanes.Length; i++)
		{
			Transform lane = B.Obj("Lane" + i, laneRoot.transform, new Vector3(LaneX[i], 0, 0)).transform;
			int direction = i < lanes.Length / 2 ? 1 : 0;
			if (direction == 1) lane.rotation = Quaternion.Euler(0, 180, 0);
			lanes[i] = new Lane { transform = lane, direction = direction };
		}
		LaneContainer container = B.Add<LaneContainer>(laneRoot);
		container.Lanes = lanes;
		SceneDefinition scene = B.Add<SceneDefinition>(mission.gameObject);
		scene.laneContainer = container;
		scene.musicPaths = MusicPaths;
		scene.skyboxName = mission.id % 2 == 1 ? "SkyboxRain" : "SkyboxSunset";
		mission.sceneDefinition = scene;
		int id = mission.id;
		if (id <= 1) mission.Stages = new[] { Stage(traffic, 1, 12), Stage(ramp, 1, 5) };
		else if (id == 2) mission.Stages = new[] { Stage(traffic, 2, 15), Stage(enemy, 2, 10), Stage(ramp, 2, 5) };
		else mission.Stages = new[] { Stage(rivalTraffic, id, 15), Stage(ramp, id, 5), Stage(enemy, id + 1, 10), Stage(traffic, id + 2, 15) };
	}

	static StageContainer Stage(GameObject prefab, int difficulty, float length)
	{
		return new StageContainer { stageManager = prefab.GetComponent<StageManager>(), difficultyLevel = difficulty, lengthOfTime = length };
	}

	/// <summary>Registers the game's Resources (stages, enemies, chunks, obstacle pools, skyboxes, music).</summary>
	public static void Register()
	{
		EnsureStages();
		EngineHost.RegisterResource("Stages/Traffic", traffic);
		EngineHost.RegisterResource("Stages/TrafficRival", rivalTraffic);
		EngineHost.RegisterResource("Stages/Ramp", ramp);
		EngineHost.RegisterResource("Stages/Enemy", enemy);
		EngineHost.RegisterResource("Enemies/EnemyBiker", Enemy("EnemyBiker", new Vector3(1f, 1.6f, 2.2f)));
		EngineHost.RegisterResource("Enemies/EnemyHonda", Enemy("EnemyHonda", new Vector3(1.4f, 1.6f, 2.6f)));
		EngineHost.RegisterResource("Chunks/Road6Lane", Road());
		EngineHost.RegisterResource("Chunks/HighlandDesert", Scenery());
		EngineHost.RegisterResource("ObstaclePools/Rocks", Pool("Rocks", "Rock", 30));
		EngineHost.RegisterResource("ObstaclePools/Cacti", Pool("Cacti", "Cactus", 20));
		EngineHost.RegisterResource("ObstaclePools/ConeLanes", ConeLanes());
		EngineHost.RegisterResource("Skyboxes/SkyboxRain", Skybox("SkyboxRain", false));
		EngineHost.RegisterResource("Skyboxes/SkyboxSunset", Skybox("SkyboxSunset", true));
		foreach (string path in MusicPaths) EngineHost.RegisterResource(path, new AudioClip(path.Substring(6), 120f));
	}

	/// <summary>The stage prefabs, made once per engine session (a reset destroys them).</summary>
	static void EnsureStages()
	{
		if (traffic != null) return;
		warning = EngineHost.Prefab("LaneWarning");
		Look(warning);
		B.Add<PieChartProgress>(warning);
		traffic = TrafficStage("Traffic", false);
		rivalTraffic = TrafficStage("TrafficRival", true);
		ramp = RampStage();
		enemy = EnemyStage();
	}

	/// <summary>Traffic in every lane with countdown warnings, and coins; a rival biker rides along when asked.</summary>
	static GameObject TrafficStage(string name, bool rival)
	{
		GameObject stage = EngineHost.Prefab(name);
		GameObject bearer = B.Obj("LoadBearer", stage.transform);
		if (rival) Rival(stage.transform);
		StageManager manager = B.Add<StageManager>(stage);
		manager.loadBearingObject = bearer;
		FallDownTrafficController trafficController = B.Add<FallDownTrafficController>(stage);
		trafficController.takeLanesFromSceneDefinition = true;
		trafficController.WarningPrefab = warning;
		B.Add<CoinSpawner>(stage);
		return stage;
	}

	static void Rival(Transform stage)
	{
		GameObject rival = B.Obj("Rival", stage);
		rival.layer = Civilian;
		B.Box(rival, new Vector3(1f, 1.6f, 2.2f)).center = new Vector3(0, 0.8f, 0);
		Look(rival);
		RiderStates(B.Add<Animator>(rival), true);
		AudioSource crash = B.Add<AudioSource>(rival);
		crash.playOnAwake = false;
		crash.clip = new AudioClip("RivalCrash", 1.5f);
		BikeAIRaycastRacer racer = B.Add<BikeAIRaycastRacer>(rival);
		racer.myTransform = rival.transform;
		racer.deathSound = crash;
	}

	/// <summary>Signs in every lane, then the ramp with chevrons in one lane; the stage ends after the jump.</summary>
	static GameObject RampStage()
	{
		GameObject stage = EngineHost.Prefab("Ramp");
		GameObject bearer = B.Obj("LoadBearer", stage.transform);
		GameObject rampGraphics = B.Obj("RampGraphics", stage.transform);
		GameObject chevrons = B.Obj("Chevrons", rampGraphics.transform, new Vector3(0, 0.05f, 0));
		Look(rampGraphics);
		Look(chevrons);
		rampGraphics.SetActive(false);
		StageManager manager = B.Add<StageManager>(stage);
		manager.loadBearingObject = bearer;
		RampStageController rampController = B.Add<RampStageController>(stage);
		rampController.RampGraphics = rampGraphics;
		rampController.goodLaneTransform = chevrons.transform;
		rampController.WarningPrefab = Sign("RampWarning", "X");
		rampController.AdvicePrefab = Sign("RampAdvice", "RAMP");
		rampController.loadBearer = bearer;
		return stage;
	}

	static GameObject Sign(string name, string text)
	{
		GameObject sign = EngineHost.Prefab(name);
		Look(sign);
		B.Add<SpriteText>(sign).Text = text;
		return sign;
	}

	/// <summary>The enemy stage: EnemySpawner brings the enemy in; its death destroys the stage, which ends it.</summary>
	static GameObject EnemyStage()
	{
		GameObject stage = EngineHost.Prefab("Enemy");
		StageManager manager = B.Add<StageManager>(stage);
		manager.loadBearingObject = stage;
		B.Add<EnemySpawner>(stage).stageManager = manager;
		return stage;
	}

	/// <summary>An enemy rider (inactive until a stage brings it in) with the health bar above it.</summary>
	static GameObject Enemy(string name, Vector3 size)
	{
		GameObject enemyRider = EngineHost.Prefab(name);
		GameObject bar = B.Obj("EnemyHealthBar", enemyRider.transform, new Vector3(0, 2.5f, 0));
		enemyRider.layer = Civilian;
		B.Box(enemyRider, size).center = new Vector3(0, size.y / 2, 0);
		Look(enemyRider);
		RiderStates(B.Add<Animator>(enemyRider), true);
		UIProgressBar healthBar = B.Add<UIProgressBar>(bar);
		healthBar.width = 2f;
		healthBar.height = 0.3f;
		B.Add<BikeAIRaycastAnimator>(enemyRider).healthBar = healthBar;
		enemyRider.SetActive(false);
		return enemyRider;
	}

	/// <summary>The road's chunk pool: each chunk has a cliff edge on both sides.</summary>
	static GameObject Road()
	{
		GameObject pool = EngineHost.Prefab("Road6Lane");
		for (int i = 0; i < 12; i++)
		{
			GameObject chunk = B.Obj("RoadChunk", pool.transform);
			GameObject left = B.Obj("CliffLeft", chunk.transform, new Vector3(-13.5f, 1f, 0));
			GameObject right = B.Obj("CliffRight", chunk.transform, new Vector3(13.5f, 1f, 0));
			Look(chunk);
			B.Box(left, new Vector3(4f, 4f, 32f), true);
			B.Box(right, new Vector3(4f, 4f, 32f), true);
			B.Add<FallOffCliffOnEnter>(left);
			B.Add<FallOffCliffOnEnter>(right);
		}
		B.Add<EditedObjectPool>(pool);
		return pool;
	}

	/// <summary>The scenery beside the road: ground rows with rocks, cacti and now and then a cone lane.</summary>
	static GameObject Scenery()
	{
		GameObject scenery = EngineHost.Prefab("HighlandDesert");
		for (int i = 0; i < 10; i++) Look(B.Obj("Ground", scenery.transform));
		EditedObjectPool pool = B.Add<EditedObjectPool>(scenery);
		ObstacleSpawner spawner = B.Add<ObstacleSpawner>(scenery);
		spawner.spawnRange = new Vector2(40f, 16f);
		spawner.obstacles = new[] {
			new Obstacle { spawnRule = SpawnRule.RandomPlace, prefabPoolName = "Rocks", frequency = 2f },
			new Obstacle { spawnRule = SpawnRule.RandomPlace, prefabPoolName = "Cacti", frequency = 1f },
			new Obstacle { spawnRule = SpawnRule.SetXValue, prefabPoolName = "ConeLanes", setXValue = 0f, frequency = 0.15f } };
		ChunkMover mover = B.Add<ChunkMover>(scenery);
		mover.ChunkPool = pool;
		mover.ChunkLength = 32;
		mover.ChunkCount = 8;
		mover.ChunkCountWidth = 1;
		mover.obstacleSpawner = spawner;
		return scenery;
	}

	static GameObject Pool(string name, string item, int count)
	{
		GameObject pool = EngineHost.Prefab(name);
		for (int i = 0; i < count; i++) Look(B.Obj(item, pool.transform));
		B.Add<EditedObjectPool>(pool);
		return pool;
	}

	/// <summary>Rubber cones on the road, closing in as the level goes on; the bike pushes them aside.</summary>
	static GameObject ConeLanes()
	{
		GameObject pool = EngineHost.Prefab("ConeLanes");
		for (int i = 0; i < 4; i++)
		{
			GameObject lane = B.Obj("ConeLane", pool.transform);
			GameObject left = B.Obj("ConeLeft", lane.transform, new Vector3(-5f, 0, 0));
			GameObject right = B.Obj("ConeRight", lane.transform, new Vector3(5f, 0, 0));
			foreach (GameObject cone in new[] { left, right })
			{
				cone.layer = Standable;
				B.Box(cone, new Vector3(0.5f, 1f, 0.5f)).center = new Vector3(0, 0.5f, 0);
				B.Add<Rigidbody>(cone).useGravity = false;
				Look(cone);
			}
			RecallInitialLocalPositions recall = B.Add<RecallInitialLocalPositions>(lane);
			recall.positions = new[] { left.transform.localPosition, right.transform.localPosition };
			recall.rotations = new[] { Quaternion.identity, Quaternion.identity };
			recall.saved = true;
			PlaceConeLane place = B.Add<PlaceConeLane>(lane);
			place.leftSide = left.transform;
			place.rightSide = right.transform;
		}
		B.Add<EditedObjectPool>(pool);
		return pool;
	}

	/// <summary>A sky around the camera: scrolling rain clouds with lightning, or a sunset with drifting colours over a sea.</summary>
	static GameObject Skybox(string name, bool sunset)
	{
		GameObject sky = EngineHost.Prefab(name);
		GameObject sea = sunset ? B.Obj("Sea", sky.transform, new Vector3(0, -20f, 200f)) : null;
		Look(sky).sharedMesh = new Mesh { uv = new Vector2[4] };
		if (sunset)
		{
			B.Add<AnimatedUVs>(sky).uvAnimationRate = new Vector2(0.01f, 0f);
			Look(sea).sharedMesh = new Mesh { uv = new Vector2[4] };
			B.Add<WaterTexture>(sea);
		}
		else
		{
			B.Add<ScrollingTexture>(sky).speed = new Vector2(0.05f, 0f);
			// Lightning far ahead: RandomlyAnimate flashes it now and then once the skybox is set up.
			GameObject lightning = B.Obj("Lightning", sky.transform, new Vector3(0, 60f, 300f));
			Look(lightning);
			Animation flash = B.Add<Animation>(lightning);
			flash.clip = new AnimationClip("LightningFlash", 0.3f);
			flash.AddClip(flash.clip, flash.clip.name);
			flash.playAutomatically = false;
			B.Add<RandomlyAnimate>(lightning);
		}
		return sky;
	}

	/// <summary>Blank placeholder art: a mesh and its renderer.</summary>
	internal static MeshFilter Look(GameObject go)
	{
		MeshFilter filter = B.Add<MeshFilter>(go);
		B.Add<MeshRenderer>(go);
		return filter;
	}
}
