/*
 * Keeps placement records for suspect-location objects and a list of collected evidence objects,
 * which is empty at construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuspectLocationModelData {

	public SuspectLocationObjectModelData[] objectsData;
	private List<SuspectLocationObject> _listCollectedEvidencesObject;
	

	public SuspectLocationModelData(){
		_listCollectedEvidencesObject = new List<SuspectLocationObject>();
	}

	public  List<SuspectLocationObject> listCollectedEvidencesObject {
		set {
			_listCollectedEvidencesObject = value;
		}
		get {
			return _listCollectedEvidencesObject;
		}
	}

	#region Public

	public void CollectEvidenceObject(SuspectLocationObject evidenceObject) {

		// Adds only when no listed object has the same objectType, so the first object of each
		// type stays in the list and later ones are dropped.
		bool evidenceInList = false;
		for(int i=0;i<_listCollectedEvidencesObject.Count;i++){
			if(_listCollectedEvidencesObject[i].objectType == evidenceObject.objectType) {
				evidenceInList = true;
			}
		}
		if(!evidenceInList){
			_listCollectedEvidencesObject.Add(evidenceObject);
		}
	}

	#endregion

}
