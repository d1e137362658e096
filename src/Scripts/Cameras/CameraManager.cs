/// <summary>
/// Closes ACameraManager over CameraBehaviours and adds no members of its own.
/// </summary>
public class CameraManager : ACameraManager<CameraBehaviours>
{
}
