/*
 * Adapts Flurry's Android ads as an interstitial network. Awake starts the Flurry session,
 * subscribes five ad event handlers and marks the component ready. ShowInterstitial first checks
 * connectivity with a blocking HEAD request and answers NOTHING_TO_SHOW when that fails. Otherwise
 * it stores the callback and asks Flurry to display an ad in the configured zone. A closed ad
 * answers SUCCESS and every other handled event answers NOTHING_TO_SHOW, all through Answer.
 */
using System;
using System.Net;
using UnityEngine;

public class FlurryAdControllerPlugin : AdNetwork, IInterstitialAdNetwork
{
    private AdCompletionDelegate callback;
    public string flurryZone = "Offer Wall";
    /// <summary>
    /// Passed to displayAd together with the zone and placement.
    /// </summary>
    public int timeoutMs = 5000;

    public void ShowInterstitial(AdCompletionDelegate callback) {
        // Runs on the calling thread and blocks until the HEAD request returns or throws.
        if (!IsConnectedToInternet()) {
            if (AdController.IsDebugLog()) {
                Debug.Log("FlurryAdControllerPlugin: not connected to the internet");
            }
            if (callback != null) {
                callback(AdCompletionCode.NOTHING_TO_SHOW);
            }
            return;
        }
        // Cleared when it fires, so only the first Flurry event of this request reaches it.
        this.callback = callback;
        FlurryAndroid.displayAd(this.flurryZone, FlurryAdPlacement.INTERSTITIAL, timeoutMs);
    }

    /// <summary>
    /// Each handler checks callback itself because Answer invokes it without a null check; an event
    /// with no pending request is only logged.
    /// </summary>
    private void OnSpaceFailedToReceiveAd(string adSpace) {
        if (AdController.IsDebugLog()) {
            Debug.Log("OnSpaceFailedToReceiveAd: " + adSpace);
        }
        if (callback != null) {
            Answer(AdCompletionCode.NOTHING_TO_SHOW);
        }
    }

    private void OnAdNotAvailable(string adSpace) {
        if (AdController.IsDebugLog()) {
            Debug.Log("OnAdNotAvailable: " + adSpace);
        }
        if (callback != null) {
            Answer(AdCompletionCode.NOTHING_TO_SHOW);
        }
    }

    private void OnRenderFailed(string adSpace) {
        if (AdController.IsDebugLog()) {
            Debug.Log("OnRenderFailed: " + adSpace);
        }
        if (callback != null) {
            Answer(AdCompletionCode.NOTHING_TO_SHOW);
        }
    }

    private void OnAdClosed(string adSpace) {
        if (AdController.IsDebugLog()) {
            Debug.Log("OnAdClosed: " + adSpace);
        }
        if (callback != null) {
            Answer(AdCompletionCode.SUCCESS);
        }
    }

    /// <summary>
    /// Leaving the app through the ad counts as nothing shown.
    /// </summary>
    private void OnApplicationExitFromFlurry(string adSpace) {
        if (AdController.IsDebugLog()) {
            Debug.Log("OnApplicationExitFromFlurry: " + adSpace);
        }
        if (callback != null) {
            Answer(AdCompletionCode.NOTHING_TO_SHOW);
        }
    }

    // Clears the callback before calling it, so only the first Flurry event of a request reaches it.
    private void Answer(AdCompletionCode code) {
        AdCompletionDelegate done = callback;
        callback = null;
        done(code);
    }

    // Use this for initialization
    private void Awake() {
        FlurryPluginWrapper.Initalize();
        FlurryAndroidManager.onAdClosedEvent += OnAdClosed;
        FlurryAndroidManager.onRenderFailedEvent += OnRenderFailed;
        FlurryAndroidManager.adNotAvailableForSpaceEvent += OnAdNotAvailable;
        FlurryAndroidManager.spaceDidFailToReceiveAdEvent += OnSpaceFailedToReceiveAd;
        FlurryAndroidManager.onApplicationExitEvent += OnApplicationExitFromFlurry;
        initialized = true;
    }

    private void Start() {}

    public static bool IsConnectedToInternet() {
        // Only GetResponse is guarded, so any exception it throws, such as a timeout or an HTTP
        // error status, counts as no connection.
        var req = WebRequest.Create(AppSettings.connectivityURL);
        req.Method = "HEAD";
        WebResponse response = null;
        try {
            response = req.GetResponse();
        }
        catch (Exception) {
            response = null;
        }
        if (response != null) {
            // Closed to release the connection; the result depends only on whether a response
            // arrived.
            response.Close();
        }
        return response != null;
    }
}
