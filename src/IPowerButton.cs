/*
 * Base for the power buttons. Init hooks OnCounterStatChanged to the related item's quantity,
 * copies the current count and sets the controls. From then on, each quantity change refreshes the
 * counter text, picks the active or disabled look and punches the button's scale. ActivateButton
 * and DeactivateButton swap the button for its cancel button. A subclass sets relatedItem before
 * calling Init and calls OnDestroyInternal when destroyed so that the listener is removed.
 */
using UnityEngine;

public class IPowerButton : MonoBehaviour {
    public UIImageButton button;
	public UIImageButton cancelButton;
	public UISprite buttonDisabled;
	public UILabel counterText;
    /// <summary>
    /// Mirror of the item's quantity. Init sets it, and OnCounterStatChanged updates it.
    /// </summary>
    protected int counterValue;

	protected PowerButtonsManager powerButtonsManager;
    protected Item relatedItem;
	
	/// <summary>
	/// Does nothing while the item is locked; Init hides all three controls in that case. A count
	/// of 0 or less shows the disabled sprite.
	/// </summary>
	public virtual void UpdateState ()
	{
        if (relatedItem.unlocked)
        {
            UpdateCounterText();
            
            // Activate the button or simply hide it if not available.
            if(counterValue > 0)
            {
                SetControlState(true);
            }
            else
            {
                SetControlState(false);
            }
        }
	}
	
	
	protected void UpdateCounterText()
	{
		counterText.text = counterValue.ToString();
	}

    /// <summary>
    /// Called by the item's quantity listener that Init registers. The scale goes back to the value
    /// captured in Init before each punch, so quick repeated changes don't compound the punch.
    /// </summary>
    public void OnCounterStatChanged(int quantity)
    {
        counterValue = quantity;
        UpdateState();

        // Visuals
        gameObject.transform.localScale = origScale;
        PunchScale.Do(gameObject, new Vector3(0.7f, 0.7f, 0.7f), 0.4f, 0);
    }

    /// <summary>
    /// True shows the button with its normal sprite and hides the disabled sprite. False does the
    /// reverse.
    /// </summary>
    public void SetControlState(bool normal)
    {
        if (normal)
        {
            button.gameObject.SetActiveRecursively(true);

            button.target.spriteName = button.normalSprite;
            buttonDisabled.gameObject.SetActiveRecursively(false);
        }
        else
        {
            button.gameObject.SetActiveRecursively(false);
            buttonDisabled.gameObject.SetActiveRecursively(true);
        }
    }
	
	public virtual void ActivateButton()
	{
		button.gameObject.SetActiveRecursively(false);
		cancelButton.gameObject.SetActiveRecursively(true);
	}
	
	public virtual void DeactivateButton()
	{		
		button.gameObject.SetActiveRecursively(true);
		cancelButton.gameObject.SetActiveRecursively(false);
		UpdateState();
	}

    /// <summary>
    /// Without an item the whole button is hidden and no listener is added, which is why
    /// OnDestroyInternal also checks for null. origScale must be captured here, before any
    /// OnCounterStatChanged call resets the scale to it.
    /// </summary>
    public virtual void Init()
    {
        if (relatedItem == null)
        {
            gameObject.SetActiveRecursively(false);
            return;
        }

        relatedItem.pd.AddListener(OnCounterStatChanged);
        counterValue = relatedItem.pd.quantity;
        origScale = gameObject.transform.localScale;
        DeactivateButton();
        UpdateState();

        // A locked item hides the normal, cancel and disabled controls alike, overriding what
        // DeactivateButton and UpdateState just showed.
        if (! relatedItem.unlocked)
        {
            button.gameObject.SetActiveRecursively(false);
            cancelButton.gameObject.SetActiveRecursively(false);
            buttonDisabled.gameObject.SetActiveRecursively(false);
        }
    }

    protected Vector3 origScale;

    /// <summary>
    /// Must run when a subclass is destroyed; otherwise the item's listener list keeps calling into
    /// a destroyed object.
    /// </summary>
    public virtual void OnDestroyInternal()
    {
        if (relatedItem == null)
            return;

        relatedItem.pd.RemoveListener(OnCounterStatChanged);
    }

	/// <summary>
	/// Keeps the manager and adds this button to its list.
	/// </summary>
	public void Register(PowerButtonsManager manager)
	{
		this.powerButtonsManager = manager;
		manager.RegisterButton(this);
	}
	
	public virtual void OnGameOver()
	{
		DeactivateButton();
	}
	
	public virtual void OnButton()
	{
	}
}
