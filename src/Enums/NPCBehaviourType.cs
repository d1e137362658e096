/// <summary>
/// NPC behaviour keys; BuildGuard attaches one behaviour for every value.
/// </summary>
public enum NPCBehaviourType
{
	Idle,
	Walking,
	WalkingIdle,
	Running,
	Fighting,
	WaitFight,
	Hit,
	Inject,
	Dead
}
