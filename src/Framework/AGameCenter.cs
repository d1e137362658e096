/*
 * Runs Unity Social API authentication for the local user and passes the success flag to an
 * optional callback.
 */
using System;
using UnityEngine;

public static class AGameCenter
{
	public static void Authenticate(Action<bool> callback)
	{
		Social.localUser.Authenticate(success =>
		{
			if (callback != null)
			{
				callback(success);
			}
		});
	}
}
