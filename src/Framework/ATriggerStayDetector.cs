/*
 * Keeps a duplicate-free list of colliders inside this trigger and relays each trigger-stay
 * message to subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ATriggerStayDetector : MonoBehaviour
{
	public event Action<Collider> onTriggerStay;

	public List<Collider> collidersInside = new List<Collider>();

	protected void Awake()
	{
		collidersInside = new List<Collider>();
	}

	protected void OnTriggerEnter(Collider who)
	{
		if (!collidersInside.Contains(who))
		{
			collidersInside.Add(who);
		}
	}

	protected void OnTriggerStay(Collider who)
	{
		if (onTriggerStay != null)
		{
			onTriggerStay(who);
		}
	}

	protected void OnTriggerExit(Collider who)
	{
		collidersInside.Remove(who);
	}

	protected void OnDisable()
	{
		// A re-enabled detector starts empty instead of keeping colliders from before.
		collidersInside.Clear();
	}
}
