/*
 * Injects one special Angel car on request. Show raises a static flag, and each StaticUpdate call
 * tries to inject the car until CarFactory accepts it. It then clears the flag and notifies the
 * scene manager. StaticGameInit must run before Init or GetDiscount, because both read
 * specialValues. Init starts a looping song, and BeingDeleted stops it.
 */
using UnityEngine;

public class Angelmobile : Car
{
	private static bool toBeShown = false;
	
	private static float[] specialValues;
	
	public override void Init(RoadSegment segment, CarData data)
	{
		base.Init(segment, data);
		
		selectGizmo.Show(specialValues[0]);
		
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.angelSong, 0.5f, true, true, false);

		ChangeBodyLayer(LayerMask.NameToLayer("Creeps Body"));
	}
	
	public override void BeingDeleted()
	{
		base.BeingDeleted();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.angelSong);
	}
	
	protected override void NotInExpectedPosition()
	{
	}
	
	public static void Reset()
	{
		toBeShown = false;
	}
	
	public static void Show()
	{
		toBeShown = true;
	}
	
	public static void StaticGameInit()
	{
		specialValues = PowerData.GetOwnedPowerFromProgressionBySubId("upgrade-angel");
		if (specialValues == null)
			specialValues = new float[]{1, 0, 0, 0, 0, 0, 0, 0};
	}
	
	public static void StaticUpdate()
	{
		// When injection fails, the flag stays set, so the next update tries again.
		if (toBeShown && CarFactory.injectCar(CarType.Angel, null)) {
			toBeShown = false;
			SceneGameManager.NotifyVehicleAdded();
		}
	}

	public static int GetDiscount()
	{
		return (int) specialValues[1];
	}
}
