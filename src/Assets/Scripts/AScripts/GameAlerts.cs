using System;
using UnityEngine;

/// <summary>
/// Controla os alerts dos jogos. Pode possuir propriedades para um timer para fechar caso o alerta nao seja encerrado
/// </summary>
public class GameAlerts
{
	//Private Variables
	private static GameAlerts _instance;
	private AImage.FromAtlas _windowBackgroundBig;
	private AImage.FromAtlas _windowBackgroundSmall;
	private AImage.FromAtlas _blood;
	private AStyle _buttonExit;
	private GUIStyle _headerStyle;
	private GUIStyle _textStyle;
	private GUIStyle _windowBG;
	private string _textGameAlertHeader = "-  Case Update  -";
	private string _textGameAlert = "You Found a Clue!";
	private bool _useCloseBtn = true;
	private ATimerNodule _currentTimer;

	private bool _activated;
	private float _sizeTextGameAlert;
	private float _sizeHeaderGameAlert;
	
	//Events
	public event Action OnCloseAlert;

	/// <summary>
	/// The last GameAlerts constructed becomes the static instance. AInitialize must run before the
	/// first AOnGUI because it builds the styles and textures.
	/// </summary>
	public GameAlerts ()
	{
		_instance = this;
	}
	
	/// <summary>
	/// If no GameAlerts was constructed, this logs an error but still returns null, so every static
	/// ShowAlert then throws on its first member access.
	/// </summary>
	public static GameAlerts instance
	{
		get{
			if (_instance == null)
			{
				Debug.LogError ("GameAlerts was not inicializated");
			}
			return _instance;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GameAlerts"/> is activated.
	/// </summary>
	/// <value><c>true</c> if activated; otherwise, <c>false</c>.</value>
	public bool activated
	{
		get
		{
			return _activated;
		}
		// Camera movement is locked or restored only while _useCloseBtn is true, so auto-closing
		// alerts leave the camera free.
		set
		{
			_activated = value;
			//Remove o movimento da camera
			if (_useCloseBtn && value)
			{
				((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
			}
			//Devolve o movimento da camera
			else if (_useCloseBtn && !value)
			{
				((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
				Screen.showCursor = false;
			}
		}
	}
	
	/// <summary>
	/// Mostra o alert na tela. O alerta fecha sozinho apos timeToAutoClose, ou com ESC ou Enter
	/// </summary>
	/// <param name="alertToShow">Alert to show.</param>
	/// <param name="timeToAutoClose">Time to auto close.</param>
	public static void ShowAlert(string alertToShow, float timeToAutoClose)
	{
		ShowAlert(alertToShow, false, timeToAutoClose);
	}
	
	/// <summary>
	/// Mostra o alert na tela. O alerta é fechado com ESC, Enter ou o botao de fechar
	/// </summary>
	/// <param name="alertToShow">Alert to show.</param>
	/// <param name="useCloseBtn">Ignorado; o botao de fechar é sempre usado.</param>
	public static void ShowAlert(string alertToShow, bool useCloseBtn)
	{
		ShowAlert(alertToShow, true, 3);
	}
	
	/// <summary>
	/// Mostra o alert na tela. O alerta é fechado com ESC, Enter ou o botao de fechar
	/// </summary>
	/// <param name="alertToShow">Alert to show.</param>
	/// <param name="useCloseBtn">Se usa o botao de fechar. Caso false, fecha sozinho apos timeToAutoClose</param>
	public static void ShowAlert(string alertToShow, bool useCloseBtn, float timeToAutoClose)
	{
		if (!useCloseBtn)
		{					
			// Cleared before activated is set at the end, so a timed alert does not lock the
			// camera.
			instance._useCloseBtn = false;
	
			// Antecipate is called on a timer still alive from an earlier alert, so the earlier
			// alert's close callback does not outlive it.
			if (instance._currentTimer != null && instance._currentTimer.isAlive)
			{
				instance._currentTimer.Antecipate();
			}
	
			instance._currentTimer = ATimer.TimedFunction(timeToAutoClose, ()=>{
				// Restored before activated is cleared, so the setter takes the branch that
				// re-enables camera movement and hides the cursor.
				instance._useCloseBtn = true;
				instance.activated = false;
			});
		}
		else
		{
			if (instance._currentTimer != null && instance._currentTimer.isAlive)
			{
				instance._currentTimer.Antecipate();
			}
	
			instance._useCloseBtn = true;
		}

	
		// Set after _useCloseBtn, so the setter sees this alert's mode.
		GameAlerts.instance.activated = true;
		GameAlerts.instance._textGameAlert = alertToShow;
	}

	/// <summary>
	/// Mostra o alert na tela, sempre usando o botao para fechar.
	/// </summary>
	/// <param name="alertToShow">Alert to show.</param>
	public static void ShowAlert(string alertToShow)
	{
		if (instance._currentTimer != null && instance._currentTimer.isAlive)
		{
			instance._currentTimer.Antecipate();
		}
		
		instance._useCloseBtn = true;

		
		GameAlerts.instance.activated = true;
		GameAlerts.instance._textGameAlert = alertToShow;
	}

	public void AInitialize ()
	{
		_headerStyle = new GUIStyle();
		_headerStyle.normal.textColor = Color.white;
		_headerStyle.font = ADataManager.GetFont("Fonts/Conduit_36");
		_headerStyle.alignment = TextAnchor.UpperCenter;
		
		_textStyle = new GUIStyle();
		_textStyle.normal.textColor = Color.white;
		_textStyle.font = ADataManager.GetFont("Fonts/Conduit_28");
		_textStyle.wordWrap = true;
		_textStyle.alignment = TextAnchor.MiddleCenter;
		
		AImage atlas = ADataManager.GetTexture("Atlas/PersistentScenes_01");
		
		_windowBG = new GUIStyle();
		_windowBG.normal.background = ADataManager.GetTexture("Textures/game_alerts_backing_sm");
		_windowBG.border = new RectOffset(49, 49, 92, 42);
		
		_buttonExit = new AStyle();
		_buttonExit.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "btn_exit_sm");
		_buttonExit.textureDown = ADataManager.GetAImageFromAtlas(atlas, "btn_exit_selected_sm");
		
		_blood = ADataManager.GetAImageFromAtlas(atlas, "blood");
		
		_sizeHeaderGameAlert = _headerStyle.CalcSize(new GUIContent(_textGameAlertHeader)).x;
	}
	
	public void AOnGUI()
	{
		// Measured even while inactive. The width stays between the header width plus 150 and 650:
		// a header 300 wide gives at least 450.
		_sizeTextGameAlert = Mathf.Clamp(_textStyle.CalcSize(new GUIContent(_textGameAlert)).x, _sizeHeaderGameAlert + 150, 650);
		float textHeight = _textStyle.CalcHeight(new GUIContent(_textGameAlert), _sizeTextGameAlert);
		
		if (!activated)
		{
			return;
		}
		
		Screen.showCursor = true;
		
		// Closing happens in the first OnGUI pass that sees the key. Later passes in the same
		// frame return early because activated is already false.
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))
		{
			activated = false;
			if (OnCloseAlert != null)
			{
				OnCloseAlert();
			}
		}
		
		// Text height plus 30 of padding, kept within 100..500. The window grows by the style
		// border on each side, so a 450x100 text area gives a 548x234 window.
		Vector2 size = new Vector2(_sizeTextGameAlert, Mathf.Clamp(textHeight + 30, 100, 500));
		Rect backGround = new Rect(AScreen.halfWidth - size.x*0.5f - _windowBG.border.left, AScreen.halfHeight - size.y*0.5f - _windowBG.border.top, size.x + _windowBG.border.left + _windowBG.border.right, size.y + _windowBG.border.bottom + _windowBG.border.top);

		GUI.Label(backGround, string.Empty, _windowBG);

		//Sangue
		AGUI.DrawTexture(new Rect(backGround.x, backGround.y+backGround.height-_blood.height, _blood.width, _blood.height), _blood);

		GUI.Label(new Rect(backGround.x, 40+backGround.y, backGround.width, backGround.height), _textGameAlertHeader, _headerStyle);
		GUI.Label(new Rect(AScreen.halfWidth - size.x*0.5f, AScreen.halfHeight - size.y*0.5f, size.x, size.y), _textGameAlert, _textStyle);

		if (_useCloseBtn && AGUI.Button(new Rect(backGround.x + backGround.width - _buttonExit.textureNormal.width - 25f, backGround.y + 10, _buttonExit.textureNormal.width, _buttonExit.textureNormal.height), _buttonExit, 60))
		{
			activated = false;
			if (OnCloseAlert != null)
			{
				OnCloseAlert();
			}
		}
	}

}
