// The SRT parsing and timing of Subtitles, from a file in the resources folder.
using System.IO;
using UnityEngine;
using Xunit;

public class SubtitleRulesTests
{
	[Fact]
	public void SrtCuesAreParsedAndShownAtTheirTimes()
	{
		string resources = Path.Combine(Path.GetTempPath(), "piano-res-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(resources, "Subtitles"));
		// Three cues: the second has no text and is dropped; fractions with two or one digits are
		// read as decimals, so 04,25 gives 4.25 s.
		File.WriteAllText(Path.Combine(resources, "Subtitles", "movie_EN.srt"),
			"1\n00:00:01,500 --> 00:00:03,000\nHello\nthere\n\n2\n00:01:00,25 --> 00:01:02,0\n\n3\n00:00:04,25 --> 00:00:05,000\nLast\n");
		using (new Session("--resources", resources))
		{
			// Language 0 makes LoadSubtitle("movie") load movie_EN.srt from the resources folder.
			ProgressManager.Instance.LanguageID = 0;
			Localization.Instance.ChangeLanguage(0);
			var subs = new Subtitles();
			subs.texts = new[] { new GameObject("text").AddComponent<SpriteText>() };

			Assert.True(subs.LoadSubtitle("movie"));
			Assert.Equal(2, subs.subtitles.Length);
			Assert.Equal(1.5f, subs.subtitles[0].startTime, 3);
			Assert.Equal(4.25f, subs.subtitles[1].startTime, 3);
			Assert.Equal("Hello\nthere", subs.subtitles[0].lines);

			// 1.0 s is before the first cue (1.5–3.0), so no text; 2.0 s falls inside it; 3.5 s is
			// past its end and hides the text object; 4.5 s lies in the last cue.
			subs.UpdateSubtitle(1.0f);
			Assert.Equal("", subs.texts[0].Text);
			subs.UpdateSubtitle(2.0f);
			Assert.Equal("Hello\nthere", subs.texts[0].Text);
			Assert.True(subs.texts[0].gameObject.activeSelf);
			subs.UpdateSubtitle(3.5f);
			Assert.False(subs.texts[0].gameObject.activeSelf);
			subs.UpdateSubtitle(4.5f);
			Assert.Equal("Last", subs.texts[0].Text);
			// A name with no file gives false.
			Assert.False(subs.LoadSubtitle("missing"));
		}
		Directory.Delete(resources, true);
	}
}
