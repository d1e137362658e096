/// <summary>
/// Easing curves evaluated by ATween.Evaluate.
/// </summary>
public enum ATweenEase
{
	Linear,
	CubicIn,
	CubicOut,
	CubicInOut,
	Spring
}
