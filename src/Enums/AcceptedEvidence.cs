/// <summary>
/// Kinds of evidence an object counts as: knife, blunt, shoe.
/// </summary>
public enum AcceptedEvidence
{
	Weapon_Knife,
	Weapon_Blunt,
	Shoe
}
