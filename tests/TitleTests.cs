// Boot and title jobs (T1-T9), each run from the start as a user would.
using Xunit;

public class TitleTests
{
	[Fact]
	public void T1_BootsThroughTheResidentScenesToTheTitle()
	{
		using var game = new GameRun();
		string screen = game.Play("wait-for Version 3.2.0", "screen");
		Assert.Contains("\"Version 3.2.0\"", screen);
		Assert.Contains("scene loaded: _SceneResident_Tutorial", game.Log);
		Assert.Contains("scene loaded: SceneTitleMenu", game.Log);
	}
}
