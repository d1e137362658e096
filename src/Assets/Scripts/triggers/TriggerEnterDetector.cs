/*
 * When a collider tagged Enemy enters, shows the linked marker and tells that collider's
 * SuspectManager it entered.
 */
using UnityEngine;

public class TriggerEnterDetector : MonoBehaviour {
	
	public MarkEventTrigger toActivate;
	
	void OnTriggerEnter(Collider who){
		if(who.tag == "Enemy"){
			toActivate.Show();
			who.GetComponent<SuspectManager>().EnterLocation();
		}
	}
}
