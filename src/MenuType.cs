/// <summary>
/// Menu flow. Globals.menuType is never assigned, so the default, Worlds (play goes through world
/// selection), is the flow; Single goes straight to the challenges.
/// </summary>
public enum MenuType
{
	Worlds,
	Single,
}
