// The preloader's logo and splash, then the main menu through the SceneLoader scene.
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LogoThenSplashThenMainMenu()
	{
		using (var s = new Session())
		{
			s.Run("wait 0.5");
			Assert.NotNull(Session.Find("Logo"));
			Assert.Null(Session.Find("Designed"));
			s.Run("wait 2.5");
			Assert.Null(Session.Find("Logo"));
			Assert.NotNull(Session.Find("Designed"));
			s.Run("wait 3.3");
			Assert.True(s.Logged("DONE"));
			Assert.Equal("SceneLoader", Application.loadedLevelName);
			s.Run("wait 1");
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Contains("MainMenu/PlayButton [click]", s.Look());
			// The menu's fade-in ends clear and at full volume.
			Assert.Equal(1f, AudioListener.volume);
			Assert.Equal(0f, ProgressManager.Instance.fadeRenderer.material.color.a);
		}
	}

	[Fact]
	public void AKeyDuringTheSplashSkipsToTheMenu()
	{
		using (var s = new Session())
		{
			s.Run("wait 3.5", "key Space", "wait 1.5");
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.False(s.Logged("DONE"));
		}
	}
}
