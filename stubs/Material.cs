// Stand-in for UnityEngine.Material: keeps its shader colours by property name ("_Color" for color); white until set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			_colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			return _colors.TryGetValue(propertyName, out Color color) ? color : Color.white;
		}
	}
}
