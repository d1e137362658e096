// Stand-in for UnityEngine.Light: lights nothing; it can be enabled or disabled.
namespace UnityEngine
{
	public class Light : Behaviour
	{
	}
}
