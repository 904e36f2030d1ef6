// Main-menu jobs, each run from the start as a user would (device command scripts in tests/scripts/).
using Xunit;

public class MenuTests
{
	[Fact]
	public void M15_FirstPartySelectThenTheTutorialQuestStarts()
	{
		using var game = new GameRun();
		string screen = game.PlayScripts("title", "m15-party", "m15-play");
		Assert.Contains("SceneModeGameMain", screen);
		var user = Assert.Single(game.Server.State.Users);
		Assert.Equal(2, user.Player.first_select_num);
		Assert.NotNull(user.Quest);
	}

	[Fact]
	public void M15_M2_SkippedTutorialGuidesScratchRenameAndAQuestStartWithAHelper()
	{
		using var game = new GameRun();
		string screen = game.PlayScripts("title", "m15-party", "m15-skip", "m2-tutorial");
		Assert.Contains("SceneModeGameMain", screen);
		var user = Assert.Single(game.Server.State.Users);
		Assert.Equal("Hero", user.Player.user.user_name);
		Assert.Equal(1u, user.Quest.QuestID);
		Assert.NotEqual(0u, user.Quest.HelperUserID);
	}

	[Fact]
	public void M1_EnteringTheMenuShowsTheLoginPagesTheTopPageAndEachFooterGroup()
	{
		using var game = new GameRun();
		game.PlayScripts("title", "m15-party", "m15-skip", "m2-tutorial");
		string screen = game.PlayScripts("m1");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Contains("PageFriendInfo(Clone)", screen);
	}

	[Fact]
	public void M2_FromTheMenuAQuestStartsWithAHelper()
	{
		using var game = new GameRun();
		game.PlayScripts("title", "m15-party", "m15-skip", "m2-tutorial");
		string screen = game.PlayScripts("m1", "m2");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Contains("SceneModeGameMain", screen);
		Assert.Equal(1u, game.Server.State.Users[0].Quest.QuestID);
	}

	/// <summary>A user who went through the tutorial (party pick, skip, scratch, rename, first quest started).</summary>
	static GameRun TutorialDone()
	{
		var game = new GameRun();
		game.PlayScripts("title", "m15-party", "m15-skip", "m2-tutorial");
		return game;
	}

	[Fact]
	public void M13_AchievementsListDetailAndCollect()
	{
		using var game = TutorialDone();
		string screen = game.PlayScripts("m1", "m13");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Contains("Reward received", screen);
		var user = game.Server.State.Users[0];
		Assert.Contains(4u, user.AchievementOpened);
		Assert.Contains(6u, user.AchievementOpened);
	}

	[Fact]
	public void M14_OthersPagesKeepOptionsRenameBackUpAndGoBackToTitle()
	{
		using var game = TutorialDone();
		string screen = game.PlayScripts("m1", "m14");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		var user = game.Server.State.Users[0];
		Assert.Equal("Rex", user.Player.user.user_name);
		Assert.NotNull(user.SnsID);
		Assert.Contains("\"m_OptionBGM\":0", (string)game.Prefs[LocalSaveManager.LOCALSAVE_OPTION]);
		Assert.Contains("scene loaded: SceneTitleMenu", game.Log);
	}
}
