/*
 * Sets up the apartment when the location initializes: it may show a greeting one second later,
 * loads the "Game" level when the player touches the exit trigger, resets the Dexter camera's
 * rotation and starts the apartment background music.
 */
using UnityEngine;

public class DexterApartmentBehaviour : LocationGameBehaviour
{
    public static bool showMessage = false;
    public override void AInitialize ()
	{
        if (showMessage)
        {
            // The flag is cleared at once, so later initializations skip the greeting until
            // something sets the flag again.
            showMessage = false;
            ATimer.TimedFunction(1, delegate 
            {
                GameAlerts.ShowAlert("Hello Dexter Morgan.  Welcome to Miami. Feel free to go wherever your Dark Passenger takes you.  But remember to always follow the code and keep up appearances as a blood spatter expert for Miami Metro. Or people will start to wonder who you really are…");
            });
        }
		
		base.AInitialize ();
		
		triggerExit.onTriggerEnter += delegate(Collider collider) 
		{
			if (collider.tag == "Player")
			{
				LoadLevelManager.LoadLevel("Game");
			}
		};

		CameraDexterBehaviour c = (CameraDexterBehaviour) ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter);
		c.SetStartRotation();

        SoundManager.PlaySound(ADataManager.GetAudio("Audio/Music/Apartment", true), SoundLayer.BackgroundMusic);
	}
}
