/*
 * Runs the game's small scene components through the test host and checks what they leave in
 * transforms, health, colours, audio, meshes and the debug GUI. Most tests go through Begin, which
 * loads scene 2 with the default bike and a chosen mission, fixes the Random seed and may tap
 * Play. PlaceCar pulls a traffic car out of the scene's pool near the bike. Time moves by
 * TestHost.Play scripts of wait and tap lines or by single EngineHost.Step calls, so each expected
 * value is tied to the seconds waited since the last check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The small scene components, one test per group where a fault would show, through the scenes the host
/// builds (placement: see the scene builders). EZAnim has no caller in the game, so it is run on its own.
/// </summary>
public class ComponentTests
{
	public class Anchor : MonoBehaviour { }

	static PlayerCarControllerC Player { get { return (PlayerCarControllerC)Object.FindObjectOfType(typeof(PlayerCarControllerC)); } }

	/// <summary>Loads the game scene for the default bike and a mission, as the menu does; plays it unless asked not to.</summary>
	static PlayerCarControllerC Begin(int missionId, bool play = true)
	{
		TestHost.Load(2);
		Random.seed = 7;
		DriveOrDie.powerups.Clear();
		DriveOrDie.playerCarResourceName = DriveOrDie.defaultCarResourceName;
		// The bike key is the default car prefab's PlayerCarStats id as text; that bike gets fresh
		// BikeInfo, one engine "10" and one weapon "10".
		string key = ((GameObject)Resources.Load("Cars/" + DriveOrDie.defaultCarResourceName)).GetComponent<PlayerCarStats>().id.ToString();
		DriveOrDie.playerBikeKey = key;
		DriveOrDie.bikeInfoStore[key] = new BikeInfo();
		DriveOrDie.engineInventory[key] = new BikeEngines { { "10", 1 } };
		DriveOrDie.weaponInventory["10"] = 1;
		DriveOrDie.playerMissionResourceName = "Mission" + missionId.ToString("00");
		// With play the script waits 2 s, taps PlayButton and waits 3.2 s more; without it, it
		// only waits 2 s and leaves the tap to the test.
		TestHost.Play(play ? "wait 2\ntap PlayButton\nwait 3.2" : "wait 2");
		return Player;
	}

	static TrafficCar PlaceCar(Vector3 at)
	{
		// Each placed car starts in lane 5, cruising at speed 0; callers change lane or state
		// afterwards where they need to.
		TrafficCar car = GameObject.Find("-CarPool").GetComponent<EditedObjectPool>().Instantiate(at).GetComponent<TrafficCar>();
		car.lane = 5;
		car.state = CarAction.cruising;
		car.currentSpeed = 0;
		return car;
	}

	[Fact]
	public void FollowersKeepTheirAxesOnThePlayerAndTheIntroCameraDrifts()
	{
		Begin(1, false);
		GameObject intro = GameObject.Find(". GameController").GetComponent<DODGameController>().introCamera;
		TestHost.Play("tap PlayButton\nwait 1");
		// One second after the tap the intro camera must sit between z -20 and -16, which is 10 to
		// 14 units past -30.
		Assert.InRange(intro.transform.position.z, -30f + 10f, -30f + 14f);
		PlayerCarControllerC player = Player;
		TestHost.Play("wait 5");
		Assert.True(intro == null);
		Vector3 p = player.transform.position;
		Vector3 shadow = player.shadowTransform.position, cursor = GameObject.Find("EnemyCarSpawnCursor").transform.position,
			floor = GameObject.Find("DesertFloor").transform.position;
		Assert.True(p.z > 100);
		// Assert.Equal goes through the exact Equals of Vector2 and Vector3, so the shadow must
		// share the bike's x with y 0, and the spawn cursor and floor must be exactly 80 and 100
		// ahead.
		Assert.Equal(new Vector2(p.x, 0), new Vector2(shadow.x, shadow.y));
		Assert.InRange(shadow.z, p.z - 2.5f, p.z);
		Assert.Equal(new Vector3(0, 0, p.z + 80), cursor);
		Assert.Equal(new Vector3(0, -1.5f, p.z + 100), floor);
	}

	[Fact]
	public void AHitShakesTheCameraThenItSettlesBack()
	{
		PlayerCarControllerC player = Begin(1);
		Object.Destroy(Object.FindObjectOfType(typeof(FallDownTrafficController)));
		Transform camera = player.cameraShake.transform;
		Vector3 rest = camera.localPosition;
		int health = player.Health;
		PlaceCar(player.transform.position + new Vector3(0, -0.7f, 6f)).lane = 3;
		// At most 90 fixed steps, stopping at the first lost health point, so the camera is
		// checked right after the hit.
		for (int i = 0; i < 90 && player.Health == health; i++) EngineHost.Step(EngineHost.FixedStep);
		Assert.Equal(health - 1, player.Health);
		Assert.NotEqual(rest, camera.localPosition);
		TestHost.Play("wait 0.4");
		// With Vector3.Equals exact, the camera must be back on its very resting local position
		// 0.4 s after the hit.
		Assert.Equal(rest, camera.localPosition);
	}

	[Fact]
	public void TheExplosionsDebrisFallsOnTheDesertFloorAndLiesThere()
	{
		PlayerCarControllerC player = Begin(1);
		Object.Destroy(Object.FindObjectOfType(typeof(FallDownTrafficController)));
		player.Health = 1;
		player.ApplyDamage();
		TestHost.Play("wait 0.1");
		// The debris pieces are found by their ColSensorPE component; two must exist 0.1 s after
		// the damage, both above y 2.
		GameObject[] debris = Object.FindObjectsOfType(typeof(ColSensorPE)).Select(c => ((Component)c).gameObject).ToArray();
		Assert.Equal(2, debris.Length);
		Assert.All(debris, d => Assert.True(d.transform.position.y > 2));
		TestHost.Play("wait 6");
		// Heights taken 6 s in must stay unchanged 3 s later, once each piece has lost its
		// Rigidbody and ColSensorPE, and lie between y -1.2 and -0.7.
		float[] rest = debris.Select(d => d.transform.position.y).ToArray();
		TestHost.Play("wait 3");
		Assert.All(debris, d => Assert.Null(d.GetComponent<Rigidbody>()));
		Assert.All(debris, d => Assert.Null(d.GetComponent<ColSensorPE>()));
		Assert.Equal(rest, debris.Select(d => d.transform.position.y).ToArray());
		Assert.All(rest, y => Assert.InRange(y, -1.2f, -0.7f));
	}

	[Fact]
	public void TheGUICameraIsSizedForTheScreensShapeInBothScenes()
	{
		// Screen is static, so the finally restores the stub's 960x540 size for the tests that
		// follow.
		try
		{
			Screen.SetResolution(1024, 768, true);
			TestHost.Load(2);
			TestHost.Play("wait 0.1");
			Assert.Equal(56f, GameObject.Find("GUICamera").camera.orthographicSize, 3);
			Screen.SetResolution(960, 540, true);
			TestHost.Load(1);
			// Setting the size to 1 first shows that scene 1 recomputes it at 960x540, giving 50,
			// where 1024x768 in scene 2 gave 56.
			GameObject.Find("GUICamera").camera.orthographicSize = 1;
			TestHost.Play("wait 0.1");
			Assert.Equal(50f, GameObject.Find("GUICamera").camera.orthographicSize, 3);
		}
		finally { Screen.SetResolution(960, 540, true); }
	}

	[Fact]
	public void TheTiltHintFadesInHoldsFadesOutAndGoesAndTheKeyboardHintIsOffOnAndroid()
	{
		Begin(1, false);
		DODGameController controller = GameObject.Find(". GameController").GetComponent<DODGameController>();
		Assert.False(controller.macControls.activeSelf);
		SpriteText hint = controller.tiltToSteer.GetComponent<SpriteText>();
		TestHost.Play("tap PlayButton");
		// Up to 200 fixed steps until the tilt hint's animation starts; timed from then, it is
		// half faded in at 0.25 s, fully shown at 1.25 s, half faded out and still listed by
		// Program.Show at 2.65 s, and invisible and unlisted at 3.05 s.
		for (int i = 0; i < 200 && !hint.animation.isPlaying; i++) EngineHost.Step(EngineHost.FixedStep);
		TestHost.Play("wait 0.25");
		Assert.InRange(hint.color.a, 0.3f, 0.7f);
		TestHost.Play("wait 1");
		Assert.Equal(1f, hint.color.a);
		TestHost.Play("wait 1.4");
		Assert.InRange(hint.color.a, 0.3f, 0.7f);
		Assert.Contains("text TiltToSteer", Program.Show());
		TestHost.Play("wait 0.4");
		Assert.Equal(0f, hint.color.a);
		Assert.DoesNotContain("text TiltToSteer", Program.Show());
	}

	[Fact]
	public void PiecesFarBehindAreDisabledAfterASecondAndAnyAfterTenAndOnlyEnemiesBlowUpCars()
	{
		Begin(1, false);
		float z = Player.transform.position.z;
		TrafficCar behind = PlaceCar(new Vector3(7.5f, 0, z - 50)), ahead = PlaceCar(new Vector3(7.5f, 0, z + 30));
		// The car 50 units behind is still on at 0.9 s and off by 1.1 s; the one 30 ahead lasts
		// past 9.4 s and is off by 10.2 s.
		TestHost.Play("wait 0.9");
		Assert.True(behind.gameObject.activeSelf);
		TestHost.Play("wait 0.2");
		Assert.False(behind.gameObject.activeSelf);
		Assert.True(ahead.gameObject.activeSelf);
		TestHost.Play("wait 8.3");
		Assert.True(ahead.gameObject.activeSelf);
		TestHost.Play("wait 0.8");
		Assert.False(ahead.gameObject.activeSelf);

		// A body on another layer touching a car leaves it; a rival or enemy rider (layer 11) blows it up.
		TrafficCar car = PlaceCar(new Vector3(7.5f, 0, z + 30));
		// The same car meets both riders in turn: after the layer 0 rider it must still be alive,
		// after the GameContent.Civilian rider dead.
		foreach (int layer in new[] { 0, GameContent.Civilian })
		{
			GameObject rider = new GameObject("Rider");
			rider.layer = layer;
			rider.transform.position = car.transform.position + new Vector3(0, 0.5f, 0);
			B.Box(rider, Vector3.one);
			TestHost.Play("wait 0.1");
			Assert.Equal(layer != 0, car.state == CarAction.dead);
		}
	}

	[Fact]
	public void ConeLanesComeBackRestoredAndNarrowerAsTheLevelGoesOn()
	{
		Begin(1, false);
		// A lane the bike pushed a cone of, back in the pool.
		GameObject lane = GameObject.Find("ConeLanes(Clone)").GetComponent<EditedObjectPool>().instances.First(i => !i.activeSelf);
		Transform left = lane.GetComponent<PlaceConeLane>().leftSide, right = lane.GetComponent<PlaceConeLane>().rightSide;
		left.localPosition = new Vector3(-7, 0, 2);
		left.localRotation = Quaternion.Euler(0, 40, 0);
		left.rigidbody.velocity = new Vector3(3, 0, 3);
		TestHost.Play("wait 30");
		lane.SetActive(true);
		// The half width falls from 5 by 1 every 15 s; at t = 32, for example, it is 5 - 32/15,
		// about 2.87, inside the checked 2.5 to 3.
		float half = 5 - Time.timeSinceLevelLoad / 15;
		Assert.InRange(half, 2.5f, 3f);
		Assert.Equal(new Vector3(-half, 0, 0), left.localPosition);
		Assert.Equal(new Vector3(half, 0, 0), right.localPosition);
		Assert.Equal(Quaternion.identity, left.localRotation);
		Assert.Equal(Vector3.zero, left.rigidbody.velocity);
	}

	[Fact]
	public void ABoostSwitchesToTheBoostTrackAndBack()
	{
		PlayerCarControllerC player = Begin(2);
		player.MakeInvincible();
		AudioSource music = GameObject.Find("MusicPlayer").audio, boost = GameObject.Find("BoostMusic").audio;
		TestHost.Play("wait " + player.secondsToChargeBoost);
		Assert.True(music.isPlaying);
		TestHost.Play("tap BoostButton\nwait 0.5");
		Assert.True(player.isBoosting);
		Assert.True(boost.isPlaying);
		Assert.False(music.isPlaying);
		for (int i = 0; i < 600 && player.isBoosting; i++) EngineHost.Step(EngineHost.FixedStep);
		TestHost.Play("wait 0.1");
		Assert.False(boost.isPlaying);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void TheSkiesScrollTheirTextures()
	{
		Begin(1, false);
		Mesh clouds = GameObject.Find("SkyboxRain(Clone)").GetComponent<MeshFilter>().mesh;
		// The clouds' uv[3].x grows 0.05 per second: 0.05 t to one decimal now, 0.1 more after 2
		// s, with uv[0] 10 ahead of it.
		Assert.Equal(0.05f * Time.timeSinceLevelLoad, clouds.uv[3].x, 1);
		float u = clouds.uv[3].x;
		TestHost.Play("wait 2");
		Assert.Equal(u + 0.1f, clouds.uv[3].x, 2);
		Assert.Equal(u + 10.1f, clouds.uv[0].x, 2);

		Begin(2, false);
		GameObject sky = GameObject.Find("SkyboxSunset(Clone)");
		float offset = sky.renderer.materials[0].GetTextureOffset("_MainTex").x;
		TestHost.Play("wait 2");
		Assert.Equal(offset + 0.02f, sky.renderer.materials[0].GetTextureOffset("_MainTex").x, 3);
		Mesh sea = GameObject.Find("Sea").GetComponent<MeshFilter>().mesh;
		// Vector2.Equals is exact, so these pass only when the sea's uvs were set from this same
		// timeSinceLevelLoad.
		float t = Time.timeSinceLevelLoad;
		Assert.Equal(new Vector2(Mathf.Sin(t), Mathf.Cos(t)), sea.uv[0]);
		Assert.Equal(new Vector2(Mathf.Cos(t) + 10, Mathf.Cos(t) + 10), sea.uv[3]);
	}

	[Fact]
	public void TheRainSkysLightningFlashesEvery3To11Seconds()
	{
		Begin(1, false);
		Animation flash = GameObject.Find("Lightning").animation;
		int flashes = 0;
		bool was = false;
		for (int i = 0; i < 60 * 30; i++)
		{
			EngineHost.Step(EngineHost.FixedStep);
			if (flash.isPlaying && !was) flashes++;
			was = flash.isPlaying;
		}
		// The bounds are integer divisions for a 60-second span: 60/11 is 5 and 60/3 + 1 is 21.
		Assert.InRange(flashes, 60 / 11, 60 / 3 + 1);
	}

	[Fact]
	public void ADeselectedBikeSnapsBackToItsRestingTurn()
	{
		TestHost.Load(1);
		DriveOrDie.playerCarResourceName = DriveOrDie.playerBikeKey = null;
		DriveOrDie.startMenuAtMissionScreen = DriveOrDie.startMenuAtBuyGoldScreen = false;
		TestHost.Play("wait 1\ntap CarSelectButton\nwait 1");
		UIScrollList carousel = GameObject.Find("CarScroller").GetComponent<UIScrollList>();
		Transform honda = ((Component)carousel.GetItem(0)).GetComponent<CarSelectCarController>().carRotator.transform;
		Quaternion rest = honda.rotation;
		// The first bike is turned to 75 degrees yaw, then item 1 is selected; it must still be
		// off its rest 0.4 s later and back on it 0.8 s after selection.
		honda.rotation = Quaternion.Euler(0, 75, 0);
		((Component)carousel.GetItem(1)).GetComponent<UIListItem>().HostTap();
		TestHost.Play("wait 0.4");
		Assert.NotEqual(rest, honda.rotation);
		TestHost.Play("wait 0.4");
		Assert.Equal(rest, honda.rotation);
	}

	[Fact]
	public void TheDebugOverlayListsLoggedLinesKeepingTheLastEightOfTheFirstColumn()
	{
		TestHost.Load(2);
		TestHost.Play("wait 0.1");
		for (int i = 1; i <= 10; i++) QDebug.Log("line " + i);
		QDebug.Log("aside", 1);
		string[] gui = TestHost.Play("wait 0.1").Split('\n');
		Assert.Contains("gui: QDebug", gui);
		Assert.Equal(Enumerable.Range(3, 8).Select(i => "gui: line " + i).Concat(new[] { "gui: aside" }),
			gui.Where(l => l.StartsWith("gui: line") || l == "gui: aside"));
	}

	[Fact]
	public void EZAnimScalesOnlyAfterItsDelayThenLandsOnTheEndAndCallsBack()
	{
		EngineHost.Reset();
		GameObject go = null;
		EngineHost.Build(() => go = new GameObject("Badge"));
		EngineHost.Step(EngineHost.FixedStep);
		bool done = false;
		// Scale 1 to 3, linear, over 1 s after a 0.5 s delay: still 1 at 0.45 s; at 0.95 s it is
		// 0.45 of the way, 1 + 2 × 0.45 = 1.9; exactly 3 at 1.55 s, with the callback run.
		EZAnim.Run(go.AddComponent<Anchor>(), go.transform, EZAnim.ANIM_TYPE.SCL, Vector3.one, new Vector3(3, 3, 3),
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 1f, 0.5f, () => done = true);
		EngineHost.Run(0.45f);
		Assert.Equal(1f, go.transform.localScale.x);
		EngineHost.Run(0.5f);
		Assert.InRange(go.transform.localScale.x, 1.8f, 2.2f);
		Assert.False(done);
		EngineHost.Run(0.6f);
		Assert.Equal(new Vector3(3, 3, 3), go.transform.localScale);
		Assert.True(done);
	}
}
