/*
 * Builds the laboratory: a floor, one interactive analysis tool, two cops, Dexter, camera, and a
 * HUD with image lookups for every clue and evidence type. An exit trigger is added too, and all
 * of it is handed to LaboratorySceneBehaviour. BuildCop comes from the crime scene builder; the
 * cops here are root objects and switch on with Activate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	#region Laboratory

	private static void BuildLaboratory()
	{
		Box("Floor", null, new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 20f), false);
		GameObject tool = Box("LaboratoryTool", null, new Vector3(0f, 0f, 3f), new Vector3(1.5f, 2f, 1.5f), true);
		// Centre at half the height of 2, so the collider spans upward from the object's origin.
		tool.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
		InteractiveObject laboratoryTool = tool.AddComponent<InteractiveObject>();
		laboratoryTool.interactiveType = InteractiveObjectType.LaboratoryTool;
		// The cops are built directly at their lab spots and are not registered as prefabs.
		NPCCop[] cops =
		{
			BuildCop("Masuka", NPCCopType.Masuka, new Vector3(-3f, 0f, 1f)).GetComponent<NPCCop>(),
			BuildCop("Debra", NPCCopType.Debra, new Vector3(3f, 0f, 1f)).GetComponent<NPCCop>()
		};

		DexterManager dexter = BuildDexter(Vector3.zero, 0f);
		CameraManager cameraManager = BuildCameraManager(dexter.transform);
		HUD hud = BuildHUD();
		HUDLaboratory laboratory = AddBehaviour<HUDLaboratory, HudBehaviour>(hud.gameObject, HudBehaviour.Laboratory);
		List<HUDLaboratory.ClueImage> clueImages = new List<HUDLaboratory.ClueImage>();
		// One image entry per ClueType, with resource name clue_ plus the type name.
		foreach (ClueType type in Enum.GetValues(typeof(ClueType)))
			clueImages.Add(new HUDLaboratory.ClueImage { objectType = type, resourceName = "clue_" + type });
		laboratory.clueLocationImages = clueImages.ToArray();
		List<HUDLaboratory.SuspectLocationObjectImage> evidenceImages = new List<HUDLaboratory.SuspectLocationObjectImage>();
		// Evidence follows the same pattern: evidence_ plus each SuspectLocationObjectType name.
		foreach (SuspectLocationObjectType type in Enum.GetValues(typeof(SuspectLocationObjectType)))
			evidenceImages.Add(new HUDLaboratory.SuspectLocationObjectImage { objectType = type, resourceName = "evidence_" + type });
		laboratory.suspectLocationImages = evidenceImages.ToArray();
		CaseGenerator caseGenerator = BuildCaseGenerator();
		GameObject exit = Box("TriggerExit", null, new Vector3(0f, 1f, -3f), new Vector3(2f, 2f, 1f), true);

		LaboratorySceneBehaviour location = BuildLocation<LaboratorySceneBehaviour>(LocationType.Laboratory, dexter, hud, caseGenerator, cameraManager, exit);
		location.laboratoryInteractiveTool = laboratoryTool;
		location.cops = cops;
		Activate();
	}

	#endregion
}
