/*
 * Represents one sound: Play borrows an AudioSource from ASound, and Advance, given real elapsed
 * time, runs volume fades, tracks the playback position itself and returns the source to ASound
 * when a non-looping clip ends or a stopping fade completes. Output volume multiplies the nodule
 * volume, the fade factor and ASound's layer volume, while pitch follows Time.timeScale unless
 * disablePitchCorrection is set.
 */
using System;
using UnityEngine;

public class ASoundNodule
{
	private const float Tolerance = 0.0001f;

	private AudioClip _clip;
	private int _layer = -1;
	private bool _loop;
	private bool _alive;
	private bool _paused;
	private float _position;
	private float _volume = 1f;
	private float _pitch = 1f;

	private float _fade = 1f;
	private float _fadeFrom;
	private float _fadeTo;
	private float _fadeTime;
	private float _fadeElapsed;
	private ATweenEase _fadeEase;
	private bool _fading;
	private bool _stopAfterFade;

	public bool disablePitchCorrection;

	/// <summary>
	/// Raised only when a non-looping clip plays to its end, not on Stop or on a fade that stops
	/// the sound.
	/// </summary>
	public event Action onTerminated;

	public ASoundNodule()
	{
	}

	internal ASoundNodule(AudioClip clip, int layer, bool loop)
	{
		_clip = clip;
		_layer = layer;
		_loop = loop;
	}

	#region Properties
	public AudioSource audioSource { get; private set; }

	public float volume
	{
		get { return _volume; }
	}

	public float pitch
	{
		get { return _pitch; }
		set
		{
			_pitch = value;
			ApplySettings();
		}
	}

	public bool isPlaying
	{
		get { return _alive && !_paused; }
	}

	internal int layer
	{
		get { return _layer; }
	}

	internal bool isAlive
	{
		get { return _alive; }
	}

	internal bool isFadingOut
	{
		get { return _fading && _stopAfterFade; }
	}
	#endregion

	#region Control
	public void Play()
	{
		if (_clip == null)
		{
			return;
		}

		if (audioSource == null)
		{
			// A held source is reused across replays; a new one is acquired only when none is
			// held.
			audioSource = ASound.AcquireSource(this);
		}

		_alive = true;
		_paused = false;
		_position = 0f;

		audioSource.clip = _clip;
		audioSource.loop = _loop;
		audioSource.time = 0f;
		ApplySettings();
		audioSource.Play();
	}

	public void Pause()
	{
		if (!_alive || _paused)
		{
			return;
		}

		_paused = true;
		audioSource.Pause();
	}

	public void Resume()
	{
		if (!_alive || !_paused)
		{
			return;
		}

		_paused = false;
		// Resumes from the position tracked in Advance, not from the source's own clock.
		audioSource.time = _position;
		audioSource.Play();
	}

	public void Stop()
	{
		if (!_alive)
		{
			return;
		}

		Release();
	}

	public void SetVolume(float volume)
	{
		_volume = volume;
		ApplySettings();
	}
	#endregion

	#region Core
	/// <summary>
	/// Only records the fade; Advance applies it over time, and isFadingOut stays true until a
	/// stopping fade ends.
	/// </summary>
	internal void FadeTo(float target, float time, ATweenEase ease, bool stopAfterFade)
	{
		_fadeFrom = _fade;
		_fadeTo = target;
		_fadeTime = time;
		_fadeElapsed = 0f;
		_fadeEase = ease;
		_fading = true;
		_stopAfterFade = stopAfterFade;
	}

	internal void SetFade(float fade)
	{
		_fade = fade;
		_fading = false;
		ApplySettings();
	}

	internal void ApplySettings()
	{
		if (audioSource == null)
		{
			return;
		}

		audioSource.volume = _volume * _fade * ASound.GetLayerVolume(_layer);
		// Example: volume 0.8, fade 0.5 and layer volume 1 give 0.4; pitch 1 at timeScale 0.5
		// plays at 0.5 unless correction is disabled.
		audioSource.pitch = disablePitchCorrection ? _pitch : _pitch * Time.timeScale;
	}

	internal void Advance(float realDeltaTime)
	{
		if (!_alive)
		{
			return;
		}

		if (_fading)
		{
			_fadeElapsed += realDeltaTime;
			// A zero fade time ends here on the first frame, so the division below never sees
			// zero.
			if (_fadeElapsed >= _fadeTime - Tolerance)
			{
				_fade = _fadeTo;
				_fading = false;
				if (_stopAfterFade)
				{
					Release();
					return;
				}
			}
			else
			{
				_fade = _fadeFrom + (_fadeTo - _fadeFrom) * ATween.Evaluate(_fadeEase, _fadeElapsed / _fadeTime);
			}
		}

		ApplySettings();

		if (_paused)
		{
			return;
		}

		// Real time times the applied pitch matches how fast the source plays: at pitch 0.5, one
		// real second moves the position 0.5 s.
		_position += realDeltaTime * audioSource.pitch;

		if (_position >= _clip.length - Tolerance)
		{
			if (_loop)
			{
				// Example: 10.2 on a 10 s clip wraps to 0.2 while the source keeps looping.
				_position = _clip.length > 0f ? _position % _clip.length : 0f;
				return;
			}

			Release();
			if (onTerminated != null)
			{
				onTerminated();
			}
		}
	}

	private void Release()
	{
		_alive = false;
		_paused = false;
		_fading = false;
		// The source goes back to ASound and the reference is dropped, so a later Play acquires a
		// fresh one.
		audioSource.Stop();
		ASound.ReleaseSource(audioSource);
		audioSource = null;
	}
	#endregion
}
