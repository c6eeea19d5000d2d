using UnityEngine;

/// <summary>
/// The Resources the menu loads, built in code as the editor's prefabs hold them (blank placeholder art): the bikes
/// (Cars/), the missions (MissionManagers/), the powerups (Powerups/), the engine and weapon upgrades (Engines/,
/// Weapons/) and the sound library (Others/-QF_GlobalSound2); then the game's own (GameContent.Register).
/// </summary>
public static class Content
{
	public static void Register()
	{
		// Bikes: the default Honda (id 1, always unlocked), one bought with gold, one unlocked by the app key.
		Bike("001.Honda", "Honda", 1, 2, 2, 3, 0, false, true);
		Bike("002.Viper", "Viper", 2, 4, 3, 2, 1500, false, false);
		Bike("003.Phantom", "Phantom", 3, 5, 4, 4, 5000, true, false);

		Mission(1, true, "Smash through the traffic, then take the ramp in the marked lane.");
		Mission(2, false, "");
		Mission(3, false, "");
		Mission(4, false, "");

		Powerup("ExtraHeart", StoreItem.ItemType.ExtraHeart, "Extra Heart", 100);
		Powerup("GoldMagnet", StoreItem.ItemType.GoldMagnet, "Gold Magnet", 150);

		Upgrade("Engines/", "StockEngine", "Stock Engine", "Stock", 10, 1, true, 100);
		Upgrade("Engines/", "V-Twin", "V-Twin Engine", "V-Twin", 11, 2, false, 500);
		Upgrade("Engines/", "Turbo", "Turbo Engine", "Turbo", 12, 3, false, 1500);
		Upgrade("Weapons/", "Fists", "Bare Fists", "Fists", 10, 1, true, 100);
		Upgrade("Weapons/", "Chain", "Steel Chain", "Chain", 11, 2, false, 750);
		Upgrade("Weapons/", "Bat", "Spiked Bat", "Bat", 12, 3, false, 2000);

		EngineHost.RegisterResource("Others/-QF_GlobalSound2", SoundLibrary(EngineHost.Prefab("-QF_GlobalSound2")));
		GameContent.Register();
	}

	/// <summary>
	/// A Cars/ prefab: the bike's model, its PlayerCarStats and the rider (GameContent.FitBike); its menuPrefab is the
	/// model the car select carousel spins.
	/// </summary>
	static void Bike(string resource, string name, int id, int speed, int acceleration, int handling, int price, bool appKey, bool honda)
	{
		GameObject bike = EngineHost.Prefab(resource);
		GameContent.Look(B.Obj("Body", bike.transform));
		GameObject menuModel = EngineHost.Prefab(resource + " Menu");
		GameContent.Look(B.Obj("Body", menuModel.transform));
		PlayerCarStats stats = B.Add<PlayerCarStats>(bike);
		stats.menuPrefab = menuModel;
		stats.Name = name;
		stats.id = id;
		stats.TopSpeed = speed;
		stats.Acceleration = acceleration;
		stats.Handling = handling;
		stats.Price = price;
		stats.AppKeyRequired = appKey;
		stats.isHonda = honda;
		stats.PropScaleFactor = 1f;
		GameContent.FitBike(bike, stats);
		EngineHost.RegisterResource("Cars/" + resource, bike);
	}

	/// <summary>A MissionManagers/ prefab named "Mission01".. (the name the menu hands the game scene).</summary>
	static void Mission(int id, bool large, string instructions)
	{
		string name = "Mission" + id.ToString("00");
		MissionManager mission = B.Add<MissionManager>(EngineHost.Prefab(name));
		mission.id = id;
		mission.largeMissionButton = large;
		mission.instructions = instructions;
		GameContent.FitMission(mission);
		EngineHost.RegisterResource("MissionManagers/" + name, mission.gameObject);
	}

	/// <summary>A Powerups/ prefab: its icon art and the StoreItem the stores and the loading screen read.</summary>
	static void Powerup(string name, StoreItem.ItemType type, string description, int price)
	{
		GameObject powerup = EngineHost.Prefab(name);
		GameContent.Look(B.Obj("Icon", powerup.transform));
		StoreItem item = B.Add<StoreItem>(powerup);
		item.itemType = type;
		item.description = description;
		item.price = price;
		EngineHost.RegisterResource("Powerups/" + name, powerup);
	}

	/// <summary>An Engines/ or Weapons/ prefab: its model and UpgradeItemStats; each level costs more than the last.</summary>
	static void Upgrade(string folder, string name, string description, string shortName, int id, int power, bool owned, int basePrice)
	{
		GameObject upgrade = EngineHost.Prefab(name);
		GameContent.Look(B.Obj("Model", upgrade.transform));
		UpgradeItemStats stats = B.Add<UpgradeItemStats>(upgrade);
		if (folder == "Weapons/") B.Add<WeaponBase>(upgrade);
		stats.description = description;
		stats.shortName = shortName;
		stats.id = id;
		stats.power = power;
		stats.ownedByDefault = owned;
		for (int level = 0; level < stats.levelPrices.Length; level++) stats.levelPrices[level] = basePrice * (level + 1);
		EngineHost.RegisterResource(folder + name, upgrade);
	}

	/// <summary>The sound library: one short placeholder clip for every SoundLibrary value, played one-shot.</summary>
	public static GameObject SoundLibrary(GameObject go)
	{
		AudioSource source = B.Add<AudioSource>(go);
		source.playOnAwake = false;
		QF_GlobalSound library = B.Add<QF_GlobalSound>(go);
		foreach (SoundLibrary sound in System.Enum.GetValues(typeof(SoundLibrary)))
			library.clips[(int)sound] = new AudioClip(sound.ToString(), sound == global::SoundLibrary.Bonus_Coin ? 0.1f : 0.3f);
		return go;
	}
}
