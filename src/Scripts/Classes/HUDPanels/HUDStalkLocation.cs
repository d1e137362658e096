/*
 * Runs the HUD for the stalking phase. AInitialize loads the button images from one atlas and a
 * blood overlay, then starts the background music and a randomly chosen voice-over. AUpdate turns
 * the registered DexterManager's life into the overlay's alpha. AOnGUI draws that overlay and then
 * picks controls by the state last passed to ChangeStalkState: a crouch toggle while stalking,
 * otherwise block, fight and counter buttons that raise the public Action callbacks.
 * RegisterDexter must run before the first AUpdate, because AUpdate reads _dexter.life.
 */
using UnityEngine;
using System;

public class HUDStalkLocation : ABehaviour<HudBehaviour> 
{
		
	
		//Buttons variables
		
		Rect _rectCrouch;
		AStyle _crouchStyle;
		/// <summary>
		/// Kept apart from _crouchStyle because AOnGUI overwrites _crouchStyle.textureNormal with
		/// the highlighted image while control is held, and needs this to restore it.
		/// </summary>
		AImage.FromAtlas _crouchNormal;
		AImage.FromAtlas _crouchOver;
		
		Rect _rectBlock;
		AStyle _blockStyle;
		AImage.FromAtlas _blockNormal;
		AImage.FromAtlas _blockOver;
		
		Rect _rectFight;
		AStyle _fightStyle;
		AImage.FromAtlas _fightNormal;
		AImage.FromAtlas _fightOver;
		
		AImage _texBlood;
		
		Rect _rectCounter;
		AStyle _counterStyle;
		AImage.FromAtlas _counterNormal;
		AImage.FromAtlas _counterOver;
		
		DexterManager _dexter;
		
		/// <summary>
		/// Holds the enum's default value until ChangeStalkState is called; AOnGUI shows the crouch
		/// button only for Stalking, and every other state shows the combat buttons.
		/// </summary>
		StalkManager.StalkState _currentState;
		
		/// <summary>
		/// True if the block button was held on the previous OnGUI pass, so OnBlockUp fires once
		/// when it is released rather than on every idle pass.
		/// </summary>
		bool _oldBlockButton;
		bool _counterAttackEnabled;
		
		//Events
		public Action OnBlock;
		/// <summary>
		/// Each callback is null-checked before it is invoked, so a panel with no subscribers is
		/// fine; OnBlock fires on every GUI pass in which the button is held.
		/// </summary>
		public Action OnBlockUp;
		public Action OnPunch;
		public Action OnCounterAttack;
		
		float _alphaBlood;
		
		
		public HUDStalkLocation()
		{
			
		}
		
		/// <summary>
		/// Must be called before the first AUpdate, which dereferences _dexter.
		/// </summary>
		public void RegisterDexter(DexterManager dexter)
		{
			_dexter = dexter;
		}
		
		public override void AInitialize()
		{
	
			Texture2D textureAtlas = ADataManager.GetTexture("Atlas/PersistentScenes_01", true);
			
			//Crouch button
			_crouchStyle = new AStyle();
			_crouchNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_crouch");
			_crouchOver = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_crouch_selected");
			_crouchStyle.textureNormal = _crouchNormal;
			_crouchStyle.textureOver = _crouchOver;
			
			//Block button
			_blockStyle = new AStyle();
			_blockNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_block");
			_blockOver = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_block_selected");
			_blockStyle.textureNormal = _blockNormal;
			_blockStyle.textureOver = _blockOver;
			
			//Fight button
			_fightStyle = new AStyle();
			_fightNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_fight");
			_fightOver = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_fight_selected");
			_fightStyle.textureNormal = _fightNormal;
			_fightStyle.textureOver = _fightOver;
			
			_counterStyle = new AStyle();
			_counterNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_counter");
			_counterOver = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_counter_selected");
			_counterStyle.textureNormal = _counterNormal;
			// The counter button sets textureDown instead of textureOver, so it shows its
			// highlight while pressed rather than on hover.
			_counterStyle.textureDown = _counterOver;
			
			
			//Blood
			_texBlood = ADataManager.GetTexture("Textures/img_redhealthmeter", true);
			
			//Hide counter attack
			_counterAttackEnabled = false;
			
			//PLay Music
			SoundManager.PlaySound(ADataManager.GetAudio("Audio/Music/StalkLocation", true), SoundLayer.BackgroundMusic);
			
			
			//Play VO
			PlayEnterStalkVO();
			
			
		}
		
		public override void AUpdate()
		{
			//Update health blood effect
			_alphaBlood = (1 - _dexter.life) * 0.9f;
			
		}
		
		public override void AOnGUI()
		{
			
			
			// The overlay is tinted through GUI.color, which is reset to white afterwards so the
			// buttons drawn next are not faded too.
			GUI.color = new Color(1, 1, 1, _alphaBlood);
			GUI.DrawTexture(new Rect(0, 0, AScreen.width, AScreen.height), _texBlood);
			GUI.color = Color.white;
			
			switch(_currentState)
			{
			case StalkManager.StalkState.Stalking:
				
				//Crouch button
				_rectCrouch = new Rect(AScreen.width - 130, AScreen.height - (_crouchStyle.textureNormal.height + 20), _crouchStyle.textureNormal.width, _crouchStyle.textureNormal.height);
				
				// Shows the highlighted image while the control flag is active, so the button
				// reflects the crouch toggle.
				if(InputManager.Instance.GetCntrlKey())
				{
					_crouchStyle.textureNormal = _crouchStyle.textureOver;
				}
				else{
					_crouchStyle.textureNormal = _crouchNormal;
				}
				
				if(AGUI.Button(_rectCrouch, _crouchStyle))
				{
					InputManager.Instance.shiftPressed = false;
					// A click clears shift and flips the control flag.
					InputManager.Instance.cntrlPressed = !InputManager.Instance.cntrlPressed;
				}
				
				break;
				
			default:
				
				//Block button
				_rectBlock = new Rect(AScreen.width - 130, AScreen.height - (_blockStyle.textureNormal.height + 20), _blockStyle.textureNormal.width, _blockStyle.textureNormal.height);
				// RepeatButton returns true on each pass while held; the else branch catches the
				// first pass after release.
				if(AGUI.RepeatButton(_rectBlock, _blockStyle))
				{
					if(OnBlock != null)
					{
						OnBlock();
					}
					_oldBlockButton = true;
				}
				else if(_oldBlockButton)
				{
					if(OnBlockUp != null)
					{
						OnBlockUp();
					}
					_oldBlockButton = false;
				}
				
				//Fight button
				_rectFight = new Rect(AScreen.width - 235, AScreen.height - (_fightStyle.textureNormal.height + 20), _fightStyle.textureNormal.width, _fightStyle.textureNormal.height);
				if(AGUI.Button(_rectFight, _fightStyle))
				{
					if(OnPunch != null)
					{
						OnPunch();
					}
				}
				
				//Counter attack
				if(_counterAttackEnabled)
				{
					// Shares the block button's x position and sits 105 px higher, above it.
					_rectCounter = new Rect(AScreen.width - 130, AScreen.height - (_counterStyle.textureNormal.height + 125), _counterStyle.textureNormal.width, _counterStyle.textureNormal.height);
					if(AGUI.Button(_rectCounter, _counterStyle))
					{
						if(OnCounterAttack != null)
						{
							OnCounterAttack();
						}
						// One press per enable: the button hides itself until EnableCounterAttack
						// is called again.
						DisableCounterAttack();
					}
				}
				
				break;
				
				
			}
			
			
		}
		
		public void ChangeStalkState(StalkManager.StalkState newState)
		{
			_currentState = newState;
		}
		
		public void EnableCounterAttack()
		{
			_counterAttackEnabled = true;
		}
		
		public void DisableCounterAttack()
		{
			_counterAttackEnabled = false;
		}
		
		
		/// <summary>
		/// Makes sure a case exists so the killer's names can be read, then picks one of three
		/// lines (Random.Range with ints excludes the upper bound, giving 0, 1 or 2). Case 2 chains
		/// four clips, with the first and last name loaded from the Names folder between two
		/// phrases. Only the first sequenceLength slots of the 10-slot array are played.
		/// </summary>
		private void PlayEnterStalkVO()
		{
			
			if(GameModel.Instance.currentCase == null)
			{
				GameModel.Instance.GenerateNewCase();
			}
			
			string firstName = GameModel.Instance.currentCase.killerFirstName;
			string lastName = GameModel.Instance.currentCase.killerLastName;
			
			
			AudioClip[] voArrayClips = new AudioClip[10];
			int sequenceLength = 0;
			
			
			int indexVO = UnityEngine.Random.Range(0, 3);
			
			switch(indexVO)
			{
			case 0:
				voArrayClips[0] = ADataManager.GetAudio("Audio/VOs/303/The anticipation grows strong inside", true);
				sequenceLength = 1;
				break;
				
			case 1:
				voArrayClips[0] = ADataManager.GetAudio("Audio/VOs/303/The moment is mine", true);
				sequenceLength = 1;
				break;
				
			case 2:
				voArrayClips[0] = ADataManager.GetAudio("Audio/VOs/303/I have successfully tacked my prey", true);
				voArrayClips[1] = ADataManager.GetAudio("Audio/VOs/Names/" + firstName, true);
				voArrayClips[2] = ADataManager.GetAudio("Audio/VOs/Names/" + lastName, true);
				voArrayClips[3] = ADataManager.GetAudio("Audio/VOs/303/until the time was right", true);
				sequenceLength = 4;
				break;
				
				
				
			}
			
			if(sequenceLength > 0)
			{
				SoundManager.PlaySoundSequence(voArrayClips, sequenceLength, SoundLayer.DexterImportant);
			}
			
			
			
		}
	
		
		
	}
