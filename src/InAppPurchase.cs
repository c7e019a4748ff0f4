/*
 * Defines plain data records for store items and a packet holding two lists of them. Both lookups
 * search token_iaps first and then promotions, and return the first match or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class InAppPurchase{
	
	public string iap_name;
	public string iap_category;
	public string iap_sprite_name;
	public string iap_description;
	public bool sale;
	public bool promotion;
	public bool consumable;
	public bool entitlement;
	public bool subscription;
	public string price;
	public string sale_price;
	public string sale_description;
	public string quantity;
	public string iap_platform;
	public string iap_platform_key;

    
	
}

//GameStore
public class DB_GameStorePacket{
	
	public List<InAppPurchase> token_iaps;
	public List<InAppPurchase> promotions;
	
	/// <summary>
	/// Both lists have to be non-null, because each is enumerated without a check and foreach over
	/// null throws.
	/// </summary>
	public InAppPurchase GetIAP(string iap_name)
	{
		foreach (InAppPurchase iap in token_iaps) 
		{
			if(iap.iap_name == iap_name)
				return iap;
		}
		foreach (InAppPurchase iap in promotions) 
		{
			if(iap.iap_name == iap_name)
				return iap;
		}
		return null;
	}
	
	/// <summary>
	/// Same search order as GetIAP, but matched on iap_platform_key, so a key found in both lists
	/// resolves to the token_iaps entry.
	/// </summary>
	public InAppPurchase GetIAPFromPlatformKey(string iap_platform_key)
	{
		foreach (InAppPurchase iap in token_iaps) 
		{
			if(iap.iap_platform_key == iap_platform_key)
				return iap;
		}
		foreach (InAppPurchase iap in promotions) 
		{
			if(iap.iap_platform_key == iap_platform_key)
				return iap;
		}
		return null;
	}
}
