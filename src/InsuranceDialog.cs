/*
 * Offers the player a way to continue after a round, either by spending an owned insurance
 * certificate or by buying more through the store. IsAvailable decides whether the offer applies.
 * ShowInsurance_ picks the mode and text and opens the yes/no dialog. OnButtonYes either passes a
 * certificate use to the base dialog or starts a purchase, whose result handlers rewrite the
 * message. The mode is kept in a static field between showing and answering.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Dialog/Insurance Dialog")]
public class InsuranceDialog : DialogHelper {
	
	public enum Mode {
		Certificate,
		Purchase
	}
	
	public static InsuranceDialog ins;
	public GameObject angel;
	public GameObject devil;
	
	private static Mode mode;
	private DialogResponseDelegate gameCallback;
	
	IAPItem iapInsurance;
	
	void Awake() {
		ins = this;
		AddToDictionary();
	}
	
	void Start() {
		Init();
	}
	
	protected override void Init() {
		base.Init();
	}

	/// <summary>
	/// An owned certificate always qualifies. Otherwise the store item must exist, the store must
	/// be ready (or the game running in the editor), and the score must exceed 60% of the goal,
	/// e.g. above 600 for a goal of 1000.
	/// </summary>
	public static bool IsAvailable(int score, int goal) {
		Item item = ItemMaster.GetItemById("insurance-certificate");
		IAPItem iap = IAPItemMaster.GetStoreItemById("late-insurance");
		if (item != null) {
			if (item.pd.quantity > 0) {
				return true;
			} else if (iap != null) {
		        if (GameStore_Controller.ins.IsReady() || Application.isEditor) {
					return (score > goal * .6f);
				}
			}
		}
		return false;
	}
	
	public IEnumerator ShowInsurance_(DialogResponseDelegate callback) {
		gameCallback = callback;
		
		Item item = ItemMaster.GetItemById("insurance-certificate");
		if (item != null) {
			if (!item.pd.tutorialShown) {
				yield return SceneGameManager.i.StartCoroutine(TutorialManager.ShowTutorial(item, Vector3.zero));
				item.pd.tutorialShown = true;
			}
			iapInsurance = IAPItemMaster.GetStoreItemById("late-insurance");
			string text = string.Empty;
			if (item.pd.quantity > 0) {
				mode = Mode.Certificate;
				if (GameSetup.chal.type == ChallengeType.Crash) {
					text = "Want to crash more? We have insurance for that!\n\nUse a certificate to get " + Globals.Data.extraTimeInsurance + " more seconds? (" + item.pd.quantity + " left)";
				} else {
					text = "Insurance\n(" + item.pd.quantity + " left)\n\nDo you want to make a claim with the Guardian Angel to continue playing?";
				}
			} else if (iapInsurance != null) {
				if (GameStore_Controller.ins.IsReady() || Application.isEditor) {
					mode = Mode.Purchase;
					if (GameSetup.chal.type == ChallengeType.Crash) {
						text = "Want to crash more?\n\nDo you want to purchase insurance and use it?";
					} else {
						text = "Do you want to purchase some insurance certificates to continue playing?";
					}
				} else {
					// When the store cannot sell, or no purchasable item exists, the caller gets
					// NO one frame later instead of a dialog.
					yield return null;
					callback(DialogResponse.NO);
					yield break;
				}
			} else {
				yield return null;
				callback(DialogResponse.NO);
				yield break;
			}
			
			InsuranceDialog.ins.Show(text, DialogType.YESNO, gameCallback);
			
			// Hides whichever figure does not fit the challenge type; other types change neither.
			switch(GameSetup.chal.type) {
			case ChallengeType.Crash:
			case ChallengeType.Assassin:
				InsuranceDialog.ins.angel.SetActiveRecursively(false);
				break;
			case ChallengeType.Save:
			case ChallengeType.Survival:
				InsuranceDialog.ins.devil.SetActiveRecursively(false);
				break;
			}
			
			
		} else {
			gameCallback(DialogResponse.NO);
		}
		
	}
	
	private void IAPInsuranceFailed(IAPItem iap, FailReason reason, string errorMessage) {
		Debug.Log("Insurance purchase failed for reason " + reason + ": " + errorMessage);

		string text = "---";

		// Known reasons get their own message and a problem event. Any other reason logs the error
		// message, with spaces turned into hyphens and URL-escaped, plus the item id. The text is
		// appended so the original question stays visible.
		switch (reason) {
		case FailReason.ALREADY_OWNED:
			text = "Hummm, looks like you already own this item.";
			AnalyticsComponent.Monetization("iap-try-problem/" + reason);
			break;
		case FailReason.NO_IAP_SDK_CONFIGURED:
			text = "There are no servers configured to process purchases";
			AnalyticsComponent.Monetization("iap-try-problem/" + reason);
			break;
		case FailReason.MISSING_PRICE:
			text = "Sorry, we can't proceed as we are missing the price for this item.";
			AnalyticsComponent.Monetization("iap-try-problem/" + reason);
			break;
		case FailReason.NOT_READY:
			text = "Can't connect to billing server";
			AnalyticsComponent.Monetization("iap-try-problem/" + reason);
			break;
		default:
			text = "Purchase couldn't be completed. Please try again later";
			AnalyticsComponent.Monetization("iap-fail/" + WWW.EscapeURL(errorMessage.Replace(" ", "-")) + "/" + iap.id);
			break;
		}

		message.text += "\n" + text;
	}
	
	private void IAPInsuranceSucceeded(IAPItem iap) {
		AnalyticsComponent.Monetization("get-insurance-success");
		Log.iap("Insurance purchased from end-game dialog");

		int nItems = 0;
		var itemsTopUp = iap.data.itemsList;
		foreach (Item i in itemsTopUp.Keys) {
			nItems = itemsTopUp[i];
		}
		
		// The message is replaced and the style switched to ALERT, which leaves an OK button in
		// place of yes/no.
		message.text = "Here you go...\n\n" + nItems + "x Insurances";
		//hide buttons and add an ok and let the normal flow resume.
		SetStyle(DialogType.ALERT);
	}
	
	public override void OnButtonYes() {
		// Purchase mode neither closes the dialog nor answers the game here; the success or
		// failure handler updates the message instead.
		if (mode == Mode.Purchase) {
			AnalyticsComponent.Monetization("get-insurance-yes");
			Log.iap("get insurance from the dialog");
			if (Application.isEditor) {
				GameStore_Controller.ins.PurchaseFromEditor(iapInsurance, IAPInsuranceSucceeded, IAPInsuranceFailed);
			} else {
				GameStore_Controller.ins.PurchaseStoreIAP(iapInsurance, IAPInsuranceSucceeded, IAPInsuranceFailed);
			}
		} else {
			base.OnButtonYes();
		}
	}
	
	public override void OnButtonOk () {
		// Goes straight to the base Yes handler, bypassing the Purchase branch of OnButtonYes, so
		// pressing OK after a purchase doesn't start another one.
		base.OnButtonYes();
	}
}
