/*
 * Runs a location scene: AInitialize starts the camera, case generator, HUD and Dexter, records
 * the location type in GameModel and enables two HUD behaviours. The update, fixed-update,
 * late-update and GUI callbacks each forward to their managers in a fixed order.
 */
using UnityEngine;

public class LocationGameBehaviour : ABehaviour<InternalLocationBehaviour>
{
	public LocationType locationType;
	
	public DexterManager dexter;
	
	public HUD hud;
	
	public CaseGenerator caseGenerator;
	
	public TreasureManager treasureManager;
	
	public CameraManager cameraManager;
	
	public PerformanceManager performanceManager;
	
	public ATriggerEnterDetector triggerExit;


    public override void AInitialize()
    {
        cameraManager.AInitialize();

        caseGenerator.AInitialize();

        GameModel.Instance.SetLocation(locationType);

        hud.AInitialize();
        // HUD BEHAVIORS
        hud.EnableBehaviour(HudBehaviour.CaseManager);
        hud.EnableBehaviour(HudBehaviour.Interactive);

		dexter.AInitialize();
		
		// The performance manager may be unassigned, so it is initialized only when present.
		if(performanceManager!=null){
			performanceManager.AInitialize();	
		}
		
		// A 0.005 second fixed step gives 200 physics updates per second.
		Time.fixedDeltaTime = 0.005f;
		
    }

    public override void AUpdate()
    {
        hud.AUpdate();
		dexter.AUpdate();
        cameraManager.AUpdate();
    }

    public override void AFixedUpdate()
    {
        base.AFixedUpdate();
		dexter.AFixedUpdate();
        cameraManager.AFixedUpdate();
    }
	
	public override void ALateUpdate ()
	{
		base.ALateUpdate ();
		cameraManager.ALateUpdate();
	}

    public override void AOnGUI()
    {
        hud.AOnGUI();
    }

}
