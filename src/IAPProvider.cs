/// <summary>
/// The store that sold an in-app purchase.
/// </summary>
public enum IAPProvider
{
	Google,
}
