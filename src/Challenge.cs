/*
 * Wraps a challenge's data with its per-player mission record and derives the star rating, lock
 * state and the mission's 1-based position within its world.
 */
using System;
using System.Collections.Generic;

public class Challenge {
	public ChallengeData data;
	public MissionPlayerData mpd;
	
	
	public Challenge(ChallengeData data) {
		this.data = data;
		
		mpd = new MissionPlayerData(data.id);
	}
	
	public ChallengeType type {
		get { return data.type; }
	}
		
	/// <summary>
	/// Goals must ascend; with goals 100, 200 and 300, a score of 250 earns 2 stars.
	/// </summary>
	public int StarsEarned(int score) {
		if (data == null || data.goals == null)
			return 0;
		
		if (score < data.goals[0])
			return 0;
		if (score < data.goals[1])
			return 1;
		if (score < data.goals[2])
			return 2;
		
		return 3;
	}
	
	public bool IsUnlocked() {		
		return mpd.forceUnlocked;
	}
	
	public int GetMissionNumber() {
		List<Challenge> allChals = ChallengeMaster.GetChallengesByWorld(data.world);
		if (allChals == null)
			return -1;
		
		return allChals.IndexOf(this) + 1;
	}
}
