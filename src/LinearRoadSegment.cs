/*
 * Represents a straight road piece whose heading, cosine, sine and length are computed once in the
 * constructor. Positions are found by stepping a distance in world units from the start along the
 * heading. The angle, cosine and sine queries ignore their argument because a straight line needs
 * no samples.
 */
using UnityEngine;

public class LinearRoadSegment:RoadSegment {
	protected float angle;
	protected float cos;
	protected float sin;
	protected float segmentLength;
	
	
	public LinearRoadSegment(float startX, float startY, float endX, float endY, int speedLimit, float timeToStop,int[] leadsTo,int zorder,int activeafter, CarFlags allowedVehicles, bool small, bool addSensor):base(startX,startY,endX,endY,speedLimit,timeToStop,leadsTo,zorder,activeafter,allowedVehicles,small,addSensor) {
		// cos and sin are taken while angle is still in radians; only afterwards is it converted
		// to degrees for GetAngleAt.
		angle = Mathf.Atan2(_endY-_startY,_endX-_startX);
		cos = Mathf.Cos(angle);
		sin = Mathf.Sin(angle);
		angle = MathUtil.radToDeg(angle);
		segmentLength=Mathf.Sqrt((((_startY-_endY)*(_startY-_endY))+((_startX-_endX)*(_startX-_endX))));
	}
	
	public static LinearRoadSegment convertToWorld(int worldWidth, int worldHeight, int startX, int startY, int endX, int endY, int speedLimit, float timeToStop,int[] leadsTo,int zorder,int activeafter, uint allowedVehicles=0,bool small=true, bool addSensor=false) {	
		// Uses the same AppSettings scaling and four-bit size-flag shift as the curved segment.
		return new LinearRoadSegment(AppSettings.scaleX(startX), AppSettings.scaleY(startY), 
									 AppSettings.scaleX(endX), AppSettings.scaleY(endY),
									 speedLimit, timeToStop,leadsTo,zorder,activeafter,(CarFlags)(allowedVehicles << 4) & CarFlags.SizeMask,small,addSensor
		);
	}
	
	public override Vector3 GetCrashVelocity(BaseVehicle c) {
		return new Vector3(c.scalarVelocity*cos,c.scalarVelocity*sin,0f);
	}
	
	public override float GetAngleAt(float index) {
		return angle;
	}
	
	public override float GetCosAt(float index) {		
		return cos;
	}
	
	public override float GetSinAt(float index) {
		return sin;
	}
	
	public override float Length() {
		return segmentLength;
	}
	
	/// <summary>
	/// The segment has no samples: the count is 0 and every array getter returns null.
	/// </summary>
	public override int GetNbPointsInCurve() {
		return 0;
	}
	
	/// <summary>
	/// Here index is a distance in world units, neither scaled by INDEX_PER_POINTS nor clamped.
	/// From (0,0) to (3,4), cos is 0.6 and sin is 0.8, so a distance of 2.5 gives x 1.5 and y 2.
	/// </summary>
	public override float GetXAt(float index) {
		return _startX + index*cos;
	}
	
	public override float GetYAt(float index) {
		return _startY + index*sin;
	}
	
	public override CurveType GetCurveType() {
		return CurveType.Linear;
	}
	
	public override float[] GetAngleArray() {
		return null;
	}
	
	public override Quaternion[] GetQuaternionArray() {
		return null;
	}
	
	public override float[] GetCosArray() {
		return null;
	}
	
	public override float[] GetSinArray() {
		return null;
	}
	
	public override float[] GetXArray() {
		return null;
	}
	
	public override float[] GetYArray() {
		return null;
	}
	
	public override bool DeleteCarOnReachingEndOfRoad() {
		return true;
	}
}
