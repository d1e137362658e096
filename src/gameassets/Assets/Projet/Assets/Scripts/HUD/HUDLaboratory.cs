/*
 * Runs the two laboratory screens, clue analysis and evidence matching. The Show methods only
 * raise a flag. AOnGUI then builds a LabClueAnalize or PoliceLabEvidence the first time it sees
 * that flag, wires its callbacks and draws it on every GUI pass. When every clue is analyzed, a
 * delayed block closes the clue screen, plays voice lines, sets the task and raises
 * OnFoundASuspect. When the matcher reports all evidence matched, the screen closes, an alert and
 * the task are set, voice lines play and OnFoundTheKiller is raised. A timer after initialization
 * shows a hint that depends on the case state.
 */
using UnityEngine;
using System;


public class HUDLaboratory : ABehaviour<HudBehaviour>
{
  #region Atributes

  /// <summary>
  /// Lookup tables handed to the analyzer and the matcher when they are created. Each entry pairs a
  /// clue or object type with a resource name.
  /// </summary>
  public ClueImage[] clueLocationImages;
  public SuspectLocationObjectImage[] suspectLocationImages;

  AImage.FromAtlas _texAtlasAnalyzeCluePanel;

  AImage.FromAtlas _texAtlasAnalyzeEvidencePanel;

  AImage.FromAtlas _texAtlasClueBackground;
  AImage.FromAtlas _texAtlasClueFootprint;
  AImage.FromAtlas _texAtlasEvidenceKnife;



  AStyle _styleBtAtlasButtonAnalyze;

  AImage.FromAtlas _texAtlasChecked;
  AImage.FromAtlas _texAtlasAnalysing;
  AImage.FromAtlas _texAtlasFoundASuspect;
  AImage.FromAtlas _texAtlasFoundTheKiller;
  //The black dot texture.
  AImage _texAtlasBlackDot;

  AImage.FromAtlas _texAtlasSelectionMatch;

  GUIStyle _styleText;

  int _selectClueMatch;
  int _selectEvidenceMatch;

  bool _isShowingAnalyzeClues;
  bool _isShowingMatchEvidences;

  bool _isAnalysingOneClue;
  bool _foundASuspect;
  bool _foundTheKiller;

  public bool isShowingAnalyzeClues
  {
    get
    {
      return this._isShowingAnalyzeClues;
    }
  }

  /// <summary>
  /// Reports the matching-screen flag, so callers can tell which lab screen is open.
  /// </summary>
  public bool isShowingAnalyzeEvidences
  {
    get
    {
      return this._isShowingMatchEvidences;
    }
  }

  PoliceLabEvidence _evidenceMatcher;
  LabClueAnalize _clueAnalizer;
  #endregion

  #region Events

  /// <summary>
  /// The found events come from the delayed block in VerifyNumberOfMatches and from the matcher's
  /// onAllMatched callback. The hide events fire on every hide, including the automatic ones.
  /// </summary>
  public event Action OnFoundASuspect;
  public event Action OnFoundTheKiller;
  public event Action OnHideAnalyzeClues;
  public event Action OnHideMatchEvidences;

  #endregion


  #region Life cycle

  public override void AInitialize()
  {
    base.AInitialize();

    Texture2D textureAtlas = ADataManager.GetTexture("Atlas/Laboratory_01");
    this._texAtlasAnalyzeCluePanel = ADataManager.GetAImageFromAtlas(textureAtlas, "analyseClueScreen");
    this._texAtlasAnalyzeEvidencePanel = ADataManager.GetAImageFromAtlas(textureAtlas, "analyseEvidenceScreen");
    this._texAtlasClueBackground = ADataManager.GetAImageFromAtlas(textureAtlas, "back_clueanalyse");
    this._texAtlasClueFootprint = ADataManager.GetAImageFromAtlas(textureAtlas, "footprint");
    this._texAtlasEvidenceKnife = ADataManager.GetAImageFromAtlas(textureAtlas, "temp_shoes");
    this._texAtlasChecked = ADataManager.GetAImageFromAtlas(textureAtlas, "checked");
    this._texAtlasAnalysing = ADataManager.GetAImageFromAtlas(textureAtlas, "analysing");
    this._texAtlasFoundASuspect = ADataManager.GetAImageFromAtlas(textureAtlas, "foundASuspect");
    this._texAtlasFoundTheKiller = ADataManager.GetAImageFromAtlas(textureAtlas, "foundTheKiller");
    this._texAtlasBlackDot = ADataManager.GetTexture("blackdot");
    this._texAtlasSelectionMatch = ADataManager.GetAImageFromAtlas(textureAtlas, "selectionMatch");

    this._styleBtAtlasButtonAnalyze = new AStyle();
    this._styleBtAtlasButtonAnalyze.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "bt_analyse");

    this._styleText = new GUIStyle();
    this._styleText.font = ADataManager.GetFont("Fonts/LONDO_20");

    this._isAnalysingOneClue = false;
    this._isShowingMatchEvidences = false;

    // ShowTutorial runs once, half a second after initialization.
    ATimer.TimedFunction(0.5f, ShowTutorial);
  }

  void ShowTutorial()
  {
    // Only the AnalyzingClues and MatchingEvidences states produce a hint; any other state does
    // nothing.
    if (GameModel.Instance.currentGameState == CaseState.AnalyzingClues)
    {
      // The hint appears only while no collected clue is analyzed. An empty clue list also counts
      // as none analyzed, so the hint still shows.
      bool noClueAnalyzed = true;
      for (int i = 0; i < GameModel.Instance.crimeSceneModelData.listCollectedClues.Count; i++)
      {
        if (GameModel.Instance.crimeSceneModelData.listCollectedClues[i].analyzed)
        {
          noClueAnalyzed = false;
        }
      }
      if (noClueAnalyzed)
      {
        GameAlerts.ShowAlert("You need to get to the lab and see what you can find.", 4f);
      }
    }
    else if (GameModel.Instance.currentGameState == CaseState.MatchingEvidences)
    {
      // Same rule for evidence: the task and the alert are set only while no collected evidence
      // object is matched, and also when none was collected.
      bool noEvidenceMatched = true;
      for (int i = 0; i < GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count; i++)
      {
        if (GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].isMatched)
        {
          noEvidenceMatched = false;
        }
      }
      if (noEvidenceMatched)
      {
        GameModel.Instance.SetCurrentTask("Go to the lab to match the collected evidence.");
        GameAlerts.ShowAlert("Let's see…is " + GameModel.Instance.currentCase.killerFirstName + " the one?", 3f);
      }
    }
  }

  public override void AOnGUI()
  {
    base.AOnGUI();
    // Both screens are checked on every GUI pass, and each draws only while its own flag is set.
    this.DrawAnalyzeClues();
    this.DrawAnalyzeEvidences();
  }

  #endregion

  #region Draw Methods

  private void DrawAnalyzeClues()
  {
    if (this._isShowingAnalyzeClues)
    {
      // The analyzer is created and subscribed only once, then reused. Reopening the screen reuses
      // the same analyzer and attaches no duplicate handlers.
      if (this._clueAnalizer == null)
      {
        this._clueAnalizer = new LabClueAnalize();
        this._clueAnalizer.AInitialize(GameModel.Instance.crimeSceneModelData.listCollectedClues, this.clueLocationImages);
        // Each analyzed clue triggers a recount. Leaving the analyzer closes the screen through
        // HideAnalyzeClues, so OnHideAnalyzeClues fires.
        this._clueAnalizer.onClueAnalized += () =>
        {
          this.VerifyNumberOfMatches();
        };
        this._clueAnalizer.onExit += () =>
        {
          this.HideAnalyzeClues();
        };
      }

      this._clueAnalizer.AOnGUI();
    }
  }

  private void DrawAnalyzeEvidences()
  {
    if (this._isShowingMatchEvidences)
    {
      if (this._evidenceMatcher == null)
      {
        // The matcher is built once, like the analyzer, but here the handlers are attached before
        // AInitialize is called.
        this._evidenceMatcher = new PoliceLabEvidence();
        this._evidenceMatcher.onAllMatched += () =>
        {
          // The screen is hidden first, so OnHideMatchEvidences fires before OnFoundTheKiller.
          this.HideMatchEvidences();
          GameAlerts.ShowAlert("You've proven that " + GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + " is guilty. The Code of Harry has been satisfied. " + GameModel.Instance.currentCase.killerFirstName + "'s location will be downloaded to the car's GPS. Happy hunting.");

          GameModel.Instance.SetCurrentTask(
              "All the evidence matches the clues I found at the crime scene. " + GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + " is the one. Now for the Dark Dance to begin."
          );

          this.PlayMatchedAllVOs();

          // The event is raised last, after the alert, the task text and the voice lines.
          if (this.OnFoundTheKiller != null)
            this.OnFoundTheKiller();
        };
        // Deactivating the matcher before everything matches only closes the screen.
        this._evidenceMatcher.onDeactivated += () =>
        {
          this.HideMatchEvidences();
        };
        this._evidenceMatcher.AInitialize(this.suspectLocationImages, this.clueLocationImages);
      }

      this._evidenceMatcher.AOnGUI();
    }
  }


  #endregion

  #region Event methods

  public void ShowAnalyzeClues()
  {
    this._isShowingAnalyzeClues = true;
  }

  public void HideAnalyzeClues()
  {
    this._isShowingAnalyzeClues = false;

    if (this.OnHideAnalyzeClues != null)
    {
      this.OnHideAnalyzeClues();
    }
  }

  public void ShowMatchEvidences()
  {
    // An empty evidence list leaves allEvidenceMatched true. The screen then does not open, and
    // the already-found alert shows instead.
    bool allEvidenceMatched = true;
    for (int i = 0; i < GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count; i++)
    {
      if (!GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].isMatched)
      {
        allEvidenceMatched = false;
      }
    }
    if (allEvidenceMatched)
    {
      GameAlerts.ShowAlert("You have already found the killer.", false);
    }
    else
    {
      this._isShowingMatchEvidences = true;
      // Both selections are reset to -1 each time the screen opens.
      this._selectClueMatch = -1;
      this._selectEvidenceMatch = -1;
    }
  }

  public void HideMatchEvidences()
  {
    this._isShowingMatchEvidences = false;

    if (this.OnHideMatchEvidences != null)
    {
      this.OnHideMatchEvidences();
    }
  }

  /// <summary>
  /// Counts the analyzed clues among those collected and compares the count with the case's
  /// totalCluesEvidences; only an exact match starts the suspect reveal. For example, with a total
  /// of 3 the third analyzed clue triggers it, while a count above 3 never would.
  /// </summary>
  private void VerifyNumberOfMatches()
  {
    int nClueAnalyzed = 0;

    for (int i = 0; i < GameModel.Instance.crimeSceneModelData.listCollectedClues.Count; i++)
    {
      if (GameModel.Instance.crimeSceneModelData.listCollectedClues[i].analyzed)
      {
        nClueAnalyzed++;
      }
    }

    if (nClueAnalyzed == GameModel.Instance.currentCase.totalCluesEvidences)
    {
      // After a one-second delay the screen closes through HideAnalyzeClues, so OnHideAnalyzeClues
      // fires before OnFoundASuspect at the end of this block.
      ATimer.TimedFunction(1f, delegate()
      {
        this._isAnalysingOneClue = false;
        this.HideAnalyzeClues();

        // Play VO About we know who did it...
        string fn = GameModel.Instance.currentCase.killerFirstName;
        string ln = GameModel.Instance.currentCase.killerLastName;

        AudioClip[] clips = new AudioClip[10];
        int count = 0;

        // Five equally likely three-clip sequences, each splicing in the first name or both names.
        // They play on a different sound layer from the matched-all lines.
        switch (UnityEngine.Random.Range(0, 5))
        {
          case 0:
            clips[0] = ADataManager.GetAudio("Audio/VOs/109/Killing");
            clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
            clips[2] = ADataManager.GetAudio("Audio/VOs/109/will bring peace to my world");
            count += 3;
            break;
          case 1:
            clips[0] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
            clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
            clips[2] = ADataManager.GetAudio("Audio/VOs/109/what secrets are you hiding");
            count += 3;
            break;
          case 2:
            clips[0] = ADataManager.GetAudio("Audio/VOs/109/Soon");
            clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
            clips[2] = ADataManager.GetAudio("Audio/VOs/109/we will know exactly who you are");
            count += 3;
            break;
          case 3:
            clips[0] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
            clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
            clips[2] = ADataManager.GetAudio("Audio/VOs/109/No record at all");
            count += 3;
            break;
          case 4:
            clips[0] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
            clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
            clips[2] = ADataManager.GetAudio("Audio/VOs/109/Looks guilty, but looks can be deceiving");
            count += 3;
            break;
        }

        // Playback is skipped only if no case filled a slot.
        if (count != 0)
        {
          SoundManager.PlaySoundSequence(clips, count, SoundLayer.DexterExposable);
        }

        // The task text records the suspect's full name, and the alert that follows uses the same
        // names read into fn and ln.
        GameModel.Instance.SetCurrentTask(
            "After analyzing the clues and cross referencing the criminal database, I turned up the name, " + GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + "."
        );
        GameAlerts.ShowAlert("All the evidence leads to " + fn + " " + ln + ".  Now it's time to get to know " + fn + " a little better.");
        if (this.OnFoundASuspect != null)
        {
          this.OnFoundASuspect();
        }
      }
      );
    }
  }

  void PlayMatchedAllVOs()
  {
    string fn = GameModel.Instance.currentCase.killerFirstName;
    string ln = GameModel.Instance.currentCase.killerLastName;

    AudioClip[] clips = new AudioClip[10];
    int count = 0;

    // Values 0 and 1 out of 0 to 2 pick a name-based line, a two-in-three chance. Otherwise one
    // gender-specific clip plays, and any gender other than Male gets the female clip.
    if (UnityEngine.Random.Range(0, 3) < 2)
    {
      switch (UnityEngine.Random.Range(0, 3))
      {
        case 0:
          clips[0] = ADataManager.GetAudio("Audio/VOs/301/All the evidence matches the clues found at the crime scene");
          clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
          clips[2] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
          clips[3] = ADataManager.GetAudio("Audio/VOs/301/congratulations");
          count += 4;
          break;
        case 1:
          clips[0] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
          clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
          clips[2] = ADataManager.GetAudio("Audio/VOs/301/everything matches, the code of Harry has been satisfied… see you soon");
          count += 3;
          break;
        case 2:
          clips[0] = ADataManager.GetAudio("Audio/VOs/Names/" + fn);
          clips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + ln);
          clips[2] = ADataManager.GetAudio("Audio/VOs/301/is guilty the Code of Harry is satisfied, soon so will my Dark Passenger");
          count += 3;
          break;
      }
    }
    else
    {
      if (GameModel.Instance.currentCase.killerBody.gender == NPCGender.Male)
      {
        clips[0] = ADataManager.GetAudio("Audio/VOs/301/He's the one, the code has been satisfied");
        count += 1;
      }
      else
      {
        clips[0] = ADataManager.GetAudio("Audio/VOs/301/She's the one, the code has been satisfied");
        count += 1;
      }
    }

    if (count != 0)
    {
      SoundManager.PlaySoundSequence(clips, count, SoundLayer.DexterImportant);
    }
  }
  #endregion

  /// <summary>
  /// Pairs an object type with a resource name. Serializable lets Unity serialize arrays of these
  /// entries, such as suspectLocationImages.
  /// </summary>
  [Serializable]
  public class SuspectLocationObjectImage
  {
    public SuspectLocationObjectType objectType;
    public string resourceName;
  }

  /// <summary>
  /// Same shape as SuspectLocationObjectImage but keyed by clue type; used for clueLocationImages.
  /// </summary>
  [Serializable]
  public class ClueImage
  {
    public ClueType objectType;
    public string resourceName;
  }
}
