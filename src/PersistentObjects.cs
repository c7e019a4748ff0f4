/*
 * Component whose Awake and Start do no work.
 */
using UnityEngine;

public class PersistentObjects : MonoBehaviour {
	private bool previouslyInitialized = true;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		if (!this.previouslyInitialized) {
		}
	}
}
