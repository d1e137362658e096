/*
 * Plays the apartment scene through scripted commands and checks the scene load and music,
 * keyboard and touch movement, the jump, step-up and ladder triggers, alerts that lock the camera,
 * the pause and profile menus, and the music and voice volumes. Each test builds its own Play,
 * drives it with Do, Tap and WaitFor, and then reads game singletons and the Play's screen lines
 * and output. Movement is measured as Dexter's displacement dotted with a flattened camera axis,
 * so only travel along that axis counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ApartmentTests
{
	/// <summary>
	/// The vertical part is dropped before normalizing, so a camera that tilts down still gives a
	/// unit direction along the floor.
	/// </summary>
	private static Vector3 Flat(Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z).normalized;
	}

	[Fact]
	public void NewGameWelcomesDexterToTheMusicAndTheExitLoadsGame()
	{
		Play play = new Play().ToApartment();
		Assert.Equal("DexterApartment", play.LastLoad);
		Assert.Contains("sound: Apartment", play.output);

		// Return dismisses the welcome text, and 1.2 of W does not yet reach the exit; 0.5 more of
		// W and a wait of 1 then load Game.
		play.WaitFor("Welcome to Miami").Do("key Return", "key W 1.2");
		Assert.Equal("DexterApartment", play.LastLoad);

		play.Do("key W 0.5", "wait 1");
		Assert.Equal("Game", play.LastLoad);
	}

	[Fact]
	public void KeysWalkRunAndSneakDexterAlongTheCamera()
	{
		Play play = new Play().ToApartment().WaitFor("Welcome to Miami").Do("key Return");
		Transform camera = ApartmentPlay.dexterCamera.currentCamera.transform;
		Vector3 forward = Flat(camera.forward), right = Flat(camera.right);
		Vector3 at = ApartmentPlay.dexter.transform.position;

		// The bounds imply speeds: 1.4–1.6 in 0.5 is about 3 a second walking, 3.0–3.3 with
		// LeftShift is about 6.3 running, and 1.1–1.3 with LeftControl is about 2.4 sneaking.
		play.Do("key W 0.5");
		Vector3 walked = ApartmentPlay.dexter.transform.position - at;
		Assert.InRange(Vector3.Dot(walked, forward), 1.4f, 1.6f);

		at = ApartmentPlay.dexter.transform.position;
		play.Do("key D+LeftShift 0.5");
		Vector3 ran = ApartmentPlay.dexter.transform.position - at;
		Assert.InRange(Vector3.Dot(ran, right), 3.0f, 3.3f);
		// The run to the right may drift no more than 0.1 along the camera's forward axis.
		Assert.InRange(Vector3.Dot(ran, forward), -0.1f, 0.1f);

		at = ApartmentPlay.dexter.transform.position;
		play.Do("key LeftArrow+LeftControl 0.5");
		Assert.InRange(Vector3.Dot(ApartmentPlay.dexter.transform.position - at, -right), 1.1f, 1.3f);
	}

	[Fact]
	public void TheTouchStickRunsDexterWhenPushedFarAndWalksHimWhenPushedNear()
	{
		Play play = new Play().ToApartment().WaitFor("Welcome to Miami").Do("key Return");
		Vector3 forward = Flat(ApartmentPlay.dexterCamera.currentCamera.transform.forward);
		Vector3 at = ApartmentPlay.dexter.transform.position;

		// Here the second hold is 150 pixels from the first in y and is expected to run: 0.4 at
		// about 6.3 a second is roughly 2.5, which lies inside 2.4–2.6. The dpad texture must also
		// be on screen.
		play.Do("hold 100 600 0.1", "hold 100 450 0.4");
		Assert.True(play.Shows("texture btn_dpad"));
		Assert.InRange(Vector3.Dot(ApartmentPlay.dexter.transform.position - at, forward), 2.4f, 2.6f);

		at = ApartmentPlay.dexter.transform.position;
		// This single hold at y 560 is expected to walk; 1.4–1.6 in 0.5 matches the keyboard
		// walking speed.
		play.Do("hold 100 560 0.5");
		Assert.InRange(Vector3.Dot(ApartmentPlay.dexter.transform.position - at, forward), 1.4f, 1.6f);
	}

	[Fact]
	public void JumpStepUpAndLadderTriggersSetOffTheirMoves()
	{
		// Each move is set off by walking into its trigger from the door: D for Jump, A for
		// StepUp, S for OnLadder. Every case starts a fresh Play so the moves cannot affect one
		// another.
		Play play = new Play().ToApartment().WaitFor("Welcome to Miami").Do("key Return", "key D 1");
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.Jump));
		play.Do("wait 1");
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.Idle));
		Assert.True(ApartmentPlay.dexter.transform.position.z < -5f);

		play = new Play().ToApartment().WaitFor("Welcome to Miami").Do("key Return", "key A 1");
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.StepUp));
		play.Do("wait 1");
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.Idle));
		Assert.True(ApartmentPlay.dexter.transform.position.z > 3.5f);

		play = new Play().ToApartment().WaitFor("Welcome to Miami").Do("key Return", "key S 1");
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.OnLadder));
		play.Do("wait 3");
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.Idle));
		Assert.InRange(ApartmentPlay.dexter.transform.position.y, 2.9f, 3.1f);

		// Walking off the ladder's top must be a steady fall. Over 180 frames, 3 seconds at 60 a
		// second, Dexter never rises more than 0.01 above the lowest height seen so far, and he
		// ends idle near 0.
		play.Do("key W 0.3");
		float lowest = ApartmentPlay.dexter.transform.position.y;
		for (int frame = 0; frame < 180; frame++)
		{
			play.Do("frames 1");
			Assert.True(ApartmentPlay.dexter.transform.position.y <= lowest + 0.01f);
			lowest = Mathf.Min(lowest, ApartmentPlay.dexter.transform.position.y);
		}
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.Idle));
		Assert.InRange(ApartmentPlay.dexter.transform.position.y, -0.1f, 0.1f);
	}

	[Fact]
	public void AnAlertLocksTheCameraUntilXEnterOrEscClosesIt()
	{
		// While the case update alert is up the camera is locked, and tapping its exit button
		// closes the alert and frees the camera.
		Play play = new Play().ToApartment().WaitFor("-  Case Update  -");
		Assert.False(ApartmentPlay.dexterCamera.canMove);

		play.Tap("texture btn_exit_sm").Do("frames 1");
		Assert.False(play.Shows("Case Update"));
		Assert.True(ApartmentPlay.dexterCamera.canMove);

		// An alert given a duration of 1 shows no exit button and is gone after a wait of 1.
		GameAlerts.ShowAlert("Blood spatter timed", 1f);
		play.Do("frames 1");
		Assert.True(play.Shows("\"Blood spatter timed\"") && !play.Shows("texture btn_exit_sm"));
		play.Do("wait 1");
		Assert.False(play.Shows("Blood spatter"));

		// An alert with no duration stays and keeps the camera locked until a key closes it;
		// Return and Escape are each tried on an alert of their own.
		foreach (string key in new[] { "Return", "Escape" })
		{
			GameAlerts.ShowAlert("Blood spatter " + key);
			play.Do("frames 1");
			Assert.True(play.Shows("\"Blood spatter " + key + "\""));
			Assert.False(ApartmentPlay.dexterCamera.canMove);

			play.Do("key " + key);
			Assert.False(play.Shows("Blood spatter"));
		}
	}

	[Fact]
	public void EscOpensThePauseMenuResumeClosesItAndMainMenuLoadsTheMenu()
	{
		Play play = new Play().ToApartment().WaitFor("Welcome to Miami").Do("key Return", "key Escape");
		Assert.True(play.Shows("texture resume_btn"));
		// The pause menu locks the camera and shows the case button in its disabled texture.
		Assert.True(play.Shows("texture case_btn_disabled"));
		Assert.False(ApartmentPlay.dexterCamera.canMove);

		play.Tap("texture resume_btn").Do("frames 1");
		Assert.False(play.Shows("texture resume_btn"));
		Assert.True(ApartmentPlay.dexterCamera.canMove);

		play.Tap("texture btn_menu").Do("frames 1").Tap("texture main_menu_512x128").Do("wait 2");
		Assert.Equal("MainMenu", play.LastLoad);
	}

	[Fact]
	public void TheProfileShowsMissionScoreVehiclesAndBloodSlidesOfFinishedCases()
	{
		Play play = new Play();
		// A finished case with killer Joe Blow is saved and the finished-case count is set to 4
		// before the apartment loads, so the profile pages read these values.
		GameModelPlayerPrefs.SaveCase(new Case { caseID = GameModelPlayerPrefs.GenerateNewCaseNumber(), caseFinished = true, killerFirstName = "Joe", killerLastName = "Blow", killerBody = new NPCBody(), listOfCops = new System.Collections.Generic.List<NPCCopType> { NPCCopType.Angel } });
		GameModelPlayerPrefs.SetNumberOfFinishedCases(4);
		play.ToApartment().WaitFor("Welcome to Miami").Do("key Return").Tap("texture btn_menu").Do("frames 1").Tap("texture profile_btn").Do("frames 1");
		// The expected texts follow from that setup: one complete mission, a total score of 1700,
		// Fury available and Derka 8 missions from unlocking.
		Assert.True(play.Shows("Complete Missions: 1") && play.Shows("Total score: 1700"));

		play.Tap("texture btn_vehicles").Do("frames 1");
		Assert.True(play.Shows("\"Fury available.\""));
		Assert.True(play.Shows("\"Derka unavailable. (8 missions to unlock)\""));

		play.Tap("texture btn_bloodslides").Do("frames 1");
		Assert.True(play.Shows("label \"Joe Blow\""));
	}

	[Fact]
	public void MusicAndVoiceLinesPlayAtTheVolumesSetInSettings()
	{
		Play play = new Play().ToApartment().WaitFor("Welcome to Miami").Do("key Return", "wait 4");
		Assert.Equal(1f, ApartmentPlay.Sound("Apartment").volume, 3);

		play.Do("key Escape").Tap("texture settings_btn").Do("frames 1");
		// Each tap on a volume line lowers it by 25%. Music goes from 100% to 75% to 50%, voice
		// from 100% to 75%, and the music source then plays at 0.5.
		play.Tap("Music volume: 100%").Do("frames 1").Tap("Music volume: 75%").Do("frames 1").Tap("Voice volume: 100%").Do("frames 1");
		Assert.True(play.Shows("Voice volume: 75%"));
		Assert.Equal(0.5f, ApartmentPlay.Sound("Apartment").volume, 3);
		play.Do("key Escape");

		// Switching to GoingToCrimeScene sets off one of the listed voice lines, which is looked
		// for every frame for up to 60 × 52 frames, about 52 seconds.
		GameModel.Instance.ChangeState(CaseState.GoingToCrimeScene);
		string[] lines = { "Every minute that passes", "I only have one mission", "The station sent over the address", "Miami has a seemingly never ending" };
		AudioSource voice = null;
		for (int frame = 0; frame < 60 * 52 && voice == null; frame++)
		{
			play.Do("frames 1");
			voice = lines.Select(ApartmentPlay.Sound).FirstOrDefault((source) => source != null);
		}
		// While the voice plays at its 75% setting the music is held at 0.1, and 2 seconds later
		// it returns to its 0.5 setting.
		Assert.Equal(0.75f, voice.volume, 3);
		Assert.Equal(0.1f, ApartmentPlay.Sound("Apartment").volume, 3);

		play.Do("wait 2");
		Assert.Equal(0.5f, ApartmentPlay.Sound("Apartment").volume, 3);
	}

	[Fact]
	public void AVoiceLinePlaysWhereNoMusicPlays()
	{
		// Play(false) is the run without external storage, which never reaches the main menu; a
		// voice line must still get a playing source there.
		Play play = new Play(false).Do("wait 1");
		SoundManager.PlaySound(ADataManager.GetAudio("Audio/VOs/Every minute that passes", true), SoundLayer.DexterImportant);
		play.Do("frames 2");
		Assert.NotNull(ApartmentPlay.Sound("Every minute that passes"));
	}
}
