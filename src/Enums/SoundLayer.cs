/// <summary>
/// Sound layers defined as SoundLayers values; OptionsMenu adjusts all five volumes.
/// </summary>
public enum SoundLayer
{
	BackgroundMusic = SoundLayers.SoundEffects4,
	CarBackgroundMusic = SoundLayers.SoundEffects5,
	SFX = SoundLayers.SoundEffects1,
	DexterImportant = SoundLayers.Dialogue,
	DexterExposable = SoundLayers.SoundEffects2
}
