// Stand-in for Unity's GameObject: components, active state, tags, layers and the Find calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		internal bool m_IsAsset;
		internal int m_Scene;
		Transform m_Transform;

		/// <summary>
		/// Any string can be assigned here; Unity throws when a tag that is not defined is
		/// assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Transform = (Transform)AddComponentRaw(typeof(Transform));
			Host.Register(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || m_Destroyed || !m_ActiveSelf)
					return false;
				Transform p = m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_ActiveSelf)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy)
				Host.ActivationChanged(this, !was);
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		internal Component AddComponentRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = AddComponentRaw(type);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
					AddComponent(rc.m_Type0);
			Host.ComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					list.Add(c);
			Array array = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				array.SetValue(list[i], i);
			return (Component[])array;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return (T[])GetComponents(typeof(T));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in m_Transform.m_Children)
				child.gameObject.CollectInChildren(list, includeInactive);
		}

		/// <summary>
		/// The name is matched whole here; in Unity, a name containing '/' is walked as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.LiveObjects())
				if (go.activeInHierarchy && go.name == name)
					return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.LiveObjects())
				if (go.activeInHierarchy && go.tag == tag)
					return go;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}
}
