/*
 * Only holds pointer, hand, manager and timer references; it defines no methods.
 */
using UnityEngine;

public class DexterCombatActionBehaviour : ABehaviour<DexterBehaviour>
{
	public Transform pointer;
	public Hand leftHand;
	public Hand rightHand;

	private DexterManager _managerScript;
	private ATimerNodule _timer;
}
