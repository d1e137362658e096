/*
 * Persists game progress and settings in Unity PlayerPrefs, using flat string keys that the
 * readers here rebuild into objects. Simple counters, difficulty, treasure IDs, sound volumes and
 * display or control options each sit under a fixed key. A procedural case is spread across many
 * keys that share the prefix "CASEID_<id>_". SaveCase collects those values from a Case and from
 * GameModel.Instance, and LoadCaseData reads them back into GameModel.Instance by way of
 * GetCaseData. Save and load must use identical key strings, so a key renamed on one side must be
 * renamed on the other. Missing keys read as 0, 0f or an empty string.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

public class GameModelPlayerPrefs{
	
	public const int MAX_NUMBER_OF_UNLOCKED_CARS = 5; 
	
	/// <summary>
	/// Every member is static, so an instance holds no state and the constructor has nothing to set
	/// up.
	/// </summary>
	public GameModelPlayerPrefs ()
	{
	}
	
	/// <summary>
	/// Returns the stored count of unlocked weapons, treating a player with no saved value as
	/// having one weapon unlocked.
	/// </summary>
	public static int GetNumberOfUnlockedWeapons ()
	{
		// The first read writes the default of 1 and flushes it, so the key exists on every later
		// read and GetInt never falls back to its own 0 default.
		if (!PlayerPrefs.HasKey ("UNLOCKED_WEAPONS")) {
			PlayerPrefs.SetInt ("UNLOCKED_WEAPONS", 1);
			PlayerPrefs.Save ();
			
			return 1;
		}
		
		return PlayerPrefs.GetInt ("UNLOCKED_WEAPONS");

	}

	/// <summary>
	/// Overwrites the count with no range check and flushes at once, so the value survives even if
	/// the app exits without a normal quit.
	/// </summary>
	public static void SetNumberOfUnlockedWeapons (int number)
	{
		PlayerPrefs.SetInt ("UNLOCKED_WEAPONS", number);
		PlayerPrefs.Save ();
	}
	
	//Total of all cases ever finished
	public static int GerNumberOfFinishedCases ()
	{
		// A missing key is seeded with 0 and flushed, the same way the weapon counter is seeded
		// with 1.
		if (!PlayerPrefs.HasKey ("FINISHED_CASES")) {
			PlayerPrefs.SetInt ("FINISHED_CASES", 0);
			PlayerPrefs.Save ();
			
			return 0;
		}
		
		return PlayerPrefs.GetInt ("FINISHED_CASES");
	}

	/// <summary>
	/// Replaces the total outright; callers that want to add one must read the current value first
	/// and pass the sum.
	/// </summary>
	public static void SetNumberOfFinishedCases (int number)
	{
		PlayerPrefs.SetInt ("FINISHED_CASES", number);
		PlayerPrefs.Save ();
	}
	
	
	/////////PROCEDURAL CASES
	
	public static int GenerateNewCaseNumber ()
	{
		// Hands out sequential case IDs from a single counter key that holds the last ID issued.
		// The first call stores and returns 0, the next returns 1, and so on.
		int caseID;
		if (!PlayerPrefs.HasKey ("TOTAL_NUMBER_OF_CASES")) {
			caseID = 0;	
		} else {
			caseID = PlayerPrefs.GetInt ("TOTAL_NUMBER_OF_CASES") + 1;
		}
			
		// The new ID is written and flushed before it is returned, so two successive calls never
		// get the same number.
		PlayerPrefs.SetInt("TOTAL_NUMBER_OF_CASES", caseID);
		PlayerPrefs.Save();
		
		return caseID;
	}
	
	
	/// <summary>
	/// Turns the last issued ID into a count of cases. With no counter the result is 0.
	/// </summary>
	public static int GetTotalOfSavedCases ()
	{
		if (!PlayerPrefs.HasKey ("TOTAL_NUMBER_OF_CASES")) {
			return 0;	
		}
		
		// Because the key holds the last ID and IDs start at 0, adding one gives the count: after
		// IDs 0, 1 and 2 have been issued the key holds 2 and this returns 3.
		return PlayerPrefs.GetInt ("TOTAL_NUMBER_OF_CASES") + 1;
	}
	
	/// <summary>
	/// Stores a Vector3 as three float keys, since PlayerPrefs has no vector type. It does not
	/// flush; SaveCase calls PlayerPrefs.Save once after all its writes.
	/// </summary>
	private static void SaveVector3 (string vectorID, Vector3 vector)
	{
		float vectX = vector.x;
		float vectY = vector.y;
		float vectZ = vector.z;
		
		// The component letter is appended to the caller's ID, so "CASEID_4_STALK_ENTRANCE"
		// becomes "CASEID_4_STALK_ENTRANCE_X", "_Y" and "_Z".
		string vectorX = vectorID + "_X";
		string vectorY = vectorID + "_Y";
		string vectorZ = vectorID + "_Z";
		
		PlayerPrefs.SetFloat (vectorX, vectX);
		PlayerPrefs.SetFloat (vectorY, vectY);
		PlayerPrefs.SetFloat (vectorZ, vectZ);
	}
	
	/// <summary>
	/// Reads back a vector saved by SaveVector3 under the same ID. Components that were never
	/// written come back as 0, so an unknown ID yields Vector3.zero with no error.
	/// </summary>
	private static Vector3 GetVector3 (string vectorID)
	{
		string vectorX = vectorID + "_X";
		string vectorY = vectorID + "_Y";
		string vectorZ = vectorID + "_Z";
		
		float vectX = PlayerPrefs.GetFloat (vectorX);
		float vectY = PlayerPrefs.GetFloat (vectorY);
		float vectZ = PlayerPrefs.GetFloat (vectorZ);
		
		return new Vector3(vectX, vectY, vectZ);
	}
	
	/// <summary>
	/// Writes one case and the current GameModel progress under the case's key prefix, then flushes
	/// everything in a single Save call. The crime scene, suspect location and stalk sections are
	/// written only when their GameModel data is non-null, and LoadCaseData restores each section
	/// only if its count key is present.
	/// </summary>
	public static void SaveCase (Case currentCase)
	{
		// Every key for this case starts with this prefix; for caseID 7 the location type is
		// stored as "CASEID_7_CRIME_SCENE_LOCATION".
		string caseIDKey = "CASEID_" + currentCase.caseID.ToString () + "_";
		
		// Enum values are stored as their underlying ints, and GetCaseData casts them back.
		// Reordering or renumbering these enums changes what older saves decode to.
		PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_LOCATION", (int)currentCase.crimeSceneLocationType);
		PlayerPrefs.SetInt (caseIDKey + "SUSPECT_SCENE_LOCATION", (int)currentCase.suspectLocationType);
		PlayerPrefs.SetInt (caseIDKey + "KILL_ROOM_LOCATION", (int)currentCase.killRoomType);
		PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION", (int)currentCase.stalkLocationType);
		
		PlayerPrefs.SetFloat (caseIDKey + "DIFFICULTY", currentCase.difficulty);
		
		PlayerPrefs.SetString (caseIDKey + "KILLER_FIRST_NAME", currentCase.killerFirstName);
		PlayerPrefs.SetString (caseIDKey + "KILLER_LAST_NAME", currentCase.killerLastName);
		
		// The killer's appearance is stored field by field, and killerBody must be non-null here.
		PlayerPrefs.SetInt (caseIDKey + "KILLER_BODY_GENDER", (int)currentCase.killerBody.gender);
		PlayerPrefs.SetInt (caseIDKey + "KILLER_BODY_HEAD", currentCase.killerBody.head);
		PlayerPrefs.SetInt (caseIDKey + "KILLER_BODY_HAIR", currentCase.killerBody.hair);
		PlayerPrefs.SetInt (caseIDKey + "KILLER_BODY_PANTS", currentCase.killerBody.pants);
		PlayerPrefs.SetInt (caseIDKey + "KILLER_BODY_SHIRT", currentCase.killerBody.shirt);
		PlayerPrefs.SetInt (caseIDKey + "KILLER_BODY_SHOES", currentCase.killerBody.shoes);
		
		PlayerPrefs.SetInt (caseIDKey + "NUMBER_OF_GUARDS", currentCase.numberOfGuards);
		
		PlayerPrefs.SetInt (caseIDKey + "TOTAL_CLUES_EVIDENCES", currentCase.totalCluesEvidences);
		
		// listOfCops must have at least one entry, or the indexer throws. Only the first two
		// entries are stored; a third or later one is dropped.
		PlayerPrefs.SetInt (caseIDKey + "COPTYPE_0", (int)currentCase.listOfCops[0]);
		if (currentCase.listOfCops.Count > 1) {
			PlayerPrefs.SetInt (caseIDKey + "COPTYPE_1", (int)currentCase.listOfCops[1]);
		}
		
		// Entrance positions and rotations go through SaveVector3, each taking three keys with _X,
		// _Y and _Z suffixes.
		SaveVector3 (caseIDKey + "CRIME_SCENE_ENTRANCE", currentCase.crimeSceneEntranceLocation);
		SaveVector3 (caseIDKey + "STALK_ENTRANCE", currentCase.stalkEntranceLocation);
		SaveVector3 (caseIDKey + "CRIME_SCENE_ENTRANCE_ROTATION", currentCase.crimeSceneEntranceRotation);
		SaveVector3 (caseIDKey + "STALK_ENTRANCE_ROTATION", currentCase.stalkEntranceRotation);
		
		// The timestamp is written with DateTime.ToString under the current culture, so its text
		// format depends on the device's locale settings.
		PlayerPrefs.SetString (caseIDKey + "DATE_TIME", System.DateTime.Now.ToString ());
		
		// Bools are stored as 1 or 0, and the loaders treat only exactly 1 as true.
		PlayerPrefs.SetInt (caseIDKey + "FINISHED", (currentCase.caseFinished) ? 1 : 0);
		
		// State and location come from GameModel rather than from currentCase, so they capture
		// where the player is at the moment of saving.
		PlayerPrefs.SetInt (caseIDKey + "CURRENT_STATE", (int)GameModel.Instance.currentGameState);
		PlayerPrefs.SetInt (caseIDKey + "CURRENT_LOCATION", (int)GameModel.Instance.currentGameLocation);
		
		// The car's position and rotation are written as separate float keys instead of through
		// SaveVector3. LoadCaseData reads the same CAR_POS_ and CAR_ROT_ keys by hand.
		PlayerPrefs.SetFloat (caseIDKey + "CAR_POS_X", GameModel.Instance.currentCarPosition.x);
		PlayerPrefs.SetFloat (caseIDKey + "CAR_POS_Y", GameModel.Instance.currentCarPosition.y);
		PlayerPrefs.SetFloat (caseIDKey + "CAR_POS_Z", GameModel.Instance.currentCarPosition.z);
		PlayerPrefs.SetFloat (caseIDKey + "CAR_ROT_X", GameModel.Instance.currentCarRotation.x);
		PlayerPrefs.SetFloat (caseIDKey + "CAR_ROT_Y", GameModel.Instance.currentCarRotation.y);
		PlayerPrefs.SetFloat (caseIDKey + "CAR_ROT_Z", GameModel.Instance.currentCarRotation.z);
		
		PlayerPrefs.SetInt (caseIDKey + "PERFECT_KILL", (currentCase.perfectKill) ? 1 : 0);
		PlayerPrefs.SetInt (caseIDKey + "PERFECT_CRIME_SCENE", (currentCase.perfectCrimeScene) ? 1 : 0);
		PlayerPrefs.SetInt (caseIDKey + "PERFECT_DRIVING", (currentCase.perfectDriving) ? 1 : 0);
		PlayerPrefs.SetInt (caseIDKey + "PERFECT_STALK", (currentCase.perfectStalk) ? 1 : 0);
		PlayerPrefs.SetInt (caseIDKey + "PERFECT_SUSPECT", (currentCase.perfectSuspectLocation) ? 1 : 0);
		
		// Records the active scene's name, which GetCaseData returns as lastLoadedLevel.
		PlayerPrefs.SetString (caseIDKey + "LAST_LOADED_SCENE", Application.loadedLevelName);
		
			//Save CrimeScene
		if (GameModel.Instance.crimeSceneModelData != null) {
			
			// The object count key is written only when objectsData exists. LoadCaseData uses the
			// presence of this key to decide whether to rebuild the crime scene at all, collected
			// clues included.
			if (GameModel.Instance.crimeSceneModelData.objectsData != null) {
				PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_OBJECTS_NUMBER", GameModel.Instance.crimeSceneModelData.objectsData.Length);
				// Each object's fields are suffixed with its array index, so object 0's type is
				// "CASEID_7_CRIME_SCENE_OBJECT_TYPE_0"; the loader walks the same indices.
				for (int i = 0; i < GameModel.Instance.crimeSceneModelData.objectsData.Length; i++) {
					PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_OBJECT_TYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.objectsData[i].sceneObjectType);
					PlayerPrefs.SetString (caseIDKey + "CRIME_SCENE_OBJECT_RESOURCENAME_" + i.ToString (), GameModel.Instance.crimeSceneModelData.objectsData[i].resourceObjectName);
					SaveVector3 (caseIDKey + "CRIME_SCENE_OBJECT_POSITION_" + i.ToString (), GameModel.Instance.crimeSceneModelData.objectsData[i].objectPosition);
					SaveVector3 (caseIDKey + "CRIME_SCENE_OBJECT_ROTATION_" + i.ToString (), GameModel.Instance.crimeSceneModelData.objectsData[i].objectRotation);
					SaveVector3 (caseIDKey + "CRIME_SCENE_OBJECT_SCALE_" + i.ToString (), GameModel.Instance.crimeSceneModelData.objectsData[i].objectScale);
					
					// Every object must carry a non-null placedClue, since its fields are read
					// unconditionally.
					PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_TYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.objectsData[i].placedClue.type);
					PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_GROUPTYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.objectsData[i].placedClue.groupType);
					PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_ACTION_TYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.objectsData[i].placedClue.actionType);
					PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_ANALYSE_TEXT_TYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.objectsData[i].placedClue.analyseTextType);
					PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_ACCEPTED_EVIDENCE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.objectsData[i].placedClue.acceptedEvidence);
					PlayerPrefs.SetString (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_NAME" + i.ToString (), GameModel.Instance.crimeSceneModelData.objectsData[i].placedClue.name);
					PlayerPrefs.SetString (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_ANALYZE_TEXT" + i.ToString (), GameModel.Instance.crimeSceneModelData.objectsData[i].placedClue.analyzeText);
					
				}
			}
			
			// The collected clue list is written whenever crimeSceneModelData exists, so it must
			// be non-null here even if it is empty.
			PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_NUMBER", GameModel.Instance.crimeSceneModelData.listCollectedClues.Count);
			for (int i =0; i < GameModel.Instance.crimeSceneModelData.listCollectedClues.Count; i++) {
				PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_TYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.listCollectedClues [i].type);
				PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_GROUPTYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.listCollectedClues [i].groupType);
				PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ANALYZED_" + i.ToString (), GameModel.Instance.crimeSceneModelData.listCollectedClues[i].analyzed ? 1 : 0);
				PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_MATCHED_" + i.ToString (), GameModel.Instance.crimeSceneModelData.listCollectedClues[i].isMatched ? 1 : 0);
				PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ACCEPTED_EVIDENCE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.listCollectedClues[i].acceptedEvidence);
				PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ACTION_TYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.listCollectedClues [i].actionType);
				PlayerPrefs.SetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ANALYZE_TEXT_TYPE_" + i.ToString (), (int)GameModel.Instance.crimeSceneModelData.listCollectedClues [i].analyseTextType);
				PlayerPrefs.SetString (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_NAME_" + i.ToString (), GameModel.Instance.crimeSceneModelData.listCollectedClues [i].name);
				PlayerPrefs.SetString (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ANALYZE_TEXT_" + i.ToString (), GameModel.Instance.crimeSceneModelData.listCollectedClues [i].analyzeText);
			}
			
		}
		
			//Save Suspect Location
		
		if (GameModel.Instance.suspectLocationModelData != null) {
			
			// Same gating as the crime scene: the object count key is written only when
			// objectsData exists, and the loader checks for that key.
			if (GameModel.Instance.suspectLocationModelData.objectsData != null) {
				PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_OBJECTS_NUMBER", GameModel.Instance.suspectLocationModelData.objectsData.Length);
				for (int i = 0; i < GameModel.Instance.suspectLocationModelData.objectsData.Length; i++) {
					SaveVector3 (caseIDKey + "SUSPECT_LOCATION_OBJECT_POSITION_" + i.ToString (), GameModel.Instance.suspectLocationModelData.objectsData[i].objectPosition);
					SaveVector3 (caseIDKey + "SUSPECT_LOCATION_OBJECT_ROTATION_" + i.ToString (), GameModel.Instance.suspectLocationModelData.objectsData[i].objectRotation);
					SaveVector3 (caseIDKey + "SUSPECT_LOCATION_OBJECT_SCALE_" + i.ToString (), GameModel.Instance.suspectLocationModelData.objectsData[i].objectScale);
					
					// Each object's sceneObject must be non-null, since its fields are read
					// without a check.
					PlayerPrefs.SetString (caseIDKey + "SUSPECT_LOCATION_OBJECT_RESOURCENAME_" + i.ToString (), GameModel.Instance.suspectLocationModelData.objectsData[i].sceneObject.resourceName);
					PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_OBJECT_TYPE_" + i.ToString (), (int)GameModel.Instance.suspectLocationModelData.objectsData[i].sceneObject.objectType);
					PlayerPrefs.SetString (caseIDKey + "SUSPECT_LOCATION_OBJECT_NAME_" + i.ToString (), GameModel.Instance.suspectLocationModelData.objectsData[i].sceneObject.objectName);
					PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_OBJECT_ACCEPTED_EVIDENCE_TYPE_" + i.ToString (), (int)GameModel.Instance.suspectLocationModelData.objectsData[i].sceneObject.acceptedEvidenceType);
					PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_OBJECT_ACTION_TYPE_" + i.ToString (), (int)GameModel.Instance.suspectLocationModelData.objectsData[i].sceneObject.actionType);
				}
			}
			
			// The collected evidence list must be non-null whenever suspectLocationModelData is
			// set; an empty list stores a count of 0.
			PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCES_NUMBER", GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count);
			for (int i = 0; i < GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject.Count;i++) {
				PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_TYPE_" + i.ToString (), (int)GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].objectType);
				PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_ACTION_TYPE_" + i.ToString (), (int)GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].actionType);
				PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_ACCEPTED_EVIDENCE_" + i.ToString (), (int)GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].acceptedEvidenceType);
				PlayerPrefs.SetString (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_NAME_" + i.ToString (), GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].objectName);
				PlayerPrefs.SetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_MATCHED_" + i.ToString (), GameModel.Instance.suspectLocationModelData.listCollectedEvidencesObject[i].isMatched ? 1 : 0);
			}
			
		}
		
			//Save Stalk Location
		
		if (GameModel.Instance.stalkLocationModelData != null) {
			// guardsData is used without a null check, so stalk data must always have a guards
			// array, though it may be empty. This count key gates the whole stalk load.
			PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARDS_NUMBER", GameModel.Instance.stalkLocationModelData.guardsData.Length);
			for (int i = 0; i < GameModel.Instance.stalkLocationModelData.guardsData.Length; i++) {
				PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARD_PATH_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].pathIndex);
				PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARD_IS_DEAD_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].isDead ? 1 : 0);
				SaveVector3 (caseIDKey + "STALK_LOCATION_GUARD_POSITION_DEAD_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].positionDead);
				SaveVector3 (caseIDKey + "STALK_LOCATION_GUARD_ROTATION_DEAD_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].rotationDead);
					
				// Body keys are written only for guards that have a body. When they are absent the
				// loader builds a body with every part and the gender read as 0.
				if (GameModel.Instance.stalkLocationModelData.guardsData[i].npcBody != null) {
					PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARD_GENDER_" + i.ToString (), (int)GameModel.Instance.stalkLocationModelData.guardsData[i].npcBody.gender);
					PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARD_HAIR_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].npcBody.hair);
					PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARD_HEAD_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].npcBody.head);
					PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARD_PANTS_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].npcBody.pants);
					PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARD_SHIRT_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].npcBody.shirt);
					PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_GUARD_SHOES_" + i.ToString (), GameModel.Instance.stalkLocationModelData.guardsData[i].npcBody.shoes);
				}
			}
				
			// The suspect is stored with the same fields as a guard but with no index suffix, and
			// suspectData must be non-null.
			PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_SUSPECT_PATH", GameModel.Instance.stalkLocationModelData.suspectData.pathIndex);
			PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_SUSPECT_IS_DEAD", GameModel.Instance.stalkLocationModelData.suspectData.isDead ? 1 : 0);
			SaveVector3 (caseIDKey + "STALK_LOCATION_SUSPECT_POSITION_DEAD", GameModel.Instance.stalkLocationModelData.suspectData.positionDead);
			SaveVector3 (caseIDKey + "STALK_LOCATION_SUSPECT_ROTATION_DEAD", GameModel.Instance.stalkLocationModelData.suspectData.rotationDead);
			
			if (GameModel.Instance.stalkLocationModelData.suspectData.npcBody != null) {
				PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_SUSPECT_GENDER", (int)GameModel.Instance.stalkLocationModelData.suspectData.npcBody.gender);
				PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_SUSPECT_HAIR", GameModel.Instance.stalkLocationModelData.suspectData.npcBody.hair);
				PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_SUSPECT_HEAD", GameModel.Instance.stalkLocationModelData.suspectData.npcBody.head);
				PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_SUSPECT_PANTS", GameModel.Instance.stalkLocationModelData.suspectData.npcBody.pants);
				PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_SUSPECT_SHIRT", GameModel.Instance.stalkLocationModelData.suspectData.npcBody.shirt);
				PlayerPrefs.SetInt (caseIDKey + "STALK_LOCATION_SUSPECT_SHOES", GameModel.Instance.stalkLocationModelData.suspectData.npcBody.shoes);
			}
		}	
		
		
		// A single flush after all writes, so either the whole batch reaches disk here or it is
		// left to Unity's own save on quit.
		PlayerPrefs.Save ();
	}

	
	/// <summary>
	/// Builds a Case from the keys under this ID without touching GameModel. Keys that were never
	/// written give enum value 0, false, 0f or an empty string, so an unknown ID returns a Case of
	/// defaults and not an error.
	/// </summary>
	public static Case GetCaseData (int id)
	{
		Case newCase = new Case ();
		
		string caseIDKey = "CASEID_" + id.ToString () + "_";
		
		newCase.caseID = id;
		
		// These ints are cast back to the enums SaveCase converted them from. Values with no
		// matching member still cast without error.
		newCase.crimeSceneLocationType = (CrimeSceneType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_LOCATION");
		newCase.suspectLocationType = (SuspectLocationType)PlayerPrefs.GetInt (caseIDKey + "SUSPECT_SCENE_LOCATION");
		newCase.killRoomType = (KillRoomType)PlayerPrefs.GetInt (caseIDKey + "KILL_ROOM_LOCATION");
		newCase.stalkLocationType = (StalkLocationType)PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION");
		
		// Only a stored 1 becomes true; a missing key reads as 0 and so as false.
		newCase.caseFinished = (PlayerPrefs.GetInt (caseIDKey + "FINISHED") == 1) ? true : false;
		
		newCase.perfectKill = (PlayerPrefs.GetInt (caseIDKey + "PERFECT_KILL") == 1) ? true : false;
		newCase.perfectCrimeScene = (PlayerPrefs.GetInt (caseIDKey + "PERFECT_CRIME_SCENE") == 1) ? true : false;
		newCase.perfectDriving = (PlayerPrefs.GetInt (caseIDKey + "PERFECT_DRIVING") == 1) ? true : false;
		newCase.perfectStalk = (PlayerPrefs.GetInt (caseIDKey + "PERFECT_STALK") == 1) ? true : false;
		newCase.perfectSuspectLocation = (PlayerPrefs.GetInt (caseIDKey + "PERFECT_SUSPECT") == 1) ? true : false;
		
		// Each entrance vector is rebuilt by GetVector3 from the three keys SaveVector3 wrote.
		newCase.stalkEntranceLocation = GetVector3 (caseIDKey + "STALK_ENTRANCE");
		newCase.crimeSceneEntranceLocation = GetVector3 (caseIDKey + "CRIME_SCENE_ENTRANCE");
		newCase.crimeSceneEntranceRotation = GetVector3 (caseIDKey + "CRIME_SCENE_ENTRANCE_ROTATION");
		newCase.stalkEntranceRotation = GetVector3 (caseIDKey + "STALK_ENTRANCE_ROTATION");
		
		newCase.difficulty = PlayerPrefs.GetFloat (caseIDKey + "DIFFICULTY");
		
		newCase.killerFirstName = PlayerPrefs.GetString (caseIDKey + "KILLER_FIRST_NAME");
		newCase.killerLastName = PlayerPrefs.GetString (caseIDKey + "KILLER_LAST_NAME");
		
		// A fresh NPCBody is created before its fields are set, so the returned case never shares
		// a body object with a previous load.
		newCase.killerBody = new NPCBody();
		newCase.killerBody.gender = (NPCGender)PlayerPrefs.GetInt (caseIDKey + "KILLER_BODY_GENDER");
		newCase.killerBody.head = PlayerPrefs.GetInt (caseIDKey + "KILLER_BODY_HEAD");
		newCase.killerBody.hair = PlayerPrefs.GetInt (caseIDKey + "KILLER_BODY_HAIR");
		newCase.killerBody.pants = PlayerPrefs.GetInt (caseIDKey + "KILLER_BODY_PANTS");
		newCase.killerBody.shirt = PlayerPrefs.GetInt (caseIDKey + "KILLER_BODY_SHIRT");
		newCase.killerBody.shoes = PlayerPrefs.GetInt (caseIDKey + "KILLER_BODY_SHOES");
		
		newCase.numberOfGuards = PlayerPrefs.GetInt (caseIDKey + "NUMBER_OF_GUARDS");
		
		newCase.totalCluesEvidences = PlayerPrefs.GetInt (caseIDKey + "TOTAL_CLUES_EVIDENCES");
		
		
		// The first cop is always added, and reads as enum value 0 if missing. A second cop is
		// added only when its key exists, which matches SaveCase writing it only for lists with
		// more than one entry.
		newCase.listOfCops = new List<NPCCopType>();
		newCase.listOfCops.Add ((NPCCopType)PlayerPrefs.GetInt (caseIDKey + "COPTYPE_0"));
		if (PlayerPrefs.HasKey(caseIDKey + "COPTYPE_1")) {
			newCase.listOfCops.Add ((NPCCopType)PlayerPrefs.GetInt (caseIDKey + "COPTYPE_1"));
		}
		
		//Loal progress Data
		newCase.savedGameState = (CaseState)PlayerPrefs.GetInt (caseIDKey + "CURRENT_STATE");
		// These fields hold the saved progress, the game state, location and last scene, that
		// SaveCase took from GameModel. They are returned on the Case and are not applied to
		// GameModel here.
		newCase.savedGameLocation = (LocationType)PlayerPrefs.GetInt (caseIDKey + "CURRENT_LOCATION");
		newCase.lastLoadedLevel = PlayerPrefs.GetString (caseIDKey + "LAST_LOADED_SCENE");
		
		return newCase;
	}

	/// <summary>
	/// Loads a saved case into GameModel. It sets currentCase through GetCaseData, restores the car
	/// transform, and then rebuilds each location section whose count key exists. A section with no
	/// count key is skipped, and the matching GameModel field keeps whatever it held before the
	/// call.
	/// </summary>
	public static void LoadCaseData (int id)
	{
		// GetCaseData runs first so currentCase is replaced before any section data is assigned.
		GameModel.Instance.currentCase = GetCaseData (id);
		
		string caseIDKey = "CASEID_" + id.ToString () + "_";
		
		// The car keys are read directly; if they are missing the car goes to the origin with zero
		// rotation.
		GameModel.Instance.currentCarPosition = new Vector3(
			PlayerPrefs.GetFloat (caseIDKey + "CAR_POS_X"),
			PlayerPrefs.GetFloat (caseIDKey + "CAR_POS_Y"),
			PlayerPrefs.GetFloat (caseIDKey + "CAR_POS_Z")
		);
		
		GameModel.Instance.currentCarRotation = new Vector3(
			PlayerPrefs.GetFloat (caseIDKey + "CAR_ROT_X"),
			PlayerPrefs.GetFloat (caseIDKey + "CAR_ROT_Y"),
			PlayerPrefs.GetFloat (caseIDKey + "CAR_ROT_Z")
		);
		
			//Load Crime Scene
		
		if (PlayerPrefs.HasKey(caseIDKey + "CRIME_SCENE_OBJECTS_NUMBER")) {
			// The crime scene is built in a local object and assigned to GameModel only after both
			// loops finish.
			CrimeSceneModelData crimeSceneModelData = new CrimeSceneModelData ();
			
			// The array length comes from the stored count, and each index is then filled from
			// keys with that suffix.
			crimeSceneModelData.objectsData = new CrimeSceneObjectModelData[PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_OBJECTS_NUMBER")];
			for (int i = 0; i < crimeSceneModelData.objectsData.Length; i++) {
				CrimeSceneObjectType sceneObjectType = (CrimeSceneObjectType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_OBJECT_TYPE_" + i.ToString ());
				string resourceObjectName = PlayerPrefs.GetString (caseIDKey + "CRIME_SCENE_OBJECT_RESOURCENAME_" + i.ToString ()); 
				Vector3 objectPosition = GetVector3 (caseIDKey + "CRIME_SCENE_OBJECT_POSITION_" + i.ToString ());
				Vector3 objectRotation = GetVector3 (caseIDKey + "CRIME_SCENE_OBJECT_ROTATION_" + i.ToString ());
				Vector3 objectScale = GetVector3 (caseIDKey + "CRIME_SCENE_OBJECT_SCALE_" + i.ToString ());
				ClueType clueType = (ClueType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_TYPE_" + i.ToString ());
				// The Clue is created from its type and then has its fields overwritten from
				// storage, so the saved values replace whatever the constructor set.
				Clue clue = new Clue (clueType);
				
				clue.groupType = (ClueGroupType)PlayerPrefs.GetInt(caseIDKey + "CRIME_SCENE_OBJECT_CLUE_GROUPTYPE_" + i.ToString());
				clue.actionType = (ActionType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_ACTION_TYPE_" + i.ToString ());
				clue.analyseTextType = (ClueAnalyseTextType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_ANALYSE_TEXT_TYPE_" + i.ToString ());
				clue.acceptedEvidence = (AcceptedEvidence)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_ACCEPTED_EVIDENCE_" + i.ToString ());
				clue.name = PlayerPrefs.GetString (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_NAME" + i.ToString ());
				clue.analyzeText = PlayerPrefs.GetString (caseIDKey + "CRIME_SCENE_OBJECT_CLUE_ANALYZE_TEXT" + i.ToString ());
				
				// The object is rebuilt through its constructor with the position, rotation, scale
				// and clue read above.
				crimeSceneModelData.objectsData[i] = new CrimeSceneObjectModelData (sceneObjectType, resourceObjectName, objectPosition, objectRotation, objectScale, clue);
			}
			
			// The loop bound re-reads the count key on each pass. A missing key reads as 0, which
			// leaves the list empty instead of null.
			crimeSceneModelData.listCollectedClues = new List<Clue>();
			for (int i = 0; i < PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_NUMBER"); i++) {
				ClueType clueType =  (ClueType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_TYPE_" + i.ToString ());
				Clue clue = new Clue(clueType);
				clue.groupType = (ClueGroupType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_GROUPTYPE_" + i.ToString ());
				// The analyzed and matched flags exist only on collected clues; placed clues above
				// do not restore them.
				clue.analyzed = (PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ANALYZED_" + i.ToString()) == 1)?true:false;
				clue.isMatched = (PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_MATCHED_" + i.ToString()) == 1)?true:false;
				clue.acceptedEvidence = (AcceptedEvidence)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ACCEPTED_EVIDENCE_" + i.ToString ());
				clue.actionType = (ActionType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ACTION_TYPE_" + i.ToString ());
				clue.analyseTextType = (ClueAnalyseTextType)PlayerPrefs.GetInt (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ANALYZE_TEXT_TYPE_" + i.ToString ());
				clue.name = PlayerPrefs.GetString (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_NAME_" + i.ToString ());
				clue.analyzeText = PlayerPrefs.GetString (caseIDKey + "CRIME_SCENE_COLLECTED_CLUES_ANALYZE_TEXT_" + i.ToString ());
				crimeSceneModelData.listCollectedClues.Add(clue);
			}
			
			// Assigned only after the whole crime scene is rebuilt, so GameModel never holds a
			// partly filled object from this load.
			GameModel.Instance.crimeSceneModelData = crimeSceneModelData;
		}
		
			//Load Suspect Location
		
		if (PlayerPrefs.HasKey (caseIDKey + "SUSPECT_LOCATION_OBJECTS_NUMBER")) {
			// Mirrors the crime scene load. The object array size comes from the stored count, and
			// each entry pairs a SuspectLocationObject with its transform.
			SuspectLocationModelData suspectLocationModelData = new SuspectLocationModelData ();
			
			suspectLocationModelData.objectsData = new SuspectLocationObjectModelData[PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_OBJECTS_NUMBER")];
			for (int i = 0; i < suspectLocationModelData.objectsData.Length; i++) {
				// A new SuspectLocationObject is filled field by field from the index-suffixed
				// keys that SaveCase wrote from sceneObject.
				SuspectLocationObject suspectLocationObject = new SuspectLocationObject ();
				suspectLocationObject.resourceName = PlayerPrefs.GetString (caseIDKey + "SUSPECT_LOCATION_OBJECT_RESOURCENAME_" + i.ToString ());
				suspectLocationObject.objectType = (SuspectLocationObjectType)PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_OBJECT_TYPE_" + i.ToString ());
				suspectLocationObject.objectName = PlayerPrefs.GetString (caseIDKey + "SUSPECT_LOCATION_OBJECT_NAME_" + i.ToString ());
				suspectLocationObject.acceptedEvidenceType = (AcceptedEvidence)PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_OBJECT_ACCEPTED_EVIDENCE_TYPE_" + i.ToString ());
				suspectLocationObject.actionType = (ActionType)PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_OBJECT_ACTION_TYPE_" + i.ToString ());
				Vector3 objectPosition = GetVector3 (caseIDKey + "SUSPECT_LOCATION_OBJECT_POSITION_" + i.ToString ());
				Vector3 objectRotation = GetVector3 (caseIDKey + "SUSPECT_LOCATION_OBJECT_ROTATION_" + i.ToString ());
				Vector3 objectScale = GetVector3 (caseIDKey + "SUSPECT_LOCATION_OBJECT_SCALE_" + i.ToString ());
				
				suspectLocationModelData.objectsData[i] = new SuspectLocationObjectModelData (suspectLocationObject, objectPosition, objectRotation, objectScale);
			}
			
			// Collected evidence has no resource name or transform stored, so only type, action,
			// accepted evidence, name and matched flag are restored.
			suspectLocationModelData.listCollectedEvidencesObject = new List<SuspectLocationObject>();
			for (int i = 0; i < PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCES_NUMBER"); i++) {
				SuspectLocationObject suspectLocationObject = new SuspectLocationObject ();
				suspectLocationObject.objectType = (SuspectLocationObjectType)PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_TYPE_" + i.ToString ());
				suspectLocationObject.actionType = (ActionType)PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_ACTION_TYPE_" + i.ToString ());
				suspectLocationObject.acceptedEvidenceType = (AcceptedEvidence)PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_ACCEPTED_EVIDENCE_" + i.ToString ());
				suspectLocationObject.objectName = PlayerPrefs.GetString (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_NAME_" + i.ToString ());
				suspectLocationObject.isMatched = (PlayerPrefs.GetInt (caseIDKey + "SUSPECT_LOCATION_COLLECTED_EVIDENCE_MATCHED_" + i.ToString ()) == 1)? true : false;
				
				suspectLocationModelData.listCollectedEvidencesObject.Add (suspectLocationObject);
			}
			
			// Assigned to GameModel only after both loops finish.
			GameModel.Instance.suspectLocationModelData = suspectLocationModelData;
		}
		
		
			//Load Stalk Location
		
		if (PlayerPrefs.HasKey (caseIDKey + "STALK_LOCATION_GUARDS_NUMBER")) {
			// Rebuilds the guards and the suspect for the stalk location. It runs only when the
			// guard count key exists, which SaveCase writes whenever stalk data was present.
			StalkLocationModelData stalkLocationModelData = new StalkLocationModelData ();
			
			stalkLocationModelData.guardsData = new NPCGuardModelData[PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARDS_NUMBER")];
			for (int i = 0; i < stalkLocationModelData.guardsData.Length; i++) {
				int pathIndex = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARD_PATH_" + i.ToString ());
				
				// All six body fields are read for every guard, including guards saved without a
				// body, for whom each field reads as 0.
				NPCBody body = new NPCBody ();
				body.head = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARD_HEAD_" + i.ToString ());
				body.hair = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARD_HAIR_" + i.ToString ());
				body.pants = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARD_PANTS_" + i.ToString ());
				body.shirt = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARD_SHIRT_" + i.ToString ());
				body.shoes = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARD_SHOES_" + i.ToString ());
				body.gender = (NPCGender)PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARD_GENDER_" + i.ToString ());
				
				// The constructor takes the path index and body, and the death flag and death
				// transform are set afterwards from their own keys.
				stalkLocationModelData.guardsData[i] = new NPCGuardModelData (pathIndex, body);
				stalkLocationModelData.guardsData[i].isDead = (PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_GUARD_IS_DEAD_" + i.ToString ())==1)?true:false;
				stalkLocationModelData.guardsData[i].positionDead = GetVector3 (caseIDKey + "STALK_LOCATION_GUARD_POSITION_DEAD_" + i.ToString ());
				stalkLocationModelData.guardsData[i].rotationDead = GetVector3 (caseIDKey + "STALK_LOCATION_GUARD_ROTATION_DEAD_" + i.ToString ());
			}
			
			// The suspect is rebuilt as an NPCGuardModelData, the same type as a guard, from the
			// un-suffixed STALK_LOCATION_SUSPECT_ keys.
			int suspectPathIndex = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_SUSPECT_PATH");
			
			NPCBody suspectBody = new NPCBody ();
			suspectBody.head = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_SUSPECT_HEAD");
			suspectBody.hair = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_SUSPECT_HAIR");
			suspectBody.pants = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_SUSPECT_PANTS");
			suspectBody.shirt = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_SUSPECT_SHIRT");
			suspectBody.shoes = PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_SUSPECT_SHOES");
			suspectBody.gender = (NPCGender)PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_SUSPECT_GENDER");
			
			stalkLocationModelData.suspectData = new NPCGuardModelData (suspectPathIndex, suspectBody);
			stalkLocationModelData.suspectData.isDead = (PlayerPrefs.GetInt (caseIDKey + "STALK_LOCATION_SUSPECT_IS_DEAD")==1)?true:false;
			stalkLocationModelData.suspectData.positionDead = GetVector3 (caseIDKey + "STALK_LOCATION_SUSPECT_POSITION_DEAD");
			stalkLocationModelData.suspectData.rotationDead = GetVector3 (caseIDKey + "STALK_LOCATION_SUSPECT_ROTATION_DEAD");
			
			// Assigned to GameModel only after the guards and the suspect are complete.
			GameModel.Instance.stalkLocationModelData = stalkLocationModelData;
		}
		
	}
	
	
	/// <summary>
	/// Returns the stored difficulty. A missing key is seeded with 0 and flushed, so later reads
	/// and SetNewDifficulty find a real value.
	/// </summary>
	public static float GetCurrentDifficulty ()
	{
		if (!PlayerPrefs.HasKey ("CURRENT_DIFFICULTY")) {
			PlayerPrefs.SetFloat ("CURRENT_DIFFICULTY", 0f);
			PlayerPrefs.Save ();
			
			return 0f;
		}
		
		return PlayerPrefs.GetFloat ("CURRENT_DIFFICULTY");
	}
	
	/// <summary>
	/// Raises the stored difficulty by 0.1, up to a ceiling of 1. A missing key reads as 0, so the
	/// first call stores 0.1.
	/// </summary>
	public static void SetNewDifficulty ()
	{
		float difficulty = PlayerPrefs.GetFloat ("CURRENT_DIFFICULTY");
		
		// Mathf.Min caps the result at 1: from 0.95 the sum is 1.05 and 1 is stored, and at 1 the
		// value stays put. Float steps of 0.1 can leave small rounding error along the way.
		difficulty = Mathf.Min(difficulty + 0.1f, 1f);
		
		PlayerPrefs.SetFloat ("CURRENT_DIFFICULTY", difficulty);
		
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Saves the found treasure IDs as one pipe-delimited string and flushes it. The whole list is
	/// replaced on each call, so callers pass the complete set.
	/// </summary>
	public static void SetTreasuresFoundID (int[] treasuresFoundID)
	{
		string treasuresIDs = string.Empty;
		
		foreach (int value in treasuresFoundID) {
			// Each ID is followed by a separator, so {3, 7} becomes "3|7|" and an empty array
			// becomes an empty string.
			treasuresIDs += value + "|";
		}
		
		PlayerPrefs.SetString ("TREASURES_FOUND_IDS", treasuresIDs);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Parses the string written by SetTreasuresFoundID back into a list, returning an empty list
	/// when nothing has been saved.
	/// </summary>
	public static List<int> GetTreasuresFoundID ()
	{
		if (!PlayerPrefs.HasKey ("TREASURES_FOUND_IDS")) {
			return new List<int>();
		}
		
		// Splitting "3|7|" on '|' gives "3", "7" and a trailing empty piece.
		string[] tIDs = PlayerPrefs.GetString ("TREASURES_FOUND_IDS").Split (new char[] {'|'});
		
		List<int> listTreasures = new List<int>();
		for (int i = 0; i < tIDs.Length; i++) {
			// Empty pieces, such as the one after the trailing separator, are skipped, so "3|7|"
			// gives {3, 7}.
			if (tIDs[i] != string.Empty) {
				// int.Parse throws a FormatException on any piece that is not a plain integer.
				listTreasures.Add (int.Parse (tIDs[i]));
			}
		}
		
		return listTreasures;
	}
	
	
	/// <summary>
	/// Stores one volume per layer under a key built from the layer number, such as
	/// "SOUND_LAYER_2". This method does not call PlayerPrefs.Save.
	/// </summary>
	public static void SaveSoundLayer (int layer, float volume)
	{
		PlayerPrefs.SetFloat ("SOUND_LAYER_" + layer, volume);
	}
	
	/// <summary>
	/// An unsaved layer defaults to full volume 1, not the 0 that GetFloat would return for a
	/// missing key.
	/// </summary>
	public static float GetSoundLayer (int layer)
	{
		if (!PlayerPrefs.HasKey ("SOUND_LAYER_" + layer)) {
			return 1f;
		}
		
		return PlayerPrefs.GetFloat ("SOUND_LAYER_" + layer);
	}
	
	/// <summary>
	/// Saves a different set of options depending on the platform. Android and iPhone store the car
	/// sound and drive types; every other platform stores quality level, full screen state and
	/// screen size. Only that platform's set is written on each call.
	/// </summary>
	public static void SaveOptions ()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			PlayerPrefs.SetInt ("CAR_SOUND_TYPE", (int)GameModel.Instance.carSoundType);
			PlayerPrefs.SetInt ("CAR_DRIVE_TYPE", (int)MenuModel.Instance.driveType);
		} else {
			PlayerPrefs.SetInt ("QUALITY_LEVEL", QualitySettings.GetQualityLevel ());
			PlayerPrefs.SetInt ("FULL_SCREEN", (Screen.fullScreen) ? 1 : 0);
			// The size is stored as width and height joined by 'x', for example "1920x1080", which
			// LoadOptions splits on the same character.
			PlayerPrefs.SetString ("CURRENT_RESOLUTION", Screen.width + "x" + Screen.height);
		}
	}
	
	
	/// <summary>
	/// Applies saved options for the current platform, using the same split as SaveOptions. Each
	/// option is applied only if its key exists, so on a first run the current model fields and
	/// screen settings stay as they are.
	/// </summary>
	public static void LoadOptions ()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (PlayerPrefs.HasKey ("CAR_SOUND_TYPE")) {
				GameModel.Instance.carSoundType = (CarSoundType)PlayerPrefs.GetInt ("CAR_SOUND_TYPE");
			}
			if (PlayerPrefs.HasKey ("CAR_DRIVE_TYPE")) {
				MenuModel.Instance.driveType = (DriveType)(PlayerPrefs.GetInt ("CAR_DRIVE_TYPE"));
			}
		} else {
			if (PlayerPrefs.HasKey ("QUALITY_LEVEL")) {
				// Passes the saved index straight to QualitySettings.
				QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("QUALITY_LEVEL"));
			}
			if (PlayerPrefs.HasKey ("FULL_SCREEN")) {
				// Full screen is restored before the resolution, because the SetResolution call
				// below passes the current Screen.fullScreen.
				Screen.fullScreen = PlayerPrefs.GetInt ("FULL_SCREEN") == 1;
			}
			if (PlayerPrefs.HasKey ("CURRENT_RESOLUTION")) {
				// "1920x1080" splits into "1920" and "1080". int.Parse throws if either part is
				// not a number, and a string with no 'x' leaves index 1 out of range.
				string[] resolution = PlayerPrefs.GetString ("CURRENT_RESOLUTION").Split (new char[] {'x'});
				// Applies the saved width and height together with the full screen state set just
				// above.
				Screen.SetResolution (int.Parse (resolution [0]), int.Parse (resolution [1]), Screen.fullScreen);
			}	 		
		}
	}
}
