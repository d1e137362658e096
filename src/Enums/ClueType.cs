/// <summary>
/// Four clue kinds; Clue.SetClue derives name, action and evidence from each.
/// </summary>
public enum ClueType
{
	DeadBody,
	BloodSplatter,
	Gunshot,
	Footprint
}
