/// <summary>
/// A single gender value, Male, numbered 0.
/// </summary>
public enum NPCGender
{
	Male
}
