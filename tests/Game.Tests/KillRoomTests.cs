/*
 * Plays the kill-room ending through StalkPlay.ToKillRoom and Kill, then checks what the finished
 * case writes to PlayerPrefs. The first test finishes a case with only the knife placed, returns
 * to the city and waits for the next call. The second test saves two finished cases first, so this
 * kill raises UNLOCKED_WEAPONS to 2 and the machete appears when the room is loaded again.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class KillRoomTests
{
	[Fact]
	public void TheKillWithAnUnlockedWeaponFinishesTheCaseAndLoadsTheCity()
	{
		Play play = new Play().ToKillRoom();
		Assert.NotNull(GameObject.Find("Knife(Clone)"));
		Assert.Null(GameObject.Find("Machete(Clone)"));
		int caseID = GameModel.Instance.currentCase.caseID;

		play.Kill();
		Assert.Equal(WeaponKillRoomType.Knife, DexterManager.instance.currentWeapon.type);
		Assert.True(play.Shows("-  Case Update  -"));

		play.Tap("texture btn_exit_sm").Do("wait 2");
		Assert.Equal("Game", play.LastLoad);
		Assert.Equal(1, PlayerPrefs.GetInt("CASEID_" + caseID + "_FINISHED"));
		Assert.Equal(1, PlayerPrefs.GetInt("FINISHED_CASES"));
		Assert.Equal(1, PlayerPrefs.GetInt("UNLOCKED_WEAPONS"));
		Assert.Null(GameModel.Instance.currentCase);
		Assert.Equal(CaseState.WaitingACall, GameModel.Instance.currentGameState);
		// Dexter returns to the city at the exit position that ToKillRoom stored in
		// nextLocationExitPos.
		Assert.InRange(Vector3.Distance(new Vector3(40f, 0f, 12f), DexterManager.instance.transform.position), 0f, 0.1f);
		// Waits out the gap before the next call; each WaitFor polls for up to 600 frames.
		play.Do("wait 14").WaitFor("Calling...").WaitFor("Calling...");
		Assert.True(play.Shows("Calling..."));
	}

	[Fact]
	public void ReturnClosingTheKillAlertAfterTwoFinishedCasesUnlocksTheMachete()
	{
		Play play = new Play();
		// Two finished cases are written straight to storage before the kill.
		for (int i = 0; i < 2; i++)
			GameModelPlayerPrefs.SaveCase(new Case { caseID = GameModelPlayerPrefs.GenerateNewCaseNumber(), caseFinished = true, killerBody = new NPCBody(), listOfCops = new List<NPCCopType> { NPCCopType.Angel } });
		play.ToKillRoom().Kill().Do("key Return", "wait 2");
		Assert.Equal("Game", play.LastLoad);
		Assert.Equal(2, PlayerPrefs.GetInt("UNLOCKED_WEAPONS"));

		// Loading the room again shows whether the second weapon is now placed.
		LoadLevelManager.LoadLevel("KillRoom");
		play.Until(() => play.LastLoad == "KillRoom").Do("frames 1");
		Assert.NotNull(GameObject.Find("Machete(Clone)"));
	}
}
