/*
 * Engine upgrade picker that stores engine levels per bike in DriveOrDie.engineInventory, keyed by
 * bike id and then by engine id string. It records the chosen engine in the current bike's info.
 * AddToLibrary creates any missing bike and engine entries for every bike.
 */
using UnityEngine;

public class UpgradeEnginePicker : UpgradePickerBase
{
	public override GameObject[] GetItemIconPrefabs ()
	{
		return DriveOrDie.GetAllEngineObjects();
	}
	
	// Add an entry for this engine to every bike's engine inventory
	public override void AddToLibrary(UpgradeItemStats item)
	{
		GameObject[] bikesAvail = DriveOrDie.GetAllCarObjects();
		foreach (GameObject bike in bikesAvail)
		{
			PlayerCarStats bikeStats = bike.GetComponent<PlayerCarStats>();
			
			if (!DriveOrDie.engineInventory.ContainsKey(bikeStats.id.ToString()))
			{
				Debug.Log("Creating bike engine inventory for bike '"+bikeStats.id+"'");
				DriveOrDie.engineInventory[bikeStats.id] = new BikeEngines();
			}
			
			BikeEngines bikeEngs = DriveOrDie.engineInventory[bikeStats.id];
			// Existing entries keep their level; a new one starts at 1 if the engine is owned by
			// default and at 0 otherwise.
			if (!bikeEngs.ContainsKey(item.id.ToString()))
			{
				Debug.Log("Creating bike engine entry for bike '" + bikeStats.id + "', engine '" + item.id + "'");
				if (item.ownedByDefault)
				{
					bikeEngs.Add(item.id.ToString(), 1);
				}
				else
				{
					bikeEngs.Add(item.id.ToString(), 0);
				}
			}
		}
		// Saved once, after every bike has been handled.
		DriveOrDie.engineInventory.Save();
	}
	
	public override int GetItemLevel (UpgradeItemStats item)
	{
		// With no bike chosen, every engine reads as level 0.
		if (DriveOrDie.playerBikeKey == null)
		{
			return 0;
		}
		
		return DriveOrDie.CurrentBikeEngines[item.id.ToString()];
	}
	
	public override void SetItemLevel (UpgradeItemStats item, int level)
	{
		DriveOrDie.CurrentBikeEngines[item.id.ToString()] = level;
		DriveOrDie.engineInventory.Save();
	}
	
	protected override void UpgradePurchaseSuccessful(UpgradeItemStats item)
	{
		// Includes the engine's current level as read by GetItemLevel, e.g.
		// "Upgrade:Engine:3-Turbo:2".
		GA.API.Design.NewEvent("Upgrade:Engine:" + item.id + "-" + item.shortName + ":" + GetItemLevel(item));
	}

	public override int GetSelectedItemKey()
	{
		return DriveOrDie.CurrentBikeInfo.engineKey;
	}
	
	
	public override void ItemSelected(UpgradeItemStats item)
	{
		// The selection is saved through bikeInfoStore, apart from the levels in engineInventory.
		DriveOrDie.CurrentBikeInfo.engineKey = item.id;
		DriveOrDie.bikeInfoStore.Save();
	}
}
