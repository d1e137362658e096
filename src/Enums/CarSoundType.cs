/// <summary>
/// Car audio choice; OptionsMenu toggles between these two on phones.
/// </summary>
public enum CarSoundType
{
	Default,
	MusicLibrary
}
