/*
 * Orbit camera kept behind and above a target, turned by dragging with the left mouse button on
 * the right side of the screen.
 */
using System;
using UnityEngine;

public class CameraDexterBehaviour : ACameraBehaviour<CameraBehaviours>
{
	public Transform target;
	public float distance = 4f;
	public float height = 2f;
	public float rotateSpeed = 0.3f;

	private float _yaw;
	private bool _canMove = true;
	private Vector3 _lastMousePosition;

	public bool canMove
	{
		get { return _canMove; }
	}

	public void EnableMovement()
	{
		_canMove = true;
	}

	public void DisableMovement()
	{
		_canMove = false;
	}

	public void SetStartRotation()
	{
		_yaw = target.eulerAngles.y;
	}

	public override void ALateUpdate()
	{
		// Drags count only on the right 60% of the screen and not on the press frame, whose stored
		// position is stale; 100 px of drag at rotateSpeed 0.3 turns 30 degrees.
		if (_canMove && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && Input.mousePosition.x > Screen.width * 0.4f)
		{
			_yaw += (Input.mousePosition.x - _lastMousePosition.x) * rotateSpeed;
		}
		_lastMousePosition = Input.mousePosition;

		double radians = _yaw * Math.PI / 180.0;
		// Yaw 0 gives (0, 0, -1): with the defaults, the camera sits at target + (0, 2, -4) and
		// looks at target + (0, 1, 0).
		Vector3 back = new Vector3(-(float)Math.Sin(radians), 0f, -(float)Math.Cos(radians));

		currentCamera.transform.position = target.position + back * distance + Vector3.up * height;
		currentCamera.transform.LookAt(target.position + Vector3.up * (height * 0.5f));
	}
}
