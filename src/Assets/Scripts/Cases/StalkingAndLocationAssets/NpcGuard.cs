/*
 * A guard NPC that walks a path, detects Dexter with line-of-sight raycasts and then fights him,
 * takes hits or can be injected. AInitialize links Dexter, builds the inject button style and
 * re-raises events from its fighting, dead, inject and running behaviours as its own events, which
 * StalkManager subscribes to. AUpdate and AOnGUI act only while state is Guarding. Hit counts down
 * life points and picks between the hit and dead behaviours. SetDeadStart only takes effect if it
 * is called before AInitialize.
 */
using UnityEngine;

public class NPCGuard : NPCManager {

	public LayerMask layerRaycast;

	/// <summary>
	/// Reused by each detection raycast to receive the hit; only the collider tag is read from it.
	/// </summary>
	private RaycastHit _raycastHit;

	private AudioClip[] _punchSounds;
	private const float DamageFromDexterHook = 0.3f;

	public event System.Action onDexterDetected;
	public event System.Action onDead;
	public event System.Action onHitDexter;
	public event System.Action onArriveDexterFight;
	public event System.Action OnEnableCounterAttack;
	public event System.Action OnDisableCounterAttack;

	#region Properties
	private string[] _pathToPunchSounds = {
		"Audio/Fight/Punch01",
		"Audio/Fight/Punch02",
		"Audio/Fight/Punch03",
		"Audio/Fight/Punch04",
		"Audio/Fight/Punch05",
		"Audio/Fight/Punch06",
		"Audio/Fight/Punch07"
	};
	public DexterManager dexter {
		get {
			return _dexter;
		}
	}
	private DexterManager _dexter;
	public NPCGuardPlacement placement {
		get {
			return _placement;
		}
	}
	private NPCGuardPlacement _placement;

	/// <summary>
	/// Set by SetDeadStart and read by AInitialize to spawn the guard already lying in its dead
	/// pose.
	/// </summary>
	private bool _startDead = false;
	private Vector3 _positionDead;
	private Vector3 _rotationDead;
	#endregion

	public GuardState state;

	AStyle _injectBtn;

	#region Core

	/// <summary>
	/// Starts at 1 and loses 0.4 per Hit. Death needs a value strictly below zero, so the third hit
	/// kills (1, 0.6, 0.2, -0.2).
	/// </summary>
	private float _lifePoints = 1;

	public virtual void AInitialize(Paths path, DexterManager dexterLinker) {

		AInitialize(path);

		_dexter = dexterLinker;

		// The inject button style comes from a shared atlas and is drawn by AOnGUI.
		Texture2D atlas = ADataManager.GetTexture("Atlas/PersistentScenes_01", true);
		_injectBtn = new AStyle();
		_injectBtn.textureNormal = ADataManager.GetAImageFromAtlas(atlas, "btn_inject");
		_injectBtn.textureDown = ADataManager.GetAImageFromAtlas(atlas, "btn_inject_selected");

		#region FightingBehavior
		// Behaviour events are relayed through this guard's own events, so listeners only
		// subscribe to the guard. Each relay checks for subscribers at the moment it fires.
		GuardCombatAction fightBehavior = (GuardCombatAction)GetBehaviour(NPCBehaviourType.Fighting);
		
		fightBehavior.onHitDexter += () => {
			if(onHitDexter != null) {
				onHitDexter();
			}
		};
		fightBehavior.OnEnableCounterAttack += () => {
			if(OnEnableCounterAttack != null) {
				OnEnableCounterAttack();
			}
		};
		fightBehavior.OnDisableCounterAttack += () => {
			if(OnDisableCounterAttack != null) {
				OnDisableCounterAttack();
			}
		};
		#endregion
		
		((GuardDeadBehaviour)GetBehaviour(NPCBehaviourType.Dead)).OnDead += () => {
			if(onDead != null) {
				onDead();
			}
		};
		((GuardInjectedBehaviour)GetBehaviour(NPCBehaviourType.Inject)).OnDead += () => {
			// A death by injection raises the same onDead as a death in a fight, so listeners
			// cannot tell the two apart.
			if(onDead != null) {
				onDead();
			}
		};

		GuardRunningBehaviour guardRun = ((GuardRunningBehaviour)GetBehaviour(NPCBehaviourType.Running));
		guardRun.OnArriveDexterToFight += () => {
			if(onArriveDexterFight != null) {
				onArriveDexterFight();
			}
		};

		// This is only true if SetDeadStart ran before this call. The guard is then moved to the
		// stored pose and switched straight to Dead.
		if(_startDead) {
			transform.position = _positionDead;
			transform.eulerAngles = _rotationDead;
			ChangeToBehaviour(NPCBehaviourType.Dead);
		}
	}
	
	public override void AUpdate() {
		// Dead and WaitingFight skip even the base update.
		if(state == GuardState.Dead || state == GuardState.WaitingFight) {
			return;
		}

		base.AUpdate();
	
		switch (state) {
			case GuardState.Guarding:
			
				// A Player collider inside the detector only counts if a ray on layerRaycast
				// reaches Dexter first, so geometry on that layer blocks detection.
				foreach(Collider collider in detector.collidersInside) {
					if(collider.tag == "Player") {
						Vector3 dexterHeightOffset;

						// The ray aims above Dexter's origin, higher in stealth. Ray normalizes
						// the direction, so only its heading matters, and the cast length is
						// unbounded.
						if(_dexter.currentState == DexterState.Stealth) {
							dexterHeightOffset = new Vector3(0, 1.8f, 0);
						} else {
							dexterHeightOffset = new Vector3(0, 0.4f, 0);
						}

						if(Physics.Raycast(new Ray(transform.position, _dexter.transform.position + dexterHeightOffset - transform.position), out _raycastHit, float.PositiveInfinity, layerRaycast)) {
							
							if(_raycastHit.collider.tag == "Player") {
								
								if(onDexterDetected != null) {
									onDexterDetected();
								}
								ChangeToBehaviour(NPCBehaviourType.Fighting);
								return;
							}
						}
					}
				}

				// In stealth, Dexter is also caught without the detector: he is detected within 6
				// units of the raised aim point if the ray is clear.
				if(_dexter.currentState == DexterState.Stealth) {

					if(Vector3.Distance(transform.position, _dexter.transform.position+new Vector3(0, 1.8f, 0)) < 6) {
						if(Physics.Raycast(new Ray(transform.position, _dexter.transform.position+new Vector3(0, 1.8f, 0) - transform.position), out _raycastHit, float.PositiveInfinity, layerRaycast)) {
							if(_raycastHit.collider.tag == "Player") {
								if(onDexterDetected != null) {
									onDexterDetected();
								}
								ChangeToBehaviour(NPCBehaviourType.Fighting);
							}
						}
					}
				}
			break;
		}
	}

	public override void AOnGUI() {
		base.AOnGUI();

		// The inject prompt appears only while guarding, within 2 units of a Dexter who is not
		// dead.
		if(state != GuardState.Guarding) {
			return;
		}

		if(Vector3.Distance(_dexter.transform.position, transform.position) < 2 && state == GuardState.Guarding) {
			if(!_dexter.IsActive(DexterBehaviour.Dead)) {
				// The button is anchored to the bottom-right corner, 30 from the right edge and
				// 160 above the bottom. Clicking it or pressing E starts the inject behaviour and
				// tells Dexter which guard he injects.
				if(AGUI.Button(new Rect(AScreen.width - _injectBtn.textureNormal.width - 30, AScreen.height - _injectBtn.textureNormal.height - 160, _injectBtn.textureNormal.width, _injectBtn.textureNormal.height), _injectBtn) || Input.GetKeyDown(KeyCode.E)) {
					ChangeToBehaviour(NPCBehaviourType.Inject);
					_dexter.InjectGuard(this);
				}
			}
		}
	}
	#endregion
	#region Placement
	public void SetPlacement(NPCGuardPlacement placement) {
		_placement = placement;

		// Teleports the guard to the first node of the placement path, so the path needs at least
		// one node.
		transform.position = _placement.path.pathNodes[0].transform.position;
		transform.rotation = _placement.path.pathNodes[0].transform.rotation;
	}
	#endregion
	#region Inject
	public void ReceiveInject() {
		// The cast assumes the behaviour registered under Inject is a GuardInjectedBehaviour.
		GuardInjectedBehaviour injectBehaviour = (GuardInjectedBehaviour) GetBehaviour(NPCBehaviourType.Inject);
		injectBehaviour.ReactToInjection();
	}
	#endregion

	public void Hit(ReactHitGuard reactType) {

		_lifePoints -= 0.4f;
		// A random punch clip is loaded on each hit and only played if loading returned a clip.
		AudioClip hitClip = ADataManager.GetAudio (_pathToPunchSounds.GetRandom<string>(), true);
		if (hitClip != null) {
			SoundManager.PlaySound(hitClip, SoundLayer.SFX);
		}



		if(_lifePoints < 0) {
			ChangeToBehaviour(NPCBehaviourType.Dead);

			// The killing blow gets a slow-motion zoom. The camera of the first active camera
			// behaviour is taken and its field of view noted.
			Camera _camera = ((ACameraBehaviour<CameraBehaviours>)ACameraManager<CameraBehaviours>.Instance.currentActiveBehaviours[0]).currentCamera;
			float _startValue = _camera.fov;


			// After 0.1 the time scale drops to 0.3 and the field of view widens by 15 over 0.15.
			// After 0.4 the time scale returns to 1 and the field of view eases back to the noted
			// value.
			ATimer.TimedFunction (0.1f, () => {
				Time.timeScale = 0.3f;
				ATween.FloatTo (_camera.fov, _camera.fov + 15, 0.15f, false, ATweenEase.CubicOut, false, 0, (float p_value) => {
					_camera.fov = p_value;
				});
			});
			
			ATimer.TimedFunction (0.4f, () => {
				Time.timeScale = 1f;
				ATween.FloatTo (_camera.fov , _startValue, 0.15f, false, ATweenEase.CubicOut, false, 0, (float p_value) => {
					_camera.fov = p_value;
				});
			});
		}
		else {
			// Otherwise the react type is stored on the hit behaviour before switching to it.
			GuardHitBehaviour hitBehaviour = (GuardHitBehaviour) GetBehaviour(NPCBehaviourType.Hit);
			hitBehaviour.SetReactType(reactType);
			ChangeToBehaviour(NPCBehaviourType.Hit);
		}
	}

	/// <summary>
	/// Must be called before AInitialize; any later call only stores the pose.
	/// </summary>
	public void SetDeadStart(Vector3 positionDead, Vector3 rotationDead) {
		_startDead = true;
		_positionDead = positionDead;
		_rotationDead = rotationDead;
	}
}
