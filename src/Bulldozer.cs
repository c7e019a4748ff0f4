/*
 * Tracks live bulldozers in a static counter that Init raises and BeingDeleted lowers. It allows
 * injection only while no bulldozer and no tram is on the road. Its looping sound stops on crash
 * or deletion, building hits don't crash it, and StaticInit resets the count.
 */
using UnityEngine;

public class Bulldozer : Car
{
	public static int onTheRoad;
	
	public override void Init (RoadSegment segment, CarData data)
	{
		base.Init (segment, data);
		
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.bulldozer, 0.3f, true, true, false);

		onTheRoad ++;
	}

	protected override void Crash()
	{
		base.Crash();
		
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.bulldozer);
	}
	
	public override void BeingDeleted()
	{
		base.BeingDeleted();
		
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.bulldozer);

		onTheRoad --;
	}
	
	public override bool CanInject()
	{
		return onTheRoad == 0 && Tram.onTheRoad == 0;
	}
	
	public override bool CrashOnBuildingHit()
	{
		return false;
	}
	
	protected override void NotInExpectedPosition()
	{
	}
	
	public static void StaticInit()
	{
		onTheRoad = 0;
	}
}
