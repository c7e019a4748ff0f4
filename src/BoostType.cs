/// <summary>
/// One boost per challenge mode (Globals.IsBoostActive).
/// </summary>
public enum BoostType
{
	Assassin,
	Crash,
	Save,
	Survival,
}
