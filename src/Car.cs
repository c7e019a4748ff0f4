/*
 * Extends BaseVehicle with damage, crashing, exploding and player gestures for one road car. Init
 * resets every per-life field from CarData, because CarFactory takes the object from a pool and
 * reuses it. UpdateVehicle runs each frame and drives the explosion countdown with its red blink,
 * the black blink, a one-time tutorial check and the smoke trail. OnCollisionEnter decides which
 * car crashes and turns impact force into damage through UpdateCrash and AddDamage. Passing the
 * crash threshold calls Crash; passing the explosion threshold starts the countdown that ends in
 * Explode. Tap, Swipe and DoubleTap are the player's controls.
 */
using UnityEngine;
using System.Collections;

public class Car : BaseVehicle  {
	/// <summary>
	/// Total damage. AddDamage adds to it and ApplyProp overwrites it. It is compared with
	/// damageThresholdForCrash and damageTresholdForExplosion.
	/// </summary>
	public float damage = 0;
	/// <summary>
	/// This flag and the next two make the crash and stat count for each obstacle kind happen once
	/// per Init. A repeat hit on the same kind falls through to the final building branch of
	/// OnCollisionEnter.
	/// </summary>
	private bool treeHit = false;
	private bool fireHydrantHit = false;
	private bool tramHit = false;
	/// <summary>
	/// realtimeSinceStartup when the last popup was shown. With DELAY_BETWEEN_EXPLETIVES this
	/// allows at most one popup every 5 seconds.
	/// </summary>
	private float lastExpletive = 0;
	
	protected PackedSprite sprite;
	
	private const float DELAY_BETWEEN_EXPLETIVES = 5;
	/// <summary>
	/// Init restores BLINK_TIME to this value because the countdown shrinks BLINK_TIME.
	/// </summary>
	protected const float STARTING_BLINK_TIME = 0.25f;
	
	/// <summary>
	/// Multiplies all incoming damage. In car-to-car hits, the car with the higher value is the one
	/// that crashes.
	/// </summary>
	public float damageFactor;
	//CONTROL FACTORS
	public float damageThresholdForCrash;
	public float explosionRadiusFactor;
	/// <summary>
	/// Explode passes this value, the radius factor and the force factor unchanged to
	/// Explosion.CreateExplosion.
	/// </summary>
	public float explosionDamageFactor;
	public float explosionDamageReductionFactor;
	public float explosionForceFactor;
	public float damageTresholdForExplosion = 20;
	//------------------
	
	private static readonly Color crashHue = new Color(0.7f, 0.7f, 0.7f);
	
	private GameObject body;
	private int maxCarsToCrash = 0;
	public CarSelectGizmo selectGizmo;
	private static int colEnterCount = 0;

    /// <summary>
    /// Kept so UpdateVehicle can tell when the car has passed this segment's bubble point for the
    /// tutorial.
    /// </summary>
    protected RoadSegment startingSegment;

    /// <summary>
    /// Smoke and fire are children of "effects" and are hidden in Init. PrepareToExplode shows the
    /// fire. Either can be null.
    /// </summary>
    protected Transform smoke;
    protected Transform fire;

    public const float CRASH_EXPLOSION_DAMAGE_THRESHOLD=75f;
    public const float SAVE_EXPLOSION_DAMAGE_THRESHOLD=50;

    /// <summary>
    /// When false, Tap, Swipe and DoubleTap only show the no-control visual.
    /// </summary>
    public bool controllable = true;
	
	public PackedSprite GetSprite() {
		return sprite;
	}

	/// <summary>
	/// base.Init runs first, then every crash, blink, beam and explosion field is cleared so a
	/// pooled car starts fresh.
	/// </summary>
	public override void Init(RoadSegment segment, CarData data) {
		base.Init(segment, data);
		Transform effects = transform.Find("effects");
		if (effects!=null) {
			smoke = effects.Find("smoke");
			fire = effects.Find("fire");
			if (smoke!=null) { smoke.gameObject.active=false; }
			if (fire!=null) { fire.gameObject.active=false; }
		}
        // Crash sets interpolation back to None, so it has to be switched on again for each life.
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

        startingSegment = segment;
		fireHydrantHit = false;
		treeHit = false;
		tramHit = false;
		damage = 0;
		exploded = false;
		explosionTimer = 0;
		blinkTimer = 0;
		blinkReverse = false;
		beingBeamed = false;
		// AddDamage may have scaled the body from bodyScalingPerSkin, so the scale is reset to 1.
		body = transform.FindChild("body").gameObject;
		body.transform.localScale = new Vector3(1, 1, 1);
		sprite = transform.FindChild("sprite").GetComponent<PackedSprite>();
		sprite.RevertToStatic();
		// Clears the crash tint and any blink colour left over from an earlier life.
		sprite.Color = Color.white;
		ChangeBrakeLights(false);
		canTapAnimate = true;
		tutorialChecked = false;
		// Moves the body back to layer 0, undoing the CrashedCars or Beaming Up layer.
		ChangeBodyLayer(0);
		if (transform.FindChild("select")!=null) {
			selectGizmo = transform.FindChild("select").GetComponent<CarSelectGizmo>();
			// The gizmo is hidden first. It is shown only for the Assassin target type during
			// normal play.
			selectGizmo.Init();
			// check if under challenge
			if (SceneGameManager.i.state == SceneGameManager.STATE_NORMAL_PLAY) {
				if (GameSetup.chal.type == ChallengeType.Assassin && type == GameSetup.chal.data.carType) {
					selectGizmo.Show(1);
				}
			}
		}
		
		// Crash turned these sensors off, so they are switched back on here.
		if (backBumperReceptor != null) { backBumperReceptor.gameObject.active = true; }
		if (frontBumperDetector != null) { frontBumperDetector.gameObject.active = true; }
		
		sprite.SetColor(Color.white);
		
		damageFactor = data.damageReductionFactor;
		//CONTROL FACTORS 
		damageThresholdForCrash = data.crashThreshold;
		damageTresholdForExplosion = data.explosionThreshold;
		explosionDamageFactor = data.explosionDamageFactor;
		explosionDamageReductionFactor = data.explosionDamageReductionFactor;
		explosionForceFactor = data.explosionForceFactor;
		explosionRadiusFactor = data.explosionRadiusFactor;
		//
		smokePuffs = 0;
		// Restored because each blink flip shortens BLINK_TIME.
		BLINK_TIME = STARTING_BLINK_TIME;

		// A car given no segment starts its life already crashed.
		if (segment == null) {
			Crash ();
		}
	}
	/// <summary>
	/// Half-period of the red/white blink. It shrinks by 1/20 on each flip, for example 0.25, then
	/// 0.2375, then 0.2256, so the blinking speeds up toward the blast.
	/// </summary>
	protected float BLINK_TIME = STARTING_BLINK_TIME;
	protected float BOMB_BLINK_TIME = 0.33f;
	protected float bombBlinkTimer = 0;
	
	protected override void UpdateVehicle() {
		// While the car is beamed or physics is paused, all timers and countdowns freeze.
		if ((beingBeamed) || (pausePhysics)) return;
        timeSinceContact += Time.deltaTime;
		
		base.UpdateVehicle();

        // explosionTimer above 0 means a countdown is running. PrepareToExplode primes blinkTimer
        // to a sixth of the countdown. For 3 s that is 0.5, which is at least BLINK_TIME, so the
        // first frame flips at once; Color.Lerp clamps t at 1.
        if (explosionTimer > 0)
        {
            explosionTimer -= Time.deltaTime;
			if (explosionTimer <= 0) {
				Explode();
				// Zeroing the timer stops further countdown. exploded now blocks AddDamage from
				// arming it again.
				explosionTimer = 0;
			}
            blinkTimer += Time.deltaTime;
            if (blinkReverse) {
				sprite.Color = (Color.Lerp(Color.white, Color.red, (blinkTimer / BLINK_TIME)));
			} else {
				sprite.Color = (Color.Lerp(Color.red, Color.white, (blinkTimer / BLINK_TIME)));
			}
			if (blinkTimer >= BLINK_TIME) {
				blinkTimer = 0;
				blinkReverse = !blinkReverse;
				BLINK_TIME -= BLINK_TIME/20;
			}
        }

		if (blackBlinkerTimer > 0) {
			blackBlinkerTimer -= Time.deltaTime;
			// The modulo makes a sawtooth. Within each BLINK_TIME window t falls from about 1 to
			// 0, so the sprite fades from white to black and then jumps back to white. It ends on
			// white once the timer drops below 0.
			sprite.Color = Color.Lerp(Color.black, Color.white, (blackBlinkerTimer % BLINK_TIME / BLINK_TIME));
			if (blackBlinkerTimer < 0) {
				blackBlinkerTimer = 0;
				sprite.Color = Color.white;
			}
		}

		// tutorialChecked is set before the other tests, so the check runs once per life even when
		// no tutorial is shown.
		if ((startingSegment != null) && (!tutorialChecked) && (totalDistanceCovered > startingSegment.bubblePointDistanceFromEntrance)) {
			tutorialChecked = true;

			Item item = ItemMaster.GetItemByCarType(this.type);
			if (	(item != null)
			&&		(!item.pd.tutorialShown)
			&&		(SceneGameManager.i.state == SceneGameManager.STATE_NORMAL_PLAY)	) {
				StartCoroutine(TutorialManager.ShowVehicleTutorial(this.transform.position, item));
			}
		}

		// smoke
		if (smokePuffs>0) {
			// One puff every TRAIL_PUFF_DELAY (0.13 s) until smokePuffs reaches 0.
			trailTimer -= Time.deltaTime;
			if (trailTimer <=0) {
				GameObject puff = VisualEffectManager.i.ShowAndPlayEZAnim(VisualEffectManager.EFFECT_SMOKE, transform.position, Quaternion.Euler(0, 0, (float)Random.Range(0,359)), VisualEffectManager.LOC_ABOVE); 
				puff.GetComponent<PackedSprite>().PlayAnim(0);
				trailTimer = TRAIL_PUFF_DELAY;
				smokePuffs--;
			}
		}
	}
	protected bool tutorialChecked = false;
	private float trailTimer = 0.1f;
	private float TRAIL_PUFF_DELAY = 0.13f;

	private Vector3 stayLastPosition = Vector3.zero;
	protected float blinkTimer = 0;
	protected bool blinkReverse = false;
	protected bool bombBlinkReverse = false;
	/// <summary>
	/// While positive, UpdateVehicle counts it down and flashes the sprite toward black.
	/// </summary>
	public float blackBlinkerTimer = 0.0f;
	private int smokePuffs=0;

	protected override void ProcessEndOfSegmentInternal() {
        SceneGameManager.i.OnCarReachedEndOfSegment(this);
    }
	public override void ReachEndOfRoad() {
		base.ReachEndOfRoad();
	}
	protected override void NotInExpectedPosition () {
		Crash ();
	}

	/// <summary>
	/// The crashed guard makes this run once per life. Later calls from collisions, damage or
	/// Explode do nothing.
	/// </summary>
	protected virtual void Crash() {
        if (!crashed)
        {
            ChangeBodyLayer(LayerMask.NameToLayer("CrashedCars"));
			//check if we need to remove the assassin icon
			if (selectGizmo!=null) {
				if ((GameSetup.chal.type == ChallengeType.Assassin) && (type == GameSetup.chal.data.carType)) {
					selectGizmo.Hide();
				}
			}
            // This must come before crashed = true, because ChangeBrakeLights does nothing once
            // the car is crashed.
            ChangeBrakeLights(false);
			crashed = true;
			rigidbody.interpolation = RigidbodyInterpolation.None;
			DeactivateAttachedRoadSensor();
			if (segment != null) {
				// RestartAfterStop starts BlinkSensors. crashed is already true here, so that
				// coroutine removes the front sensor and does not add it back.
				if (IsStopped()) { RestartAfterStop (); }
			}
			rigidbody.drag = 1;
			// Keeps the wreck in the plane: Z position and X/Y rotation are frozen, so it can only
			// slide and spin about Z.
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
	
			SceneGameManager.i.OnCarCrash(this);
			if (backBumperReceptor != null) { backBumperReceptor.gameObject.active=false; }
			if (frontBumperDetector != null) { frontBumperDetector.gameObject.active=false; }
			removeFrontSensor();
			sprite.SetColor(crashHue);
		}
	}

	private void OnCollisionEnter(Collision theCollision) {
		// A car that is not crashed always plays a crash sound. A crashed car plays one half the
		// time. The horn then follows with a 0.5 chance.
		if ((crashed) && (Random.value < 0.5f)) {
			SolvaRaAudioManager.PlayRandomCrash();
			if (Random.value < 0.5f) {
				SolvaRaAudioManager.Play(hornNearMiss, 1f, false, false);
			}
		} else if (!crashed) {
			SolvaRaAudioManager.PlayRandomCrash();
			if (Random.value < 0.5f) {
				SolvaRaAudioManager.Play(hornNearMiss, 1f, false, false);
			}
		}
		
        timeSinceContact = 0;
		if ((theCollision.gameObject.tag == "Tree") && (!treeHit)) {
			Crash();
			PlayerData.i.incStat(StatType.TREES_HIT, 1);
			treeHit = true;
		} else if ((theCollision.gameObject.tag == "FireHydrant") && (!fireHydrantHit)) {
			Crash();
			PlayerData.i.incStat(StatType.FIRE_HYDRANTS_HIT ,1);
			fireHydrantHit = true;
		} else if ((theCollision.gameObject.tag == "Tram") && (!tramHit)) {
			Crash();
			PlayerData.i.incStat(StatType.CRASHED_WITH_TRAM, 1);
			tramHit = true;
		} else if (theCollision.gameObject.tag == "Car") {
			Car carScript = theCollision.gameObject.GetComponent<Car>();
			if ( (!crashed) && (!carScript.crashed) ) {
				if (damageFactor > carScript.damageFactor) {
					Crash();
				} else if (damageFactor < carScript.damageFactor) {
					carScript.Crash();
				} else if (scalarVelocity < carScript.scalarVelocity) {
					Crash();
				} else if (scalarVelocity > carScript.scalarVelocity) {
					carScript.Crash();
				} else {
					Crash();
				}
			}
		} else if (CrashOnBuildingHit() == true){
            Crash();
		}

        stayLastPosition = rigidbody.position;
		
		// Runs for every collision, crashed or not, so damage keeps building after a crash.
		UpdateCrash(theCollision.impactForceSum, theCollision.rigidbody);
	}

	public virtual bool CrashOnBuildingHit() {
        return true;
	}

	/// <summary>
	/// Pushes the rigidbody first, then adds power × damageFactor as damage. For example, 50 × 0.8
	/// gives 40.
	/// </summary>
	public virtual void ApplyExplosionDamage (Vector3 explosionPosition, float power, float force, float expReach) {
		rigidbody.AddExplosionForce(force, explosionPosition, expReach);
		float dmg = power*damageFactor;
		AddDamage(dmg);
		if (damageText != null) { damageText.Text = damage.ToString ("0"); }
	}

	private static int GetDamageLevel(float damage) {
		// Only two levels exist: -1 below 5 damage, otherwise 2. The skin therefore changes only
		// when damage crosses 5.
		if (damage<5) { return -1; } else return 2;
	}

	/// <summary>
	/// Changes the skin frame and body scale only when this addition crosses a damage level and the
	/// sprite has texture animations. It then checks the thresholds. Example: with crash 30 and
	/// explosion 40, going from 25 to 45 crashes the car and arms the countdown.
	/// </summary>
	protected virtual void AddDamage(float damageToAdd) {
        // update display
		if (body != null) {
			// ensure change doesn't take us across threshold
	        if ((GetDamageLevel(damage) != GetDamageLevel(damage + damageToAdd)) && (sprite.textureAnimations.Length>0)) {
				int newDamageLevel = GetDamageLevel(damage + damageToAdd);
	            sprite.SetFrame(newDamageLevel);
				body.transform.localScale = bodyScalingPerSkin[newDamageLevel];
			}
		}
	    damage += damageToAdd;
		if ((damage > damageThresholdForCrash) && (!crashed)) { Crash(); }
		
		
		// The explosionTimer == 0 test stops a running countdown from being restarted.
		if ((damage > damageTresholdForExplosion) && (explosionTimer == 0)) {
			PrepareToExplode();
		}

	}
	protected virtual void UpdateCrash(Vector3 impactForceSum, Rigidbody otherRigidBody) {
		float dmg = 0;
		// For example, an impact magnitude of 2 with factor 0.5 gives 2 × 3 × 0.5 = 3 damage.
		dmg = impactForceSum.magnitude*3f*damageFactor;
		AddDamage(dmg);
		if (damageText != null) { damageText.Text = damage.ToString ("0"); }
		// Needs more than 2 damage and 5 real seconds since the last popup. realtimeSinceStartup
		// is not affected by timeScale.
		if ((dmg>2) && ((lastExpletive+DELAY_BETWEEN_EXPLETIVES) < Time.realtimeSinceStartup)) {
			int style = 0;
			// The integer range is 0–4. Cases 0–2 pick a popup; 3 and 4 leave style 0, so a popup
			// is shown 3 times in 5 and only then is lastExpletive updated.
			switch(Random.Range(0, 5)){
				case 0: style = VisualEffectManager.EXP_THUMP; break;
				case 1: style = VisualEffectManager.EXP_WHAM; break;
				case 2: style = VisualEffectManager.EXP_EXPLETIVES; break;
			}
			if (style!=0) {
				VisualEffectManager.i.Show(style, transform.position);
				lastExpletive = Time.realtimeSinceStartup;
			}
		}
	}
	protected virtual float GetExplosionPower() {
        // Log scale above mass 1, linear at or below it. For example, mass 100 gives 340 and mass
        // 0.5 gives 85.
        return 170 * (rigidbody.mass > 1 ? Mathf.Log10(rigidbody.mass) : rigidbody.mass);
	}
	protected virtual void Explode() {
		// exploded is set first so PrepareToExplode and ForceExplosion cannot arm again. Crash
		// does nothing if the car is already crashed.
		exploded = true;
		Crash();
		Explosion.CreateExplosion(transform.position, explosionDamageFactor, explosionRadiusFactor, explosionForceFactor,  gameObject.GetInstanceID());
		SceneGameManager.i.OnCarExplosion(this);
        SceneGameManager.i.RemoveCarFromScene(this);
	}

	protected override void OnSpecialCharacter() {
		// In Assassin or Crash challenges, a pooled fireball is attached once, since the Find test
		// skips it if present, and the car explodes 0.5 s later. Otherwise the car beams up.
		if ( (GameSetup.chal.type == ChallengeType.Assassin) || (GameSetup.chal.type == ChallengeType.Crash)) {
			Transform fireball = transform.Find("prefabFireball");
			if (fireball == null) {
				GameObject newFireball = ObjectPool.instance.GetObjectForType("prefabFireball", false);
				newFireball.transform.parent = transform;
				newFireball.transform.localPosition = new Vector3(0, 0, 0.1f);
				newFireball.transform.localRotation = Quaternion.identity;
				StartCoroutine(ApplyCharacterEffect());
			}
		} else {
			BeamUp ();
		}
		
	}

	/// <summary>
	/// Restarts a stopped car, then sets beingBeamed, which freezes UpdateVehicle. The coroutine
	/// finishes the car's trip.
	/// </summary>
	protected void BeamUp () {
		// start a coroutine and do stuff while timer
		RestartAfterStop();
		beingBeamed = true;
		if (selectGizmo!=null) {
			if ((GameSetup.chal.type == ChallengeType.Assassin) && (type == GameSetup.chal.data.carType)) {
				selectGizmo.Hide();
			}
		}
		
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.angelicSave, 0.5f, false, false);
		ChangeBodyLayer(LayerMask.NameToLayer("Beaming Up"));
        StartCoroutine(WaitForBeamToComplete());
	}
	IEnumerator ApplyCharacterEffect() {
		yield return new WaitForSeconds(0.5f);
		Explode();
	}

	/// <summary>
	/// The fireball is unparented before pooling so it leaves the car's hierarchy.
	/// StopAllCoroutines cancels pending explode, beam or sensor coroutines so a pooled car does
	/// not act later.
	/// </summary>
	public override void BeingDeleted() {
		base.BeingDeleted();
        Transform fireball = transform.Find("prefabFireball");
        if (fireball != null)
        {
            fireball.parent = null;
            ObjectPool.instance.PoolObject(fireball.gameObject);
        }
        StopAllCoroutines();
	}
	protected IEnumerator WaitForBeamToComplete() {
		VisualEffectManager.i.Show(VisualEffectManager.BEAM_UP, transform.position);
		// The 0.5 s fade matches the wait below. The car then reports reaching the end of its
		// segment and leaves the road.
		FadeSprite.Do(GetSprite(), EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.5f);
		yield return new WaitForSeconds(0.5f);
		SceneGameManager.i.OnCarReachedEndOfSegment(this);
		ReachEndOfRoad();
	}

    private void PrepareToExplode() {
		if ((!exploded) && (explosionTimer == 0)) {
			if (fire!=null) { fire.gameObject.active=true; }
			// The countdown is random between 2.5 and 3.5 s, and the blink is primed at a sixth of
			// it.
			explosionTimer = Random.Range(2.5f, 3.5f);
	        blinkTimer = explosionTimer / 6;
		}
    }
    /// <summary>
    /// Overrides any running countdown. A t of 0 or less arms nothing, because UpdateVehicle counts
    /// down only a positive timer. The fire effect is not shown.
    /// </summary>
    public void ForceExplosion(float t) {
		if (!exploded) {
			explosionTimer = t;
			blinkTimer = explosionTimer/6;
		}
    }

	public override void RestartAfterStop() {
		base.RestartAfterStop();
		StartCoroutine(BlinkSensors());
	}

	/// <summary>
	/// Turns the front sensors off and waits two frames. A car that crashed in the meantime stays
	/// without them.
	/// </summary>
	private IEnumerator BlinkSensors() {
		removeFrontSensor();
		if (frontBumperDetector != null) { frontBumperDetector.gameObject.active=false; }
		yield return null;
		yield return null;
		// A car that crashed meanwhile keeps its sensors off.
		if (crashed) yield break;
		AddFrontSensor();
		if (frontBumperDetector != null) { frontBumperDetector.gameObject.active=true; }
	}

	public override void Tap() {
		// Tap toggles the car: a stopped car restarts, a moving car stops with Stop(5f). The punch
		// plays only when no earlier punch is still running.
		if ((!controllable) || (crashed)) { ShowNoControl (); return; }
		bypassPowerThrottle = true;
		if (canTapAnimate) {
			if (!crashed) { Punch(0.5f); }
		}
		if (IsStopped()) {
			RestartAfterStop();
		} else {
			Stop (5f);
		}
	}
	public override void Swipe() {
		if ((!controllable) || (crashed)) { ShowNoControl (); return; }
		bypassPowerThrottle = true;
		if (canTapAnimate) {
			if (!crashed) { Punch(0.5f); }
		}
		if (!crashed) {
			Accelerate();
		}
		// The integer Random.Range excludes its upper bound, so this is always 5 puffs.
		smokePuffs = Random.Range(5,6);
		smokeTimer = TRAIL_PUFF_DELAY;
	}
    public void DoubleTap() {
		// Unlike Tap and Swipe, this is not blocked for crashed cars. Power is spent only through
		// PowerManager.
		if (!controllable) { ShowNoControl (); return; }
        //DEFINES IF WE HAVE POWER OR NOT
        bool doubleTapSucceded = PowerManager.UseDoubleTapIfPossible();
        if (doubleTapSucceded)
        {
            PlayerData.i.GetStat(StatType.DOUBLE_TAP_CAR).increase(1);
			if (GameSetup.chal.type == ChallengeType.Assassin || GameSetup.chal.type == ChallengeType.Crash) {
				Explode();
			} else {
				BeamUp ();
			}
        }
        // The visual is shown on success and on failure. It is moved 5 toward the camera on Z, and
        // raised 0.75 when the double tap fails.
        GameObject visual = VisualEffectManager.i.Show(VisualEffectManager.DOUBLE_TAP_VISUAL, transform.position);
		if (visual != null) {
			visual.GetComponent<DoubleTapVisual>().UpdateState(doubleTapSucceded);
	        visual.transform.Translate(0, 0, -5);
	        if (!doubleTapSucceded) visual.transform.Translate(0, 0.75f, 0);
		}
    }
	protected void ShowNoControl() {
		GameObject visual = VisualEffectManager.i.Show(VisualEffectManager.NO_CONTROL, transform.position);
		// Parented so the visual follows the car.
		visual.transform.parent = transform;
	}
	
	/// <summary>
	/// canTapAnimate stays false until OnTapAnimateCompleted runs, so taps during the punch do not
	/// restart it.
	/// </summary>
	protected override void Punch(float target) {
		if ( canTapAnimate ) {
			tapAnimScale.x = tapAnimScale.y = tapAnimScale.z = target;
			PunchScale.Do(sprite.gameObject, tapAnimScale, 0.5f, 0, null, new EZAnimation.CompletionDelegate(OnTapAnimateCompleted));
			canTapAnimate = false;
		}
	}

	public void OnTapAnimateCompleted(EZAnimation anim) {
		canTapAnimate = true;
	}

	protected Vector3 tapAnimScale;
	protected bool canTapAnimate = false;
	private SpriteText damageText;
	/// <summary>
	/// The text object is created once, as a child at local Z -21. Later calls only reset the text
	/// to "0"; damage itself is unchanged.
	/// </summary>
	public void AddDamageText() {
		if (damageText == null) {
			GameObject textObject = new GameObject("damage text");
			textObject.transform.parent = transform;
			textObject.transform.localPosition = new Vector3(0,0,-21);
			textObject.transform.rotation = Quaternion.identity;
			damageText = textObject.AddComponent<SpriteText>();
			damageText.Text = damage.ToString ("0");
			damageText.SetCharacterSize(0.3f);
			damageText.CharacterSpacing = 0.8f;
		} else {
			damageText.Text = "0";
		}
	}
	protected void ChangeBodyLayer (int layer) {
	    GameObjectExtensions.SetLayerRecursively(body.gameObject, layer);
	}
    protected override void ChangeBrakeLights(bool visible)
    {
        // Does nothing once the car is crashed or has no sprite, which is why Crash turns the
        // lights off before setting crashed.
        if (crashed || sprite==null) return;
        Transform lights = sprite.gameObject.transform.Find("lights");
        if (lights != null) lights.gameObject.SetActiveRecursively(visible);
    }
	
	/// <summary>
	/// Indexed by the level that GetDamageLevel returns.
	/// </summary>
	public Vector3[] bodyScalingPerSkin;
	
	protected bool exploded = false;
	/// <summary>
	/// 0 means no countdown; a positive value is the seconds left before Explode.
	/// </summary>
	private float explosionTimer = 0;
	/// <summary>
	/// Restores position, Z rotation and damage from a saved Prop. Damage is set directly, so no
	/// threshold checks or skin change happen.
	/// </summary>
	public void ApplyProp (Prop p) {
		myTransform.position = new Vector3((float)p.pos[0],(float)p.pos[1],(float)p.pos[2]);
		myTransform.rotation = Quaternion.identity;
		myTransform.Rotate(0,0,(float)p.rot, Space.Self);
		damage = (float)p.dam;
	}
	
	/// <summary>
	/// Virtual hook; the base car is worth 1.
	/// </summary>
	public virtual int GetScoreValue() {
		return 1;
	}
}
