/*
 * On enable, picks a random kill animation for the weapon the character currently holds and
 * crossfades to it. After that clip's length it re-enables movement and switches to idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class DexterKillBehaviour : ABehaviour<DexterBehaviour> {

	[System.Serializable]
	public class WeaponAnimation
	{
		public WeaponKillRoomType weaponType;
		public string[] animationName;
	}

	public WeaponAnimation[] weaponAnimations; 

	public override void AOnEnable ()
	{
		base.AOnEnable ();

		Dictionary<WeaponKillRoomType, string[]> animationDictionary = new Dictionary<WeaponKillRoomType, string[]>();

		for( int i = 0; i < this.weaponAnimations.Length; i++ ) {

			// The lookup is rebuilt on every enable, and Dictionary.Add throws if two entries
			// share a weapon type.
			animationDictionary.Add( this.weaponAnimations[i].weaponType, this.weaponAnimations[i].animationName );
		}

		string[] animationOfCurrentWeapon = animationDictionary[ ((DexterManager)this.manager).currentWeapon.type ];
		// Random.Range with ints excludes the upper bound, so three names give an index from 0 to
		// 2.
		string animationToPlay = animationOfCurrentWeapon[ UnityEngine.Random.Range( 0, animationOfCurrentWeapon.Length) ]; 
					 
		this.manager.animation.CrossFade( animationToPlay );
		
		ATimer.TimedFunction ( this.manager.animation[animationToPlay].length, delegate {

			((DexterManager)this.manager).EnableMoviment();
			this.manager.ChangeToBehaviour( DexterBehaviour.Idle );
		});

	}
}
