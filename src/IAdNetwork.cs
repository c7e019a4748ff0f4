/// <summary>
/// Common base of the interstitial and video ad network interfaces: one readiness query.
/// </summary>
public interface IAdNetwork
{
	bool IsReady();
}
