/*
 * Defines the segment interface shared by straight and curved roads. The RoadSegment base stores
 * endpoints, allowed vehicle sizes, links to following segments and the entrance sensor. Links are
 * indices into roadCollection.segments, so roadCollection must be set before any link query. The
 * entrance sensor ties spawning to traffic: CarSpawned activates it and hands it to the car, and
 * the entrance counts as open while the sensor is inactive.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class BaseSegment{	
	public enum CurveType {Linear,Bezier}	
	public const float INDEX_PER_POINTS = 100f;
    public abstract Vector3 GetCrashVelocity(BaseVehicle c);
	public abstract CurveType GetCurveType();
	public abstract float GetXAt(float index);
	public abstract float GetYAt(float index);
	public abstract float Length();
	public abstract float GetAngleAt(float index);
	public abstract float GetCosAt(float index);
	public abstract float GetSinAt(float index);
	public abstract float[] GetAngleArray();
	public abstract Quaternion[] GetQuaternionArray();
	public abstract float[] GetCosArray();
	public abstract float[] GetSinArray();
	public abstract float[] GetXArray();
	public abstract float[] GetYArray();
	public abstract int GetNbPointsInCurve();
    public abstract bool IsLastSegment();
	public abstract BaseSegment GetNextSegment();
	public abstract bool DeleteCarOnReachingEndOfRoad();

	public float GetAngleAtStart() {
		return GetAngleAt(0f);
	}

	/// <summary>
	/// Reads the shape's position at distance 0. RoadSegment hides this with a version returning
	/// the stored start field, so which one runs depends on the reference's static type.
	/// </summary>
	public float GetStartX() {
		return GetXAt(0f);
	}
	
	public float GetStartY() {
		return GetYAt(0f);
	}
}


public abstract class RoadSegment:BaseSegment{	
	protected float _startX;
	protected float _startY;
	protected float _endX;
	protected float _endY;
	
	protected Vector3 _start;
	protected Vector3 _end;
	protected CarFlags _allowedSizes;
	
	public Vector3 bubblePoint;
	public Vector3 exitPoint;
	public float bubbleAngle;
	public float exitAngle;
	public float bubblePointDistanceFromEntrance;
	public float bubblePointInSegmentDistance;
	public RoadSegment bubblePointSegment;
	public List<int> crossing;
	public GameObject roadSensor;
	
	protected BaseVehicle mostRecentSpawnedCar;
	
	public MeshCollider entranceSensor;
	public GameObject lastCarInjected;
	public bool smallSensor;
	public bool forceChangeLayer;
	public bool specialCarAllowed=true;
	
	public int[] _leadsTo;
	public int zorder;
	public bool entranceClear = true;
	public RoadSegmentCollection roadCollection;
	
	public bool addChangeLayerSensor;
	public MeshCollider changeLayerSensor;
	public Vector3 end;
	public Vector3 start;
	
	public RoadSegment(float startX, float startY, float endX, float endY, int speedLimit, float timeToStop,int[] leadsTo, int zorder, int activeafter, CarFlags allowedVehicles, bool smallSensor, bool addSensor) {
		_startX = startX;
		_startY = startY;
		_endX = endX;
		_endY = endY;
		
		_start = new Vector3(_startX,_startY,0f);
		_end = new Vector3(_endX,_endY,0f);
		
		_leadsTo = leadsTo;
		this.zorder = zorder;
		addChangeLayerSensor=addSensor;
		_allowedSizes  = allowedVehicles;
		this.smallSensor=smallSensor;
		
		// These copies put z at -zorder for placement, while _start and _end stay at z 0.
		start = new Vector3(_startX,_startY,-zorder);
		end = new Vector3(_endX,_endY,-zorder);
		
		crossing = new List<int>();
	}
	
	
	public CarFlags GetAllowedSizes() {
		return _allowedSizes;
	}

	public float GetStartX() {
		return _startX;
	}
	
	public float GetStartY() {
		return _startY;
	}
	
	public float GetEndX() {
		return _endX;
	}
	
	public float GetEndY() {
		return _endY;
	}
	
	public Vector3 GetStartPoint() {
		return _start;
	}
	
	public Vector3 GetEndPoint() {
		return _end;
	}
	
	/// <summary>
	/// Recursion stops once level exceeds 3. From the default level 0, it finds otherSegment only
	/// if it is this segment or lies within three links.
	/// </summary>
	public bool leadsTo(BaseSegment otherSegment, int level=0) {
		if(level > 3)
			return false;
		if(otherSegment==this)
			return true;
		for(int i=0;i<_leadsTo.Length;i++) {
			if(roadCollection.segments[_leadsTo[i]].leadsTo(otherSegment,level+1))
				return true;		
		}
		return false;
	}
	
	/// <summary>
	/// Returns true when any requested size bit is among the allowed sizes.
	/// </summary>
	public bool isVehicleAllowed(CarFlags vehicleSize) {
		return !((_allowedSizes & vehicleSize) == 0);
	}
	
	/// <summary>
	/// Checks only direct links, in either direction.
	/// </summary>
	public bool isNextTo(RoadSegment other) {
		for(int i=0;i<_leadsTo.Length;i++) {
			if(roadCollection.segments[_leadsTo[i]]==other)
				return true;
		}
		for(int i=0;i<other._leadsTo.Length;i++) {
			if(roadCollection.segments[other._leadsTo[i]]==this)
				return true;
		}
		return false;
	}
	
	public void reset() {
		if(roadSensor!=null)
			roadSensor.SetActiveRecursively(false);
		mostRecentSpawnedCar=null;
	}
	
	/// <summary>
	/// roadSensor must be assigned before this method and CarSpawned are called; only reset
	/// tolerates null.
	/// </summary>
	public bool IsEntranceOpen() {
		return !roadSensor.gameObject.active;
	}
	
	public void CarSpawned(BaseVehicle c) {
		roadSensor.SetActiveRecursively(true);
		mostRecentSpawnedCar=c;
		c.roadSensorToDeactivate = roadSensor;
	}

	public override bool IsLastSegment() {
		return _leadsTo.Length==0;
	}
	
	public override BaseSegment GetNextSegment() {
		// Random.Range with int bounds excludes the upper bound, giving an index from 0 to
		// Length-1. With no links, _leadsTo[0] is out of range, so call this only when
		// IsLastSegment is false.
		return roadCollection.segments[_leadsTo[(int)Mathf.Floor(Random.Range(0,_leadsTo.Length))]];
	}
}
