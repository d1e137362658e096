/// <summary>
/// Interactive object categories; evidence prefabs use SuspectLocationObject.
/// </summary>
public enum InteractiveObjectType
{
	CrimeSceneObject,
	LaboratoryTool,
	SuspectLocationObject,
	Car,
	Treasure,
	KillRoomSelectWeapon,
	KillArea
}
