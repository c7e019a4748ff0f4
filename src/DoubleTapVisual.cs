/*
 * Shows the label and the no sign together when double tap is unavailable, and hides both when it
 * is available.
 */
using UnityEngine;

public class DoubleTapVisual : MonoBehaviour {

    public SpriteText label;
    public GameObject noSign;

	public void UpdateState (bool available)
    {
        if(available)
        {
            label.gameObject.active = false;
            noSign.gameObject.active = false;
        }
        else
        {
            label.gameObject.active = true;
            noSign.gameObject.active = true;
        }
	}
	

}
