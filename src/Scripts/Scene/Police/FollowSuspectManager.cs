/*
 * Tracks whether the player keeps a suitable distance from a suspect, driven by AUpdate each
 * frame. StartFollow or JumpToStartFollow sets GoingToTarget, and coming within 25 units switches
 * to FollowingSuspect with proximity Perfect. From then on, distance and a line-of-sight raycast
 * move proximity between Perfect, Near and Far, raising OnChangeFollowProximity. OnFailFollow is
 * raised when the player gets too close or too far. AInitialize must run first because it stores
 * both transforms the checks read.
 */
using System;
using UnityEngine;

public class FollowSuspectManager : MonoBehaviour {
	public event Action<Transform, CompassTargetType> OnSetCompassTarget;
	public event Action<Transform> OnArrivedTarget;
	public event Action<FollowSuspectProximity> OnChangeFollowProximity;
	public event Action<FollowSuspectProximity> OnFailFollow;
	
	/// <summary>
	/// Arrival radius for GoingToTarget, which sits inside the 16 to 35 band, so following starts
	/// in Perfect without an immediate change.
	/// </summary>
	private const float DistanceToStartFollowing = 25;
	
	public MarkEventTrigger markTargetTrigger;
	
	public Transform suspectSpawnLocation;
	
	public LayerMask layerRaycast;
	
	private State _currentState = State.None;
	
	private enum State {
		None,
		GoingToTarget,
		FollowingSuspect,
	}
	
	private Transform _dexterTransform;
	private Transform _suspectTransform;
	private RaycastHit _hit;
	
	private FollowSuspectProximity _currentProximity;
	
	public void AInitialize(Transform dexterTransform, Transform suspectTransform) {
		markTargetTrigger.gameObject.active = false;
		markTargetTrigger.gameObject.SetActiveRecursively(false);
		
		markTargetTrigger.onTriggerEnter += delegate(Collider p_collider) {
		};
		
		_currentState = State.None;
		
		_dexterTransform = dexterTransform;
		_suspectTransform = suspectTransform;
		
		CameraDexterBehaviour cameraBehaviour = (CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter);
		cameraBehaviour.SetStartRotation();
		
		if(GameModel.Instance.currentGameState == CaseState.FollowSuspect
		   && _currentState != State.FollowingSuspect) {
			ATimer.TimedFunction(
				0.5f,
				false,
				0,
				6,
				() => {
					GameAlerts.ShowAlert(
						GameModel.Instance.currentCase.killerFirstName +
						" " +
						GameModel.Instance.currentCase.killerLastName +
						" shouldn't be too hard to follow.  Better be careful not to be seen."
					);
				}
			);
		}
	}
	
	public void StartFollow() {
		_currentState = State.GoingToTarget;
		
		if(OnSetCompassTarget != null) {
			OnSetCompassTarget(_suspectTransform, CompassTargetType.Target);
		}
	}
	
	public Transform GetMarkTransform() {
		return markTargetTrigger.transform;
	}
	
	public void AUpdate() {
		// Both blocks run in the same frame, so the first proximity check happens on arrival;
		// arriving at 14 units with a clear view turns Perfect into Near at once.
		if(_currentState == State.GoingToTarget) {
			float distance = Vector3.Distance(_dexterTransform.position, _suspectTransform.position);
			if(distance < DistanceToStartFollowing) {
				_currentState = State.FollowingSuspect;
				
				_currentProximity = FollowSuspectProximity.Perfect;
				
				OnArrivedTarget(_suspectTransform);
			}
		}
		
		if(_currentState == State.FollowingSuspect) {
			float distance = Vector3.Distance(_dexterTransform.position, _suspectTransform.position);
			
			if(_currentProximity == FollowSuspectProximity.Perfect) {
				if(distance < 16.0f) {
					// The ray is cut to exactly the player-to-suspect distance on layerRaycast, so
					// any hit means something blocks the view and Near is not entered.
					if(!Physics.Raycast(_dexterTransform.position, _suspectTransform.position - _dexterTransform.position, out _hit, (_suspectTransform.position - _dexterTransform.position).magnitude, layerRaycast)) {
						_currentProximity = FollowSuspectProximity.Near;
						
						if(OnChangeFollowProximity != null) {
							OnChangeFollowProximity(FollowSuspectProximity.Near);
						}
					}
				} else if(distance > 35) {
					_currentProximity = FollowSuspectProximity.Far;
				
					if(OnChangeFollowProximity != null) {
						OnChangeFollowProximity(FollowSuspectProximity.Far);
					}
				}
			} else if(_currentProximity == FollowSuspectProximity.Near) {
				// Near is left at the same 16 threshold or when the view becomes blocked; the
				// 8-unit check still runs afterwards in the same frame.
				if(distance > 16.0f
				|| Physics.Raycast(_dexterTransform.position, _suspectTransform.position - _dexterTransform.position, out _hit, (_suspectTransform.position - _dexterTransform.position).magnitude, layerRaycast)) {
					_currentProximity = FollowSuspectProximity.Perfect;
				
					if(OnChangeFollowProximity != null) {
						OnChangeFollowProximity(FollowSuspectProximity.Perfect);
					}
				}
				
				if(distance < 8.0f) {
					OnFailFollow(FollowSuspectProximity.Near);
					
					_currentProximity = FollowSuspectProximity.None;
				}
				
			} else if(_currentProximity == FollowSuspectProximity.Far) {
				// Returning at 32 rather than 35 keeps a player hovering near 34 units from
				// flipping state every frame; after a failure proximity becomes None, which no
				// branch handles, so the checks stop.
				if(distance < 32.0f) {
					_currentProximity = FollowSuspectProximity.Perfect;
				
					if(OnChangeFollowProximity != null) {
						OnChangeFollowProximity(FollowSuspectProximity.Perfect);
					}
				}
				
				if(distance > 40) {
					OnFailFollow(FollowSuspectProximity.Far);
					_currentProximity = FollowSuspectProximity.None;
				}
			}
		}
	}
	
	// MISC METHODS
	
	public void JumpToStartFollow(Transform dexterTransform, Transform suspectTransform) {
		// Places the player at the stored follow position and shows the mark, entering
		// GoingToTarget without raising OnSetCompassTarget.
		dexterTransform.position = GameModel.Instance.currentMarkFollowPos;
		markTargetTrigger.gameObject.active = true;
		_currentState = State.GoingToTarget;
	}
}
