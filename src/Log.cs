/// <summary>
/// Tags each message with a category and passes it to d, which prints only for negative channels
/// while TESTING is set.
/// </summary>
public static class Log {

    public static void d(string msg, int channel) {
		if(channel < 0) {
			if(AppSettings.TESTING) {
				UnityEngine.Debug.Log(msg);
			}
		}
	}

	public static void iap(string msg) {	
		d("-iap- "+msg, -1);			
	}
	
	public static void ads(string msg) {		
		d("-ads- "+msg, -1);			
	}
	
	public static void init(string msg) {		
		d("-init- "+msg, -1);			
	}
}
