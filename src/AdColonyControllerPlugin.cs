/*
 * Wraps the AdColony video SDK as a video network for AdController. Awake configures the SDK with
 * the controller's static version, the app id and the zone ids, then marks the network ready.
 * ShowVideoAd answers NOTHING_TO_SHOW at once when no video is available.
 */
using UnityEngine;

public class AdColonyControllerPlugin : AdNetwork, IVideoAdNetwork {
    public string appId;

    public string[] zoneIds;

    public void ShowVideoAd(AdCompletionDelegate callback) {
        if (!VideoAdAvailable()) {
            callback(AdCompletionCode.NOTHING_TO_SHOW);
            return;
        }
        // Plain assignment replaces any earlier finish handler, so only the latest request's
        // callback hears SUCCESS.
        AdColony.OnVideoFinished = delegate {
            if (AdController.IsDebugLog()) {
                Debug.Log("AdColonyControllerPlugin: video completed");
            }
            callback(AdCompletionCode.SUCCESS);
        };
        AdColony.ShowVideoAd();
    }

    public bool VideoAdAvailable() {
        return AdColony.IsVideoAvailable();
    }

    // Use this for initialization
    private void Awake() {
        AdColony.Configure(AdController.version, appId, zoneIds);
        initialized = true;
    }

    private void Start() {
    }

}
