/*
 * Starts the engine sound each time the mower accelerates. It stops that sound after the base Car
 * handling when the mower crashes or is deleted.
 */
using UnityEngine;

public class LawnMower : Car
{
	public override void Accelerate()
	{
		base.Accelerate();
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.lawnMowerEngine, 1f, true, true, false);
	}

	public override void BeingDeleted()
	{
		base.BeingDeleted();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.lawnMowerEngine);
	}

	protected override void Crash()
	{
		base.Crash();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.lawnMowerEngine);
	}
}
