// Boot and title jobs (T1-T9), each run from the start as a user would.
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts a fresh GameRun and drives raw Play steps (wait-for, tap, type, frames,
/// screen). It then checks the returned screen text, the log, the local prefs and the server's
/// users.
/// </summary>
public class TitleTests
{
	/// <summary>
	/// Waiting for InputCollide makes sure the title is up before the menu button is tapped. Tests
	/// prepend this pair to their sub-menu steps.
	/// </summary>
	static readonly string[] OpenSubMenu = { "wait-for InputCollide", "tap btn_open_menu" };

	[Fact]
	public void T1_BootsThroughTheResidentScenesToTheTitle()
	{
		using var game = new GameRun();
		string screen = game.Play("wait-for Version 3.2.0", "wait-for InputCollide", "screen");
		Assert.Contains("\"Version 3.2.0\"", screen);
		Assert.Contains("InputCollide", screen);
		Assert.Contains("scene loaded: _SceneResident_Tutorial", game.Log);
		Assert.Contains("scene loaded: SceneTitleMenu", game.Log);
	}

	[Fact]
	public void T2_TapToStartOpensTheTerms()
	{
		using var game = new GameRun();
		string screen = game.Play("wait-for InputCollide", "wait-for CustomURLScheme", "tap CustomURLScheme/Button",
			"tap InputCollide", "wait-for Do you agree to the Terms", "screen");
		Assert.Contains("Do you agree to the Terms of Use?", screen);
		Assert.Contains("[open url] http://patch.example/news.html", game.Log);		// the title banner's web_link in banner.json
	}

	[Fact]
	public void T2_ANewerAppVersionInThePatchTextBlocksTheStart()
	{
		using var game = new GameRun();
		// Raising the version in the patch text above the app's own blocks the start. After
		// Button_1 and 10 frames the same dialog is waited for again, so the start stays blocked.
		game.Server.State.Master.PatchText = game.Server.State.Master.PatchText.Replace("3.2.0", "3.3.0");
		string screen = game.Play("wait-for InputCollide", "tap InputCollide", "wait-for A new version is out",
			"tap Button_1", "frames 10", "wait-for A new version is out", "screen");
		Assert.Contains("Update required", screen);
		Assert.Contains("[open url] http://store.example/app/details", game.Log);
		Assert.DoesNotContain("Do you agree to the Terms", screen);
	}

	[Fact]
	public void T3_T4_FirstStartAgreesAndCreatesTheUser_ThenLogsIn()
	{
		using var game = new GameRun();
		game.Play(GameRun.FirstStart);
		var prefs = game.Prefs;
		// The agreement flag and the stored UUID are checked against the one user the first start
		// created.
		Assert.Equal(1, (int)prefs["agree_ok"]);
		Assert.Equal(2, (int)prefs[LocalSaveManager.LOCALSAVE_INFORMATION]);
		var user = Assert.Single(game.Server.State.Users);
		Assert.Equal((string)prefs[LocalSaveManager.LOCALSAVE_UUID], user.Uuid);

		// The second Play logs in on the same run. The ID is shown with group separators ("N0"),
		// and the user count stays at one.
		string screen = game.Play("wait-for ID:", "screen", "tap InputCollide", "wait-for SceneModeMainMenu");
		Assert.Contains("ID:" + user.UserID.ToString("N0"), screen);
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Single(game.Server.State.Users);
	}

	[Fact]
	public void T4_ABrokenIdOffersToDeleteTheDataAndStartsOver()
	{
		using var game = new GameRun();
		game.Play(GameRun.FirstStart);
		var prefs = game.Prefs;
		// A UUID the server does not know brings up the save data error dialog. Deleting the data
		// and starting over runs FirstStart again, which makes a second user whose UUID is saved.
		prefs[LocalSaveManager.LOCALSAVE_UUID] = "broken-uuid";
		game.Prefs = prefs;
		string screen = game.Play(new[] { "wait-for InputCollide", "tap InputCollide", "wait-for Save data error", "screen",
			"tap Button_2", "wait-for start over", "tap Button_1" }.Concat(GameRun.FirstStart).ToArray());
		Assert.Contains("UUID:broken-uuid", screen);
		Assert.Equal(2, game.Server.State.Users.Count);
		Assert.Equal(game.Server.State.Users[1].Uuid, (string)game.Prefs[LocalSaveManager.LOCALSAVE_UUID]);
	}

	[Fact]
	public void T5_TransferByIdAndPassword()
	{
		using var game = new GameRun();
		// The source user is created directly in server state with a transfer password stamped at
		// the server's Now. The scripted ID and password entry then targets that user.
		var source = game.Server.State.CreateUser("other-device", "Source", null);
		source.TransferPassword = "12345678";
		source.TransferPasswordTime = game.Server.State.Now;
		string screen = game.Play(OpenSubMenu.Concat(new[] { "wait-for btn_menu_Transfer", "tap btn_menu_Transfer",
			"wait-for btn_TransferExec", "tap btn_TransferExec", "wait-for You will enter the ID", "tap Button_1",
			"wait-for GroupPassword", "type GroupUserID/GroupValue " + source.UserID, "type GroupPassword/GroupValue 12345678",
			"tap ButtonExec", "wait-for Transfer done", "screen", "tap Button_1", "wait-for InputCollide" }).ToArray());
		Assert.Contains("Transfer done", screen);
		Assert.Equal(source.Uuid, (string)game.Prefs[LocalSaveManager.LOCALSAVE_UUID]);
	}

	[Fact]
	public void T5_TransferBySavedGameBackedUpOnAnotherDevice()
	{
		using var b = new GameRun();
		b.PlayScripts("title", "m15-party", "m15-skip", "m2-tutorial");
		Assert.DoesNotContain("wait-for: not on the screen", b.PlayScripts("m1", "t5-backup"));
		var source = b.Server.State.Users[0];
		// Device A shares device B's server, so the backup that B made is found when A loads the
		// saved game.
		using var a = new GameRun(b.Server);
		string screen = a.Play(OpenSubMenu.Concat(new[] { "wait-for btn_menu_Transfer", "tap btn_menu_Transfer",
			"wait-for btn_TransferGoogle", "tap btn_TransferGoogle", "wait-for Saved game found", "screen",
			"tap Button_1", "wait-for The saved game was loaded", "tap Button_1", "wait-for InputCollide", "frames 30", "screen" }).ToArray());
		Assert.Contains("ID:" + source.UserID.ToString("N0") + " Name:Hero Rank:1", screen);
		Assert.DoesNotContain("Something went wrong", screen);
		Assert.Equal(source.Uuid, (string)a.Prefs[LocalSaveManager.LOCALSAVE_UUID]);
	}

	[Fact]
	public void T6_ASavedQuestStartThatTheServerDoesNotKnowIsDropped()
	{
		using var game = new GameRun();
		game.Play(GameRun.FirstStart);
		var prefs = game.Prefs;
		// The saved quest-start entry is for a quest that the fresh user never started on the
		// server. After login it is emptied, and the game scene is never loaded.
		prefs[LocalSaveManager.LOCALSAVE_GOES_TO_GAME_START] = "{\"m_QuestMissionID\":1}";
		game.Prefs = prefs;
		game.Play("wait-for InputCollide", "tap InputCollide", "wait-for SceneModeMainMenu");
		Assert.Equal("", (string)game.Prefs[LocalSaveManager.LOCALSAVE_GOES_TO_GAME_START]);
		Assert.DoesNotContain("scene loaded: SceneGameMain", game.Log);
	}

	[Fact]
	public void T7_T8_MasterDataIsCachedAndLoadedBackOnTheNextStart_NoPurchaseToRestore()
	{
		using var game = new GameRun();
		game.Play(GameRun.FirstStart);
		// The first start writes the quest master data to the run's data directory, and the second
		// start's log shows it loaded from there.
		Assert.True(File.Exists(Path.Combine(game.DataDir, "eMASTERDATA_QUEST")));
		Assert.Contains("PurchaseRestore None", game.Log);
		game.Play("wait-for InputCollide", "tap InputCollide", "wait-for SceneModeMainMenu");
		Assert.Contains(game.Log.Split('\n'), l => l.Contains("MasterData Load") && l.Contains("eMASTERDATA_QUEST"));
		Assert.Empty(game.Server.State.Users[0].PaidOrders);
	}

	[Fact]
	public void T9_SubMenuSetsTheQualityAndClearsTheLocalMasterData()
	{
		using var game = new GameRun();
		game.Play(GameRun.FirstStart);
		string screen = game.Play(OpenSubMenu.Concat(new[] { "wait-for btn_menu_QualitySwitch", "tap btn_menu_QualitySwitch",
			"wait-for btn_1_4", "tap btn_1_4", "wait-for Graphics quality", "tap Button_1", "wait-for InputCollide",
			"tap btn_open_menu", "wait-for btn_clear_cache", "tap btn_clear_cache", "wait-for btn_cache_clear",
			"tap btn_cache_clear", "wait-for The local game data was cleared", "screen" }).ToArray());
		Assert.Contains("The local game data was cleared.", screen);
		Assert.Equal(2, (int)game.Prefs[LocalSaveManager.LOCALSAVE_QUALITY]);
		// Clearing the local data leaves the master-hash save with an empty hash list.
		Assert.Equal("{\"m_MasterHash\":[]}", (string)game.Prefs[LocalSaveManager.LOCALSAVE_MASTER_HASH]);
	}
}
