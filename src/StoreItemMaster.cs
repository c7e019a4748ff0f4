/*
 * Keeps the store catalogue: a flat map by store id, plus a sorted list of top-level items that
 * hold their children. Init loads items from the bundled JSON or from per-item saved data, drops
 * entries with no linked item, and builds the tree. UpdateFromJSON merges server data and rebuilds
 * the tree. The id list is written back through the save delegate registered with PlayerData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StoreItemMaster {
	public static Dictionary<string, StoreItem> allStoreItems;
	public static List<StoreItem> storeItems;
	
	/// <summary>
	/// Preferences key that holds only the id list; each item's fields are saved separately by its
	/// data object.
	/// </summary>
	private static string KEY = "all_storeItems";
	
	public static void Init(bool forceUpdate) {
		allStoreItems = new Dictionary<string, StoreItem>();
		storeItems = new List<StoreItem>();
		CreateStoreItems(forceUpdate);
		
		PlayerData.AddSaveDelegate(Save);
	}
	
	public static StoreItem GetStoreItemById(string id) {
		return allStoreItems.ContainsKey(id) ? allStoreItems[id] : null;
	}
	
	public static List<StoreItem> GetUnlockedStoreItems() {
		List<StoreItem> unlockedStoreItem = new List<StoreItem>();
		
		foreach (StoreItem item in allStoreItems.Values) {
			if (item.unlocked)
				unlockedStoreItem.Add(item);
		}
		
		return unlockedStoreItem;
	}
	
	/// <summary>
	/// With 500 cash, an enabled first-not-owned entry priced 400 counts and one priced 600 does
	/// not.
	/// </summary>
	public static int GetNumberOfPurchasableItems(int cash) {
		int count = 0;
		
		foreach (var item in GetUnlockedStoreItems()) {
			StoreItem subitem = item.GetFirstNotOwned();
			if (subitem != null && subitem.data.price <= cash && subitem.data.enabled)
				count++;
		}
		
		return count;
	}
	
	static void Save() {
		List<string> savedList = new List<string>();
		foreach (string key in allStoreItems.Keys) {
			savedList.Add(key);
		}
		
		PlayerPrefsEx.SetStringArray(KEY, savedList.ToArray());
	}
	
	private static void CreateStoreItems(bool forceUpdate) {
		
		string[] savedKeys = PlayerPrefsEx.GetStringArray(KEY);
		
		// With no saved id list, or on a forced update, items are rebuilt from the bundled JSON.
		// Otherwise each saved id is rebuilt from its own stored data, and a repeated id is added
		// only once.
		if (savedKeys == null || forceUpdate) {
			Debug.Log("Creating Store Data for the first time");
			UpdateFromJSON_Internal(InitialData.ItemListFromJSON(InitialData.storeItemData));
		} 
		else {
			Debug.Log("Loading Store Data from memory...");
			
			foreach (string id in savedKeys) {
				if (GetStoreItemById(id) == null) {
					StoreItemData data = StoreItemData.FromPlayerData(id);
					StoreItem item = new StoreItem(data);
					allStoreItems.Add(id, item);
				}
			}
			
			Debug.Log("\t... found " + allStoreItems.Values.Count + " items");
			
		}
	
		// Entries whose linked item can't be found are dropped on both paths. The keys are
		// collected first because a Dictionary can't be modified while it is being enumerated.
		List<string> toRemove = new List<string>();
		foreach (StoreItem item in allStoreItems.Values) {
			if (item.item == null) {
				toRemove.Add(item.data.id);
			}
		}
		foreach (string key in toRemove) {
			allStoreItems.Remove(key);
		}
		
		CreateHierarchy();
	}
	
	/// <summary>
	/// Two passes ensure every parent is known before children attach, and clearing children first
	/// keeps a rebuild from duplicating them. An item takes part if it is enabled, or if
	/// AppSettings.TESTING is set and its category contains Misc. A child whose parent id is
	/// unknown stays out of the tree.
	/// </summary>
	private static void CreateHierarchy() {
		storeItems.Clear();
		
		//first run should perform set up and set only top-level items
		foreach (var item in allStoreItems.Values) {
			item.children.Clear();
			
			if (item.data.enabled || (AppSettings.TESTING && item.data.category.Contains("Misc"))) {
				if (string.IsNullOrEmpty(item.data.parentId))
					storeItems.Add(item);
			}
		}
		
		//second run should find parent for the children
		foreach (var item in allStoreItems.Values) {
			if (item.data.enabled || (AppSettings.TESTING && item.data.category.Contains("Misc"))) {
				if (!string.IsNullOrEmpty(item.data.parentId)) {
					StoreItem parentItem = StoreItemMaster.GetStoreItemById(item.data.parentId);
					if (parentItem != null)
						parentItem.children.Add(item);
				}
			}
		}
		
		StoreItemSorter sorter = new StoreItemSorter();
		storeItems.Sort(sorter);
		foreach (var item in allStoreItems.Values) {
			item.children.Sort(sorter);
		}
	}
	
	public static void UpdateFromJSON(ArrayList items) {
		UpdateFromJSON_Internal(items);
		CreateHierarchy();
	}
	
	public static void UpdateFromJSON_Internal(ArrayList items) {
		
		PreviewLabs.PlayerPrefs.DeleteKey(KEY);
		
		Debug.Log("Store Data: parsing " + items.Count + " items");
		
		List<string> receivedIds = new List<string>();
		
		foreach (Hashtable hts in items) {
			string storeId = (string)hts["storeItemId"];
			string itemId = (string)hts["itemId"];
			string name = (string)hts["name"];
			string categ = (string)hts["category"];
			string description = (string)hts["description"];
			int quantity = Convert.ToInt32(hts["quantity"]);
			int order = Convert.ToInt32(hts["order"]);
			int price = Convert.ToInt32(hts["price"]);
			bool consumable = (bool)hts["consumable"];
			bool visible = hts.Get("enabled", false);
			string parent = hts.Get("parentStoreItemId", string.Empty);
			string spriteName = hts.Get("spriteName", "unknown");
			
			receivedIds.Add(storeId);
			
			StoreItem storeItem = GetStoreItemById(storeId);
			// New ids are created and added; every item, new or existing, then has all its fields
			// overwritten from the row and saved.
			if (storeItem == null) {
				storeItem = new StoreItem(new StoreItemData(storeId, itemId, name, description, categ, order, quantity, price, consumable, visible, parent));
				allStoreItems.Add(storeId, storeItem);
			}
			//update item attributes
			StoreItemData data = storeItem.data;
			data.name = name;
			data.description = description;
			data.consumable = consumable;
			data.itemId = itemId;
			data.price = price;
			data.order = order;
			data.quantity = quantity;
			data.enabled = visible;
			data.parentId = parent;
			data.category = categ;
			data.spriteName = spriteName;
			storeItem.data.Save();
		}
		
		// Ids missing from this batch, or whose linked item is missing, are removed, so each batch
		// is treated as the full catalogue.
		List<string> toRemove = new List<string>();
		foreach (string key in allStoreItems.Keys) {
			if (!receivedIds.Contains(key) || allStoreItems[key].item == null)
				toRemove.Add(key);
		}
		Debug.Log("Removing StoreItem from the list: " + toRemove.Count);
		foreach (string key in toRemove) {
			Debug.Log("    ... " + key);
			allStoreItems.Remove(key);
		}
		
		Debug.Log("StoreItem left: " + allStoreItems.Count);
	}
}
