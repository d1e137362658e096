/*
 * Extension methods that jump a Play into the late stages of a case by setting GameModel state and
 * location and loading a scene directly, plus helpers for polling and for finding guards. Both
 * jumps first go through ToApartment. They store (40, 0, 12) as the exit position, which
 * KillRoomTests later checks Dexter returns to.
 */
using System;
using System.Linq;
using UnityEngine;

public static class StalkPlay
{
	public static Play ToStalkLocation(this Play play)
	{
		play.ToApartment();
		GameModel.Instance.ChangeState(CaseState.GoingToStalkLocation);
		GameModel.Instance.SetLocation(LocationType.StalkLocation);
		GameModel.Instance.nextLocationExitPos = new Vector3(40f, 0f, 12f);
		LoadLevelManager.LoadLevel("StalkLocation_Club");
		// Returns once the opening message has been dismissed with Return.
		return play.WaitFor("people standing between you and").Do("key Return");
	}

	public static Play ToKillRoom(this Play play)
	{
		play.ToApartment();
		GameModel.Instance.ChangeState(CaseState.Stalking);
		GameModel.Instance.SetLocation(LocationType.StalkLocation);
		GameModel.Instance.nextLocationExitPos = new Vector3(40f, 0f, 12f);
		LoadLevelManager.LoadLevel("KillRoom");
		return play.Until(() => play.LastLoad == "KillRoom").WaitFor("Case Update").Do("key Return");
	}

	public static Play Until(this Play play, Func<bool> done, string command = "frames 1", int limit = 600)
	{
		// Unlike WaitFor, any command can be repeated here, and reaching limit ends the loop
		// without failing.
		for (int i = 0; i < limit && !done(); i++)
			play.Do(command);
		return play;
	}

	public static NPCGuard GuardNear(Vector3 position)
	{
		// Gathers guards from every collider within 100 units of the origin and drops
		// SuspectManager, which is also an NPCGuard. Distinct merges a guard that has several
		// colliders. Returns the guard closest to position, and First throws if there are none.
		return Physics.OverlapSphere(Vector3.zero, 100f).Select((c) => c.transform.root.GetComponent<NPCGuard>()).Where((g) => g != null && !(g is SuspectManager))
			.Distinct().OrderBy((g) => Vector3.Distance(g.transform.position, position)).First();
	}

	public static float DistanceTo(this Component a, Component b)
	{
		return Vector3.Distance(a.transform.position, b.transform.position);
	}

	public static Play Kill(this Play play)
	{
		play.Do("key W 1", "key E");
		Vector3 knife = Camera.main.WorldToScreenPoint(GameObject.Find("Knife(Clone)").transform.position);
		// Screen y is flipped because WorldToScreenPoint counts from the bottom while taps count
		// from the top.
		play.Do("tap " + (int)knife.x + " " + (int)(Screen.height - knife.y), "key D 1.5", "key E");
		return play.Do("wait 10.5");
	}
}
