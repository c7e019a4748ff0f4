/*
 * Holds the active challenge and its level as static state and prepares the level for play.
 * SetMission stores the challenge, reads its map as both enum and index, initialises level data
 * and resets that level's road. StartGame does the same and then loads the play scene in the
 * background. Init fills the shared placeholder challenge with fixed values before applying it.
 */
using UnityEngine;



using JsonFx.Json;

using Ionic.Zlib;

public static class GameSetup
{		
	public static Challenge chal;
	public static LevelData.Level currentLevel;
	public static int currentLevelInt;
	
	public static void StartGame(Challenge nextMission)
	{
		SetMission(nextMission);
		
		Application.LoadLevelAsync("Play");
	}
	
	public static void SetMission(Challenge nextMission)
	{
		chal = nextMission;
				
		currentLevel = chal.data.map;
		currentLevelInt = (int)chal.data.map;
		
		LevelData.init(currentLevel);
		
		// The road list is indexed by the level enum's integer value.
		LevelData.roads[currentLevelInt].reset();
	}
	
	public static void Init()
	{
		ChallengeData data = ChallengeMaster.fakeChallenge.data;
		data.map = LevelData.Level.NewYork;	
		data.type = ChallengeType.Save;				
		data.carType = CarType.Blue;
		
		data.goals = new int[3]{60,5,7};
		data.time = 45;
		data.bonusTarget = 2;
		data.bonusIncrement = 5;
		data.bonusValue = 5;
		data.carOnRoadInitial = 4;
		data.carOnRoadMax = 30;
		data.carOnRoadIncreaseTimerNormal = 10f;
		data.carOnRoadIncreaseTimerMax = 10f;
		data.injectionTimer = 2f;
		data.multiCarInjectionChance = 0.25f;
		data.order = 0;
		data.bonusCarChance =  0.15f;
		data.useSpecifiCars = CarType.None;
		
		//classic default
		data.assasingRatioDecreaseBy = 0.1f;
		data.assassinRatioDecreaseTime = 10f;
		data.assassinRatioMin = 0.1f;
		data.assassinRatioStart = 2.0f;
		
		//normalize
		Globals.Data.rareCarChance = 0.5f;
		
		data.events = "1 | Convoy 3;";
				
		SetMission(ChallengeMaster.fakeChallenge);		
	}
}
