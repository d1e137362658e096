/*
 * Marker component whose transform is a spot for an evidence object.
 */
using UnityEngine;

public class SuspectLocationObjectPlacement : MonoBehaviour {}
