// Stand-in for the iOS media-player plugin (the iPod library): the library has no playlists; only the play/pause state is kept,
// and showing the picker, playing and pausing print a log line.
using System.Collections.Generic;

public static class MediaPlayerBinding
{
	private static bool _playing;

	public static void useApplicationMusicPlayer(bool useApplicationMusicPlayer)
	{
	}

	public static bool isPlaying()
	{
		return _playing;
	}

	public static void play()
	{
		UnityEngine.Debug.Log("music library: play");
		_playing = true;
	}

	public static void pause()
	{
		UnityEngine.Debug.Log("music library: pause");
		_playing = false;
	}

	public static void showMediaPicker()
	{
		UnityEngine.Debug.Log("music library: picker shown");
	}

	public static List<object> getPlaylists()
	{
		return new List<object>();
	}

	internal static void Reset()
	{
		_playing = false;
	}
}
