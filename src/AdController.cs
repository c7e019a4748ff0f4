/*
 * Routes the game's ad requests to the ad network components on the same GameObject. Init, run
 * from Awake, makes this instance the static one and sorts the enabled AdNetwork components into
 * video and interstitial lists. IsReady requires every attached component, enabled or not, to
 * report ready. A video request goes to the first ready video network. An interstitial request
 * copies the interstitial list and tries its networks in random order, moving on whenever a
 * network answers with anything but SUCCESS. Only one interstitial request runs at a time, and its
 * pending list and callback stay in instance fields until InstertitialCompleted clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * Entry point of this package.
 */
public class AdController : MonoBehaviour {
    private static AdController ins;
    private List<IVideoAdNetwork> videoNetworks;
    private List<IInterstitialAdNetwork> interstitialNetworks;
    private List<AdNetwork> networks;
    public bool debugLog = false;
    public static string version;

    public static bool IsDebugLog() {
        return ins != null && ins.debugLog;
    }

    private void Awake() {
        Init();
    }

    public void Init() {
        // Returns early only once a controller is set and all of its networks are ready; otherwise
        // this instance rebuilds the lists and takes over the static reference.
        if (IsReady()) {
            return;
        }
        ins = this;
        videoNetworks = new List<IVideoAdNetwork>();
        interstitialNetworks = new List<IInterstitialAdNetwork>();
        var all = gameObject.GetComponents<AdNetwork>();
        foreach (AdNetwork adNetwork in all) {
            // A disabled component is left out of both lists, but it still goes into networks
            // below, so IsReady waits on it too.
            if (!adNetwork.enabled) {
                continue;
            }

            // A component that implements both interfaces is added to both lists.
            if (adNetwork is IVideoAdNetwork) {
                videoNetworks.Add(adNetwork as IVideoAdNetwork);
            }

            if (adNetwork is IInterstitialAdNetwork) {
                interstitialNetworks.Add(adNetwork as IInterstitialAdNetwork);
            }
        }

        networks = new List<AdNetwork>(all);
        if (debugLog) {
            Debug.Log("Found " + videoNetworks.Count + " video ad networks and " 
                      + interstitialNetworks.Count + " interstitial network attached.");
        }
    }

    public static bool IsReady() {
        if (ins == null) {
            return false;
        }
        // An empty networks list gives true.
        foreach (AdNetwork adNetwork in ins.networks) {
            if (!adNetwork.IsReady()) {
                return false;
            }
        }
        return true;
    }

    public static bool IsVideoAdAvailable() {
        if (!IsReady()) {
            return false;
        }
        // True only when a ready video network has a video ad to show.
        return ins.videoNetworks.Any(t => t.IsReady() && t.VideoAdAvailable());
    }

    public static void ShowVideoAd(AdCompletionDelegate callback) {
        // Callers get NOT_READY when any attached network, even a disabled one, is not ready yet.
        if (!IsReady()) {
            callback(AdCompletionCode.NOT_READY);
            return;
        }
        // The first ready video network in component order wins; if none is ready the caller is
        // told nothing was shown.
        foreach (IVideoAdNetwork adNetwork in ins.videoNetworks) {
            if (adNetwork.IsReady()) {
                if (ins.debugLog) {
                    Debug.Log("Showing ad from network " + adNetwork.GetType());
                }
                // The chosen network owns the callback from here; this method neither waits for
                // the result nor falls back to another network if the ad fails.
                adNetwork.ShowVideoAd(callback);
                return;
            }
        }
        callback(AdCompletionCode.NOTHING_TO_SHOW);
    }

    /// <summary>
    /// Coroutine that waits delay seconds, then re-enters ShowInterstitial with the default delay
    /// of 0, so the request runs at once.
    /// </summary>
    private static IEnumerator Delay_ShowInter(AdCompletionDelegate callback, float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowInterstitial(callback);
    }

    public static void ShowInterstitial(AdCompletionDelegate callback, float delay = 0) {


        // A positive delay requires ins to be set so it can host the coroutine; the busy check
        // below happens only when the delayed call arrives.
        if (delay > 0)
        {
            Log.ads("Delaying show interstitial");
            ins.StartCoroutine(Delay_ShowInter(callback, delay));
            return;
        }

        Log.ads("Request for interstitial received");
        if (ins.fullscreenList != null) {
            //an interstitial is already being shown
            return;
        }

        ins.fullscreenCallback = callback;
        // A fresh copy, so removing tried networks leaves interstitialNetworks intact for later
        // requests.
        ins.fullscreenList = new List<IInterstitialAdNetwork>(ins.interstitialNetworks);
        //try the networks in random order
        CallInstertitialNetwork();
    }

    private List<IInterstitialAdNetwork> fullscreenList;
    private AdCompletionDelegate fullscreenCallback;

    private static void CallInstertitialNetwork() {
        // Each pass draws a random remaining network and removes it whether or not it is ready, so
        // each network is tried at most once per request. For example, with three networks where
        // only the second drawn is ready, two are removed, that one shows, and one is left in case
        // it fails.
        while (ins.fullscreenList.Count > 0)
        {
            var interstitialAdNetwork = ins.fullscreenList[UnityEngine.Random.Range(0, ins.fullscreenList.Count)];
            ins.fullscreenList.Remove(interstitialAdNetwork);
            if (interstitialAdNetwork.IsReady()) {
                if (ins.debugLog) {
                    Log.ads("Showing ad from network " + interstitialAdNetwork.GetType());
                }
                // Returns without waiting; internalFullscreenCallback continues the request when
                // the network answers.
                interstitialAdNetwork.ShowInterstitial(internalFullscreenCallback);
                return;
            }
        }
        Log.ads("Couldn't find an instertitial network ready and with an ad");
        // Also reached when the interstitial list was empty from the start.
        InstertitialCompleted(AdCompletionCode.NOTHING_TO_SHOW);
    }

    private static void internalFullscreenCallback(AdCompletionCode code) {
        Log.ads("Received callback from ad provider with code: " + code);
        // Any code other than SUCCESS moves on to the next untried network, so the caller only
        // ever gets SUCCESS or, once all are used up, NOTHING_TO_SHOW.
        if (code == AdCompletionCode.SUCCESS)
        {
            InstertitialCompleted(AdCompletionCode.SUCCESS);
        } else {
            CallInstertitialNetwork();
        }
    }

    private static void InstertitialCompleted(AdCompletionCode code) {
        AdCompletionDelegate callback = ins.fullscreenCallback;
        // Cleared before the callback, so a request made inside the callback starts afresh.
        ins.fullscreenList = null;
        ins.fullscreenCallback = null;
        if (callback != null) {
            callback(code);
        }
    }
}
