/*
 * A countdown made by ATimer.TimedFunction and advanced each frame by ATimer.UpdateCore; it fires
 * once both the scaled time and the frame count have been reached, and repeats when looping.
 */
using System;
using UnityEngine;

public class ATimerNodule
{
	private const float Tolerance = 0.0001f;

	private float _time;
	private bool _loop;
	private int _repeats;
	private int _frames;
	private Action _callback;

	private float _elapsed;
	private int _framesWaited;
	private int _timesFired;
	private float _createdAt;
	private bool _alive;

	public bool isAlive
	{
		get { return _alive; }
	}

	public ATimerNodule()
	{
	}

	internal ATimerNodule(float time, bool loop, int repeats, int frames, Action callback)
	{
		_time = time;
		_loop = loop;
		_repeats = repeats;
		_frames = frames;
		_callback = callback;
		_createdAt = Time.time;
		_alive = true;
	}

	public void Stop()
	{
		_alive = false;
	}

	public void Antecipate()
	{
		if (_alive)
		{
			Fire();
		}
	}

	internal void Advance()
	{
		// Skips the creation frame so a timer made mid-frame does not count that frame's delta.
		if (!_alive || Time.time == _createdAt)
		{
			return;
		}

		_elapsed += Time.deltaTime;
		_framesWaited++;

		if (_elapsed >= _time - Tolerance && _framesWaited >= _frames)
		{
			Fire();
		}
	}

	private void Fire()
	{
		_timesFired++;
		_elapsed = 0f;
		_framesWaited = 0;

		// A non-looping timer dies after one fire; a looping one dies after _repeats fires, or
		// never when _repeats is 0, so loop with repeats 3 fires three times. The callback runs
		// after this.
		if (!_loop || (_repeats > 0 && _timesFired >= _repeats))
		{
			_alive = false;
		}

		if (_callback != null)
		{
			_callback();
		}
	}
}
