using System.Collections.Generic;

/// <summary>
/// Sorts by category, then by order, like IAPItemSorter.
/// </summary>
public class StoreItemSorter : IComparer<StoreItem>
{
	public int Compare(StoreItem a, StoreItem b)
	{
		int strCmp = string.Compare(a.data.category, b.data.category);
		if (strCmp != 0)
			return strCmp;

		if (a.data.order > b.data.order)
			return 1;
		if (a.data.order < b.data.order)
			return -1;
		return 0;
	}
}
