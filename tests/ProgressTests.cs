// Settings and results are written to the prefs file after a fade-out when something
// changed, and read back at the next start; a version 2 file is imported, a broken one ignored.
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	[Fact]
	public void ChangesAreSavedAfterAFadeOutAndReadAtTheNextStart()
	{
		using (var first = new Session())
		{
			first.ToMenu();
			string prefs = Path.Combine(first.Data, "prefs.dat");
			ProgressManager.Instance.LanguageID = 4;
			ProgressManager.Instance.SetLevelResults(Difficulty.Normal, Level.Austria, true, 1234, 2);
			// Both changes mark the manager dirty, which is what makes the next fade-out save.
			Assert.True(ProgressManager.Instance.IsDirty);
			// Clicking Credits starts a fade-out; 0.4 s into it a "Saving" object exists.
			first.Run("click CreditsButton", "wait 0.4");
			Assert.NotNull(Session.Find("Saving"));
			first.Run("wait 1");
			// One second later the prefs file exists and IsDirty is clear again.
			Assert.True(File.Exists(prefs));
			Assert.False(ProgressManager.Instance.IsDirty);

			// The new Session resets the statics and restarts the game on the same data folder;
			// Run goes to the static Program, so first.Run drives the restarted game.
			using (new Session("--data", first.Data))
			{
				first.Run("wait 0.1");
				Assert.Equal(4, ProgressManager.Instance.LanguageID);
				Assert.Equal(1234, ProgressManager.Instance.GetLevelResults(Difficulty.Normal, Level.Austria).score);
				Assert.True(ProgressManager.Instance.IsLevelFinished(Level.Austria, Difficulty.Normal));
			}
		}
	}

	[Fact]
	public void AVersion2FileIsReadAndABrokenOneGivesDefaults()
	{
		string data = Path.Combine(Path.GetTempPath(), "piano-prefs-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		var stream = new MemoryStream();
		// A version 2 file in field order: version, language 2, the flags, Hard, Greece as the
		// last running state, then 0.
		using (var writer = new GameBinaryWriter(stream))
		{
			writer.Write(ProgressManager.SAVEGAME_VERSION_2);
			writer.Write(2);
			writer.Write((int)SaveGameFlags.LanguageForced);
			writer.Write((int)Difficulty.Hard);
			writer.Write((int)Level.Greece);
			writer.Write(0);
		}
		File.WriteAllBytes(Path.Combine(data, "prefs.dat"), stream.ToArray());
		using (var s = new Session("--data", data))
		{
			s.Run("wait 0.1");
			Assert.Equal(2, ProgressManager.Instance.LanguageID);
			Assert.Equal(Difficulty.Hard, ProgressManager.Instance.Difficulty);
			Assert.Equal(Level.Greece, ProgressManager.Instance.LastRunningState);
			// The version 2 file holds no key codes, so the seven default keys are expected after
			// the import.
			Assert.Equal(new System.Collections.Generic.List<int> { 'a', 'w', 's', 'e', 'd', 'r', 'f' }, ProgressManager.Instance.KeyCodes);
		}

		// Five bytes are too short to load, so the game starts on defaults, with the language
		// taken from --lang Italian.
		File.WriteAllBytes(Path.Combine(data, "prefs.dat"), new byte[] { 3, 0, 0, 0, 9 });
		using (var s = new Session("--data", data, "--lang", "Italian"))
		{
			s.ToMenu();
			Assert.Equal(Level.Menu, ProgressManager.Instance.LastRunningState);
			Assert.Equal(Localization.LanguageID.Italian, ProgressManager.Instance.LanguageID);
			Assert.Equal(7, ProgressManager.Instance.KeyCodes.Count);
		}
		Directory.Delete(data, true);
	}
}
