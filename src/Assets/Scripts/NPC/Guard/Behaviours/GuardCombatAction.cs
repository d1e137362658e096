/*
 * Runs a guard's melee attack on Dexter. On enable it drops to Running if Dexter is beyond
 * HookMaxDistance. Otherwise it picks a combo of one or two different punches and schedules each
 * on an ATimer at a growing time offset, with a last timer that returns to WalkingIdle. Each punch
 * cross-fades its animation, raises the counter-attack events and times its hand colliders.
 * AOnDisable stops every pending timer, turns the colliders off and re-enables the nav mesh agent.
 * AUpdate keeps the guard facing Dexter each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuardCombatAction : ABehaviour <NPCBehaviourType> {
    public Hand[]		rightHand;
    public Hand[]		leftHand;
	
	public static float HookMaxDistance = 1.8f;
	
	private ATimerNodule 			_timerDisableCollider;
	private NPCGuard				_managerScript;
	private ATimerNodule			_timerEnableCollider = null;
	private ATimerNodule			_timerDisableCounterAttack;
	private ReactHitGuard			_reactType;
	
	private float					_addSequenceTime;
	private ATimerNodule[] 			_timerNodulesCombo;
	
	public System.Action			onHitDexter;
	public System.Action			OnEnableCounterAttack;
	public System.Action			OnDisableCounterAttack;

	public override void AInitialize ()
	{
		_timerDisableCollider = new ATimerNodule();
		_managerScript = manager.GetComponent<NPCGuard>();

		// Every hand's hit event is forwarded to the one onHitDexter delegate, so listeners don't
		// need to know which hand landed.
		foreach (Hand hand in rightHand) {
			hand.DisableCollider();
			hand.OnHitDexter += () => {
				if(onHitDexter != null)
					onHitDexter();
			};
		}
		
		foreach (Hand hand in leftHand) {
			hand.DisableCollider();
			hand.OnHitDexter += () => {
				if(onHitDexter != null)
					onHitDexter();
			};
		}
	}
	
	public override void AOnEnable ()
	{
		_managerScript.state = GuardState.AtackingDexter;
		// The agent stays off for the whole attack and is turned back on in AOnDisable.
		_managerScript.navMeshAgent.enabled = false;
		
		if(Vector3.Distance(manager.transform.position, _managerScript.dexter.transform.position) > HookMaxDistance){
			manager.ChangeToBehaviour(NPCBehaviourType.Running);
			return;
		}
		
		List<int> currentComboList = new List<int>();
		// Values 0 to 3 stand for HookRight, HookLeft, UppercutLeft and UppercutRight; removing
		// each pick at the end of the loop keeps a combo from repeating a punch.
		for (int i = 0; i < 4; i++) {
			currentComboList.Add(i);
		}
		
		// The integer overload of Random.Range excludes its maximum, so the combo has one or two
		// punches.
		int lengthOfCombo = Random.Range(1,3);
		_addSequenceTime = 0;
		_timerNodulesCombo = new ATimerNodule[lengthOfCombo + 1];
		
		for (int i = 0; i < lengthOfCombo+1; i++) {
			// The lambdas capture this per-iteration copy rather than the shared loop variable.
			int _index = i;
			if(i < lengthOfCombo){
				int newComboNumber; 
				if((newComboNumber = currentComboList[Random.Range(0, currentComboList.Count)])==0){
					float _cutTime = 0.5f;
					string _animName = "HookRight";
					_timerNodulesCombo[i] = ATimer.TimedFunction(_addSequenceTime, ()=>{
						PlayAnimation(_animName, 1.0f, _cutTime, true, 0.2f, _index, ReactHitGuard.Right);
					});
					// The next punch starts _cutTime before this clip ends so the cross-fade
					// overlaps them. For example, if HookRight lasts 1.5 s, the next punch starts
					// at offset 1.0 s.
					_addSequenceTime += (_managerScript.npcAnimation[_animName].length - _cutTime);
				}else if(newComboNumber==1){
					float _cutTime = 0.6f;
					string _animName = "HookLeft";
					_timerNodulesCombo[i] = ATimer.TimedFunction(_addSequenceTime, ()=>{
						PlayAnimation("HookLeft", 1.0f, _cutTime, false, 0.3f, _index, ReactHitGuard.Left);
					});
					_addSequenceTime += (_managerScript.npcAnimation[_animName].length - _cutTime);
				}else if(newComboNumber==2){
					float _cutTime = 0.2f;
					string _animName = "UppercutLeft";
					_timerNodulesCombo[i] = ATimer.TimedFunction(_addSequenceTime, ()=>{
						PlayAnimation("UppercutLeft", 1.0f, _cutTime, false, 0.4f, _index, ReactHitGuard.Left);
					});
					_addSequenceTime += (_managerScript.npcAnimation[_animName].length - _cutTime);
				}else if(newComboNumber==3){
					float _cutTime = 0.2f;
					string _animName = "UppercutRight";
					_timerNodulesCombo[i] = ATimer.TimedFunction(_addSequenceTime, ()=>{
						PlayAnimation("UppercutRight", 1.0f, _cutTime, true, 0.4f, _index, ReactHitGuard.Right);
					});
					_addSequenceTime += (_managerScript.npcAnimation[_animName].length - _cutTime);
				}
				
				currentComboList.Remove(newComboNumber);
			}else{
				// The last slot fires once the final punch's shortened length has passed and hands
				// control back to WalkingIdle.
				_timerNodulesCombo[lengthOfCombo] = ATimer.TimedFunction(_addSequenceTime, ()=>{
					manager.ChangeToBehaviour( NPCBehaviourType.WalkingIdle,true);
				});
			}
		}
	}
	
	private void PlayAnimation( string p_name, float p_animationSpeed, float p_cutTime, bool isRightHand, float p_timeToEnableCollider, int p_comboNumber, ReactHitGuard p_reactType){
		_managerScript.npcAnimation[p_name].speed = p_animationSpeed;
		
		_managerScript.npcAnimation.CrossFade(p_name);
		_reactType = p_reactType;
		
		// Only the first punch of a combo opens the counter-attack window. Every punch closes it
		// 0.5 s after it starts.
		if(p_comboNumber == 0){
			if(OnEnableCounterAttack != null)
				OnEnableCounterAttack();
		}
		
		_timerDisableCounterAttack =  ATimer.TimedFunction(0.5f, ()=>{
			if(OnDisableCounterAttack != null)
				OnDisableCounterAttack();
			
		});
					
		// The attacking hand's colliders go live only after p_timeToEnableCollider seconds, so the
		// wind-up can't register a hit.
		_timerEnableCollider = ATimer.TimedFunction(p_timeToEnableCollider, ()=>{
			if(isRightHand){
				foreach(Hand hand in rightHand){
					hand.EnableCollider();
				}
			}else{
				foreach(Hand hand in leftHand){
					hand.EnableCollider();
				}
			}
		});
		
		
		// Colliders go off at clip length minus p_cutTime, the same moment AOnEnable scheduled the
		// next punch to begin.
		_timerDisableCollider = ATimer.TimedFunction(_managerScript.npcAnimation[p_name].length - p_cutTime, ()=>{
			if(isRightHand){
				foreach(Hand hand in rightHand){
					hand.DisableCollider();
				}
			}else{
				foreach(Hand hand in leftHand){
					hand.DisableCollider();
				}
			}
		});
	}
	
	/// <summary>
	/// Any behaviour change, including a hit reaction mid-combo, passes through here, so all
	/// colliders, timers and the counter-attack window are cleared.
	/// </summary>
	public override void AOnDisable ()
	{
		foreach(Hand hand in rightHand){
			hand.DisableCollider();
		}
		foreach(Hand hand in leftHand){
			hand.DisableCollider();
		}
		if(_timerNodulesCombo!= null){
			for (int i = 0; i < _timerNodulesCombo.Length; i++) {
				if(_timerNodulesCombo[i].isAlive)
					_timerNodulesCombo[i].Stop();
			}
		}
		
		if(OnDisableCounterAttack != null)
			OnDisableCounterAttack();
		
		_managerScript.navMeshAgent.enabled = true;	
		
		if(_timerDisableCollider != null)
			_timerDisableCollider.Stop();
		
		if(_timerEnableCollider != null)
			_timerEnableCollider.Stop();
		
		if(_timerDisableCounterAttack != null)
			_timerDisableCounterAttack.Stop();
	}
	
	public override void AUpdate()
	{
		//Direcao para o player
		Vector3 dir = (_managerScript.dexter.transform.position- _managerScript.transform.position).normalized;
		// Zeroing the vertical part keeps the guard upright while it turns toward Dexter.
		_managerScript.transform.forward = new Vector3(dir.x, 0, dir.z);
	}
}
