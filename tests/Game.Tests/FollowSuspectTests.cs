/*
 * Checks the city phase where Dexter tails the suspect, found as the single active SuspectManager.
 * ToFollow re-enters the city in FollowSuspect state and shows that following only begins once the
 * player moves. Behind then teleports Dexter a set distance behind the suspect to land in each
 * distance band. It places him only once per call, so tests call it again after each wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FollowSuspectTests
{
	private static SuspectManager suspect
	{
		get { return CityPlay.Active<SuspectManager>().Single(); }
	}

	private static Play ToFollow()
	{
		// Re-entering from the laboratory sets up FollowSuspect with the compass on the suspect.
		// isFollowingSuspect is still false until the Return and movement keys below.
		Play play = new Play().ToCity().AcceptCall().Do("key Return").Reenter(CaseState.FollowSuspect, LocationType.Laboratory);
		Assert.Same(suspect.transform, CityPlay.compassTarget);
		Assert.False(GameModel.Instance.isFollowingSuspect);
		return play.Do("key Return", "key A 1", "key S 1.5");
	}

	private static Play Behind(Play play, float metres)
	{
		// The offset runs along the suspect's current facing, so 20 means 20 units straight behind
		// him.
		ApartmentPlay.dexter.transform.position = suspect.transform.position - suspect.transform.forward * metres;
		return play.Do("frames 2");
	}

	[Fact]
	public void TheSuspectFollowedAtADistanceLeadsDexterToHisHideoutWhichOpens()
	{
		Play play = ToFollow();
		Assert.True(GameModel.Instance.isFollowingSuspect);
		// Re-places Dexter 20 units behind every second, for at most 90 seconds, until the state
		// leaves FollowSuspect.
		for (int second = 0; second < 90 && GameModel.Instance.currentGameState == CaseState.FollowSuspect; second++)
			Behind(play, 20f).Do("wait 1");

		Assert.Equal(CaseState.GoingToSuspectLocation, GameModel.Instance.currentGameState);
		Assert.True(play.Shows("He went inside that building."));
		LocationEntrance hideout = CityPlay.Entrance(LocationType.SuspectLocation);
		Assert.True(hideout.triggerEntrance.gameObject.activeInHierarchy);
		Assert.Same(hideout.triggerEntrance.transform, CityPlay.compassTarget);
	}

	[Fact]
	public void TooFarAndTooCloseWarnAndFarTooCloseFailsAndRestartsTheFollow()
	{
		Play play = ToFollow().Do("wait 4");
		Behind(play, 37f);
		Assert.True(play.Shows("Getting too far away."));
		// 20 lies between the two warning distances used here (12 and 37), so Dexter passes
		// through the allowed band before moving in to 12.
		Behind(Behind(play, 20f), 12f);
		Assert.True(play.Shows("Getting too close."));

		Behind(play, 6f);
		Assert.True(play.Shows("You've been seen"));
		// Counts the earlier Game loads so that the restart shows up as exactly one more.
		int loads = play.output.Count((l) => l == "load: Game");
		play.Do("wait 8");
		Assert.Equal(loads + 1, play.output.Count((l) => l == "load: Game"));
		Assert.Equal(CaseState.FollowSuspect, GameModel.Instance.currentGameState);
		// After the restart Dexter stands within 0.1 units of the saved follow mark.
		Assert.InRange(Vector3.Distance(GameModel.Instance.currentMarkFollowPos, ApartmentPlay.dexter.transform.position), 0f, 0.1f);
	}

	[Fact]
	public void ArrivingOnTheWayToTheHideoutReopensItsEntranceAndPointsTheCompassAtIt()
	{
		new Play().ToCity().AcceptCall().Reenter(CaseState.GoingToSuspectLocation, LocationType.DexterApartment);
		LocationEntrance hideout = CityPlay.Entrance(LocationType.SuspectLocation);
		Assert.True(hideout.triggerEntrance.gameObject.activeInHierarchy);
		Assert.Same(hideout.triggerEntrance.transform, CityPlay.compassTarget);
	}
}
