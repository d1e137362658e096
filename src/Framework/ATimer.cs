/*
 * Keeps every live timer in one static list; FrameworkCore's Update calls UpdateCore each frame to
 * advance them and then drop the dead ones.
 */
using System;
using System.Collections.Generic;

public static class ATimer
{
	private static List<ATimerNodule> _nodules = new List<ATimerNodule>();

	public static ATimerNodule TimedFunction(float time, Action callback)
	{
		return TimedFunction(time, false, 0, 0, callback);
	}

	public static ATimerNodule TimedFunction(float time, bool loop, Action callback)
	{
		return TimedFunction(time, loop, 0, 0, callback);
	}

	public static ATimerNodule TimedFunction(float time, bool loop, int repeats, int frames, Action callback)
	{
		FrameworkCore.Ensure();
		ATimerNodule nodule = new ATimerNodule(time, loop, repeats, frames, callback);
		_nodules.Add(nodule);
		return nodule;
	}

	internal static void UpdateCore()
	{
		// Iterating a copy lets callbacks create or stop timers mid-pass; timers added now first
		// advance next frame.
		foreach (ATimerNodule nodule in _nodules.ToArray())
		{
			nodule.Advance();
		}
		_nodules.RemoveAll(nodule => !nodule.isAlive);
	}

	internal static void Clear()
	{
		foreach (ATimerNodule nodule in _nodules)
		{
			nodule.Stop();
		}
		// Timers are stopped before the list is replaced, so callers still holding one see isAlive
		// false.
		_nodules = new List<ATimerNodule>();
	}
}
