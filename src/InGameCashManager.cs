/*
 * Turns gameplay events into pooled coin pickups and shows the earned-cash stat in a label. Static
 * event methods choose a coin count and a value per coin, then CoinStream or CoinExplosion spawn
 * the coins over time on the coroutine host ins, which Awake must set first. Start hooks
 * OnCashChanged to the CASH_EARNED stat; that listener stores a target value and Update copies it
 * into the label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameCashManager : MonoBehaviour {

	private const float UPDATE_DELAY=0.1f;
	private const float POP_DELAY=0.1f;
	
	private static InGameCashManager ins;
	
	private UILabel labelCash;
	private int targetCash;
	private int currentCash;
	private float timerToUpdate;

	/// <summary>
	/// Reset in Start to 2 when the coin duplicator item exists and is owned, otherwise to 1. It
	/// scales each coin's value, not the number of coins.
	/// </summary>
	private static int cashMultiplier=1;			// 2x if the player bought the double cash upgrade
	
	private void Awake() {
		ins=this;	
	}
	
	// Use this for initialization
	private void Start () {
		labelCash=gameObject.GetComponent<UILabel>();
		labelCash.text="0";
		
		PlayerData.i.GetStat(StatType.CASH_EARNED).addListener(new Stat.ChangeLister(OnCashChanged));
		
		cashMultiplier=1;
		var item=ItemMaster.COIN_DUPLICATOR;
		if (item!=null && item.owned) {
			cashMultiplier=2;
		}
	}
	
	public void OnCashChanged( float current, float total) {
		
		targetCash=(int)current;
		
		timerToUpdate=UPDATE_DELAY;
	}
	
	private void OnDestroy() {
		PlayerData.i.GetStat(StatType.CASH_EARNED).removeListener(new Stat.ChangeLister(OnCashChanged));
	}
	
	// Update is called once per frame
	private void Update () {
		// The label jumps straight to the latest target, with at most one write per frame, rather
		// than counting up.
		if (targetCash!=currentCash) {
			currentCash=targetCash;
			labelCash.text=currentCash.ToString();
		}
	}

	//<EVENTS

		// these come from outside of this script
		// use them as if they're events (ei: this method will be called whenever x happens)
	
	// cash events
	public static void OnCarSaved(Car car) {
		// Example: a moneyPerSave of 3 with the duplicator spawns 3 coins worth 2 each, 6 in all.
		CoinStream(car.transform.position, 0, Globals.Data.moneyPerSave, 1*cashMultiplier);
	}
	
	public static void OnCarExplosion(Car car) {
		if (car.type==CarType.Bank) {
			// Bank cars burst their coins outward in a ring of radius 2, and this path starts the
			// coroutine directly instead of going through CoinStream's active check.
			ins.StartCoroutine(CoinExplosion(car.transform.position, 2, BankTruck.GetCoinsPerExplosion(), 1*cashMultiplier));
		} else {
			CoinStream(car.transform.position, 0, Globals.Data.moneyPerExplosion_Normal, 1*cashMultiplier);
		}
	}
	
	public static void OnCarExplosionAssassinTarget(Car car) {
		CoinStream(car.transform.position, 0, Globals.Data.moneyPerExplosion_AssassinTarget, 1*cashMultiplier);
	}
	
	public static void OnSavingStreak(Vector3 position, int level) {
		// The coin count grows with the streak level: level 3 pops three times
		// moneyPerSavingStreakLevel coins, scattered up to 0.6 units away.
		CoinStream(position, 0.6f, Globals.Data.moneyPerSavingStreakLevel*level, 1*cashMultiplier);
	}
	
	public static void OnChainReaction(Vector3 position, int level) {
		CoinStream(position, 0.6f, Globals.Data.moneyPerChainReactionLevel*level, 1*cashMultiplier);
	}
	
	public static void OnBonusBarFull(Vector3 position) {
		CoinStream(position, 0, Globals.Data.moneyPerBonus, 1*cashMultiplier);
	}
	
	public static void OnCloseCall(Vector3 location) {
		CoinStream(location, 0.6f, Globals.Data.moneyPerCloseCall, 1*cashMultiplier);
	}
	
	/// <summary>
	/// Always returns 0, whatever starsEarned is.
	/// </summary>
	public static int ApplyCashChallengeCompletionBonus(int starsEarned) {
		// not used anymore
		return 0;
	}
	
	//<
	
	public static void DropBankTruckCoin(Vector3 position, int nbCoins) {
		// All coins spawn in the same frame at the same spot, unlike the timed streams.
		for (int n=0;n<nbCoins;n++) {
			CreateCoin(1*cashMultiplier, position, 0.5f);
		}
	}
	
	public static void ApplyBankTruckInteraction(int cash) {
	}
	
	private static void CreateCoin(int value, Vector3 start, float animTime=0.5f) {
		GameObject go=ObjectPool.instance.GetObjectForType("prefabCoinPickup",false);
		go.GetComponent<CoinPickup>().Init(value, start, animTime);
	}
	
	private static void CoinStream(Vector3 position, float range, int coinsToPop, int valuePerCoin) {
		// When the manager object is inactive, the request is dropped and no coins spawn.
		if (ins.gameObject.active) {		// crappy way to prevent exceptions
			ins.StartCoroutine(_CoinStream(position, range, coinsToPop, valuePerCoin));
		}
	}
	
	private static IEnumerator _CoinStream(Vector3 position, float range, int coinsToPop, int valuePerCoin) {
		while (coinsToPop > 0) {
			coinsToPop--;
			// Each coin gets its own x and y offset in [-range, range], so a range of 0 stacks
			// every coin on the position.
			CreateCoin(valuePerCoin,position+new Vector3(Random.Range(-range,range),Random.Range(-range,range),0),0.5f);
			// Coins appear 0.1 s apart, so 5 coins are spread over about 0.4 s.
			yield return new WaitForSeconds(UPDATE_DELAY);					// pause until next coin
		}
	}
	
	/// <summary>
	/// A single scratch vector shared by every running CoinExplosion; each one overwrites all three
	/// components before using it.
	/// </summary>
	private static Vector3 coinDirection;											// global temp vector3 (small optimization)
	
	// works like a fountain
	private static IEnumerator CoinExplosion(Vector3 start, float range, int coinsToPop, int valuePerCoin) {
		while (coinsToPop > 0) {
			coinsToPop--;

			GameObject coin=ObjectPool.instance.GetObjectForType("prefabCoinPickup",false);
			
			float angle=Random.Range(0,360);
			
			coinDirection.x=Mathf.Cos(angle);
			coinDirection.y=Mathf.Sin(angle);
			coinDirection.z=0;							// explode in the final direction (only 1 shot)
			
			coin.GetComponent<CoinPickup>().Init(valuePerCoin, start, start+coinDirection*range, 0.5f);
			
			// Waits 0.02 s between coins, five times faster than a stream.
			yield return new WaitForSeconds(UPDATE_DELAY/5);					// pause until next coin
		}
	}
		
}
