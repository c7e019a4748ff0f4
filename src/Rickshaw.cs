/*
 * Plays the step sound, with a 0.5 level argument, each time the rickshaw accelerates. It stops
 * that sound after the base Car handling on a crash or deletion.
 */
using UnityEngine;

public class Rickshaw : Car
{
	public override void Accelerate()
	{
		base.Accelerate();
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.rickshawStep, 0.5f, true, true, false);
	}

	public override void BeingDeleted()
	{
		base.BeingDeleted();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.rickshawStep);
	}

	protected override void Crash()
	{
		base.Crash();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.rickshawStep);
	}
}
