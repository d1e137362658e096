// Stand-in for the Unity player's loop: scene loads, object lifetimes, script messages and coroutines, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class PlayerLoop
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static int frameCount;
		internal static bool quitRequested;

		// Scripts are "live" during a frame; while a scene builder runs or the host works between frames, new
		// scripts wait in _pending for their Awake/OnEnable (as a scene's objects all exist before the first Awake).
		private static bool _live;
		private static bool _inFrame;
		private static bool _loading;
		private static double _fixedAccumulator;
		private static string _pendingLevel;
		private static AsyncOperation _pendingOperation;
		private static readonly List<MonoBehaviour> _pending = new List<MonoBehaviour>();
		private static readonly List<Object> _destroyQueue = new List<Object>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		#region Frame

		internal static void Frame()
		{
			_inFrame = true;
			_live = true;
			try
			{
				frameCount++;
				Input.BeginFrame();
				float dt = EngineHost.FrameTime * Time.timeScale;
				Time.Advance(dt);
				Flush();
				StartScripts();
				_fixedAccumulator += dt;
				// Runs every fixed step the gathered time allows, with no limit like Unity's
				// Time.maximumDeltaTime, so one long frame can run many FixedUpdates in a row.
				while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
				{
					_fixedAccumulator -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					Broadcast("FixedUpdate");
					Physics.Simulate(Time.fixedDeltaTime);
				}
				Time.deltaTime = dt;
				StartScripts();
				Tick(dt);
				Broadcast("Update");
				StepCoroutines();
				Broadcast("LateUpdate");
				GUI.BeginFrame();
				// Each script's OnGUI runs once a frame here, whereas Unity calls it several times
				// a frame, once for each GUI event such as layout and repaint.
				foreach (MonoBehaviour mb in Scripts("OnGUI"))
				{
					if (Runs(mb))
					{
						GUI.BeginScript();
						Send(mb, "OnGUI", null);
					}
				}
				EndFrame();
			}
			finally
			{
				_live = false;
				_inFrame = false;
			}
		}

		private static void Tick(float dt)
		{
			foreach (Component c in LiveComponents())
			{
				if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
				{
					try
					{
						c.Tick(dt);
					}
					catch (Exception e)
					{
						LogException(e);
					}
				}
			}
		}

		private static void EndFrame()
		{
			while (_destroyQueue.Count > 0 || _pendingLevel != null)
			{
				Object[] queue = _destroyQueue.ToArray();
				_destroyQueue.Clear();
				foreach (Object o in queue)
				{
					DestroyNow(o);
				}
				if (_pendingLevel != null)
				{
					string level = _pendingLevel;
					AsyncOperation operation = _pendingOperation;
					_pendingLevel = null;
					_pendingOperation = null;
					LoadNow(level, operation);
				}
			}
		}

		private static List<Component> LiveComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.activeInHierarchy && go.inScene)
				{
					list.AddRange(go.components);
				}
			}
			return list;
		}

		// The scripts of the scene's active objects that have this message.
		private static List<MonoBehaviour> Scripts(string message)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in LiveComponents())
			{
				if (c is MonoBehaviour mb && Find(mb.GetType(), message) != null)
				{
					list.Add(mb);
				}
			}
			return list;
		}

		private static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy;

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Scripts(message))
			{
				if (Runs(mb))
				{
					Send(mb, message, null);
				}
			}
		}

		private static void StartScripts()
		{
			foreach (Component c in LiveComponents())
			{
				if (c is MonoBehaviour mb && mb.awoken && !mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Send(mb, "Start", null);
				}
			}
		}

		#endregion

		#region Awake, OnEnable, OnDisable

		internal static void Activate(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.gameObject.inScene)
			{
				return;
			}
			if (!_live)
			{
				if (!mb.queued)
				{
					mb.queued = true;
					_pending.Add(mb);
				}
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake", null);
			}
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableSent = true;
				Send(mb, "OnEnable", null);
			}
		}

		internal static void Deactivate(Component c, bool objectDeactivated)
		{
			if (!(c is MonoBehaviour mb))
			{
				return;
			}
			if (objectDeactivated)
			{
				mb.StopAllCoroutines();
			}
			if (mb.enableSent)
			{
				mb.enableSent = false;
				Send(mb, "OnDisable", null);
			}
		}

		private static void Flush()
		{
			bool live = _live;
			_live = true;
			while (_pending.Count > 0)
			{
				MonoBehaviour mb = _pending[0];
				_pending.RemoveAt(0);
				mb.queued = false;
				Activate(mb);
			}
			_live = live;
		}

		#endregion

		#region Messages

		internal static MethodInfo Find(Type type, string message)
		{
			if (_methods.TryGetValue((type, message), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			_methods[(type, message)] = found;
			return found;
		}

		internal static void Send(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = Find(mb.GetType(), message);
			if (m == null)
			{
				return;
			}
			object result;
			try
			{
				result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return;
			}
			if (result is IEnumerator routine)
			{
				StartCoroutine(mb, routine);
			}
		}

		/// <summary>
		/// Only the exception's type, message and first stack frame are emitted, whereas Unity's
		/// console keeps the whole stack trace.
		/// </summary>
		internal static void LogException(Exception e)
		{
			string trace = e.StackTrace ?? string.Empty;
			int end = trace.IndexOf('\n');
			string where = (end < 0 ? trace : trace.Substring(0, end)).Trim();
			EngineHost.Emit("error: " + e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " (" + where + ")" : string.Empty));
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			owner.coroutines.Add(c);
			_coroutines.Add(c);
			c.Advance();
			return c;
		}

		private static void StepCoroutines()
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
				{
					c.done = true;
					c.owner.coroutines.Remove(c);
				}
				if (c.done)
				{
					_coroutines.Remove(c);
				}
				else if (c.lastFrame != frameCount && c.ready)
				{
					c.Advance();
				}
			}
		}

		#endregion

		#region Destroy

		/// <summary>
		/// Destroying a Transform does nothing here, whereas Unity also refuses but logs an error
		/// telling the caller to destroy the GameObject instead.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (_inFrame)
			{
				if (!_destroyQueue.Contains(obj))
				{
					_destroyQueue.Add(obj);
				}
			}
			else
			{
				DestroyNow(obj);
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				GameObject.CollectTree(go, tree);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						Deactivate(c, true);
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour mb && mb.awoken)
						{
							Send(mb, "OnDestroy", null);
						}
					}
				}
				go.transform.parentLink?.children.Remove(go.transform);
				go.transform.parentLink = null;
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
					{
						c.destroyed = true;
					}
					GameObject.all.Remove(g);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				Deactivate(c, true);
				if (c is MonoBehaviour mb && mb.awoken)
				{
					Send(mb, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (!(obj is Component))
			{
				obj.destroyed = true;
			}
		}

		#endregion

		#region Levels

		/// <summary>
		/// The load finishes inside this call or at the end of the current frame, so the returned
		/// operation is done by the next frame, whereas Unity's asynchronous loads run over several
		/// frames.
		/// </summary>
		internal static AsyncOperation LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				EngineHost.Emit("error: Scene '" + name + "' has no builder");
				return null;
			}
			AsyncOperation operation = new AsyncOperation();
			if (_inFrame || _loading)
			{
				_pendingLevel = name;
				_pendingOperation = operation;
			}
			else
			{
				LoadNow(name, operation);
				EndFrame();
			}
			return operation;
		}

		private static void LoadNow(string name, AsyncOperation operation)
		{
			_loading = true;
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.destroyed && go.transform.parentLink is null && !go.keepOnLoad)
				{
					DestroyNow(go);
				}
			}
			Application.loadedLevelName = name;
			EngineHost.Emit("load: " + name);
			bool live = _live;
			_live = false;
			try
			{
				scenes[name]();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			_live = live;
			_loading = false;
			Flush();
			operation.isDone = true;
		}

		#endregion

		#region Host

		internal static void RegisterPrefab(string path, Object prefab)
		{
			prefabs[path] = prefab;
			GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
			if (go is null)
			{
				return;
			}
			go = go.transform.root.gameObject;
			go.prefab = true;
			List<GameObject> tree = new List<GameObject>();
			GameObject.CollectTree(go, tree);
			foreach (GameObject g in tree)
			{
				GameObject.all.Remove(g);
				foreach (Component c in g.components)
				{
					if (c is MonoBehaviour mb && mb.queued)
					{
						mb.queued = false;
						_pending.Remove(mb);
					}
				}
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in GameObject.all)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			GameObject.all.Clear();
			scenes.Clear();
			prefabs.Clear();
			_pending.Clear();
			_destroyQueue.Clear();
			_coroutines.Clear();
			_pendingLevel = null;
			_pendingOperation = null;
			_fixedAccumulator = 0;
			_live = false;
			_inFrame = false;
			_loading = false;
			frameCount = 0;
			quitRequested = false;
		}

		#endregion
	}
}
