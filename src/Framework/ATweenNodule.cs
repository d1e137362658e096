/*
 * Drives one tween. Each Advance adds a frame's time, either scaled Time.deltaTime or unscaled
 * real time. It first uses up the delay, then calls apply with the eased fraction elapsed / time.
 * Once elapsed reaches time it calls applyEnd, then restarts if looping, or marks itself dead and
 * raises onFinished.
 */
using System;
using UnityEngine;

public class ATweenNodule
{
	private const float Tolerance = 0.0001f;

	private float _time;
	private float _delay;
	private ATweenEase _ease;
	private bool _ignoreTimeScale;
	private bool _loop;
	private Action<float> _apply;
	private Action _applyEnd;

	private float _elapsed;
	private float _createdAt;
	private float _lastRealTime;
	private bool _alive;

	public event Action onFinished;

	public ATweenNodule()
	{
	}

	internal ATweenNodule(float time, bool ignoreTimeScale, ATweenEase ease, bool loop, float delay, Action<float> apply, Action applyEnd)
	{
		_time = time;
		_ignoreTimeScale = ignoreTimeScale;
		_ease = ease;
		_loop = loop;
		_delay = delay;
		_apply = apply;
		_applyEnd = applyEnd;
		_createdAt = Time.time;
		_lastRealTime = Time.realtimeSinceStartup;
		_alive = true;
	}

	internal bool isAlive
	{
		get { return _alive; }
	}

	public void Stop()
	{
		_alive = false;
	}

	internal void Advance()
	{
		// Skips the frame it was created in, or a frame in which no real time has passed.
		if (!_alive || (_ignoreTimeScale ? Time.realtimeSinceStartup == _lastRealTime : Time.time == _createdAt))
		{
			return;
		}

		float deltaTime = Time.deltaTime;
		if (_ignoreTimeScale)
		{
			deltaTime = Time.realtimeSinceStartup - _lastRealTime;
			_lastRealTime = Time.realtimeSinceStartup;
		}

		if (_delay > 0f)
		{
			_delay -= deltaTime;
			if (_delay > Tolerance)
			{
				return;
			}
			// Leftover time carries over: a delay of 0.1 and a step of 0.25 give -0.15, so 0.15
			// goes into elapsed.
			deltaTime = Mathf.Max(0f, -_delay);
			_delay = 0f;
		}

		_elapsed += deltaTime;

		if (_elapsed < _time - Tolerance)
		{
			_apply(ATween.Evaluate(_ease, _elapsed / _time));
			return;
		}

		_applyEnd();

		if (_loop && _time > 0f)
		{
			_elapsed = 0f;
			return;
		}

		_alive = false;
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
