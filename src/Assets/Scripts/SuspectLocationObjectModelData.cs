using UnityEngine;

public class SuspectLocationObjectModelData {
	
	public SuspectLocationObject sceneObject;
	public Vector3 objectPosition;
	public Vector3 objectRotation;
	public Vector3 objectScale;

	#region Public

	/// <summary>
	/// Initializes a new instance of the <see cref="SuspectLocationObjectModelData"/> class.
	/// </summary>
	/// <param name="suspectObject">Suspect object.</param>
	public SuspectLocationObjectModelData(SuspectLocationObject suspectObject, Vector3 position, Vector3 rotation, Vector3 scale) {
		sceneObject = suspectObject;
		objectPosition = position;
		objectRotation = rotation;
		objectScale = scale;
	}

	#endregion

}
