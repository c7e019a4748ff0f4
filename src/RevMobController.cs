/*
 * Adapts RevMob as an interstitial network and receives RevMob's callbacks as its listener. Awake
 * starts RevMob with the Android and iOS app ids and this GameObject's name, then marks the
 * component ready. ShowInterstitial stores the callback and shows a fullscreen ad for the
 * placement. A received ad answers SUCCESS and a failed one answers NOTHING_TO_SHOW, and each
 * clears the callback. In the editor the request ends at once with NOTHING_TO_SHOW.
 */
using UnityEngine;
using System.Collections.Generic;

public class RevMobController : AdNetwork, IInterstitialAdNetwork, IRevMobListener 
{
    public string androidAppId;
    public string iOsAppId;
    public string placementId;
    private RevMob revmob;
    private AdCompletionDelegate completionCallback;

    public void ShowInterstitial(AdCompletionDelegate callback) {
        this.completionCallback = callback;
        if (Application.isEditor) {
            Log.ads("RevMob: In Editor, so returning immediately");
            if (callback != null) {
                callback(AdCompletionCode.NOTHING_TO_SHOW);
            }
            completionCallback = null;
            return;
        }
        revmob.ShowFullscreen(placementId);
    }

    // Use this for initialization
    private void Awake() {
        
        Dictionary<string, string> appIDs = new Dictionary<string, string>()
        {
            {"Android", androidAppId},
            {"IOS", iOsAppId}
        };

        revmob = RevMob.Start(appIDs, this.gameObject.name);
        initialized = true;
    }

    private void Start() {}

    /// <summary>
    /// SUCCESS is sent as soon as the ad is received, before it is displayed or closed.
    /// </summary>
    public void AdDidReceive(string revMobAdType) {
        Log.ads("RevMob: Ad did receive.");
        if (completionCallback != null) {
            completionCallback(AdCompletionCode.SUCCESS);
        }
        completionCallback = null;
    }

    public void AdDidFail(string revMobAdType) {
        Log.ads("RevMob: Ad did fail.");
        if (completionCallback != null) {
            completionCallback(AdCompletionCode.NOTHING_TO_SHOW);
        }
        completionCallback = null;
    }

    public void AdDisplayed(string revMobAdType) {
        Log.ads("RevMob: Ad displayed.");
    }

    public void UserClickedInTheAd(string revMobAdType) {
        Log.ads("RevMob: Ad clicked.");
    }

    public void UserClosedTheAd(string revMobAdType) {
        Log.ads("RevMob: Ad closed.");
    }

    public void InstallDidReceive(string revMobAdType) {
    }

    public void InstallDidFail(string revMobAdType) {
    }
}
