/*
 * An interactive crime-scene object that can hold a clue. It takes its pose in one of two ways:
 * from a placement marker, which it remembers, or from saved model data, which sets the saved
 * clue, position, rotation and scale but leaves the remembered placement unchanged.
 */
using UnityEngine;

public class CrimeSceneObject : InteractiveObject 
{
	public CrimeSceneObjectType objectType;
	public Clue placedClue;

	CrimeSceneObjectPlacement _placement;
	public CrimeSceneObjectPlacement placement
	{
		get { return _placement; }
	}

	string _resourceName;
	public string resourceName
	{
		get { return _resourceName; }
		set { _resourceName = value; }
	}

	public void SetResourceName (string resource)
	{
		_resourceName = resource;
	}

	public void SetPlacement (CrimeSceneObjectPlacement placement)
	{
		_placement = placement;

		transform.position = placement.transform.position;
		transform.rotation = placement.transform.rotation;
		// Scale is copied too, so the object takes the marker's full transform.
		transform.localScale = placement.transform.localScale;
	}

	public void LoadObjectData (CrimeSceneObjectModelData objectModelData)
	{
		placedClue = objectModelData.placedClue;

		this.transform.position = objectModelData.objectPosition;
		this.transform.eulerAngles = objectModelData.objectRotation;
		this.transform.localScale = objectModelData.objectScale;
	}

	public void PlaceClue (Clue clue)
	{
		placedClue = clue;
	}
}
