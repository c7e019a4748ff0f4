/// <summary>
/// Receives the outcome of an ad request as an AdCompletionCode value.
/// </summary>
public delegate void AdCompletionDelegate(AdCompletionCode code);
