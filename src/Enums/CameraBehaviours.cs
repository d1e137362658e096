/// <summary>
/// Keys camera behaviours; the apartment registers Dexter for its follow camera.
/// </summary>
public enum CameraBehaviours
{
	Dexter,
	Static,
	Driving
}
