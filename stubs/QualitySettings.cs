// Stand-in for UnityEngine.QualitySettings: keeps the settings (nothing is rendered); levels 0 (Fastest) to 5 (Fantastic).
namespace UnityEngine
{
	public sealed class QualitySettings
	{
		private const int DefaultLevel = 3;
		private const int DefaultPixelLightCount = 2;

		private static int _level = DefaultLevel;

		public static int pixelLightCount = DefaultPixelLightCount;
		public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;

		public static int GetQualityLevel()
		{
			return _level;
		}

		public static void SetQualityLevel(int index)
		{
			_level = Mathf.Clamp(index, 0, 5);
		}

		internal static void Reset()
		{
			_level = DefaultLevel;
			pixelLightCount = DefaultPixelLightCount;
			anisotropicFiltering = AnisotropicFiltering.Enable;
		}
	}
}
