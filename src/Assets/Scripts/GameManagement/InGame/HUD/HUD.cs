using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Routes events from the child HUD behaviours into its own public events, and pauses Dexter's
/// camera and free-walk movement while an analyze panel is open. It also draws guard overlays,
/// alerts and a full-screen fade on top.
/// </summary>
public class HUD : ABehaviourManager<HudBehaviour>
{
	Texture2D _textureBlack;
	float _alphaFade;

	GameAlerts _alertsManager;
	List<NPCGuard> _guardsOnScene = new List<NPCGuard>();
	
	#region Events
	/// <summary>
	/// Called when player has cancelled a call/not answered that was made by the one who took Dexter's place
	/// </summary>
	public event Action OnCancelledCall;
	
	/// <summary>
	/// Called when player has answered a call made by the one who took Dexter's place
	/// </summary>
	public event Action OnCallFinished;
	
	/// <summary>
	/// Called when hud indicates a clue found
	/// </summary>
	public event Action<Clue> OnFoundClue;
	
	/// <summary>
	/// Called when hud indicates found a suspect
	/// </summary>
	public event Action OnFoundASuspect;
	
	/// <summary>
	/// Called when hud indicates found the killer
	/// </summary>
	public event Action OnFoundTheKiller;
	
	/// <summary>
	/// Called when hud indicates found an evidence object
	/// </summary>
	public event Action<SuspectLocationObject> OnFoundEvidenceObject;
	
	/// <summary>
	/// Called when Dexter blocks
	/// </summary>
	public event Action OnBlock;
	
	/// <summary>
	/// Raised when the StalkLocation behaviour raises its OnBlockUp.
	/// </summary>
	public event Action OnBlockUp;
	
	/// <summary>
	/// Called when Dexter attacks
	/// </summary>
	public event Action OnPunch;
	
	/// <summary>
	/// Called when Dexter attacks
	/// </summary>
	public event Action OnCounterAttack;
	
	/// <summary>
	/// Called when click on an interactive object
	/// </summary>
	public event Action<InteractiveObject> onInteractiveClick;
	#endregion
	
	public override void AUpdate ()
	{
		base.AUpdate();
	}
	
	void OnApplicationFocus(bool focused)
	{
		if(focused)
		{
			// Re-authenticates each time the app regains focus; the result passed to the callback
			// is ignored.
			AGameCenter.Authenticate(delegate(bool success){});
		}
	}

	#region public methods
	public override void AInitialize ()
	{
		base.AInitialize ();
		
		// The cursor is hidden only in player builds, so it stays usable in the editor.
		if(!Application.isEditor)
		{
			Screen.showCursor = false;	
		}
		
		_alertsManager = new GameAlerts();
		_alertsManager.AInitialize();
		
		// CaseManager
		((HUDCaseManager)GetBehaviour(HudBehaviour.CaseManager)).OnCallCancelled += delegate {
			((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
			
			// Propagates call cancelled
			if(OnCancelledCall != null) 
				OnCancelledCall();
		};
		((HUDCaseManager)GetBehaviour(HudBehaviour.CaseManager)).OnCallFinished += delegate {
			((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
			
			// Propagates call finished
			if(OnCallFinished != null) 
				OnCallFinished();
		};
		
		// Interactive
		((HUDInteractive)GetBehaviour(HudBehaviour.Interactive)).OnClick += delegate(InteractiveObject interactiveObject) {
			// propagates click
			if(onInteractiveClick != null)
				onInteractiveClick(interactiveObject);
			
			if (interactiveObject.interactiveType == InteractiveObjectType.CrimeSceneObject) 
			{
				((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
				((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).DisableMovement();
				((HUDInteractive)GetBehaviour(HudBehaviour.Interactive)).DisableInteractive(interactiveObject);
				((HUDCrimeScene)GetBehaviour(HudBehaviour.CrimeScene)).ShowAnalyzeAction(interactiveObject);
			}
			
			if (interactiveObject.interactiveType == InteractiveObjectType.LaboratoryTool) 
			{
				// A laboratory tool opens a panel only in AnalyzingClues or MatchingEvidences. In
				// any other state the click freezes nothing and leaves the object interactive.
				if(GameModel.Instance.currentGameState == CaseState.AnalyzingClues) 
				{
					((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
					((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).DisableMovement();
					((HUDInteractive)GetBehaviour(HudBehaviour.Interactive)).DisableInteractive(interactiveObject);
					((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).ShowAnalyzeClues();
				}
				else 
				{
					if (GameModel.Instance.currentGameState == CaseState.MatchingEvidences) 
					{
						// player can see evidences analisis
						
						((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
						((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).DisableMovement();
						((HUDInteractive)GetBehaviour(HudBehaviour.Interactive)).DisableInteractive(interactiveObject);
						((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).ShowMatchEvidences();
					}
				}
			}
			
			if (interactiveObject.interactiveType == InteractiveObjectType.SuspectLocationObject) 
			{
				((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
				((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).DisableMovement();
				((HUDInteractive)GetBehaviour(HudBehaviour.Interactive)).DisableInteractive(interactiveObject);
				((HUDSuspectLocation)GetBehaviour(HudBehaviour.SuspectLocation)).ShowAnalyzeAction(interactiveObject);
			}

            // CHRISTMAS
            if(interactiveObject.interactiveType == InteractiveObjectType.Treasure)
            {
                interactiveObject.GetComponent<Treasure>().DexterFound();
            }
		};
		((HUDInteractive)GetBehaviour(HudBehaviour.Interactive)).OnDisableInteractive += delegate(InteractiveObject interactiveObject) {
			// The panel is hidden only if it is actually analysing, so disabling an object whose
			// panel was never opened does nothing.
			if (interactiveObject.interactiveType == InteractiveObjectType.CrimeSceneObject && ((HUDCrimeScene)GetBehaviour(HudBehaviour.CrimeScene)).isAnalysingClues) 
			{
				((HUDCrimeScene)GetBehaviour(HudBehaviour.CrimeScene)).HideAnalyzeClue();
			}
			
			if (interactiveObject.interactiveType == InteractiveObjectType.LaboratoryTool) 
			{
				// Both lab panels are checked separately, because either one can be the open one.
				if(((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).isShowingAnalyzeClues) 
				{
					((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).HideAnalyzeClues();
				}
				if(((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).isShowingAnalyzeEvidences) 
				{
					((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).HideMatchEvidences();
				}
			}
			
			if (interactiveObject.interactiveType == InteractiveObjectType.SuspectLocationObject) 
			{
				if(((HUDSuspectLocation)GetBehaviour(HudBehaviour.SuspectLocation)).isAnalysingEvidences) 
				{
					((HUDSuspectLocation)GetBehaviour(HudBehaviour.SuspectLocation)).HideAnalyze();
				}
			}
		};
		
		// CrimeScene
		if(GetComponentInChildren<HUDCrimeScene>() != null) 
		{
			((HUDCrimeScene)GetBehaviour(HudBehaviour.CrimeScene)).OnFoundClue += delegate(Clue clue){
				if(OnFoundClue != null) 
					OnFoundClue(clue);
			};
			
			((HUDCrimeScene)GetBehaviour(HudBehaviour.CrimeScene)).OnHideAnalyzeActions += delegate {
				((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
				((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).EnableMovement();
			};
		}
		
		// Laboratory
		if(GetComponentInChildren<HUDLaboratory>() != null) 
		{
			((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).OnFoundASuspect += delegate {
				if(OnFoundASuspect != null) 
					OnFoundASuspect();
			};
			
			((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).OnFoundTheKiller += delegate {
				if(OnFoundTheKiller != null) 
					OnFoundTheKiller();
			};
			
			((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).OnHideAnalyzeClues += delegate {
				((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
				((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).EnableMovement();
			};
			
			((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).OnHideMatchEvidences += delegate {
				((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
				((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).EnableMovement();
			};
		}
		
		// SuspectLocation
		if(GetComponentInChildren<HUDSuspectLocation>() != null) 
		{
			((HUDSuspectLocation)GetBehaviour(HudBehaviour.SuspectLocation)).OnFoundEvidenceObject += delegate(SuspectLocationObject evidenceObject){
				if(OnFoundEvidenceObject != null) 
					OnFoundEvidenceObject(evidenceObject);
			};
			
			((HUDSuspectLocation)GetBehaviour(HudBehaviour.SuspectLocation)).OnHideAnalyzeActions += delegate {
				((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).EnableMovement();
				((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).EnableMovement();
			};
		}
	
		// StalkLocation
		if(GetComponentInChildren<HUDStalkLocation>() != null) 
		{
			((HUDStalkLocation)GetBehaviour(HudBehaviour.StalkLocation)).OnBlock += delegate {
				if(OnBlock != null) 
					OnBlock();
			};
			
			((HUDStalkLocation)GetBehaviour(HudBehaviour.StalkLocation)).OnBlockUp += delegate {
				if(OnBlockUp != null) 
					OnBlockUp();
			};
			
			((HUDStalkLocation)GetBehaviour(HudBehaviour.StalkLocation)).OnPunch += delegate {
				if(OnPunch != null) 
					OnPunch();
			};
			
			((HUDStalkLocation)GetBehaviour(HudBehaviour.StalkLocation)).OnCounterAttack += delegate {
				if(OnCounterAttack != null) 
					OnCounterAttack();
			};
		}
		
		// Loaded here because AOnGUI draws it every pass.
		_textureBlack = ADataManager.GetTexture("blackdot");
		
		// InGame is enabled only after all subscriptions are in place.
		EnableBehaviour(HudBehaviour.InGame);
	}
		
	/// <summary>
	/// There is no duplicate check: a guard registered twice has its AOnGUI called twice per pass
	/// until it is pruned.
	/// </summary>
	public void RegisterGuard(NPCGuard guard)
	{
		_guardsOnScene.Add(guard);	
	}

	public override void AOnGUI ()
	{
		base.AOnGUI ();
		
		// Destroyed guards compare equal to null under Unity's overloaded ==. Pruning them and
		// dead guards first keeps the loop below from touching them.
		_guardsOnScene.RemoveAll(guard => guard == null || guard.state == GuardState.Dead);
		
		foreach(NPCGuard guard in _guardsOnScene)
		{
			guard.AOnGUI();	
		}
		
		// Draw order is guards, then alerts, then the fade, so the fade covers everything this HUD
		// draws.
		_alertsManager.AOnGUI();
		
		// An alpha of 0 leaves the black texture invisible, and 1 covers the whole screen.
		GUI.color = new Color(1f, 1f, 1f, _alphaFade);
		GUI.DrawTexture(new Rect(0f ,0f, AScreen.width, AScreen.height), _textureBlack);
		// Restores the colour so later OnGUI drawing isn't tinted by the fade alpha.
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// Dexter is receiving a call
	/// </summary>
	public void CallToDexter()
	{
		((HUDCaseManager)GetBehaviour(HudBehaviour.CaseManager)).ReceiveACall();
	}
	
	/// <summary>
	/// Enables a panel denoting the object is interactive can be clicked
	/// </summary>
	public void EnableInteractive(InteractiveObject interactiveObject)
	{
		((HUDInteractive)GetBehaviour(HudBehaviour.Interactive)).EnableInteractive(interactiveObject);
	}
	
	/// <summary>
	/// disables interactive object
	/// </summary>
	public void DisableInteractive(InteractiveObject interactiveObject)
	{
		// Open lab panels are closed before the object is disabled. The isShowing flags make the
		// same check in the OnDisableInteractive handler a no-op afterwards.
		if(GetComponentInChildren<HUDLaboratory>() != null) 
		{
			if(((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).isShowingAnalyzeClues) 
			{
				((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).HideAnalyzeClues();
			}
			if(((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).isShowingAnalyzeEvidences) 
			{
				((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).HideMatchEvidences();
			}
		}
		((HUDInteractive)GetBehaviour(HudBehaviour.Interactive)).DisableInteractive(interactiveObject);
	}
	
	/// <summary>
	/// Shows an analyze interface when the click in interactive feedback happens
	/// </summary>
	public void ShowAnalyzeInterface(InteractiveObject interactiveObject)
	{
		// Unlike the click handler, this path leaves the object interactive. Types other than
		// these two are ignored.
		if (interactiveObject.interactiveType == InteractiveObjectType.CrimeSceneObject) 
		{
			((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
			((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).DisableMovement();
			((HUDCrimeScene)GetBehaviour(HudBehaviour.CrimeScene)).ShowAnalyzeAction(interactiveObject);
		}
		
		if (interactiveObject.interactiveType == InteractiveObjectType.SuspectLocationObject) 
		{
			((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
			((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).DisableMovement();
			((HUDSuspectLocation)GetBehaviour(HudBehaviour.SuspectLocation)).ShowAnalyzeAction(interactiveObject);
		}
	}
	
	/// <summary>
	/// A clue was found by Dexter
	/// Is up to HUDCrimeScene to report this Clue Object has one less Clue
	/// </summary>
	public void FoundClue()
	{
		((HUDCrimeScene)GetBehaviour(HudBehaviour.CrimeScene)).FoundClueOnObject();
	}
	
	/// <summary>
	/// HUDCrimeScene tell HUD all evidences were found
	/// </summary>
	public void FoundAllClues()
	{
		((HUDCrimeScene)GetBehaviour(HudBehaviour.CrimeScene)).FoundAllClues();
	}
	
	/// <summary>
	/// Shows the interface to work with an evidence to reveal a clue
	/// It is triggered when Dexter is on top of the prefered evidence, and clicks in it
	/// </summary>
	public void ShowLaboratoryCluesInterface()
	{	
		((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
		((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).DisableMovement();
		((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).ShowAnalyzeClues();
	}

	/// <summary>
	/// Shows the interface to work with 2 evidences to make a reasonable guess
	/// It is triggered when Dexter is on top of the prefered laboratory tool, and clicks in it
	/// </summary>
	public void ShowLaboratoryEvidencesInterface()
	{	
		((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).DisableMovement();
		((HUDFreeWalk)GetBehaviour(HudBehaviour.FreeWalk)).DisableMovement();
		((HUDLaboratory)GetBehaviour(HudBehaviour.Laboratory)).ShowMatchEvidences();
	}

	/// <summary>
	/// Defines the new arrow position on the compas that indicates the target/suspect location
	/// </summary>
	public void ChangeTargetCompass(Transform target, CompassTargetType targetType)
	{
		// The compass is switched on only for a non-null target. A null target is still passed to
		// SetTarget, but this method never switches the compass off.
		if(!IsActive(HudBehaviour.Compass) && target != null) 
		{
			EnableBehaviour(HudBehaviour.Compass);
		}
		
		((HUDCompass)GetBehaviour(HudBehaviour.Compass)).SetTarget(target, targetType);
	}
	
	/// <summary>
	/// new proximity that dexter is from suspect
	/// </summary>
	public void FollowSuspectChange(FollowSuspectProximity newProximity)
	{
		((HUDFollowSuspect)GetBehaviour(HudBehaviour.FollowSuspect)).AlertChangeProximity(newProximity);
	}
	
	/// <summary>
	/// Dexter has started a following mission
	/// </summary>
	public void FollowStart()
	{
		((HUDFollowSuspect)GetBehaviour(HudBehaviour.FollowSuspect)).FollowStart();
	}
	
	/// <summary>
	/// Dexter has found the location where the suspect was heading on followed session/mission
	/// </summary>
	public void FollowFoundSuspectLocation()
	{
		((HUDFollowSuspect)GetBehaviour(HudBehaviour.FollowSuspect)).FoundSuspectLocation();
	}
	
	/// <summary>
	/// When dexter follow fail. 
	/// </summary>
	public void FollowFail(FollowSuspectProximity followProximity)
	{
		((HUDFollowSuspect)GetBehaviour(HudBehaviour.FollowSuspect)).FollowFail(followProximity);
	}
	
	/// <summary>
	/// A evidence was found by Dexter
	/// Is up to HUDSuspectLocation to report this Evidence Object has one less Clue
	/// </summary>
	public void FoundEvidence()
	{
		((HUDSuspectLocation)GetBehaviour(HudBehaviour.SuspectLocation)).FoundEvidenceOnObject();
	}
	
	/// <summary>
	/// All Evidence were found in the SuspectLocation object
	/// </summary>
	public void FoundAllEvidences()
	{
		((HUDSuspectLocation)GetBehaviour(HudBehaviour.SuspectLocation)).FoundAllEvidences();
	}
	
	public void ChangeStalkState(StalkManager.StalkState state)
	{
		((HUDStalkLocation)GetBehaviour(HudBehaviour.StalkLocation)).ChangeStalkState(state);
	}
	
	/// <summary>
	/// Always tweens from 0 to 1, whatever the current alpha. Nothing in this class lowers
	/// _alphaFade again, so the screen stays black afterwards.
	/// </summary>
	public void FadeOut(float duration)
	{
		ATween.FloatTo(0f, 1f, duration, (p_value) => {
			_alphaFade = p_value;
		});
	}
	
	/// <summary>
	/// Enables the counter attack button when state is counter attack and dexter is closed to suspect
	/// </summary>
	public void EnableCounterAttack()
	{
		((HUDStalkLocation)GetBehaviour(HudBehaviour.StalkLocation)).EnableCounterAttack();
	}
	
	/// <summary>
	/// Disables the counter attack.
	/// </summary>
	public void DisableCounterAttack()
	{
		((HUDStalkLocation)GetBehaviour(HudBehaviour.StalkLocation)).DisableCounterAttack();
	}
	#endregion
}
