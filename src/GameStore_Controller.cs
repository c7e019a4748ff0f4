/*
 * Coordinates in-app purchases between game code and a platform billing handler that subscribes to
 * onBillingProcessPurchase. OnBillingSupportedEvent records whether billing works, may seed price
 * data from local item data, and marks the store ready. PurchaseStoreIAP checks a request, keeps
 * the item in iap_in_cart and raises onBillingProcessPurchase. The platform then answers through
 * OnPurchaseSucceededEvent or OnPurchaseFailedEvent, which run the caller's callbacks and clear
 * the cart. ApplyPurchase grants an item's contents once per receipt, for both in-app and
 * out-of-band purchases, and the static ins holds the most recently awakened instance.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx;

public class GameStore_Controller : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently awakened instance.
	/// </summary>
	public static GameStore_Controller ins;
	
    public delegate void OnGameStoreReady_EventHandler();
    /// <summary>
    /// Raised by GameStoreReady, after ready has been set to true.
    /// </summary>
    public event OnGameStoreReady_EventHandler onGameStoreReady;

	public delegate void OnBillingProcessPurchase_EventHandler(string platform_iap_key);
	/// <summary>
	/// A platform controller subscribes here; PurchaseStoreIAP fails with NO_IAP_SDK_CONFIGURED
	/// while nothing is subscribed.
	/// </summary>
	public event OnBillingProcessPurchase_EventHandler onBillingProcessPurchase;

	/// <summary>
	/// In the editor, Start passes this as the isSupported flag, so it decides whether the editor
	/// gets simulated billing and locally built price data.
	/// </summary>
	public bool editor_debug;
	
	public bool iapStoreEnabled =false;
	
    /// <summary>
    /// Item of the purchase in progress; while it is non-null PurchaseStoreIAP refuses to start
    /// another. PurchaseProcessFinished clears it.
    /// </summary>
    IAPItem iap_in_cart = null;
    IAPReceipt iap_in_cart_receipt = null;
    bool ready = false;

    /// <summary>
    /// Callbacks for the current purchase only; PurchaseProcessFinished sets both to null after
    /// either outcome, so a caller's handlers are not kept for later purchases.
    /// </summary>
    public System.Action<IAPItem, FailReason, string> onPurchaseFailedCallback;
    public System.Action<IAPItem> onPurchaseSucceededCallback;

    public bool IsReady()
    {
    	return ready;
    }
    
	void Awake(){ 
	  ready = false;
      ins = this;
	}
	
	void Start(){
		// Outside the editor a platform controller calls OnBillingSupportedEvent. In the editor it
		// is simulated here with no connection, which makes prices come from local item data.
		if(Application.isEditor)
            OnBillingSupportedEvent(editor_debug, false);
	}

    public void OnBillingSupportedEvent(bool isSupported, bool isConnected)
    {
        Log.iap(">>IN APP PURCHASE<< Billing supported: " + isSupported);
        iapStoreEnabled = isSupported;

        // Local price data is built only when billing works but the store query did not succeed
        // (isConnected false), since a successful query already supplied store prices. Items
        // without a googleKey are skipped, and prices get a dollar prefix, e.g. a price of 2.5
        // becomes "$2.5".
        if(isSupported && !isConnected)
        {
            List<IAPProviderData> datas = new List<IAPProviderData>();
            foreach (IAPItem iap in IAPItemMaster.iapItems)
            {
                if (string.IsNullOrEmpty(iap.data.googleKey)) continue;
                datas.Add(new IAPProviderData(iap.data.googleKey, "$" + iap.data.price, iap.data.name, iap.data.description));
            }

            UpdateIAPProviderData(datas);
        }

        // Runs in every case, so ready becomes true even when billing is unsupported.
        GameStoreReady();
    }
    
    public void GameStoreReady(){
        ready = true;
        if (onGameStoreReady != null) onGameStoreReady();
	}

    // The name of the function was left for backwards compatibility
    public void PurchaseStoreIAP(IAPItem iap, System.Action<IAPItem> onPurchaseSucceeded, System.Action<IAPItem, FailReason, string> onPurchaseFailed)
    {
        // With a purchase already in the cart this returns before attaching the new callbacks, so
        // the new caller receives no success or failure call.
        if (iap_in_cart != null)
        {
            Debug.Log(">>>ERROR<<< There is already another purchase being processed");
            return;
        }

        // Callbacks are attached before the checks so each early failure below reaches this caller
        // through CompletePurchaseAsFailed, which also clears them. At these failures iap_in_cart
        // is still null, so the failure callback receives a null item. The checks run in order:
        // not ready, no billing subscriber, non-consumable already owned, no provider price
        // outside the editor.
        onPurchaseFailedCallback += onPurchaseFailed;
        onPurchaseSucceededCallback += onPurchaseSucceeded;

        if (!ready)
        {
            CompletePurchaseAsFailed(FailReason.NOT_READY, "");
            return;
        }

        if (onBillingProcessPurchase == null)
        {
            CompletePurchaseAsFailed(FailReason.NO_IAP_SDK_CONFIGURED, "");
            return;
        }

        if (iap.ipd.owned && !iap.data.consumable)
        {
            CompletePurchaseAsFailed(FailReason.ALREADY_OWNED, "");
            return;
        }

        if (iap.providerData == null && !Application.isEditor)
        {
            CompletePurchaseAsFailed(FailReason.MISSING_PRICE, "");
            return;
        }

        // Filling the cart here blocks further purchases and gives OnPurchaseSucceededEvent the
        // item to compare the reported one against.
        iap_in_cart = iap;

        if (iap_in_cart != null && onBillingProcessPurchase != null)
            onBillingProcessPurchase(iap_in_cart.data.googleKey);
    }

    /// <summary>
    /// Calls the current failure callback with the cart item, which may be null, then resets all
    /// purchase state.
    /// </summary>
    private void CompletePurchaseAsFailed(FailReason reason, string message)
    {
        if (onPurchaseFailedCallback != null)
            onPurchaseFailedCallback(iap_in_cart, reason, message);
        
        PurchaseProcessFinished();
    }

    private void CompletePurchaseAsSucceeded()
    {
        if (onPurchaseSucceededCallback != null)
            onPurchaseSucceededCallback(iap_in_cart);

        PurchaseProcessFinished();
    }

    /// <summary>
    /// Simulates a purchase without a billing SDK, skipping the ready and ownership checks and
    /// replacing any pending cart and callbacks. The fake Google receipt gets fresh GUIDs as order
    /// id and token, so ApplyPurchase never sees it as a repeat, and its purchaseState keeps the
    /// int default 0, so it takes the success path.
    /// </summary>
    public void PurchaseFromEditor(IAPItem iap, System.Action<IAPItem> onPurchaseSucceeded, System.Action<IAPItem, FailReason, string> onPurchaseFailed)
    {
        iap_in_cart = iap;
        onPurchaseSucceededCallback = onPurchaseSucceeded;
        onPurchaseFailedCallback = onPurchaseFailed;

        OnPurchaseSucceededEvent(iap, new IAPReceipt(IAPProvider.Google) { orderId = System.Guid.NewGuid().ToString(), purchaseToken = System.Guid.NewGuid().ToString(), sku = iap.data.googleKey });
    }

	public void OnPurchaseSucceededEvent(IAPItem iap, IAPReceipt receipt){
        iap_in_cart_receipt = receipt;
        // A null item, or one whose iapItemId differs from the cart's, is reported as an SDK
        // failure and nothing is granted.
        if (iap == null || iap.data.iapItemId != iap_in_cart.data.iapItemId)
        {
            AnalyticsComponent.Monetization("iap-bad-data-001");
            CompletePurchaseAsFailed(FailReason.SDK_FAILED, "Something is not groovy with the transaction. Please contact us.");
            return;
        }

        AnalyticsComponent.Monetization("iap-success/" + iap.id);
        Log.iap(">>SUCCESS<< On purchasse completed! " + iap.data.name);
        // Only purchaseState 0 grants items; any other state reports an SDK failure without
        // applying the receipt.
        if (receipt.purchaseState == 0)
        {
            ApplyPurchase(receipt);
            CompletePurchaseAsSucceeded();

		}
		else{
            Log.iap(">>ERROR<< On purchasse completed state was not 0-OWNED: " + receipt.purchaseState);
            AnalyticsComponent.Monetization("iap-state-was-not-owned");
            CompletePurchaseAsFailed(FailReason.SDK_FAILED, "On purchasse completed state was not 0-OWNED");            
		}
	}

    public void OnPurchaseFailedEvent(string storeMessage)
    {
        string failMessage = "Purchase couldn't be completed. Please try again later.";

        
        // The store's own message, not a fixed text, is what the failure callback receives.
        CompletePurchaseAsFailed(FailReason.SDK_FAILED, storeMessage);
        Log.iap(">>ERROR<< Purchase on app store failed: " + storeMessage);
	}
	
    /// <summary>
    /// Matches each entry to an item by its Google SKU and attaches it as providerData; entries
    /// with no matching item are ignored. PurchaseStoreIAP reads providerData to decide whether a
    /// price is known.
    /// </summary>
    public void UpdateIAPProviderData(List<IAPProviderData> skusData){
		
		foreach (IAPProviderData data in skusData)
		{
			IAPItem iap = IAPItemMaster.GetItemBySKU(IAPProvider.Google, data.id);
            if (iap != null)
                iap.providerData = data;
		}
	}

    /// <summary>
    /// Grants receipts that a store query found but that were not recorded locally; the repeat
    /// check in ApplyPurchase still guards each one.
    /// </summary>
    public void ApplyOutOfBandPurchases(List<IAPReceipt> receipts)
    {
        Log.iap("There are " + receipts.Count + " out-of-band purchases to apply");
        foreach (IAPReceipt r in receipts)
        {
            AnalyticsComponent.Monetization("out-of-band-purchase");
            ApplyPurchase(r);
        }
    }

	/// <summary>
	/// Looks the item up from the receipt's provider and SKU rather than from the cart, so it also
	/// serves out-of-band receipts.
	/// </summary>
	void ApplyPurchase(IAPReceipt receipt)
    {
        Log.iap("Applying purchse sku: " + receipt.sku);
        IAPItem iap = IAPItemMaster.GetItemBySKU(receipt.provider, receipt.sku);

        if (iap == null) 
        {
            Log.iap(">>ERROR<< Cannot retrieve IAPItem from SKU " + receipt.sku + " and provider " + receipt.provider);
            return;
        }

        // Analytics are sent before the repeat check, so a re-applied receipt is still reported.
        // The price goes out in cents, e.g. 2.5 becomes 250.
        AnalyticsComponent.IAP(iap.data.iapItemId, (int)(iap.data.price * 100), receipt.provider.ToString());
        bool alreadyProcessedReceipt = false;
        // A receipt counts as already applied when its order id or its purchase token matches a
        // receipt stored on the item. In debug builds a stored order id containing android.test is
        // let through again, so such purchases can be repeated.
        foreach(IAPReceipt ownedReceipt in iap.ipd.receipts)
        {
            if (ownedReceipt.orderId == receipt.orderId ||  ownedReceipt.purchaseToken == receipt.purchaseToken)
            {
                Log.iap(">>ERROR<< A receipt is being re-applied. orderId: " + receipt.orderId + " -- token: " + receipt.purchaseToken);
                AnalyticsComponent.Monetization("double-receipt-processing");
                alreadyProcessedReceipt = true;
                if (Debug.isDebugBuild && ownedReceipt.orderId.Contains("android.test"))
                    alreadyProcessedReceipt = false;

            }
        }

        if (alreadyProcessedReceipt) return;
        // Recording the receipt before granting makes a later call with the same receipt return at
        // the check above. Non-consumables become owned, so PurchaseStoreIAP then rejects them
        // with ALREADY_OWNED.
        iap.ipd.receipts.Add(receipt);
        if (iap.data.consumable)
        {
        }
        else
        {
            iap.ipd.owned = true;
        }
        

        // Each entry maps an item to a quantity. The item with id cash adds that amount to the
        // player's cash; any other item is unlocked if needed, has its tutorial marked as shown,
        // and gets the quantity added. E.g. {cash: 100, X: 2} adds 100 cash and 2 of X.
        Dictionary<Item, int> itemsList = iap.data.itemsList;
        foreach(Item item in itemsList.Keys)
        {
            Log.iap("Adding item " + item.id + " from iap " + receipt.sku);
            if (item.id == "cash")
            {
                PlayerData.i.AddCash(itemsList[item], true);
                continue;
            }
            if (!item.unlocked)
            {
                item.Unlock(false);
                item.pd.tutorialShown = true;
            }

            item.pd.Add(itemsList[item]);

        }
	}

    /// <summary>
    /// Clears the cart, the receipt and both callbacks, so the next PurchaseStoreIAP can start and
    /// old handlers are not called again.
    /// </summary>
    private void PurchaseProcessFinished()
    {
        Log.iap(">>IN APP PURCHASE<< Purchase process finished!");
        iap_in_cart = null;
        iap_in_cart_receipt = null;
        onPurchaseFailedCallback = null;
        onPurchaseSucceededCallback = null;
    }
}
