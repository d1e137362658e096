/*
 * Builds the suspect-location setup in code. It first makes one evidence prefab per
 * SuspectLocationObjectType value. It then adds a Dexter facing 90 degrees with camera, HUD, case
 * generator and exit trigger, and a location behaviour with one resource entry per
 * SuspectLocationType. Each entry's asset prefab is built and saved at the path the entry names,
 * so names and saved prefabs agree. The static type tables sort evidence into knives, shoes and
 * guns, and BuildEvidenceObject reads them to pick the accepted evidence and action.
 */
using System;
using UnityEngine;

public static partial class Scenes
{
	private const string SuspectLocationPrefabs = "Prefabs/SceneSuspectLocation/";

	/// <summary>
	/// Indexed by the enum's numeric value, so this order must follow SuspectLocationObjectType's
	/// declaration one to one. A value past the 38th entry throws.
	/// </summary>
	private static readonly string[] _evidenceNames =
	{
		"2 by 4", ".22 caliber pistol", ".44 caliber revolver", "baseball bat", "brick", "brass knuckles", "broken glass",
		"broken plate", "butterfly knife", "cane", "dagger", "diver's knife", "dress shoes", "9mm pistol", "Glock 9mm", "hammer",
		"heels", "hunting knife", "hunting rifle", "Jim Bowie knife", "multitool", "pump-action shotgun", "revolver", "sandals",
		"scalpel", "shiv", "12 gauge shotgun", "sniper rifle", "snow globe", "straight razor", "survival knife", "switchblade",
		"Tec-9", "tennis shoe", "Uzi", "wood carving knife", "work boots", "X-Acto blade"
	};

	private static readonly SuspectLocationObjectType[] _knives =
	{
		SuspectLocationObjectType.BrokenGlass, SuspectLocationObjectType.ButterflyKnife, SuspectLocationObjectType.Dagger,
		SuspectLocationObjectType.DiversKnife, SuspectLocationObjectType.HuntingKnife, SuspectLocationObjectType.JimBowie,
		SuspectLocationObjectType.Multitool, SuspectLocationObjectType.Scalpel, SuspectLocationObjectType.Shiv,
		SuspectLocationObjectType.StraightRazor, SuspectLocationObjectType.SurvivalKnife, SuspectLocationObjectType.SwitchBlade,
		SuspectLocationObjectType.WoodCarvingKnife, SuspectLocationObjectType.XactoBlade
	};

	private static readonly SuspectLocationObjectType[] _shoes =
	{
		SuspectLocationObjectType.DressShoes, SuspectLocationObjectType.Heels, SuspectLocationObjectType.Sandals,
		SuspectLocationObjectType.TennisShoe, SuspectLocationObjectType.WorkBoots
	};

	private static readonly SuspectLocationObjectType[] _guns =
	{
		SuspectLocationObjectType._22Caliber, SuspectLocationObjectType._44Caliber, SuspectLocationObjectType.Generic9mm,
		SuspectLocationObjectType.Glock9mm, SuspectLocationObjectType.HuntingRifle, SuspectLocationObjectType.PumpAction,
		SuspectLocationObjectType.Revolver, SuspectLocationObjectType.Shotgun12Gauge, SuspectLocationObjectType.SniperRifle,
		SuspectLocationObjectType.Tec9, SuspectLocationObjectType.Uzi
	};

	#region SuspectLocation

	private static void BuildSuspectLocation()
	{
		foreach (SuspectLocationObjectType type in Enum.GetValues(typeof(SuspectLocationObjectType)))
			BuildEvidenceObject(type);

		DexterManager dexter = BuildDexter(Vector3.zero, 90f);
		CameraManager cameraManager = BuildCameraManager(dexter.transform);
		HUD hud = BuildHUD();
		AddBehaviour<HUDSuspectLocation, HudBehaviour>(hud.gameObject, HudBehaviour.SuspectLocation);
		CaseGenerator caseGenerator = BuildCaseGenerator();
		GameObject exit = Create("Exit");
		GameObject exitTrigger = Box("TriggerExit", exit, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 3f), true);

		SuspectLocationBehaviour location = BuildLocation<SuspectLocationBehaviour>(LocationType.SuspectLocation, dexter, hud, caseGenerator, cameraManager, exitTrigger);
		// Base resource folder; Aquarium, for example, resolves to
		// "Prefabs/SceneSuspectLocation/locations/suspectLocation_Aquarium".
		location.pathParentResource = SuspectLocationPrefabs + "locations/";
		Array types = Enum.GetValues(typeof(SuspectLocationType));
		location.suspectLocationResources = new SuspectLocationBehaviour.SuspectLocationAssetGroup[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			SuspectLocationType type = (SuspectLocationType)types.GetValue(i);
			location.suspectLocationResources[i] = new SuspectLocationBehaviour.SuspectLocationAssetGroup();
			location.suspectLocationResources[i].type = type;
			location.suspectLocationResources[i].resourceName = "suspectLocation_" + type;
			// Each entry gets one blank 256 by 256 lightmap texture.
			location.suspectLocationResources[i].lightmaps = new Texture2D[] { new Texture2D(256, 256) };
			BuildSuspectLocationAsset(location.pathParentResource + location.suspectLocationResources[i].resourceName);
		}
		Activate();
	}

	#endregion

	#region Prefabs

	/// <summary>
	/// Builds one location asset and saves it as a prefab at path. It holds a 40 by 40 floor
	/// centred at x = 6 and Dexter's start at the origin turned 90 degrees. It also has the exit at
	/// x = 13 and three placements at x = 3, 6 and 9.
	/// </summary>
	private static void BuildSuspectLocationAsset(string path)
	{
		GameObject go = Create("SuspectLocationAsset");
		SuspectLocationAsset asset = go.AddComponent<SuspectLocationAsset>();
		Box("Floor", go, new Vector3(6f, -0.5f, 0f), new Vector3(40f, 1f, 40f), false);
		asset.transfStartDexter = Point("StartDexter", go, Vector3.zero);
		asset.transfStartDexter.localEulerAngles = new Vector3(0f, 90f, 0f);
		asset.transfExit = Point("Exit", go, new Vector3(13f, 0f, 0f));
		asset.parentObjectPlacement = Point("Placements", go, Vector3.zero);
		for (int i = 1; i <= 3; i++)
			Point("Placement" + i, asset.parentObjectPlacement.gameObject, new Vector3(3f * i, 0f, 0f)).gameObject.AddComponent<SuspectLocationObjectPlacement>();
		Prefab(path, go);
	}

	private static void BuildEvidenceObject(SuspectLocationObjectType type)
	{
		// The leading underscore is trimmed, so _22Caliber is saved as
		// "suspectLocationObject_22Caliber".
		GameObject go = Box("suspectLocationObject_" + type.ToString().TrimStart('_'), null, Vector3.zero, new Vector3(2f, 2f, 2f), true);
		SuspectLocationObject evidence = go.AddComponent<SuspectLocationObject>();
		evidence.interactiveType = InteractiveObjectType.SuspectLocationObject;
		evidence.objectType = type;
		evidence.objectName = _evidenceNames[(int)type];
		// Knives take knife evidence, shoes take shoe evidence, and everything else, guns
		// included, takes blunt evidence; Glock9mm is Weapon_Blunt.
		evidence.acceptedEvidenceType = Array.IndexOf(_knives, type) >= 0 ? AcceptedEvidence.Weapon_Knife : Array.IndexOf(_shoes, type) >= 0 ? AcceptedEvidence.Shoe : AcceptedEvidence.Weapon_Blunt;
		// Checks run knife, shoe, gun in turn: Dagger gets DNA, Heels Pickup, Uzi Ballistics, and
		// a type in none of the three tables UseDuster.
		evidence.actionType = Array.IndexOf(_knives, type) >= 0 ? ActionType.DNA : Array.IndexOf(_shoes, type) >= 0 ? ActionType.Pickup : Array.IndexOf(_guns, type) >= 0 ? ActionType.Ballistics : ActionType.UseDuster;
		InteractiveObject.InteractiveMaterialGlow glow = new InteractiveObject.InteractiveMaterialGlow();
		glow.material = new Material();
		glow.startColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		evidence.materialsGlow = new InteractiveObject.InteractiveMaterialGlow[] { glow };
		Prefab(SuspectLocationPrefabs + "objects/" + go.name, go);
	}

	#endregion
}
