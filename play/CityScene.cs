/*
 * Assembles the city game scene: ground, Dexter, camera, HUD, game controller, level contents,
 * traffic and pedestrians, then the scene manager that runs the game. BuildGame follows an order
 * the later steps depend on, because several builders read fields that earlier ones set on the
 * controller, level or HUD. Traffic cars and pedestrians are registered as prefab templates under
 * Prefabs/City, and the level keeps references to them. Everything made without a parent stays
 * inactive until the closing Activate call.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	#region Game

	private static void BuildGame()
	{
		Box("Floor", null, new Vector3(0f, -0.5f, 0f), new Vector3(600f, 1f, 600f), false);

		DexterManager dexter = BuildDexter(Vector3.zero, 0f);
		dexter.pointer = Create("Pointer", dexter.gameObject).transform;
		CameraManager cameraManager = BuildCameraManager(dexter.transform);
		HUD hud = BuildHUD();
		// The HUD behaviours are attached here because BuildDexterCarManager later looks up
		// HUDCarDrive on the HUD.
		HUDCompass compass = AddBehaviour<HUDCompass, HudBehaviour>(hud.gameObject, HudBehaviour.Compass);
		compass.arrow = Create("CompassArrow", compass.gameObject);
		compass.arrowCamera = Create("CompassCamera", compass.gameObject).AddComponent<Camera>();
		AddBehaviour<HUDFollowSuspect, HudBehaviour>(hud.gameObject, HudBehaviour.FollowSuspect);
		AddBehaviour<HUDCarDrive, HudBehaviour>(hud.gameObject, HudBehaviour.CarDrive);

		GameObject controllerObject = Create("GameController");
		GameController controller = controllerObject.AddComponent<GameController>();
		controller.dexter = dexter;
		// levelManager is assigned before BuildDexterCarManager reads its interactive cars.
		controller.levelManager = BuildLevelManager();
		BuildDexterCarManager(controller.levelManager, hud, dexter, cameraManager);
		controller.suspect = BuildSuspect();
		controller.performanceManager = Create("PerformanceManager", controllerObject).AddComponent<PerformanceManager>();
		// The performance manager's lists are set to empty arrays rather than left null.
		controller.performanceManager.disableObjectIPhone4 = new GameObject[0];
		controller.performanceManager.cameras = new Camera[0];
		FollowSuspectManager follow = Create("FollowSuspectManager", controllerObject).AddComponent<FollowSuspectManager>();
		follow.markTargetTrigger = Box("MarkTarget", follow.gameObject, new Vector3(5f, 1f, 10f), new Vector3(4f, 2f, 4f), true).AddComponent<MarkEventTrigger>();
		// (25,0,28) is also the first node of every suspect route built in BuildSuspectPaths.
		follow.suspectSpawnLocation = Point("SuspectSpawn", follow.gameObject, new Vector3(25f, 0f, 28f));
		controller.followSuspectManager = follow;
		// BuildSuspectPaths reads suspect, levelManager and followSuspectManager from the
		// controller, so all three must already be set.
		BuildSuspectPaths(controller);

		GameObject root = Create("GameSceneManager");
		root.AddComponent<GameSceneManager>();
		GameBehaviour game = AddBehaviour<GameBehaviour, GameSceneBehaviour>(root, GameSceneBehaviour.Game);
		game.controller = controller;
		game.hud = hud;
		game.caseGenerator = BuildCaseGenerator();
		game.cameraManager = cameraManager;
		// Switches on every root created since the last Activate, in one pass after all references
		// are wired.
		Activate();
	}

	#endregion

	#region Level

	/// <summary>
	/// Builds the city's level data. Registering the traffic car and pedestrian templates as
	/// prefabs takes them off the activation queue and turns them on at once.
	/// </summary>
	private static LevelManager BuildLevelManager()
	{
		GameObject go = Create("LevelManager");
		LevelManager level = go.AddComponent<LevelManager>();
		level.holdPosition = Point("HoldPosition", go, new Vector3(0f, -50f, 0f));
		level.carsPrefab = new GameObject[] { Prefab("Prefabs/City/TrafficCar", BuildTrafficCar()) };
		level.citizensPrefab = new GameObject[] { Prefab("Prefabs/City/Pedestrian", BuildPedestrian()) };
		// Cars loop a square of half-size 40 and pedestrians a smaller one of half-size 30; see
		// BuildPath.
		level.carPaths = new Paths[] { BuildPath("CarPath", go, 40f) };
		level.citizenPaths = new Paths[] { BuildPath("SidewalkPath", go, 30f) };

		TrafficLightManager lights = Create("TrafficLightManager", go).AddComponent<TrafficLightManager>();
		// Both lights share x = 40, the east edge of the car path, at z = 20 and z = -20. Groups 3
		// and 4 get empty arrays rather than null.
		lights.group_1 = new TrafficLight[] { BuildTrafficLight(lights.gameObject, 20f) };
		lights.group_2 = new TrafficLight[] { BuildTrafficLight(lights.gameObject, -20f) };
		lights.group3 = new TrafficLight[0];
		lights.group4 = new TrafficLight[0];
		level.trafficLightManagers = new TrafficLightManager[] { lights };

		level.locationManager = Create("LocationManager", go).AddComponent<LocationManager>();
		// The exit vector is both where Point places the exit and, normalized, its forward
		// direction. For example, (0,0,4) gives an exit that faces +z.
		BuildEntrance(level.locationManager, LocationType.DexterApartment, new Vector3(0f, 0f, -4f), new Vector3(0f, 0f, 4f));
		BuildEntrance(level.locationManager, LocationType.Laboratory, new Vector3(10f, 0f, 10f), new Vector3(0f, 0f, -4f));
		BuildEntrance(level.locationManager, LocationType.CrimeScene, new Vector3(-10f, 0f, 10f), new Vector3(0f, 0f, -4f));
		BuildEntrance(level.locationManager, LocationType.SuspectLocation, new Vector3(10f, 0f, -10f), new Vector3(0f, 0f, 4f));
		BuildEntrance(level.locationManager, LocationType.StalkLocation, new Vector3(-10f, 0f, -10f), new Vector3(0f, 0f, 4f));

		level.interactiveManager = Create("InteractiveObjectManager", go).AddComponent<InteractiveObjectManager>();
		// BuildDexterCars makes one DexterCar per CarModelType, and BuildDexterCarManager later
		// casts this array back to DexterCar.
		level.interactiveManager.interactiveObjects = BuildDexterCars(level.interactiveManager.gameObject);
		level.treasureManager = Create("TreasureManager", go).AddComponent<TreasureManager>();
		level.treasureManager.treasureList = BuildTreasures(level.treasureManager.gameObject);
		return level;
	}

	/// <summary>
	/// Lays eight nodes around a square of side 2*half centred on the origin, two per side: each
	/// side's starting corner, then its midpoint. With half = 40 the nodes run (-40,-40), (0,-40),
	/// (40,-40), (40,0), (40,40), (0,40), (-40,40), (-40,0), counter-clockwise seen from above, and
	/// are named Node0 to Node7.
	/// </summary>
	private static Paths BuildPath(string name, GameObject parent, float half)
	{
		Paths path = Create(name, parent).AddComponent<Paths>();
		List<Transform> nodes = new List<Transform>();
		for (int side = 0; side < 4; side++)
		{
			for (int step = 0; step < 2; step++)
			{
				// along is -half for step 0 and 0 for step 1, so each side yields its corner and
				// then its midpoint.
				float along = step * half - half;
				Vector3 local = side == 0 ? new Vector3(along, 0f, -half) : side == 1 ? new Vector3(half, 0f, along) : side == 2 ? new Vector3(-along, 0f, half) : new Vector3(-half, 0f, -along);
				GameObject node = Create(name + "Node" + nodes.Count, path.gameObject);
				// This sets the world position, so the nodes land at these coordinates whatever
				// the path object's own transform is.
				node.transform.position = local;
				node.AddComponent<PathsNode>();
				nodes.Add(node.transform);
			}
		}
		path.pathNodes = nodes.ToArray();
		return path;
	}

	/// <summary>
	/// Every light is placed at x = 40; only z varies.
	/// </summary>
	private static TrafficLight BuildTrafficLight(GameObject parent, float z)
	{
		GameObject go = Create("TrafficLight", parent);
		go.transform.position = new Vector3(40f, 0f, z);
		TrafficLight light = go.AddComponent<TrafficLight>();
		// The three lamp renderers hang under sema/LShapedTrafficLights and are not stored in any
		// field of the light.
		GameObject lamps = Create("LShapedTrafficLights", Create("sema", go));
		foreach (string lamp in new string[] { "LightGreen", "LightYellow", "LightRed" })
			Create(lamp, lamps).AddComponent<MeshRenderer>();
		// Car stop zone offset (0,1,-6), wide along x, tagged as a car semaphore; the pedestrian
		// zone below is offset -10 along x instead.
		GameObject carStop = Box("CarSemaphore", go, new Vector3(0f, 1f, -6f), new Vector3(8f, 2f, 1f), true);
		carStop.tag = "CarSemaphore";
		light.carTrafficLight = carStop.GetComponent<Collider>();
		GameObject walkStop = Box("CivilianSemaphore", go, new Vector3(-10f, 1f, 0f), new Vector3(1f, 2f, 4f), true);
		walkStop.tag = "CivilianSemaphore";
		light.civilianTrafficLight = new Collider[] { walkStop.GetComponent<Collider>() };
		return light;
	}

	private static void BuildEntrance(LocationManager manager, LocationType type, Vector3 position, Vector3 exit)
	{
		GameObject go = Create(type + "Entrance", manager.gameObject);
		go.transform.position = position;
		LocationEntrance entrance = go.AddComponent<LocationEntrance>();
		entrance.type = type;
		entrance.triggerEntrance = Box(type + "Door", go, Vector3.up, new Vector3(3f, 2f, 1f), true).AddComponent<MarkEventTrigger>();
		entrance.transfExitToDexter = Point(type + "Exit", go, exit);
		entrance.transfExitToDexter.forward = exit.normalized;
	}

	#endregion

	#region Traffic and people

	/// <summary>
	/// Template for AI traffic. The body is kinematic with gravity off, so physics does not move
	/// it; its NavMeshAgent drives it at speed 5.5.
	/// </summary>
	private static GameObject BuildTrafficCar()
	{
		GameObject go = Create("TrafficCar");
		go.tag = "Car";
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		BoxCollider shape = go.AddComponent<BoxCollider>();
		shape.center = new Vector3(0f, 0.75f, 0f);
		shape.size = new Vector3(2f, 1.5f, 4f);
		// The trigger child copies the car's collider box and carries the TriggerForOtherCars tag.
		Box("TriggerForOtherCars", go, new Vector3(0f, 0.75f, 0f), new Vector3(2f, 1.5f, 4f), true).tag = "TriggerForOtherCars";
		// Find looks up the direct child Box just made, and ChieldLink points that child back at
		// the car root.
		go.transform.Find("TriggerForOtherCars").gameObject.AddComponent<ChieldLink>().mainChield = go;
		CarBehaviour car = go.AddComponent<CarBehaviour>();
		car.navMeshAgent = go.AddComponent<NavMeshAgent>();
		car.navMeshAgent.speed = 5.5f;
		// The front trigger is centred four units forward along +z.
		car.frontTrigger = Box("FrontTrigger", go, new Vector3(0f, 1f, 4f), new Vector3(2f, 2f, 3f), true).AddComponent<CarTriggerManager>();
		car.centerOfMass = Point("CenterOfMass", go, new Vector3(0f, 0.4f, 0f));
		car.frontWheels = new Transform[] { Point("WheelFL", go, new Vector3(-0.8f, 0.3f, 1.3f)), Point("WheelFR", go, new Vector3(0.8f, 0.3f, 1.3f)) };
		car.rearWheels = new Transform[] { Point("WheelRL", go, new Vector3(-0.8f, 0.3f, -1.3f)), Point("WheelRR", go, new Vector3(0.8f, 0.3f, -1.3f)) };
		// Two model children, each with a CarMainRenderer pointing at that child's own
		// MeshRenderer.
		car.carModels = new GameObject[2];
		for (int i = 0; i < car.carModels.Length; i++)
		{
			car.carModels[i] = Create("Model" + i, go);
			car.carModels[i].AddComponent<CarMainRenderer>().mainRenderer = car.carModels[i].AddComponent<MeshRenderer>();
		}
		return go;
	}

	/// <summary>
	/// Template for a pedestrian: a kinematic body, a NavMeshAgent at walking speed 1.5, a detector
	/// box 1.5 units ahead, and three behaviours.
	/// </summary>
	private static GameObject BuildPedestrian()
	{
		GameObject go = Create("Pedestrian");
		go.tag = "Civilian";
		go.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider shape = go.AddComponent<BoxCollider>();
		shape.center = new Vector3(0f, 0.9f, 0f);
		shape.size = new Vector3(0.6f, 1.8f, 0.6f);
		CivilianManager npc = go.AddComponent<CivilianManager>();
		npc.navMeshAgent = go.AddComponent<NavMeshAgent>();
		npc.navMeshAgent.speed = 1.5f;
		npc.npcAnimation = go.AddComponent<Animation>();
		npc.detector = Box("Detector", go, new Vector3(0f, 1f, 1.5f), new Vector3(1f, 2f, 2f), true).AddComponent<ATriggerStayDetector>();
		npc.rendererSkin = Create("Skin", go).AddComponent<SkinnedMeshRenderer>();
		Dress(npc, go);
		// Only Walking starts in currentActiveBehaviours; the idle and running behaviours are
		// attached as children but are not listed as active.
		npc.currentActiveBehaviours = new List<ABehaviour<NPCBehaviourType>> { AddBehaviour<CivilianWalkingBehaviour, NPCBehaviourType>(go, NPCBehaviourType.Walking) };
		AddBehaviour<CiviliandIdleBehaviour, NPCBehaviourType>(go, NPCBehaviourType.WalkingIdle);
		AddBehaviour<CivilianRunningBehaviour, NPCBehaviourType>(go, NPCBehaviourType.Running).pointer = Create("Pointer", go).transform;
		return go;
	}

	/// <summary>
	/// Fills the name pools for generated cases and takes the suspect template that Scenes.Register
	/// stores as Prefabs/Suspect, so Register must have run first. The loaded object is cast to
	/// GameObject and read for its NPCManager.
	/// </summary>
	private static CaseGenerator BuildCaseGenerator()
	{
		CaseGenerator generator = Create("CaseGenerator").AddComponent<CaseGenerator>();
		generator.firstMaleNames = new string[] { "Carl", "Frank", "Victor", "Oscar" };
		generator.firstFemaleNames = new string[] { "Maria", "Linda", "Rosa" };
		generator.secondNames = new string[] { "Harlow", "Mendez", "Quist", "Barrow" };
		generator.suspectPrefab = ((GameObject)Resources.Load("Prefabs/Suspect")).GetComponent<NPCManager>();
		return generator;
	}

	#endregion
}
