using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Base class for selecting an item and buying upgrades in the menu. Most of this is generic, it just needs to know what the
// item icons are, what the current item level is (if applicable), and what the current selected item is.
[RequireComponent(typeof(UIScrollList))]
public abstract class UpgradePickerBase : MonoBehaviour
{
	public GameObject itemPrefab;
	public MenuController menuController;
	public BuyItemPopupController needGoldPopup;
	
	private UIScrollList scroller;
	
	public abstract GameObject[] GetItemIconPrefabs();
	public abstract int GetItemLevel(UpgradeItemStats item);
	public abstract void SetItemLevel(UpgradeItemStats item, int newLevel);

	public abstract void AddToLibrary(UpgradeItemStats item);
	public abstract int GetSelectedItemKey();
	public abstract void ItemSelected(UpgradeItemStats item);
	protected abstract void UpgradePurchaseSuccessful(UpgradeItemStats item);
	
	void Awake()
	{
		this.scroller = this.gameObject.GetComponent<UIScrollList>();
	}
	
	void Start()
	{
		StartCoroutine( WaitAndResize() );
		needGoldPopup.okDelegate = this.menuController.gameObject;
		needGoldPopup.okMethodToCall = "OpenBuyGold";
		FillList();
	}
	
	IEnumerator WaitAndResize()
	{
		yield return null;
		// Resize the scroller viewableArea to best fit the aspect ratio.
		Camera renderCam = scroller.renderCamera;
		// Makes the width equal to the camera aspect times the height, for example 1.5 × 10 = 15.
		// It waits one frame so the render camera is ready.
		scroller.viewableArea.Set( renderCam.aspect * scroller.viewableArea.y, scroller.viewableArea.y );
	}
	
	public UpgradeItemStats SelectedItem
	{
		get
		{
			int key = GetSelectedItemKey();
			for (int i = 0; i < this.scroller.Count; i++)
			{
				IUIListObject item = this.scroller.GetItem(i);
				UpgradeItemController controller = item.gameObject.GetComponent<UpgradeItemController>();
				// Matches by item id. It returns null when the stored key matches no row.
				if( controller.Item.id == key )
					return controller.Item;
			}
			return null;
		}
	}

	protected int GetCurrentLevelPrice( UpgradeItemStats item )
	{
		// Indexes by the owned level, so a level equal to levelPrices.Length would throw.
		// PurchaseUpgrade reads this price before it checks the max level.
		return item.levelPrices[ GetItemLevel(item) ];
	}

	public bool PurchaseUpgrade( UpgradeItemController itemController )
	{
		int cost = GetCurrentLevelPrice( itemController.Item );
		int newLevel = GetItemLevel(itemController.Item) + 1;
		
		// Check the maximum level
		if( newLevel > itemController.MaxLevel )
		{
			return false;
		}
		// Check if we have the gold to purchase the item.
		if( DriveOrDie.PlayerMoney < cost )
		{
			needGoldPopup.SetPrice( cost - DriveOrDie.PlayerMoney );
			needGoldPopup.Open();
			return false;
		}

		// Purchase it
		DriveOrDie.PlayerMoney -= cost;
		UpdatePlayerGold();
		QF_GlobalSound.Play( SoundLibrary.Bonus_Coin );
		// The stored level is saved before the row's CurrentLevel is set, because the analytics
		// event below reads the level back from the store.
		SetItemLevel( itemController.Item, newLevel );
		itemController.CurrentLevel = newLevel;

		// Track it.
		UpgradePurchaseSuccessful( itemController.Item );

		// Purchase success!
		return true;
	}

	public void UpdatePlayerGold()
	{
		Debug.Log( "Updating player gold" );
		if( menuController != null )
		{
			// The menu gold display is updated one frame later, through a coroutine.
			StartCoroutine( UpdateGoldAsync() );
		}
	}

	IEnumerator UpdateGoldAsync()
	{
		yield return null;
		menuController.UpdatePlayerGold();
	}

	public void Refresh()
	{
		int selectedItemId = GetSelectedItemKey();
		for (int i = 0; i < this.scroller.Count; i++)
		{
			IUIListObject item = this.scroller.GetItem(i);
			UpgradeItemController controller = item.gameObject.GetComponent<UpgradeItemController>();
			controller.CurrentLevel = GetItemLevel( controller.Item );
			if( controller.Item.id == selectedItemId )
			{
				controller.Select();
				// Only scroll when the selected row is not already the first one.
				if( i > 0 )
				{
					scroller.ScrollToItem( item, 0 );
				}
			}
		}
	}
	
	/// <summary>
	/// fills the list with icons fround in the GetItemIconPrefabs() function of the derived class
	/// </summary>
	public void FillList()
	{
		foreach(GameObject icon in GetItemIconPrefabs())
        {
            GameObject newItem = Instantiate(this.itemPrefab) as GameObject;
            UpgradeItemController newController = newItem.GetComponent<UpgradeItemController>();
			
			newController.SetItemPrefab( icon );
			// Registers the item in the inventory before its level is read, because GetItemLevel
			// looks the item up by key.
			AddToLibrary( newController.Item );
			newController.CurrentLevel = GetItemLevel( newController.Item );
			newController.upgradePurchasedDelegate = this.PurchaseUpgrade;
			newController.itemSelectedDelegate = this.ItemSelected;

			TBUtilities.SetLayerRecursively(newItem, this.gameObject.layer);

			// Add it to the scroll list
            scroller.AddItem(newItem);
		}
	}
}
