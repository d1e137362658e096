/// <summary>
/// Plays a guard's hit reaction. SetReactType sets the clip, cross-fade time and speed before the
/// behaviour is enabled. AOnEnable plays the clip and schedules a return to WalkingIdle unless the
/// guard is dead, and AOnDisable cancels that timer.
/// </summary>
public enum ReactHitGuard  {
	Left,Right,Front=Right
}

public class GuardHitBehaviour : ABehaviour <NPCBehaviourType> {
	
	private string _reactAnimation;
	private float _crossfadeTime;
	private float _animationSpeed;
	private ATimerNodule _timerReaction;
	
	public override void AOnEnable ()
	{
		((NPCGuard)manager).npcAnimation[_reactAnimation].speed = _animationSpeed;
		((NPCGuard)manager).npcAnimation.CrossFade(_reactAnimation, _crossfadeTime);
		
		// The clip's length is its duration at normal speed, so at speed 0.7 this switch comes
		// well before the clip visibly ends.
		_timerReaction = ATimer.TimedFunction(((NPCGuard)manager).npcAnimation[_reactAnimation].length - 0.2f, ()=>{
			if(((NPCGuard)manager).state != GuardState.Dead)
				manager.ChangeToBehaviour( NPCBehaviourType.WalkingIdle,true );
		});
	}
	
	public override void AOnDisable ()
	{
		_timerReaction.Stop();
	}
	
	/// <summary>
	/// Left and Right (Front is the same value as Right) set identical values.
	/// </summary>
	public void SetReactType(ReactHitGuard p_reactHit){
		switch (p_reactHit) {
			case ReactHitGuard.Left:
				_reactAnimation ="ReactHeadF";
				_crossfadeTime = 0.15f;
				_animationSpeed = 0.7f;
				break;
			case ReactHitGuard.Right:
				_reactAnimation ="ReactHeadF";
				_crossfadeTime = 0.15f;
				_animationSpeed = 0.7f;
				break;
		}
	}
}
