/*
 * Drives a traffic light's three lamp renderers and its stop colliders. OpenForCars lights green,
 * enables the civilian colliders and disables the car collider. CloseForCars lights yellow, blocks
 * cars and, after 2.5 s, turns red and raises onRedState, or goes straight to red when useYellow
 * is false. The one timer field is stopped before any reschedule, so at most one red switch is
 * pending.
 */
using UnityEngine;

public class TrafficLight : MonoBehaviour {

	public Collider[] civilianTrafficLight;
	public Collider carTrafficLight;
	
	private MeshRenderer _green;
	private MeshRenderer _yellow;
	private MeshRenderer _red;
	
	private ATimerNodule _timer;

	/// <summary>
	/// The lamp is found once by its child path and cached. Yellow and red use the same lookup.
	/// </summary>
	public MeshRenderer green {
		get {
			if(_green==null){
				_green = transform.FindChild("sema").FindChild("LShapedTrafficLights").FindChild("LightGreen").gameObject.GetComponent<MeshRenderer>();
			}
			return _green;
		}
	}
	
	public MeshRenderer yellow {
		get {
			if(_yellow==null){
				_yellow = transform.FindChild("sema").FindChild("LShapedTrafficLights").FindChild("LightYellow").gameObject.GetComponent<MeshRenderer>();
			}
			return _yellow;
		}
	}
	
	public MeshRenderer red {
		get {
			if(_red==null){
				_red = transform.FindChild("sema").FindChild("LShapedTrafficLights").FindChild("LightRed").gameObject.GetComponent<MeshRenderer>();
			}
			return _red;
		}
	}

	public event System.Action onRedState;
	
	public void OpenForCars(){	
		DisableCarsStopper();
		
		green.enabled = true;
		yellow.enabled = false;
		red.enabled = false;
		
		// Cancels a pending yellow-to-red switch so it can't turn the lamps red after the light
		// has opened.
		if(_timer != null)
			_timer.Stop();
	}
	
	public void CloseForCars(){
		CloseForCars(true);
	}
	
	public void CloseForCars(bool useYellow){
		green.enabled = false;
		yellow.enabled = true;
		red.enabled = false;
		EnableCarsStopper();
		
		if(useYellow){
			if(_timer != null)
				_timer.Stop();
			
			_timer = ATimer.TimedFunction(2.5f, ()=>{
				green.enabled = false;
				yellow.enabled = false;
				red.enabled = true;
				onRedState();
			});
		}else{
			green.enabled = false;
			yellow.enabled = false;
			red.enabled = true;
			EnableCarsStopper();
		}
	}
	
	/// <summary>
	/// Blocking cars turns off every civilian collider and turns on the car collider.
	/// DisableCarsStopper does the reverse.
	/// </summary>
	private void EnableCarsStopper(){
		foreach (Collider tempCollider in civilianTrafficLight) {
			tempCollider.enabled = false;
		}
		
		carTrafficLight.enabled = true;
	}
	
	private void DisableCarsStopper(){
		foreach (Collider tempCollider in civilianTrafficLight) {
			tempCollider.enabled = true;
		}
		
		carTrafficLight.enabled = false;
	}
}
