/// <summary>
/// Catalogue data of one coin store entry, each field persisted under "storeItem " + id keys.
/// </summary>
public class StoreItemData
{
	/// <summary>
	/// Every stored field's key is KEY, then this id, then the field name with no separator: id
	/// "boost" keeps its price under "storeItem boostprice".
	/// </summary>
	public string id;
	public string itemId;
	public string name;
	public string description;
	public string category;
	public string parentId;
	public string spriteName;

	public int order;
	public int quantity;
	public int price;
	public bool consumable;
	public bool enabled;

	public StoreItemData(string id, string itemId, string name, string description, string category, int order, int quantity, int price, bool consumable, bool enabled, string parentId)
	{
		this.id = id;
		this.itemId = itemId;
		this.name = name;
		this.description = description;
		this.category = category;
		this.order = order;
		this.quantity = quantity;
		this.price = price;
		this.consumable = consumable;
		this.enabled = enabled;
		this.parentId = parentId;
		// Not a constructor argument, so a new entry starts with an empty sprite name and saves
		// that.
		this.spriteName = string.Empty;

		// Each instance hands its Save to PlayerData, and nothing here takes it back, so every
		// entry created stays registered.
		PlayerData.AddSaveDelegate(Save);
	}

	/// <summary>
	/// Loading-only constructor: the other fields are filled by SyncWithPlayerData in FromPlayerData.
	/// </summary>
	private StoreItemData(string id)
	{
		this.id = id;

		// Loaded entries register the same way as ones built from fields.
		PlayerData.AddSaveDelegate(Save);
	}

	static string KEY = "storeItem ";

	void SyncWithPlayerData()
	{
		// With these fallbacks, an id with nothing stored loads with an empty itemId, so
		// StoreItem.item gives null for it, and with enabled false.
		itemId = PlayerPrefsEx.LoadOrSet(KEY + id + "itemId", string.Empty);
		name = PlayerPrefsEx.LoadOrSet(KEY + id + "name", string.Empty);
		description = PlayerPrefsEx.LoadOrSet(KEY + id + "description", string.Empty);
		category = PlayerPrefsEx.LoadOrSet(KEY + id + "category", string.Empty);
		parentId = PlayerPrefsEx.LoadOrSet(KEY + id + "parentId", string.Empty);
		spriteName = PlayerPrefsEx.LoadOrSet(KEY + id + "spriteName", string.Empty);

		order = PlayerPrefsEx.LoadOrSet(KEY + id + "order", 0);
		quantity = PlayerPrefsEx.LoadOrSet(KEY + id + "quantity", 0);
		price = PlayerPrefsEx.LoadOrSet(KEY + id + "price", 0);
		consumable = PlayerPrefsEx.LoadOrSet(KEY + id + "consumable", false);
		enabled = PlayerPrefsEx.LoadOrSet(KEY + id + "enabled", false);
	}

	public void Save()
	{
		// Writes exactly the keys SyncWithPlayerData reads; a field added to one and not the other
		// will not survive a save and reload.
		PlayerPrefsEx.Set(KEY + id + "itemId", itemId);
		PlayerPrefsEx.Set(KEY + id + "name", name);
		PlayerPrefsEx.Set(KEY + id + "description", description);
		PlayerPrefsEx.Set(KEY + id + "category", category);
		PlayerPrefsEx.Set(KEY + id + "parentId", parentId);
		PlayerPrefsEx.Set(KEY + id + "spriteName", spriteName);

		PlayerPrefsEx.Set(KEY + id + "order", order);
		PlayerPrefsEx.Set(KEY + id + "quantity", quantity);
		PlayerPrefsEx.Set(KEY + id + "price", price);
		PlayerPrefsEx.Set(KEY + id + "consumable", consumable);
		PlayerPrefsEx.Set(KEY + id + "enabled", enabled);
	}

	/// <summary>
	/// The private constructor sets only the id and SyncWithPlayerData fills the rest, so the id
	/// must be the one Save wrote under.
	/// </summary>
	public static StoreItemData FromPlayerData(string id)
	{
		StoreItemData result = new StoreItemData(id);
		result.SyncWithPlayerData();
		return result;
	}
}
