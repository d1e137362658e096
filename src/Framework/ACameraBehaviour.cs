/*
 * Keyed behaviour that also carries the camera it works with.
 */
using UnityEngine;

public class ACameraBehaviour<T> : ABehaviour<T>
{
	public Camera currentCamera;
}
