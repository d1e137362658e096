/*
 * Wraps a Session as a fluent test driver. Do sends text commands, every line the session emits is
 * kept in output, and the current screen is read from EngineHost.ScreenLines. Shows, Rect, Alpha
 * and Tap all find screen lines by substring, so a query acts on the first line that contains it.
 * Parallel tests are turned off for the assembly because the engine host and GameModel.Instance
 * are static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly List<string> output = new List<string>();
	public readonly string storage;
	private readonly Session _session;

	public Play(bool withStorage = true, string storage = null)
	{
		// With storage on and no path given, a new temporary folder prefixed "dexter" is created.
		// Passing an earlier Play's folder continues with its saved data.
		this.storage = withStorage ? (storage ?? Directory.CreateTempSubdirectory("dexter").FullName) : null;
		_session = new Session(this.storage, null);
		_session.output += output.Add;
		_session.Start();
	}

	public Play Do(params string[] commands)
	{
		foreach (string command in commands)
			_session.Execute(command);
		return this;
	}

	public Play WaitFor(string text)
	{
		// Polls one frame at a time for at most 600 frames and returns without failing, so callers
		// assert afterwards.
		for (int frame = 0; frame < 600 && !Shows(text); frame++)
			Do("frames 1");
		return this;
	}

	public IList<string> Screen
	{
		get { return EngineHost.ScreenLines; }
	}

	public bool Shows(string text)
	{
		return Screen.Any((line) => line.Contains(text));
	}

	public int[] Rect(string text)
	{
		string line = Screen.First((l) => l.Contains(text));
		string[] words = line.Split(' ');
		// The position word is the first one that holds a comma, ends in a digit and has no '=',
		// which skips key=value words. The next word is the size as WxH, so "texture x 10,20
		// 30x40" gives {10, 20, 30, 40}.
		int at = Array.FindIndex(words, (w) => w.Contains(',') && char.IsDigit(w[w.Length - 1]) && !w.Contains('='));
		int[] xy = words[at].Split(',').Select(int.Parse).ToArray();
		int[] wh = words[at + 1].Split('x').Select(int.Parse).ToArray();
		return new int[] { xy[0], xy[1], wh[0], wh[1] };
	}

	public string LastLoad
	{
		get
		{
			// A scene that fails to load still counts, reported by the name quoted in its error
			// line.
			string line = output.Last((l) => l.StartsWith("load: ") || l.StartsWith("error: Scene '"));
			return line.StartsWith("load: ") ? line.Substring(6) : line.Split('\'')[1];
		}
	}

	public float Alpha(string texture)
	{
		string line = Screen.First((l) => l.StartsWith("texture " + texture + " "));
		int at = line.IndexOf("a=");
		// A line with no "a=" counts as fully opaque. Otherwise the number after "a=" is read to
		// the end of the line with invariant culture.
		return at < 0 ? 1f : float.Parse(line.Substring(at + 2), System.Globalization.CultureInfo.InvariantCulture);
	}

	public Play Tap(string text)
	{
		int[] r = Rect(text);
		// Taps the centre of the rectangle, using integer halves of its width and height.
		return Do("tap " + (r[0] + r[2] / 2) + " " + (r[1] + r[3] / 2));
	}

	public Play ToMainMenu()
	{
		return Do("wait 11");
	}
}
