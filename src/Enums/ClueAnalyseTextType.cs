/// <summary>
/// Single value, Default; Clue.SetClue assigns it to every clue.
/// </summary>
public enum ClueAnalyseTextType
{
	Default
}
