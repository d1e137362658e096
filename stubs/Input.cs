// Stand-in for UnityEngine.Input: the keys, pointer (mouse and one touch) and acceleration that the host feeds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		private static readonly Dictionary<KeyCode, int> _keyFrames = new Dictionary<KeyCode, int>();
		private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _heldBefore = new HashSet<KeyCode>();
		private static readonly Queue<(Vector2 point, int frames)> _presses = new Queue<(Vector2, int)>();
		private static int _pressFrames;
		private static bool _down;
		private static bool _downBefore;
		private static Vector2 _pointer;

		#region Pointer

		public static Vector3 mousePosition => new Vector3(_pointer.x, Screen.height - _pointer.y, 0f);

		public static bool multiTouchEnabled { get; set; }

		/// <summary>
		/// The one touch mirrors the pointer and its phase is never Moved, whereas Unity lists only
		/// real touches, so a desktop mouse gives none.
		/// </summary>
		public static Touch[] touches
		{
			get
			{
				if (!_down && !_downBefore)
				{
					return new Touch[0];
				}
				TouchPhase phase = !_down ? TouchPhase.Ended : _downBefore ? TouchPhase.Stationary : TouchPhase.Began;
				return new[] { new Touch { fingerId = 0, position = mousePosition, phase = phase } };
			}
		}

		public static int touchCount => touches.Length;

		/// <summary>
		/// Only button 0 is ever reported down, whereas Unity also reports the right and middle
		/// buttons as 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && _down;
		public static bool GetMouseButtonDown(int button) => button == 0 && _down && !_downBefore;
		public static bool GetMouseButtonUp(int button) => button == 0 && !_down && _downBefore;

		// The pointer in GUI coordinates (x right, y down from the top-left).
		internal static Vector2 guiPointer => _pointer;

		#endregion

		#region Keys

		public static bool GetKey(KeyCode key) => _held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => _held.Contains(key) && !_heldBefore.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !_held.Contains(key) && _heldBefore.Contains(key);
		public static bool GetKey(string name) => GetKey(KeyFromName(name));
		public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
		public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

		/// <summary>
		/// Axes jump straight to -1, 0 or 1 here, whereas Unity smooths keyboard axes so they ramp
		/// through fractions over several frames.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal":
					return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical":
					return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
				default:
					throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			}
		}

		private static float Axis(KeyCode arrow, KeyCode letter) => GetKey(arrow) || GetKey(letter) ? 1f : 0f;

		/// <summary>
		/// Names outside this list throw here, whereas Unity also accepts others, such as function
		/// keys like "f1" and mouse buttons like "mouse 0".
		/// </summary>
		private static KeyCode KeyFromName(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
			}
			if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z')
			{
				return KeyCode.A + (name[0] - 'a');
			}
			if (name.Length == 1 && name[0] >= '0' && name[0] <= '9')
			{
				return KeyCode.Alpha0 + (name[0] - '0');
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		#endregion

		public static Vector3 acceleration => EngineHost.Acceleration;

		#region Host

		internal static void Press(float x, float y, int frames)
		{
			_presses.Enqueue((new Vector2(x, y), Math.Max(1, frames)));
		}

		internal static void HoldKey(KeyCode key, int frames)
		{
			_keyFrames[key] = Math.Max(1, frames);
		}

		// A press is down for its frames, then up for one frame before the next press starts.
		internal static void BeginFrame()
		{
			_downBefore = _down;
			if (_pressFrames > 0)
			{
				_pressFrames--;
				_down = true;
			}
			else if (_down)
			{
				_down = false;
			}
			else if (_presses.Count > 0)
			{
				(Vector2 point, int frames) = _presses.Dequeue();
				_pointer = point;
				_pressFrames = frames - 1;
				_down = true;
			}
			_heldBefore.Clear();
			_heldBefore.UnionWith(_held);
			_held.Clear();
			foreach (KeyCode key in new List<KeyCode>(_keyFrames.Keys))
			{
				_held.Add(key);
				if (--_keyFrames[key] <= 0)
				{
					_keyFrames.Remove(key);
				}
			}
		}

		internal static void Reset()
		{
			_keyFrames.Clear();
			_held.Clear();
			_heldBefore.Clear();
			_presses.Clear();
			_pressFrames = 0;
			_down = false;
			_downBefore = false;
			_pointer = Vector2.zero;
			multiTouchEnabled = false;
		}

		#endregion
	}
}
