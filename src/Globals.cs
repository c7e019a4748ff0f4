/*
 * Keeps the in-memory list of challenges and a set of tunable game numbers, both seeded from
 * bundled JSON and persisted through player prefs. ChallengeMaster.Init builds the challenge list
 * from bundled data on a first run or a forced update, and otherwise from stored ids. It then
 * sorts the list by order and force-unlocks openings in each world. UpdateFromJSON merges
 * server-shaped rows into the list and drops ids the rows no longer contain. Globals.Init applies
 * bundled values and then stored prefs. Both classes hand their Save methods to
 * PlayerData.AddSaveDelegate, and Init must run before any lookup.
 */
using UnityEngine;
using System;
using System.Collections;
using PreviewLabs;
using System.Collections.Generic;

/// <summary>
/// Static registry of challenges; allChallenges stays null until Init runs, so every query below
/// would throw before then.
/// </summary>
public class ChallengeMaster
{
	#region Variables
	
	/// <summary>
	/// After PrepareChallenges this is sorted by data.order, and every lookup below walks it
	/// linearly.
	/// </summary>
	public static List<Challenge> allChallenges;
	/// <summary>
	/// Built in Init but never added to allChallenges, so lookups, counts and unlock checks never
	/// see it.
	/// </summary>
	public static Challenge fakeChallenge;

	#endregion
	
	#region Public Functions

	/// <summary>
	/// Prefs key holding the saved array of challenge ids; UpdateFromJSON deletes it and Save
	/// rewrites it.
	/// </summary>
	private static string KEY = "all_levels";

	/// <summary>
	/// Each call discards earlier Challenge objects and rebuilds the list; the list must exist
	/// before LoadChallenges, which appends to it.
	/// </summary>
	public static void Init(bool forceUpdate)
	{
        Debug.Log("Challenge master init call ************************************************");

		allChallenges = new List<Challenge>();

		//special for menu levels
		ChallengeData fakeData = new ChallengeData("fake challenge", LevelData.Level.Downtown, ChallengeType.Assassin);
		fakeChallenge = new Challenge(fakeData);

		// With forceUpdate true the stored ids are ignored and the list is rebuilt from bundled
		// JSON.
		LoadChallenges(forceUpdate);

        PlayerData.AddSaveDelegate(Save);
	}

	/// <summary>
	/// Returns a new list in allChallenges order, so it is sorted by order once prepared; it is
	/// empty when no challenge has that world.
	/// </summary>
	public static List<Challenge> GetChallengesByWorld(int worldId)
	{
		List<Challenge> rv = new List<Challenge>();
		foreach(Challenge c in allChallenges)
        {
            if (c.data.world == worldId)
            {
                rv.Add(c);
            }
		}
		return rv;
	}

	/// <summary>
	/// Linear scan: the first match wins if ids repeat, and null is returned when nothing matches.
	/// </summary>
	public static Challenge GetChallengeById(string id)
    {
		for (int i=0;i<allChallenges.Count;i++)
		{
			if (allChallenges[i].data.id == id)
            {
				return allChallenges[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Ignores world, so when two worlds share an order value the one earlier in the list is
	/// returned.
	/// </summary>
	public static Challenge GetChallengeByOrder(int order)
	{
		for (int i=0;i<allChallenges.Count;i++)
		{
			if (allChallenges[i].data.order == order)
			{
				return allChallenges[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Needs both world and order to match; null if no challenge has that pair.
	/// </summary>
	public static Challenge GetChallenge(int world, int order)
	{
		for (int i=0;i<allChallenges.Count;i++)
		{
            if (allChallenges[i].data.order == order && allChallenges[i].data.world == world)
			{
				return allChallenges[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The next challenge is the following entry in this world's sorted list. For a world with
	/// orders 1, 2 and 3, passing the order-3 challenge gives pos 2 == Count-1, so null comes back.
	/// </summary>
	public static Challenge GetNextChallenge(Challenge c)
	{
		List<Challenge> challenges = GetChallengesByWorld(c.data.world);

		int pos = challenges.IndexOf(c);
		// Null also covers a challenge that is not in allChallenges at all (IndexOf gives -1).
		if (pos < 0 || pos == challenges.Count-1)
        {
			return null;
		}

		return challenges[pos+1];
	}

	public static bool IsNextChallengeUnlocked(Challenge c)
	{
		Challenge next = GetNextChallenge(c);
		// False both when there is no next challenge and when it is still locked.
		if (next != null && next.IsUnlocked())
        {
			return true;
		}
		return false;
	}

	public static int CountUnlocked()
    {
		int count = 0;
		foreach(Challenge c in allChallenges)
		{
			if (c.IsUnlocked())
			{
				count++;
			}
		}
		return count;
    }

	/// <summary>
	/// A challenge counts as completed as soon as it has at least one star.
	/// </summary>
	public static int CountCompleted()
	{
		int count = 0;
		foreach(Challenge c in allChallenges)
		{
			if (c.mpd.starsEarned > 0)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// returns the challenges unlocked if we were to go from our current total stars to newStarTotal
	/// </summary>
	/// <returns>The challenges unlocked.</returns>
	/// <param name="newStarTotal">New star total.</param>
	public static List<Challenge> GetChallengesUnlocked(int newStarTotal)
	{
		// The range is half-open, (oldStar, newStarTotal]. With 10 stars now and a new total of
		// 15, a challenge needing 15 is included and one needing 10 is not.
		int oldStar = PlayerData.starsEarned;
		// Equal totals return null rather than an empty list; a lower newStarTotal gives an empty
		// range and so an empty list.
		if (oldStar == newStarTotal)
        {
			return null;
		}

		List<Challenge> rv = new List<Challenge>();
		foreach(Challenge c in allChallenges)
		{
			if (c.data.toUnlock > oldStar && c.data.toUnlock <= newStarTotal)
			{
				rv.Add (c);
			}
		}
		return rv;
	}

	#endregion
	
	#region Internal Functions

	/// <summary>
	/// Only ids are written; LoadChallenges rebuilds each challenge from
	/// ChallengeData.FromPlayerData(id).
	/// </summary>
	private static void Save()
	{
		List<string> saveList = new List<string>();
		foreach(Challenge c in allChallenges)
		{
			saveList.Add (c.data.id);
		}
		PlayerPrefsEx.SetStringArray(KEY, saveList.ToArray());
	}

	/// <summary>
	/// Either reloads the whole catalog from bundled JSON or recreates challenges from the stored
	/// ids.
	/// </summary>
	private static void LoadChallenges(bool forceUpdate)
	{
		string[] storedList = PlayerPrefsEx.GetStringArray(KEY);
		if (storedList == null || forceUpdate)
		{
			UpdateFromJSON(InitialData.ItemListFromJSON(InitialData.challengeData));
		}
		else
		{
			//create list to append to existing data
			foreach(string id in storedList)
			{
				// Skips ids already in the list, so a repeated id in the stored array does not
				// create a second challenge.
				if (GetChallengeById(id) == null)
				{
					ChallengeData cd = ChallengeData.FromPlayerData(id);
					Challenge c = new Challenge(cd);
					allChallenges.Add (c);
				}
			}
		}
        // Runs after both branches so challenges rebuilt from stored ids are also sorted and given
        // their opening unlocks.
        PrepareChallenges();
    }

    /// <summary>
    /// Merges rows keyed by challengeId. Existing Challenge objects are kept and their data
    /// overwritten, unseen ids are created, and ids missing from items are removed afterwards.
    /// </summary>
    public static void UpdateFromJSON(System.Collections.ArrayList items)
    {
        // The stored id list is dropped here; the next Save writes the merged list back under the
        // same key.
        PreviewLabs.PlayerPrefs.DeleteKey(KEY);
        Debug.Log("Downloaded " + items.Count + " levels from server");

        List<string> challenges = new List<string>();
        foreach (Hashtable h in items)
        {
            // A present but non-string value makes this cast throw InvalidCastException; a missing
            // key just gives null.
            string id = (string)h["challengeId"];
            string strMap = (string)h["map"];
            string strType = (string)h["mode"];
            challenges.Add(id);

            //update existing data or create new challenge data
            bool newItem = false;
            Challenge c = GetChallengeById(id);
            if (c == null)
            {
                // Map and type are passed here only to construct the data; the same values are
                // assigned again below for new and existing rows alike.
                c = new Challenge(new ChallengeData(id, MapFromString(strMap), TypeFromString(strType)));
                allChallenges.Add(c);
                newItem = true;
            }

            var cd = c.data;
            cd.map = MapFromString(strMap);
            cd.type = TypeFromString(strType);
            // Convert.ToInt32 returns 0 for a missing key (null), so absent numeric fields become
            // 0. A present non-numeric string throws FormatException and aborts the rest of the
            // merge.
            cd.bonusIncrement = Convert.ToInt32(h["bonusIncrement"]);
            cd.bonusTarget = Convert.ToInt32(h["bonusTarget"]);
            cd.bonusValue = Convert.ToInt32(h["bonusValue"]);
            cd.goals[0] = Convert.ToInt32(h["g1"]);
            cd.goals[1] = Convert.ToInt32(h["g2"]);
            cd.goals[2] = Convert.ToInt32(h["g3"]);
            cd.carOnRoadIncreaseTimerMax = Convert.ToInt32(h["carsOnRoadIncreaseTimerAtMax"]);
            cd.carOnRoadIncreaseTimerNormal = Convert.ToInt32(h["carsOnRoadIncreaseTimerNormal"]);
            cd.carOnRoadInitial = Convert.ToInt32(h["carsOnRoadInitial"]);
            cd.carOnRoadMax = Convert.ToInt32(h["carsOnRoadMax"]);
            // Values are parsed as double and then narrowed to float.
            cd.injectionTimer = (float)Convert.ToDouble(h["injectionTimer"]);
            cd.multiCarInjectionChance = (float)Convert.ToDouble(h["multiCarInjectionChance"]);
            cd.order = Convert.ToInt32(h["order"]);
            cd.time = Convert.ToInt32(h["timer"]);
            cd.toUnlock = Convert.ToInt32(h["toUnlock"]);
            // Casting an int to an enum is not range-checked, so any number from the data is
            // stored as a CarType.
            cd.carType = (CarType)Convert.ToInt32(h["specialCar"]);
            cd.assassinRatioStart = (float)Convert.ToDouble(h["assassinRatioStart"]);
            cd.assassinRatioMin = (float)Convert.ToDouble(h["assassinRatioMin"]);
            cd.assassinRatioDecreaseTime = (float)Convert.ToDouble(h["assassinRatioDecreaseTime"]);
            cd.assasingRatioDecreaseBy = (float)Convert.ToDouble(h["assasingRatioDecreaseBy"]);
            cd.useSpecifiCars = (CarType)Convert.ToInt32(h["useSpecificCars"]);
            cd.speedFactor = (float)Convert.ToDouble(h["speedFactor"]);
            cd.bonusCarChance = (float)Convert.ToDouble(h["bonusCarChance"]);

            cd.world = Convert.ToInt32(h["world"]);

            // events and props are optional in a row; when absent they are reset to empty, not
            // left at their previous value.
            if (h.ContainsKey("events"))
            {
                cd.events = (string)h["events"];
            }
            else
            {
                cd.events = string.Empty;
            }

            if (h.ContainsKey("props"))
            {
                cd.props = (string)h["props"];
            }
            else
            {
                cd.props = string.Empty;
            }

            //sync player data if it is a new file
            if (newItem)
            {
                // Only challenges created during this call sync with player data; existing ones
                // keep their current player state.
                c.data.SyncWithPlayerData();
            }
        }

        //remove rest from list 
        List<Challenge> toRemove = new List<Challenge>();
        // Removal is collected first because removing from allChallenges while iterating it with
        // foreach would throw InvalidOperationException.
        foreach (Challenge c in allChallenges)
        {
            // challenges.Contains is a linear search, so this pass grows with the product of the
            // two list sizes.
            if (!challenges.Contains(c.data.id))
            {
                toRemove.Add(c);
            }
        }
        Debug.Log("Removing challenges from the list: " + toRemove.Count);
        foreach (Challenge c in toRemove)
        {
            allChallenges.Remove(c);
        }
        Debug.Log("Challenges left: " + allChallenges.Count);

        PrepareChallenges();
    }

    /// <summary>
    /// Sorts the list, then for each world 0..NumberOfWorlds-1 force-unlocks the first challenge
    /// and every challenge whose predecessor has stars. With stars [3,0,0] in a world, indices 0
    /// and 1 are unlocked and index 2 is not. It only ever sets the flag and never clears it, and
    /// challenges whose world lies outside that range get no forced unlock.
    /// </summary>
    private static void PrepareChallenges()
    {
        // List.Sort is not stable, so challenges with equal order may end up in either order,
        // which GetNextChallenge then depends on.
        allChallenges.Sort(new SortOnOrder());

        //preopen first two challenge
        for (int i = 0; i < Globals.NumberOfWorlds; ++i)
        {
            var world = GetChallengesByWorld(i);
            if (world.Count > 0)
            {
                world[0].mpd.forceUnlocked = true;
            }
            for (int j = 1; j < world.Count; ++j)
            {
                if (world[j - 1].mpd.starsEarned > 0 && world[j].mpd.forceUnlocked == false)
                {
                    world[j].mpd.forceUnlocked = true;
                }
            }
        }
    }

	/// <summary>
	/// Matches the lowercased name by prefix, and the first rule wins, so the order of checks
	/// matters. Since no rule is just "r", "riv", "rio" and "ro" tell River, Rio and Roundabout
	/// apart; "River" becomes "river" and falls through to River. Null or empty gives Downtown, and
	/// an unknown prefix throws, stopping UpdateFromJSON partway.
	/// </summary>
	private static LevelData.Level MapFromString(string strMap)
	{
		if (string.IsNullOrEmpty(strMap))
		{
			return LevelData.Level.Downtown;
		}
		strMap = strMap.ToLower ();
		if (strMap.StartsWith("d"))
		{
			return LevelData.Level.Downtown;
		}
		if (strMap.StartsWith("n"))
		{
			return LevelData.Level.NewYork;
		}
		if (strMap.StartsWith("m"))
		{
			return LevelData.Level.Mainstreet;
		}
		if (strMap.StartsWith("i"))
		{
			return LevelData.Level.Interchange;
		}
		if (strMap.StartsWith("riv"))
		{
			return LevelData.Level.River;
		}
		if (strMap.StartsWith("rio"))
		{
			return LevelData.Level.Rio;
		}
		if (strMap.StartsWith("ro"))
		{
			return LevelData.Level.Roundabout;
		}
        if (strMap.StartsWith("s"))
        {
            return LevelData.Level.SanFrancisco;
        }
		if (strMap.StartsWith ("f"))
		{
			return LevelData.Level.Freeway;
		}
		throw new UnityException("Bad level name: " + strMap);
	}

	/// <summary>
	/// Prefix match on the lowercased text: "sa" and "su" tell Save and Survival apart, so a bare
	/// "s" throws. Null or empty defaults to Save.
	/// </summary>
	private static ChallengeType TypeFromString(string strType)
	{
		if (string.IsNullOrEmpty(strType))
		{
			return ChallengeType.Save;
		}
		strType = strType.ToLower ();
		if (strType.StartsWith("sa"))
		{
			return ChallengeType.Save;
		}
		if (strType.StartsWith("b"))
		{
			return ChallengeType.Assassin;
		}
		if (strType.StartsWith("c"))
		{
			return ChallengeType.Crash;
		}
		if (strType.StartsWith("su"))
		{
			return ChallengeType.Survival;
		}
		throw new UnityException("Invalid challenge type: " + strType);
	}

    /// <summary>
    /// Parses a decimal integer string into a CarType without a range check; non-numeric text
    /// throws FormatException and null gives 0.
    /// </summary>
    private static CarType CarFromString(string strType)
    {
        return (CarType)Convert.ToInt32(strType);
    }
	#endregion
}

/// <summary>
/// Ascending by data.order only; world is ignored, so challenges from different worlds with the
/// same order compare equal.
/// </summary>
public class SortOnOrder : IComparer<Challenge>
{
    #region IComparer implementation

    public int Compare(Challenge a, Challenge b)
    {
        if (a.data.order > b.data.order)
        {
            return 1;
        }
        if (a.data.order < b.data.order)
        {
            return -1;
        }
        return 0;
    }

    #endregion

}

/// <summary>
/// Holds runtime flags and the tunable numbers in Data, filled from bundled JSON and player prefs.
/// </summary>
public class Globals
{
	#region Variables
	
    /// <summary>
    /// PrepareChallenges loops over worlds 0 and 1 using this count.
    /// </summary>
    public const int NumberOfWorlds = 2;

	public static bool menuLoaded = false;
    public static bool boostActivated = false;
	public static MenuType menuType;

    public static int googleBundleVersionAvailable;

	#endregion

    #region Public Functions

    public static float powerSpeedThrottle = 1f;

    /// <summary>
    /// Prefix for every pref key here; the trailing space is part of each key, giving keys such as
    /// "globals explosionRadius".
    /// </summary>
    private static string KEY = "globals ";

    /// <summary>
    /// True only when boosts are switched on and the current challenge's type matches the boost;
    /// any other BoostType value gives false.
    /// </summary>
    public static bool IsBoostActive(BoostType type)
    {
        if (!boostActivated)
        {
            return false;
        }
        switch (type)
        {
            case BoostType.Assassin:
                return GameSetup.chal.type == ChallengeType.Assassin;
            case BoostType.Crash:
                return GameSetup.chal.type == ChallengeType.Crash;
            case BoostType.Save:
                return GameSetup.chal.type == ChallengeType.Save;
            case BoostType.Survival:
                return GameSetup.chal.type == ChallengeType.Survival;
        }
        return false;
    }

	#endregion

    #region Internal functions

    //variables
    private static Dictionary<string, int> el;

    /// <summary>
    /// The Save delegate is registered before Load applies bundled data and then stored prefs.
    /// </summary>
    public static void Init(bool forceUpdate)
    {
        menuLoaded = false;
		PlayerData.AddSaveDelegate(Save);
        Load(forceUpdate);
    }

	/// <summary>
	/// Each row carries a name and a numeric value; unknown names are ignored. Integer settings are
	/// truncated by the (int) cast, so 12.9 becomes 12. Any non-zero value turns showLaunchAds on.
	/// </summary>
	public static void UpdateFromJSON(System.Collections.ArrayList items)
	{
		foreach (Hashtable h in items)
		{
			string name = (string)h["name"];
			float value = (float)Convert.ToDouble(h["value"]);
			string text = h.ContainsKey("text") ? (string)h["text"] : string.Empty;

			switch(name)
            {
				case "explosionRadius": Globals.Data.explosionRadius = value; break;
				case "explosionPower": Globals.Data.explosionPower = value; break;
				case "explosionForce": Globals.Data.explosionForce = value; break;
                case "moneyPerExplosion_Normal": Globals.Data.moneyPerExplosion_Normal = (int)value; break;
				case "moneyPerExplosion_AssassinTarget": Globals.Data.moneyPerExplosion_AssassinTarget = (int)value; break;
                case "moneyPerSave": Globals.Data.moneyPerSave = (int)value; break;
				case "moneyPerBonus": Globals.Data.moneyPerBonus = (int)value; break;
				case "moneyPerCloseCall": Globals.Data.moneyPerCloseCall = (int)value; break;
                case "moneyPerChainReactionLevel": Globals.Data.moneyPerChainReactionLevel = (int)value; break;
                case "moneyPerSavingStreakLevel": Globals.Data.moneyPerSavingStreakLevel = (int)value; break;
                case "moneyCompletionBonusPerStar": Globals.Data.moneyCompletionBonusPerStar = (int)value; break;
                case "rareCarChance": Globals.Data.rareCarChance = value; break;
                // Stored outside Data and not written by Save, so it comes only from the most
                // recent JSON.
                case "appVersionGoogle": googleBundleVersionAvailable = (int)value; break;
                case "coinsForRating": Globals.Data.coinsForRating = (int)value; break;
                case "serverDataVersion": Globals.Data.serverDataVersion = (int)value; break;
                case "extraTimeInsurance": Globals.Data.extraTimeInsurance = (int)value; break;
                case "coinsForVideo": Globals.Data.coinsForVideo = (int)value; break;
                case "showLaunchAds": Globals.Data.showLaunchAds = value == 0 ? false : true; break;
			}
        }
    }

    /// <summary>
    /// Bundled values are applied first and then passed as the fallback to each LoadOrSet call.
    /// </summary>
    private static void Load(bool forceUpdate)
    {
        UpdateFromJSON(InitialData.ItemListFromJSON(InitialData.globalData));
		Globals.Data.explosionRadius = PlayerPrefsEx.LoadOrSet(KEY + "explosionRadius", Globals.Data.explosionRadius);
        Globals.Data.explosionPower = PlayerPrefsEx.LoadOrSet(KEY + "explosionPower", Globals.Data.explosionPower);
        Globals.Data.explosionForce = PlayerPrefsEx.LoadOrSet(KEY + "explosionForce", Globals.Data.explosionForce);
        Globals.Data.moneyPerExplosion_Normal = PlayerPrefsEx.LoadOrSet(KEY + "moneyPerExplosion_Normal", Globals.Data.moneyPerExplosion_Normal);
        Globals.Data.moneyPerSave = PlayerPrefsEx.LoadOrSet(KEY + "moneyPerSave", Globals.Data.moneyPerSave);
        Globals.Data.moneyPerChainReactionLevel = PlayerPrefsEx.LoadOrSet(KEY + "moneyPerChainReactionLevel", Globals.Data.moneyPerChainReactionLevel);
        Globals.Data.moneyPerSavingStreakLevel = PlayerPrefsEx.LoadOrSet(KEY + "moneyPerSavingStreakLevel", Globals.Data.moneyPerSavingStreakLevel);
        Globals.Data.moneyCompletionBonusPerStar = PlayerPrefsEx.LoadOrSet(KEY + "moneyCompletionBonusPerStar", Globals.Data.moneyCompletionBonusPerStar);
        Globals.Data.moneyPerExplosion_AssassinTarget = PlayerPrefsEx.LoadOrSet(KEY + "moneyPerExplosion_AssassinTarget", Globals.Data.moneyPerExplosion_AssassinTarget);
        Globals.Data.moneyPerBonus = PlayerPrefsEx.LoadOrSet(KEY + "moneyPerBonus", Globals.Data.moneyPerBonus);
        Globals.Data.moneyPerCloseCall = PlayerPrefsEx.LoadOrSet(KEY + "moneyPerCloseCall", Globals.Data.moneyPerCloseCall);
        Globals.Data.rareCarChance = PlayerPrefsEx.LoadOrSet(KEY + "rareCarChance", Globals.Data.rareCarChance);
        Globals.Data.coinsForRating = PlayerPrefsEx.LoadOrSet(KEY + "coinsForRating", Globals.Data.coinsForRating);
        Globals.Data.serverDataVersion = PlayerPrefsEx.LoadOrSet(KEY + "serverDataVersion", Globals.Data.serverDataVersion);
        Globals.Data.extraTimeInsurance = PlayerPrefsEx.LoadOrSet(KEY + "extraTimeInsurance", Globals.Data.extraTimeInsurance);
        Globals.Data.coinsForVideo = PlayerPrefsEx.LoadOrSet(KEY + "coinsForVideo", Globals.Data.coinsForVideo);
        Globals.Data.showLaunchAds = PlayerPrefsEx.LoadOrSet(KEY + "showLaunchAds", Globals.Data.showLaunchAds);
    }

    /// <summary>
    /// Writes the same keys Load reads; a setting added to one list needs adding to the other.
    /// </summary>
    public static void Save()
    {
        PlayerPrefsEx.Set(KEY + "explosionRadius", Globals.Data.explosionRadius);
        PlayerPrefsEx.Set(KEY + "explosionPower", Globals.Data.explosionPower);
        PlayerPrefsEx.Set(KEY + "explosionForce", Globals.Data.explosionForce);
        PlayerPrefsEx.Set(KEY + "moneyPerExplosion_Normal", Globals.Data.moneyPerExplosion_Normal);
        PlayerPrefsEx.Set(KEY + "moneyPerSave", Globals.Data.moneyPerSave);
        PlayerPrefsEx.Set(KEY + "moneyPerChainReactionLevel", Globals.Data.moneyPerChainReactionLevel);
        PlayerPrefsEx.Set(KEY + "moneyPerSavingStreakLevel", Globals.Data.moneyPerSavingStreakLevel);
        PlayerPrefsEx.Set(KEY + "moneyCompletionBonusPerStar", Globals.Data.moneyCompletionBonusPerStar);
        PlayerPrefsEx.Set(KEY + "moneyPerExplosion_AssassinTarget", Globals.Data.moneyPerExplosion_AssassinTarget);
        PlayerPrefsEx.Set(KEY + "moneyPerBonus", Globals.Data.moneyPerBonus);
        PlayerPrefsEx.Set(KEY + "moneyPerCloseCall", Globals.Data.moneyPerCloseCall);
        PlayerPrefsEx.Set(KEY + "rareCarChance", Globals.Data.rareCarChance);
        PlayerPrefsEx.Set(KEY + "coinsForRating", Globals.Data.coinsForRating);
        PlayerPrefsEx.Set(KEY + "serverDataVersion", Globals.Data.serverDataVersion);
        PlayerPrefsEx.Set(KEY + "extraTimeInsurance", Globals.Data.extraTimeInsurance);
        PlayerPrefsEx.Set(KEY + "coinsForVideo", Globals.Data.coinsForVideo);
        PlayerPrefsEx.Set(KEY + "showLaunchAds", Globals.Data.showLaunchAds);
    }

    #region Static data

    /// <summary>
    /// Compile-time defaults, used for any setting that neither the JSON nor the prefs supply.
    /// </summary>
    public static class Data
    {
        public static int serverDataVersion;
        public static int timeLossPerCarsInCrash = 2;
        public static float explosionRadius = 0.9f;
        public static float explosionPower = 4f;
        public static float explosionForce = 200f;
        public static int moneyPerExplosion_Normal = 10;
        public static int moneyPerExplosion_AssassinTarget = 10;
        public static int moneyPerSave = 10;
        public static int moneyPerBonus = 10;
        public static int moneyPerCloseCall = 8;
        public static int moneyPerChainReactionLevel = 10;
        public static int moneyPerSavingStreakLevel = 10;
        public static int moneyCompletionBonusPerStar = 10;
        public static float rareCarChance = 0.02f;
        public static int coinsForRating = 1500;
        public static int extraTimeInsurance = 10;
        public static int coinsForVideo = 1000;
        public static bool showLaunchAds = true;
    }

    #endregion

    #endregion
}
