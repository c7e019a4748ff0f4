using UnityEngine;

public class MathUtil 
{	
	public const float PI2 = (float)(System.Math.PI/2d);
	
	public static float angleDifference(float a1, float a2) {
		float res = a2 - a1;
		// Wraps into -PI..PI; inputs more than a turn apart stay out of range.
		if(res > Mathf.PI) {
			return res - 2*Mathf.PI;
		} else if(res < -Mathf.PI) {
			return res + 2*Mathf.PI;
		} else {
			return res;
		}
	}
	
	public static bool squaredDistanceLargerThan(float x1, float y1, float x2, float y2, float maxDist) {
		// Compares against maxDist unsquared, so pass the squared limit, e.g. 9 for a distance of
		// 3.
		return (x2-x1)*(x2-x1) + (y2-y1)*(y2-y1) > maxDist;
	}
	
	public static float distance(float x1, float y1, float x2, float y2) {
		return Mathf.Sqrt( (x2-x1)*(x2-x1) + (y2-y1)*(y2-y1) );
	}
	
	/* radians to degrees */
	public static float radToDeg(float a) {
		return a*180/Mathf.PI;
	}
	
	/* angle in rad (-PI to PI), location of (x1,y1) is the relative origin, rad direction is like this:
		
		        PI/2
		  PI |       | 0
		-PI  ---------
		        -PI/2
		
	*/
	public static float angleBetweenPoints(float x1, float y1, float x2, float y2) {
		//for simple cases just return
		if(x1==x2 && y1==y2) {
			// -9999 marks identical points, so callers must check for it.
			return -9999;
		} else if(x1==x2) {
			if(y1>y2) 
		     	return -PI2;
			else
				return PI2;
		} else if(y1==y2) {
			if(x1>x2)
		     	return Mathf.PI;
			else
				return 0;
		}
		
		

		
		float a = 0;
		a=Mathf.Atan((y2-y1)/(x2-x1));
		if (x1>x2) {
		    if (y2 - y1>0)
				a=-Mathf.PI-a;
		    else
				a=Mathf.PI-a;
		}
		else {
		    a=-1*a;
		}
		// The steps above give the angle turning clockwise; the diagram's turns counter-clockwise.
		return -a;
	}
}
