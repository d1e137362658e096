/// <summary>
/// An enum with a single value, Default, numbered 0.
/// </summary>
public enum CameraLocationBehaviour
{
	Default
}
