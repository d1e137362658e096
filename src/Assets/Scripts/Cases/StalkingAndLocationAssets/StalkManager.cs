/*
 * Runs a stalking sequence in which guards and a suspect patrol while Dexter sneaks, and a fight
 * starts when a guard detects and reaches him. AInitialize initializes every guard and the
 * suspect, stores the suspect as the last entry of one guard array, and subscribes to their events
 * and Dexter's. It also keeps a list of the guards that have detected Dexter. Deaths and arrivals
 * move the sequence between Stalking and Fighting, lock or unlock Dexter's movement and turn him
 * to face the next opponent. AUpdate drives each NPC and triggers first-sighting sounds, and the
 * combat methods pass input on to Dexter.
 */
using System.Collections.Generic;

using UnityEngine;

public class StalkManager {

	public enum StalkState {
		Stalking,
		Fighting
	}

	/// <summary>
	/// Holds the guards followed by the suspect in the last slot, so an index of Length-1 means the
	/// suspect.
	/// </summary>
	private NPCGuard[] _guardsOnScene;

	private DexterManager _dexterManager;
	private SuspectManager _suspectManager;

	public System.Action OnDexterLost;
	public System.Action OnDexterKillSuspect;
	public System.Action<StalkState> OnChangeStalkState;

	/// <summary>
	/// Guards that detected Dexter, in detection order and without duplicates. When one dies, the
	/// first in the list is the next to fight.
	/// </summary>
	private List<NPCGuard> _guardsAtackingDexter;

	public System.Action OnEnableCounterAttack;
	public System.Action OnDisableCounterAttack;

	public System.Action<int, NPCGuard> OnKillEnemy;

	private const float TimeToDisableCombo = 1.3f;
	/// <summary>
	/// Pending re-enable of Dexter's movement after the last attacker dies. A guard arriving to
	/// fight stops it.
	/// </summary>
	private ATimerNodule _timerEnableMoviement;

	private DexterComplexStalkSounds _complexStalkSounds;

	private const float TimeToEnableMovement = 0.2f;

	public void AInitialize(DexterManager dexterManager, SuspectManager suspectManager, NPCGuard[] arrayGuards) {
		_complexStalkSounds = dexterManager.complexStalkSounds;


		// This is raised before any wiring, so listeners must subscribe before calling
		// AInitialize.
		if(OnChangeStalkState != null) {
			OnChangeStalkState(StalkState.Stalking);
		}
		_dexterManager = dexterManager;
		// When Dexter loses a fight, every attacking guard returns to walking idle and Guarding,
		// and the list is emptied.
		_dexterManager.onCombatLost += () => {
			if(OnDexterLost != null) {
				OnDexterLost();
			}

			foreach(NPCGuard g in _guardsAtackingDexter) {
				g.ChangeToBehaviour(NPCBehaviourType.WalkingIdle, false);
				g.state = GuardState.Guarding;
			}
			_guardsAtackingDexter.Clear();
		};

		_dexterManager.OnHitEnemy += (NPCGuard npcGuard, ReactHitGuard reactType) => {
			npcGuard.Hit(reactType);
		};
		
		for (int i = 0; i < arrayGuards.Length; i++) {
			// Each guard's placement must be set before this, since its path is read here.
			arrayGuards[i].AInitialize(arrayGuards[i].placement.path, dexterManager);
		}

		_suspectManager = suspectManager;
		_suspectManager.AInitialize(_suspectManager.placement.path, dexterManager);

		// One extra slot holds the suspect, which is handled as a guard.
		_guardsOnScene = new NPCGuard[arrayGuards.Length+1];
		
		for (int i = 0; i < _guardsOnScene.Length; i++) {
			if(i < arrayGuards.Length) {
				_guardsOnScene[i] = arrayGuards[i];
			} else {
				_guardsOnScene[i] = _suspectManager;
			}
			
			_guardsOnScene[i].OnEnableCounterAttack += () => {
				_dexterManager.EnableCounterAttack();
				if(OnEnableCounterAttack != null) {
					OnEnableCounterAttack();
				}
			};

			_guardsOnScene[i].OnDisableCounterAttack += () => {
				_dexterManager.DisableCounterAttack();
				if(OnDisableCounterAttack != null) {
					OnDisableCounterAttack();
				}
			};

			// A copy of i, so each handler keeps its own index; the for variable is shared by all
			// the closures.
			int _index = i;
			_guardsOnScene[i].onDexterDetected += () => {
				if(!_guardsAtackingDexter.Contains(_guardsOnScene[_index])) {
					_guardsAtackingDexter.Add(_guardsOnScene[_index]);
				}
			};
			
			_guardsOnScene[i].onHitDexter += () => {
				_dexterManager.Hit();
			};
			
			_guardsOnScene[i].onDead += () => {

				// Listeners get both the array index and the guard.
				if(OnKillEnemy != null && OnKillEnemy != null) {
					OnKillEnemy(_index, _guardsOnScene[_index]);
				}

				if(_index == _guardsOnScene.Length-1 && OnDexterKillSuspect != null) {
					OnDexterKillSuspect();
				}


				_guardsAtackingDexter.Remove(_guardsOnScene[_index]);
				
				// With no attackers left, movement returns and the state goes back to Stalking
				// after 0.2. Otherwise the first remaining attacker takes over, and Dexter turns
				// toward a point 0.05 to its left, flattened to the horizontal plane.
				if(_guardsAtackingDexter.Count == 0) {
					
					
					_timerEnableMoviement = ATimer.TimedFunction(TimeToEnableMovement, () => {
						dexterManager.EnableMoviment();

						if(OnChangeStalkState != null) {
							OnChangeStalkState(StalkState.Stalking);
						}
					});
				} else {
					_guardsAtackingDexter[0].ChangeToBehaviour(NPCBehaviourType.Fighting);

					Vector3 direction = (Vector3.Normalize(_guardsAtackingDexter[0].transform.position - _guardsAtackingDexter[0].transform.right * 0.05f - _dexterManager.transform.position));
					_dexterManager.transform.forward = new Vector3(direction.x, 0, direction.z);
				}
			};
			
			_guardsOnScene[i].onArriveDexterFight += () => {
				// A guard arriving while Dexter cannot move, as in another fight, waits instead of
				// joining.
				if(!dexterManager.canMove) {
					_guardsOnScene[_index].ChangeToBehaviour(NPCBehaviourType.WaitFight);
					
					return;
				}

				if(OnChangeStalkState != null) {
					OnChangeStalkState(StalkState.Fighting);
				}
				if(_timerEnableMoviement != null) {
					_timerEnableMoviement.Stop();
				}
				dexterManager.DisableMoviment();
				
				// Dexter faces a point 0.1 to the guard's right, with the vertical part dropped so
				// he only turns around the up axis.
				Vector3 direction = (Vector3.Normalize(_guardsOnScene[_index].transform.position + _guardsOnScene[_index].transform.right * 0.1f - _dexterManager.transform.position));
				_dexterManager.transform.forward = new Vector3(direction.x, 0, direction.z);
				
				_guardsOnScene[_index].ChangeToBehaviour(NPCBehaviourType.Fighting);
				dexterManager.ChangeToBehaviour(DexterBehaviour.Fight);
			};
		}

		// The list is created after the loop. The handlers read the field when they run, so it
		// only has to exist before any of them fires.
		_guardsAtackingDexter = new List<NPCGuard>();
	}
	
	public void AUpdate() {
		foreach(NPCGuard g in _guardsOnScene) {
			g.AUpdate();

			
			// Each first-sighting sound plays only while its flag is unset, once any guard's or
			// the suspect's skin renderer is visible to a camera.
			if (!_complexStalkSounds.alreadyPlayedFirstGuardSeenSounds && g.rendererSkin.isVisible)
				_complexStalkSounds.PlaySoundOnFirstGuardSeen();
		}

		if (!_complexStalkSounds.alreadyPlayedFirstKillerSeenSound && _suspectManager.rendererSkin.isVisible)
			_complexStalkSounds.PlaySoundOnKillerFirstSeen();
	}

	public NPCGuard GetNearestGuardToDexter() {
		// Returns null and logs an error when no guard is attacking. Otherwise it scans the list
		// linearly, and ties keep the earlier guard.
		if(_guardsAtackingDexter.Count == 0) {
			Debug.LogError("No guards atacking dexter, cant get the nearest one");
			return null;
		}
		NPCGuard nearest = _guardsAtackingDexter[0];
		foreach(NPCGuard g in _guardsAtackingDexter) {
			if (Vector3.Distance (_dexterManager.transform.position, g.transform.position) < 
			    Vector3.Distance(_dexterManager.transform.position, nearest.transform.position)) {
				
				nearest = g;
			}
		}
		return nearest;
	}

	#region CombatControl
	/// <summary>
	/// Combat input is forwarded to Dexter unchanged.
	/// </summary>
	public void PunchButton() {
		_dexterManager.PunchButton();
	}

	public void BlockButton() {
		_dexterManager.BlockButton();
	}

	public void BlockButtonUp() {
		_dexterManager.BlockButtonUp();
	}
	public void CounterAttack() {
		_dexterManager.CounterAttack();
	}
	#endregion
}
