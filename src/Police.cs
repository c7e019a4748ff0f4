/*
 * On its first acceleration after Init, the police car stops every other object tagged Car or
 * Bulldozer and pauses car injection, both for the stop time in index 0. It then plays the siren
 * animation and sound, and sirenOn keeps this from repeating. A crash or deletion stops the sound
 * and clears the flag. StaticGameInit loads the owned upgrade values or defaults and must run
 * before any police car accelerates.
 */
using UnityEngine;

public class Police : Car
{
	public override void Init(RoadSegment segment, CarData data)
	{
		base.Init(segment, data);
		this.sirenOn = false;
	}

	public override void Accelerate()
	{
		base.Accelerate();
		if (this.sirenOn)
		{
			return;
		}
		this.StopCarsWithTag("Car");
		this.StopCarsWithTag("Bulldozer");
		SceneGameManager.i.PauseInjection(Police.specialValues[STOP_TIME_INDEX]);
		this.sprite.PlayAnim("siren");
		this.sirenOn = true;
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.police, 1f, true, true, true);
	}

	private void StopCarsWithTag(string tag)
	{
		GameObject[] cars = GameObject.FindGameObjectsWithTag(tag);
		// Instance IDs are compared so the police car itself is never stopped when it carries one
		// of these tags.
		int instanceID = base.gameObject.GetInstanceID();
		foreach (GameObject car in cars)
		{
			if (car.gameObject.GetInstanceID() != instanceID)
			{
				car.GetComponent<Car>().Stop(Police.specialValues[STOP_TIME_INDEX]);
			}
		}
	}

	public override void BeingDeleted()
	{
		base.BeingDeleted();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.police);
		this.sirenOn = false;
	}

	protected override void Crash()
	{
		base.Crash();
		SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.police);
		this.sirenOn = false;
	}

	protected override void ChangeBrakeLights(bool visible)
	{
		// While the siren is on, requests to show the brake lights are dropped, but requests to
		// hide them still pass through.
		if (!this.sirenOn || !visible)
		{
			base.ChangeBrakeLights(visible);
		}
	}

	public static void StaticGameInit()
	{
		Police.specialValues = PowerData.GetOwnedPowerFromProgressionBySubId("upgrade-police");
		if (Police.specialValues == null)
		{
			// Defaults: stop time 1 at index 0 and injection timer 20 at index 1; the other slots
			// are unused here.
			Police.specialValues = new float[]
			{
				1f,
				20f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			};
		}
		CarInjectionController.Update(CarType.Police, (int)Police.specialValues[INJECTION_TIMER_INDEX], true);
		if (AppSettings.TESTING)
		{
			Debug.Log(string.Concat(new object[]
			{
				"Police Powers: ",
				Police.specialValues[0],
				" - ",
				Police.specialValues[1],
				" - ",
				Police.specialValues[2],
				" - ",
				Police.specialValues[3]
			}));
		}
	}

	private const int INJECTION_TIMER_INDEX = 1;

	private const int STOP_TIME_INDEX = 0;

	private bool sirenOn;

	private static float[] specialValues;
}
