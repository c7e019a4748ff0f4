/// <summary>
/// Typed access to the game's saved values, all kept in the PreviewLabs.PlayerPrefs store, so a key
/// written here can be read or deleted there. LoadOrSet returns the stored value when the key exists;
/// otherwise the given default is stored and returned.
/// </summary>
public static class PlayerPrefsEx
{
	// String arrays are kept as one string, items joined by this separator.
	const char SEPARATOR = '|';

	public static int LoadOrSet(string key, int defaultValue)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key))
			return PreviewLabs.PlayerPrefs.GetInt(key);
		Set(key, defaultValue);
		return defaultValue;
	}

	public static float LoadOrSet(string key, float defaultValue)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key))
			return PreviewLabs.PlayerPrefs.GetFloat(key);
		Set(key, defaultValue);
		return defaultValue;
	}

	public static bool LoadOrSet(string key, bool defaultValue)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key))
			return PreviewLabs.PlayerPrefs.GetBool(key);
		Set(key, defaultValue);
		return defaultValue;
	}

	public static string LoadOrSet(string key, string defaultValue)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key))
			return PreviewLabs.PlayerPrefs.GetString(key);
		Set(key, defaultValue);
		return defaultValue;
	}

	public static void Set(string key, int value)
	{
		PreviewLabs.PlayerPrefs.SetInt(key, value);
	}

	public static void Set(string key, float value)
	{
		PreviewLabs.PlayerPrefs.SetFloat(key, value);
	}

	public static void Set(string key, bool value)
	{
		PreviewLabs.PlayerPrefs.SetBool(key, value);
	}

	public static void Set(string key, string value)
	{
		PreviewLabs.PlayerPrefs.SetString(key, value);
	}

	public static void SetString(string key, string value)
	{
		Set(key, value);
	}

	public static void SetStringArray(string key, string[] value)
	{
		Set(key, string.Join(SEPARATOR.ToString(), value));
	}

	/// <summary>
	/// Null when the key was never written or has been deleted, which callers take as a first run.
	/// </summary>
	public static string[] GetStringArray(string key)
	{
		if (!PreviewLabs.PlayerPrefs.HasKey(key))
			return null;
		string joined = PreviewLabs.PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(joined))
			return new string[0];
		return joined.Split(SEPARATOR);
	}
}
