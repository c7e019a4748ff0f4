/*
 * Drives a UFO sprite: it finds its child parts by name, flies in from a random screen edge to a
 * target, can pull a car into itself, cycles its beam color while a timer runs, then flies off and
 * hides. EZAnimation completion callbacks chain the steps: ArrivedAtLocation after the approach,
 * OnBeamColorAnimationCompleted after each color fade, and OnUFOGone after leaving. The static i
 * holds the most recently awakened instance.
 */
using UnityEngine;

public class UFO : MonoBehaviour {
	
	public static UFO i;
	
	private GameObject shadow;
	private GameObject vehicle;
	
	private GameObject beamTarget;
	private GameObject engine;
	private PackedSprite beam;
	
	/// <summary>
	/// Seconds of beam color cycling left; Update counts it down to 0, and the color loop flies off
	/// once it is 0.
	/// </summary>
	public float beamAnimationTimer;
	
	/// <summary>
	/// Unit direction of the last approach, reused so the UFO leaves the same way it came.
	/// </summary>
	private Vector3 ufoForward = new Vector3(1,0,0);
	
	// Use this for initialization
	void Awake () {
		i = this;
		
		// Requires children named "flying part" and "shadow", and under "flying part" ones named
		// "beam target", "beam" (with a PackedSprite) and "engine"; vehicle is dereferenced right
		// after this loop.
		foreach(Transform child in transform)
		{
			switch(child.gameObject.name)
			{
			case "flying part": vehicle = child.gameObject; break;
			case "shadow": shadow = child.gameObject; break;
			}
		}
		
		
		foreach(Transform child in vehicle.transform)
		{
			switch(child.gameObject.name)
			{
			case "beam target": beamTarget = child.gameObject; break;
			case "beam": beam = child.GetComponent<PackedSprite>(); break;
			case "engine": engine = child.gameObject; break;
			}
		}

	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		//Animate beam color
		if(beamAnimationTimer>0){
			beamAnimationTimer-=Time.deltaTime;
			// Clamped so the color loop's > 0 test sees exactly 0 once time runs out.
			if(beamAnimationTimer<0){
				beamAnimationTimer=0;
			}
		}
		
	}
	
	public bool StillOnScreen(){
		// Reports visibility through this GameObject's own active flag, which Hide clears and
		// Reveal sets.
		return gameObject.active;
	}
	
	public void Hide(){
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Re-enables the parts one by one because Hide deactivated the whole hierarchy; beam and beam
	/// target are left as they are.
	/// </summary>
	public void Reveal(){
		gameObject.active=true;
		vehicle.active=true;
		engine.active=true;
		shadow.active=true;
	}
	
	
	/// <summary>
	/// Over half a second the car spins 600 degrees, moves to the UFO's position and fades to
	/// clear.
	/// </summary>
	public void CaptureCar(Car c){
		//Animate rotation
		AnimateRotation.Do(c.gameObject,EZAnimation.ANIM_MODE.By,new Vector3(0,0,600),EZAnimation.linear,1f/2f,0,null,null);
		AnimatePosition.Do(c.gameObject,EZAnimation.ANIM_MODE.To,transform.position,EZAnimation.linear,1f/2f,0,null,null);
		FadeSprite.Do(c.GetSprite(),EZAnimation.ANIM_MODE.To,Color.clear,EZAnimation.linear,1f/2f,0,null,null);
	}
	
	public void Burp(){
		Crash.Do(vehicle,new Vector3(0.1f,0.1f,0),0.3f,0,null,null);
	}
	
	public void CallToLocation(Vector3 loc){
		
		Vector3 startingPoint=Vector3.zero;
		
		// Random.Range(0,4) on ints yields 0 to 3: left or right edge at x = -8 or 8 with a random
		// y in [-5,5], or bottom or top at y = -5 or 5 with a random x in [-8,8]; z is kept.
		switch(Random.Range(0,4)){
		case 0: startingPoint = new Vector3(-8,Random.Range(-5f,5f),transform.position.z); break;
		case 1: startingPoint = new Vector3(8,Random.Range(-5f,5f),transform.position.z); break;
		case 2: startingPoint = new Vector3(Random.Range(-8f,8f),-5f,transform.position.z); break;
		case 3: startingPoint = new Vector3(Random.Range(-8f,8f),5f,transform.position.z); break;
		}
		
		transform.position = startingPoint;

		// Calculate angle to rotate vehicle
		loc.z = transform.position.z;
		// Heading from the start to the target; e.g. from (-8,0) to (0,8), Atan2(8,8) is π/4 and
		// ufoForward becomes about (0.707, 0.707, 0). The vehicle is reset to no rotation before
		// turning, so headings do not add up.
		float ang = Mathf.Atan2(loc.y-startingPoint.y, loc.x-startingPoint.x);
		ang=MathUtil.radToDeg(ang);
		ufoForward=(new Vector3(loc.x-startingPoint.x,loc.y-startingPoint.y,0)).normalized;
		vehicle.transform.rotation=Quaternion.identity;
		vehicle.transform.Rotate(0,0,ang);
		
		// The offset from the UFO's origin to its beam target is subtracted so the beam target,
		// not the centre, lands on loc; it is measured after rotating because the offset turns
		// with the vehicle.
		Vector3 diff = (beamTarget.transform.position-transform.position);
		diff.z = 0;
		//Iterate UFO to position
		AnimatePosition.Do(gameObject,EZAnimation.ANIM_MODE.To,loc-diff,EZAnimation.circOut,0.3f,0,null,ArrivedAtLocation);
		
		// Reveal follows the position change, so the UFO appears at the chosen edge rather than at
		// its old spot.
		Reveal();
		
		SolvaRaAudioManager.PlayUFOFlying();
	}
	
	public void ArrivedAtLocation(EZAnimation anim){
	}
	
	void AnimateBeamColor(){
		Color nextColor = new Color(Random.value,Random.value,Random.value,1);
		FadeSprite.Do(beam,EZAnimation.ANIM_MODE.To,nextColor,EZAnimation.linear,1f/2f,0,null,OnBeamColorAnimationCompleted);
	}
	
	/// <summary>
	/// While the timer is positive, another random color fade of half a second starts. Otherwise
	/// the beam is hidden, the engine shown, and after a 0.5 second delay the UFO moves 15 units
	/// along ufoForward, then OnUFOGone hides it.
	/// </summary>
	public void OnBeamColorAnimationCompleted(EZAnimation anim){
		if(beamAnimationTimer>0){
			AnimateBeamColor();
		}else{
			//Turn off beam
			beam.gameObject.active=false;
			beamTarget.SetActiveRecursively(false);
			
			//Switch back to engine
			engine.active=true;
			SolvaRaAudioManager.PlayUFOFlying();
			AnimatePosition.Do(gameObject,EZAnimation.ANIM_MODE.By,ufoForward*15,EZAnimation.circIn,1f/2f,0.5f,null,OnUFOGone);
		}
	}
	
	public void OnUFOGone(EZAnimation anim){
		Hide();
	}
	
	public void StopBeamingAndGo(){
		// Zeroing the timer ends the color loop at the next fade completion, which starts the
		// departure.
		beamAnimationTimer=0;
	}
}
