/*
 * Holds the game's global state and saved player data: the current bike, mission and pools, gold,
 * unlocks and scores. The static constructor creates and loads four DataLibrary stores, and the
 * per-bike properties read them through playerBikeKey, so that key must be set before they return
 * real values. Strength values combine a base power with the saved upgrade level; the base power
 * is read once from the UpgradeItemStats on prefabs under Resources. Flags and scores are stored
 * as DataLibraryPreferences keys built from ids.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved record for one bike: the highest mission id beaten and the ids of the fitted engine and
/// weapon, which default to 10.
/// </summary>
public class BikeInfo {
    public int maxMissionBeaten;
    public int engineKey = 10;
    public int weaponKey = 10;
}

/// <summary>
/// Engine levels for one bike, keyed by engine id as a string.
/// </summary>
public class BikeEngines : Dictionary<string, int> {
    public BikeEngines() { }
}

public static class DriveOrDie {
    public static string playerCarResourceName;
    public static string playerBikeKey;
    public static string playerMissionResourceName;
    public static int playerMissionNumber;
    public static string defaultCarResourceName = "001.Honda";
    public static string defaultMissionResourceName = "Mission00";
    public static MissionManager mission = null;
    public static DataLibrary<BikeInfo> bikeInfoStore;
    public static DataLibrary<int> itemInventory;
    public static DataLibrary<int> weaponInventory;
    public static DataLibrary<BikeEngines> engineInventory;
    public static EditedObjectPool explosionPool;
    public static Transform PlayerTransform;

    public static bool startMenuAtMissionScreen = false;
    public static bool startMenuAtBuyGoldScreen = false;
    public static bool showingAdWhirl = false;

    public static List<StoreItem> powerups = new List<StoreItem>();
    /// <summary>
    /// Filled lazily from prefab stats, mapping item id to base power.
    /// </summary>
    static Dictionary<int, int> enginePowers = new Dictionary<int, int>();
    static Dictionary<int, int> weaponPowers = new Dictionary<int, int>();

    public static Transform EnemySpawnCursor;

    public static PlayerCamera playerCamera;
    public static GameObject enemyInstance;

    private static string playerGoldKey = "DOD3_Player_Money";

    public static int PlayerMoney {
        get {
            // A missing key is written as 0 so later reads find it.
            if (!DataLibraryPreferences.HasKey(playerGoldKey)) {
                DataLibraryPreferences.SetInt(playerGoldKey, 0);
                return 0;
            }
            return DataLibraryPreferences.GetInt(playerGoldKey);
        }
        set { DataLibraryPreferences.SetInt(playerGoldKey, value); }
    }

    public static BikeInfo CurrentBikeInfo {
        get { return bikeInfoStore[playerBikeKey]; }
    }

    public static BikeEngines CurrentBikeEngines {
        get { return engineInventory[playerBikeKey]; }
    }

    public static int CurrentEngineLevel {
        get {
            if (DriveOrDie.playerBikeKey == null) return 0;
            // Looks up the current bike's engine table, then the level stored under its fitted
            // engine id as a string key.
            return engineInventory[playerBikeKey][CurrentBikeInfo.engineKey.ToString()];
        }
    }

    public static int CurrentEngineStrength {
        get {
            // CurrentEngineStrength
            if (enginePowers.Count == 0) {
                // Runs only while the cache is empty. If two prefabs share an id, the last one's
                // power is kept.
                GameObject[] engines = GetAllEngineObjects();
                foreach (GameObject obj in engines) {
                    UpgradeItemStats stats = obj.GetComponent<UpgradeItemStats>();
                    enginePowers[stats.id] = stats.power;
                }
            }
            if (DriveOrDie.playerBikeKey == null) return 0;
            int power = enginePowers[CurrentBikeInfo.engineKey];
            
            // Base power counts double: power 3 at level 2 gives 2 * 3 + 2 = 8.
            return 2 * power + CurrentEngineLevel;
        }
    }

    public static int CurrentWeaponLevel {
        get {
            if (DriveOrDie.playerBikeKey == null) return 0;
            // Weapon levels are keyed by weapon id only, not by bike, so bikes fitted with the
            // same weapon share one level.
            return weaponInventory[CurrentBikeInfo.weaponKey.ToString()];
        }
    }

    public static int CurrentWeaponStrength {
        get {
            if (weaponPowers.Count == 0) {
                GameObject[] weapons = GetAllWeaponObjects();
                foreach (GameObject obj in weapons) {
                    UpgradeItemStats stats = obj.GetComponent<UpgradeItemStats>();
                    weaponPowers[stats.id] = stats.power;
                }
            }
            if (DriveOrDie.playerBikeKey == null) return 0;
            int power = weaponPowers[CurrentBikeInfo.weaponKey];
            return 2 * power + CurrentWeaponLevel;
        }
    }

    /// <summary>
    /// Runs before the first use of any member, so the stores are loaded before any property reads
    /// them.
    /// </summary>
    static DriveOrDie() {
        itemInventory = new DataLibrary<int>("ItemInventory");
        weaponInventory = new DataLibrary<int>("WeaponInventory");
        engineInventory = new DataLibrary<BikeEngines>("EngineInventory");
        bikeInfoStore = new DataLibrary<BikeInfo>("BikeLevels", 0);
        itemInventory.Load();
        weaponInventory.Load();
        engineInventory.Load();
        bikeInfoStore.Load();
    }

    public static void SpawnExplosion(Vector3 position) {
        // explosionPool starts null and must be assigned before this is called.
        explosionPool.Instantiate(position, Quaternion.identity);
    }

    public static GameObject GetCarObject(string carName) {
        // Loads the prefab at Cars/ plus the given name and returns a new clone in the scene, not
        // the prefab itself.
        GameObject carObject = Object.Instantiate(Resources.Load("Cars/" + carName)) as GameObject;
        return carObject;
    }

    public static GameObject[] GetPrefabsFromResources(string resourceFolderName) {
        // Only GameObject assets are loaded, so each cast below yields a prefab.
        Object[] resources = Resources.LoadAll(resourceFolderName, typeof(GameObject));
        GameObject[] prefabs = new GameObject[resources.Length];
        for (int i = 0; i < prefabs.Length; i++) {
            prefabs[i] = resources[i] as GameObject;
        }
        return prefabs;
    }

    public static GameObject[] GetAllCarObjects() {
        return GetPrefabsFromResources("Cars");
    }

    public static GameObject[] GetAllMissionObjects() {
        return GetPrefabsFromResources("MissionManagers");
    }

    public static GameObject[] GetAllPowerupObjects() {
        return GetPrefabsFromResources("Powerups");
    }

    public static GameObject[] GetAllWeaponObjects() {
        return GetPrefabsFromResources("Weapons");
    }

    public static GameObject[] GetAllEngineObjects() {
        return GetPrefabsFromResources("Engines");
    }

    public static GameObject GetWeaponPrefab(int weaponKey) {
        // Reloads the whole Weapons folder on each call and returns the first prefab whose id
        // matches, or null when none does.
        foreach (GameObject obj in GetAllWeaponObjects()) {
            UpgradeItemStats stats = obj.GetComponent<UpgradeItemStats>();
            if (stats.id == weaponKey) {
                return obj;
            }
        }
        return null;
    }

    public static bool GetFullVersionPurchased() {
        return false;
    }


    //Car Unlock
    public static bool GetCarUnlocked(int carID) {
        // Car 1 counts as unlocked even with no saved flag; any other car needs a stored value
        // above 0.
        string unlockKey = "DOD3_Car" + carID.ToString() + "_Unlocked";
        int unlockData = DataLibraryPreferences.GetInt(unlockKey);
        if (unlockData > 0) {
            return true;
        } else {
            if (carID == 1) {
                return true;
            }
            return false;
        }
    }

    public static void SetCarUnlocked(int carID, bool unlocked) {
        string unlockKey = "DOD3_Car" + carID.ToString() + "_Unlocked";
        if (unlocked) {
            DataLibraryPreferences.SetInt(unlockKey, 1);
        } else {
            DataLibraryPreferences.SetInt(unlockKey, 0);
        }
    }

    public static int GetMissionCompleteBonus(MissionManager mission) {
        // A fixed 250 for every mission; the argument is not read.
        return 250;
    }

    public static float GetMissionScore(MissionManager mission) {
        string scoreKey = "DOD3_Mission" + mission.id.ToString() + "_Score";
        float score = DataLibraryPreferences.GetFloat(scoreKey);
        return score;
    }

    public static void SetMissionScore(MissionManager mission, float score) {
        string scoreKey = "DOD3_Mission" + mission.id.ToString() + "_Score";
        DataLibraryPreferences.SetFloat(scoreKey, score);
    }

    public static bool CheckAdsEnabled() {
        return false;
    }

    public static void TurnAdsOff() {
        string noAds = "DOD3_AdsOff";
        DataLibraryPreferences.SetInt(noAds, 1);
    }

    public static bool IsMissionUnlocked(MissionManager mission) {
        // A mission is open up to one past the best beaten: with maxMissionBeaten at 3, any id up
        // to 4 is unlocked.
        if (DriveOrDie.CurrentBikeInfo.maxMissionBeaten + 1 >= mission.id) {
            return true;
        }
        return false;
    }

    public static bool IsMissionBeaten(MissionManager mission) {
        // Beaten means at or below the stored maximum, so with 3, mission 3 counts but mission 4
        // does not.
        if (DriveOrDie.CurrentBikeInfo.maxMissionBeaten >= mission.id) {
            return true;
        }
        return false;
    }
}
