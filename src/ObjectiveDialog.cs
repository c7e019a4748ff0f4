/*
 * Alert dialog for a challenge's objective. The header sprite follows the challenge type. An
 * optional target picture is shown at twice its pixel-perfect size. The angel or the devil figure
 * is hidden once the dialog has opened.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dialog/Objective Dialog")]
public class ObjectiveDialog : DialogHelper
{
	static ObjectiveDialog ins;
	public UISprite image;
	public UISprite headerBackground;
	
	public GameObject angel;
	public GameObject devil;
	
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
	
	public static void Show(Challenge chal, string text, string targetName, DialogResponseDelegate callback)
	{	
		switch(chal.type)
		{
		case ChallengeType.Assassin:
			ins.headerBackground.spriteName = "header save buses";
			break;
			
		case ChallengeType.Crash:
			ins.headerBackground.spriteName = "header crash";
			break;				
		
		case ChallengeType.Save:
			ins.headerBackground.spriteName = "header save";
			break;		
			
		case ChallengeType.Survival:
			ins.headerBackground.spriteName = "header survival";
			break;			
		}
		ins.headerBackground.MakePixelPerfect();	
		
		// Without a target name, the picture keeps its old sprite and is hidden after Show.
		if(targetName != null)
		{
			ins.image.spriteName = targetName;
			ins.image.MakePixelPerfect();
			ins.image.transform.localScale *= 2; //not perfect scale now!
		}
		
		ins.Show(text, DialogType.ALERT, callback);
		
		// Assassin and Crash hide the angel; Save and Survival hide the devil. Any other type
		// leaves both as they are.
		switch(chal.type)
		{
		case ChallengeType.Assassin: case ChallengeType.Crash:
			ins.angel.SetActiveRecursively(false);
			break;
			
		case ChallengeType.Save: case ChallengeType.Survival:				
			ins.devil.SetActiveRecursively(false);
			break;
		}
		
		if(targetName == null)
			ins.image.gameObject.SetActiveRecursively(false);
			
	}
}
