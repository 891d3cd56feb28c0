// Stand-in for Unity's Application: scene loading by name, quitting, URLs and the host's settings.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static int s_LoadedLevel = -1;
		internal static string s_LoadedLevelName = "";

		public static int loadedLevel { get { return s_LoadedLevel; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(Host.ResourcesPath ?? Host.PersistentDataPath, "StreamingAssets"); } }
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(string name)
		{
			Host.QueueLoad(name, false);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Host.QueueLoad(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Host.QueueLoad(name, true);
		}

		public static void Quit()
		{
			Host.Quit();
		}

		public static void OpenURL(string url)
		{
			// Only logs the address, where Unity opens it.
			Debug.Log("OpenURL: " + url);
		}

		internal static void Reset()
		{
			s_LoadedLevel = -1;
			s_LoadedLevelName = "";
		}
	}
}
