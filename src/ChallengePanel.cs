/*
 * Lays out a grid of challenge tiles and fills them with one page of a world's challenges.
 * GetTilesReady must run first: it positions and initializes tilesPerRow * nbRows tiles and stores
 * the list that UpdateTiles pages through, which assigns challenges to tiles, hides unused tiles
 * and sets the range title.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengePanel : MonoBehaviour {
	public ChallengeTile[] tiles;

	public UILabel title;

	private int nbTiles;
	private int worldId;
	private List<Challenge> worldChallenges;

	public void GetTilesReady(int worldId, List<Challenge> worldChallenges, Vector3[] gridPositions, int tilesPerRow, int nbRows) {
		this.nbTiles = tilesPerRow * nbRows;

		for (int i = 0; i < this.nbTiles; i++) {
			var tile = this.tiles[i];
			tile.transform.localPosition = gridPositions[i % this.nbTiles];

			tile.Init();
		}

		this.worldId = worldId;
		this.worldChallenges = worldChallenges;
	}

	public void UpdateTiles(int startChallengeIndex) {
		int missionsCount = this.worldChallenges.Count;

		for (int i = 0; i < this.nbTiles; i++) {

			if ((startChallengeIndex + i >= 0) &&
			   (startChallengeIndex + i < missionsCount)) {
				this.tiles[i].AssignChallenge(this.worldChallenges[startChallengeIndex + i], startChallengeIndex + i + 1);
			} else {
				// Tiles whose index falls outside the list are deactivated; AssignChallenge
				// reactivates them on a later page.
				this.tiles[i].gameObject.SetActiveRecursively(false);
			}
		}


		// Example: start 6, 6 tiles and 10 challenges gives "Challenges 7-10".
		this.title.text = "Challenges " + (startChallengeIndex + 1) + "-" + Mathf.Min(startChallengeIndex + this.nbTiles, this.worldChallenges.Count);
	
	}
}
