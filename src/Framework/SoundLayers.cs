/// <summary>
/// Integer ids used as a sound's layer, which picks its layer volume in ASound.
/// </summary>
public static class SoundLayers
{
	public const int BackgroundMusic = 0;
	public const int SoundEffects1 = 1;
	public const int SoundEffects2 = 2;
	public const int SoundEffects4 = 4;
	public const int SoundEffects5 = 5;
	public const int Dialogue = 6;
}
