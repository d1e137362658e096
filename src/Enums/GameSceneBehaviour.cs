/// <summary>
/// A single behaviour key, Game, numbered 0.
/// </summary>
public enum GameSceneBehaviour
{
	Game
}
