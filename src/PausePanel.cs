/*
 * Pause overlay. Awake finds the music and sound on and off children by name and turns the UI
 * camera off. BringIn turns the camera on and plays the position tween forward; Dismiss turns it
 * off and plays the tween back. The toggles flip the player's music and sound settings and redraw
 * the buttons, and the other buttons pass straight to the scene's game manager. The static methods
 * use the instance stored in Awake.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {

    static PausePanel ins;

    protected GameObject musicButtonOn;
    protected GameObject musicButtonOff;
    protected GameObject sfxButtonOn;
    protected GameObject sfxButtonOff;
    public Camera uiCamera;

	void Awake () {
        ins = this;

        // These children must exist under this object with exactly these names, or Find returns
        // null and Awake throws.
        musicButtonOn = transform.Find("music on").gameObject;
        musicButtonOff = transform.Find("music off").gameObject;
        sfxButtonOn = transform.Find("sound on").gameObject;
        sfxButtonOff = transform.Find("sound off").gameObject;

        // The camera stays off until BringIn so the panel isn't drawn during play.
        uiCamera.gameObject.active = false;
	}
	
	// Use this for initialization
	void Start () {
        SetButtonsStates();
	}

    public static void BringIn()
    {
        ins.uiCamera.gameObject.active = true;
        // The tween is enabled before Play, so it can start from a disabled state.
        ins.GetComponent<TweenPosition>().enabled = true;
        ins.GetComponent<TweenPosition>().Play(true);
    }

    public static void Dismiss()
    {
        // The camera turns off at once, so the backward tween is not seen.
        ins.uiCamera.gameObject.active = false;
        ins.GetComponent<TweenPosition>().Play(false);
    }

    /// <summary>
    /// For music and for sound, exactly one of the on and off buttons stays active, matching
    /// PlayerData.
    /// </summary>
    public static void SetButtonsStates()
    {
        if(PlayerData.i.musicActive)
        {
            ins.musicButtonOn.gameObject.SetActiveRecursively(true);
            ins.musicButtonOff.gameObject.SetActiveRecursively(false);
        }
        else
        {
            ins.musicButtonOn.gameObject.SetActiveRecursively(false);
            ins.musicButtonOff.gameObject.SetActiveRecursively(true);
        }

        if (PlayerData.i.sfxActive)
        {
            ins.sfxButtonOn.gameObject.SetActiveRecursively(true);
            ins.sfxButtonOff.gameObject.SetActiveRecursively(false);
        }
        else
        {
            ins.sfxButtonOn.gameObject.SetActiveRecursively(false);
            ins.sfxButtonOff.gameObject.SetActiveRecursively(true);
        }
    }

    public void OnQuitButton()
    {
        SceneGameManager.i.OnQuitButton();
    }

    public void OnRestartButton()
    {
        SceneGameManager.i.OnRestartButton();
    }

    public void OnResumeButton()
    {
        SceneGameManager.i.OnResumeButton();
    }

    public void OnHelpButton()
    {
        SceneGameManager.i.OnHelpButton();
    }

    /// <summary>
    /// The flag is flipped first, then the music starts or stops to match, the click sound plays
    /// and the buttons are redrawn.
    /// </summary>
    public void OnMusicToggle()
    {
        PlayerData.i.musicActive = !PlayerData.i.musicActive;
        if (PlayerData.i.musicActive)
            SolvaRaAudioManager.PlayBackgroundMusic();
        else
            SolvaRaAudioManager.ins.backgroundMusic.Stop();

        SolvaRaAudioManager.PlayButton();
        SetButtonsStates();
    }

    public void OnSFXToggle()
    {
        PlayerData.i.sfxActive = !PlayerData.i.sfxActive;
        SolvaRaAudioManager.PlayButton();
        SetButtonsStates();
    }
}
