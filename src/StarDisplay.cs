using UnityEngine;

public class StarDisplay : MonoBehaviour {
	
		UILabel labelCoins;

	// Use this for initialization
	void Start () {
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).addListener(OnCashChange);
		labelCoins = GetComponent<UILabel>();
		// The starting value comes from PlayerData.starsEarned, while later updates use the stat's
		// total.
		UpdateCoins(PlayerData.starsEarned);
	}
	
	public void OnCashChange(float current, float total){
		UpdateCoins((int)total);
	}
	
	void OnDestroy () {
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).removeListener(OnCashChange);
	}
	
	void UpdateCoins (int amount) {
		labelCoins.text = amount.ToString();
	}
}
