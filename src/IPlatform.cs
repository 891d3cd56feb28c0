/*
 * Abstraction over a platform backend that covers initialization, authentication, achievements,
 * leaderboards, save-file storage, URL opening and the language setting. Its asynchronous calls
 * take an optional bool callback that defaults to null, so callers may leave it out. Status
 * reports the initialization state, and the file methods operate on paths built from
 * GetSaveGameFilePath and GetPrefsPath.
 */
using System;
using UnityEngine;

public interface IPlatform
{
	event GameShutdownEventHandler GameShutdown;

	GamePlatform Platform
	{
		get;
	}

	bool IsPlatform(GamePlatform platform);

	PlatformStatus Status
	{
		get;
	}

	void Initialize(System.Action<bool> initComplete = null);
	void Shutdown();

	void Authenticate(System.Action<bool> authComplete = null);
	bool AuthenticationInProgress { get; }
	bool Authenticated { get; }

	void ReadAchievements(System.Action<bool> achieviementsRead = null);
	/// <summary>
	/// A call with only the achievement id passes progress 100 and state true.
	/// </summary>
	void SetAchievement(AchievementID achievement, float progress = 100.0f, System.Action<bool> achievementSendComplete = null, bool state = true);
	void ResetAchievements(System.Action<bool> resetComplete = null);

	IAchievement[] GetAchievements();
	int GetAchivementsCount();


	void ReportScore(LeaderboardID leaderboardID, int score);

	ILeaderboard[] GetLeaderboards();

	/// <summary>
	/// The temp flag defaults to false and selects a temporary path, which pairs with
	/// ShouldWriteTempFirst.
	/// </summary>
	string GetSaveGameFilePath(int slot, bool temp = false);
	string GetPrefsPath(bool temp = false);

	string[] GetSaveGamesFiles();

	void ShowLeaderboards();
	void ShowAchievements();

	bool IsFileExists(string filePath);
	bool ReadFile(string filePath, out byte[] data);
	bool WriteFile(string filePath, byte[] data);
	void DeleteFile(string filePath);
	void MoveFile(string srcFilePath, string dstFilePath);
	void CopyFile(string srcFilePath, string dstFilePath);

	bool ShouldWriteTempFirst { get; }
	bool EnableTheadedSave { get; }

	MovieQuality MovieQuality { get; }

	bool OpenURL(string url, OpenURLParameters parameters = null);

	int Language
	{
		get;
	}
}
