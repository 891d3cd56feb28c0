// Stand-in for Unity's Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stores only local position, rotation and scale. World values are derived by walking up the
	/// parent chain on every read. Setting parent keeps the world pose and reports any change in
	/// active state to the host.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				bool was = gameObject.activeInHierarchy;
				SetParentRaw(value);
				position = pos;
				rotation = rot;
				Vector3 ps = m_Parent != null ? m_Parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				if (was != gameObject.activeInHierarchy)
					Host.ActivationChanged(gameObject, !was);
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		internal void SetParentRaw(Transform value)
		{
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = value;
			if (value != null)
				value.m_Children.Add(this);
		}

		internal void SetLocalRaw(Transform source)
		{
			m_LocalPosition = source.m_LocalPosition;
			m_LocalRotation = source.m_LocalRotation;
			m_LocalScale = source.m_LocalScale;
		}

		public Transform root
		{
			get { return m_Parent == null ? this : m_Parent.root; }
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		/// <summary>
		/// Only direct children are searched, by exact name. Unity's Find also accepts a
		/// slash-separated path into deeper levels.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in m_Children)
				if (child.name == name)
					return child;
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_Children).GetEnumerator();
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			local = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
			return new Vector3(Div(local.x, m_LocalScale.x), Div(local.y, m_LocalScale.y), Div(local.z, m_LocalScale.z));
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(dir);
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
		}
	}
}
