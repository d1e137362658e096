/*
 * Relays this object's trigger-enter messages to onTriggerEnter subscribers.
 */
using System;
using UnityEngine;

public class ATriggerEnterDetector : MonoBehaviour
{
	public event Action<Collider> onTriggerEnter;

	protected void OnTriggerEnter(Collider who)
	{
		if (onTriggerEnter != null)
		{
			onTriggerEnter(who);
		}
	}
}
