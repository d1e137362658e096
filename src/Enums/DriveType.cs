/// <summary>
/// Phone steering input; OptionsMenu switches between these two values.
/// </summary>
public enum DriveType
{
	Accelerometer,
	DirectionalPad
}
