/*
 * Base for one switchable behaviour keyed by a T value; an ABehaviourManager<T> sets manager and
 * calls these hooks.
 */
using UnityEngine;

public class ABehaviour<T> : MonoBehaviour
{
	public T behaviour;

	public ABehaviourManager<T> manager;

	public virtual void AInitialize()
	{
	}

	public virtual void AOnEnable()
	{
	}

	/// <summary>
	/// Forwards to AOnEnable(), so parameterless overrides still run.
	/// </summary>
	public virtual void AOnEnable(object enableParameter)
	{
		AOnEnable();
	}

	public virtual void AOnDisable()
	{
	}

	public virtual void AUpdate()
	{
	}

	public virtual void AFixedUpdate()
	{
	}

	public virtual void ALateUpdate()
	{
	}

	public virtual void AOnGUI()
	{
	}
}
