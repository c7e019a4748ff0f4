/// <summary>
/// An ad network that shows interstitials and reports each result through AdCompletionDelegate.
/// </summary>
public interface IInterstitialAdNetwork : IAdNetwork
{
	void ShowInterstitial(AdCompletionDelegate callback);
}
