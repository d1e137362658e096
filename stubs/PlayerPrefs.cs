// Stand-in for UnityEngine.PlayerPrefs: typed keys kept in the plain text file the host names
// (EngineHost.PlayerPrefsFile; one "kind<TAB>key<TAB>value" line a key), written at every change so saves survive a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		private static Dictionary<string, (char kind, string value)> _values;

		#region Keys

		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, 's', value ?? string.Empty);

		public static int GetInt(string key) => Get(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0;
		public static float GetFloat(string key) => Get(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0f;
		public static string GetString(string key) => Get(key, 's', out string v) ? v : string.Empty;

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void Save() => Write();

		private static void Set(string key, char kind, string value)
		{
			Values[key] = (kind, value);
			// Every change is written to the file at once, while Unity keeps changes in memory
			// until Save or application quit.
			Write();
		}

		private static bool Get(string key, char kind, out string value)
		{
			value = null;
			if (Values.TryGetValue(key, out (char kind, string value) entry) && entry.kind == kind)
			{
				value = entry.value;
				return true;
			}
			return false;
		}

		#endregion

		#region File

		private static Dictionary<string, (char kind, string value)> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, (char, string)>();
					string file = EngineHost.PlayerPrefsFile;
					if (file != null && File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3 && parts[0].Length == 1)
							{
								_values[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
							}
						}
					}
				}
				return _values;
			}
		}

		private static void Write()
		{
			string file = EngineHost.PlayerPrefsFile;
			// With no file named by the host, values live in memory only and are lost on restart.
			if (file == null)
			{
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, (char kind, string value)> pair in Values)
			{
				text.Append(pair.Value.kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.value)).Append('\n');
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(folder);
			File.WriteAllText(file, text.ToString());
		}

		private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		private static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					b.Append(s[i]);
				}
			}
			return b.ToString();
		}

		internal static void Reset()
		{
			_values = null;
		}

		#endregion
	}
}
