/*
 * Starts and ends the Flurry session. Initalize sets the session continue time to 300000 ms, sets
 * the player's user id before and after starting, and uses the test key for debug or testing
 * builds and the live key otherwise, passing enableAds as false.
 */
using UnityEngine;

public class FlurryPluginWrapper  {
    private static bool enableAds = false;

    public static void Initalize() {
        FlurryAndroid.setContinueSessionMillis(300000);
        FlurryAndroid.setUserID(PlayerData.GetUserID());
        if(Debug.isDebugBuild || AppSettings.TESTING){
            FlurryAndroid.onStartSession("YOUR_FLURRY_TEST_API_KEY", enableAds, false);
        }else{
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", enableAds, false);
        }
    
        FlurryAndroid.setUserID(PlayerData.GetUserID());
    }

    public static void EndSession() {
        FlurryAndroid.onEndSession();
    }
}
