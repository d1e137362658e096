/*
 * Registers every scene builder and shared asset with EngineHost, and provides the helpers the
 * other builder files use. Create makes parentless objects inactive and queues them in _built.
 * Activate switches every queued root on at the end of a scene build. Prefab takes an object out
 * of that queue, registers it and turns it on at once. The queue is static, so anything a builder
 * leaves in it stays inactive until the next Activate.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	private static readonly List<GameObject> _built = new List<GameObject>();

	public static void Register()
	{
		EngineHost.RegisterScene("Logos", BuildLogos);
		EngineHost.RegisterScene("MainMenu", BuildMainMenu);
		EngineHost.RegisterScene("LoadScene", BuildLoadScene);
		EngineHost.RegisterScene("DexterApartment", BuildDexterApartment);
		EngineHost.RegisterScene("Game", BuildGame);
		EngineHost.RegisterScene("CrimeScene", BuildCrimeScene);
		EngineHost.RegisterScene("Laboratory", BuildLaboratory);
		EngineHost.RegisterScene("SuspectLocation", BuildSuspectLocation);
		// The three stalk scenes share one builder.
		EngineHost.RegisterScene("StalkLocation_Club", BuildStalkLocation);
		EngineHost.RegisterScene("StalkLocation_Bank", BuildStalkLocation);
		EngineHost.RegisterScene("StalkLocation_CubanRestaurant", BuildStalkLocation);
		EngineHost.RegisterScene("KillRoom", BuildKillRoom);
		GameObject look = Create("NPCLook");
		// BuildCaseGenerator loads this suspect template as Prefabs/Suspect.
		Prefab("Prefabs/Suspect", Dress(look.AddComponent<NPCManager>(), look).gameObject);
		Art("MenuScene_01/menu_loadgame_bg", 780, 520);
		Art("MenuScene_01/helpscreen", 780, 560);
		Art("MenuScene_01/loadgame_scrollbar", 24, 250);
		Art("MenuScene_01/loadgame_scrollba_top", 24, 24);
		Art("MenuScene_01/loadgame_scrollba_down", 24, 24);
		Art("MenuScene_01/loadgame_scrollbar_button", 24, 40);
		Art("LoadingScene_01/Background01", 1024, 768);
		Art("LoadingScene_01/RedDot", 12, 12);
		Art("HUDInGame_01/protoCall", 360, 600);
		Art("PoliceLab_02/analyze_backing_nomatch", 600, 130);
		Art("PoliceLab_02/analyze_backing", 600, 130);
	}

	#region Scenes

	private static void BuildLogos()
	{
		GameObject root = Create("LogosScreenManager");
		root.AddComponent<LogosScreenManager>();
		AddBehaviour<LogosBehaviour, LogoBehaviour>(root, LogoBehaviour.Logos);
		Activate();
	}

	private static void BuildMainMenu()
	{
		GameObject root = Create("MenuSceneManager");
		root.AddComponent<MenuSceneManager>();
		AddBehaviour<MainMenu, MenuBehaviour>(root, MenuBehaviour.MainScreen);
		AddBehaviour<LoadingMenu, MenuBehaviour>(root, MenuBehaviour.Loading);
		AddBehaviour<LoadGameMenu, MenuBehaviour>(root, MenuBehaviour.LoadGame);
		AddBehaviour<OptionsMenu, MenuBehaviour>(root, MenuBehaviour.Options);
		AddBehaviour<HelpScreen, MenuBehaviour>(root, MenuBehaviour.HelpScreen);
		Activate();
	}

	private static void BuildLoadScene()
	{
		Create("LoadLevelManager").AddComponent<LoadLevelManager>();
		Activate();
	}

	#endregion

	#region Helpers

	/// <summary>
	/// The texture is named after the last path segment: MenuScene_01/helpscreen gives helpscreen,
	/// and a path with no slash keeps its whole name.
	/// </summary>
	private static void Art(string path, int width, int height)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.name = path.Substring(path.LastIndexOf('/') + 1);
		EngineHost.RegisterPrefab(path, texture);
	}

	private static GameObject Prefab(string path, GameObject go)
	{
		// Removing it from the queue keeps Activate from touching it later. A parented object was
		// never queued, so nothing is removed for it.
		_built.Remove(go);
		EngineHost.RegisterPrefab(path, go);
		go.SetActive(true);
		return go;
	}

	private static GameObject Create(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		else
		{
			// Root objects start inactive and wait in the queue for Activate; children hang under
			// a root and are not queued.
			go.SetActive(false);
			_built.Add(go);
		}
		return go;
	}

	private static T AddBehaviour<T, K>(GameObject root, K key) where T : ABehaviour<K>
	{
		// Each behaviour lives on its own child of root, named after its type.
		T behaviour = Create(typeof(T).Name, root).AddComponent<T>();
		behaviour.behaviour = key;
		return behaviour;
	}

	private static void Activate()
	{
		foreach (GameObject go in _built)
			go.SetActive(true);
		// Clearing leaves the queue empty for the next scene build.
		_built.Clear();
	}

	#endregion
}
