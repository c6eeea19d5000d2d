/*
 * Drives the main menu. It opens panels through MenuTransitionManager, logs analytics events on
 * navigation and routes the car select and unlock buttons using the carousel's current selection.
 * One frame after Start it reads flags set before the scene loaded to jump to the mission or gold
 * screen. Choosing a mission stores its name, shows the loading panel and loads the game scene
 * after a second. Escape goes back through the panel history, or quits when there is none.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour 
{
	public CarPickerController carPicker;
	public CarStatsPanelController carStatsPanel;
	public UIScrollList missionPicker;
	public UpgradeWeaponPicker weaponPicker;
	public UpgradeEnginePicker enginePicker;
	public UnlockCarController unlockCarPopup;
	public LoadingScreenController loadingScreen;
	public SlotMachineController bonusGoldScreen;
	public SpriteText playerGoldText;
	public AlignToSpriteText playerGoldIcon;
	public UIPanel menuBackButton;
	
	public MenuTransitionManager panelManager;
	
	void Start()
	{
		// Time scale is reset to normal when the menu starts.
		Time.timeScale = 1;		
		
		panelManager.MenuChangedEvent += MenuChanged;
		StartCoroutine(WaitAndTransitionMenu());
		
		//dynamically flex the screen aspect ratio
		float deviceRatio = (float)Screen.width / (float)Screen.height;
		// The mission list is sized for a 1.5 aspect ratio and only ever widens: 1920x1080 gives
		// 1.78 / 1.5, about 1.19, while 4:3 gives 0.89, clamped to 1 so nothing changes.
		float baseRatio = 1.5f;
		float newEdge = deviceRatio / baseRatio;
		if (newEdge < 1) newEdge = 1;
		missionPicker.viewableArea = new Vector2(missionPicker.viewableArea.x * newEdge, missionPicker.viewableArea.y);
		
		UpdatePlayerGold();
	}
	
	IEnumerator WaitAndTransitionMenu()
	{
		// Waits one frame, so the scene's other Start methods have run before a panel is opened.
		yield return null;
		if (DriveOrDie.startMenuAtMissionScreen)
		{
			// Each flag is acted on once, then cleared. The car screen is opened before the
			// mission screen.
			DriveOrDie.startMenuAtMissionScreen = false;
			OpenCarSelect();
			OpenMissionSelect();
		}
		else if (DriveOrDie.startMenuAtBuyGoldScreen)
		{
			OpenBuyGold();
			DriveOrDie.startMenuAtBuyGoldScreen = false;
		}
	}
	
	public void MenuChanged(PanelState newMenu)
	{
	}
    
    public void QuitGame()
    {
		Debug.Log("Quitting Game...");
        Application.Quit();
	}
	
	public void HideBackButton()
	{
		menuBackButton.Dismiss();
	}
	
	public void ShowBackButton()
	{
		menuBackButton.BringIn();
	}
	
	public void UpdatePlayerGold()
	{
		// The "#,0" format groups thousands and shows 0 as "0".
		playerGoldText.Text = DriveOrDie.PlayerMoney.ToString("#,0");
		playerGoldIcon.UpdatePosition();
	}
	
	public void MissionSelected(IUIObject obj)
	{
		// The item controller sits on the parent of the clicked control.
		MissionItemController itemController = obj.gameObject.transform.parent.gameObject.GetComponent<MissionItemController>();
		MissionSelected(itemController);
	}
	
	public void MissionSelected(MissionItemController itemController=null)
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		// With no controller passed in, the mission picker's selected item is used.
		if (itemController == null)
		{
			IUIListObject item = missionPicker.SelectedItem;
			itemController = item.gameObject.GetComponent<MissionItemController>();
		}
		
		DriveOrDie.playerMissionResourceName = itemController.mission.name;
		Debug.Log("Setting selected mission to: " + DriveOrDie.playerMissionResourceName);
		PlayGame();
	}
	
	public void OpenSlotMachine()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		GA.API.Design.NewEvent("OpenMenu:SlotMachine");
		panelManager.OpenMenu("SlotMachine");
		bonusGoldScreen.SetupSlotMachine();
	}
	
	public void OpenItemStore()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		GA.API.Design.NewEvent("OpenMenu:ItemStore");
		panelManager.OpenMenu("ItemStore");
	}
	
	public void OpenMissionSelect()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		// Locks are checked and the list scrolled to the current level before the panel opens.
		MissionPickerController missionPicker = this.missionPicker.gameObject.GetComponent<MissionPickerController>();
		missionPicker.CheckLocks();
		missionPicker.ScrollToCurrentLevel();
		
		GA.API.Design.NewEvent("OpenMenu:MissionSelect");
		panelManager.OpenMenu("SelectMission");
	}
	
	public void OpenWeaponStore()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		weaponPicker.Refresh();
		panelManager.OpenMenu("WeaponStore");
		GA.API.Design.NewEvent("OpenMenu:Upgrades:WeaponStore");
	}
	
	public void OpenEngineStore()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		Debug.Log("Refreshing engine picker");
		enginePicker.Refresh();
		panelManager.OpenMenu("EngineStore");
		GA.API.Design.NewEvent("OpenMenu:Upgrades:EngineStore");
	}
	
	public void OpenCarSelect()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		// Stats and pickers are redrawn before the panel opens. If no bike is selected yet,
		// RefreshStats returns without changes.
		carStatsPanel.RefreshStats();
		GA.API.Design.NewEvent("OpenMenu:CarSelect");
		panelManager.OpenMenu("SelectCar");
		carPicker.CheckAppKeyLocks();
	}

	//GA design event for tracking how and where the player is navigating to the store.
	public void OpenBuyGold_Title()
	{
		GA.API.Design.NewEvent("OpenMenu:GoldStore:FromTitle");
		OpenBuyGold();
	}
	
	public void OpenBuyGold_ItemStore()
	{
		GA.API.Design.NewEvent("OpenMenu:GoldStore:FromItemStore");
		OpenBuyGold();
	}
	
	public void OpenBuyGold_GoldDisplay()
	{
		// Clicking the gold display while already on the gold store does nothing, so no event is
		// logged.
		if (!panelManager.currentMenu.Equals("BuyGold"))
		{
			GA.API.Design.NewEvent("OpenMenu:GoldStore:FromGoldDisplay:" + panelManager.currentMenu);
			OpenBuyGold();
		}
	}
	
	public void OpenBuyGold()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		panelManager.OpenMenu("BuyGold");
	}
	
	public void ClickSelectCarButton()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		// The unity of UnityEngine.Object's boolean test means nothing happens until the carousel
		// has selected a bike.
		if (carPicker.selectedCarStats)
		{
			// A bike not bought opens its lock panel instead of the mission screen.
			if (carPicker.selectedCarStats.Purchased)
			{
				carPicker.selectedCar.CarChosen();
				OpenMissionSelect();
			}
			else
			{
				carPicker.CheckCarUnlockStatus();
			}
		}
	}
	
	/// <summary>
	/// Same case order as CarPickerController.CheckCarUnlockStatus: bought, app key, affordable,
	/// then the gold store. Only the affordable case opens the unlock popup.
	/// </summary>
	public void ClickUnlockCarButton()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		if (carPicker.selectedCarStats)
		{
			if (carPicker.selectedCarStats.Purchased)
			{
				carPicker.HideLockPanel();
			}
			else if (carPicker.selectedCarStats.AppKeyRequired && AppKeyManager.IsAppKeySupported())
			{
				Debug.Log("MenuController: Opening AppKey wizard for car: " + carPicker.selectedCarStats.Name);
				AppKeyManager.CheckAppKeyWithWizard(carPicker.selectedCarStats.Name);
			}
			else if (carPicker.selectedCarStats.Price <= DriveOrDie.PlayerMoney)
			{
				unlockCarPopup.Open(carPicker.selectedCarStats);
			}
			else
			{
				OpenBuyGold();
			}
		}
	}
	
	public void PlayGame()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		panelManager.OpenMenu("LoadingScreen");
		StartCoroutine(WaitAndLoadGame());
	}
	
	private IEnumerator WaitAndLoadGame()
	{
		// The one second delay lets the loading panel show before the scene starts loading.
		yield return new WaitForSeconds(1);
		Application.LoadLevelAsync("RideOrDie_Game");
	}
	
	public void TellFriendClicked()
	{
		GA.API.Design.NewEvent("Social:Other:TellAFriend:Clicked");
		EtceteraAndroid.showEmailComposer(string.Empty, "Ride or Die", "Check out this awesome motorcycle game for Android, iPhone, iPad!  <br/><a href='http://game-link.example/get'>Battle Bikes</a>", true);
	}
	
	void Update()
	{	
		// Escape is ignored while any popup is open.
		if (Input.GetKeyDown("escape") && Popup1ButtonController.openPopupCount < 1)
		{
			if (panelManager.historyLength > 0) GoBack();
			else Application.Quit();
		}
	}
	
	public void GoBack()
	{
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
		panelManager.GoBack();
		// Returning to the car screen redraws its stats but leaves the engine and weapon pickers
		// as they are.
		if (panelManager.currentMenu.Equals("SelectCar"))
		{
			carStatsPanel.RefreshStats(false);
		}
	}
}
