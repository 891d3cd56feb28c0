// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the shortcuts, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every shortcut reads through m_GameObject, and every coroutine, Invoke and message call goes
	/// to Host. Of Unity's MonoBehaviour members, this stub offers only StartCoroutine by routine
	/// or by name, StopCoroutine by name and Invoke, with no InvokeRepeating, CancelInvoke or
	/// StopAllCoroutines.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }

		public bool CompareTag(string value)
		{
			return m_GameObject.CompareTag(value);
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return m_GameObject.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value = null)
		{
			Host.SendMessage(m_GameObject, methodName, value);
		}

		// Instantiate's copy of this component's state; engine components copy all their fields.
		internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Cloner.CopyFields(source, this, map, GetType().Assembly == typeof(Component).Assembly);
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Host.EnabledChanged(this);
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			m_Enabled = ((Behaviour)source).m_Enabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var method = Host.FindMethod(GetType(), methodName, 0);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Host.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Host.StopCoroutines(this, methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Host.AddInvoke(this, methodName, time);
		}
	}
}
