/*
 * Runs the punch combo for the Dexter character as one behaviour of its behaviour manager. When a
 * new combo starts, enabling picks one of two opening hooks at random. Every move goes through
 * PlayAnimation, which crossfades the clip, records the hit reaction and starts three timers: one
 * arms the striking hand's trigger, one returns to Fight near the clip's end, and one opens a
 * window for the next left-click. Hand triggers report hits through OnHitEnemy. Disabling stops
 * the timers, disarms both hands and resets the combo counter.
 */
using UnityEngine;
using System.Collections.Generic;
using Manager.Behaviours;

public class DexterPunchBehaviour : ABehaviour<DexterBehaviour> 
{
	/// <summary>
	/// Count of opening hooks; AOnEnable maps index 0 to HookLeft and index 1 to HookRight.
	/// </summary>
	private const int NUMBER_OF_ANIMATIONS = 2;
	
	public ATriggerEnterDetector triggerRightHand;
	public ATriggerEnterDetector triggerLeftHand;
	public System.Action<NPCGuard, ReactHitGuard> OnHitEnemy;

	private List<int> _listRandomAnimations;
	private ATimerNodule _timerEnableTrigger;
	private ATimerNodule _timerFight;
	private ATimerNodule _timerToMakeCombo;
	private ReactHitGuard _currentReactType;

	private bool _canMakeOtherCombo;
	private int _currentComboNumber;
	private string _oldAnimation;
	
	public override void AInitialize ()
	{
		base.AInitialize ();

		_currentComboNumber = 0;

		// Each hand trigger reacts only to Guard or Enemy tags and only while Punch is the active
		// behaviour. It reports the current move's reaction type and then turns its own collider
		// off, so one swing lands at most one hit.
		triggerRightHand.onTriggerEnter += (collider) => 
		{
			if (collider.tag == "Guard" || collider.tag == "Enemy")
				if(manager.IsActive(DexterBehaviour.Punch))
				{
					if(OnHitEnemy != null)
					{
						OnHitEnemy(collider.GetComponent<NPCGuard>(), _currentReactType);
					}
					triggerRightHand.collider.enabled = false;
				}
		};

		// Same as the right-hand handler, for the left hand.
		triggerLeftHand.onTriggerEnter += (collider) => 
		{
			if (collider.tag == "Guard" || collider.tag == "Enemy")
				if(manager.IsActive(DexterBehaviour.Punch))
				{
					if(OnHitEnemy != null)
					{
						OnHitEnemy(collider.GetComponent<NPCGuard>(), _currentReactType);
					}
					triggerLeftHand.collider.enabled = false;
				}
		};

		// Both opener indices start out available.
		_listRandomAnimations = new List<int> ();
		for(int i = 0; i < NUMBER_OF_ANIMATIONS; i++)
			_listRandomAnimations.Add(i);
	}

	public override void AOnEnable ()
	{
		if(_currentComboNumber == 0)
		{
			int animationChoosed = _listRandomAnimations[Random.Range(0, _listRandomAnimations.Count)];
			if(animationChoosed == 0)
			{
				PlayAnimation("HookLeft",  1f, 0.4f, false, 0.4f, ReactHitGuard.Front);
			}
			else if(animationChoosed == 1)
			{
				PlayAnimation("HookRight", 1.15f, 0.4f, true, 0.41f, ReactHitGuard.Right);
			}

			// PlayAnimation has already raised the counter from 0 to 1, and it stays 1 here;
			// ButtonPunch reads that value to choose an uppercut.
			_currentComboNumber = 1;
			// The list is rebuilt without the opener just used. With two openers, the next combo
			// always starts with the other one: HookLeft, then HookRight, then HookLeft.
			_listRandomAnimations = new List<int> ();
			for(int i = 0; i < NUMBER_OF_ANIMATIONS; i++)
				_listRandomAnimations.Add(i);
			_listRandomAnimations.Remove(animationChoosed);
		}
	}
	
	private void PlayAnimation (string p_name, float p_animationSpeed, float p_cutTime, bool isRightHand, float p_timeToEnableCollider, ReactHitGuard p_reactType)
	{
		manager.animation[p_name].speed = p_animationSpeed;
		manager.animation.CrossFade (p_name);

		_currentReactType = p_reactType;
		_canMakeOtherCombo = false;
		_currentComboNumber ++;
		_oldAnimation = p_name;

		// Both hands are disarmed at the start of every move and only the enable timer re-arms
		// one, so a hit from the previous move cannot carry over.
		triggerRightHand.collider.enabled = false;
		triggerLeftHand.collider.enabled = false;

		_timerFight = ATimer.TimedFunction (manager.animation [p_name].length - p_cutTime, () => 
		{
			manager.ChangeToBehaviour(DexterBehaviour.Fight);
		});

		_timerEnableTrigger = ATimer.TimedFunction (p_timeToEnableCollider, () => 
		{
			if(isRightHand)
			{
				triggerRightHand.collider.enabled = true;
			}
			else
			{
				triggerLeftHand.collider.enabled = true;
			}
		});

		// The next-press window opens 0.3 seconds before the Fight switch. With a cut of 0.4, it
		// opens at length minus 0.7 and closes when Fight takes over at length minus 0.4.
		_timerToMakeCombo = ATimer.TimedFunction (manager.animation [p_name].length - p_cutTime - 0.3f, () => 
		{
			_canMakeOtherCombo = true;
		});
	}

	public override void AUpdate ()
	{
		if (_currentComboNumber > 0 && Input.GetMouseButtonDown (0))
		{
			ButtonPunch();
		}
	}

	public void ButtonPunch ()
	{
		// The counter runs from 1 to 3 (opener, uppercut, finisher), and at 3 further presses are
		// ignored until the behaviour is disabled. The pending trigger and Fight timers are
		// stopped so the old move cannot re-arm a hand or end the chain.
		if (_currentComboNumber > 0 && _currentComboNumber < 3 && _canMakeOtherCombo) 
		{
			if(_timerEnableTrigger != null) _timerEnableTrigger.Stop();
			if(_timerFight != null) _timerFight.Stop();
		
			// Follow-ups alternate hands: HookLeft leads to UppercutRight and then HookLeft, while
			// HookRight leads to UppercutLeft and then PowerPunch.
			if(_currentComboNumber == 1)
			{
				if(_oldAnimation == "HookLeft")
				{
					PlayAnimation("UppercutRight", 1f, 0.3f, true, 0.41f, ReactHitGuard.Right);
				}
				else if(_oldAnimation == "HookRight")
				{
					PlayAnimation("UppercutLeft", 1f, 0.3f, false, 0.4f, ReactHitGuard.Front);
				}
			}

			else if(_currentComboNumber == 2)
			{
				if(_oldAnimation == "UppercutRight")
				{
					PlayAnimation("HookLeft", 1f, 0.35f, false, 0.4f, ReactHitGuard.Front);
				}
				else if(_oldAnimation == "UppercutLeft")
				{
					PlayAnimation("PowerPunch", 1f, 0.3f, true, 0.4f, ReactHitGuard.Front);
				}
			}
		}
	}

	public override void AOnDisable ()
	{
		if(_timerEnableTrigger != null) _timerEnableTrigger.Stop();
		if(_timerFight != null) _timerFight.Stop();
		if(_timerToMakeCombo != null) _timerToMakeCombo.Stop();
		triggerRightHand.collider.enabled = false;
		triggerLeftHand.collider.enabled = false;
		// With the counter back at 0, the next enable starts a fresh combo with an opener.
		_currentComboNumber = 0;
	}
}
