// Part of the game-server stand-in: the quest APIs (start and evolve-quest start with the floor build, clear, retire, order, continue, reset).
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using ServerDataDefine;

	public partial class GameServerApi
	{
		const int CELL_PER_FLOOR = 25;		// 1階層のパネル数 (5x5)
		const int CELL_START = 22;			// 開始地点のパネル
		static readonly int[] CATEGORY_DEFAULT = { 8, 4, 6, 2, 3, 1 };		// 空, アイテム, 敵, 罠, 鍵, 回復 (カテゴリパターンが無い時)

		//----------------------------------------------------------------
		// 開始
		//----------------------------------------------------------------
		/// <summary>Checks shared by both quest starts and takes the stamina (area amend and beginner boost applied).</summary>
		MasterDataQuest StartCheck(StandInUser cUser, uint unQuestID, uint unHelperUserID, uint[] aunAmend, MasterDataBeginnerBoost cBoost)
		{
			PacketStructPlayer cPlayer = cUser.Player;
			MasterDataQuest cQuest = M.GetQuest(unQuestID);
			Check(cQuest != null && cQuest.active == 2 && Array.Exists(M.QuestFloor, f => f.quest_id == unQuestID && f.under == 0), API_CODE.API_CODE_QUEST_START_MASTER_NONE);
			MasterDataArea cArea = M.GetArea(cQuest.area_id);
			Check(cArea != null && EventActive(cArea.event_id), API_CODE.API_CODE_STOP_AREA);
			Check(!(cQuest.once == (int)QUEST_ONCE_TYPE.ONCE && ChkFlag(cPlayer.flag_quest_clear, unQuestID)), API_CODE.API_CODE_QUEST_START_INVALID);
			Check(unHelperUserID != cUser.UserID, API_CODE.API_CODE_QUEST_START_HELPER_ME);
			Check(cPlayer.unit_list.Length <= cPlayer.total_unit, API_CODE.API_CODE_QUEST_START_OVER_UNIT);
			Check(cUser.Leader != null, API_CODE.API_CODE_QUEST_START_BAD_CONDITION);

			uint unStamina = (uint)Math.Max(0, cQuest.quest_stamina);
			foreach (uint unAmend in aunAmend ?? new uint[0])
			{
				MasterDataAreaAmend c = Array.Find(M.AreaAmend, a => a.fix_id == unAmend);
				Check(c != null && c.active == 2, API_CODE.API_CODE_AREA_AMEND_FIXID_ERROR);
				Check(c.area_id == cQuest.area_id, API_CODE.API_CODE_AREA_AMEND_AREA_ERROR);
				Check(InTiming(c.timing_start, c.timing_end), API_CODE.API_CODE_AREA_AMEND_PERIOD_OUTSIDE);
				if (c.amend == (int)AREA_AMEND_TYPE.STAMINA) { unStamina = Boosted(unStamina, c.amend_value); }
			}
			if (cBoost != null) { unStamina = Boosted(unStamina, cBoost.boost_stamina_use); }
			Check(cPlayer.have_ticket >= (uint)Math.Max(0, cQuest.quest_ticket), API_CODE.API_CODE_WIDE_API_SHORT_TICKET);
			UseStamina(cPlayer, unStamina);
			cPlayer.have_ticket -= (uint)Math.Max(0, cQuest.quest_ticket);
			return cQuest;
		}

		object QuestStart(SendQuestStart cSend)
		{
			StandInUser cUser = Need();
			Check(cSend.party_current >= 0 && cSend.party_current < cUser.Player.unit_party_assign.Length, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
			cUser.Player.unit_party_current = cSend.party_current;
			MasterDataBeginnerBoost cBoost = BeginnerBoost(cUser, cSend.beginner_boost_id);
			MasterDataQuest cQuest = StartCheck(cUser, cSend.quest_id, cSend.helper_user_id, cSend.area_amend_id, cBoost);
			cUser.Quest = new QuestOrder { QuestID = cQuest.fix_id, Build = BuildQuest(cUser, cQuest), HelperUserID = cSend.helper_user_id, HelperPointOK = cSend.helper_point_ok != 0, Boost = cBoost };
			return new RecvQuestStart { result = new RecvQuestStartValue { stamina_now = cUser.Player.stamina_now, stamina_recover = cUser.Player.stamina_recover, quest = cUser.Quest.Build } };
		}

		/// <summary>An evolve quest: the evolution is checked now and done when the quest is cleared.</summary>
		object EvolQuestStart(SendEvolQuestStart cSend)
		{
			StandInUser cUser = Need();
			PacketStructUnit cBase = OwnUnit(cUser, cSend.unique_id_base);
			List<PacketStructUnit> cParts = Materials(cUser, cBase.unique_id, cSend.unique_id_parts, API_CODE.API_CODE_LINKSYSTEM_EVOL_ERROR);
			MasterDataBeginnerBoost cBoost = BeginnerBoost(cUser, cSend.beginner_boost_id);
			MasterDataParamCharaEvol cEvol = CheckEvol(cUser, cBase, cParts, cSend.blend_pattern, cSend.blend_unit_id, cBoost);
			Check(cEvol.quest_id == 0 || cEvol.quest_id == cSend.quest_id, API_CODE.API_CODE_QUEST_START_INVALID);
			MasterDataQuest cQuest = StartCheck(cUser, cSend.quest_id, cSend.helper_user_id, null, cBoost);
			cUser.Quest = new QuestOrder { QuestID = cQuest.fix_id, Evol = true, Build = BuildQuest(cUser, cQuest), HelperUserID = cSend.helper_user_id, HelperPointOK = cSend.helper_point_ok != 0, Boost = cBoost, EvolSend = cSend };
			return new RecvEvolQuestStart { result = new RecvEvolQuestStartValue { stamina_now = cUser.Player.stamina_now, stamina_recover = cUser.Player.stamina_recover, quest = cUser.Quest.Build } };
		}

		//----------------------------------------------------------------
		// 階層の構築
		//----------------------------------------------------------------
		/// <summary>
		/// The quest's floors from its MasterDataQuestFloor rows (under 0, by fix_id), one 5x5 floor each; entry 0 of panel
		/// and boss is the unused floor 0. The start panel (22) is empty; the others are dealt by the floor's category
		/// pattern (counts of empty, item, enemy, trap, key, heal panels), enemies from the floor's enemy groups, traps,
		/// items and heals from its panel groups. A floor's boss comes from boss_group_id (or a guerrilla boss in its period).
		/// </summary>
		PacketStructQuestBuild BuildQuest(StandInUser cUser, MasterDataQuest cQuest)
		{
			List<MasterDataQuestFloor> cFloors = new List<MasterDataQuestFloor>(Array.FindAll(M.QuestFloor, f => f.quest_id == cQuest.fix_id && f.under == 0));
			cFloors.Sort((a, b) => a.fix_id.CompareTo(b.fix_id));
			QuestBuilder cBuild = new QuestBuilder(this, cUser.Rand, cQuest);
			cBuild.AddFloor(null, 0);
			for (int i = 0; i < cFloors.Count; i++) { cBuild.AddFloor(cFloors[i], i + 1); }

			PacketStructQuestBuild cQuestBuild = new PacketStructQuestBuild();
			cQuestBuild.panel = cBuild.Panel.ToArray();
			cQuestBuild.boss = cBuild.Boss.ToArray();
			cQuestBuild.floor_count = cFloors.Count;
			cQuestBuild.under = 0;
			cQuestBuild.list_battle = cBuild.Battle.ToArray();
			cQuestBuild.list_item = cBuild.Item.ToArray();
			cQuestBuild.list_trap = cBuild.Trap.ToArray();
			cQuestBuild.list_drop = cBuild.Drop.ToArray();
			return cQuestBuild;
		}

		class QuestBuilder
		{
			readonly GameServerApi m_Api;
			readonly Random m_Rand;
			readonly MasterDataQuest m_Quest;
			int m_Unique = 0;
			public readonly List<PacketStructQuestBuildPanel> Panel = new List<PacketStructQuestBuildPanel>();
			public readonly List<int> Boss = new List<int>();
			public readonly List<PacketStructQuestBuildBattle> Battle = new List<PacketStructQuestBuildBattle>();
			public readonly List<PacketStructQuestBuildItem> Item = new List<PacketStructQuestBuildItem>();
			public readonly List<PacketStructQuestBuildTrap> Trap = new List<PacketStructQuestBuildTrap>();
			public readonly List<PacketStructQuestBuildDrop> Drop = new List<PacketStructQuestBuildDrop>();

			public QuestBuilder(GameServerApi cApi, Random cRand, MasterDataQuest cQuest)
			{
				m_Api = cApi;
				m_Rand = cRand;
				m_Quest = cQuest;
			}

			MasterTables M { get { return m_Api.M; } }

			static uint[] NonZero(params uint[] aun) { return Array.FindAll(aun, u => u != 0); }

			/// <summary>A panel of the floor's panel groups (one group picked, then one of its panels), 0 if none.</summary>
			uint PickPanel(uint[] aunGroup)
			{
				if (aunGroup.Length == 0) { return 0; }
				MasterDataParamPanelGroup cGroup = M.GetPanelGroup(aunGroup[m_Rand.Next(aunGroup.Length)]);
				if (cGroup == null) { return 0; }
				uint[] aunPanel = NonZero(cGroup.panel_id_1, cGroup.panel_id_2, cGroup.panel_id_3, cGroup.panel_id_4, cGroup.panel_id_5, cGroup.panel_id_6, cGroup.panel_id_7);
				return (aunPanel.Length == 0) ? 0 : aunPanel[m_Rand.Next(aunPanel.Length)];
			}

			/// <summary>
			/// A battle of an enemy group: fix 1 takes its enemies in order, else num_min..num_max of them at random.
			/// drop_type is the percent chance that one enemy of the battle drops itself (its chara) as a unit.
			/// chain_id adds the group that follows in the same fight.
			/// </summary>
			int AddBattle(uint unGroupID, int nFloor, int nDepth)
			{
				MasterDataEnemyGroup cGroup = M.GetEnemyGroup(unGroupID);
				if (cGroup == null) { return 0; }
				uint[] aunEnemy = NonZero(cGroup.enemy_id_1, cGroup.enemy_id_2, cGroup.enemy_id_3, cGroup.enemy_id_4, cGroup.enemy_id_5, cGroup.enemy_id_6, cGroup.enemy_id_7);
				aunEnemy = Array.FindAll(aunEnemy, e => M.GetEnemy(e) != null);
				if (aunEnemy.Length == 0) { return 0; }
				List<uint> cEnemy = new List<uint>();
				if (cGroup.fix == 1)
				{
					cEnemy.AddRange(aunEnemy);
				}
				else
				{
					int nMin = Math.Max(1, cGroup.num_min);
					int nNum = m_Rand.Next(nMin, Math.Max(nMin, cGroup.num_max) + 1);
					for (int i = 0; i < nNum; i++) { cEnemy.Add(aunEnemy[m_Rand.Next(aunEnemy.Length)]); }
				}

				PacketStructQuestBuildBattle cBattle = new PacketStructQuestBuildBattle();
				cBattle.unique_id = ++m_Unique;
				cBattle.enemy_list = cEnemy.ToArray();
				cBattle.drop_list = new int[cEnemy.Count];
				if (cGroup.drop_type > 0 && m_Rand.Next(100) < cGroup.drop_type)
				{
					int nWho = m_Rand.Next(cEnemy.Count);
					PacketStructQuestBuildDrop cDrop = new PacketStructQuestBuildDrop { unique_id = ++m_Unique, unit_id = M.GetEnemy(cEnemy[nWho]).chara_id, floor = nFloor };
					cDrop.plus_pow = (m_Rand.Next(100) < M.ServerInt("drop_plus_rate")) ? 1 : 0;
					cDrop.plus_hp = (m_Rand.Next(100) < M.ServerInt("drop_plus_rate")) ? 1 : 0;
					if (cDrop.unit_id != 0 && M.GetChara(cDrop.unit_id) != null)
					{
						Drop.Add(cDrop);
						cBattle.drop_list[nWho] = cDrop.unique_id;
					}
				}
				Battle.Add(cBattle);
				if (cGroup.chain_id != 0 && nDepth < 4)
				{
					cBattle.chain = AddBattle(cGroup.chain_id, nFloor, nDepth + 1);
					cBattle.chain_turn_offset = cGroup.chain_turn_offset;
				}
				return cBattle.unique_id;
			}

			int AddItem(uint unPanelID)
			{
				MasterDataParamPanel cPanel = M.GetPanel(unPanelID);
				if (cPanel == null) { return 0; }
				// お金のパネルは値が無ければクエストの item_money
				int nValue = cPanel.effective_value;
				if (nValue == 0 && (cPanel.effective_type == MasterDataDefineLabel.EffectiveType.MONEY_INFO || cPanel.effective_type == MasterDataDefineLabel.EffectiveType.MONEY_INFO_JEWEL)) { nValue = m_Quest.item_money; }
				PacketStructQuestBuildItem cItem = new PacketStructQuestBuildItem { unique_id = ++m_Unique, item_id = unPanelID, param_0 = nValue };
				Item.Add(cItem);
				return cItem.unique_id;
			}

			/// <summary>One floor; floor 0 (no row) is all empty panels.</summary>
			public void AddFloor(MasterDataQuestFloor cFloor, int nFloor)
			{
				if (cFloor == null)
				{
					PacketStructQuestBuildPanelDetail[] acBlank = new PacketStructQuestBuildPanelDetail[CELL_PER_FLOOR];
					for (int i = 0; i < CELL_PER_FLOOR; i++) { acBlank[i] = new PacketStructQuestBuildPanelDetail { unique_id = ++m_Unique, type = (int)InGameDefine.EEVENT.NON }; }
					Panel.Add(new PacketStructQuestBuildPanel { panel_detail = acBlank });
					Boss.Add(0);
					return;
				}
				uint[] aunEnemy = NonZero(cFloor.enemy_group_id_1, cFloor.enemy_group_id_2, cFloor.enemy_group_id_3, cFloor.enemy_group_id_4, cFloor.enemy_group_id_5, cFloor.enemy_group_id_6, cFloor.enemy_group_id_7);
				uint[] aunTrap = NonZero(cFloor.trap_group_id_1, cFloor.trap_group_id_2, cFloor.trap_group_id_3, cFloor.trap_group_id_4, cFloor.trap_group_id_5, cFloor.trap_group_id_6, cFloor.trap_group_id_7);
				uint[] aunItem = NonZero(cFloor.item_group_id_1, cFloor.item_group_id_2, cFloor.item_group_id_3, cFloor.item_group_id_4, cFloor.item_group_id_5, cFloor.item_group_id_6, cFloor.item_group_id_7);
				uint[] aunHeal = NonZero(cFloor.heal_group_id_1, cFloor.heal_group_id_2, cFloor.heal_group_id_3, cFloor.heal_group_id_4, cFloor.heal_group_id_5, cFloor.heal_group_id_6, cFloor.heal_group_id_7);

				// 並べるイベント: カテゴリパターンの数 (残りは空マス)
				MasterDataCategoryPattern cCate = Array.Find(M.CategoryPattern, c => c.fix_id == cFloor.pattern_category);
				int[] anCount = (cCate != null) ? new int[] { cCate.cate0, cCate.cate1, cCate.cate2, cCate.cate3, cCate.cate4, cCate.cate5 } : (int[])CATEGORY_DEFAULT.Clone();
				if (aunEnemy.Length == 0) { anCount[2] = 0; }
				if (aunTrap.Length == 0) { anCount[3] = 0; }
				if (aunItem.Length == 0) { anCount[1] = 0; }
				if (aunHeal.Length == 0) { anCount[5] = 0; }
				anCount[4] = Math.Max(1, anCount[4]);
				List<int> cEvents = new List<int>();
				for (int e = 1; e < anCount.Length; e++) { for (int n = 0; n < anCount[e]; n++) { cEvents.Add(e + 1); } }
				while (cEvents.Count > CELL_PER_FLOOR - 1) { cEvents.RemoveAt(0); }
				while (cEvents.Count < CELL_PER_FLOOR - 1) { cEvents.Add((int)InGameDefine.EEVENT.NON); }
				for (int i = cEvents.Count - 1; i > 0; i--) { int j = m_Rand.Next(i + 1); int t = cEvents[i]; cEvents[i] = cEvents[j]; cEvents[j] = t; }
				cEvents.Insert(CELL_START, (int)InGameDefine.EEVENT.NON);

				// アイテムの見た目の段階: 期待値パターン (level1..7 の重み)、無ければ 1..7 を均等に
				MasterDataExpectPattern cExpect = Array.Find(M.ExpectPattern, c => c.fix_id == cFloor.pattern_expect);
				int[] anExpect = (cExpect != null) ? new int[] { cExpect.level1, cExpect.level2, cExpect.level3, cExpect.level4, cExpect.level5, cExpect.level6, cExpect.level7 } : new int[] { 1, 1, 1, 1, 1, 1, 1 };

				PacketStructQuestBuildPanelDetail[] acDetail = new PacketStructQuestBuildPanelDetail[CELL_PER_FLOOR];
				for (int i = 0; i < CELL_PER_FLOOR; i++)
				{
					PacketStructQuestBuildPanelDetail c = new PacketStructQuestBuildPanelDetail { unique_id = ++m_Unique, type = cEvents[i] };
					switch ((InGameDefine.EEVENT)c.type)
					{
						case InGameDefine.EEVENT.BATTLE:
							c.type_unique = AddBattle(aunEnemy[m_Rand.Next(aunEnemy.Length)], nFloor, 0);
							if (c.type_unique == 0) { c.type = (int)InGameDefine.EEVENT.NON; break; }
							c.star = FieldCell.CELL_DISPLAY_EXPECT_5;
							c.risk = (Battle.Find(b => b.unique_id == c.type_unique).enemy_list.Length >= 3) ? 3 : 2;
							break;
						case InGameDefine.EEVENT.TRAP:
							uint unTrap = PickPanel(aunTrap);
							if (M.GetPanel(unTrap) == null) { c.type = (int)InGameDefine.EEVENT.NON; break; }
							PacketStructQuestBuildTrap cTrap = new PacketStructQuestBuildTrap { unique_id = ++m_Unique, trap_id = unTrap };
							Trap.Add(cTrap);
							c.type_unique = cTrap.unique_id;
							int nEffect = M.GetPanel(unTrap).effective_type;
							c.star = (nEffect == MasterDataDefineLabel.EffectiveType.POISON) ? FieldCell.CELL_DISPLAY_EXPECT_2
								: (nEffect == MasterDataDefineLabel.EffectiveType.DAMAGE_MOVE) ? FieldCell.CELL_DISPLAY_EXPECT_6 : FieldCell.CELL_DISPLAY_EXPECT_3;
							c.risk = 1;
							break;
						case InGameDefine.EEVENT.ITEM:
						case InGameDefine.EEVENT.HEAL:
							c.type_unique = AddItem(PickPanel(c.type == (int)InGameDefine.EEVENT.ITEM ? aunItem : aunHeal));
							if (c.type_unique == 0) { c.type = (int)InGameDefine.EEVENT.NON; break; }
							c.star = (c.type == (int)InGameDefine.EEVENT.HEAL) ? FieldCell.CELL_DISPLAY_HEART : PickWeight(anExpect) + MasterDataDefineLabel.CellType.CELLTYE_LEVEL_LOW;
							break;
						case InGameDefine.EEVENT.KEY:
							c.star = FieldCell.CELL_DISPLAY_QUESTION;
							break;
					}
					acDetail[i] = c;
				}
				Panel.Add(new PacketStructQuestBuildPanel { panel_detail = acDetail });

				uint unBossGroup = cFloor.boss_group_id;
				MasterDataGuerrillaBoss cGuerrilla = Array.Find(M.GuerrillaBoss, g => g.quest_id == m_Quest.fix_id && g.active == 2 && m_Api.InTiming(g.timing_start, g.timing_end) && m_Rand.Next(100) < g.enemy_rate);
				if (cGuerrilla != null && unBossGroup != 0) { unBossGroup = cGuerrilla.enemy_group_id; }
				Boss.Add((unBossGroup != 0) ? AddBattle(unBossGroup, nFloor, 0) : 0);
			}

			int PickWeight(int[] anWeight)
			{
				int nTotal = 0;
				foreach (int n in anWeight) { nTotal += Math.Max(0, n); }
				if (nTotal == 0) { return 0; }
				int nHit = m_Rand.Next(nTotal);
				for (int i = 0; i < anWeight.Length; i++)
				{
					if (nHit < Math.Max(0, anWeight[i])) { return i; }
					nHit -= Math.Max(0, anWeight[i]);
				}
				return 0;
			}
		}

		//----------------------------------------------------------------
		// 進行中クエスト
		//----------------------------------------------------------------
		QuestOrder NeedOrder(StandInUser cUser, uint unQuestID)
		{
			Check(cUser.Quest != null, API_CODE.API_CODE_QUEST_RESULT_ORDER_NONE);
			Check(unQuestID == 0 || cUser.Quest.QuestID == unQuestID, API_CODE.API_CODE_QUEST_RESULT_ORDER_ERR);
			return cUser.Quest;
		}

		object QuestOrderGet(SendQuestOrderGet cSend)
		{
			StandInUser cUser = Need();
			RecvQuestOrderGetValue cValue = new RecvQuestOrderGetValue();
			if (cUser.Quest != null)
			{
				cValue.quest_id = cUser.Quest.QuestID;
				cValue.continue_ct = cUser.Quest.ContinueCt;
				cValue.reset_ct = cUser.Quest.ResetCt;
				if (cSend.detail_flag != 0) { cValue.quest = cUser.Quest.Build; }
			}
			return new RecvQuestOrderGet { result = cValue };
		}

		object QuestRetire(SendQuestRetire cSend)
		{
			StandInUser cUser = Need();
			NeedOrder(cUser, cSend.quest_id);
			cUser.Quest = null;
			return new RecvQuestRetire { result = new RecvQuestRetireValue() };
		}

		/// <summary>A paid continue after a game over: the client sends its count of this continue (1 for the first), one past the server's; it costs stones.</summary>
		object QuestContinue(SendQuestContinue cSend)
		{
			StandInUser cUser = Need();
			QuestOrder cOrder = NeedOrder(cUser, 0);
			Check(M.GetQuest(cOrder.QuestID).enable_continue != 0, API_CODE.API_CODE_QUEST_CONTINUE_ERROR);
			Check(cSend.continue_ct == cOrder.ContinueCt + 1, API_CODE.API_CODE_QUEST_INGAME_CONTINUE_CT_ERR);
			UseStone(cUser.Player, (uint)M.ServerInt("continue_stone"));
			cOrder.ContinueCt = cSend.continue_ct;
			return new RecvQuestContinue { result = new RecvQuestContinueValue { quest = cOrder.Build } };
		}

		/// <summary>A paid floor reset: the client sends its count of this reset (1 for the first), one past the server's; it costs stones.</summary>
		object QuestReset(SendQuestReset cSend)
		{
			StandInUser cUser = Need();
			QuestOrder cOrder = NeedOrder(cUser, 0);
			Check(M.GetQuest(cOrder.QuestID).enable_retry != 0, API_CODE.API_CODE_QUEST_RETRY_ERROR);
			Check(cSend.reset_ct == cOrder.ResetCt + 1, API_CODE.API_CODE_QUEST_INGAME_RESET_CT_ERR);
			Check(cSend.floor >= 0 && cSend.floor < cOrder.Build.panel.Length, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
			UseStone(cUser.Player, (uint)M.ServerInt("reset_stone"));
			cOrder.ResetCt = cSend.reset_ct;
			return new RecvQuestReset { result = new RecvQuestResetValue { quest = cOrder.Build } };
		}

		//----------------------------------------------------------------
		// クリア
		//----------------------------------------------------------------
		class ClearResult
		{
			public RecvQuestClearValue Value;
			public RecvEvolQuestClearValue EvolValue;
		}

		/// <summary>
		/// The quest in progress is cleared. Exp is the quest's (area amend and beginner boost applied); money is what
		/// the client counted, up to what the build could give (clear money, money panels opened, enemies' money, with
		/// the amends; the quest's limit_money); units are the client's drops that are drops of the build;
		/// the first clear adds clear_stone and clear_unit. The client's own exp count is not needed.
		/// </summary>
		ClearResult QuestClear(bool bEvol, uint unQuestID, uint unGetMoney, PacketStructUnitGet[] acGetUnit, PacketStructQuestResult cResultPanel)
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			QuestOrder cOrder = NeedOrder(cUser, unQuestID);
			Check(cOrder.Evol == bEvol, API_CODE.API_CODE_QUEST_RESULT_ORDER_ERR);
			MasterDataQuest cQuest = M.GetQuest(cOrder.QuestID);
			PacketStructQuestBuild cBuild = cOrder.Build;

			// 進化クエストは、クリア時にもう一度素材を確かめてから進化させる
			PacketStructUnit cEvolBase = null;
			List<PacketStructUnit> cEvolParts = null;
			MasterDataParamCharaEvol cEvol = null;
			if (bEvol)
			{
				cEvolBase = OwnUnit(cUser, cOrder.EvolSend.unique_id_base);
				cEvolParts = Materials(cUser, cEvolBase.unique_id, cOrder.EvolSend.unique_id_parts, API_CODE.API_CODE_LINKSYSTEM_EVOL_ERROR);
				cEvol = CheckEvol(cUser, cEvolBase, cEvolParts, cOrder.EvolSend.blend_pattern, cOrder.EvolSend.blend_unit_id, cOrder.Boost);
			}

			int nExpRate = 100, nCoinRate = 100;
			foreach (MasterDataAreaAmend c in M.AreaAmend)
			{
				if (c.area_id != cQuest.area_id || c.active != 2 || !InTiming(c.timing_start, c.timing_end)) { continue; }
				if (c.amend == (int)AREA_AMEND_TYPE.EXP) { nExpRate = c.amend_value; }
				if (c.amend == (int)AREA_AMEND_TYPE.MONEY) { nCoinRate = c.amend_value; }
			}
			if (cOrder.Boost != null) { nExpRate = nExpRate * cOrder.Boost.boost_exp / 100; nCoinRate = nCoinRate * cOrder.Boost.boost_money / 100; }
			uint unExp = Boosted((uint)Math.Max(0, cQuest.clear_exp), nExpRate);
			if (cQuest.limit_exp != 0) { unExp = Math.Min(unExp, cQuest.limit_exp); }

			HashSet<int> cOpened = new HashSet<int>((cResultPanel != null && cResultPanel.panel_unique != null) ? cResultPanel.panel_unique : new int[0]);
			ulong unMoneyMax = Boosted((uint)Math.Max(0, cQuest.clear_money), nCoinRate);
			uint unTicket = 0;
			foreach (PacketStructQuestBuildPanel cPanel in cBuild.panel)
			{
				foreach (PacketStructQuestBuildPanelDetail c in cPanel.panel_detail)
				{
					if (c.type == (int)InGameDefine.EEVENT.ITEM && cOpened.Contains(c.unique_id))
					{
						PacketStructQuestBuildItem cItem = Array.Find(cBuild.list_item, i => i.unique_id == c.type_unique);
						MasterDataParamPanel cPanelMaster = (cItem != null) ? M.GetPanel(cItem.item_id) : null;
						if (cPanelMaster == null) { continue; }
						if (cPanelMaster.effective_type == MasterDataDefineLabel.EffectiveType.TICKET) { unTicket += (uint)Math.Max(0, cItem.param_0); }
						else { unMoneyMax += (ulong)Math.Max(0, cItem.param_0); }
					}
				}
			}
			foreach (PacketStructQuestBuildBattle cBattle in cBuild.list_battle)
			{
				foreach (uint unEnemy in cBattle.enemy_list) { unMoneyMax += Boosted((uint)Math.Max(0, M.GetEnemy(unEnemy).acquire_money), nCoinRate); }
			}
			if (cQuest.limit_money != 0) { unMoneyMax = Math.Min(unMoneyMax, cQuest.limit_money); }
			uint unMoney = (uint)Math.Min(unGetMoney, unMoneyMax);

			// ドロップ: このクエストのドロップのうち、クライアントが手に入れたもの
			List<PacketStructQuestBuildDrop> cDrops = new List<PacketStructQuestBuildDrop>(cBuild.list_drop);
			List<long> cGot = new List<long>();
			foreach (PacketStructUnitGet cGet in acGetUnit ?? new PacketStructUnitGet[0])
			{
				PacketStructQuestBuildDrop cDrop = (cGet != null) ? cDrops.Find(d => d.unit_id == cGet.id) : null;
				if (cDrop == null) { continue; }
				cDrops.Remove(cDrop);
				cGot.Add(AddUnit(cUser, cDrop.unit_id, 1, (uint)cDrop.plus_pow, (uint)cDrop.plus_hp, 0).unique_id);
			}

			bool bFirst = !ChkFlag(cPlayer.flag_quest_clear, cQuest.fix_id);
			uint unStone = 0;
			long nClearUnit = 0;
			if (bFirst)
			{
				unStone = (uint)Math.Max(0, cQuest.clear_stone);
				AddStone(cPlayer, unStone, 0);
				if (cQuest.clear_unit != 0 && M.GetChara(cQuest.clear_unit) != null) { nClearUnit = AddUnit(cUser, cQuest.clear_unit, Math.Max(1, cQuest.clear_unit_lv), 0, 0, 0).unique_id; }
				AddFlag(ref cPlayer.flag_quest_clear, cQuest.fix_id);
			}
			AddMoney(cPlayer, unMoney);
			cPlayer.have_ticket += unTicket;
			AddExp(cUser, unExp);
			cUser.QuestClearCount++;
			UseHelper(cUser, (cOrder.HelperUserID != 0) ? m_State.FindUser(cOrder.HelperUserID) : null, cOrder.HelperPointOK);
			if (bEvol) { DoEvol(cUser, cEvolBase, cEvolParts, cEvol, cOrder.Boost); }
			cUser.Quest = null;

			ClearResult cResult = new ClearResult();
			if (bEvol)
			{
				cResult.EvolValue = new RecvEvolQuestClearValue { player = cPlayer, get_exp = unExp, get_money = unMoney, get_ticket = unTicket, get_stone = unStone, clear_unit = nClearUnit, get_unit = cGot.ToArray(), unit_unique = cEvolBase.unique_id };
			}
			else
			{
				cResult.Value = new RecvQuestClearValue { player = cPlayer, get_exp = unExp, get_money = unMoney, get_ticket = unTicket, get_stone = unStone, clear_unit = nClearUnit, get_unit = cGot.ToArray() };
			}
			return cResult;
		}
	}
}
