/*
 * Options window for the menu. On enable it springs up from below the screen into the centre. Each
 * GUI pass draws a close button, two phone-only toggles and one volume row per sound layer.
 * Closing slides the window back down before switching the manager to MainScreen. UpdateRects
 * recomputes the centred and off-screen rects every frame. _actualizeGuiGroupActualRect picks
 * between snapping to the centre and following a tween, and _buttonClicked blocks clicks once
 * closing has begun.
 */
using UnityEngine;

public class OptionsMenu : ABehaviour<MenuBehaviour>
{
	#region Variables
	private AImage.FromAtlas _texWindowBg;
	private Rect _textWindowBgRect;

	private AStyle _styleCloseBtn;
	private Rect _styleCloseBtnRect;

	private AStyle _styleOptionBtn;
	private GUIStyle _textStyle;

	protected Rect _guiGroupFinalRect;
	private Rect _guiGroupInitialRect;
	protected Rect _guiGroupActualRect;
	/// <summary>
	/// Set when the slide-in tween finishes; while true, UpdateRects pins the window to the centred
	/// rect so it follows screen size changes. Cleared before the slide-out so the tween owns the
	/// rect.
	/// </summary>
	protected bool _actualizeGuiGroupActualRect = false;

	/// <summary>
	/// Checked by every button so nothing reacts during the slide-out; reset on each enable.
	/// </summary>
	protected bool _buttonClicked = false;

	private bool _isPhone;

	private const float RowHeight = 35f;

	/// <summary>
	/// Parallel to _soundLayerNames: the name at the same index labels each layer.
	/// </summary>
	private static readonly SoundLayer[] _soundLayers = new SoundLayer[] {SoundLayer.BackgroundMusic, SoundLayer.CarBackgroundMusic, SoundLayer.SFX, SoundLayer.DexterImportant, SoundLayer.DexterExposable};
	private static readonly string[] _soundLayerNames = new string[] {"Music", "Car music", "Effects", "Voice", "Comments"};
	#endregion

	#region ABehaviour implementation
	public override void AInitialize()
	{
		Texture2D mainAtlas = ADataManager.GetTexture("Atlas/MenuScene_01");
		_texWindowBg = ADataManager.GetAImageFromAtlas(mainAtlas, "menu_loadgame_bg");
		_textWindowBgRect = new Rect(0f, 0f, _texWindowBg.width, _texWindowBg.height);

		_styleCloseBtn = new AStyle();
		_styleCloseBtn.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_exit_sm");
		_styleCloseBtn.textureOver = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_exit_selected_sm");
		_styleCloseBtnRect = new Rect(713, 45, _styleCloseBtn.textureNormal.width, _styleCloseBtn.textureNormal.height);

		_styleOptionBtn = new AStyle();
		_styleOptionBtn.textureDown = ADataManager.GetAImageFromAtlas(mainAtlas, "loadgame_selection");

		_textStyle = new GUIStyle();
		_textStyle.font = ADataManager.GetFont("Fonts/Conduit");
		_textStyle.normal.textColor = Color.white;

		_isPhone = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

		// Needs _texWindowBg for the size, so it comes after the load; the window then starts
		// off-screen below.
		UpdateRects();
		_guiGroupActualRect = _guiGroupInitialRect;
	}

	public override void AUpdate()
	{
		UpdateRects();
	}

	public override void AOnEnable()
	{
		ATween.RectTo(_guiGroupInitialRect, _guiGroupFinalRect, 0.5f, true, ATweenEase.Spring, false, 0.0f, delegate(Rect newRect)
		{
			_guiGroupActualRect = newRect;
		}).onFinished += delegate()
		{
			_actualizeGuiGroupActualRect = true;
		};

		_buttonClicked = false;
	}

	public override void AOnGUI()
	{
		AGUI.BeginGroup(_guiGroupActualRect);
		AGUI.DrawTexture(_textWindowBgRect, _texWindowBg);

		if (AGUI.Button(_styleCloseBtnRect, _styleCloseBtn) && !_buttonClicked)
		{
			_buttonClicked = true;
			PrepareToDisable(MenuBehaviour.MainScreen);
		}

		int row = 0;

		// On phones the toggles take rows 0 and 1, so volume rows start at row 2; elsewhere at row
		// 0.
		if (_isPhone)
		{
			if (OptionButton(row++, "Drive type: " + MenuModel.Instance.driveType))
			{
				MenuModel.Instance.driveType = (MenuModel.Instance.driveType == DriveType.Accelerometer) ? DriveType.DirectionalPad : DriveType.Accelerometer;
				SaveOptions();
			}

			if (OptionButton(row++, "Car sound: " + GameModel.Instance.carSoundType))
			{
				GameModel.Instance.carSoundType = (GameModel.Instance.carSoundType == CarSoundType.Default) ? CarSoundType.MusicLibrary : CarSoundType.Default;
				SaveOptions();
			}
		}

		for (int i = 0; i < _soundLayers.Length; i++)
		{
			int layer = (int)_soundLayers[i];
			float volume = GameModelPlayerPrefs.GetSoundLayer(layer);

			if (OptionButton(row++, _soundLayerNames[i] + " volume: " + (int)System.Math.Round(volume * 100f) + "%"))
			{
				// Each click drops a quarter step and wraps from zero to full: 1, 0.75, 0.5, 0.25,
				// 0, then 1 again; the label shows e.g. 75%.
				volume = (volume <= 0f) ? 1f : Mathf.Clamp(volume - 0.25f, 0f, 1f);
				GameModelPlayerPrefs.SaveSoundLayer(layer, volume);
				PlayerPrefs.Save();
				ASound.SetVolume(volume, layer);
			}
		}

		AGUI.EndGroup();
	}
	#endregion

	private void UpdateRects()
	{
		_guiGroupFinalRect = new Rect(AScreen.halfWidth - _texWindowBg.width * 0.5f,
									  AScreen.halfHeight - _texWindowBg.height * 0.5f,
									  _texWindowBg.width,
									  _texWindowBg.height);

		if (_actualizeGuiGroupActualRect)
		{
			_guiGroupActualRect = _guiGroupFinalRect;
		}

		// Same x and size as the centred rect, but its top sits at the screen's bottom edge.
		_guiGroupInitialRect = new Rect(_guiGroupFinalRect.x, AScreen.height, _guiGroupFinalRect.width, _guiGroupFinalRect.height);
	}

	/// <summary>
	/// Row rects sit at y = 175 + 35 × row in window space, so row 2 starts at 245. The text is
	/// indented 10 and dropped 12, and is drawn whether or not the row was clicked.
	/// </summary>
	private bool OptionButton(int row, string text)
	{
		Rect rect = new Rect(305, 175 + RowHeight * row, 415, RowHeight);
		bool clicked = AGUI.Button(rect, _styleOptionBtn) && !_buttonClicked;

		AGUI.Label(new Rect(rect.x + 10, rect.y + 12, rect.width, rect.height), text, _textStyle);

		return clicked;
	}

	private void SaveOptions()
	{
		GameModelPlayerPrefs.SaveOptions();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Tweens from centre to below the screen, and the behaviour change happens only when the tween
	/// finishes, so the window stays drawn while leaving.
	/// </summary>
	protected virtual void PrepareToDisable(MenuBehaviour toChange)
	{
		_actualizeGuiGroupActualRect = false;

		ATween.RectTo(_guiGroupFinalRect, _guiGroupInitialRect, 0.5f, true, ATweenEase.CubicOut, false, 0.0f, delegate(Rect newRect)
		{
			_guiGroupActualRect = newRect;
		}).onFinished += delegate()
		{
			manager.ChangeToBehaviour(toChange);
		};
	}
}
