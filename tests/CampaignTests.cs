// The campaign's stages from the game intro through a won level to the next level's
// intro; Poland leads to the boss and the boss to the credits; a lost level is played again.
using UnityEngine;
using Xunit;

public class CampaignTests
{
	[Fact]
	public void ANewCampaignRunsFromTheGameIntroToTheNextLevel()
	{
		using (var s = new Session().ToMenu())
		{
			s.Run("click PlayButton", "wait 1.5", "click EasyButton");
			Assert.Equal(new[] { "00_Intro", "Globus", "01_AustriaIntro", "Versus", "01_Austria", "+01_AustriaFinisher",
				"01_AustriaOutro", "Globus", "02_AngliaIntro" }, s.Until("02_AngliaIntro"));
			Assert.True(ProgressManager.Instance.IsLevelFinished(Level.Austria));
		}
	}

	[Fact]
	public void PolandLeadsToTheBossAndTheBossToTheCredits()
	{
		using (var s = new Session().ToMenu())
		{
			ProgressManager.Instance.LoadNextStageParams(Level.Poland, LevelStage.Level, GameMode.Campaign);
			Assert.Equal(new[] { "09_Gdynia", "+09_GdyniaFinisher", "10_FinalIntro", "Versus", "10_Final", "+10_FinalFinisher",
				"10_FinalOutro", "MenuCredits" }, s.Until("MenuCredits"));
		}
	}

	[Fact]
	public void ALostLevelIsPlayedAgain()
	{
		using (var s = new Session().ToMenu())
		{
			ProgressManager.Instance.LoadNextStageParams(Level.Austria, LevelStage.Level, GameMode.Campaign);
			s.Until("01_Austria");
			// --imchopin is read from the process's command line, which the test host's lacks.
			ProgressManager.cheats = true;
			s.Run("wait 2", "key F4");
			ProgressManager.cheats = false;
			Assert.Equal(new[] { "01_Austria" }, s.Until("01_Austria"));
			Assert.True(s.Logged("LOST"));
			Assert.False(ProgressManager.Instance.IsLevelFinished(Level.Austria));
		}
	}
}
