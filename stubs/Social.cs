// Stand-in for UnityEngine.Social (Game Center): sign-in never succeeds.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser { get; } = new LocalUser();

		public sealed class LocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				callback?.Invoke(false);
			}
		}
	}
}
