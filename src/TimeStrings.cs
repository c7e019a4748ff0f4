using UnityEngine;

public class TimeStrings {
	public TimeStrings () {
	}
			
	public static string ToTime(float val) {
		if(val <= 0) val = 0;
		
		// Drops the fraction, so 125.9 gives "2:05"; negatives show "0:00".
		int f = (int)val;
		int m = f/60;
		int s = f%60;
				
		return m+":"+s.ToString("00");
	}
	
	public static string ToSeconds(float val) {
		return val.ToString("0.00");
	}
}
