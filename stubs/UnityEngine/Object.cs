// Stand-in for Unity's UnityEngine.Object: names, fake null for destroyed objects, Instantiate,
// Destroy and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Imitates UnityEngine.Object's fake null: a destroyed object tests false and compares equal
	/// to null, and Destroy hands live objects to the host. Instantiate goes through Cloner, which
	/// rebuilds a whole GameObject hierarchy and points references inside it at the copies.
	/// </summary>
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public Object()
		{
			if (!(this is Component) && !(this is GameObject))
				Host.TrackAsset(this);
		}

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			return IsNull(a) && IsNull(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return IsNull(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Host.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Host.FindObjects(type, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	// Copies a GameObject hierarchy (or a lone component's hierarchy) as Instantiate does.
	static class Cloner
	{
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			Host.BeginBuild();
			try
			{
				root = CopyObject(source, null, map, pairs);
				foreach (var pair in pairs)
					pair.Value.CopyFrom(pair.Key, map);
				root.name = source.name + "(Clone)";
				root.transform.localPosition = position ?? source.transform.localPosition;
				root.transform.localRotation = rotation ?? source.transform.localRotation;
				root.transform.localScale = source.transform.localScale;
			}
			finally
			{
				Host.EndBuild();
			}
			return map[original];
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			if (parent != null)
				go.transform.SetParentRaw(parent);
			go.transform.SetLocalRaw(src.transform);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform)
					continue;
				Component copy = go.AddComponentRaw(c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.m_Children)
				CopyObject(child.gameObject, go.transform, map, pairs);
			return go;
		}

		// Engine components copy every field; game scripts copy what Unity serializes.
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool allFields)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!allFields && !IsSerialized(f))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, allFields));
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType))
				return false;
			// Only public fields count here. A private field marked [SerializeField], which Unity
			// does copy on Instantiate, is not copied by this stub.
			return f.IsPublic;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool allFields)
		{
			if (value == null || value is string || value is Delegate)
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType)
				return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, allFields), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map, allFields));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(Object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null)
					ctor.Invoke(copy, null);
				CopyFields(value, copy, map, false);
				return copy;
			}
			// Any other class instance, such as a dictionary or a type without [Serializable], is
			// shared by the original and its copy. Unity does not serialize such fields, so its
			// copy never receives the original's instance.
			return value;
		}
	}
}
