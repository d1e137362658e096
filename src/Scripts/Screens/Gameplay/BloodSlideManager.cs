/*
 * Builds a vertically scrolling list of slides, one for each saved case that is finished and has a
 * killer first name, each labelled with the killer's full name. AInitialize sets up the slider and
 * the slide array once; AOnGUI recentres the list each frame and draws every slide inside the
 * slider container.
 */
using System.Collections.Generic;
using UnityEngine;


public class BloodSlideManager
{
	private class BloodSlide
	{
		/// <summary>
		/// Vertical spacing between slides; it also sets the scrollable content height and the
		/// label width.
		/// </summary>
		public const float Height = 150;
		
		private AImage.FromAtlas _background;
		
		private string	_victimName;
		
		private GUIStyle _nameTextStyle;
		
		public void AInitialize(string victimName)
		{
			_victimName = victimName;
			_nameTextStyle = new GUIStyle();
			_nameTextStyle.font = ADataManager.GetFont("Fonts/Conduit_28");
			_nameTextStyle.wordWrap = true;
			_nameTextStyle.alignment = TextAnchor.MiddleCenter;
			
			AImage hudInGameAtlas = ADataManager.GetTexture("Atlas/HUDInGame_01");
			_background = ADataManager.GetAImageFromAtlas(hudInGameAtlas, "bloodslide");
		}
		
		/// <summary>
		/// Places slide i at y = i × 150 inside the container, so slide 2 starts at 300; the name
		/// label is inset 20 by 25 px and is 150 by 110.
		/// </summary>
		public void Draw(int i)
		{
			Rect rect = new Rect(0, i * Height, _background.width, _background.height);
			AGUI.DrawTexture(rect, _background);
			
			AGUI.Label(new Rect(rect.x + 20, rect.y + 25, Height, 110), _victimName, _nameTextStyle);
		}
	}
	
	
	private Rect	_groupRect;
	
	private AGUI.SliderBar 			_sliderBar;
	private AGUI.SliderContainer	_sliderContainer;
	
	
	private BloodSlide[] _bloodSlides;
	
	public void AInitialize()
	{
		_groupRect		= new Rect(AScreen.halfWidth - 180, AScreen.halfHeight - 200f, 595, 440);
		
		AImage atlas = ADataManager.GetTexture("Atlas/HUDInGame_01");
		
		AStyle barStyle = new AStyle();
		barStyle.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "slider_bar");
		_sliderBar = new AGUI.SliderBar(AGuiOrientation.Vertical, 175f, barStyle, ADataManager.GetAImageFromAtlas(atlas, "bg_slider"));
		_sliderBar.topOrLeftOffset = 35f;
		
		_sliderContainer = new AGUI.SliderContainer(new Vector2(0f, 0f), new Vector2(_groupRect.width, _groupRect.height), _groupRect.height, _sliderBar);
		
		
		// With no saved cases or none finished, the array is empty and AOnGUI draws an empty
		// slider.
		List<Case> finishedCaseList = new List<Case>();
		
		if (GameModel.Instance.GetListOfSavedCases() != null)
		{
			var caseList = GameModel.Instance.GetListOfSavedCases();
			for (int i = 0; i < caseList.Length; i++)
			{
				if (caseList[i].caseFinished && caseList[i].killerFirstName != string.Empty)
				{
					finishedCaseList.Add(caseList[i]);
				}
			}
		}
		
		_bloodSlides = new BloodSlide[finishedCaseList.Count];
		
		for (int i = 0; i < finishedCaseList.Count; i++)
		{
			_bloodSlides[i] = new BloodSlide();
			_bloodSlides[i].AInitialize(finishedCaseList[i].killerFirstName + " " + finishedCaseList[i].killerLastName);
		}
	}
	
	public void AOnGUI()
	{		
		_groupRect	= new Rect(AScreen.halfWidth - 180, AScreen.halfHeight - 200f, _groupRect.width, _groupRect.height);
		
		// The clip group is 100 px larger on each axis than the container.
		AGUI.BeginGroup(new Rect(_groupRect.x, _groupRect.y, _groupRect.width + 100, _groupRect.height + 100));
		{
			// Content height is slide count × 150, so four slides give 600 px to scroll through a
			// 440 px view.
			_sliderContainer.Open(_bloodSlides.Length * BloodSlide.Height);
			
			DrawSlides();
			
			_sliderContainer.Close();
		}
		AGUI.EndGroup();
	}
	
	void DrawSlides() 
	{	
		for (int i = 0; i < _bloodSlides.Length; i++) 
		{
			_bloodSlides[i].Draw(i);
		}
	}
	
	
}
