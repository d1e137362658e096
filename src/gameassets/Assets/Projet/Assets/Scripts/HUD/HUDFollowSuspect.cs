/*
 * Gives spoken and on-screen feedback while the player tails the suspect. Outside code reports
 * follow events through AlertChangeProximity, FollowStart, FoundSuspectLocation and FollowFail.
 * Each of these shows an alert, updates the task text or plays voice lines built from the current
 * case's killer name and gender in GameModel. A voice line is either one clip picked at random
 * from the path arrays or a short sequence with name clips spliced between phrase clips. A failed
 * follow reloads the Game level after a delay.
 */
using UnityEngine;

/// <summary>
/// This class handles the alerts and voice-overs shown while following the suspect.
/// </summary>
public class HUDFollowSuspect : ABehaviour<HudBehaviour>
{
  FollowSuspectProximity _currentProximity;

  bool _foundSuspectLocation = false;

  #region Failed Follow Related Data

  bool _failedFollow = false;
  FollowSuspectProximity _failedCurrentProximity;

  #endregion

  #region Audio Data

  /// <summary>
  /// Resource paths for random voice lines, one of which is picked per proximity change. The
  /// too-far sets are split by the suspect's gender so that the pronoun matches.
  /// </summary>
  string[] _VOsFollowTooClose = new string[3]
  {
    "Audio/VOs/203/Uh oh, I'm getting too close",
    "Audio/VOs/203/If I get any closer I'll risk being spotted",
    "Audio/VOs/203/I'm too close"
  };

  string[] _VOsFollowTooFarMale = new string[2]
  {
    "Audio/VOs/203/I'm losing him",
    "Audio/VOs/203/If I don't get in closer, I will lose him"
  };

  string[] _VOsFollowTooFarFemale = new string[2]
  {
    "Audio/VOs/203/I'm losing her",
    "Audio/VOs/203/If I don't get in closer, I will lose her"
  };

  #endregion

  public override void AInitialize()
  {
    base.AInitialize();
  }

  public override void AOnGUI()
  {
    base.AOnGUI();
  }

  public void AlertChangeProximity(FollowSuspectProximity newProximity)
  {
    // The proximity is stored for every value, but only Near and Far produce an alert and a voice
    // line; any other value is silent.
    this._currentProximity = newProximity;

    // Change the UI to disply instructions 
    switch (this._currentProximity)
    {
      case FollowSuspectProximity.Near:
        GameAlerts.ShowAlert("Getting too close.", false);
        // clip is declared in this case but its scope is the whole switch block, so the Far case
        // assigns it without a declaration of its own.
        AudioClip clip = ADataManager.GetAudio(this._VOsFollowTooClose.GetRandom());
        SoundManager.PlaySound(clip, SoundLayer.DexterExposable);
        break;
      case FollowSuspectProximity.Far:
        GameAlerts.ShowAlert("Getting too far away.", false);
        // Any gender other than Male gets the female lines.
        if (GameModel.Instance.currentCase.killerBody.gender == NPCGender.Male)
        {
          clip = ADataManager.GetAudio(this._VOsFollowTooFarMale.GetRandom());
        }
        else
        {
          clip = ADataManager.GetAudio(this._VOsFollowTooFarFemale.GetRandom()); 
        }
        SoundManager.PlaySound(clip, SoundLayer.DexterExposable);
        break;
    }
  }

  public void FoundSuspectLocation()
  {
    // The proximity is reset to None once the destination is reached.
    this._currentProximity = FollowSuspectProximity.None;
    // The pronoun comes from the killer's gender and the names from the current case, so both the
    // alert and the task text need GameModel to hold a current case.
    GameAlerts.ShowAlert((GameModel.Instance.currentCase.killerBody.gender == NPCGender.Male ? "He" : "She") + " went inside that building.  That's where to find the evidence you need to vet " + GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + ".", false);
    GameModel.Instance.SetCurrentTask(
        "I followed the " + GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + ". There must be something to hide in that building."
    );

    this.PlayFoundSuspectLocationVO();
  }

  public void FollowStart()
  {
    this.PlayStartFollowingVO();
  }

  public void FollowFail(FollowSuspectProximity followProximity)
  {
    GameAlerts.ShowAlert("You've been seen and can't risk going any further.  You'll have to try again...", false);
    // The proximity at the moment of failure is kept before the reload is scheduled.
    this._failedCurrentProximity = followProximity;

    // The alert stays on screen for 3.5 seconds, then the Game level is loaded.
    ATimer.TimedFunction(3.5f, delegate() {
      LoadLevelManager.LoadLevel("Game");
    });
  }

  #region Vo Handles

  private void PlayStartFollowingVO()
  {
    string fn = GameModel.Instance.currentCase.killerFirstName;
    string ln = GameModel.Instance.currentCase.killerLastName;

    // Clips go into a fixed buffer of 10, and count says how many leading slots to play. Each
    // branch fills slots from 0 upward.
    AudioClip[] clips = new AudioClip[10];
    int count = 0;

    // Integer Random.Range excludes its upper bound. Values 0 to 9 therefore give an even chance
    // of the generic lines, and each switch below covers every value its call can return.
    if (Random.Range(0, 10) < 5)
    {
      switch (Random.Range(0, 3))
      {
        case 0:
          clips[0] = ADataManager.GetAudio("Audio/VOs/202/Following");
          // Name clips are looked up by the name string itself, so every possible first or last
          // name needs a matching clip under Audio/VOs/Names. Here the sequence plays a phrase,
          // then the first name, then a phrase.
          clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
          clips[2] = ADataManager.GetAudio("Audio/VOs/202/shouldn't be too difficult");
          count += 3;
          break;
        case 1:
          clips[0] = ADataManager.GetAudio("Audio/VOs/202/Following someone is an art form");
          count += 1;
          break;
        case 2:
          clips[0] = ADataManager.GetAudio("Audio/VOs/202/This is my favorite part");
          clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
          clips[2] = ADataManager.GetAudio("Audio/VOs/202/lead me");
          count += 3;
          break;
      }
    }
    else
    {
      // A male suspect has one opening. Any other gender picks one of two, and the second of them
      // starts straight with the names.
      if (GameModel.Instance.currentCase.killerBody.gender == NPCGender.Male)
      {
        clips[0] = ADataManager.GetAudio("Audio/VOs/202/There he is");
        clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
        clips[2] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
        clips[3] = ADataManager.GetAudio("Audio/VOs/202/I have to follow him carefully");
        count += 4;
      }
      else
      {
        switch (Random.Range(0, 2))
        {
          case 0:
            clips[0] = ADataManager.GetAudio("Audio/VOs/202/There she is");
            clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
            clips[2] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
            clips[3] = ADataManager.GetAudio("Audio/VOs/202/I have to follow her carefully");
            count += 4;
            break;
          case 1:
            clips[0] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
            clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
            clips[2] = ADataManager.GetAudio("Audio/VOs/202/I need to blend in");
            count += 3;
            break;
        }
      }
    }

    // Playback is skipped if no branch filled a slot.
    if (count != 0)
    {
      SoundManager.PlaySoundSequence(clips, count, SoundLayer.DexterImportant);
    }
  }

  private void PlayFoundSuspectLocationVO()
  {
    string fn = GameModel.Instance.currentCase.killerFirstName;
    string ln = GameModel.Instance.currentCase.killerLastName; 

    AudioClip[] clips = new AudioClip[10];
    int count = 0;

    // Four equally likely endings; only case 2 splices in the first and last names.
    switch (Random.Range(0, 4))
    {
      case 0:
        clips[0] = ADataManager.GetAudio("Audio/VOs/205/My Dark Passenger is starting to whisper wicked thoughts");
        count += 1;
        break;
      case 1:
        clips[0] = ADataManager.GetAudio("Audio/VOs/205/A momentary pause to be absolutely");
        count += 1;
        break;
      case 2:
        clips[0] = ADataManager.GetAudio("Audio/VOs/205/This is it");
        clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
        clips[2] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
        clips[3] = ADataManager.GetAudio("Audio/VOs/205/secret little hide away");
        count += 4;
        break;
      case 3:
        clips[0] = ADataManager.GetAudio("Audio/VOs/205/Harry taught me what I needed to stay alive");
        count += 1;
        break;
    }

    if (count != 0) 
    {
      SoundManager.PlaySoundSequence(clips, count, SoundLayer.DexterImportant);
    }
  }

  #endregion
}
