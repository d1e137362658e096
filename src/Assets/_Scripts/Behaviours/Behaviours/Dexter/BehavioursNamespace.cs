/*
 * Declares the Manager.Behaviours namespace holding one empty internal static class.
 */
namespace Manager.Behaviours
{
	internal static class BehavioursNamespace
	{
	}
}
