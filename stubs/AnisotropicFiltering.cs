// Stand-in for UnityEngine.AnisotropicFiltering: the texture filtering setting of QualitySettings.
namespace UnityEngine
{
	public enum AnisotropicFiltering
	{
		Disable,
		Enable,
		ForceEnable
	}
}
