using UnityEngine;

public class SceneDataSpecification : MonoBehaviour {
	
	public Challenge challenge;
	public int index;
	public int world;
	
	void Awake () {
		challenge = ChallengeMaster.fakeChallenge;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Looks up the challenge by world and index; an index past the world's list throws.
	/// </summary>
	public Challenge GetChallenge() {
		return ChallengeMaster.GetChallengesByWorld(world)[index];
	}
}
