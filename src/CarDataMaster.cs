/*
 * Keeps a static registry of CarData per CarType and answers queries over CarType bitmasks: which
 * cars are unlocked for a category and challenge type, which sizes a mask covers, and a random car
 * from a mask. Init must run first; it builds the dictionary either from InitialData's JSON or
 * from the type names saved under "all_cars". CreateListArrays then splits the loaded types into
 * all, basic, rare and bonus lists that the queries walk. The registered Save stores only the type
 * names, while each CarData saves its own fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarDataMaster
{
    /// <summary>
    /// Random.Range(0, 30) yields indices 0 to 29, so GetRandomCarData never draws the last
    /// powerLookup entry.
    /// </summary>
    public const int MAX_CARS = 30;
    static List<CarType> listAllCarTypes;
    static List<CarType> listNormalCarTypes; // type in Category_Basic
    static List<CarType> listBonusCarTypes;	// type in Category_Bonus
    static List<CarType> listRareCarTypes;	// type in Category_Rare
    static Dictionary<CarType, CarData> dicCarData;

    public CarDataMaster()
    {
    }

    static string KEY = "all_cars";

    // single-bit values; CarType values must be powers of two matching these entries
    static int[] powerLookup = {
        0x00000001,
        0x00000002,
        0x00000004,
        0x00000008,
        0x00000010,
        0x00000020,
        0x00000040,
        0x00000080,
        0x00000100,
        0x00000200,
        0x00000400,
        0x00000800,
        0x00001000,
        0x00002000,
        0x00004000,
        0x00008000,
        0x00010000,
        0x00020000,
        0x00040000,
        0x00080000,
        0x00100000,
        0x00200000,
        0x00400000,
        0x00800000,
        0x01000000,
        0x02000000,
        0x04000000,
        0x08000000,
        0x10000000,
        0x20000000,
        0x40000000
    };

    /// <summary>
    /// Allocates a fresh dictionary, dropping any earlier registry; passing true rebuilds from
    /// InitialData even when a saved list exists.
    /// </summary>
    public static void Init(bool overrideFromInitialData)
    {
        dicCarData = new Dictionary<CarType, CarData>();

        InitializeData(overrideFromInitialData);
        PlayerData.AddSaveDelegate( new PlayerData.SaveDelegate(Save) );
    }

    /// <summary>
    /// Throws KeyNotFoundException for a type without data; GetCarDataByType returns null instead.
    /// </summary>
    public static CarData GetCarData(CarType type)
    {
        return dicCarData[type];
    }

    /// <summary>
    /// True only when the mask is itself a loaded key, so a mask of two car bits is normally false
    /// and GetRandomCarData has to pick one.
    /// </summary>
    public static bool IsSingleType(CarType types)
    {
        return dicCarData.ContainsKey(types);
    }

    /// <summary>
    /// Builds a mask of the cars in the chosen list whose item is unlocked and owned and whose mode
    /// bits fit the challenge. Category_Rare and Category_Bonus pick their lists; any other value,
    /// including combined flags, uses the basic list. ChallengeType.None skips both mode checks. If
    /// Bus and Van pass, the result is Bus | Van; if none pass, CarType.None.
    /// </summary>
    public static CarType GetUnlockedCars(CarFlags category, ChallengeType mode)
    {
        CarType c = CarType.None;

        List<CarType> list = listNormalCarTypes; // default to normal
        if(category == CarFlags.Category_Bonus)
        {
            list = listBonusCarTypes;
        }
        else if(category == CarFlags.Category_Rare)
        {
            list = listRareCarTypes;
        }

        foreach(CarType ct in list)
        {
            Item item = ItemMaster.GetItemById(dicCarData[ct].itemId);
            if(!dicCarData.ContainsKey(ct))
            {
                continue;
            }

            if(mode == ChallengeType.Assassin || mode == ChallengeType.Crash)
            {  // assassin or crash
                if((dicCarData[ct].mode & 2) == 0)
                {
                    continue;
                }
            }
            if(mode == ChallengeType.Save || mode == ChallengeType.Survival)
            {  // survival or save
                if((dicCarData[ct].mode & 1) == 0)
                {
                    continue;
                }
            }

            // A null item leaves the car out of the mask.
            if(item != null)
            {
                if(item.unlocked && item.owned)
                {
                    c |= ct;
                }
            }
        }

        return  c;
    }

    /// <summary>
    /// Returns false for types without data and for ChallengeType.None; mode 1 accepts Save and
    /// Survival but not Crash.
    /// </summary>
    public static bool IsCarAccepted(CarType type, ChallengeType mode)
    {
        if(dicCarData.ContainsKey(type))
        {
            // that's if it's defined in the initial data
            if(mode == ChallengeType.Assassin || mode == ChallengeType.Crash)
            { 
                // assassin
                if( (dicCarData[type].mode & 2) != 0){
                    return true;
                }
            }
            if(mode == ChallengeType.Save || mode == ChallengeType.Survival)
            { 
                // non assassin
                if((dicCarData[type].mode & 1) != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// ORs the size bits of every loaded type sharing a bit with the mask; a car with Size_Car and
    /// a bus with Size_Bus give 16 | 64 = 80.
    /// </summary>
    public static CarFlags GetAllCarSizeIn(CarType types)
    {
        CarFlags sizes = CarFlags.None;

        foreach(CarType ct in listAllCarTypes)
        {
            if( (types &  ct) != 0)
            {
                sizes |= (dicCarData[ct].flags & CarFlags.SizeMask);
            }
        }

        return  sizes;
    }

    /// <summary>
    /// Returns null for None and the entry itself for a single loaded type; otherwise draws random
    /// single bits until one is set in the mask, so each set bit among the first 30 is equally
    /// likely.
    /// </summary>
    public static CarData GetRandomCarData(CarType types)
    {
        if(types == CarType.None)
        {
            return null;
        }

        // if type contains only an unit, return it
        if(IsSingleType(types))
        {
            return dicCarData[types];
        }

        // loops until we find one present
        while(true)
        {
            int rnd = powerLookup[ UnityEngine.Random.Range(0, MAX_CARS) ];
            if((rnd & (int)types) != 0)
            {
                return dicCarData[(CarType)rnd];
            }
        }
    }

    // helper to ensure compatibility with existing save file
    private static void InitializeData(bool forceUpdate)
    {
        // A null array means nothing is stored under KEY yet, so the data comes from InitialData
        // and each car is saved at once.
        string[] savedTypes = PlayerPrefsEx.GetStringArray(KEY);
		if(savedTypes == null || forceUpdate)
        {
            UpdateFromJSON(InitialData.ItemListFromJSON(InitialData.carData));

            foreach(CarData cd in dicCarData.Values)
            {
                cd.Save();
            }
        } // no saved list / forced, rebuild from InitialData
        else
        {
            foreach(string sType in savedTypes)
            {
                // Names come from CarType.ToString in Save, so a case-sensitive parse fits; a name
                // absent from CarType throws here. A duplicate name is skipped because its entry
                // already exists.
                CarType type = (CarType) System.Enum.Parse(typeof(CarType), sType);
                CarData cd = GetCarDataByType(type);
                if(cd == null)
                {
                    cd = CarData.FromPlayerData(type);
                    dicCarData.Add(type, cd);
                }
            }
        } // saved list present, rebuild from playerPrefs
		
        CreateListArrays();
    }

    public static void UpdateFromJSON(ArrayList items)
    {
		// delete old entries so there isn't leftover ones coming in from loading
		PreviewLabs.PlayerPrefs.DeleteKey(KEY); 

		foreach(Hashtable h in items)
		{
			// Each entry needs a "type" naming a CarType (case ignored); Convert turns a missing
			// numeric field into 0 and a missing string into an empty string.
			CarType carType = CarTypeFromString(System.Convert.ToString(h["type"]));
			CarFlags flags = (CarFlags)System.Convert.ToInt32(h["size"]);

			string itemId = System.Convert.ToString(h["itemId"]);
			string prefabName = System.Convert.ToString(h["prefab"]);
			float baseSpeed = (float)System.Convert.ToDouble(h["baseSpeed"]);
            int mode = System.Convert.ToInt32(h["mode"]);

            float speedRange = (float)System.Convert.ToDouble(h["speedRange"]);
            float damageRed = (float)System.Convert.ToDouble(h["damageReductionFactor"]);
            float expRad = (float)System.Convert.ToDouble(h["explosionRadiusFactor"]);
            float expRadius = (float)System.Convert.ToDouble(h["explosionRadiusFactor"]);
            float expDam = (float)System.Convert.ToDouble(h["explosionDamageFactor"]);
            float expDamRed = (float)System.Convert.ToDouble(h["explosionDamageReductionFactor"]);
            float expForce = (float)System.Convert.ToDouble(h["explosionForceFactor"]);
            float expThres = (float)System.Convert.ToDouble(h["explosionThreshold"]);

			CarData cd = GetCarDataByType(carType);
			// Unknown types get a new CarData that is registered and saved before its fields are
			// set; known ones are updated in place, and types absent from items stay in the
			// dictionary.
			if(cd == null)
			{
				cd = new CarData(carType);
				dicCarData.Add(carType, cd);
				cd.Save();
			}
			cd.baseSpeed = baseSpeed;

            cd.crashThreshold = expRad;
            cd.damageReductionFactor = damageRed;
            cd.explosionDamageFactor = expDam;
            cd.explosionDamageReductionFactor = expDamRed;
            cd.explosionForceFactor = expForce;
            cd.explosionRadiusFactor = expRadius;
            cd.explosionThreshold = expThres;

			cd.itemId = itemId;
			cd.flags = flags;
			cd.speedRange = speedRange;
            cd.prefabName = prefabName;
			cd.mode = mode;

			cd.Save();
		}

        // Rebuilt because the new flags may move types between category lists.
        CreateListArrays();

    }

    /// <summary>
    /// Walks CarType values in declaration order, skipping None and types without data; a type with
    /// several category bits lands in several lists, and Category_Event adds to no list but the all
    /// list.
    /// </summary>
    public static void CreateListArrays()
    {
        listAllCarTypes = new List<CarType>();
        listNormalCarTypes = new List<CarType>();
        listRareCarTypes = new List<CarType>();
        listBonusCarTypes = new List<CarType>();

        foreach(CarType type in System.Enum.GetValues(typeof(CarType)))
        {
            if(type == CarType.None)
            { // don't keep track of none element
                continue;
            }

            if(!dicCarData.ContainsKey(type))
            { // no data defined for this type
                continue;
            }
            listAllCarTypes.Add(type);
            
            CarFlags flags = dicCarData[type].flags;
            if((flags & CarFlags.Category_Basic) != 0)
            {
                listNormalCarTypes.Add(type);
            }
            if((flags & CarFlags.Category_Rare) != 0)
            {
                listRareCarTypes.Add(type);
            }
            if((flags & CarFlags.Category_Bonus) != 0)
            {
                listBonusCarTypes.Add(type);
            }
        }
    }

    public static CarData GetCarDataByType(CarType type)
    {
        if(!dicCarData.ContainsKey(type))
        {
            return null;
        }
        return dicCarData[type];
    }

    /// <summary>
    /// Case-insensitive, so "bus" gives CarType.Bus; an unknown name throws ArgumentException.
    /// </summary>
    public static CarType CarTypeFromString(string str)
    {
        return (CarType) System.Enum.Parse(typeof(CarType), str, true);
    }

    /// <summary>
    /// Stores only the type names, in dictionary enumeration order, for InitializeData to read
    /// back.
    /// </summary>
    private static void Save()
    {
        List<string> list = new List<string>();
        foreach(CarData cd in dicCarData.Values)
        {
             list.Add(cd.type.ToString());
        }

        PlayerPrefsEx.SetStringArray(KEY, list.ToArray());
    }
}
