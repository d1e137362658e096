/*
 * Checks the city once Dexter leaves the apartment: where he appears, which entrances are open,
 * traffic and its lights, car hits, the phone call that starts a case, entering locations, Android
 * quality cuts, and resuming a saved case from the main menu. An entrance counts as open when its
 * trigger object is active in the hierarchy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests
{
	private static bool Open(LocationType type)
	{
		return CityPlay.Entrance(type).triggerEntrance.gameObject.activeInHierarchy;
	}

	[Fact]
	public void LeavingTheApartmentPutsDexterAtItsDoorInTheCityWithTheLabAndApartmentOpen()
	{
		Play play = new Play().ToCity();
		Assert.Equal("Game", play.LastLoad);
		Assert.Contains("sound: CityBackground", play.output);
		Assert.Contains(play.output, (l) => l.StartsWith("sound: CityAmbience"));
		Assert.InRange(Vector3.Distance(CityPlay.Entrance(LocationType.DexterApartment).transfExitToDexter.position, ApartmentPlay.dexter.transform.position), 0f, 0.1f);
		Assert.True(Open(LocationType.Laboratory) && Open(LocationType.DexterApartment));
		Assert.False(Open(LocationType.CrimeScene) || Open(LocationType.SuspectLocation) || Open(LocationType.StalkLocation));
		Assert.Equal(CaseState.WaitingACall, GameModel.Instance.currentGameState);
	}

	[Fact]
	public void TrafficSpawnsNearDexterFollowsItsPathsStopsAtRedAndIsPooledFarAway()
	{
		Play play = new Play().ToCity().Do("wait 8");
		Assert.NotEmpty(CityPlay.Active<CivilianManager>());
		// Car positions are recorded after 8, and a second later at least one car must be where
		// none was before, which shows traffic moving.
		Vector3[] at = CityPlay.Active<CarBehaviour>().Select((c) => c.transform.position).ToArray();
		Assert.NotEmpty(at);
		play.Do("wait 1");
		Assert.Contains(CityPlay.Active<CarBehaviour>(), (c) => !at.Contains(c.transform.position));

		TrafficLight light = CityPlay.Active<TrafficLightManager>().Single().group_1[0];
		bool green = false, red = false, stopped = false;
		// Over 1200 frames, 20 seconds at 1/60 each, group 1's first light must show both green
		// and red, and some car must halt at speed 0 while its front trigger holds a CarSemaphore
		// collider.
		for (int frame = 0; frame < 1200; frame++)
		{
			play.Do("frames 1");
			green |= light.green.enabled;
			red |= light.red.enabled;
			stopped |= CityPlay.Active<CarBehaviour>().Any((c) => c.frontTrigger.collidersInside.Any((s) => s.tag == "CarSemaphore") && c.navMeshAgent.speed == 0f);
		}
		Assert.True(green && red && stopped);

		// Moving Dexter to (280, 0, 280) takes him far from all traffic, and after 1 no car or
		// civilian is still active.
		ApartmentPlay.dexter.transform.position = new Vector3(280f, 0f, 280f);
		play.Do("wait 1");
		Assert.Empty(CityPlay.Active<CarBehaviour>());
		Assert.Empty(CityPlay.Active<CivilianManager>());
	}

	[Fact]
	public void ATrafficCarHitByDexterSCarStaysTillThatCarIsFarAway()
	{
		Play play = new Play().ToCity().Do("wait 8");
		CarBehaviour traffic = CityPlay.Active<CarBehaviour>()[0];
		DexterCar car = DexterCarManager.GetActiveCar();
		// Dexter's car is placed on a traffic car and given a speed of 20 along z. The struck car
		// stays active but with its navigation switched off.
		car.transform.position = traffic.transform.position;
		car.rigidbody.velocity = new Vector3(0f, 0f, 20f);
		play.Do("wait 1");
		Assert.True(traffic.gameObject.activeInHierarchy && !traffic.navMeshAgent.enabled);

		// Once Dexter's car has been 200 away for 3.5, the struck car leaves that state.
		car.transform.position = traffic.transform.position + new Vector3(200f, 0f, 0f);
		play.Do("wait 3.5");
		Assert.False(traffic.gameObject.activeInHierarchy && !traffic.navMeshAgent.enabled);
	}

	[Fact]
	public void AcceptingTheCallStartsACaseAndPointsTheCompassAtTheCrimeScene()
	{
		Play play = new Play().ToCity().AcceptCall();
		Assert.Equal(CaseState.GoingToCrimeScene, GameModel.Instance.currentGameState);
		Assert.NotNull(GameModel.Instance.currentCase);
		Assert.True(Open(LocationType.CrimeScene));
		Assert.Same(CityPlay.Entrance(LocationType.CrimeScene).triggerEntrance.transform, CityPlay.Active<HUDCompass>().Single().target);
		Assert.True(play.Shows("You should go to the crime scene"));
	}

	[Fact]
	public void DecliningTheCallMakesThePhoneRingAgainLater()
	{
		// Declining keeps WaitingACall with no case. AnswerCall with AcceptX then waits for the
		// phone to ring again, and its single accept tap leaves the call screen up.
		Play play = new Play().ToCity().AnswerCall(CityPlay.DeclineX).Do("wait 1");
		Assert.Equal(CaseState.WaitingACall, GameModel.Instance.currentGameState);
		Assert.Null(GameModel.Instance.currentCase);
		Assert.False(play.Shows("protoCall"));
		play.AnswerCall(CityPlay.AcceptX);
		Assert.True(play.Shows("texture protoCall"));
	}

	[Fact]
	public void AnOpenEntranceSavesTheCaseAndLoadsItsSceneAClosedOneDoesNothing()
	{
		// The first walk ends away from any open entrance, so Game stays loaded; 4 more of running
		// forward reach the crime scene entrance.
		Play play = new Play().ToCity().AcceptCall().Do("key Return", "key A+LeftShift 1.6", "key S+LeftShift 2", "wait 1");
		Assert.Equal("Game", play.LastLoad);

		play.Do("key W+LeftShift 4", "wait 1");
		Assert.Equal("CrimeScene", play.LastLoad);
		// The location is saved under a key built from the case id, so case 7 uses
		// CASEID_7_CURRENT_LOCATION.
		Assert.Equal((int)LocationType.CrimeScene, PlayerPrefs.GetInt("CASEID_" + GameModel.Instance.currentCase.caseID + "_CURRENT_LOCATION"));
	}

	[Fact]
	public void OnAndroidTheCityLoadsWithThePerformanceCuts()
	{
		// Loading the city must leave pixel lights at 0 and fog off, the cuts this test names for
		// Android.
		new Play().ToCity();
		Assert.Equal(0, QualitySettings.pixelLightCount);
		Assert.False(RenderSettings.fog);
	}

	[Fact]
	public void ResumeAndLoadGameReturnToTheEntranceWhereTheCaseWasSaved()
	{
		Play play = new Play().ToCity().AcceptCall().Do("key Return", "key A+LeftShift 1.6", "key W+LeftShift 2", "wait 1");
		Case saved = GameModel.Instance.currentCase;

		// A new Play on the same storage acts as a restart. Tapping 92 310 on the main menu
		// resumes and puts Dexter at the crime scene entrance's exit point, with that entrance
		// open.
		play = new Play(true, play.storage).ToMainMenu().Do("tap 92 310", "wait 3");
		Assert.Equal("Game", play.LastLoad);
		Assert.InRange(Vector3.Distance(CityPlay.Entrance(LocationType.CrimeScene).transfExitToDexter.position, ApartmentPlay.dexter.transform.position), 0f, 0.1f);
		Assert.True(Open(LocationType.CrimeScene));
		Assert.Equal(CaseState.GoingToCrimeScene, GameModel.Instance.currentGameState);

		play = new Play(true, play.storage).ToMainMenu().Do("tap 92 394", "wait 1");
		// A saved row reads the id, a dot and three spaces, then first and last name and three
		// spaces, as in 5.   Joe Blow   .
		string row = saved.caseID + ".   " + saved.killerFirstName + " " + saved.killerLastName + "   ";
		Assert.True(play.Shows(row));
		// The row is tapped at x 500, 5 pixels below the top of its text, twice with 0.5 between,
		// and the load must bring back the same case id.
		string tap = "tap 500 " + (play.Rect(row)[1] + 5);
		play.Do(tap, "wait 0.5", tap, "wait 3");
		Assert.Equal("Game", play.LastLoad);
		Assert.Equal(saved.caseID, GameModel.Instance.currentCase.caseID);
	}
}
