/*
 * Describes one challenge level: its map, challenge type, car mask, star goals, timings, traffic
 * and assassin parameters, and world, event and prop strings. The id-based constructors register
 * Save with PlayerData, and FromPlayerData builds an instance by id and fills it through
 * SyncWithPlayerData. Both persistence methods use keys made of "level ", the id and the field
 * name, with enums stored through int casts.
 */
using UnityEngine;
using JsonFx.Json;
using Ionic.Zlib;

/// <summary>
/// Stored as its int value by ChallengeData, so these numbers must stay stable for saved levels to
/// load; CarDataMaster pairs Save with Survival and Assassin with Crash for car mode bits.
/// </summary>
public enum ChallengeType
{
	None = 0,
	Save = 1,
	Assassin = 2,
    Crash = 3,
    Survival = 4
}

public class ChallengeData
{
    /// <summary>
    /// Sets the length of goals; StarsEarned reads exactly three thresholds.
    /// </summary>
    public const int MAX_STARS = 3;

    /***************************
     * Instance
     ***************************/
    public LevelData.Level map;
    public ChallengeType type;
    public CarType carType = CarType.Bus; // Bus is default, for safety
    public float speedFactor = 1f;

    public int[] goals;
    public string id;
    /// <summary>
    /// Set to -1 by the id-based constructors; it is not among the persisted keys, so
    /// SyncWithPlayerData leaves it unchanged.
    /// </summary>
    public int seed;

    public int time;
    public int toUnlock;
    public int order;

    public int bonusTarget;
    public int bonusIncrement;
    public int bonusValue;

    public int carOnRoadInitial;
    public int carOnRoadMax;

    public float injectionTimer;
    public float multiCarInjectionChance;
    public float carOnRoadIncreaseTimerNormal;
    public float carOnRoadIncreaseTimerMax;

    public float assassinRatioStart;
    public float assassinRatioDecreaseTime;
    public float assasingRatioDecreaseBy;
    public float assassinRatioMin;

    /// <summary>
    /// A CarType mask, persisted as an int like carType.
    /// </summary>
    public CarType useSpecifiCars;
    public float bonusCarChance = 0.1f;


    public int world;

    public string events;
    public string props;

    public ChallengeData(string id, LevelData.Level map, ChallengeType type)
    {
        this.id = id;
        this.map = map;
        this.type = type;

        goals = new int[MAX_STARS];
        seed = -1;
        PlayerData.AddSaveDelegate( new PlayerData.SaveDelegate(Save) );
    }

    public ChallengeData(string id)
    {
        this.id = id;
        goals = new int[MAX_STARS];
        seed = -1;
        PlayerData.AddSaveDelegate( new PlayerData.SaveDelegate(Save) );
    }

    /// <summary>
    /// Copies only id, map, type and seed; goals stays null so StarsEarned returns -1, the other
    /// fields keep their initializers, and no save delegate is registered.
    /// </summary>
    public ChallengeData(ChallengeData other)
    {
        this.id = other.id;
        this.map = other.map;
        this.type = other.type;
        this.seed = other.seed;
    }

    /// <summary>
    /// goals holds ascending thresholds; with goals {100, 200, 300}, 99 earns 0 stars, 150 earns 1,
    /// 250 earns 2 and 300 or more earns 3. A null goals gives -1.
    /// </summary>
    public int StarsEarned(int score)
    {
        if(goals == null)
        {
            return -1;
        }

        if(score < goals[0])
        {
            return 0;
        }
        else if(score < goals[1])
        {
            return 1;
        }
        else if(score < goals[2])
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    private static string KEY = "level ";
	/// <summary>
	/// Reads each field from its key, passing the current value; id "12" gives "level 12goals0".
	/// goals must already hold MAX_STARS entries, as the id-based constructors ensure.
	/// </summary>
	public void SyncWithPlayerData()
	{
        // level params
        goals[0] = PlayerPrefsEx.LoadOrSet(KEY + id + "goals0", goals[0]);
        goals[1] = PlayerPrefsEx.LoadOrSet(KEY + id + "goals1", goals[1]);
        goals[2] = PlayerPrefsEx.LoadOrSet(KEY + id + "goals2", goals[2]);

        // map
        this.map = (LevelData.Level) PlayerPrefsEx.LoadOrSet(KEY + id + "map", (int)map);

        // type
        this.type = (ChallengeType) PlayerPrefsEx.LoadOrSet(KEY + id + "type", (int)type);

        // car type
        this.carType = (CarType) PlayerPrefsEx.LoadOrSet(KEY + id + "carType", (int)carType);

        // timings
        time = PlayerPrefsEx.LoadOrSet(KEY + id + "time", time);
        toUnlock = PlayerPrefsEx.LoadOrSet(KEY + id + "toUnlock", toUnlock);
        order = PlayerPrefsEx.LoadOrSet(KEY + id + "order", order);

        // bonus targets
        bonusTarget = PlayerPrefsEx.LoadOrSet(KEY + id + "bonusTarget", bonusTarget);
        bonusIncrement = PlayerPrefsEx.LoadOrSet(KEY + id + "bonusIncrement", bonusIncrement);
        bonusValue = PlayerPrefsEx.LoadOrSet(KEY + id + "bonusValue", bonusValue);

        // car handling
        carOnRoadInitial = PlayerPrefsEx.LoadOrSet(KEY + id + "carOnRoadInitial", carOnRoadInitial);
        carOnRoadMax = PlayerPrefsEx.LoadOrSet(KEY + id + "carOnRoadMax", carOnRoadMax);

        injectionTimer = PlayerPrefsEx.LoadOrSet(KEY + id + "injectionTimer", injectionTimer);
        multiCarInjectionChance = PlayerPrefsEx.LoadOrSet(KEY + id + "multiCarInjectionChance", multiCarInjectionChance);
        carOnRoadIncreaseTimerNormal = PlayerPrefsEx.LoadOrSet(KEY + id + "carOnRoadIncreaseTimerNormal", carOnRoadIncreaseTimerNormal);
        carOnRoadIncreaseTimerMax = PlayerPrefsEx.LoadOrSet(KEY + id + "carOnRoadIncreaseTimerMax", carOnRoadIncreaseTimerMax);


        // assassin ratios
        assassinRatioStart = PlayerPrefsEx.LoadOrSet(KEY + id + "assassinRatioStart", assassinRatioStart);
        assassinRatioDecreaseTime = PlayerPrefsEx.LoadOrSet(KEY + id + "assassinRatioDecreaseTime", assassinRatioDecreaseTime);
        // This key is spelled like the field and must match the one in Save exactly.
        assasingRatioDecreaseBy = PlayerPrefsEx.LoadOrSet(KEY + id + "assasingRatioDecreaseBy", assasingRatioDecreaseBy);
        assassinRatioMin = PlayerPrefsEx.LoadOrSet(KEY + id + "assassinRatioMin", assassinRatioMin);


        // special event
        useSpecifiCars = (CarType) PlayerPrefsEx.LoadOrSet(KEY + id + "useSpecifiCars", (int)useSpecifiCars);

        // speed
        speedFactor = PlayerPrefsEx.LoadOrSet(KEY + id + "speedFactor", speedFactor);

        // bonus cars spawn rate
        bonusCarChance = PlayerPrefsEx.LoadOrSet(KEY + id + "bonusCarChance", bonusCarChance);

        // world / events
        world = PlayerPrefsEx.LoadOrSet(KEY + id + "world", world);
        events = PlayerPrefsEx.LoadOrSet(KEY + id + "events", events);
        props = PlayerPrefsEx.LoadOrSet(KEY + id + "props", props);
	}

    /// <summary>
    /// Private and run through the PlayerData delegate; it writes the same keys SyncWithPlayerData
    /// reads, so both lists must change together.
    /// </summary>
    private void Save()
    {
        // level params
        PlayerPrefsEx.Set(KEY + id + "goals0", goals[0]);
        PlayerPrefsEx.Set(KEY + id + "goals1", goals[1]);
        PlayerPrefsEx.Set(KEY + id + "goals2", goals[2]);

        // map
        PlayerPrefsEx.Set(KEY + id + "map", (int)map);

        // type
        PlayerPrefsEx.Set(KEY + id + "type", (int)type);

        // car type
        PlayerPrefsEx.Set(KEY + id + "carType", (int)carType);

        // timings
        PlayerPrefsEx.Set(KEY + id + "time", time);
        PlayerPrefsEx.Set(KEY + id + "toUnlock", toUnlock);
        PlayerPrefsEx.Set(KEY + id + "order", order);

        // bonus targets
        PlayerPrefsEx.Set(KEY + id + "bonusTarget", bonusTarget);
        PlayerPrefsEx.Set(KEY + id + "bonusIncrement", bonusIncrement);
        PlayerPrefsEx.Set(KEY + id + "bonusValue", bonusValue);

        // car handling
        PlayerPrefsEx.Set(KEY + id + "carOnRoadInitial", carOnRoadInitial);
        PlayerPrefsEx.Set(KEY + id + "carOnRoadMax", carOnRoadMax);
        PlayerPrefsEx.Set(KEY + id + "injectionTimer", injectionTimer);
        PlayerPrefsEx.Set(KEY + id + "multiCarInjectionChance", multiCarInjectionChance);
        PlayerPrefsEx.Set(KEY + id + "carOnRoadIncreaseTimerNormal", carOnRoadIncreaseTimerNormal);
        PlayerPrefsEx.Set(KEY + id + "carOnRoadIncreaseTimerMax", carOnRoadIncreaseTimerMax);


        // assassin ratios
        PlayerPrefsEx.Set(KEY + id + "assassinRatioStart", assassinRatioStart);
        PlayerPrefsEx.Set(KEY + id + "assassinRatioDecreaseTime", assassinRatioDecreaseTime);
        PlayerPrefsEx.Set(KEY + id + "assasingRatioDecreaseBy", assasingRatioDecreaseBy);
        PlayerPrefsEx.Set(KEY + id + "assassinRatioMin", assassinRatioMin);


        // special event
        PlayerPrefsEx.Set(KEY + id + "useSpecifiCars", (int)useSpecifiCars);

        // speed
        PlayerPrefsEx.Set(KEY + id + "speedFactor", speedFactor);

        // bonus cars
        PlayerPrefsEx.Set(KEY + id + "bonusCarChance", bonusCarChance);

        // world / events
        PlayerPrefsEx.Set(KEY + id + "world", world);
        PlayerPrefsEx.Set(KEY + id + "events", events);
        PlayerPrefsEx.Set(KEY + id + "props", props);
    }

    /// <summary>
    /// The constructor registers the save delegate, so the loaded level is written back on each
    /// PlayerData save.
    /// </summary>
    public static ChallengeData FromPlayerData(string id)
    {
        ChallengeData cd = new ChallengeData(id);
        cd.SyncWithPlayerData();
        return cd;
    }
}
