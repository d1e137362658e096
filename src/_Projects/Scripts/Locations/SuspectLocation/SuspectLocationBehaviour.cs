/*
 * Builds and runs the suspect-location level for the current case. AInitialize moves the case into
 * evidence collection and wires the HUD and the exit trigger. It creates one evidence object per
 * case clue and instantiates the location prefab with its lightmap and light probes. It then
 * either places the objects at random spots and saves that layout to the game model, or restores a
 * saved layout. Order matters: placements can only be read after the prefab is instantiated, and
 * random placement and saving both need the objects and placements to exist. Each found object is
 * recorded in the model, and the last one moves the case on to evidence matching.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SuspectLocationBehaviour : LocationGameBehaviour {
	/// <summary>
	/// Inspector-set record tying one location type to its prefab name, which is appended to
	/// pathParentResource, its lightmaps, of which only the first is used, and its light probes.
	/// </summary>
	[Serializable]
	public class SuspectLocationAssetGroup {
		public SuspectLocationType type;
		public string resourceName;
		public Texture2D[] lightmaps;
		public LightProbes lightprobe;
	}
	public string pathParentResource;
	public SuspectLocationAssetGroup[] suspectLocationResources;

	/// <summary>
	/// _sceneObjects holds one entry per case clue, in the same order as the saved objectsData;
	/// _objectPlacements holds the spots found under the instantiated asset.
	/// </summary>
	private SuspectLocationAsset				_assetSuspectLocation;
	private SuspectLocationObject[]				_sceneObjects;
	private SuspectLocationObjectPlacement[]	_objectPlacements;

	private Dictionary<SuspectLocationType, SuspectLocationAssetGroup> _dictSuspectLocations;

	public override void AInitialize () {
		base.AInitialize ();

		//If was in editor then generate a random case	
		if (Application.isEditor) {
			if (GameModel.Instance.currentCase == null) {
				GameModel.Instance.GenerateNewCase();			
			}
		}

		// Only arriving from the menu or the travel state switches to collecting evidence; any
		// other current state is left unchanged.
		if(GameModel.Instance.currentGameState == CaseState.Menu || GameModel.Instance.currentGameState == CaseState.GoingToSuspectLocation){

			GameModel.Instance.ChangeState(CaseState.CollectingEvidences);
		}

		// Runs when the HUD reports a found object. The count is checked after CollectNewEvidence,
		// so with totalCluesEvidences 3 the third find calls FoundAllEvidences and advances the
		// state. The object then gets exit handling through OnTriggerExit(null) and is deactivated
		// so it cannot be found again.
		hud.OnFoundEvidenceObject += delegate(SuspectLocationObject evidenceObject) {
			GameModel.Instance.CollectNewEvidence(evidenceObject);
			if(GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count>=GameModel.Instance.currentCase.totalCluesEvidences){
				hud.FoundAllEvidences();
				GameModel.Instance.ChangeState(CaseState.GoingToLaboratoryMatchEvidences);
			}else{
				hud.FoundEvidence();
			}
			hud.DisableInteractive(evidenceObject);
			evidenceObject.OnTriggerExit(null);
			evidenceObject.gameObject.SetActiveRecursively(false);
		};
		hud.EnableBehaviour (HudBehaviour.SuspectLocation);

		// Leaving through the exit trigger loads the Game scene; colliders without the Player tag
		// are ignored.
		triggerExit.onTriggerEnter += delegate(Collider collider) {
			if(collider.tag == "Player"){
				LoadLevelManager.LoadLevel("Game");
			}
		};

		// When no layout is saved, CreateSceneObjects reads the crime-scene clues, so random clues
		// are generated first if no crime-scene data exists.
		if (GameModel.Instance.crimeSceneModelData == null) {
			CreateRandomSceneClues();			
		}
		// Routes each object's enter, exit and click events to the HUD, so a nearby object becomes
		// interactive and a click opens the analyze interface.
		_sceneObjects = CreateSceneObjects ();
		for(int i = 0; i < _sceneObjects.Length; i++){
			_sceneObjects[i].OnDexterEnter += delegate(InteractiveObject interactiveObject) {
				hud.EnableInteractive(interactiveObject);
			};
			_sceneObjects[i].OnDexterExit += delegate(InteractiveObject interactiveObject) {
				hud.DisableInteractive(interactiveObject);
			};
			_sceneObjects[i].OnClick += delegate(InteractiveObject interactiveObject) {
				hud.ShowAnalyzeInterface(interactiveObject);
			};
		}
		InstantiateGraphic ();
		// Placements are searched under the newly instantiated asset, so this must follow
		// InstantiateGraphic.
		_objectPlacements = _assetSuspectLocation.parentObjectPlacement.GetComponentsInChildren<SuspectLocationObjectPlacement>();

		// On the first visit a random layout is made and saved; on later visits the saved layout
		// is restored, so positions stay the same across reloads.
		if (GameModel.Instance.suspectLocationModelData == null) {
			CreateRandomScene();
			SaveOnModel();
		} else {
			LoadSuspectLocationFromModel();
		}

		// The tutorial is delayed 2.5 seconds and checks the state again when it runs.
		ATimer.TimedFunction (2.5f, ShowTutorial);
	}

	private void ShowTutorial(){
		// Shown only while evidence is still being sought. The text names the killer of the
		// current case and is both stored as the current task and shown as an alert.
		if(GameModel.Instance.currentGameState == CaseState.CollectingEvidences 
		   || GameModel.Instance.currentGameState == CaseState.GoingToSuspectLocation){
			string					killerFirstName = GameModel.Instance.currentCase.killerFirstName;
			string					killerLastName = GameModel.Instance.currentCase.killerLastName;
			string					task = "Find evidence that ties "+killerFirstName+" "+killerLastName+" back to the crime scene. Be sure to do it before Miami Metro gets too close.";
			GameModel.Instance.SetCurrentTask(task);
			GameAlerts.ShowAlert(task);
		}
	}

	public override void AUpdate () {
		base.AUpdate ();
		// Scene objects get their per-frame update only through this loop.
		for(int i = 0; i < _sceneObjects.Length; i++){
			_sceneObjects[i].AUpdate();
		}
	}

	private void InstantiateGraphic(){
		// Dictionary.Add throws if two resource groups share a type, and the lookup below throws
		// if the case's location type has no group.
		_dictSuspectLocations = new Dictionary<SuspectLocationType, SuspectLocationAssetGroup> ();
		for(int i = 0; i < suspectLocationResources.Length; i++){
			_dictSuspectLocations.Add(suspectLocationResources[i].type, suspectLocationResources[i]);
		}

		GameObject resourceAssetSuspectLocation = (GameObject)Resources.Load (pathParentResource+_dictSuspectLocations[GameModel.Instance.currentCase.suspectLocationType].resourceName);
		// Instantiated at the prefab's own position and rotation; the prefab must carry a
		// SuspectLocationAsset component.
		_assetSuspectLocation = ((GameObject)Instantiate (resourceAssetSuspectLocation, resourceAssetSuspectLocation.transform.position, resourceAssetSuspectLocation.transform.rotation)).GetComponent<SuspectLocationAsset>();

		// Replaces all scene lightmaps with a single entry whose far lightmap is the group's first
		// texture, so each group needs at least one lightmap.
		LightmapData[] lightmapsData = new LightmapData[1];
		lightmapsData [0] = new LightmapData ();
		lightmapsData [0].lightmapFar = _dictSuspectLocations [GameModel.Instance.currentCase.suspectLocationType].lightmaps [0];
		LightmapSettings.lightmaps = lightmapsData;
		LightmapSettings.lightProbes = _dictSuspectLocations [GameModel.Instance.currentCase.suspectLocationType].lightprobe;

		// Dexter is moved to the asset's start transform before the Dexter camera's start rotation
		// is set.
		dexter.transform.position = _assetSuspectLocation.transfStartDexter.position;
		dexter.transform.rotation = _assetSuspectLocation.transfStartDexter.rotation;
		((CameraDexterBehaviour)CameraManager.Instance.GetBehaviour (CameraBehaviours.Dexter)).SetStartRotation ();
		
		// The exit trigger is moved through its parent, so the whole exit object follows the
		// asset's exit transform.
		triggerExit.transform.parent.position = _assetSuspectLocation.transfExit.position;
		triggerExit.transform.parent.rotation = _assetSuspectLocation.transfExit.rotation;	
	}

	private SuspectLocationObject[] CreateSceneObjects(){
		// Returns totalCluesEvidences instantiated objects, in the order of the paths collected in
		// listSelectedObjects.
		List<string> listSelectedObjects = new List<string> ();

		// With no saved layout, fresh prefabs are chosen by matching each crime-scene clue's
		// accepted evidence type.
		if (GameModel.Instance.suspectLocationModelData == null) {
			List<string> listAllObjects = new List<string> ();
			
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_2by4");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_22Caliber");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_44Caliber");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_BaseballBatt");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Blunt_Brick");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_BrassKnukcles");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_BrokenGlass");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_BrokenPlate");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_ButterflyKnife");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Cane");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Dagger");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_DiversKnife");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_DressShoes");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Generic9mm");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Glock9mm");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Hammer");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Heels");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_HuntingKnife");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_HuntingRifle");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_JimBowie");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Multitool");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_PumpAction");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Revolver");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Sandals");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Scalpel");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Shiv");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Shotgun12Gauge");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_SniperRifle");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_SnowGlobe");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_StraightRazor");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_SurvivalKnife");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_SwitchBlade");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Tec9");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_TennisShoe");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_Uzi");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_WoodCarvingKnife");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_WorkBoots");
			listAllObjects.Add ("Prefabs/SceneSuspectLocation/objects/suspectLocationObject_XactoBlade");

			// Each listed prefab is loaded to read its accepted evidence type and sorted into the
			// knife, blunt or shoe path list; prefabs of any other type go into none of them.
			List<string> listResourcesOfKnife = new List<string> ();
			for(int i = 0; i < listAllObjects.Count; i++){
				if(((GameObject)Resources.Load(listAllObjects[i])).GetComponent<SuspectLocationObject>().acceptedEvidenceType == AcceptedEvidence.Weapon_Knife){
					listResourcesOfKnife.Add (listAllObjects[i]);
				}
			}

			List<string> listResourcesOfBlunt = new List<string> ();
			for(int i = 0; i < listAllObjects.Count; i++){
				if(((GameObject)Resources.Load(listAllObjects[i])).GetComponent<SuspectLocationObject>().acceptedEvidenceType == AcceptedEvidence.Weapon_Blunt){
					listResourcesOfBlunt.Add (listAllObjects[i]);
				}
			}

			List<string> listResourcesOfShoes = new List<string> ();
			for(int i = 0; i < listAllObjects.Count; i++){
				if(((GameObject)Resources.Load(listAllObjects[i])).GetComponent<SuspectLocationObject>().acceptedEvidenceType == AcceptedEvidence.Shoe){
					listResourcesOfShoes.Add (listAllObjects[i]);
				}
			}

			// For each clue, a random path is taken from the list for its type and then removed,
			// so no prefab repeats within a case. Clues Shoe then Weapon_Knife give one shoe path
			// followed by one knife path. The integer Range excludes its upper bound, so the index
			// stays inside a non-empty list.
			for(int i = 0; i < GameModel.Instance.currentCase.totalCluesEvidences; i++){
				String resourceName = String.Empty;

					if (GameModel.Instance.crimeSceneModelData.listCollectedClues[i].acceptedEvidence == AcceptedEvidence.Weapon_Knife) {
						resourceName = listResourcesOfKnife [UnityEngine.Random.Range (0, listResourcesOfKnife.Count)];
						listSelectedObjects.Add (resourceName);
						listResourcesOfKnife.Remove (resourceName);
					}

					if (GameModel.Instance.crimeSceneModelData.listCollectedClues[i].acceptedEvidence == AcceptedEvidence.Weapon_Blunt) {
						resourceName = listResourcesOfBlunt [UnityEngine.Random.Range (0, listResourcesOfBlunt.Count)];
						listSelectedObjects.Add (resourceName);
						listResourcesOfBlunt.Remove (resourceName);
					}
					
					if(GameModel.Instance.crimeSceneModelData.listCollectedClues[i].acceptedEvidence == AcceptedEvidence.Shoe){
						resourceName = listResourcesOfShoes[UnityEngine.Random.Range(0, listResourcesOfShoes.Count)];
						listSelectedObjects.Add (resourceName);
						listResourcesOfShoes.Remove (resourceName);
					}
			}

		} else {
			// Reuses the stored resource names in saved order, which is the order SaveOnModel
			// wrote them.
			for(int i = 0; i < GameModel.Instance.currentCase.totalCluesEvidences; i++){
				listSelectedObjects.Add (GameModel.Instance.suspectLocationModelData.objectsData[i].sceneObject.resourceName);
			}
		}

		SuspectLocationObject[] sceneObjects = new SuspectLocationObject[GameModel.Instance.currentCase.totalCluesEvidences];
		for (int i = 0; i < sceneObjects.Length; i++) {
			GameObject resourceObject = (GameObject)Resources.Load (listSelectedObjects[i]);
			sceneObjects[i] = ((GameObject)Instantiate (resourceObject)).GetComponent<SuspectLocationObject>();
			sceneObjects[i].AInitialize();
			// Stores the path on the object, so the saved snapshot carries it back through
			// sceneObject.resourceName on the next load.
			sceneObjects[i].SetResourceName(listSelectedObjects[i]);
		}
		return sceneObjects;
	}

	/// <summary>
	/// Fills a new crime scene with totalCluesEvidences clues, each with a random type and a random
	/// accepted evidence. Each value is drawn from 0 to the enum's member count minus one, then the
	/// crime scene is stored in the model.
	/// </summary>
	private void CreateRandomSceneClues(){
		CrimeSceneModelData		crimeSceneModelData = new CrimeSceneModelData();

		for (int i = 0; i < GameModel.Instance.currentCase.totalCluesEvidences; i++){
			Clue					clue = new Clue((ClueType)UnityEngine.Random.Range (0, Enum.GetNames (typeof(ClueType)).Length));
			clue.acceptedEvidence = (AcceptedEvidence)UnityEngine.Random.Range (0, Enum.GetNames (typeof(AcceptedEvidence)).Length);
			clue.SetClue();
			crimeSceneModelData.CollectClue (clue);
		}
		GameModel.Instance.SetCrimeScene (crimeSceneModelData);
	}

	private void CreateRandomScene(){
		// Copies the placements into a list and gives each object a random one, removing it so no
		// two objects share a spot; there must be at least as many placements as objects.
		List<SuspectLocationObjectPlacement> listPlacements = new List<SuspectLocationObjectPlacement> ();
		for (int i = 0; i < _objectPlacements.Length; i++) {
			listPlacements.Add(_objectPlacements[i]);
		}

		for (int i = 0; i < _sceneObjects.Length; i++) {
			SuspectLocationObject 				objectScene = _sceneObjects[i];
			SuspectLocationObjectPlacement		placement = listPlacements[UnityEngine.Random.Range(0, listPlacements.Count)];
			objectScene.SetPlacement(placement);
			listPlacements.Remove(placement);
		}
	}

	/// <summary>
	/// Snapshots each object's placement position, Euler angles and scale into model data. The
	/// entries are indexed like _sceneObjects, so CreateSceneObjects can read the names back by
	/// index.
	/// </summary>
	private void SaveOnModel(){
		SuspectLocationModelData	suspectLocationModelData = new SuspectLocationModelData ();
		suspectLocationModelData.objectsData = new SuspectLocationObjectModelData[_sceneObjects.Length];
		for (int i = 0; i < _sceneObjects.Length; i++) {
			suspectLocationModelData.objectsData[i] = new SuspectLocationObjectModelData(_sceneObjects[i], _sceneObjects[i].placement.transform.position, _sceneObjects[i].placement.transform.eulerAngles, _sceneObjects[i].placement.transform.localScale);
		}
		GameModel.Instance.SetSuspectLocationScene (suspectLocationModelData);
	}

	/// <summary>
	/// Matches saved entries to live objects by objectType, which must be unique among them because
	/// Dictionary.Add throws on duplicates. It applies the saved transform and hides any object
	/// whose type is already in the collected evidence list, so collected evidence stays gone.
	/// </summary>
	private void LoadSuspectLocationFromModel(){
		SuspectLocationModelData					suspectLocationModelData = GameModel.Instance.suspectLocationModelData;
		Dictionary<SuspectLocationObjectType, SuspectLocationObject>	dictObjectScene = new Dictionary<SuspectLocationObjectType, SuspectLocationObject> ();
		for (int i = 0; i < _sceneObjects.Length; i++) {
			dictObjectScene.Add(_sceneObjects[i].objectType, _sceneObjects[i]);
		}


		for (int i = 0; i < suspectLocationModelData.objectsData.Length; i++) {
			dictObjectScene[suspectLocationModelData.objectsData[i].sceneObject.objectType].LoadObjectData(suspectLocationModelData.objectsData[i]);

			for (int j = 0; j < GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count; j++) {
				if(suspectLocationModelData.objectsData[i].sceneObject.objectType == GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[j].objectType){
					dictObjectScene[suspectLocationModelData.objectsData[i].sceneObject.objectType].gameObject.SetActiveRecursively(false);

				}
			}
		}
	}
}
