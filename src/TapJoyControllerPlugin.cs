/*
 * Presents TapJoy as a video network that reports no video: VideoAdAvailable always returns false,
 * and ShowVideoAd has an empty body, so its callback is not called. The component becomes ready
 * only when TapjoyConnectSuccess runs. Every other callback only logs.
 */
using UnityEngine;

public class TapJoyControllerPlugin : AdNetwork, IVideoAdNetwork {
    public string appId;

    public string[] zoneIds;

    public void ShowVideoAd(AdCompletionDelegate callback) {}

    public bool VideoAdAvailable() {
        return false;
    }

    private void Start() {}

    /// <summary>
    /// Until this runs, IsReady stays false, which keeps AdController.IsReady false for the whole
    /// controller.
    /// </summary>
    public void TapjoyConnectSuccess(string message) {
        Log.ads("TapJoy: Connect Success: " + message);
        initialized = true;
    }

    /// <summary>
    /// A failed connect leaves the component not ready; nothing in this class tries again.
    /// </summary>
    public void TapjoyConnectFail(string message) {
        Log.ads("TapJoy: Connect Fail: " + message);
    }

    public void TapPointsLoaded(string message) {
        Log.ads("TapJoy: Tap Points Loaded: " + message);
    }

    public void TapPointsLoadedError(string message) {
        Log.ads("TapJoy: Tap Points Loaded Error: " + message);
    }

    public void TapPointsSpent(string message) {
        Log.ads("TapJoy: Tap Points Spent: " + message);
    }

    public void TapPointsSpendError(string message) {
        Log.ads("TapJoy: Tap Points Spend Error: " + message);
    }

    public void TapPointsAwarded(string message) {
        Log.ads("TapJoy: Tap Points Awarded: " + message);
    }

    public void TapPointsAwardError(string message) {
        Log.ads("TapJoy: ");
    }

    public void CurrencyEarned(string message) {
        Log.ads("TapJoy: Currency Earned: " + message);
    }

    public void FullScreenAdLoaded(string message) {
        Log.ads("TapJoy: Full Screen Ad Loaded: " + message);
    }

    public void FullScreenAdError(string message) {
        Log.ads("TapJoy: Full Screen Ad Error: " + message);
    }

    public void DailyRewardAdLoaded(string message) {
        Log.ads("TapJoy: Daily Reward Ad Loaded: " + message);
    }

    public void DailyRewardAdError(string message) {
        Log.ads("TapJoy: Daily Reward Ad Error: " + message);
    }

    public void DisplayAdLoaded(string message) {
        Log.ads("TapJoy: Display Ad Loaded: " + message);
    }

    public void DisplayAdError(string message) {
        Log.ads("TapJoy: Display Ad Error: " + message);
    }

    public void VideoAdStart(string message) {
        Log.ads("TapJoy: Video Ad Start: " + message);
    }

    public void VideoAdError(string message) {
        Log.ads("TapJoy: Video Ad Error: " + message);
    }

    public void VideoAdComplete(string message) {
        Log.ads("TapJoy: Video Ad Completed: " + message);
    }
}
