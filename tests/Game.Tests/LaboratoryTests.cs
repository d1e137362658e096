/*
 * Tests the police laboratory on both of its visits. On the first, analysing every collected clue
 * names the killer and sets FollowSuspect. On the second, each clue is paired with evidence
 * brought from the hideout. Pair locates the clue and evidence textures on screen and taps 8
 * pixels inside their top-left corners, with a pause after each tap. A third test shows that only
 * one analysis runs at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class LaboratoryTests
{
	[Fact]
	public void AnalysingEveryClueNamesTheSuspectAndSetsFollowSuspectAndTheExitLoadsGame()
	{
		Play play = new Play().ToLaboratory();
		Assert.Equal("Laboratory", play.LastLoad);
		Assert.Equal(CaseState.AnalyzingClues, GameModel.Instance.currentGameState);

		play.Do("key W 0.7").Tap("texture btn_interact").Do("frames 1");
		Assert.True(play.Shows("label \"Police Lab\""));
		List<Clue> clues = GameModel.Instance.crimeSceneModelData.listCollectedClues;
		// Taps the analyse button at index 0 once per clue, giving each analysis 3.1 s to finish.
		for (int i = 0; i < clues.Count; i++)
			play.TapAnalyze(0).Do("wait 3.1");
		Assert.True(clues.TrueForAll((clue) => clue.analyzed));

		Case found = GameModel.Instance.currentCase;
		play.WaitFor("All the evidence leads to " + found.killerFirstName + " " + found.killerLastName + ".");
		Assert.Equal(CaseState.FollowSuspect, GameModel.Instance.currentGameState);
		Assert.False(play.Shows("label \"Police Lab\""));

		play.Do("key Return", "key S 2", "wait 1");
		Assert.Equal("Game", play.LastLoad);
		play.Do("wait 1");
		Assert.Same(CityPlay.Active<SuspectManager>().Single().transform, CityPlay.compassTarget);
	}

	private static Play Pair(Play play, Clue clue, SuspectLocationObject evidence)
	{
		// The trailing space stops "clue_X" from also matching longer texture names that begin the
		// same way.
		int[] c = play.Rect("texture clue_" + clue.type + " ");
		play.Do("tap " + (c[0] + 8) + " " + (c[1] + 8), "wait 0.3");
		int[] e = play.Rect("texture evidence_" + evidence.objectType + " ");
		return play.Do("tap " + (e[0] + 8) + " " + (e[1] + 8), "wait 1");
	}

	[Fact]
	public void PairingEachClueWithItsEvidenceProvesTheKillerAndAWrongPairAsksToRetry()
	{
		// A full hideout visit comes first, so that three evidence objects are collected before
		// the laboratory is entered.
		Play play = new Play().ToHideout().WaitFor("Find evidence").CollectEvidence(3).Do("key Return").Enter(LocationType.Laboratory, "Laboratory");
		play.WaitFor("Let's see").Do("key Return", "key W 0.7", "key E");
		Assert.Equal(CaseState.MatchingEvidences, GameModel.Instance.currentGameState);
		List<Clue> clues = GameModel.Instance.crimeSceneModelData.listCollectedClues;
		List<SuspectLocationObject> evidence = GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject;

		// Pairing with evidence of another type leaves the clue unmatched and shows the retry
		// button.
		Pair(play, clues[0], evidence.First((e) => e.acceptedEvidenceType != clues[0].acceptedEvidence));
		Assert.False(clues[0].isMatched);
		play.Tap("texture police_lab_retry_btn");

		foreach (Clue clue in clues)
			Pair(play, clue, evidence.First((e) => e.acceptedEvidenceType == clue.acceptedEvidence && !e.isMatched)).Tap("texture police_lab_okay_btn");
		Assert.True(clues.TrueForAll((clue) => clue.isMatched));
		Assert.Equal(CaseState.GoingToStalkLocation, GameModel.Instance.currentGameState);
		Assert.True(play.WaitFor("You've proven that").Shows("You've proven that"));
	}

	[Fact]
	public void AnalysePressedWhileOneRunsIsIgnored()
	{
		Play play = new Play().ToLaboratory().Do("key W 0.7", "key E");
		// The second tap comes half a second into the first analysis, so it must be ignored.
		play.TapAnalyze(0).Do("frames 30").TapAnalyze(1).Do("frames 30");
		Assert.True(play.Shows("label \"Analyzing...\""));

		play.Do("wait 3");
		List<Clue> clues = GameModel.Instance.crimeSceneModelData.listCollectedClues;
		Assert.True(clues[0].analyzed);
		Assert.False(clues[1].analyzed);
		Assert.False(play.Shows("label \"Analyzing...\""));
	}
}
