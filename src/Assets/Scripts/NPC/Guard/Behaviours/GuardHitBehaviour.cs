public enum ReactHitGuard  {
	Left,Right,Front=Right
}

public class GuardHitBehaviour : ABehaviour <NPCBehaviourType> {
	
	private string _reactType;
	private float _crossfadeTime;
	private float _speedTime;
	private ATimerNodule _timerReaction;
	
	public override void AOnEnable ()
	{
		((NPCGuard)manager).npcAnimation[_reactType].speed = _speedTime;
		((NPCGuard)manager).npcAnimation.CrossFade(_reactType, _crossfadeTime);
		
		_timerReaction = ATimer.TimedFunction(((NPCGuard)manager).npcAnimation[_reactType].length - 0.2f, ()=>{
			if(((NPCGuard)manager).state != GuardState.Dead)
				manager.ChangeToBehaviour( NPCBehaviourType.WalkingIdle,true );
		});
	}
	
	public override void AOnDisable ()
	{
		_timerReaction.Stop();
	}
	
	public void SetReactType(ReactHitGuard p_reactHit){
		switch (p_reactHit) {
			case ReactHitGuard.Left:
				_reactType ="ReactHeadF";
				_crossfadeTime = 0.15f;
				_speedTime = 0.7f;
				break;
			case ReactHitGuard.Right:
				_reactType ="ReactHeadF";
				_crossfadeTime = 0.15f;
				_speedTime = 0.7f;
				break;
		}
	}
}
