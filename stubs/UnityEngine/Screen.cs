// Stand-in for Unity's Screen, Cursor and QualitySettings: values the host keeps.
namespace UnityEngine
{
	public static class Screen
	{
		public static bool showCursor = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}
}
