/// <summary>
/// Returns -1 for negative values and 1 otherwise, so GetSignal(0f) is 1.
/// </summary>
public static class AMath
{
	public static float GetSignal(float value)
	{
		return value < 0f ? -1f : 1f;
	}
}
