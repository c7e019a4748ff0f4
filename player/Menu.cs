// Scene "Menu2": the main menu, worlds and the challenge grid.
// Buttons (for `click`): "button play main", "button back/Image Button", "button store", "button feedback",
// "world 1/button play", "world 2/button play", the tiles "panel A/tile 1" .. "panel B/tile 15" (the two
// pages swap as the grid pages) and "dialog default/button yes|no|ok". The grid drags on
// "mission list/drag area" or on a tile.
using UnityEngine;

public static partial class Scenes
{
	static void Menu2()
	{
		GameObject root = Build.Obj("UI Root");
		root.AddComponent<UIRoot>();
		GameObject uiCamera = Build.Obj("Camera", root);
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		uiCamera.tag = "MainCamera";

		// The main screen (title, play, feedback) and the bar always shown (store, coins, stars).
		GameObject main = Build.Obj("Panel Main UI", root);
		MenuGameManager menu = Build.Add<MenuGameManager>("menu manager");
		GameObject target = menu.gameObject;
		Build.Button("button play main", main, target, "OnMainMenuPlayMissions").AddComponent<PredefAnimation>();
		Build.Obj("game title", main, 0, 250).AddComponent<PredefAnimation>();
		Build.Obj("title background", main, 0, 250).AddComponent<PredefAnimation>();
		Build.Label("label version", main);
		Build.Button("button feedback", main, target, "OnButtonFeedback");
		GameObject top = Build.Obj("Panel Top", root);
		top.AddComponent<UIPanel>();
		Build.Label("label store items", Build.Button("button store", top, target, "OnButtonRestArea")).gameObject.AddComponent<StoreButtonLabel>();
		Build.Label("label coins", top).gameObject.AddComponent<CoinDisplayNGUI>();
		Build.Label("label stars", top).gameObject.AddComponent<StarDisplay>();
		GameObject characters = Build.Obj("Panel Main UI - Characters", root);
		characters.AddComponent<PredefAnimation>();
		menu.uipanelMainUI = new[] { main.AddComponent<UIPanel>(), characters.AddComponent<UIPanel>() };
		Build.Button("Image Button", Build.Obj("button back", root), target, "OnButtonBack").AddComponent<PredefAnimation>();
		for (int i = 1; i <= 3; i++) Build.Add<UISprite>("cloud " + i, root).gameObject.AddComponent<Cloud>();
		Build.Add<UISprite>("loading spinner", root).gameObject.AddComponent<LoadingSpinner>().rotationSpeed = -360;
		Build.Add<OrientationFixer>("orientation fixer");

		// World selection: its camera is switched by the menu; the panels stay active.
		menu.cameraWorldSelection = Build.Add<Camera>("Camera World Selection", root);
		GameObject worlds = Build.Obj("Panel World Selection", root);
		menu.uipanelWorldSelection = worlds.AddComponent<UIPanel>();
		for (int i = 0; i < Globals.NumberOfWorlds; i++) {
			WorldPanel world = Build.Add<WorldPanel>("world " + (i + 1), worlds);
			world.id = i;
			world.labelCompletion = Build.Label("label completion", world.gameObject);
			Build.Button("button play", world.gameObject, world.gameObject, "OnWorldPlayButton");
		}

		// The challenge grid: two reused pages of tiles seen by a camera that is dragged along them.
		GameObject list = Build.Obj("mission list", root);
		GameObject cam = Build.Obj("Camera Mission List", root);
		cam.AddComponent<Camera>();
		cam.AddComponent<TweenPosition>();
		UIMissionListCamera listCamera = cam.AddComponent<UIMissionListCamera>();
		listCamera.rootForBounds = list.transform;
		Build.Obj("drag area", list).AddComponent<UIDragMissionCamera>().draggableCamera = listCamera;
		ChallengeTilesLoader loader = Build.Add<ChallengeTilesLoader>("challenge tiles loader", root);
		loader.listCamera = listCamera;
		loader.challengePanels = new[] { MenuPage("panel A", list, listCamera), MenuPage("panel B", list, listCamera) };
		loader.dotsParent = Build.Obj("dots", root);
		loader.prefabNavigationDot = Host.MakePrefab(Build.Obj("dot"));
		loader.prefabNavigationDot.AddComponent<UISprite>();
		loader.prefabNavigationDot.AddComponent<PredefAnimation>();

		// Dialogs: each hides itself in Start until shown.
		Camera dialogCamera = Build.Add<Camera>("Camera Dialogs", root);
		dialogCamera.gameObject.active = false;
		Build.Add<DialogManager>("dialog manager").uiCamera = dialogCamera;
		Build.Dialog<DialogHelper>("default", root);
		Build.Dialog<DialogHelper>("story dialog", root);
	}

	// A page of the grid: a title and the loader's 5 x 3 tiles, each a button that also drags the grid.
	static ChallengePanel MenuPage(string name, GameObject parent, UIMissionListCamera listCamera)
	{
		ChallengePanel page = Build.Add<ChallengePanel>(name, parent);
		page.title = Build.Label("title", page.gameObject);
		page.tiles = new ChallengeTile[15];
		for (int i = 0; i < page.tiles.Length; i++) {
			GameObject go = Build.Button("tile " + (i + 1), page.gameObject, null, "OnTileSelected");
			ChallengeTile tile = go.AddComponent<ChallengeTile>();
			tile.number = Build.Label("number", go);
			tile.tile = Build.Add<UISprite>("background", go);
			Build.Add<UISprite>("thumb", go);
			GameObject details = Build.Obj("details", go);
			Build.Add<UISprite>("lock", details);
			GameObject stars = Build.Obj("stars", details);
			for (int s = 1; s <= 3; s++) Build.Add<UISprite>(s + "star", stars);
			go.AddComponent<UIDragMissionCamera>().draggableCamera = listCamera;
			page.tiles[i] = tile;
		}
		return page;
	}
}
