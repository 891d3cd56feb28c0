// The helpers do their work in the scenes that hold them (a desktop text's override, the
// figures' sound effects among them); the time scale easing and the smooth random values.
using System.IO;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void LevelHelpersAlignSnapTurnAndShake()
	{
		// Builds a resource folder whose English messages hold a plain and a "_PC" entry under the
		// same id, so the check on the help text can tell which of the two the desktop session
		// chose.
		string res = Path.Combine(System.AppContext.BaseDirectory, "helper-resources");
		Directory.CreateDirectory(Path.Combine(res, "Localization"));
		File.WriteAllText(Path.Combine(res, "Localization", "Messages_EN.json"),
			"{\"Messages\":[{\"id\":\"PianoHelp\",\"msg\":\"Touch\"},{\"id\":\"PianoHelp_PC\",\"msg\":\"Press\"}]}");
		using (var s = new Session("--resources", res).ToMenu())
		{
			// On the desktop the piano's help takes its desktop message.
			s.Run("click HelpButton");
			s.Until("MenuHelp");
			s.Run("wait 1", "click helpItems_0", "wait 1");
			Assert.Contains("PianoHelp/Text \"Press\"", s.Look());

			// Each figure's idle plays its sound effect on the music source.
			ProgressManager.Instance.LoadNextStageParams(Level.Austria, LevelStage.Level, GameMode.SingleChapter);
			s.Until("01_Austria");
			// The two idle sounds come at different times: sfx_0 must be logged within 0.6 s of
			// the scene and sfx_1 after one more second.
			s.Run("wait 0.6");
			Assert.Contains("(played sfx_0)", s.Look());
			s.Run("wait 1");
			Assert.Contains("(played sfx_1)", s.Look());
			Camera main = Camera.main;
			// The test host's camera is 16:9, compared to three decimal places.
			Assert.Equal(16f / 9f, main.aspect, 3);
			// Half-height times aspect is half the view's width, so the score sits on the right
			// edge; with a half-height of 5 that is 5 × 16/9 ≈ 8.889.
			Assert.Equal(main.orthographicSize * main.aspect, Session.Find("Score").transform.position.x, 3);
			Transform bar = Session.Find("AdvantageBar").transform;
			Assert.Equal(new Vector3(1.2f, 1f, 1f), bar.localScale);
			// The bar is shifted by the difference between a 4:3 and a 16:9 half-width at
			// half-height 5: 6.667 − 8.889 ≈ −2.222.
			Assert.Equal(5f * 4f / 3f - 5f * 16f / 9f, bar.localPosition.x, 3);

			Transform special = GameObject.FindWithTag("SpecialCamera").transform;
			// Turning the camera tagged SpecialCamera to 40° of yaw must turn the opponent's name
			// to the same yaw within 0.1 s.
			special.rotation = Quaternion.Euler(0f, 40f, 0f);
			s.Run("wait 0.1");
			Assert.Equal(40f, Session.Find("OpponentName").transform.eulerAngles.y, 2);

			NotePath path = NoteEmitter.Instance.notePaths[2];
			path.PlayShakeAnimation(true);
			s.Run("wait 1");
			Assert.True(path.animationComponent.isPlaying);
			// After a stop and 0.5 s the shake is over, and PlayShakeAnimation(false) must not
			// start it again.
			path.StopShakeAnimation();
			s.Run("wait 0.5");
			Assert.False(path.animationComponent.isPlaying);
			path.PlayShakeAnimation(false);
			s.Run("wait 0.5");
			Assert.False(path.animationComponent.isPlaying);
		}
	}

	[Fact]
	public void GlobePinsFaceTheCameraAndTheFlightLeavesARoute()
	{
		using (var s = new Session().ToMenu())
		{
			// The globe stage is loaded in Movie mode, so no level play follows it.
			ProgressManager.Instance.LoadNextStageParams(Level.Austria, LevelStage.Globe, GameMode.Movie);
			s.Until("Globus");
			s.Run("wait 1");
			Transform cam = Session.Find("Pins").GetComponent<LookAtGlobeCamera>().cam;
			// The pin takes the camera's rotation exactly, so it always faces the camera.
			Assert.Equal(cam.eulerAngles, Session.Find("Pin_1").transform.eulerAngles);
			Transform route = Session.Find("RouteSegments").transform;
			Assert.True(route.childCount > 5);
			Transform last = route.GetChild(route.childCount - 1);
			// The newest segment lies further along +x than the second, so the route grows as the
			// flight moves on.
			Assert.True(last.position.x > route.GetChild(1).position.x);
			// The last segment's forward must point at the globe's centre: two unit vectors that
			// differ by less than 1e-3.
			Assert.True(((Session.Find("Globe").transform.position - last.position).normalized - last.forward).magnitude < 1e-3f);
		}
	}

	[Fact]
	public void TimeScaleEasesToItsTargetAndRandomValuesDriftSmoothly()
	{
		using (var s = new Session())
		{
			// With Ease.Linear from 1 towards 0.25 over 0.5 s, the halfway point gives 1 + (0.25 −
			// 1) × 0.5 = 0.625.
			var frame = new TimeScaleKeyFrame(1, 0.25f, 0.5f, Ease.Linear);
			frame.Start();
			s.Run("wait 0.25");
			// Update returns true while the easing runs and false once its time has passed,
			// leaving the exact target.
			Assert.True(frame.Update());
			Assert.Equal(0.625f, Time.timeScale, 1);
			s.Run("wait 0.3");
			Assert.False(frame.Update());
			Assert.Equal(0.25f, Time.timeScale);

			// Puts the time scale back so the waits below advance time at normal speed.
			Time.timeScale = 1f;
			Vector3 a = SmoothRandom.GetVector3(10f);
			// Two calls in the same frame give the same vector, so the values follow time and are
			// not drawn fresh on each call.
			Assert.Equal(a, SmoothRandom.GetVector3(10f));
			s.Run("wait 0.1");
			Vector3 b = SmoothRandom.GetVector3(10f);
			Assert.NotEqual(a, b);
			// A tenth of a second later the vector has moved, but by less than 0.1.
			Assert.True((a - b).magnitude < 0.1f);
			s.Run("wait 5");
			// Five seconds on, it has drifted further from a than the short step did.
			Assert.True((SmoothRandom.GetVector3(10f) - a).magnitude > (a - b).magnitude);
		}
	}
}
