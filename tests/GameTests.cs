/*
 * Plays missions in the game scene with TestHost command scripts (wait, tap, tilt, key, focus) and
 * checks both object state and the screen text that TestHost.Play returns, one line per shown text
 * such as "text GameOverTitle: ...". Begin resets the static DriveOrDie state a run reads
 * (powerups, chosen bike, that bike's progress and inventories, mission), then loads the scene
 * and, unless told not to, taps PlayButton. SkipStage and PlaceCar stand in for a stage's own
 * ending and its traffic spawns. The Player, Controller and Stage lookups search the scene on each
 * use, so they follow reloads and stage changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The mission jobs played through the game scene the host builds, and the rules they rest on.
/// Each test chooses the default bike and a mission by id, as the menu does, and sets what it reads.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Each of these searches the live scene on every access and keeps nothing, so after Begin
	/// reloads the scene or a stage ends they return the new objects; Stage gives whichever stage
	/// is running at that moment.
	/// </summary>
	static PlayerCarControllerC Player { get { return (PlayerCarControllerC)Object.FindObjectOfType(typeof(PlayerCarControllerC)); } }
	static DODGameController Controller { get { return (DODGameController)Object.FindObjectOfType(typeof(DODGameController)); } }
	static StageManager Stage { get { return (StageManager)Object.FindObjectOfType(typeof(StageManager)); } }
	/// <summary>
	/// The default bike's id as text, set in Begin; it keys bikeInfoStore and engineInventory, and
	/// the saved BikeLevels library is checked under it after a first clear.
	/// </summary>
	static string BikeKey;

	/// <summary>Loads the game scene for the default bike and the mission with this id; plays it unless asked not to.</summary>
	static PlayerCarControllerC Begin(int missionId, bool play = true, int beaten = 0)
	{
		TestHost.Load(2);
		// A fixed seed makes draws from UnityEngine.Random repeat from run to run, so the traffic,
		// rocks and pickups a test looks for come out alike each time.
		Random.seed = 7;
		// Powerups picked in an earlier test would otherwise carry into this run; the
		// loading-screen menu test shows that play applies this list and then empties it.
		DriveOrDie.powerups.Clear();
		DriveOrDie.playerCarResourceName = DriveOrDie.defaultCarResourceName;
		// The key comes from the PlayerCarStats id on the bike prefab under Resources/Cars, so it
		// matches the bike just chosen; a missing prefab makes GetComponent throw here rather than
		// later.
		BikeKey = ((GameObject)Resources.Load("Cars/" + DriveOrDie.defaultCarResourceName)).GetComponent<PlayerCarStats>().id.ToString();
		DriveOrDie.playerBikeKey = BikeKey;
		// Progress is replaced with `beaten` missions: with the default 0 a win of mission 1 is a
		// first clear that pays the bonus, while 3 makes it a replay that pays none and keeps 3.
		DriveOrDie.bikeInfoStore[BikeKey] = new BikeInfo { maxMissionBeaten = beaten };
		// Engine and weapon inventories are set to one known entry each, so levels bought in the
		// menu tests do not change strength here.
		DriveOrDie.engineInventory[BikeKey] = new BikeEngines { { "10", 1 } };
		DriveOrDie.weaponInventory["10"] = 1;
		// Mission finds the prefab with this id, and its name becomes the mission resource the
		// scene loads.
		DriveOrDie.playerMissionResourceName = Mission(missionId).name;
		// Without play the run stays on the loading screen, where powerups can still be taken, as
		// the magnet test does before it taps PlayButton itself.
		if (play) TestHost.Play("wait 2\ntap PlayButton\nwait 3.2");
		return Player;
	}

	static MissionManager Mission(int id)
	{
		// First throws InvalidOperationException when no mission has this id, so a wrong id fails
		// the test at once.
		return DriveOrDie.GetAllMissionObjects().Select(m => m.GetComponent<MissionManager>()).First(m => m.id == id);
	}

	/// <summary>Ends the running stage the way it ends in play: its load bearer goes, or its enemy dies.</summary>
	static string SkipStage()
	{
		StageManager stage = Stage;
		// The name is read first: once the stage ends, Stage finds the next one, and the order
		// test collects these names.
		string name = stage.name;
		BikeAIRaycastAnimator enemy = stage.GetComponentInChildren<BikeAIRaycastAnimator>();
		// A stage holding an enemy biker ends when that biker dies, so it gets 100 damage through
		// SendMessage; any other stage ends when its loadBearingObject is destroyed.
		if (enemy != null) enemy.SendMessage("ApplyDamage", 100);
		else Object.Destroy(stage.loadBearingObject);
		// A biker's death gets three seconds to hand over to the next stage, a destroyed bearer a
		// fifth of a second, so SkipStage calls can be chained.
		TestHost.Play(enemy != null ? "wait 3" : "wait 0.2");
		return name;
	}

	/// <summary>A pooled traffic car put on the road beside or ahead of the player, as a stage spawns one.</summary>
	static TrafficCar PlaceCar(Vector3 offset, int lane)
	{
		Vector3 at = Player.transform.position + offset;
		// The car comes from the scene's -CarPool pool at the player's position plus the offset,
		// but at height 0 whatever the player's height.
		TrafficCar car = GameObject.Find("-CarPool").GetComponent<EditedObjectPool>().Instantiate(new Vector3(at.x, 0, at.z)).GetComponent<TrafficCar>();
		// Cruising at zero speed leaves it standing in the given lane, so a moving player runs
		// into a car placed ahead, and a stopped player stays beside one placed alongside.
		car.lane = lane;
		car.state = CarAction.cruising;
		car.currentSpeed = 0;
		return car;
	}

	static int Hearts(string screen)
	{
		// Each heart shown is its own "text Heart..." line in the dump, so counting those lines
		// gives the hearts on screen.
		return screen.Split('\n').Count(line => line.StartsWith("text Heart"));
	}

	[Fact]
	public void AMissionSpawnsRoadTrafficAndCoinsAheadAndEndsInAWin()
	{
		PlayerCarControllerC player = Begin(1);
		// Invincible, the bike survives whatever traffic it meets, so the run lasts to the
		// mission's end.
		player.MakeInvincible();
		string screen = TestHost.Play("wait 6");
		float z = player.transform.position.z;
		// One snapshot of every Transform is searched for road chunks more than 100 units ahead,
		// rocks and coins ahead, and any traffic car.
		Transform[] all = Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().ToArray();
		Assert.Contains(all, t => t.name == "RoadChunk" && t.position.z > z + 100);
		Assert.Contains(all, t => t.name == "Rock" && t.position.z > z);
		Assert.Contains(all, t => t.GetComponent<TrafficCar>() != null);
		Assert.Contains(all, t => t.GetComponent<PickupItem>() != null && t.position.z > z);
		Assert.Equal("Traffic(Clone)", Stage.name);
		Assert.True(GameObject.Find("LevelProgress").GetComponent<UIProgressBar>().Value > 0.2f);
		Assert.True(GlobalScore.Score > 0);
		// The speed text shows the speed cut to a whole number, e.g. 23.8 reads 23, as the int
		// cast gives.
		Assert.Contains("text SpeedText: " + (int)player.currentSpeed, screen);
		// The camera rig trails the bike by at most 20 units.
		Assert.InRange(GameObject.Find("PlayerCameraRig").transform.position.z, z - 20, z);
		// Twenty more seconds bring the mission to its end.
		screen = TestHost.Play("wait 20");
		Assert.Contains("text GameOverTitle: Mission Complete!", screen);
	}

	[Fact]
	public void TiltSteersAndABoostSpendsAChargeToSpeedUpInvincibly()
	{
		PlayerCarControllerC player = Begin(1);
		TestHost.Play("wait 1.5");
		float x = player.transform.position.x;
		// Tilting right by half for half a second must carry the bike more than one unit to the
		// right.
		TestHost.Play("tilt 0.5\nwait 0.5\ntilt 0");
		Assert.True(player.transform.position.x > x + 1);
		TestHost.Play("wait 1.5");
		// Charges, health and the cruise top speed are read just before the boost, to compare
		// against after it.
		int charges = player.BoostCount, health = player.Health;
		float cruise = player.maxSpeed;
		Assert.True(charges >= 1);
		TestHost.Play("tap BoostButton\nwait 2");
		Assert.Equal(charges - 1, player.BoostCount);
		Assert.True(player.isBoosting);
		// Without the boost the speed stays within a frame's acceleration of cruise; the boost adds more than a second's.
		Assert.True(player.currentSpeed > cruise + player.forwardAcceleration);
		// A hit taken during the boost leaves health unchanged.
		player.ApplyDamage();
		Assert.Equal(health, player.Health);
	}

	[Fact]
	public void AttacksBlowUpTrafficAndHurtTheEnemyBikerWhoHitsBack()
	{
		PlayerCarControllerC player = Begin(2);
		float cruise = player.maxSpeed;
		// With top speed and speed at zero the bike stands still, so the car placed 3 right and 1
		// ahead stays within kick reach.
		player.maxSpeed = player.currentSpeed = 0;
		TrafficCar car = PlaceCar(new Vector3(3f, 0, 1f), 4);
		car.ChangeLanes(4, car.transform.position.x);
		string screen = TestHost.Play("tap KickButton\nwait 0.5");
		// One kick kills the car and pays one gold with a +1 popup; a second later it is still
		// dead.
		Assert.Equal(CarAction.dead, car.state);
		Assert.Equal(1, Controller.goldPickedUp);
		Assert.Contains("text BonusPopup: +1", screen);
		TestHost.Play("wait 1");
		Assert.Equal(CarAction.dead, car.state);

		// Top speed is given back so the bike rides on into the enemy stage that follows.
		player.maxSpeed = cruise;
		SkipStage();
		BikeAIRaycastAnimator enemy = DriveOrDie.enemyInstance.GetComponent<BikeAIRaycastAnimator>();
		int health = player.Health, enemyHealth = enemy.health;
		// Fifteen seconds give the enemy time to reach the bike and hit it at least once.
		TestHost.Play("wait 15");
		Assert.True(player.Health < health);
		// Kicks and punches alternate every 0.4 seconds, up to 60 tries, stopping at the first hit
		// that lands; the next loop goes on until health reaches 0.
		for (int i = 0; i < 60 && enemy.health == enemyHealth; i++) TestHost.Play(i % 2 == 0 ? "tap KickButton\nwait 0.4" : "tap PunchButton\nwait 0.4");
		Assert.True(enemy.health < enemyHealth);
		// The health bar shows the share of health left, e.g. 3 of 4 as 0.75, to three places.
		Assert.Equal((float)enemy.health / enemyHealth, enemy.healthBar.Value, 3);
		for (int i = 0; i < 60 && enemy.health > 0; i++) TestHost.Play(i % 2 == 0 ? "tap KickButton\nwait 0.4" : "tap PunchButton\nwait 0.4");
		// Dead, its AI makes no more moves or attacks, and a further hit changes nothing.
		System.Reflection.FieldInfo aiState = typeof(BikeAIRaycastAnimator).GetField("bikeState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		object state = aiState.GetValue(enemy);
		enemyHealth = enemy.health;
		enemy.SendMessage("ApplyDamage", 1);
		TestHost.Play("wait 2");
		Assert.Equal(state, aiState.GetValue(enemy));
		Assert.Equal(enemyHealth, enemy.health);
		TestHost.Play("wait 1");
		// Three seconds after its death the enemy object is off and the mission has moved on to
		// its ramp stage.
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal("Ramp(Clone)", Stage.name);
	}

	[Fact]
	public void TheGoldMagnetPullsInACoinForOneGoldAndAPopup()
	{
		// The magnet is stocked before the scene loads, so the loading screen lists it.
		DriveOrDie.itemInventory["GoldMagnet"] = 1;
		Begin(1, false);
		TestHost.Play("wait 2");
		PowerupItemController magnet = Object.FindObjectsOfType(typeof(PowerupItemController)).Cast<PowerupItemController>()
			.First(item => item.Item.itemType == StoreItem.ItemType.GoldMagnet);
		// HostTap takes the magnet off the list as a finger would; the player is found before play
		// starts.
		magnet.GetComponent<UIListItem>().HostTap();
		PlayerCarControllerC player = Player;
		TestHost.Play("tap PlayButton\nwait 3.2");
		// Play spends the one magnet and widens the bike's pickup area to a scale of 12 on x.
		Assert.Equal(0, DriveOrDie.itemInventory["GoldMagnet"]);
		Assert.Equal(12f, player.coinMagnet.localScale.x);
		int gold = Controller.goldPickedUp;
		Vector3 at = player.transform.position + new Vector3(3f, 0, 20f);
		// A coin is put 3 units right and 20 ahead; within 0.2 seconds the magnet pulls it in,
		// paying gold shown in the popup and the gold text, and half a second later the pooled
		// coin is off.
		GameObject coin = GameObject.Find("CoinPool").GetComponent<EditedObjectPool>().Instantiate(new Vector3(at.x, 0, at.z), Vector3.one);
		string screen = TestHost.Play("wait 0.2");
		Assert.True(Controller.goldPickedUp > gold);
		Assert.Contains("text BonusPopup: +1", screen);
		Assert.Contains("text GoldText: " + Controller.goldPickedUp, screen);
		TestHost.Play("wait 0.5");
		Assert.False(coin.activeSelf);
	}

	[Fact]
	public void DrivingOffTheRoadFallsOffTheCliffAndFailsSoftly()
	{
		PlayerCarControllerC player = Begin(1);
		// Invincibility rules out traffic, so the only way to die here is the fall off the road.
		player.MakeInvincible();
		int health = player.Health;
		// Full right tilt for 1.5 seconds leaves the road; the bike is already dead while the
		// game-over buttons are not up yet.
		Assert.DoesNotContain("RetryButton", TestHost.Play("tilt 1\nwait 1.5\ntilt 0"));
		Assert.True(player.dead);
		// A fall ends without the explosion that losing the last heart brings.
		Assert.Null(GameObject.Find("PlayerExplosion(Clone)"));
		string screen = TestHost.Play("wait 1");
		Assert.Contains("text GameOverTitle: You Died!", screen);
		Assert.Contains("text MenuButton Text: Menu", screen);
		Assert.Contains("text RetryButton Text: Retry", screen);
		// Hearts are untouched: health and the hearts on screen both stay as at the start.
		Assert.Equal(health, player.Health);
		Assert.Equal(health, Hearts(screen));
	}

	[Fact]
	public void AFirstClearShowsTheWinPaysTheBonusSavesProgressAndNextGoesToMissionSelect()
	{
		// Gold starts at 100 and Begin leaves progress at 0, so ending both stages of mission 1 is
		// a first clear.
		DriveOrDie.PlayerMoney = 100;
		Begin(1);
		SkipStage();
		SkipStage();
		// Gold picked up is read after the mission has ended, so the payout check uses its final
		// value.
		int gold = Controller.goldPickedUp;
		string screen = TestHost.Play("wait 0.5");
		Assert.Contains("text GameOverTitle: Mission Complete!", screen);
		Assert.Contains("text BonusLabel: First clear bonus", screen);
		Assert.Contains("text GameOverBonus: 250", screen);
		Assert.Contains("text MenuButton Text: Next", screen);
		Assert.DoesNotContain("RetryButton", screen);
		Assert.Contains("text GameOverQuote: ", screen);
		// Money becomes start plus pickups plus the 250 bonus, e.g. 100 + 12 + 250 = 362.
		Assert.Equal(100 + gold + 250, DriveOrDie.PlayerMoney);
		// A new DataLibrary reads BikeLevels from disk, so this proves progress was saved, not
		// only held in memory.
		DataLibrary<BikeInfo> saved = new DataLibrary<BikeInfo>("BikeLevels", 0);
		Assert.True(saved.Load());
		Assert.Equal(1, saved[BikeKey].maxMissionBeaten);
		Assert.True(DriveOrDie.IsMissionUnlocked(Mission(2)));
		screen = TestHost.Play("wait 10");
		// Ten seconds later the total is shown with thousands separators, e.g. 1,362.
		Assert.Contains("text GameOverTotal: " + (100 + gold + 250).ToString("#,0"), screen);
		// The MenuButton, reading Next, loads the menu straight into mission select.
		TestHost.Play("tap MenuButton\nwait 1");
		Assert.Equal("RideOrDie_Menu", EngineHost.CurrentSceneName);
		Assert.Equal("SelectMission", ((MenuTransitionManager)Object.FindObjectOfType(typeof(MenuTransitionManager))).currentMenu);
	}

	[Fact]
	public void EscapePausesAlmostStoppingTimeAndOkResumes()
	{
		PlayerCarControllerC player = Begin(1);
		float z = player.transform.position.z;
		// Escape pauses and drops time scale to 0.005, so in two seconds the bike moves under 2
		// units; after OK the same two seconds carry it over 30.
		string screen = TestHost.Play("key Escape\nwait 2");
		Assert.Contains("text PauseText: Paused", screen);
		Assert.Equal(0.005f, Time.timeScale);
		Assert.True(player.transform.position.z - z < 2);
		screen = TestHost.Play("tap PauseOkButton\nwait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Paused", screen);
		Assert.True(player.transform.position.z - z > 30);
	}

	[Fact]
	public void AHitCostsAHeartThenBriefInvincibilityAndTheLastHeartBlowsTheBikeUp()
	{
		PlayerCarControllerC player = Begin(1);
		Object.Destroy(Stage.GetComponent<FallDownTrafficController>());
		int health = player.Health;
		// A car standing 6 units ahead in lane 3 is hit within a second, costing one heart.
		PlaceCar(new Vector3(0, 0, 6f), 3);
		string screen = TestHost.Play("wait 1");
		Assert.Equal(health - 1, player.Health);
		Assert.Equal(health - 1, Hearts(screen));
		// The health bar shows hearts left over starting hearts, e.g. 2 of 3 as 0.667.
		Assert.Equal((health - 1f) / health, GameObject.Find("HealthBar").GetComponent<UIProgressBar>().Value, 3);
		// A second car met inside the hit's invincibility costs nothing.
		PlaceCar(new Vector3(0, 0, 6f), 3);
		TestHost.Play("wait 0.5");
		Assert.Equal(health - 1, player.Health);
		// Each round waits two seconds so the last hit's invincibility is over, then a new car
		// must cost exactly one heart; ten rounds is only a bound, and the loop stops once the
		// bike is dead.
		for (int i = 0; i < 10 && !player.dead; i++)
		{
			TestHost.Play("wait 2");
			int before = player.Health;
			PlaceCar(new Vector3(0, 0, 6f), 3);
			TestHost.Play("wait 0.2");
			Assert.Equal(before - 1, player.Health);
		}
		screen = TestHost.Play("wait 0.5");
		// The last heart kills the bike, moves it to layer 2 and spawns PlayerExplosion.
		Assert.True(player.dead);
		Assert.Equal(2, player.gameObject.layer);
		Assert.NotNull(GameObject.Find("PlayerExplosion(Clone)"));
		Assert.Contains("text GameOverTitle: You Died!", screen);
	}

	[Fact]
	public void ABoostTakenDuringAHitsInvincibilityProtectsToItsEnd()
	{
		PlayerCarControllerC player = Begin(1);
		// Riding one charge period gives a boost charge before the hit.
		TestHost.Play("wait " + player.secondsToChargeBoost);
		int health = player.Health;
		player.ApplyDamage();
		// The boost is taken half a second into the hit's invincibility, then the full
		// invincibility time passes, so only the boost can still be protecting the bike.
		TestHost.Play("wait 0.5\ntap BoostButton\nwait " + player.damageInvincibilityTime);
		Assert.True(player.isBoosting);
		player.ApplyDamage();
		// Only the first hit counted.
		Assert.Equal(health - 1, player.Health);
	}

	[Fact]
	public void BoostChargesArriveEveryFewSecondsUpToTheCap()
	{
		PlayerCarControllerC player = Begin(2);
		// Invincible, the bike cannot die while charges build up.
		player.MakeInvincible();
		string screen = TestHost.Play("wait " + player.secondsToChargeBoost);
		// After one charge period there is one charge, shown by the first BOOST flier only.
		Assert.Equal(1, player.BoostCount);
		Assert.Contains("text BoostFlier1: BOOST", screen);
		Assert.DoesNotContain("BoostFlier2", screen);
		// maxBoost + 1 periods is one more than needed, e.g. four periods for a cap of 3; the
		// count must stop at the cap.
		screen = TestHost.Play("wait " + player.secondsToChargeBoost * (player.maxBoost + 1));
		Assert.Equal(player.maxBoost, player.BoostCount);
		Assert.Contains("text BoostFlier" + player.maxBoost + ": BOOST", screen);
	}

	[Fact]
	public void StagesRunInOrderAndOnlyTheLastOneEndingWins()
	{
		Begin(3);
		// Mission 3 opens on a stage holding a racing biker.
		Assert.NotNull(Stage.GetComponentInChildren<BikeAIRaycastRacer>());
		// C# evaluates array elements left to right, so the names come in stage order.
		string[] order = { SkipStage(), SkipStage(), SkipStage() };
		Assert.Equal(new[] { "TrafficRival(Clone)", "Ramp(Clone)", "Enemy(Clone)" }, order);
		// Three stages ending is not a win; only the fourth, last stage's end shows Mission
		// Complete.
		Assert.DoesNotContain("GameOverTitle", TestHost.Play("wait 0.1"));
		Assert.Equal("Traffic(Clone)", SkipStage());
		Assert.Contains("text GameOverTitle: Mission Complete!", TestHost.Play("wait 0.1"));
	}

	[Fact]
	public void AReplayOfABeatenMissionPaysNoBonusAndKeepsProgressThenRetryReplays()
	{
		DriveOrDie.PlayerMoney = 0;
		// Progress 3 makes mission 1 a replay.
		Begin(1, true, 3);
		SkipStage();
		SkipStage();
		string screen = TestHost.Play("wait 0.5");
		Assert.Contains("text GameOverTitle: Mission Complete!", screen);
		Assert.DoesNotContain("BonusLabel", screen);
		Assert.Equal(Controller.goldPickedUp, DriveOrDie.PlayerMoney);
		// Progress stays 3, not lowered to the 1 just beaten.
		Assert.Equal(3, DriveOrDie.bikeInfoStore[BikeKey].maxMissionBeaten);

		// A second run with progress 0 is lost off the road, then Retry reloads the game scene
		// onto its loading screen at normal time scale.
		Begin(1, true, 0);
		Player.MakeInvincible();
		screen = TestHost.Play("tilt 1\nwait 3\ntap RetryButton\nwait 1");
		Assert.Equal("RideOrDie_Game", EngineHost.CurrentSceneName);
		Assert.Contains("text LoadingTitle", screen);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("GameOverTitle", screen);
		// A lost run saves no progress.
		Assert.Equal(0, DriveOrDie.bikeInfoStore[BikeKey].maxMissionBeaten);
	}

	[Fact]
	public void UnpausingRestoresTheSpeedBeforeThePauseEvenAfterTwoPauses()
	{
		Begin(1);
		// The speed before pausing is 0.5; losing focus pauses to 0.005.
		Time.timeScale = 0.5f;
		Assert.Contains("text PauseText: Paused", TestHost.Play("focus off\nwait 1"));
		Assert.Equal(0.005f, Time.timeScale);
		// P while already paused keeps 0.005, and OK restores 0.5, the scale saved by the first
		// pause rather than the paused one.
		TestHost.Play("focus on\nkey P\nwait 1");
		Assert.Equal(0.005f, Time.timeScale);
		TestHost.Play("tap PauseOkButton\nwait 0.5");
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OnlyTheRampsLaneJumpsAndAnyOtherCostsAHeart(bool rightLane)
	{
		PlayerCarControllerC player = Begin(1);
		// Ending the first stage brings on the ramp stage, whose ramp shows within 1.6 seconds.
		SkipStage();
		RampStageController ramp = Stage.GetComponent<RampStageController>();
		TestHost.Play("wait 1.6");
		Assert.True(ramp.RampGraphics.activeSelf);
		float laneX = ramp.goodLaneTransform.position.x;
		// The wrong lane is 3 units toward the centre, e.g. a good lane at x 4 gives 1, and one at
		// -4 gives -1.
		float x = rightLane ? laneX : laneX > 0 ? laneX - 3f : laneX + 3f;
		player.transform.position = new Vector3(x, player.transform.position.y, player.transform.position.z);
		int health = player.Health;
		float cruise = player.maxSpeed;
		TestHost.Play("wait 2");
		// On the good lane the bike jumps, keeps its hearts, rises above 1 and slows time to 0.5;
		// elsewhere it loses one heart and time stays at 1.
		Assert.Equal(rightLane ? health : health - 1, player.Health);
		Assert.Equal(rightLane ? 0.5f : 1f, Time.timeScale);
		Assert.Equal(rightLane, player.transform.position.y > 1f);
		// Either way the top speed comes back as it was, and a next ramp jumps again.
		TestHost.Play("wait 4");
		Assert.Equal(cruise, player.maxSpeed);
		player.Jump();
		TestHost.Play("wait 0.5");
		Assert.True(player.transform.position.y > 1f);
	}

	[Theory]
	[InlineData(2, 4)]
	[InlineData(7, 9)]
	[InlineData(9, 18)]
	public void TheEnemysHealthComesFromItsStagesDifficulty(int difficulty, int health)
	{
		Begin(1);
		// An Enemy stage is built from Resources and given its difficulty; each row gives the
		// enemy health that difficulty must produce, e.g. 9 gives 18, with its bar starting full.
		GameObject stage = (GameObject)Object.Instantiate(Resources.Load("Stages/Enemy"));
		stage.GetComponent<StageManager>().PassData(difficulty, 10, null);
		TestHost.Play("wait 0.1");
		BikeAIRaycastAnimator enemy = DriveOrDie.enemyInstance.GetComponent<BikeAIRaycastAnimator>();
		Assert.True(enemy.gameObject.activeInHierarchy);
		Assert.Equal(health, enemy.health);
		Assert.Equal(1f, enemy.healthBar.Value);
	}
}
