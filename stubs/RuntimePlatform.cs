// Stand-in for UnityEngine.RuntimePlatform: the device the player runs on (Unity's values).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11
	}
}
