/*
 * Drives the suspect NPC. Its look follows the killer body of the current case. It can be set at a
 * transform and held still, or set walking at its own speed. EnterLocation hides it at its
 * starting position and raises OnArrivedLocation. An optional arrow above it spins every frame.
 */
using UnityEngine;
using System;

public class SuspectManager : NPCGuard {
	public event Action OnArrivedLocation;

	public Transform arrowOver;

	public SkinnedMeshRenderer[] femaleHeads;
	public SkinnedMeshRenderer[] femaleHairs;
	public SkinnedMeshRenderer[] femalePants;
	public SkinnedMeshRenderer[] femaleShirts;
	public SkinnedMeshRenderer[] femaleShoes;
	public SkinnedMeshRenderer maleSkin;
	public SkinnedMeshRenderer femaleSkin;

	public Animation maleAnimation;
	public Animation femaleAnimation;
	private AVector3 _hidePosition;

	public override void AInitialize (Paths pathToFollow, DexterManager dexterManager) {
		base.AInitialize (pathToFollow, dexterManager);
		// Set after the base initialization, so StartWalkingThroughPath uses this speed of 2; the
		// starting position is kept as the hiding spot.
		originalNavMeshSpeed = 2f;
		_hidePosition = transform.position;
	}

	public void SetSuspectPosition(Transform transformToPlace){
		// A null transform leaves the suspect where it is. The agent is off while the transform is
		// set, then back on with speed 0, so the suspect stays put until StartWalkingThroughPath
		// restores the speed.
		if (transformToPlace != null) {
			navMeshAgent.enabled = false;
			transform.localPosition = transformToPlace.position;
			transform.rotation = transformToPlace.rotation;
			navMeshAgent.enabled = true;
			navMeshAgent.speed = 0;
		}
	}

	public void StartWalkingThroughPath(){
		ChangeToBehaviour (NPCBehaviourType.WalkingIdle, false);
		navMeshAgent.enabled = true;
		navMeshAgent.speed = originalNavMeshSpeed;
	}

	public override void AUpdate(){
		base.AUpdate ();

		if (arrowOver != null) {
			// Spins at 30 degrees per second around the local z axis, independent of frame rate.
			arrowOver.transform.Rotate (new Vector3 (0, 0, 30 * Time.deltaTime));
		}
	}

	public override void GenerateAppearance () {
		SetAppearance(GameModel.Instance.currentCase.killerBody);
	}

	public override void SetAppearance(NPCBody body){
		// Male bodies use the male skin and animation and leave the per-part choice to the base
		// class.
		if (body.gender == NPCGender.Male) {
			maleSkin.enabled = true;
			femaleSkin.enabled = false;
			
			npcAnimation = maleAnimation;
			Debug.Log("Entrou ake");

			base.SetAppearance(body);
		} else {
			npcAnimation = femaleAnimation;

			maleSkin.enabled = false;
			femaleSkin.enabled = true;

			// In each part list, only the renderer at the body's index stays enabled: body.hair 1
			// enables femaleHairs[1] and disables the rest. Each index must lie within its array.
			foreach(SkinnedMeshRenderer item in femaleHeads){
				item.enabled = item == femaleHeads[body.head];
			}

			foreach(SkinnedMeshRenderer item in femaleHairs){
				item.enabled = item == femaleHairs[body.hair];
			}
			
			foreach(SkinnedMeshRenderer item in femalePants){
				item.enabled = item == femalePants[body.pants];
			}
			
			foreach(SkinnedMeshRenderer item in femaleShirts){
				item.enabled = item == femaleShirts[body.shirt];
			}
			
			foreach(SkinnedMeshRenderer item in femaleShoes){
				item.enabled = item == femaleShoes[body.shoes];
			}
		}
	}

	public void EnterLocation(){
		// The agent is disabled before the move to the hiding spot saved at initialization, and
		// listeners are told afterward.
		navMeshAgent.enabled = false;
		transform.position = _hidePosition;

		if (OnArrivedLocation != null) {
			OnArrivedLocation();
		}
	}
}
