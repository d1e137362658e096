using UnityEngine;

/// <summary>
/// Node of the path. Defines what are the nodes before and after to be easier to set the target if the actual target
/// should be lost
/// </summary>
public class PathsNode : GizmoMarker 
{
    #region Public properties -----------------------------------------------------

    //The next and before node after me
   public Transform nodeBeforeMe;
   public Transform nodeAfterMe;
    #endregion -----------------------------------------------------

}
