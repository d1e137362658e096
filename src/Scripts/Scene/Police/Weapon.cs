/*
 * Remembers the weapon's starting pose in AInitialize so BackToTable can unparent it and restore
 * that position and rotation.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public WeaponKillRoomType type;
	public string name;
	
	private Vector3 _tablePosition;
	private Quaternion _tableRotation;
		
	public void AInitialize() {
		_tablePosition = transform.position;
		_tableRotation = transform.rotation;
	}
	
	public void BackToTable() {
		transform.parent = null;
		
		transform.position = _tablePosition;
		transform.rotation = _tableRotation;
	}
}
