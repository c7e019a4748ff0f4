/// <summary>
/// Result of an ad request. The default value means nothing was shown, so SUCCESS is not 0.
/// </summary>
public enum AdCompletionCode
{
	NOTHING_TO_SHOW,
	NOT_READY,
	SUCCESS,
}
