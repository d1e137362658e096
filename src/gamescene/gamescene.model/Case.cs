using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data for one generated case: the killer, locations, cops and score flags, plus what is saved
/// with it.
/// </summary>
public class Case
{
    /// <summary>
    /// Base points for finishing a case. The perfect bonuses below are added to it only when the
    /// score is read.
    /// </summary>
    public const int DefaultCaseCompletionPoints = 1000;
    public const int PerfectKillBonusPoints = 200;
    public const int PerfectCrimeSceneBonusPoints = 100;
    public const int PerfectDrivingBonusPoints = 200;
    public const int PerfectStalkBonusPoints = 100;
    public const int PerfectSuspectLocationBonusPoints = 100;

    /// <summary>
    /// Is the game case finished?
    /// </summary>
    private bool _caseFinished = false;

    /// <summary>
    /// Number of the case, increases when Dexter completes a task
    /// </summary>
    private int _caseID;

    /// <summary>
    /// First Name of the killer
    /// </summary>
    private string _killerFirstName;

    /// <summary>
    /// Last name of the killer (most of the times killer and second victim)
    /// </summary>
    private string _killerLastName;

    /// <summary>
    /// Difficulty of the case, based on case and game progress
    /// </summary>
    private float _difficulty;

    /// <summary>
    /// Number of clues/evidences
    /// </summary>
    private int _totalCluesEvidences;

    /// <summary>
    /// Case score, calculated based on Dexter execution
    /// </summary>
    private int _caseScore = DefaultCaseCompletionPoints;

    /// <summary>
    /// Dexter didn't use hesitation on killing actions?
    /// </summary>
    private bool _perfectKill = true;

    /// <summary>
    /// Dexter didn't use hesitation and out of viewport action on crime scene?
    /// </summary>
    private bool _perfectCrimeScene = true;

    /// <summary>
    /// Dexter got 100% on driving the car (not using the blood stain or block detectives on dex colider)
    /// </summary>
    private bool _perfectDriving = true;

    /// <summary>
    /// Dexter didn't use hesitation and out of viewport action on stalk location?
    /// </summary>
    private bool _perfectStalk = true;

    /// <summary>
    /// Dexter didn't use hesitation and out of viewport action on suspect location?
    /// </summary>
    private bool _perfectSuspectLocation = true;

    /// <summary>
    /// Type of the crime scene location
    /// </summary>
    private CrimeSceneType _crimeSceneLocationType;

    /// <summary>
    /// Type of the suspect location
    /// </summary>
    private SuspectLocationType _suspectLocationType;

    /// <summary>
    /// Type of the stalk location
    /// </summary>
    private StalkLocationType _stalkLocationType;

    /// <summary>
    /// Type of the killing and stalk location
    /// </summary>
    private KillRoomType _killRoomType;

    /// <summary>
    /// Number of guards in the killing and stalk location
    /// </summary>
    private int _numberOfGuards;

    /// <summary>
    /// Null until GenerateACase or the setter assigns it.
    /// </summary>
    private List<NPCCopType> _listOfCops;

    /// <summary>
    /// The killer body for killing and stalking action
    /// </summary>
    private NPCBody _killerBody;

    #region Save

    /// <summary>
    /// DateTime when the game was last saved
    /// </summary>
    private DateTime _savedDateTime;

    /// <summary>
    /// Game State when the game was last saved
    /// </summary>
    private CaseState _savedGameState;

    /// <summary>
    /// The game location when the game was last saved
    /// </summary>
    private LocationType _savedGameLocation;

    /// <summary>
    /// Last loaded scene
    /// </summary>
    private string _lastLoadedLevel;

    /// <summary>
    /// Text for case info on map that syncs with pause menu
    /// </summary>
    private string _caseInfo;

    /// <summary>
    /// Text for current task displayed on pause menu
    /// </summary>
    private string _currentTask;

    #endregion

    /// <summary>
    /// Crime Scene entrance position relative of the crime scene location
    /// </summary>
    Vector3 _crimeSceneEntranceLocation = new Vector3();

    /// <summary>
    /// Crime Scene entrance rotation relative of the crime scene location
    /// </summary>
    Vector3 _crimeSceneEntranceRotation = new Vector3();

    /// <summary>
    /// Stalk entrance position relative of the stalk location
    /// </summary>
    Vector3 _stalkEntranceLocation = new Vector3();

    /// <summary>
    /// Stalk entrance rotation relative of the stalk location
    /// </summary>
    Vector3 _stalkEntranceRotation = new Vector3();

    #region Properties

    #region  Calculated Properties

    /// <summary>
    /// Reads 0 until caseFinished is set.
    /// </summary>
    public int caseScore
    {
        get
        {
            if (_caseFinished)
            {

                // Bonuses are added on read and never stored. From the base of 1000 with all five
                // flags true, the total is 1000 + 200 + 100 + 200 + 100 + 100 = 1700.
                int _score = _caseScore;

                if (perfectKill)
                    _score += PerfectKillBonusPoints;

                if (perfectCrimeScene)
                    _score += PerfectCrimeSceneBonusPoints;

                if (perfectDriving)
                    _score += PerfectDrivingBonusPoints;

                if (perfectStalk)
                    _score += PerfectStalkBonusPoints;

                if (perfectSuspectLocation)
                    _score += PerfectSuspectLocationBonusPoints;

                return _score;
            }
            else
                return 0;

        }
    }

    /// <summary>
    /// The perfect flags start true, so a bonus is lost only when its flag is cleared.
    /// </summary>
    public bool perfectKill
    {
        get { return _perfectKill; }
        set { _perfectKill = value; }
    }

    public bool perfectCrimeScene
    {
        get { return _perfectCrimeScene; }
        set { _perfectCrimeScene = value; }
    }

    public bool perfectDriving
    {
        get { return _perfectDriving; }
        set { _perfectDriving = value; }
    }

    public bool perfectStalk
    {
        get { return _perfectStalk; }
        set { _perfectStalk = value; }
    }

    public bool perfectSuspectLocation
    {
        get { return _perfectSuspectLocation; }
        set { _perfectSuspectLocation = value; }
    }


    /// <summary>
    /// A zero vector counts as unset and is replaced from LocationEntranceTransformManager on read,
    /// so a stored zero never survives a read. The same rule holds for the other three entrance
    /// properties.
    /// </summary>
    public Vector3 stalkEntranceRotation
    {
        get
        {
            if (_stalkEntranceRotation == new Vector3())
                _stalkEntranceRotation = LocationEntranceTransformManager.GetStalkEntranceRotation();

            return _stalkEntranceRotation;
        }
        set { _stalkEntranceRotation = value; }
    }

    public Vector3 stalkEntranceLocation
    {
        get
        {
            if (_stalkEntranceLocation == new Vector3())
                _stalkEntranceLocation = LocationEntranceTransformManager.GetStalkEntrancePosition();
            return _stalkEntranceLocation;
        }
        set { _stalkEntranceLocation = value; }
    }


    public Vector3 crimeSceneEntranceRotation
    {
        get
        {
            if (_crimeSceneEntranceRotation == new Vector3())
                _crimeSceneEntranceRotation = LocationEntranceTransformManager.GetCrimeSceneEntraceRotation();

            return _crimeSceneEntranceRotation;
        }
        set { _crimeSceneEntranceRotation = value; }
    }

    public Vector3 crimeSceneEntranceLocation
    {
        get
        {
            if (_crimeSceneEntranceLocation == new Vector3())
                _crimeSceneEntranceLocation = LocationEntranceTransformManager.GetCrimeSceneEntracePosition();

            return _crimeSceneEntranceLocation;
        }
        set { _crimeSceneEntranceLocation = value; }
    }
    #endregion


    public bool caseFinished
    {
        get { return _caseFinished; }
        set { _caseFinished = value; }
    }

    public int caseID
    {
        get { return _caseID; }
        set { _caseID = value; }
    }

    public string killerFirstName
    {
        get { return _killerFirstName; }
        set { _killerFirstName = value; }
    }

    public string killerLastName
    {
        get { return _killerLastName; }
        set { _killerLastName = value; }
    }

    /// <summary>
    /// Alias of killerLastName; both read and write the same field.
    /// </summary>
    public string killerSecondName
    {
        get { return _killerLastName; }
        set { _killerLastName = value; }
    }

    public float difficulty
    {
        get { return _difficulty; }
        set { _difficulty = value; }
    }

    public int totalCluesEvidences
    {
        get { return _totalCluesEvidences; }
        set { _totalCluesEvidences = value; }
    }

    public CrimeSceneType crimeSceneLocationType
    {
        get { return _crimeSceneLocationType; }
        set { _crimeSceneLocationType = value; }
    }

    public SuspectLocationType suspectLocationType
    {
        get { return _suspectLocationType; }
        set { _suspectLocationType = value; }
    }

    public StalkLocationType stalkLocationType
    {
        get { return _stalkLocationType; }
        set { _stalkLocationType = value; }
    }

    public KillRoomType killRoomType
    {
        get { return _killRoomType; }
        set { _killRoomType = value; }
    }

    public int numberOfGuards
    {
        get { return _numberOfGuards; }
        set { _numberOfGuards = value; }
    }

    public List<NPCCopType> listOfCops
    {
        get { return _listOfCops; }
        set { _listOfCops = value; }
    }

    public NPCBody killerBody
    {
        get { return _killerBody; }
        set { _killerBody = value; }
    }

    #region Saving Properties

    public DateTime savedDateTime
    {
        get { return _savedDateTime; }
        set { _savedDateTime = value; }
    }

    public CaseState savedGameState
    {
        get { return _savedGameState; }
        set { _savedGameState = value; }
    }

    public LocationType savedGameLocation
    {
        get { return _savedGameLocation; }
        set { _savedGameLocation = value; }
    }

    public string lastLoadedLevel
    {
        get { return _lastLoadedLevel; }
        set { _lastLoadedLevel = value; }
    }

    /// <summary>
    /// Not used - processed text second day played
    /// </summary>
    public string lastPlayedDay
    {

        // Formats as a two-digit month, a two-digit day and the full year, separated by slashes.
        get { return string.Format("{0:00}", _savedDateTime.Month) + "/" + string.Format("{0:00}", _savedDateTime.Day) + "/" + _savedDateTime.Year.ToString(); }
    }

    /// <summary>
    /// Not used - processed text second time played
    /// </summary>
    public string lastPlayedTime
    {

        // Hours and minutes, two digits each, on a 24-hour clock.
        get { return string.Format("{0:00}", _savedDateTime.TimeOfDay.Hours) + ":" + string.Format("{0:00}", _savedDateTime.TimeOfDay.Minutes); }
    }

    #endregion

    /// <summary>
    /// Text for displaying on the pause menu the main case info
    /// </summary>
    public string caseInfo
    {
        get { return _caseInfo; }
    }

    /// <summary>
    /// Text for displaying on the pause menu the current smallest task
    /// </summary>
    public string currentTask
    {

        get { return _currentTask; }
    }


    #endregion

    /// <summary>
    /// Generate a new case
    /// </summary>
    public void GenerateACase()
    {
        // caseID must be set first, because each Select*Location below looks up the saved case
        // with caseID - 1.
        _caseID = GameModelPlayerPrefs.GenerateNewCaseNumber();
        _killerFirstName = CaseGenerator.Instance.GenerateEnemyFirstName();
        _killerLastName = CaseGenerator.Instance.GenerateEnemyLastName();
        _difficulty = GameModelPlayerPrefs.GetCurrentDifficulty();
        // Integer Range excludes the upper bound, so this yields 2 or 3.
        _totalCluesEvidences = UnityEngine.Random.Range(2, 4);
        _numberOfGuards = 3;
        GenerateCops();
        SelectCrimeSceneLocation();
        SelectSuspectLocation();
        SelectStalkLocation();
        // The guard count and kill room are the same for every case.
        _killRoomType = KillRoomType.CemeteryRoom;

                // The list holds only Male, so the killer body is always male.
                List<NPCGender> genders = new List<NPCGender>();
                genders.Add(NPCGender.Male);
                _killerBody = CaseGenerator.Instance.GenerateNPCBody(AUtilities.GetRandom(genders) );
    }
         
    /// <summary>
    /// Picks 1 or 2 distinct cop types. This assumes NPCCopType values run from 0 to count - 1 and
    /// that there are at least two of them, since each pick is removed from the pool.
    /// </summary>
    private void GenerateCops()
    {
        List<NPCCopType> _cops = new List<NPCCopType>();


        for (int i = 0; i < Enum.GetNames(typeof(NPCCopType)).Length; i++)
        {
            _cops.Add((NPCCopType)i);
        }

        int numOfCops = UnityEngine.Random.Range(1, 3);

        _listOfCops = new List<NPCCopType>();
        for (int i = 0; i < numOfCops; i++)
        {
            NPCCopType generatedCop = _cops[UnityEngine.Random.Range(0, _cops.Count)];
            _listOfCops.Add(generatedCop);
            // Removing the pick keeps the same cop type from being chosen twice.
            _cops.Remove(generatedCop);
        }
    }

    /// <summary>
    /// Selects a crime scene location, then check on previous case for a different location
    /// </summary>
    private void SelectCrimeSceneLocation()
    {

        List<CrimeSceneType> crimeSceneTypes = new List<CrimeSceneType>();
        crimeSceneTypes.Add(CrimeSceneType.InteriorApartment);
        crimeSceneTypes.Add(CrimeSceneType.InteriorWarehouse);
        crimeSceneTypes.Add(CrimeSceneType.InteriorRunDownApartment);
        crimeSceneTypes.Add(CrimeSceneType.BaskteballArena);
        crimeSceneTypes.Add(CrimeSceneType.InteriorLuxuryApartment);
        crimeSceneTypes.Add(CrimeSceneType.Warehouse);

        // Avoids repeating the previous case's crime scene. This is skipped for case 0 and when
        // that case is not saved, which leaves all six options. Count > 1 keeps at least one
        // option after the removal.
        if (crimeSceneTypes.Count > 1 && _caseID > 0)
        {
            Case _lastCase = GameModel.Instance.GetSavedCase(_caseID - 1);

            if (_lastCase != null)
            {
                if (crimeSceneTypes.Contains(_lastCase.crimeSceneLocationType))
                    crimeSceneTypes.Remove(_lastCase.crimeSceneLocationType);
            }
        }

        // Random.Range with ints excludes the upper bound, so the index is always valid.
        _crimeSceneLocationType = crimeSceneTypes[UnityEngine.Random.Range(0, crimeSceneTypes.Count)];
    }

    /// <summary>
    /// Selects a suspect location, then check on previous case for a different location
    /// </summary>
    private void SelectSuspectLocation()
    {
        List<SuspectLocationType> suspectLocationTypes = new List<SuspectLocationType>();

        suspectLocationTypes.Add(SuspectLocationType.InteriorChurchBasement);
        suspectLocationTypes.Add(SuspectLocationType.InteriorTruckKillerApartment);
        suspectLocationTypes.Add(SuspectLocationType.InteriorTravisApartment);
        suspectLocationTypes.Add(SuspectLocationType.InteriorAbandonedBoxingGim);
        suspectLocationTypes.Add(SuspectLocationType.Aquarium);

        // The previous suspect location is excluded the same way, which leaves four of the five
        // when that case is saved.
        if (suspectLocationTypes.Count > 1 && _caseID > 0)
        {
            Case _lastCase = GameModel.Instance.GetSavedCase(_caseID - 1);

            if (_lastCase != null)
            {
                if (suspectLocationTypes.Contains(_lastCase.suspectLocationType))
                    suspectLocationTypes.Remove(_lastCase.suspectLocationType);
            }
        }

        _suspectLocationType = suspectLocationTypes[UnityEngine.Random.Range(0, suspectLocationTypes.Count)];
    }

    /// <summary>
    /// Selects a stalk location, then check on previous case for a different location
    /// </summary>
    private void SelectStalkLocation()
    {
        System.Collections.Generic.List<StalkLocationType> stalkLocationTypes = new System.Collections.Generic.List<StalkLocationType>();

        stalkLocationTypes.Add(StalkLocationType.Club);
        stalkLocationTypes.Add(StalkLocationType.Bank);
        stalkLocationTypes.Add(StalkLocationType.CubanRestaurant);

        // Same rule as the crime scene: the previous case's stalk location is dropped, which
        // leaves two of the three.
        if (stalkLocationTypes.Count > 1 && _caseID > 0)
        {
            Case _lastCase = GameModel.Instance.GetSavedCase(_caseID - 1);

            if (_lastCase != null)
            {
                if (stalkLocationTypes.Contains(_lastCase.stalkLocationType))
                    stalkLocationTypes.Remove(_lastCase.stalkLocationType);
            }
        }

        _stalkLocationType = stalkLocationTypes[UnityEngine.Random.Range(0, stalkLocationTypes.Count)];

        // In the editor, an open stalk scene overrides the random pick; any other scene name keeps
        // the pick.
        if (Application.isEditor)
        {
            switch (Application.loadedLevelName)
            {
                case "StalkLocation_Club":
                    _stalkLocationType = StalkLocationType.Club;
                    break;
                case "StalkLocation_Bank":
                    _stalkLocationType = StalkLocationType.Bank;
                    break;
                case "StalkLocation_CubanRestaurant":
                    _stalkLocationType = StalkLocationType.CubanRestaurant;
                    break;
            }
        }
    }

    /// <summary>
    /// Text that describes the case that is displayed on the pause menu
    /// </summary>
    public void SetCaseInfo(string text)
    {
        _caseInfo = text;
        _caseInfo = "A murder was discovered involving " + 2 + " victims. The current suspect is " + killerFirstName + " " + killerLastName + ".";
    }

    /// <summary>
    /// Text that describes the current smallest task that is displayed on the Pause menu
    /// </summary>
    /// <param name="text"></param>
    public void SetCurrentTask(string text)
    {
        _currentTask = text;
	}
}
