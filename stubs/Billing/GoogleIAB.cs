// Stands in for the Prime31 Google IAB (Android in-app billing) plug-in: billing is supported, nothing is paid unless a test's own call sets GoogleIAB.TestPays.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string purchaseToken;
	public long purchaseTime;
	public int purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	// A fresh engine is a fresh device: nothing stays subscribed.
	internal static void Clear()
	{
		billingSupportedEvent = null;
		billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseCompleteAwaitingVerificationEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null;
		consumePurchaseFailedEvent = null;
	}

	internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void InventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
	internal static void PurchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void PurchaseFailed(string msg) { if (purchaseFailedEvent != null) purchaseFailedEvent(msg); }
	internal static void ConsumeSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
	internal static void ConsumeFailed(string msg) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(msg); }
}

public static class GoogleIAB
{
	/// <summary>
	/// Test-only switch: false (unpaid) unless a test's own code sets it. Host.Reset sets it back to false.
	/// </summary>
	public static bool TestPays;

	// Purchases made (paid) and not yet consumed, by sku.
	static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

	static GoogleIAB()
	{
		Host.OnReset += () => { TestPays = false; owned.Clear(); GoogleIABManager.Clear(); };
	}

	public static void init(string publicKey)
	{
		// Billing is always reported supported without contacting any store; the real plug-in
		// binds to the Play billing service and can report it unsupported.
		Host.Post(GoogleIABManager.BillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		var purchases = new List<GooglePurchase>(owned.Values);
		var infos = new List<GoogleSkuInfo>();
		// Sku details are made up here: title and description repeat the sku and every price is a
		// fixed "$0.99", where the real plug-in returns store data.
		foreach (string sku in skus)
			infos.Add(new GoogleSkuInfo { productId = sku, title = sku, description = sku, price = "$0.99" });
		Host.Post(() => GoogleIABManager.InventorySucceeded(purchases, infos));
	}

	public static void purchaseProduct(string sku)
	{
		if (!TestPays) {
			Console.WriteLine("[GoogleIAB] purchase of " + sku + " not paid");
			Host.Post(() => GoogleIABManager.PurchaseFailed("Unable to buy item (response: 7:Payment not made)"));
			return;
		}
		var p = new GooglePurchase {
			productId = sku,
			orderId = "GPA." + Guid.NewGuid().ToString("N"),
			purchaseToken = Guid.NewGuid().ToString("N"),
			purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			purchaseState = 0
		};
		owned[sku] = p;
		Console.WriteLine("[GoogleIAB] purchase of " + sku + " paid, order " + p.orderId);
		Host.Post(() => GoogleIABManager.PurchaseSucceeded(p));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase p;
		if (owned.TryGetValue(sku, out p)) {
			owned.Remove(sku);
			Host.Post(() => GoogleIABManager.ConsumeSucceeded(p));
		} else {
			Host.Post(() => GoogleIABManager.ConsumeFailed("Item not owned: " + sku));
		}
	}

	/// <summary>
	/// Empty body: nothing is unbound here, unlike the real plug-in, which disconnects from the
	/// billing service.
	/// </summary>
	public static void unbindService()
	{
	}
}
