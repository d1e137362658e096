public enum Channel
{
	/// <summary>
	/// World sounds play on the SoundEffects1 layer of SoundLayers.
	/// </summary>
	World = SoundLayers.SoundEffects1
}
