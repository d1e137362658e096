/// <summary>
/// Trigger-enter detector that can also switch its whole object hierarchy on or off.
/// </summary>
public class MarkEventTrigger : ATriggerEnterDetector
{
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
