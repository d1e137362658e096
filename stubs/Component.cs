// Stand-in for UnityEngine.Component: a part of a GameObject, with Unity's shortcuts to its siblings.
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
	}
}
