/// <summary>
/// Four proximity grades, None (0), Perfect, Near and Far (3).
/// </summary>
public enum FollowSuspectProximity
{
	None,
	Perfect,
	Near,
	Far
}
