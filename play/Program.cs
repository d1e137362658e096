/*
 * Runs the game headless from a command line. Main parses options, opens a Session and feeds it
 * standard input one line at a time. A Session resets EngineHost, points its storage at the given
 * folder, registers the scenes and starts at Logos. Each command then advances time or sends
 * input, and engine output is passed on through the output event. Reading stops at end of input,
 * on a quit command, or when the game asks to quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string storage = null;
		string prefs = null;
		// Options come in flag-value pairs. A trailing word with no value is never examined, and a
		// repeated flag keeps its last value.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--storage")
				storage = args[i + 1];
			else if (args[i] == "--prefs")
				prefs = args[i + 1];
			else
			{
				Console.Error.WriteLine("usage: play [--storage DIR] [--prefs FILE]");
				// Exit code 2 marks an unknown option; 0 is returned once input ends or the
				// session stops.
				return 2;
			}
		}

		Session session = new Session(storage, prefs);
		session.output += Console.WriteLine;
		session.Start();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!session.Execute(line))
				break;
		}
		return 0;
	}
}

public class Session
{
	public event Action<string> output;

	public Session(string storage, string prefs)
	{
		EngineHost.Reset();
		if (storage != null)
			Directory.CreateDirectory(storage);
		EngineHost.DeviceStorage = storage;
		// Without --prefs, prefs go to PlayerPrefs.txt inside the storage folder; with neither
		// option, both stay null.
		EngineHost.PlayerPrefsFile = prefs ?? (storage != null ? Path.Combine(storage, "PlayerPrefs.txt") : null);
		EngineHost.Platform = RuntimePlatform.Android;
		// The lambda reads output when each line arrives, so handlers added after construction, as
		// Main adds one, still receive it.
		EngineHost.Output += (line) => output?.Invoke(line);
		Scenes.Register();
	}

	public void Start()
	{
		EngineHost.Start("Logos");
	}

	public bool Execute(string command)
	{
		string[] words = command.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped.
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		try
		{
			switch (words[0])
			{
				case "wait":
					EngineHost.Run(Number(words, 1));
					break;
				case "frames":
					// The count is truncated: frames 2.7 steps two frames, and zero or a negative
					// count steps none.
					for (int i = (int)Number(words, 1); i > 0; i--)
						EngineHost.Frame();
					break;
				case "tap":
					EngineHost.Tap(Number(words, 1), Number(words, 2));
					EngineHost.Run(2 * EngineHost.FrameTime);
					break;
				case "hold":
					EngineHost.Hold(Number(words, 1), Number(words, 2), Number(words, 3));
					EngineHost.Run(Number(words, 3) + EngineHost.FrameTime);
					break;
				case "key":
					// Without a duration, each key is held for one frame time. Keys joined by +
					// are parsed case-insensitively and pressed for the same duration: key w+space
					// 0.5 holds W and Space for 0.5, then runs 0.5 plus one frame.
					float seconds = words.Length > 2 ? Number(words, 2) : EngineHost.FrameTime;
					foreach (string key in words[1].Split('+'))
						EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), key, true), seconds);
					EngineHost.Run(seconds + EngineHost.FrameTime);
					break;
				case "look":
					Look();
					break;
				case "screen":
					foreach (string line in EngineHost.ScreenLines)
						output?.Invoke("  " + line);
					break;
				case "quit":
					return false;
				default:
					output?.Invoke("unknown command: " + words[0]);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			// Bad numbers, missing arguments and unknown key names end up here; any other
			// exception propagates.
			output?.Invoke("bad command: " + command);
		}
		// Checked after every command, including ones that failed.
		if (EngineHost.QuitRequested)
		{
			output?.Invoke("quit");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Prints Dexter's position and yaw, then every nearby trigger or moving object with its offset
	/// along and across the camera's flattened view, nearest first.
	/// </summary>
	private void Look()
	{
		Camera camera = Camera.main;
		DexterManager dexter = DexterManager.instance;
		if (camera == null || dexter == null)
		{
			output?.Invoke("nothing to look at");
			return;
		}
		Vector3 at = dexter.transform.position;
		output?.Invoke(string.Format(CultureInfo.InvariantCulture, "dexter at {0:0.0},{1:0.0},{2:0.0} facing {3:0}", at.x, at.y, at.z, dexter.transform.eulerAngles.y));
		Vector3 ahead = new Vector3(camera.transform.forward.x, 0f, camera.transform.forward.z).normalized;
		// right is ahead turned 90 degrees clockwise seen from above: ahead (0,0,1) gives right
		// (1,0,0).
		Vector3 right = new Vector3(ahead.z, 0f, -ahead.x);
		List<KeyValuePair<float, string>> seen = new List<KeyValuePair<float, string>>();
		foreach (GameObject go in EngineHost.SceneObjects)
		{
			Collider collider = go.GetComponent<Collider>();
			// A trigger counts only when its root has no Rigidbody or NavMeshAgent, which leaves
			// out zones carried by cars and pedestrians. Those objects are listed instead through
			// their own agent or DriveableCar.
			bool trigger = collider != null && collider.enabled && collider.isTrigger && go.transform.root.GetComponent<Rigidbody>() == null && go.transform.root.GetComponent<NavMeshAgent>() == null;
			bool moving = go.GetComponent<NavMeshAgent>() != null || go.GetComponent<DriveableCar>() != null;
			Vector3 way = go.transform.position - at;
			way.y = 0f;
			// Distance ignores height, and only objects within 30 units are listed. For example,
			// an offset of (3,0,4) with ahead along +z is 5 away and prints 4.0 ahead 3.0 right.
			if ((trigger || moving) && go != dexter.gameObject && way.magnitude <= 30f)
				seen.Add(new KeyValuePair<float, string>(way.magnitude, string.Format(CultureInfo.InvariantCulture, "  {0} {1:0.0} ahead {2:0.0} right", go.name, Vector3.Dot(way, ahead), Vector3.Dot(way, right))));
		}
		seen.Sort((a, b) => a.Key.CompareTo(b.Key));
		foreach (KeyValuePair<float, string> line in seen)
			output?.Invoke(line.Value);
	}

	private static float Number(string[] words, int index)
	{
		// Invariant culture, so a decimal point is expected whatever the system locale.
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}
}
