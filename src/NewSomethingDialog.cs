/*
 * Alert dialog announcing something new, with its picture and an arrow and halo aimed at a world
 * point. The title sprite is "new vehicle" for type 0 and "new power" for any other type. Show
 * sets the title, picture and target, opens the dialog and hides the extras. CallInDone reveals
 * them once the call-in animation ends, and PreCallOut hides the arrow and halo before the dialog
 * leaves.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dialog/NewSomethingDialog Dialog")]
public class NewSomethingDialog : DialogHelper
{
	static NewSomethingDialog ins;
	public UISprite title;
	public UISprite image;
	public GameObject arrow;
	public GameObject halo;
	public GameObject imageContainer;
	
	Vector3 pointTo;
	
	void Awake()
	{
		ins = this;
		AddToDictionary();
	}
	
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	protected override void Init()
	{
		base.Init();
	}
	
	public static void Show(Vector3 pointTo, string text, string spriteName, int type, DialogResponseDelegate callback)
	{
		if(type == 0)
		{
			ins.title.spriteName = "new vehicle";
		}
		else
		{
			ins.title.spriteName = "new power";			
		}
		
		ins.pointTo = pointTo;
		
		// The sprite name is tried as given, then with ".psd" appended. If neither exists, the
		// previous picture stays.
		if(ins.image.atlas.GetSprite(spriteName) != null)
			ins.image.spriteName = spriteName;
		else if(ins.image.atlas.GetSprite(spriteName + ".psd") != null)
			ins.image.spriteName = spriteName + ".psd";
		ins.image.MakePixelPerfect();
		ins.Show(text, DialogType.ALERT, callback);
		
		ins.arrow.gameObject.SetActiveRecursively(false);
		ins.halo.gameObject.SetActiveRecursively(false);
		ins.image.gameObject.SetActiveRecursively(false);
	}
	
	
	public override void CallInDone (EZAnimation anim)
	{
		// Zeroing z keeps the halo and arrow on the z = 0 plane and out of the direction used
		// below.
		ins.pointTo.z = 0;
		
		ins.arrow.gameObject.SetActiveRecursively(true);
		ins.halo.gameObject.SetActiveRecursively(true);
		ins.image.gameObject.SetActiveRecursively(true);
		
		ins.halo.transform.position = pointTo;
		
		Vector3 v = pointTo;
		// The arrow sits 0.3 units back from the target along the line from the origin. It is
		// rotated by that line's angle, so it points toward the target.
		v = v - pointTo.normalized*0.3f;
		ins.arrow.transform.position = v;
		
		arrow.transform.rotation = Quaternion.identity;
		ins.arrow.transform.Rotate(0, 0, Mathf.Atan2(pointTo.y, pointTo.x)*Mathf.Rad2Deg);
	}
	
	public override void PreCallOut (EZAnimation anim)
	{
		arrow.gameObject.SetActiveRecursively(false);
		halo.gameObject.SetActiveRecursively(false);
	}	
}
