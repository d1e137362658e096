// Stand-in for UnityEngine.HideInInspector: an editor attribute, no effect here.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute
	{
	}
}
