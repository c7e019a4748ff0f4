/// <summary>
/// A video ad network whose VideoAdAvailable check is separate from the inherited IsReady.
/// </summary>
public interface IVideoAdNetwork : IAdNetwork
{
	void ShowVideoAd(AdCompletionDelegate callback);
	bool VideoAdAvailable();
}
