/*
 * Sets the physics step to 0.02 s on every platform and, on Android only, cuts rendering cost:
 * pixel lights, anisotropic filtering, fog and the directional light are turned off, listed
 * objects are hidden, and far clip is set to 150.
 */
using UnityEngine;

public class PerformanceManager : MonoBehaviour {
	public GameObject[] disableObjectIPhone4;
	public Light directionalLight;
	public Camera[] cameras;
	
	public void AInitialize(){
		
		Time.fixedDeltaTime = 0.02f;
		if(Application.platform == RuntimePlatform.Android){
			QualitySettings.pixelLightCount = 0;
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
			RenderSettings.fog = false;
			if(directionalLight != null)
				directionalLight.enabled = false;
			
			// Both arrays are read without null checks, so they must be assigned.
			for(int i = 0; i < disableObjectIPhone4.Length; i++){
				disableObjectIPhone4[i].SetActiveRecursively(false);
			}
			
			for(int i = 0; i < cameras.Length; i++){
				cameras[i].farClipPlane = 150.0f;
			}
		}
	}
}
