/// <summary>
/// Eleven HUD keys; BuildHUD registers four and lists FreeWalk as current.
/// </summary>
public enum HudBehaviour
{
	InGame,
	CaseManager,
	Interactive,
	FreeWalk,
	CrimeScene,
	Laboratory,
	SuspectLocation,
	StalkLocation,
	Compass,
	FollowSuspect,
	CarDrive
}
