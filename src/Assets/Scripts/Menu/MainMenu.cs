/*
 * Draws the main menu as five stacked buttons that fade in on enable and fade out before switching
 * to another menu behaviour. AInitialize loads the button styles and decides once whether Resume
 * is usable. AUpdate lays out the column each frame from screen height and texture sizes. AOnGUI
 * draws with the current alpha and handles clicks, and PrepareToDisable fades out and then changes
 * behaviour. _buttonPressed lets only one click act until the next enable, and _tween holds the
 * single running fade, so starting a new one stops the old.
 */
using UnityEngine;

public class MainMenu : ABehaviour<MenuBehaviour>
{
	#region Private_Variables
	
	private AStyle _styleNewGame;
	private AStyle _styleLoadGame;
	private AStyle _styleOptions;
	private AStyle _styleResume;
	private AStyle _styleHelp;
    private AImage.FromAtlas _resumeDisabled;

	private const float MarginBetweenButtons = 20f;

	private Rect _texNewGameRect;
	private Rect _texResumeRect;
	private Rect _texLoadGameRect;
	private Rect _texOptionsRect;
	private Rect _helpRect;

	private GUIStyle _newGameStyle;
	private GUIStyle _resumeStyle;
	private GUIStyle _loadGameStyle;
	private GUIStyle _optionsStyle;

	/// <summary>
	/// Drawing alpha from 0 to 1; at 0 nothing is drawn or clickable.
	/// </summary>
	private float _menuAlpha = 0.0f;
	private bool _buttonPressed = false;

	private ATweenNodule _tween;
    private bool _enableResume = false;
	#endregion

	public  override void AInitialize()
	{
		Texture2D mainAtlas = ADataManager.GetTexture("Atlas/MenuScene_01");

		//NEW GAME BTN
		_texNewGameRect = new Rect();
		_styleNewGame = new AStyle();
		_styleNewGame.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_newgame");
		_styleNewGame.textureOver = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_newgame_selected");

		//Resume game
		_texResumeRect = new Rect();
		_styleResume = new AStyle();
		_styleResume.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_resume");
		_styleResume.textureOver = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_resume_selected");
		_resumeDisabled = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_resume_disabled");
        // Resume is usable only if the saved list is non-null and non-empty, counting finished
        // cases too; this is checked only at initialisation.
        _enableResume = (GameModel.Instance.GetListOfSavedCases() != null) && (GameModel.Instance.GetListOfSavedCases().Length > 0);

		_texLoadGameRect = new Rect();
		_styleLoadGame = new AStyle();
		_styleLoadGame.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_loadgame");
		_styleLoadGame.textureOver = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_loadgame_selected");



		_texOptionsRect = new Rect();
		_styleOptions = new AStyle();
		_styleOptions.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_options");
		_styleOptions.textureOver = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_options_selected");
		
		_helpRect = new Rect();
		_styleHelp = new AStyle();
		_styleHelp.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_help");
		_styleHelp.textureOver = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_help_pressed");
	}

	public override void AOnEnable()
	{
		if (_tween != null)
		{
			_tween.Stop();
		}

		// The fade starts from the current alpha, so re-enabling during a fade-out resumes from
		// that value rather than from 0.
		_tween = ATween.FloatTo(_menuAlpha,1.0f,1.4f,true,ATweenEase.CubicOut,false,0.0f, delegate(float newFloat) 
		{
			_menuAlpha = newFloat;
		});

		_buttonPressed = false;
	}

	public override void AUpdate()
	{
		// A column at x 60: New Game's top is halfHeight - 190 and each next top is the previous
		// top plus its height plus 20. With halfHeight 384 and 60-high buttons, New Game is at 194
		// and Resume at 274.
		_texNewGameRect = new Rect(60,
		                            AScreen.halfHeight - 190,                                                               
		                            _styleNewGame.textureNormal.width,
		                            _styleNewGame.textureNormal.height);
		
		_texResumeRect = new Rect(_texNewGameRect.x,
		                          _texNewGameRect.y + _styleNewGame.textureNormal.height + MarginBetweenButtons,
		                          _styleResume.textureNormal.width,
		                          _styleResume.textureNormal.height);
		
		_texLoadGameRect = new Rect(_texResumeRect.x,
		                             _texResumeRect.y + _styleResume.textureNormal.height + MarginBetweenButtons,
		                             _styleLoadGame.textureNormal.width,
		                             _styleLoadGame.textureNormal.height);
		
		_texOptionsRect = new Rect(_texLoadGameRect.x,
		                          _texLoadGameRect.y + _styleLoadGame.textureNormal.height + MarginBetweenButtons,
		                          _styleOptions.textureNormal.width,
		                          _styleOptions.textureNormal.height);
		
		_helpRect = new Rect(_texOptionsRect.x,
		                           _texOptionsRect.y + _styleOptions.textureNormal.height + MarginBetweenButtons,
		                           _styleHelp.textureNormal.width,
		                           _styleHelp.textureNormal.height);
	}

    public override void AOnGUI()
    {
    	if(_menuAlpha>0)
		{

			// Tints all following GUI with the menu alpha; the colour is restored to opaque white
			// at the end so later GUI drawing is unaffected.
			GUI.color = new Color(1.0f,1.0f,1.0f,_menuAlpha);

			if (AGUI.Button(_texNewGameRect,_styleNewGame) && !_buttonPressed)
			{
				GameModel.Instance.SetNewGame();
				_buttonPressed = true;

                DexterApartmentBehaviour.showMessage = true;
				
				PrepareToDisable(MenuBehaviour.Loading);
			}

            if (_enableResume)
            {
				if (AGUI.Button(_texResumeRect,_styleResume) && !_buttonPressed)
				{
					// Resume reloads the model's current case by its own id.
					GameModel.Instance.LoadCase(GameModel.Instance.GetCurrentCase().caseID);
					_buttonPressed = true;
                    PrepareToDisable(MenuBehaviour.Loading);
			   }
		   }
		   else
		   {
		   		// When Resume is unavailable, only its disabled texture is drawn, so it cannot be
		   		// clicked.
		   		AGUI.DrawTexture(_texResumeRect, _resumeDisabled);
		   }
			
			if(AGUI.Button(_texLoadGameRect,_styleLoadGame)&& !_buttonPressed)
			{

				_buttonPressed = true;
				PrepareToDisable(MenuBehaviour.LoadGame);
			}
			
			if(AGUI.Button(_texOptionsRect,_styleOptions) && !_buttonPressed)
			{
				_buttonPressed = true;
				PrepareToDisable(MenuBehaviour.Options);
			}

			if(AGUI.Button(_helpRect,_styleHelp) && !_buttonPressed)
			{
				_buttonPressed = true;
				PrepareToDisable(MenuBehaviour.HelpScreen);
			}

			GUI.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
    }

	/// <summary>
	/// Stops any running fade, fades linearly to 0 over 0.5, then forces alpha to exactly 0 and
	/// switches the manager to toChange.
	/// </summary>
	private void PrepareToDisable(MenuBehaviour toChange)
	{
		if (_tween != null)
		{
			_tween.Stop();
		}

		_tween = ATween.FloatTo(_menuAlpha,0.0f,0.5f,true,ATweenEase.Linear,false,0.0f, delegate(float newValue) 
		{
			_menuAlpha = newValue;
		});

		_tween.onFinished += delegate() 
		{
			_menuAlpha = 0.0f;

			Debug.Log(toChange);
			manager.ChangeToBehaviour(toChange);
		};
	}
}
