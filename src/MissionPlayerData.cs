/// <summary>
/// Per-player progress in one challenge, persisted under "mpd_" + id keys. Loaded at construction
/// and saved with every PlayerData.Save.
/// </summary>
public class MissionPlayerData
{
	public readonly string id;

	public bool forceUnlocked;
	public int starsEarned;
	public int bestScore;
	public int nbTimesPlayed;

	static string KEY = "mpd_";

	/// <summary>
	/// Registers Save before loading, so every later PlayerData.Save also writes this challenge's
	/// four values.
	/// </summary>
	public MissionPlayerData(string id)
	{
		this.id = id;

		PlayerData.AddSaveDelegate(Save);
		SyncWithPlayerData();
	}

	void SyncWithPlayerData()
	{
		// Each field's current value (false or 0 at construction) is passed as the fallback for
		// its key, which is "mpd_" + id + field name with no separator, e.g. "mpd_c1starsEarned"
		// for id "c1".
		forceUnlocked = PlayerPrefsEx.LoadOrSet(KEY + id + "forceUnlocked", forceUnlocked);
		starsEarned = PlayerPrefsEx.LoadOrSet(KEY + id + "starsEarned", starsEarned);
		bestScore = PlayerPrefsEx.LoadOrSet(KEY + id + "bestScore", bestScore);
		nbTimesPlayed = PlayerPrefsEx.LoadOrSet(KEY + id + "nbTimesPlayed", nbTimesPlayed);
	}

	void Save()
	{
		// These key strings must stay identical to those in SyncWithPlayerData, or saved progress
		// will not load back.
		PlayerPrefsEx.Set(KEY + id + "forceUnlocked", forceUnlocked);
		PlayerPrefsEx.Set(KEY + id + "starsEarned", starsEarned);
		PlayerPrefsEx.Set(KEY + id + "bestScore", bestScore);
		PlayerPrefsEx.Set(KEY + id + "nbTimesPlayed", nbTimesPlayed);
	}
}
