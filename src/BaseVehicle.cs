using UnityEngine;

/*
 * 
 * A base class for all moving vehicle on the road: player, cops, special characters.
 * Move them with a fixed speed, within their road segment. Provide means to follow a car, stop, etc.
 * 
 * The kinetic movement is there to have cars "bounce" and react to player actions.
 * 
 */

public abstract class BaseVehicle : MonoBehaviour
{
	public bool canFollow; // if the car is able to follow a non colliding car (drift), set that to true
	public bool canBeFollowed; // if the car can be followed by a non colliding car, set that to true
	public bool stoppable; // if the car can btr stopped by drifting a car in front of it
	public bool canAccelerate; // if the car can accelerate when drifted
	
	public bool crashed; // if the car is crashed (after it hit a building or a car at some point)
	public bool beingBeamed; // if the car is been beamed by the ufo beam
	public AudioClip engineSound;
	public AudioClip hornCantMove;
	public AudioClip hornNearMiss;
	
	public bool bypassPowerThrottle; // if the player car can't accelerate, make it anyway
	public float speedMultiplier; // multiply speed of the car (only useful for assassin challenge)
	
	public CarType type;
	
	private Vector3 originalScale;
	
	private bool exited;
	
	public static bool pausePhysics;
	
	private bool firstTimeInit = true;
	
	public RoadSegment segment;
	
	protected static Vector3 carForward = new Vector3(1, 0, 0);
	protected static Vector3 parkedPosition = new Vector3(0, 100, 0);
	
	private static int SWIPE_SPEED = 6;
	private static int layerBumperTrigger = LayerMask.NameToLayer("AntiCollisionReceptor");
	private static int count = 0;
	private static int SPECIAL_CHARACTERS_LAYER = LayerMask.NameToLayer("UFO Beam");
	
	protected static readonly Vector3 smallSensorPos = new Vector3(0.91f, 0, 0);
	protected static readonly Vector3 largeSensorPos = new Vector3(0.71f, 0, 0);
	protected static readonly Vector3 smallSensorSize = new Vector3(0.29f, 0.21f, 1.9f);
	protected static readonly Vector3 largeSensorSize = new Vector3(0.74f, 0.87f, 1.9f);
	
	public float segmentDistanceCovered;
	public float totalDistanceCovered;
	
	public float scalarVelocity;
	
	protected float halfSpriteWidth;
	
	public float targetVelocity; // if acceleration != 0, the target to reach (can be 0 and still be something else than stopped. ie: acceleration)
	public float intrinsicScalarSpeed; // constant udnerlying speed of the car
	public float acceleration;
	
	private bool linearSegment;
	private float linCos, linSin;
 	private float linStartX, linStartY;
 	private float segmentLength;
	
	public Vector3 temp;
	public float[] xPoints, yPoints;
	public Quaternion[] angles;
	public int bezNbPoints;
	
	public Transform myTransform;
	
	protected float timeSinceContact;
	
	private float speedFactor;
	
	protected float powerStopTimer; // when the helicopter pops in the sky, the cars can't moved maually and take time to accelerate their final speed
	protected float powerAccelerateTimer;
	protected float powerAccelerateMaxTime;
	
	public Vector3 supposedToBeAtPointAtNextIteration;
	
	public float smokeTimer;
	
	
	// car to car follower (2 cars colliding)
	public BaseVehicle followingCar;
	protected float squaredDistanceToCarInFront; // the distance in front of you at which you'll stop accelerating (while following)
	protected BoxCollider smallFrontSensor; // small sensor attached to the car to have it stop/drift
	protected BoxCollider frontBumperDetector; // detect collision when both cars stopped
	protected BoxCollider backBumperReceptor; // the receiving end of the collision
	
	protected float stoppedTimer;
	private GameObject stopAnim; // they're stopped!
	
	private Vector3 saveVelocity, saveAngularVelocity;

	void Start()
	{
	}

	/// <summary>
	/// Init sets state first, then the segment, because placing the car on its segment overwrites
	/// the parked position set by InitState.
	/// </summary>
	public virtual void Init(RoadSegment segment, CarData data)
	{
		InitState(data);
		InitSegment(segment);
	}

	/// <summary>
	/// Resets every per-life field, since the same component is initialised again each time the car
	/// is reused.
	/// </summary>
	private void InitState(CarData data)
	{
		// The scale is captured only on the first Init, so a boost scale applied in an earlier
		// life is not taken as the base.
		if (firstTimeInit)
		{
			originalScale = transform.localScale;
			firstTimeInit = false;
		}
		
		type = data.type;
		
		InitFollower();		
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.rotation = Quaternion.identity;
		rigidbody.drag = 0;
		rigidbody.angularVelocity = Vector3.zero;
		
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		transform.position = parkedPosition;
		totalDistanceCovered = 0;
		
		// All three speeds start equal, so no acceleration runs until SetTargetSpeed is called;
		// e.g. base 4, range 2, random 0.5 gives 4 + 0.5*2*1.2 = 5.2.
		targetVelocity = scalarVelocity = intrinsicScalarSpeed = data.baseSpeed + Random.value * data.speedRange * 1.2f;
		crashed = false;
		AddFrontSensor();
		followingCar = null;
		stoppedTimer = 0;
        smokeTimer = 0;
		transform.rotation = Quaternion.identity;

		halfSpriteWidth = transform.FindChild("sprite").GetComponent<PackedSprite>().width/2;

		myTransform = transform;
		
		timeSinceContact = 1f;

		bypassPowerThrottle = false;
		exited = false;
		
		speedMultiplier = 1;

		// The scale is restored before ApplyBoostSave multiplies it, otherwise the boost would
		// compound on each reuse.
		transform.localScale = originalScale;
		
		ApplyBoostAssassin();
		ApplyBoostSave();
		// This reads the challenge data, so it must run after the challenge is set up.
		speedFactor = GameSetup.chal.data.speedFactor;
	}


	private void InitSegment(RoadSegment segment)
	{
		SetRoadSegment(segment);
		// With no segment the car stays at the parked position set in InitState and the segment is
		// not told about the spawn.
		if (this.segment == null)
			return;

		segment.CarSpawned(this);
		// The expected position is seeded here so the first physics step does not treat the spawn
		// point as a displacement.
		transform.position = supposedToBeAtPointAtNextIteration = new Vector3(segment.GetStartX(), segment.GetStartY(), -segment.zorder);
	}

	public void ApplyBoostSave()
	{
		if (Globals.IsBoostActive(BoostType.Save))
			transform.localScale *= PowerData.boostSave;
	}

	public void ApplyBoostAssassin()
	{
		if (Globals.IsBoostActive(BoostType.Assassin) && type == GameSetup.chal.data.carType)
			speedMultiplier = PowerData.boostSlowTarget;
	}
	
	void FixedUpdate()
	{
		if (pausePhysics)
			return;

		MoveShitKinetic();
	}
	
	void Update()
	{
		UpdateVehicle();
	}
	
	protected virtual void UpdateVehicle()
	{
		if (pausePhysics)
			return;
		
		// Speed is ramped in frame time toward the target and clamped so it never overshoots or
		// goes below zero.
		if (!crashed && targetVelocity != scalarVelocity)
		{
			//check if we reach target velocity
			scalarVelocity += acceleration * Time.deltaTime;
			
			if (scalarVelocity < 0 )
				scalarVelocity = 0;
			
			// With a negative acceleration the target is a floor, so a car slowing to a non-zero
			// speed settles there instead of stopping.
			if (acceleration < 0) //used to reach a non zero final non stopped velocity
			{
				if (scalarVelocity < targetVelocity)
					scalarVelocity = targetVelocity;
			}
			else
				if (acceleration > 0)
			{
				if (scalarVelocity > targetVelocity)
					scalarVelocity = targetVelocity;
			}
		}

		UpdateStop();
		if (followingCar != null)
			UpdateFollow();
	}
	
	/*
	 * Pseudo virtual: what to do when reaching the end of the road
	 * */
	
	public virtual void ReachEndOfRoad()
	{
		SceneGameManager.i.RemoveCarFromScene(this);
		
		stopAnim = null;
		
		segment = null;
	}
	
	public GameObject roadSensorToDeactivate{ get; set; }
	
	public virtual void BeingDeleted()
	{
		DeactivateAttachedRoadSensor();
	}
	
	public virtual void Tap() {}
	public virtual void Swipe() {}
	
	public void PowerStop(float timeToStop, float timeToAcc)
	{
		powerStopTimer = timeToStop;
		powerAccelerateTimer = timeToAcc;
		powerAccelerateMaxTime = timeToAcc;
	}
	
	protected virtual void NotInExpectedPosition()
	{
	}
	
	
	
	//-----------
	// algo section (move shit)
	
	
	
	/// <summary>
	/// Hax0r - teh algo for movin things
	/// </summary>
	protected void MoveShitKinetic()
	{
		float dt = Time.fixedDeltaTime;
		Vector3 currentPos = rigidbody.position;
		
		// Z is ignored in the position check because layer sensors move cars in depth.
		supposedToBeAtPointAtNextIteration.z = currentPos.z;
		
		// A gap between the stored and actual position only counts while not crashed and for 0.3 s
		// after a contact.
		if (!crashed && timeSinceContact < 0.3f && (supposedToBeAtPointAtNextIteration - currentPos).sqrMagnitude > 0.001f)
		{
			Debug.Log("not in expected position");
			NotInExpectedPosition();
		}
		// The effective speed is base speed times power throttle (unless bypassed), the assassin
		// multiplier and the challenge speed factor.
		float assumedMove = scalarVelocity * (bypassPowerThrottle? 1 : Globals.powerSpeedThrottle) * speedMultiplier * speedFactor;
		
		int nbLoops = 0;
		// Each pass covers what is left of the step, crossing at most one segment end, and
		// continues on the next segment with the time left.
		do
		{
			if (crashed || beingBeamed || pausePhysics)
				return;
			
			//effect of helicopter landing
			if (powerStopTimer > 0)
			{
				powerStopTimer -= Time.fixedDeltaTime;
				// While the helicopter stop timer runs the car does not move.
				assumedMove = 0;
			}
			else if (powerAccelerateTimer > 0)
			{
				powerAccelerateTimer -= Time.fixedDeltaTime;
				// The acceleration timer scales movement up linearly; e.g. max 2 s with 0.5 s left
				// gives 1 - 0.25 = 75% of the speed.
				assumedMove *= (1f - powerAccelerateTimer / powerAccelerateMaxTime);
			}
			
			//the remaining time this loop is working on
			float remainTime = dt;
			
			//the possible trail
			float trail = assumedMove * dt;
			
			totalDistanceCovered += trail;
			
			//check if trail is longer than distance left to cover of the segment
			//if it is, we need to adjust velocity and time taken to cover the remaining distance
			if (trail + segmentDistanceCovered > segmentLength)
			{
				// Only the time needed to reach the segment end is used; e.g. dt 0.02, 0.3 left
				// and a trail of 0.6 gives 0.01 s, leaving 0.01 s for the next segment.
				remainTime = dt * (segmentLength - segmentDistanceCovered)/trail;
				trail = segmentLength - segmentDistanceCovered;
			}
			
			if (linearSegment)
			{
				segmentDistanceCovered += trail;
				currentPos.x = segmentDistanceCovered * linCos + linStartX;
				currentPos.y = segmentDistanceCovered * linSin + linStartY;
				currentPos.z = myTransform.position.z;
			}
			else
			{
				// Curves are sampled at 100 points per unit length, so a distance of 1.234 maps to
				// index 123.
				int currentPoint = (int)(segmentDistanceCovered * BaseSegment.INDEX_PER_POINTS); //current point
				if (currentPoint < 0) // really should never happen but sometime it does...
					currentPoint = 0;
				
				float newDistance = segmentDistanceCovered;
				newDistance += trail;
				if (newDistance > segmentLength)
					newDistance = segmentLength;
				
				int finalPoint = (int)(newDistance*BaseSegment.INDEX_PER_POINTS); //final point, after this loop
				// The index is clamped to the last sampled point so rounding at the segment end
				// cannot overrun the arrays.
				if (finalPoint >= bezNbPoints)
					finalPoint = bezNbPoints-1;
				
				currentPos.x = xPoints[finalPoint];
				currentPos.y = yPoints[finalPoint];
				currentPos.z = myTransform.position.z;
				
				rigidbody.MoveRotation(angles[finalPoint]);
				segmentDistanceCovered = newDistance;
			}
			
			if (segmentDistanceCovered >= segmentLength)
			{
				ProcessEndOfSegment();
			}
			
			//discount time we've just ran
			dt -= remainTime;
			
			nbLoops++;
		}
		while (dt > 0 && segment != null);
		
		if (crashed || beingBeamed || pausePhysics)
			return;
		
		// The target is stored so the next step can check whether a collision pushed the car away
		// from it.
		supposedToBeAtPointAtNextIteration = currentPos; //store the position
		
		//move to that position
		Vector3 distanceToMove = currentPos - rigidbody.position;
		float distanceMagnitude = distanceToMove.magnitude;
		// The velocity is chosen so the rigidbody reaches the computed point in exactly one
		// physics step, which keeps it reacting to collisions.
		float speedForDistanceToMove = (distanceMagnitude/Time.fixedDeltaTime);
		Vector3 actualMove = distanceToMove.normalized * speedForDistanceToMove;
		
		rigidbody.velocity = actualMove;
	}
	
	/*
	 * target: speed to reach
	 * time: time in second to reach it, 0 for instant
	 */
	
	protected void SetTargetSpeed(float target, float time)
	{
		targetVelocity = target;
		
		acceleration = 0f;
		// A time of zero applies the speed at once; otherwise the acceleration is the constant
		// rate that reaches the target in that time.
		if (time == 0f)
			scalarVelocity = target;
		else
			acceleration = (targetVelocity - scalarVelocity)/time;
	}
	
	/*
	 * same as below
	 */
	
	protected virtual void ProcessEndOfSegmentInternal() {}
	
	/*
	 * the car reach the end of the segment and need to find itself a new one or end its existence
	 */
	
	protected void ProcessEndOfSegment()
	{
		if (segment.IsLastSegment())
		{
			if (segment.DeleteCarOnReachingEndOfRoad())
			{
				ProcessEndOfSegmentInternal();
				ReachEndOfRoad();
			}
			else
			{
				/*
				 * The car reached the end of the road but don't need to be deleted: keep moving forward even if there is no road defined anymore
				 * setting segment to null to avoid doing this process on each passing frame.
				 */
				
				rigidbody.velocity = rigidbody.velocity.normalized * scalarVelocity;
				segment = null;
			}
		} else {
			
			// The assassin target car skips segments not flagged for special cars, up to the last one.
			if (GameSetup.chal.type == ChallengeType.Assassin && type == GameSetup.chal.data.carType)
			{
				RoadSegment nextSegment = segment;
				do
				{
					nextSegment = nextSegment.GetNextSegment() as RoadSegment;
				} while (!nextSegment.specialCarAllowed && !nextSegment.IsLastSegment());
				
				SetRoadSegment(nextSegment);
			}
			else
				SetRoadSegment(segment.GetNextSegment());
		}
	}
	
	public virtual void SetRoadSegment(BaseSegment newSegment)
	{
		// Setting segment to null ends the movement loop and later segment processing.
		segment = (RoadSegment) newSegment;
		if (segment == null)
			return;
		
		segmentDistanceCovered = 0;
		
		transform.rotation = Quaternion.identity;
		transform.Rotate(0,0,segment.GetAngleAtStart());
		
		if (segment is RoadSegment)
		{
			// Curves flagged for a small sensor get the short box, others the long one; only cars
			// that can follow carry the sensor.
			if (canFollow) //setup the smallFrontSensor correctly: small or big
			{
				if (segment.smallSensor)
				{
					smallFrontSensor.transform.localPosition = smallSensorPos;
					smallFrontSensor.size = smallSensorSize;
				}
				else
				{
					smallFrontSensor.transform.localPosition = largeSensorPos;
					smallFrontSensor.size = largeSensorSize;
				}
			}
		}
		
		if (newSegment.GetCurveType() == BaseSegment.CurveType.Linear)
		{
			linearSegment = true;
			
			linCos = newSegment.GetCosAt(0);
			linSin = newSegment.GetSinAt(0);
			linStartX = newSegment.GetStartX();
			linStartY = newSegment.GetStartY();
			segmentLength = newSegment.Length();
		}
		else
		{
			linearSegment = false;

			segmentLength = segment.Length();

			xPoints = segment.GetXArray();
			yPoints = segment.GetYArray();
			angles = segment.GetQuaternionArray();
			bezNbPoints = segment.GetNbPointsInCurve();
		}
	}

	private void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.tag == "RoadSensor" && roadSensorToDeactivate != null && roadSensorToDeactivate.GetInstanceID() == collider.gameObject.GetInstanceID())
		{
			DeactivateAttachedRoadSensor();
		}
		else
			if (collider.gameObject.tag == "CarFrontSensor" && !crashed)
		{
			BaseVehicle anotherCar = collider.gameObject.transform.parent.GetComponent<BaseVehicle>();
			float angle = Mathf.Abs(Vector3.Angle(anotherCar.GetTravelDirection(), GetTravelDirection()));
			
			if (!crashed && !anotherCar.IsStopped() && anotherCar.followingCar == null 
				&& (angle < 10 || anotherCar.segment == segment || anotherCar.segment.leadsTo(segment, 0)))
			{
				// The car behind is told to follow only when it is at least as fast; the larger
				// the speed gap, the shorter its braking time.
				if (anotherCar.scalarVelocity >= scalarVelocity)
				{
					float speedDif = Mathf.Abs(anotherCar.scalarVelocity - scalarVelocity);
					
					float time = 0.2f;
					
					if (speedDif > 5)
						time = 0.05f;
					else
						if (speedDif > 2.5)
						time = 0.1f;
					
					anotherCar.Follow(this, 0, time);
				}
			}
		}
		else
			if (collider.gameObject.layer == layerBumperTrigger)
		{
			BaseVehicle anotherCar = collider.gameObject.transform.parent.GetComponent<BaseVehicle>();
			
			float angle = Mathf.Abs(Vector3.Angle(anotherCar.GetTravelDirection(), GetTravelDirection()));
			
			// Bumper contacts only count for cars going the same way, on the same segment, or on
			// the segment ahead.
			if (angle < 10 || anotherCar.segment == segment || segment.leadsTo(anotherCar.segment, 0))
			{
				if (followingCar == anotherCar)
				{
					// Touching the car already followed means stopping at once.
					SetTargetSpeed(0, 0);
				}
				else
				{
					if (followingCar != null)
					{
						followingCar = null;
						squaredDistanceToCarInFront = 0;
					}
					
					// Here the target speed becomes 0, since the difference passed is the whole
					// speed of the car in front.
					Follow(anotherCar, anotherCar.scalarVelocity , 0);
				}
				
				SolvaRaAudioManager.PlaySqueal();
			}
		}
		else
			if (collider.gameObject.tag == "ChangeLayerSensor")
		{
			float zOrder = collider.gameObject.GetComponent<ChangeLayerSensorData>().z;
			if (transform.position.z != zOrder)
			{
				transform.Translate(0, 0, zOrder - transform.position.z);
			}
		}
		else
			if (collider.gameObject.tag == "ExitScreenSensor")
		{
			if (!exited && !crashed)
			{
				// The exit is reported once per life; the exited flag is reset in InitState.
				SceneGameManager.i.OnCarReachExitSensor(this, collider.gameObject.transform.position * 0.95f);
				exited = true;
			}
		}
		else
			if (collider.gameObject.layer == SPECIAL_CHARACTERS_LAYER)
		{
			OnSpecialCharacter();
		}
	}
	
	private void OnTriggerExit (Collider collider)
	{
		if (collider.gameObject.layer == layerBumperTrigger && !crashed)
		{
			BaseVehicle anotherCar = collider.gameObject.transform.parent.GetComponent<BaseVehicle>();
			
			// A near miss is a bumper trigger left by a car on an unrelated road.
			if (segment != null && anotherCar.segment != segment && !segment.leadsTo(anotherCar.segment, 0))
			{
				Vector3 pos = collider.transform.position + (transform.position - collider.transform.position)/2;
				
				GameObject discSprite = VisualEffectManager.i.Show(Random.value < 0.5f ? VisualEffectManager.CLOSE_CALL : VisualEffectManager.NEAR_MISS, pos, Quaternion.identity);
				
				Punch(0.5f);
				
				collider.transform.parent.GetComponent<Car>().Punch(0.5f);
				
				SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.nearMiss, 1, false, false, false);
				InGameCashManager.OnCloseCall(pos);
			}
		}
	}
	
	virtual protected void Punch (float target) {}
	
	private Vector3 GetTravelDirection()
	{
		return new Vector3(segment.GetCosAt(segmentDistanceCovered), segment.GetSinAt(segmentDistanceCovered), 0);
	}
	
	protected void DeactivateAttachedRoadSensor()
	{
		if (roadSensorToDeactivate != null)
		{
			roadSensorToDeactivate.SetActiveRecursively(false);
			roadSensorToDeactivate = null;
		}
	}
	
	protected virtual void OnSpecialCharacter() {}
		
	
	
	//-----------
	// algo section (cars following)
	
	
	private void InitFollower()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.name == "frontSensor")
				smallFrontSensor = child.gameObject.GetComponent<BoxCollider>();
			else
				if (child.gameObject.name == "bumper trigger")
				frontBumperDetector = child.gameObject.GetComponent<BoxCollider>();
			else
				if (child.gameObject.name == "back trigger")
				backBumperReceptor = child.gameObject.GetComponent<BoxCollider>();
		}
	}
	
	private void UpdateFollow()
	{
		Vector3 myPos = transform.position;
		Vector3 leaderPos = followingCar.transform.position;
		
		myPos.z = 0;
		leaderPos.z = 0;
		
		// The squared 2D distance is used so it can be compared with the squared distance stored
		// by Follow.
		float carDist = (myPos.x-leaderPos.x)*(myPos.x-leaderPos.x) + (myPos.y-leaderPos.y)*(myPos.y-leaderPos.y);
		
		// Following ends when the leader is gone, has crashed, has moved beyond the starting gap,
		// or is more than 2 faster.
		if (!followingCar.gameObject.active || followingCar.crashed || carDist > squaredDistanceToCarInFront || followingCar.scalarVelocity > scalarVelocity + 2)
		{
			followingCar = null;
			squaredDistanceToCarInFront = 0;
			
			if (!crashed)
			{
				if (!IsStopped())
					SetTargetSpeed(intrinsicScalarSpeed, 1f);
				
				AddFrontSensor();
			}
		}
	}
	
	protected void Follow(BaseVehicle anotherCar, float speedDifference, float breakingTime)
	{
		if (!canFollow || !anotherCar.canBeFollowed)
			return;
		
		if (followingCar != null)
			return;
		
		if (anotherCar == this)
			throw new UnityException("a car can't follow itself... what were you thinking?!");
		
		followingCar = anotherCar;
		
		Vector3 pos1 = transform.position;
		Vector3 pos2 = anotherCar.transform.position;
		
		// The threshold is the squared gap at the start, at least 1, plus 0.7; e.g. a gap of 1.5
		// gives 2.25 + 0.7 = 2.95.
		squaredDistanceToCarInFront = (pos1.x-pos2.x)*(pos1.x-pos2.x) + (pos1.y-pos2.y)*(pos1.y-pos2.y);
		if (squaredDistanceToCarInFront < 1)
			squaredDistanceToCarInFront = 1f;
		
		squaredDistanceToCarInFront += 0.7f;
		
		removeFrontSensor();
		
		SetTargetSpeed(anotherCar.scalarVelocity - speedDifference, breakingTime);
	}
	
	public void removeFrontSensor()
	{
		if (!canFollow)
			return;
		
		smallFrontSensor.gameObject.active = false;
	}
	
	public void AddFrontSensor()
	{
		if (!canFollow)
			return;
		
		smallFrontSensor.gameObject.active = true;
	}
	
	//-----------
	// algo section (cars stopping)
	
	public bool IsStopped()
	{
		return stoppedTimer > 0f;
	}
	
	public void UpdateStop()
	{
		if (stoppedTimer > 0f)
		{
			stoppedTimer -= Time.deltaTime;
			
			if (stoppedTimer <= 0)
			{
				stoppedTimer = 0f;
				RestartAfterStop();
			}
		}
		
		if (stopAnim != null)
		{
			if (scalarVelocity > 0)
				stopAnim.transform.position = new Vector3(transform.position.x - 0.2f, transform.position.y + 0.2f, stopAnim.transform.position.z);
		}
	}
	
	public void Stop(float time)
	{
		if (!stoppable)
			return;
		
		if (crashed || beingBeamed)
			return;
		
		if (stopAnim == null)
			stopAnim = VisualEffectManager.i.Show(VisualEffectManager.EFFECT_STOPWATCH, transform.position + new Vector3(-0.2f, 0.2f, 0f));
		
		// A new stop only overrides when the car isn't stopped or the new time is longer.
		if (stoppedTimer <= 0 || time > stoppedTimer)
		{
			stoppedTimer = time;
			
			SetTargetSpeed(0, 0.3f);
			
			if (scalarVelocity > 0)
				SolvaRaAudioManager.PlayBrakes();
			
			// Longer stops start later frames; e.g. a time of 2 starts at frame 3.
			stopAnim.GetComponent<PackedSprite>().PlayAnim(0, (int) (5f - time));
			
			ChangeBrakeLights(true);
			
			if (Random.value < 0.25)
				VisualEffectManager.i.Show(VisualEffectManager.EXP_EEK, transform.position);
		}
		else
		{ 
			//already in that stopped mode, ignore the inctus
		}
	}
	
	//allow another car to follow this one (must be the same speed as the follower)
	public virtual void RestartAfterStop()
	{
		if (!stoppable)
			return;
		
		SetTargetSpeed(intrinsicScalarSpeed, 1.5f);
		
		if (stopAnim != null)
		{
			stopAnim.GetComponent<ExpireObject>().ExpireNow();
			stopAnim = null;
		}
		
		ChangeBrakeLights(false);
		
		gameObject.rigidbody.WakeUp();
		stoppedTimer = 0;
	}
	
	virtual public void Accelerate()
	{
		if (!canAccelerate)
			return;
		
		if (crashed)
			return;
		
		// In survival and save modes a car that is following can't be swiped, so it honks instead;
		// in assassin and crash modes following is broken.
		if (followingCar)
		{
			switch (GameSetup.chal.type)
			{
				case ChallengeType.Survival:
				case ChallengeType.Save:
				{
					SolvaRaAudioManager.Play(hornCantMove, 1, false, false, false);
					
					int signStyle = 0;
					
					switch (Random.Range(0, 4))
					{
						case 0:
						{
							signStyle = VisualEffectManager.EXP_BEEP; //interdit != signal
							break;
						}
						case 1:
						{
							signStyle = VisualEffectManager.EXP_EXPLETIVES;
							break;
						}
					}
					
					if (signStyle > 0)
						VisualEffectManager.i.Show(signStyle, transform.position);
					return;
				}
				
				case ChallengeType.Assassin:
				case ChallengeType.Crash:
				{
					
					followingCar = null;
					break;
				}
			}
		}
		
		if (GameSetup.chal.type == ChallengeType.Assassin || GameSetup.chal.type == ChallengeType.Crash)
		{
			removeFrontSensor();
			frontBumperDetector.gameObject.active = false;
		}
		
		if (stoppedTimer > 0)
		{
			RestartAfterStop();
			SolvaRaAudioManager.PlaySqueal();
		}

		AddSkidMarks();
		int style = 0;
		
		switch (Random.Range(0, 5))
		{
			case 0:
			{ 
				style = VisualEffectManager.EXP_VROOM; 
				break;
			}
			case 1:
			{ 
				style = VisualEffectManager.EXP_BRMM; 
				break;
			}				
			case 2:
			{ 
				style = VisualEffectManager.EXP_RRMMM; 
				break; 
			}
		}
		
		if (style > 0)
			VisualEffectManager.i.Show(style, transform.position);
		
		// A swipe sets the target to the base speed times the swipe factor, reached in 0.25 s;
		// e.g. 5.2 * 6 = 31.2.
		SetTargetSpeed(intrinsicScalarSpeed * GetSwipedSpeedFactor(), 0.25f);
		PlayerData.i.incStat(StatType.CAR_SWIPED, 1);
		SolvaRaAudioManager.Play(engineSound, 1, false, false, false);
	}
	
	virtual protected int GetSwipedSpeedFactor()
	{
		return SWIPE_SPEED;
	}
	
	virtual protected void AddSkidMarks()
	{
		if (type != CarType.Moto)
		{
			VisualEffectManager.i.Show(VisualEffectManager.EFFECT_SKIDMARKS, transform.position + transform.TransformDirection(carForward * - 0.2f), transform.rotation, VisualEffectManager.LOC_BELOW);
		}
	}
	
	public void DisableRigidBody()
	{
		// The velocities are saved because a kinematic body loses them; EnableRigidBody restores
		// them.
		saveVelocity = rigidbody.velocity;
		saveAngularVelocity = rigidbody.angularVelocity;
		
		rigidbody.isKinematic = true;
	}
	
	public void EnableRigidBody()
	{
		rigidbody.isKinematic = false;
		rigidbody.velocity = saveVelocity;
		rigidbody.angularVelocity = saveAngularVelocity;
	}
	
	protected virtual void ChangeBrakeLights(bool visible) {}
	
	public virtual bool CanInject()
	{
		return true;
	}
}
