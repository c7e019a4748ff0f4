using UnityEngine;

public class Batmobile : Car
{
	public override void Accelerate()
	{
		base.Accelerate();
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.batmobileAccelerate, 1f, false, false, false);
	}
	
	protected override void AddSkidMarks()
	{
		VisualEffectManager.i.Show(25, transform.position + transform.TransformDirection(carForward * - 0.2f), transform.rotation, 1);
	}
}
