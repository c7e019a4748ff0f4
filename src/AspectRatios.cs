using UnityEngine;

public static class AspectRatios
{
	/// <summary>
	/// Screen width over height, e.g. about 1.78 at 16:9.
	/// </summary>
	public static float GetCalculatedRatio()
	{
		return (float)Screen.width / Screen.height;
	}

	/// <summary>
	/// The ratio in lowest terms, e.g. "16:9" for 1280x720.
	/// </summary>
	public static string GetAspectRatio()
	{
		int a = Screen.width, b = Screen.height;
		while (b != 0) {
			int r = a % b;
			a = b;
			b = r;
		}
		return Screen.width / a + ":" + Screen.height / a;
	}
}
