/*
 * Keeps weapon upgrade state for the picker: each weapon's level sits in weaponInventory under its
 * id as a string, and the selected weapon is the player's bike's weaponKey.
 */
using UnityEngine;

public class UpgradeWeaponPicker : UpgradePickerBase
{
	public override GameObject[] GetItemIconPrefabs()
	{
		// Return the array of weapons from DoD
		return DriveOrDie.GetAllWeaponObjects();
	}
	public override void AddToLibrary(UpgradeItemStats item)
	{
		string key = item.id.ToString();
		// If we don't have an entry for this item in the library, add it.
		if( ! DriveOrDie.weaponInventory.ContainsKey( key ) )
		{
			// Default-owned weapons start at level 1; others start at 0, which the item controller
			// shows as Purchase.
			if( item.ownedByDefault )
				DriveOrDie.weaponInventory[key] = 1;
			else
				DriveOrDie.weaponInventory[key] = 0;
			DriveOrDie.weaponInventory.Save();
		}
	}
	public override int GetItemLevel(UpgradeItemStats item)
	{
		// FillList calls AddToLibrary first, so listed weapons have an entry.
		return DriveOrDie.weaponInventory[ item.id.ToString() ];
	}
	public override void SetItemLevel(UpgradeItemStats item, int level)
	{
		DriveOrDie.weaponInventory[ item.id.ToString() ] = level;
		DriveOrDie.weaponInventory.Save();
	}
	
	protected override void UpgradePurchaseSuccessful(UpgradeItemStats item)
	{
		// PurchaseUpgrade calls this after SetItemLevel, so the logged level is the new one.
		GA.API.Design.NewEvent("Upgrade:Weapon:" + item.id + "-" + item.shortName + ":" + GetItemLevel(item));
	}

	public override int GetSelectedItemKey()
	{
		return DriveOrDie.bikeInfoStore[DriveOrDie.playerBikeKey].weaponKey;
	}
	public override void ItemSelected(UpgradeItemStats item)
	{
		DriveOrDie.bikeInfoStore[DriveOrDie.playerBikeKey].weaponKey = item.id;
		DriveOrDie.bikeInfoStore.Save();
	}
}
