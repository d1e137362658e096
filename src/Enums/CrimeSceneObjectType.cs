/// <summary>
/// Four values, named and ordered like ClueType, numbered 0 to 3.
/// </summary>
public enum CrimeSceneObjectType
{
	DeadBody,
	BloodSplatter,
	Gunshot,
	Footprint
}
