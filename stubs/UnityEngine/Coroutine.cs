// Stand-in for Unity's yield instructions: Coroutine, WaitForSeconds and AsyncOperation.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal int lastFrame;
		internal float resumeTime = -1f;
		internal object waitFor;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		/// <summary>
		/// Only 0 or 1 here; Unity reports fractional progress while a load runs.
		/// </summary>
		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}
	}
}
