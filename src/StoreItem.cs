using System.Collections.Generic;

/// <summary>
/// A coin store entry: catalogue data plus the item it sells. An upgrade line is a parent entry
/// with its further levels as children, bought in order.
/// </summary>
public class StoreItem
{
	public StoreItemData data;
	public List<StoreItem> children = new List<StoreItem>();

	public StoreItem(StoreItemData data)
	{
		this.data = data;
	}

	public string id
	{
		get { return data.id; }
	}

	/// <summary>
	/// The item behind the entry; null when the id is unknown, and the master then drops the entry.
	/// </summary>
	public Item item
	{
		get
		{
			if (string.IsNullOrEmpty(data.itemId))
				return null;
			return ItemMaster.GetItemById(data.itemId);
		}
	}

	public bool unlocked
	{
		get { return item.unlocked; }
	}

	public bool owned
	{
		get { return item.owned; }
	}

	/// <summary>
	/// The next thing to buy: this entry while it is not owned or can be bought again, then the
	/// first child not owned; null when the whole line is owned.
	/// </summary>
	public StoreItem GetFirstNotOwned()
	{
		if (!owned || data.consumable)
			return this;
		foreach (StoreItem child in children)
		{
			if (!child.owned)
				return child;
		}
		return null;
	}

	/// <summary>
	/// Owned levels of the line, this entry included.
	/// </summary>
	public int CountOwnedChildren()
	{
		int count = owned ? 1 : 0;
		foreach (StoreItem child in children)
		{
			if (child.owned)
				count++;
		}
		return count;
	}

	public void AddToPlayer()
	{
		item.pd.Add(data.quantity);
	}
}
