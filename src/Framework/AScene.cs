/*
 * Forwards Unity's frame callbacks to the behaviour manager's A-prefixed methods and, on Awake,
 * activates a start behaviour if none is active yet.
 */
using UnityEngine;

public class AScene<T> : ABehaviourManager<T>
{
	public virtual void Awake()
	{
		AInitialize();

		if (currentActiveBehaviours.Count == 0)
		{
			// The start behaviour is the one registered for default(T), which is the zero value
			// when T is an enum, else the first ABehaviour<T> among children, inactive ones
			// included; if neither exists, nothing is activated.
			ABehaviour<T> start = GetBehaviour(default(T));
			if (start == null)
			{
				ABehaviour<T>[] behaviours = GetComponentsInChildren<ABehaviour<T>>(true);
				start = behaviours.Length > 0 ? behaviours[0] : null;
			}
			if (start != null)
			{
				ChangeToBehaviour(start.behaviour);
			}
		}
	}

	public virtual void Update()
	{
		AUpdate();
	}

	public virtual void FixedUpdate()
	{
		AFixedUpdate();
	}

	public virtual void LateUpdate()
	{
		ALateUpdate();
	}

	public virtual void OnGUI()
	{
		AOnGUI();
	}
}
