/*
 * Decides when gameplay is worth a screenshot and requests one from the capture component; Init
 * must run first to reset the thresholds. In Crash and Assassin modes a shot is requested once the
 * chain-reaction count passes its best so far. In other modes a new high of cars in play arms a
 * one-second timer instead.
 */
using UnityEngine;

public static class ScreenshotManager
{
	private static ChallengeType gameMode;
	private static int screenShotExplosions;
	private static int shotCarsInPlay;
	private static bool shotTaken;
	private static float timer;
	private static ComboEffect chainReaction;
	
	public static void Init(Challenge challengeIn)
	{
		gameMode = challengeIn.type;
		
		screenShotExplosions = 1;
		shotCarsInPlay = 3;

		shotTaken = false;
		
		timer = 0;
		
		chainReaction = ComboEffect.GetByName("chain reaction");
	}
	
	public static void CheckForKodakMoment( int carsInPlay )
	{
		//increment if new max
		if( gameMode == ChallengeType.Crash|| gameMode == ChallengeType.Assassin )
		{
			if(chainReaction.eventCount > screenShotExplosions)
			{
				screenShotExplosions = chainReaction.eventCount;
				TakeShot();
			}
		}
		else if( gameMode != ChallengeType.Crash && carsInPlay > shotCarsInPlay )
		{
			shotCarsInPlay = carsInPlay;
			timer = 1f;
		}
		
		if(timer>0)
		{
			// Counts down by frame time; a newer high restarts it at 1.
			timer-=Time.deltaTime;
			
			if(timer<=0)
			{
				TakeShot();
				timer=0;
			}
		}
	}
	
	private static void TakeShot()
	{
		CaptureScreen.MainCameraTakeShot();
		shotTaken=true;
	}
}
