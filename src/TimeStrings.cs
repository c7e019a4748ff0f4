/*
 * Formats a count of seconds as text, either as minutes and seconds or as seconds to two decimals.
 */
using UnityEngine;

public class TimeStrings {
	public TimeStrings () {
	}
			
	public static string ToTime(float val) {
		if(val <= 0) val = 0;
		
		int totalSeconds = (int)val;
		int m = totalSeconds/60;
		int s = totalSeconds%60;
				
		// For example, 125.7 truncates to 125 and gives 2:05, and any negative value gives 0:00.
		return m+":"+s.ToString("00");
	}
	
	public static string ToSeconds(float val) {
		return val.ToString("0.00");
	}
}
