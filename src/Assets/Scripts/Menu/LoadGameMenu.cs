/*
 * Shows a window that slides up from below the screen and lists the unfinished saved cases, so the
 * player can load one or close back to the main screen. AInitialize builds one list item per
 * unfinished case plus empty placeholder rows. It wires each item's onSelected so that a first
 * click moves the selection and a second click on the already selected row loads that case.
 * AOnEnable tweens the window up to the centre, and once that finishes AUpdate keeps it pinned to
 * the recomputed centre. PrepareToDisable tweens it back down, then switches behaviour;
 * _buttonClicked blocks repeat actions until the next enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadGameMenu : ABehaviour<MenuBehaviour>
{
	#region Variables
	private AImage.FromAtlas _texWindowBg;
	private Rect _textWindowBgRect;

	private AStyle _styleCloseBtn;
	private Rect _styleCloseBtnRect;

	private Rect _guiGroupFinalRect;
	private Rect _guiGroupInitialRect;
	private Rect _guiGroupActualRect;
	/// <summary>
	/// While true, AUpdate snaps the drawn rect to the centred rect every frame; it stays false
	/// during slide tweens so the tween callbacks alone write _guiGroupActualRect.
	/// </summary>
	private bool _actualizeGuiGroupActualRect = false;

	/// <summary>
	/// Set by the first close or load action and reset in AOnEnable, so a double click cannot start
	/// two exit tweens.
	/// </summary>
	private bool _buttonClicked = false;

	//Vars for the savegames list
	private MenuListItem[] _saveGames;

	//Scrollbar vars.
	AImage.FromAtlas _scrollBarBg;
	Rect _scrollBarBgRect;

	AStyle _upSliderBtn;
	AStyle _downSliderBtn;
	AStyle _scrollSlider;

	private AGUI.SliderContainer _container;
	//CurrentGame
	private int _currentSelectedItem = 0;

	private AGUI.SliderBar _sliderBar;
	
	//Items selection vars
	
	private bool _touchDetected = false;
	private int _touchDetectedID = -1;
	private Vector2 _touchDetectedLastPosition = Vector2.zero;
	#endregion
	
	#region ABehaviour implementation
	public  override void AInitialize()
	{
		Texture2D mainAtlas = ADataManager.GetTexture("Atlas/MenuScene_01");
		_texWindowBg = ADataManager.GetAImageFromAtlas(mainAtlas, "menu_loadgame_bg");
		_textWindowBgRect = new Rect(0f, 0f, _texWindowBg.width, _texWindowBg.height);
		
		// Centres the window: with halfWidth 512 and a background 800 wide, x = 512 - 400 = 112.
		_guiGroupFinalRect = new Rect(AScreen.halfWidth - 	_texWindowBg.width * 0.5f, 
									  AScreen.halfHeight - 	_texWindowBg.height * 0.5f,
									  _texWindowBg.width,
									  _texWindowBg.height);
		
		// Same x and size as the final rect, but the top sits at the bottom edge of the screen, so
		// the enable tween slides the window up into view.
		_guiGroupInitialRect = new Rect(_guiGroupFinalRect.x, AScreen.height, _guiGroupFinalRect.width, _guiGroupFinalRect.height);
		_guiGroupActualRect = _guiGroupInitialRect;
		
		_styleCloseBtn = new AStyle();
		_styleCloseBtn.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_exit_sm");
		_styleCloseBtn.textureOver = ADataManager.GetAImageFromAtlas(mainAtlas, "btn_exit_selected_sm");
		_styleCloseBtnRect = new Rect(713, 45, _styleCloseBtn.textureNormal.width, _styleCloseBtn.textureNormal.height);

	
		_scrollBarBg = ADataManager.GetAImageFromAtlas(mainAtlas, "loadgame_scrollbar");
		_scrollBarBgRect = new Rect(723, 172, _scrollBarBg.width, _scrollBarBg.height);

		_scrollSlider = new AStyle();
		_scrollSlider.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "loadgame_scrollbar_button");
	
		Case[] saveGamesData = GameModel.Instance.GetListOfSavedCases();
		
		List<Case> unfinishedSavedCases = new List<Case>();
		
		// GetListOfSavedCases may return null; finished cases are left out of the list.
		if (saveGamesData != null)
		{
			foreach (Case currentCase in saveGamesData)
			{
				if (!currentCase.caseFinished)
				{
					unfinishedSavedCases.Add(currentCase);
				}
			}
		}
		
		GUIStyle textStyle = new GUIStyle();
		textStyle.font = ADataManager.GetFont("Fonts/Conduit");
		
		AStyle itemStyle = new AStyle();
		itemStyle.textureNormal = null;
		itemStyle.textureDown = ADataManager.GetAImageFromAtlas(mainAtlas, "loadgame_selection");
		
		if (saveGamesData != null)
		{
			// Five extra placeholder rows follow the real ones: 3 unfinished cases give 8 rows,
			// with indices 3 to 7 shown as empty slots. With a null list a single empty row is
			// made, so indexing _currentSelectedItem below still finds an element.
			_saveGames = new MenuListItem[unfinishedSavedCases.Count + 5];
		}
		else //Default file menulistitems
		{
			_saveGames = new MenuListItem[1];
		}
		
		for (int i = 0; i < _saveGames.Length; i++)
		{
			if (saveGamesData != null && i < unfinishedSavedCases.Count)
			{
				_saveGames[i] = new MenuListItem(i, unfinishedSavedCases[i].killerFirstName+ " " + unfinishedSavedCases[i].killerLastName,  unfinishedSavedCases[i].caseID, unfinishedSavedCases[i].lastPlayedDay, unfinishedSavedCases[i].lastPlayedTime, itemStyle, textStyle);
			}
			else
			{
				_saveGames[i] = new MenuListItem(i, textStyle);
			}
			
			// The identifier is the row's index. Clicking the row that is already selected loads
			// its case; clicking another row clears the old selection and records the new index,
			// while Draw itself sets the new row's selected flag. Empty rows never raise this,
			// because Draw only handles clicks on activated rows.
			_saveGames[i].onSelected += delegate(int indentifier) 
			{
				if (_currentSelectedItem == indentifier)
				{
					SaveSelected(_saveGames[indentifier].caseID);
				}
				else
				{
					_saveGames[_currentSelectedItem].selected = false;
					_currentSelectedItem = indentifier;
				}
			};
		}
		
		_saveGames[_currentSelectedItem].selected = true;
		
		_sliderBar = new AGUI.SliderBar();
		_sliderBar.backgroundImage = _scrollBarBg;
		_sliderBar.sliderStyle = _scrollSlider;
		_sliderBar.position = new Vector2(_scrollBarBgRect.x, _scrollBarBgRect.y);
		_sliderBar.sliderOrientation = AGuiOrientation.Vertical;
		_sliderBar.sliderOffset = 190;
		_sliderBar.topOrLeftOffset = 1f;

		_downSliderBtn = new AStyle();
		_downSliderBtn.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "loadgame_scrollba_down");

		_upSliderBtn = new AStyle();
		_upSliderBtn.textureNormal = ADataManager.GetAImageFromAtlas(mainAtlas, "loadgame_scrollba_top");
		
		_sliderBar.bottomRightStyle = _downSliderBtn;
		_sliderBar.topLeftStyle = _upSliderBtn;
		
		_sliderBar.valueToScrollOnClick = 0.2f;
		
		// Scroll content height is the row count times MenuListItem.height plus 40: 8 rows give 8
		// * 35 + 40 = 320.
		_container = new AGUI.SliderContainer(new Vector2(300, 170), new Vector2(425, 260), (_saveGames.Length * MenuListItem.height)+ 40, _sliderBar);
	}
	
	/// <summary>
	/// Ignores repeat calls, loads the chosen case into GameModel, then slides out to the Loading
	/// behaviour.
	/// </summary>
	private void SaveSelected(int saveID)
	{
		if (_buttonClicked)
			return;
		_buttonClicked = true;
		SetModelCase(saveID);
		
		PrepareToDisable(MenuBehaviour.Loading);
	}
	
	/// <summary>
	/// The final and initial rects are rebuilt every frame so they follow screen size changes; the
	/// drawn rect only follows them when not tweening.
	/// </summary>
	public override void AUpdate()
	{
		_guiGroupFinalRect = new Rect(	AScreen.halfWidth - 	_texWindowBg.width * 0.5f, 
									  AScreen.halfHeight - 	_texWindowBg.height * 0.5f,
									  _texWindowBg.width,
									  _texWindowBg.height);
		
		if(_actualizeGuiGroupActualRect)
		{
			_guiGroupActualRect = _guiGroupFinalRect;
		}
		
		_guiGroupInitialRect = new Rect(_guiGroupFinalRect.x, AScreen.height, _guiGroupFinalRect.width, _guiGroupFinalRect.height);
	}
	
    public override void AOnEnable()
	{
		// Spring slide over 0.5 from below the screen to the centre; when it finishes, rect
		// ownership passes to AUpdate.
		ATween.RectTo(_guiGroupInitialRect, _guiGroupFinalRect, 0.5f, true, ATweenEase.Spring,false,0.0f, delegate(Rect newRect) 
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
		AGUI.DrawTexture(_textWindowBgRect,_texWindowBg);
		
		if(AGUI.Button(_styleCloseBtnRect,_styleCloseBtn) && !_buttonClicked)
		{
			_buttonClicked = true;
			PrepareToDisable(MenuBehaviour.MainScreen);
		}
		
		// Rows are drawn inside the scroll container between Open and Close; Draw(0) gives no base
		// offset, so each row's y comes from its index alone.
		_container.Open();
        
        foreach (MenuListItem item in _saveGames)
        {
        	item.Draw(0);
	    }
	    
	    _container.Close();
	    
        AGUI.EndGroup();
	}
	
	private void PrepareToDisable(MenuBehaviour toChange)
	{
		// Must be cleared before tweening, or AUpdate would overwrite each tween step with the
		// centred rect.
		_actualizeGuiGroupActualRect = false;

		ATween.RectTo(_guiGroupFinalRect,_guiGroupInitialRect,0.5f,true,ATweenEase.CubicOut, false, 0.0f, delegate(Rect newRect) 
		{
			_guiGroupActualRect = newRect;
			
		}).onFinished += delegate() 
		{
			if (toChange == MenuBehaviour.Loading)
			{
				manager.ChangeToBehaviour(MenuBehaviour.Loading);
			}
			else
			{
				manager.ChangeToBehaviour(toChange);
			}
		};
	}

	//MODEL FUNCTIONS
	
	//This function is used to set the Model Case
	private void SetModelCase(int id)
	{
		GameModel.Instance.LoadCase(id);
	}
    #endregion
	

	
	/// <summary>
	/// Drops references to the textures, styles and rows, then asks Unity to unload assets no
	/// longer referenced.
	/// </summary>
	void OnDestroy()
	{
		_texWindowBg = null;
		_styleCloseBtn = null;
		
		_scrollBarBg = null;
		_scrollSlider = null;
		
		if (_saveGames != null)
		{
			for (int i = 0; i < _saveGames.Length; i++)
			{
				_saveGames[i] = null;
			}
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// One row of the list. Activated rows come from a saved case and respond to clicks; other rows
	/// show placeholder text in gray and ignore input.
	/// </summary>
	class MenuListItem
	{
		//Very basic list item.
		public bool activated = false;
		
	    public event System.Action<int> onSelected;
	    public bool selected = false;
		public int index;
		public string name;
		public int caseID;
		
		public string saveDate;
		public string saveTime;
		
		public AStyle style;
		public GUIStyle textStyle;
		
		/// <summary>
		/// Shared by every row; height also sets the row spacing and the container's content
		/// height.
		/// </summary>
		public static float height = 35;
		public  static float width = 500;
		//--------------------------------------
		
		public MenuListItem(int p_ID, GUIStyle p_textStyle)
		{
			index = p_ID;
			textStyle = p_textStyle;
			activated = false;
		}
		
		public MenuListItem(int p_ID, string p_name, int p_caseID, string p_saveDate, string p_saveTime, AStyle p_style, GUIStyle p_textStyle)
		{
			index = p_ID;
			name = p_name;
			caseID = p_caseID;
			saveDate = p_saveDate;
			saveTime = p_saveTime;
			
			style = p_style;
			textStyle = p_textStyle;
			activated = true;
		}

		
		/// <summary>
		/// Row y is height * index + roolBase, so index 2 with base 0 sits at y 70.
		/// </summary>
		public void Draw(float roolBase)
		{
			Rect drawRect = new Rect(5, (height * index) + roolBase, width, height);
			
			
			// All real rows share one AStyle, so each row swaps in the selection texture, or
			// clears it, right before drawing itself.
			if (style != null)
			{
				if (selected)
				{
					style.textureNormal = style.textureDown;
				}
				else
				{
					style.textureNormal = null;
				}
			}
			
			if (activated)
			{
				if (AGUI.Button(drawRect,style))
				{
					selected = true;
					
					if(onSelected != null)
					{
						onSelected(index);
					}
				}
				
				// The text style is also shared, so its colour is set per row before the label is
				// drawn.
				textStyle.normal.textColor = Color.white;
			}
			else
			{
				textStyle.normal.textColor = Color.gray;
			}
			
			string textToDraw = string.Empty;
			
			if (activated)
			{
				// A row for case 4 reads "4.   Name   day   time".
				textToDraw += caseID + ".";
				textToDraw += "   " + name;
				textToDraw += "   " + saveDate;
				textToDraw += "   " + saveTime;
			}
			else
			{
				textToDraw += "  Empty save game slot.";
			}
			
			// The label sits 10 right and 12 down inside the row rect.
			AGUI.Label(new Rect(drawRect.x + 10, drawRect.y + 12, 500, 200),textToDraw, textStyle);
			
		}
	}
	
}
