// Developer mode (--imchopin): the debug keys in a level, the bot GUI and the scene tester.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives a Session from the menu with scripted key, gui and wait commands, and checks that
/// developer features respond only once ProgressManager.cheats is set by hand. One test walks the
/// debug keys and the bot GUI through their effects on quality, progress, timing and music. The
/// other checks that F4 ends a level as lost and that F3, on the replay, ends it as won.
/// </summary>
public class DeveloperTests
{
	/// <summary>
	/// Requires an exact match against the Value of an entry in the host's GuiDrawn record, so a
	/// partial string does not count.
	/// </summary>
	static bool Drawn(string line)
	{
		return Host.GuiDrawn.Exists(d => d.Value == line);
	}

	[Fact]
	public void DebugKeysAndTheBotGuiAnswerOnlyInDeveloperMode()
	{
		using (var s = new Session().ToMenu())
		{
			// Without developer mode these keys must be ignored: the loaded scene stays Menu and
			// nothing reaches the host's GUI record.
			s.Run("key F10", "key LeftControl", "wait 0.5");
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Empty(Host.GuiDrawn);

			// What --imchopin on the process's command line turns on; the test host's has not got it.
			ProgressManager.cheats = true;
			s.Run("key F10");
			s.Until("MovieTester");
			s.Run("gui Level 0");
			s.Until("01_Austria");

			s.Run("key LeftControl");
			Assert.True(Drawn("[Frederic Attack]") && Drawn("INCREASE") && Drawn("(*No AA)"));
			s.Run("gui AAx4");
			Assert.Equal(4, QualitySettings.antiAliasing);
			s.Run("gui Austria 0");
			Assert.True(ProgressManager.Instance.IsLevelFinished(Level.Austria, Difficulty.Easy));
			s.Run("gui CLEAR 0");
			Assert.False(ProgressManager.Instance.IsLevelFinished(Level.Austria));
			// The wait lets the GUI change take effect before the static value is read back.
			s.Run("gui {0.25} 2", "wait 0.1");
			Assert.Equal(0.25f, GameGUI.adventageUp[0]);
			s.Run("gui {9} 1");
			Assert.Equal(9, DoubleNote.maxFrameDelta);

			// After a short wait, F1 is expected to spawn both an attack object and an
			// opponent-hit object, which are looked up by name.
			s.Run("wait 1.5", "key F1", "wait 0.1");
			Assert.NotNull(Session.Find("FredericAttack"));
			Assert.NotNull(Session.Find("OpponentHit"));
			s.Run("key F9");
			Assert.True(NoteEmitter.Instance.enableBot);
			bool cursor = Screen.showCursor;
			s.Run("key F8");
			Assert.NotEqual(cursor, Screen.showCursor);
			s.Run("key F5");
			Assert.True(s.Logged("Total textures"));
			s.Run("key Keypad6");
			Assert.Equal(10f, Time.timeScale);
			s.Run("key Keypad4");
			Assert.Equal(0.1f, Time.timeScale);
			// Keypad5 then LeftAlt are expected to move the music past 90% of its clip, so one
			// more second of frames reaches the end-of-music log.
			s.Run("key Keypad5", "key LeftAlt");
			Assert.True(NoteEmitter.Instance.musicAudioSource.time > 0.9f * NoteEmitter.Instance.musicAudioSource.clip.length);
			s.Run("wait 1");
			Assert.True(s.Logged("END OF MUSIC"));
		}
	}

	[Fact]
	public void WinAndLoseKeysEndTheLevelAtOnce()
	{
		using (var s = new Session().ToMenu())
		{
			ProgressManager.cheats = true;
			ProgressManager.Instance.LoadNextStageParams(Level.England, LevelStage.Level, GameMode.SingleChapter);
			s.Until("02_Anglia");
			s.Run("key F4");
			Assert.True(s.Logged("FINISHED 0"));
			Assert.Equal("LOST", Session.Find("StatisticsResult").GetComponent<SpriteText>().Text);
			// A lost level is loaded again, so waiting for the scene gives a fresh attempt in
			// which F3 wins it.
			s.Until("02_Anglia");
			s.Run("key F3");
			Assert.Equal("WON", Session.Find("StatisticsResult").GetComponent<SpriteText>().Text);
			Assert.True(ProgressManager.Instance.IsLevelFinished(Level.England));
		}
	}
}
