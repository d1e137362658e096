/// <summary>
/// Five car model values, Escape through Taurus, numbered 0 to 4.
/// </summary>
public enum CarModelType
{
	Escape,
	Fury,
	Mova,
	Hunter,
	Taurus
}
