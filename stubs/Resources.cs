// Stand-in for UnityEngine.Resources: the prefabs the host registered; no art ships, so a texture, font, audio clip
// or text asset not registered is a blank placeholder named after its path (textures 64x64, clips 1 s).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Resources
	{
		private static readonly Dictionary<(string, Type), Object> _placeholders = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) => PlayerLoop.prefabs.TryGetValue(path, out Object o) ? o : null;

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object registered = Load(path);
			if (!(registered is null) && systemTypeInstance.IsInstanceOfType(registered))
			{
				return registered;
			}
			if (_placeholders.TryGetValue((path, systemTypeInstance), out Object placeholder))
			{
				return placeholder;
			}
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
			{
				placeholder = new Texture2D(64, 64);
			}
			else if (systemTypeInstance == typeof(Font))
			{
				placeholder = new Font();
			}
			else if (systemTypeInstance == typeof(AudioClip))
			{
				placeholder = new AudioClip(name, 1f);
			}
			else if (systemTypeInstance == typeof(TextAsset))
			{
				placeholder = new TextAsset();
			}
			else
			{
				return null;
			}
			placeholder.name = name;
			_placeholders[(path, systemTypeInstance)] = placeholder;
			return placeholder;
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

		internal static void Reset()
		{
			_placeholders.Clear();
		}
	}
}
