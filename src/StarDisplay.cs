/*
 * Shows the star total in this object's UILabel. It starts from PlayerData.starsEarned, then
 * follows the STARS_COLLECTED stat's total, truncated to int.
 */
using UnityEngine;

public class StarDisplay : MonoBehaviour {
	
		UILabel labelStars;

	// Use this for initialization
	void Start () {
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).addListener(OnStarsChange);
		labelStars = GetComponent<UILabel>();
		UpdateStars(PlayerData.starsEarned);
	}
	
	public void OnStarsChange(float current, float total){
		UpdateStars((int)total);
	}
	
	void OnDestroy () {
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).removeListener(OnStarsChange);
	}
	
	void UpdateStars (int amount) {
		labelStars.text = amount.ToString();
	}
}
