/*
 * Turns pointer events from the attached UI control into taps, swipes and double taps on cars.
 * OnPointerInput maps each event to down, move or up. Only during normal play with time running
 * does it pass the event to NormalStateProcessInput. That method keeps per-pointer arrays indexed
 * by pointer id: the car grabbed on press, the press time and the first world point. A quick
 * release becomes a tap or a swipe depending on distance, a long enough drag becomes a swipe, and
 * a press on a recently tapped car becomes a double tap.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInputManager : MonoBehaviour
{
    /// <summary>
    /// This is the size of every per-pointer array; pointer ids at or above it are ignored in
    /// OnPointerInput.
    /// </summary>
    protected const int MAX_POINTER = 100;   // Max pointer poll sizes.  DO NOT CHANGE.

    protected const float TOUCH_DISTANCE_MAX = 1.5f;

    /// <summary>
    /// World distance a touch must move on either axis to count as a swipe. It is set in Start from
    /// the screen DPI and is -1 until then.
    /// </summary>
    protected float STOP_SWIPE_THRESHOLD = -1;
    protected float STOP_SWIPE_THRESHOLD_SQUARED = -1;
    private const float DOUBLE_TAP_DELAY = 0.2f;
		
    public static GameInputManager i;
    
    //fix multitouch problems.
    protected int[] pointerLookup;
    
    
    protected Car[] touchedCar;
    protected float[] touchTime;
    protected Vector3[] firstTouchedPoint;
    /// <summary>
    /// Last tap time per car instance id, read on press to detect a double tap.
    /// </summary>
    protected Dictionary<int, float> dicLastTap;
    
    public AudioClip badTap;
    
    void Awake()
    {
    	i = this;
    	
    }
    
    // Use this for initialization
    void Start () 
    {
    	pointerLookup = new int[MAX_POINTER];
    	touchedCar = new Car[MAX_POINTER];
    	touchTime = new float[MAX_POINTER];
    	firstTouchedPoint = new Vector3[MAX_POINTER];
    	for(int i = 0; i < MAX_POINTER; i++)
    	{
    		pointerLookup[i] = -1;
    		firstTouchedPoint[i] = new Vector3();
    	}
    	
    	
    	for(int i = 0; i < MAX_POINTER; i++)
    	{
    		pointerLookup[i] = -1;
    	}
   		dicLastTap = new Dictionary<int, float>();
    
    
		IUIObject uiObject = (IUIObject) GetComponent(typeof(IUIObject));
		uiObject.AddInputDelegate(new EZInputDelegate(this.OnPointerInput));
		// Screen.dpi reports 0 when it is unknown, so 150 is assumed instead.
		float dpi = Screen.dpi;
		if(dpi == 0)
		{
			Debug.Log("Can't determine DPI, use default value");
			dpi = 150;
		}
			
		float heighInches = Screen.height / dpi;

		// The screen height is taken as 7.68 world units, so the threshold is a quarter inch in
		// world units. For example, 1536 px at 150 dpi is 10.24 inches, giving 0.75 units per inch
		// and a threshold of 0.1875.
		float worldCoordsPerInch = 7.68f / heighInches; //15.36:30 = lets say its 7.68:15
		
		
		STOP_SWIPE_THRESHOLD = worldCoordsPerInch * 0.25f;
		STOP_SWIPE_THRESHOLD_SQUARED = STOP_SWIPE_THRESHOLD * STOP_SWIPE_THRESHOLD;
		
		Debug.Log("dpi: " + dpi + " -- heighInches: " + heighInches + " -- worldCoordsPerInch: " + worldCoordsPerInch);
    }    
    
   	private void OnPointerInput(ref POINTER_INFO ptr)
   	{
   		Vector3 screenPos = Vector3.one;
   		Vector3 worldPos = Vector3.one;
   		TouchType type = TouchType.NONE;
   		
   		screenPos = ptr.devicePos;
   		
   		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
   		{
   			type = TouchType.DOWN;
   		}
   		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE
   		 || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
   		{
   			type = TouchType.UP;
   		}
   		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
   		{
   			type = TouchType.MOVE;
   		}
   		
   		
   		if(type != TouchType.NONE && ptr.id < MAX_POINTER)
   		{
   			int state = SceneGameManager.i.state;
   			
			worldPos = Camera.allCameras[0].ScreenToWorldPoint(screenPos);
   			
   			// Outside normal play, or while time is frozen, any car held by this pointer is
   			// dropped, so the later release does nothing.
   			if(state == SceneGameManager.STATE_NORMAL_PLAY && Time.timeScale != 0f)
   				NormalStateProcessInput(screenPos, worldPos, type, ptr.id);
   			else
   			{
   				touchedCar[ptr.id] = null;
   			}
   		}
   		
   		ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
    }
    
    // Update is called once per frame
    void Update()
    {
    	if(!SceneTransitions.inAddedLevel && Input.GetKeyDown (KeyCode.Escape)) 
    	{ 
    		// Escape quits when paused or on the game-over screen and pauses during normal play.
    		// It is ignored while SceneTransitions.inAddedLevel is set.
    		if(SceneGameManager.simulationPaused || SceneGameManager.i.state == SceneGameManager.STATE_GAMEOVER_UI)
    		{	
    			SceneGameManager.i.Quit();
    		}
    		else if(SceneGameManager.i.state == SceneGameManager.STATE_NORMAL_PLAY)
    			SceneGameManager.i.OnPauseButton();
    	}
    
    	// Leaving normal play resets every pointer's lookup entry. Checking slot 0 skips the loop
    	// once that slot is already -1.
    	if(SceneGameManager.i.state != SceneGameManager.STATE_NORMAL_PLAY && pointerLookup[0] != -1)
    	{
			for(int i = 0; i < MAX_POINTER; i++)
    		{
    			pointerLookup[i] = -1;
    		}    	
    	}
    }
    
    protected enum TouchType
    {
    	NONE,
    	DOWN,
    	MOVE,
    	UP
    }
    
    protected void NormalStateProcessInput(Vector3 screenPos, Vector3 worldPos, TouchType type, int pointerId )
    {
    	Vector3 firstTouchedPosition = firstTouchedPoint[pointerId];
    	
		if( type == TouchType.UP )
		{
			pointerLookup[pointerId] = -1;
			
			if(touchedCar[pointerId] != null)
			{
				// A touch held for a second or more ends with neither a tap nor a swipe.
				if(Time.realtimeSinceStartup - touchTime[pointerId] < 1f)
				{
					//check if it was swipe for small dist.
          			if(Mathf.Abs(worldPos.x - firstTouchedPosition.x) < STOP_SWIPE_THRESHOLD && Mathf.Abs(worldPos.y - firstTouchedPosition.y) < STOP_SWIPE_THRESHOLD)
            		{
						TapCar(touchedCar[pointerId]);            
            		}
         		 	else
         		 	{
            			SwipeCar(touchedCar[pointerId]);
					}	
				}
				touchedCar[pointerId] = null;
			}
		}
		else if(type == TouchType.MOVE)
		{	
			if(touchedCar[pointerId] != null)
			{
	          // Once a drag passes the threshold on either axis, the swipe fires at once rather
	          // than on release. The car is released, so the later up event does nothing.
	          if(Mathf.Abs(worldPos.x - firstTouchedPosition.x) > STOP_SWIPE_THRESHOLD || Mathf.Abs(worldPos.y - firstTouchedPosition.y) > STOP_SWIPE_THRESHOLD)
	          {		
	            if(Time.realtimeSinceStartup - touchTime[pointerId] < 1f)
	            {
	              SwipeCar(touchedCar[pointerId]);
	            }            
	            touchedCar[pointerId] = null;
	          }
        	}
		}
		else if(type == TouchType.DOWN)
		{
          touchTime[pointerId] = Time.realtimeSinceStartup;
          
          
          pointerLookup[pointerId] = pointerId;
          
          // Finds the car nearest the press within TOUCH_DISTANCE_MAX (1.5 world units); a press
          // with no car there plays the bad-tap sound.
          Car nearestCar = getCarNearestPoint(worldPos, TOUCH_DISTANCE_MAX);
          if(nearestCar != null)
          {
          	int nearestCarId = nearestCar.GetInstanceID();
          	// A press on a car tapped less than 0.2 s ago is a double tap. It grabs nothing, so
          	// its release is neither a tap nor a swipe.
          	if(dicLastTap.ContainsKey(nearestCarId) && dicLastTap[nearestCarId] + DOUBLE_TAP_DELAY > Time.realtimeSinceStartup)
          	{	
          		nearestCar.DoubleTap();
          	}
          	else
          	{
          		touchedCar[pointerId] = nearestCar;
          		firstTouchedPoint[pointerId].Set(worldPos.x, worldPos.y, worldPos.z);
          	}
          }
          else
          {
          		SolvaRaAudioManager.Play(badTap);
          }
        }
    }
    
    protected void TapCar(Car c)
    {
		// Only taps record this time, so only a press soon after a tap, not after a swipe, can
		// count as a double tap.
		dicLastTap[c.GetInstanceID()] = Time.realtimeSinceStartup;
		c.Tap();    
    }
    
    protected void SwipeCar(Car c)
    {
		if(c != null)
            	c.Swipe();    
    }
    
    protected void PauseProcessInput(Vector3 screenPos, Vector3 worldPos, TouchType type, int pointerId )
    {
    
    }
    
    
    protected Car getCarNearestPoint(Vector3 pos, float maxDist)
    {
    	GameObject[] carList;
  		carList = GameObject.FindGameObjectsWithTag("Car");
  		
  		// Comparisons use squared distances. Each car closer than the current best shrinks the
  		// limit, so the last car accepted is the nearest one.
  		float nearestDist = maxDist * maxDist;
  		GameObject nearestCar = null;
  		
	  	foreach(GameObject carObject in carList)
	  	{
	    	if(!MathUtil.squaredDistanceLargerThan(pos.x, pos.y, carObject.transform.position.x, carObject.transform.position.y, nearestDist))
      		{
        		nearestDist = MathUtil.distance(pos.x, pos.y, carObject.transform.position.x, carObject.transform.position.y); 
        		nearestDist = nearestDist * nearestDist;                   
        		nearestCar = carObject;
      		}
    	}
    	if(nearestCar != null)
    	{
    		return (Car)(nearestCar.GetComponent(typeof(Car)));
    	}
    	return null;
    }
}
