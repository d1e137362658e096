/*
 * Behaviour manager that publishes itself as the static Instance. Before the base setup, it gives
 * each camera behaviour lacking a camera the first Camera among its children. That camera is
 * therefore set before any behaviour's AInitialize runs.
 */
using UnityEngine;

public class ACameraManager<T> : ABehaviourManager<T>
{
	public static ACameraManager<T> Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = this;
	}

	public override void AInitialize()
	{
		Instance = this;

		foreach (ABehaviour<T> behaviour in GetComponentsInChildren<ABehaviour<T>>(true))
		{
			ACameraBehaviour<T> cameraBehaviour = behaviour as ACameraBehaviour<T>;
			if (cameraBehaviour != null && cameraBehaviour.currentCamera == null)
			{
				cameraBehaviour.currentCamera = GetComponentInChildren<Camera>();
			}
		}

		base.AInitialize();
	}
}
