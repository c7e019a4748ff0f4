/*
 * Builds the scrolling list of real-money store items and runs the purchase dialogs for them.
 * Start creates one IAPStoreItem for each IAPItem that passes its filters, sends each item's click
 * to OnClick, adds its UpdateItem to a static refresh delegate, then lays out the table. OnClick
 * either hands the rate and watch-video entries to RestAreaManager, or asks the player to confirm
 * and passes the purchase to GameStore_Controller, whose success and failure callbacks show result
 * dialogs. Static members (the refresh delegate, the rate item and the instance set in Awake) let
 * other classes refresh or hide items without holding a reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPStoreBuilder : MonoBehaviour, IUpadatableList {

	public GameObject listItem;
	public UIDraggableCamera draggableCamera;
	private static System.Action onUpdateItems;
	private static IAPStoreItem itemRate;
	
	
	
	// Use this for initialization
	void Start () {
		// The delegate is static, so it is cleared here before new items subscribe. Otherwise
		// UpdateItem handlers added by an earlier instance of this builder would remain.
		IAPStoreBuilder.onUpdateItems = null;
		
		int i = 0;
		foreach (IAPItem item in IAPItemMaster.iapItems) {
			// The rate-for-coins entry is skipped once the player has already rated.
			if(item.id=="free-rate" && PlayerData.i.ratedForCoins){
				continue;
			}
			
				// An item is listed only when it has no store key, when provider data has arrived
				// for it, or when running in the editor. The counter advances only for listed
				// items, so names stay consecutive: "0", "1", "2".
				if(string.IsNullOrEmpty(item.data.googleKey) || item.providerData!=null || Application.isEditor){
					int j=i++;
					AddItem(item,j+"");
				}
		}
		
		// Reposition runs after every item is parented, so the table lays out the full set at
		// once.
		GetComponent<UITable>().Reposition();
	}
	
	void AddItem(IAPItem item, string name)
    {
        //spawn the item object
        IAPStoreItem newItem = (GameObject.Instantiate(this.listItem) as GameObject).GetComponent<IAPStoreItem>();

        //neutral position
        newItem.transform.position = Vector3.zero;

        //inherit parent layer
        newItem.gameObject.SetLayerRecursively(this.gameObject.layer);

        //set data
        newItem.iap = item;

        //add button delegate
        newItem.onClick = new IAPStoreItem.IAPStoreItemClickDelegate(OnClick);
		// Every spawned item subscribes, so one UpdateListing call refreshes all rows.
		IAPStoreBuilder.onUpdateItems+=newItem.UpdateItem;
		
		newItem.GetComponent<UIDragCamera>().draggableCamera = this.draggableCamera;

        //inherit parent scale
        Vector3 scale = newItem.transform.localScale;
        // Assigning a parent keeps the world scale by changing localScale, so the prefab's saved
        // local scale is put back afterwards.
        newItem.transform.parent = this.transform;
        newItem.transform.localScale = scale;

        newItem.name = name;
		// Kept so HideRate can remove this entry after the player rates.
		if(item.id=="free-rate"){
			itemRate = newItem;	
		}
         
    }
	
	public void UpdateList(){ UpdateListing(); }
	
	/// <summary>
	/// Static so other classes can refresh the rows without an instance. It does nothing when no
	/// item has subscribed.
	/// </summary>
	public static void UpdateListing(){
		if(IAPStoreBuilder.onUpdateItems!=null){
			IAPStoreBuilder.onUpdateItems();	
		}
	}
	
	/// <summary>
	/// Deactivates the rate entry and unparents it. The table, reached through the instance saved
	/// in Awake, then repositions without it.
	/// </summary>
	public static void HideRate(){
		if(itemRate!=null){
			itemRate.gameObject.SetActiveRecursively(false);
			itemRate.transform.parent=null;
			ins.GetComponent<UITable>().Reposition();
		}
	}
	
	#region item click
	void OnClick(IAPItem item){
		// Until the store controller reports ready, every click only shows an alert.
		if(!GameStore_Controller.ins.IsReady()){
			DialogHelper.ShowDialog("rest area",new string[]{"Initialisation not completed","OK",string.Empty,string.Empty},DialogType.ALERT,null);	
			return;
		}
		
		if(item.id=="free-rate"){
			// The coins offered in RestAreaManager's rate dialog come from this item's "cash"
			// amount.
			Globals.Data.coinsForRating = item.data.itemsList[ItemMaster.GetItemById("cash")];
			RestAreaManager.i.OnRateButton();
		}else if(item.id == "free-watch") {
			RestAreaManager.i.WatchVideo_ShowVideo();
		}else{
			
			// dialog
			AnalyticsComponent.Monetization("ask-buy-iap/"+item.id,0);
			// In the editor the item's own price is shown, since items can be listed there without
			// provider data.
			string priceText = Application.isEditor? item.data.price.ToString() : item.providerData.price;
			string message = string.Format("Purchase '{0}' for {1}",item.data.name,priceText);
			DialogHelper.ShowDialog("rest area",new string[]{message,string.Empty,"BUY","CANCEL"},DialogType.YESNO,delegate(DialogResponse response) {
				if(response==DialogResponse.YES){
					AnalyticsComponent.Monetization("ask-buy-iap-response-yes/"+item.id,0);
					OnPurchaseIAPAcceptEvent(item);
				}else{
					AnalyticsComponent.Monetization("ask-buy-iap-response-no/"+item.id,0);
					Debug.Log("Purchase option not accepted by player");
				}
			});
		}
		
		// update UI
	    if(IAPStoreBuilder.onUpdateItems!=null)
			IAPStoreBuilder.onUpdateItems();
	}
	
	
	/// <summary>
	/// Read by IAPStoreItem.Clicked. When set, a click consumes a pending receipt instead of
	/// opening this purchase flow.
	/// </summary>
	public static bool consume;
	/// <summary>
	/// Both paths report back through the same success and failure callbacks.
	/// </summary>
	public void OnPurchaseIAPAcceptEvent(IAPItem itemToPurchase){
		if(Application.isEditor){
			GameStore_Controller.ins.PurchaseFromEditor(itemToPurchase, OnPurchaseSucceeded, OnPurchaseFailed);
		}else{
			GameStore_Controller.ins.PurchaseStoreIAP(itemToPurchase, OnPurchaseSucceeded, OnPurchaseFailed);
		}
	}
	
	void OnPurchaseFailed(IAPItem item, FailReason reason, string errorMessage){
		string message = "---";
		// Each known reason gets its own message and analytics event. Any other reason logs the
		// error text, with spaces turned into dashes and URL-escaped, followed by the item id.
		switch(reason){
		case FailReason.ALREADY_OWNED:message = "Hummm, looks like you already own this item."; AnalyticsComponent.Monetization("iap-already-owned/"+reason,0);break;
		case FailReason.NO_IAP_SDK_CONFIGURED:message = "There are no servers configured to process purchases";AnalyticsComponent.Monetization("iap-no-sdk-conf/"+reason,0);break;
		case FailReason.MISSING_PRICE:message = "Sorry, we can't proceed as we are missing the price for this item.";AnalyticsComponent.Monetization("iap-missing-price/"+reason,0);break;
		case FailReason.NOT_READY:message = "Can't connect to billing server";AnalyticsComponent.Monetization("iap-not-ready/"+reason,0);break;
		default: message = "Purchase couldn't be completed. Please try again later";AnalyticsComponent.Monetization("iap-fail/"+WWW.EscapeURL(errorMessage.Replace(" ","-"))+"/"+item.id,0);break;
		}
		DialogHelper.ShowDialog("rest area",new string[]{message,"OK",string.Empty,string.Empty},DialogType.ALERT,null);
	}
	
	void OnPurchaseSucceeded(IAPItem iap){
		PlayerData.i.Save();
		
		string message = "Thanks!\n";
		Dictionary<Item, int> itemsRewarded = iap.data.itemsList;
		foreach(Item rewardedItem in itemsRewarded.Keys){
			// Adds one line per rewarded item as "<amount> <name>" below "Thanks!".
			message+="\n"+itemsRewarded[rewardedItem]+" "+rewardedItem.data.name;
		}
		DialogHelper.ShowDialog("rest area",new string[]{message,"OK",string.Empty,string.Empty},DialogType.ALERT,null);
		
		// Refreshes every registered list, so owned markers and prices are redrawn.
		RestAreaManager.i.UpdateStoreItems();
	}
	#endregion
	
	/// <summary>
	/// Set in Awake so the static HideRate can reach this instance's table.
	/// </summary>
	private static IAPStoreBuilder ins = null;
	void Awake(){
		ins = this;
	}

}
