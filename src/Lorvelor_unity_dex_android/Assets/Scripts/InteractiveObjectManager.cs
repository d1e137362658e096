using UnityEngine;

public class InteractiveObjectManager : MonoBehaviour {
	public InteractiveObject[] interactiveObjects;
	
	public event System.Action<InteractiveObject> OnDexterEnter;
	public event System.Action<InteractiveObject> OnDexterExit;
	public event System.Action<InteractiveObject> OnDexterUse;
	
	public void AInitialize(){
		
		foreach(InteractiveObject i in interactiveObjects){
			i.AInitialize();
			i.OnDexterEnter += OnDexterEnter;
			i.OnDexterExit += OnDexterExit;
			i.OnDexterUse += OnDexterUse;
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
