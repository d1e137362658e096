/*
 * Drives the crime scene through Play with key, tap and frame commands, then checks both the
 * screen text and GameModel.Instance. The main path photographs the first clue. It then moves
 * Dexter to each remaining object in turn and applies that object's own action until every clue is
 * found, and the exit returns to the city. The other tests cover a wrong action, a clue collected
 * twice, and a cop's chat window that stops Dexter's camera until it is closed. Every test starts
 * from new Play().ToCrimeScene().
 */
using UnityEngine;
using Xunit;

public class CrimeSceneTests
{
	[Fact]
	public void TheRightActionOnEachClueObjectCollectsItUntilAllAreFoundAndTheExitLoadsGame()
	{
		Play play = new Play().ToCrimeScene();
		Assert.Equal("CrimeScene", play.LastLoad);
		Assert.Contains("sound: CrimeScene", play.output);
		CrimeSceneObjectModelData[] crimeObjects = GameModel.Instance.crimeSceneModelData.objectsData;
		// The scene must hold one object per clue the case expects, or the loop below would stop
		// short of the "all found" message or run past it.
		Assert.Equal(GameModel.Instance.currentCase.totalCluesEvidences, crimeObjects.Length);

		// Walking forward 0.7 seconds reaches the first object, whose stab wound is collected by
		// taking a picture.
		play.Do("key W 0.7").Tap("texture btn_interact").Do("frames 1");
		Assert.True(play.Shows("texture inspect_menu"));
		play.Tap(CasePlay.Action(ActionType.TakePicture)).Do("frames 1");
		// The counter is zero-padded, so with 3 objects the text reads "01 out of 03". Building
		// the total as "0" + Length only matches while the total is a single digit.
		Assert.True(play.Shows("Found stab wound : 01 out of 0" + crimeObjects.Length));
		Assert.False(play.Shows("texture inspect_menu"));

		// Starts at 1 because index 0 was collected above. Each pass closes the previous alert
		// with Return, places Dexter at the object, opens the wheel with E and taps that clue's
		// action.
		for (int i = 1; i < crimeObjects.Length; i++)
			play.Do("key Return").At(crimeObjects[i].objectPosition).Do("key E").Tap(CasePlay.Action(crimeObjects[i].placedClue.actionType)).Do("frames 1");
		Assert.True(play.Shows("All of the clues here have been found."));
		Assert.Equal(CaseState.GoingToLaboratoryAnalyzeClues, GameModel.Instance.currentGameState);
		Assert.True(GameModel.Instance.currentCase.perfectCrimeScene);

		// Standing on the Exit object and waiting 2 seconds leaves for the city, with the compass
		// on the laboratory entrance.
		play.Do("key Return").At(GameObject.Find("Exit").transform.position).Do("wait 2");
		Assert.Equal("Game", play.LastLoad);
		Assert.Same(CityPlay.Entrance(LocationType.Laboratory).triggerEntrance.transform, CityPlay.compassTarget);
	}

	[Fact]
	public void AWrongActionAlertsAndLosesThePerfectCrimeSceneAndCancelClosesTheWheel()
	{
		// Pickup is the wrong action for the first object, which the first test shows needs a
		// picture.
		Play play = new Play().ToCrimeScene().Do("key W 0.7", "key E").Tap(CasePlay.Action(ActionType.Pickup)).Do("frames 1");
		Assert.True(play.Shows("\"Hmm, can't do that here. Try something else.\""));
		Assert.False(GameModel.Instance.currentCase.perfectCrimeScene);
		Assert.Empty(GameModel.Instance.crimeSceneModelData.listCollectedClues);

		// Return dismisses the alert first so that the wheel's cancel button can be tapped.
		play.Do("key Return").Tap("texture btn_cancel").Do("frames 1");
		Assert.False(play.Shows("texture inspect_menu"));
		Assert.True(ApartmentPlay.dexterCamera.canMove);
	}

	[Fact]
	public void AClueFoundTwiceSaysItWasAlreadyFound()
	{
		// Collects the first clue, closes its alert with Return, and opens the same object's wheel
		// again with E.
		Play play = new Play().ToCrimeScene().Do("key W 0.7", "key E").Tap(CasePlay.Action(ActionType.TakePicture)).Do("frames 1", "key Return", "key E");
		play.Tap(CasePlay.Action(ActionType.TakePicture)).Do("frames 1");
		Assert.True(play.Shows("\"The stab wound had already been found here.\""));
		Assert.Single(GameModel.Instance.crimeSceneModelData.listCollectedClues);
	}

	[Fact]
	public void ACopNearDexterTalksUntilOkay()
	{
		Play play = new Play().ToCrimeScene();
		// Spawned cops are named after the case's first cop type, with Unity's "(Clone)" suffix.
		NPCCop cop = GameObject.Find("cop_" + GameModel.Instance.currentCase.listOfCops[0] + "(Clone)").GetComponent<NPCCop>();
		// One unit along world forward from the cop must be close enough to bring up the chat
		// button.
		play.At(cop.transform.position + Vector3.forward);
		Assert.True(play.Shows("texture btn_chat"));

		play.Tap("texture btn_chat").Do("frames 1");
		Assert.True(play.Shows("texture chat_window") && play.Shows("label \"" + cop.npcName + "\""));
		Assert.False(ApartmentPlay.dexterCamera.canMove);

		play.Tap("texture btn_okay").Do("frames 1");
		Assert.False(play.Shows("texture chat_window"));
		Assert.True(ApartmentPlay.dexterCamera.canMove);
	}
}
