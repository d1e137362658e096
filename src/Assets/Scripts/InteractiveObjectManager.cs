/*
 * Owns an array of interactive objects, initializes each one, and re-raises their enter, exit and
 * use events through its own three events, so listeners subscribe once here. The update methods
 * pass each call to every object in array order.
 */
using UnityEngine;

public class InteractiveObjectManager : MonoBehaviour {
	public InteractiveObject[] interactiveObjects;
	
	public event System.Action<InteractiveObject> OnDexterEnter;
	public event System.Action<InteractiveObject> OnDexterExit;
	public event System.Action<InteractiveObject> OnDexterUse;
	
	public void AInitialize(){
		
		foreach(InteractiveObject i in interactiveObjects){
			i.AInitialize();
			// The subscriber check happens when the event fires, so handlers added to this manager
			// after AInitialize still receive events.
			i.OnDexterEnter += (iObj) => { if (OnDexterEnter != null) OnDexterEnter(iObj); };
			i.OnDexterExit += (iObj) => { if (OnDexterExit != null) OnDexterExit(iObj); };
			i.OnDexterUse += (iObj) => { if (OnDexterUse != null) OnDexterUse(iObj); };
		}
	}
	
	public void AUpdate(){
		foreach(InteractiveObject i in interactiveObjects){
			i.AUpdate();
		}
	}
	
	public void AFixedUpdate(){
		foreach(InteractiveObject i in interactiveObjects){
			i.AFixedUpdate();
		}
	}
	
	public void ALateUpdate(){
		foreach(InteractiveObject i in interactiveObjects){
			i.ALateUpdate();
		}
	}
}
