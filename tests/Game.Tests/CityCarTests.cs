/*
 * Drives Dexter's car in the city. The tests cover getting in and out with E, driving by keys or
 * HUD buttons, resetting with R, switching cars from the profile, the map's car marker and
 * apartment spot, and treasures that stay found after a restart. Getting in is a fixed walk from
 * the apartment door to the car followed by E. Car is read again on each use, so it always gives
 * whichever car DexterCarManager reports as active.
 */
using UnityEngine;
using Xunit;

public class CityCarTests
{
	private static DexterCar Car
	{
		get { return DexterCarManager.GetActiveCar(); }
	}

	private static Play IntoTheCar(Play play)
	{
		// From the apartment door, 0.5 of D and 2 of W bring Dexter to the car, E gets him in, and
		// wait 3 lets the boarding finish.
		return play.Do("key D 0.5", "key W 2", "key E", "wait 3");
	}

	private static Play ToVehicles(Play play)
	{
		return play.Tap("texture btn_menu").Do("frames 1").Tap("texture profile_btn").Do("frames 1").Tap("texture btn_vehicles").Do("frames 1");
	}

	[Fact]
	public void EGetsDexterInTheKeysDriveTheRadioPlaysRResetsAndEGetsHimOutWhenStopped()
	{
		Play play = new Play().ToCity();
		GameModel.Instance.carSoundType = CarSoundType.Default;
		LevelManager level = CityPlay.Active<GameController>()[0].levelManager;
		InteractiveObject entered = null, used = null;
		// The handlers record what the level reports, so the test can check that both walking up
		// and pressing E name the active car.
		level.OnDexterEnterInteractive += (iObj) => entered = iObj;
		level.interactiveManager.OnDexterUse += (iObj) => used = iObj;
		IntoTheCar(play);
		Assert.True(entered == Car && used == Car);
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.Driving) && Car.ableToGo);
		Assert.True(ACameraManager<CameraBehaviours>.Instance.IsActive(CameraBehaviours.Driving));
		Assert.Contains(play.output, (l) => l.StartsWith("sound: car0"));

		Vector3 at = Car.transform.position;
		// W held for 3 and a coast of 5 must leave the car stopped 10 to 30 further along z, with
		// Dexter still in his seat.
		play.Do("key W 3", "wait 5");
		Vector3 stopped = Car.transform.position;
		Assert.False(Car.isMoving);
		Assert.InRange(stopped.z - at.z, 10f, 30f);
		Assert.InRange(Vector3.Distance(ApartmentPlay.dexter.transform.position, Car.dexterInsidePosition.position), 0f, 0.1f);

		// R moves the car back, though not to its start: it lands at least 1 past the start and at
		// least 5 short of where it stopped.
		play.Do("key R");
		Assert.InRange(Car.transform.position.z, at.z + 1f, stopped.z - 5f);

		play.Do("key E", "wait 3");
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.Idle));
		Assert.InRange(Vector3.Distance(ApartmentPlay.dexter.transform.position, Car.dexterHoldPosition.position), 0f, 0.1f);
	}

	[Fact]
	public void WithDirectionalPadAndMusicLibraryInSettingsTheHudButtonsDriveAndThePickerShows()
	{
		// These settings live on singletons that outlive each Play, so they are set to a known
		// start here and put back in finally whatever the test changes.
		GameModel.Instance.carSoundType = CarSoundType.Default;
		MenuModel.Instance.driveType = DriveType.Accelerometer;
		try
		{
			Play play = new Play().ToCity().Do("key Escape").Tap("texture settings_btn").Do("frames 1");
			// One tap on each setting moves drive type away from Accelerometer and car sound away
			// from Default. Getting in then shows the music library picker instead of playing the
			// car0 sounds.
			play.Tap("Drive type: Accelerometer").Tap("Car sound: Default").Do("key Escape");
			IntoTheCar(play);
			Assert.Contains("log: music library: picker shown", play.output);
			Assert.DoesNotContain(play.output, (l) => l.StartsWith("sound: car0"));

			Vector3 at = Car.transform.position;
			int[] accelerate = play.Rect("texture btn_accelerate");
			// The accelerate button is held 32 pixels in from its top-left corner for 2, and the
			// car must cover more than 3 along z.
			play.Do("hold " + (accelerate[0] + 32) + " " + (accelerate[1] + 32) + " 2");
			Assert.True(Car.transform.position.z - at.z > 3f);
		}
		finally
		{
			GameModel.Instance.carSoundType = CarSoundType.Default;
			MenuModel.Instance.driveType = DriveType.Accelerometer;
		}
	}

	[Fact]
	public void EDoesNotGetDexterOutWhileTheCarMoves()
	{
		Play play = IntoTheCar(new Play().ToCity()).Do("key W 2");
		// After 2 of W the car is still moving, so the exit button shows its disabled texture and
		// E leaves Dexter driving.
		Assert.True(play.Shows("texture btn_exitcar_disabled"));
		play.Do("key E", "wait 3");
		Assert.True(ApartmentPlay.dexter.IsActive(DexterBehaviour.Driving) && Car.dexterIsInside);
	}

	[Fact]
	public void TheProfileSwitchesToAnUnlockedCarOnFootAndRefusesWhileDriving()
	{
		Play play = new Play();
		// With 4 finished cases Fury can be chosen on foot. The new active car appears at (3, 0,
		// 6) and is the only DexterCar in the scene.
		GameModelPlayerPrefs.SetNumberOfFinishedCases(4);
		ToVehicles(play.ToCity()).Tap("texture vehicle_arrow_left_disabled").Do("frames 1");
		Assert.True(play.Shows("label \"Fury\""));
		Assert.Equal(CarModelType.Fury, GameModel.Instance.currentDexterCar.type);
		Assert.Same(Car, GameModel.Instance.currentDexterCar);
		Assert.Equal(new Vector3(3f, 0f, 6f), Car.transform.position);
		Assert.Single(CityPlay.Active<DexterCar>());

		// Escape closes the profile. Once Dexter is in the car, the vehicles page shows a refusal
		// and no switch arrows.
		ToVehicles(IntoTheCar(play.Do("key Escape")));
		Assert.True(play.Shows("\"Can't switch cars while driving.\""));
		Assert.False(play.Shows("vehicle_arrow"));
	}

	[Fact]
	public void MOpensTheMapItsCarMarkerMovesDexterToHisCarAndTheApartmentSpotLoadsIt()
	{
		Play play = new Play().ToCity().Do("key S 1", "key M");
		Assert.True(play.Shows("texture map ") && play.Shows("texture DexterLocationMarker"));

		int[] marker = play.Rect("texture carLocationMarker");
		// The tap lands at the marker's horizontal middle, three quarters of the way down its
		// height; a rect of 100,200,40,40 gives tap 120 230.
		play.Do("tap " + (marker[0] + marker[2] / 2) + " " + (marker[1] + marker[3] * 3 / 4), "wait 1.5");
		Assert.False(play.Shows("texture map "));
		Assert.InRange(Vector3.Distance(ApartmentPlay.dexter.transform.position, Car.dexterHoldPosition.position), 0f, 0.1f);

		// On the map, 587 174 is the apartment spot, and tapping it and waiting 3 loads
		// DexterApartment.
		play.Do("key M", "tap 587 174", "wait 3");
		Assert.Equal("DexterApartment", play.LastLoad);
	}

	[Fact]
	public void UsingATreasureHidesItAndKeepsItsIdAcrossARestart()
	{
		// A for 1 and W for 1.5 bring Dexter close enough to the first treasure for the interact
		// button to show.
		Play play = new Play().ToCity().Do("key A 1", "key W 1.5");
		Assert.True(play.Shows("texture btn_interact"));
		play.Do("key E");
		Assert.False(TreasureManager.instance.treasureList[0].renderer.enabled);
		// The found id is saved with a bar after it, so this one treasure is stored as 1|.
		Assert.Equal("1|", PlayerPrefs.GetString("TREASURES_FOUND_IDS"));
		Assert.False(play.Shows("texture btn_interact"));

		// A new Play on the same storage acts as a restart: the used treasure stays hidden while
		// the next one stays visible.
		new Play(true, play.storage).ToCity();
		Assert.False(TreasureManager.instance.treasureList[0].renderer.enabled);
		Assert.True(TreasureManager.instance.treasureList[1].renderer.enabled);
	}
}
