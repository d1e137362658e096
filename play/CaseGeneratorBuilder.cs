using UnityEngine;

public static partial class Scenes
{
	#region Case generator

	private static CaseGenerator BuildCaseGenerator()
	{
		CaseGenerator caseGenerator = Create("CaseGenerator").AddComponent<CaseGenerator>();
		caseGenerator.firstMaleNames = new string[] { "Carl", "Frank", "Jimmy", "Oscar", "Walter" };
		caseGenerator.firstFemaleNames = new string[] { "Lucy", "Rita", "Sonya" };
		caseGenerator.secondNames = new string[] { "Harper", "Logan", "Moreno", "Sutton", "Vargas" };
		caseGenerator.suspectPrefab = BuildSuspectPrefab();
		return caseGenerator;
	}

	private static NPCManager BuildSuspectPrefab()
	{
		GameObject go = Create("Suspect");
		NPCManager suspect = go.AddComponent<NPCManager>();
		suspect.heads = BodyParts(go, "Head", 3);
		suspect.hairs = BodyParts(go, "Hair", 3);
		suspect.pants = BodyParts(go, "Pants", 2);
		suspect.shirts = BodyParts(go, "Shirt", 3);
		suspect.shoes = BodyParts(go, "Shoes", 2);
		EngineHost.RegisterPrefab("Prefabs/NPC/Suspect", go);
		return suspect;
	}

	private static SkinnedMeshRenderer[] BodyParts(GameObject parent, string name, int count)
	{
		SkinnedMeshRenderer[] parts = new SkinnedMeshRenderer[count];
		for (int i = 0; i < count; i++)
			parts[i] = Create(name + (i + 1), parent).AddComponent<SkinnedMeshRenderer>();
		return parts;
	}

	#endregion
}
