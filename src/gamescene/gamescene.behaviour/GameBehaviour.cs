/// <summary>
/// Sets up and drives the game scene by linking the GameController to the HUD, the camera manager
/// and the case generator. AInitialize starts the managers, turns controller events into HUD
/// changes, and sends HUD callbacks back to the controller. The AUpdate, AFixedUpdate, ALateUpdate
/// and AOnGUI calls are passed on to the parts that need each one. The HUD groups are switched
/// between free-walk and car-drive sets when Dexter enters or leaves a car.
/// </summary>
public class GameBehaviour : ABehaviour<GameSceneBehaviour>
{
    //public properties - visualizable in editor
    public GameController controller;
    public HUD hud;
    public CaseGenerator caseGenerator;
    public CameraManager cameraManager;

    public override void AInitialize()
    {

        //managers
        caseGenerator.AInitialize();
        cameraManager.AInitialize();

        // The camera is put on its Dexter behaviour before the controller starts, because
        // controller.AInitialize fetches that behaviour through ACameraManager.Instance to call
        // SetStartRotation.
        cameraManager.ChangeToBehaviour(CameraBehaviours.Dexter);
        controller.AInitialize();
        controller.OnCallDexter += () => hud.CallToDexter();
        controller.OnDexterEnterInteractive += iObject => hud.EnableInteractive(iObject);
        controller.OnDexterExitInteractive += iObject => hud.DisableInteractive(iObject);
        // The car-drive HUD is handed Dexter's current car before it is enabled, and the
        // walking-related HUD groups are hidden; Compass and FollowSuspect stay as they are.
        controller.onDexterStartDriving += () =>
        {
            ((HUDCarDrive)hud.GetBehaviour(HudBehaviour.CarDrive)).dexterCurrentCar = controller.dexter.currentCar;
            hud.EnableBehaviour(HudBehaviour.CarDrive);
            hud.DisableBehaviour(HudBehaviour.FreeWalk);
            hud.DisableBehaviour(HudBehaviour.Interactive);
            hud.DisableBehaviour(HudBehaviour.CaseManager);
        };
        controller.onDexterStopedDriving += () =>
        {
            hud.EnableBehaviour(HudBehaviour.FreeWalk);
            hud.EnableBehaviour(HudBehaviour.Interactive);
            hud.EnableBehaviour(HudBehaviour.CaseManager);
            hud.DisableBehaviour(HudBehaviour.CarDrive);
        };
        controller.onSetCompassTarget += (target, targetType) => hud.ChangeTargetCompass(target, targetType);

        controller.OnFollowStart += () =>
        {
            hud.FollowStart();
        };
        controller.OnFollowSuspectChangeProximity += (followProximity) =>
        {
            hud.FollowSuspectChange(followProximity);
        };
        controller.OnFoundTheSuspectLocation += () => hud.FollowFoundSuspectLocation();
        controller.OnFollowFail += (followProximity) => hud.FollowFail(followProximity);

        hud.AInitialize();
        hud.OnCancelledCall += () => controller.CallCancelled();
        // Makes sure a case exists before CallFinished moves the controller to GoingToCrimeScene.
        hud.OnCallFinished += () =>
        {
            if (GameModel.Instance.currentCase == null)
                GameModel.Instance.GenerateNewCase();

            controller.CallFinished();
        };
        // Only car objects do anything here; they take the same DexterWannaEnterCar path as the
        // level manager's use event.
        hud.onInteractiveClick += iObj => ManageInteractiveClick(iObj);

        hud.EnableBehaviour(HudBehaviour.CaseManager);
        hud.EnableBehaviour(HudBehaviour.Compass);
        hud.EnableBehaviour(HudBehaviour.Interactive);
        hud.EnableBehaviour(HudBehaviour.FollowSuspect);

        // Must come after every subscription and hud.AInitialize, because restoring the case state
        // can raise onSetCompassTarget at once.
        controller.InitializeCase();
    }

    private void ManageInteractiveClick(InteractiveObject iObj)
    {
        if (iObj.interactiveType == InteractiveObjectType.Car)
        {
            controller.DexterWannaEnterCar(iObj.GetComponent<DriveableCar>());
        }
    }

    public override void AUpdate()
    {
        controller.AUpdate();
        //managers
        hud.AUpdate();
        cameraManager.AUpdate();
    }
    public override void AFixedUpdate()
    {
        controller.AFixedUpdate();
        cameraManager.AFixedUpdate();
    }
    public override void ALateUpdate()
    {
        base.ALateUpdate();
        cameraManager.ALateUpdate();
    }
    public override void AOnGUI()
    {
        hud.AOnGUI();
    }
}
