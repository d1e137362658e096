// Stand-in for UnityEngine.Mesh: geometry is not kept.
namespace UnityEngine
{
	public class Mesh : Object
	{
	}
}
