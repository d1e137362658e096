/*
 * Builds a hideout case by hand, with a fixed killer and three clues of set types already
 * collected. It sets the state to GoingToSuspectLocation before loading the SuspectLocation scene.
 * CollectEvidence then picks up one object per call by finding the first enabled scene object and
 * tapping the button for its action.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SuspectLocationPlay
{
	/// <summary>
	/// Index i gives the type of the i-th clue, so the array must hold at least totalCluesEvidences
	/// entries.
	/// </summary>
	private static readonly ClueType[] _clues = { ClueType.DeadBody, ClueType.Footprint, ClueType.BloodSplatter };

	public static Play ToHideout(this Play play)
	{
		play.ToApartment();
		Case hideoutCase = new Case();
		hideoutCase.caseID = GameModelPlayerPrefs.GenerateNewCaseNumber();
		hideoutCase.killerFirstName = "Brian";
		hideoutCase.killerLastName = "Moser";
		hideoutCase.killerBody = new NPCBody();
		hideoutCase.listOfCops = new List<NPCCopType> { NPCCopType.Debra };
		hideoutCase.totalCluesEvidences = 3;
		hideoutCase.suspectLocationType = SuspectLocationType.InteriorChurchBasement;
		GameModel.Instance.currentCase = hideoutCase;
		CrimeSceneModelData crimeScene = new CrimeSceneModelData();
		crimeScene.objectsData = new CrimeSceneObjectModelData[GameModel.Instance.currentCase.totalCluesEvidences];
		GameModel.Instance.SetCrimeScene(crimeScene);
		for (int i = 0; i < crimeScene.objectsData.Length; i++)
		{
			Clue clue = new Clue(_clues[i]);
			clue.SetClue();
			// Each ClueType is cast by number to CrimeSceneObjectType, so the same number must
			// name the matching object type in both enums.
			crimeScene.objectsData[i] = new CrimeSceneObjectModelData((CrimeSceneObjectType)_clues[i], "crimeObject_" + _clues[i], Vector3.zero, Vector3.zero, Vector3.one, clue);
			GameModel.Instance.CollectNewClue(clue);
		}
		GameModel.Instance.ChangeState(CaseState.GoingToSuspectLocation);
		LoadLevelManager.LoadLevel("SuspectLocation");
		return play.Do("wait 2");
	}

	public static SuspectLocationObject evidenceAtHand
	{
		// Takes the first enabled object as the one Dexter reaches next; First throws if none is
		// enabled.
		get { return GameModel.Instance.suspectLocationModelData.objectsData.Select((o) => o.sceneObject).First((o) => o.isEnable); }
	}

	public static string Button(ActionType action)
	{
		// The array is indexed by the action's numeric value, so its order must follow
		// ActionType's declaration order. The trailing space keeps the match exact.
		return "texture btn_" + new[] { "duster", "camera", "dna", "ballistics", "pickup" }[(int)action] + " ";
	}

	public static Play CollectEvidence(this Play play, int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Return closes any alert left by the previous pick-up, W walks one second to the
			// object, and E opens the wheel.
			play.Do("key Return", "key W 1", "key E").Tap(Button(evidenceAtHand.actionType));
		}
		return play;
	}
}
