using System.Collections;
using UnityEngine;

/// <summary>
/// Swiped above six times its own speed for over half a second, it leaves the road (Save, Survival)
/// or adds time (Crash).
/// </summary>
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
		// Fixed at 10, so a swipe can push it past the 6x threshold.
		return this.SPEED_FACTOR;
	}

	public override int GetScoreValue()
	{
		// Worth 5 in Assassin and Crash challenges; elsewhere 5 only after it has left through a
		// fast swipe.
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
		// Speeding starts only while the car is intact, on the road and not already gone, so the
		// effect fires at most once.
		if (!this.speeding && !this.gone && !this.crashed && !this.beingBeamed && this.scalarVelocity > this.intrinsicScalarSpeed * 6f)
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
			// Dropping below 6x ends the run, but the timer still adds this frame.
			if (this.scalarVelocity < this.intrinsicScalarSpeed * 6f)
			{
				this.speeding = false;
			}
			// Example: at 60 fps about 30 fast frames pass before the 0.5 s limit.
			this.speedTimer += Time.deltaTime;
			if (this.speedTimer > 0.5f)
			{
				// In other challenge types the timer keeps running and nothing happens.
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
					// Index 0 is both the seconds added here and the injection timer, 70 by
					// default.
					SceneGameManager.ExtendTime(TimeDelorean.bankValues[0]);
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
		VisualEffectManager.i.Show(13, base.transform.position, Quaternion.identity, 0);
		FadeSprite.Do(this.GetSprite(), EZAnimation.ANIM_MODE.To, Color.clear, new EZAnimation.Interpolator(EZAnimation.linear), 0.5f, 0f, null, null);
		this.ChangeBodyLayer(LayerMask.NameToLayer("Beaming Up"));
		VisualEffectManager.i.Show(25, base.transform.position + base.transform.TransformDirection(BaseVehicle.carForward * -0.2f), base.transform.rotation, 1);
		// Waits for the 0.5 s fade before the car is removed.
		yield return new WaitForSeconds(0.5f);
		this.ReachEnfOfRoad();
		yield break;
	}

	protected override void AddSkidMarks()
	{
		// A trail effect replaces the usual skid marks.
		VisualEffectManager.i.Show(25, base.transform.position + base.transform.TransformDirection(BaseVehicle.carForward * -0.2f), base.transform.rotation, 1);
	}

	public static void StaticGameInit()
	{
		TimeDelorean.bankValues = PowerData.GetOwnedPowerFromProgressionBySubId("delorean");
		if (TimeDelorean.bankValues == null)
		{
			TimeDelorean.bankValues = new float[]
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
		CarInjectionController.Update(CarType.TimeExtension, (int)TimeDelorean.bankValues[0], true);
		if (AppSettings.TESTING)
		{
			Debug.Log(string.Concat(new object[]
			{
				"Delorean Powers: ",
				TimeDelorean.bankValues[0],
				" - ",
				TimeDelorean.bankValues[1],
				" - ",
				TimeDelorean.bankValues[2],
				" - ",
				TimeDelorean.bankValues[3]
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

	private static float[] bankValues;

	private static bool enabled;
}
