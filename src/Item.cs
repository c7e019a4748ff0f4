/*
 * Pairs an item's definition (ItemData) with its per-player state (ItemPlayerData) and decides
 * when the item becomes unlocked. There are two routes to unlocking: a general check that uses
 * either the count of completed challenges or a linked challenge's unlocked state, and a
 * level-start check that also matches the challenge being started. Both routes end in Unlock,
 * which sets the flag once and may grant a starting quantity. Every ItemData that is constructed
 * registers its Save with PlayerData.
 */
using UnityEngine;

public class Item
{
    public ItemData data;
    public ItemPlayerData pd;

    /// <summary>
    /// Looked up once in the constructor, and only when unlockWorldId is non-negative. Otherwise it
    /// stays null and WouldUnlock uses the completed-count route.
    /// </summary>
    private Challenge challenge;

    public Item(ItemData data) : base()
    {
        this.data = data;
		// Constructing ItemPlayerData syncs the stored quantity and flags for this id, so unlocked
		// and owned reflect stored state at once.
		pd = new ItemPlayerData(data.id);

        if (data.unlockWorldId >= 0)
        {
            challenge = ChallengeMaster.GetChallenge(data.unlockWorldId, data.levelToUnlock);
        }
    }

    public string id
    {
        get
        {
            return data.id;
        }
    }

    public bool unlocked
    {
        get
        {
            return pd.unlocked;
        }
    }

    public bool owned
    {
        get
        {
            // Owned depends only on a positive quantity, not on the unlocked flag, so an unlocked
            // item with quantity 0 is not owned.
            return pd.quantity > 0;
        }
    }

    public bool WouldUnlockAtLevelStart(Challenge c)
    {
        if (pd.unlocked)
            return false;

        // Example: with unlockWorldId 2 and levelToUnlock 3, a world-2 challenge with order 4
        // whose type shares a bit with unlockValidModes returns true, while order 2 returns false.
        // A world id of 0 or below never matches here.
        if (data.unlockWorldId > 0 && data.unlockWorldId == c.data.world
            && data.levelToUnlock <= c.data.order && (data.unlockValidModes & c.type) != 0)
            return true;

        return false;
    }

    public bool WouldUnlock()
    {
        if (pd.unlocked)
            return false;

        // A negative world id makes levelToUnlock a total: with 5, the item unlocks once
        // CountCompleted reports 5 or more.
        if (data.unlockWorldId < 0)
        {
            return ChallengeMaster.CountCompleted() >= data.levelToUnlock;
        }
        else
        {
            // If the constructor's lookup gave null, this route keeps the item locked.
            return challenge != null && challenge.IsUnlocked();
        }
    }

    public bool CheckForUnlock()
    {
        if (WouldUnlock())
        {
            Unlock();
            // True only on the call that actually unlocks, since WouldUnlock is false once
            // pd.unlocked is set. The bulk checks in ItemMaster rely on this.
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckForUnlockAtLevelStart(Challenge c)
    {
        // The general check acts as a fallback, so an item reachable by either route unlocks at
        // level start.
        if (WouldUnlockAtLevelStart(c) || WouldUnlock())
        {
            Unlock();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Unlock(bool giveAllowed = true)
    {
        // The early return makes repeated calls harmless and keeps amountToGive from being granted
        // twice.
        if (pd.unlocked)
            return;

        if (AppSettings.TESTING)
            Debug.Log("Unlocking item " + data.id);

        pd.unlocked = true;

        // Passing giveAllowed false marks the item unlocked without adding quantity.
        if (data.amountToGive > 0 && giveAllowed)
        {
            pd.Add(data.amountToGive);
        }

        if (data.tutorialPriority < 0)
        {
            pd.tutorialShown = true;
        }
    }
}

public class ItemData
{
    public string id;
    public string name;
    public string category;
    public string spriteName;

    public int unlockWorldId;
    public int levelToUnlock;
    public bool unlockOnLevelStart;
    public ChallengeType unlockValidModes;
    public int amountToGive;
    public bool showTutorialOnStart;
    public int tutorialPriority;

    public ItemData(string id, string category, string name, int unlockWorldId, int levelToUnlock, bool unlockOnLevelStart, ChallengeType unlockValidModes, int amountToGive, string spriteName, bool showTutorialOnStart, int tutorialPriority) : base()
    {
        this.id = id;
        this.name = name;
        this.category = category;

        this.unlockWorldId = unlockWorldId;
        this.levelToUnlock = levelToUnlock;
        this.amountToGive = amountToGive;
        this.spriteName = spriteName;
        this.unlockOnLevelStart = unlockOnLevelStart;
        this.unlockValidModes = unlockValidModes;

        this.showTutorialOnStart = showTutorialOnStart;
        this.tutorialPriority = tutorialPriority;

        if (this.id == null)
            this.id = string.Empty;
        if (this.name == null)
            this.name = string.Empty;
        if (this.category == null)
            this.category = string.Empty;
        if (this.spriteName == null)
            this.spriteName = string.Empty;

        // Each instance's Save writes its fields whenever PlayerData runs its save delegates.
        PlayerData.AddSaveDelegate(Save);
    }

    /// <summary>
    /// Sets only the id; FromPlayerData fills the remaining fields from stored values.
    /// </summary>
    private ItemData(string id)
    {
        this.id = id;

        PlayerData.AddSaveDelegate(Save);
    }

    static string KEY = "unlock ";

    public void SyncWithPlayerData()
    {
        // Keys are KEY + id + field name, so id "cash" gives "unlock cashname". Each current value
        // is the fallback passed to LoadOrSet, and the returned value replaces the field.
        name = PlayerPrefsEx.LoadOrSet(KEY + id + "name", this.name);
        category = PlayerPrefsEx.LoadOrSet(KEY + id + "category", this.category);

        unlockWorldId = PlayerPrefsEx.LoadOrSet(KEY + id + "unlockWorldId", this.unlockWorldId);
        levelToUnlock = PlayerPrefsEx.LoadOrSet(KEY + id + "levelToUnlock", this.levelToUnlock);
        amountToGive = PlayerPrefsEx.LoadOrSet(KEY + id + "amountToGive", this.amountToGive);
        spriteName = PlayerPrefsEx.LoadOrSet(KEY + id + "spriteName", this.spriteName);
        unlockOnLevelStart = PlayerPrefsEx.LoadOrSet(KEY + id + "unlockOnLevelStart", this.unlockOnLevelStart);
        // The enum is stored as its int value and cast back, matching Save.
        unlockValidModes = (ChallengeType)PlayerPrefsEx.LoadOrSet(KEY + id + "unlockValidModes", (int)this.unlockValidModes);
        showTutorialOnStart = PlayerPrefsEx.LoadOrSet(KEY + id + "showTutorialOnStart", this.showTutorialOnStart);
        tutorialPriority = PlayerPrefsEx.LoadOrSet(KEY + id + "tutorialPriority", this.tutorialPriority);
    }

    void Save()
    {
        // Writes the same keys that SyncWithPlayerData reads, so key names must stay identical in
        // both methods.
        PlayerPrefsEx.Set(KEY + id + "name", this.name);
        PlayerPrefsEx.Set(KEY + id + "category", this.category);

        PlayerPrefsEx.Set(KEY + id + "unlockWorldId", this.unlockWorldId);
        PlayerPrefsEx.Set(KEY + id + "levelToUnlock", this.levelToUnlock);
        PlayerPrefsEx.Set(KEY + id + "amountToGive", this.amountToGive);
        PlayerPrefsEx.Set(KEY + id + "spriteName", this.spriteName);
        PlayerPrefsEx.Set(KEY + id + "unlockOnLevelStart", this.unlockOnLevelStart);
        PlayerPrefsEx.Set(KEY + id + "unlockValidModes", (int)this.unlockValidModes);
        PlayerPrefsEx.Set(KEY + id + "showTutorialOnStart", this.showTutorialOnStart);
        PlayerPrefsEx.Set(KEY + id + "tutorialPriority", this.tutorialPriority);
    }

    public static ItemData FromPlayerData(string id)
    {
        ItemData result = new ItemData(id);
        result.SyncWithPlayerData();
        return result;
    }
}
