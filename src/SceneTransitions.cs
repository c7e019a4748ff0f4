/*
 * StartGame, Restart and GoBack block UI input and show the loading screen before loading. ToStore
 * blocks input without the loading screen, loads the rest area additively and sets inAddedLevel,
 * which the menu checks to ignore Escape until DismissAddedLevel clears it.
 */
using UnityEngine;

public class SceneTransitions {
	
	public static bool inAddedLevel = false;
	
	public static void StartGame ( Challenge challenge ) {
		UICamera.blockInput = true;
		
		LoadingScreen.Show();
		GameSetup.StartGame( challenge );
	}
	
	public static void StartNextChallenge () {
		Challenge next = ChallengeMaster.GetNextChallenge( GameSetup.chal );
		// Does nothing when there is no next challenge.
		if ( next != null ) {
			StartGame( next );
		}
	}
	
	public static void Restart () {
		UICamera.blockInput = true;
		
		LoadingScreen.Show();
		Application.LoadLevelAsync( Application.loadedLevelName );
	}
	
	public static void GoBack() {
		LoadingScreen.Show();
		
		UICamera.blockInput = true;
		Application.LoadLevelAsync( "Menu2" );
	}
	
	public static void ToStore () {
		UICamera.blockInput = true;
		inAddedLevel = true;
		Application.LoadLevelAdditiveAsync( "RestArea" );
	}
	
	public static void UnblockInput(){
		UICamera.blockInput = false;
	}
	
	public static void DismissAddedLevel(){
		inAddedLevel = false;
	}
}
