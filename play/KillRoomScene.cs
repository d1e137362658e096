/*
 * Builds the kill room: a floor, Dexter with a placement and a kill animation per weapon type, a
 * static camera, a weapon-selection camera, two interactive tables and one prefab per weapon. Each
 * weapon's prefab path is WeaponsFolder plus its type name, and the room gets the same folder and
 * names to load them.
 */
using System;
using UnityEngine;

public static partial class Scenes
{
	private const string WeaponsFolder = "KillRoom/Weapons/";

	#region KillRoom

	private static void BuildKillRoom()
	{
		Box("Floor", null, new Vector3(0f, -0.5f, 0f), new Vector3(30f, 1f, 30f), false);
		DexterManager dexter = BuildDexter(Vector3.zero, 0f);
		WeaponKillRoomType[] weapons = (WeaponKillRoomType[])Enum.GetValues(typeof(WeaponKillRoomType));
		// One hand transform is shared by every weapon placement.
		Transform weaponHand = Point("WeaponHand", dexter.gameObject, new Vector3(0.3f, 1f, 0.3f));
		dexter.weaponPlacement = Array.ConvertAll(weapons, (type) => new DexterWeaponPlacement { weaponType = type, handTransform = weaponHand });
		// Kill animation names are Kill plus the weapon type name, one per weapon.
		GetPart<DexterKillBehaviour>(dexter.gameObject).weaponAnimations = Array.ConvertAll(weapons, (type) => new DexterKillBehaviour.WeaponAnimation { weaponType = type, animationName = new string[] { "Kill" + type } });
		CameraManager cameraManager = BuildCameraManager(dexter.transform);
		AddBehaviour<CameraStaticBehaviour, CameraBehaviours>(cameraManager.gameObject, CameraBehaviours.Static);
		HUD hud = BuildHUD();

		GameObject view = Create("CameraSelectWeapon");
		view.transform.position = new Vector3(0f, 3.5f, 2f);
		view.transform.LookAt(new Vector3(0f, 1f, 4f));
		Camera selectWeapon = view.AddComponent<Camera>();
		// Starts disabled; the room keeps it as its weapon-selection camera.
		selectWeapon.enabled = false;

		// The kill room is given a null exit trigger.
		KillRoom room = BuildLocation<KillRoom>(LocationType.KillRoom, dexter, hud, BuildCaseGenerator(), cameraManager, null);
		room.cameraSelectWeaponReference = selectWeapon;
		room.interactiveTriggerWeapons = Interactive("WeaponTable", new Vector3(0f, 1f, 3f), new Vector3(3f, 2f, 1.5f), InteractiveObjectType.KillRoomSelectWeapon);
		room.interactiveKill = Interactive("KillTable", new Vector3(5f, 1f, 3f), new Vector3(2f, 2f, 2f), InteractiveObjectType.KillArea);
		room.weaponsResourceFolder = WeaponsFolder;
		room.weaponsResourceData = new WeaponResource[weapons.Length];
		for (int i = 0; i < weapons.Length; i++)
		{
			room.weaponsResourceData[i] = new WeaponResource { type = weapons[i], resourceName = weapons[i].ToString() };
			// Weapons line up 0.6 apart along x at z = 4: i = 0, 1, 2 give -0.6, 0, 0.6.
			BuildWeapon(weapons[i], new Vector3(-0.6f + 0.6f * i, 1f, 4f));
		}
		Activate();
	}

	/// <summary>
	/// Root-level box carrying an InteractiveObject of the given type.
	/// </summary>
	private static InteractiveObject Interactive(string name, Vector3 position, Vector3 size, InteractiveObjectType type)
	{
		InteractiveObject interactive = Box(name, null, position, size, true).AddComponent<InteractiveObject>();
		interactive.interactiveType = type;
		return interactive;
	}

	private static void BuildWeapon(WeaponKillRoomType type, Vector3 position)
	{
		GameObject go = Box(type.ToString(), null, position, new Vector3(0.4f, 0.2f, 0.4f), true);
		// The layer is looked up by name when the weapon is built.
		go.layer = LayerMask.NameToLayer("WeaponTriggerKillRoom");
		Weapon weapon = go.AddComponent<Weapon>();
		weapon.type = type;
		weapon.name = type.ToString();
		// Registered at WeaponsFolder plus the type name, which matches resourceName in
		// BuildKillRoom.
		Prefab(WeaponsFolder + type, go);
	}

	#endregion
}
