/*
 * Tracks whether a collider tagged Player is inside this object's trigger, and raises events on
 * entry, exit and use, and on the E key while the player is inside. Entry starts a looping glow on
 * each listed material: it resets to startColor, tweens to dark grey in 0.23 s, then to white in
 * 0.33 s, then back to startColor in 0.23 s, and repeats. Exit stops the loop and fades back to
 * startColor. The A-prefixed methods are not Unity messages, so an owner must call them.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour {

	public InteractiveObjectType interactiveType;
	
	public bool enableGlow;
	public InteractiveMaterialGlow[] materialsGlow;
	
	/// <summary>
	/// Set only by the trigger handlers, and it gates the E-key check in AUpdate.
	/// </summary>
	protected bool _isEnabled;
	
	public bool isEnable {
		get { 
			return _isEnabled;
		}
	}
	
	public event System.Action<InteractiveObject> OnDexterEnter;
	public event System.Action<InteractiveObject> OnDexterExit;
	public event System.Action<InteractiveObject> OnDexterUse;
	public event System.Action<InteractiveObject> OnClick;
	
	public virtual void AInitialize(){
		
		if(materialsGlow != null){
			foreach(InteractiveMaterialGlow materialGlow in materialsGlow){
				materialGlow.material.SetColor(materialGlow.property, materialGlow.startColor);
			}
		}
	}
	
	public virtual void AUpdate(){
		if(_isEnabled && Input.GetKeyDown(KeyCode.E))
			if(OnClick != null)
				OnClick(this);
	}
	
	public virtual void AFixedUpdate(){
	}
	
	public virtual void ALateUpdate(){
		
	}
	
	public virtual void DexterUse(InteractiveObject iObj){
		if(OnDexterUse != null)
			OnDexterUse(iObj);
	}
	
	public virtual void OnTriggerEnter(Collider collider){
		if(collider.tag == "Player") {
			_isEnabled = true;
			FadeIn();
			if(OnDexterEnter != null)
				OnDexterEnter(this);
		}
	}
	
	public virtual void OnTriggerExit(Collider collider){
		// A null collider is accepted, which lets a caller force the exit sequence.
		if(collider == null || collider.tag == "Player") {
			_isEnabled = false;
			if(materialsGlow != null){
				foreach(InteractiveMaterialGlow materialGlow in materialsGlow){
					materialGlow.tween.Stop();
				}
			}
			// Passing true makes the fade stop at startColor instead of restarting FadeIn.
			FadeOut(true);
			if(OnDexterExit != null)
				OnDexterExit(this);
		}
	}
	
	void FadeOut(bool isFinal){
		
		if(materialsGlow != null){
			for(int i=0; i < materialsGlow.Length; i++) {

				// Copy of the loop index so each closure writes to its own entry rather than
				// reading whatever i holds later.
				int _index = i;
			
				if(materialsGlow[i].tween != null) materialsGlow[i].tween.Stop();
				materialsGlow[i].tween = ATween.ColorTo(materialsGlow[i].material.GetColor(materialsGlow[i].property), materialsGlow[i].startColor, 0.23f, ATweenEase.Linear, 0,
				(newColor) => {
					materialsGlow[_index].material.SetColor(materialsGlow[_index].property, newColor);
				});
			
				materialsGlow[i].tween.onFinished += () => {
					if(!isFinal)
						FadeIn();
				};
			}
		}
	}
	
	void FadeIn(){
		
		if(materialsGlow != null){
			for(int i=0; i < materialsGlow.Length; i++) {
					
				int _index = i;
				
				if(materialsGlow[i].tween != null) materialsGlow[i].tween.Stop();
				// Resetting first means every pulse starts from startColor, whatever colour an
				// interrupted fade left behind.
				materialsGlow[i].material.SetColor(materialsGlow[i].property, materialsGlow[i].startColor);
				materialsGlow[i].tween = ATween.ColorTo(materialsGlow[i].material.GetColor(materialsGlow[i].property), new Color(0.2f,0.2f,0.2f, 1f), 0.23f, ATweenEase.Linear, 0,
				(newColor) => {
					materialsGlow[_index].material.SetColor(materialsGlow[_index].property, newColor);
				});
				
				//Fade actual
				materialsGlow[i].tween.onFinished += () => {
				
					materialsGlow[_index].tween = ATween.ColorTo(materialsGlow[_index].material.GetColor(materialsGlow[_index].property), new Color(1f,1f,1f, 1f), 0.33f, ATweenEase.Linear, 0,
					(newColor) => {
						materialsGlow[_index].material.SetColor(materialsGlow[_index].property, newColor);
					});
				
					
					//Fade actual
					materialsGlow[_index].tween.onFinished += () => {
						FadeOut(false);
					};
				};
			}
		}
	}
	
	[System.Serializable]
	public class InteractiveMaterialGlow {
		public Material material;
		public string property = "_Color";
		public Color startColor;
		
		[HideInInspector]
		public ATweenNodule tween;
	}
}
