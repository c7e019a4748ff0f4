/*
 * Builds the coin-priced store list and applies purchases made from it. Start walks
 * StoreItemMaster.storeItems in order, adds a header row whenever the category changes, and
 * creates a VirtualStoreItem for each item, whose click comes back to OnClick(StoreItem). OnClick
 * checks unlock state, ownership and cash, then either handles a special id (data reset, data
 * refresh, challenge unlock, coin purchase) or grants the item, charges its price and reports
 * spending milestones. Every such click ends with UpdateList, which redraws each spawned row.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualStoreBuilder : MonoBehaviour, IUpadatableList{
	
	public GameObject listItem;
    public GameObject prefabHeader;
	public UIDraggableCamera draggableCamera;
	
	public List<VirtualStoreItem> items;
	
	#region setup
	void Start () {
		items = new List<VirtualStoreItem>();
		string lastCategory = string.Empty;
		int i = 0;
		foreach (StoreItem item in StoreItemMaster.storeItems) {
			// A header appears only when the category changes, so items of one category must be
			// adjacent in the master list; categories starting with "0" get no header. Headers and
			// items share one counter, for example header "item 0", then "item 1" and "item 2".
			if(item.data.category != lastCategory && !item.data.category.StartsWith("0")){
				
			
	        GameObject header = GameObject.Instantiate(this.prefabHeader) as GameObject;
	        header.transform.Find("name").GetComponent<UILabel>().text = item.data.category;
			header.GetComponent<UIDragCamera>().draggableCamera = this.draggableCamera;
	        Vector3 scale = header.transform.localScale;
			
	        header.transform.parent = this.transform;
			header.transform.localScale = scale;
			
			header.name = "item "+ (i++);
			
			
			lastCategory = item.data.category;
			}
			AddItem(item,"item "+ (i++));
		}
		
		GetComponent<UITable>().Reposition();
	}
	
	void AddItem(StoreItem item, string name)
    {
        //spawn the item object
        VirtualStoreItem newItem = (GameObject.Instantiate(this.listItem) as GameObject).GetComponent<VirtualStoreItem>();

        //neutral position
        newItem.transform.position = Vector3.zero;

        //inherit parent layer
        newItem.gameObject.SetLayerRecursively(this.gameObject.layer);

        //set data
        newItem.item = item;

        //add button delegate
        newItem.onClick += new VirtualStoreItem.VirtualStoreItemClickDelegate(OnClick);
		
		newItem.GetComponent<UIDragCamera>().draggableCamera = this.draggableCamera;

        //inherit parent scale
        Vector3 scale = newItem.transform.localScale;
        newItem.transform.parent = this.transform;
        newItem.transform.localScale = scale;

        //add to list
        items.Add(newItem);
        newItem.name=name;
    }
	#endregion
	#region click
	/// <summary>
	/// This overload takes no argument; rows call the StoreItem overload.
	/// </summary>
	void OnClick(){//nothing iterest to do
	}
	void UpdateItems(){
	}
	/// <summary>
	/// Total-cash-spent thresholds. A purchase reports only the lowest threshold it crosses: going
	/// from 9000 to 35000 crosses 10000 and 30000 but reports 10000.
	/// </summary>
	private static int[] cashSpentMilestones = new int[6]{1000,10000,30000,50000,100000,1000000};
	
	void OnClick(StoreItem item){
		Debug.Log("purchasing "+item.data.name);
		
		if(item.unlocked){
			// Owned non-consumables are refused, while consumables can be bought again.
			if(item.owned && !item.data.consumable){
				Debug.Log("You already own this upgrade");
				SolvaRaAudioManager.PlayBadSelected();
			}else{
				SolvaRaAudioManager.PlayButton();
				// The price check applies to every branch below, but cash is subtracted only in
				// the challenge-unlock and regular branches.
				if(PlayerData.i.currentCash>=item.data.price){
					if(item.id=="reset-data"){
						ResetPlayerData();
						SolvaRaAudioManager.PlayCoinRegister();
					}else if(item.id == "update-data") {
						Debug.Log("Updating data");
						ServerDataManager.GetGameData();
						SolvaRaAudioManager.PlayCoinRegister();
					}else if(item.id.StartsWith("unlock-challenge")){
						PlayerData.i.SubstractCash(item.data.price,true);
						AnalyticsComponent.VirtualItemPurchased(item);
						
						UnlockNextChallenge(item.id);
						SolvaRaAudioManager.PlayCoinRegister();
					}else if(item.id == "get-money" || item.id=="get-coins"){
						//go to get-money
						AnalyticsComponent.Monetization("go-to-iap-store-from-virtual-listing",0);
						RestAreaManager.i.OnButtonIAP();
						
						// Testing builds also grant 5000 coins here.
						if(AppSettings.TESTING) PlayerData.i.AddCash(5000,true);
						SolvaRaAudioManager.PlayCoinRegister();
					}else{
					
						item.AddToPlayer();
						
						//hack
						switch(item.id){
						case "vehicle-batmobile":PlayerData.justBoughtCar = CarType.Batmobile;break;
						case "vehicle-surf":PlayerData.justBoughtCar = CarType.Surf;break;
						case "vehicle-timeextension":PlayerData.justBoughtCar = CarType.TimeExtension;break;
						}
						
						// CASH_SPENT is read before and after SubstractCash, so milestone
						// detection depends on that call updating the stat.
						int oldCashSpent = (int)PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;
						
						PlayerData.i.SubstractCash(item.data.price,true);
						SolvaRaAudioManager.PlayCoinRegister();
						PlayerData.i.virtualItemsPurchased++;
						AnalyticsComponent.VirtualItemPurchased(item);
						
						int newCashSpent = (int)PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;
						for(int k=0;k<cashSpentMilestones.Length;k++){
							if(oldCashSpent<cashSpentMilestones[k] && newCashSpent>=cashSpentMilestones[k]){
								AnalyticsComponent.CoinsSpentMilestone(cashSpentMilestones[k]);
								break;	
							}
							
						}
					}
				}else{
					DialogHelper.ShowDialog("rest area", new string[] {"You don't have enough coins. Do you want to get some more?",string.Empty,"GET COINS","NO"},DialogType.YESNO,OnNotEnoughCoinsDialog);
					Debug.Log("Not enough money to pay for that stuff");
				}
			}
		}else{
			SolvaRaAudioManager.PlayBadSelected();
			Debug.Log("item not unlocked");
		}
		// Every row is redrawn whichever branch ran, so lock, owned and price states follow the
		// change.
		UpdateList();
	}
	#endregion
	#region dialog buttons
	
	void OnNotEnoughCoinsDialog(DialogResponse response) {
		if(response==DialogResponse.YES){
			GetCoins();
		}
	}
	
	public void ResetPlayerData(){
		// reset player data
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).SetTotal(0);
		ItemMaster.GetItemById("cash").pd.SetQuantity(0);
		
		// rest challenges
		foreach(Challenge c in ChallengeMaster.allChallenges){
			c.mpd.starsEarned = 0;
			c.mpd.forceUnlocked = false;
			c.mpd.bestScore = 0;
			c.mpd.nbTimesPlayed = 0;	
		}
		
		// rest virtual items
		foreach(Item item in ItemMaster.dicUnlockables.Values){
			item.pd.SetQuantity(0);
			item.pd.unlocked=false;
			item.pd.tutorialShown = false;
		}
		
		// reset iap -- TEST only, owned not consumable can't be set to false after purchase
		foreach(IAPItem iapItem in IAPItemMaster.iapItems){
			if(iapItem.owned && !iapItem.data.consumable){
				GoogleIAB.consumeProduct(iapItem.data.googleKey);
				iapItem.ipd.owned = false;
			}
		}
		
		// Unlocks are recalculated only after all quantities and flags are cleared, then the store
		// lists are refreshed.
		ItemMaster.CheckForUnlocks();
		
		RestAreaManager.i.UpdateStoreItems();
		
		// force unlock for world 1 and 2
		for(int i=0;i<Globals.NumberOfWorlds;i++){
			// World indexes run from 0 to Globals.NumberOfWorlds minus 1. The first challenge of
			// each non-empty world is force-unlocked.
			List<Challenge> worldChallenges = ChallengeMaster.GetChallengesByWorld(i);
			if(worldChallenges.Count>0){
				worldChallenges[0].mpd.forceUnlocked = true;	
			}
		}
		
		PlayerData.i.ratedForCoins = false;
		
		// Saved last, so all the resets above are stored together.
		PlayerData.i.Save();
	}
	
	public void UnlockNextChallenge(string itemId) {
		int world = -1;
		// The world comes from the last two characters of the id, so "unlock-challenge-01" gives
		// 1. If parsing fails, TryParse sets world to 0.
		int.TryParse(itemId.Substring(itemId.Length-2),out world);
		List<Challenge> worldChallenges = ChallengeMaster.GetChallengesByWorld(world);
		if(worldChallenges!=null){
		// Only the first still-locked challenge in list order is unlocked, and the unlock checks
		// then run for it.
		foreach(Challenge c in worldChallenges){
				if(!c.IsUnlocked()){
					c.mpd.forceUnlocked = true;
					if(AppSettings.TESTING)c.mpd.starsEarned = 1;
			  		ItemMaster.CheckForUnlocks();
					ItemMaster.CheckUnlockAtLevelStart(c);
					break;
					}
			}
		
			// Challenge tiles are refreshed only while the "Menu2" scene is loaded.
			if(Application.loadedLevelName == "Menu2"){
				ChallengeTilesLoader.UpdatePanel();
			}
		}
	}
	
	public void GetCoins() {
		RestAreaManager.i.OnButtonIAP();
	}
	#endregion
	#region listing
	public void UpdateList() {
		foreach(VirtualStoreItem item in items){
			item.UpdateItem();
		}
	}
	#endregion
}
