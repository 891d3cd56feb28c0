// Stand-in for Unity's Animator: states by name or hash, each with a length, a tag and the state
// that follows it when it ends. The host adds the states; the first one is the default state.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Tag;

		public int nameHash;
		public float normalizedTime;
		public float length;

		public bool IsTag(string tag)
		{
			return m_Tag == tag;
		}
	}

	public sealed class Animator : Behaviour
	{
		sealed class State
		{
			public string name;
			public float length;
			public string tag;
			public string next;
		}

		List<State> m_States = new List<State>();
		State m_Current;
		float m_Time;

		public float speed = 1f;

		public static int StringToHash(string name)
		{
			// FNV-1a, so that a hash is the same in every run.
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name)
					hash = (hash ^ c) * 16777619;
				return (int)hash;
			}
		}

		public void AddState(string name, float length, string tag = null, string next = null)
		{
			m_States.Add(new State { name = name, length = length, tag = tag, next = next });
			if (m_Current == null)
				m_Current = m_States[0];
		}

		public void Play(string stateName)
		{
			Play(StringToHash(stateName));
		}

		public void Play(int stateNameHash)
		{
			State s = m_States.Find(x => StringToHash(x.name) == stateNameHash);
			if (s == null)
			{
				Debug.LogWarning("Animator.GotoState: State could not be found", this);
				return;
			}
			m_Current = s;
			m_Time = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (m_Current == null)
				return new AnimatorStateInfo();
			return new AnimatorStateInfo
			{
				nameHash = StringToHash(m_Current.name),
				length = m_Current.length,
				normalizedTime = m_Current.length > 0f ? m_Time / m_Current.length : 0f,
				m_Tag = m_Current.tag
			};
		}

		// An animator that becomes active starts again in its default state.
		internal void Restart()
		{
			m_Current = m_States.Count > 0 ? m_States[0] : null;
			m_Time = 0f;
		}

		internal void Tick()
		{
			if (m_Current == null)
				return;
			m_Time += Time.deltaTime * speed;
			if (m_Current.next != null && m_Time >= m_Current.length)
			{
				float over = m_Time - m_Current.length;
				Play(m_Current.next);
				m_Time = over;
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Animator src = (Animator)source;
			m_States = src.m_States;
			speed = src.speed;
			enabled = src.enabled;
			Restart();
		}
	}
}
