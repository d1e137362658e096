/// <summary>
/// Three cop values, numbered 0 to 2 in declared order.
/// </summary>
public enum NPCCopType
{
	Debra,
	Angel,
	Masuka
}
