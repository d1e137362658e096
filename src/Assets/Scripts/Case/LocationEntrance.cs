/*
 * Turns a scene object into an entrance for one destination type. AInitialize wires its triggers
 * once, then calls Disable, so the entrance stays hidden until Enable runs. When the player passes
 * the entrance trigger, the code records the location in GameModel, saves player prefs and stores
 * the exit pose, then loads the scene for that type. Stalk locations choose among three scenes
 * using the current case's stalkLocationType. A separate proximity trigger plays a random arrival
 * voice line at a crime scene while the case state is GoingToCrimeScene.
 */
using UnityEngine;

/// <summary>
/// Location represents any location in the environment that leads to another location.
///  For example, a game object called City could be a Location, and, when the characters get out of it to the parking lot, they should be teleported to the parking lot level.
/// </summary>
public class LocationEntrance : MonoBehaviour
{
    #region Public properties ----------------------------------------

    //The type of the location
    public LocationType type;

    /// <summary>
    /// The trigger where the Location will be activated when Dexter goes through.
    /// </summary>
    public ATriggerEnterDetector triggerEntrance;
    /// <summary>
    /// Its position and forward vector are copied into GameModel on entry, so it must be assigned
    /// whenever triggerEntrance is, because the entry handler reads it without a null check.
    /// </summary>
    public Transform transfExitToDexter;
    #endregion ----------------------------------------

    /// <summary>
    /// Optional second trigger; when null, no proximity handler is attached, and Enable and Disable
    /// leave it alone.
    /// </summary>
    public ATriggerEnterDetector dexterProximityDetector;

	/// <summary>
	/// Resource paths handed to ADataManager.GetAudio; one is picked at random on each qualifying
	/// proximity entry.
	/// </summary>
	private string[] _VOsArrivedAtCrime = new string[]{"Audio/VOs/103/This is it",
														"Audio/VOs/103/I'm here, let me get my kit",
														"Audio/VOs/103/I should go in and start analyzing",
														"Audio/VOs/103/Another beautiful Miami day",
														"Audio/VOs/103/A perfect vacation visit to Miami",
														"Audio/VOs/103/I should go inside",
														"Audio/VOs/103/They're waiting for me inside",
														"Audio/VOs/103/I shouldn't waste time",
														"Audio/VOs/103/Life for a forensics geek in Miami",
														"Audio/VOs/103/I have never lost my sense of wonder",
														"Audio/VOs/103/Please don't let this be",};

	#region Public Methods ----------------------------------------
	/// <summary>
	/// A zero position means the case gives no override, so the scene-placed transform stays. For
	/// example, loc (0,0,0) with rot (0,90,0) changes nothing, while loc (5,0,2) moves the entrance
	/// and applies the rotation. With no current case, nothing happens.
	/// </summary>
	private void CheckWhereToBeAsStalk()
	{
		//Check if we have to redefine the location of entrance
		if (GameModel.Instance.currentCase != null)
		{
			Vector3 loc = GameModel.Instance.currentCase.stalkEntranceLocation;
			Vector3 rot = GameModel.Instance.currentCase.stalkEntranceRotation;
			
			if (loc != default(Vector3))
			{
				transform.position = loc;
				transform.eulerAngles = rot;
			}
		}
		
	}
	/// <summary>
	/// Same rule as the stalk version, but reads the crime-scene fields of the current case.
	/// </summary>
	private void CheckWhereToBeAsCrimeScene()
	{
		//Check if we have to redefine the location of entrance
		if (GameModel.Instance.currentCase != null)
		{
			Vector3 loc = GameModel.Instance.currentCase.crimeSceneEntranceLocation;
			Vector3 rot = GameModel.Instance.currentCase.crimeSceneEntranceRotation;
			
			if (loc != default(Vector3))
			{
				transform.position = loc;
				transform.eulerAngles = rot;
			}
		}
	}
	/// <summary>
	/// Initialize the properties of the Location.
	/// </summary>
	public void AInitialize()
    {
		if (type == LocationType.StalkLocation)
		{
			// The first reposition check is deferred through ATimer, and Enable repeats the same
			// check directly.
			ATimer.TimedFunction(1f, false, 0, 30, delegate { CheckWhereToBeAsStalk(); });
		}
		else if (type == LocationType.CrimeScene)
		{
			ATimer.TimedFunction(1f, false, 0, 30, delegate { CheckWhereToBeAsCrimeScene(); });
		}

        if (dexterProximityDetector != null)
        {
            dexterProximityDetector.onTriggerEnter += delegate (Collider obj)
            {
                // Only objects tagged "Player" react, so other colliders passing through are
                // ignored.
                if (obj.tag == "Player")
                {
                    switch (type)
                    {

                        case LocationType.DexterApartment:
                            break;

                        case LocationType.Laboratory:
                            break;

                        case LocationType.SuspectLocation:
                            break;

                        case LocationType.KillRoom:
                            break;

                        case LocationType.CrimeScene:
							// The voice line plays only while heading to the crime scene, so
							// entering the area in any other state stays silent.
							if (GameModel.Instance.currentGameState == CaseState.GoingToCrimeScene)
							{
								PlayCrimeSceneProximitySound();
							}

                            break;

                        case LocationType.StalkLocation:

                            break;

                        default:
                            break;
                    }
                }
            };
        }

        if (triggerEntrance != null)
        {
            //Make the Location check if Dexter is in.
            triggerEntrance.onTriggerEnter += delegate(Collider collider)
            {
                if (collider.tag == "Player") //Dexter
                {
                    // The location is set and prefs are saved before the level load starts, so the
                    // saved data already names the destination.
                    GameModel.Instance.SetLocation(type);
                    //Save data to player prefs
                    GameModel.Instance.SavePlayerPrefs();

                    // The exit pose is stored for the next scene to place Dexter. The rotation is
                    // kept as a forward direction, not as angles.
                    GameModel.Instance.nextLocationExitPos = transfExitToDexter.position;
                    GameModel.Instance.nextLocationExitRot = transfExitToDexter.forward;

                    switch (type)
                    {
                        case LocationType.DexterApartment:
                            LoadLevelManager.LoadLevel("DexterApartment");
                            break;

                        case LocationType.Laboratory:
                            LoadLevelManager.LoadLevel("Laboratory");
                            break;

                        case LocationType.SuspectLocation:
                            LoadLevelManager.LoadLevel("SuspectLocation");
                            break;
                        
                        case LocationType.KillRoom:
                            LoadLevelManager.LoadLevel("KillRoom");
                            break;
                        
                        case LocationType.CrimeScene:
                            LoadLevelManager.LoadLevel("CrimeScene");
                            break;
                        
                        case LocationType.StalkLocation:
                            // Scene names for stalk locations come from the current case. Any
                            // other stalk type loads nothing, but the location, prefs and exit
                            // pose have already been written.
                            switch (GameModel.Instance.currentCase.stalkLocationType)
                            {
                                case StalkLocationType.Club:
                                    LoadLevelManager.LoadLevel("StalkLocation_Club");
                                    break;

                                case StalkLocationType.Bank:
                                    LoadLevelManager.LoadLevel("StalkLocation_Bank");
                                    break;

                                case StalkLocationType.CubanRestaurant:
                                    LoadLevelManager.LoadLevel("StalkLocation_CubanRestaurant");
                                    break;

                                default:
                                    break;
                            }
                            break;

                        default:
                            break;
                    }

                }
            };
        }

        // Handlers stay subscribed after this, so calling AInitialize again would add duplicate
        // handlers and load or play twice per entry.
        Disable();
    }

    /// <summary>
    /// Hides the entrance marker through its MarkEventTrigger component and deactivates the
    /// proximity object. Event subscriptions are not removed.
    /// </summary>
    public void Disable()
    {
        if (triggerEntrance != null)
        {
            triggerEntrance.GetComponent<MarkEventTrigger>().Hide();
        }

        if (dexterProximityDetector != null)
        {
            dexterProximityDetector.gameObject.active = false;
        }

    }


    /// <summary>
    /// Repositioning runs before the marker is shown, so the entrance appears at the case-specific
    /// spot.
    /// </summary>
    public void Enable()
    {
		if (type == LocationType.StalkLocation)
		{
			CheckWhereToBeAsStalk();
		}
		if (type == LocationType.CrimeScene)
		{
			CheckWhereToBeAsCrimeScene();
		}

        if (triggerEntrance != null)
        {
            triggerEntrance.GetComponent<MarkEventTrigger>().Show();
        }

        if (dexterProximityDetector != null)
        {
            dexterProximityDetector.gameObject.active = true;
        }

    }

    #endregion ----------------------------------------

	private void PlayCrimeSceneProximitySound()
	{
		AudioClip vo = ADataManager.GetAudio(AUtilities.GetRandom<string>(_VOsArrivedAtCrime), true);
		SoundManager.PlaySound(vo, SoundLayer.DexterImportant);
	}
}
