/*
 * The platform of a desktop computer (Windows, Mac or Linux). Files live under
 * Application.persistentDataPath. There is no online service: the player counts as signed in,
 * and achievements and best scores are kept in memory and printed on request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public class DesktopPlatform : IPlatform
{
	private const string PrefsFileName = "prefs.dat";
	private const string SaveGameFileTemplate = "save{0}.dat";
	private const string TempExtension = ".tmp";
	/// <summary>
	/// OpenURL appends the application id to this to build a store link.
	/// </summary>
	private const string AppStoreURL = "https://itunes.apple.com/app/id";

	public event GameShutdownEventHandler GameShutdown;

	private readonly GamePlatform platform;
	/// <summary>
	/// Initialize is the only method that changes it.
	/// </summary>
	private PlatformStatus status = PlatformStatus.NotInitialized;
	private readonly Dictionary<AchievementID, Achievement> achievements = new Dictionary<AchievementID, Achievement>();
	private readonly Dictionary<LeaderboardID, Leaderboard> leaderboards = new Dictionary<LeaderboardID, Leaderboard>();

	private class Achievement : IAchievement
	{
		public AchievementID Id { get; set; }
		public float Progress { get; set; }
	}

	private class Leaderboard : ILeaderboard
	{
		public LeaderboardID Id { get; set; }
		public int Score { get; set; }
	}

	public DesktopPlatform()
	{
		// Windows and macOS are tested by name; any other operating system counts as Linux.
		if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			platform = GamePlatform.PC;
		else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			platform = GamePlatform.Mac;
		else
			platform = GamePlatform.Linux;
	}

	public GamePlatform Platform
	{
		get
		{
			return platform;
		}
	}

	public bool IsPlatform(GamePlatform platform)
	{
		// True only when every bit of the argument is set in this platform, so a value combining
		// several platforms asks for all of them.
		return (this.platform & platform) == platform;
	}

	public PlatformStatus Status
	{
		get
		{
			return status;
		}
	}

	public void Initialize(Action<bool> initComplete = null)
	{
		// There is nothing to start, so the callback runs at once and reports success.
		status = PlatformStatus.Initalized;
		if (initComplete != null)
			initComplete(true);
	}

	public void Shutdown()
	{
		if (GameShutdown != null)
			GameShutdown();
	}

	public void Authenticate(Action<bool> authComplete = null)
	{
		// Reports success at once; Authenticated is always true on this platform.
		if (authComplete != null)
			authComplete(true);
	}

	public bool AuthenticationInProgress
	{
		get
		{
			return false;
		}
	}

	public bool Authenticated
	{
		get
		{
			return true;
		}
	}

	public void ReadAchievements(Action<bool> achieviementsRead = null)
	{
		if (achieviementsRead != null)
			achieviementsRead(true);
	}

	public void SetAchievement(AchievementID achievement, float progress = 100.0f, Action<bool> achievementSendComplete = null, bool state = true)
	{
		Achievement entry;
		// The first report for an id creates its entry, starting from progress 0.
		if (!achievements.TryGetValue(achievement, out entry))
		{
			entry = new Achievement();
			entry.Id = achievement;
			achievements.Add(achievement, entry);
		}
		// Progress only grows: reporting 40 after 100 keeps 100, and the default 100 marks the
		// achievement complete at once.
		entry.Progress = Math.Max(entry.Progress, progress);
		if (achievementSendComplete != null)
			achievementSendComplete(true);
	}

	public void ResetAchievements(Action<bool> resetComplete = null)
	{
		// Drops every entry, so GetAchievements returns an empty array and later reports start
		// again from 0.
		achievements.Clear();
		if (resetComplete != null)
			resetComplete(true);
	}

	public IAchievement[] GetAchievements()
	{
		return new List<Achievement>(achievements.Values).ToArray();
	}

	public int GetAchivementsCount()
	{
		return achievements.Count;
	}

	/// <summary>
	/// A leaderboard keeps the best score reported to it.
	/// </summary>
	public void ReportScore(LeaderboardID leaderboardID, int score)
	{
		Leaderboard entry;
		if (!leaderboards.TryGetValue(leaderboardID, out entry))
		{
			entry = new Leaderboard();
			entry.Id = leaderboardID;
			leaderboards.Add(leaderboardID, entry);
		}
		// Keeps the larger score: reports of 300 then 250 leave 300; since a new board starts at
		// 0, a first report below 0 stores 0.
		entry.Score = Math.Max(entry.Score, score);
	}

	public ILeaderboard[] GetLeaderboards()
	{
		return new List<Leaderboard>(leaderboards.Values).ToArray();
	}

	public string GetSaveGameFilePath(int slot, bool temp = false)
	{
		// Slot 2 gives save2.dat under the data folder; with temp it is save2.dat.tmp.
		string path = Path.Combine(Application.persistentDataPath, string.Format(SaveGameFileTemplate, slot));
		return temp ? path + TempExtension : path;
	}

	public string GetPrefsPath(bool temp = false)
	{
		string path = Path.Combine(Application.persistentDataPath, PrefsFileName);
		return temp ? path + TempExtension : path;
	}

	public string[] GetSaveGamesFiles()
	{
		// Before anything is saved the folder may not exist, and Directory.GetFiles would throw,
		// so an empty array is returned instead.
		if (!Directory.Exists(Application.persistentDataPath))
			return new string[0];
		// The template with an asterisk in place of the slot gives the pattern save*.dat, matching
		// every slot.
		return Directory.GetFiles(Application.persistentDataPath, string.Format(SaveGameFileTemplate, "*"));
	}

	public void ShowLeaderboards()
	{
		Debug.Log("Leaderboards: " + leaderboards.Count);
		foreach (Leaderboard entry in leaderboards.Values)
		{
			Debug.Log(string.Format("{0}: {1}", entry.Id, entry.Score));
		}
	}

	public void ShowAchievements()
	{
		Debug.Log("Achievements: " + achievements.Count);
		foreach (Achievement entry in achievements.Values)
		{
			Debug.Log(string.Format("{0}: {1}%", entry.Id, entry.Progress));
		}
	}

	public bool IsFileExists(string filePath)
	{
		return File.Exists(filePath);
	}

	public bool ReadFile(string filePath, out byte[] data)
	{
		try
		{
			// Any exception, such as a missing file or denied access, gives false with data null,
			// logged only when DebuggerLog.Loading is on.
			data = File.ReadAllBytes(filePath);
			return true;
		}
		catch (Exception e)
		{
			if (DebuggerLog.Loading)
				Debug.LogException(e);
			data = null;
			return false;
		}
	}

	public bool WriteFile(string filePath, byte[] data)
	{
		try
		{
			string directory = Path.GetDirectoryName(filePath);
			// A path with no folder part skips this; CreateDirectory does nothing when the folder
			// exists.
			if (!string.IsNullOrEmpty(directory))
				Directory.CreateDirectory(directory);
			File.WriteAllBytes(filePath, data);
			return true;
		}
		catch (Exception e)
		{
			if (DebuggerLog.Loading)
				Debug.LogException(e);
			return false;
		}
	}

	public void DeleteFile(string filePath)
	{
		if (File.Exists(filePath))
			File.Delete(filePath);
	}

	public void MoveFile(string srcFilePath, string dstFilePath)
	{
		// File.Move fails when the destination exists, so it is deleted first; errors from Move
		// itself are not caught here.
		DeleteFile(dstFilePath);
		File.Move(srcFilePath, dstFilePath);
	}

	public void CopyFile(string srcFilePath, string dstFilePath)
	{
		File.Copy(srcFilePath, dstFilePath, true);
	}

	public bool ShouldWriteTempFirst
	{
		get
		{
			return false;
		}
	}

	public bool EnableTheadedSave
	{
		get
		{
			return true;
		}
	}

	public MovieQuality MovieQuality
	{
		get
		{
			return MovieQuality.High;
		}
	}

	/// <summary>
	/// An OpenAppIDParameteres opens that application's store page instead of url.
	/// </summary>
	public bool OpenURL(string url, OpenURLParameters parameters = null)
	{
		// The as cast yields null for null or any other parameter type, which leaves url as given.
		OpenAppIDParameteres appParameters = parameters as OpenAppIDParameteres;
		if (appParameters != null)
			url = AppStoreURL + appParameters.appId;
		// Nothing is opened for a null or empty url, and false is returned.
		if (string.IsNullOrEmpty(url))
			return false;
		Application.OpenURL(url);
		return true;
	}

	public int Language
	{
		get
		{
			return Localization.GetSystemLanguage();
		}
	}
}
