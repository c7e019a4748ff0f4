/*
 * Plays the ice cream truck sound as soon as the car is initialized. It stops that sound after the
 * base Car handling when the truck crashes or is deleted.
 */
using UnityEngine;

public class IceCreamTruck : Car
{
	public override void Init(RoadSegment segment, CarData data)
	{
		base.Init(segment, data);
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.iceCreamTruck, 1f, true, true, false);
	}

	public override void BeingDeleted()
	{
		base.BeingDeleted();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.iceCreamTruck);
	}

	protected override void Crash()
	{
		base.Crash();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.iceCreamTruck);
	}
}
