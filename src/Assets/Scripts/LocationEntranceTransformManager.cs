/*
 * Keeps a scene-wide instance that picks a random child entrance matching the current case's stalk
 * or crime-scene location type and remembers it. The position getters make the choice and the
 * rotation getters read the remembered entrance, so a position call must come first. Before that,
 * or with no instance, rotation is zero. Each position call picks again, so two calls can select
 * different entrances.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocationEntranceTransformManager : AMonoBehaviour {

	static LocationEntranceTransformManager _instance;
	public static LocationEntranceTransformManager instance { get { return _instance; } }
	
	LocationEntranceTransform[] _entrances;
	public LocationEntranceTransform[] entrances {
		get { 
			// Children are looked up once, on first access, and cached; entrances added afterwards
			// are not seen.
			if(_entrances == null) _entrances = GetComponentsInChildren<LocationEntranceTransform>();
			return _entrances;
		}
	}
	
	private LocationEntranceTransform _selectedStalkEntrance;
	private LocationEntranceTransform _selectedCrimeSceneEntrance;
	
	public override void AAwake(){
		_instance = this;
	}
	
	public static Vector3 GetStalkEntranceRotation() {
		
		if(instance == null) return Vector3.zero;
		if(instance._selectedStalkEntrance == null) return Vector3.zero;
		
		return instance._selectedStalkEntrance.transform.eulerAngles;
	}
	
	public static Vector3 GetStalkEntrancePosition(){
		
		if(instance == null) return Vector3.zero;
		
		var stalkLocationType = GameModel.Instance.currentCase.stalkLocationType;
		List<LocationEntranceTransform> entrances = new List<LocationEntranceTransform>();
		foreach(var entrance in instance.entrances){
			if(entrance.type.canBeStalk && entrance.type.stalkTypes.Contains(stalkLocationType)){
				entrances.Add(entrance);
			}
		}
		
		// Example: if two of three children list the case's stalk type, one of those two is stored
		// and its position returned.
		instance._selectedStalkEntrance = entrances.GetRandom();
		
		return instance._selectedStalkEntrance.transform.position;
	}
	
	public static Vector3 GetCrimeSceneEntraceRotation() {
		
		if(instance == null) return Vector3.zero;
		if(instance._selectedCrimeSceneEntrance == null) return Vector3.zero;
		
		return instance._selectedCrimeSceneEntrance.transform.eulerAngles;
	}
	
	public static Vector3 GetCrimeSceneEntracePosition() {
		
		if(instance == null) return Vector3.zero;
		
		var crimeSceneLocation = GameModel.Instance.currentCase.crimeSceneLocationType;
		List<LocationEntranceTransform> entrances = new List<LocationEntranceTransform>();
		foreach(var entrance in instance.entrances){
			if(entrance.type.canBeCrimeScene && entrance.type.crimeSceneTypes.Contains(crimeSceneLocation)){
				entrances.Add(entrance);
			}
		}
		
		instance._selectedCrimeSceneEntrance = entrances.GetRandom();
		
		return instance._selectedCrimeSceneEntrance.transform.position;
	}
	
	void OnDestroy(){
		// Clears the static reference so the static getters return zero instead of reaching a
		// destroyed object.
		_instance = null;
	}
}
