// The rules a level rests on, played in the level: a piano key's press (a queued note, an event on
// the key, a moving slide, a miss), scores by zone and multiplier, long and combo notes, slides,
// double notes, and the advantage that picks the attacker and the result.
using UnityEngine;
using Xunit;

public class LevelRulesTests
{
	static void At(Session s, float t)
	{
		LevelTests.At(s, t);
	}

	static int Score
	{
		get { return LevelTests.Score; }
	}

	/// <summary>
	/// Returns the name of the last one-shot the SoundEffects source played, or null if none has
	/// played; a wrong press shows up here as "wrong_0".
	/// </summary>
	static string WrongSound()
	{
		AudioClip clip = Session.Get<SoundEffects>().audioSource.lastOneShot;
		return clip != null ? clip.name : null;
	}

	[Fact]
	public void CatchesScoreTheirZoneTimesTheMultiplierWhichAWrongPressResets()
	{
		using (var s = new Session().ToMenu())
		{
			// Key 1 is mapped to Q in the Controls menu; the level's piano takes the mapping.
			s.Run("click ControlsButton", "wait 1", "click keys_1", "type q", "click BackButton", "wait 1");
			LevelTests.ToLevel(s);
			Assert.Contains("keys_1/Letter \"Q\"", s.Look());
			// Press times decide the zone: at 2.12 s the catch scores 40, at 2.72 s it scores 70,
			// and at 3.32 s it scores 100, doubled by the multiplier the earlier catches built,
			// which gives 310.
			At(s, 2.12f);
			s.Run("key Q");
			Assert.Equal(40, Score);
			At(s, 2.72f);
			s.Run("key S");
			Assert.Equal(40 + 70, Score);
			At(s, 3.32f);
			s.Run("click keys_3");
			Assert.Equal(110 + 2 * 100, Score);
			Assert.Null(WrongSound());

			// A press with no note plays the wrong sound; the advantage is 0.5 plus 0.03 for each
			// of the three catches, minus 0.01 for the wrong press, which is 0.58.
			s.Run("key A");
			Assert.Equal("wrong_0", WrongSound());
			Assert.Equal(0.5f + 3 * 0.03f - 0.01f, GameGUI.Instance.advantagePercent, 4);
			At(s, 4.32f);
			s.Run("key D");
			At(s, 5f);
			// The next catch scores a plain 100, so the wrong press brought the multiplier back to
			// 1.
			Assert.Equal(310 + 100, Score);
		}
	}

	[Fact]
	public void AnEventOnAKeyMakesItsPressCountAndCatchesItsNote()
	{
		using (var s = LevelTests.ToLevel(new Session().ToMenu()))
		{
			Piano.Key key = Piano.Instance.keys[0];
			At(s, 1f);
			// While the event is on, the key's mesh is hidden; the press clears the event, shows
			// the mesh again, plays no wrong sound and raises the advantage by 0.03 as a catch
			// does.
			key.SwitchEventOn();
			Assert.False(key.mesh.enabled);
			s.Run("key A");
			Assert.False(key.EventOn);
			Assert.True(key.mesh.enabled);
			Assert.Null(WrongSound());
			Assert.Equal(0.53f, GameGUI.Instance.advantagePercent, 4);
			// With the event gone, the same press is wrong: 0.53 − 0.01 = 0.52.
			s.Run("key A");
			Assert.Equal("wrong_0", WrongSound());
			Assert.Equal(0.52f, GameGUI.Instance.advantagePercent, 4);

			At(s, 2.32f);
			// An event switched on just as a note arrives does not stop the press from catching
			// that note for 100.
			Piano.Instance.keys[1].SwitchEventOn();
			s.Run("key W");
			Assert.False(Piano.Instance.keys[1].EventOn);
			Assert.Equal(100, Score);
		}
	}

	[Fact]
	public void ALongNoteScoresEachTenthHeldAComboNoteEachTapAndEachCountsOnce()
	{
		using (var s = LevelTests.ToLevel(new Session().ToMenu()))
		{
			At(s, 3.32f);
			// Holding 0.3 s scores the catch's 100 plus 10 for each tenth held: 130.
			s.Run("hold E", "wait 0.3", "release E");
			Assert.Equal(100 + 3 * 10, Score);
			At(s, 4.32f);
			// The three taps add nothing at once; by 5 s the combo note has added 100 plus 20 for
			// each of the two taps after the first.
			s.Run("key D", "key D", "key D");
			Assert.Equal(130, Score);
			At(s, 5f);
			Assert.Equal(130 + 100 + 2 * 20, Score);
			At(s, 10.95f);
			s.Run("wait 0.1");
			// The long note and the combo note each count as one note in the statistics, however
			// many tenths or taps they scored.
			Assert.Contains("Statistics/StatisticsNotes \"2 / 10\"", s.Look());
		}
	}

	[Fact]
	public void ANoteThatPassesUncaughtResetsTheMultiplierAndAllPerfect()
	{
		using (var s = LevelTests.ToLevel(new Session().ToMenu()))
		{
			// The bot catches the first two notes, leaves the long note, then catches the combo note.
			LevelTests.ToggleBot(s);
			At(s, 3.2f);
			LevelTests.ToggleBot(s);
			At(s, 3.7f);
			LevelTests.ToggleBot(s);
			At(s, 5f);
			// The combo note caught after the long note went by scores 100 and not a multiplied
			// value, so the note that passed uncaught reset the multiplier.
			Assert.Equal(100 + 100 + 100, Score);
			At(s, 10.95f);
			s.Run("wait 0.1");
			Assert.True(s.Logged("all perfect False"));
		}
	}

	[Fact]
	public void ABonusNoteThatPassesUncaughtComesBackWholeAndACatchCountsOnce()
	{
		using (var s = LevelTests.ToLevel(new Session().ToMenu()))
		{
			BonusNote bonus = NoteEmitter.Instance.bonusNotes[0];
			At(s, 1f);
			// The bonus is launched worth 500; left uncaught for 3.1 s, it goes back to the pool
			// at full scale.
			bonus.Use(Vector3.zero, 500);
			s.Run("wait 3.1");
			Assert.False(bonus.InUse);
			Assert.Equal(Vector3.one, bonus.noteTransform.localScale);

			// Relaunched, it is clicked once and must add exactly its 500.
			bonus.Use(Vector3.zero, 500);
			s.Run("wait 0.6");
			int before = Score;
			s.Run("click BonusNote");
			Assert.Equal(before + 500, Score);
		}
	}

	[Fact]
	public void ANoteReleasedIntoAFullPoolIsLeftOutAndTheNextNoteTakesItsOwnPath()
	{
		// Six white notes on path 1 for a pool of five, then a black note on path 0.
		string res = System.IO.Path.Combine(System.AppContext.BaseDirectory, "pool-resources");
		// Writes a chart with six white notes on path 1, released between 0.50 s and 0.55 s, and
		// one black note on path 0 at 0.7 s, in place of Austria's chart.
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(res, "Charts"));
		var chart = new System.Text.StringBuilder("0 StartMusic\n");
		for (int i = 0; i < 6; i++)
			chart.Append("0.5" + i + " ChangeReleaseNotePath 1\n0.5" + i + " ReleaseNormalNote\n");
		chart.Append("0.7 ChangeReleaseNotePath 0\n0.7 ReleaseNormalNote\n11 EndOfMusic\n");
		System.IO.File.WriteAllText(System.IO.Path.Combine(res, "Charts", "01_Austria.txt"), chart.ToString());
		using (var s = LevelTests.ToLevel(new Session("--resources", res).ToMenu()))
		{
			At(s, 0.8f);
			// All five white notes are in use and exactly one black note is, so the sixth white
			// note was left out and the black note's release still took path 0.
			Assert.All(NoteEmitter.Instance.normalWhiteNotes, n => Assert.True(n.InUse));
			Assert.Single(NoteEmitter.Instance.normalBlackNotes, n => n.InUse);
		}
	}

	[Fact]
	public void ASlideNoteFollowsTheKeysPressedInItsDirection()
	{
		using (var s = LevelTests.ToLevel(new Session().ToMenu()))
		{
			Piano.Key[] keys = Piano.Instance.keys;
			At(s, 5.32f);
			// Pressing W as the slide note arrives starts it moving.
			s.Run("key W");
			Transform slide = System.Array.Find(NoteEmitter.Instance.slideWhiteNote, n => n.InUse).transform;
			Assert.True(SlideNote.Moving);
			// A key in the slide's direction moves it to that key's collider x.
			s.Run("key S");
			Assert.Equal(keys[2].brodcastCollider.transform.position.x, slide.position.x);
			// A key against the direction leaves it in place and does not count as a wrong press.
			s.Run("key A");
			Assert.Null(WrongSound());
			Assert.Equal(keys[2].brodcastCollider.transform.position.x, slide.position.x);
			s.Run("key E");
			Assert.Equal(keys[3].brodcastCollider.transform.position.x, slide.position.x);

			// Once the slide ends, it has scored 100 plus 20 for each of the two keys it followed,
			// and A is wrong again.
			s.Run("wait 1.5");
			Assert.False(SlideNote.Moving);
			Assert.Equal(100 + 2 * 20, Score);
			s.Run("key A");
			Assert.Equal("wrong_0", WrongSound());
		}
	}

	/// <summary>
	/// No gap within 12 frames is caught; a 0.3 s gap misses the time window even with 100 frames
	/// allowed; a 0.05 s gap misses with only 2 frames allowed.
	/// </summary>
	[Theory]
	[InlineData(0f, 12, true)]
	[InlineData(0.3f, 100, false)]
	[InlineData(0.05f, 2, false)]
	public void ADoubleNoteNeedsBothKeysWithinItsTimeAndFrameWindow(float gap, int maxFrames, bool caught)
	{
		// maxFrameDelta is static, so it is restored in finally for the tests that run after this
		// one.
		int frames = DoubleNote.maxFrameDelta;
		try
		{
			using (var s = LevelTests.ToLevel(new Session().ToMenu()))
			{
				DoubleNote.maxFrameDelta = maxFrames;
				// The bot plays up to the double note and again after it.
				LevelTests.ToggleBot(s);
				At(s, 6.5f);
				LevelTests.ToggleBot(s);
				At(s, 7.22f);
				int before = Score;
				// The gap is written with the invariant culture, so the wait command gets a '.' as
				// decimal point on any system.
				s.Run("key E", "wait " + gap.ToString(System.Globalization.CultureInfo.InvariantCulture), "key D");
				Assert.Equal(caught, Score > before);
				// A double note that is missed plays no wrong sound.
				Assert.Null(WrongSound());
				At(s, 7.7f);
				LevelTests.ToggleBot(s);
				before = Score;
				At(s, 8.4f);
				// While the bot plays, the catches after the double note score four times 100 if
				// the double note kept the multiplier, and 100 if its miss reset it.
				Assert.Equal(caught ? 4 * 100 : 100, Score - before);
			}
		}
		finally
		{
			DoubleNote.maxFrameDelta = frames;
		}
	}

	[Fact]
	public void TheLeaderOnAdvantageAttacksAndALossKeepsAnEarlierWinWithTheBestScore()
	{
		// adventageUp is static; its first entry is saved here and restored in finally.
		float up = GameGUI.adventageUp[0];
		try
		{
			using (var s = new Session().ToMenu())
			{
				// An earlier finished Easy result in Austria with a score of 100 and no stars.
				ProgressManager.Instance.SetLevelResults(Difficulty.Easy, Level.Austria, true, 100, 0);
				LevelTests.ToLevel(s);
				LevelTests.ToggleBot(s);
				// Catches raise nothing here, so one wrong press leaves the opponent ahead.
				GameGUI.adventageUp[0] = 0f;
				// Called after the change to the static table, before the level reads it.
				GameGUI.RecalcAdvantageCheats();
				NoteEmitter.Instance.maxScoreValue[0] = 4000;
				At(s, 1f);
				s.Run("key A");
				// With catches worth nothing, the one wrong press leaves the advantage at 0.5 −
				// 0.01 = 0.49.
				Assert.Equal(0.49f, GameGUI.Instance.advantagePercent, 4);
				At(s, 6.05f);
				string look = s.Look();
				Assert.Contains("Opponent/OpponentAttack", look);
				Assert.Contains("Frederic/FredericHit", look);
				Assert.DoesNotContain("FredericAttack", look);

				At(s, 10.95f);
				s.Run("wait 0.1");
				// The level is lost, yet the stored result stays finished from the earlier win and
				// takes this run's score and two stars, which beat the stored 100 and 0.
				Assert.Contains("Statistics/StatisticsResult \"LOST\"", s.Look());
				LevelResults result = ProgressManager.Instance.GetLevelResults(Difficulty.Easy, Level.Austria);
				Assert.True(result.finished);
				Assert.Equal(Score, result.score);
				Assert.Equal(2, result.starsCount);
			}
		}
		finally
		{
			GameGUI.adventageUp[0] = up;
		}
	}
}
