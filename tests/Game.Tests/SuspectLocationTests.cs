/*
 * Tests evidence collection in the hideout built by SuspectLocationPlay.ToHideout. The evidence
 * offered follows the collected clues, a wrong action loses the perfect score, and matched flags
 * survive a save and resume. clues and evidence read their lists from GameModel.Instance on every
 * access, so they reflect a model that has been reloaded.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SuspectLocationTests
{
	private static List<Clue> clues
	{
		get { return GameModel.Instance.crimeSceneModelData.listCollectedClues; }
	}

	private static List<SuspectLocationObject> evidence
	{
		get { return GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject; }
	}

	[Fact]
	public void TheHideoutOffersEvidenceForEachClueTheWheelCollectsItAndTheExitLoadsGame()
	{
		Play play = new Play().ToHideout().WaitFor("Find evidence");
		Assert.Equal(CaseState.CollectingEvidences, GameModel.Instance.currentGameState);
		// Each hideout object must accept the evidence wanted by the clue at the same index, in
		// the same order.
		Assert.Equal(clues.Select((c) => c.acceptedEvidence), GameModel.Instance.suspectLocationModelData.objectsData.Select((o) => o.sceneObject.acceptedEvidenceType));

		play.CollectEvidence(1);
		Assert.True(play.Shows("Evidence found: 01 out of 03"));
		play.CollectEvidence(2);
		Assert.Equal(3, evidence.Count);
		Assert.True(play.Shows("That is the evidence you need"));
		Assert.Equal(CaseState.GoingToLaboratoryMatchEvidences, GameModel.Instance.currentGameState);

		play.Do("key Return", "key W 1.5", "wait 1");
		Assert.Equal("Game", play.LastLoad);
	}

	[Fact]
	public void AWrongActionAlertsAndLosesThePerfectScore()
	{
		Play play = new Play().ToHideout().WaitFor("Find evidence").Do("key Return", "key W 1", "key E");
		// Picks an action that is certain to be wrong: DNA if the right one is Pickup, Pickup
		// otherwise.
		play.Tap(SuspectLocationPlay.Button(SuspectLocationPlay.evidenceAtHand.actionType == ActionType.Pickup ? ActionType.DNA : ActionType.Pickup));
		Assert.True(play.Shows("Hmm, can't do that here. Try something else."));
		Assert.False(GameModel.Instance.currentCase.perfectSuspectLocation);
		Assert.Empty(evidence);
	}

	[Fact]
	public void ResumeReadsBackTheMatchedFlagsOfTheCluesAndTheEvidence()
	{
		Play play = new Play().ToHideout().WaitFor("Find evidence").CollectEvidence(3);
		// Matches only the first clue and one evidence object of its type before saving.
		clues[0].Match();
		evidence.First((e) => e.acceptedEvidenceType == clues[0].acceptedEvidence).Match();
		GameModel.Instance.SavePlayerPrefs();

		// Restarts on the same storage and taps Resume, the menu's second button.
		play = new Play(true, play.storage).ToMainMenu().Do("tap 92 310", "wait 2");
		Assert.Equal("SuspectLocation", play.LastLoad);
		// Only the first clue comes back matched after the reload.
		Assert.Equal(new[] { true, false, false }, clues.Select((c) => c.isMatched));
		Assert.Equal(1, evidence.Count((e) => e.isMatched));
		Assert.Equal(clues[0].acceptedEvidence, evidence.First((e) => e.isMatched).acceptedEvidenceType);
	}
}
