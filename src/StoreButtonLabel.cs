/*
 * Every 3 seconds, shows how many store items the current cash can buy. When the count is above
 * 10, the label shrinks to 80% of its starting size.
 */
using UnityEngine;

public class StoreButtonLabel : MonoBehaviour {
	Vector3 originalSize;
	// Use this for initialization
	void Start () {
		InvokeRepeating("UpdateNbItems",0f,3f);
		originalSize = transform.localScale;
	}
	
	void UpdateNbItems() {
		int nb = StoreItemMaster.GetNumberOfPurchasableItems(PlayerData.i.currentCash);
		GetComponent<UILabel>().text = nb+"";
		
		if(nb>10){
			transform.localScale = (originalSize*0.8f);
		}else{
			transform.localScale = originalSize;
		}
	}

}
