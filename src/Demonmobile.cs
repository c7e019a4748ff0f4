/*
 * Injects one special Demon car on request. Show sets a static flag, and StaticUpdate retries
 * injection on each call until CarFactory accepts the car. It then clears the flag and notifies
 * the scene manager. StaticGameInit fills specialValues, which Init and GetDiscount read, so it
 * must run first. The car ignores damage and plays a looping song until it is deleted.
 */
using UnityEngine;

public class Demonmobile : Car
{
	public float explosionDelay = 1;
	public float randomExplosionTimer;
	
	private static bool toBeShown = false;
	
	private static float[] specialValues;
	
	public override void Init(RoadSegment segment, CarData data)
	{
		base.Init(segment, data);
		
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.devilSong, 0.5f, true, true, false);
		randomExplosionTimer = explosionDelay;
		
		selectGizmo.Show(specialValues[0]);
		ChangeBodyLayer(LayerMask.NameToLayer("Creeps Body"));
	}
	
	public override void BeingDeleted()
	{
		base.BeingDeleted();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.devilSong);
	}
	
	public static void Show()
	{
		toBeShown = true;
	}
	
	public static void StaticGameInit()
	{
		specialValues = PowerData.GetOwnedPowerFromProgressionBySubId("upgrade-devil");
		// Without the owned upgrade, the defaults give a discount of 0 from slot 1.
		if (specialValues == null)
			specialValues = new float[]{1, 0, 0, 0, 0, 0, 0, 0};
	}
	
	public static void StaticUpdate()
	{
		if (toBeShown && CarFactory.injectCar(CarType.Demon, null)) {
			toBeShown = false;
			SceneGameManager.NotifyVehicleAdded();
		}
	}
	
	public static void Reset()
	{
		toBeShown = false;
	}
	
	protected override void AddDamage(float damageToAdd)
	{
		// X no damage!!! x
	}
	
	protected override void NotInExpectedPosition()
	{
	}
	
	public static int GetDiscount()
	{
		return (int) specialValues[1];
	}
}
