/// <summary>
/// Bonus pickups; the value is the frame of the pickup sprite.
/// </summary>
public enum BonusType
{
	Bomb,
	TrafficBreak,
	TimeExtension,
}
