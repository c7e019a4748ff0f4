using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The menu ("Menu2") as the player reaches it from start-up: main screen, worlds, the challenge
// grid and its pages, and the way back from a round.
public class MenuTests : GameTest
{
	void ToMenu()
	{
		Launcher.Launch(dataPath, Launcher.FreePort());
		Host.Run(1.5f);
	}

	static void Frame()
	{
		Host.Frame();
		Thread.Sleep(2);
	}

	// The current page's title, e.g. "Challenges 1-15".
	static string PageTitle()
	{
		return ((ChallengeTilesLoader)Object.FindObjectOfType(typeof(ChallengeTilesLoader))).currentList.title.text;
	}

	[Fact]
	public void MainMenuShowsSavedProgressOpensMailAndAsksBeforeQuitting()
	{
		ToMenu();
		Challenge a1 = ChallengeMaster.GetChallengeById("a1");
		a1.mpd.starsEarned = 1;
		PlayerData.i.AddCash(750);
		int cash = PlayerData.i.currentCash;
		Host.Quit();
		StaticState.Restore();

		ToMenu();
		Assert.Equal("v 0.8.2", Label("label version"));
		Assert.Equal(cash.ToString(), Label("label coins"));
		Assert.Equal("1", Label("label stars"));

		Click("button feedback", 1);
		Assert.Contains(Host.OpenedUrls, url => url.StartsWith("mailto:support@studio.example?subject="));

		// On the main screen the back button is slid away: the device's back key asks.
		Host.PressKey(KeyCode.Escape);
		Host.Run(1);
		Assert.Equal("Time to go?", Label("dialog default/text"));
		// A quick second tap, even on the other button, does not answer again.
		Click("dialog default/button no");
		Click("dialog default/button yes", 1);
		Assert.False(Shown("dialog default"));
		Assert.False(Host.QuitRequested);
		Host.PressKey(KeyCode.Escape);
		Host.Run(1);
		Click("dialog default/button yes", 1);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PlayGoesThroughWorldsToTheGridWhereOnlyOpenTilesReachTheExpiryCheck()
	{
		ToMenu();
		Challenge a1 = ChallengeMaster.GetChallengeById("a1");
		a1.mpd.bestScore = a1.data.goals[0];
		a1.mpd.starsEarned = 1;
		Click("button play main", 1);
		Assert.True(Shown("Camera World Selection"));
		Assert.Equal("1/18", Label("world 1/label completion"));
		Assert.Equal("0/10", Label("world 2/label completion"));

		Click("world 2/button play", 1);
		Assert.False(Shown("Camera World Selection"));
		Assert.True(Shown("Camera Mission List"));
		Assert.Equal("Challenges 1-10", PageTitle());
		Click("button back/Image Button", 1);
		Assert.True(Shown("Camera World Selection"));
		Assert.False(Shown("Camera Mission List"));

		Click("world 1/button play", 1);
		Assert.Equal("Challenges 1-15", PageTitle());
		Assert.True(Shown("panel A/tile 1/number"));
		Assert.False(Shown("panel A/tile 1/details/lock"));
		Assert.False(Shown("panel A/tile 2/number"));
		Assert.True(Shown("panel A/tile 2/details/lock"));
		Assert.True(Shown("panel A/tile 1/details/stars/1star"));
		Assert.False(Shown("panel A/tile 2/details/stars/1star"));

		Click("panel A/tile 2", 1);
		Assert.Null(MenuGameManager.i.selectedTileMissionId);
		Click("panel A/tile 1", 1);
		Assert.Equal("a1", MenuGameManager.i.selectedTileMissionId);
		// The expiry check stops it before the round: nothing is saved for the return, no round loads.
		Assert.False(MenuGameManager.SaveVars.loadSave);
		Assert.NotSame(ChallengeMaster.GetChallengeById("a1"), GameSetup.chal);
		Assert.Equal(new[] { "Menu2" }, Host.LoadedScenes);

		Click("button back/Image Button", 1);
		Assert.True(Shown("Camera World Selection"));
		Click("button back/Image Button", 1);
		Assert.Equal(MenuGameManager.MenuState.MAIN_MENU, MenuGameManager.i.state);
		Assert.False(Shown("Camera World Selection"));
		Assert.False(Shown("dialog default"));
	}

	// A finger on the grid moved by dx pixels over a few frames, then lifted (the player's drag).
	static void Drag(string path, float dx)
	{
		Program.Run("drag " + path + " " + dx + " 0");
	}

	[Fact]
	public void DraggingTheGridPagesIt()
	{
		ToMenu();
		// The UI root scaled to the screen as NGUI scales it.
		GameObject.Find("UI Root").transform.localScale = Vector3.one * (2f / 768);
		Click("button play main", 1);
		Click("world 1/button play", 1);
		Transform camera = GameObject.Find("Camera Mission List").transform;

		Drag("panel A/tile 7", -800);
		Assert.Equal(1, ChallengeTilesLoader.currentPanelIndex);
		Assert.Equal("Challenges 16-18", PageTitle());
		Assert.Equal(1400, camera.localPosition.x, 1);
		// Coasting keeps the drag's direction; at rest on its page the camera has nothing to constrain.
		Assert.Equal(1, ChallengeTilesLoader.moveDir);
		Assert.False(camera.GetComponent<UIMissionListCamera>().ConstrainToBounds(true));
		Assert.Equal(1400, camera.localPosition.x, 1);
		Assert.True(Shown("panel B/tile 3"));
		Assert.False(Shown("panel B/tile 4"));

		// There is no page after the last: the grid springs back.
		Drag("mission list/drag area", -800);
		Assert.Equal(1, ChallengeTilesLoader.currentPanelIndex);
		Assert.Equal(1400, camera.localPosition.x, 1);

		Drag("panel B/tile 1", 800);
		Assert.Equal(0, ChallengeTilesLoader.currentPanelIndex);
		Assert.Equal("Challenges 1-15", PageTitle());
		Assert.Equal(0, camera.localPosition.x, 1);
		Assert.Equal(-1, ChallengeTilesLoader.moveDir);
	}

	// With the single menu type, play goes straight to the grid and back to the main screen.
	[Fact]
	public void TheSingleMenuTypeGoesStraightToTheGrid()
	{
		Globals.menuType = MenuType.Single;
		ToMenu();
		Click("button play main", 1);
		Assert.True(Shown("Camera Mission List"));
		Assert.False(Shown("Camera World Selection"));
		Assert.Equal("Challenges 1-15", PageTitle());
		Assert.True(GameObject.Find("title background").transform.localPosition.x < -MenuGameManager.SCREEN_WIDTH / 2);
		Assert.True(GameObject.Find("game title").transform.localPosition.x < -MenuGameManager.SCREEN_WIDTH / 2);

		Click("button back/Image Button", 1);
		Assert.Equal(MenuGameManager.MenuState.MAIN_MENU, MenuGameManager.i.state);
		Assert.Equal(0, GameObject.Find("title background").transform.localPosition.x, 1);
		Assert.False(Shown("Camera Mission List"));
	}

	// A round of that challenge started as the menu starts it behind its expiry check, then left
	// for the menu.
	void PlayAndReturn(string id)
	{
		MenuGameManager.SaveVars.loadSave = true;
		SceneTransitions.StartGame(ChallengeMaster.GetChallengeById(id));
		for (int i = 0; i < 300 && !Host.LoadedScenes.Contains("Play"); i++) Frame();
		Host.Run(1);
		SceneTransitions.GoBack();
		for (int i = 0; i < 300 && !Host.LoadedScenes.Contains("Menu2"); i++) Frame();
		Host.Run(1);
	}

	[Fact]
	public void ARoundReturnsToThePageOfItsChallenge()
	{
		ToMenu();
		Click("button play main", 1);
		Click("world 1/button play", 1);

		PlayAndReturn("a15");
		Assert.Equal(MenuGameManager.MenuState.CHALLENGES, MenuGameManager.i.state);
		Assert.True(Shown("Camera Mission List"));
		Assert.Equal(0, ChallengeTilesLoader.currentPanelIndex);
		Assert.Equal("Challenges 1-15", PageTitle());

		PlayAndReturn("a16");
		Assert.Equal(1, ChallengeTilesLoader.currentPanelIndex);
		Assert.Equal("Challenges 16-18", PageTitle());
		Assert.False(MenuGameManager.SaveVars.loadSave);

		// The world panels listed are the reloaded menu's own, not the destroyed ones too.
		Click("button back/Image Button", 1);
		Assert.Equal("0/18", Label("world 1/label completion"));
		var worlds = (List<WorldPanel>)typeof(WorldPanel).GetField("worlds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Equal(2, worlds.Count);
	}
}
