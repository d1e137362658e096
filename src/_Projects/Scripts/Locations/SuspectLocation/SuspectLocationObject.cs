/*
 * Evidence object at the suspect location, carrying its type, the evidence kind it satisfies, a
 * matched flag and the prefab path it was loaded from. A fresh layout positions it from a
 * placement spot; a reload positions it from saved model transforms.
 */
using UnityEngine;
using System;

public class SuspectLocationObject : InteractiveObject {
	public SuspectLocationObjectType objectType;
	public string objectName;
	public AcceptedEvidence acceptedEvidenceType;
	public ActionType actionType;

	private SuspectLocationObjectPlacement		_placement;
	private bool								_isMatched;

	private String								_resourceName;

	public SuspectLocationObjectPlacement placement{
		get{
			return _placement;
		}
	}
	
	public bool isMatched{
		get{
			return _isMatched;
		}
		set{
			_isMatched = value;
		}
	}

	public string resourceName
	{
		get
		{
			return _resourceName;
		}

		set
		{
			_resourceName = value;
		}
	}

	public void SetResourceName(String resource){
		_resourceName = resource;
	}

	/// <summary>
	/// Copies the spot's world position, rotation and local scale, and keeps the spot for later
	/// saving.
	/// </summary>
	public void SetPlacement(SuspectLocationObjectPlacement placement){
		_placement = placement;
		transform.position = placement.transform.position;
		transform.rotation = placement.transform.rotation;
		transform.localScale = placement.transform.localScale;
	}

	/// <summary>
	/// Applies the saved position, Euler angles and scale from the model data.
	/// </summary>
	public void LoadObjectData(SuspectLocationObjectModelData objectModelData){
		_placement = placement;
		transform.position = objectModelData.objectPosition;
		transform.eulerAngles = objectModelData.objectRotation;
		transform.localScale = objectModelData.objectScale;
	}

	public void Match(){
		_isMatched = true;
	}
}
