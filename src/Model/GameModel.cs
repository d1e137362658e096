/*
 * Lazily created singleton for session state: the active case, current state and location,
 * per-scene model data, car placement and unlocks. Persistence goes through GameModelPlayerPrefs
 * and PlayerPrefs. Saved cases are looked up by id, finished ones feed the score and perfect-run
 * counts, and weapon and treasure unlocks are mirrored in memory. InitializePlayerPrefsData must
 * run before TreasureFound, which builds on the loaded treasure array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameModel
{
	private static GameModel _instance;

	public static GameModel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameModel();
			}
			return _instance;
		}
	}

	#region Variables
	public CaseState currentGameState;
	public LocationType currentGameLocation;
	public Case currentCase;

	public CrimeSceneModelData crimeSceneModelData;
	public SuspectLocationModelData suspectLocationModelData;
	public StalkLocationModelData stalkLocationModelData;

	public DexterCar currentDexterCar;
	public Vector3 currentCarPosition;
	public Vector3 currentCarRotation;
	public CarSoundType carSoundType;

	public Vector3 currentMarkFollowPos;
	public Vector3 nextLocationExitPos;
	public Vector3 nextLocationExitRot;

	public List<WeaponKillRoomType> listUnlockedWeapons;
	public int[] treasureFoundIDs;

	public bool justKilled;
	public bool isFollowingSuspect;
	#endregion

	#region Game
	public void InitializePlayerPrefsData()
	{
		LoadUnlockedWeapons();
		treasureFoundIDs = GameModelPlayerPrefs.GetTreasuresFoundID().ToArray();
	}

	public void SavePlayerPrefs()
	{
		// Nothing is saved when no case is active.
		if (currentCase != null)
		{
			GameModelPlayerPrefs.SaveCase(currentCase);
		}
	}

	public void SetNewGame()
	{
		// Resets case, state, location, car placement and the kill flag; the chosen car, unlocks
		// and treasures are kept.
		ClearCase();
		currentGameState = CaseState.NotStarted;
		currentGameLocation = LocationType.DexterApartment;
		currentCarPosition = Vector3.zero;
		currentCarRotation = Vector3.zero;
		justKilled = false;
	}
	#endregion

	#region Case
	public void GenerateNewCase()
	{
		ClearCase();
		currentCase = new Case();
		currentCase.GenerateACase();
	}

	public Case GetSavedCase(int caseID)
	{
		// A case counts as saved only if its timestamp key exists; id 3 checks
		// "CASEID_3_DATE_TIME".
		string dateKey = "CASEID_" + caseID + "_DATE_TIME";
		if (!PlayerPrefs.HasKey(dateKey))
		{
			return null;
		}

		Case savedCase = GameModelPlayerPrefs.GetCaseData(caseID);
		// The timestamp is attached so GetCurrentCase can pick the most recent save.
		savedCase.savedDateTime = DateTime.Parse(PlayerPrefs.GetString(dateKey));
		return savedCase;
	}

	public Case[] GetListOfSavedCases()
	{
		List<Case> cases = new List<Case>();
		// Ids run from 0 to the saved total minus one; ids without a timestamp are skipped, so the
		// result can be shorter than the total.
		for (int i = 0; i < GameModelPlayerPrefs.GetTotalOfSavedCases(); i++)
		{
			Case savedCase = GetSavedCase(i);
			if (savedCase != null)
			{
				cases.Add(savedCase);
			}
		}
		return cases.ToArray();
	}

	public List<Case> GetListOfSavedFinishedCases()
	{
		List<Case> cases = new List<Case>();
		foreach (Case savedCase in GetListOfSavedCases())
		{
			if (savedCase.caseFinished)
			{
				cases.Add(savedCase);
			}
		}
		return cases;
	}

	public Case GetCurrentCase()
	{
		Case lastCase = null;
		foreach (Case savedCase in GetListOfSavedCases())
		{
			// The latest save wins; on equal timestamps the higher id wins because of >=. With no
			// saves the result is null.
			if (lastCase == null || savedCase.savedDateTime >= lastCase.savedDateTime)
			{
				lastCase = savedCase;
			}
		}
		return lastCase;
	}

	public void LoadCase(int caseID)
	{
		// ClearCase nulls currentCase, so the two lines after the load depend on LoadCaseData
		// setting it again.
		ClearCase();
		GameModelPlayerPrefs.LoadCaseData(caseID);
		currentGameState = currentCase.savedGameState;
		currentGameLocation = currentCase.savedGameLocation;
	}

	public void SetFinishedCase()
	{
		// Needs an active case: marks it finished, saves it, adds one to the finished-case count,
		// then calls SetNewDifficulty.
		currentCase.caseFinished = true;
		GameModelPlayerPrefs.SaveCase(currentCase);
		GameModelPlayerPrefs.SetNumberOfFinishedCases(GameModelPlayerPrefs.GerNumberOfFinishedCases() + 1);
		GameModelPlayerPrefs.SetNewDifficulty();
	}

	public void EndCase()
	{
		ClearCase();
	}

	public void ChangeState(CaseState state)
	{
		currentGameState = state;
	}

	public void SetCurrentTask(string task)
	{
		if (currentCase != null)
		{
			// The same text becomes both the current task and the case info.
			currentCase.SetCurrentTask(task);
			currentCase.SetCaseInfo(task);
		}
	}

	public void SetLocation(LocationType location)
	{
		currentGameLocation = location;
	}

	private void ClearCase()
	{
		// Only case data is cleared; state and location are left to the caller.
		currentCase = null;
		crimeSceneModelData = null;
		suspectLocationModelData = null;
		stalkLocationModelData = null;
		isFollowingSuspect = false;
	}
	#endregion

	#region Scenes
	public void SetCrimeScene(CrimeSceneModelData crimeSceneModelData)
	{
		this.crimeSceneModelData = crimeSceneModelData;
	}

	public void SetSuspectLocationScene(SuspectLocationModelData suspectLocationModelData)
	{
		this.suspectLocationModelData = suspectLocationModelData;
	}

	public void SetStalkLocation(StalkLocationModelData stalkLocationModelData)
	{
		this.stalkLocationModelData = stalkLocationModelData;
	}

	public void CollectNewClue(Clue clue)
	{
		// SetCrimeScene must have been called first, or this throws.
		crimeSceneModelData.CollectClue(clue);
	}

	public void CollectNewEvidence(SuspectLocationObject evidence)
	{
		// SetSuspectLocationScene must have been called first.
		suspectLocationModelData.CollectEvidenceObject(evidence);
	}
	#endregion

	#region Unlockables
	public void SetCurrentDexterCar(DexterCar car)
	{
		currentDexterCar = car;
	}

	public int GetNumberUnlockedCars()
	{
		// One car, plus one for every four finished cases, up to the cap: 9 finished cases give 1
		// + 2 = 3.
		return Math.Min(1 + GameModelPlayerPrefs.GerNumberOfFinishedCases() / 4, GameModelPlayerPrefs.MAX_NUMBER_OF_UNLOCKED_CARS);
	}

	public void UnlockNewWeapon()
	{
		int unlocked = GameModelPlayerPrefs.GetNumberOfUnlockedWeapons();
		// The count never exceeds the number of weapon types; the list is reloaded either way.
		if (unlocked < Enum.GetValues(typeof(WeaponKillRoomType)).Length)
		{
			GameModelPlayerPrefs.SetNumberOfUnlockedWeapons(unlocked + 1);
		}
		LoadUnlockedWeapons();
	}

	private void LoadUnlockedWeapons()
	{
		int unlocked = Math.Min(GameModelPlayerPrefs.GetNumberOfUnlockedWeapons(), Enum.GetValues(typeof(WeaponKillRoomType)).Length);
		listUnlockedWeapons = new List<WeaponKillRoomType>();
		for (int i = 0; i < unlocked; i++)
		{
			// Weapons unlock in enum order: a count of 2 yields the values cast from 0 and 1.
			listUnlockedWeapons.Add((WeaponKillRoomType)i);
		}
	}

	public void TreasureFound(int treasureID)
	{
		// Duplicate ids are ignored, and the whole array is saved on every call.
		List<int> ids = new List<int>(treasureFoundIDs);
		if (!ids.Contains(treasureID))
		{
			ids.Add(treasureID);
		}
		treasureFoundIDs = ids.ToArray();
		GameModelPlayerPrefs.SetTreasuresFoundID(treasureFoundIDs);
	}
	#endregion

	#region Score
	public void RegisterPerfectDrivingFail()
	{
		// With no active case the failure is ignored.
		if (currentCase != null)
		{
			currentCase.perfectDriving = false;
		}
	}

	public void RegisterPerfectCrimeSceneFail()
	{
		if (currentCase != null)
		{
			currentCase.perfectCrimeScene = false;
		}
	}

	public void RegisterPerfectSuspectLocationFail()
	{
		if (currentCase != null)
		{
			currentCase.perfectSuspectLocation = false;
		}
	}

	public void RegisterPerfectStalkFail()
	{
		if (currentCase != null)
		{
			currentCase.perfectStalk = false;
		}
	}

	public void RegisterPerfectKillFail()
	{
		if (currentCase != null)
		{
			currentCase.perfectKill = false;
		}
	}

	public int GetTotalScore()
	{
		int score = 0;
		// Only finished saved cases count, and each call re-reads every save from PlayerPrefs.
		foreach (Case finishedCase in GetListOfSavedFinishedCases())
		{
			score += finishedCase.caseScore;
		}
		return score;
	}

	public int GetPerfectKills()
	{
		// Each of these counts the finished saved cases that kept the given perfect flag.
		return GetListOfSavedFinishedCases().FindAll(c => c.perfectKill).Count;
	}

	public int GetPerfectCrimeScene()
	{
		return GetListOfSavedFinishedCases().FindAll(c => c.perfectCrimeScene).Count;
	}

	public int GetPerfectDriving()
	{
		return GetListOfSavedFinishedCases().FindAll(c => c.perfectDriving).Count;
	}

	public int GetPerfectStalk()
	{
		return GetListOfSavedFinishedCases().FindAll(c => c.perfectStalk).Count;
	}

	public int GetPerfectSuspectLocation()
	{
		return GetListOfSavedFinishedCases().FindAll(c => c.perfectSuspectLocation).Count;
	}
	#endregion
}
