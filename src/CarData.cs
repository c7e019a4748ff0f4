/*
 * Holds the tuning values of one car type (speed, prefab, item link, damage and explosion factors,
 * allowed game modes) and persists them field by field through PlayerPrefsEx. Each instance
 * registers its Save with PlayerData when constructed, so every later PlayerData save writes its
 * fields back. FromPlayerData builds an instance and fills it through Load. Load and Save share
 * the same keys, each made from a fixed prefix, the car type name and the field name.
 */
using UnityEngine;
using System;

/// <summary>
/// CarFlags packs two independent groups into one int: category bits 0-3 and size bits 4-6, so
/// Category_Rare | Size_Van is 2 + 32 = 34.
/// </summary>
[Flags]
public enum CarFlags
{
    None = 0,
    Category_Basic = 1 << 0,
    Category_Rare = 1 << 1,
    Category_Bonus = 1 << 2,
    Category_Event = 1 << 3,

    Size_Car = 1 << 4,
    Size_Van = 1 << 5,
    Size_Bus = 1 << 6,
    
    /// <summary>
    /// Selects only the size bits (16 + 32 + 64 = 112); CarDataMaster.GetAllCarSizeIn masks with it
    /// to drop the category bits.
    /// </summary>
    SizeMask = Size_Car | Size_Bus | Size_Van,

    // Older names for the level data's size masks (bits 0-2, which convertToWorld shifts to 4-6).
    Small = Size_Car,
    Large = Size_Van,
}

public class CarData
{
    /***************************
     * Instance
     ***************************/
    public float baseSpeed;
    public float speedRange;
    public string prefabName;
    public CarType type;
    public CarFlags flags;
    public string itemId;


    public float damageReductionFactor;
    public float crashThreshold;

    // blast when car crash explodes
    public float explosionRadiusFactor;
    public float explosionDamageFactor;
    public float explosionDamageReductionFactor;
    public float explosionForceFactor;
    public float explosionThreshold;

    /// <summary>
    /// CarDataMaster tests bit value 1 for Save and Survival challenges and bit value 2 for
    /// Assassin and Crash, so 3 allows all four.
    /// </summary>
    public int mode; // bitfield of the game modes this car is available for

    /// <summary>
    /// Registering Save here means each constructed instance, including ones made only to be filled
    /// from JSON, is written out on every PlayerData save.
    /// </summary>
    public CarData(CarType type)
    {
        this.type = type;
        PlayerData.AddSaveDelegate(new PlayerData.SaveDelegate(Save));
    }

    private static string KEY = "car ";
    /// <summary>
    /// Reads every field from keys of the form KEY + type + field name, passing the current value
    /// along; for CarType.Bus the speed key is "car BusbaseSpeed". Flags are stored under the
    /// "size" key as an int and cast back.
    /// </summary>
    public void Load()
    {
        baseSpeed = PlayerPrefsEx.LoadOrSet(KEY + type + "baseSpeed", baseSpeed);
        speedRange = PlayerPrefsEx.LoadOrSet(KEY + type + "speedRange", speedRange);
        prefabName = PlayerPrefsEx.LoadOrSet(KEY + type + "prefabName", prefabName);
        flags = (CarFlags)PlayerPrefsEx.LoadOrSet(KEY + type + "size", (int)flags);
        itemId = PlayerPrefsEx.LoadOrSet(KEY + type + "itemId", itemId);

        damageReductionFactor = PlayerPrefsEx.LoadOrSet(KEY + type + "damageReductionFactor", damageReductionFactor);
        crashThreshold = PlayerPrefsEx.LoadOrSet(KEY + type + "crashThreshold", crashThreshold);
        explosionRadiusFactor = PlayerPrefsEx.LoadOrSet(KEY + type + "explosionRadiusFactor", explosionRadiusFactor);
        explosionDamageFactor = PlayerPrefsEx.LoadOrSet(KEY + type + "explosionDamageFactor", explosionDamageFactor);
        explosionDamageReductionFactor = PlayerPrefsEx.LoadOrSet(KEY + type + "explosionDamageReductionFactor", explosionDamageReductionFactor);
        explosionForceFactor = PlayerPrefsEx.LoadOrSet(KEY + type + "explosionForceFactor", explosionForceFactor);
        explosionThreshold = PlayerPrefsEx.LoadOrSet(KEY + type + "explosionThreshold", explosionThreshold);

        mode = PlayerPrefsEx.LoadOrSet(KEY + type + "mode", mode);
    }

    /// <summary>
    /// Writes the same keys Load reads, so a key renamed here must be renamed in Load too or the
    /// value no longer round-trips.
    /// </summary>
    public void Save()
    {
        PlayerPrefsEx.Set(KEY + type + "baseSpeed", baseSpeed);
        PlayerPrefsEx.Set(KEY + type + "speedRange", speedRange);
        PlayerPrefsEx.Set(KEY + type + "prefabName", prefabName);
        PlayerPrefsEx.Set(KEY + type + "size", (int)flags);
        PlayerPrefsEx.Set(KEY + type + "itemId", itemId);

        PlayerPrefsEx.Set(KEY + type + "damageReductionFactor", damageReductionFactor);
        PlayerPrefsEx.Set(KEY + type + "crashThreshold", crashThreshold);
        PlayerPrefsEx.Set(KEY + type + "explosionRadiusFactor", explosionRadiusFactor);
        PlayerPrefsEx.Set(KEY + type + "explosionDamageFactor", explosionDamageFactor);
        PlayerPrefsEx.Set(KEY + type + "explosionDamageReductionFactor", explosionDamageReductionFactor);
        PlayerPrefsEx.Set(KEY + type + "explosionForceFactor", explosionForceFactor);
        PlayerPrefsEx.Set(KEY + type + "explosionThreshold", explosionThreshold);

        PlayerPrefsEx.Set(KEY + type + "mode", mode);
    }

    /// <summary>
    /// The constructor registers the save delegate before Load fills the fields from stored data.
    /// </summary>
    public static CarData FromPlayerData(CarType type)
    {
        CarData cd = new CarData(type);
        cd.Load();
        return cd;
    }

    /// <summary>
    /// Debug text of every field except mode; flags prints as flag names because CarFlags is a
    /// [Flags] enum.
    /// </summary>
    public string ToStringFull(){
        return type.ToString() + " - " +
            flags + " - " +
            "baseSpeed: " + baseSpeed + " - " +
            "speedRange: " + speedRange + " - " +
            "prefab: " + prefabName + " - " +
            "itemId: " + itemId + " - " +
            "damRed: " + damageReductionFactor  + " - " +
            "crashThreshold: " + crashThreshold  + " - " +
            "expRad: " + explosionRadiusFactor  + " - " +
            "expDam: " + explosionDamageFactor  + " - " +
            "expDamRed: " + explosionDamageReductionFactor  + " - " +
            "expForce: " + explosionForceFactor + " - " +
            "expThreshold " + explosionThreshold;
    }
}
