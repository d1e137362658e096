/// <summary>
/// A single punch value, Default, numbered 0.
/// </summary>
public enum PunchType
{
	Default
}
