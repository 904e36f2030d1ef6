// Quest-play and battle jobs (G1-G11) and the quest results (M3), run from the start: the tutorial user starts
// quest 1 from the menu (tests/scripts/title, m15-party, m15-skip, m2-tutorial), then the in-game scripts play.
// Battles put the hand into every lane each turn, so the scripts reach each result whatever cards are dealt.
using Xunit;

public class GameTests
{
	static readonly string[] QuestStarted = { "title", "m15-party", "m15-skip", "m2-tutorial" };
	static readonly string[] Quest2Started = { "title", "m15-party", "m15-skip", "m2-tutorial", "g-quest1-clear", "m3-results", "m2-quest2" };

	static string Play(GameRun game, string[] before, params string[] scripts)
	{
		string screen = game.PlayScripts(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(before, scripts)));
		Assert.DoesNotContain("wait-for: not on the screen", screen);
		return screen;
	}

	/// <summary>Buy stones shows the products with the 6-stone pack's event (fetched in the quest; the menu shop was not opened), then the age check; the store's answer (unpaid) brings back the dialog, no error. Gives what shows from the age check on.</summary>
	static string StonesNotPaid(string screen, string dialog)
	{
		int list = screen.IndexOf("\"1 stones 120 yen\"");
		Assert.True(list > 0);
		int age = screen.IndexOf("m_GameObjDialog_Shop_AgeVerification", list);
		Assert.Contains("\"First purchase: +2 stones\"", screen.Substring(list, age - list));
		string after = screen.Substring(age);
		Assert.Contains(dialog, after);
		Assert.DoesNotContain("\"Error\"", after);
		return after;
	}

	[Fact]
	public void G1_G3_G5_G6_G7_G10_Quest1IsPlayedThroughBattlesDoorAndBossToTheResults()
	{
		using var game = new GameRun();
		string screen = Play(game, QuestStarted, "g-clear");
		Assert.Contains("\"1 / 2 F\"", screen);
		Assert.Contains("\"2 / 2 F\"", screen);
		Assert.Contains("[ailment_poison]", screen);
		Assert.DoesNotContain("IndexOutOfRangeException", game.Log);	// the touch on an enemy's ailment area with none yet
		Assert.Contains("PageResultInfo(Clone)", screen);
		var user = game.Server.State.Users[0];
		Assert.Null(user.Quest);
		Assert.Equal(1u, user.QuestClearCount);
	}

	[Fact]
	public void G5_AilmentsLandOnTheirElementAndARemovedOneIsNotAppliedAgain()
	{
		// No quest's data has these ailments, so the game-main scene's ailment manager is made here as it makes it.
		var mgr = new UnityEngine.GameObject("ailments").AddComponent<StatusAilmentsManager>();
		int id = mgr.ReqAddChara(false);
		foreach (var (type, rate) in new[] { (EAILMENT_TYPE.ELE_DEFENCE_UP_GROUND, 150), (EAILMENT_TYPE.ELE_DEFENCE_UP_THUNDER, 200), (EAILMENT_TYPE.OFFENCE_UP, 120) })
		{
			var a = new StatusAilment();
			a.SetupData(1, (int)type, 0, 2, 3, 0, 0, new[] { rate });
			Assert.True(mgr.ReqAddAilment(id, a));
		}
		var chara = mgr.GetAilmentChara(id);
		Assert.Equal(1.5f, chara.fDefenceRateElem[5], 3);	// soil, as DEFENCE_RATE_SOIL
		Assert.Equal(2.0f, chara.fDefenceRateElem[6], 3);	// thunder
		mgr.ClrStatusAilment(id, (int)EAILMENT_TYPE.OFFENCE_UP);
		mgr.CheckEffectiveStatusAilment(id);
		Assert.False(chara.bStatus[(int)EAILMENT_TYPE.OFFENCE_UP]);
	}

	[Fact]
	public void G4_TheLimitBreakSkillFiresFromTheSkillWindow()
	{
		using var game = new GameRun();
		string screen = Play(game, QuestStarted, "g-limitbreak");
		Assert.Contains("Blazing Burst", screen);
		// Once it fired: the battle's enemy is beaten, the stand-by effect is gone, and the window opened again
		// shows the charge starting over.
		string fired = screen.Substring(screen.LastIndexOf("m_UIInstanceSkillLBSButtonONLabel \"Limit break\""));
		Assert.DoesNotContain("m_UIInstanceGroupBattleEnemy", fired);
		Assert.DoesNotContain("m_2DEffectObjSkillStanby_4(Clone)", fired);
		Assert.Contains("m_UIInstanceSkillLBSButtonOFFLabel \"10 turns left\"", fired);
	}

	[Fact]
	public void G9_M3_TheInGameMenuShowsTheQuestAndRetiresIt()
	{
		using var game = new GameRun();
		string screen = Play(game, QuestStarted, "g-menu");
		Assert.Contains("Verdant Vale", screen);
		Assert.Null(game.Server.State.Users[0].Quest);
		Assert.Equal(0u, game.Server.State.Users[0].QuestClearCount);
	}

	[Fact]
	public void G11_AQuestCutShortResumesFromTheLocalSave()
	{
		using var game = new GameRun();
		Play(game, QuestStarted, "g-suspend");
		string screen = Play(game, new string[0], "g-resume");
		// Resumed on cell 9 with the 15 SP saved, one step onto cell 8 leaves 14 (SP icons 0-13); the last key then
		// opens the door at once, so floor 2 is played to the results.
		Assert.Contains("m_UIInstancePartySP_13", screen);
		Assert.DoesNotContain("m_UIInstancePartySP_14", screen);
		Assert.Contains("PageResultInfo(Clone)", screen);
		Assert.Equal(1u, game.Server.State.Users[0].QuestClearCount);
	}

	[Fact]
	public void M3_G2_G8_ResultsThenQuest2TrapsChainFallAndAGameOverWithAStoneContinue()
	{
		using var game = new GameRun();
		string screen = Play(game, Quest2Started, "g-quest2");
		StonesNotPaid(screen, "\"Buy stones\"");
		var user = game.Server.State.Users[0];
		Assert.Equal(1u, user.QuestClearCount);
		Assert.Contains("StoneGetMsg \"1 stones obtained\"", screen);
		Assert.True(user.Player.exp > 0);
		Assert.Null(user.Quest);
		Assert.Equal(0u, user.Player.have_stone);
		Assert.Contains("scene loaded: SceneMainMenu", game.Log);
		// The menu header shows the stamina the server holds after the quest 2 start took some
		Assert.True(user.Player.stamina_now < user.Player.stamina_max);
		Assert.StartsWith("LabelStaminaCount \"" + user.Player.stamina_now + "/" + user.Player.stamina_max, screen.Substring(screen.LastIndexOf("LabelStaminaCount")));
	}

	[Fact]
	public void G7_AFloorIsResetForAStone()
	{
		using var game = new GameRun();
		string screen = Play(game, Quest2Started, "g-reset");
		Assert.Contains("\"2 / 2 F\"", StonesNotPaid(screen, "Use 1 stone to reset this floor?"));
		Assert.Equal(1u, game.Server.State.Users[0].Quest.ResetCt);
		Assert.Equal(0u, game.Server.State.Users[0].Player.have_stone);
	}
}
