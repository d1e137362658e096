/*
 * Keeps a static reference to the most recently awakened instance and exposes its transform
 * through static accessors.
 */
using UnityEngine;

public class CenterOfTheMap : MonoBehaviour
{
	static CenterOfTheMap _instance;
	
	public static CenterOfTheMap instance
	{
		get
		{
			return _instance;
		}
	}
	
	
	public static Transform transform
	{
		get
		{
			return instance.gameObject.transform;
		}
	}
	
	void Awake ()
	{
		_instance = this;
	}
}
