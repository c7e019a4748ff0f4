/// <summary>
/// Keeps one item's per-player state (quantity, unlocked and tutorialShown), stored through
/// PlayerPrefsEx under keys built from "ipd_", the id and the field name. The constructor registers
/// Save with PlayerData and then syncs, using quantity 0 and false flags as fallbacks. Quantity
/// changes only through SetQuantity, which Add and Remove both call, and each change invokes the
/// multicast listener delegate with the new value.
/// </summary>
public class ItemPlayerData 
{
    public readonly string id;

    public bool unlocked;
    public bool tutorialShown;

    public delegate void ChangeLister(int currentQuantity);
    protected ChangeLister changeListeners;

    public ItemPlayerData(string id) 
    {
        this.id = id;
        this.quantity = 0;

        PlayerData.AddSaveDelegate(Save);
        SyncWithPlayerData();
    }

    static string KEY = "ipd_";

    public int quantity { get; private set; }

    public void SetQuantity(int q)
    {
        quantity = q;
        if (changeListeners != null)
            changeListeners(quantity);
    }

    public void Add(int q)
    {
        SetQuantity(quantity + q);
    }

    public void Remove(int q)
    {
        SetQuantity(quantity - q);
    }

    public void AddListener(ChangeLister callback)
    {
        changeListeners += callback;
    }
    
    public void RemoveListener(ChangeLister callback)
    {
        changeListeners -= callback;
    }

    public void SyncWithPlayerData()
    {
        quantity = PlayerPrefsEx.LoadOrSet(KEY + id + "quantity", quantity);
        unlocked = PlayerPrefsEx.LoadOrSet(KEY + id + "unlocked", unlocked);
		tutorialShown = PlayerPrefsEx.LoadOrSet(KEY + id + "tutorialShown", tutorialShown);
    }

    void Save()
    {
        PlayerPrefsEx.Set(KEY + id + "quantity", quantity);
        PlayerPrefsEx.Set(KEY + id + "unlocked", unlocked);
		PlayerPrefsEx.Set(KEY + id + "tutorialShown", tutorialShown);
    }
}
