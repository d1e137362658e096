/*
 * Keeps a list of live ASoundNodule objects, each made by Play; AcquireSource registers the nodule
 * it serves and hands it a pooled AudioSource, or a new one added to the core's object.
 * ReleaseSource puts sources back in the pool. UpdateCore advances every nodule by real time and
 * drops dead ones. Layer volumes default to 1, and SetVolume reapplies a changed layer to its live
 * nodules.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ASound
{
	private static List<ASoundNodule> _nodules = new List<ASoundNodule>();
	private static List<AudioSource> _freeSources = new List<AudioSource>();
	private static Dictionary<int, float> _layerVolumes = new Dictionary<int, float>();
	private static ASoundNodule _backgroundMusic;
	private static float _lastRealTime;

	#region Playing
	public static ASoundNodule Play2D(AudioClip clip, int layer)
	{
		return Play(clip, layer, false);
	}

	public static ASoundNodule Play2D(AudioClip clip, bool loop, Channel channel)
	{
		return Play(clip, (int)channel, loop);
	}

	public static ASoundNodule PlayBackgroundMusic(AudioClip clip, float fadeTime, ATweenEase ease, int layer)
	{
		FrameworkCore.Ensure();

		// The old track fades to 0 while the new one starts at 0 and rises to 1, both over
		// fadeTime.
		if (_backgroundMusic != null && _backgroundMusic.isAlive)
		{
			_backgroundMusic.FadeTo(0f, fadeTime, ease, true);
		}

		ASoundNodule music = Play(clip, layer, true);
		music.SetFade(0f);
		music.FadeTo(1f, fadeTime, ease, false);
		_backgroundMusic = music;
		return music;
	}

	public static void SetVolume(float volume, int layer)
	{
		FrameworkCore.Ensure();
		_layerVolumes[layer] = volume;

		foreach (ASoundNodule nodule in _nodules)
		{
			if (nodule.layer == layer)
			{
				nodule.ApplySettings();
			}
		}
	}

	public static void StopAllNonBackgroundSounds()
	{
		// Loops over a copy, so the list can change during Stop; background music and nodules
		// already fading out are left alone.
		foreach (ASoundNodule nodule in _nodules.ToArray())
		{
			if (nodule != _backgroundMusic && !nodule.isFadingOut)
			{
				nodule.Stop();
			}
		}
		_nodules.RemoveAll(nodule => !nodule.isAlive);
	}

	private static ASoundNodule Play(AudioClip clip, int layer, bool loop)
	{
		FrameworkCore.Ensure();
		ASoundNodule nodule = new ASoundNodule(clip, layer, loop);
		nodule.Play();
		return nodule;
	}
	#endregion

	#region Core
	internal static float GetLayerVolume(int layer)
	{
		float volume;
		// A layer that was never set plays at full volume, 1.
		return _layerVolumes.TryGetValue(layer, out volume) ? volume : 1f;
	}

	internal static AudioSource AcquireSource(ASoundNodule nodule)
	{
		FrameworkCore core = FrameworkCore.core;
		if (!_nodules.Contains(nodule))
		{
			_nodules.Add(nodule);
		}
		// Reuses the most recently freed source; a new AudioSource is added only when the pool is
		// empty.
		if (_freeSources.Count > 0)
		{
			AudioSource source = _freeSources[_freeSources.Count - 1];
			_freeSources.RemoveAt(_freeSources.Count - 1);
			return source;
		}
		return core.gameObject.AddComponent<AudioSource>();
	}

	internal static void ReleaseSource(AudioSource source)
	{
		source.clip = null;
		_freeSources.Add(source);
	}

	internal static void UpdateCore()
	{
		// Unscaled time keeps sounds advancing while Time.timeScale is 0; the first call after
		// Clear measures from Clear.
		float realDeltaTime = Time.realtimeSinceStartup - _lastRealTime;
		_lastRealTime = Time.realtimeSinceStartup;

		foreach (ASoundNodule nodule in _nodules.ToArray())
		{
			nodule.Advance(realDeltaTime);
		}
		_nodules.RemoveAll(nodule => !nodule.isAlive);
	}

	internal static void Clear()
	{
		_nodules = new List<ASoundNodule>();
		_freeSources = new List<AudioSource>();
		_layerVolumes = new Dictionary<int, float>();
		_backgroundMusic = null;
		_lastRealTime = Time.realtimeSinceStartup;
	}
	#endregion
}
