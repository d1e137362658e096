/// <summary>
/// Dexter movement states; Walk is an alias equal to Normal.
/// </summary>
public enum DexterState
{
	Normal,
	Walk = Normal,
	Stealth
}
