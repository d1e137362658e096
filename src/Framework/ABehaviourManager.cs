/*
 * Keeps the keyed behaviours found among this object's children and the subset now active, and
 * routes enable, disable and per-frame calls to them. ChangeToBehaviour disables everything, then
 * activates one. EnableBehaviour and DisableBehaviour add or remove one behaviour without touching
 * the rest. Each loop walks a snapshot of the active list and rechecks membership. A behaviour
 * switched off earlier in the same pass is skipped, and one switched on waits for the next pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class ABehaviourManager<T> : MonoBehaviour
{
	/// <summary>
	/// Before AInitialize this list is the start set; AInitialize swaps in a fresh list and re-adds
	/// start entries through Activate.
	/// </summary>
	public List<ABehaviour<T>> currentActiveBehaviours = new List<ABehaviour<T>>();

	private List<ABehaviour<T>> _behaviours = new List<ABehaviour<T>>();

	#region Initialization
	public virtual void AInitialize()
	{
		List<ABehaviour<T>> startBehaviours = currentActiveBehaviours;
		_behaviours = new List<ABehaviour<T>>(GetComponentsInChildren<ABehaviour<T>>(true));
		currentActiveBehaviours = new List<ABehaviour<T>>();

		foreach (ABehaviour<T> behaviour in _behaviours)
		{
			behaviour.manager = this;
		}

		// Managers are assigned in an earlier pass, so each behaviour can use manager inside its
		// own AInitialize.
		foreach (ABehaviour<T> behaviour in _behaviours)
		{
			behaviour.AInitialize();
		}

		foreach (ABehaviour<T> behaviour in startBehaviours)
		{
			// Start entries that are not among the children, or that appear twice, are skipped.
			if (_behaviours.Contains(behaviour) && !currentActiveBehaviours.Contains(behaviour))
			{
				Activate(behaviour, false, null);
			}
		}
	}
	#endregion

	#region Behaviours
	/// <summary>
	/// Linear search for the first child whose key matches, or null if none does; with duplicate
	/// keys, the later ones are never found.
	/// </summary>
	public ABehaviour<T> GetBehaviour(T behaviour)
	{
		foreach (ABehaviour<T> candidate in _behaviours)
		{
			if (EqualityComparer<T>.Default.Equals(candidate.behaviour, behaviour))
			{
				return candidate;
			}
		}
		return null;
	}

	public bool IsActive(T behaviour)
	{
		foreach (ABehaviour<T> active in currentActiveBehaviours)
		{
			if (EqualityComparer<T>.Default.Equals(active.behaviour, behaviour))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An unknown key leaves nothing active, since Activate ignores null.
	/// </summary>
	public void ChangeToBehaviour(T behaviour)
	{
		DisableAll();
		Activate(GetBehaviour(behaviour), false, null);
	}

	public void ChangeToBehaviour(T behaviour, object enableParameter)
	{
		DisableAll();
		Activate(GetBehaviour(behaviour), true, enableParameter);
	}

	public void EnableBehaviour(T behaviour)
	{
		ABehaviour<T> target = GetBehaviour(behaviour);
		if (target != null && !currentActiveBehaviours.Contains(target))
		{
			Activate(target, false, null);
		}
	}

	public void DisableBehaviour(T behaviour)
	{
		ABehaviour<T> target = GetBehaviour(behaviour);
		if (target != null && currentActiveBehaviours.Contains(target))
		{
			Deactivate(target);
		}
	}

	protected virtual void OnBehaviourActivated(ABehaviour<T> behaviour)
	{
	}

	protected virtual void OnBehaviourDeactivated(ABehaviour<T> behaviour)
	{
	}

	private void DisableAll()
	{
		// Snapshot because Deactivate edits the list; the recheck skips entries an earlier
		// AOnDisable already removed.
		foreach (ABehaviour<T> active in currentActiveBehaviours.ToArray())
		{
			if (currentActiveBehaviours.Contains(active))
			{
				Deactivate(active);
			}
		}
	}

	private void Activate(ABehaviour<T> target, bool withParameter, object enableParameter)
	{
		if (target == null)
		{
			return;
		}

		// Added before AOnEnable, so the behaviour counts as active inside its own enable. If that
		// enable switches it off again, the activation callback is skipped.
		currentActiveBehaviours.Add(target);

		if (withParameter)
		{
			target.AOnEnable(enableParameter);
		}
		else
		{
			target.AOnEnable();
		}

		if (currentActiveBehaviours.Contains(target))
		{
			OnBehaviourActivated(target);
		}
	}

	private void Deactivate(ABehaviour<T> target)
	{
		// Removed first, so IsActive already reports false inside AOnDisable.
		currentActiveBehaviours.Remove(target);
		target.AOnDisable();
		OnBehaviourDeactivated(target);
	}
	#endregion

	#region Loop
	public virtual void AUpdate()
	{
		foreach (ABehaviour<T> active in currentActiveBehaviours.ToArray())
		{
			if (currentActiveBehaviours.Contains(active))
			{
				active.AUpdate();
			}
		}
	}

	public virtual void AFixedUpdate()
	{
		foreach (ABehaviour<T> active in currentActiveBehaviours.ToArray())
		{
			if (currentActiveBehaviours.Contains(active))
			{
				active.AFixedUpdate();
			}
		}
	}

	public virtual void ALateUpdate()
	{
		foreach (ABehaviour<T> active in currentActiveBehaviours.ToArray())
		{
			if (currentActiveBehaviours.Contains(active))
			{
				active.ALateUpdate();
			}
		}
	}

	public virtual void AOnGUI()
	{
		foreach (ABehaviour<T> active in currentActiveBehaviours.ToArray())
		{
			if (currentActiveBehaviours.Contains(active))
			{
				active.AOnGUI();
			}
		}
	}
	#endregion
}
