/// <summary>
/// Build switches and settings.
/// </summary>
public static class AppSettings
{
	public const bool TESTING = false;

	/// <summary>
	/// The store this build is for; analytics report it as the platform.
	/// </summary>
	public const string STORE = "google";

	/// <summary>
	/// This build's store version code: the digits of its version 0.8.2 (the menu's "v 0.8.2"). The
	/// server's "appVersionGoogle" is compared with it.
	/// </summary>
	public const int VERSION_CODE = 82;

	public static string listingLink = "market://details?id=com.studio.example";

	/// <summary>
	/// The network: the game data server (ServerDataManager), the analytics event store
	/// (MongoRestConnector) and the address asked to tell whether the device is online
	/// (FlurryAdControllerPlugin). All on this machine.
	/// </summary>
	public static string dataServerURL = "http://127.0.0.1:8765/";
	public static string analyticsURL = "http://127.0.0.1:8765/";
	public static string connectivityURL = "http://127.0.0.1:8765/";

	public static bool isNewVersionAvailable {
		get { return Globals.googleBundleVersionAvailable > VERSION_CODE; }
	}

	/// <summary>
	/// This build's trial period has ended: the check answers expired, and no setting, date or
	/// start passes it.
	/// </summary>
	public static bool isExpired {
		get { return true; }
	}

	/// <summary>
	/// Level editor coordinates (1024x768, origin at the top left, y down) to world units on the
	/// 7.68-unit-high screen centred on the origin, y up: 100 editor pixels make one unit.
	/// </summary>
	public static float scaleX(float x)
	{
		return (x - 512f) / 100f;
	}

	public static float scaleY(float y)
	{
		return (384f - y) / 100f;
	}
}
