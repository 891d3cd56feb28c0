// The rules of ProgressManager and LevelData: the prefs buffer, results and the stage chain.
using UnityEngine;
using Xunit;

/// <summary>
/// None of these tests compare against fixed scene timings; the ones without a Session build a
/// ProgressManager or LevelData directly and drive it by calls alone.
/// </summary>
public class ProgressRulesTests
{
	[Fact]
	public void PrefsBufferIsReadBack()
	{
		using (new Session())
		{
			ProgressManager pm = ProgressManager.Instance;
			// Each value is set away from its default, so a value seen after the load below can
			// only have come from the buffer.
			pm.LanguageID = 3;
			pm.Difficulty = Difficulty.Hard;
			pm.LanguageForced = true;
			pm.KeyCodes = new System.Collections.Generic.List<int> { 'q', 'w', 'e', 'r', 't', 'y', 'u' };
			pm.SetLevelResults(Difficulty.Hard, Level.England, true, 5000, 2);
			byte[] buffer = pm.GetPrefsSaveBuffer();

			// SetDefaults wipes the state between writing and reading, so every assertion after
			// TryLoadPrefsBuffer checks the buffer's content and not leftovers.
			pm.SetDefaults();
			Assert.True(pm.TryLoadPrefsBuffer(buffer));

			Assert.Equal(3, pm.LanguageID);
			Assert.Equal(Difficulty.Hard, pm.Difficulty);
			Assert.True(pm.LanguageForced);
			Assert.Equal('q', pm.KeyCodes[0]);
			Assert.Equal(5000, pm.GetLevelResults(Difficulty.Hard, Level.England).score);
			Assert.True(pm.IsLevelFinished(Level.England, Difficulty.Hard));
			// A successful load leaves IsDirty false even though the properties were just assigned
			// from the buffer.
			Assert.False(pm.IsDirty);
		}
	}

	[Fact]
	public void AWriteRefusedWhileAnotherIsPendingKeepsTheChangesToSave()
	{
		using (new Session())
		{
			ProgressManager pm = ProgressManager.Instance;
			// The first write returns a non-null result and clears IsDirty; the second, made while
			// that one is still pending, returns null and leaves IsDirty true so the change is
			// saved later.
			Assert.NotNull(pm.WritePrefs());
			Assert.False(pm.IsDirty);
			pm.LanguageForced = true;
			Assert.Null(pm.WritePrefs());
			Assert.True(pm.IsDirty);
		}
	}

	[Fact]
	public void UnknownVersionIsRefused()
	{
		using (new Session())
		{
			ProgressManager pm = ProgressManager.Instance;
			byte[] buffer = pm.GetPrefsSaveBuffer();
			// Overwriting the first byte makes the version read from the buffer 7, which
			// TryLoadPrefsBuffer refuses.
			buffer[0] = 7;
			Assert.False(pm.TryLoadPrefsBuffer(buffer));
		}
	}

	[Fact]
	public void LevelDataKeepsTheBestScoreAndCompletion()
	{
		var data = new LevelData();
		// results[1] is the Normal slot: 300 is taken (true), the lower 200 is refused (false) and
		// 300 stays; completing with 100 still returns true but keeps the score at 300.
		Assert.True(data.SetScore(Difficulty.Normal, false, 300, 1));
		Assert.False(data.SetScore(Difficulty.Normal, false, 200, 0));
		Assert.Equal(300, data.results[1].score);
		Assert.True(data.SetScore(Difficulty.Normal, true, 100, 0));
		Assert.Equal(300, data.results[1].score);

		// A completion on Normal counts for Easy through IsCompletedThisOrBetter, while
		// IsCompleted(Easy) asks about the Easy slot alone.
		Assert.True(data.IsCompletedThisOrBetter(Difficulty.Easy));
		Assert.True(data.IsCompletedThisOrBetter(Difficulty.Normal));
		Assert.False(data.IsCompletedThisOrBetter(Difficulty.Hard));
		Assert.False(data.IsCompleted(Difficulty.Easy));
		Assert.Same(data.results[1], data.GetBestResult());
	}

	/// <summary>
	/// Moves past the current cutscene and gives the scene that stage maps to.
	/// </summary>
	static string After(ProgressManager pm)
	{
		pm.SetLevelStageAfterCutscene();
		return pm.GetSceneName();
	}

	[Fact]
	public void CampaignStagesFollowEachOther()
	{
		var pm = new ProgressManager();
		pm.SetGameMode(GameMode.Campaign);
		pm.SelectLevel(Level.GameIntro, LevelStage.Intro);
		// The campaign chain runs intro movie, globe, level intro, Versus, level; the outro then
		// leads back to the globe and on to the next level's intro.
		Assert.Equal("00_Intro", pm.GetSceneName());
		Assert.Equal("Globus", After(pm));
		Assert.Equal("01_AustriaIntro", After(pm));
		Assert.Equal("Versus", After(pm));
		Assert.Equal("01_Austria", After(pm));
		pm.SetLevelStage(LevelStage.Outro);
		Assert.Equal("01_AustriaOutro", pm.GetSceneName());
		Assert.Equal("Globus", After(pm));
		Assert.Equal("02_AngliaIntro", After(pm));

		pm.SelectLevel(Level.Poland, LevelStage.Level);
		pm.SetLevelStage(LevelStage.Outro);
		// Poland's outro maps to the final intro scene rather than its own outro.
		Assert.Equal("10_FinalIntro", pm.GetSceneName());

		pm.SelectLevel(Level.Boss, LevelStage.Outro);
		Assert.Equal("MenuCredits", After(pm));

		// In movie mode the stage after a cutscene is the menu, not the next campaign stage.
		pm.SetGameMode(GameMode.Movie);
		pm.SelectLevel(Level.USA, LevelStage.Intro);
		Assert.Equal("Menu", After(pm));
	}
}
