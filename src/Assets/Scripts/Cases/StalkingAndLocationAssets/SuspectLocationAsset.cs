/*
 * Holds three scene Transforms: a start point, an exit and a placement parent.
 */
using UnityEngine;

public class SuspectLocationAsset : MonoBehaviour {

	public Transform transfStartDexter;
	public Transform transfExit;

	public Transform parentObjectPlacement;
}
