/*
 * Controls the store scene. Awake publishes the instance in the static field i, Start records the
 * visit and shows the virtual-goods view, and button callbacks switch between the real-money and
 * virtual-store cameras. It also runs the rate-for-coins and watch-video reward flows through
 * confirmation dialogs, and pushes refreshes to the store lists. Escape or the back button saves
 * player data, dismisses the added level and destroys this object.
 */
using UnityEngine;

public class RestAreaManager : MonoBehaviour {
	private const string OFFERWALL_ADCOLONY_ZONE = "Offer Wall Video";
	public static RestAreaManager i;
	void Awake(){
		i = this;
	}
	
	public UIScrollList statList;
	public GameObject statItemPrefab;
	
	public SpriteText textVersion;
	
	public UIPanelManager panelManager;
	
	public Camera cameraIAP;
	public Camera cameraVirtualStoreConsumable;
	
	public GameObject glowButtonIAP;
	public GameObject glowButtonStore;
	
	private Camera[] views;

	#region setup
	void Start(){
		SceneTransitions.UnblockInput();
		PlayerData.i.incStat(StatType.STORE_VISIT,1);
		AnalyticsComponent.StoreVisit(false);
		
		// Only these two cameras take part in view switching. TurnCameraOn reads this array, so it
		// must be filled before the first switch.
		views= new Camera[2];
		views[0] = cameraIAP;
		views[1] = cameraVirtualStoreConsumable;
		
		
		TurnCameraOn(cameraVirtualStoreConsumable);
	}
	#endregion
	#region stats
	protected void AddStatToList(string label,float val){
		AddStatToList(label,val.ToString());
	}
	
	protected void AddStatToList(string label,string val){
		// The stat prefab needs at least two SpriteText children: the first gets the label and the
		// second the value.
		UIListItemContainer statItem = ((UIListItemContainer)statList.CreateItem(statItemPrefab));
		statItem.gameObject.SetActiveRecursively(true);
		SpriteText[] texts = statItem.GetComponentsInChildren<SpriteText>();
		texts[0].Text = label;
		texts[1].Text = val;
	}
	#endregion
	
	#region update
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			SolvaRaAudioManager.PlayButton();
			GoBack();	
		}	
		
	}
	#endregion
	#region dialogs
	public void ActivateAbout(){
	}
	#endregion
	#region button callbacks
	public void OnButtonBack(){
		SolvaRaAudioManager.PlayButton();
		GoBack();	
	}
	public void OnButtonIAP(){
		AnalyticsComponent.Monetization("store-iap-visit",0);
		AnalyticsComponent.StoreVisit(true);
		TurnCameraOn(cameraIAP);
		// The glow marks which tab is active.
		glowButtonIAP.active = true;
		glowButtonStore.active = false;
	}
	public void OnButtonVirtualStoreConsumable(){
		glowButtonIAP.active = false;
		glowButtonStore.active = true;
		TurnCameraOn(cameraVirtualStoreConsumable);
	}
	#endregion
	#region views
	private void TurnCameraOn(Camera cam){
		// Every view is turned off before the requested one is enabled, so only one of the two
		// stays visible.
		for ( int i = 0 ; i < views.Length ; ++i ) {
			views[i].gameObject.active = false;
		}
		cam.gameObject.active = true;
	}
	#endregion
	#region rating
	public GameObject ratingForCoins;
	public void OnRateButton() {
		// Does nothing once the player has been rewarded for rating.
		if(PlayerData.i.ratedForCoins){
			return;
		}
		
		DialogHelper.ShowDialog("rest area", new string[] {"Rate this app and get "+Globals.Data.coinsForRating+" coins?",string.Empty,"RATE","NO"},DialogType.YESNO,delegate(DialogResponse response) {
			if(response==DialogResponse.YES){
				// On YES the listing link opens, the flag blocks a repeat reward, the coins are
				// added, and the store's rate entry is hidden.
				Application.OpenURL(AppSettings.listingLink);
				PlayerData.i.ratedForCoins = true;
				PlayerData.i.AddCash(Globals.Data.coinsForRating,true);
				AnalyticsComponent.Monetization("rate-for-coins",Globals.Data.coinsForRating);
				IAPStoreBuilder.HideRate();
			}
		});
		
	}
	

	public void WatchVideo_Ask() {
		 // When no video ad is available, no dialog appears.
		 if(AdController.IsVideoAdAvailable()){
			DialogHelper.ShowDialog("rest area", new string[] {"Watch a video and earn "+Globals.Data.coinsForVideo+" coins?",string.Empty,"WATCH","NO"},DialogType.YESNO,delegate(DialogResponse response) {
				if(response==DialogResponse.YES){
					WatchVideo_ShowVideo();
                }
			});
        }
	}
	
	public void WatchVideo_ShowVideo(){
	    AnalyticsComponent.Monetization("watch-video",Globals.Data.coinsForVideo);
		AdController.ShowVideoAd(WatchVideo_Completed);
	}
	
	public static void WatchVideo_Completed(AdCompletionCode code) {
		int amount = Globals.Data.coinsForVideo;
		Debug.Log("+++++++++++++++++++++++++++++++++++++++ Video completed");
		// A completion code equal to the enum's default value is treated like NOTHING_TO_SHOW, so
		// no coins are given.
		if(code==AdCompletionCode.NOTHING_TO_SHOW || code==default(AdCompletionCode)){
			DialogHelper.ShowDialog("rest area", new string[] {"There are no videos to show now. Try again later.", "CONTINUE",string.Empty,string.Empty },DialogType.ALERT, null);
		}else{
			// The amount is read before the dialog, so the shown and credited values match. Cash
			// is added only when the dialog is dismissed.
			DialogHelper.ShowDialog("give-coins", new string[] {amount+"", "OK",string.Empty,string.Empty },DialogType.ALERT,delegate(DialogResponse response) {
				AnalyticsComponent.Monetization("watch-video-completed",Globals.Data.coinsForVideo);
				PlayerData.i.AddCash(amount,true);
				SolvaRaAudioManager.PlayCoinRegister();
			});
		}
	}
	#endregion
	
	private void GoBack(){
		
		// Data is saved before the added level is dismissed and this object is destroyed.
		PlayerData.i.Save();
		
		SceneTransitions.DismissAddedLevel();
		
		SolvaRaAudioManager.PlayBadSelected();
		Destroy (gameObject);
	}
	
	public GameObject[] listsToUpdate;
	
	public void UpdateStoreItems() {
		foreach(GameObject list in listsToUpdate){
			// DontRequireReceiver means objects without an UpdateList method raise no error.
			list.SendMessage("UpdateList",SendMessageOptions.DontRequireReceiver);
			
		}
	}
}
