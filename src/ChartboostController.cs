/*
 * Adapts the Chartboost Android SDK as an interstitial network. Awake starts the SDK and marks the
 * component ready a tenth of a second later through Invoke. ShowInterstitial stores the caller's
 * callback and asks the SDK to show an ad. The SDK events subscribed in OnEnable then end the
 * request: a shown interstitial gives SUCCESS, a failed load gives NOTHING_TO_SHOW, and both clear
 * the stored callback so it fires once. In the editor the request ends at once with
 * NOTHING_TO_SHOW.
 */
using UnityEngine;

public class ChartboostController : AdNetwork, IInterstitialAdNetwork {
    public string appId;
    public string appSignature;
    /// <summary>
    /// Callback of the request in progress; null when no request is pending.
    /// </summary>
    private AdCompletionDelegate completionCallback;

    public void ShowInterstitial(AdCompletionDelegate callback) {
        // Stored before the editor check; the editor branch answers and then clears it again.
        this.completionCallback = callback;
        if (Application.isEditor) {
            Log.ads("ChartBoost: In Editor, so returning immediately");
            if (callback != null) {
                callback(AdCompletionCode.NOTHING_TO_SHOW);
            }
            completionCallback = null;
            return;
        }
        ChartBoostAndroid.showInterstitial(string.Empty);
    }

    private void Awake() {
        ChartBoostAndroid.init(appId, appSignature);
        // Until this delayed call runs, IsReady stays false, so AdController.IsReady also reports
        // not ready.
        Invoke("WaitAFewFrames", 0.1f);
    }

    private void WaitAFewFrames() {
        Log.iap("chartboost ready");
        initialized = true;
    }

    /// <summary>
    /// The show and fail-to-load handlers end a request; finish events are logged only.
    /// </summary>
    private void OnEnable() {
        ChartBoostAndroidManager.didFailToLoadMoreAppsEvent += didFailToLoadMoreAppsEvent;
        ChartBoostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
        ChartBoostAndroidManager.didFinishMoreAppsEvent += didFinishMoreAppsEvent; 
        ChartBoostAndroidManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
        ChartBoostAndroidManager.didShowInterstitialEvent += didShowInterstitialEvent;
    }

    /// <summary>
    /// Removes the same five handlers, so a disabled component no longer answers SDK events.
    /// </summary>
    void OnDisable() {
        ChartBoostAndroidManager.didFailToLoadMoreAppsEvent -= didFailToLoadMoreAppsEvent;
        ChartBoostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;
        ChartBoostAndroidManager.didFinishMoreAppsEvent -= didFinishMoreAppsEvent; 
        ChartBoostAndroidManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
        ChartBoostAndroidManager.didShowInterstitialEvent -= didShowInterstitialEvent;
    }

    void didFailToLoadMoreAppsEvent() {
        Log.ads("ChartBoost: didFailToLoadMoreAppsEvent");
    }

    void didCacheInterstitialEvent(string location) {
        Log.ads("ChartBoost: didCacheInterstitialEvent: " + location );
    }

    void didCacheMoreAppsEvent() {
        Log.ads("ChartBoost: didCacheMoreAppsEvent");
    }

    void didFinishInterstitialEvent(string location) {
        Log.ads("ChartBoost: didFinishInterstitialEvent: " + location);
    }

    void didFinishMoreAppsEvent(string location) {
        Log.ads("ChartBoost: didFinishMoreAppsEvent: " + location );
    }

    void didCloseMoreAppsEvent() {
        Log.ads("ChartBoost: didCloseMoreAppsEvent");
    }

    /// <summary>
    /// NOTHING_TO_SHOW lets AdController move on to its next interstitial network.
    /// </summary>
    void didFailToLoadInterstitialEvent() {
        Log.ads("ChartBoost: didFailToLoadInterstitialEvent: ");
        if (completionCallback != null) {
            completionCallback(AdCompletionCode.NOTHING_TO_SHOW);
        }
        completionCallback = null;
    }

    /// <summary>
    /// SUCCESS is sent when the interstitial appears, not when it is closed.
    /// </summary>
    void didShowInterstitialEvent(string location) {
        Log.ads("ChartBoost: didShowInterstitialEvent: " + location);
        if (completionCallback != null) {
            completionCallback(AdCompletionCode.SUCCESS);
        }
        completionCallback = null;
    }

    void didShowMoreAppsEvent() {
        Log.ads("ChartBoost: didShowMoreAppsEvent");
    }

}
