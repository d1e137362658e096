/*
 * Gives city tests their steps and lookups: reaching the city from the apartment, answering the
 * phone, reloading Game in a chosen state and location, and listing the active components of a
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CityPlay
{
	/// <summary>
	/// These are x offsets from the protoCall texture's left edge for the accept and decline
	/// buttons, which AnswerCall taps at y 646.
	/// </summary>
	public const int AcceptX = 86;
	public const int DeclineX = 268;

	public static Play ToCity(this Play play)
	{
		return play.ToApartment().WaitFor("Welcome to Miami").Do("key Return", "key W+LeftShift 1", "wait 3");
	}

	public static Play AnswerCall(this Play play, int buttonX)
	{
		// The call is answered by waiting 14, then waiting for Calling... twice and 1 more before
		// tapping.
		play.Do("wait 14").WaitFor("Calling...").WaitFor("Calling...").Do("wait 1");
		return play.Do("tap " + (play.Rect("texture protoCall")[0] + buttonX) + " 646");
	}

	public static Play AcceptCall(this Play play)
	{
		return play.AnswerCall(AcceptX).Do("tap " + (play.Rect("texture protoCall")[0] + AcceptX) + " 646", "wait 1");
	}

	public static Play Reenter(this Play play, CaseState state, LocationType from)
	{
		GameModel.Instance.ChangeState(state);
		GameModel.Instance.SetLocation(from);
		LoadLevelManager.LoadLevel("Game");
		return play.Do("wait 3");
	}

	public static Transform compassTarget
	{
		get { return Active<HUDCompass>().Single().target; }
	}

	public static LocationEntrance Entrance(LocationType type)
	{
		return Active<GameController>().Single().levelManager.GetLocationEntranceData(type);
	}

	/// <summary>
	/// Every scene object is checked, and the first T on each is kept when it is not null, so an
	/// object with two T components counts once.
	/// </summary>
	public static List<T> Active<T>() where T : Component
	{
		return EngineHost.SceneObjects.Select((go) => go.GetComponent<T>()).Where((c) => c != null).ToList();
	}
}
