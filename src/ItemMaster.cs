/*
 * Holds every item in a static dictionary keyed by item id and runs unlock checks across all of
 * them. Init must run before any lookup: it creates the dictionary, then CreateDefaults fills it
 * either from the bundled JSON item list (on first run or a forced update) or from the id list
 * saved under KEY, rebuilding each ItemData from stored values. Save writes the current id list
 * back so the next start knows which items to rebuild. The bulk check methods return only items
 * newly unlocked by that call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ItemMaster
{
    public const string BOOKIE = "bookie";
    public const string CASH = "cash";
    public const string INSURANCE = "insurance-certificate";
    public const string BOOST_SAVE = "boost-save";
    public const string BOOST_EXPLOSIVES = "boost-explosives";
    public const string BOOST_SLOW_TARGET = "boost-slow-target";
    public const string BOOST_TIMER = "boost-timer";

    /// <summary>
    /// Null until Init runs; every method below reads it directly.
    /// </summary>
    public static Dictionary<string, Item> dicUnlockables;

    static string KEY = "all_unlocks";

    public static Item COIN_DUPLICATOR
    {
        get
        {
            return GetItemById("double-coins");
        }
    }

    public static Item DOUBLE_TAP
    {
        get
        {
            return GetItemById("double-tap");
        }
    }

    public static ItemPlayerData cashData
    {
        get
        {
            return GetItemPlayerData(CASH);
        }
    }

    // Init from initial data, or from playerprefs, or by forcing an update from initial data (for debug purposes)
    public static void Init(bool forceUpdate)
    {
        dicUnlockables = new Dictionary<string, Item>();
        CreateDefaults(forceUpdate);
        PlayerData.AddSaveDelegate(Save);
    }

    public static Item GetItemById(string id)
    {
        // A missing id yields null instead of throwing.
        if (!dicUnlockables.ContainsKey(id))
            return null;
        return dicUnlockables[id];
    }

    public static Item GetLastOwnedItemInProgression(string subid)
    {
        int bestLevel = -1;
        Item bestItem = null;

        foreach (var name in dicUnlockables.Keys)
        {
            if (name.StartsWith(subid) && dicUnlockables[name].owned)
            {
                int level = -1;
                // The level is the text after the last hyphen, so "car-3" gives 3, and a failed
                // parse leaves 0. With "car-1" and "car-3" both owned and subid "car", "car-3" is
                // returned.
                int.TryParse(name.Substring(name.LastIndexOf("-") + 1), out level);
                // The bestLevel < 0 test makes the first match win even when its suffix is
                // unparsed.
                if (bestLevel < 0 || level > bestLevel)
                {
                    bestLevel = level;
                    bestItem = dicUnlockables[name];
                }
            }
        }

        return bestItem;
    }

    public static Item GetItemByCarType(CarType type)
    {
        // Returns null both when the car type has no data and when its itemId is not in the
        // dictionary.
        CarData carData = CarDataMaster.GetCarDataByType(type);
        if (carData != null)
            return ItemMaster.GetItemById(carData.itemId);
        else
            return null;
    }

    public static ItemPlayerData GetItemPlayerData(string id)
    {
        Item item = GetItemById(id);
        if (item != null)
            return item.pd;
        else
            return null;
    }

    public static List<Item> CheckUnlockAtLevelStart(Challenge c)
    {
        List<Item> unlockedItems = new List<Item>();

        foreach (var item in dicUnlockables.Values)
        {
            // This is true only for items that were locked before the call, so the list holds just
            // the new unlocks and is empty if there are none.
            if (item.CheckForUnlockAtLevelStart(c))
                unlockedItems.Add(item);
        }
        return unlockedItems;
    }

    public static List<Item> CheckForUnlocks()
    {
        List<Item> unlockedItems = new List<Item>();

        foreach (var item in dicUnlockables.Values)
        {
            // Same rule as above, using only the general unlock check.
            if (item.CheckForUnlock())
                unlockedItems.Add(item);
        }
        return unlockedItems;
    }

    // Create unlockables; on first run from initial data, or thereafter from playerprefs
    static void CreateDefaults(bool forceUpdate)
    {
        // A null array means no id list has been saved, and that case is treated as a first run.
        string[] unlocks = PlayerPrefsEx.GetStringArray(KEY);

        if (unlocks == null || forceUpdate) // First run OR debug force an update
        {
            UpdateFromJSON(InitialData.ItemListFromJSON(InitialData.itemData));

            foreach (var item in dicUnlockables.Values)
            {
                // Items created by UpdateFromJSON were already synced there, so this is their
                // second pass through SyncWithPlayerData.
                item.data.SyncWithPlayerData();
            }
        }
        else // Normal case; most of the time, we load everything from playerprefs
        {
            foreach (var id in unlocks)
            {
                // Duplicate ids in the stored list are skipped, so each id yields exactly one
                // Item.
                if (GetItemById(id) == null)
                {
                    var unlockData = ItemData.FromPlayerData(id);
                    Item item = new Item(unlockData);
                    dicUnlockables.Add(id, item);
                }
            }
        }

        foreach (var item in dicUnlockables.Values)
        {
            // Runs the general check on every loaded item, so items whose conditions are already
            // met unlock at startup. Items that are already unlocked are left unchanged.
            item.CheckForUnlock();
        }
    }

    public static void UpdateFromJSON(ArrayList items)
    {
        PreviewLabs.PlayerPrefs.DeleteKey(KEY); // We might be adding new or removing existing items, so always update the key names list

        foreach (Hashtable h in items)
        {
            string itemId = (string)h["itemId"];
            string categoryName = (string)h["categoryName"];
            string displayName = (string)h["displayName"];
            string spriteName = (string)h["spriteName"];
            // A missing numeric key becomes 0 through Convert.ToInt32, while a missing boolean key
            // makes the unboxing casts below throw.
            int world = Convert.ToInt32(h["unlockWorldId"]);
            int levelToUnlock = Convert.ToInt32(h["levelToUnlock"]);
            int amountToGive = Convert.ToInt32(h["amountToGive"]);
            var modes = (ChallengeType)Convert.ToInt32(h["unlockValidModes"]);
            bool unlockOnLevelStart = (bool)h["unlockOnLevelStart"];
            bool tutorialOnStart = (bool)h["tutorialOnStart"];
            int tutorialPriority = Convert.ToInt32(h["tutorialPriority"]);

            if (categoryName == null)
                categoryName = string.Empty;
            if (displayName == null)
                displayName = string.Empty;

            // Known ids are updated in place, keeping the existing Item and its ItemPlayerData.
            // New ids are created and then synced with stored values.
            Item item = GetItemById(itemId);
            if (item == null)
            {
                item = new Item(new ItemData(itemId, categoryName, displayName, world, levelToUnlock, unlockOnLevelStart, modes, amountToGive, spriteName, 
                    tutorialOnStart, tutorialPriority));
                dicUnlockables.Add(itemId, item);
                item.data.SyncWithPlayerData();
            }
            else // In case we're updating, update the related variables as well
            {
                item.data.category = categoryName;
                item.data.name = displayName;
                item.data.unlockWorldId = world;
                item.data.levelToUnlock = levelToUnlock;
                item.data.amountToGive = amountToGive;
                item.data.spriteName = spriteName;
                item.data.unlockOnLevelStart = unlockOnLevelStart;
                item.data.unlockValidModes = modes;
                item.data.showTutorialOnStart = tutorialOnStart;
                item.data.tutorialPriority = tutorialPriority;
            }

            // Checked per item as it is added or updated, in list order.
            item.CheckForUnlock();
        }
    }

    static void Save()
    {
        List<string> names = new List<string>();
        foreach (var item in dicUnlockables.Values)
        {
            names.Add(item.id);
        }

        // Stores ids in dictionary order; CreateDefaults reads this array on the next start.
        PlayerPrefsEx.SetStringArray(KEY, names.ToArray());
    }
}
