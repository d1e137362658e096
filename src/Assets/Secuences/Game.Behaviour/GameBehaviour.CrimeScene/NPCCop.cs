/*
 * An NPC cop that Dexter can talk to. AInitialize registers it with the HUD's Interactive
 * behaviour and loads its button, window and font styles, and it must run before AOnGUI because it
 * sets _dexter. In AOnGUI, when Dexter is within range and the ray toward him hits the player, a
 * talk button appears. Pressing it or E picks a random line for the cop's type and the current
 * level, locks the Dexter camera and plays a random Dexter voice-over. _showWindow links the talk
 * branch to the dialog drawing: it stays set until Okay or Return is pressed or Dexter walks away,
 * and each of those restores camera movement.
 */
using UnityEngine;

public class NPCCop : MonoBehaviour 
{
	public NPCCopType type;
	public string npcName;

	DexterManager _dexter;
	
	AStyle _talkBtnStyle;

	public Transform headBone;
	public float offSet;

	/// <summary>
	/// This text is shown until SetText or RandomSpeach replaces it.
	/// </summary>
	string _textToShow = "# PLACE_HOLDER #";
	
	AImage.FromAtlas _windowBg;
	bool _showWindow;

	AStyle _btnOkay;

	GUIStyle _headerTextStyle;
	GUIStyle _contentTextStyle;

	/// <summary>
	/// Resource paths for Dexter's voice lines, which ADataManager.GetAudio loads.
	/// </summary>
	string[] _VOsAskingCrimeGeneric = { "Audio/VOs/105/Anything to report", "Audio/VOs/105/What can you tell me", "Audio/VOs/105/What do you see", "Audio/VOs/105/What do you think" };
	string[] _VOsAskingCrimeAngel = { "Audio/VOs/105/Angel, Vince said there's something", "Audio/VOs/105/Angel, what have you found out" };
	string[] _VOsAskingCrimeDeb = { "Audio/VOs/105/Deb, Vince said there's something", "Audio/VOs/105/Deb, what have you found out" };

	#region Texts

	string[] _masukaSpeachsCrimeScene = { "Whoa Dexter this is a bad one", 
											"All these crimes are eating into my on-line social life", 
											"I'm finding lots of clues, what have you turned up?", 
											"I think there could be something around the blood spatter",
											"Dex Ive been examining everything, but I feel there could still be something hiding here somewhere.",
											"Not looking forward going back to the station and analyzing all these clues.",
											"Have you found any ballistic evidence?",
											"Any usable prints?",
											"DNA traces are my favorite clues.",
											"Shouldn't you be taking pictures?"};

	string[] _masukaSpeachsPoliceStation = {"Your lab is over there. Hurry I need to finish my processing my samples.",
									"Not sure I can help you with that.",
									"Everything you need to analyze the samples are in your lab. "};


	string[] _debraSpeachsCrimeScene = {"Dexter can you believe this?",
										"Try and look around for any clues.",
										"Examine the body, maybe we can get an idea of how the victim was killed.",
										"There must be DNA trace evidence all over this crime scene.",
										"Dex you find anything yet?",
										"After you examine the crime scene get over to the station.",
										"Make sure we check the walls for ballistic evidence.",
										"I want all the fingerprints from the crime scene logged.",
										"Have you already checked for trace DNA?",
										"We can examine all the photographic evidence at the office"};
	
	string[] _debraSpeachsPoliceStation = {	"Its a little late for you to be working. What's up?",
											"What have you turned up? You seem like know something?",
											"I just hope you're doing everything you can to help us catch this killer."};


	string[] _angelSpeachsCrimeScene = {"Hey Dex this looks pretty grim. Any Ideas?",
										"Another day at the office.",
										"This killer was messy, left behind plenty of clues.",
										"I think there could be something around the blood spatter",
										"Dex you find anything yet?",
										"We should collect all the clues we can and head to the station.",
										"Dex You try looking for ballistics?",
										"Dex You try looking for finger prints?",
										"Dex You try looking for DNA traces?",
										"Make sure you take plenty of pictures. Might be important."};
	
	string[] _angelSpeachsPoliceStation = {	"Any leads on the suspect Dex?",
											"That last crime scene has me stumped, anything from the blood?",
											"Dexter what are you doing? Anything I can help with?"};

	#endregion


	public void SetText(string whatToSay)
	{
		// Pressing talk calls RandomSpeach, which overwrites this text in the CrimeScene and
		// Laboratory levels.
		_textToShow = whatToSay;
	}

	public void AInitialize (HUD hud, DexterManager dexter)
	{
		HUDInteractive intBehaviour = (HUDInteractive)hud.GetBehaviour (HudBehaviour.Interactive);
		intBehaviour.RegisterCop (this);
		
		_dexter = dexter;

		// All of the button and window images are cut from this one atlas.
		Texture2D atlasSelect = ADataManager.GetTexture ("Atlas/PersistentScenes_01", true);

		//BTN TALK
		_talkBtnStyle = new AStyle();
		_talkBtnStyle.textureNormal = ADataManager.GetAImageFromAtlas (atlasSelect, "btn_chat");
		_talkBtnStyle.textureDown = ADataManager.GetAImageFromAtlas (atlasSelect, "btn_chat_selected");

		//WINDOW SPEACH BG
		_windowBg = ADataManager.GetAImageFromAtlas (atlasSelect, "chat_window");

		//BTN OKAY
		_btnOkay = new AStyle();
		_btnOkay.textureNormal = ADataManager.GetAImageFromAtlas (atlasSelect, "btn_okay");
		_btnOkay.textureDown = ADataManager.GetAImageFromAtlas (atlasSelect, "btn_okay_selected");

		//-> Style View
		_headerTextStyle = new GUIStyle ();
		_headerTextStyle.font = ADataManager.GetFont ("Fonts/FuturaStd-Hight", true);

		_contentTextStyle = new GUIStyle ();
		_contentTextStyle.font = ADataManager.GetFont ("Fonts/FuturaStd-Medium", true);
		_contentTextStyle.normal.textColor = Color.white;
		_contentTextStyle.wordWrap = true;
		_contentTextStyle.alignment = TextAnchor.MiddleCenter;
	}

	void PlayDexterSpeach()
	{
		// The value is 0–99. For Angel or Debra, a roll under 60 (a 60% chance) plays a line
		// naming them; a roll of 42 for Debra plays a Deb line, and a roll of 75 plays a generic
		// one. Every other type always gets a generic line.
		int possibility = Random.Range (0, 100);
		AudioClip vo;
		if (type == NPCCopType.Angel || type == NPCCopType.Debra)
		{
			if (possibility < 60)
			{
				switch (type)
				{
					case NPCCopType.Masuka:
					case NPCCopType.Angel:
					default:
						vo = ADataManager.GetAudio (AUtilities.GetRandom<string>(_VOsAskingCrimeAngel), true);
						break;
					case NPCCopType.Debra:
						vo = ADataManager.GetAudio (AUtilities.GetRandom<string>(_VOsAskingCrimeDeb), true);
						break;
				}
			}
			else
			{
				vo = ADataManager.GetAudio (AUtilities.GetRandom<string>(_VOsAskingCrimeGeneric), true);
			}
		}
		else
		{
			vo = ADataManager.GetAudio (AUtilities.GetRandom<string>(_VOsAskingCrimeGeneric), true);
		}

		SoundManager.PlaySound (vo, SoundLayer.DexterExposable);
	}

	private void RandomSpeach ()
	{
		// The set of lines depends on the loaded level name. In any other level _textToShow stays
		// as it was, and types with no case of their own fall through to Angel's lines.
		if (Application.loadedLevelName == "CrimeScene")
		{
			switch (type)
			{
				case NPCCopType.Angel:
				default:
					_textToShow = AUtilities.GetRandom<string>(_angelSpeachsCrimeScene);
					break;
				case NPCCopType.Debra:
					_textToShow = AUtilities.GetRandom<string>(_debraSpeachsCrimeScene);
					break;
				case NPCCopType.Masuka:
					_textToShow = AUtilities.GetRandom<string>(_masukaSpeachsCrimeScene);
					break;
			}
		}
		else if (Application.loadedLevelName == "Laboratory")
		{
			switch (type)
			{
				case NPCCopType.Angel:
				default:
					_textToShow = AUtilities.GetRandom<string>(_angelSpeachsPoliceStation);
					break;
				case NPCCopType.Debra:
					_textToShow = AUtilities.GetRandom<string>(_debraSpeachsPoliceStation);
					break;
				case NPCCopType.Masuka:
					_textToShow = AUtilities.GetRandom<string>(_masukaSpeachsPoliceStation);
					break;
			}
		}
	}
	
	public void AOnGUI ()
	{
		//Send a ray if see player dont show the gui
		if (Vector3.Distance (transform.position, _dexter.transform.position) < 1.3f) 
		{
			// The ray starts one unit above the cop's pivot but aims from the pivot toward Dexter,
			// and it only counts if the first thing it hits is tagged Player.
			Ray ray = new Ray (transform.position + Vector3.up, _dexter.transform.position - transform.position);
			RaycastHit hit;
			
			if (Physics.Raycast ( ray, out hit, float.PositiveInfinity) && !_showWindow && hit.transform.tag == "Player")
			{
				// The button sits 30 pixels from the right edge and 160 above the bottom. It is
				// offered only while the window is closed, so one press opens one dialog.
				if (AGUI.Button (new Rect (AScreen.width - _talkBtnStyle.textureNormal.width - 30, AScreen.height - _talkBtnStyle.textureNormal.height-160, _talkBtnStyle.textureNormal.width, _talkBtnStyle.textureNormal.height), _talkBtnStyle) || Input.GetKeyDown (KeyCode.E))
				{
					
					RandomSpeach();

					_showWindow = true;
					
					CameraDexterBehaviour cdb = (CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour (CameraBehaviours.Dexter);
					cdb.DisableMovement ();
					
					PlayDexterSpeach ();
				}
			}
		} else {
			
			// Moving out of range closes the window, and camera movement is restored only if the
			// window had been open.
			if (_showWindow)
			{
				CameraDexterBehaviour cdb = (CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour (CameraBehaviours.Dexter);
				cdb.EnableMovement ();
			}
			
			_showWindow = false;
		}
		
		//Show debrief view
		if (_showWindow)
		{
			// The group is centered on screen, so the rects below are measured from the window's
			// top-left corner.
			AGUI.BeginGroup (new Rect(AScreen.halfWidth-_windowBg.width*0.5f, AScreen.halfHeight-_windowBg.height*0.5f, _windowBg.width, _windowBg.height));
			
			//BG
			AGUI.DrawTexture (new Rect (0, 0, _windowBg.width, _windowBg.height), _windowBg);
			
			//Btn okay
			if (AGUI.Button (new Rect (150, 258, _btnOkay.textureNormal.width, _btnOkay.textureNormal.height), _btnOkay) || Input.GetKeyDown(KeyCode.Return))
			{
				// Closing clears _showWindow, so the talk button can appear again on the next GUI
				// pass.
				_showWindow = false;
				
				CameraDexterBehaviour cdb = (CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour (CameraBehaviours.Dexter);
				cdb.EnableMovement ();
			}
			
			//Header
			Vector2 headerSize = _headerTextStyle.CalcSize (new GUIContent(npcName));
			// CalcSize gives the name's width, which is used to center the header around x 250
			// within the window.
			AGUI.Label (new Rect(250-headerSize.x*0.5f, 22, headerSize.x, 100), npcName, _headerTextStyle);
			
			//Description
			AGUI.Label (new Rect(35, 75, 420, 165), _textToShow, _contentTextStyle);
			
			AGUI.EndGroup ();
		}
	}
}
