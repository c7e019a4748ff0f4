/*
 * When the app starts with the device in portrait or lying flat, forces landscape-left for half a
 * second, then restores auto-rotation; other orientations are left alone.
 */
using UnityEngine;
using System.Collections;

public class OrientationFixer : MonoBehaviour {
	IEnumerator Start() {

		switch (Input.deviceOrientation) {
		case DeviceOrientation.Portrait:
		case DeviceOrientation.PortraitUpsideDown:
		case DeviceOrientation.FaceUp:
		case DeviceOrientation.FaceDown:
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			yield return new WaitForSeconds(0.5f);
			Screen.orientation = ScreenOrientation.AutoRotation;				
			break;
		}
	}
}
