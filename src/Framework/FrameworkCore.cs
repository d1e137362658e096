/*
 * Lazily creates one GameObject kept across scene loads. Its Update drives the static GUI, timer,
 * tween and sound managers in that order, and its OnGUI draws the screen fade.
 */
using UnityEngine;

public class FrameworkCore : MonoBehaviour
{
	private static FrameworkCore _core;

	internal static FrameworkCore core
	{
		get
		{
			Ensure();
			return _core;
		}
	}

	internal static void Ensure()
	{
		// Unity's null check treats a destroyed core as null, so it is recreated, and all static
		// managers are reset first so no state outlives the old core.
		if (_core != null)
		{
			return;
		}

		ATimer.Clear();
		ATween.Clear();
		ASound.Clear();
		AScreen.ClearFade();
		ADataManager.Clear(true);

		GameObject coreObject = new GameObject("FrameworkCore");
		DontDestroyOnLoad(coreObject);
		_core = coreObject.AddComponent<FrameworkCore>();
	}

	public static void ClearAllCores(bool clearData)
	{
		Ensure();
		// Sounds are not cleared here; saved data is cleared only on request.
		ATimer.Clear();
		ATween.Clear();
		AScreen.ClearFade();
		if (clearData)
		{
			ADataManager.Clear(false);
		}
	}

	private void Update()
	{
		AGUI.ClearGroups();
		ATimer.UpdateCore();
		ATween.UpdateCore();
		ASound.UpdateCore();
	}

	private void OnGUI()
	{
		AScreen.DrawFade();
	}
}
