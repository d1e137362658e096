/// <summary>
/// Two compass target values: Target (0) and Suspect (1).
/// </summary>
public enum CompassTargetType
{
	Target,
	Suspect
}
