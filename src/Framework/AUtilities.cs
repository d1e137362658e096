/*
 * Helpers for picking a random list element and disabling colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AUtilities
{
	public static T GetRandom<T>(this IList<T> list)
	{
		// Integer Random.Range excludes the max, so any index 0..Count-1 can come up; an empty
		// list throws.
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static void DisableColliders(Collider[] toDisable)
	{
		foreach (Collider collider in toDisable)
		{
			collider.enabled = false;
		}
	}
}
