/*
 * Relays the OnClick message this component receives to any onButtonClick subscribers;
 * TokenMenu_StoreItem declares no members.
 */
using UnityEngine;
public class Button_NGUI : MonoBehaviour {

    public delegate void OnButtonClick_EventHandler();
    public event OnButtonClick_EventHandler onButtonClick;

	bool _pressed = false;

	void Start () {
	}

	void Update () {

	}


    void OnClick()
    {
        if (onButtonClick != null)
            onButtonClick();
	}
}
public class TokenMenu_StoreItem {
	
}
