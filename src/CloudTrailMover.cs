/*
 * Gives each cloud trail a fresh random drift and integer spin rate whenever it is enabled, then
 * applies both every frame.
 */
using UnityEngine;

public class CloudTrailMover : MonoBehaviour {
	
	private float rotationSpeed;
	private Vector3 driftingSpeed;
	
	void OnEnable() {
		driftingSpeed = new Vector3(Random.Range(-.2f, .2f), Random.Range(-.2f, .2f), 0f);
		rotationSpeed = Random.Range(-50, 50);
	}
	
	void Update() {
		transform.Rotate(0, 0, Time.deltaTime * rotationSpeed);
		transform.Translate(driftingSpeed * Time.deltaTime);
	}
}
