/*
 * One row of the real-money store. Start points the row's UIButtonMessage at Clicked and fills the
 * labels through UpdateItem, which IAPStoreBuilder also calls on every refresh. A click passes the
 * item to the builder's handler, unless IAPStoreBuilder.consume is set, in which case it consumes
 * a pending receipt instead.
 */
using UnityEngine;

public class IAPStoreItem : MonoBehaviour {
	public delegate void IAPStoreItemClickDelegate(IAPItem item);
	
	public IAPItem iap;
	public IAPStoreItemClickDelegate onClick;
	
	public UILabel labelPrice;
	public UILabel labelDescription;
	public UILabel labelName;
	public GameObject labelOwned;
	public UISprite image;
	
	void Start () {
		GetComponent<UIButtonMessage>().functionName = "Clicked";
		GetComponent<UIButtonMessage>().target = gameObject;
		UpdateItem();
	}
	
	public void Clicked(){
		if(IAPStoreBuilder.consume){
			IAPReceipt pending = null;
			// The last receipt with purchase state 0 becomes the pending one; every receipt is
			// logged.
			foreach(IAPReceipt ipd in iap.ipd.receipts){
				if(ipd.purchaseState==0)
				pending = ipd;
				Debug.Log(ipd.sku+": "+ipd.purchaseState + " -- "+ipd.orderId + " -- ");
			}
			
			if(pending!=null){
				
				Log.iap("Trying to consume: "+pending.sku);
				GoogleIAB.consumeProduct(pending.sku);
				iap.ipd.owned = false;
				
			}
			
			
		}else if(onClick!=null && iap!=null && !iap.owned){
			// Only reached for items the player does not own yet, and only when a handler is set.
			onClick(iap);	
		}
	}
	
	public void UpdateItem(){
		labelName.text = iap.data.name;
		labelDescription.text = iap.data.description;
		
		// The sprite falls back from the exact name, to the name with ".psd" added, to a default
		// icon.
		if(image.atlas.GetSprite(iap.data.spriteName)!=null){
			image.spriteName = iap.data.spriteName;
		}else if(image.atlas.GetSprite(iap.data.spriteName+".psd")!=null){
			image.spriteName = iap.data.spriteName+".psd";
		}else{
			image.spriteName = "store-default-icon.psd";
		}
		
		labelOwned.active = false;
		if(iap.ipd.owned){
			labelOwned.active = true;
			labelPrice.gameObject.active = false;
		}else{
			// Items without a store key hide the price. Keyed items show the provider's price, or
			// "editor" or "??" when that price is missing.
			if(!string.IsNullOrEmpty(iap.data.googleKey)){
				if(iap.providerData!=null){
					labelPrice.text = iap.providerData.price;
				}else{
					if(Application.isEditor){
						labelPrice.text = "editor";
					}else{
						labelPrice.text = "??";
					}
				}
			}else{
				labelPrice.gameObject.active = false;
			}
		}
		
		labelDescription.text = iap.data.description;
	}
}
