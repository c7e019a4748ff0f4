/*
 * Builds a road piece shaped as a quadratic Bezier curve from a start, a control and an end point.
 * At construction it samples the curve into parallel arrays of position, heading in degrees,
 * cosine, sine and z-rotation. Samples are kept about 0.01 world units apart, so a distance along
 * the segment times INDEX_PER_POINTS (100) gives a sample index. The sample count divided by 100
 * approximates the length. Each per-distance getter uses that conversion and clamps past the end
 * to the last sample, while the array getters return the arrays themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierRoadSegment:RoadSegment {
	protected float _middleX;
	protected float _middleY;
	public float[] _xPoints;
	public float[] _yPoints;
	public float[] _angles;
	public float[] _cos;
	public float[] _sin;
	public Quaternion[] _quaternions;
	protected float _length;
	public int _nbPoints;
	
	/// <summary>
	/// The base class stores only the endpoints, so the control point p2x/p2y must be saved before
	/// init() samples the curve.
	/// </summary>
	public BezierRoadSegment(float p1x, float p1y, float p2x, float p2y, float p3x, float p3y,int speedLimit, float timeToStop,int[] leadsTo,int zorder, int activeafter, CarFlags allowedVehicles, bool small, bool addSensor):base(p1x,p1y,p3x,p3y,speedLimit,timeToStop,leadsTo,zorder,activeafter,allowedVehicles,small,addSensor) {
		_middleX = p2x;
		_middleY = p2y;
		init();
		
	}
	
	/// <summary>
	/// Scales integer layout coordinates through AppSettings. It turns allowedVehicles into size
	/// flags by shifting it four bits left and masking with CarFlags.SizeMask: 1 becomes 0x10
	/// before masking, and the default 0 allows no sizes.
	/// </summary>
	public static BezierRoadSegment convertToWorld(int worldWidth, int worldHeight, int p1x, int p1y, int p2x, int p2y, int p3x, int p3y, int speedLimit, float timeToStop,int[] leadsTo,int zorder, int activeafter, uint allowedVehicles=0, bool small=true, bool addSensor=false) {
		return new BezierRoadSegment(AppSettings.scaleX(p1x), AppSettings.scaleY(p1y), AppSettings.scaleX(p2x), AppSettings.scaleY(p2y), AppSettings.scaleX(p3x), AppSettings.scaleY(p3y), speedLimit, timeToStop,leadsTo,zorder,activeafter,(CarFlags)(allowedVehicles << 4) & CarFlags.SizeMask,small,addSensor);
	}
	
	private void init() {
		
		List<float> xPoints = new List<float>();
		List<float> yPoints = new List<float>();
		List<float> angles = new List<float>();
		List<float> cosA = new List<float>();
		List<float> sinA = new List<float>();
		
		float _diffx1 = _middleX-_startX;
		float _diffy1 = _middleY-_startY;
		
		float _diffx2 = _endX-_middleX;
		float _diffy2 = _endY-_middleY;
		
		
		// Starting far from the curve lets the t=0 sample pass the spacing check, so the first
		// stored point is the start point.
		float lastX = -100;
		float lastY = -100;
		int nbPoints = 0;
		float minSquaredDist = .01f; //distance between two generated points
		minSquaredDist*=minSquaredDist;
		
		
		// Steps t in 20,000 increments. Each step interpolates along both legs (start to control,
		// control to end) and then between those two points, which lands on the curve.
		for(float t=0;t < 1f;t+=0.00005f) {
			
			float leg1X = _startX + t*_diffx1;
			float leg1Y = _startY + t*_diffy1;
			
			float leg2X = _middleX + t*_diffx2;
			float leg2Y = _middleY + t*_diffy2;
			
			
			//intersetion which produces the point on the curve
			float cx=leg1X+t*(leg2X-leg1X);
			float cy=leg1Y+t*(leg2Y-leg1Y);
			
			
			
			if(MathUtil.squaredDistanceLargerThan(lastX,lastY,cx,cy,minSquaredDist)) {
				
				xPoints.Add(cx);
				yPoints.Add(cy);
				
				// The direction from the first leg point to the second is the curve's tangent at
				// t.
				angles.Add(Mathf.Atan2(leg2Y - leg1Y,leg2X - leg1X));
				cosA.Add(Mathf.Cos(angles[nbPoints]));
				sinA.Add(Mathf.Sin(angles[nbPoints]));
				
				
				lastX = cx;
				lastY = cy;
				
				nbPoints++;
			}
			
		}
		
		// The loop stops before t reaches 1, so the exact end point is appended when the last
		// sample is more than 0.005 units from it (0.000025 squared). Its angle follows the chord
		// from that sample.
		if(MathUtil.squaredDistanceLargerThan(lastX,lastY,_endX,_endY,0.000025f)) {			
			
			xPoints.Add(_endX);
			yPoints.Add(_endY);
			angles.Add(Mathf.Atan2(_endY - lastY,_endX-lastX));
			cosA.Add(Mathf.Cos(angles[nbPoints]));
			sinA.Add(Mathf.Sin(angles[nbPoints]));
		}
		
		
		
		
		_nbPoints = xPoints.Count;
		// An integer count over a float constant divides as floats: 250 samples give a length of
		// 2.5.
		_length = _nbPoints/INDEX_PER_POINTS;
		_xPoints = new float[_nbPoints];
		_yPoints = new float[_nbPoints];
		_angles = new float[_nbPoints];
		_sin = new float[_nbPoints];
		_cos = new float[_nbPoints];
		_quaternions = new Quaternion[_nbPoints];
		
		for(int i=0;i<_nbPoints;i++) {
			_xPoints[i] = xPoints[i];
			_yPoints[i] = yPoints[i];
			// Degrees feed the angle array and the z-axis quaternion, while cos and sin were taken
			// from the radian value.
			_angles[i] = MathUtil.radToDeg(angles[i]);
			_cos[i] = cosA[i];
			_sin[i] = sinA[i];
			_quaternions[i] = Quaternion.Euler(0,0,_angles[i]);
		}
	}
	
	public override Vector3 GetCrashVelocity(BaseVehicle c) {
		// Converts distance covered to a sample index; like the getters below, distance at or past
		// Length() reads the last sample.
		int index = Mathf.FloorToInt(c.segmentDistanceCovered*INDEX_PER_POINTS);		
		if(index>=_nbPoints)
			index = _nbPoints-1;
		return new Vector3(c.scalarVelocity*_cos[index],c.scalarVelocity*_sin[index],0f);
	}
	
	public override float Length() {
		return _length;
	}
	
	public override int GetNbPointsInCurve() {
		return _nbPoints;
	}
	
	public override float GetAngleAt(float index) {
		// A distance of 0.237 becomes 23.7 and reads sample 23.
		index*=INDEX_PER_POINTS;
		if(index>=_nbPoints) {
			return _angles[_nbPoints-1];
		} else {
			return _angles[(int)index];
		}
	}
	
	public override float GetCosAt(float index) {	
		index*=INDEX_PER_POINTS;
		if(index>=_nbPoints) {
			return _cos[_nbPoints-1];
		} else {
			return _cos[(int)index];
		}
	}
	
	public override float GetSinAt(float index) {
		index*=INDEX_PER_POINTS;
		if(index>=_nbPoints) {
			return _sin[_nbPoints-1];
		} else {
			return _sin[(int)index];
		}
	}
	
	
	public override float GetXAt(float index) {
		index*=INDEX_PER_POINTS;
		if(index>=_nbPoints) {
			return _xPoints[_nbPoints-1];
		} else {
			return _xPoints[(int)index];
		}
	}
	
	public override float GetYAt(float index) {
		index*=INDEX_PER_POINTS;
		if(index>=_nbPoints) {
			return _yPoints[_nbPoints-1];
		} else {
			return _yPoints[(int)index];
		}
	}
	
	public override CurveType GetCurveType() {
		return CurveType.Bezier;
	}
	
	public override float[] GetAngleArray() {
		return _angles;
	}
	
	public override Quaternion[] GetQuaternionArray() {
		return _quaternions;
	}
	
	public override float[] GetCosArray() {
		return _cos;
	}
	
	public override float[] GetSinArray() {
		return _sin;
	}
	
	public override float[] GetXArray() {
		return _xPoints;
	}
	
	public override float[] GetYArray() {
		return _yPoints;
	}
	
	public override bool DeleteCarOnReachingEndOfRoad() {
		return true;
	}
}
