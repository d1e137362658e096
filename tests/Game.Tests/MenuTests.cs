/*
 * Drives the main menu by tapping fixed screen points for its buttons, then checks scene loads,
 * button fades and saved settings. SaveCase makes a case current and saves it into the test's
 * storage folder. Restart starts a new Play on that same folder, so the menu reads what was saved.
 * Some tests press New Game before saving cases.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The five buttons share x 92, with centres 84 pixels apart: 226, 310, 394, 478, 562.
	/// </summary>
	private const string NewGame = "tap 92 226";
	private const string Resume = "tap 92 310";
	private const string LoadGame = "tap 92 394";
	private const string Options = "tap 92 478";
	private const string Help = "tap 92 562";

	/// <summary>
	/// Each call takes a new case number, so repeated calls store separate cases rather than
	/// overwriting one.
	/// </summary>
	private static void SaveCase(string firstName, bool finished)
	{
		Case saved = new Case();
		saved.caseID = GameModelPlayerPrefs.GenerateNewCaseNumber();
		saved.killerFirstName = firstName;
		saved.killerLastName = "Doakes";
		saved.killerBody = new NPCBody();
		saved.listOfCops = new List<NPCCopType> { NPCCopType.Debra };
		saved.caseFinished = finished;
		GameModel.Instance.currentCase = saved;
		GameModel.Instance.SavePlayerPrefs();
	}

	private static Play Restart(Play play)
	{
		// Passing the old storage path carries the saved data across the restart.
		return new Play(true, play.storage).ToMainMenu();
	}

	[Fact]
	public void MainMenuButtonsFadeInWithResumeDisabledWithoutASavedCase()
	{
		// At 9.6 s the buttons are still fading in; by 11.1 s all of them are fully opaque.
		Play play = new Play().Do("wait 9.6");
		Assert.True(play.Alpha("btn_newgame") < 0.5f);

		play.Do("wait 1.5");
		foreach (string button in new[] { "btn_newgame", "btn_resume_disabled", "btn_loadgame", "btn_options", "btn_help" })
			Assert.Equal(1f, play.Alpha(button));
		Assert.False(play.Shows("btn_resume "));

		// Tapping where the disabled Resume sits must not start a load.
		play.Do(Resume, "wait 1");
		Assert.DoesNotContain("load: LoadScene", play.output);
	}

	[Fact]
	public void NewGameShowsTheLoadingScreenThenLoadsTheApartment()
	{
		Play play = new Play().ToMainMenu().Do(NewGame).WaitFor("texture Background01");
		Assert.Equal(CaseState.NotStarted, GameModel.Instance.currentGameState);
		Assert.Null(GameModel.Instance.currentCase);
		Assert.Contains("load: LoadScene", play.output);
		Assert.True(play.Shows("texture Background01"));
		// The red dots are counted loosely, so one to three of them are accepted while loading.
		Assert.InRange(play.Screen.Count((l) => l.StartsWith("texture RedDot")), 1, 3);

		play.Do("wait 1");
		Assert.Equal("DexterApartment", play.LastLoad);
	}

	[Fact]
	public void ResumeLoadsTheSavedCaseInTheSceneItWasSavedIn()
	{
		Play play = new Play().ToMainMenu().Do(NewGame, "wait 2");
		SaveCase("Brian", false);

		play = Restart(play);
		Assert.True(play.Shows("texture btn_resume "));
		play.Do(Resume, "wait 2");
		Assert.Equal("Brian", GameModel.Instance.currentCase.killerFirstName);
		Assert.Equal("DexterApartment", play.LastLoad);
	}

	[Fact]
	public void ResumeOfAFinishedCaseLoadsTheCity()
	{
		Play play = new Play().ToMainMenu();
		SaveCase("Arthur", true);

		play = Restart(play).Do(Resume, "wait 2");
		Assert.Null(GameModel.Instance.currentCase);
		Assert.Equal("Game", play.LastLoad);
	}

	[Fact]
	public void LoadGameListsUnfinishedCasesAndLoadsTheOneTappedTwice()
	{
		Play play = new Play().ToMainMenu().Do(NewGame, "wait 2");
		SaveCase("Brian", false);
		// The finished case between the two unfinished ones must not be listed.
		SaveCase("Arthur", true);
		SaveCase("Lila", false);

		play = Restart(play).Do(LoadGame, "wait 1");
		Assert.True(play.Shows(" Brian Doakes "));
		Assert.True(play.Shows(" Lila Doakes "));
		Assert.False(play.Shows("Arthur"));
		// Two filled slots plus five empty ones means the list shows seven slots.
		Assert.Equal(5, play.Screen.Count((l) => l.Contains("Empty save game slot.")));

		// Aims five pixels below the top of Lila's row. The first tap only selects the row and the
		// second one loads it.
		string tapLila = "tap 500 " + (play.Rect("Lila Doakes")[1] + 5);
		play.Do(tapLila, "wait 0.5");
		Assert.DoesNotContain("load: LoadScene", play.output);
		play.Do(tapLila, "wait 2");
		Assert.Equal("Lila", GameModel.Instance.currentCase.killerFirstName);
		Assert.Equal("DexterApartment", play.LastLoad);
	}

	[Fact]
	public void LoadGameCloseReturnsToTheMainScreen()
	{
		Play play = new Play().ToMainMenu().Do(LoadGame, "wait 1");
		Assert.True(play.Shows("texture menu_loadgame_bg"));
		play.Tap("texture btn_exit_sm").Do("wait 2");
		Assert.False(play.Shows("menu_loadgame_bg"));
		Assert.Equal(1f, play.Alpha("btn_newgame"));
	}

	[Fact]
	public void AnOptionChangedSurvivesARestart()
	{
		Play play = new Play().ToMainMenu().Do(Options, "wait 1");
		// One tap on each option moves it on: music drops from 100% to 75%, and drive type changes
		// from Accelerometer to DirectionalPad.
		play.Tap("Music volume: 100%").Tap("Drive type: Accelerometer").Do("wait 0.1");
		Assert.True(play.Shows("Music volume: 75%"));
		play.Tap("texture btn_exit_sm").Do("wait 1");
		Assert.False(play.Shows("Music volume"));

		play = Restart(play).Do(Options, "wait 1");
		Assert.True(play.Shows("Music volume: 75%"));
		Assert.True(play.Shows("Drive type: DirectionalPad"));
		// The music volume is stored as a fraction from 0 to 1.
		Assert.Equal(0.75f, GameModelPlayerPrefs.GetSoundLayer((int)SoundLayer.BackgroundMusic));
	}

	[Fact]
	public void HelpSpringsInAndItsCloseSlidesItOut()
	{
		Play play = new Play().ToMainMenu().Do(Help).WaitFor("texture helpscreen").Do("wait 0.1");
		int[] moving = play.Rect("texture helpscreen");
		play.Do("wait 0.6");
		int[] still = play.Rect("texture helpscreen");
		// Mid-animation the screen sits lower, so its top coordinate is larger than at rest.
		Assert.True(moving[1] > still[1]);
		// At rest the 560-pixel-tall help screen is centred in 768 pixels, so its top is at 104.
		Assert.Equal((768 - 560) / 2, still[1]);

		play.Tap("texture btn_exit_sm").Do("wait 0.2");
		Assert.True(play.Rect("texture helpscreen")[1] > still[1]);
		play.Do("wait 0.5");
		Assert.False(play.Shows("helpscreen"));
	}
}
