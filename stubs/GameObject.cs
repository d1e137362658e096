// Stand-in for UnityEngine.GameObject: components, hierarchy activation, tags and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool keepOnLoad;
		internal bool prefab;
		private readonly Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			_transform = new Transform();
			_transform.attachedObject = this;
			components.Add(_transform);
			if (register)
			{
				all.Add(this);
			}
		}

		#region Properties

		public Transform transform => _transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();

		public bool activeSelf => activeFlag;

		public bool activeInHierarchy => activeFlag && (_transform.parentLink is null || _transform.parentLink.gameObject.activeInHierarchy);

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		internal bool inScene => !destroyed && !_transform.root.gameObject.prefab;

		#endregion

		#region Activation

		public void SetActive(bool value)
		{
			ChangeActive(() => activeFlag = value);
		}

		public void SetActiveRecursively(bool state)
		{
			ChangeActive(() => SetFlagRecursively(this, state));
		}

		private static void SetFlagRecursively(GameObject go, bool state)
		{
			go.activeFlag = state;
			foreach (Transform child in go._transform.children)
			{
				SetFlagRecursively(child.gameObject, state);
			}
		}

		// Applies a change of active flags or parents and sends OnEnable/OnDisable where activeInHierarchy changed.
		internal void ChangeActive(Action change)
		{
			List<GameObject> objects = new List<GameObject>();
			CollectTree(this, objects);
			bool[] before = objects.ConvertAll(o => o.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i].activeInHierarchy == before[i])
				{
					continue;
				}
				foreach (Component c in objects[i].components.ToArray())
				{
					if (before[i])
					{
						PlayerLoop.Deactivate(c, true);
					}
					else
					{
						PlayerLoop.Activate(c);
					}
				}
			}
		}

		internal static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go._transform.children)
			{
				CollectTree(child.gameObject, list);
			}
		}

		#endregion

		#region Components

		public Component AddComponent(Type componentType)
		{
			Component c = Component.Create(componentType);
			c.attachedObject = this;
			components.Add(c);
			PlayerLoop.Activate(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T t)
				{
					list.Add(t);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
			{
				return default(T);
			}
			T found = GetComponent<T>();
			if (found != null)
			{
				return found;
			}
			foreach (Transform child in _transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			AddComponentsInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		private static void AddComponentsInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go._transform.children)
			{
				AddComponentsInChildren(child.gameObject, includeInactive, list);
			}
		}

		internal void Message(string method, object arg)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed)
				{
					PlayerLoop.Send(mb, method, arg);
				}
			}
		}

		#endregion

		#region Find

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in all)
				{
					if (go.inScene && go.activeInHierarchy && go._transform.parentLink is null && go.name == parts[0])
					{
						Transform t = parts.Length > 1 ? go._transform.Find(parts[1]) : go._transform;
						if (!(t is null) && t.gameObject.activeInHierarchy)
						{
							return t.gameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in all)
			{
				if (go.inScene && go.activeInHierarchy && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// An undefined tag gives null here, whereas Unity throws an exception for a tag that is
		/// not defined in its tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in all)
			{
				if (go.inScene && go.activeInHierarchy && go.tag == tag)
				{
					return go;
				}
			}
			return null;
		}

		#endregion
	}
}
