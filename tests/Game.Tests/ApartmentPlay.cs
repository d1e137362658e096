/*
 * Gives apartment tests their shortcuts: a fixed boot-to-apartment sequence, Dexter's manager, his
 * camera behaviour, and the first playing FrameworkCore audio source with a given clip name, or
 * null.
 */
using UnityEngine;

public static class ApartmentPlay
{
	public static Play ToApartment(this Play play)
	{
		return play.Do("wait 11", "tap 92 226", "wait 3");
	}

	public static DexterManager dexter
	{
		get { return DexterManager.instance; }
	}

	public static CameraDexterBehaviour dexterCamera
	{
		get { return (CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter); }
	}

	public static AudioSource Sound(string clip)
	{
		foreach (AudioSource source in GameObject.Find("FrameworkCore").GetComponents<AudioSource>())
		{
			if (source.isPlaying && source.clip.name == clip)
				return source;
		}
		return null;
	}
}
