// The menus, driven through the Player's menu scenes as a player drives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

static class Menus
{
	// Writes the prefs file the game reads at start (call before the first frame): the given
	// results are finished ones.
	public static void Prefs(Session s, int language, SaveGameFlags flags, Level last, params (Level level, Difficulty difficulty, int score, int stars)[] finished)
	{
		// One empty LevelData per level; only the entries in finished get results.
		LevelData[] levels = Enumerable.Range(0, ProgressManager.LEVEL_COUNT).Select(i => new LevelData()).ToArray();
		foreach (var r in finished)
			levels[(int)r.level].results[(int)r.difficulty] = new LevelResults(true, r.score, r.stars);
		// The writes follow the order the loader reads: version, language, flags, difficulty, last
		// level, the count 7 and the seven default letters as ints, then the level count and each
		// level.
		using (var writer = new GameBinaryWriter(File.Create(Path.Combine(s.Data, "prefs.dat"))))
		{
			writer.Write(ProgressManager.SAVEGAME_VERSION);
			writer.Write(language);
			writer.Write((int)flags);
			writer.Write((int)Difficulty.Easy);
			writer.Write((int)last);
			writer.Write(7);
			foreach (char c in "awsedrf")
				writer.Write((int)c);
			writer.Write(levels.Length);
			foreach (LevelData level in levels)
				level.Write(writer);
		}
	}

	// What the prefs file holds now.
	public static ProgressManager Saved(Session s)
	{
		// A new ProgressManager reads the file, so the check does not depend on the running
		// Instance.
		var pm = new ProgressManager();
		pm.LoadPrefsBuffer(File.ReadAllBytes(Path.Combine(s.Data, "prefs.dat")));
		return pm;
	}

	public static GameMode Mode()
	{
		Level level, last;
		LevelStage stage;
		GameMode mode;
		Difficulty difficulty;
		ProgressManager.Instance.GetCurrentLevelInfo(out level, out stage, out mode, out difficulty, out last);
		return mode;
	}

	public static float Dim(string name = "FredericDimmed")
	{
		// The alpha of the shared material's colour, used to tell a dimmed figure from a visible
		// one.
		return Session.Find(name).renderer.sharedMaterial.color.a;
	}

	public static string Text(string parent, string child = "Label")
	{
		// Reads the SpriteText of the named child, "Label" by default.
		return Session.Find(parent).transform.Find(child).GetComponent<SpriteText>().Text;
	}
}

public class MenuTests
{
	[Fact]
	public void MainMenuOpensEachMenuAndBackReturns()
	{
		using (var s = new Session().ToMenu())
		{
			string look = s.Look();
			Assert.True(Menus.Dim("FredericNormal") > 0.99f && Menus.Dim("Ray") > 0.99f);
			Assert.Contains("MainMenu/ControlsButton [click]", look);
			Assert.Contains("MainMenu/ExitButton [click]", look);
			// The desktop menu shows no leaderboard or soundtrack buttons.
			Assert.DoesNotContain("leaderboard", look.ToLowerInvariant());
			Assert.DoesNotContain("soundtrack", look.ToLowerInvariant());

			// Each pair holds a main-menu button and an item in the menu it opens; the item grows
			// from below 0.1 to above 0.8 in 1.5 s while the dimmed figure replaces the normal
			// one.
			var menus = new[] { ("PlayButton", "EasyButton"), ("ChapterSelectButton", "LevelButtons_0"), ("LanguageButton", "buttonLanguages_0"), ("ControlsButton", "menuPiano") };
			foreach (var (button, item) in menus)
			{
				s.Run("click " + button);
				Assert.Null(Session.Find("MainMenu"));
				Assert.True(Session.Find(item).transform.localScale.x < 0.1f);
				s.Run("wait 1.5");
				Assert.True(Session.Find(item).transform.localScale.x > 0.8f);
				Assert.True(Menus.Dim() > 0.99f && Menus.Dim("FredericNormal") < 0.05f);
				s.Run("click BackButton", "wait 1.5");
				Assert.NotNull(Session.Find("MainMenu"));
				Assert.True(Menus.Dim() < 0.01f && Menus.Dim("FredericNormal") > 0.95f);
			}
			s.Run("click ExitButton");
			// Exit asks the host to quit.
			Assert.True(Host.QuitRequested);
		}
	}

	[Fact]
	public void PlayThenADifficultyStartsTheCampaignAtTheGameIntro()
	{
		using (var s = new Session())
		{
			// With Menu as the last level, Play offers no New Game button, and starting the
			// campaign clears both flags set in the prefs.
			Menus.Prefs(s, 0, SaveGameFlags.AnyAttackUsed | SaveGameFlags.AnyCutsceneWatched, Level.Menu);
			s.ToMenu().Run("click PlayButton", "wait 1.5");
			Assert.Null(Session.Find("NewGameButton"));
			s.Run("click HardButton");
			Assert.Equal(new[] { "00_Intro" }, s.Until("00_Intro"));
			ProgressManager pm = ProgressManager.Instance;
			Assert.Equal(Difficulty.Hard, pm.Difficulty);
			Assert.Equal(GameMode.Campaign, Menus.Mode());
			Assert.False(pm.AnyAttackUsed);
			Assert.False(pm.AnyCutsceneWatched);
		}
	}

	[Fact]
	public void ContinueLoadsTheLastLevelsIntroAndNewGameOpensTheDifficulties()
	{
		using (var s = new Session())
		{
			// With England as the last level, Play offers New Game and Continue, and Continue
			// opens England's intro.
			Menus.Prefs(s, 0, SaveGameFlags.Default, Level.England);
			s.ToMenu().Run("click PlayButton", "wait 1.5", "click NewGameButton", "wait 1.5");
			Assert.NotNull(Session.Find("EasyButton"));
			s.Run("click BackButton", "wait 1.5", "click ContinueGameButton");
			Assert.Equal(new[] { "02_AngliaIntro" }, s.Until("02_AngliaIntro"));
			Assert.Equal(GameMode.Campaign, Menus.Mode());
		}
	}

	[Fact]
	public void ChapterSelectUnlocksByProgressAndShowsResults()
	{
		using (var s = new Session())
		{
			Menus.Prefs(s, 0, SaveGameFlags.AnyAttackUsedEver, Level.Menu,
				(Level.Austria, Difficulty.Easy, 1000, 2), (Level.Austria, Difficulty.Hard, 3000, 3), (Level.England, Difficulty.Normal, 500, 1));
			s.ToMenu().Run("click ChapterSelectButton", "wait 1.5");
			string look = s.Look();
			// England is open and clickable after a finished Austria; chapter 3 is covered and a
			// click on it stays in chapter select.
			Assert.Contains("LevelButtons_2 [click]", look);
			Assert.Contains("LevelButtons_3/UnlockCover", look);
			Assert.DoesNotContain("LevelButtons_3 [click]", look);
			s.Run("click LevelButtons_3");
			Assert.NotNull(Session.Find("ChapterSelectMenu"));

			s.Run("click LevelButtons_0", "wait 1.5");
			ChapterData[] panel = Session.Get<ChapterSelectDifficultyMenu>().difficulty;
			// The panel shows score and stars per difficulty, Easy, Normal, Hard and Chopin in
			// that order.
			Assert.Equal(new[] { "1000", "0", "3000", "0" }, panel.Select(d => d.scoreText.Text));
			Assert.Equal(new[] { 2, 0, 3, 0 }, panel.Select(d => d.stars.Count(star => star.activeSelf)));
			// England: Austria was finished on Easy and Hard, so Chopin stays locked.
			s.Run("click BackButton", "wait 1.5", "click LevelButtons_1", "wait 1.5");
			// England's Chopin entry is hidden because no Austria result on Chopin exists.
			Assert.Equal(new[] { true, true, true, false }, panel.Select(d => d.root.activeSelf));
			Assert.DoesNotContain("ChopinDifficultyButton", s.Look());
			s.Run("click BackButton", "wait 1.5", "click LevelButtons_0", "wait 1.5");

			s.Run("click NormalDifficultyButton");
			Assert.Equal(new[] { "01_AustriaIntro" }, s.Until("01_AustriaIntro"));
			Assert.Equal(Difficulty.Normal, ProgressManager.Instance.Difficulty);
			Assert.Equal(GameMode.SingleChapter, Menus.Mode());
			// AnyAttackUsedEver in the prefs gives AnyAttackUsed once a chapter starts.
			Assert.True(ProgressManager.Instance.AnyAttackUsed);
		}
	}

	[Fact]
	public void MovieListPagesAndPlaysAMovieThenComesBack()
	{
		using (var s = new Session())
		{
			Menus.Prefs(s, 0, SaveGameFlags.Default, Level.Menu, (Level.Austria, Difficulty.Easy, 100, 1), (Level.Russia, Difficulty.Easy, 100, 1));
			s.ToMenu().Run("click ChapterSelectButton", "wait 1.5", "click movieSelectButton", "wait 1.5");
			BaseButton[] movies = Session.Get<MovieSelectMenu>().buttonMovies;
			// The game intro, Austria's intro and outro, England's intro; Russia's outro, Poland's movie.
			int[] enabled = { 0, 1, 2, 3, 16, 17, 18 };
			Assert.Equal(enabled, Enumerable.Range(0, movies.Length).Where(i => movies[i].enabled));

			Transform page = Session.Find("Movies").transform;
			// The drag moves the page one step of 7 units, RightButton moves it one more, and two
			// LeftButton clicks bring it back to 0.
			s.Run("drag SliderBackground -300", "wait 1.5");
			Assert.Equal(-7f, page.localPosition.x, 1);
			s.Run("click RightButton", "wait 1.5");
			Assert.Equal(-14f, page.localPosition.x, 1);
			s.Run("click LeftButton", "wait 1.5", "click LeftButton", "wait 1.5");
			Assert.Equal(0f, page.localPosition.x, 1);

			s.Run("click buttonMovies_2");
			Assert.Equal(new[] { "01_AustriaOutro" }, s.Until("01_AustriaOutro"));
			Assert.Equal(GameMode.Movie, Menus.Mode());
			// playingMovie is set while the movie runs; after it, the menu returns to movie
			// select, not the main menu, and the flag is cleared.
			Assert.True(MainMenu.playingMovie);
			Assert.Equal(new[] { "Menu" }, s.Until("Menu"));
			Assert.NotNull(Session.Find("MovieSelectMenu"));
			Assert.Null(Session.Find("MainMenu"));
			Assert.False(MainMenu.playingMovie);
			s.Run("wait 1.5", "click buttonMovies_1");
			Assert.Equal(new[] { "01_AustriaIntro" }, s.Until("01_AustriaIntro"));
		}
	}

	[Fact]
	public void LanguageFollowsTheSystemThenTheChoiceIsKeptAndSaved()
	{
		// Message files for German and French, each with one entry for PlayButton.
		string res = Path.Combine(AppContext.BaseDirectory, "menu-resources");
		Directory.CreateDirectory(Path.Combine(res, "Localization"));
		File.WriteAllText(Path.Combine(res, "Localization", "Messages_DE.json"), "{\"Messages\":[{\"id\":\"PlayButton\",\"msg\":\"Spielen\"}]}");
		File.WriteAllText(Path.Combine(res, "Localization", "Messages_FR.json"), "{\"Messages\":[{\"id\":\"PlayButton\",\"msg\":\"Jouer\"}]}");
		using (var s = new Session("--lang", "German", "--resources", res).ToMenu())
		{
			MainMenu main = Session.Get<MainMenu>();
			// German, the system language, is id 1 and is not forced; the French button is index
			// 3.
			Assert.Equal(1, ProgressManager.Instance.LanguageID);
			Assert.False(ProgressManager.Instance.LanguageForced);
			Assert.Equal("Spielen", Menus.Text("PlayButton"));

			s.Run("click LanguageButton", "wait 1.5");
			Assert.NotNull(Session.Find("flags_1"));
			s.Run("click buttonLanguages_3");
			Assert.Null(Session.Find("flags_1"));
			Assert.NotNull(Session.Find("flags_3"));
			Assert.True(ProgressManager.Instance.LanguageForced);
			s.Run("click BackButton", "wait 1.5");
			Assert.Equal("flag_3", main.langObject.sprite.name);
			Assert.Equal("Jouer", Menus.Text("PlayButton"));

			// After the move to the credits scene, the prefs file holds French (3) and the forced
			// flag.
			s.Run("click CreditsButton");
			s.Until("MenuCredits");
			ProgressManager saved = Menus.Saved(s);
			Assert.Equal(3, saved.LanguageID);
			Assert.True(saved.LanguageForced);
		}
	}

	[Fact]
	public void ControlsMapAKeyToATypedLetterAndBackSavesIt()
	{
		using (var s = new Session().ToMenu())
		{
			// keys_2 takes the typed Q; keys_4 shows an empty letter while it waits, and Escape
			// gives it back its D.
			s.Run("click ControlsButton", "wait 1.5", "click keys_2", "type q");
			Assert.Equal("Q", Menus.Text("keys_2", "Letter"));
			s.Run("click keys_4");
			Assert.Equal("", Menus.Text("keys_4", "Letter"));
			s.Run("key Escape");
			Assert.Equal("D", Menus.Text("keys_4", "Letter"));

			s.Run("click BackButton", "wait 1.5");
			// The mapping keeps every other default letter, giving "awqedrf".
			Assert.Equal("awqedrf", new string(ProgressManager.Instance.KeyCodes.Select(k => (char)k).ToArray()));
			s.Run("click CreditsButton");
			s.Until("MenuCredits");
			Assert.Equal('q', Menus.Saved(s).KeyCodes[2]);
		}
	}

	[Fact]
	public void CreditsAndHelpOpenAndGoBack()
	{
		using (var s = new Session().ToMenu())
		{
			s.Run("click CreditsButton");
			Assert.Equal(new[] { "MenuCredits" }, s.Until("MenuCredits"));
			s.Run("click BackButton");
			Assert.Equal(new[] { "Menu" }, s.Until("Menu"));

			s.Run("click LanguageButton", "wait 1.5", "click buttonLanguages_7", "click BackButton", "wait 1.5", "click HelpButton");
			Assert.Equal(new[] { "MenuHelp" }, s.Until("MenuHelp"));
			Assert.NotNull(Session.Find("bounsGfx_Japanese"));
			Assert.Null(Session.Find("bounsGfx_English"));
			s.Run("click helpItems_2", "wait 1");
			Assert.NotNull(Session.Find("MessagesHelp"));
			s.Run("click MessagesCloseButton", "wait 0.5");
			Assert.Null(Session.Find("MessagesHelp"));
			s.Run("click BackButton");
			Assert.Equal(new[] { "Menu" }, s.Until("Menu"));
		}
	}

	[Fact]
	public void StoreButtonsOpenTheirPages()
	{
		using (var s = new Session().ToMenu())
		{
			s.Run("click frederic1Button", "click FEButton");
			// Each store button logs the page it opens.
			Assert.True(s.Logged("OpenURL: https://itunes.apple.com/app/id0"));
			Assert.True(s.Logged("OpenURL: http://games.example"));
		}
	}

	[Fact]
	public void OnAPhoneTheLeaderboardButtonShowsTheWonLevelsScoreAndThreeTouchesTheAchievements()
	{
		// On IOS the menu has no Controls or Exit button but has a leaderboard button.
		using (var s = new Session("--platform", "IOS").ToMenu())
		{
			string look = s.Look();
			Assert.DoesNotContain("ControlsButton", look);
			Assert.DoesNotContain("ExitButton", look);
			Assert.Contains("MainMenu/leaderboardButton [click]", look);

			// One tap catch in Boss's level scores 100; after the level, credits play and Back
			// returns to the menu.
			ProgressManager.Instance.LoadNextStageParams(Level.Boss, LevelStage.Level, GameMode.Campaign);
			s.Until("10_Final");
			LevelTests.At(s, 2.32f);
			s.Run("tap keys_1");
			Assert.Equal(100, LevelTests.Score);
			s.Until("MenuCredits");
			s.Run("tap BackButton");
			s.Until("Menu");
			s.Run("wait 1.5", "tap leaderboardButton");
			// One tap on the leaderboard button logs the final score; three taps log a percentage,
			// and the achievements only then.
			Assert.True(s.Logged("final: 100"));
			Assert.False(s.Logged("Achievements"));
			s.Run("tap leaderboardButton 3");
			Assert.True(s.Logged("final: 100%"));
		}
	}
}
