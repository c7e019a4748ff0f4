/*
 * Spawns pooled visual effects by integer type: each constant is an index into prefabs, whose
 * entry names the pool type passed to ObjectPool. Show takes an object from the pool, restarts its
 * ExpireObject, sets position and rotation, then sets its depth from a location code.
 * ShowAndPlayEZAnim also plays the first animation of the object's PackedSprite. The static i
 * holds the most recently awakened instance.
 */
using UnityEngine;

public class VisualEffectManager : MonoBehaviour {
	public const int EFFECT_STOPWATCH=0;
	public const int EFFECT_SKIDMARKS=1;
	public const int EFFECT_SMOKE=2;
	public const int EXP_BEEP=3;
	public const int EXP_BRMM=4;
	public const int EXP_EEK=5;
	public const int EXP_EXPLETIVES=6;
	public const int EXP_EXTRA_CAR=7;
	public const int EXP_RRMMM=8;
	public const int EXP_THUMP=9;
	public const int EXP_VROOM=10;
	public const int EXP_WHAM=11;
	public const int EXPLOSION_1=12;
	public const int BEAM_UP=13;
	public const int EXP_YEAH=14;
    public const int EXP_FAB=15;
    public const int EXP_ROCK_ON=16;
    public const int EXP_BRILLIANT=17;

	public const int PLUS_ONE=18;
    public const int CLOSE_CALL=22;
    public const int NEAR_MISS=23;

    public const int FLAME_TIRE_MARKS=25;

    public const int NO_CONTROL=26;
    public const int DOUBLE_TAP_VISUAL=27;
	
	public const int LOC_ABOVE=0;
	public const int LOC_BELOW=1;
	public const int LOC_UNUSED=10;
	
    public static VisualEffectManager i;
	
	private bool initialized=false;
	
	/// <summary>
	/// Order must match the type constants, with index n holding the prefab for constant n. Indexes
	/// 19 to 21 and 24 hold string.Empty and have no constant.
	/// </summary>
	private static string[] prefabs = new string[]{
		"prefabStopWatch",
		"prefabSkidMarks",
		"prefabSmoke",
		"prefabExpBeep",
		"prefabExpBrmm",
		"prefabExpEek",
		"prefabExpExpletives",
		"prefabExpExtraCar",
		"prefabExpRrmmm",
		"prefabExpThump",
		"prefabExpVroom",
		"prefabExpWham",
		"prefabExplosion",
		"prefabBeamUp",
		"prefabExpYeah",
		"prefabExpFab",
		"prefabExpRockOn",
		"prefabExpBrilliant",
		"prefabPlusOne",
		string.Empty,
		string.Empty,
		string.Empty,
		"prefabExpCloseCall",
		"prefabExpNearMiss",
		string.Empty,
		"prefabSkidMarksFlames",
		"prefabNoSign",
		"prefabDoubleTap"};
	
	/// <summary>
	/// Works on the current instance, so Awake must already have set i.
	/// </summary>
	public static void Reset(){
		i.initialized=false;
	}
	
	// Use this for initialization
	void Awake () {
		 i = this;
	}
	
	void Start () {}
	
	public GameObject Show(int type, Vector3 position){
		return Show(type, position, Quaternion.identity);
	}
	
	/// <summary>
	/// type must lie from 0 to 27, the array's range, or the lookup throws; the pooled object must
	/// carry an ExpireObject.
	/// </summary>
	public GameObject Show(int type, Vector3 position, Quaternion rotation, int location = LOC_ABOVE){
		GameObject go = ObjectPool.instance.GetObjectForType(prefabs[type],false);
		go.GetComponent<ExpireObject>().Init();
		go.transform.position = position;
		go.transform.rotation = rotation;
		float prevZ=position.z;
		// LOC_ABOVE moves the effect to z = -15; LOC_BELOW adds 0.01 to the given z, e.g. 2
		// becomes 2.01; any other code, such as LOC_UNUSED, keeps the given z.
		switch(location){
		case LOC_ABOVE:go.transform.position = new Vector3(go.transform.position.x,go.transform.position.y,-15);break;
		case LOC_BELOW:go.transform.position = new Vector3(go.transform.position.x,go.transform.position.y,go.transform.position.z+0.01f);break;
		}
		return go;
	}
	
	public GameObject ShowAndPlayEZAnim(int type, Vector3 position, Quaternion rotation, int location = LOC_ABOVE){
		GameObject go = Show(type,position,rotation,location);
		
		if(go!=null){
			go.GetComponent<PackedSprite>().PlayAnim(0);
		}
		
		return go;
	}
	
	
}
