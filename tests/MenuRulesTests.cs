// The rules the menus rest on: unlocking by progress, key remapping, the language chosen at
// start, the help graphic of the language and what finished levels report to the platform.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuRulesTests
{
	[Fact]
	public void ChaptersAndMoviesUnlockByProgress()
	{
		// No menu is loaded; the rules are checked on ProgressManager alone.
		using (new Session())
		{
			ProgressManager pm = ProgressManager.Instance;
			// On fresh progress, only Austria and its intro are open.
			Assert.True(pm.IsSceneEnabled(Level.Austria));
			Assert.True(pm.GetMovieAvailability(Level.Austria, LevelStage.Intro));
			Assert.False(pm.IsSceneEnabled(Level.England));
			Assert.False(pm.GetMovieAvailability(Level.England, LevelStage.Intro));
			Assert.False(pm.GetMovieAvailability(Level.Austria, LevelStage.Outro));

			// An unfinished result opens nothing; a finished Hard result opens England on Easy and
			// Hard but not on Chopin, and opens Austria's outro and England's intro.
			pm.SetLevelResults(Difficulty.Hard, Level.Austria, false, 900, 1);
			Assert.False(pm.IsSceneEnabled(Level.England));
			pm.SetLevelResults(Difficulty.Hard, Level.Austria, true, 900, 1);
			Assert.True(pm.IsSceneEnabled(Level.England, Difficulty.Easy));
			Assert.True(pm.IsSceneEnabled(Level.England, Difficulty.Hard));
			Assert.False(pm.IsSceneEnabled(Level.England, Difficulty.Chopin));
			Assert.True(pm.GetMovieAvailability(Level.England, LevelStage.Intro));
			Assert.True(pm.GetMovieAvailability(Level.Austria, LevelStage.Outro));
			Assert.False(pm.GetMovieAvailability(Level.England, LevelStage.Outro));

			// GameIntro and Menu have no movie that can be chosen.
			Assert.False(pm.GetMovieAvailability(Level.GameIntro, LevelStage.Intro));
			Assert.False(pm.GetMovieAvailability(Level.Menu, LevelStage.Outro));
		}
	}

	[Fact]
	public void ATypedLetterMovesFromItsKeyOthersWaitAndBackCancels()
	{
		using (var s = new Session().ToMenu())
		{
			// Neither character typed first is taken, so keys_0 waits with an empty letter.
			s.Run("click ControlsButton", "wait 1.5", "click keys_0", "type 1Q");
			Assert.Equal("", Menus.Text("keys_0", "Letter"));
			// W belonged to keys_1 by default; typing it moves it to keys_0 and leaves keys_1
			// empty.
			s.Run("type w");
			Assert.Equal("W", Menus.Text("keys_0", "Letter"));
			Assert.Equal("", Menus.Text("keys_1", "Letter"));

			// Clicking keys_3 and then Back keeps its E; the saved codes hold 0 for the emptied
			// keys_1.
			s.Run("click keys_3", "click BackButton", "wait 1.5");
			Assert.Equal(new[] { 'w', '\0', 's', 'e', 'd', 'r', 'f' }, ProgressManager.Instance.KeyCodes.Select(k => (char)k));
			s.Run("click ControlsButton", "wait 1.5");
			Assert.Equal("E", Menus.Text("keys_3", "Letter"));
		}
	}

	[Fact]
	public void AForcedLanguageWinsOverTheSystemLanguage()
	{
		using (var s = new Session("--lang", "German"))
		{
			// A French preference with the forced flag wins over German given as the system
			// language.
			Menus.Prefs(s, Localization.LanguageID.French, SaveGameFlags.LanguageForced, Level.Menu);
			s.ToMenu();
			Assert.Equal(Localization.LanguageID.French, ProgressManager.Instance.LanguageID);
		}
		using (var s = new Session("--lang", "German"))
		{
			// Without the flag, the system's German wins and the language is not marked as forced.
			Menus.Prefs(s, Localization.LanguageID.French, SaveGameFlags.Default, Level.Menu);
			s.ToMenu();
			Assert.Equal(Localization.LanguageID.German, ProgressManager.Instance.LanguageID);
			Assert.False(ProgressManager.Instance.LanguageForced);
		}
	}

	[Fact]
	public void HelpShowsTheChineseOrElseTheEnglishBonusGraphic()
	{
		using (var s = new Session().ToMenu())
		{
			ProgressManager.Instance.LanguageID = Localization.LanguageID.Chinese;
			s.Run("click HelpButton");
			s.Until("MenuHelp");
			Assert.NotNull(Session.Find("bounsGfx_Chinese"));
			Assert.Null(Session.Find("bounsGfx_English"));

			// Polish has no graphic of its own, so help falls back to the English one; Until lists
			// only the help scene as loaded.
			ProgressManager.Instance.LanguageID = Localization.LanguageID.Polish;
			s.Run("click BackButton");
			s.Until("Menu");
			s.Run("click HelpButton");
			Assert.Equal(new[] { "MenuHelp" }, s.Until("MenuHelp"));
			Assert.NotNull(Session.Find("bounsGfx_English"));
			Assert.Null(Session.Find("bounsGfx_Chinese"));
		}
	}

	[Fact]
	public void FinishedLevelsReportAchievementsAndTheCampaignScore()
	{
		using (new Session())
		{
			ProgressManager pm = ProgressManager.Instance;
			// England's unfinished 400 still goes to its leaderboard, but only Austria's win earns
			// an achievement, and Menu reports nothing.
			pm.SetLevelResults(Difficulty.Normal, Level.England, false, 400, 0);
			pm.SetLevelResults(Difficulty.Normal, Level.Austria, true, 1000, 2);
			pm.SetLevelResults(Difficulty.Normal, Level.Menu, true, 99, 3);
			Assert.Equal(new[] { AchievementID.austria }, Platform.Current.GetAchievements().Select(a => a.Id));
			Assert.Equal(new[] { LeaderboardID.anglia, LeaderboardID.austria }, Platform.Current.GetLeaderboards().Select(b => b.Id));

			// The campaign board appears once Boss is finished and sums England, Austria and Boss:
			// 400 + 1000 + 3000 = 4400, without Menu's 99.
			pm.SetLevelResults(Difficulty.Normal, Level.Boss, true, 3000, 3);
			ILeaderboard campaign = Platform.Current.GetLeaderboards().Single(b => b.Id == LeaderboardID.campaign);
			Assert.Equal(400 + 1000 + 3000, campaign.Score);
		}
	}
}
