// Main-menu jobs, each run from the start as a user would (device command scripts in tests/scripts/).
using System.Linq;
using Xunit;

/// <summary>
/// Each test builds a fresh GameRun, plays device command scripts on it and then checks two things:
/// the screen text the scripts dumped, and the state that the run's server holds. Most tests start
/// from TutorialDone or MenuJob, so the menu job begins with a user who has finished the tutorial
/// flow.
/// </summary>
public class MenuTests
{
	[Fact]
	public void M15_FirstPartySelectThenTheTutorialQuestIsClearedAndTheMenuGuideGoesOn()
	{
		using var game = new GameRun();
		// A stalled wait-for step leaves this text in the returned dump. Checking for it here
		// makes a script that stopped early fail at this line rather than at a later, less telling
		// assertion.
		string screen = game.PlayScripts("title", "m15-party", "m15-play");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Contains("\"2 / 2 F\"", screen);
		// Assert.Single both proves that the run created exactly one user and hands that user back
		// for the checks below.
		var user = Assert.Single(game.Server.State.Users);
		Assert.Equal(2, user.Player.first_select_num);
		Assert.Null(user.Quest);
		Assert.Equal(1u, user.QuestClearCount);
		// back in the menu, the next guide (its message) is up over the story quest page
		string last = screen.Substring(screen.LastIndexOf("\nSceneManager\n"));
		Assert.Contains("PageQuestSelect(Clone)", last);
		// The newline and two-space indent make this match only when TutorialCloseOnly(Clone) sits
		// directly under TutorialManager in the dump.
		Assert.Contains("TutorialManager\n  TutorialCloseOnly(Clone)", last);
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
		// A non-zero HelperUserID is what shows that the quest start carried a helper.
		Assert.NotEqual(0u, user.Quest.HelperUserID);
	}

	[Fact]
	public void M1_EnteringTheMenuShowsTheLoginPagesTheTopPageAndEachFooterGroup()
	{
		using var game = TutorialDone();
		string screen = game.PlayScripts("m1");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Contains("PageFriendInfo(Clone)", screen);
	}

	[Fact]
	public void M2_FromTheMenuAQuestStartsWithAHelper()
	{
		using var game = TutorialDone();
		// Aki, Ren and Sora used just now: the page hides them for an hour, and another helper starts the quest.
		var used = game.Server.State.Helpers.Take(3).Select(h => h.UserID).ToArray();
		// The prefs are copied to a local, changed, and then assigned back through the setter
		// before the scripts run, so the game reads them at start.
		var prefs = game.Prefs;
		prefs[LocalSaveManager.LOCALSAVE_FRIEND_USE] = LitJson.JsonMapper.ToJson(new TemplateList<LocalSaveFriendUse>(used.Select(id => new LocalSaveFriendUse { m_FriendID = id, m_FriendUseTime = game.Server.State.Now }).ToArray()));
		game.Prefs = prefs;
		string screen = game.PlayScripts("m1", "m2");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Contains("SceneModeGameMain", screen);
		var quest = game.Server.State.Users[0].Quest;
		Assert.Equal(1u, quest.QuestID);
		Assert.DoesNotContain(quest.HelperUserID, used);
	}

	[Fact]
	public void M2_QuestEventsAndCollabStartTheirQuests()
	{
		using var game = TutorialDone();
		string screen = game.PlayScripts("m1", "m2-event");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		// The second PlayScripts call goes on in the same run from where m2-event stopped, so the
		// user's current quest moves from 7 to 8.
		Assert.Equal(7u, game.Server.State.Users[0].Quest.QuestID);
		screen = game.PlayScripts("m2-collab");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Equal(8u, game.Server.State.Users[0].Quest.QuestID);
	}

	/// <summary>A user who went through the tutorial (party pick, skip, scratch, rename, first quest started).</summary>
	static GameRun TutorialDone()
	{
		// TutorialDone does not look at the dump, so a stalled tutorial only shows in the caller's
		// own checks. The caller owns the returned run and disposes it.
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

	[Fact]
	public void M14_StartOverConfirmClosesWithTheBackKeyAndThePageItselfOffersTheTitle()
	{
		uint id = 0;
		// The setUp callback stores the user's id before the scripts run. The check below then
		// proves that this same user is still the only one.
		var (game, screen) = MenuJob("m14-renew", (u, g) => id = u.UserID);
		using (game)
		{
			// Splitting at each SceneModeResident header separates the dumps, so [^2] and [^1] are
			// the script's last two captures. With fewer than two headers, the index throws.
			string[] dumps = screen.Split("\nSceneModeResident\n");
			// the first back key closed the confirm dialog and nobody was deleted; the second asks to go to the title
			Assert.Contains("PageOthersUserRenew(Clone)", dumps[^2]);
			Assert.DoesNotContain("DialogMessage", dumps[^2]);
			Assert.Contains("DialogMessage", dumps[^1]);
			Assert.Equal(id, Assert.Single(game.Server.State.Users).UserID);
		}
	}

	[Fact]
	public void M14_QuestListRefusesACategoryWithNoQuestClearedAndListsTheClearedOnes()
	{
		var (game, screen) = MenuJob("m14-questlist");
		using (game)
		{
			// Index [^2] is the capture after the refused category and [^1] the one after the
			// Story category was opened.
			string[] dumps = screen.Split("\nSceneModeResident\n");
			// Evolution: the page's refusal; Story: River Crossing, cleared in the tutorial
			Assert.Contains("PageOthersQuest(Clone)", dumps[^2]);
			Assert.Contains("DialogMessage \"No quest in this category is cleared yet.\"", dumps[^2]);
			Assert.Contains("ElementLabelQuestNo \"Quest 3\"", dumps[^1]);
		}
	}

	/// <summary>Runs one main-menu job's script after the menu's entry on a tutorial-done user.</summary>
	static (GameRun game, string screen) MenuJob(string script, System.Action<GameServer.StandInUser, GameRun> setUp = null)
	{
		var game = TutorialDone();
		// setUp runs on the first server user, and gets the run, before m1. Its changes are
		// therefore in place when the menu loads.
		setUp?.Invoke(game.Server.State.Users[0], game);
		string screen = game.PlayScripts("m1", script);
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		// Beyond the stalled wait-for, a tap whose target was not active also fails the job here.
		Assert.DoesNotContain("tap: no active object", screen);
		// The run is returned undisposed, so each caller wraps it in a using block.
		return (game, screen);
	}

	[Fact]
	public void M4_AFriendPointScratchAddsAUnit()
	{
		var (game, screen) = MenuJob("m4");
		using (game)
		{
			var user = game.Server.State.Users[0];
			Assert.Equal(350u, user.Player.have_friend_pt);
			Assert.Contains(user.Player.unit_list, u => u.id == 11);
		}
	}

	[Fact]
	public void M4_TheThirdTabsScratchTakesStonesAndAddsOneOfItsUnits()
	{
		int units = 0;
		// Free and paid stones are both set to 5, and the unit count is recorded before the draw.
		// The new unit is then expected at that index.
		var (game, screen) = MenuJob("m4-tab3", (u, g) => { u.Player.have_stone_free = 5; u.Player.have_stone = 5; units = u.Player.unit_list.Length; });
		using (game)
		{
			var player = game.Server.State.Users[0].Player;
			Assert.Equal(0u, player.have_stone);
			Assert.Equal(units + 1, player.unit_list.Length);
			// A drawn unit is appended to the list, so unit_list[units] is the new one. Its id
			// must be one of the two charas that are looked up by name in the master data.
			Assert.Contains(player.unit_list[units].id, new[] { Chara(game, "Ember Knight"), Chara(game, "Gale Monk") });
		}
	}

	[Fact]
	public void M5_APartyFormedIsKeptByTheServer()
	{
		var (game, screen) = MenuJob("m5");
		using (game)
		{
			Assert.Contains("Bloom Sprite", screen);
			Assert.Equal(1, (int)game.Server.State.Users[0].Player.unit_party_current);
		}
	}

	[Fact]
	public void M5_TheUnitListSortsByRarityAndTheFilterDialogKeepsOneElementAndKind()
	{
		var (game, screen) = MenuJob("m5-sort");
		using (game)
		{
			string[] lists = UnitLists(screen);
			Assert.Equal(" 002 004 006 007 010", lists[0]);
			Assert.Equal(" 007 002 006 004 010", lists[1]);	// by rarity: Iron Sentinel (3 stars) first
			// The order 007 010 006 002 004 here differs from the rarity order above, because the
			// filter also reorders the list.
			Assert.Equal(" 007 010- 006- 002- 004-", lists[2]);	// element "nothing" and kind 7: Iron Sentinel alone, the rest dimmed
		}
	}

	/// <summary>The unit list on each screen: its icons' numbers in order, "-" after one that the filter dims.</summary>
	static string[] UnitLists(string screen)
	{
		// Skipping element 0 drops the text before the first list page, so each remaining element
		// is one visit to the unit list page.
		string[] pages = screen.Split("PagePartyUnitList2(Clone)\n")[1..];
		for (int i = 0; i < pages.Length; i++)
		{
			string list = "";
			// Cutting each page at " NumMsg" keeps the icons after the count label out of the
			// list; if the label is missing, Remove throws. The regex yields icon numbers and
			// FilterNG markers in screen order, and each marker follows the icon it dims. For
			// example, " 007 010-" means icon 010 is dimmed.
			foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(pages[i].Remove(pages[i].IndexOf(" NumMsg")), @"chara_icon_(\d+)|FilterNG"))
				list += m.Groups[1].Success ? " " + m.Groups[1].Value : "-";
			pages[i] = list;
		}
		return pages;
	}

	[Fact]
	public void M6_BuildUpConsumesTheMaterialAndLevelsUp()
	{
		var (game, screen) = MenuJob("m6");
		using (game)
		{
			var units = game.Server.State.Users[0].Player.unit_list;
			Assert.Contains(units, u => u.level == 4);
			// The material unit must be gone from the list after the build-up.
			Assert.DoesNotContain(units, u => u.id == DuskHound(game));
		}
	}

	static uint DuskHound(GameRun game) => Chara(game, "Dusk Hound");

	/// <summary>
	/// The first master row with the name gives the id. A name with no row gives Find's default
	/// instead of a match.
	/// </summary>
	static uint Chara(GameRun game, string name) => System.Array.Find(MasterRows<MasterDataParamChara>(game, "chara"), c => c.name == name).fix_id;

	/// <summary>
	/// This reads and parses data/&lt;table&gt;.json next to the test assembly on every call.
	/// </summary>
	static T[] MasterRows<T>(GameRun game, string table) =>
		LitJson.JsonMapper.ToObject<T[]>(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", table + ".json")));

	[Fact]
	public void M7_AnEvolveQuestClearedGivesTheEvolvedUnit()
	{
		using var game = new GameRun();
		// The party is picked with m7-party in place of m15-party; the rest of the tutorial flow
		// is unchanged.
		game.PlayScripts("title", "m7-party", "m15-skip", "m2-tutorial");
		string screen = game.PlayScripts("m1", "m7");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.DoesNotContain("tap: no active object", screen);
		Assert.Contains("CharaName \"Ember Knight\"", screen);
		var user = game.Server.State.Users[0];
		var units = user.Player.unit_list;
		Assert.Contains(units, u => u.id == Chara(game, "Ember Knight"));
		Assert.DoesNotContain(units, u => u.id == Chara(game, "Ember Squire"));
		// the server takes the price that the evolve page shows (beginner boost) from the coins in its header, and adds the clear's
		string page = screen.Substring(0, screen.IndexOf("ValueMoneyBeginner"));
		uint before = uint.Parse(System.Linq.Enumerable.Last(System.Text.RegularExpressions.Regex.Matches(page, "CoinCounter\n +LabelCount \"([\\d,]+)\"")).Groups[1].Value, System.Globalization.NumberStyles.AllowThousands);
		uint price = uint.Parse(System.Text.RegularExpressions.Regex.Match(screen, "ValueMoneyBeginner \"(\\d+)\"").Groups[1].Value);
		uint clear = uint.Parse(System.Text.RegularExpressions.Regex.Match(screen, "GetCoinValue \"(\\d+)\"").Groups[1].Value);
		// For example, a balance of 10000, a price of 500 and a clear reward of 300 must leave
		// 9800 with the server.
		Assert.Equal(before - price + clear, user.Player.have_money);
	}

	[Fact]
	public void M8_ALinkIsCreatedAndRemoved()
	{
		var (game, screen) = MenuJob("m8");
		using (game)
		{
			var units = game.Server.State.Users[0].Player.unit_list;
			// Exactly one unit carries the self-link mark, and its link_unique_id names its
			// partner by unique_id. The partner must carry the assist mark.
			var hound = Assert.Single(units, u => u.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK);
			var archer = Assert.Single(units, u => u.unique_id == hound.link_unique_id);
			Assert.Equal(DuskHound(game), hound.id);
			Assert.Equal(2u, archer.id);		// Tide Archer
			Assert.Equal((uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST, archer.link_info);
			// m8-remove runs on the same run after the link was made, and every unit's link_info
			// must then be 0.
			game.PlayScripts("m8-remove");
			Assert.All(game.Server.State.Users[0].Player.unit_list, u => Assert.Equal(0u, (uint)u.link_info));
		}
	}

	[Fact]
	public void M9_SellingAUnitGivesMoney()
	{
		var (game, screen) = MenuJob("m9");
		using (game)
		{
			var player = game.Server.State.Users[0].Player;
			Assert.Equal(13300u, player.have_money);
			Assert.DoesNotContain(player.unit_list, u => u.id == DuskHound(game));
		}
	}

	[Fact]
	public void M5_TheCatalogCountsAllTheUnits()
	{
		var (game, screen) = MenuJob("m5-catalog");
		using (game)
		{
			// Only master rows with a non-zero fix_id are counted, and the catalog label must show
			// that total after the slash.
			int total = System.Array.FindAll(MasterRows<MasterDataParamChara>(game, "chara"), c => c.fix_id != 0).Length;
			Assert.Matches("NumMsg \"[0-9]+/" + total + "\"", screen);
		}
	}

	[Fact]
	public void M4_ADrawIntoAFullUnitBoxSaysTheBoxIsFull()
	{
		int units = 0;
		// Setting the capacity to the current unit count makes the box exactly full before the
		// draw, so the count must not change.
		var (game, screen) = MenuJob("m4-full", (u, g) => { units = u.Player.unit_list.Length; u.Player.total_unit = (uint)units; });
		using (game)
		{
			Assert.Contains("Your unit box is full.", screen);
			Assert.Equal(units, game.Server.State.Users[0].Player.unit_list.Length);
		}
	}

	[Fact]
	public void M10_FriendsRequestAcceptRemoveAndCancelBetweenTwoUsers()
	{
		using var a = TutorialDone();
		// The second run shares the first run's server, so Users[0] is user A and Users[1] is user
		// B.
		using var b = new GameRun(a.Server);
		b.PlayScripts("title", "m15-party", "m15-skip", "m2-tutorial");
		Assert.DoesNotContain("wait-for: not on the screen", a.PlayScripts("m1", "m10-a"));
		var userA = a.Server.State.Users[0];
		// After A's script, A's entry for B waits on B's answer.
		Assert.Equal(ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_HIM, userA.Friends[b.Server.State.Users[1].UserID].State);
		string screen = b.PlayScripts("m1", "m10-b");
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		Assert.Contains("Hero", screen);
		// After B's script, A's friend list is empty again.
		Assert.Empty(userA.Friends);
	}

	[Fact]
	public void M10_AFullFriendListRefusesARequestAndBackOrTheBackKeyReturnToTheSearch()
	{
		// A friend capacity of 0 makes the list count as full even with no friends.
		var (game, screen) = MenuJob("m10-full", (u, g) => u.Player.total_friend = 0);
		using (game)
		{
			// after the dialog's Back and after the back key the search page took the next search (its request dialog came up)
			string[] dumps = screen.Split("\nSceneModeResident\n");
			Assert.Contains("DialogMessage \"Your friend list is full.\"", dumps[^2]);
			Assert.Contains("DialogMessage \"Send a friend request?\"", dumps[^1]);
			Assert.Empty(game.Server.State.Users[0].Friends);
		}
	}

	[Fact]
	public void M11_APresentIsOpened()
	{
		// the day's login present (it changes with the date) made a stone
		var (game, screen) = MenuJob("m11", (u, g) => { u.Presents[0].present_type = 3; u.Presents[0].present_value0 = 1; });
		using (game)
		{
			Assert.Empty(game.Server.State.Users[0].Presents);
			Assert.Equal(1u, game.Server.State.Users[0].Player.have_stone);
		}
	}

	[Fact]
	public void M12_StonesAreNotPaidButBoxFriendListAndStaminaAreBoughtWithStones()
	{
		var (game, screen) = MenuJob("m12", (u, g) =>
		{
			u.Player.have_stone_free = 3; u.Player.have_stone = 3; u.Player.stamina_now = 5; u.Player.stamina_recover = g.Server.State.Now;
			// ApplyRank is called after the extensions are set, so the rank-based limits are
			// worked out from them.
			u.Player.extend_unit = 266; u.Player.extend_friend = 29; g.Server.State.ApplyRank(u, false);
		});
		using (game)
		{
			var player = game.Server.State.Users[0].Player;
			// The store answered unpaid: the shop shows no stones added and the server took no payment
			Assert.DoesNotContain("stones added", screen);
			Assert.Equal(0u, player.pay_total);
			// The last extension the shop offers is taken by the server
			Assert.Contains("Units 5/1392 (1 extensions left)", screen);
			Assert.Equal(267u, player.extend_unit);
			// The friend list's dialog says the extensions left once
			Assert.Matches("DialogMessage \"Friends: [0-9]+/[0-9]+\\\\n1 extensions left\"", screen);
			Assert.Equal(30u, player.extend_friend);
			Assert.Equal(26u, player.stamina_now);
			// Three stones pay for three things: one box extension (266 to 267), one friend
			// extension (29 to 30) and one stamina refill (5 to 26). That leaves 0 stones.
			Assert.Equal(0u, player.have_stone);
		}
	}
}
