/*
 * Drifts a cloud leftward at a random speed, size and start position, and wraps it back past the
 * right edge once it leaves on the left.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	
	const float SCREEN_WIDTH_HALF = 800;
	
	Transform _transform;
	
	float _speed;

	// Use this for initialization
	void Start () {
		_transform = transform;
		
		// The int overload excludes 40, so the speed is -20 to -39 units per second.
		_speed = -Random.Range(20, 40);
		
		_transform.localPosition = new Vector3(Random.Range(-SCREEN_WIDTH_HALF, SCREEN_WIDTH_HALF), Random.Range(-200, 384), 0);
		_transform.localScale *= Random.Range(0.4f, 0.8f);
	}
	
	// Update is called once per frame
	void Update () {
		_transform.localPosition += new Vector3(_speed*Time.deltaTime, 0,0);
		
		if (_transform.localPosition.x < -SCREEN_WIDTH_HALF) {
			// Jumps 1700 to 1799 units right, so it re-enters off screen.
			_transform.localPosition += new Vector3(SCREEN_WIDTH_HALF*2+Random.Range(100,200), 0, 0);
		}
	}
}
