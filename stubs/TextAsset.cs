// Stand-in for UnityEngine.TextAsset: a text file asset; placeholders are empty.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; } = string.Empty;
	}
}
