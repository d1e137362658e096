/*
 * Keeps exactly one car type active and puts that car at a remembered spawn position and rotation.
 * Awake stores the scene instance, and the static methods use it, so they work only after Awake
 * has run. Start records the starting car's pose, applies it and hands the car to the HUD.
 */
using UnityEngine;

public class DexterCarManager : MonoBehaviour 
{
	private static DexterCarManager _instance;
	public HUDCarDrive hudCar;
	public CarModelType activeType;
	public DexterCar[] cars;

	private Vector3 _spawnLocation;
	private Vector3 _spawnRotation;

	void Awake ()
	{
		_instance = this;
	}

	void Start ()
	{
		DexterCar activeCar = GetActiveCar ();
		_instance._spawnLocation = activeCar.transform.position;
		_instance._spawnRotation = activeCar.transform.eulerAngles;

		SetUpCar ();

		hudCar.dexterCurrentCar = GetActiveCar();
	}

	private void SetUpCar ()
	{
		foreach (DexterCar c in cars)
		{
			if (c.type == activeType)
			{
				c.transform.position = _spawnLocation;
				c.transform.eulerAngles = _spawnRotation;
			}
			// Every car of another type is deactivated. If several cars share the active type, all
			// of them are shown and moved.
			c.gameObject.SetActiveRecursively (c.type == activeType);
		}

		GameModel.Instance.SetCurrentDexterCar (GetActiveCar());
	}

	public static CarModelType GetActiveCarModel ()
	{
		return GetActiveCar (). type;
	}

	public static DexterCar GetActiveCar ()
	{
		foreach (DexterCar c in _instance.cars)
		{
			if (c.type == _instance.activeType)
			{
				return c;
			}
		}
		// Returns null when no car matches activeType.
		return null;
	}

	public static void SetCar (CarModelType whichOne)
	{
		DexterCar activeCar = GetActiveCar ();
		// Saves the current car's pose before switching, so the new car appears where the old one
		// stood.
		_instance._spawnLocation = activeCar.transform.position;
		_instance._spawnRotation = activeCar.transform.eulerAngles;

		_instance.activeType = whichOne;
		_instance.SetUpCar ();
	}

	public static void SetCar (CarModelType whichOne, Vector3 whereToPlace, Vector3 withWhichRotation)
	{
		_instance.activeType = whichOne;

		_instance._spawnLocation = whereToPlace;
		_instance._spawnRotation = withWhichRotation;

		_instance.SetUpCar ();
	}
}
