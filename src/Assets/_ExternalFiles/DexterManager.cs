/*
 * Controls the player character on top of ABehaviourManager<DexterBehaviour>. AInitialize
 * registers the static instance, hooks trigger and fight-behaviour events, and maps weapon types
 * to hand transforms. AUpdate runs the base update each frame, then reads InputManager to choose
 * Walk, Run or Idle and the stealth state. It also regenerates life while the character is moving
 * or idle and switches to Dead at zero. The activation callbacks keep four flags that block
 * movement input during jump, step-up, ladder and driving, and they raise the car enter and exit
 * events.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class DexterManager : ABehaviourManager<DexterBehaviour>
{
    /// <summary>
    /// Assigned in AInitialize and null before that. A later AInitialize on another instance
    /// replaces it.
    /// </summary>
    static DexterManager _instance;
    public static DexterManager instance { get { return _instance; } }

    /// <summary>
    /// Health in the range 0..1. It starts at 1, each unblocked Hit removes 0.2, and it regains 0.2
    /// per second in Idle, Run or Walk, capped at 1.
    /// </summary>
    float _life;
    public float life { get { return _life; } }
	
    public Transform pointer;

    DexterComplexStalkSounds _complexStalkSounds;
    public DexterComplexStalkSounds complexStalkSounds { get { return _complexStalkSounds; } }

    public DexterState currentState;

    public ATriggerEnterDetector forceMovimentDetector;
    public Transform mainBone;
    public Transform handWeaponBone;
    public DexterWeaponPlacement[] weaponPlacement;

    /// <summary>
    /// Mirrors whether Jump, StepUp, OnLadder or Driving is active. While any one is set,
    /// CheckDexterMovimentation changes no behaviour.
    /// </summary>
    bool _jumpBehActivated, _stepupBehActivated, _onladderBehActivated, _drivindBehActivated;
    /// <summary>
    /// Built from weaponPlacement in AInitialize. A duplicate weapon type in that array makes
    /// Dictionary.Add throw, and SetWeapon with an unmapped type throws on lookup.
    /// </summary>
    Dictionary<WeaponKillRoomType, Transform> _dictWeaponPlacement;

    public event Action onCarIn;
    public event Action onCarOut;

    DriveableCar _currentCar;
    public DriveableCar currentCar
    {
        get { return _currentCar; }
        set { _currentCar = value; }
    }

    InteractiveObject _currentInteractiveObjectOnSight;
    public InteractiveObject currentInteractiveObjectOnSight { get { return _currentInteractiveObjectOnSight; } }

    // Use this for initialization
    public override void AInitialize()
    {
        _instance = this;

        _complexStalkSounds = new DexterComplexStalkSounds();

        base.AInitialize();

        _life = 1f;

        // Each tag is checked on its own, so the last matching switch wins. A ladder trigger is
        // ignored while already on a ladder. Otherwise it stores the ladder's parent
        // InteractiveObject before switching, so that object is set when OnLadder begins.
        forceMovimentDetector.onTriggerEnter += delegate(Collider who)
        {
            if (who.tag == "JumpTrigger")
            {
                ChangeToBehaviour(DexterBehaviour.Jump);
            }
            if (who.tag == "StepUpTrigger")
            {
                ChangeToBehaviour(DexterBehaviour.StepUp);
            }
            if (who.tag == "LadderTrigger" && !IsActive(DexterBehaviour.OnLadder))
            {
                _currentInteractiveObjectOnSight = who.transform.parent.GetComponent<InteractiveObject>();

                ChangeToBehaviour(DexterBehaviour.OnLadder);
            }

        };

        _dictWeaponPlacement = new Dictionary<WeaponKillRoomType, Transform>();
        for (int i = 0; i < weaponPlacement.Length; i++)
        {
            _dictWeaponPlacement.Add(weaponPlacement[i].weaponType, weaponPlacement[i].handTransform);
        }

        ((DexterPunchBehaviour)GetBehaviour(DexterBehaviour.Punch)).OnHitEnemy += delegate(NPCGuard npcGuard, ReactHitGuard reactType)
        {
            // Re-raises punch hits through this manager's OnHitEnemy, so listeners only subscribe
            // here.
            if (OnHitEnemy != null)
                OnHitEnemy(npcGuard, reactType);
        };

        ((DexterCounterPunchBehaviour)GetBehaviour(DexterBehaviour.CounterPunch)).OnHitEnemy += delegate(NPCGuard npcGuard)
        {
            // Counter punch hits are always reported with ReactHitGuard.Front.
            if (OnHitEnemy != null)
                OnHitEnemy(npcGuard, ReactHitGuard.Front);
        };

        ((DexterFightBehaviour)GetBehaviour(DexterBehaviour.Fight)).OnCounterAttack += delegate()
        {
            // A counter-attack signalled by the fight behaviour switches straight into
            // CounterPunch.
            CounterAttack();
        };

        _canMove = true;
    }

    /// <summary>
    /// True while any movement-blocking behaviour is active.
    /// </summary>
    bool IsControlBloked()
    {
        return _jumpBehActivated || _stepupBehActivated || _onladderBehActivated || _drivindBehActivated;
    }

    /// <summary>
    /// A null behaviour is ignored. Behaviours not listed leave the flags unchanged.
    /// </summary>
    protected override void OnBehaviourActivated(ABehaviour<DexterBehaviour> beh)
    {
        if (beh == null)
        {
            return;
        }

        switch (beh.behaviour)
        {
            case DexterBehaviour.Driving:
                _drivindBehActivated = true;
                if (onCarIn != null)
                    onCarIn();
                break;
            case DexterBehaviour.Jump:
                _jumpBehActivated = true;
                break;
            case DexterBehaviour.StepUp:
                _stepupBehActivated = true;
                break;
            case DexterBehaviour.OnLadder:
                _onladderBehActivated = true;
                break;
        }
    }

    protected override void OnBehaviourDeactivated(ABehaviour<DexterBehaviour> beh)
    {
        if (beh == null)
        {
            return;
        }

        switch (beh.behaviour)
        {
            case DexterBehaviour.Driving:
                _drivindBehActivated = false;
                if (onCarOut != null)
                    onCarOut();
                break;
            case DexterBehaviour.Jump:
                _jumpBehActivated = false;
                break;
            case DexterBehaviour.StepUp:
                _stepupBehActivated = false;
                break;
            case DexterBehaviour.OnLadder:
                _onladderBehActivated = false;
                break;
        }
    }

    bool _canMove;
    public bool canMove { get { return _canMove; } }

    public void InjectGuard(NPCGuard guard)
    {
        ChangeToBehaviour(DexterBehaviour.Inject, guard);
    }
	
    /// <summary>
    /// Dead, Inject or disabled movement skip input, regeneration and the death check for this
    /// frame.
    /// </summary>
    public override void AUpdate()
    {
        base.AUpdate();

        if (IsActive(DexterBehaviour.Dead) || !_canMove || IsActive(DexterBehaviour.Inject))
            return;

        CheckDexterMovimentation();
        CheckDexterState();

        if (IsActive(DexterBehaviour.Idle) || IsActive(DexterBehaviour.Run) || IsActive(DexterBehaviour.Walk))
        {
            // A hit at 0.8 followed by one second in Idle gives 0.8 + 0.2 = 1.0, then Mathf.Min
            // keeps it at 1.
            _life += Time.deltaTime * 0.2f;
            _life = Mathf.Min(_life, 1);
        }

        // Catches life that reached zero by some path other than Hit.
        if (_life <= 0)
        {
            ChangeToBehaviour(DexterBehaviour.Dead);
        }

    }

    /// <summary>
    /// Stealth only when Ctrl is held without Shift or Space. Any other key mix gives Normal.
    /// </summary>
    void CheckDexterState()
    {
        bool isRunning = InputManager.Instance.GetShiftKey();
        bool isStealth = InputManager.Instance.GetCntrlKey();
        bool isJumping = InputManager.Instance.GetSpaceKey();

        if (isStealth && !isRunning && !isJumping)
            currentState = DexterState.Stealth;
        else
            currentState = DexterState.Normal;
    }

    /// <summary>
    /// With input, Walk needs neither Shift nor Space, and Run needs Shift without Space or Ctrl.
    /// Shift+Ctrl or Space held leaves the current behaviour unchanged. With no input it goes Idle.
    /// The IsActive checks avoid restarting a behaviour that is already running.
    /// </summary>
    void CheckDexterMovimentation()
    {
        float v = InputManager.Instance.GetVerticalAxis();
        float h = InputManager.Instance.GetHorizontalAxis();

        bool isRunning = InputManager.Instance.GetShiftKey();
        bool isStealth = InputManager.Instance.GetCntrlKey();
        bool isJumping = InputManager.Instance.GetSpaceKey();

        if (!IsControlBloked())
        {
            if (v != 0 || h != 0)
            {
                if (!isRunning && !isJumping && !IsActive(DexterBehaviour.Walk))
                    ChangeToBehaviour(DexterBehaviour.Walk);

                if (isRunning && !isJumping && !isStealth && !IsActive(DexterBehaviour.Run))
                    ChangeToBehaviour(DexterBehaviour.Run);
            }
            else
            {
                if (!IsActive(DexterBehaviour.Idle))
                    ChangeToBehaviour(DexterBehaviour.Idle);
            }
        }
    }

    Weapon _currentWeapon;
    public Weapon currentWeapon { get { return _currentWeapon; } }

    /// <summary>
    /// Forces Idle before clearing _canMove, because AUpdate stops calling the movement checks once
    /// _canMove is false and would otherwise leave the last movement behaviour running.
    /// </summary>
    public void DisableMoviment()
    {
        ChangeToBehaviour(DexterBehaviour.Idle);
        _canMove = false;
    }

    public void EnableMoviment()
    {
        _canMove = true;
    }

    /// <summary>
    /// Parents the weapon to the hand transform mapped for its type and zeroes its local position
    /// and rotation so it sits exactly on that transform.
    /// </summary>
    public void SetWeapon(Weapon weapon)
    {
        _currentWeapon = weapon;
        weapon.transform.parent = _dictWeaponPlacement[weapon.type];
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;
    }
	
    private string[] _pathToPunchSounds = new string[]
	{
        "Audio/Fight/Punch01",
        "Audio/Fight/Punch02",
        "Audio/Fight/Punch03",
        "Audio/Fight/Punch04",
        "Audio/Fight/Punch05",
        "Audio/Fight/Punch06",
        "Audio/Fight/Punch07"
	};

    public event Action onCombatLost;
    public event Action<NPCGuard, ReactHitGuard> OnHitEnemy;

    /// <summary>
    /// While the first active behaviour is Fight in BLOCK state, a hit only triggers ReactBlock.
    /// During CounterPunch it is ignored. Otherwise it costs 0.2 life and plays a random punch
    /// sound. At zero life it fires onCombatLost before switching to Dead; above zero it switches
    /// to Hit.
    /// </summary>
    public void Hit()
    {
        if (currentActiveBehaviours[0].behaviour == DexterBehaviour.Fight && ((DexterFightBehaviour)GetBehaviour(DexterBehaviour.Fight)).currentState == DexterFightBehaviour.FightState.BLOCK)
        {
            ChangeToBehaviour(DexterBehaviour.ReactBlock);
            return;
        }

        if (IsActive(DexterBehaviour.CounterPunch))
        {
            return;
        }

        _life -= 0.2f;
		
		AudioClip hitClip = ADataManager.GetAudio( AUtilities.GetRandom( _pathToPunchSounds ), true );
		// A clip that fails to load is skipped without a sound.
		if(hitClip!=null)
		{
                SoundManager.PlaySound(hitClip, SoundLayer.SFX);
		}
		
        if (_life <= 0)
        {
            if (onCombatLost != null)
                onCombatLost();
            ChangeToBehaviour(DexterBehaviour.Dead);
        }
        else
            ChangeToBehaviour(DexterBehaviour.Hit);
    }

    public void BlockButton()
    {
        ((DexterFightBehaviour)GetBehaviour(DexterBehaviour.Fight)).BlockButton();
    }

    public void BlockButtonUp()
    {
        ((DexterFightBehaviour)GetBehaviour(DexterBehaviour.Fight)).BlockButtonUp();
    }

    /// <summary>
    /// Both the fight and punch behaviours receive the press.
    /// </summary>
    public void PunchButton()
    {
        ((DexterFightBehaviour)GetBehaviour(DexterBehaviour.Fight)).PunchButton();
        ((DexterPunchBehaviour)GetBehaviour(DexterBehaviour.Punch)).ButtonPunch();
    }

    public void CounterAttack()
    {
        ChangeToBehaviour(DexterBehaviour.CounterPunch);
    }

    public void EnableCounterAttack()
    {
        ((DexterFightBehaviour)GetBehaviour(DexterBehaviour.Fight)).EnableCounterAttack();
    }

    public void DisableCounterAttack()
    {
        ((DexterFightBehaviour)GetBehaviour(DexterBehaviour.Fight)).DisableCounterAttack();
    }
}

/// <summary>
/// Serializable pair copied into _dictWeaponPlacement by AInitialize, one entry per weapon type.
/// </summary>
[System.Serializable]
public class DexterWeaponPlacement
{
    public WeaponKillRoomType weaponType;
    public Transform handTransform;
}
