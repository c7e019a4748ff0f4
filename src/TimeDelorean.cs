/*
 * Vanishes after being driven far above its own speed for long enough and rewards the player
 * according to the challenge type. UpdateVehicle starts timing once scalar velocity passes six
 * times the intrinsic speed. Past half a second it beams up in Save and Survival or extends game
 * time in Crash. PlayEffect fades the car, shows beam and flame effects and ends its road after
 * half a second. StaticGameInit loads the owned values, with a default of 70 at index 0.
 */
using System.Collections;
using UnityEngine;

public class TimeDelorean : Car
{
	public override void Init(RoadSegment segment, CarData data)
	{
		base.Init(segment, data);
		this.gone = false;
		this.speedTimer = 0f;
	}

	protected override int GetSwipedSpeedFactor()
	{
		// Returns the fixed SPEED_FACTOR of 10 in place of the base swipe factor.
		return this.SPEED_FACTOR;
	}

	public override int GetScoreValue()
	{
		// Assassin and Crash challenges always score 5; in other challenges it scores 5 only after
		// the car has vanished, otherwise 1.
		if (GameSetup.chal.type == ChallengeType.Assassin || GameSetup.chal.type == ChallengeType.Crash)
		{
			return 5;
		}
		if (this.gone)
		{
			return 5;
		}
		return 1;
	}

	protected override void UpdateVehicle()
	{
		base.UpdateVehicle();
		// The car must not be gone, crashed or being beamed; entering the speeding state resets
		// the timer.
		if (!this.speeding && !this.gone && !this.crashed && !this.beingBeamed && this.scalarVelocity > this.intrinsicScalarSpeed * MULT_THRESHOLD)
		{
			this.speeding = true;
			this.speedTimer = 0f;
		}
		if (this.speeding)
		{
			if (this.crashed || this.beingBeamed)
			{
				this.speeding = false;
				return;
			}
			// Falling below the threshold clears speeding, but the timer still advances this
			// frame, so crossing 0.5 s on that same frame still triggers.
			if (this.scalarVelocity < this.intrinsicScalarSpeed * MULT_THRESHOLD)
			{
				this.speeding = false;
			}
			this.speedTimer += Time.deltaTime;
			// Example: intrinsic speed 2 gives a threshold of 12, and more than 0.5 s of summed
			// frame time above it triggers. Other challenge types leave speeding set, and the
			// timer keeps climbing with no effect.
			if (this.speedTimer > TELEPORT_TIME)
			{
				switch (GameSetup.chal.type)
				{
				case ChallengeType.Save:
				case ChallengeType.Survival:
					this.BeamUp();
					base.StartCoroutine(this.PlayEffect());
					this.gone = true;
					this.speeding = false;
					break;
				case ChallengeType.Crash:
					// Index 0 supplies both this time extension and the injection timer.
					SceneGameManager.ExtendTime(TimeDelorean.specialValues[0]);
					base.StartCoroutine(this.PlayEffect());
					SolvaRaAudioManager.PlayTimeExtension();
					this.gone = true;
					this.speeding = false;
					break;
				}
			}
		}
	}

	private IEnumerator PlayEffect()
	{
		VisualEffectManager.i.Show(VisualEffectManager.BEAM_UP, base.transform.position, Quaternion.identity, VisualEffectManager.LOC_ABOVE);
		FadeSprite.Do(this.GetSprite(), EZAnimation.ANIM_MODE.To, Color.clear, new EZAnimation.Interpolator(EZAnimation.linear), 0.5f, 0f, null, null);
		this.ChangeBodyLayer(LayerMask.NameToLayer("Beaming Up"));
		// Leaves flame tire marks just behind the car, 0.2 back along its forward axis.
		VisualEffectManager.i.Show(VisualEffectManager.FLAME_TIRE_MARKS, base.transform.position + base.transform.TransformDirection(BaseVehicle.carForward * -0.2f), base.transform.rotation, VisualEffectManager.LOC_BELOW);
		yield return new WaitForSeconds(0.5f);
		this.ReachEndOfRoad();
		yield break;
	}

	protected override void AddSkidMarks()
	{
		// Flame marks replace the normal skid marks whenever the base car would add them.
		VisualEffectManager.i.Show(VisualEffectManager.FLAME_TIRE_MARKS, base.transform.position + base.transform.TransformDirection(BaseVehicle.carForward * -0.2f), base.transform.rotation, VisualEffectManager.LOC_BELOW);
	}

	public static void StaticGameInit()
	{
		TimeDelorean.specialValues = PowerData.GetOwnedPowerFromProgressionBySubId("delorean");
		if (TimeDelorean.specialValues == null)
		{
			TimeDelorean.specialValues = new float[]
			{
				70f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			};
		}
		CarInjectionController.Update(CarType.TimeExtension, (int)TimeDelorean.specialValues[INJECTION_TIMER_INDEX], true);
		if (AppSettings.TESTING)
		{
			Debug.Log(string.Concat(new object[]
			{
				"Delorean Powers: ",
				TimeDelorean.specialValues[0],
				" - ",
				TimeDelorean.specialValues[1],
				" - ",
				TimeDelorean.specialValues[2],
				" - ",
				TimeDelorean.specialValues[3]
			}));
		}
	}

	private int SPEED_FACTOR = 10;

	private const int MULT_THRESHOLD = 6;

	private const float TELEPORT_TIME = 0.5f;

	private bool gone;

	private bool speeding;

	private float speedTimer;

	private const int INJECTION_TIMER_INDEX = 0;

	private static float timer;

	private static float[] specialValues;

	private static bool enabled;
}
