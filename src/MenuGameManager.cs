/*
 * Runs the menu scene as a three-state machine (main menu, challenge grid, world selection). It
 * slides title and button elements off and on with PredefAnimation clips, and shows or hides
 * ChallengeTilesLoader's grid and the world-selection camera. Buttons and Escape feed GoBack and
 * ChangeState, which reads the old state before storing the new one. Launching a mission sets
 * SaveVars.loadSave; when the menu loads again, Start sees the flag and the first Update reopens
 * the grid at that mission's page. The instance is published in the static i for static callers.
 */
using UnityEngine;
using System.Collections;

public class MenuGameManager : MonoBehaviour {
	/// <summary>
	/// Static, so it survives the game scene and tells the next menu load to restore the grid.
	/// </summary>
	public static class SaveVars{
		public static bool loadSave;
	}
	
	protected const float BUTTONS_ANIM_TIME = 0.5f;
	
	public const float SCREEN_HEIGHT = 800;
	/// <summary>
	/// Menu width in the units of SCREEN_HEIGHT: a ratio of 1.5 gives 1200.
	/// </summary>
	public static float SCREEN_WIDTH {
		get {
			return SCREEN_HEIGHT*AspectRatios.GetCalculatedRatio();
		}
	}
	
	const float MENU_ANIM_TIME = 0.8f;
	
	/// <summary>
	/// Static, so the update prompt appears once per run even though the menu scene loads many
	/// times.
	/// </summary>
	static bool alreadyAskedForNewVersion = false;
	
	public enum MenuState{
		MAIN_MENU = 0,
		CHALLENGES,
		WORLD_SELECTION,
	}
	
	public Camera cameraListing;
	
	public UIPanel[] uipanelMainUI;
	public GameObject mainPlayButton;
	
	private int selectedWorld = -1;
	
	protected Hashtable showLoadingVars;
	
	public GameObject tracker;
	public bool restoringState = false;
	
	bool firstFrameDone = false;
	bool restoreState = false;
	
	PredefAnimation panelMainMenu;
	PredefAnimation panelMainMenuCharacters;
	PredefAnimation panelMissions;
	PredefAnimation panelBackButton;
	PredefAnimation panelRestArea;
	PredefAnimation panelCoinsStars;
	
	public Camera cameraWorldSelection;
	public UIPanel uipanelWorldSelection;
	
	public static MenuGameManager i = null;
	
	void Awake () {
		firstFrameDone = false;
		i = this;
		
		showLoadingVars = new Hashtable();
		showLoadingVars.Add( "x", 0 );
	 	showLoadingVars.Add( "y", 0 );
	 	showLoadingVars.Add( "time", 0.3);
		
		// The tracker object survives scene loads, so finding it means the menu was already loaded
		// in this run.
		tracker = GameObject.Find("tracker");
		if (tracker == null) {
			tracker = new GameObject("tracker");
			DontDestroyOnLoad(tracker);
			restoringState = false;
		} else {
			restoringState = true;
		}
	}
	
	void Start () {
		// Releases the input block set by SceneTransitions before the load.
		SceneTransitions.UnblockInput();
		if (SaveVars.loadSave) {
			restoreState = true;
		}
		
		InitMenu();
		
		// The grid starts hidden; nbPanels is still 0 here, so no dots are touched.
		ChallengeTilesLoader.HideGrid();
		
		cameraWorldSelection.gameObject.active = false;
		uipanelWorldSelection.enabled = false;
		
		GameObject.Find("label version").GetComponent<UILabel>().text = "v 0.8.2";
		
		// One second later, the loading overlay is hidden and, if an update is available, the
		// player is asked once.
		Invoke("DelayedCheck", 1);
	}
	
	void DelayedCheck () {
		LoadingScreen.Hide();
		if (AppSettings.isNewVersionAvailable && alreadyAskedForNewVersion == false) {
			alreadyAskedForNewVersion = true;
			DialogResponseDelegate updateResponse = delegate(DialogResponse response) {
				if (response == DialogResponse.YES) {
					Application.OpenURL(AppSettings.listingLink);
				}
			};
			DialogHelper.ShowDialog("default", "There is an update for the game. Do you want to download it now?", DialogType.YESNO, updateResponse);
		}
	}
	
	void Update () {
		if (firstFrameDone == false) {
			firstFrameDone=true;
			Globals.menuLoaded = true;
			Debug.Log("Menu load complete: "+Time.realtimeSinceStartup);
		}
		
		// Restore runs in the first Update, after every Start in the scene, so the tile loader's
		// dots exist before RestoreToGrid plays them.
		if (restoreState) {
			restoreState = false;
			RestoreState();
		}
		
		// Escape is ignored while an additive scene such as the rest area is loaded.
		if (!SceneTransitions.inAddedLevel && Input.GetKeyDown(KeyCode.Escape)) {
			GoBack();
		}
		
	}
	
	public MenuState state;
	
	private void ChangeState (MenuState newState) {
		// Same-state requests do nothing; state is assigned at the end so the cases below can read
		// where the menu came from.
		if (newState == state) return;
		switch(newState){
		case MenuState.MAIN_MENU:
			// Leaving the grid hides it; any other origin is treated as world selection.
			if (state == MenuState.CHALLENGES) {
				ChallengeTilesLoader.HideGrid();
			} else {
				cameraWorldSelection.gameObject.active = false;
				uipanelWorldSelection.enabled = false;
			}
			
			panelMainMenu.Play("dismiss");
			panelMainMenuCharacters.Play("dismiss");
			panelTitle.Play("dismiss");
			panelTitleBackground.Play("dismiss");
			
			panelBackButton.Play("bring in");
			
			foreach (UIPanel panel in uipanelMainUI) {
				panel.enabled = true;
			}
			
			break;
		case MenuState.WORLD_SELECTION:
			switch(state){
			case MenuState.MAIN_MENU:
				panelMainMenu.Play("dismiss", true);
				panelMainMenuCharacters.Play("dismiss", true);
				panelTitle.Play("dismiss", true);
				panelTitleBackground.Play("dismiss", true);
				panelBackButton.Play("bring in", true);
				// World selection appears after 0.5 s from the main menu and after 0.2 s from the
				// grid.
				Invoke("ShowWorldSelect", 0.5f);
				break;
			case MenuState.CHALLENGES:
				ChallengeTilesLoader.HideGrid();
				Invoke("ShowWorldSelect", 0.2f);
				break;
				
			}
			// Refreshed whichever state the menu came from.
			WorldPanel.UpdateWorlds();
			break;
		case MenuState.CHALLENGES:
			// From world selection the chosen world is loaded; from anywhere else, world 0 is
			// loaded and the main menu slides away.
			if (state == MenuState.WORLD_SELECTION) {
				cameraWorldSelection.gameObject.active = false;
				uipanelWorldSelection.enabled = false;
				
				ChallengeTilesLoader.LoadMissionTiles( selectedWorld );
			} else {
				ChallengeTilesLoader.LoadMissionTiles( 0 );
				panelMainMenu.Play("dismiss", true);
				panelMainMenuCharacters.Play("dismiss", true);
				panelTitle.Play("dismiss", true);
				panelTitleBackground.Play("dismiss", true);
				panelBackButton.Play("bring in", true);
			}
			
			// The grid appears 0.5 s later in both cases.
			Invoke("ShowGrid", 0.5f);
			
			break;
		}
		
		state = newState;
	}
	
	void ShowGrid () {
		ChallengeTilesLoader.ShowGrid();
	}
	
	void ShowWorldSelect () {
		cameraWorldSelection.gameObject.active = true;
		uipanelWorldSelection.enabled = true;
		foreach (UIPanel panel in uipanelMainUI) {
			panel.enabled = false;
		}
	}
	
	void GoBack () {
		switch(state){
			case MenuState.CHALLENGES:
				// In Single menu mode the grid backs out to the main menu, matching the play
				// button, which skips world selection.
				if (Globals.menuType == MenuType.Single) {
					ChangeState(MenuState.MAIN_MENU);
				} else {
					ChangeState(MenuState.WORLD_SELECTION);
				}
				break;
			case MenuState.WORLD_SELECTION:
				ChangeState(MenuState.MAIN_MENU);
				break;
			case MenuState.MAIN_MENU:
				DialogResponseDelegate quitResponse = delegate(DialogResponse response) {
					if (response == DialogResponse.YES) {
						Application.Quit();
					}
				};
				// Back on the main menu asks whether to quit.
				DialogHelper.ShowDialog("default", "Time to go?", DialogType.YESNO, quitResponse);
				break;
		}
	}
	
	public void OnMainMenuPlayMissions () {
		SolvaRaAudioManager.PlayButton();
		
		if (Globals.menuType == MenuType.Single) {
			ChangeState(MenuState.CHALLENGES);
		} else {
			ChangeState(MenuState.WORLD_SELECTION);
		}
	}
	
	public void OnAfterStoryDialog1(DialogResponse response){
		// The first story dialog leads to this second one, whose answer routes like the play
		// button.
		DialogHelper.ShowDialog("story dialog", "The angel will help you rescue cars from traffic.\n\nThe devil wants you to crash them.", DialogType.ALERT, OnAfterStoryDialog2);
	}
	
	public void OnAfterStoryDialog2(DialogResponse response){
		if (Globals.menuType == MenuType.Single) {
			ChangeState(MenuState.CHALLENGES);
		} else {
			ChangeState(MenuState.WORLD_SELECTION);
		}
	}
	
	public void OnButtonRestArea () {
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.ToStore();
	}
	
	public void OnButtonBack () {
		SolvaRaAudioManager.PlayButton();
		GoBack();
	}
	
	public void OnWorldSelected (int id) {
		SolvaRaAudioManager.PlayButton();
		selectedWorld = id;
		ChangeState(MenuState.CHALLENGES);
	}
	
	public string selectedTileMissionId;
	/// <summary>
	/// Static entry point for tiles: it stores the challenge id on the instance and launches it
	/// through OnPlayMission.
	/// </summary>
	public static void SelectMissionTile ( ChallengeTile tile, Challenge challenge ) {
		SolvaRaAudioManager.PlayButton();
		i.selectedTileMissionId = challenge.data.id;
		i.OnPlayMission();
	}
	
	public void OnPlayMission () {
		// Nothing launches when the app settings report expiry.
		if (AppSettings.isExpired) {
			return;
		}
		
		SolvaRaAudioManager.PlayButton();
		// Set before loading, so the menu reopens the grid at this mission when the player
		// returns.
		SaveVars.loadSave = true;
		
		// Looked up again by id; an unknown id stops the launch.
		Challenge m = ChallengeMaster.GetChallengeById( selectedTileMissionId );
		if (m == null) return;
		
		// Launch into the game
		SceneTransitions.StartGame( m );
	}
	
	PredefAnimation panelTitle;
	PredefAnimation panelTitleBackground;

	void InitMenu () {
		Debug.Log("Aspect ratio: "+AspectRatios.GetAspectRatio()+" --- Height: "+SCREEN_HEIGHT+" --- Width: "+SCREEN_WIDTH);
		
		panelMainMenu = GameObject.Find("button play main").GetComponent<PredefAnimation>();
		// Each dismiss clip slides its element left by one screen width over 0.8 s, from its
		// current position.
		panelMainMenu.AddTranslate("dismiss", panelMainMenu.gameObject, EZAnimation.ANIM_MODE.To, EZAnimation.linear, panelMainMenu.transform.localPosition, panelMainMenu.transform.localPosition-new Vector3(SCREEN_WIDTH, 0, 0), MENU_ANIM_TIME, 0);
		
		panelMainMenuCharacters = GameObject.Find("Panel Main UI - Characters").GetComponent<PredefAnimation>();
		panelMainMenuCharacters.AddTranslate("dismiss", panelMainMenuCharacters.gameObject, EZAnimation.ANIM_MODE.To, EZAnimation.linear, panelMainMenuCharacters.transform.localPosition, panelMainMenuCharacters.transform.localPosition-new Vector3(SCREEN_WIDTH, 0, 0), MENU_ANIM_TIME, 0);
		
		panelTitle = GameObject.Find("game title").GetComponent<PredefAnimation>();
		panelTitle.AddTranslate("dismiss", panelTitle.gameObject, EZAnimation.ANIM_MODE.To, EZAnimation.linear, panelTitle.transform.localPosition, panelTitle.transform.localPosition-new Vector3(SCREEN_WIDTH, 0, 0), MENU_ANIM_TIME, 0);
		
		panelTitleBackground = GameObject.Find("title background").GetComponent<PredefAnimation>();
		panelTitleBackground.AddTranslate("dismiss", panelTitleBackground.gameObject, EZAnimation.ANIM_MODE.To, EZAnimation.linear, panelTitleBackground.transform.localPosition, panelTitleBackground.transform.localPosition-new Vector3(SCREEN_WIDTH, 0, 0), MENU_ANIM_TIME, 0);
		
		panelBackButton = GameObject.Find("button back").transform.Find("Image Button").GetComponent<PredefAnimation>();
		// The clip eases from 400 units left to the button's scene position in 0.5 s; the button
		// is then moved to the clip's start, so it begins off to the side.
		panelBackButton.AddTranslate("bring in", panelBackButton.gameObject, EZAnimation.ANIM_MODE.To, EZAnimation.circOut, panelBackButton.transform.localPosition-new Vector3(400, 0, 0), panelBackButton.transform.localPosition, 0.5f, 0);
		panelBackButton.transform.localPosition = panelBackButton.transform.localPosition - new Vector3(400, 0, 0);

	}
	
	void RestoreState () {
		Debug.Log("restoring state");
		
		RestoreStateToGrid();
	}
	
	void RestoreStateToGrid () {
		SaveVars.loadSave = false;
		// Nothing is restored without GameSetup.chal, or when ChallengeMaster returns nothing for
		// its id.
		Challenge gameChallenge = GameSetup.chal;
		if (gameChallenge == null) return;

		Challenge updatedChallenge = ChallengeMaster.GetChallengeById(gameChallenge.data.id);

		if (updatedChallenge==null){
			return;
		}

		// State is set directly, bypassing ChangeState's transitions; the steps below do the
		// equivalent by hand.
		state = MenuState.CHALLENGES;

		int worldId = updatedChallenge.data.world;
		
		// Page holding the mission: mission 16 at 15 per page gives 15/15 = 1, and mission 15
		// gives 0.
		int page = (updatedChallenge.GetMissionNumber()-1)/ChallengeTilesLoader.NB_TILES_PER_PAGE;
		
		panelBackButton.Play("bring in", true, true);
		panelMainMenu.Play("dismiss", true, true);
		panelMainMenuCharacters.Play("dismiss", true, true);
		
		ChallengeTilesLoader.LoadMissionTiles(worldId);
		ChallengeTilesLoader.RestoreToGrid(page);
		panelTitle.Play("dismiss", true, true);
		panelTitleBackground.Play("dismiss", true, true);
		
		// Main UI panels are disabled, as when world selection is shown.
		foreach ( UIPanel panel in uipanelMainUI ) {
			panel.enabled = false;
		}
	}
	
	void OnButtonFeedback () {
		// Open email app
		try{
			Application.OpenURL("mailto:support@studio.example?subject=Bad%20Traffic%20feedback");
		}catch(System.Exception){
			DialogHelper.ShowDialog("default", "You can contact us at support@studio.example. Thank you", DialogType.ALERT, null);
		}

	}
}
