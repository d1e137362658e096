// Stand-in for UnityEngine.LightProbes: baked probe data is not kept.
namespace UnityEngine
{
	public class LightProbes : Object
	{
	}
}
