using System;
using System.Collections.Generic;

/// <summary>
/// The player's profile and the save hub. Every persisted object registers its Save here, and Save
/// runs them all before writing the store. Own values are kept under "player " keys, stat totals
/// under "stat " + type.
/// </summary>
public class PlayerData
{
	public delegate void SaveDelegate();

	static PlayerData instance;
	static SaveDelegate saveDelegates;
	static string userID;

	static string KEY = "player ";
	static string STAT_KEY = "stat ";

	/// <summary>
	/// True when no player id was stored yet, i.e. on the first run of this install.
	/// </summary>
	public static bool newPlayer;
	public static CarType justBoughtCar = CarType.None;

	public int dataVersion;
	public long lastTimePlayed;
	public int virtualItemsPurchased;
	public bool musicActive = true;
	public bool sfxActive = true;
	public bool ratedForCoins;

	Dictionary<StatType, Stat> stats = new Dictionary<StatType, Stat>();

	public static PlayerData i
	{
		get
		{
			if (instance == null)
				instance = new PlayerData();
			return instance;
		}
	}

	/// <summary>
	/// Total stars over all challenges.
	/// </summary>
	public static int starsEarned
	{
		get
		{
			int stars = 0;
			if (ChallengeMaster.allChallenges != null)
			{
				foreach (Challenge c in ChallengeMaster.allChallenges)
					stars += c.mpd.starsEarned;
			}
			return stars;
		}
	}

	public static void AddSaveDelegate(SaveDelegate d)
	{
		saveDelegates += d;
	}

	/// <summary>
	/// A stable id for this install, made on the first run and kept in the store.
	/// </summary>
	public static string GetUserID()
	{
		if (string.IsNullOrEmpty(userID))
		{
			userID = PlayerPrefsEx.LoadOrSet(KEY + "userID", string.Empty);
			if (userID == string.Empty)
			{
				userID = Guid.NewGuid().ToString();
				PlayerPrefsEx.Set(KEY + "userID", userID);
				newPlayer = true;
			}
		}
		return userID;
	}

	public void Init()
	{
		GetUserID();

		dataVersion = PlayerPrefsEx.LoadOrSet(KEY + "dataVersion", dataVersion);
		lastTimePlayed = long.Parse(PlayerPrefsEx.LoadOrSet(KEY + "lastTimePlayed", lastTimePlayed.ToString()));
		virtualItemsPurchased = PlayerPrefsEx.LoadOrSet(KEY + "virtualItemsPurchased", virtualItemsPurchased);
		musicActive = PlayerPrefsEx.LoadOrSet(KEY + "musicActive", musicActive);
		sfxActive = PlayerPrefsEx.LoadOrSet(KEY + "sfxActive", sfxActive);
		ratedForCoins = PlayerPrefsEx.LoadOrSet(KEY + "ratedForCoins", ratedForCoins);
		justBoughtCar = (CarType)PlayerPrefsEx.LoadOrSet(KEY + "justBoughtCar", (int)justBoughtCar);
	}

	public void Save()
	{
		if (saveDelegates != null)
			saveDelegates();

		PlayerPrefsEx.Set(KEY + "dataVersion", dataVersion);
		PlayerPrefsEx.Set(KEY + "lastTimePlayed", lastTimePlayed.ToString());
		PlayerPrefsEx.Set(KEY + "virtualItemsPurchased", virtualItemsPurchased);
		PlayerPrefsEx.Set(KEY + "musicActive", musicActive);
		PlayerPrefsEx.Set(KEY + "sfxActive", sfxActive);
		PlayerPrefsEx.Set(KEY + "ratedForCoins", ratedForCoins);
		PlayerPrefsEx.Set(KEY + "justBoughtCar", (int)justBoughtCar);
		foreach (var stat in stats)
			PlayerPrefsEx.Set(STAT_KEY + stat.Key, stat.Value.totalValue);

		PreviewLabs.PlayerPrefs.Flush();
	}

	#region Cash

	/// <summary>
	/// The cash is the quantity of the "cash" item.
	/// </summary>
	public int currentCash
	{
		get
		{
			ItemPlayerData cash = ItemMaster.cashData;
			return cash != null ? cash.quantity : 0;
		}
	}

	public void AddCash(int amount)
	{
		AddCash(amount, false);
	}

	public void AddCash(int amount, bool save)
	{
		ItemMaster.cashData.Add(amount);
		incStat(StatType.CASH_EARNED, amount);
		if (save)
			Save();
	}

	public void SubstractCash(int amount, bool save)
	{
		ItemMaster.cashData.Remove(amount);
		incStat(StatType.CASH_SPENT, amount);
		if (save)
			Save();
	}

	#endregion

	#region Stats

	/// <summary>
	/// Never null: a stat is made on first use with its stored total.
	/// </summary>
	public Stat GetStat(StatType type)
	{
		Stat stat;
		if (!stats.TryGetValue(type, out stat))
		{
			stat = new Stat(PlayerPrefsEx.LoadOrSet(STAT_KEY + type, 0f));
			stats.Add(type, stat);
		}
		return stat;
	}

	public void incStat(StatType type, int value)
	{
		GetStat(type).increase(value);
	}

	/// <summary>
	/// The score of a Save game: the cars saved in it.
	/// </summary>
	public float currentSaveScore
	{
		get { return GetStat(StatType.CAR_SAVED).currentGameValue; }
	}

	public void onNewGame()
	{
		foreach (StatType type in Enum.GetValues(typeof(StatType)))
			GetStat(type).ResetGameValue();
	}

	/// <summary>
	/// The game's stars are in the challenges by now; the stars stat takes the new total.
	/// </summary>
	public void onGameEnd()
	{
		GetStat(StatType.STARS_COLLECTED).SetTotal(starsEarned);
	}

	#endregion
}
