/*
 * Initializes every LevelData level, indices 0 to NB_LEVELS-1, on Awake.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {
	
	void Awake () {
		for(int i = 0; i < LevelData.NB_LEVELS; i++){
			LevelData.init((LevelData.Level)i);
		}
	}
}
