/// <summary>
/// Ladder stages; JumpingDown shares GoingDown's value, so they compare equal.
/// </summary>
public enum DexterOnLadderStage
{
	GoingUp,
	GoingDown,
	JumpingDown = GoingDown
}
