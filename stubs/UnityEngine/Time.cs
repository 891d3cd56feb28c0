// Stand-in for Unity's Time: a fixed 1/60 s a frame, so runs are repeatable.
namespace UnityEngine
{
	/// <summary>
	/// Time moves only when Advance runs. Even realtimeSinceStartup sums frame times rather than
	/// reading a clock as Unity's does.
	/// </summary>
	public static class Time
	{
		static float s_Time;
		static float s_DeltaTime;
		static float s_RealTime;
		static int s_FrameCount;
		internal static float s_LevelLoadTime;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float realtimeSinceStartup { get { return s_RealTime; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance()
		{
			s_FrameCount++;
			s_DeltaTime = Host.FrameTime * timeScale;
			s_Time += s_DeltaTime;
			s_RealTime += Host.FrameTime;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_RealTime = 0f;
			s_FrameCount = 0;
			s_LevelLoadTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
