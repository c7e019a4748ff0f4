/*
 * Mirrors the player's cash in this object's UILabel, updating on each cash notification and
 * unsubscribing on destroy.
 */
using UnityEngine;

public class CoinDisplayNGUI : MonoBehaviour {

	UILabel labelCoins;

	// Use this for initialization
	void Start () {
		ItemMaster.cashData.AddListener(OnCashChange);
		labelCoins = GetComponent<UILabel>();
		UpdateCoins(PlayerData.i.currentCash);
	}
	
	public void OnCashChange(int quantity){
		UpdateCoins(quantity);
	}
	
	void OnDestroy () {
		ItemMaster.cashData.RemoveListener(OnCashChange);
	}
	
	void UpdateCoins (int amount) {
		labelCoins.text = amount.ToString();
	}
}
