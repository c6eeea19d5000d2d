/*
 * Plays the menu scene with TestHost command scripts and checks the panel shown
 * (MenuTransitionManager.currentMenu), the screen text Play returns, and the shared static
 * DriveOrDie state: gold, unlocks, per-bike progress, inventories and powerups. Open resets part
 * of that state and the popup count before loading, then waits a second; tests set what it leaves
 * alone before calling it, and what a panel reads on opening after it. Row and Tap reach rows
 * built by scripts, which commands cannot name; OpenEngineStore and OpenSlotMachine prepare a
 * store or the spin preferences first. CaptureLog redirects EngineHost.Out until a test sets it
 * back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu jobs played through the menu scene the host builds, and the rules they rest on.
/// Rows that scripts build share a name, so a test taps those by list place.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Both search the scene on each access, so they follow the menu reloads some tests do.
	/// </summary>
	static MenuTransitionManager Panels { get { return (MenuTransitionManager)UnityEngine.Object.FindObjectOfType(typeof(MenuTransitionManager)); } }
	static CarPickerController Picker { get { return (CarPickerController)UnityEngine.Object.FindObjectOfType(typeof(CarPickerController)); } }

	/// <summary>Loads the menu with the given gold, no bike chosen yet and bike 1 fresh, then plays the commands.</summary>
	static string Open(int gold, string commands)
	{
		TestHost.Load(1);
		DriveOrDie.PlayerMoney = gold;
		// With no bike chosen, the carousel starts on its first bike.
		DriveOrDie.playerCarResourceName = DriveOrDie.playerBikeKey = null;
		// Either flag would open the menu at missions or the gold store instead of the title, as
		// the last test shows.
		DriveOrDie.startMenuAtMissionScreen = DriveOrDie.startMenuAtBuyGoldScreen = false;
		// Bike 1 starts with no progress; tests that need some set maxMissionBeaten after Open,
		// before opening the panel that shows it.
		DriveOrDie.bikeInfoStore["1"] = new BikeInfo();
		// Counting popups from zero lets a test assert how many it opened.
		Popup1ButtonController.openPopupCount = 0;
		AppKeyManager.AllowForTest(false);
		// A second's wait lets the menu come up before the commands run.
		return TestHost.Play("wait 1\n" + commands);
	}

	static Component Row(string list, int index)
	{
		// The row at this list place, whatever its name; the cast throws if the item is not a
		// Component.
		return (Component)GameObject.Find(list).GetComponent<UIScrollList>().GetItem(index);
	}

	/// <summary>A finger on a control the commands cannot name, then half a second.</summary>
	static string Tap(Component control)
	{
		// HostTap acts on the control's UIControlBase; the half second lets the screen answer
		// before its text is returned.
		control.GetComponent<UIControlBase>().HostTap();
		return TestHost.Play("wait 0.5");
	}

	static StringWriter CaptureLog()
	{
		StringWriter log = new StringWriter();
		// All engine output goes to this writer until the test puts Console.Out back, as the key
		// test does at its end.
		EngineHost.Out = log;
		return log;
	}

	[Fact]
	public void ScreensOpenAndBackWalksTheHistory()
	{
		// Car select, then the engine store; Back returns one step to car select.
		Open(0, "tap CarSelectButton\nwait 0.5\ntap EngineStoreButton\nwait 0.5");
		Assert.Equal("EngineStore", Panels.currentMenu);
		TestHost.Play("tap BackButton\nwait 0.5");
		Assert.Equal("SelectCar", Panels.currentMenu);
		// Escape also goes back one step; from car select, SelectCarButton goes on to mission
		// select.
		TestHost.Play("tap WeaponStoreButton\nwait 0.5\nkey Escape\nwait 0.5\ntap SelectCarButton\nwait 0.5");
		Assert.Equal("SelectMission", Panels.currentMenu);
		// Two steps back from mission select lead through car select to the title.
		TestHost.Play("key Escape\nwait 0.5\nkey Escape\nwait 0.5");
		Assert.Equal("Title", Panels.currentMenu);
		// Each of these title panels hides the title's CarSelectButton, and Escape from it shows
		// the title again.
		foreach (string[] pair in new[] { new[] { "ItemStoreButton", "ItemStore" }, new[] { "SlotMachineButton", "SlotMachine" }, new[] { "BuyGoldButton", "BuyGold" } })
		{
			string shown = TestHost.Play("tap " + pair[0] + "\nwait 0.5");
			Assert.Equal(pair[1], Panels.currentMenu);
			Assert.DoesNotContain("CarSelectButton", shown);
			Assert.Contains("CarSelectButton", TestHost.Play("key Escape\nwait 0.5"));
		}
		Assert.False(EngineHost.QuitRequested);
		// Escape on the title, with no history left, asks to quit.
		TestHost.Play("key Escape");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void GoldIsGroupedWithItsIconAtTheText()
	{
		// Gold shows with a thousands separator.
		Assert.Contains("text PlayerGold: 1,050", Open(1050, ""));
		// A purchase shortens the text; the icon moves to its new left edge.
		Assert.Contains("text PlayerGold: 950", TestHost.Play("tap ItemStoreButton\nwait 0.5\ntap StoreItem(Clone)\nwait 0.5"));
		SpriteText gold = GameObject.Find("PlayerGold").GetComponent<SpriteText>();
		// The gold icon sits at the text's left edge, to three places.
		Assert.Equal(gold.TopLeft.x, GameObject.Find("PlayerGoldIcon").transform.localPosition.x, 3);
		Assert.Contains("text PlayerGold: 0", Open(0, ""));
	}

	[Fact]
	public void CarouselShowsTheChosenBikesProgressAndALockedOnesPrice()
	{
		// Bike 2 is locked before the menu loads, so the carousel reads it as locked.
		DriveOrDie.SetCarUnlocked(2, false);
		Open(100, "");
		// Two missions beaten on bike 1 show as 50% once car select opens.
		DriveOrDie.bikeInfoStore["1"].maxMissionBeaten = 2;
		string shown = TestHost.Play("tap CarSelectButton\nwait 0.5");
		// The carousel holds three bikes.
		Assert.Equal(3, Picker.carScroller.Count);
		Assert.Contains("text CarName: - Honda -", shown);
		Assert.Contains("text EngineName: Stock", shown);
		Assert.Contains("text WeaponName: Bare Fists", shown);
		Assert.Contains("text CarProgress: 50%", shown);
		// Bike 1 is owned, so there is no unlock button.
		Assert.DoesNotContain("UnlockCarButton", shown);
		Assert.Equal(2, GameObject.Find("SpeedStat").GetComponent<CarStatChevronController>().value);

		// Tapping carousel row 1 makes bike 2 the chosen resource even while locked, and shows its
		// price and stats.
		shown = Tap(Row("CarScroller", 1));
		Assert.Equal("002.Viper", DriveOrDie.playerCarResourceName);
		Assert.Contains("text CarName: - Viper -", shown);
		Assert.Contains("text CarPrice: 1,500", shown);
		// With 100 gold against a price of 1,500 the unlock button offers gold instead.
		Assert.Contains("text UnlockCarButton Text: Buy Gold", shown);
		Assert.Equal(4, GameObject.Find("SpeedStat").GetComponent<CarStatChevronController>().value);
		Assert.Equal(2, GameObject.Find("HandlingStat").GetComponent<CarStatChevronController>().value);

		// Short of gold: the lock's button opens the gold store; a locked bike cannot be chosen.
		shown = TestHost.Play("tap SelectCarButton\nwait 0.5");
		Assert.Equal("SelectCar", Panels.currentMenu);
		Assert.Contains("text CarPrice: 1,500", shown);
		TestHost.Play("tap UnlockCarButton\nwait 0.5");
		Assert.Equal("BuyGold", Panels.currentMenu);
		// Opening the gold store leaves bike 2 locked.
		Assert.False(DriveOrDie.GetCarUnlocked(2));
	}

	[Fact]
	public void UnlockingABikeTakesGoldForGood()
	{
		DriveOrDie.SetCarUnlocked(2, false);
		// 2,000 gold covers the 1,500 price, so the button reads Unlock.
		Open(2000, "tap CarSelectButton\nwait 0.5");
		string shown = Tap(Row("CarScroller", 1));
		Assert.Contains("text UnlockCarButton Text: Unlock", shown);
		shown = TestHost.Play("tap UnlockCarButton\nwait 0.5");
		Assert.Contains("text UnlockMessage: Unlock Viper for:", shown);
		// Unlock opens one confirm popup.
		Assert.Equal(1, Popup1ButtonController.openPopupCount);
		shown = TestHost.Play("tap UnlockOkButton\nwait 1");
		// OK takes 1,500 of 2,000, leaving 500, and closes both the popup and the lock.
		Assert.Equal(500, DriveOrDie.PlayerMoney);
		Assert.Contains("text PlayerGold: 500", shown);
		Assert.DoesNotContain("UnlockCarButton", shown);
		Assert.DoesNotContain("UnlockMessage", shown);
		Assert.True(Picker.selectedCarStats.Purchased);
		// An item queued in GA_Queue carries the purchase text.
		Assert.Contains(GA_Queue.Items, item => item.Parameters.ContainsValue("PurchaseBike:02-Viper"));

		// Still unlocked after the menu loads again; choosing it now goes on to the missions.
		TestHost.Load(1);
		TestHost.Play("wait 1\ntap CarSelectButton\nwait 0.5");
		Assert.Equal("002.Viper", Picker.selectedCar.carObject.name);
		Assert.True(Picker.selectedCarStats.Purchased);
		TestHost.Play("tap SelectCarButton\nwait 0.5");
		Assert.Equal("SelectMission", Panels.currentMenu);
	}

	[Fact]
	public void AppKeyContentAsksTheWizardAndStaysLocked()
	{
		// Log output is captured so the wizard lines can be read.
		StringWriter log = CaptureLog();
		// An answer that comes before the carousel holds a bike (a plug-in that answers at once) waits for the bike.
		TestHost.Load(1);
		Picker.AppKeyStatusChanged(false);
		DataLibraryPreferences.SetString("LastAppKeySpinTime", "");
		// 99,999 gold rules out gold as the reason the bike stays locked.
		Open(99999, "tap CarSelectButton\nwait 0.5");
		// Row 2 is the key-locked bike: it shows the key text and no gold unlock button, and
		// SelectCarButton keeps the menu on car select.
		string shown = Tap(Row("CarScroller", 2));
		Assert.Contains("text AppKeyText: Unlock with AppKey", shown);
		Assert.DoesNotContain("UnlockCarButton", shown);
		shown = TestHost.Play("tap SelectCarButton\nwait 0.5");
		Assert.Contains("text AppKeyText: Unlock with AppKey", shown);
		Assert.DoesNotContain("UnlockCarButton", shown);
		shown = TestHost.Play("tap AppKeyUnlockButton\nwait 0.5");
		// Pressing the key button shows the wizard for that bike but buys nothing and takes no
		// gold.
		Assert.Contains("wizard shown for 'Phantom'", log.ToString());
		Assert.False(Picker.selectedCarStats.Purchased);
		Assert.Contains("AppKeyText", shown);
		Assert.Equal(99999, DriveOrDie.PlayerMoney);

		// The slot machine's respin asks the wizard too, and the content stays locked.
		TestHost.Play("key Escape\nwait 0.5\ntap SlotMachineButton\nwait 0.5\ntap RespinButton\nwait 0.5");
		Assert.Contains("wizard shown for 'Extra Spin'", log.ToString());
		Assert.False(AppKeyHelper.Unlocked);
		// Output is put back for later tests.
		EngineHost.Out = Console.Out;
	}

	[Fact]
	public void MissionRowsFollowTheBikesProgressAndLoadTheGame()
	{
		Open(0, "");
		// One mission beaten, set after Open; the mission rows read it when their panel opens.
		DriveOrDie.bikeInfoStore["1"].maxMissionBeaten = 1;
		string shown = TestHost.Play("tap CarSelectButton\nwait 0.5\ntap SelectCarButton\nwait 0.5");
		Assert.Contains("text MissionTitle: 01.", shown);
		Assert.Contains("text MissionTitle: 04.", shown);
		Assert.Contains("text MissionInstructions: Smash through", shown);
		UIScrollList list = GameObject.Find("MissionList").GetComponent<UIScrollList>();
		// The list snaps to row 1, the first mission not yet beaten.
		Assert.Equal(1, list.SnappedItem.Index);
		MissionItemController third = Row("MissionList", 2).GetComponent<MissionItemController>();
		// Row 2 is past the next mission, so it is locked, and tapping it keeps mission select.
		Assert.True(third.IsLocked());
		Tap(third.background);
		Assert.Equal("SelectMission", Panels.currentMenu);

		// MissionButton shows the loading panel and names Mission01 as the mission; a second later
		// the game scene is up.
		TestHost.Play("tap MissionButton\nwait 0.5");
		Assert.Equal("LoadingScreen", Panels.currentMenu);
		Assert.Equal("Mission01", DriveOrDie.playerMissionResourceName);
		TestHost.Play("wait 1");
		Assert.Equal("RideOrDie_Game", EngineHost.CurrentSceneName);
	}

	[Fact]
	public void MissionsUnlockOnePastTheBikesBestAndCheckTheBeaten()
	{
		// Bike 2 is unlocked so it can be chosen later, with its own fresh progress.
		DriveOrDie.SetCarUnlocked(2, true);
		Open(0, "");
		DriveOrDie.bikeInfoStore["1"].maxMissionBeaten = 2;
		DriveOrDie.bikeInfoStore["2"] = new BikeInfo();
		TestHost.Play("tap CarSelectButton\nwait 0.5\ntap SelectCarButton\nwait 0.5");
		// With 2 beaten, rows 0 and 1 are beaten, row 2 is open as one past the best, and row 3 is
		// locked.
		bool[] locked = { false, false, false, true }, beaten = { true, true, false, false };
		for (int i = 0; i < 4; i++)
		{
			MissionItemController row = Row("MissionList", i).GetComponent<MissionItemController>();
			Assert.Equal(locked[i], row.IsLocked());
			// A locked row's background takes no taps; a beaten row's check icon sits at its zero
			// position.
			Assert.Equal(!locked[i], row.background.controlIsEnabled);
			Assert.Equal(beaten[i], row.checkIcon.transform.localPosition == Vector3.zero);
		}

		// Progress is kept per bike: the Viper has beaten nothing.
		TestHost.Play("key Escape\nwait 0.5");
		Tap(Row("CarScroller", 1));
		TestHost.Play("tap SelectCarButton\nwait 0.5");
		// Only mission 1 is open, and it has no check.
		Assert.False(Row("MissionList", 0).GetComponent<MissionItemController>().IsLocked());
		Assert.True(Row("MissionList", 1).GetComponent<MissionItemController>().IsLocked());
		Assert.NotEqual(Vector3.zero, Row("MissionList", 0).GetComponent<MissionItemController>().checkIcon.transform.localPosition);
	}

	[Fact]
	public void ItemStoreSellsWhatTheGoldCovers()
	{
		// Both counts start at 0, so the purchase counts are exact.
		DriveOrDie.itemInventory["ExtraHeart"] = 0;
		DriveOrDie.itemInventory["GoldMagnet"] = 0;
		string shown = Open(250, "tap ItemStoreButton\nwait 0.5");
		Assert.Contains("text StoreItemName: Extra Heart", shown);
		Assert.Contains("text StoreItemPrice: 150", shown);
		// The first store row tapped by name takes 250 to 150 and shows x1.
		shown = TestHost.Play("tap StoreItem(Clone)\nwait 0.5");
		Assert.Equal(150, DriveOrDie.PlayerMoney);
		Assert.Contains("text StoreItemQuantity: x1", shown);
		Assert.Contains("text PlayerGold: 150", shown);
		// Row 1 takes the last 150 and adds a magnet.
		Tap(Row("ItemStoreList", 1));
		Assert.Equal(0, DriveOrDie.PlayerMoney);
		Assert.Equal(1, DriveOrDie.itemInventory["GoldMagnet"]);
		// With 0 gold the tap buys nothing; gold and the heart count stay.
		shown = TestHost.Play("tap StoreItem(Clone)\nwait 0.5");
		Assert.Equal(0, DriveOrDie.PlayerMoney);
		Assert.Equal(1, DriveOrDie.itemInventory["ExtraHeart"]);
		Assert.Contains("text PlayerGold: 0", shown);
	}

	[Fact]
	public void APowerupTakenAtLoadingIsSpentOnceAndApplied()
	{
		// Two hearts in stock and no powerups picked yet.
		DriveOrDie.itemInventory["ExtraHeart"] = 2;
		DriveOrDie.powerups.Clear();
		// Car select, mission select and MissionButton reach the game scene within two seconds.
		Open(0, "tap CarSelectButton\nwait 0.5\ntap SelectCarButton\nwait 0.5\ntap MissionButton\nwait 2");
		Assert.Equal("RideOrDie_Game", EngineHost.CurrentSceneName);
		string shown = TestHost.Play("wait 1");
		// After another second the loading bar is full and PlayButton shows.
		Assert.Equal(1f, GameObject.Find("LoadingBar").GetComponent<UIProgressBar>().Value);
		Assert.Contains("PlayButton", shown);
		// Two taps spend only one heart from stock and leave one powerup in the list.
		shown = TestHost.Play("tap PowerupItem(Clone)\nwait 0.2\ntap PowerupItem(Clone)\nwait 0.2");
		Assert.Equal(1, DriveOrDie.itemInventory["ExtraHeart"]);
		Assert.Single(DriveOrDie.powerups);
		shown = TestHost.Play("tap PlayButton\nwait 0.5");
		// Play applies the heart, showing a fourth heart with maxHealth 4, and empties the powerup
		// list.
		Assert.Contains("text Heart4: ", shown);
		PlayerCarControllerC player = (PlayerCarControllerC)UnityEngine.Object.FindObjectOfType(typeof(PlayerCarControllerC));
		Assert.Equal(4, player.maxHealth);
		Assert.Empty(DriveOrDie.powerups);
	}

	/// <summary>Engine rows for bike 1 as new: the stock engine owned and chosen, the others not bought.</summary>
	static UpgradeItemController[] OpenEngineStore(int gold)
	{
		// Both bikes' engine inventories are emptied, so bike 1 owns only the stock engine and
		// bike 2 nothing.
		DriveOrDie.engineInventory["1"] = new BikeEngines();
		DriveOrDie.engineInventory["2"] = new BikeEngines();
		Open(gold, "tap CarSelectButton\nwait 0.5\ntap EngineStoreButton\nwait 0.5");
		// The first three rows of the engine list, in list order.
		UpgradeItemController[] rows = new UpgradeItemController[3];
		for (int i = 0; i < rows.Length; i++) rows[i] = Row("EngineList", i).GetComponent<UpgradeItemController>();
		return rows;
	}

	[Fact]
	public void UpgradesArePaidSavedPerBikeAndChangeStrength()
	{
		UpgradeItemController[] rows = OpenEngineStore(1000);
		// Row 0, the stock engine, is selected; row 1 offers a purchase for 500.
		Assert.True(rows[0].IsSelected);
		Assert.Equal("Purchase\n$500", rows[1].button.Text);
		// Buying takes 1,000 to 500, sets engine 11 to level 1 and equips it; its next level costs
		// 1000.
		Tap(rows[1].button);
		Assert.Equal(500, DriveOrDie.PlayerMoney);
		Assert.Equal(1, DriveOrDie.engineInventory["1"]["11"]);
		Assert.Equal(11, DriveOrDie.bikeInfoStore["1"].engineKey);
		Assert.Equal("Upgrade\n$1000", rows[1].button.Text);
		Assert.Equal(2 * 2 + 1, DriveOrDie.CurrentEngineStrength);
		// Bike 2's inventory is untouched, since upgrades are kept per bike.
		Assert.Equal(0, DriveOrDie.engineInventory["2"]["11"]);
		// The 1000 upgrade with 500 gold changes nothing and opens the need-gold popup.
		Tap(rows[1].button);
		Assert.Equal(500, DriveOrDie.PlayerMoney);
		Assert.Equal(1, DriveOrDie.engineInventory["1"]["11"]);

		// Short of gold: the popup shows what is missing, escape is ignored while it is open, OK opens the gold store.
		string shown = TestHost.Play("wait 0.5");
		Assert.Contains("text NeedGoldPrice: 500", shown);
		Assert.Contains("text PlayerGold: 500", shown);
		// Escape is ignored while the popup is open.
		TestHost.Play("key Escape\nwait 0.5");
		Assert.Equal("EngineStore", Panels.currentMenu);
		TestHost.Play("tap NeedGoldOkButton\nwait 0.5");
		Assert.Equal("BuyGold", Panels.currentMenu);
		// OK closes the popup, leaving the count at 0, and opens the gold store.
		Assert.Equal(0, Popup1ButtonController.openPopupCount);

		// Weapons: a level bought raises the hit strength.
		DriveOrDie.weaponInventory["10"] = 1;
		// Back twice to car select, then into the weapon store.
		TestHost.Play("key Escape\nwait 0.5\nkey Escape\nwait 0.5\ntap WeaponStoreButton\nwait 0.5");
		int before = DriveOrDie.CurrentWeaponStrength;
		// Row 0 buys weapon level 2 for 200, taking 500 to 300, and adds one to strength.
		Tap(Row("WeaponList", 0).GetComponent<UpgradeItemController>().button);
		Assert.Equal(2, DriveOrDie.weaponInventory["10"]);
		Assert.Equal(before + 1, DriveOrDie.CurrentWeaponStrength);
		Assert.Equal(300, DriveOrDie.PlayerMoney);
	}

	[Fact]
	public void UpgradeRowsSelectLikeRadioButtons()
	{
		// 5,000 gold covers every row.
		UpgradeItemController[] rows = OpenEngineStore(5000);
		// Buying row 2 selects it and deselects row 0, which now offers Equip.
		Tap(rows[2].button);
		Assert.True(rows[2].IsSelected);
		Assert.False(rows[0].IsSelected);
		Assert.Equal("Equip", rows[0].button.Text);
		// Equipping row 0 flips the selection back and stores engine key 10.
		Tap(rows[0].button);
		Assert.True(rows[0].IsSelected);
		Assert.False(rows[2].IsSelected);
		Assert.Equal(10, DriveOrDie.bikeInfoStore["1"].engineKey);
		Assert.Equal("Equip", rows[2].button.Text);
		// A tap on an owned row's background selects it too, storing 12.
		Tap(rows[2].background);
		Assert.True(rows[2].IsSelected);
		Assert.False(rows[0].IsSelected || rows[1].IsSelected);
		Assert.Equal(12, DriveOrDie.bikeInfoStore["1"].engineKey);
		// Car select then shows the equipped engine's name.
		Assert.Contains("text EngineName: Turbo", TestHost.Play("key Escape\nwait 0.5"));
	}

	static SlotMachineController OpenSlotMachine(string lastSpin, int multiplier)
	{
		// The menu loads first and the preferences are set after, so the slot machine reads them
		// when it opens.
		Open(0, "");
		DataLibraryPreferences.SetString("LastSpinTime", lastSpin);
		DataLibraryPreferences.SetString("LastAppKeySpinTime", "");
		DataLibraryPreferences.SetInt("SpinMultiplier", multiplier);
		TestHost.Play("tap SlotMachineButton\nwait 0.5");
		return (SlotMachineController)UnityEngine.Object.FindObjectOfType(typeof(SlotMachineController));
	}

	[Fact]
	public void OneSpinADayPaysTheReelTimesTheDayMultiplier()
	{
		// With no stored last spin, a spin is allowed.
		SlotMachineController machine = OpenSlotMachine("", 1);
		Assert.Equal(10, machine.goldScroller.Count);
		// While the reel spins, Back and Spin are hidden.
		string shown = TestHost.Play("tap SpinButton\nwait 1");
		Assert.DoesNotContain("BackButton", shown);
		Assert.DoesNotContain("SpinButton", shown);
		// When the reel stops on row 6 the player gets that row's gold times the x1 multiplier.
		shown = TestHost.Play("wait 4");
		int won = machine.goldScroller.SnappedItem.gameObject.GetComponent<SlotMachineItemController>().gold;
		Assert.Equal(6, machine.goldScroller.SnappedItem.Index);
		Assert.Equal(won, DriveOrDie.PlayerMoney);
		Assert.Contains("text SlotMultiplier: x1", shown);
		Assert.Contains("text SlotTotalGold: " + won.ToString("#,0"), shown);
		Assert.Contains("text PlayerGold: " + won.ToString("#,0"), shown);
		Assert.Contains("BackButton", shown);

		// Reopening on the same day shows an empty reel, a countdown as hh:mm:ss and no spin
		// button, and gold stays.
		shown = TestHost.Play("tap BackButton\nwait 0.5\ntap SlotMachineButton\nwait 1.5");
		Assert.Equal(0, machine.goldScroller.Count);
		Assert.Matches(@"text SlotCountdown: \d\d:\d\d:\d\d", shown);
		Assert.DoesNotContain("SpinButton", shown);
		Assert.Equal(won, DriveOrDie.PlayerMoney);
	}

	[Theory]
	[InlineData(1, 3, 4)]
	[InlineData(1, 10, 10)]
	[InlineData(3, 5, 1)]
	public void DayMultiplierGrowsOnAStreakAndResetsAfterAMissedDay(int daysAgo, int stored, int expected)
	{
		// The last spin is set to midnight daysAgo days back. The cases: yesterday with 3 stored
		// gives 4; yesterday with 10 stays 10; three days ago with 5 resets to 1. The payout is
		// the reel's gold times the multiplier.
		SlotMachineController machine = OpenSlotMachine(DateTime.Now.Date.AddDays(-daysAgo).ToString(), stored);
		string shown = TestHost.Play("tap SpinButton\nwait 5");
		int gold = machine.goldScroller.SnappedItem.gameObject.GetComponent<SlotMachineItemController>().gold;
		Assert.Equal(expected, DataLibraryPreferences.GetInt("SpinMultiplier"));
		Assert.Contains("text SlotMultiplier: x" + expected, shown);
		Assert.Equal(gold * expected, DriveOrDie.PlayerMoney);
	}

	[Fact]
	public void GoldPacksShowAmountAndPriceSizedToFit()
	{
		string shown = Open(0, "tap BuyGoldButton\nwait 0.5");
		Assert.Contains("text GoldPack1Amount: 1,000", shown);
		Assert.Contains("text GoldPack1Price: $0.99", shown);
		Assert.Contains("text GoldPack4Amount: 30,000", shown);
		Assert.Contains("text GoldPack4Price: $19.99", shown);
		foreach (BuyGoldButtonController pack in UnityEngine.Object.FindObjectsOfType(typeof(BuyGoldButtonController)))
		{
			// Each pack's amount and price are sized to a width from 30 to 39.01.
			Assert.InRange(pack.goldAmountText.GetWidth(pack.goldAmountText.Text), 30f, 39.01f);
			Assert.InRange(pack.priceText.GetWidth(pack.priceText.Text), 30f, 39.01f);
		}
	}

	[Fact]
	public void MenuLoadedFromTheGameOpensMissionsOrTheGoldStore()
	{
		// A chosen bike and the mission-screen flag are set, and the menu is loaded without Open
		// so the flag is kept.
		DriveOrDie.playerCarResourceName = "001.Honda";
		DriveOrDie.playerBikeKey = "1";
		DriveOrDie.startMenuAtMissionScreen = true;
		TestHost.Load(1);
		TestHost.Play("wait 1");
		Assert.Equal("SelectMission", Panels.currentMenu);
		// Back from missions shows the chosen bike on car select.
		Assert.Contains("text CarName: - Honda -", TestHost.Play("tap BackButton\nwait 0.5"));

		// A powerup bought short of gold in the game refunds and sends the player to the gold store.
		TestHost.Load(2);
		BuyPowerupController buy = new GameObject("BuyPowerup").AddComponent<BuyPowerupController>();
		bool refunded = false;
		// The purchase delegate reports failure, and the refund delegate records that it was
		// called.
		buy.purchaseSuccessfulDelegate = powerup => false;
		buy.refundDelegate = () => refunded = true;
		buy.BuyButtonPressed();
		TestHost.Play("wait 1");
		Assert.True(refunded);
		Assert.Equal("RideOrDie_Menu", EngineHost.CurrentSceneName);
		Assert.Equal("BuyGold", Panels.currentMenu);
	}
}
