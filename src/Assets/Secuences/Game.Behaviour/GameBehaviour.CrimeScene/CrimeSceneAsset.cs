/*
 * Inspector-set references to Dexter's start point, the exit and the placement parents.
 */
using UnityEngine;

public class CrimeSceneAsset : MonoBehaviour 
{
	public Transform transfStartDexter;
	public Transform transfExit;

	public Transform parentObjectPlacement;
	public Transform parentCopsPlacement;
}
