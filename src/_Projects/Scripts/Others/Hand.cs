/*
 * Trigger on a hand collider. Touching a collider tagged Player disables the hand collider, so
 * each enabled swing reports at most one hit, then invokes OnHitDexter. EnableCollider arms it
 * again.
 */
using UnityEngine;
using System;

public class Hand : ATriggerEnterDetector {
	public Collider handCollider;
	public Action OnHitDexter;

	private PunchType _punchType;

	public PunchType punchType{
		get{
			return _punchType;
		}
		set{
			_punchType = value;
		}
	}

	public void OnTriggerEnter(Collider who){
		if (who.tag == "Player") {
			DisableCollider();

			if(OnHitDexter!=null){
				OnHitDexter();
			}
		}
	}

	public void EnableCollider(){
		handCollider.enabled = true;
	}

	public void DisableCollider(){
		handCollider.enabled = false;
	}


}
