/*
 * Tags a scene transform with the stalk and crime-scene location types it can be an entrance for;
 * an empty list rules that role out.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocationEntranceTransform : MonoBehaviour {

	public TypeOfEntrance type;
	
	[System.Serializable]
	public class TypeOfEntrance {
		
		public List<StalkLocationType> stalkTypes;
		public List<CrimeSceneType> crimeSceneTypes;
			
		public bool canBeStalk { get { return stalkTypes.Count > 0; } }
		public bool canBeCrimeScene { get { return crimeSceneTypes.Count > 0; } }
	}
}
