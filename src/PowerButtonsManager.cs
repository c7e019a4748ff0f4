/*
 * Holds a static instance, a list that power buttons add themselves to through
 * IPowerButton.Register, and the tween that slides the power button bar in and out.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerButtonsManager : MonoBehaviour {

    public static PowerButtonsManager ins;

    [System.Serializable]
    public class PowerButton
    {
        public GameObject button;
        public SpriteText counter;
        public GameObject cancelButton;
    }
    
    /// <summary>
    /// Created in Awake, so RegisterButton only works after this object has woken.
    /// </summary>
    List<IPowerButton> buttons;
        
	void Awake () {
        ins = this;
        buttons = new List<IPowerButton>();
	}
	
	public void RegisterButton(IPowerButton button)
    {
        buttons.Add(button);
    }
	
	public static void OnGameOver()
	{
	}
	
	public void UpdateButtons()
	{
	}

    public static void BringIn()
    {
        ins.GetComponent<TweenPosition>().Play(true);
    }

    public static void Dismiss()
    {
        ins.GetComponent<TweenPosition>().Play(false);
    }

}
