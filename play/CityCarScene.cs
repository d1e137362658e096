/*
 * Builds the drivable cars, their shared sparkle effect and the level's two treasures, and wires
 * the car manager that links those cars to the HUD, Dexter's driving behaviour and the camera.
 * BuildLevelManager calls BuildDexterCars and BuildTreasures to fill its interactive and treasure
 * managers. BuildGame later calls BuildDexterCarManager, which reads the cars back from
 * level.interactiveManager, so the level must be built first.
 */
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Door clip names; BuildDexterCarManager gives each one a length of 0.6 through EngineHost.
	/// </summary>
	private static readonly string[] _doorClips = { "openingDoorOutside", "enteringCar", "closingDoorInside", "openingDoorInside", "goingOutCar", "closingDoorOutside" };

	#region Dexter's cars

	/// <summary>
	/// Builds one car per CarModelType value, in enum order. Only the sparkles object is parented
	/// under parent. Each car is created as its own inactive root and switches on when the scene
	/// calls Activate.
	/// </summary>
	private static InteractiveObject[] BuildDexterCars(GameObject parent)
	{
		GameObject sparkles = Create("Sparkles", parent);
		sparkles.AddComponent<ParticleEmitter>();
		CarModelType[] types = (CarModelType[])Enum.GetValues(typeof(CarModelType));
		InteractiveObject[] cars = new InteractiveObject[types.Length];
		for (int i = 0; i < types.Length; i++)
			cars[i] = BuildDexterCar(types[i], sparkles);
		return cars;
	}

	/// <summary>
	/// Every car starts at the same position (3,0,6) and shares the one sparkles object passed in.
	/// </summary>
	private static DexterCar BuildDexterCar(CarModelType type, GameObject sparkles)
	{
		GameObject go = Create("DexterCar" + type);
		go.transform.position = new Vector3(3f, 0f, 6f);
		go.AddComponent<Rigidbody>();
		BoxCollider shape = go.AddComponent<BoxCollider>();
		shape.center = new Vector3(0f, 0.9f, 0f);
		shape.size = new Vector3(1.8f, 1.2f, 4.2f);

		CarEngine engine = go.AddComponent<CarEngine>();
		// Wheel colliders sit at x ±0.8 (left is negative) and z ±1.3 (front is positive). The
		// graphic transforms below use the same spots, so each graphic lines up with its collider.
		engine.frontWheels = new WheelCollider[] { Wheel(go, "WheelFL", -0.8f, 1.3f), Wheel(go, "WheelFR", 0.8f, 1.3f) };
		engine.rearWheels = new WheelCollider[] { Wheel(go, "WheelRL", -0.8f, -1.3f), Wheel(go, "WheelRR", 0.8f, -1.3f) };
		engine.frontWheelsGraphic = new Transform[] { Point("WheelFLGraphic", go, new Vector3(-0.8f, 0.5f, 1.3f)), Point("WheelFRGraphic", go, new Vector3(0.8f, 0.5f, 1.3f)) };
		engine.rearWheelsGraphic = new Transform[] { Point("WheelRLGraphic", go, new Vector3(-0.8f, 0.5f, -1.3f)), Point("WheelRRGraphic", go, new Vector3(0.8f, 0.5f, -1.3f)) };
		engine.brakeLights = new MeshRenderer[] { Create("BrakeLightL", go).AddComponent<MeshRenderer>(), Create("BrakeLightR", go).AddComponent<MeshRenderer>() };
		engine.backwardsLights = new MeshRenderer[] { Create("BackwardsLight", go).AddComponent<MeshRenderer>() };
		engine.centerOfMass = Point("CenterOfMass", go, new Vector3(0f, 0.4f, 0f));

		DexterCar car = go.AddComponent<DexterCar>();
		car.interactiveType = InteractiveObjectType.Car;
		car.type = type;
		car.engine = engine;
		car.sparklesParticle = sparkles;
		car.door = Point("Door", go, new Vector3(-0.9f, 0.8f, 0.6f));
		car.cameraPod = Point("CameraPod", go, new Vector3(0f, 3f, -7f));
		car.cameraPod.localEulerAngles = new Vector3(15f, 0f, 0f);
		car.dexterInsidePosition = Point("DexterInside", go, new Vector3(-0.4f, 0.3f, 0.2f));
		car.dexterHoldPosition = Point("DexterHold", go, new Vector3(-1.6f, 0f, 0.5f));
		car.dexterHoldPosition.localEulerAngles = new Vector3(0f, 90f, 0f);
		// Trigger zone on the driver's side (negative x), centred where dexterHoldPosition stands;
		// it carries both an enter and an exit detector.
		GameObject doorEntrance = Box("DoorEntrance", go, new Vector3(-1.6f, 1f, 0.5f), new Vector3(1.4f, 2f, 2.4f), true);
		doorEntrance.AddComponent<ATriggerEnterDetector>();
		doorEntrance.AddComponent<ATriggerExitDetector>();
		car.doorEntrance = doorEntrance.GetComponent<BoxCollider>();
		// Thin box above the roof at height 1.8; only an enter detector is added to it.
		car.flipDetector = Box("FlipDetector", go, new Vector3(0f, 1.8f, 0f), new Vector3(1.6f, 0.2f, 3.6f), true).AddComponent<ATriggerEnterDetector>();
		return car;
	}

	/// <summary>
	/// Wheel height is fixed at 0.5; only the side (x) and the axle (z) vary.
	/// </summary>
	private static WheelCollider Wheel(GameObject car, string name, float x, float z)
	{
		return Point(name, car, new Vector3(x, 0.5f, z)).gameObject.AddComponent<WheelCollider>();
	}

	/// <summary>
	/// Must run after BuildLevelManager and after the HUD has its HUDCarDrive behaviour. Both
	/// lookups below take index [0] and throw IndexOutOfRangeException when nothing is found. The
	/// true argument includes inactive objects, and every object is inactive until Activate runs.
	/// </summary>
	private static void BuildDexterCarManager(LevelManager level, HUD hud, DexterManager dexter, CameraManager cameraManager)
	{
		DexterCarManager manager = Create("DexterCarManager").AddComponent<DexterCarManager>();
		manager.hudCar = hud.GetComponentsInChildren<HUDCarDrive>(true)[0];
		manager.activeType = CarModelType.Escape;
		// Casts every interactive object to DexterCar, so the interactive manager may hold nothing
		// else; any other type throws InvalidCastException.
		manager.cars = Array.ConvertAll(level.interactiveManager.interactiveObjects, (car) => (DexterCar)car);

		DexterDrivingBehaviour driving = dexter.GetComponentsInChildren<DexterDrivingBehaviour>(true)[0];
		driving.dexterRigidbody = dexter.GetComponent<Rigidbody>();
		driving.toDisable = new Collider[] { dexter.GetComponent<Collider>() };
		foreach (string clip in _doorClips)
			EngineHost.SetAnimationLength(clip, 0.6f);
		AddBehaviour<CameraDrivingBehaviour, CameraBehaviours>(cameraManager.gameObject, CameraBehaviours.Driving);
		Create("CenterOfTheMap").AddComponent<CenterOfTheMap>();
	}

	#endregion

	#region Treasures

	private static Treasure[] BuildTreasures(GameObject parent)
	{
		// Two treasures, IDs 1 and 2, both parented under parent.
		return new Treasure[] { BuildTreasure(parent, 1, new Vector3(-3f, 0.5f, 5f)), BuildTreasure(parent, 2, new Vector3(6f, 0.5f, -6f)) };
	}

	private static Treasure BuildTreasure(GameObject parent, int id, Vector3 position)
	{
		GameObject go = Box("Treasure" + id, parent, position, Vector3.one, true);
		Treasure treasure = go.AddComponent<Treasure>();
		treasure.interactiveType = InteractiveObjectType.Treasure;
		treasure.ID = id;
		treasure.renderer = go.AddComponent<MeshRenderer>();
		// Box has already given the object a BoxCollider, and that collider becomes the treasure's
		// collider.
		treasure.collider = go.GetComponent<BoxCollider>();
		return treasure;
	}

	#endregion
}
