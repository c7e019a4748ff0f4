/*
 * Adapts the Google Play billing plugin, GoogleIAB and its GoogleIABManager events, to
 * GameStore_Controller. Start subscribes to the plugin's events, initializes billing with the
 * public key, and hooks onBillingProcessPurchase so store purchase requests become
 * GoogleIAB.purchaseProduct calls. When billing is supported it queries inventory for the known
 * Google SKUs. The result refreshes prices, applies purchases not recorded locally, retries
 * consumption of consumables and finally marks the store connected. Purchase results are turned
 * into IAPReceipt objects and handed back to the store controller, which holds all purchase state.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleStore_Controller : MonoBehaviour {

	#region Static
	
	public const int PROVIDER_ID = 1000;
	
	/// <summary>
	/// Passed to GoogleIAB.init in Start.
	/// </summary>
	public const string GOOGLE_STORE_IAP_KEY			= "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public static GoogleStore_Controller ins;
	
	#endregion
	
	#region Public Properties
	
	#endregion
	
	#region Private Variables
	
	#endregion
	
	#region Inspector Variables
    /// <summary>
    /// Set in the inspector; every billing result is forwarded to it, so it has to be assigned
    /// before Start runs.
    /// </summary>
    [SerializeField]
    GameStore_Controller storeController;
    #endregion

	#region Getter Setters
	#endregion
	
	#region Unity lifecycle
	void Awake () {
		ins = this;

	}
	
	void Start () {

        // Subscriptions come before GoogleIAB.init so that no event raised by initialization is
        // missed.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += verifyPurchase;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += comsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

		
		Log.iap(">>ANDROID BILLING<<: START INITIALIZATION");
		GoogleIAB.init(GOOGLE_STORE_IAP_KEY);
        // Subscribing here is what lets PurchaseStoreIAP pass its NO_IAP_SDK_CONFIGURED check.
        storeController.onBillingProcessPurchase += OnBillingProcessPurchaseEvent;
    }

    

    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Log.iap(">>ANDROID BILLING SUCCESS<<: QUERY INVENTORY: " + purchases.Count + " purchases and " + skus.Count + " SKUs");
        List<IAPProviderData> datas = new List<IAPProviderData>();
        // Store prices replace any local ones through UpdateIAPProviderData.
        foreach(GoogleSkuInfo skuInfo in skus)
        {
            datas.Add(new IAPProviderData(skuInfo.productId, skuInfo.price, skuInfo.title, skuInfo.description));
        }

        storeController.UpdateIAPProviderData(datas);


        List<IAPReceipt> receipts = new List<IAPReceipt>();
        // Purchases for unknown SKUs are skipped. A purchase whose orderId is not among the item's
        // stored receipts becomes a new receipt queued as out-of-band.
        foreach(GooglePurchase purchase in purchases)
        {
            IAPItem iapItem = IAPItemMaster.GetItemBySKU(IAPProvider.Google, purchase.productId);
            if (iapItem == null) continue;
            bool purchaseFound = false;
            IAPReceipt existentPurchase = null;
            foreach (IAPReceipt receipt in iapItem.ipd.receipts)
            {
                if (receipt.orderId == purchase.orderId)
                {
                    purchaseFound = true;
                    existentPurchase = receipt;
                    break;
                }    
            }

            if (!purchaseFound)
            {
                // OUT-OF-BAND PURCHASE
                Log.iap("Hey, this purchase is not in our inventory: " + purchase.productId);
                existentPurchase = new IAPReceipt(IAPProvider.Google);
                existentPurchase.orderId = purchase.orderId;
                existentPurchase.purchaseTime = purchase.purchaseTime;
                existentPurchase.purchaseState = purchase.purchaseState;
                existentPurchase.sku = purchase.productId;
                existentPurchase.purchaseToken = purchase.purchaseToken;
                receipts.Add(existentPurchase);
            }
            // A consumable still in the inventory with state 0 was not consumed, so consumption is
            // retried; this covers known and new receipts alike, and new ones are still applied
            // below.
            if (iapItem.data.consumable && existentPurchase.purchaseState == 0)
            {
                Log.iap("Purchase is consumable, but wasn't consumed. Let's try to consume now: " + existentPurchase.sku);
                GoogleIAB.consumeProduct(purchase.productId);
                continue;
            }
        }

        // Out-of-band receipts are applied before the store is marked ready, and isConnected true
        // keeps OnBillingSupportedEvent from overwriting the store prices with local ones.
        storeController.ApplyOutOfBandPurchases(receipts);
        storeController.OnBillingSupportedEvent(true, true);
    }

    void queryInventoryFailedEvent(string obj)
    {
        Log.iap(">>ANDROID BILLING FAILED<<: QUERY INVENTORY." + obj);
        // A failed query still reports billing as supported but not connected, so the store falls
        // back to local price data and becomes ready.
        storeController.OnBillingSupportedEvent(true, false);
    }

    /// <summary>
    /// Only logs the two values it receives.
    /// </summary>
    void verifyPurchase(string arg1, string arg2)
    {
        Log.iap(">>ANDROID BILLING SUCCESS<<: VERIFY PURCHASE." + arg1 + " - " + arg2);
    }

    void OnApplicationQuit()
    {
        GoogleIAB.unbindService();
    }
    
    #endregion

    #region Event handlers

    private void billingSupportedEvent() {
		Log.iap(">>ANDROID BILLING SUCCESS<<: BILLING SUPPORTED!");
        
		// Inventory is queried only after support is confirmed; the query result, not this event,
		// completes store setup.
		GoogleIAB.queryInventory(IAPItemMaster.GetGoogleSkus());
	}
	
	private void billingNotSupportedEvent( string msg ) {
		Log.iap(">>ANDROID BILLING FAILED<<: BILLING NOT SUPPORTED: " + msg);
        
        // Unsupported billing still makes the store ready, with iapStoreEnabled false and no price
        // data seeded.
        storeController.OnBillingSupportedEvent(false, false);
	}

    private void OnBillingProcessPurchaseEvent(string iap_platform_key)
    {
        Log.iap(">>ANDROID BILLING<<: Purchase product: " + iap_platform_key);
        // Receives the item's googleKey from PurchaseStoreIAP.
        GoogleIAB.purchaseProduct(iap_platform_key);
    }
    
	private void purchaseSucceededEvent( GooglePurchase purchase ) {
        

		Log.iap(">>ANDROID BILLING SUCCESS<<: Purchase success: " + purchase.productId + ". state: " + purchase.purchaseState);

        IAPItem googleItem = IAPItemMaster.GetItemBySKU(IAPProvider.Google, purchase.productId);
        // Consumables in state 0 are consumed at once so they can be bought again. The receipt is
        // forwarded either way, and a null googleItem is passed on for the store controller to
        // reject.
        if (googleItem != null && googleItem.data.consumable && purchase.purchaseState == 0)
        {
            
            //Consume 
            GoogleIAB.consumeProduct(purchase.productId);
        }

        IAPReceipt receipt = new IAPReceipt(IAPProvider.Google);
        receipt.orderId = purchase.orderId;
        receipt.purchaseTime = purchase.purchaseTime;
        receipt.purchaseState = purchase.purchaseState;
        receipt.sku = purchase.productId;
        receipt.purchaseToken = purchase.purchaseToken;

        storeController.OnPurchaseSucceededEvent(googleItem, receipt);

    }

    private void purchaseFailedEvent(string storeMessage) {
        Log.iap(">>ANDROID BILLING ERROR<<: Purchase failed: " + storeMessage);
        // Forwards the plugin's message, which becomes the message given to the failure callback.
        storeController.OnPurchaseFailedEvent(storeMessage);
	}
	
    /// <summary>
    /// Consume results are only logged; neither handler changes purchase state.
    /// </summary>
    private void comsumePurchaseSucceededEvent(GooglePurchase purchase) {
        Log.iap(">>ANDROID BILLING SUCCESS<<: Consume success: " + purchase.productId);
	}
	
	private void consumePurchaseFailedEvent( string msg ) {
        Log.iap(">>ANDROID BILLING SUCCESS<<: Consume fail: " + msg);
	}
	
	#endregion
	
	#region Main Methods
	#endregion
	
	#region Util Methods
	#endregion
	
	#region Event Handlers
	#endregion
}
