// Stand-in for Unity's audio: nothing is heard, but a playing source's time runs with Time and
// stops at the end of its clip.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public sealed class AudioSource : Behaviour
	{
		float m_Time;
		bool m_Playing;

		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		// The clip last started with PlayOneShot, for the host's look.
		public AudioClip lastOneShot { get; private set; }

		public void Play()
		{
			if (clip == null)
				return;
			if (!m_Playing)
				m_Time = 0f;
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
		}

		public void Pause()
		{
			m_Playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			lastOneShot = clip;
		}

		internal void Tick()
		{
			if (!m_Playing || !enabled)
				return;
			m_Time += Time.deltaTime;
			if (m_Time >= clip.length)
			{
				if (loop)
					m_Time -= clip.length;
				else
					Stop();
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			m_Playing = false;
			m_Time = 0f;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
