/*
 * Component holding one public float z for other code to read.
 */
using UnityEngine;

public class ChangeLayerSensorData : MonoBehaviour {

    public float z;
}
