/// <summary>
/// A single behaviour key, Logos, numbered 0.
/// </summary>
public enum LogoBehaviour
{
	Logos
}
