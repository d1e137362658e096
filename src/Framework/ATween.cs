/*
 * Static tween scheduler. Each typed helper turns its start and end values into two closures, one
 * mapping eased progress to an interpolated value and one reporting the exact end value, and
 * passes them to Add. Add registers an ATweenNodule, FrameworkCore's Update advances all of them
 * through UpdateCore, and finished ones are removed after each pass. Evaluate holds the easing
 * curves, which ASoundNodule fades also use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ATween
{
	private static List<ATweenNodule> _nodules = new List<ATweenNodule>();

	#region Float
	public static ATweenNodule FloatTo(float from, float to, float time, Action<float> onUpdate)
	{
		return FloatTo(from, to, time, false, ATweenEase.Linear, false, 0f, onUpdate);
	}

	public static ATweenNodule FloatTo(float from, float to, float time, ATweenEase ease, float delay, Action<float> onUpdate)
	{
		return FloatTo(from, to, time, false, ease, false, delay, onUpdate);
	}

	public static ATweenNodule FloatTo(float from, float to, float time, bool ignoreTimeScale, ATweenEase ease, float delay, Action<float> onUpdate)
	{
		return FloatTo(from, to, time, ignoreTimeScale, ease, false, delay, onUpdate);
	}

	public static ATweenNodule FloatTo(float from, float to, float time, bool ignoreTimeScale, ATweenEase ease, bool loop, float delay, Action<float> onUpdate)
	{
		// Example: from 10 to 20 at eased progress 0.25 reports 12.5; the end closure reports
		// exactly 20.
		return Add(time, ignoreTimeScale, ease, loop, delay, e => onUpdate(from + (to - from) * e), () => onUpdate(to));
	}
	#endregion

	#region Vector3
	public static ATweenNodule Vector3To(Vector3 from, Vector3 to, float time, Action<Vector3> onUpdate)
	{
		return Vector3To(from, to, time, false, ATweenEase.Linear, false, 0f, onUpdate);
	}

	public static ATweenNodule Vector3To(Vector3 from, Vector3 to, float time, ATweenEase ease, float delay, Action<Vector3> onUpdate)
	{
		return Vector3To(from, to, time, false, ease, false, delay, onUpdate);
	}

	public static ATweenNodule Vector3To(Vector3 from, Vector3 to, float time, bool ignoreTimeScale, ATweenEase ease, bool loop, float delay, Action<Vector3> onUpdate)
	{
		return Add(time, ignoreTimeScale, ease, loop, delay, e => onUpdate(from + (to - from) * e), () => onUpdate(to));
	}
	#endregion

	#region Quaternion, Color, Rect
	public static ATweenNodule QuaternionTo(Quaternion from, Quaternion to, float time, ATweenEase ease, Action<Quaternion> onUpdate)
	{
		// Quaternion.Lerp clamps its parameter to 0..1, so a Spring overshoot is flattened for
		// rotations, unlike the other helpers.
		return Add(time, false, ease, false, 0f, e => onUpdate(Quaternion.Lerp(from, to, e)), () => onUpdate(to));
	}

	public static ATweenNodule ColorTo(Color from, Color to, float time, ATweenEase ease, float delay, Action<Color> onUpdate)
	{
		return Add(time, false, ease, false, delay, e => onUpdate(new Color(
			from.r + (to.r - from.r) * e,
			from.g + (to.g - from.g) * e,
			from.b + (to.b - from.b) * e,
			from.a + (to.a - from.a) * e)), () => onUpdate(to));
	}

	public static ATweenNodule RectTo(Rect from, Rect to, float time, ATweenEase ease, float delay, Action<Rect> onUpdate)
	{
		return RectTo(from, to, time, false, ease, false, delay, onUpdate);
	}

	public static ATweenNodule RectTo(Rect from, Rect to, float time, bool ignoreTimeScale, ATweenEase ease, bool loop, float delay, Action<Rect> onUpdate)
	{
		return Add(time, ignoreTimeScale, ease, loop, delay, e => onUpdate(new Rect(
			from.x + (to.x - from.x) * e,
			from.y + (to.y - from.y) * e,
			from.width + (to.width - from.width) * e,
			from.height + (to.height - from.height) * e)), () => onUpdate(to));
	}
	#endregion

	#region Core
	/// <summary>
	/// Maps linear progress t to eased progress; t is not clamped, and any other ease value falls
	/// back to linear.
	/// </summary>
	internal static float Evaluate(ATweenEase ease, float t)
	{
		switch (ease)
		{
			case ATweenEase.CubicIn:
				return t * t * t;
			// Mirrors CubicIn: t = 0.5 gives 1 - 0.125 = 0.875.
			case ATweenEase.CubicOut:
				t = 1f - t;
				return 1f - t * t * t;
			case ATweenEase.CubicInOut:
				// Example: t = 0.25 gives 4 * 0.015625 = 0.0625; t = 0.75 sets t to 0.5 and gives
				// 1 - 0.0625 = 0.9375.
				if (t < 0.5f)
				{
					return 4f * t * t * t;
				}
				t = 2f - 2f * t;
				return 1f - t * t * t * 0.5f;
			case ATweenEase.Spring:
				// Starts at 0 and ends at 1 but overshoots between: t = 0.5 gives about (0.72 *
				// 0.218 + 0.5) * 1.6 ≈ 1.05.
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			default:
				return t;
		}
	}

	private static ATweenNodule Add(float time, bool ignoreTimeScale, ATweenEase ease, bool loop, float delay, Action<float> apply, Action applyEnd)
	{
		FrameworkCore.Ensure();
		ATweenNodule nodule = new ATweenNodule(time, ignoreTimeScale, ease, loop, delay, apply, applyEnd);
		_nodules.Add(nodule);
		return nodule;
	}

	internal static void UpdateCore()
	{
		// Advancing a snapshot lets update callbacks start or stop tweens without breaking the
		// loop.
		foreach (ATweenNodule nodule in _nodules.ToArray())
		{
			nodule.Advance();
		}
		_nodules.RemoveAll(nodule => !nodule.isAlive);
	}

	internal static void Clear()
	{
		foreach (ATweenNodule nodule in _nodules)
		{
			// Each tween is stopped before the list is replaced, so references held elsewhere are
			// stopped too.
			nodule.Stop();
		}
		_nodules = new List<ATweenNodule>();
	}
	#endregion
}
