/*
 * Holds GUI text settings and builds a new Unity GUIStyle from the font, alignment, word wrap and
 * normal text color; CalcSize measures text with a style built on every call.
 */
using UnityEngine;

public class AStyle
{
	public AImage textureNormal;
	public AImage textureDown;
	public AImage textureOver;

	public Font font;
	public TextAnchor alignment = TextAnchor.UpperLeft;
	public Color textColor = Color.black;
	public bool wordWrap;

	public Vector2 CalcSize(string text)
	{
		return ToGUIStyle().CalcSize(new GUIContent(text));
	}

	internal GUIStyle ToGUIStyle()
	{
		GUIStyle style = new GUIStyle();
		style.font = font;
		style.alignment = alignment;
		style.wordWrap = wordWrap;
		style.normal.textColor = textColor;
		return style;
	}
}
