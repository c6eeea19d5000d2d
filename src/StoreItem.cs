/*
 * Describes a store item and maps its Quantity to the shared DriveOrDie.itemInventory. The
 * inventory is keyed by the item type's name. A missing key reads as 0, and every write saves the
 * inventory at once.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour
{
	/// <summary>
	/// The inventory key is the enum name, e.g. "GoldMagnet", not the number.
	/// </summary>
	public enum ItemType
	{
		// Powerups
		ExtraHeart = 10,
		GoldMagnet = 20,
	}
	
	public ItemType itemType = ItemType.ExtraHeart;
	
	public string description;
	
	public int price;
	
	public int maxInventory = 999;
	
	public int Quantity
	{
		get
		{
			if (itemType.ToString() == string.Empty)
			{
				return 0;
			}
			
			if (DriveOrDie.itemInventory.ContainsKey(itemType.ToString()))
			{
				return DriveOrDie.itemInventory[itemType.ToString()];
			}
			else
			{
				return 0;
			}
		}
		set
		{
			if (itemType.ToString() == string.Empty)
			{
				return;
			}
			
			Debug.Log("Setting item '" + itemType + "' quantity to " + value);
			
			DriveOrDie.itemInventory[itemType.ToString()] = value;
			DriveOrDie.itemInventory.Save();
		}
	}
	
	public override string ToString ()
	{
		return string.Format ("[StoreItem '{0}': Quantity={1}]",
			itemType, Quantity);
	}
}
