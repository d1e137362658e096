/*
 * Marks a spot in the scene for crime-scene objects of one type.
 */
using UnityEngine;

public class CrimeSceneObjectPlacement : MonoBehaviour 
{
	public CrimeSceneObjectType objectType;
}
