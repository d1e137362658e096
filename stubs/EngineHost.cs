// Stand-in for the Unity player's own part, driven by the host program (play/) and the tests: scenes, device, frames,
// input and output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;

		private static string _playerPrefsFile;
		private static readonly Dictionary<string, float> _animationLengths = new Dictionary<string, float>();

		#region Scenes and prefabs

		// The builder creates the scene's GameObjects; their Awake/OnEnable run once it returns.
		public static void RegisterScene(string name, Action build)
		{
			PlayerLoop.scenes[name] = build;
		}

		// Resources.Load(path) returns the prefab. The object (with its children) leaves the scene: it is an asset,
		// gets no messages and is not found by Find; Instantiate copies it into the scene.
		public static void RegisterPrefab(string path, Object prefab)
		{
			PlayerLoop.RegisterPrefab(path, prefab);
		}

		// Length of an animation clip (1 s unless set here).
		public static void SetAnimationLength(string clip, float seconds)
		{
			_animationLengths[clip] = seconds;
		}

		internal static float AnimationLength(string clip) => _animationLengths.TryGetValue(clip, out float seconds) ? seconds : 1f;

		#endregion

		#region Device

		// Folder standing for the device's external storage; null = absent.
		public static string DeviceStorage { get; set; }

		public static string PlayerPrefsFile
		{
			get { return _playerPrefsFile; }
			set
			{
				_playerPrefsFile = value;
				PlayerPrefs.Reset();
			}
		}

		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

		public static int ScreenWidth = 1024;
		public static int ScreenHeight = 768;

		public static Vector3 Acceleration { get; set; }

		#endregion

		#region Running

		// Destroys every object (also DontDestroyOnLoad ones) without messages; clears time, input, the screen, the
		// engine's statics, the PlayerPrefs cache, builders, prefabs and animation lengths. Keeps DeviceStorage,
		// PlayerPrefsFile, Platform and the Output handlers.
		public static void Reset()
		{
			PlayerLoop.Reset();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Screen.Reset();
			Application.Reset();
			Random.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			Physics.Reset();
			QualitySettings.Reset();
			LightmapSettings.Reset();
			RenderSettings.Reset();
			MediaPlayerBinding.Reset();
			_animationLengths.Clear();
			ScreenWidth = 1024;
			ScreenHeight = 768;
			Acceleration = Vector3.zero;
		}

		// Application.LoadLevel(firstScene), at once.
		public static void Start(string firstScene)
		{
			Application.LoadLevel(firstScene);
		}

		// One frame of 1/60 s: FixedUpdate steps and physics, Update, coroutines, LateUpdate, OnGUI (the screen list),
		// then destroys and level loads.
		public static void Frame()
		{
			PlayerLoop.Frame();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		public static bool QuitRequested => PlayerLoop.quitRequested;

		#endregion

		#region Output

		// The scene's active objects, for the host's view of the world.
		public static IEnumerable<GameObject> SceneObjects => GameObject.all.FindAll(go => go.inScene && go.activeInHierarchy);

		// What the last frame's OnGUI drew, one line per call.
		public static IList<string> ScreenLines => GUI.lines;

		public static event Action<string> Output;

		internal static void Emit(string line)
		{
			Output?.Invoke(line);
		}

		#endregion

		#region Input

		// GUI coordinates: x right, y down from the top-left. A tap is down the next frame and up the one after;
		// presses queue one after another.
		public static void Tap(float x, float y)
		{
			Input.Press(x, y, 1);
		}

		public static void Hold(float x, float y, float seconds)
		{
			Input.Press(x, y, (int)Math.Round(seconds / FrameTime));
		}

		// Held that long (at least one frame); GetKeyDown is true on its first frame.
		public static void Key(KeyCode key, float seconds)
		{
			Input.HoldKey(key, (int)Math.Round(seconds / FrameTime));
		}

		#endregion
	}
}
