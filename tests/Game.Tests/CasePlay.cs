/*
 * Extends Play with steps that carry a case forward: from the apartment to the crime scene,
 * collecting every clue there, and then into the laboratory. Scenes are entered by doing what a
 * city entrance does rather than by walking there, and Dexter reaches each clue by having his
 * position set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CasePlay
{
	/// <summary>
	/// Each name ends in a space, as screen lines put one after a texture's name, so a longer name
	/// that begins the same way does not match.
	/// </summary>
	private static readonly Dictionary<ActionType, string> _actionButtons = new Dictionary<ActionType, string>
	{
		{ ActionType.UseDuster, "texture btn_duster " },
		{ ActionType.TakePicture, "texture btn_camera " },
		{ ActionType.DNA, "texture btn_dna " },
		{ ActionType.Ballistics, "texture btn_ballistics " },
		{ ActionType.Pickup, "texture btn_pickup " }
	};

	public static Play ToCrimeScene(this Play play)
	{
		play.ToApartment().WaitFor("Welcome to Miami").Do("key Return");
		GameModel.Instance.ChangeState(CaseState.GoingToCrimeScene);
		return play.Enter(LocationType.CrimeScene, "CrimeScene").WaitFor("This killer left behind").Do("key Return");
	}

	public static Play ToLaboratory(this Play play)
	{
		play.ToCrimeScene();
		// Every placed clue is handled in turn: Dexter is moved onto it, E is pressed, the button
		// for its action is tapped, and Return dismisses the result.
		foreach (CrimeSceneObjectModelData crimeObject in GameModel.Instance.crimeSceneModelData.objectsData)
			play.At(crimeObject.objectPosition).Do("key E").Tap(Action(crimeObject.placedClue.actionType)).Do("frames 1", "key Return");
		return play.Enter(LocationType.Laboratory, "Laboratory").WaitFor("You need to get to the lab").Do("key Return");
	}

	// What a LocationEntrance in the city does when Dexter walks in.
	public static Play Enter(this Play play, LocationType location, string scene)
	{
		GameModel.Instance.SetLocation(location);
		GameModel.Instance.SavePlayerPrefs();
		LoadLevelManager.LoadLevel(scene);
		return play.Do("wait 3");
	}

	public static Play At(this Play play, Vector3 position)
	{
		ApartmentPlay.dexter.transform.position = position;
		return play.Do("frames 2");
	}

	public static string Action(ActionType action)
	{
		return _actionButtons[action];
	}

	public static Play TapAnalyze(this Play play, int row)
	{
		// The third word of the row-th btn_analyze line begins with x,y, and the tap lands 32
		// pixels past each, so 400,300 becomes tap 432 332.
		string[] words = play.Screen.Where((line) => line.StartsWith("texture btn_analyze ")).ElementAt(row).Split(' ');
		int[] xy = words[2].Split(',').Select(int.Parse).ToArray();
		return play.Do("tap " + (xy[0] + 32) + " " + (xy[1] + 32));
	}
}
