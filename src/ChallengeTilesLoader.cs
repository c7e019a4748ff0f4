/*
 * Pages a world's challenges across a grid of tiles, using two ChallengePanel objects that trade
 * places: currentList shows the page the camera rests on, and nextList is refilled with the
 * neighbouring page on whichever side the camera is dragged. Awake stores the instance that every
 * static method goes through and computes the slot positions. Start builds the navigation dots.
 * LoadMissionTiles must run before any paging, since it sets the page count, the tiles per page
 * and the panel roles. MoveList and Update coordinate through the list camera's tweenTarget.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeTilesLoader : MonoBehaviour {
	
	private const int maxPanels = 10;
	private static ChallengeTilesLoader ins;
	public ChallengePanel[] challengePanels;
	public static int nbPanels;
	public GameObject prefabNavigationDot;
	private static PredefAnimation[] dots;
	public GameObject dotsParent;
	public UIMissionListCamera listCamera;
	public float dotWidth = -1f;
	public float scaleSmallSize = 0.5f;
	
	/// <summary>
	/// Static, so it keeps its value across scene loads; it stays 0 until LoadMissionTiles first
	/// runs.
	/// </summary>
	public static int NB_TILES_PER_PAGE;
	public int NB_LEVELS_PER_ROW = 5;
	public int NB_ROWS = 3;
	public int LEVEL_SPACING_X = 20;
	public int LEVEL_SPACING_Y = 20;
	public int GRID_BORDER = 240;
	public int GRID_SPACING_TOP = 100;
	public int TILE_WIDTH = 135;
	
	private static List<Challenge> worldChallenges;
	
	public static int currentPanelIndex;
	public ChallengePanel currentList;
	public ChallengePanel nextList;
	
	public static int moveDir;
	static int cameraEventMask;
	/// <summary>
	/// Horizontal distance between pages; page n sits at n times this, so page 2 is at x = 2800.
	/// </summary>
	public static Vector3 listDistance = new Vector3(1400, 0, 0);
	
	/// <summary>
	/// Local position of each slot on a page, row by row, filled in Awake.
	/// </summary>
	public Vector3[] gridPositions;
	
	public static UIMissionListCamera GetListCamera () {
		return ins.listCamera;
	}
	
	void Start() {
		
		// Screens with a ratio up to 4/3 get dots placed closer together.
		if (AspectRatios.GetCalculatedRatio() <= (4f/3f)) {
			ins.dotWidth = 30;
		} else {
			ins.dotWidth = 50;
		}
		
		// Only maxPanels dots exist and placement indexes them by page, so a world needs at most
		// 10 pages (150 tiles with 5 by 3).
		dots = new PredefAnimation[maxPanels];
		for (int i = 0; i < maxPanels; i++) {
			GameObject newDot = Instantiate(ins.prefabNavigationDot) as GameObject;
			// The scale is saved before reparenting and restored after, so the dot keeps its
			// prefab size under the new parent.
			Vector3 localScale = newDot.transform.localScale;
			newDot.transform.parent = ins.dotsParent.transform;
			newDot.transform.localScale = localScale;
			PredefAnimation newDotComponent = newDot.GetComponent<PredefAnimation>();
			// The clip runs from full size down to scaleSmallSize over 0.6 s; the dot itself then
			// starts small and hidden.
			newDotComponent.AddScale("scale down", newDot, EZAnimation.ANIM_MODE.FromTo, EZAnimation.linear, newDot.transform.localScale, newDot.transform.localScale*ins.scaleSmallSize, .6f, 0f);
			
			
			newDot.transform.localScale *= ins.scaleSmallSize;
			dots[i] = newDotComponent;
			newDot.gameObject.SetActiveRecursively(false);
		}
	}
	
	
	public static void LoadMissionTiles (int worldId) {
		NB_TILES_PER_PAGE = ins.NB_LEVELS_PER_ROW * ins.NB_ROWS;
		
		worldChallenges = ChallengeMaster.GetChallengesByWorld(worldId);
		// Example: 22 challenges at 15 per page give ceil(1.47) = 2 pages.
		nbPanels = Mathf.CeilToInt((float)worldChallenges.Count / NB_TILES_PER_PAGE);
		
		// init panels
		foreach (ChallengePanel panel in ins.challengePanels) {
			// Every panel receives the whole challenge list; which page a panel shows is chosen
			// later by UpdateTiles with a start index.
			panel.GetTilesReady(worldId, worldChallenges, ins.gridPositions, ins.NB_LEVELS_PER_ROW, ins.NB_ROWS);
		}
		
		// Needs at least two panels.
		ins.currentList = ins.challengePanels[0];
		ins.nextList = ins.challengePanels[1];
		
		// Dots are spaced dotWidth apart, starting at -baseX/2: 3 pages at 50 give x = -75, -25,
		// 25.
		float baseX = ins.dotWidth*nbPanels;
		for (int i = 0; i < nbPanels; i++) {
			GameObject dot = dots[i].gameObject;
			dot.transform.localPosition = new Vector3(-baseX/2f + i*ins.dotWidth, -350, -1f);
		}
		dots[0].Play("scale down", false, true);
		
		currentPanelIndex = 0;
		ins.nextList.transform.localPosition = ins.currentList.transform.localPosition + listDistance;
		
		// init first list
		RestoreToGrid(0);
		
		UpdatePanel();
	}
	
	public static void MoveList (int dir) {
		// Edge pages ignore outward moves; the check assumes steps of one page.
		if (currentPanelIndex <= 0 && dir < 0) return;
		if (currentPanelIndex >= nbPanels-1 && dir > 0) return;
		
		dots[currentPanelIndex].Play("scale down", true);
		
		currentPanelIndex += dir;
		
		// switch panels
		ChallengePanel temp = ins.currentList;
		ins.currentList = ins.nextList;
		ins.nextList = temp;
		
		// Only the camera target changes; the lists stay put while the camera slides to the new
		// page.
		ins.listCamera.tweenTarget = listDistance*currentPanelIndex;
		
		Debug.Log("switcing to panel "+currentPanelIndex);
		
		dots[currentPanelIndex].Play("scale down");
	}
	
	public static void RepositionList (Vector3 position) {
		ins.currentList.transform.localPosition = position;
		ins.nextList.transform.localPosition = ins.currentList.transform.localPosition + listDistance;
	}
	
	public static void UpdatePanel () {
		// Start index of the page: page 1 with 5 by 3 begins at tile 15.
		int currentListStartIndex = currentPanelIndex*(ins.NB_ROWS*ins.NB_LEVELS_PER_ROW);
		if (ins != null && ins.currentList != null) {
			ins.currentList.UpdateTiles(currentListStartIndex);
			UpdateNextPanel(1);
		}
	}
	
	/// <summary>
	/// The parameter hides the static moveDir; -1 fills the previous page and puts it 1400 units
	/// left of current, +1 fills the following page on the right.
	/// </summary>
	public static void UpdateNextPanel(int moveDir) {
			int nextListStartIndex = (currentPanelIndex+moveDir)*(ins.NB_ROWS*ins.NB_LEVELS_PER_ROW);
		ins.nextList.UpdateTiles(nextListStartIndex);
		ins.nextList.transform.localPosition = ins.currentList.transform.localPosition + listDistance*moveDir;
	}
	
	public static ChallengeTile GetTile (string missionId) {
		// Searches only the page currently shown; returns null when the mission is not on it.
		foreach (ChallengeTile tile in ins.currentList.tiles) {
			if (tile.missionId == missionId) return tile;
		}
		return null;
	}
	
	void Update () {
		// A camera right of its resting target is being dragged toward the next page, so the spare
		// panel moves right with that page; left of target mirrors this. During the slide after
		// MoveList, the old panel stays on the side being left, so it remains visible.
		if (listCamera.transform.localPosition.x > listCamera.tweenTarget.x) {
			if (nextList.transform.localPosition.x < currentList.transform.localPosition.x) {
				UpdateNextPanel(1);
			}
		}
		if (listCamera.transform.localPosition.x < listCamera.tweenTarget.x) {
			if (nextList.transform.localPosition.x > currentList.transform.localPosition.x) {
				UpdateNextPanel(-1);
			}
		}
	}
	
	public static void RestoreToGrid (int panel) {
		currentPanelIndex = panel;
		// Setting both target and position makes the camera jump to the page instead of tweening.
		ins.listCamera.tweenTarget = panel*listDistance;
		ins.listCamera.transform.localPosition = panel*listDistance;
		RepositionList(panel*listDistance);
		
		ShowGrid();
		
		// Resets every page dot, then plays the clip on the current page's dot alone.
		for (int i = 0; i < nbPanels; i++) {
			dots[i].Play("scale down", true, true);
		}
		dots[currentPanelIndex].Play("scale down");
	}
	
	public static void ShowGrid () {
		ins.listCamera.gameObject.active = true;
		// Only the first nbPanels dots are touched; with nbPanels still 0 from Awake, this loop
		// and the one in HideGrid do nothing.
		for (int i = 0; i < nbPanels; i++) {
			dots[i].gameObject.SetActiveRecursively(true);
		}
		UpdatePanel();
	}
	
	public static void HideGrid () {
		ins.listCamera.gameObject.active = false;
		for (int i = 0; i < nbPanels; i++) {
			dots[i].gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Runs before Start, which relies on ins.
	/// </summary>
	void Awake () {
		nbPanels = 0;
		ins = this;
		
		// Example with a ratio of 1.5: height 528 and width 792; slot 0 lands at (-329, 364) and
		// slot 6 (column 1, row 1) at (-150.6, 168). TILE_WIDTH/2 is integer division, giving 67.
		float gridHeight = 768 - GRID_BORDER;
		float gridWidth = AspectRatios.GetCalculatedRatio()*gridHeight;
		gridPositions = new Vector3[NB_LEVELS_PER_ROW*NB_ROWS];
		for (int i = 0; i < NB_LEVELS_PER_ROW*NB_ROWS; i++) {
			gridPositions[i] = new Vector3(-gridWidth/2+TILE_WIDTH/2+(i%NB_LEVELS_PER_ROW)*(gridWidth/NB_LEVELS_PER_ROW+LEVEL_SPACING_X),
				gridHeight/2-(i/NB_LEVELS_PER_ROW)*(gridHeight/NB_ROWS+LEVEL_SPACING_Y)+GRID_SPACING_TOP,
				-10);
		}
	}
}
