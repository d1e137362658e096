public enum Channel
{
	World
}
