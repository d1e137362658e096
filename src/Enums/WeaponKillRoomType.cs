/// <summary>
/// Three weapon values: Knife (0), Machete (1) and Saw (2).
/// </summary>
public enum WeaponKillRoomType
{
	Knife,
	Machete,
	Saw
}
