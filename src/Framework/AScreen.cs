/*
 * Maps the real screen to a virtual GUI space 768 units tall whose width follows the aspect ratio,
 * and draws a full-screen black fade. The size getters call Refresh, which recomputes the scale
 * only after the screen size changes. The fade is one alpha value tweened by ATween and painted by
 * FrameworkCore's OnGUI through DrawFade.
 */
using UnityEngine;

public static class AScreen
{
	private const float VirtualHeight = 768f;

	private static float _proportion = 1f;
	private static int _screenWidth;
	private static int _screenHeight;
	private static float _width;
	private static float _height;

	private static Texture2D _blackDot;
	private static float _fadeAlpha;
	private static bool _isFaded;
	private static ATweenNodule _fadeTween;

	#region Size
	public static float width
	{
		get
		{
			Refresh();
			return _width;
		}
	}

	public static float height
	{
		get
		{
			Refresh();
			return _height;
		}
	}

	public static float halfWidth
	{
		get { return width * 0.5f; }
	}

	public static float halfHeight
	{
		get { return height * 0.5f; }
	}

	public static void SetProportion()
	{
		_screenWidth = Screen.width;
		_screenHeight = Screen.height;
		// Example: a 1280x720 screen gives proportion 720/768 = 0.9375 and a virtual width of
		// 1280/0.9375 ≈ 1365.3; the cached sizes start at 0, so the first getter call computes
		// this.
		_proportion = _screenHeight / VirtualHeight;
		_width = _screenWidth / _proportion;
		_height = VirtualHeight;
	}

	public static void ManageResolution()
	{
		Refresh();
		// Scales GUI drawing so layouts written in virtual units fill the real screen.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(_proportion, _proportion, 1f));
	}

	/// <summary>
	/// Turns a bottom-left pixel position such as Input.mousePosition into top-left virtual units;
	/// on a 720-high screen (640, 720) becomes about (682.7, 0).
	/// </summary>
	public static Vector2 SetUpVector2ForGUI(Vector2 position)
	{
		Refresh();
		return new Vector2(position.x / _proportion, (Screen.height - position.y) / _proportion);
	}

	public static void SetUpVector2ForGUI(ref Vector2 position)
	{
		position = SetUpVector2ForGUI(position);
	}

	private static void Refresh()
	{
		if (Screen.width != _screenWidth || Screen.height != _screenHeight)
		{
			SetProportion();
		}
	}
	#endregion

	#region Fade
	public static bool isFaded
	{
		get { return _isFaded; }
	}

	public static Texture2D blackDotImg
	{
		get
		{
			if (_blackDot == null)
			{
				_blackDot = new Texture2D(1, 1);
				_blackDot.name = "blackDot";
			}
			return _blackDot;
		}
	}

	public static ATweenNodule FadeOut(float duration)
	{
		// isFaded changes at once, before the tween finishes.
		_isFaded = true;
		return FadeTo(1f, duration);
	}

	public static ATweenNodule FadeIn(float duration)
	{
		_isFaded = false;
		return FadeTo(0f, duration);
	}

	private static ATweenNodule FadeTo(float alpha, float duration)
	{
		FrameworkCore.Ensure();
		// Stopping the old fade lets the new one start from the current alpha; the true argument
		// makes it run at real speed whatever Time.timeScale is.
		if (_fadeTween != null)
		{
			_fadeTween.Stop();
		}
		_fadeTween = ATween.FloatTo(_fadeAlpha, alpha, duration, true, ATweenEase.Linear, false, 0f, value => _fadeAlpha = value);
		return _fadeTween;
	}

	internal static void DrawFade()
	{
		if (_fadeAlpha <= 0f)
		{
			return;
		}

		// Identity matrix so the rect covers real pixels, not virtual units; GUI.color tints the
		// dot black with _fadeAlpha as opacity.
		GUI.matrix = Matrix4x4.identity;
		GUI.color = new Color(0f, 0f, 0f, _fadeAlpha);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackDotImg);
	}

	internal static void ClearFade()
	{
		_fadeAlpha = 0f;
		_isFaded = false;
		// Ensure calls this right after ATween.Clear has stopped every tween.
		_fadeTween = null;
	}
	#endregion
}
