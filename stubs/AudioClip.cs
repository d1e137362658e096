// Stand-in for UnityEngine.AudioClip: a sound's name and length (no samples).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip()
		{
		}

		internal AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}
}
