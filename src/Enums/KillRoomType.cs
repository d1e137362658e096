/// <summary>
/// A single kill room value, CemeteryRoom, numbered 0.
/// </summary>
public enum KillRoomType
{
	CemeteryRoom
}
