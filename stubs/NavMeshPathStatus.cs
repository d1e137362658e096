// Stand-in for UnityEngine.NavMeshPathStatus: the stand-in's straight paths are always complete.
namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete,
		PathPartial,
		PathInvalid
	}
}
