/// <summary>
/// Forensic actions an evidence object calls for, including dusting and pickup.
/// </summary>
public enum ActionType
{
	UseDuster,
	TakePicture,
	DNA,
	Ballistics,
	Pickup
}
