// Stand-in for the Google Play APK-expansion (OBB) downloader plugin: works on the folder the host names as the
// device's storage (EngineHost.DeviceStorage); FetchOBB writes the main expansion file there at once.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	private const string PackageName = "com.zalrator.dexter";
	private const string MainFile = "main.1." + PackageName + ".obb";

	public static bool RunningOnAndroid() => Application.platform == RuntimePlatform.Android;

	public static string GetExpansionFilePath()
	{
		return EngineHost.DeviceStorage == null ? null : Path.Combine(EngineHost.DeviceStorage, "Android", "obb", PackageName);
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null)
		{
			return null;
		}
		string path = Path.Combine(expansionFilePath, MainFile);
		return File.Exists(path) ? path : null;
	}

	public static void FetchOBB()
	{
		string folder = GetExpansionFilePath();
		if (folder == null)
		{
			return;
		}
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, MainFile), "Dexter expansion file (stand-in)\n");
	}
}
