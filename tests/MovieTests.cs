// A movie plays its takes with the movie UI, subtitles and Tab, then the next stage loads;
// the take blend and timing and the subtitle timing it rests on.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MovieTests
{
	// A resources folder with subtitle files: name, SRT text, name, SRT text, ...
	static string Subtitles(params string[] files)
	{
		string dir = Path.Combine(Path.GetTempPath(), "piano-res-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Subtitles"));
		for (int i = 0; i < files.Length; i += 2)
			File.WriteAllText(Path.Combine(dir, "Subtitles", files[i] + ".srt"), files[i + 1]);
		return dir;
	}

	// Plays a movie in movie mode, as the movie list and the scene tester do.
	static CutsceneController Play(Session s, Level level, LevelStage stage, string scene)
	{
		ProgressManager.Instance.LoadNextStageParams(level, stage, GameMode.Movie);
		s.Until(scene);
		return Session.Get<CutsceneController>();
	}

	[Fact]
	public void TheGameIntroPlaysWithItsUiAndSkipLoadsTheGlobe()
	{
		string res = Subtitles("00_Intro_EN", "1\n00:00:00,500 --> 00:00:03,000\nHello\n");
		using (var s = new Session("--resources", res).ToMenu())
		{
			s.Run("click PlayButton", "wait 1.5", "click EasyButton");
			s.Until("00_Intro");
			s.Run("wait 0.7");
			string look = s.Look();
			Assert.Contains("00_Intro_Take_0/Shot", look);
			Assert.DoesNotContain("Take_1", look);
			// English subtitles start hidden; the UI's subtitle button shows them.
			Assert.DoesNotContain("Hello", look);
			s.Run("click touchBkg", "wait 0.5", "click SubtitlesButton");
			look = s.Look();
			Assert.Contains("MovieUI_0/SkipButton [click]", look);
			Assert.Contains("subtitle(Clone) \"Hello\"", look);

			s.Run("key Tab");
			look = s.Look();
			Assert.Contains("00_Intro_Take_1/Shot", look);
			Assert.DoesNotContain("Take_0", look);

			s.Run("click SkipButton", "wait 0.2");
			Assert.Contains("ProgressManager/Fade (alpha", s.Look());
			Assert.Equal(new[] { "Globus" }, s.Until("Globus"));
			int flags = System.BitConverter.ToInt32(File.ReadAllBytes(Platform.Current.GetPrefsPath(false)), 8);
			Assert.Equal(SaveGameFlags.EnglishSubtitlesVisible, (SaveGameFlags)flags & SaveGameFlags.EnglishSubtitlesVisible);
		}
		Directory.Delete(res, true);
	}

	// globalTime is the music time at which the current take began, whether it came by a blend or
	// by Tab; while a take blends out its alpha falls from 1 to 0 over the next take.
	[Fact]
	public void TakesBlendIntoEachOtherAndGlobalTimeFollowsTheMusic()
	{
		using (var s = new Session().ToMenu())
		{
			CutsceneController ctrl = Play(s, Level.Austria, LevelStage.Intro, "01_AustriaIntro");
			AudioSource music = ctrl.GetComponent<AudioSource>();
			bool blended = false;
			for (int i = 0; i < 300 && ctrl.currentTake < 2; i++)
			{
				Program.Frames(1);
				Take take = ctrl.takes[ctrl.currentTake];
				AnimatorStateInfo info = take.animatorObject.GetCurrentAnimatorStateInfo(0);
				float time = info.normalizedTime * info.length;
				if (info.nameHash != take.animationHash)
					continue;
				Assert.InRange(music.time - time - ctrl.globalTime, -0.02f, 0.02f);
				Take next = ctrl.takes[ctrl.currentTake + 1];
				if (next.root.activeSelf)
				{
					blended = true;
					float blend = Mathf.Clamp01((time - take.receiver.length + TakeEventReceiver.BLEND_LENGTH) / TakeEventReceiver.BLEND_LENGTH);
					Assert.Equal(1f - blend, take.materials[0].color.a, 3);
					Assert.Equal(1f, next.materials[0].color.a);
				}
				if (ctrl.currentTake == 1 && time > 0.5f)
				{
					s.Run("key Tab");
					Assert.False(take.root.activeSelf);
					Assert.InRange(music.time - ctrl.globalTime, 0f, 0.04f);
				}
			}
			Assert.True(blended);
			Assert.Equal(2, ctrl.currentTake);
			Assert.Equal(new[] { "Menu" }, s.Until("Menu"));
		}
	}

	[Fact]
	public void SubtitlesOfTheLanguageComeAndGoWithTheMovieMusic()
	{
		string res = Subtitles("01_AustriaIntro_DE", "1\n00:00:00,400 --> 00:00:00,900\nHallo\n\n2\n00:00:02,000 --> 00:00:02,500\nWieder\n",
			"01_AustriaIntro", "1\n00:00:00,400 --> 00:00:00,900\nHello\n");
		using (var s = new Session("--resources", res, "--lang", "German").ToMenu())
		{
			CutsceneController ctrl = Play(s, Level.Austria, LevelStage.Intro, "01_AustriaIntro");
			AudioSource music = ctrl.GetComponent<AudioSource>();
			var seen = new List<string>();
			string shown = null;
			for (int i = 0; i < 180; i++)
			{
				Program.Frames(1);
				SpriteText text = ctrl.subtitles.texts[0];
				string now = text.gameObject.activeSelf && text.renderer.enabled ? text.Text : "";
				if (now != shown)
					seen.Add(music.time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " " + (shown = now));
			}
			Assert.Equal(new[] { "0.0 ", "0.4 Hallo", "0.9 ", "2.0 Wieder", "2.5 " }, seen);
		}
		Directory.Delete(res, true);
	}
}
