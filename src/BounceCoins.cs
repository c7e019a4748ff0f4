using UnityEngine;

public class BounceCoins : MonoBehaviour {
	
	public float range = 0.1f;
	public float speed = 0.1f;
	
	private Transform myTransform;
	private Vector3 factor;
	private bool anim;
	private float baseFactor;
	
	/// <summary>
	/// baseFactor is the resting scale; each earned-cash change restarts a pulse up to baseFactor +
	/// range and back.
	/// </summary>
	void Start() {
		myTransform = transform;
		baseFactor = myTransform.localScale.x;
		// Only x and y pulse; the depth keeps its own scale.
		factor = myTransform.localScale;
		PlayerData.i.GetStat(StatType.CASH_EARNED).addListener(new Stat.ChangeLister(OnCashChange));
	}
	
	void OnEnable() {
		// Start adds the listener the first time; this puts back the one OnDisable took off.
		if (myTransform != null)
			PlayerData.i.GetStat(StatType.CASH_EARNED).addListener(new Stat.ChangeLister(OnCashChange));
	}
	
	void OnDisable() {
		// Removal relies on Stat matching delegates by equality, since a new delegate instance is
		// passed.
		PlayerData.i.GetStat(StatType.CASH_EARNED).removeListener(new Stat.ChangeLister(OnCashChange));
	}
	
	private void OnCashChange(float current, float total) {
		factor.x = factor.y = baseFactor;
		// The speed sign is reset because the previous pulse may have ended with it negative.
		speed = Mathf.Abs(speed);
		anim = true;
	}
	
	void Update() {
		if (anim) {
			factor.y = factor.x = factor.x + speed * Time.deltaTime;
			if (factor.x > baseFactor + range) {
				speed *= -1f;
			}
			if (factor.x <= baseFactor) {
				anim = false;
			}
			myTransform.localScale = factor;
		}
	}
}
