// In a level chosen in chapter select the player catches notes by their keys, the bot
// that a developer turns on plays the rest, bonus notes are caught by their letter or a click, and at the end the statistics show, the result is stored, reported and
// saved. Losing the focus pauses the level until the pause screen's resume button.
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// From the menu through chapter select (Austria, Easy) and the movies before it to the level.
	public static Session ToLevel(Session s)
	{
		s.Run("click ChapterSelectButton", "wait 1", "click LevelButtons_0", "wait 1", "click EasyDifficultyButton");
		s.Until("01_Austria");
		return s;
	}

	// Runs frames until the level's music, the chart's clock, reaches t seconds.
	public static void At(Session s, float t)
	{
		for (int i = 0; i < 900 && NoteEmitter.Instance.musicAudioSource.time < t; i++)
			s.Run("wait 0.0167");
	}

	public static int Score
	{
		get { return Note.scoreEmitterInstance.Score; }
	}

	// Turns the bot on or off as a developer does: --imchopin (which the test host lacks), then F9.
	internal static void ToggleBot(Session s)
	{
		ProgressManager.cheats = true;
		s.Run("key F9");
		ProgressManager.cheats = false;
	}

	[Fact]
	public void ThePlayerCatchesNotesByKeysTheBotPlaysTheRestAndTheResultIsShownStoredReportedAndSaved()
	{
		using (var s = ToLevel(new Session().ToMenu()))
		{
			Assert.False(NoteEmitter.Instance.enableBot);
			At(s, 2.32f);
			Assert.Equal(0, Score);
			s.Run("key W");
			Assert.Equal(100, Score);
			At(s, 2.82f);
			s.Run("key S");
			Assert.Equal(200, Score);
			ToggleBot(s);

			At(s, 6.05f);
			string look = s.Look();
			Assert.Contains("Frederic/FredericAttack", look);
			Assert.Contains("Opponent/OpponentHit", look);

			// Perfect catches at full multiplier release bonus notes; each shows a letter.
			At(s, 8.85f);
			BonusNote bonus = System.Array.Find(Object.FindObjectsOfType<BonusNote>(), b => b.InUse && b.text.Text != "");
			Assert.Contains("LetterHolder/Letter \"" + bonus.text.Text + "\"", s.Look());
			int before = Score;
			s.Run("key " + bonus.text.Text);
			Assert.Equal(before + 500, Score);
			At(s, 9.4f);
			before = Score;
			s.Run("click BonusNote");
			Assert.Equal(before + 500, Score);

			At(s, 10.95f);
			s.Run("wait 0.1");
			look = s.Look();
			Assert.Contains("Statistics/StatisticsScore \"" + Score + "\"", look);
			Assert.Contains("Statistics/StatisticsNotes \"10 / 10\"", look);
			Assert.Contains("Statistics/StatisticsResult \"WON\"", look);
			Assert.True(s.Logged("bonus 2, all perfect True, stars 3, WON"));
			LevelResults result = ProgressManager.Instance.GetLevelResults(Difficulty.Easy, Level.Austria);
			Assert.True(result.finished);
			Assert.Equal(Score, result.score);
			Assert.Equal(3, result.starsCount);
			Assert.Contains(Platform.Current.GetAchievements(), a => a.Id == AchievementID.austria && a.Progress == 100f);
			Assert.Contains(Platform.Current.GetLeaderboards(), b => b.Id == LeaderboardID.austria && b.Score == Score);

			// The finisher plays over the level; the fade-out to the outro saves the result.
			s.Until("01_AustriaOutro");
			var saved = new ProgressManager();
			Assert.True(saved.TryLoadPrefsBuffer(File.ReadAllBytes(Path.Combine(s.Data, "prefs.dat"))));
			Assert.Equal(result.score, saved.GetLevelResults(Difficulty.Easy, Level.Austria).score);
			Assert.Equal(3, saved.GetLevelResults(Difficulty.Easy, Level.Austria).starsCount);
			Assert.True(saved.IsLevelFinished(Level.Austria, Difficulty.Easy));
		}
	}

	[Fact]
	public void LosingTheFocusPausesTimeAndMusicUntilTheResumeButton()
	{
		using (var s = ToLevel(new Session().ToMenu()))
		{
			AudioSource music = NoteEmitter.Instance.musicAudioSource;
			At(s, 2f);
			s.Run("pause", "wait 1", "key W", "resume", "wait 1");
			float paused = music.time;
			Assert.Equal(0f, Time.timeScale);
			Assert.False(music.isPlaying);
			Assert.Equal(2f, paused, 1);
			Assert.Null(Session.Get<SoundEffects>().audioSource.lastOneShot);
			Assert.Contains("Pause/resumeButton [click]", s.Look());

			s.Run("click resumeButton", "wait 0.25");
			Assert.True(music.isPlaying);
			Assert.Equal(paused + 0.25f, music.time, 1);
			Assert.DoesNotContain("resumeButton", s.Look());
			At(s, 2.32f);
			s.Run("key W");
			Assert.Equal(100, Score);
		}
	}
}
