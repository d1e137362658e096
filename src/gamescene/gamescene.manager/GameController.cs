/*
 * Runs the case flow of the game scene. AInitialize links the level, Dexter, follow-suspect and
 * suspect managers to this class's events and places Dexter by GameModel's current location.
 * InitializeCase then restores the saved case state. Inside this class every state change goes
 * through ChangeCaseState. It stores the state in GameModel.Instance and then, depending on the
 * state, enables location entrances, points the compass, generates a case or starts the suspect
 * follow. GameModel.Instance holds the shared state: current case, location, car position and the
 * following flag. AInitialize has to run before InitializeCase.
 */
using UnityEngine;
using System;

public class GameController : MonoBehaviour
{
    #region Events

    /// <summary>
    /// Raised only from the timer that WaitingACall schedules.
    /// </summary>
    public event Action OnCallDexter;
    public event Action onDexterStartDriving;
    public event Action onDexterStopedDriving;
    /// <summary>
    /// Raised by ChangeCaseState for each going-to state, and passed on from the follow-suspect
    /// manager; the type tells a destination from the suspect.
    /// </summary>
    public event Action<Transform, CompassTargetType> onSetCompassTarget;
    public event Action<InteractiveObject> OnDexterEnterInteractive;
    public event Action<InteractiveObject> OnDexterExitInteractive;
    public event Action OnFollowStart;
    public event Action<FollowSuspectProximity> OnFollowSuspectChangeProximity;
    public event Action<FollowSuspectProximity> OnFollowFail;
    public event Action OnFoundTheSuspectLocation;

    #endregion


    #region Publics

    //managers
    public DexterManager dexter;
    public SuspectManager suspect;
    public LevelManager levelManager;
    public FollowSuspectManager followSuspectManager;
    public PerformanceManager performanceManager;

    #endregion

    /// <summary>
    /// Only read inside the editor, by InitializeCase.
    /// </summary>
    public CaseState editorStartState;

    public void AInitialize()
    {
        // On the map with no follow in progress, the saved car position is cleared. It is kept
        // while isFollowingSuspect is true.
        if (GameModel.Instance.currentGameLocation == LocationType.Map && !GameModel.Instance.isFollowingSuspect)
            GameModel.Instance.currentCarPosition = Vector3.zero;

        levelManager.OnDexterEnterInteractive += (iObj) => OnDexterEnterInteractive.Invoke(iObj);
        levelManager.OnDexterExitInteractive += (iObj) => OnDexterExitInteractive.Invoke(iObj);
        // Using a car in the level has the same effect as clicking it on the HUD: Dexter gets into
        // it.
        levelManager.OnDexterUseInteractive += (iObj) =>
        {
            if (iObj.interactiveType == InteractiveObjectType.Car)
                DexterWannaEnterCar(iObj.GetComponent<DriveableCar>());
        };

        levelManager.AInitialize(dexter);

        dexter.AInitialize();
        // Dexter's car events come back out as this controller's driving events, which the HUD
        // listens to.
        dexter.onCarIn += () => onDexterStartDriving.Invoke();
        dexter.onCarOut += () => onDexterStopedDriving.Invoke();



       performanceManager.AInitialize();
        // Away from the map, Dexter is placed through ATimer instead of at once as on the map. The
        // exact timing comes from ATimer's arguments.
        if (GameModel.Instance.currentGameLocation != LocationType.Map)
        {

            // In the kill room the position comes from GameModel.nextLocationExitPos and the
            // facing is left unchanged.
            if (GameModel.Instance.currentGameLocation == LocationType.KillRoom)
            {
                Debug.Log("aa");
                ATimer.TimedFunction(
                        0.1f, false, 0, 6,
                        () =>
                        {
                            dexter.transform.position = GameModel.Instance.nextLocationExitPos;
                            ((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).SetStartRotation();

                        }
                    );
            }
            else
            {

                // The location is read into a local before the lambda is scheduled, so the
                // deferred placement uses the location as it is now.
                LocationType location = GameModel.Instance.currentGameLocation;
                ATimer.TimedFunction(
                        0.1f, false, 0, 6,
                        () =>
                        {
                            // Dexter is put at the entrance's exit transform for that location,
                            // facing the same way.
                            dexter.transform.position = levelManager.GetLocationEntranceData(location).transfExitToDexter.position;
                            dexter.transform.forward = levelManager.GetLocationEntranceData(location).transfExitToDexter.forward;
                            ((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).SetStartRotation();

                        }
                    );
            }

        }
        else
        {
            // On the map Dexter starts at once at the apartment exit, and the car position is
            // cleared again.
            dexter.transform.position = levelManager.GetLocationEntranceData(LocationType.DexterApartment).transfExitToDexter.position;
            dexter.transform.forward = levelManager.GetLocationEntranceData(LocationType.DexterApartment).transfExitToDexter.forward;
            GameModel.Instance.currentCarPosition = Vector3.zero;
            ((CameraDexterBehaviour)ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter)).SetStartRotation();

        }



        // The follow manager tracks the Dexter and suspect transforms; its events drive the
        // compass and the HUD follow state.
        followSuspectManager.AInitialize(dexter.transform, suspect.transform);
        followSuspectManager.OnSetCompassTarget += (target, targetType) => onSetCompassTarget.Invoke(target, targetType);
        // When the follow target is reached, the suspect starts walking its path.
        // isFollowingSuspect is set, which InitializeCase and the car-position reset check on a
        // later load, and the compass switches to the suspect.
        followSuspectManager.OnArrivedTarget += (suspectTarget) =>
        {
            suspect.StartWalkingThroughPath();
            GameModel.Instance.isFollowingSuspect = true;
            onSetCompassTarget.Invoke(suspectTarget, CompassTargetType.Suspect);
            if (OnFollowStart != null)
                OnFollowStart.Invoke();
        };
        followSuspectManager.OnChangeFollowProximity += (followProximity) =>
        {
            if (OnFollowSuspectChangeProximity != null)
                OnFollowSuspectChangeProximity.Invoke(followProximity);


        };
        // A failed follow clears the saved car position, along with the HUD notice.
        followSuspectManager.OnFailFollow += (followProximity) =>
        {
            GameModel.Instance.currentCarPosition = Vector3.zero;
            if (OnFollowFail != null)
                OnFollowFail.Invoke(followProximity);
        };
        // The suspect starts idle; it only takes a place and an appearance when the FollowSuspect
        // state is entered.
        suspect.AInitialize(suspect.pathToFollow, dexter);
        suspect.ChangeToBehaviour(NPCBehaviourType.Idle);
        // The suspect reaching its destination moves the case on to GoingToSuspectLocation.
        suspect.OnArrivedLocation += () =>
        {
            OnFoundTheSuspectLocation.Invoke();
            ChangeCaseState(CaseState.GoingToSuspectLocation);
        };

    }

    /// <summary>
    /// Restores the case on scene load. A saved mid-activity state falls back to the going-to state
    /// that leads to it. For example, CollectingClues becomes GoingToCrimeScene and AnalyzingClues
    /// becomes GoingToLaboratoryAnalyzeClues.
    /// </summary>
    public void InitializeCase()
    {

        GameModel.Instance.SetLocation(LocationType.Map);
        // For NotStarted or WaitingACall outside the editor, a new WaitingACall is set, with its
        // call timer, only when there is no current case; otherwise the state is left alone.
        if (GameModel.Instance.currentGameState == CaseState.NotStarted || GameModel.Instance.currentGameState == CaseState.WaitingACall)
        {

            if (Application.isEditor)
            {
                // In the editor, a FollowSuspect start state makes a case if needed and jumps
                // straight into the follow. Any other editor state is applied only when there is
                // no case.
                if (editorStartState == CaseState.FollowSuspect)
                {
                    if (GameModel.Instance.currentCase == null)
                        GameModel.Instance.GenerateNewCase();

                    ChangeCaseState(editorStartState);
                    followSuspectManager.JumpToStartFollow(dexter.transform, suspect.transform);

                }
                else
                {
                    if (GameModel.Instance.currentCase == null)
                        ChangeCaseState(editorStartState);
                }

            }
            else if (GameModel.Instance.currentCase == null)
                ChangeCaseState(CaseState.WaitingACall);

        }
        else if (GameModel.Instance.currentGameState == CaseState.GoingToCrimeScene || GameModel.Instance.currentGameState == CaseState.CollectingClues)
        {

            ChangeCaseState(CaseState.GoingToCrimeScene);
        }
        else if (GameModel.Instance.currentGameState == CaseState.GoingToLaboratoryAnalyzeClues ||
            GameModel.Instance.currentGameState == CaseState.AnalyzingClues)
        {

            ChangeCaseState(CaseState.GoingToLaboratoryAnalyzeClues);
        }
        else if (GameModel.Instance.currentGameState == CaseState.FollowSuspect)
        {
            // Re-entering FollowSuspect puts the suspect back at its spawn. If a follow was
            // already running, a deferred jump picks it up again.
            ChangeCaseState(CaseState.FollowSuspect);
            if (GameModel.Instance.isFollowingSuspect)
            {

                ATimer.TimedFunction(
                       0.1f, false, 0, 7,
                       () =>
                       {
                           followSuspectManager.JumpToStartFollow(dexter.transform, suspect.transform);
                       }
                   );
            }

        }
        else if (GameModel.Instance.currentGameState == CaseState.GoingToLaboratoryMatchEvidences ||
             GameModel.Instance.currentGameState == CaseState.MatchingEvidences)
        {

            ChangeCaseState(CaseState.GoingToLaboratoryMatchEvidences);
        }
        else if (GameModel.Instance.currentGameState == CaseState.GoingToSuspectLocation || GameModel.Instance.currentGameState == CaseState.CollectingEvidences)
        {

            ChangeCaseState(CaseState.GoingToSuspectLocation);
        }
        else if (GameModel.Instance.currentGameState == CaseState.GoingToStalkLocation || GameModel.Instance.currentGameState == CaseState.Stalking)
        {

            ChangeCaseState(CaseState.GoingToStalkLocation);
        }
        else if (GameModel.Instance.currentGameState == CaseState.Killing)
        {
            // A saved Killing state does not resume; the game goes back to waiting for a call.
            ChangeCaseState(CaseState.WaitingACall);
        }
        // The laboratory and apartment entrances are enabled whatever state was restored.
        levelManager.GetLocationEntranceData(LocationType.Laboratory).Enable();
        levelManager.GetLocationEntranceData(LocationType.DexterApartment).Enable();
    }

    public void AUpdate()
    {
        dexter.AUpdate();
        levelManager.AUpdate();
        suspect.AUpdate();

        // The follow manager is only updated while the case is in FollowSuspect.
        if (GameModel.Instance.currentGameState == CaseState.FollowSuspect)
        {
            followSuspectManager.AUpdate();
        }

    }

    public void AFixedUpdate()
    {
        levelManager.AFixedUpdate();
        dexter.AFixedUpdate();
    }

    public void DexterWannaEnterCar(DriveableCar car)
    {
        // currentCar is set before the behaviour switch; the HUD's driving handler reads
        // dexter.currentCar to set up the car-drive HUD.
        dexter.currentCar = car;
        dexter.ChangeToBehaviour(DexterBehaviour.Driving, car);
    }

    public void CallCancelled()
    {
        // Going back to WaitingACall schedules a new incoming call.
        ChangeCaseState(CaseState.WaitingACall);
    }

    public void CallFinished()
    {
        ChangeCaseState(CaseState.GoingToCrimeScene);
    }

    /// <summary>
    /// The switch reads the state back from GameModel after ChangeState rather than using newState,
    /// so it acts on whatever GameModel stored. States with no case here, such as CollectingClues
    /// or Killing, only update the model.
    /// </summary>
    public void ChangeCaseState(CaseState newState)
    {
        GameModel.Instance.ChangeState(newState);

        switch (GameModel.Instance.currentGameState)
        {
            case CaseState.WaitingACall:
                // The callback runs after a random 15 to 30 value given to ATimer. It fires
                // OnCallDexter only if the state is still WaitingACall, so accepting or cancelling
                // a call in the meantime stops the ring.
                ATimer.TimedFunction(
                        UnityEngine.Random.Range(15f, 30f),
                        () =>
                        {
                            if (GameModel.Instance.currentGameState == CaseState.WaitingACall && OnCallDexter != null)
                                OnCallDexter.Invoke();
                        }
                    );
                break;
            case CaseState.Calling:
                // Entering Calling always generates a new case, replacing any current one.
                GameModel.Instance.GenerateNewCase();
                break;
            case CaseState.GoingToCrimeScene:
                LocationEntrance locationData = levelManager.GetLocationEntranceData(LocationType.CrimeScene);
                locationData.Enable();
                onSetCompassTarget.Invoke(locationData.triggerEntrance.transform, CompassTargetType.Target);
                break;
            // Each later going-to state re-enables the entrances of earlier stages, such as the
            // crime scene, along with its own target. This keeps those places open after a reload.
            case CaseState.GoingToLaboratoryAnalyzeClues:
                levelManager.GetLocationEntranceData(LocationType.CrimeScene).Enable();
                locationData = levelManager.GetLocationEntranceData(LocationType.Laboratory);
                locationData.Enable();
                onSetCompassTarget.Invoke(locationData.triggerEntrance.transform, CompassTargetType.Target);
                break;
            case CaseState.FollowSuspect:
                levelManager.GetLocationEntranceData(LocationType.CrimeScene).Enable();
                // The suspect is placed at the follow manager's spawn point and given a new
                // appearance before the follow starts.
                suspect.SetSuspectPosition(followSuspectManager.suspectSpawnLocation);
                suspect.GenerateAppearance();
                followSuspectManager.StartFollow();

                break;
            case CaseState.GoingToSuspectLocation:
                levelManager.GetLocationEntranceData(LocationType.CrimeScene).Enable();
                locationData = levelManager.GetLocationEntranceData(LocationType.SuspectLocation);
                locationData.Enable();
                onSetCompassTarget.Invoke(locationData.triggerEntrance.transform, CompassTargetType.Target);
                break;
            case CaseState.GoingToLaboratoryMatchEvidences:
                levelManager.GetLocationEntranceData(LocationType.CrimeScene).Enable();
                levelManager.GetLocationEntranceData(LocationType.SuspectLocation).Enable();
                locationData = levelManager.GetLocationEntranceData(LocationType.Laboratory);
                locationData.Enable();
                onSetCompassTarget.Invoke(locationData.triggerEntrance.transform, CompassTargetType.Target);
                break;
            // GoingToStalkLocation keeps the crime scene and suspect location open and points the
            // compass at the stalk location entrance.
            case CaseState.GoingToStalkLocation:
                levelManager.GetLocationEntranceData(LocationType.CrimeScene).Enable();
                levelManager.GetLocationEntranceData(LocationType.SuspectLocation).Enable();
                locationData = levelManager.GetLocationEntranceData(LocationType.StalkLocation);
                locationData.Enable();
                onSetCompassTarget.Invoke(locationData.triggerEntrance.transform, CompassTargetType.Target);
                break;

        }

    }

}
