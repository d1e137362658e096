// Stand-in for UnityEngine.GUIStyleState: background and text colour of a GUI style.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}
}
