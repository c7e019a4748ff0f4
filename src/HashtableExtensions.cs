using System.Collections;

public static class HashtableExtensions
{
	/// <summary>
	/// The value under key, or defaultValue when the key is missing.
	/// </summary>
	public static T Get<T>(this Hashtable h, string key, T defaultValue)
	{
		if (!h.ContainsKey(key) || h[key] == null)
			return defaultValue;
		return (T)h[key];
	}
}
