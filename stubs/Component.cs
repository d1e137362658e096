// Stand-in for UnityEngine.Component: a part of a GameObject, with Unity's shortcuts to its siblings.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject attachedObject;

		public GameObject gameObject => attachedObject;
		public Transform transform => attachedObject.transform;

		public override string name
		{
			get { return attachedObject.name; }
			set { attachedObject.name = value; }
		}

		public string tag
		{
			get { return attachedObject.tag; }
			set { attachedObject.tag = value; }
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();

		public Component GetComponent(System.Type type) => attachedObject.GetComponent(type);
		public T GetComponent<T>() => attachedObject.GetComponent<T>();
		public T[] GetComponents<T>() => attachedObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => attachedObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => attachedObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => attachedObject.GetComponentsInChildren<T>(includeInactive);

		internal virtual void Tick(float dt)
		{
		}

		// As Unity, a script class with no parameterless constructor is made without calling one of its own.
		internal static Component Create(Type type)
		{
			const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			if (type.GetConstructor(Instance, null, Type.EmptyTypes, null) != null)
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			Type engine = type.BaseType;
			while (engine.Assembly != typeof(Component).Assembly)
			{
				engine = engine.BaseType;
			}
			engine.GetConstructor(Instance, null, Type.EmptyTypes, null).Invoke(c, null);
			return c;
		}
	}
}
