/*
 * Models purchasable store items. Each IAPItem joins catalog data from JSON, per-player ownership
 * and receipts, and provider data that is never serialized. IAPItemMaster loads the list from
 * stored JSON or the bundled catalog and merges new catalog JSON onto existing items by id, so
 * player data survives updates. It keeps the list sorted by category then order and writes the
 * whole list back as JSON when player data saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using JsonFx.Json;
using PreviewLabs;
using Ionic.Zlib;

/// <summary>
/// The parameterless constructor lets JsonReader rebuild items from stored JSON.
/// </summary>
public class IAPItem
{
	#region Variables

	public IAPItemData data;
    public IAPPlayerData ipd;
	/// <summary>
	/// Not saved, so after loading from prefs it stays null until set again.
	/// </summary>
	[JsonIgnore]
	public IAPProviderData providerData;

	#endregion

	#region Public Functions

    public IAPItem()
    {
    }

	public IAPItem(IAPItemData data)
	{
		this.data = data;
        // Player data is keyed by the catalog id and starts not owned.
        this.ipd = new IAPPlayerData(data.iapItemId);
	}
    #region Properties

	public string id
    {
        get { return data.iapItemId; }
    }

	/// <summary>
	/// False when ipd is missing, as can happen with stored JSON that lacks it.
	/// </summary>
	public bool owned
	{
		get
        {
            if (ipd == null)
                return false;
            return ipd.owned;
        }
	}

	#endregion

	#endregion
}

public class IAPItemSorter : IComparer<IAPItem>
{
	#region IComparer implementation

	/// <summary>
	/// Sorts by category with string.Compare, where null sorts first, and then by order ascending.
	/// </summary>
	public int Compare(IAPItem a, IAPItem b)
	{
        int strCmp = string.Compare(a.data.category, b.data.category);
        if (strCmp != 0)
            return strCmp;
        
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

public class IAPItemData
{
	#region Variables
	
	public string iapItemId;
	public string name;
	public string description;
    public string category;
	public int order;
	public float price;
    public bool consumable;
    /// <summary>
    /// JSON object text mapping item ids to quantities; itemsList parses it on first use.
    /// </summary>
    public string items;
	public bool enabled;
	public string spriteName;
    public string googleKey;
    public float salePrice;
    public string saleDescription;
    public bool onSale;

    private Dictionary<Item, int> _itemsList;
	#endregion
	
	#region Public Functions

    /// <summary>
    /// Parsed once and cached. Ids unknown to ItemMaster are logged, reported to analytics and
    /// dropped. If parsing throws, the entries added so far stay cached and no retry happens.
    /// </summary>
    [JsonIgnore]
    public Dictionary<Item, int> itemsList
    {
        get
        {
            if (_itemsList == null)
            {
                _itemsList = new Dictionary<Item, int>();
                try
                {
                    Dictionary<string, int> quantities = JsonReader.Deserialize<Dictionary<string, int>>(items);
                    foreach (string itemId in quantities.Keys)
                    {
                        var item = ItemMaster.GetItemById(itemId);
                        if (item == null)
                        {
                            Debug.Log("Item undefined: " + itemId);
                            AnalyticsComponent.Monetization("error-item-undefined-" + iapItemId, 0);
                        }
                        else
                        {
                            _itemsList.Add(item, quantities[itemId]);
                        }
                    }            
                }
                catch (Exception e)
                {
                    Debug.Log("cannot parse IAPItemData items");
                    Debug.Log("items: " + items);
                    Debug.Log(e.Message);
                    Debug.Log(e.StackTrace);
                }
            }

            return _itemsList;
        }
    }


	#endregion
}

public class IAPItemMaster
{
    #region Variables

	/// <summary>
	/// Kept sorted by IAPItemSorter after every load or update.
	/// </summary>
	public static List<IAPItem> iapItems;
	static string KEY = "all_iapItems";

    #endregion

    #region Public Functions

	public static void Init(bool forceUpdate)
	{
		iapItems = new List<IAPItem>();
        
		CreateStoreItems(forceUpdate);

		PlayerData.AddSaveDelegate(Save);
	}

	public static IAPItem GetStoreItemById(string id)
    {
        foreach (var item in iapItems)
        {
            if (item.id == id)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Only the Google provider is matched; any other provider returns null.
    /// </summary>
    static public IAPItem GetItemBySKU(IAPProvider provider, string key)
    {
        foreach (var iap in iapItems)
        {
            switch(provider)
            {
                case IAPProvider.Google:
                    if (iap.data.googleKey == key)
                        return iap;
                    break;
            }
        }
        return null;
    }

    /// <summary>
    /// Items with a null or empty Google key are left out.
    /// </summary>
    static public string[] GetGoogleSkus()
    {
        var list = new List<string>();
        foreach (var iap in iapItems)
        {
            if (!string.IsNullOrEmpty(iap.data.googleKey))
            {
                list.Add(iap.data.googleKey);
            }
        }
        return list.ToArray();
    }

	#endregion

	#region Internal Functions

	/// <summary>
	/// Serializes the whole list, catalog data and player data together, under one key.
	/// </summary>
	private static void Save()
	{
        PlayerPrefsEx.SetString(KEY, JsonWriter.Serialize(iapItems));
	}

	private static void CreateStoreItems(bool forceUpdate)
	{
        string jsonData = PreviewLabs.PlayerPrefs.GetString(KEY);
		if (jsonData == null || forceUpdate)
        {
            Debug.Log("Creating IAP Data for the first time");
            //first time run upload initial JS
            UpdateFromJSON(InitialData.iapData);
        }
		else
		{
            // A failed parse falls back to the bundled catalog. Because iapItems is still empty,
            // ownership from the stored data is not carried over.
            try
            {
                IAPItem[] jsonItems = JsonReader.Deserialize<IAPItem[]>(jsonData);
                iapItems = new List<IAPItem>(jsonItems);
            }
            catch (Exception e)
            {
                Debug.Log(jsonData);
                Debug.Log(e.Message);
                Debug.Log(e.StackTrace);
                Debug.Log("Cannot parse IAP item JSON data - using default values instead. ------ THIS IS BAD -------");
                UpdateFromJSON(InitialData.iapData);
            }

            Debug.Log ("Loaded " + iapItems.Count + " iap items from memory");
		}
        SortItems();
	}

    /// <summary>
    /// Merges the catalog and then re-sorts, so the list keeps its order after an update.
    /// </summary>
    public static void UpdateFromJSON(string items)
    {
        UpdateFromJSON_Internal(items);
        SortItems();
    }

    private static void SortItems()
    {
        IAPItemSorter iapSorter = new IAPItemSorter();
        iapItems.Sort(iapSorter);
    }

    //**************json parser
    private static void UpdateFromJSON_Internal(string allItems)
    {
        // The old list is copied before clearing so items whose ids remain keep their IAPItem
        // object and player data. Ids absent from the new catalog disappear along with their
        // ownership.
        var previous = new List<IAPItem>(iapItems);
        iapItems.Clear();

        IAPItemData[] itemsData = JsonReader.Deserialize<IAPItemData[]>(allItems);
        foreach(var item in itemsData)
        {
            IAPItem saveData = null;
            foreach(var prev in previous)
            {
                if (prev.id == item.iapItemId)
                {
                    saveData = prev;
                    break;
                }
            }
            if (saveData == null)
            {
                saveData = new IAPItem(item);
            }
			else
			{
				// Replaces only the catalog data; ipd and providerData stay as they were.
				saveData.data = item;
			}
            iapItems.Add(saveData);
        }

        Debug.Log("Created/loaded " + iapItems.Count + " iap items from json array");
    }
	#endregion
}

/// <summary>
/// Per-item ownership and receipts; receipts are hidden from JSON and exposed as an array through
/// __receipts.
/// </summary>
public class IAPPlayerData
{
    public readonly string id;
    public bool owned;
    [JsonIgnore]
    public List<IAPReceipt> receipts;

    public IAPPlayerData()
    {

    }

    public IAPPlayerData(string id)
    {
        this.id = id;
        this.owned = false;
        this.receipts = new List<IAPReceipt>();
    }

    /// <summary>
    /// The getter creates the list when missing, so it never returns null. The setter copies the
    /// array into a new list and throws ArgumentNullException on null.
    /// </summary>
    public IAPReceipt[] __receipts
    {
        get
        {
            if (receipts == null)
            {
                receipts = new List<IAPReceipt>();
            }
            return receipts.ToArray();
        }
        set
        {
            receipts = new List<IAPReceipt>(value);
        }
    }


    public void MarkAsBought()
    {
        this.owned = true;
    }
}

public class IAPProviderData
{
    /// <summary>
    /// The price is kept as the string the provider gives, not as a number.
    /// </summary>
    public string price;
    public string id;
    public string description;
    public string name;

    public IAPProviderData(string id, string price, string name, string description)
    {
        this.id = id;
        this.price = price;
        this.name = name;
        this.description = description;
    }    
}
