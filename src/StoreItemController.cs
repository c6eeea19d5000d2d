/*
 * Store entry that shows an item's name and price and buys one unit on click by deducting the
 * price from DriveOrDie.PlayerMoney.
 */
using UnityEngine;

public class StoreItemController : StoreItemControllerBase
{
	public SpriteText nameText;
	public SpriteText priceText;
	
	public override void SetItemPrefab(GameObject prefab)
	{
		base.SetItemPrefab(prefab);
		
		nameText.Text = itemController.description;
		// "#,#" groups thousands with the current culture's separator, e.g. 1500 as "1,500"; a
		// price of 0 shows as an empty string.
		priceText.Text = itemController.price.ToString("#,#");
	}
	
	public override void ItemClicked(IUIObject obj)
	{
		Debug.Log("Buying Item: " + itemController.itemType);
		GA.API.Design.NewEvent("Powerup:Purchase:" + itemController.itemType);
		Buy();
		// Refreshes the count label whether or not the purchase went through.
		UpdateQuantity();
	}
	
	/// <summary>
	/// Buys this item for the current player.
	/// </summary>
	/// <returns><c>true</c> if item is bought, <c>false</c> otherwise</returns>
	public virtual bool Buy()
	{
		// A purchase needs enough money and stock below maxInventory; otherwise nothing changes
		// and false is returned.
		if (DriveOrDie.PlayerMoney >= itemController.price && itemController.Quantity < itemController.maxInventory)
		{
			DriveOrDie.PlayerMoney -= itemController.price;
			
			QF_GlobalSound.Play(SoundLibrary.Bonus_Coin);
			
			itemController.Quantity += 1;
			return true;
		}
		
		return false;
	}
}
