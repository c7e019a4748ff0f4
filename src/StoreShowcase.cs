using UnityEngine;

public class StoreShowcase : MonoBehaviour {

	// The item showcases in the main menu
	// Show two items mostly
	// Has a "view full store" button that brings the player to the full store
	
	private static StoreShowcase ins;
	
	public UIImageButton item1;
	public UIImageButton item2;
	
	public UILabel labelCash;

	
	private void Awake() {
		ins=this;
	}
	
	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	/// <summary>
	/// Returns false and leaves the showcase untouched when nothing can be offered; otherwise it
	/// activates it and fills both slots.
	/// </summary>
	public bool PrepareShowcase() {
		// check all store items not have the player, and with a required level sufficient
		// if there are more than 2, randomly select two
		
		// don't show this if there's no item to show
		var list=StoreItemMaster.GetUnlockedStoreItems();
		if (list.Count==0) {
			return false;
		}
		
		gameObject.SetActiveRecursively(true);
		
		// get item number 1
		StoreItem item1=list[Random.Range(0,list.Count)];
		StoreItem item2=null;

		// get item number 2
		if (list.Count!=1) {
			var count=0;
			do {
				item2=list[Random.Range(0,list.Count)];
				count++;
			} while (item1==item2 && count < 20);
			if (item1==item2) {
				item2=null;						// failed to get a good item 2, so dont show this...
			}
		}
		
		// assign the items
		AssignStoreItem(this.item1, item1);
		AssignStoreItem(this.item2, item2);
		
		labelCash.text=PlayerData.i.currentCash+"$";
		
		return true;
	}

	/// <summary>
	/// A null item hides its button, so a single-item list shows one button only.
	/// </summary>
	private void AssignStoreItem(UIImageButton button, StoreItem item) {
		if (item==null) {
			button.gameObject.SetActiveRecursively(false);
			return;
		}

		button.gameObject.SetActiveRecursively(true);
				
		// All three button states use the same sprite, so the image does not change on hover or
		// press.
		button.normalSprite=item.item.data.spriteName;
		button.hoverSprite=item.item.data.spriteName;
		button.pressedSprite=item.item.data.spriteName;
		
		button.GetComponentInChildren<UISprite>().spriteName=item.item.data.spriteName;
		button.GetComponentInChildren<UILabel>().text=item.data.price+"$";
	}
	
	private void OnButtonItem1() {
		// to the store
		SceneTransitions.ToStore();
	}
	
	private void OnButtonItem2() {
		// to the store
		SceneTransitions.ToStore();
	}
	
	private void OnButtonFullStore() {
		// to the store
		SceneTransitions.ToStore();
	}
}
