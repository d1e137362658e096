// Stand-in for UnityEngine.Random: seedable, repeatable random numbers (System.Random, fixed default seed).
namespace UnityEngine
{
	public sealed class Random
	{
		private const int DefaultSeed = 12345;
		private static int _seed = DefaultSeed;
		private static System.Random _random = new System.Random(DefaultSeed);

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_random = new System.Random(value);
			}
		}

		/// <summary>
		/// Never returns max, while Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)_random.NextDouble();

		public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);

		internal static void Reset()
		{
			seed = DefaultSeed;
		}
	}
}
