// Stand-in for UnityEngine.WWW: reads file:// addresses at once (no network); error is null when the file exists.
using System.IO;

namespace UnityEngine
{
	public sealed class WWW
	{
		private WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://"))
			{
				error = "Cannot connect to destination host";
			}
			else if (!File.Exists(url.Substring("file://".Length)))
			{
				error = "Couldn't open file " + url.Substring("file://".Length);
			}
		}

		public string url { get; }
		public string error { get; }
		public bool isDone => true;

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
	}
}
