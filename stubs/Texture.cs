// Stand-in for UnityEngine.Texture: an image's size and name (nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}
}
