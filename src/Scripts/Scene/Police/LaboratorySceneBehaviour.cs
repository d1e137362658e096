/*
 * Sets up the laboratory scene by settling the case state on entry, wiring the lab tool, HUD and
 * exit trigger to state changes, and forwarding updates to the tool. When play starts directly in
 * this scene the state is None, and editorStartState decides which generated clue and evidence
 * data is built before switching state. Otherwise the arriving GoingToLaboratory state is turned
 * into its matching working state.
 */
using System;
using UnityEngine;

public class LaboratorySceneBehaviour : LocationGameBehaviour {
	public InteractiveObject laboratoryInteractiveTool;
	
	public CaseState editorStartState;
	
	public NPCCop[] cops;
	
	// GENERAL METHODS
	
	public override void AInitialize() {
		base.AInitialize();
		
		// A missing case is generated only in the editor, giving the data builders below a case to
		// read totalCluesEvidences from.
		if(Application.isEditor) {
			if(GameModel.Instance.currentCase == null) {
				GameModel.Instance.GenerateNewCase();
			}
		}
		
		if(GameModel.Instance.currentGameState == CaseState.None) {
			if(editorStartState == CaseState.AnalyzingClues) {
				CreateCrimeSceneData();
				
				GameModel.Instance.ChangeState(CaseState.AnalyzingClues);
			} else if(editorStartState == CaseState.MatchingEvidences) {
				CreateCrimeSceneData();
				CreateSuspectLocationData();
				
				GameModel.Instance.ChangeState(CaseState.MatchingEvidences);
			}
		} else {
			if(GameModel.Instance.currentGameState == CaseState.GoingToLaboratoryAnalyzeClues) {
				GameModel.Instance.ChangeState(CaseState.AnalyzingClues);
			} else if(GameModel.Instance.currentGameState == CaseState.GoingToLaboratoryMatchEvidences) {
				GameModel.Instance.ChangeState(CaseState.MatchingEvidences);
			}
		}
		
		// Any collider tagged Player entering the exit trigger loads the Game scene.
		triggerExit.onTriggerEnter += delegate(Collider collider) {
			if(collider.tag == "Player") {
				LoadLevelManager.LoadLevel("Game");
			}
		};
		
		laboratoryInteractiveTool.OnDexterEnter += delegate(InteractiveObject interactiveObject) {
			hud.EnableInteractive(interactiveObject);
		};
		
		laboratoryInteractiveTool.OnDexterExit += delegate(InteractiveObject interactiveObject) {
			hud.DisableInteractive(interactiveObject);
		};
		
		// The click opens the clue or evidence interface depending on the current state; in any
		// other state it does nothing.
		laboratoryInteractiveTool.OnClick += delegate(InteractiveObject interactiveObject) {
			if(GameModel.Instance.currentGameState == CaseState.AnalyzingClues) {
				hud.ShowLaboratoryCluesInterface();
			} else if(GameModel.Instance.currentGameState == CaseState.MatchingEvidences) {
				hud.ShowLaboratoryEvidencesInterface();
			}
		};
		
		// These HUD results move the case forward, to following a suspect or to the stalk
		// location.
		hud.OnFoundASuspect += delegate {
			GameModel.Instance.ChangeState(CaseState.FollowSuspect);
		};
		
		hud.OnFoundTheKiller += delegate {
			GameModel.Instance.ChangeState(CaseState.GoingToStalkLocation);
		};
		
		hud.EnableBehaviour(HudBehaviour.Laboratory);
		
		CameraDexterBehaviour cameraBehaviour = (CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter);
		cameraBehaviour.SetStartRotation();
		
		foreach (NPCCop cop in cops) {
			cop.AInitialize(hud, dexter);
		}
			
		SoundManager.PlaySound(ADataManager.GetAudio("Audio/Music/PoliceStation", true), SoundLayer.BackgroundMusic);
	}
	
	public override void AUpdate() {
		base.AUpdate();
		
		laboratoryInteractiveTool.AUpdate();
	}
	
	// LABORATORY METHODS
	
	private void CreateCrimeSceneData() {
		CrimeSceneModelData crimeSceneData = new CrimeSceneModelData();
		GameModel.Instance.SetCrimeScene(crimeSceneData);
		
		for(int i = 0; i < GameModel.Instance.currentCase.totalCluesEvidences; i++) {
			// Integer Random.Range excludes its upper bound, so with four ClueType values the
			// index is 0 to 3 before the cast.
			Clue clue = new Clue((ClueType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(ClueType)).Length));
			
			clue.SetClue();
			
			crimeSceneData.CollectClue(clue);
		}
	}
	
	/// <summary>
	/// Reads the collected clues, so it must run after CreateCrimeSceneData; those clues are
	/// analyzed first, then one random evidence object is made per totalCluesEvidences.
	/// </summary>
	private void CreateSuspectLocationData() {
		for(int i = 0; i < GameModel.Instance.crimeSceneModelData.listCollectedClues.Count; i++) {
			GameModel.Instance.crimeSceneModelData.listCollectedClues[i].Analyze();
		}
		
		SuspectLocationModelData suspectLocationData = new SuspectLocationModelData();
		GameModel.Instance.SetSuspectLocationScene(suspectLocationData);
		
		for(int i = 0; i < GameModel.Instance.currentCase.totalCluesEvidences; i++) {
			SuspectLocationObject suspectLocationObject = new SuspectLocationObject();
			suspectLocationObject.objectType = (SuspectLocationObjectType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(SuspectLocationObjectType)).Length);
			
			suspectLocationData.CollectEvidenceObject(suspectLocationObject);
		}
	}
}
