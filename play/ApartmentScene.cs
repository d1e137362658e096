/*
 * Builds a small apartment level entirely from code: a floor, a platform reached by a ladder,
 * tagged trigger boxes, the player with one behaviour component per DexterBehaviour key, a
 * following camera and a HUD. All of these are handed to a DexterApartmentBehaviour, and Activate
 * runs last. Box and Point place named objects in their parent's local space. Dexter must be built
 * before the camera, which follows its transform. Every piece must exist before BuildLocation
 * stores references to it.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	#region DexterApartment

	private static void BuildDexterApartment()
	{
		// The 1-unit-thick floor is centred at y -0.5, so its top face is y 0, where Dexter's feet
		// rest when he is placed at Vector3.zero.
		Box("Floor", null, new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f), false);
		// Spans y 0 to 3 and x -11 to -5; its top matches the ladder height of 3, and its edge at
		// x -5 is where yaw 90 puts the ladder's PivotUpToGoDown.
		Box("LadderPlatform", null, new Vector3(-8f, 1.5f, 0f), new Vector3(6f, 3f, 6f), false);
		// Box returns the GameObject, so the tag goes straight on it; this box and the next span y
		// 0 to 2, at z -3 and z +3.
		Box("JumpTrigger", null, new Vector3(0f, 1f, -3f), new Vector3(2f, 2f, 1f), true).tag = "JumpTrigger";
		Box("StepUpTrigger", null, new Vector3(0f, 1f, 3f), new Vector3(2f, 2f, 1f), true).tag = "StepUpTrigger";
		BuildLadder(new Vector3(-4.5f, 0f, 0f), 90f, 3f);

		DexterManager dexter = BuildDexter(Vector3.zero, 90f);
		CameraManager cameraManager = BuildCameraManager(dexter.transform);
		HUD hud = BuildHUD();
		CaseGenerator caseGenerator = Create("CaseGenerator").AddComponent<CaseGenerator>();
		// A trigger 5 units along +x, the way Dexter faces after yaw 90; BuildLocation adds the
		// detector to it.
		GameObject exit = Box("TriggerExit", null, new Vector3(5f, 1f, 0f), new Vector3(1f, 2f, 2f), true);

		BuildLocation<DexterApartmentBehaviour>(LocationType.DexterApartment, dexter, hud, caseGenerator, cameraManager, exit);
		Activate();
	}

	#endregion

	#region Dexter, camera and HUD

	/// <summary>
	/// Makes a root object with InternalLocationSceneManager, adds T under
	/// InternalLocationBehaviour.Location and copies the given pieces into T's fields.
	/// </summary>
	private static T BuildLocation<T>(LocationType type, DexterManager dexter, HUD hud, CaseGenerator caseGenerator, CameraManager cameraManager, GameObject exit) where T : LocationGameBehaviour
	{
		GameObject root = Create("InternalLocationSceneManager");
		root.AddComponent<InternalLocationSceneManager>();
		T location = AddBehaviour<T, InternalLocationBehaviour>(root, InternalLocationBehaviour.Location);
		location.locationType = type;
		location.dexter = dexter;
		location.hud = hud;
		location.caseGenerator = caseGenerator;
		location.cameraManager = cameraManager;
		// A null exit leaves triggerExit null instead of failing.
		location.triggerExit = exit != null ? exit.AddComponent<ATriggerEnterDetector>() : null;
		return location;
	}

	private static DexterManager BuildDexter(Vector3 position, float yaw)
	{
		GameObject go = Create("Dexter");
		go.tag = "Player";
		go.transform.position = position;
		Rigidbody body = go.AddComponent<Rigidbody>();
		BoxCollider shape = go.AddComponent<BoxCollider>();
		// A centre of 0.9 and a height of 1.8 put the box from y 0 to 1.8, so the given position
		// is where the feet stand.
		shape.center = new Vector3(0f, 0.9f, 0f);
		shape.size = new Vector3(0.6f, 1.8f, 0.6f);
		go.AddComponent<Animation>();

		DexterManager dexter = go.AddComponent<DexterManager>();
		dexter.forceMovimentDetector = go.AddComponent<ATriggerEnterDetector>();
		dexter.weaponPlacement = new DexterWeaponPlacement[0];

		// One FootSteps point, 0.3 up and 1.5 ahead, is shared by the step-up and ladder
		// behaviours.
		Transform footSteps = Create("FootSteps", go).transform;
		footSteps.localPosition = new Vector3(0f, 0.3f, 1.5f);
		// The right-hand detector is shared by punch and counter-punch; the left hand is used only
		// by punch.
		ATriggerEnterDetector rightHand = Create("RightHand", go).AddComponent<ATriggerEnterDetector>();
		ATriggerEnterDetector leftHand = Create("LeftHand", go).AddComponent<ATriggerEnterDetector>();

		AddBehaviour<DexterIdleBehaviour, DexterBehaviour>(go, DexterBehaviour.Idle);
		AddBehaviour<DexterWalkBehaviour, DexterBehaviour>(go, DexterBehaviour.Walk);
		AddBehaviour<DexterRunBehaviour, DexterBehaviour>(go, DexterBehaviour.Run);
		AddBehaviour<DexterJumpBehaviour, DexterBehaviour>(go, DexterBehaviour.Jump);
		AddBehaviour<DexterStepUpBehaviour, DexterBehaviour>(go, DexterBehaviour.StepUp).footSteps = footSteps;
		DexterOnLadderBehaviour ladder = AddBehaviour<DexterOnLadderBehaviour, DexterBehaviour>(go, DexterBehaviour.OnLadder);
		ladder.dexterConflictColliders = new Collider[] { shape };
		ladder.dexterRigidbody = body;
		ladder.footSteps = footSteps;
		AddBehaviour<DexterDrivingBehaviour, DexterBehaviour>(go, DexterBehaviour.Driving);
		AddBehaviour<DexterFightBehaviour, DexterBehaviour>(go, DexterBehaviour.Fight);
		DexterPunchBehaviour punch = AddBehaviour<DexterPunchBehaviour, DexterBehaviour>(go, DexterBehaviour.Punch);
		punch.triggerRightHand = rightHand;
		punch.triggerLeftHand = leftHand;
		AddBehaviour<DexterCounterPunchBehaviour, DexterBehaviour>(go, DexterBehaviour.CounterPunch).triggerRightHand = rightHand;
		AddBehaviour<DexterReactBlockBehaviour, DexterBehaviour>(go, DexterBehaviour.ReactBlock);
		AddBehaviour<DexterHitBehaviour, DexterBehaviour>(go, DexterBehaviour.Hit);
		AddBehaviour<DexterDeadBehaviour, DexterBehaviour>(go, DexterBehaviour.Dead);
		AddBehaviour<DexterKillBehaviour, DexterBehaviour>(go, DexterBehaviour.Kill);
		AddBehaviour<DexterInjectBehaviour, DexterBehaviour>(go, DexterBehaviour.Inject);
		// Yaw 90 turns forward from +z to +x; children keep their local offsets and turn with the
		// root.
		go.transform.eulerAngles = new Vector3(0f, yaw, 0f);
		return dexter;
	}

	/// <summary>
	/// The camera sits on a child tagged MainCamera, while its follow behaviour lives on the
	/// manager object and is the only entry in the current list.
	/// </summary>
	private static CameraManager BuildCameraManager(Transform target)
	{
		GameObject go = Create("CameraManager");
		CameraManager cameraManager = go.AddComponent<CameraManager>();
		GameObject cameraObject = Create("Main Camera", go);
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		CameraDexterBehaviour follow = AddBehaviour<CameraDexterBehaviour, CameraBehaviours>(go, CameraBehaviours.Dexter);
		follow.currentCamera = camera;
		follow.target = target;
		cameraManager.currentActiveBehaviours = new List<ABehaviour<CameraBehaviours>> { follow };
		return cameraManager;
	}

	/// <summary>
	/// Registers four HUD behaviours on one object; FreeWalk and InGame get their helper components
	/// on that same object, and only FreeWalk is listed as current.
	/// </summary>
	private static HUD BuildHUD()
	{
		GameObject go = Create("HUD");
		HUD hud = go.AddComponent<HUD>();
		AddBehaviour<HUDCaseManager, HudBehaviour>(go, HudBehaviour.CaseManager);
		AddBehaviour<HUDInteractive, HudBehaviour>(go, HudBehaviour.Interactive);
		HUDFreeWalk freeWalk = AddBehaviour<HUDFreeWalk, HudBehaviour>(go, HudBehaviour.FreeWalk);
		freeWalk.hudDexterMovement = freeWalk.gameObject.AddComponent<HUDDexterMovement>();
		HUDInGame inGame = AddBehaviour<HUDInGame, HudBehaviour>(go, HudBehaviour.InGame);
		inGame.options = inGame.gameObject.AddComponent<InGameOptions>();
		hud.currentActiveBehaviours = new List<ABehaviour<HudBehaviour>> { freeWalk };
		return hud;
	}

	#endregion

	#region Props

	/// <summary>
	/// Yaw 90 maps local +z to world +x: with the foot at x -4.5 and height 3, TriggerDown is
	/// centred at x -3, y 1, and TriggerUp at x -4.8, y 4, spanning y 3 to 5.
	/// </summary>
	private static void BuildLadder(Vector3 foot, float yaw, float height)
	{
		GameObject go = Create("Ladder");
		go.transform.position = foot;
		Ladder ladder = go.AddComponent<Ladder>();
		ladder.triggerDown = Box("TriggerDown", go, new Vector3(0f, 1f, 1.5f), new Vector3(1f, 2f, 1f), true).transform;
		ladder.triggerDown.gameObject.tag = "LadderTrigger";
		ladder.triggerUp = Box("TriggerUp", go, new Vector3(0f, height + 1f, -0.3f), new Vector3(1f, 2f, 0.4f), true).transform;
		ladder.triggerUp.gameObject.tag = "LadderTrigger";
		ladder.pivot = Point("Pivot", go, new Vector3(0f, 0f, 0.5f));
		ladder.pivotOriginalDown = Point("PivotDown", go, new Vector3(0f, 0f, 0.5f));
		ladder.pivotOriginalUp = Point("PivotUp", go, new Vector3(0f, height, 0.5f));
		ladder.pivotUpToGoDown = Point("PivotUpToGoDown", go, new Vector3(0f, height, -0.5f));
		// Only Pivot is turned 180 about y; with the root's yaw of 90 it faces world -x.
		ladder.pivot.localEulerAngles = new Vector3(0f, 180f, 0f);
		go.transform.eulerAngles = new Vector3(0f, yaw, 0f);
	}

	private static Transform Point(string name, GameObject parent, Vector3 localPosition)
	{
		Transform point = Create(name, parent).transform;
		point.localPosition = localPosition;
		return point;
	}

	/// <summary>
	/// position is local to parent, which with a null parent is the world position; no Rigidbody is
	/// added.
	/// </summary>
	private static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject go = Create(name, parent);
		go.transform.localPosition = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	#endregion
}
