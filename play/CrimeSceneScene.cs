/*
 * Builds the crime scene location and registers every prefab it loads by name: one layout per
 * CrimeSceneType, one cop per NPCCopType and each crime object. Each prefab path is a folder
 * constant plus a resource name, and the behaviour is given the same folders and names. Both
 * halves must therefore change together. BuildCop is also used by the laboratory scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Folder of the layout prefabs; it is also handed to the behaviour as pathParentResource.
	/// </summary>
	private const string CrimeScenePath = "Prefabs/SceneCrimeScene/Scenes/";
	private const string CopPath = "Prefabs/SceneCrimeScene/Cops/";
	/// <summary>
	/// Prefix for crime object prefabs; BuildCrimeObject appends the name, so deadBody gives
	/// Prefabs/SceneCrimeScene/Objects/crimeObject_deadBody.
	/// </summary>
	private const string CrimeObjectPath = "Prefabs/SceneCrimeScene/Objects/crimeObject_";

	#region CrimeScene

	private static void BuildCrimeScene()
	{
		List<CrimeSceneBehaviour.CrimeSceneAssetGroup> scenes = new List<CrimeSceneBehaviour.CrimeSceneAssetGroup>();
		foreach (CrimeSceneType type in Enum.GetValues(typeof(CrimeSceneType)))
		{
			Prefab(CrimeScenePath + "crimeScene_" + type, BuildCrimeSceneAsset("crimeScene_" + type));
			// resourceName matches the name in the path registered just above, so
			// pathParentResource plus resourceName rebuilds that path. Each group gets one 64x64
			// texture as its lightmap.
			scenes.Add(new CrimeSceneBehaviour.CrimeSceneAssetGroup { type = type, resourceName = "crimeScene_" + type, lightmaps = new Texture2D[] { new Texture2D(64, 64) } });
		}
		List<CrimeSceneBehaviour.NPCCopsResources> cops = new List<CrimeSceneBehaviour.NPCCopsResources>();
		foreach (NPCCopType type in Enum.GetValues(typeof(NPCCopType)))
		{
			Prefab(CopPath + "cop_" + type, BuildCop("cop_" + type, type, Vector3.zero));
			cops.Add(new CrimeSceneBehaviour.NPCCopsResources { copType = type, resourceName = "cop_" + type });
		}
		BuildCrimeObject("deadBody", CrimeSceneObjectType.DeadBody);
		BuildCrimeObject("gunshot", CrimeSceneObjectType.Gunshot);
		// Numbered variants: bloodSplatter_1 to bloodSplatter_20, then footprint_1 to
		// footprint_15.
		for (int i = 1; i <= 20; i++)
			BuildCrimeObject("bloodSplatter_" + i, CrimeSceneObjectType.BloodSplatter);
		for (int i = 1; i <= 15; i++)
			BuildCrimeObject("footprint_" + i, CrimeSceneObjectType.Footprint);

		DexterManager dexter = BuildDexter(Vector3.zero, 0f);
		CameraManager cameraManager = BuildCameraManager(dexter.transform);
		HUD hud = BuildHUD();
		AddBehaviour<HUDCrimeScene, HudBehaviour>(hud.gameObject, HudBehaviour.CrimeScene);
		CaseGenerator caseGenerator = BuildCaseGenerator();
		GameObject exit = Create("Exit");
		GameObject triggerExit = Box("TriggerExit", exit, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 1f), true);

		// The location receives the exit trigger box, not the Exit root above it.
		CrimeSceneBehaviour location = BuildLocation<CrimeSceneBehaviour>(LocationType.CrimeScene, dexter, hud, caseGenerator, cameraManager, triggerExit);
		location.pathParentResource = CrimeScenePath;
		location.crimeSceneResources = scenes.ToArray();
		location.pathParentCopResource = CopPath;
		location.copResources = cops.ToArray();
		Activate();
	}

	#endregion

	#region Crime scene prefabs

	/// <summary>
	/// One layout prefab: a floor, Dexter's start at the origin, the exit three units back along
	/// -z, one placement per object type along z = 3, and two cop spots.
	/// </summary>
	private static GameObject BuildCrimeSceneAsset(string name)
	{
		GameObject go = Create(name);
		CrimeSceneAsset asset = go.AddComponent<CrimeSceneAsset>();
		Box("Floor", go, new Vector3(0f, -0.5f, 0f), new Vector3(30f, 1f, 30f), false);
		asset.transfStartDexter = Point("StartDexter", go, Vector3.zero);
		asset.transfExit = Point("Exit", go, new Vector3(0f, 0f, -3f));

		asset.parentObjectPlacement = Point("ObjectPlacements", go, Vector3.zero);
		ObjectPlacement(asset, CrimeSceneObjectType.DeadBody, new Vector3(0f, 0f, 3f));
		ObjectPlacement(asset, CrimeSceneObjectType.BloodSplatter, new Vector3(3f, 0f, 3f));
		ObjectPlacement(asset, CrimeSceneObjectType.Gunshot, new Vector3(-3f, 0f, 3f));
		ObjectPlacement(asset, CrimeSceneObjectType.Footprint, new Vector3(6f, 0f, 3f));

		asset.parentCopsPlacement = Point("CopPlacements", go, Vector3.zero);
		Point("Cop1", asset.parentCopsPlacement.gameObject, new Vector3(-3f, 0f, -1f)).gameObject.AddComponent<CrimeSceneCopPlacement>();
		Point("Cop2", asset.parentCopsPlacement.gameObject, new Vector3(3f, 0f, -1f)).gameObject.AddComponent<CrimeSceneCopPlacement>();
		return go;
	}

	private static void ObjectPlacement(CrimeSceneAsset asset, CrimeSceneObjectType type, Vector3 position)
	{
		// Each placement is named after its object type and records that type.
		Point(type.ToString(), asset.parentObjectPlacement.gameObject, position).gameObject.AddComponent<CrimeSceneObjectPlacement>().objectType = type;
	}

	private static void BuildCrimeObject(string name, CrimeSceneObjectType type)
	{
		GameObject go = Box("crimeObject_" + name, null, Vector3.zero, new Vector3(1.5f, 2f, 1.5f), true);
		// Raises the collider's centre to half its height of 2, so it spans upward from the
		// object's origin instead of around it.
		go.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
		CrimeSceneObject crimeObject = go.AddComponent<CrimeSceneObject>();
		crimeObject.interactiveType = InteractiveObjectType.CrimeSceneObject;
		crimeObject.objectType = type;
		// The object type's numeric value is read as a ClueType, so the values of the two enums
		// must line up.
		crimeObject.placedClue = new Clue((ClueType)type);
		Prefab(CrimeObjectPath + name, go);
	}

	private static GameObject BuildCop(string name, NPCCopType type, Vector3 position)
	{
		GameObject go = Create(name);
		go.transform.position = position;
		NPCCop cop = go.AddComponent<NPCCop>();
		cop.type = type;
		// Debra and Angel each get their own display name; every other cop type falls through to
		// the third name.
		cop.npcName = type == NPCCopType.Debra ? "Debra Morgan" : type == NPCCopType.Angel ? "Angel Batista" : "Vince Masuka";
		return go;
	}

	#endregion
}
