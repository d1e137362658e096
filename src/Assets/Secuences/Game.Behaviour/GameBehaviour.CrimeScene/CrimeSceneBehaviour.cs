/*
 * Builds and runs the crime-scene level. AInitialize makes sure a case exists and moves it into
 * clue collection. It then wires the HUD, the exit trigger and each scene object's events, and
 * builds the scene in a fixed order. The scene objects are created first. InstantiateAmbient then
 * spawns the location prefab and sets _assetCrimeScene, and only after that can the cop and object
 * placements be read from it. On the first visit the objects get random placements and the layout
 * is saved into GameModel; on later visits the saved data is applied instead, so the scene comes
 * back the same. AUpdate passes each frame on to every scene object.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrimeSceneBehaviour : LocationGameBehaviour 
{
	[System.Serializable]
	public class CrimeSceneAssetGroup
	{
		public CrimeSceneType type;
		public string resourceName;

		public Texture2D[] lightmaps;
		public LightProbes lightprobe;
	}

	[System.Serializable]
	public class NPCCopsResources
	{
		public NPCCopType copType;
		public string resourceName;
	}

	public string pathParentResource;
	public CrimeSceneAssetGroup[] crimeSceneResources;
	public string pathParentCopResource;
	public NPCCopsResources[] copResources;

	public Clue[] clues;

	CrimeSceneAsset _assetCrimeScene;
	CrimeSceneObject[] _sceneObjects;
	CrimeSceneObjectPlacement[] _objectPlacements;
	CrimeSceneCopPlacement[] _copsPlacement;
	Dictionary<CrimeSceneType, CrimeSceneAssetGroup> _dictCrimeScenes;
	

	public override void AInitialize ()
	{
		base.AInitialize ();

		// Every later step reads currentCase, so one is generated if none exists yet.
		if (GameModel.Instance.currentCase == null)
		{
			GameModel.Instance.GenerateNewCase();
		}

		// Only the None and GoingToCrimeScene states move to CollectingClues; a later state, such
		// as after all clues were found, is left alone.
		if (GameModel.Instance.currentGameState == CaseState.None || GameModel.Instance.currentGameState == CaseState.GoingToCrimeScene)
			GameModel.Instance.ChangeState(CaseState.CollectingClues);


		//HUD
		hud.OnFoundClue += (clue) => 
		{
			GameModel.Instance.CollectNewClue(clue);

			// The case ends once the collected count reaches totalCluesEvidences. With 3 clues,
			// the third find calls FoundAllClues and changes state; the first two only call
			// FoundClue.
			if (GameModel.Instance.crimeSceneModelData.listCollectedClues.Count >= GameModel.Instance.currentCase.totalCluesEvidences)
			{
				hud.FoundAllClues();

				GameModel.Instance.ChangeState(CaseState.GoingToLaboratoryAnalyzeClues);
			}
			else
			{
				hud.FoundClue();	
			}
		};

		//HUD
		hud.EnableBehaviour (HudBehaviour.CrimeScene);
		

		//Trigger exit
		triggerExit.onTriggerEnter += (collider) => 
		{
			// Only a collider tagged "Player" leaves the level; any other collider entering the
			// exit trigger is ignored.
			if (collider.tag == "Player")
			{
				LoadLevelManager.LoadLevel("Game");
			}
		};

		//Create Scene Object
		_sceneObjects = CreateSceneObjects();

		//Register object events
		for (int i = 0; i < _sceneObjects.Length; i++) 
		{
			_sceneObjects[i].OnDexterEnter += (interactiveObject) => 
			{
				hud.EnableInteractive(interactiveObject);
			};

			_sceneObjects[i].OnDexterExit += (interactiveObject) => 
			{
				hud.DisableInteractive(interactiveObject);
			};

			_sceneObjects[i].OnClick += (interactiveObject) => 
			{
				hud.ShowAnalyzeInterface(interactiveObject);
			};
		}

		//Instantiate crime scene
		InstantiateAmbient();

		// This has to come after InstantiateAmbient, because _assetCrimeScene is only set there.
		_copsPlacement = _assetCrimeScene.parentCopsPlacement.GetComponentsInChildren<CrimeSceneCopPlacement>();
		//Instantiate cops
		InstantiateCops();

		//Create objects
		_objectPlacements = _assetCrimeScene.parentObjectPlacement.GetComponentsInChildren<CrimeSceneObjectPlacement>();

		// A null crimeSceneModelData marks the first visit to this case's scene.
		if (GameModel.Instance.crimeSceneModelData == null)
		{
			//Random creation
			CreateRandomScene();
			
			//Save
			SaveOnModel();
		}
		else
		{
			//Model data creation
			LoadCrimeSceneFromModel();
		}

		// CheckTutorial runs 2.5 seconds later and checks the state again at that point.
		ATimer.TimedFunction(2.5f, CheckTutorial);
	}

	private void CheckTutorial() {

		if (GameModel.Instance.currentGameState == CaseState.CollectingClues || GameModel.Instance.currentGameState == CaseState.GoingToCrimeScene)
		{			
			GameModel.Instance.SetCurrentTask("Search the crime scene for clues. Only the proper forensic technique will yield useable evidence for each clue you investigate. Find " + GameModel.Instance.currentCase.totalCluesEvidences + " clue(s) to analyze at Miami Metro.");
			GameAlerts.ShowAlert("This killer left behind a lot of clues. Now you just have to find them.");
		}
	}

	public override void AUpdate ()
	{
		base.AUpdate ();

		for (int i = 0; i < _sceneObjects.Length; i++) 
		{
			_sceneObjects[i].AUpdate();	
		}
	}

	private void InstantiateAmbient ()
	{
		//Create Dictionary
		_dictCrimeScenes = new Dictionary<CrimeSceneType, CrimeSceneAssetGroup>();

		for (int i = 0; i < crimeSceneResources.Length; i++) 
		{
			// Dictionary.Add throws if two entries share a CrimeSceneType, and the lookup below
			// throws if the case's location type has no entry.
			_dictCrimeScenes.Add(crimeSceneResources[i].type, crimeSceneResources[i]);
		}

		GameObject resourceCrimeScene = (GameObject)Resources.Load(pathParentResource + _dictCrimeScenes[GameModel.Instance.currentCase.crimeSceneLocationType].resourceName);
		GameObject go = (GameObject)GameObject.Instantiate(resourceCrimeScene, resourceCrimeScene.transform.position, resourceCrimeScene.transform.rotation);
		_assetCrimeScene = go.GetComponent<CrimeSceneAsset>();


		// Only one lightmap is used: the group's first texture, set as lightmapFar. It replaces
		// whatever LightmapSettings held before.
		LightmapData[] lightmaps = new LightmapData[1]{ new LightmapData() };
		lightmaps [0].lightmapFar = _dictCrimeScenes [GameModel.Instance.currentCase.crimeSceneLocationType].lightmaps [0];
		LightmapSettings.lightmaps = lightmaps;

		LightmapSettings.lightProbes = _dictCrimeScenes[GameModel.Instance.currentCase.crimeSceneLocationType].lightprobe;

		//Set Dexter at start
		dexter.transform.position = _assetCrimeScene.transfStartDexter.position;
		dexter.transform.rotation = _assetCrimeScene.transfStartDexter.rotation;
		//Set rotation camera
		CameraDexterBehaviour c = (CameraDexterBehaviour) cameraManager.GetBehaviour(CameraBehaviours.Dexter);
		// This runs after Dexter has been moved to the start transform, so the camera starts from
		// his new pose.
		c.SetStartRotation();
		//Set exit trigger object to go
		triggerExit.transform.parent.position = _assetCrimeScene.transfExit.position;
		// The trigger's parent is moved, so the whole exit object goes to the asset's exit
		// transform.
		triggerExit.transform.parent.rotation = _assetCrimeScene.transfExit.rotation;
	}

	private void InstantiateCops ()
	{
		//Create Dictionary
		Dictionary<NPCCopType, string> dictCops = new Dictionary<NPCCopType, string>();
		for (int i = 0; i < copResources.Length; i++) 
		{
			dictCops.Add(copResources[i].copType, copResources[i].resourceName);
		}

		// Holds the indices of free cop placements. Each cop takes a random one and removes it, so
		// no two cops share a spot; there must be at least as many placements as cops.
		List<int> placementComparer = new List<int>();
		for (int i = 0; i < _copsPlacement.Length; i++) 
		{
			placementComparer.Add(i);
		}


		//Random creation
		for (int i = 0; i < GameModel.Instance.currentCase.listOfCops.Count; i++) 
		{
			GameObject resourceCop = (GameObject)Resources.Load (pathParentCopResource + dictCops [GameModel.Instance.currentCase.listOfCops [i]]);

			int newPosIndex = placementComparer[Random.Range(0, placementComparer.Count)];
			// List.Remove removes by value, which is fine here because every index appears only
			// once.
			placementComparer.Remove(newPosIndex);			

			NPCCop cop = ((GameObject)GameObject.Instantiate (resourceCop, _copsPlacement[newPosIndex].transform.position, _copsPlacement[newPosIndex].transform.rotation)).GetComponent<NPCCop> ();
			cop.AInitialize(hud, dexter);
		}
	}

	private CrimeSceneObject[] CreateSceneObjects ()
	{
		List<string> lsResourceObjects = new List<string> ();

		// On the first visit the dead body always comes first, followed by totalCluesEvidences-1
		// distinct picks from three generics. Random.Range on ints excludes its max, so the
		// splatter variants run 1 to 20 and the footprint variants 1 to 15. For example, 3 clues
		// gives the body plus 2 of the 3 generics.
		if (GameModel.Instance.crimeSceneModelData == null)
		{
			lsResourceObjects.Add ("Prefabs/SceneCrimeScene/Objects/crimeObject_deadBody");

			List<string> generics = new List<string> ();
			generics.Add ("Prefabs/SceneCrimeScene/Objects/crimeObject_bloodSplatter_" + Random.Range(1, 21));
			generics.Add ("Prefabs/SceneCrimeScene/Objects/crimeObject_gunshot");
			generics.Add ("Prefabs/SceneCrimeScene/Objects/crimeObject_footprint_" + Random.Range(1, 16));
			
			for (int i = 0; i < GameModel.Instance.currentCase.totalCluesEvidences-1; i++) 
			{
				int randomObject = Random.Range(0, generics.Count);
				lsResourceObjects.Add (generics [randomObject]);
				// The pick is removed so that no generic is chosen twice.
				generics.Remove(generics[randomObject]);
			}
		}
		else
		{
			// On later visits the resource names come from the saved objectsData, in the order
			// SaveOnModel stored them.
			for (int i = 0; i < GameModel.Instance.currentCase.totalCluesEvidences; i++) 
			{
				lsResourceObjects.Add (GameModel.Instance.crimeSceneModelData.objectsData[i].resourceObjectName);
			}
		}

		//Get resources
		GameObject[] goObjects = new GameObject[GameModel.Instance.currentCase.totalCluesEvidences];
		// Both arrays are sized by totalCluesEvidences, so lsResourceObjects must hold at least
		// that many names.
		for (int i = 0; i < goObjects.Length; i++) 
		{
			goObjects[i] = (GameObject)Resources.Load(lsResourceObjects[i]);
		}

		//Instantiate
		CrimeSceneObject[] goSceneObjects = new CrimeSceneObject[GameModel.Instance.currentCase.totalCluesEvidences];
		for (int i = 0; i < goSceneObjects.Length; i++) 
		{
			goSceneObjects[i] = ((GameObject)GameObject.Instantiate(goObjects[i])).GetComponent<CrimeSceneObject>();
			goSceneObjects[i].AInitialize();
			// The resource name is kept on the object so SaveOnModel can store it.
			goSceneObjects[i].SetResourceName(lsResourceObjects[i]);
		}

		return goSceneObjects;
	}

	private void CreateRandomScene ()
	{
		// Each object gets a random placement from those whose objectType matches its own.
		for (int i = 0; i < _sceneObjects.Length; i++) 
		{
			CrimeSceneObject so = _sceneObjects[i];
		
			//Placement
			List<CrimeSceneObjectPlacement> lsComparer = new List<CrimeSceneObjectPlacement>();
			for (int k = 0; k < _objectPlacements.Length; k++) 
			{
				if (so.objectType == _objectPlacements[k].objectType)
				{
					lsComparer.Add(_objectPlacements[k]);
				}
			}

			if (lsComparer.Count == 0)
			{
                // When the list is empty the error is logged, but Random.Range(0, 0) returns 0, so
                // the indexing below still throws.
                Debug.LogError("Need placements to clue: " + so.objectType);
			}

			CrimeSceneObjectPlacement placement = lsComparer[Random.Range(0, lsComparer.Count)];
			so.SetPlacement(placement);

			// The clue is set before PlaceClue attaches it to the object.
			so.placedClue.SetClue();

			//Assign Clue
			so.PlaceClue(so.placedClue);
		}
	}

	private void SaveOnModel ()
	{
		CrimeSceneModelData p = new CrimeSceneModelData();

		p.objectsData = new CrimeSceneObjectModelData[_sceneObjects.Length];

		for (int i = 0; i < p.objectsData.Length; i++) 
		{
			// Stores the type, resource name, placement position, euler angles, local scale and
			// clue, in _sceneObjects order.
			p.objectsData[i] = new CrimeSceneObjectModelData(_sceneObjects[i].objectType, _sceneObjects[i].resourceName, _sceneObjects[i].placement.transform.position, _sceneObjects[i].placement.transform.eulerAngles, _sceneObjects[i].placement.transform.localScale, _sceneObjects[i].placedClue);
		}

		GameModel.Instance.SetCrimeScene (p);
	}

	private void LoadCrimeSceneFromModel ()
	{
		CrimeSceneModelData p = GameModel.Instance.crimeSceneModelData;

		// Saved entries are matched to objects by objectType; Add throws if two objects share a
		// type.
		Dictionary<CrimeSceneObjectType, CrimeSceneObject> dictObjects = new Dictionary<CrimeSceneObjectType, CrimeSceneObject>();
		for (int i = 0; i < _sceneObjects.Length; i++) 
		{
			dictObjects.Add(_sceneObjects[i].objectType, _sceneObjects[i]);
		}

		for (int i = 0; i < p.objectsData.Length; i++) 
		{
			dictObjects[p.objectsData[i].sceneObjectType].LoadObjectData(p.objectsData[i]);
		}
	}
}
