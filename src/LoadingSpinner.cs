using UnityEngine;

public class LoadingSpinner : MonoBehaviour {
	public float rotationSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// rotationSpeed is in degrees per second about Z; a negative value turns the other way.
		transform.Rotate(0, 0, rotationSpeed*Time.deltaTime);
	}
}
