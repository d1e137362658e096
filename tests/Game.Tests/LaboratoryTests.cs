using System.Collections.Generic;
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
		for (int i = 0; i < clues.Count; i++)
			play.TapAnalyze(0).Do("wait 3.1");
		Assert.True(clues.TrueForAll((clue) => clue.analyze));

		Case found = GameModel.Instance.currentCase;
		play.WaitFor("All the evidence leads to " + found.killerFirstName + " " + found.killerLastName + ".");
		Assert.Equal(CaseState.FollowSuspect, GameModel.Instance.currentGameState);
		Assert.False(play.Shows("label \"Police Lab\""));

		play.Do("key Return", "key S 2", "wait 1");
		Assert.Equal("Game", play.LastLoad);
	}

	[Fact]
	public void AnalysePressedWhileOneRunsIsIgnored()
	{
		Play play = new Play().ToLaboratory().Do("key W 0.7", "key E");
		play.TapAnalyze(0).Do("frames 30").TapAnalyze(1).Do("frames 30");
		Assert.True(play.Shows("label \"Analyzing...\""));

		play.Do("wait 3");
		List<Clue> clues = GameModel.Instance.crimeSceneModelData.listCollectedClues;
		Assert.True(clues[0].analyze);
		Assert.False(clues[1].analyze);
		Assert.False(play.Shows("label \"Analyzing...\""));
	}
}
