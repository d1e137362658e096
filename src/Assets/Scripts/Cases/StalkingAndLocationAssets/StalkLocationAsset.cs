/*
 * Scene component holding the guard and suspect placement arrays that the stalk level reads.
 */
using UnityEngine;

public class StalkLocationAsset : MonoBehaviour {

	public NPCGuardPlacement[] guardPlacement;

	public NPCGuardPlacement[] suspectPlacement;
}
