/*
 * Builds the stalk-location setup in code: a floor, a Dexter with hand triggers and a hidden
 * syringe, a camera that follows Dexter, a HUD, an exit box, a placement asset and a location
 * behaviour. The location behaviour is given a guard prefab and a suspect. Guards and the suspect
 * both come out of BuildGuard. BuildGuard attaches a body collider, a navigation agent, a
 * detector, fighting hands, clothing renderers and one behaviour per NPCBehaviourType.
 * BuildSuspect then adds the suspect's own skin fields. Activate() runs last, once every object
 * and field is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Number of interchangeable renderers Skins makes for each clothing slot; Dress uses it for
	/// heads, hairs, pants, shirts and shoes alike.
	/// </summary>
	private const int NpcLooks = 2;

	#region StalkLocation

	private static void BuildStalkLocation()
	{
		Box("Floor", null, new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 60f), false);
		// Dexter must exist before the camera manager, which is handed Dexter's transform.
		DexterManager dexter = BuildStalkDexter();
		CameraManager cameraManager = BuildCameraManager(dexter.transform);
		HUD hud = BuildHUD();
		AddBehaviour<HUDStalkLocation, HudBehaviour>(hud.gameObject, HudBehaviour.StalkLocation);
		GameObject exit = Box("TriggerExit", null, new Vector3(0f, 1f, -4f), new Vector3(2f, 2f, 1f), true);

		GameObject asset = Create("StalkLocationAsset");
		asset.tag = "StalkLocation";
		StalkLocationAsset placements = asset.AddComponent<StalkLocationAsset>();
		// Each guard placement is a yaw plus a two-node path, and the first node carries the yaw.
		// The third guard starts facing 0 degrees and the other two face 180.
		placements.guardPlacement = new NPCGuardPlacement[]
		{
			Placement(asset, 180f, new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, 12f)),
			Placement(asset, 180f, new Vector3(8f, 0f, 8f), new Vector3(8f, 0f, 12f)),
			Placement(asset, 0f, new Vector3(-20f, 0f, 20f), new Vector3(-20f, 0f, 26f))
		};
		// Suspect placements get one node each, so each path is a single point: x = -6 facing 270
		// degrees and x = 6 facing 90.
		placements.suspectPlacement = new NPCGuardPlacement[]
		{
			Placement(asset, 270f, new Vector3(-6f, 0f, 0f)),
			Placement(asset, 90f, new Vector3(6f, 0f, 0f))
		};

		StalkLocationBehaviour location = BuildLocation<StalkLocationBehaviour>(LocationType.StalkLocation, dexter, hud, BuildCaseGenerator(), cameraManager, exit);
		// One scene entry per StalkLocationType value, e.g. Club becomes "StalkLocation_Club". The
		// cast holds because Enum.GetValues returns an array of the enum's own type.
		location.stalkLocationScenes = Array.ConvertAll((StalkLocationType[])Enum.GetValues(typeof(StalkLocationType)), (type) => new StalkLocationBehaviour.StalkLocationAssetGroup { type = type, sceneName = "StalkLocation_" + type });
		location.prefabGuard = Prefab("StalkLocation/NPCGuard", BuildGuard<NPCGuard>(Create("NPCGuard")).gameObject);
		location.suspect = BuildSuspect();
		Activate();
	}

	/// <summary>
	/// Creates a placement child under parent. Its Paths component holds one point per entry in
	/// nodes, named Node0, Node1 and so on, and the first point is turned to yaw. An empty nodes
	/// array fails with an index error, since the first node is rotated unconditionally.
	/// </summary>
	private static NPCGuardPlacement Placement(GameObject parent, float yaw, params Vector3[] nodes)
	{
		GameObject go = Create("Placement", parent);
		NPCGuardPlacement placement = go.AddComponent<NPCGuardPlacement>();
		placement.path = go.AddComponent<Paths>();
		placement.path.pathNodes = new Transform[nodes.Length];
		for (int i = 0; i < nodes.Length; i++)
			placement.path.pathNodes[i] = Point("Node" + i, go, nodes[i]);
		placement.path.pathNodes[0].eulerAngles = new Vector3(0f, yaw, 0f);
		return placement;
	}

	#endregion

	#region Guard and suspect

	/// <summary>
	/// Attaches the shared guard setup to go and returns the new T component, so guards and the
	/// suspect differ only in that type. The body box is 0.6 wide and 1.8 tall, centred at 0.9 so
	/// it stands on the object's origin.
	/// </summary>
	private static T BuildGuard<T>(GameObject go) where T : NPCGuard
	{
		int ignoreRaycast = LayerMask.NameToLayer("Ignore Raycast");
		go.tag = "Guard";
		BoxCollider body = go.AddComponent<BoxCollider>();
		body.center = new Vector3(0f, 0.9f, 0f);
		body.size = new Vector3(0.6f, 1.8f, 0.6f);
		T guard = go.AddComponent<T>();
		guard.npcAnimation = go.AddComponent<Animation>();
		guard.navMeshAgent = go.AddComponent<NavMeshAgent>();
		guard.navMeshAgent.speed = 2f;
		// Mask of every layer except Ignore Raycast (Unity's layer 2, giving ~4). Raycasts with
		// this mask pass through the detector and hands, which are put on that layer.
		guard.layerRaycast = ~(1 << ignoreRaycast);
		// Detector volume spans 0.5 to 6.5 units ahead of the guard (centre 3.5, depth 6), 4 wide
		// and 2 tall.
		GameObject detector = Box("Detector", go, new Vector3(0f, 1f, 3.5f), new Vector3(4f, 2f, 6f), true);
		detector.layer = ignoreRaycast;
		guard.detector = detector.AddComponent<ATriggerStayDetector>();
		guard.rendererSkin = Create("Skin", go).AddComponent<SkinnedMeshRenderer>();
		Dress(guard, go);

		AddBehaviour<GuardIdleBehaviour, NPCBehaviourType>(go, NPCBehaviourType.Idle);
		GuardWalkingBehaviour walk = AddBehaviour<GuardWalkingBehaviour, NPCBehaviourType>(go, NPCBehaviourType.Walking);
		AddBehaviour<GuardWalkingIdleBehaviour, NPCBehaviourType>(go, NPCBehaviourType.WalkingIdle);
		AddBehaviour<GuardRunningBehaviour, NPCBehaviourType>(go, NPCBehaviourType.Running);
		GuardCombatAction fight = AddBehaviour<GuardCombatAction, NPCBehaviourType>(go, NPCBehaviourType.Fighting);
		fight.rightHand = new Hand[] { GuardHand(go, "RightHand", ignoreRaycast) };
		fight.leftHand = new Hand[] { GuardHand(go, "LeftHand", ignoreRaycast) };
		AddBehaviour<GuardWaitFightBehaviour, NPCBehaviourType>(go, NPCBehaviourType.WaitFight);
		AddBehaviour<GuardHitBehaviour, NPCBehaviourType>(go, NPCBehaviourType.Hit);
		AddBehaviour<GuardInjectedBehaviour, NPCBehaviourType>(go, NPCBehaviourType.Inject);
		AddBehaviour<GuardDeadBehaviour, NPCBehaviourType>(go, NPCBehaviourType.Dead);
		// Walking is the only behaviour put in currentActiveBehaviours here; the other eight types
		// are attached but left out of it.
		guard.currentActiveBehaviours = new List<ABehaviour<NPCBehaviourType>> { walk };
		return guard;
	}

	/// <summary>
	/// Builds one fist box at chest height in front of the guard, on the given layer, with its
	/// collider switched off at build time.
	/// </summary>
	private static Hand GuardHand(GameObject guard, string name, int layer)
	{
		GameObject go = Box(name, guard, new Vector3(0f, 1.2f, 0.9f), new Vector3(0.4f, 0.4f, 1.8f), true);
		go.layer = layer;
		Hand hand = go.AddComponent<Hand>();
		hand.handCollider = go.GetComponent<Collider>();
		hand.handCollider.enabled = false;
		return hand;
	}

	private static SuspectManager BuildSuspect()
	{
		GameObject go = Create("Suspect");
		SuspectManager suspect = BuildGuard<SuspectManager>(go);
		// This cast cannot fail, because BuildGuard assigned a SkinnedMeshRenderer to
		// rendererSkin.
		suspect.maleSkin = (SkinnedMeshRenderer)suspect.rendererSkin;
		suspect.femaleSkin = Create("FemaleSkin", go).AddComponent<SkinnedMeshRenderer>();
		suspect.maleAnimation = suspect.npcAnimation;
		return suspect;
	}

	private static NPCManager Dress(NPCManager npc, GameObject go)
	{
		npc.heads = Skins(go, "Head");
		npc.hairs = Skins(go, "Hair");
		npc.pants = Skins(go, "Pants");
		npc.shirts = Skins(go, "Shirt");
		npc.shoes = Skins(go, "Shoes");
		return npc;
	}

	/// <summary>
	/// Makes NpcLooks children of parent with an index suffix, e.g. "Hair0" and "Hair1" for "Hair".
	/// </summary>
	private static SkinnedMeshRenderer[] Skins(GameObject parent, string name)
	{
		SkinnedMeshRenderer[] skins = new SkinnedMeshRenderer[NpcLooks];
		for (int i = 0; i < skins.Length; i++)
			skins[i] = Create(name + i, parent).AddComponent<SkinnedMeshRenderer>();
		return skins;
	}

	#endregion

	#region Dexter in the stalk location

	/// <summary>
	/// Builds Dexter at the origin and adds trigger boxes on his RightHand and LeftHand children,
	/// which the dead behaviour switches off. It also adds a hidden syringe renderer for the inject
	/// behaviour.
	/// </summary>
	private static DexterManager BuildStalkDexter()
	{
		DexterManager dexter = BuildDexter(Vector3.zero, 0f);
		GameObject go = dexter.gameObject;
		Collider[] hands = { HandTrigger(go, "RightHand"), HandTrigger(go, "LeftHand") };
		GetPart<DexterDeadBehaviour>(go).toDisable = hands;
		Renderer syringe = Create("Syringe", go).AddComponent<MeshRenderer>();
		syringe.enabled = false;
		GetPart<DexterInjectBehaviour>(go).syringue = syringe;
		return dexter;
	}

	/// <summary>
	/// Adds a disabled trigger box matching a guard hand's offset and size. transform.Find returns
	/// null for a missing child, which fails here with a null reference.
	/// </summary>
	private static Collider HandTrigger(GameObject dexter, string hand)
	{
		BoxCollider box = dexter.transform.Find(hand).gameObject.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 1.2f, 0.9f);
		box.size = new Vector3(0.4f, 0.4f, 1.8f);
		box.isTrigger = true;
		box.enabled = false;
		return box;
	}

	/// <summary>
	/// Returns the first T on go or its children, inactive ones included; with no match the
	/// indexing throws.
	/// </summary>
	private static T GetPart<T>(GameObject go)
	{
		return go.GetComponentsInChildren<T>(true)[0];
	}

	#endregion
}
