/*
 * A collectible with an ID. While _isEnabled, pressing E raises onDexterFound, then calls
 * OnTriggerExit with null. SetActivity shows or hides it together with its collider.
 */
using UnityEngine;

public class Treasure : InteractiveObject {
	
	public int ID;
	public MeshRenderer renderer;
	public BoxCollider	collider;
	
	public event System.Action onDexterFound;
	
	public void SetActivity(bool enable){
		renderer.enabled = enable;
		collider.enabled = enable;
	}
	
	public void DexterFound(){
		onDexterFound();	
		OnTriggerExit(null);
	}
	public override void AUpdate ()
	{
		if(_isEnabled && Input.GetKeyDown(KeyCode.E)){
			DexterFound();
		}
	}
}
