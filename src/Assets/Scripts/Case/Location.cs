using UnityEngine;

/// <summary>
/// Location represents any location in the environment that leads to another location.
///  For example, a game object called City could be a Location, and, when the characters get out of it to the parking lot, they should be teleported to the parking lot level.
/// </summary>

public class Location : MonoBehaviour
{
    #region Public properties ----------------------------------------
    
    //The type of the location
    public LocationType type;

    /// <summary>
    /// The trigger where the Location will be activated when Dexter goes through.
    /// </summary>
    public ATriggerEnterDetector triggerEntrance;
    public Transform transfExitToDexter;

    #endregion ----------------------------------------
    
    #region Public Methods ----------------------------------------

    /// <summary>
    /// Initialize the properties of the Location.
    /// </summary>
	public void AInitialize()
    {
        //Make the Location check if Dexter is in.
        triggerEntrance.onTriggerEnter += delegate(Collider collider)
        {
            if (collider.tag == "Player") //Dexter
            {
                GameModel.Instance.SetLocation(type);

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
                  default:
                       break;
                }

            }
        };
    }
    #endregion ----------------------------------------
}
