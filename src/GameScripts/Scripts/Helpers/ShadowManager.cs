/*
 * When a collider tagged Player enters this trigger, plays Dexter's enter-shadow stalk sound.
 */
using UnityEngine;

public class ShadowManager : MonoBehaviour {

	private void OnTriggerEnter(Collider who)
	{
		if(who.tag == "Player")
		{
			DexterManager myDexter = who.gameObject.GetComponent<DexterManager>();
			
			myDexter.complexStalkSounds.PlaySoundOnEnterShadow();
		}
	}
}
