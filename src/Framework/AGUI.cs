/*
 * Immediate-mode GUI helpers over Unity's GUI that read the mouse directly. Buttons fire on the
 * frame the left button is released inside their rect and draw the pressed image while it is held.
 * A group stack records each group's absolute origin. For groups opened with input clipping, it
 * also records a screen rect outside which the pointer counts as outside every control.
 * SliderContainer uses that clipping for a drag-scrolled view, optionally paired with a SliderBar
 * that shows and edits the same scroll.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AGUI
{
	/// <summary>
	/// Parallel stacks with one origin and one clip flag per open group. _inputClips holds entries
	/// only for flagged groups, so EndGroup pops it only then.
	/// </summary>
	private static List<Vector2> _groupOrigins = new List<Vector2>();
	private static List<bool> _groupClipsInput = new List<bool>();
	private static List<Rect> _inputClips = new List<Rect>();

	#region Buttons
	public static bool Button(Rect rect)
	{
		return Button(rect, null, 0f);
	}

	public static bool Button(Rect rect, AStyle style)
	{
		return Button(rect, style, 0f);
	}

	/// <summary>
	/// touchMargin enlarges the hit area on every side; the result is true only on the release
	/// frame, so holding does not repeat.
	/// </summary>
	public static bool Button(Rect rect, AStyle style, float touchMargin)
	{
		bool inside = IsPointerInside(rect, touchMargin);
		DrawStyle(rect, style, inside && Input.GetMouseButton(0));
		return inside && Input.GetMouseButtonUp(0);
	}

	public static bool RepeatButton(Rect rect, AStyle style)
	{
		return RepeatButton(rect, style, 0f);
	}

	/// <summary>
	/// True on every frame the left button is held inside the rect.
	/// </summary>
	public static bool RepeatButton(Rect rect, AStyle style, float touchMargin)
	{
		bool held = IsPointerInside(rect, touchMargin) && Input.GetMouseButton(0);
		DrawStyle(rect, style, held);
		return held;
	}

	public static bool TextButton(Rect rect, string text, AStyle style)
	{
		bool clicked = Button(rect, style);
		// style must be non-null here, unlike in Button.
		GUI.Label(rect, text, style.ToGUIStyle());
		return clicked;
	}
	#endregion

	#region Drawing
	public static void Label(Rect rect, string text, GUIStyle style)
	{
		GUI.Label(rect, text, style);
	}

	public static void DrawTexture(Rect rect, AImage image)
	{
		GUI.DrawTexture(rect, image);
	}

	public static void DrawTexture(Rect rect, TextureAtlas image)
	{
		GUI.DrawTexture(rect, image.texture);
	}

	public static void BeginGroup(Rect rect)
	{
		BeginGroup(rect, false);
	}

	public static void EndGroup()
	{
		GUI.EndGroup();
		if (_groupOrigins.Count > 0)
		{
			_groupOrigins.RemoveAt(_groupOrigins.Count - 1);
			if (_groupClipsInput[_groupClipsInput.Count - 1])
			{
				_inputClips.RemoveAt(_inputClips.Count - 1);
			}
			_groupClipsInput.RemoveAt(_groupClipsInput.Count - 1);
		}
	}

	private static void DrawStyle(Rect rect, AStyle style, bool pressed)
	{
		if (style == null)
		{
			return;
		}

		AImage image = style.textureNormal;
		if (pressed)
		{
			// Pressed state prefers the down image, then the over image, then the normal one.
			image = style.textureDown ?? style.textureOver ?? style.textureNormal;
		}

		if (image != null)
		{
			GUI.DrawTexture(rect, image);
		}
	}
	#endregion

	#region Pointer
	internal static Vector2 pointer
	{
		// Input.mousePosition counts y from the bottom and GUI from the top, so y is flipped.
		// ScreenToGUIPoint then maps the point into the current group's space.
		get { return GUIUtility.ScreenToGUIPoint(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)); }
	}

	internal static bool IsPointerInside(Rect rect, float margin)
	{
		Vector2 point = pointer;
		// Margin grows the rect on all sides: rect (10, 10, 20, 20) with margin 5 accepts x and y
		// from 5 to 35.
		bool inside = point.x >= rect.x - margin && point.x <= rect.x + rect.width + margin
			&& point.y >= rect.y - margin && point.y <= rect.y + rect.height + margin;

		if (!inside || _inputClips.Count == 0)
		{
			return inside;
		}

		Vector2 origin = currentOrigin;
		Rect clip = _inputClips[_inputClips.Count - 1];
		// Adding the group's absolute origin turns the point back into screen space to test
		// against the innermost clip rect.
		float x = point.x + origin.x;
		float y = point.y + origin.y;
		return x >= clip.x && x <= clip.x + clip.width && y >= clip.y && y <= clip.y + clip.height;
	}

	private static void BeginGroup(Rect rect, bool clipInput)
	{
		// Origins accumulate: a group at (0, -30) inside one at (100, 50) has absolute origin
		// (100, 20).
		Vector2 origin = currentOrigin + new Vector2(rect.x, rect.y);
		_groupOrigins.Add(origin);
		_groupClipsInput.Add(clipInput);
		if (clipInput)
		{
			_inputClips.Add(new Rect(origin.x, origin.y, rect.width, rect.height));
		}
		GUI.BeginGroup(rect);
	}

	internal static void ClearGroups()
	{
		_groupOrigins.Clear();
		_groupClipsInput.Clear();
		_inputClips.Clear();
	}

	private static Vector2 currentOrigin
	{
		get { return _groupOrigins.Count > 0 ? _groupOrigins[_groupOrigins.Count - 1] : Vector2.zero; }
	}
	#endregion

	#region Slider
	public class SliderBar
	{
		public AImage.FromAtlas backgroundImage;
		public AStyle sliderStyle;
		public AStyle topLeftStyle;
		public AStyle bottomRightStyle;
		public AGuiOrientation sliderOrientation;
		public float sliderOffset;
		public float topOrLeftOffset;
		public float valueToScrollOnClick;

		private Vector2 _position;
		private bool _positionSet;
		private float _size;

		public SliderBar()
		{
		}

		public SliderBar(AGuiOrientation orientation, float size, AStyle sliderStyle, AImage.FromAtlas backgroundImage)
		{
			sliderOrientation = orientation;
			_size = size;
			this.sliderStyle = sliderStyle;
			this.backgroundImage = backgroundImage;
		}

		public Vector2 position
		{
			get { return _position; }
			set
			{
				_position = value;
				_positionSet = true;
			}
		}

		/// <summary>
		/// Draws the bar for a fraction from 0 to 1 and returns it as changed by arrow clicks or
		/// dragging. With no position set, the bar sits at the view's top-right edge.
		/// </summary>
		internal float Draw(Rect view, float fraction)
		{
			Vector2 origin = _positionSet ? _position : new Vector2(view.x + view.width, view.y);
			float barWidth = backgroundImage != null ? backgroundImage.width : 0f;
			float barLength = backgroundImage != null ? backgroundImage.height : _size;

			if (backgroundImage != null)
			{
				GUI.DrawTexture(new Rect(origin.x, origin.y, barWidth, barLength), backgroundImage);
			}

			if (topLeftStyle != null && topLeftStyle.textureNormal != null)
			{
				Rect up = new Rect(origin.x, origin.y, topLeftStyle.textureNormal.width, topLeftStyle.textureNormal.height);
				if (Button(up, topLeftStyle))
				{
					fraction -= valueToScrollOnClick;
				}
			}

			if (bottomRightStyle != null && bottomRightStyle.textureNormal != null)
			{
				Rect down = new Rect(origin.x, origin.y + barLength - bottomRightStyle.textureNormal.height, bottomRightStyle.textureNormal.width, bottomRightStyle.textureNormal.height);
				if (Button(down, bottomRightStyle))
				{
					fraction += valueToScrollOnClick;
				}
			}

			fraction = Mathf.Clamp(fraction, 0f, 1f);

			if (sliderStyle == null || sliderStyle.textureNormal == null)
			{
				return fraction;
			}

			float knobWidth = sliderStyle.textureNormal.width;
			float knobHeight = sliderStyle.textureNormal.height;
			// Travel is sliderOffset if positive, else the constructor size if positive, else bar
			// length minus knob height and top offset, floored at zero.
			float travel = sliderOffset > 0f ? sliderOffset : (_size > 0f ? _size : Mathf.Max(0f, barLength - knobHeight - topOrLeftOffset));
			float knobX = origin.x + (barWidth - knobWidth) * 0.5f;
			float trackTop = origin.y + topOrLeftOffset;

			Rect track = new Rect(knobX, trackTop, knobWidth, travel + knobHeight);
			if (IsPointerInside(track, 0f) && Input.GetMouseButton(0) && travel > 0f)
			{
				// Pointer maps to the knob centre: track top 100, knob height 20, travel 200 and
				// pointer y 210 give (210 - 100 - 10) / 200 = 0.5.
				fraction = Mathf.Clamp((pointer.y - trackTop - knobHeight * 0.5f) / travel, 0f, 1f);
			}

			Rect knob = new Rect(knobX, trackTop + travel * fraction, knobWidth, knobHeight);
			DrawStyle(knob, sliderStyle, IsPointerInside(knob, 0f) && Input.GetMouseButton(0));
			return fraction;
		}
	}

	public class SliderContainer
	{
		private Vector2 _position;
		private Vector2 _size;
		private float _contentSize;
		private SliderBar _sliderBar;

		private float _scroll;
		private bool _dragging;
		private float _lastPointerY;

		public SliderContainer(Vector2 position, Vector2 size, float contentSize, AGUI.SliderBar sliderBar)
		{
			_position = position;
			_size = size;
			_contentSize = contentSize;
			_sliderBar = sliderBar;
		}

		private Rect view
		{
			get { return new Rect(_position.x, _position.y, _size.x, _size.y); }
		}

		private float scrollRange
		{
			get { return Mathf.Max(0f, _contentSize - _size.y); }
		}

		public void Open()
		{
			Open(_contentSize);
		}

		/// <summary>
		/// Opens two groups that Close ends, so it must be paired with Close in the same GUI pass.
		/// A press inside the view starts a drag, and while held, moving the pointer up 10 raises
		/// the scroll by 10.
		/// </summary>
		public void Open(float contentSize)
		{
			_contentSize = contentSize;

			if (Input.GetMouseButtonDown(0) && IsPointerInside(view, 0f))
			{
				_dragging = true;
				_lastPointerY = pointer.y;
			}
			else if (_dragging && Input.GetMouseButton(0))
			{
				float pointerY = pointer.y;
				_scroll -= pointerY - _lastPointerY;
				_lastPointerY = pointerY;
			}
			else
			{
				_dragging = false;
			}

			// Scroll stays between 0 and content height minus view height, so content shorter than
			// the view cannot scroll.
			_scroll = Mathf.Clamp(_scroll, 0f, scrollRange);

			BeginGroup(view, true);
			// The outer group clips input to the view. The inner one is shifted up by the scroll
			// and is at least as tall as the view.
			BeginGroup(new Rect(0f, -_scroll, _size.x, Mathf.Max(_contentSize, _size.y)));
		}

		public void Close()
		{
			EndGroup();
			EndGroup();

			if (_sliderBar != null)
			{
				float range = scrollRange;
				// Drawn after both groups end, in the caller's space. Content 500 in a view of 200
				// gives range 300, so scroll 150 is fraction 0.5. The returned fraction is written
				// back, so the bar can move the view.
				float fraction = _sliderBar.Draw(view, range > 0f ? _scroll / range : 0f);
				_scroll = fraction * range;
			}
		}
	}
	#endregion
}
