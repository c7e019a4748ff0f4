/// <summary>
/// Why an in-app purchase failed.
/// </summary>
public enum FailReason
{
	NOT_READY,
	NO_IAP_SDK_CONFIGURED,
	ALREADY_OWNED,
	MISSING_PRICE,
	SDK_FAILED,
}
