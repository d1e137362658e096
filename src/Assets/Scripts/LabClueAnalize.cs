/*
 * Draws a police lab panel with one row per collected clue and runs a timed analysis when a row's
 * analyze button is pressed. AInitialize maps each ClueType to an icon name, builds a
 * LabAnalyzeNode per clue and subscribes to its click event; it must run before AOnGUI, which then
 * draws the panel and rows on each GUI pass and, while _openWindowLoading is set, a dimmed overlay
 * with a progress bar. StartLoading tweens the bar for 2.5 seconds, waits half a second, marks the
 * clue analyzed through its node and then raises onClueAnalized. Only one analysis can run at a
 * time.
 */
using UnityEngine;
using System.Collections.Generic;


public class LabClueAnalize {

	#region Classes
	/// <summary>
	/// One clue row. It holds the clue, its icon and the images for both states, and it only raises
	/// onAnalyzeButtonClicked, so the outer class decides whether a click starts anything.
	/// </summary>
	private class LabAnalyzeNode{
		#region Variables
		private static string _textButton =  "No Matches";
		private AImage.FromAtlas _confirm;
		private AImage.FromAtlas _backgroundChange;
		private AImage.FromAtlas _backgroundChangeWhite;
		private AStyle _bottomAnalyze;
		private GUIStyle _textButtonStyle;
		private Clue _clue;
		private string _textMatch;
		private TextureAtlas _textureClue;
		
		#endregion
		#region Public
		public event System.Action onAnalyzeButtonClicked;
		#endregion
		
		/// <summary>
		/// Must run before Draw, because every image and style Draw uses is set here.
		/// resourceImageName names the clue icon inside the second atlas.
		/// </summary>
		public void AInitialize(Clue clue, string resourceImageName){
			_clue = clue;
			AImage texture = ADataManager.GetTexture("Atlas/PoliceLab_02", true);
			_confirm = ADataManager.GetAImageFromAtlas(texture,"analyze_confirmation");
			_backgroundChange = ADataManager.GetAImageFromAtlas(texture,"analyze_backing_nomatch");
			_backgroundChangeWhite = ADataManager.GetAImageFromAtlas(texture,"analyze_backing");
			_bottomAnalyze = new AStyle();
			_bottomAnalyze.textureNormal = ADataManager.GetAImageFromAtlas(texture,"btn_analyze");
			_bottomAnalyze.textureDown = ADataManager.GetAImageFromAtlas(texture,"btn_analyze_selected");
			
			
			_textButtonStyle = new GUIStyle();
			_textButtonStyle.normal.textColor = Color.white;
			_textButtonStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoadingText1", true);
			_textButtonStyle.alignment = TextAnchor.MiddleRight;
			
			AImage textureIcon = ADataManager.GetTexture("Atlas/PoliceLab_04", true);
			
			_textureClue = (TextureAtlas)ADataManager.GetAImageFromAtlas(textureIcon, resourceImageName);
		}
		
		/// <summary>
		/// Called by the outer class once the loading overlay closes. Draw reads _clue.analyzed, so
		/// from the next GUI pass the row shows the confirmation image and analyzeText instead of
		/// the button.
		/// </summary>
		public void OnWindowFinished(){
			_clue.Analyze();
		}
		
		/// <summary>
		/// x and y are offsets from the screen center. The outer class passes x = -437 and y = -168
		/// plus the row index times the row height. The two labels use fixed x offsets from the
		/// center and ignore x, while the backing, button, confirmation and icon follow x.
		/// </summary>
		public void Draw(int x, float y){
			if(!_clue.analyzed){
				AGUI.DrawTexture(new Rect(AScreen.width/2 + x, AScreen.height/2 + y, _backgroundChange.width, _backgroundChange.height), (TextureAtlas)_backgroundChange);
			}else{
				AGUI.DrawTexture(new Rect(AScreen.width/2 + x, AScreen.height/2 + y, _backgroundChangeWhite.width, _backgroundChangeWhite.height), (TextureAtlas)_backgroundChangeWhite);
			}
			// The analyze button exists only while the clue is unanalyzed, so an analyzed row
			// cannot raise the event again.
			if(!_clue.analyzed){
				AGUI.Label(new Rect(AScreen.width/2 + 150f, AScreen.height/2 + (y - 25f),200,200),_textButton,_textButtonStyle);
				
				if(AGUI.Button(new Rect(AScreen.width/2 + (x + 267),AScreen.height/2 + (y + 20f), _bottomAnalyze.textureNormal.width, _bottomAnalyze.textureNormal.height), _bottomAnalyze))
				{
					 // With no subscribers the event is null, and invoking it would throw a
					 // NullReferenceException.
					 if(onAnalyzeButtonClicked!=null){
					 	onAnalyzeButtonClicked();
					}
				}
			}else{
				AGUI.DrawTexture(new Rect(AScreen.width/2 + (x + 350),AScreen.height/2 + (y + 20f), _confirm.width, _confirm.height), (TextureAtlas)_confirm);
				AGUI.Label(new Rect(AScreen.width/2 + 40f, AScreen.height/2 + (y - 25f),300,200),_clue.analyzeText,_textButtonStyle);
			}
			// The icon is drawn last so it sits on top of the backing, always at 215x120 whatever
			// its atlas size.
			AGUI.DrawTexture(new Rect(AScreen.width/2 + x + 10f,AScreen.height/2 + y + 15f,215f,120f), _textureClue);
		}
	}
	#endregion
	#region Variables
	private static string _headerPoliceLab =  "Police Lab";
	private static string _textPoliceLab = "Clues";
	private static string _textPoliceLab2= "Matches";
	private static string _textWindowLoading = "Analyzing...";
	private static string _headerWindowLoading = "Lab Results";
	
	
	
	private AImage.FromAtlas _windowBackground;
	private AImage.FromAtlas _backgroundButtonChange;
	private AImage.FromAtlas _windowLoadAnalyze;
	
	private AImage.FromAtlas _barBackground;
	private AImage.FromAtlas _exit;
	
	private AImage _blackDot;
	/// <summary>
	/// False while the loading overlay is open, so the exit is drawn as a plain image and cannot be
	/// clicked.
	/// </summary>
	private bool _activatedExit = true;
	
	private AStyle _bottomExit;
	private Texture2D _bar;
	private Rect _barBgRect;
	private Rect _barRect;
	
	private GUIStyle _headerStyle;
	private GUIStyle _textStyle;
	private GUIStyle _barStyle;
	private GUIStyle _percentageStyle;
	private GUIStyle _textLoadStyle;
	private GUIStyle _headerLoadStyle;
	
	/// <summary>
	/// Holds one row per collected clue, in list order; the index sets the row's vertical position.
	/// </summary>
	private LabAnalyzeNode[] _buttons;
	/// <summary>
	/// The row pitch is the height of the no-match backing image.
	/// </summary>
	private float _heightButton;
	
	/// <summary>
	/// Runs from 0 to 0.78 during a tween and drives the bar width; _labelProgress runs from 0 to
	/// 100 for the percent text.
	/// </summary>
	private float _progress;
	private float _labelProgress;
	
	/// <summary>
	/// True from an accepted click until half a second after the tween ends. While true, clicks are
	/// ignored and AOnGUI draws the overlay.
	/// </summary>
	private bool _openWindowLoading = false;
	
	private Dictionary<ClueType, string> _dictClueImages;
	#endregion
	#region Public
	
	public event System.Action onClueAnalized;
	public event System.Action onExit;
	
	/// <summary>
	/// clueImages may hold each ClueType only once, because Dictionary.Add throws ArgumentException
	/// on a repeated key. It must also cover every type among collectedClues, or the lookup throws
	/// KeyNotFoundException. An empty collectedClues gives a panel with no rows.
	/// </summary>
	public void AInitialize(List<Clue> collectedClues, HUDLaboratory.ClueImage[] clueImages){
		
		_dictClueImages = new Dictionary<ClueType, string>();
		for(int i=0; i < clueImages.Length; i++){
			_dictClueImages.Add(clueImages[i].objectType, clueImages[i].resourceName);
		}
		_buttons = new LabAnalyzeNode[collectedClues.Count];
		for(int i=0; i < collectedClues.Count; i++)
		{
			_buttons[i] = new LabAnalyzeNode();
			_buttons[i].AInitialize(collectedClues[i], _dictClueImages[collectedClues[i].type]);
			// The node is copied into a local so each lambda captures its own row. The for loop's
			// i is one variable shared by all iterations, and it would equal collectedClues.Count
			// by the time a click arrives.
			LabAnalyzeNode node = _buttons[i];
			_buttons[i].onAnalyzeButtonClicked+= (()=>{
				// The rows are still drawn and clickable under the overlay, so this check drops
				// clicks while an analysis runs.
				if(_openWindowLoading == true){
					return;
				}
				StartLoading(node);
				
			});
			
		}
		
		//----------Text
		_headerStyle = new GUIStyle();
		_headerStyle.normal.textColor = new Color(0.2f, 0.2f, 0.2f);
		_headerStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoading", true);
		
		_textStyle = new GUIStyle();
		_textStyle.normal.textColor = new Color(0.2f, 0.2f, 0.2f);
		_textStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoadingText1", true);
		
		_percentageStyle = new GUIStyle();
		_percentageStyle.normal.textColor = new Color(0.2f, 0.2f, 0.2f);
		_percentageStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoadingText1", true);
		_percentageStyle.alignment = TextAnchor.MiddleRight;
		
		_textLoadStyle = new GUIStyle();
		_textLoadStyle.normal.textColor = new Color(0.2f, 0.2f, 0.2f);
		_textLoadStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoadingText1", true);
		
		_headerLoadStyle = new GUIStyle();
		_headerLoadStyle.normal.textColor = new Color(0.2f, 0.2f, 0.2f);
		_headerLoadStyle.font = ADataManager.GetFont("Fonts/ConduitHeaderLoading", true);
		
		//------------Image
		AImage  texture = ADataManager.GetTexture("Atlas/PoliceLab_02", true);
		_windowBackground = ADataManager.GetAImageFromAtlas(texture,"anaylze_menu_backing");
		_bottomExit = new AStyle();
		_bottomExit.textureNormal = ADataManager.GetAImageFromAtlas(texture,"btn_exit_sm");
		_bottomExit.textureDown = ADataManager.GetAImageFromAtlas(texture,"btn_exit_selected_sm");
		
		_backgroundButtonChange = ADataManager.GetAImageFromAtlas(texture,"analyze_backing_nomatch");
		_heightButton = _backgroundButtonChange.height;
		
		_windowLoadAnalyze = ADataManager.GetAImageFromAtlas(texture,"analyze_loading_backing");
		_barBackground = ADataManager.GetAImageFromAtlas(texture,"loading_progress_bar_backing2");
		
		_blackDot  = ADataManager.GetTexture("blackdot");
		
		_exit = ADataManager.GetAImageFromAtlas(texture,"btn_exit_sm");
		
		_bar = ADataManager.GetTexture("bar");
		
		_barStyle = new  GUIStyle();
		// The ten-pixel left and right borders keep the bar ends unstretched. StartLoading's
		// smallest bar width, 20, equals these two borders.
		_barStyle.border = new RectOffset(10, 10,0, 0);
		_barStyle.normal.background = _bar;
	}
	
	
	/// <summary>
	/// The draw order is background, headers, exit, rows and then the overlay, so the overlay
	/// covers everything beneath it.
	/// </summary>
	public void AOnGUI()
	{
		AGUI.DrawTexture(new Rect(AScreen.width/2 - _windowBackground.width/2, AScreen.height/2  - _windowBackground.height / 2 + 20f,_windowBackground.width,_windowBackground.height -40f), (TextureAtlas)_windowBackground);
		AGUI.Label(new Rect(AScreen.width/2 - 130,AScreen.height/2  - 250f,500f,200f),_headerPoliceLab,_headerStyle);
		AGUI.Label(new Rect(AScreen.width/2 - 395,AScreen.height/2  - 195f,200,200),_textPoliceLab,_textStyle);
		AGUI.Label(new Rect(AScreen.width/2 + 240 ,AScreen.height/2  - 195f,200,200),_textPoliceLab2,_textStyle);
		if(_activatedExit){
			if(AGUI.Button(new Rect(AScreen.width/2 + 390,AScreen.height/2  - 277f , _bottomExit.textureNormal.width, _bottomExit.textureDown.height), _bottomExit ))
			{
				if(onExit!=null){
					onExit();
				}
			}
		}else{
			AGUI.DrawTexture(new Rect(AScreen.width/2 + 390,AScreen.height/2  - 277f, _exit.width, _exit.height), (TextureAtlas)_exit);
		}
		
		// Row i is placed at y = -168 + _heightButton * i. For example, a height of 100 puts row 2
		// at +32 from the center.
		for(int i = 0; i < _buttons.Length;i++){
			_buttons[i].Draw(-437, -168f + _heightButton * i);
		}	
		
		if(_openWindowLoading){
			OpenWindowLoading();
		}
	}
	
	/// <summary>
	/// Clears _activatedExit on every pass while the overlay is open. Only the timer in
	/// StartLoading sets it back.
	/// </summary>
	private void OpenWindowLoading(){
		_activatedExit = false;
		// Half alpha dims the screen behind the window. The color is reset to opaque so the window
		// and bar are drawn solid.
		GUI.color = new Color(1,1,1,0.5f);
		GUI.DrawTexture(new Rect(0,0, AScreen.width, AScreen.height), (Texture2D)_blackDot);
		GUI.color = new Color(1,1,1,1);
		AGUI.DrawTexture(new Rect(AScreen.width/2 - _windowLoadAnalyze.width/2, AScreen.height/2  - _windowLoadAnalyze.height / 2,_windowLoadAnalyze.width,_windowLoadAnalyze.height), (TextureAtlas)_windowLoadAnalyze);
		AGUI.Label(new Rect(AScreen.width/2 - 100,AScreen.height/2 -97 ,300,300),_headerWindowLoading,_headerLoadStyle);
		AGUI.Label(new Rect(AScreen.width/2  - 290, AScreen.height/2,200,200),_textWindowLoading,_textLoadStyle);
		
		AGUI.DrawTexture(new Rect(AScreen.width/2 - 305, AScreen.height/2 +30f, _barBackground.width, _barBackground.height), (TextureAtlas)_barBackground);
		AGUI.Label(new Rect(AScreen.width/2 +77, AScreen.height/2 -80 ,200,200),(int)_labelProgress + "%",_percentageStyle);
		// A textless GUI.Button is used to paint _barStyle's background over _barRect. Its return
		// value is ignored, and the rect keeps whatever the tween last set.
		GUI.Button(_barRect, string.Empty,_barStyle);
		
		
	}
	
	
	/// <summary>
	/// The tween runs v from 0 to 1 over 2.5 s. The bar width is 1.3 * 0.78v * (W - 48) + 20, where
	/// W is the width of the bar backing. For W = 600 that gives 20 at the start and about 580 at
	/// the end, where the label reads 100%.
	/// </summary>
	private void StartLoading(LabAnalyzeNode node){
		_progress = 0;
		_openWindowLoading = true;
		ATween.FloatTo(0,1,2.5f,(float newfloat)=>{
			_labelProgress = (100 * newfloat);
			_progress = 0.78f * newfloat;
			_barRect = new Rect(AScreen.width/2 - 295, AScreen.height/2 + 40, (_progress * 0.30f + _progress) * (_barBackground.width - 48) + 20, _bar.height);
		}).onFinished+=(()=>{
			// The full bar stays visible for half a second. The state is then reset so the next
			// analysis starts from zero and the exit works again.
			ATimer.TimedFunction(0.5f,()=>{
				_progress = 0;
				_activatedExit = true;
				_labelProgress = 0;
				_openWindowLoading = false;
				// The clue is analyzed before the event is raised, so listeners already see
				// analyzed as true.
				node.OnWindowFinished();
				if(onClueAnalized!=null){
					onClueAnalized();
				}
				
			});
			
			
		});
	}
	
	#endregion
}
