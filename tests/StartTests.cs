/*
 * Runs the start scenes through Host scripts and checks both the printed output and the saved
 * player prefs. Each script is a newline-separated list of commands such as frames, click, show,
 * set and send. The splash test runs twice in one Host, so the second run sees the prefs written
 * by the first.
 */
using Xunit;

/// <summary>
/// The start, the splash, the publisher and the scenes that only run frames.
/// </summary>
public class StartTests
{
	[Fact]
	public void SplashFirstRunPicksThaiThenSecondRunGoesToTitleOnAClick()
	{
		using (Host h = new Host())
		{
			// First run: selectLang must be visible, Thai is picked by setting its toggle, and
			// OnGo is then sent to the splash object.
			string strOut = h.Run("SceneSplash", "frames 3\nclick\nshow selectLang\nset selectLang/toggle_thai true\nsend SceneSplash OnGo\nframes 3");
			Assert.Contains("selectLang/toggle_thai", strOut);
			Assert.DoesNotContain("selectLang (hidden)", strOut);
			Assert.Contains("scene: SceneTitle", strOut);
			Assert.Contains("notfirst\t1", h.UserFile("playerprefs.json"));

			// Second run in the same Host: the stored notfirst entry keeps selectLang hidden, and
			// one click reaches the title.
			strOut = h.Run("SceneSplash", "frames 3\nshow selectLang\nclick\nframes 3");
			Assert.Contains("selectLang (hidden)", strOut);
			Assert.Contains("scene: SceneTitle", strOut);
		}
	}

	[Fact]
	public void PublisherStoresTheNameAndGoesToTitle()
	{
		using (Host h = new Host())
		{
			string strOut = h.Run("ScenePublisher", "set ScenePublisher/CanvasDlgNativePublisher/input_publisher acme\nsend ScenePublisher/CanvasDlgNativePublisher OnOK\nframes 2");
			Assert.Contains("scene: SceneTitle", strOut);
			Assert.Contains("publisher_ref\tacme", h.UserFile("playerprefs.json"));
		}
	}

	[Fact]
	public void RaidResultRunsFramesOnItsSceneObject()
	{
		using (Host h = new Host())
			Assert.Matches("(?m)^SceneRaidResult\r?$", h.Run("SceneRaidResult", "frames 120\nshow SceneRaidResult"));
	}
}
