/*
 * Routes Unity's Awake into the overridable AAwake hook.
 */
using UnityEngine;

public class AMonoBehaviour : MonoBehaviour
{
	/// <summary>
	/// Overriding this without calling base skips AAwake.
	/// </summary>
	protected virtual void Awake()
	{
		AAwake();
	}

	public virtual void AAwake()
	{
	}
}
