using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Location manager is responsible to manage the locations in each level.
/// For example, when entering the scene Dexter apartment, it calls the 
/// AInitialize of LocationManager, which spot all Locations in the Scene
/// and initialize all of them. Then, any change of scene can be made.
/// </summary>
public class LocationManager : MonoBehaviour 
{
    #region Private properties ----------------------------------------

    /// <summary>
    /// The dictionary that store locations in each scene that will be utilized
    /// </summary>
    private Dictionary<LocationType, LocationEntrance> _dictLocations;

    #endregion ----------------------------------------

    #region Methods ----------------------------------------

    #region Public methods ----------------------------------------

    /// <summary>
    /// Method used to initialize the locations of the current scene.
    /// </summary>
    public void AInitialize()
    {
        // Only LocationEntrance components under this object are registered, so GetLocation never
        // finds entrances placed elsewhere in the scene.
        LocationEntrance[] locations = GetComponentsInChildren<LocationEntrance>();
        // The dictionary is rebuilt on every call, so calling AInitialize again drops all earlier
        // entries.
        _dictLocations = new Dictionary<LocationType, LocationEntrance>();
        
        for (int a = 0; a < locations.Length; a++)
        {
            // A duplicate type is only logged: both entrances still get initialized, and the later
            // one replaces the earlier in the dictionary.
            if (_dictLocations.ContainsKey(locations[a].type))
                Debug.LogError("Two locations with same tag!");

            locations[a].AInitialize();
            _dictLocations[locations[a].type] = locations[a];
        }
    }

    /// <summary>
    /// Gets the location attached to the LocationType.
    /// </summary>
    /// <returns>The location attached to the LocationType.</returns>
    /// <param name="locationType">Location type.</param>
    public LocationEntrance GetLocation(LocationType locationType)
    {
        // A missing type is logged first, then the indexer below throws KeyNotFoundException.
        if (!_dictLocations.ContainsKey(locationType))
            Debug.LogError("Not contain location: " + locationType);
        return _dictLocations[locationType];
    }
    #endregion ----------------------------------------
    #endregion ----------------------------------------
}
