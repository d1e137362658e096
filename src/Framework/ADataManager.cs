/*
 * Caches loaded Resources in two dictionaries keyed by type name and path, e.g.
 * "Texture2D:Atlas/MenuScene_01". A lookup tries the persistent cache, then the temporary one, and
 * only then Resources.Load. A temporary hit moves to the persistent cache when persistence is
 * asked for, and a failed load is not cached. Clear always drops the temporary cache and drops the
 * persistent one only on request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ADataManager
{
	private static Dictionary<string, UnityEngine.Object> _persistent = new Dictionary<string, UnityEngine.Object>();
	private static Dictionary<string, UnityEngine.Object> _temporary = new Dictionary<string, UnityEngine.Object>();

	#region Loading
	public static Texture2D GetTexture(string path)
	{
		return GetTexture(path, false);
	}

	public static Texture2D GetTexture(string path, bool persistent)
	{
		return Load(path, typeof(Texture2D), persistent) as Texture2D;
	}

	/// <summary>
	/// Loads the frame as its own texture under a folder named after the atlas. The frame is kept
	/// persistent exactly when the atlas is in the persistent cache.
	/// </summary>
	public static AImage.FromAtlas GetAImageFromAtlas(Texture2D atlas, string name)
	{
		bool persistent = _persistent.ContainsValue(atlas);
		Texture2D frame = Load(atlas.name + "/" + name, typeof(Texture2D), persistent) as Texture2D;
		return new AImage.FromAtlas(frame);
	}

	public static AudioClip GetAudio(string path)
	{
		return GetAudio(path, false);
	}

	public static AudioClip GetAudio(string path, bool persistent)
	{
		return Load(path, typeof(AudioClip), persistent) as AudioClip;
	}

	public static Font GetFont(string path)
	{
		return GetFont(path, false);
	}

	public static Font GetFont(string path, bool persistent)
	{
		return Load(path, typeof(Font), persistent) as Font;
	}
	#endregion

	#region Cache
	private static UnityEngine.Object Load(string path, Type type, bool persistent)
	{
		FrameworkCore.Ensure();

		string key = Key(path, type);
		UnityEngine.Object resource;

		// The null test uses Unity's overloaded comparison, so a cached object that was destroyed
		// is loaded again.
		if (_persistent.TryGetValue(key, out resource) && resource != null)
		{
			return resource;
		}

		if (_temporary.TryGetValue(key, out resource) && resource != null)
		{
			if (persistent)
			{
				_temporary.Remove(key);
				_persistent[key] = resource;
			}
			return resource;
		}

		resource = Resources.Load(path, type);
		if (resource != null)
		{
			if (persistent)
			{
				_persistent[key] = resource;
			}
			else
			{
				_temporary[key] = resource;
			}
		}
		return resource;
	}

	private static string Key(string path, Type type)
	{
		return type.Name + ":" + path;
	}

	internal static void Clear(bool includePersistent)
	{
		_temporary = new Dictionary<string, UnityEngine.Object>();
		if (includePersistent)
		{
			_persistent = new Dictionary<string, UnityEngine.Object>();
		}
	}
	#endregion
}
