/*
 * Keeps the state of a coin unlock in static fields. OnDialogNotEnoughCoins sends the player to
 * the store on YES and otherwise clears that state through Reset.
 */
using UnityEngine;

public class UnlockHelper {

	public delegate void UnlockSuccessfulDelegate ();
	private static Challenge missionToUnlock;
	private static int calculatedCostToUnlock;
	private static UnlockSuccessfulDelegate unlockSuccessCallback;


	public static void TryToUnlockWithCoins (Challenge mission, UnlockSuccessfulDelegate successCallback)
	{

	}

	public  static void OnDialogNotEnoughCoins (DialogResponse response)
	{
		if (response == DialogResponse.YES) {
			SceneTransitions.ToStore ();
		} else {
			Reset ();
		}
	}

	private static void Reset ()
	{
		missionToUnlock = null;
		unlockSuccessCallback = null;
		calculatedCostToUnlock = int.MaxValue;
	}

}
