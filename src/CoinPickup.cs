/*
 * Flies a coin along a quadratic Bezier curve from its spawn point to the on-screen coin counter,
 * then pools it and credits its value. Both Init overloads set up the path and start _Collect; the
 * first picks its control point near the counter.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoinPickup : MonoBehaviour {
	
	private float timer;
	private int value;
	private Vector3 curve;
	private Vector2 start, end, control;
	
	private float timeToAnimate = 0.5f;
	public void Init(int value, Vector3 spawnPoint, float animTime = 0.5f) {
		this.value = value;
		timeToAnimate =animTime;
		transform.position = spawnPoint;
		timer = 0;
		
		start = spawnPoint;
		end = ScoreUIManager.GetCoinDisplayPosition();
		// Integer Random.Range excludes its maximum, so each axis shifts by -2 or -1.
		control = end + new Vector2(UnityEngine.Random.Range(-2, 0), UnityEngine.Random.Range(-2, 0));
		
		StartCoroutine(_Collect());
	}
	
	public void Init(int value, Vector3 spawnPoint, Vector3 control, float animTime = 0.5f) {
		this.value = value;
		timeToAnimate =animTime;
		transform.position = spawnPoint;
		timer = 0;
		
		start = spawnPoint;
		end = ScoreUIManager.GetCoinDisplayPosition();
		this.control = control;
		
		StartCoroutine(_Collect());
	}
	
	private IEnumerator _Collect() {
		curve.z = -16;
		
		timeToAnimate = 0.75f;
		timer = 0;

		while (timer < timeToAnimate) {
			timer += Time.deltaTime;
			float bezierTime = timer / timeToAnimate;
			// Quadratic Bezier: at t = 0.5 the point is 0.25 × start + 0.5 × control + 0.25 × end.
			curve.x = (1f - bezierTime) * (1f - bezierTime) * start.x + 2f * bezierTime * (1 - bezierTime) * control.x + bezierTime * bezierTime * end.x;
			curve.y = (1f - bezierTime) * (1f - bezierTime) * start.y + 2f * bezierTime * (1 - bezierTime) * control.y + bezierTime * bezierTime * end.y;
			transform.position = curve;
			yield return null;
		}

		ObjectPool.instance.PoolObject(this.gameObject);
		PlayerData.i.AddCash(this.value);
		SolvaRaAudioManager.PlayCoinSound();
	}
}
