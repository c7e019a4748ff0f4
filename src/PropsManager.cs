using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PropsManager : MonoBehaviour {
	
	public static PropsManager ins;
	
	private List<Prop> props;					// the current props (set via JsonMapper)
	
	private void Awake() {
		ins=this;
	}
	
	// function used to initialize this script and parse the saved json data
	public void Init(string strProps) {
		// Null becomes empty so the parse runs; a parse failure is only logged and leaves props
		// unchanged.
		if (strProps==null) {
			strProps=string.Empty;	
		}
		Debug.Log("Props: "+strProps);
		try {
			props=JsonMapper.ToObject<List<Prop>>(strProps);
		} catch (System.Exception e) {
			Debug.Log("Error while parsin props: "+strProps);
			Debug.Log(e.Message);
			Debug.Log(e.StackTrace);
		}
		
		
		// go through all the props
		if (props==null || props.Count==0) {
			return;
		}
		
		foreach (Prop prop in props) {
			CarData data=CarDataMaster.GetCarData(prop.carType);
			// Entries with unknown car data or an exhausted pool are skipped instead of aborting
			// the restore.
			if (data==null) {
				continue;
			}
			GameObject go=ObjectPool.instance.GetObjectForType(data.prefabName, false);
			if (go==null) {
				continue;
			}
			BaseVehicle vehicle=go.GetComponent<BaseVehicle>();
			// The cast assumes every pooled prop prefab carries a Car component.
			vehicle.Init(null, data);
			((Car)vehicle).ApplyProp(prop);			
		}
	}
	
	public void OnGameOver() {
	}
}

/// <summary>
/// Field names and types must match the saved JSON keys for JsonMapper to fill them.
/// </summary>
public class Prop {
	public CarType carType;		// type (this is what we use to create/pool the game object
	public double[] pos;		// world position
	public double rot;			// angle
	public double dam;			// damage level
}
