/*
 * Extends the base acceleration with its own sound, and replaces the base skid marks with flame
 * tire marks.
 */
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
		VisualEffectManager.i.Show(VisualEffectManager.FLAME_TIRE_MARKS, transform.position + transform.TransformDirection(carForward * - 0.2f), transform.rotation, VisualEffectManager.LOC_BELOW);
	}
}
