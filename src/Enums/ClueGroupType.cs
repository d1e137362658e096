/// <summary>
/// Single value, Default, which Clue.SetClue gives every clue's group.
/// </summary>
public enum ClueGroupType
{
	Default
}
