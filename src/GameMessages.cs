/// <summary>
/// Messages published through MessageCentral.
/// </summary>
public enum GameMessages
{
	ChallengeStarted,
	ChallengeEnded,
}
