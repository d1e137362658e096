/*
 * A singleton component that routes clips to ASound by SoundLayer and keeps the two Dexter voice
 * layers from overlapping. A DexterExposable clip plays only when no Dexter sound is playing or
 * queued; otherwise it is dropped. DexterImportant clips are queued, and Update plays them one at
 * a time. While Dexter speech runs, SlowVolumeChecker fades the background and car music down to
 * 20% and restores it afterwards. Several static members read _instance directly, so an instance
 * must exist first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : AMonoBehaviour {

	public static SoundManager instance
	{
		get {
			if (_instance == null) {
				// Creates a new GameObject carrying this component when no instance has been
				// registered yet.
				_instance = new GameObject("SoundManager", new Type[] {typeof(SoundManager)}).GetComponent<SoundManager>();
			}
			return _instance;
		}
	}

	private static SoundManager _instance;

	private List<AudioClip> _dexterSoundsToPlay = new List<AudioClip>();

	private bool _dexterImportantSoundPlaying = false;

	private ASoundNodule _nodulePlaying;

	private ASoundNodule _backgroundSoundNodule;
	private ASoundNodule _carSoundNodule;

	private bool _soundSlowed = false;
	private bool _coroutineCheckerActivated = false;

	public override void AAwake()
	{
		// The first registered instance wins; any later duplicate destroys its own GameObject.
		if (_instance != null) {
			if (_instance != this) {
				Destroy(gameObject);
			}
		}
		else {
			_instance = this;
		}
	}

	/// <summary>
	/// The flag blocks overlapping Dexter playback and is cleared when the node terminates. If a
	/// Dexter sound is already playing, this logs an error and returns a fresh node that plays
	/// nothing.
	/// </summary>
	private static ASoundNodule ExecuteDexterPlay (AudioClip clip, SoundLayer layer) {

		if (_instance._dexterImportantSoundPlaying) {
			Debug.LogError("Mando tocar quando nao divia!");
			return new ASoundNodule();
		}
		
		_instance._dexterImportantSoundPlaying = true;
		ASoundNodule node = ASound.Play2D(clip, (int)layer);
		node.onTerminated += delegate {
			_instance._dexterImportantSoundPlaying = false;
		};
		return node;
	}

	public static void PauseBackground() {
		_instance._backgroundSoundNodule.Pause();
	}

	public static void ResumeBackground() {
		_instance._backgroundSoundNodule.Resume();
	}
	
	/// <summary>
	/// DexterImportant returns the node already playing (possibly null), not a node for the queued
	/// clip. A DexterExposable clip that cannot play right away returns an empty node and is never
	/// played.
	/// </summary>
	public static ASoundNodule PlaySound (AudioClip clip, SoundLayer layer)
	{
		switch (layer)
		{
		case SoundLayer.DexterExposable: case SoundLayer.DexterImportant: 
			// This starts on every Dexter call; the coroutine ends at once if one is already
			// running or there is no background node.
			instance.StartCoroutine(instance.SlowVolumeChecker());
			
			if (layer == SoundLayer.DexterExposable && !instance._dexterImportantSoundPlaying && _instance._dexterSoundsToPlay.Count == 0) {
				_instance._nodulePlaying = ExecuteDexterPlay(clip, layer);
				return _instance._nodulePlaying;
			
			}else if(layer == SoundLayer.DexterImportant) {
				_instance._dexterSoundsToPlay.Add(clip);
				return _instance._nodulePlaying;
			}
			break;
		case SoundLayer.BackgroundMusic: case SoundLayer.CarBackgroundMusic: 

			if(layer == SoundLayer.BackgroundMusic) {
				instance._backgroundSoundNodule = ASound.PlayBackgroundMusic(clip, 4, ATweenEase.Linear, (int)SoundLayer.BackgroundMusic);
				return _instance._backgroundSoundNodule;
			}
			else if(layer == SoundLayer.CarBackgroundMusic) {
				instance._carSoundNodule = ASound.Play2D(clip, (int)SoundLayer.CarBackgroundMusic);
				return instance._carSoundNodule;
			}
			break;
		default:
			return ASound.Play2D(clip, (int)layer);
		}

		return new ASoundNodule();
	}

	/// <summary>
	/// DexterImportant clips are all queued at once, since Update already plays them in order.
	/// Other layers chain each clip on the end of the previous one.
	/// </summary>
	public static void PlaySoundSequence(AudioClip[] clips, int count, SoundLayer layer)
	{
		if (layer == SoundLayer.DexterImportant) {
			for (int index = 0; index < count; index++) {
				PlaySound(clips[index], layer);
			}
			return;
		}

		PlaySoundSequence(clips, count, layer, 0);
	}

	/// <summary>
	/// With count 3, clip 0 plays first, clip 1 starts when clip 0's node terminates, then clip 2,
	/// and the call with index 3 stops the chain.
	/// </summary>
	public static void PlaySoundSequence(AudioClip[] clips, int count, SoundLayer layer, int index)
	{
		if (index >= count) {
			return;
		}
		
		PlaySound(clips[index], layer).onTerminated += delegate {
			PlaySoundSequence(clips, count, layer, index + 1);
		};
	}

	/// <summary>
	/// Fades over 0.5 s to 20% of the starting volume (for example 1.0 to 0.2) and sets
	/// _soundSlowed, which Update waits for. It then restores the volume once the queue is empty
	/// and _nodulePlaying has stopped.
	/// </summary>
	private IEnumerator SlowVolumeChecker() {

		if (!_coroutineCheckerActivated && _instance._backgroundSoundNodule != null) {
			_coroutineCheckerActivated = true;
			bool volumeSlowed = false;
			float originalVolume = _instance._backgroundSoundNodule.volume;

			ATween.FloatTo(originalVolume, originalVolume * 0.2f, 0.5f, delegate (float newFloat) {
				_instance._backgroundSoundNodule.SetVolume(newFloat);

				if (_instance._carSoundNodule != null) {
					_instance._carSoundNodule.SetVolume(newFloat);
				}
			}).onFinished += delegate {
				volumeSlowed = true;
				_soundSlowed = true;
			};

			//Espera terminar a animação
			while (!volumeSlowed) {
				yield return null;
			}
		
			//Espera o som terminar
			while (volumeSlowed) {
				if (_instance._dexterSoundsToPlay.Count < 1 && !_nodulePlaying.isPlaying && volumeSlowed) {

					ATween.FloatTo(originalVolume * 0.2f, originalVolume, 0.5f, delegate (float newFloat) {
						_instance._backgroundSoundNodule.SetVolume(newFloat);

						if (_instance._carSoundNodule != null) {
							_instance._carSoundNodule.SetVolume(newFloat);
						}
					}).onFinished += delegate {
						_soundSlowed = false;
					};

					volumeSlowed = false;
				}
				else {
					yield return null;
				}
			}

			_coroutineCheckerActivated = false;
		}

	}

	/// <summary>
	/// Stopping the current clip, emptying the queue and resetting the flag lets the next
	/// DexterExposable clip play at once.
	/// </summary>
	public static void StopDexterSpechAndClearSpechList()
	{
		_instance._nodulePlaying.Stop();
		_instance._dexterSoundsToPlay.Clear();
		_instance._dexterImportantSoundPlaying = false;
	}

	private void Update()
	{
		// Queued clips play in first-in, first-out order. When background music exists, the fade
		// is started first, and the next clip is taken only after the volume has dropped.
		if (!_dexterImportantSoundPlaying && _dexterSoundsToPlay.Count > 0) {
			
			if (!_soundSlowed && !_coroutineCheckerActivated && _backgroundSoundNodule != null) {
				StartCoroutine(instance.SlowVolumeChecker());
			}
			else if(_soundSlowed || _backgroundSoundNodule == null)
			{
				AudioClip clip = _dexterSoundsToPlay[0];
				_dexterSoundsToPlay.RemoveAt(0);
				_nodulePlaying = ExecuteDexterPlay(clip, SoundLayer.DexterImportant);
			}
		}
	}
}
