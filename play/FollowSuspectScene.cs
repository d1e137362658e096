/*
 * Sets up the suspect chase in the city: the suspect's starting state, one blocking building on
 * its own raycast layer, and five suspect routes. All five routes end at triggers that open the
 * suspect-location door. BuildGame calls it once the suspect, level and follow manager are set on
 * the controller, because it reads all three.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Layer of the blocking building; the follow manager's mask 1 &lt;&lt; 10 = 1024 selects only
	/// this layer.
	/// </summary>
	private const int BuildingLayer = 10;

	#region Following the suspect

	private static void BuildSuspectPaths(GameController controller)
	{
		controller.suspect.gameObject.tag = "Enemy";
		controller.suspect.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		// Parks the suspect at (200,0,200), far outside the 40-unit traffic square.
		controller.suspect.transform.position = new Vector3(200f, 0f, 200f);
		controller.suspect.layerRaycast = 0;
		controller.followSuspectManager.layerRaycast = 1 << BuildingLayer;
		Box("Building", null, new Vector3(0f, 2f, 34f), new Vector3(8f, 4f, 4f), false).layer = BuildingLayer;

		SuspectLocationPathManager manager = Create("SuspectLocationPathManager").AddComponent<SuspectLocationPathManager>();
		manager.suspect = controller.suspect;
		// Keeps the last SuspectLocation entrance found. If there is none, the line after the loop
		// throws NullReferenceException.
		foreach (LocationEntrance entrance in controller.levelManager.locationManager.GetComponentsInChildren<LocationEntrance>(true))
		{
			if (entrance.type == LocationType.SuspectLocation)
				manager.suspectLocationEntrance = entrance;
		}
		MarkEventTrigger door = manager.suspectLocationEntrance.triggerEntrance.GetComponent<MarkEventTrigger>();
		Transform respawn = Point("SuspectRespawn", manager.gameObject, new Vector3(5f, 0f, 10f));
		// All five respawn fields share this one transform.
		manager.churchRespawn = manager.truckKillerRespawn = manager.travisApartamentRespawn = manager.boxinRespawn = manager.aquariumRespawn = respawn;

		Paths[] paths = new Paths[5];
		Transform[] entrances = new Transform[5];
		for (int i = 0; i < paths.Length; i++)
		{
			// Route ends step 10 units down z from 28, all at x -28: i = 0 gives z 28 and i = 4
			// gives z -12.
			Vector3 end = new Vector3(-28f, 0f, 28f - 10f * i);
			paths[i] = Create("SuspectPath" + i, manager.gameObject).AddComponent<Paths>();
			// Every route starts at the suspect spawn (25,0,28) and turns at (-15,0,28).
			paths[i].pathNodes = new Transform[] { Point("Start", paths[i].gameObject, new Vector3(25f, 0f, 28f)), Point("Corner", paths[i].gameObject, new Vector3(-15f, 0f, 28f)), Point("End", paths[i].gameObject, end) };
			// All five destination boxes trigger the same suspect-location door.
			Box("SuspectDestination" + i, manager.gameObject, end + Vector3.up, new Vector3(4f, 2f, 4f), true).AddComponent<TriggerEnterDetector>().toActivate = door;
			entrances[i] = Point("SuspectEntrance" + i, manager.gameObject, end + new Vector3(-3f, 0f, 0f));
			// A yaw of 90 faces +x, toward the route end three units away.
			entrances[i].eulerAngles = new Vector3(0f, 90f, 0f);
		}
		// Index order: church, truck killer, Travis apartment, boxing gym, aquarium.
		manager.churchPath = paths[0];
		manager.truckKillerPath = paths[1];
		manager.travisApartamentPath = paths[2];
		manager.boxingGimPath = paths[3];
		manager.aquariumPath = paths[4];
		manager.churchEntrance = entrances[0];
		manager.truckKillerEntrance = entrances[1];
		manager.travisEntrance = entrances[2];
		manager.boxingEntrance = entrances[3];
		manager.aquariumEntrance = entrances[4];
	}

	#endregion
}
