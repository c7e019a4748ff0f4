using UnityEngine;

public class RandomizeColor : MonoBehaviour {
	
	GUITexture me;
	float count;
	// Use this for initialization
	void Start () {
		me = gameObject.GetComponent<GUITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		if(me != null) {
			count += Time.deltaTime;
			if(count > 0.1f) {
				count = 0;
				// Each channel stays within 0.1 to 0.9, never fully dark or bright.
				me.color = new Color(Random.Range(0.1f,0.9f),Random.Range(0.1f,0.9f),Random.Range(0.1f,0.9f));
			}
		}
	}
}
