/*
 * Sets up and runs the stalking level. AInitialize makes sure a case exists, gives the suspect an
 * appearance, wires the HUD buttons to the StalkManager and moves the case into the Stalking
 * state. It then calls InstantiateGraphic, which indexes the scene's placements and spawns the
 * guards. With no saved model, it places guards and suspect at random and saves that layout to
 * GameModel; when model data exists, it restores placements, appearances and dead bodies from it.
 * AUpdate forwards each frame to the StalkManager once it exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class StalkLocationBehaviour : LocationGameBehaviour {

	/// <summary>
	/// Serializable so Unity can store these entries in the stalkLocationScenes array.
	/// </summary>
	[System.Serializable]
	public class StalkLocationAssetGroup {
		public StalkLocationType type;
		public string sceneName;
	}

	public StalkLocationAssetGroup[] stalkLocationScenes;
	
	private StalkLocationAsset _assetStalkLocation;

	public GameObject prefabGuard;

	private NPCGuard[] _npcGuards;

	/// <summary>
	/// Keyed by placement index. InstantiateGraphic sets each index to its array position, so the
	/// keys run from 0 to n-1.
	/// </summary>
	private Dictionary<int, NPCGuardPlacement> _dictGuardPlacements;

	public SuspectManager suspect;
	private Dictionary<int, NPCGuardPlacement> _dictSuspectPlacement;

	private StalkManager _stalkManager;

	private Dictionary<StalkLocationType, StalkLocationAssetGroup> _dictStalkLocation;

	public string pathParentResource;

	public override void AInitialize() {
		base.AInitialize();
		if(GameModel.Instance.currentCase == null) {
			GameModel.Instance.GenerateNewCase();
		}

		suspect.GenerateAppearance();
		
		#region HUD
		
		hud.RegisterGuard(suspect);
		
		((HUDStalkLocation)hud.GetBehaviour(HudBehaviour.StalkLocation)).RegisterDexter(dexter);
		hud.EnableBehaviour(HudBehaviour.StalkLocation);
		
		// These handlers read _stalkManager when a button fires, not when they are registered, so
		// they rely on InstantiateGraphic having created it.
		hud.OnPunch += () => {
			_stalkManager.PunchButton();
		};
		
		hud.OnBlock += () => {
			_stalkManager.BlockButton();
		};
		
		hud.OnBlockUp += () => {
			_stalkManager.BlockButtonUp();
		};
		
		hud.OnCounterAttack += () => {
			_stalkManager.CounterAttack();
		};
		#endregion

		((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).SetStartRotation();

		// Only these two earlier states advance to Stalking. Any other state, such as Stalking on
		// a level reload, is left unchanged.
		if(GameModel.Instance.currentGameState == CaseState.FoundOutAddress || GameModel.Instance.currentGameState == CaseState.GoingToStalkLocation) {
			GameModel.Instance.ChangeState(CaseState.Stalking);
		}

		InstantiateGraphic();
	}

	public override void AUpdate() {
		base.AUpdate();
		// Skips forwarding until InstantiateGraphic has created the manager.
		if(_stalkManager != null) {
			_stalkManager.AUpdate();
		}
	}



	#region AssetStalkLocation
	private void InstantiateGraphic() {
		// Dictionary.Add throws on a duplicate key, so each StalkLocationType may appear only once
		// in stalkLocationScenes.
		_dictStalkLocation = new Dictionary<StalkLocationType, StalkLocationAssetGroup>();
		for (int i = 0; i < stalkLocationScenes.Length; i++) {
			_dictStalkLocation.Add(stalkLocationScenes[i].type, stalkLocationScenes[i]);
		}

		// The scene must contain an active object tagged StalkLocation that carries a
		// StalkLocationAsset.
		GameObject assetPlacement = GameObject.FindGameObjectWithTag("StalkLocation");

		_assetStalkLocation = assetPlacement.GetComponent<StalkLocationAsset>();

		// Indices are overwritten with array positions. A saved pathIndex therefore means a
		// position in guardPlacement, and reordering that array changes which placement a saved
		// index points to.
		for (int i = 0; i < _assetStalkLocation.guardPlacement.Length; i++) {
			_assetStalkLocation.guardPlacement[i].SetIndex(i);
		}

		_dictGuardPlacements = new Dictionary<int, NPCGuardPlacement>();

		for (int i = 0; i < _assetStalkLocation.guardPlacement.Length; i++) {
			_dictGuardPlacements.Add(_assetStalkLocation.guardPlacement[i].index, _assetStalkLocation.guardPlacement[i]);
		}

		_dictSuspectPlacement = new Dictionary<int, NPCGuardPlacement>();
		for (int i = 0; i < _assetStalkLocation.suspectPlacement.Length; i++) {
			_assetStalkLocation.suspectPlacement[i].SetIndex(i);
			_dictSuspectPlacement.Add(_assetStalkLocation.suspectPlacement[i].index, _assetStalkLocation.suspectPlacement[i]);
		}

		// Guards must exist before the next steps, because both CreateRandomScene and
		// LoadStalkLocationModel index into _npcGuards.
		_npcGuards = CreateGuards();

		triggerExit.onTriggerEnter += collider => {
			// Only a collider tagged Player entering the exit trigger leaves for the Game scene.
			if(collider.tag == "Player") {
				LoadLevelManager.LoadLevel("Game");
			}
		};

		
		if(GameModel.Instance.stalkLocationModelData == null) {
			CreateRandomScene();
		} else {
			LoadStalkLocationModel();
		}

		_stalkManager = new StalkManager();

		_stalkManager.AInitialize(dexter, suspect, _npcGuards);
		_stalkManager.OnDexterLost += () => {
			GameAlerts.ShowAlert("You were careless and you were discovered. You'll have to try again.", 2);

			ATimer.TimedFunction(2, () => {
				LoadLevelManager.LoadLevel(Application.loadedLevelName);
			});
		};
		_stalkManager.OnDexterKillSuspect += () => {
			GameAlerts.ShowAlert(GameModel.Instance.currentCase.killerFirstName + ' ' + GameModel.Instance.currentCase.killerLastName + " is on your table. Now for the final stage of the ritual.", 4);
			ATimer.TimedFunction(4, () => {
				AScreen.FadeOut(.5f).onFinished += () => {
					Time.timeScale = 1;
					LoadLevelManager.LoadLevel("KillRoom");
				};
			});
		};
		
		_stalkManager.OnEnableCounterAttack += () => {
			hud.EnableCounterAttack();
		};
		_stalkManager.OnDisableCounterAttack += () => {
			hud.DisableCounterAttack();
		};
		_stalkManager.OnChangeStalkState += (StalkManager.StalkState state) => {
			hud.ChangeStalkState(state);
		};

		// A guardIndex equal to guardsData.Length stands for the suspect. For example, with 3
		// guards, indices 0 to 2 update guardsData and 3 updates suspectData. The recorded
		// position and rotation let LoadStalkLocationModel lay dead guards back down.
		_stalkManager.OnKillEnemy += (int guardIndex, NPCGuard guard) => {
			if(guardIndex == GameModel.Instance.stalkLocationModelData.guardsData.Length) {
				GameModel.Instance.stalkLocationModelData.suspectData.Dead(guard.transform.position, guard.transform.eulerAngles);
			} else {
				GameModel.Instance.stalkLocationModelData.guardsData[guardIndex].Dead(guard.transform.position, guard.transform.eulerAngles);
			}
		};

		// CreateRandomScene does not write the model, so this check still sees null after a random
		// layout. That layout is saved here, before any kill event can read the model.
		if(GameModel.Instance.stalkLocationModelData == null) {
			SaveOnModel();
		}

		ATimer.TimedFunction(.5f, () => {
			GameModel.Instance.SetCurrentTask("The killer is here, but this place is also known to host some of Miami's other finest derelicts . Avoid them if possible, but fight them off if necessary, the killer is almost on your table, so it's too late to turn back now.");
			GameAlerts.ShowAlert("It seems as if there are people standing between you and " + GameModel.Instance.currentCase.killerFirstName + ".  No worries, you just have to be careful.");
		});
	}

	#region CreateGuards
	private NPCGuard[] CreateGuards() {
		// The count comes from the case, not from the number of placements available.
		NPCGuard[] guards = new NPCGuard[GameModel.Instance.currentCase.numberOfGuards];

		for (int i = 0; i < guards.Length; i++) {
			// Each guard spawns at the origin with the prefab's own rotation and is registered
			// with the HUD.
			NPCGuard guard = ((GameObject)Instantiate(prefabGuard, new Vector3(0, 0, 0), prefabGuard.transform.rotation)).GetComponent<NPCGuard>();
			hud.RegisterGuard(guard);
			guards[i] = guard;
		}
		return guards;
	}
	#endregion

	#region RandomPlacement
	private void CreateRandomScene() {
		if(_dictGuardPlacements.Count < GameModel.Instance.currentCase.numberOfGuards) {
			// This only logs a message; execution carries on into StartGuards.
			Debug.Log("Need more placements to guards!");
		}

		StartGuards();
		StartSuspect();
	}

	private void StartGuards() {
		List<int> tempListPlacement = new List<int>();

		for (int i = 0; i < _assetStalkLocation.guardPlacement.Length; i++) {
			tempListPlacement.Add(_assetStalkLocation.guardPlacement[i].index);
		}

		for (int i = 0; i < _npcGuards.Length; i++) {
			NPCGuard npcGuard = _npcGuards[i];
		
			// The integer Random.Range excludes its maximum, so it picks one of the remaining
			// indices. For example, from [0,1,2,3], drawing 2 leaves [0,1,3], so no two guards
			// share a placement.
			int randomPlacement = tempListPlacement[Random.Range(0, tempListPlacement.Count)];

			npcGuard.GenerateAppearance();

			npcGuard.SetPlacement(_dictGuardPlacements[randomPlacement]);
			tempListPlacement.Remove(randomPlacement);
		}
	}

	private void StartSuspect() {
		// The keys run from 0 to Count-1 and the maximum here is exclusive, so every draw hits a
		// key. For example, 3 placements yield 0, 1 or 2.
		suspect.SetPlacement(_dictSuspectPlacement[Random.Range(0, _dictSuspectPlacement.Count)]);
	}
	#endregion
	#endregion
	#region ModelConfig
	private void SaveOnModel() {
		StalkLocationModelData model = new StalkLocationModelData();
		model.guardsData = new NPCGuardModelData[_npcGuards.Length];
		
		for (int i = 0; i < model.guardsData.Length; i++) {
			// Saves each guard's placement index and body so the layout and looks can be rebuilt
			// on a later visit.
			model.guardsData[i] = new NPCGuardModelData(_npcGuards[i].placement.index, _npcGuards[i].npcBody);
		}
		
		model.suspectData = new NPCGuardModelData(suspect.placement.index, suspect.npcBody);
		
		GameModel.Instance.SetStalkLocation(model);
	}

	private void LoadStalkLocationModel() {
		StalkLocationModelData model = GameModel.Instance.stalkLocationModelData;

		// guardsData was sized from _npcGuards when saved, so this loop lines up while
		// numberOfGuards is unchanged. Each pathIndex must still be a key in _dictGuardPlacements.
		for (int i = 0; i < model.guardsData.Length; i++) {
			_npcGuards[i].SetPlacement(_dictGuardPlacements[model.guardsData[i].pathIndex]);
			_npcGuards[i].SetAppearance(model.guardsData[i].npcBody);

			if(model.guardsData[i].isDead) {
				_npcGuards[i].SetDeadStart(model.guardsData[i].positionDead, model.guardsData[i].rotationDead);
			}
		}

		// Only the suspect's placement is restored here; its appearance was already generated in
		// AInitialize.
		suspect.SetPlacement(_dictSuspectPlacement[model.suspectData.pathIndex]);
	}
	#endregion
}
