/*
 * Puts Dexter into the car given as the enable parameter and plays a door sequence driven by
 * tweens and the car's door events. Once the door has closed, it pins him to the seat and forwards
 * input to the car each frame. The action key starts the exit sequence. Music comes either from
 * the three car tracks, cycled in turn, or from the device media player. Which one depends on
 * GameModel's carSoundType, and AUpdate re-checks it every frame. AOnDisable restores colliders,
 * gravity, engine and music, so it needs AOnEnable to have set the car first.
 */
using UnityEngine;

public class DexterDrivingBehaviour : ABehaviour<DexterBehaviour> {

	public Collider[] toDisable;
	public Rigidbody dexterRigidbody;

	private DriveableCar _car;
	/// <summary>
	/// Stays false for the first 0.5 s after entering, so exit keys are ignored in that window.
	/// </summary>
	private bool _canCheckKey = false;

	/// <summary>
	/// Kept across enables, so entering a car again resumes the paused track rather than picking a
	/// new one.
	/// </summary>
	private ASoundNodule _currentSoundPlaying;
	private int _carMusicIndice;
	private string[] _audioPathsMusicInCar = new string[]
	{
		"Audio/SceneGame/CarTracks/car01",
		"Audio/SceneGame/CarTracks/car02",
		"Audio/SceneGame/CarTracks/car03"
	};

	public override void AOnEnable ( object enableParameter )
	{
		SoundManager.PauseBackground();

		if(GameModel.Instance.carSoundType == CarSoundType.Default)
		{
			if(this._currentSoundPlaying == null)
			{
				// SetCarMusic increments before playing, so a random pick of 2 becomes 3, wraps to
				// 0, and car01 plays first.
				this._carMusicIndice = Random.Range(0, _audioPathsMusicInCar.Length);

				SetCarMusic();
			}
			else
			{
				this._currentSoundPlaying.Resume();
			}
		}

		//Override Music
		else if(!MediaPlayerBinding.isPlaying())
		{
			// With no playlists the picker is shown instead of playing.
			if(MediaPlayerBinding.getPlaylists().Count == 0)
				MediaPlayerBinding.showMediaPicker();
			else
				MediaPlayerBinding.play();
		}

		this.manager.GetComponent<DexterManager>().currentState = DexterState.Normal;

		// The enable parameter must be a DriveableCar; the cast throws otherwise.
		this._car = (DriveableCar)enableParameter;
		this._car.StartEngine();

		this.dexterRigidbody.useGravity = false;
		
		foreach ( Collider col in this.toDisable ) {

			col.enabled = false;
		}

		this._car.dexterIsInside = true;

		ACameraManager<CameraBehaviours>.Instance.ChangeToBehaviour( CameraBehaviours.Driving );

		//Time to check keys to exit
		ATimer.TimedFunction( 0.5f, delegate {
			this._canCheckKey = true;
		});

		this._car.dexterIsInside = true;

		// Entering order: the hold tweens end, the outside door opens, onDoorOpened moves Dexter
		// inside, CloseDoor fires onDoorClosed, which allows driving. Clearing the listeners here
		// matters because QuitCar adds its own handlers to the same events, and the entry handlers
		// would otherwise run again on exit.
		this._car.onDoorClosed += delegate {
			this._car.ableToGo = true;
			this._car.ClearDoorListeners();
		};

		this._car.onDoorOpened += delegate {
			this.manager.animation.CrossFade("enteringCar");

			ATween.Vector3To( this.manager.transform.position, this._car.dexterInsidePosition.position, this.manager.animation["enteringCar"].length, ATweenEase.CubicInOut, 0.0f, delegate (Vector3 newPosition) {
				this.manager.transform.position = newPosition;
			}).onFinished += delegate {

				//Close the door inside
				this.manager.animation.CrossFade("closingDoorInside");
				this._car.CloseDoor( this.manager.animation["closingDoorInside"].length );
			};
		};

		this.manager.animation.CrossFade( "Idle01" );

		Vector3 currentPos = this.manager.transform.position;

		ATween.Vector3To( currentPos, this._car.dexterHoldPosition.position, 0.3f, ATweenEase.Linear, 0.0f, delegate (Vector3 newPosition) {
			this.manager.transform.position = newPosition;
		});

		// Both tweens last 0.3 s; only the rotation tween's end starts the door opening.
		ATween.QuaternionTo( this.manager.transform.rotation, this._car.dexterHoldPosition.rotation, 0.3f, ATweenEase.Linear, delegate (Quaternion newRotation) {
			this.manager.transform.rotation = newRotation;
		}).onFinished += delegate {
			
			this.manager.animation.CrossFade("openingDoorOutside");
			this._car.OpenDoor( this.manager.animation["openingDoorOutside"].length );
		};

		this.manager.rigidbody.velocity = Vector3.zero;
	}

	private void SetCarMusic()
	{
		this._carMusicIndice++;

		if(this._carMusicIndice >= this._audioPathsMusicInCar.Length)
		{
			this._carMusicIndice = 0;
		}

		this._currentSoundPlaying = SoundManager.PlaySound(ADataManager.GetAudio(_audioPathsMusicInCar[this._carMusicIndice], true), SoundLayer.CarBackgroundMusic);
		// Each track's end calls this method again, so the list loops: car01, car02, car03, car01.
		this._currentSoundPlaying.onTerminated += this.SetCarMusic;
	}

	public override void AOnDisable ()
	{
		foreach ( Collider col in this.toDisable ) {
			// Null entries are skipped, as a listed collider may already be destroyed.
			if(col != null)
				col.enabled = true;
		}

		this.dexterRigidbody.useGravity = true;
		this._canCheckKey = false;
		this._car.dexterIsInside = false;
		this._car.TurnOffEngine();

		SoundManager.ResumeBackground();

		if(this._currentSoundPlaying != null)
		{
			this._currentSoundPlaying.Pause();
		}

		if(MediaPlayerBinding.isPlaying())
			MediaPlayerBinding.pause();
	}

	/// <summary>
	/// If destroyed while driving, runs AOnDisable so gravity, colliders, engine and music are
	/// restored.
	/// </summary>
	private void OnDestroy()
	{
		if(this.manager.IsActive(DexterBehaviour.Driving))
			AOnDisable();
	}

	public override void AUpdate ()
	{
		// Override mode keeps the car track paused and restarts the media player whenever it stops
		// while playlists exist.
		if(GameModel.Instance.carSoundType != CarSoundType.Default) //Override Music
		{
			if(this._currentSoundPlaying != null)
			{
				this._currentSoundPlaying.Pause();
			}

			//No estaba sonando pq estaba pausado el ultimo sonido
			if(!MediaPlayerBinding.isPlaying() && MediaPlayerBinding.getPlaylists().Count != 0)
			{
				MediaPlayerBinding.play();
			}
		}
		else
		{
			if(MediaPlayerBinding.isPlaying())
				MediaPlayerBinding.pause();

			// Default mode: the first track starts here if none was set up on enable.
			if(this._currentSoundPlaying == null)
			{
				SetCarMusic();
			}
			else if(!this._currentSoundPlaying.isPlaying)
			{
				this._currentSoundPlaying.Resume();
			}
		}

		// ableToGo is set only when the entry door has closed; before that the tweens place Dexter
		// and no input reaches the car.
		if(this._car.ableToGo)
		{
			this.manager.transform.position = this._car.dexterInsidePosition.position;
			// Dexter is pinned to the seat and to the car's heading every frame while driving.
			this.manager.transform.eulerAngles = this._car.transform.eulerAngles;

			// --- Control the Car
			
			// Get the axis
			float vertical = InputManager.Instance.GetVerticalAxis();
			float horizontal = InputManager.Instance.GetHorizontalAxis();
			bool spacePressed = InputManager.Instance.GetSpaceKey();
			this._car.ReceiveInputs( vertical, horizontal, spacePressed );


			// --- Car check for exit  ---

			if( InputManager.Instance.ActionKey1() && this._canCheckKey && (!(this._car.isMoving)) ) 
			{
				// The flag is cleared so the same press is not read again elsewhere.
				InputManager.Instance.actionKey1Pressed = false;
				QuitCar();
			}
		}
	}

	public void QuitCar()
	{
		// Set first so AUpdate stops pinning Dexter and sending input while the exit tweens move
		// him.
		this._car.ableToGo = false;

		this._car.dexterIsInside = false;
		this._car.OnTriggerExit(null);

		//Restart Camera Rotation
		CameraDexterBehaviour cameraScript = (CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter);
		// The cast requires the Dexter camera behaviour to be a CameraDexterBehaviour.
		cameraScript.SetStartRotation();
		
		//Close the door inside 
		this._car.onDoorClosed += delegate {
			// Exit order: opening the inside door fires onDoorOpened, Dexter tweens out to the
			// hold position, CloseDoor fires this handler. Switching to Idle disables this
			// behaviour and so runs AOnDisable.
			this._car.ClearDoorListeners();
			this.manager.ChangeToBehaviour( DexterBehaviour.Idle );
			
			ACameraManager<CameraBehaviours>.Instance.ChangeToBehaviour(CameraBehaviours.Dexter);
		};
		
		//Open the door outside
		this._car.onDoorOpened += delegate {
			this.manager.animation.CrossFade("goingOutCar");

			//Place Dexter out of the car
			ATween.QuaternionTo( this._car.transform.rotation, this._car.transform.rotation, this.manager.animation["goingOutCar"].length, ATweenEase.CubicInOut, delegate (Quaternion newRotation) {
				this.manager.transform.rotation = newRotation;
			});

			ATween.Vector3To( this._car.dexterInsidePosition.position, this._car.dexterHoldPosition.position, this.manager.animation["goingOutCar"].length, ATweenEase.CubicInOut, 0.0f, delegate (Vector3 newPosition) {
				this.manager.transform.position = newPosition;
			}).onFinished += delegate {
				this.manager.animation.CrossFade("closingDoorOutside");
				this._car.CloseDoor( this.manager.animation["closingDoorOutside"].length );
			};
		};
		
		// Play the animation open door
		this.manager.animation.CrossFade("openingDoorInside");
		this._car.OpenDoor( this.manager.animation["openingDoorInside"].length );
	}
}
