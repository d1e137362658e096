/// <summary>
	/// Help screen.
	/// </summary>
	using UnityEngine;
	
	public class HelpScreen : ABehaviour<MenuBehaviour>
	{
		#region aImages
		
		private AImage.FromAtlas _helpBg;
		
		private AStyle _closeBtn;
		
		#endregion
		
		private Rect _groupRect;
		/// <summary>
		/// While this is false, a tween owns _groupRect. Once the slide-in ends, AOnGUI recenters
		/// the panel on every pass, so it follows changes in screen size.
		/// </summary>
		private bool _rectFreeToResize;
		
		public override void AInitialize()
		{
			Texture2D atlas = ADataManager.GetTexture("Atlas/MenuScene_01",true);
			
			_helpBg = ADataManager.GetAImageFromAtlas(atlas,"helpscreen");
			
			_closeBtn = new AStyle();
			_closeBtn.textureNormal = ADataManager.GetAImageFromAtlas(atlas,"btn_exit_sm");
			_closeBtn.textureDown = ADataManager.GetAImageFromAtlas(atlas,"btn_exit_selected_sm");
			
			_rectFreeToResize = false;
			
		}
		
		public override void AOnEnable()
		{
			// Slides the panel over 0.5 s from just below the bottom of the screen to the center.
			ATween.RectTo(new Rect(AScreen.halfWidth - _helpBg.width * 0.5f, AScreen.height , _helpBg.width, _helpBg.height),new Rect(AScreen.halfWidth - _helpBg.width * 0.5f, AScreen.halfHeight - _helpBg.height * 0.5f, _helpBg.width, _helpBg.height), 0.5f, ATweenEase.Spring, 0, (Rect newRect)=>{
				_groupRect = newRect;
			}).onFinished+=(()=>{
				_rectFreeToResize = true;
			});
		}
		
		public override void AOnGUI()
		{
			
			if(_rectFreeToResize)
			{
				_groupRect = new Rect(AScreen.halfWidth - _helpBg.width * 0.5f, AScreen.halfHeight - _helpBg.height * 0.5f, _helpBg.width, _helpBg.height);
			}
			
			
			// The background and close button use group coordinates, so the button at (710, 20)
			// moves with the panel during both slides.
			AGUI.BeginGroup(_groupRect);
			
			AGUI.DrawTexture(new Rect(0,0,_helpBg.width,_helpBg.height),(TextureAtlas)_helpBg);
			
			
			if(AGUI.Button(new Rect(710,20,_closeBtn.textureNormal.width * 0.8f,_closeBtn.textureNormal.height * 0.8f), _closeBtn,30)){
				PrepareToDisable();
			}
			
			
			AGUI.EndGroup();

		}
		
		private void PrepareToDisable()
		{
			// The flag is cleared first so AOnGUI stops recentering and the slide-out can move
			// _groupRect. The switch to the main screen waits until the slide finishes.
			_rectFreeToResize = false;
			
			ATween.RectTo(new Rect(AScreen.halfWidth - _helpBg.width * 0.5f, AScreen.halfHeight - _helpBg.height * 0.5f, _helpBg.width, _helpBg.height),new Rect(AScreen.halfWidth - _helpBg.width * 0.5f, AScreen.height , _helpBg.width, _helpBg.height), 0.5f, ATweenEase.CubicOut, 0, (Rect newRect)=>{
				_groupRect = newRect;
			}).onFinished+=(()=>{
				manager.ChangeToBehaviour(MenuBehaviour.MainScreen);
			});
		}
	}	
