/// <summary>
/// Fifteen keys; BuildDexter registers one behaviour component for each.
/// </summary>
public enum DexterBehaviour
{
	Idle,
	Walk,
	Run,
	Jump,
	StepUp,
	OnLadder,
	Driving,
	Fight,
	Punch,
	CounterPunch,
	ReactBlock,
	Hit,
	Dead,
	Kill,
	Inject
}
