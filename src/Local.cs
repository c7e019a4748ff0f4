/*
 * Static lookup of UI strings by integer id; the static constructor fills the table once, on first
 * use of the class.
 */
using UnityEngine;
using System.Collections.Generic;

public class Local {
	public const int UI_ScoreDesc_SavedCars = 0;
	public const int UI_ScoreDesc_SavedBuses = 1;
	public const int UI_ScoreDesc_CarExploded = 2;
	public const int UI_ScoreDesc_TimeSurvived = 3;
	public const int UI_PowerUp_SlowMo = 4;

	public const int UI_PowerUp_SlowMo_Acc = 5;

	public Local() {}

	static Dictionary<int, string> strings;

	static Local() {
		strings = new Dictionary<int, string>();
		// "Scores" screen
		strings.Add(UI_ScoreDesc_SavedCars, "cars saved");
		strings.Add(UI_ScoreDesc_CarExploded, "explosions");
		strings.Add(UI_ScoreDesc_SavedBuses, "explosions");
		strings.Add(UI_ScoreDesc_TimeSurvived, "time survived");
		strings.Add(UI_PowerUp_SlowMo, "traffic stop");
	}

	public static string s(int id) {
		// Dictionary indexing throws KeyNotFoundException for an id with no entry.
		return strings[id];
	}
}
