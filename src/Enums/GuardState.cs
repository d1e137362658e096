/// <summary>
/// Four guard states, Guarding (0) through Dead (3).
/// </summary>
public enum GuardState
{
	Guarding,
	WaitingFight,
	AtackingDexter,
	Dead
}
