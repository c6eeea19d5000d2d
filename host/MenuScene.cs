using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The RideOrDie_Menu scene as the editor holds it, built from the game's own components with blank placeholder art:
/// the GUI camera ("GUICamera", which the popups look up), the sound library, the gold display, the back button, the
/// menu panels the MenuTransitionManager switches (Title, SelectCar, SelectMission, ItemStore, WeaponStore,
/// EngineStore, SlotMachine, BuyGold, LoadingScreen), the bike carousel and the popups. The panels start shown so
/// their scripts set up; the panel manager (made last) hides all but the title once they have.
/// Tap names: see the README (CarSelectButton, ItemStoreButton, SlotMachineButton, BuyGoldButton, BackButton, ...).
/// </summary>
public static class MenuScene
{
	static Camera guiCamera;
	static readonly List<PanelState> panels = new List<PanelState>();

	public static void Build()
	{
		panels.Clear();
		B.Obj<UIManager>("UIManager");
		guiCamera = B.Obj<Camera>("GUICamera", null, new Vector3(0, 0, -1000f));
		guiCamera.orthographic = true;
		guiCamera.orthographicSize = 50f;
		B.Add<GUICameraResize>(guiCamera.gameObject);
		// The bikes of the carousel are drawn on layer 8 by their own camera.
		B.Obj<Camera>("CarCamera", null, new Vector3(0, 3f, -12f));
		Content.SoundLibrary(B.Obj("QF_GlobalSound"));

		MenuController menu = B.Obj<MenuController>("-MenuController");
		Transform gui = guiCamera.transform;

		// The gold display (always shown): tapping it opens the gold store.
		GameObject goldDisplay = B.Button("GoldDisplayButton", gui, "", menu, "OpenBuyGold_GoldDisplay").gameObject;
		goldDisplay.transform.localPosition = new Vector3(35f, 45f, 50f);
		menu.playerGoldText = Text("PlayerGold", goldDisplay.transform, "0");
		menu.playerGoldText.anchor = SpriteText.Anchor_Pos.Middle_Right;
		menu.playerGoldIcon = Icon("PlayerGoldIcon", goldDisplay.transform, menu.playerGoldText);

		// The back button, hidden while the slot machine spins.
		GameObject back = B.Obj("BackButtonPanel", gui, new Vector3(-40f, 45f, 50f));
		B.Button("BackButton", back.transform, "Back", menu, "GoBack");
		menu.menuBackButton = B.Add<UIPanel>(back);

		// Title.
		Transform title = Panel("Title", "TitlePanel");
		Text("GameTitle", title, TBUtilities.productName);
		B.Button("CarSelectButton", title, "Play", menu, "OpenCarSelect");
		B.Button("ItemStoreButton", title, "Items", menu, "OpenItemStore");
		B.Button("SlotMachineButton", title, "Daily Spin", menu, "OpenSlotMachine");
		B.Button("BuyGoldButton", title, "Buy Gold", menu, "OpenBuyGold_Title");
		B.Button("TellFriendButton", title, "Tell a friend", menu, "TellFriendClicked");
		OnlineScene.AddToMenu(gui, title, menu);

		BuildCarSelect(menu);
		BuildMissionSelect(menu);
		BuildItemStore(menu);
		BuyItemPopupController needGold = BuildNeedGoldPopup(menu);
		menu.enginePicker = BuildUpgradeStore<UpgradeEnginePicker>(menu, needGold, "EngineStore", "Engine", 1);
		menu.weaponPicker = BuildUpgradeStore<UpgradeWeaponPicker>(menu, needGold, "WeaponStore", "Weapon", 2);
		menu.carStatsPanel.enginePicker = menu.enginePicker;
		menu.carStatsPanel.weaponPicker = menu.weaponPicker;
		menu.carStatsPanel.buyPopup = needGold;
		BuildSlotMachine(menu);
		BuildGoldStore();
		BuildLoadingScreen(menu);

		// The panel manager comes last, so it hides the other panels after their scripts have set up.
		MenuTransitionManager manager = B.Obj<MenuTransitionManager>("-PanelManager");
		manager.panels = panels.ToArray();
		menu.panelManager = manager;
	}

	/// <summary>The bike carousel (a 3D stage drawn by the car camera), the stats panel, the lock panels and the unlock popup.</summary>
	static void BuildCarSelect(MenuController menu)
	{
		Transform panel = Panel("SelectCar", "SelectCarPanel");

		GameObject item = EngineHost.Prefab("CarListItem");
		GameObject rotator = B.Obj("CarRotator", item.transform);
		GameObject lockIcon = B.Obj("LockIcon", item.transform, new Vector3(0, 6.45f, -40f));
		GameObject appKeyIcon = B.Obj("AppKeyIcon", item.transform, new Vector3(0, 6.45f, -40f));
		GameContent.Look(lockIcon);
		GameContent.Look(appKeyIcon);
		B.Anim(rotator, "CarSelected", 0.5f, "Restore", 0f);
		B.Add<RestoreRotation>(rotator);
		B.Add<UIListItem>(item);
		CarSelectCarController itemController = B.Add<CarSelectCarController>(item);
		itemController.carRotator = rotator;
		itemController.lockIcon = lockIcon;
		itemController.appKeyIcon = appKeyIcon;

		GameObject pickerObj = B.Obj("CarPicker", null, new Vector3(0, 0, 10f));
		UIScrollList carScroller = B.Obj<UIScrollList>("CarScroller", pickerObj.transform);
		carScroller.viewableArea = new Vector2(12f, 6f);
		CarPickerController picker = B.Add<CarPickerController>(pickerObj);
		picker.carScroller = carScroller;
		picker.menuController = menu;
		picker.listItemPrefab = item;
		picker.playerGoldText = menu.playerGoldText;
		picker.playerGoldIcon = menu.playerGoldIcon;
		menu.carPicker = picker;

		// Stats: name, chevrons, engine and weapon, mission progress.
		GameObject statsObj = B.Obj("CarStatsPanel", panel, new Vector3(25f, 0, 0));
		CarStatsPanelController stats = B.Add<CarStatsPanelController>(statsObj);
		stats.carName = Text("CarName", statsObj.transform, "");
		stats.statSpeed = Stat("Speed", statsObj.transform, 10f);
		stats.statAcceleration = Stat("Acceleration", statsObj.transform, 5f);
		stats.statHandling = Stat("Handling", statsObj.transform, 0f);
		Text("EngineLabel", statsObj.transform, "Engine:");
		stats.engineText = Text("EngineName", statsObj.transform, "");
		Text("WeaponLabel", statsObj.transform, "Weapon:");
		stats.weaponText = Text("WeaponName", statsObj.transform, "");
		Text("ProgressLabel", statsObj.transform, "Missions:");
		stats.progressText = Text("CarProgress", statsObj.transform, "");
		stats.selectButton = B.Button("SelectCarButton", panel, "Select", menu, "ClickSelectCarButton");
		B.Button("EngineStoreButton", panel, "Engines", menu, "OpenEngineStore");
		B.Button("WeaponStoreButton", panel, "Weapons", menu, "OpenWeaponStore");
		picker.carStatScreen = stats;
		menu.carStatsPanel = stats;

		// The gold lock: price and Unlock (or Buy Gold when short).
		GameObject locked = B.Obj("CarLockedPanel", panel, new Vector3(0, -25f, 0));
		GameObject unlockRoot = B.Obj("UnlockTextRoot", locked.transform);
		SpriteText unlockText = Text("UnlockText", unlockRoot.transform, "Unlock for");
		SpriteText price = Text("CarPrice", unlockRoot.transform, "");
		Icon("CarPriceGoldIcon", unlockRoot.transform, price);
		picker.unlockButton = B.Button("UnlockCarButton", locked.transform, "Unlock", menu, "ClickUnlockCarButton");
		picker.carLockedPanel = B.Add<UIPanel>(locked);
		picker.carPriceText = stats.carPriceText = price;
		picker.unlockTextRoot = stats.unlockTextRoot = unlockRoot;
		stats.unlockText = unlockText;
		locked.SetActive(false);

		// The app key lock (the scripts only ever hide the app key hint beside the price).
		GameObject appKeyLocked = B.Obj("AppKeyLockedPanel", panel, new Vector3(0, -25f, 0));
		GameObject appKeyRoot = B.Obj("AppKeyUnlockTextRoot", locked.transform);
		Text("AppKeyHint", appKeyRoot.transform, "or free with AppKey");
		Text("AppKeyText", appKeyLocked.transform, "Unlock with AppKey");
		B.Button("AppKeyUnlockButton", appKeyLocked.transform, "Get AppKey", menu, "ClickUnlockCarButton");
		picker.appKeyLockedPanel = B.Add<UIPanel>(appKeyLocked);
		picker.appKeyUnlockTextRoot = stats.appKeyUnlockTextRoot = appKeyRoot;
		appKeyLocked.SetActive(false);

		// The unlock popup: its open clip shows the buttons (and the message under OK), its dismiss clip hides them.
		GameObject popupObj = Popup("UnlockCarPopup");
		UIButton ok = B.Button("UnlockOkButton", popupObj.transform, "Unlock", null, "Unlock");
		UIButton cancel = B.Button("UnlockCancelButton", popupObj.transform, "Cancel", null, "CancelButtonPressed");
		UnlockCarController unlock = B.Add<UnlockCarController>(popupObj);
		unlock.messageText = Text("UnlockMessage", ok.transform, "");
		unlock.priceText = Text("UnlockPrice", ok.transform, "");
		unlock.priceGoldIcon = Icon("UnlockPriceGoldIcon", ok.transform, unlock.priceText);
		FitPopup(unlock, ok, cancel);
		unlock.carPicker = picker;
		menu.unlockCarPopup = unlock;
	}

	/// <summary>The need-gold popup the upgrade stores share: the missing amount, and OK opens the gold store.</summary>
	static BuyItemPopupController BuildNeedGoldPopup(MenuController menu)
	{
		GameObject popupObj = Popup("NeedGoldPopup");
		UIButton ok = B.Button("NeedGoldOkButton", popupObj.transform, "Buy Gold", null, "OkButtonPressed");
		UIButton cancel = B.Button("NeedGoldCancelButton", popupObj.transform, "Cancel", null, "CancelButtonPressed");
		BuyItemPopupController popup = B.Add<BuyItemPopupController>(popupObj);
		popup.messageText = Text("NeedGoldMessage", ok.transform, "You need more gold:");
		popup.priceText = Text("NeedGoldPrice", ok.transform, "");
		popup.priceGoldIcon = Icon("NeedGoldIcon", ok.transform, popup.priceText);
		FitPopup(popup, ok, cancel);
		return popup;
	}

	static GameObject Popup(string name)
	{
		GameObject popupObj = B.Obj(name, guiCamera.transform, new Vector3(1000f, 1000f, 1000f));
		B.Add<AudioSource>(popupObj).playOnAwake = false;
		return popupObj;
	}

	static void FitPopup(Popup2ButtonController popup, UIButton ok, UIButton cancel)
	{
		ok.scriptWithMethodToInvoke = cancel.scriptWithMethodToInvoke = popup;
		ok.gameObject.SetActive(false);
		cancel.gameObject.SetActive(false);
		B.Anim(popup.gameObject, "OpenPopup", 0.3f, "ShowAllButtons", 0f);
		B.Anim(popup.gameObject, "DismissPopup", 0.3f, "HideAllButtons", 0.3f);
		popup.guiCameraName = "GUICamera";
		popup.okButton = ok;
		popup.cancelButton = cancel;
		popup.openSound = new AudioClip("PopupOpen", 0.3f);
	}

	/// <summary>The mission list; the first mission has the large row with its instructions.</summary>
	static void BuildMissionSelect(MenuController menu)
	{
		Transform panel = Panel("SelectMission", "SelectMissionPanel");
		UIScrollList list = B.Obj<UIScrollList>("MissionList", panel);
		list.viewableArea = new Vector2(60f, 40f);
		list.renderCamera = guiCamera;
		MissionPickerController picker = B.Add<MissionPickerController>(list.gameObject);
		picker.missionItemPrefab = MissionRow("MissionItem", false);
		picker.largeMissionItemPrefab = MissionRow("LargeMissionItem", true);
		picker.menuController = menu;
		menu.missionPicker = list;
	}

	static GameObject MissionRow(string name, bool large)
	{
		GameObject row = EngineHost.Prefab(name);
		UIButton button = B.Button("MissionButton", row.transform, "", null, "");
		SpriteText title = Text("MissionTitle", row.transform, "");
		GameObject lockIcon = B.Obj("LockIcon", row.transform);
		GameObject checkIcon = B.Obj("CheckIcon", row.transform, new Vector3(500f, 0, 0));
		GameContent.Look(lockIcon);
		GameContent.Look(checkIcon);
		SpriteText instructions = large ? Text("MissionInstructions", row.transform, "") : null;
		B.Add<UIListItem>(row);
		MissionItemController controller = B.Add<MissionItemController>(row);
		controller.background = button;
		controller.titleText = title;
		controller.lockIcon = lockIcon;
		controller.checkIcon = checkIcon;
		controller.instructionText = instructions;
		return row;
	}

	/// <summary>
	/// The item store: a PowerupScroller list with a StoreItemController row per powerup (a tap buys one), which
	/// refreshes the gold display after each tap.
	/// </summary>
	static void BuildItemStore(MenuController menu)
	{
		Transform panel = Panel("ItemStore", "ItemStorePanel");
		GameObject row = EngineHost.Prefab("StoreItem");
		GameObject icon = B.Obj("Icon", row.transform, new Vector3(-25f, 0, 0));
		SpriteText name = Text("StoreItemName", row.transform, "");
		SpriteText price = Text("StoreItemPrice", row.transform, "");
		SpriteText quantity = Text("StoreItemQuantity", row.transform, "");
		B.Add<UIListItem>(row);
		StoreItemController item = B.Add<StoreItemController>(row);
		item.iconRoot = icon;
		item.nameText = name;
		item.priceText = price;
		item.quantityText = quantity;

		UIScrollList list = B.Obj<UIScrollList>("ItemStoreList", panel);
		list.viewableArea = new Vector2(60f, 30f);
		list.renderCamera = guiCamera;
		PowerupScroller scroller = B.Add<PowerupScroller>(list.gameObject);
		scroller.powerupItemPrefab = row;
		scroller.menuController = menu;
		B.Button("ItemStoreBuyGoldButton", panel, "Buy Gold", menu, "OpenBuyGold_ItemStore");
	}

	/// <summary>An upgrade store: the picker's list, its row prefab (radio group per store) and the need-gold popup.</summary>
	static T BuildUpgradeStore<T>(MenuController menu, BuyItemPopupController needGold, string panelName, string kind, int group) where T : UpgradePickerBase
	{
		Transform panel = Panel(panelName, panelName + "Panel");
		GameObject row = EngineHost.Prefab(kind + "Item");
		GameObject icon = B.Obj("Icon", row.transform, new Vector3(-25f, 0, 0));
		SpriteText title = Text(kind + "Title", row.transform, "");
		UIButton button = B.Button(kind + "UpgradeButton", row.transform, "", null, "");
		UIRadioBtn background = B.Obj<UIRadioBtn>(kind + "Select", row.transform);
		background.radioGroup = group;
		background.useParentForGrouping = false;
		UIProgressBar bar = B.Obj<UIProgressBar>(kind + "LevelBar", row.transform);
		bar.width = 20f;
		bar.height = 2f;
		UpgradeItemController controller = B.Add<UpgradeItemController>(row);
		controller.iconRoot = icon;
		controller.titleText = title;
		controller.button = button;
		controller.background = background;
		controller.progressBar = bar;

		UIScrollList list = B.Obj<UIScrollList>(kind + "List", panel);
		list.viewableArea = new Vector2(60f, 30f);
		list.renderCamera = guiCamera;
		T picker = B.Add<T>(list.gameObject);
		picker.itemPrefab = row;
		picker.menuController = menu;
		picker.needGoldPopup = needGold;
		return picker;
	}

	/// <summary>
	/// The daily slot machine: the machine (its clips; the add-up clip's event starts the flying gold) keeps its
	/// countdown clock running while its panel is hidden; the panel holds the reel, texts and buttons.
	/// </summary>
	static void BuildSlotMachine(MenuController menu)
	{
		Transform panel = Panel("SlotMachine", "SlotMachinePanel");
		GameObject machineObj = B.Obj("SlotMachine", guiCamera.transform, new Vector3(0, 0, 50f));
		B.Anim(machineObj, "SlotMachineRespin", 0.5f, "PlayClunkSound", 0.4f);
		B.Anim(machineObj, "SlotMachineDeactivate", 0.5f, "PlayClunkSound", 0.4f);
		B.Anim(machineObj, "SlotMachineAddUp", 1f, "StartFlyingGold", 0.5f);
		SlotMachineController machine = B.Add<SlotMachineController>(machineObj);

		GameObject item = EngineHost.Prefab("SlotItem");
		SpriteText itemGold = Text("SlotItemGold", item.transform, "");
		B.Anim(item, "SlotItemWin", 0.5f);
		SlotMachineItemController itemController = B.Add<SlotMachineItemController>(item);
		itemController.mean = 25;
		itemController.deviation = 10;
		itemController.goldMultiplier = 10;
		itemController.goldText = itemGold;

		GameObject flying = EngineHost.Prefab("FlyingGold");
		GameContent.Look(flying);
		B.Add<CommonMessageReceivers>(flying);
		B.Anim(flying, "GoldFly", 0.5f, "Destroy", 0.5f).playAutomatically = true;

		UIScrollList reel = B.Obj<UIScrollList>("SlotReel", panel);
		reel.viewableArea = new Vector2(20f, 30f);
		reel.renderCamera = guiCamera;
		// The spin button's hide clip slides it away (played backwards it comes back); no curves are sampled here, so
		// the clip's ends show and hide the button through the holder's ShowOkButton/HideOkButton.
		GameObject spinRoot = B.Obj("SpinButtonRoot", panel);
		UIButton spin = B.Button("SpinButton", spinRoot.transform, "Spin", machine, "Spin");
		B.Anim(spinRoot, "SlotMachineSpinHide", 0.3f, "ShowOkButton", 0f);
		spinRoot.GetComponent<Animation>().clip.AddEvent(new AnimationEvent { functionName = "HideOkButton", time = 0.3f });
		Popup1ButtonController spinHolder = B.Add<Popup1ButtonController>(spinRoot);
		spinHolder.okButton = spin;
		machine.goldScroller = reel;
		machine.spinButton = spinRoot;
		machine.respinButton = B.Button("RespinButton", panel, "Spin again (AppKey)", machine, "AppKeySpinAgainMain").gameObject;
		machine.respinButton2 = B.Button("RespinButton2", panel, "Spin again (AppKey)", machine, "AppKeySpinAgain").gameObject;
		machine.goldItemPrefab = item;
		Text("MultiplierLabel", panel, "Day bonus");
		machine.multiplierText = Text("SlotMultiplier", panel, "");
		machine.totalGoldText = Text("SlotTotalGold", panel, "");
		machine.totalGoldIcon = Icon("SlotGoldIcon", panel, machine.totalGoldText);
		machine.spinAgainText = Text("SlotCountdown", panel, "");
		machine.flyingGoldPrefab = flying;
		machine.menuController = menu;
		machine.itemCount = 10;
		menu.bonusGoldScreen = machine;
	}

	/// <summary>The gold store: the packs with their amounts and prices.</summary>
	static void BuildGoldStore()
	{
		Transform panel = Panel("BuyGold", "BuyGoldPanel");
		int[] gold = { 1000, 5500, 12000, 30000 };
		float[] prices = { 0.99f, 4.99f, 9.99f, 19.99f };
		for (int i = 0; i < gold.Length; i++)
		{
			string name = "GoldPack" + (i + 1);
			UIButton button = B.Button(name, panel, "", null, "");
			button.transform.localPosition = new Vector3(-30f + 20f * i, 0, 0);
			BuyGoldButtonController pack = B.Add<BuyGoldButtonController>(button.gameObject);
			pack.goldAmount = gold[i];
			pack.defaultPriceUSD = prices[i];
			pack.productIdentifierAndroid = "gold.pack" + (i + 1);
			pack.goldAmountText = Text(name + "Amount", button.transform, "");
			pack.goldAmountText.characterSize = 10f;
			pack.priceText = Text(name + "Price", button.transform, "");
			pack.priceText.characterSize = 10f;
			pack.button = button;
		}
	}

	/// <summary>The loading screen shown while the game scene loads (the game scene's own offers the powerups).</summary>
	static void BuildLoadingScreen(MenuController menu)
	{
		Transform panel = Panel("LoadingScreen", "LoadingScreenPanel");
		UIProgressBar bar = B.Obj<UIProgressBar>("LoadingBar", panel, new Vector3(0, -30f, 0));
		bar.width = 60f;
		bar.height = 2f;
		GameObject powerupPanel = B.Obj("LoadingPowerupPanel", panel);
		GameObject playPanel = B.Obj("LoadingPlayPanel", panel);
		LoadingScreenController loading = B.Add<LoadingScreenController>(panel.gameObject);
		loading.powerupPanel = B.Add<UIPanel>(powerupPanel);
		loading.playButtonPanel = B.Add<UIPanel>(playPanel);
		loading.progressBar = bar;
		loading.titleText = Text("LoadingTitle", panel, "Loading...");
		loading.instructionText = Text("LoadingInstructions", panel, "");
		loading.playGameDelegate = menu.gameObject;
		loading.playGameMethod = "PlayGame";
		B.Anim(panel.gameObject, "LoadingScreenDismiss", 0.5f);
		powerupPanel.SetActive(false);
		playPanel.SetActive(false);
		menu.loadingScreen = loading;
	}

	// ---- editor-like building blocks ----

	/// <summary>A menu panel under the GUI camera, registered with the panel manager under its menu name.</summary>
	static Transform Panel(string menuName, string objectName)
	{
		GameObject go = B.Obj(objectName, guiCamera.transform, new Vector3(0, 0, 50f));
		panels.Add(new PanelState { name = menuName, panel = B.Add<UIPanel>(go) });
		return go.transform;
	}

	static SpriteText Text(string name, Transform parent, string text)
	{
		SpriteText sprite = B.Obj<SpriteText>(name, parent);
		sprite.Text = text;
		sprite.characterSize = 3f;
		return sprite;
	}

	/// <summary>A gold coin icon kept at the left edge of a text, vertically centred.</summary>
	static AlignToSpriteText Icon(string name, Transform parent, SpriteText text)
	{
		GameObject icon = B.Obj(name, parent);
		GameContent.Look(icon);
		AlignToSpriteText align = B.Add<AlignToSpriteText>(icon);
		align.targetText = text;
		align.alignHorizontal = AlignToSpriteText.AlignHorizontalEnum.Left;
		align.alignVertical = AlignToSpriteText.AlignVerticalEnum.Center;
		return align;
	}

	/// <summary>A stat's label and its five chevrons, each with the dismiss clip the controller plays.</summary>
	static CarStatChevronController Stat(string label, Transform parent, float y)
	{
		GameObject stat = B.Obj(label + "Stat", parent, new Vector3(0, y, 0));
		Text(label + "Label", stat.transform, label);
		GameObject[] chevrons = new GameObject[5];
		for (int i = 0; i < chevrons.Length; i++)
		{
			chevrons[i] = B.Obj(label + "Chevron" + (i + 1), stat.transform, new Vector3(10f + 3f * i, 0, 0));
			GameContent.Look(chevrons[i]);
			B.Anim(chevrons[i], "ChevronDismiss", 0.25f);
		}
		CarStatChevronController controller = B.Add<CarStatChevronController>(stat);
		controller.chevrons = chevrons;
		controller.dismissAnimationName = "ChevronDismiss";
		return controller;
	}
}
