/*
 * One row of the coin store. Start sends the row's button to Clicked and draws the row with
 * UpdateItem, which VirtualStoreBuilder calls again after each click. Clicked passes the first
 * not-owned item of the row's upgrade chain to the builder, not the row's own item. UpdateItem
 * chooses the description and icon, and shows or hides the price, lock, owned count, sold stamp
 * and progress bar according to the item's unlock, consumable and ownership state.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualStoreItem : MonoBehaviour {
	public delegate void VirtualStoreItemClickDelegate(StoreItem item);
	
	public StoreItem item;
	public VirtualStoreItemClickDelegate onClick;
	
	public UILabel labelOwned;
	public UILabel labelPrice;
	public UILabel labelDescription;
	public UILabel labelName;
	public UISprite image;
	public UISprite coins;
	public UISlider progressBar;
	public GameObject goLock;
	public GameObject goSoldStamp;
	
	void Start () {
		GetComponent<UIButtonMessage>().functionName = "Clicked";
		GetComponent<UIButtonMessage>().target = gameObject;
		UpdateItem();
	}
	
	public void Clicked(){
		// Nothing is sent when GetFirstNotOwned returns null, as for a fully owned chain.
		StoreItem firstNotOwned = item.GetFirstNotOwned();
		if(onClick!=null && firstNotOwned!=null){
			onClick(firstNotOwned);	
		}
	}
	
	
	public void UpdateItem(){
		labelName.text = item.data.name;
		
		if(item.data.id.StartsWith("unlock-challenge")){
			// DYNAMIC
			int world = -1;
			// The world index comes from the last two id characters, as in VirtualStoreBuilder.
			// World 0 gets one name and any other world the second. The placeholders are filled
			// from the first locked challenge; if none is locked, labelDescription keeps its
			// earlier text.
			int.TryParse(item.data.id.Substring(item.data.id.Length-2),out world);
			if(world>=0){
				string worldName = world==0 ? "\"Guardian Angel\"" : "\"Devil's Advocate\"";
				
				List<Challenge> worldChallenges = ChallengeMaster.GetChallengesByWorld(world);
				if(worldChallenges!=null){
					foreach(Challenge c in worldChallenges){
						if(!c.IsUnlocked()){
							labelDescription.text = item.data.description.Replace("__WORLD__",worldName).Replace("__CHALLENGE__",c.GetMissionNumber().ToString());
							break;
						}
					}
				}
				
			}
		}else{
			labelDescription.text = item.data.description;
		}
		
		if(image.atlas.GetSprite(item.data.spriteName)!=null){
			image.spriteName = item.data.spriteName;
		}else if(image.atlas.GetSprite(item.data.spriteName+".psd")!=null){
			image.spriteName = item.data.spriteName+".psd";
		}else{
			image.spriteName = "store-default-icon.psd";
		}
		
		
		// not-for-sale item
		if(item.data.id.StartsWith("get-coins")){
			labelName.text = item.data.name;
			
			labelPrice.gameObject.SetActiveRecursively(false);
			progressBar.gameObject.SetActiveRecursively(false);
			goSoldStamp.active = false;
			goLock.active = false;
			labelOwned.gameObject.SetActiveRecursively(false);
			coins.gameObject.SetActiveRecursively(false);
		}else{
			// regular item
			
			
			
			if(!item.unlocked){
                goLock.active = true;
				goSoldStamp.active = false;
				progressBar.gameObject.SetActiveRecursively(false);
				
				labelPrice.text="Locked";
				labelOwned.gameObject.active = false;
				
				// A negative unlockWorldId means the item unlocks after a number of completed
				// challenges. Otherwise world and level are zero-based, so world 0, level 4 reads
				// "challenge 1-5".
				if(item.item.data.unlockWorldId<0){
					labelDescription.text = "Unlock by completing "+item.item.data.levelToUnlock+" challenges";
				}else{
					if(item.item.data.unlockOnLevelStart){
						labelDescription.text = "Unlock at challenge #"+(item.item.data.levelToUnlock+1);
					}else{
						labelDescription.text = "Unlock by completing challenge "+(item.item.data.unlockWorldId+1)+"-"+(item.item.data.levelToUnlock+1);
					}
				}
                
				coins.gameObject.active = false;
			}else{
				coins.gameObject.active = true;
				goLock.active = false;
				// Consumables always show their price and the quantity the player holds.
				if(item.data.consumable){
					goSoldStamp.active = false;
					progressBar.gameObject.SetActiveRecursively(false);
					labelPrice.text = item.data.price.ToString();
                    labelOwned.gameObject.active = true;
					labelOwned.text="(owned: "+item.item.pd.quantity+")";
				}else{
                	labelOwned.gameObject.active = false;
		
					// Without children the item is a single upgrade, showing the sold stamp if
					// owned and the price otherwise.
					if(item.children.Count==0){
						progressBar.gameObject.SetActiveRecursively(false);
						if(item.owned){
							goSoldStamp.active = true;
							labelPrice.gameObject.active = false;
							coins.gameObject.active = false;
						}else{
							goSoldStamp.active = false;
							labelPrice.gameObject.active = true;
							labelPrice.text = item.data.price.ToString();
						}
					}else{
						
						// all children and self should be taken in account for the slider position
						progressBar.gameObject.SetActiveRecursively(true);
						
						StoreItem firstNotOwned = item.GetFirstNotOwned();
						if(firstNotOwned==null){
							labelPrice.gameObject.active = false;
							// When fully upgraded, a 2-step slider set to 1 shows a full bar.
							progressBar.numberOfSteps = 2;
							progressBar.sliderValue = 1f;
							labelDescription.text = "Fully upgraded.";
							goSoldStamp.active = true;
							coins.gameObject.active = false;
						}else{
							goSoldStamp.active = false;
							labelPrice.text = firstNotOwned.data.price.ToString();
							// The step count includes the item and its children. For example, 3
							// children with CountOwnedChildren returning 2 give 5 steps and a
							// value of 2/4 = 0.5.
							progressBar.numberOfSteps = item.children.Count+2;
							progressBar.sliderValue = ((float)item.CountOwnedChildren()/(item.children.Count+1));
							labelDescription.text = firstNotOwned.data.description;
						} 
					}
				}
				
			}
		}
		
		
	}
}
