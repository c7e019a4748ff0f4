/*
 * Shows tutorial dialogs and waits for the player to dismiss them. GetAvailableTutorialsOnStart
 * picks the unlocked, unshown tutorials for the current challenge mode, ordered by priority.
 * ShowTutorial chooses a dialog by item id, then yields each frame until OnButtonOK sets a static
 * flag. ShowVehicleTutorial wraps it with a simulation pause and marks the item shown. The static
 * methods start coroutines and pass callbacks through the instance stored in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TutorialManager : MonoBehaviour {

    static TutorialManager ins;
    TutorialCallback callback;
    public delegate void TutorialCallback();

    /// <summary>
    /// Static and reset at the start of each ShowTutorial, so only one tutorial can be waited on at
    /// a time.
    /// </summary>
    static bool tutorialComplete = false; // True if player tapped OK on a tutorial

	void Awake () {
        ins = this;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
	
	}


    /*
     * Get the items that should be showed at the start of a challenge
     */
    public static System.Collections.Generic.IEnumerable<Item> GetAvailableTutorialsOnStart(Challenge c)
    {
        // Query over all unlockable items. mode flags and challenge type are combined bitwise, so
        // any shared bit selects the item. Results come in ascending tutorialPriority. The query
        // runs only when enumerated, so the unlocked and shown states are read at that moment.
        return from Item i in ItemMaster.dicUnlockables.Values
            where 
                i.unlocked && // This item must be unlocked (not much sense to show a tutorial if it is not unlocked)
                 !i.pd.tutorialShown && // this item hasn't been shown yet
                i.data.showTutorialOnStart && // this tutorial should be shown up front
                (i.data.unlockValidModes & c.type) != 0 // This tutorial must be for this kind of challenge
            orderby i.data.tutorialPriority
            select i;
    }


    /// <summary>
    /// A null item shows nothing and leaves the simulation running. tutorialShown is set only after
    /// the dialog is dismissed and the simulation resumes, and ShowTutorial alone never sets it.
    /// </summary>
    public static IEnumerator ShowVehicleTutorial(Vector3 position, Item item)
    {
        if(item != null)
        {
            SceneGameManager.i.PauseSimulation();
            yield return ins.StartCoroutine(ShowTutorial(item, position / 3.84f));
            SceneGameManager.i.ResumeSimulation();

            item.pd.tutorialShown = true;
        }

    }

    /// <summary>
    /// The switch opens one dialog whose callback is OnButtonOK. Ids with no case, and assassin
    /// challenges whose target car or item can't be found, set the flag at once, so the wait below
    /// ends on its first check.
    /// </summary>
    public static IEnumerator ShowTutorial(Item i, Vector3 position)
    {
        if(i != null)
        {
            // The mode dialogs read goals[0] and time from this challenge, so it needs at least
            // one goal.
            Challenge chal = GameSetup.chal;
            tutorialComplete = false;
            
            Debug.Log("Tutorial: " + i.id);
            switch(i.data.id)
            {
                case "controls":
                DialogHelper.ShowDialog("controls tutorial", string.Empty, DialogType.ALERT, ins.OnButtonOK);
                break;

                case "double-tap":
                DialogHelper.ShowDialog("double-tap tutorial", string.Empty, DialogType.ALERT, ins.OnButtonOK);
                break;

                case "boost-save":
                // The boost dialogs are placed at the boost button and ignore the position
                // argument.
                NewSomethingDialog.Show(BoostManager.GetPosition(), "TINY CARS: tap to make all vehicle smaller for the entire challenge. Smaller vehicles are harder to crash.", "boost-save", 1, ins.OnButtonOK);
                break;

                case "boost-timer":
                NewSomethingDialog.Show(BoostManager.GetPosition(), "FAST TIMER: tap to make the timer run faster for the entire challenge. Great to get those difficult stars.", "boost-timer", 1, ins.OnButtonOK);
                break;

                case "boost-explosives":
                NewSomethingDialog.Show(BoostManager.GetPosition(), "SUPER BOMBS: tap to make bombs explosions bigger for the entire challenge. Effective and just plain more fun!", "boost-explosives", 1, ins.OnButtonOK);
                break;

                case "boost-slow-target":
                NewSomethingDialog.Show(BoostManager.GetPosition(), "SLOW TARGET: tap to make the target cars go slowly for the entire challenge. Slower means more time to hit them!", "boost-slow-target", 1, ins.OnButtonOK);
                break;

                case "insurance-certificate":
                NewSomethingDialog.Show(position,  "Here is a reward for you: " + i.data.amountToGive + "x Insurance!\n\nYou can use it on the next screen to continue playing.", "certificate", 1, ins.OnButtonOK);
                break;
                
                case "vehicle-tnt":
                NewSomethingDialog.Show(position, "The TNT car will explode whenever it touches anything. Handle with care.", i.data.spriteName, 0, ins.OnButtonOK);
                break;
                
                case "vehicle-missile":
                NewSomethingDialog.Show(position, "Tap or swipe the Missile Truck to cause it to malfunction and explode in thousands of pieces.", i.data.spriteName, 0, ins.OnButtonOK);
                break;

                case "vehicle-wiener":
                NewSomethingDialog.Show(position, "This funny cars bounces around a lot in crashes...", i.data.spriteName, 0, ins.OnButtonOK);
                break;

                case "vehicle-batmobile":
                NewSomethingDialog.Show(position, "A super car for super players!", i.data.spriteName, 0, ins.OnButtonOK);
                break;

                case "vehicle-timeextension":
                NewSomethingDialog.Show(position, "This car is worth 5 saves/explosions. Make it go fast enough in Crash and you will get a time extension!", i.data.spriteName, 0, ins.OnButtonOK);
                break;
                
                case "vehicle-police":
                NewSomethingDialog.Show(position, "Swipe the Police car to make all other vehicles stop.", i.data.spriteName, 0, ins.OnButtonOK);
                break;
                
                case "vehicle-bank":
                NewSomethingDialog.Show(position, "The Armored Car gives you coins as long it doesn't go too fast...", i.data.spriteName, 0, ins.OnButtonOK);
                break;
                
                case "vehicle-bulldozer":
                NewSomethingDialog.Show(position, "Can't stop this...", i.data.spriteName, 0, ins.OnButtonOK);
                break;
                
                
                
                case "mode-crash":
                ObjectiveDialog.Show(chal, "Get " + chal.data.goals[0] + " explosions in " + chal.data.time + " seconds by crashing cars together.", null, ins.OnButtonOK);
                break;
                
                case "mode-survival":
                ObjectiveDialog.Show(chal, "Survive at least " + chal.data.goals[0] + " seconds without a crash", null, ins.OnButtonOK); 
                break;

                case "mode-assassin":
                // Looks up the car type of the challenge target and its item, so the dialog can
                // show the target's sprite.
                CarData targetType = CarDataMaster.GetCarDataByType(chal.data.carType);
                if(targetType != null)
                {
                    Item target = ItemMaster.GetItemById(targetType.itemId);
                    if(target != null)
                        ObjectiveDialog.Show(chal, "\n\nDon't let *ANY* target cars (shown above) through the intersections ", target.data.spriteName, ins.OnButtonOK);
                    else
                        tutorialComplete = true;
                }
                else
                    tutorialComplete = true;
                break;
                
                case "mode-save":
                ObjectiveDialog.Show(chal, "Get at least " + chal.data.goals[0] + " vehicles safely across the intersection.", null, ins.OnButtonOK);
                break;
                
                default:
                tutorialComplete = true;
                break;
            }

            // Polls once a frame until OnButtonOK runs or a case above completed the tutorial
            // immediately.
            while (!tutorialComplete)
                yield return null;

            yield break;
        }
    }

    


    /// <summary>
    /// The response is ignored; any answer ends the wait in ShowTutorial.
    /// </summary>
    public void OnButtonOK(DialogResponse response)
    {
        tutorialComplete = true;
    }

    /// <summary>
    /// Runs the insurance dialog coroutine on this instance, passing the caller's callback through.
    /// </summary>
    public static void ShowInsurance(DialogResponseDelegate callback)
    {
        ins.StartCoroutine(InsuranceDialog.ins.ShowInsurance_(callback));
    }
}
