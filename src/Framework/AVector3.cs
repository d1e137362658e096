/*
 * x, y, z struct convertible implicitly to and from Vector3, plus a helper that sets one axis by
 * name.
 */
using UnityEngine;

public struct AVector3
{
	public float x;
	public float y;
	public float z;

	public AVector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 SetVar(Vector3 vector, char axis, float value)
	{
		// Works on a copy; only lowercase 'x', 'y' or 'z' change it, and other chars return it
		// unchanged.
		switch (axis)
		{
			case 'x':
				vector.x = value;
				break;
			case 'y':
				vector.y = value;
				break;
			case 'z':
				vector.z = value;
				break;
		}
		return vector;
	}

	public static implicit operator AVector3(Vector3 v)
	{
		return new AVector3(v.x, v.y, v.z);
	}

	public static implicit operator Vector3(AVector3 v)
	{
		return new Vector3(v.x, v.y, v.z);
	}
}
