/// <summary>
/// Seven location kinds; the apartment builds its location as DexterApartment.
/// </summary>
public enum LocationType
{
	Map,
	CrimeScene,
	Laboratory,
	SuspectLocation,
	StalkLocation,
	KillRoom,
	DexterApartment
}
