/*
 * Runs the kill-room scene, where the player picks one of the unlocked weapons and kills the
 * current case's killer, moving through Moving, SelectWeapon, GoingToKill, Killing and Killed.
 * AInitialize prepares the case, wires the click handlers that drive ChangeState, spawns the
 * weapons from Resources and plays the entry music and voice lines. AUpdate ticks both interactive
 * objects and, while selecting, raycasts the mouse onto weapons. ChangeState sets the camera and
 * movement for each state, and Killed is final. Closing the alert shown on Killed fades out,
 * records the case, may unlock a weapon and loads the "Game" level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Links a weapon type to the resource name appended to weaponsResourceFolder when
/// LoadAvailableWeapons loads that weapon's prefab.
/// </summary>
[Serializable]
public class WeaponResource {
	public WeaponKillRoomType type;
	public string resourceName;
}

public class KillRoom : LocationGameBehaviour {
	/// <summary>
	/// Moving, SelectWeapon and GoingToKill can switch back and forth through clicks, while Killed
	/// cannot be left because ChangeState ignores every request once it is reached.
	/// </summary>
	public enum State {
		Moving,
		SelectWeapon,
		GoingToKill,
		Killing,
		Killed,
	}
	
	public Camera cameraSelectWeaponReference;
	public InteractiveObject interactiveTriggerWeapons;
	public InteractiveObject interactiveKill;
	public string weaponsResourceFolder;
	public WeaponResource[] weaponsResourceData;
	
	/// <summary>
	/// Filled once by LoadAvailableWeapons, with one spawned instance per unlocked weapon type.
	/// </summary>
	private List<Weapon> _listWeapons;
	
	private State _currentState;
	
	private CameraStaticBehaviour _cameraStaticBehaviour;
	private Texture2D _textureBlack;
	
	/// <summary>
	/// Stays set after the first Killing request, so later requests cannot start a second
	/// countdown.
	/// </summary>
	private ATimerNodule _timerKill;
	
	public override void AInitialize() {
		base.AInitialize();
		
		// A case must exist here, because the alert texts, the voice lines and GetKillText below
		// all read the killer's names from it.
		if(GameModel.Instance.currentCase == null) {
			GameModel.Instance.GenerateNewCase();
		}
		
		GameModel.Instance.ChangeState(CaseState.Killing);

		interactiveTriggerWeapons.OnDexterEnter += delegate(InteractiveObject interactiveObject) {
			hud.EnableInteractive(interactiveObject);
		};
		
		interactiveTriggerWeapons.OnDexterExit += delegate(InteractiveObject interactiveObject) {
			hud.DisableInteractive(interactiveObject);
		};
		
		// Clicking the weapon trigger toggles between selecting and walking; clicks in Killing or
		// Killed do nothing here.
		interactiveTriggerWeapons.OnClick += delegate(InteractiveObject interactiveObject) {
			if(_currentState == State.SelectWeapon) {
				ChangeState(State.Moving);
			} else if(_currentState == State.Moving
				   || _currentState == State.GoingToKill) {
				ChangeState(State.SelectWeapon);
			}
		};
		
		// The kill area stays inert until a weapon is picked; ChangeState enables its collider on
		// GoingToKill.
		interactiveKill.collider.enabled = false;
		
		interactiveKill.OnDexterEnter += delegate(InteractiveObject interactiveObject) {
			hud.EnableInteractive(interactiveObject);
		};
		
		interactiveKill.OnDexterExit += delegate(InteractiveObject interactiveObject) {
			hud.DisableInteractive(interactiveObject);
		};
		
		interactiveKill.OnClick += delegate(InteractiveObject interactiveObject) {
			if(_currentState != State.Killed) {
				ChangeState(State.Killing);
			}
		};
		
		// The HUD button for an interactive object leads to the same transitions as clicking the
		// objects directly.
		hud.onInteractiveClick += delegate(InteractiveObject interactiveObject) {
			if(interactiveObject.interactiveType == InteractiveObjectType.KillRoomSelectWeapon) {
				if(_currentState == State.SelectWeapon) {
					ChangeState(State.Moving);
				} else if(_currentState == State.Moving
					   || _currentState == State.GoingToKill) {
					ChangeState(State.SelectWeapon);
				}
			}
			
			if(interactiveObject.interactiveType == InteractiveObjectType.KillArea) {
				ChangeState(State.Killing);
			}
		};
		
		// Cached because SelectWeapon both positions this camera and raycasts through it in
		// AUpdate.
		_cameraStaticBehaviour = (CameraStaticBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Static);
		
		_currentState = State.Moving;
		
		LoadAvailableWeapons();
		
		CameraDexterBehaviour cameraBehaviour = (CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter);
		cameraBehaviour.SetStartRotation();
		
		GameModel.Instance.SetCurrentTask("Select any tool available and make justice with your own hands!");
		
		// Every option starts with the killer's first and last names, and one option is picked at
		// random.
		string[] listTextOptions = new string[]{
			GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + ", this will be painful.",
			GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + ", parting is such sweet sorrow.",
			GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + ", the world is better off without an animal like you.",
			GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + ", you almost got away with it, almost...",
			GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerLastName + ", from homicidal killer to drop of blood...",
		};
		
		GameAlerts.ShowAlert(listTextOptions.GetRandom());
		
		// Callbacks
		
		GameAlerts.instance.OnCloseAlert += delegate {
			// Only the alert shown on reaching Killed moves on; closing the opening alert, which
			// runs in Moving, does nothing.
			if(_currentState == State.Killed) {
				hud.FadeOut(1);
				
				ATimer.TimedFunction(
					1, 
					delegate {
						// The count is read before SetFinishedCase runs, so a weapon is unlocked
						// when an even, nonzero number of cases are already saved; with 2 or 4
						// saved it unlocks, with 0 or 3 it does not.
						if(GameModel.Instance.GetListOfSavedFinishedCases().Count != 0
						&& GameModel.Instance.GetListOfSavedFinishedCases().Count % 2 == 0) {
							GameModel.Instance.UnlockNewWeapon();
						}
						
						Debug.Log(GameModel.Instance.GetListOfSavedFinishedCases().Count % 2);
						
						GameModel.Instance.SetFinishedCase();
			
						GameModel.Instance.EndCase();
						
						LoadLevelManager.LoadLevel("Game");
					}
				);
			}
		};
		
		// Disables Dexter's movement
		
		cameraBehaviour.DisableMovement();
		
		SoundManager.PlaySound(ADataManager.GetAudio("Audio/Music/KillRoom", true), SoundLayer.BackgroundMusic);
		
		// Plays VOs for entering the killing room
		
		PlayEnterKillRoomVOs();
	}
	
	public override void AUpdate() {
		base.AUpdate();
		
		interactiveTriggerWeapons.AUpdate();
		interactiveKill.AUpdate();
		
		// GetMouseButton stays true while the button is held, but a hit moves the state to
		// GoingToKill, so each selection is handled once.
		if(_currentState == State.SelectWeapon
		&& Input.GetMouseButton(0)) {
			RaycastHit hit;
			
			// The mask keeps only the WeaponTriggerKillRoom layer; the shift turns that layer's
			// index into its bit, and clicks on anything else are ignored.
			if(Physics.Raycast(_cameraStaticBehaviour.currentCamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("WeaponTriggerKillRoom")))) {
				// The weapon already held goes back to the table before the new one is taken.
				if(dexter.currentWeapon != null) {
					dexter.currentWeapon.BackToTable();
				}
				
				dexter.SetWeapon(hit.collider.GetComponent<Weapon>());
				
				Screen.showCursor = false;
				
				ChangeState(State.GoingToKill);
			}
		}
	}
	
	// MISC METHODS
	
	private void ChangeState(State newState) {
		// Killed is terminal, so the pending kill timer or a late click cannot restart any state.
		if(_currentState == State.Killed) {
			return;
		}
		
		_currentState = newState;
		
		switch(newState) {
			case State.Moving:
				ACameraManager<CameraBehaviours>.Instance.ChangeToBehaviour(CameraBehaviours.Dexter);
			
				dexter.EnableMoviment();
			
				break;
			
			case State.SelectWeapon:
				_cameraStaticBehaviour.SetCameraData(cameraSelectWeaponReference);
			
				ACameraManager<CameraBehaviours>.Instance.ChangeToBehaviour(CameraBehaviours.Static);
			
				Screen.showCursor = true;
			
				dexter.DisableMoviment();
			
				PlayChooseWeaponVOs();
			
				break;
			
			case State.GoingToKill:
				ACameraManager<CameraBehaviours>.Instance.ChangeToBehaviour(CameraBehaviours.Dexter);
			
				dexter.EnableMoviment();
			
				interactiveKill.collider.enabled = true;
			
				break;
			
			case State.Killing:
				// The check keeps a second kill request from restarting the Kill behaviour that is
				// already running.
				if(!dexter.IsActive(DexterBehaviour.Kill)) {
					dexter.DisableMoviment();
					
			        dexter.ChangeToBehaviour(DexterBehaviour.Kill);
				}
				
				// The first Killing request starts a 10-second countdown; Killed follows it,
				// whatever is clicked in between.
				if(_timerKill == null) {
					_timerKill = ATimer.TimedFunction(
						10, 
						delegate {
							ChangeState(State.Killed);
						}
					);
				}
				
				break;
			
			case State.Killed:
				// The true flag passed with the kill text is part of this alert; closing it runs
				// the OnCloseAlert handler set up in AInitialize.
				GameAlerts.ShowAlert(GetKillText(), true);
				
				GameModel.Instance.justKilled = true;
				
				break;
		}
	}
	
	private void LoadAvailableWeapons() {
		Dictionary<WeaponKillRoomType, string> resources = new Dictionary<WeaponKillRoomType, string>();
		// Dictionary.Add throws if two entries share a weapon type, so each type may appear only
		// once in weaponsResourceData.
		for(int i = 0; i < weaponsResourceData.Length; i++) {
			resources.Add(weaponsResourceData[i].type, weaponsResourceData[i].resourceName);
		}
		
		_listWeapons = new List<Weapon>();
		
		List<WeaponKillRoomType> listUnlockedWeapons = GameModel.Instance.listUnlockedWeapons;
		for(int i = 0; i < listUnlockedWeapons.Count; i++) {
			// An unlocked type with no entry in weaponsResourceData throws KeyNotFoundException at
			// the dictionary lookup.
			GameObject weaponGO = (GameObject)Resources.Load(weaponsResourceFolder + resources[listUnlockedWeapons[i]]);
			
			// Each copy is placed at the prefab's own stored position and rotation, so the table
			// layout comes from the prefabs.
			Weapon currentWeapon = ((GameObject)GameObject.Instantiate(weaponGO, weaponGO.transform.position, weaponGO.transform.rotation)).GetComponent<Weapon>();
			
			currentWeapon.AInitialize();
			
			_listWeapons.Add(currentWeapon);
		}
	}
	
	private string GetKillText() {
		// Range with int arguments excludes the upper bound, so 0 to 4 each select one of the five
		// texts.
		int randomInt = UnityEngine.Random.Range(0, 5);
		
		switch(randomInt) {
			case 0:
				return GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerSecondName + "'s reign of evil ended at the hand of my " + dexter.currentWeapon.name + ".";
				
			case 1:
				return GameModel.Instance.currentCase.killerFirstName + " " + GameModel.Instance.currentCase.killerSecondName + "'s can no longer hurt people his end was met at the hand of my " + dexter.currentWeapon.name + ".";
				
			case 2:
				return "Big bad " + GameModel.Instance.currentCase.killerFirstName + "'s is now just a drop of blood on my slide. A " + dexter.currentWeapon.name + " made the world a safer place.";
				
			case 3:
				return "Justice has been served. " + GameModel.Instance.currentCase.killerFirstName + "'s will no longer be able to terrorize the good citizens of Miami.";
				
			case 4:
				return "Crime never pays, especially murder. " + GameModel.Instance.currentCase.killerFirstName + "'s learned that lesson at the edge of my " + dexter.currentWeapon.name + ".";
				
			default:
				return string.Empty;
		}
	}
	
	// SOUND METHODS
	
	private void PlayEnterKillRoomVOs() {
		string nameFirstPart = GameModel.Instance.currentCase.killerFirstName;
		string nameSecondPart = GameModel.Instance.currentCase.killerLastName;
		
		// The array has ten slots, but only the first totalClipsToPlay are filled and handed to
		// PlaySoundSequence as the length.
		AudioClip[] listClipsToPlay = new AudioClip[10];
		int totalClipsToPlay = 0;
		
		// Gives 0, 1 or 2: one fixed line, a line followed by the killer's first and last names,
		// or the two names followed by a line.
		int randomValue = UnityEngine.Random.Range(0, 3);
		
		switch(randomValue) {
			case 0:
				listClipsToPlay[0] = ADataManager.GetAudio("Audio/VOs/304/The final part of my ritual", true);
				totalClipsToPlay = 1;
				break;
			case 1:
				listClipsToPlay[0] = ADataManager.GetAudio("Audio/VOs/304/Now you're mine", true);
				listClipsToPlay[1] = ADataManager.GetAudio("Audio/VOs/Names/" + nameFirstPart, true);
				listClipsToPlay[2] = ADataManager.GetAudio("Audio/VOs/Names/" + nameSecondPart, true);
				totalClipsToPlay = 3;
				break;
			case 2:
				listClipsToPlay[0] = ADataManager.GetAudio("Audio/VOs/Names/" + nameFirstPart, true);
				listClipsToPlay[1] = ADataManager.GetAudio("Audio/VOs/Names/" + nameSecondPart, true);
				listClipsToPlay[2] = ADataManager.GetAudio("Audio/VOs/304/I've prepared a special room for us to dance", true);
				totalClipsToPlay = 3;
				break;
		}
		
		if(totalClipsToPlay != 0) {
			SoundManager.PlaySoundSequence(
				listClipsToPlay, 
				totalClipsToPlay,
				SoundLayer.DexterImportant
			);
		}
	}
	
	private void PlayChooseWeaponVOs() {
		string nameFirstPart = GameModel.Instance.currentCase.killerFirstName;
		string nameSecondPart = GameModel.Instance.currentCase.killerLastName;
		
		AudioClip[] listClipsToPlay = new AudioClip[10];
		int totalClipsToPlay = 0;
		
		// As in PlayEnterKillRoomVOs, the values 0 to 2 pick one of three variants, and only the
		// third speaks the killer's names.
		int randomValue = UnityEngine.Random.Range(0, 3);
		
		switch(randomValue) {
			case 0:
				listClipsToPlay[0] = ADataManager.GetAudio("Audio/VOs/305/Picking the right weapon", true);
				totalClipsToPlay = 1;
				break;
			case 1:
				listClipsToPlay[0] = ADataManager.GetAudio("Audio/VOs/305/So many to choose from", true);
				totalClipsToPlay = 1;
				break;
			case 2:
				listClipsToPlay[0] = ADataManager.GetAudio("Audio/VOs/305/Every weapon has unique nuance", true);
				listClipsToPlay[1] = ADataManager.GetAudio("Audio/VOs/Names/" + nameFirstPart, true);
				listClipsToPlay[2] = ADataManager.GetAudio("Audio/VOs/Names/" + nameSecondPart, true);
				totalClipsToPlay = 3;
				break;
		}
		
		if(totalClipsToPlay != 0) {
			SoundManager.PlaySoundSequence(
				listClipsToPlay, 
				totalClipsToPlay,
				SoundLayer.DexterImportant
			);
		}
	}
}
