/*
 * Drives the single boost button for the current challenge. Start picks the boost item from the
 * challenge type and hides the button. ShowIfPossible shows it with a scale animation when the
 * boost is unlocked and owned. Update hides it again after three seconds unless the player taps
 * it, and the countdown halts while the animation is paused. A tap consumes one unit, applies the
 * effect for the challenge type, slides the button off and hides it. The static methods reach the
 * one instance through a field set in Awake, so they need that object to have woken first.
 */
using UnityEngine;
using System.Collections;

public class BoostManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; every static method goes through it.
    /// </summary>
    static BoostManager ins;
    UISprite sprite;
    Item boost;
    EZAnimation anim;
    /// <summary>
    /// Seconds left before automatic dismissal; reset to 3 each time the button is shown.
    /// </summary>
    float timer;
    UILabel label;
    

	void Awake () {
        ins = this;

	}
	
	void Start () {
        sprite = transform.Find("sprite").GetComponent<UISprite>();
        label = transform.Find("label").GetComponent<UILabel>();

        // A challenge type with no case here leaves boost null, so ShowIfPossible_ never shows the
        // button and ShouldWeAskForBoostOnRestart returns false.
        switch (GameSetup.chal.type)
        {
            case ChallengeType.Crash:
                boost = ItemMaster.GetItemById("boost-explosives");
                break;
            case ChallengeType.Assassin:
                boost = ItemMaster.GetItemById("boost-slow-target");
                break;
            case ChallengeType.Save:
                boost = ItemMaster.GetItemById("boost-save");
                break;
            case ChallengeType.Survival:
                boost = ItemMaster.GetItemById("boost-timer");
                break;
        }
       
        // The button starts hidden and appears only through ShowIfPossible.
        gameObject.SetActiveRecursively(false);
    }
	
	// Update is called once per frame
	void Update () {
        // Used for automatic dismissal of this boost
        if (anim != null && ! anim.Paused)
        {
            // The countdown runs only after ShowIfPossible_ has created anim, and pauses with it,
            // so PauseAnimation also freezes the dismissal.
            timer -= Time.deltaTime;
            if(timer < 0)
            {
                gameObject.SetActiveRecursively(false);
            }
        }
    }

    public void OnButton()
    {   
        StartCoroutine(ActivateBoost());
    }

    /// <summary>
    /// True only for a boost that is unlocked but not owned, which is the case where the player
    /// could buy it.
    /// </summary>
    public static bool ShouldWeAskForBoostOnRestart()
    {
        if (ins.boost != null && ins.boost.unlocked && !ins.boost.owned)
            return true;

        return false;
    }

    /// <summary>
    /// Reads ins.boost.data.name, so it needs a boost chosen in Start.
    /// </summary>
    public static void AskForBoostPurchase(DialogResponseDelegate callback)
    {
        DialogHelper.ShowDialog(
            "main",
            "You can use Boost: " + ins.boost.data.name + " to help with this challenge. \n\nWould you like to purchase some?",
            DialogType.YESNO,
            callback
        );
    }

    /// <summary>
    /// Uses anim, which only ShowIfPossible_ sets, so the button must have been shown before it is
    /// tapped. Crash challenges have no case in the switch below; for them only the global flag,
    /// the used unit and the sprite change.
    /// </summary>
    IEnumerator ActivateBoost()
    {
        Globals.boostActivated = true;

        // Takes one unit of the boost from the player's stock.
        boost.pd.Remove(1);
        label.text = string.Empty;
        // Just stop the wiggle and set the sprite once.
        anim.Stop();
        sprite.spriteName = "boost-activated";
        
        switch (GameSetup.chal.type)
        {
            case ChallengeType.Survival:
                SceneGameManager.i.timerMultiplier = PowerData.boostTimer;
                break;
            case ChallengeType.Save:
                GameObject[] saveCars = GameObject.FindGameObjectsWithTag("Car");
                foreach (GameObject car in saveCars)
                    car.GetComponent<BaseVehicle>().ApplyBoostSave();
                break;
            case ChallengeType.Assassin:
                GameObject[] assassinCars = GameObject.FindGameObjectsWithTag("Car");
                foreach (GameObject car in assassinCars)
                    car.GetComponent<BaseVehicle>().ApplyBoostAssassin();
                break;
        }

        // The activated sprite stays in place for one second. The slide to x -500 takes 0.3
        // seconds, and the 0.5 second wait lets it finish before the object is hidden.
        yield return new WaitForSeconds(1f);

        // Animate off..
        AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(-500, 0, 0), EZAnimation.linear, 0.3f, 0f);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActiveRecursively(false);
    }

    public static void ShowIfPossible()
    {
        ins.ShowIfPossible_();
    }

    void ShowIfPossible_()
    {
        
        // Owned and unlocked are both required; an unowned boost is offered through the purchase
        // dialog instead.
        if (boost != null && boost.unlocked && boost.owned)
        {
            gameObject.SetActiveRecursively(true);
            sprite.spriteName = boost.data.spriteName;
            sprite.MakePixelPerfect();
            // Shrinks the sprite to 80% of its pixel-perfect size.
            sprite.transform.localScale *= 0.8f;
            anim = AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.one * 1.5f, EZAnimation.linear, -0.3f, 0f);
            timer = 3;
        }
    }

    public static void PauseAnimation()
    {
        if (ins.anim != null)
            ins.anim.Paused = true;
    }

    public static void ResumeAnimation()
    {
        if (ins.anim != null)
            ins.anim.Paused = false;
    }

    public static Vector3 GetPosition()
    {
        return ins.gameObject.transform.position;
    }

}
