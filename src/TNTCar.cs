/*
 * At Init, scales a TNT car's explosion damage, force and radius by the owned blast multiplier,
 * and makes the car explode on its first crash. StaticGameInit loads the upgrade values, falling
 * back to multiplier 1 and injection timer 30. It must run before any TNT car is initialized,
 * because Init reads specialValues.
 */
using UnityEngine;

public class TNTCar : Car
{
	public override void Init(RoadSegment segment, CarData data)
	{
		base.Init(segment, data);
		// The multiplier compounds onto whatever factors base.Init set, so with the default of 1
		// they stay unchanged.
		this.explosionDamageFactor *= TNTCar.specialValues[BLAST_MULTIPLIER_INDEX];
		this.explosionForceFactor *= TNTCar.specialValues[BLAST_MULTIPLIER_INDEX];
		this.explosionRadiusFactor *= TNTCar.specialValues[BLAST_MULTIPLIER_INDEX];
	}

	protected override void Crash()
	{
		// The early return stops repeated crash calls from re-running the base handling or the
		// explosion.
		if (this.crashed)
		{
			return;
		}
		base.Crash();
		if (!this.exploded)
		{
			this.Explode();
		}
	}

	public static void StaticGameInit()
	{
		TNTCar.specialValues = PowerData.GetOwnedPowerFromProgressionBySubId("upgrade-tnt");
		if (TNTCar.specialValues == null)
		{
			TNTCar.specialValues = new float[]
			{
				1f,
				30f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			};
		}
		CarInjectionController.Update(CarType.TNT, (int)TNTCar.specialValues[INJECTION_TIMER_INDEX], true);
		if (AppSettings.TESTING)
		{
			Debug.Log(string.Concat(new object[]
			{
				"TNT Powers: ",
				TNTCar.specialValues[0],
				" - ",
				TNTCar.specialValues[1],
				" - ",
				TNTCar.specialValues[2],
				" - ",
				TNTCar.specialValues[3]
			}));
		}
	}

	private const int INJECTION_TIMER_INDEX = 1;

	private const int BLAST_MULTIPLIER_INDEX = 0;

	private static float[] specialValues;
}
