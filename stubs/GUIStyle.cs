// Stand-in for UnityEngine.GUIStyle: style values; text is measured with a fixed stand-in metric (no fonts render).
using System;

namespace UnityEngine
{
	public class GUIStyle
	{
		private const float FontSize = 16f;

		public Font font;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset border = new RectOffset();

		public static GUIStyle none => new GUIStyle();

		// Stand-in metric: a 16 px font, each character half as wide, a line 1.2 times as high.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			return new Vector2(longest * CharWidth, lines.Length * LineHeight);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			int count = 0;
			foreach (string line in (content.text ?? string.Empty).Split('\n'))
			{
				count += wordWrap ? WrappedLines(line, width) : 1;
			}
			return count * LineHeight;
		}

		private static float CharWidth => FontSize * 0.5f;
		private static float LineHeight => (float)Math.Round(FontSize * 1.2f);

		private int WrappedLines(string line, float width)
		{
			int perLine = Math.Max(1, (int)(width / CharWidth));
			int lines = 1;
			int used = 0;
			foreach (string word in line.Split(' '))
			{
				int needed = used == 0 ? word.Length : used + 1 + word.Length;
				if (needed > perLine && used > 0)
				{
					lines++;
					used = word.Length;
				}
				else
				{
					used = needed;
				}
			}
			return lines;
		}
	}
}
