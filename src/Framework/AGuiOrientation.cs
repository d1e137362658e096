/// <summary>
/// Orientation values for GUI layout; only Vertical is defined.
/// </summary>
public enum AGuiOrientation
{
	Vertical
}
