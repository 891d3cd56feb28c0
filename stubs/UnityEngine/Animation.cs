// Stand-in for Unity's legacy Animation: named clips with a length, a wrap mode and events. No
// curves are sampled; playing a clip runs its time and sends its events to the object's scripts.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length;
		public WrapMode wrapMode;

		public AnimationClip()
		{
		}

		public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Default)
		{
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}

		public void AddEvent(AnimationEvent evt)
		{
			int i = m_Events.FindLastIndex(e => e.time <= evt.time);
			m_Events.Insert(i + 1, evt);
		}
	}

	public sealed class AnimationState
	{
		internal float m_Time;
		internal bool m_Fresh;

		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;

		public float length
		{
			get { return clip.length; }
		}

		// Setting the time jumps there; the events passed over are not sent.
		public float time
		{
			get { return m_Time; }
			set { m_Time = value; m_Fresh = false; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip;
		public WrapMode wrapMode;

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
			if (this.clip == null)
				this.clip = clip;
		}

		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_States).GetEnumerator();
		}

		public bool isPlaying
		{
			get { return m_States.Exists(s => s.enabled); }
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		// Playing stops the other clips; a clip that is already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!", this);
				return false;
			}
			foreach (AnimationState s in m_States)
				if (s != state)
					StopState(s);
			Blend(animation);
			return true;
		}

		/// <summary>
		/// The fade length is ignored and the clip starts at once, stopping the others, where Unity
		/// fades it in over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Play(animation);
		}

		/// <summary>
		/// targetWeight and fadeLength are ignored and the clip simply starts, where Unity fades it
		/// towards that weight over fadeLength seconds.
		/// </summary>
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState state = this[animation];
			if (state == null || state.enabled)
				return;
			state.enabled = true;
			state.m_Fresh = true;
			if (state.speed < 0f && state.m_Time <= 0f)
				state.m_Time = state.length;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States)
				StopState(s);
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				StopState(s);
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.m_Time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.time = 0f;
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_States)
				s.time = 0f;
		}

		/// <summary>
		/// Empty here, so nothing is posed, where Unity applies the playing clips at their current
		/// time.
		/// </summary>
		public void Sample()
		{
		}

		// One frame: each playing clip moves on and sends the events it passes.
		internal void Tick()
		{
			foreach (AnimationState s in new List<AnimationState>(m_States))
			{
				if (!s.enabled || m_Destroyed)
					continue;
				float from = s.m_Time;
				bool fresh = s.m_Fresh;
				s.m_Fresh = false;
				float to = from + Time.deltaTime * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				float length = s.length;
				if (mode == WrapMode.Loop && length > 0f && to >= length)
				{
					Fire(s, from, length, fresh);
					if (!s.enabled)
						continue;
					from = 0f;
					to = Mathf.Repeat(to, length);
					fresh = true;
				}
				s.m_Time = to;
				Fire(s, from, to, fresh);
				bool ended = s.speed >= 0f ? to >= length : to <= 0f;
				// PingPong is not handled, so such a clip stops at its end like Once, where Unity
				// plays it back and forth.
				if (ended && mode != WrapMode.Loop && mode != WrapMode.ClampForever && s.enabled)
					StopState(s);
			}
		}

		void Fire(AnimationState s, float from, float to, bool includeStart)
		{
			float lo = Mathf.Min(from, to), hi = Mathf.Max(from, to);
			foreach (AnimationEvent e in new List<AnimationEvent>(s.clip.m_Events))
			{
				bool inside = e.time > lo && e.time <= hi || includeStart && e.time == from;
				if (inside && s.enabled && !m_Destroyed && gameObject.activeInHierarchy)
					Host.SendMessage(gameObject, e.functionName, e);
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Animation src = (Animation)source;
			clip = src.clip;
			wrapMode = src.wrapMode;
			enabled = src.enabled;
			m_States = new List<AnimationState>();
			foreach (AnimationState s in src.m_States)
				m_States.Add(new AnimationState { clip = s.clip, name = s.name, speed = s.speed, wrapMode = s.wrapMode });
		}
	}
}
