/// <summary>
/// Lets an analytics provider receive the app's quit and pause or resume notifications.
/// </summary>
public interface IAnalyticsProviderController
{
	void OnApplicationQuit();
	void OnApplicationPause(bool pause);
}
