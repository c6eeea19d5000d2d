using UnityEngine;

public class PowerupItemController : StoreItemControllerBase
{
	public GameObject checkmark;
	
	protected bool consumed;
	
	public override void ItemClicked(IUIObject obj)
	{
		Debug.Log("Consuming Item: " + itemController.itemType);
		GA.API.Design.NewEvent("Powerup:Consume:" + itemController.itemType);
		Consume();
	}
	
	/// <summary>
	/// Equips this item to the local game.
	/// </summary>
	/// <returns><c>true</c> if item is consumed, <c>false</c> otherwise</returns>
	public virtual bool Consume()
	{
		// Each controller consumes at most once; later clicks return false and leave the inventory
		// alone.
		if (consumed)
		{
			return false;
		}
		
		if (itemController.Quantity > 0)
		{
			consumed = true;
			itemController.Quantity--;
			
			// The powerup is added only after the stored quantity has dropped.
			DriveOrDie.powerups.Add(this.Item);
			
			UpdateQuantity();
			
			checkmark.animation.Play();
			
			QF_GlobalSound.Play(SoundLibrary.Bonus_Fuel);

			return true;
		}
		
		return false;
	}
}
