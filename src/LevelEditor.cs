/*
 * Swaps the street scenery under the "layers" object between the downtown and freeway sets.
 * OnSwitch advances a wrapping index, instantiates that set's bottom, middle and top prefabs,
 * destroys the current children, parents the new ones and resets VisualEffectManager.
 */
using UnityEngine;

public class LevelEditor : MonoBehaviour {
	private string[] levelPrefabPrefixNames = new string[2]{"downtown",	"freeway"};
	private GameObject streetLayers;
	private int index;

	void Start () {
		streetLayers = GameObject.Find("layers");
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnSwitch() {
		// instantiate objects
		index++;
		if (index >= levelPrefabPrefixNames.Length) {
			index = 0;
		}

		GameObject bottomLayer = (GameObject)GameObject.Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[index] + "_bottom"));
		GameObject middleLayer = (GameObject)GameObject.Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[index] + "_middle"));
		GameObject topLayer = (GameObject)GameObject.Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[index] + "_top"));

		while (streetLayers.transform.GetChildCount() > 0) {
			// destroy current layers
			GameObject child = streetLayers.transform.GetChild(0).gameObject;
			// Destroy only takes effect at the end of the frame, so the child is unparented first;
			// otherwise the child count would not drop and this loop would never end.
			child.transform.parent = null;
			GameObject.Destroy(child);
		}

		bottomLayer.transform.parent = streetLayers.transform;
		middleLayer.transform.parent = streetLayers.transform;
		topLayer.transform.parent = streetLayers.transform;

		VisualEffectManager.Reset();
	}
}
