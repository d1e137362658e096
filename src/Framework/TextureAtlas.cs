/*
 * An explicit cast wraps an AImage as an atlas, with null staying null; texture unwraps it through
 * AImage's implicit conversion.
 */
using UnityEngine;

public class TextureAtlas
{
	private AImage _image;

	private TextureAtlas(AImage image)
	{
		_image = image;
	}

	internal Texture2D texture
	{
		get { return _image; }
	}

	public static explicit operator TextureAtlas(AImage image)
	{
		return image == null ? null : new TextureAtlas(image);
	}
}
