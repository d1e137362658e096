// Stand-in for UnityEngine.GUI: each call adds a line to the frame's screen list; buttons answer the host's pointer.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUI
	{
		private static List<string> _lines = new List<string>();
		private static readonly Stack<Vector2> _groups = new Stack<Vector2>();

		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static IList<string> lines => _lines.AsReadOnly();
		internal static Vector2 groupOffset => _groups.Count > 0 ? _groups.Peek() : Vector2.zero;

		#region Controls

		public static void Label(Rect position, string text) => Draw("label " + Quote(text), position);

		/// <summary>
		/// The style is ignored, so this is recorded as a plain label, whereas Unity draws the
		/// label with that style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);

		public static void Box(Rect position, string text) => Draw("box " + Quote(text), position);

		public static bool Button(Rect position, string text) => Button(position, text, null);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			DrawButton(position, text, style);
			return Input.GetMouseButtonUp(0) && Hit(position);
		}

		public static bool RepeatButton(Rect position, string text) => RepeatButton(position, text, null);

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			DrawButton(position, text, style);
			return Input.GetMouseButton(0) && Hit(position);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image is null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			Draw("texture " + image.name, position);
		}

		/// <summary>
		/// A group only shifts the controls drawn after it here, whereas Unity also clips the
		/// group's contents to its rectangle.
		/// </summary>
		public static void BeginGroup(Rect position)
		{
			_groups.Push(groupOffset + new Vector2(position.x, position.y));
		}

		public static void EndGroup()
		{
			if (_groups.Count > 0)
			{
				_groups.Pop();
			}
		}

		#endregion

		#region Screen list

		private static void DrawButton(Rect position, string text, GUIStyle style)
		{
			Texture2D background = style?.normal.background;
			Draw("button " + (background is null ? string.Empty : background.name + " ") + Quote(text), position);
		}

		private static bool Hit(Rect position) => position.Contains(GUIUtility.ScreenToGUIPoint(Input.guiPointer));

		private static string Quote(string text) => "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"";

		private static void Draw(string what, Rect position)
		{
			Vector2 offset = groupOffset;
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (Vector2 corner in new[] { new Vector2(position.x, position.y), new Vector2(position.xMax, position.y), new Vector2(position.x, position.yMax), new Vector2(position.xMax, position.yMax) })
			{
				Vector3 p = matrix.MultiplyPoint(corner + offset);
				x0 = Math.Min(x0, p.x);
				y0 = Math.Min(y0, p.y);
				x1 = Math.Max(x1, p.x);
				y1 = Math.Max(y1, p.y);
			}
			string line = string.Format(CultureInfo.InvariantCulture, "{0} {1},{2} {3}x{4}", what, Round(x0), Round(y0), Round(x1 - x0), Round(y1 - y0));
			if (color.a < 1f)
			{
				line += string.Format(CultureInfo.InvariantCulture, " a={0:F2}", color.a);
			}
			_lines.Add(line);
		}

		private static int Round(float v) => (int)Math.Round(v, MidpointRounding.AwayFromZero);

		#endregion

		#region Player loop

		internal static void BeginFrame()
		{
			_lines = new List<string>();
		}

		internal static void BeginScript()
		{
			color = Color.white;
			matrix = Matrix4x4.identity;
			_groups.Clear();
		}

		internal static void Reset()
		{
			BeginFrame();
			BeginScript();
		}

		#endregion
	}
}
