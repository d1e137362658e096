using UnityEngine;

/// <summary>
/// Paths are defined by the level designers to be utilized by NPCManager and CarBehaviour
///  to walk freely. With that, when you have a big city (very similar to Miami Beach) you
/// are able to create a high level of details with cars and citizens.
/// </summary>
public class Paths : MonoBehaviour
{
    #region Public properties -----------------------------------------------------

    /// <summary>
    /// This is only used at the editor. Use it to config the color of each paht ways.
    /// </summary>
    public Color pathColor;

    /// <summary>
    /// All the nodes tha the NPCs and cars can walk
    /// </summary>
    public Transform[] pathNodes;
    #endregion -----------------------------------------------------


    #region Private methods -----------------------------------------------------

    /// <summary>
    /// Use it to define the Gizmo color in the editor for each path way.
    /// </summary>
    private void OnDrawGizmos()
    {
        pathColor.a = 1;
        foreach (Transform node in pathNodes)
        {
            if (node != null)
            {
                node.GetComponent<GizmoMarker>().color = pathColor;
            }
        }
    }
    #endregion ------------------------------------------------------------------
}
