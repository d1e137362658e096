/*
 * Cycles up to four groups of traffic lights so one group at a time opens for cars. AInitialize
 * subscribes a counter to each light's onRedState, closes every light, then opens group 1.
 * EnableGroup opens a group and schedules its closing; AUpdate, called from outside each frame,
 * hands over to the next group once that group's counter reaches its light count. Groups 3 and 4
 * are optional: when the next one is empty the cycle returns to group 1.
 */
using UnityEngine;

public class TrafficLightManager : MonoBehaviour {
	 
	/// <summary>
	/// Halved in EnableGroup, so each group stays open 5 seconds before its timed close.
	/// </summary>
	private const float OpenedTimerSwitcher = 10;

	public TrafficLight[] group_1;
	public TrafficLight[] group_2;
	public TrafficLight[] group3;
	public TrafficLight[] group4;
	
	private int _group1Counter;
	private int _group2Counter;
	private int _group3Counter;
	private int _group4Counter;
	
	private ATimerNodule _timer;
	
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 5);
	}
	
	public void AInitialize(){
		foreach (TrafficLight tempTrafficLight in group_1) {
			tempTrafficLight.onRedState += () => {
				_group1Counter++;
			};
			tempTrafficLight.CloseForCars(false);
		}
		
		foreach (TrafficLight tempTrafficLight in group_2) {
			tempTrafficLight.onRedState += () => {
				_group2Counter++;
			};
			tempTrafficLight.CloseForCars(false);
		}
		
		foreach (TrafficLight tempTrafficLight in group3) {
			tempTrafficLight.onRedState += () => {
				_group3Counter++;
			};
			tempTrafficLight.CloseForCars(false);
		}
		
		foreach (TrafficLight tempTrafficLight in group4) {
			tempTrafficLight.onRedState += () => {
				_group4Counter++;
			};
			tempTrafficLight.CloseForCars(false);
		}
		
		EnableGroup(1);
	} 
	
	public void AUpdate(){
		//evaluate the passage
		if( _group1Counter >= group_1.Length){
			_group1Counter = 0;
			EnableGroup(2);
		}
		
		if(_group2Counter >= group_2.Length){
			_group2Counter = 0;
			
			if(group3.Length > 0)
				EnableGroup(3);
			else
				EnableGroup(1);
		}
		
		// The length check stops an empty group3 from matching 0 >= 0 on every frame.
		if(group3.Length>0 && _group3Counter >= group3.Length){
			_group3Counter = 0;
			
			if(group4.Length>0)
				EnableGroup(4);
			else
				EnableGroup(1);

		}
		
		if(group4.Length>0 && _group4Counter >= group4.Length){
			_group4Counter = 0;
			EnableGroup(1);
		}
	}
	
	private void EnableGroup(int groupNumber){
		switch (groupNumber) {
			case 1:
				foreach (TrafficLight tempTrafficLight in group_1) {
					tempTrafficLight.OpenForCars();
				}
				
				ATimer.TimedFunction(OpenedTimerSwitcher/2, ()=>{
					foreach (TrafficLight tempTrafficLight in group_1) {
						tempTrafficLight.CloseForCars();
					}
				});
				
				break;
			case 2:
				foreach (TrafficLight tempTrafficLight in group_2) {
					tempTrafficLight.OpenForCars();
				}
				
				ATimer.TimedFunction(OpenedTimerSwitcher/2, ()=>{
					foreach (TrafficLight tempTrafficLight in group_2) {
						tempTrafficLight.CloseForCars();
					}
				});
				break;
			case 3:
				foreach (TrafficLight tempTrafficLight in group3) {
					tempTrafficLight.OpenForCars();
				}
				
				ATimer.TimedFunction(OpenedTimerSwitcher/2, ()=>{
					foreach (TrafficLight tempTrafficLight in group3) {
						tempTrafficLight.CloseForCars();
					}
				});
				break;
			case 4:
				foreach (TrafficLight tempTrafficLight in group4) {
					tempTrafficLight.OpenForCars();
				}
				
				ATimer.TimedFunction(OpenedTimerSwitcher/2, ()=>{
					foreach (TrafficLight tempTrafficLight in group4) {
						tempTrafficLight.CloseForCars();
					}
				});
				break;
		}
	}
}
