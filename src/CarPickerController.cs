/*
 * Runs the bike carousel on the car select screen. Start builds one list item and one display
 * model per car resource, marks each as locked, unlocked or app-key gated, and scrolls back to the
 * stored choice. When the carousel snaps to an item, NewCarPicked makes it the selected car,
 * writes the choice to DriveOrDie and refreshes the stats panel and lock panels. App-key status
 * arrives later through AppKeyHelper.statusChanged and re-locks or unlocks the gated cars. The
 * lock panel and the app-key panel are shown one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarPickerController : MonoBehaviour 
{
	public UIScrollList carScroller;
	public MenuController menuController;
	public CarStatsPanelController carStatScreen;
	public UIPanel carLockedPanel;
	public UIPanel appKeyLockedPanel;
	public UIButton unlockButton;
	public GameObject listItemPrefab;
	public AlignToSpriteText playerGoldIcon;
	public SpriteText playerGoldText;
	public SpriteText carPriceText;
	public GameObject unlockTextRoot;
	public GameObject appKeyUnlockTextRoot;
	
	public CarSelectCarController selectedCar;
	public PlayerCarStats selectedCarStats;

	/// <summary>
	/// These two flags track which lock panel is in view, so BringIn and Dismiss are each called
	/// once per change.
	/// </summary>
	private bool appKeyPanelShowing;
	private bool lockPanelShowing;
	/// <summary>
	/// Set by SelectCar and used up by the next snap, so a scripted selection is taken even when
	/// another menu is open.
	/// </summary>
	private bool forceCarSelect;
	private List<GameObject> carObjects = new List<GameObject>();
	/// <summary>
	/// Stays -1 unless a list entry's resource name matches DriveOrDie.playerCarResourceName.
	/// </summary>
	private int previousCarIndex = -1;
	
	void Start() 
	{
		// The listener is attached before the check starts, so a status reported during
		// CheckAppKey is still received.
		AppKeyHelper.statusChanged += AppKeyStatusChanged;
		AppKeyHelper.CheckAppKey();
		carScroller.ClearList(true);
		FillCarList();
		CheckAppKeyLocks();
		
		//scroller events and objects
		carScroller.AddItemSnappedDelegate(NewCarPicked);
		carScroller.AddValueChangedDelegate(ItemClicked);
		// Snaps to the first bike before SelectPreviousCar scrolls to the stored one, so the
		// carousel has a snapped item even when no stored bike matches.
		if (carScroller.Count > 0)
		{
			carScroller.ScrollToItem(0, 0.1f);
		}
		SelectPreviousCar();
	}
	
	public void SelectPreviousCar()
	{		
		if (previousCarIndex >= 0) SelectCar(previousCarIndex, 0.1f);
	}
	
	public void SelectCar(int index, float scrollTime=0.3f)
	{
		// Snapping is switched off and input blocked while the scroll runs. TurnOnSnap restores
		// both after scrollTime, and Invoke finds it by its name, so renaming it breaks the
		// restore.
		carScroller.snap = false;
		UIManager.instance.blockInput = true;
		forceCarSelect = true;
		carScroller.ScrollToItem(index, scrollTime);
		Invoke("TurnOnSnap", scrollTime);
	}
	
	private void TurnOnSnap()
	{		
		carScroller.snap = true;
		UIManager.instance.blockInput = false;
	}
	
	/// <summary>
	/// Sets the layer on the object and, depth first, on every descendant.
	/// </summary>
	public void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}	
	
	public void UpdateBikeWeapon(string bikeKey)
	{
		foreach(GameObject obj in carObjects)
		{
			PlayerCarStats stats = obj.GetComponent<PlayerCarStats>();
			
			// The first model whose numeric id, written as a string, equals bikeKey gets its
			// weapon re-equipped; the rest are not checked.
			if (stats.id.ToString().Equals(bikeKey))
			{
				Debug.Log("Refreshing weapon on bike: " + obj.name);
				stats.bikeAnimator.EquipWeapon();
				return;
			}
		}
	}
	
	private void FillCarList()
	{
		// The index i counts in the same order as the items added to carScroller, so it can be
		// used as a scroll index.
		GameObject[] carList = DriveOrDie.GetAllCarObjects();		
		carObjects.Clear();
		
		int i = 0;
		foreach(GameObject carResource in carList)
		{
			PlayerCarStats stats = carResource.GetComponent<PlayerCarStats>();
			
			//create menu & 3d objects.
			GameObject menuPrefab = Instantiate(stats.menuPrefab) as GameObject;
			
			GameObject menuCarSelectObject = Instantiate(listItemPrefab) as GameObject;
			CarSelectCarController listController = menuCarSelectObject.GetComponent<CarSelectCarController>();
			listController.carObject = menuPrefab;
			
			// The model is parented to the list item's rotator, so the select and deselect
			// animations in CarSelectCarController move it.
			menuPrefab.transform.parent = listController.carRotator.transform;
			menuPrefab.transform.localPosition = new Vector3(0, 2, 0);
			menuPrefab.transform.rotation = Quaternion.Euler(new Vector3(90, 180, 90));				
			
			SetLayerRecursively(menuPrefab, 8);
			// The model takes the resource name, which NewCarPicked later stores as
			// playerCarResourceName and the loop above compares against.
			menuPrefab.name = carResource.name;
			
			//save object refs
			carObjects.Add(menuPrefab);			
			
			carScroller.AddItem(menuCarSelectObject);
			
			if (carResource.name.Equals(DriveOrDie.playerCarResourceName)) previousCarIndex = i;
			
			// A bike seen for the first time gets an empty BikeInfo, saved at once, so the stats
			// panel can read its mission progress.
			if (!DriveOrDie.bikeInfoStore.ContainsKey(stats.id.ToString()))
			{
				Debug.Log("Bike id '" + stats.id + "' is new! Adding level information to bike level store...");
				DriveOrDie.bikeInfoStore[stats.id.ToString()] = new BikeInfo();
				DriveOrDie.bikeInfoStore.Save();
			}
			
			stats.Purchased = false; //start by being locked... all the time.
			
			// With app keys supported, a gated bike has its lock icon removed but stays
			// unpurchased until SetAppKeyLocks unlocks it. Other bikes have their app-key icon
			// removed and are unlocked only if bought. Without app key support, every bike follows
			// the bought rule.
			if (AppKeyManager.IsAppKeySupported())
			{
				if (stats.AppKeyRequired)
				{
					listController.Unlock();
				}
				else //not appkey
				{
					listController.UnlockAppKey();
					if (DriveOrDie.GetCarUnlocked(stats.id)) //normal locked state
					{
						stats.Purchased = true;
						listController.Unlock();
					}
					else
					{
						stats.Purchased = false;
					}
				}			
			}
			else
			{
				listController.UnlockAppKey();
				if (DriveOrDie.GetCarUnlocked(stats.id)) //normal locked state
				{
					stats.Purchased = true;
					listController.Unlock();
				}
				else
				{
					stats.Purchased = false;
				}
			}
			
			{
				//copy stats from the base to the ui
				menuPrefab.AddComponent<PlayerCarStats>();
				// The model gets its own PlayerCarStats copied from the resource. This copy is
				// what selectedCarStats points to, so purchases change it and not the resource.
				PlayerCarStats outStats = menuPrefab.GetComponent<PlayerCarStats>();
				
				outStats.TopSpeed = stats.TopSpeed;
				outStats.Acceleration = stats.Acceleration;
				outStats.Handling = stats.Handling;
				outStats.Name = stats.Name;
				outStats.AppKeyRequired = stats.AppKeyRequired;
				outStats.Price = stats.Price;
				outStats.Purchased = stats.Purchased;
				outStats.PropScaleFactor = stats.PropScaleFactor;
				outStats.id = stats.id;
			}

			
			listController.Deselect();				
			i++;
		}
	}

	void OnApplicationPause(bool pause)
	{
		// Runs on resume, when pause is false.
		if (!pause)
		{
			Debug.Log("CarPickerController: Application got focus, recheching AppKey presence");
			CheckAppKeyLocks();
		}
	}

	public void CheckAppKeyLocks()
	{		
		if (AppKeyManager.IsAppKeySupported())
		{
			AppKeyManager.CheckAppKey();
		}
	}
	
	public void AppKeyStatusChanged(bool appKeyEnabled)
	{
		// The listener is never removed, so a carousel from an earlier menu load still hears the status.
		if (!this) return;
		SetAppKeyLocks(!appKeyEnabled);
	}
	
	public void SetAppKeyLocks(bool isLocked)
	{
		// Items that are null or that throw are skipped. Gated bikes toggle their Purchased flag
		// and app-key icon only when app keys are supported.
		for (int index = 0; index < carScroller.Count; index++)
		{
			GameObject carObject = null;
			
			try 
			{
				IUIListObject listItem = carScroller.GetItem(index);
				if (listItem != null)
				{
					if (listItem.gameObject != null)
					{
						carObject = listItem.gameObject;					
					}
				}
				else
				{
					continue;
				}
			}
			catch (System.Exception ex)
			{
				Debug.Log("Caught exception: " + ex);
				continue;
			}
			CarSelectCarController carController = carObject.GetComponent<CarSelectCarController>();
			PlayerCarStats carStats = carController.carObject.GetComponent<PlayerCarStats>();
			
			if (carStats.AppKeyRequired && AppKeyManager.IsAppKeySupported())
			{			
				if (isLocked)
				{	
					carStats.Purchased = false;
					carController.LockAppKey();
				}
				else
				{
					carStats.Purchased = true;
					if (carController != null) carController.UnlockAppKey();
				}
			}
		}
		// After the loop, the stats panel and lock panels are redrawn for the current bike, whose
		// Purchased flag may just have changed.
		if (carStatScreen != null && selectedCarStats != null)
		{
			carStatScreen.SetCar(selectedCarStats);
		}
		if (selectedCarStats != null) CheckCarUnlockStatus();
	}
	
	public void UnlockCurrentCar()
	{
		int currentMoney = DriveOrDie.PlayerMoney;
		// Nothing happens unless the player's gold covers the price. If it does, the price is
		// taken off, the gold display is updated and the unlock is stored.
		if (currentMoney >= selectedCarStats.Price)
		{
			DriveOrDie.PlayerMoney -= selectedCarStats.Price;
			menuController.UpdatePlayerGold();
			DriveOrDie.SetCarUnlocked(selectedCarStats.id, true);
			selectedCarStats.Purchased = true;
			selectedCar.Unlock();
			carStatScreen.SetCar(selectedCarStats);
			HideLockPanel();
			// The id is padded to two digits, so bike 7 gives "PurchaseBike:07-" followed by its
			// name.
			GA.API.Design.NewEvent("PurchaseBike:" + selectedCarStats.id.ToString("00") + "-" + selectedCarStats.Name);
		}
	}
	
	private void ItemClicked(IUIObject obj)
	{
		GameObject clicked = carScroller.LastClickedControl.gameObject;
		UIListItem item = clicked.GetComponent<UIListItem>();
		// Tapping a bike that is not centred scrolls to it; tapping the centred one acts like the
		// select button.
		if (item.Index != carScroller.SnappedItem.Index) SelectCar(item.Index);
		else
		{
			menuController.ClickSelectCarButton();
		}
	}
	
	private void NewCarPicked(IUIListObject item)
	{
		if (!this.enabled) return;
		
		CarSelectCarController newCar = item.gameObject.GetComponent<CarSelectCarController>();
		// A snap onto the bike already selected changes nothing. Otherwise the old bike plays its
		// deselect animation even if the new one is then not taken.
		if (selectedCar)
		{
			if (selectedCar == newCar) return;
			selectedCar.Deselect();
		}
		
		string currentMenu = menuController.panelManager.currentMenu;
		// The new bike is taken only on the SelectCar menu, when no bike was ever chosen, or after
		// SelectCar forced it.
		if (currentMenu.Equals("SelectCar") || DriveOrDie.playerCarResourceName == null || forceCarSelect)
		{
			forceCarSelect = false;
			
			selectedCar = newCar;
			selectedCar.Select();
			selectedCarStats = selectedCar.carObject.GetComponent<PlayerCarStats>();
			
			//update currently selected 
			DriveOrDie.playerCarResourceName = selectedCar.carObject.name;
			// The bike key is the numeric id as a string, the same form used as the key of
			// bikeInfoStore.
			DriveOrDie.playerBikeKey = selectedCarStats.id.ToString();			
			
			carStatScreen.SetCar(selectedCarStats);

			CheckCarUnlockStatus();
		}
	}
	
	/// <summary>
	/// The cases are checked in order: bought, then gated by app key, then affordable, then too
	/// dear. ClickUnlockCarButton uses the same order. An app-key bike shows the app-key panel only
	/// while AppKeyHelper reports it locked.
	/// </summary>
	public void CheckCarUnlockStatus()
	{
		if (selectedCarStats.Purchased)
		{
			HideLockPanel();
			HideAppKeyPanel();
            unlockTextRoot.SetActive(false);
            appKeyUnlockTextRoot.SetActive(false);
		}
		else if (selectedCarStats.AppKeyRequired && AppKeyManager.IsAppKeySupported())
		{
			if (!AppKeyHelper.Unlocked)
			{
				ShowAppKeyPanel();
			}
		}
		else if (selectedCarStats.Price <= DriveOrDie.PlayerMoney) //can afford it
		{
            unlockTextRoot.SetActive(true);
            appKeyUnlockTextRoot.SetActive(false);
			// The "#,#" format groups thousands, so 12500 shows as "12,500".
			carPriceText.Text = selectedCarStats.Price.ToString("#,#");
			unlockButton.Text = "Unlock";
			ShowLockPanel();
		}
		else
		{
            unlockTextRoot.SetActive(true);
            appKeyUnlockTextRoot.SetActive(false);
			carPriceText.Text = selectedCarStats.Price.ToString("#,#");
			unlockButton.Text = "Buy Gold";
			ShowLockPanel();
		}
	}
	
	/// <summary>
	/// The Show and Hide methods each take down the other panel first, so at most one lock panel is
	/// up at a time.
	/// </summary>
	public void ShowLockPanel()
	{
		if (appKeyPanelShowing) HideAppKeyPanel();
		if (!lockPanelShowing)
		{
			carLockedPanel.BringIn();
			lockPanelShowing = true;
		}	
	}
	
	public void HideLockPanel()
	{
		if (appKeyPanelShowing) HideAppKeyPanel();
		if (lockPanelShowing)
		{
			carLockedPanel.Dismiss();
			lockPanelShowing = false;
		}
			
	}
	
	public void ShowAppKeyPanel()
	{
		if (lockPanelShowing) HideLockPanel();
		if (!appKeyPanelShowing)
		{
			appKeyLockedPanel.BringIn();
			appKeyPanelShowing = true;
		}	
	}
		
	public void HideAppKeyPanel()
	{
		if (lockPanelShowing) HideLockPanel();
		if (appKeyPanelShowing)
		{
			appKeyLockedPanel.Dismiss();
			appKeyPanelShowing = false;
		}
		
	}
}
