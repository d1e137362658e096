// Stand-in for UnityEngine.Object: names, Unity's null for destroyed objects, Instantiate (deep copy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string _name = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		#region Instantiate

		public static Object Instantiate(Object original)
		{
			if (original is GameObject || original is Component)
			{
				Transform source = original is GameObject g ? g.transform : ((Component)original).transform;
				return Clone(original, source.position, source.rotation);
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.destroyed = false;
			copy._name = original._name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original is GameObject || original is Component)
			{
				return Clone(original, position, rotation);
			}
			return Instantiate(original);
		}

		private static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject root = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> sources = new List<GameObject>();
			Collect(root, sources);
			List<GameObject> copies = new List<GameObject>();
			foreach (GameObject s in sources)
			{
				GameObject c = new GameObject(s.name, false);
				c.tag = s.tag;
				c.layer = s.layer;
				c.activeFlag = s.activeFlag;
				map[s] = c;
				map[s.transform] = c.transform;
				foreach (Component sc in s.components)
				{
					if (sc is Transform || sc.destroyed)
					{
						continue;
					}
					Component cc = Component.Create(sc.GetType());
					cc.attachedObject = c;
					c.components.Add(cc);
					map[sc] = cc;
				}
				copies.Add(c);
			}
			for (int i = 0; i < sources.Count; i++)
			{
				Transform st = sources[i].transform;
				Transform ct = copies[i].transform;
				if (i > 0)
				{
					ct.parentLink = (Transform)map[st.parent];
					ct.parentLink.children.Add(ct);
				}
				ct.localPosition = st.localPosition;
				ct.localRotation = st.localRotation;
				ct.localScale = st.localScale;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component sc && !(sc is Transform))
				{
					CopyFields(sc, (Component)pair.Value, map);
				}
			}
			GameObject copyRoot = copies[0];
			copyRoot.name = root.name + "(Clone)";
			copyRoot.transform.localPosition = position;
			copyRoot.transform.localRotation = rotation;
			foreach (GameObject c in copies)
			{
				GameObject.all.Add(c);
			}
			foreach (GameObject c in copies)
			{
				foreach (Component cc in c.components.ToArray())
				{
					PlayerLoop.Activate(cc);
				}
			}
			return map[original];
		}

		private static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, list);
			}
		}

		private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			if (source is Behaviour sb)
			{
				((Behaviour)copy).enabledFlag = sb.enabledFlag;
			}
			Dictionary<object, object> copied = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(copy, CopyValue(f.GetValue(source), f.GetValue(copy), map, copied));
				}
			}
		}

		// Objects of the copied hierarchy are remapped, collections and serializable values copied; other references
		// (not serialized by Unity) keep the value the copy's constructor gave them, or are shared inside copied values.
		private static object CopyValue(object value, object own, Dictionary<Object, Object> map, Dictionary<object, object> copied)
		{
			if (value is null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (copied.TryGetValue(value, out object done))
			{
				return done;
			}
			Type type = value.GetType();
			if (value is Array array)
			{
				Array result = (Array)array.Clone();
				copied[value] = result;
				for (int i = 0; i < array.Length; i++)
				{
					result.SetValue(CopyValue(array.GetValue(i), array.GetValue(i), map, copied), i);
				}
				return result;
			}
			if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				object result = Activator.CreateInstance(type);
				copied[value] = result;
				if (value is IDictionary dictionary)
				{
					foreach (DictionaryEntry e in dictionary)
					{
						((IDictionary)result).Add(CopyValue(e.Key, e.Key, map, copied), CopyValue(e.Value, e.Value, map, copied));
					}
				}
				else
				{
					foreach (object item in (IList)value)
					{
						((IList)result).Add(CopyValue(item, item, map, copied));
					}
				}
				return result;
			}
			if (!(value is Delegate) && (type.Assembly == typeof(Object).Assembly || (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)))
			{
				object result = RuntimeHelpers.GetUninitializedObject(type);
				copied[value] = result;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(value);
						f.SetValue(result, CopyValue(v, v, map, copied));
					}
				}
				return result;
			}
			return own;
		}

		#endregion

		#region Destroy

		public static void Destroy(Object obj)
		{
			if (!(obj is null))
			{
				PlayerLoop.Destroy(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!(go is null))
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		#endregion

		#region Unity null

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;

		/// <summary>
		/// Compares references only, so a destroyed object's Equals(null) is false here, whereas
		/// Unity's Equals, like ==, treats a destroyed object as equal to null.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);

		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() => name + " (" + GetType().FullName + ")";

		#endregion
	}
}
