/*
 * Plays voice-over clips while stalking. On the first guard sighting it plays a sequence of clip
 * fragments around a clip named after the current case's killer. On entering a shadow it plays a
 * random line half of the time. Clips are loaded by path through ADataManager and played through
 * SoundManager on separate sound layers.
 */
using UnityEngine;

public class DexterComplexStalkSounds
{
    /// <summary>
    /// One-shot latch. It is set before any clip loads, so only the first call plays anything, even
    /// if that call plays nothing.
    /// </summary>
    bool _alreadyPlayedFirstGuardSeenSound;
    public bool alreadyPlayedFirstGuardSeenSounds { get { return _alreadyPlayedFirstGuardSeenSound; } }
    public void PlaySoundOnFirstGuardSeen() 
    {
        if (_alreadyPlayedFirstGuardSeenSound)
            return;
        _alreadyPlayedFirstGuardSeenSound = true;

        string killerFirstName = GameModel.Instance.currentCase.killerFirstName;

        // Scratch buffer for the sequence. Only the first lineCount entries are passed on, and at
        // most 3 are filled.
        AudioClip[] lines = new AudioClip[10];
        int lineCount = 0;

        // Random.Range with integer bounds excludes the upper bound, so this returns 0 or 1 with
        // equal chance.
        int variation = Random.Range(0, 2);

        switch (variation)
        {
            case 0:
				lines[0] = ADataManager.GetAudio("Audio/VOs/303/Seems that", true);
                // The name clip path is built from the current case's killer first name, so each
                // killer needs a matching clip under that folder.
                lines[1] = ADataManager.GetAudio("Audio/VOs/Names/" + killerFirstName, true);
				lines[2] = ADataManager.GetAudio("Audio/VOs/303/isn't alone", true);
                lineCount = 3;
                break;

            case 1:
                //("%KILLERNAME% has friends, I have to be careful and avoid them");
                lines[0] = ADataManager.GetAudio("Audio/VOs/Names/" + killerFirstName, true);
				lines[1] = ADataManager.GetAudio("Audio/VOs/303/has friends, I have to be careful and avoid them", true);
                lineCount=2;
                break;
        }

        if (lineCount > 0)
        {
            SoundManager.PlaySoundSequence(lines, lineCount, SoundLayer.DexterImportant);
        }


    }

	private string[] _VOsEnterShadows = new string[]
	{
		"Audio/VOs/303/The shadows will let me hide",
		"Audio/VOs/303/If I remain still I will not be spotted in the shadows",
	};
	
    public void PlaySoundOnEnterShadow() 
    {
		// A result of 0 returns early, so about half the calls play no line.
		if(Random.Range(0, 2)<1)
		{
			return;
		}
		
		// Picks one of the two shadow lines through AUtilities.GetRandom.
		AudioClip _line = ADataManager.GetAudio( AUtilities.GetRandom(_VOsEnterShadows), true ); 
		
        SoundManager.PlaySound(_line, SoundLayer.DexterExposable);
    }

	private string[] _VOsKillerSpotted = new string[]
	{
		"Audio/VOs/303/I can feel the roar of the Dark Passenger",
		"Audio/VOs/303/The moment is right there in front of me",
	};
	
	bool _alreadyPlayedFirstKillerSeenSound;
    public bool alreadyPlayedFirstKillerSeenSound { get { return _alreadyPlayedFirstKillerSeenSound; } }
    
	public void PlaySoundOnKillerFirstSeen() 
    {

    }
}
