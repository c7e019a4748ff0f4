/// <summary>
/// Result of an ad request. The default value is a failure (RestAreaManager treats it like
/// NOTHING_TO_SHOW), so SUCCESS is not 0.
/// </summary>
public enum AdCompletionCode
{
	NOT_READY,
	NOTHING_TO_SHOW,
	SUCCESS,
}
