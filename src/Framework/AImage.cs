/*
 * Wraps a Texture2D so images can pass through the framework and convert back implicitly, with
 * null staying null in both directions. Width and height give the texture's pixel size as floats,
 * and FromAtlas wraps a frame texture the same way.
 */
using UnityEngine;

public class AImage
{
	private Texture2D _texture;

	internal AImage(Texture2D texture)
	{
		_texture = texture;
	}

	public float width
	{
		get { return _texture.width; }
	}

	public float height
	{
		get { return _texture.height; }
	}

	public static implicit operator AImage(Texture2D texture)
	{
		return texture == null ? null : new AImage(texture);
	}

	public static implicit operator Texture2D(AImage image)
	{
		return image == null ? null : image._texture;
	}

	public class FromAtlas : AImage
	{
		internal FromAtlas(Texture2D frame) : base(frame)
		{
		}
	}
}
