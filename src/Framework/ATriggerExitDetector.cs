/*
 * Relays this object's trigger-exit messages to onTriggerExit subscribers.
 */
using System;
using UnityEngine;

public class ATriggerExitDetector : MonoBehaviour
{
	public event Action<Collider> onTriggerExit;

	protected void OnTriggerExit(Collider who)
	{
		if (onTriggerExit != null)
		{
			onTriggerExit(who);
		}
	}
}
