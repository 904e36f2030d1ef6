// Part of the game-server stand-in: the unit APIs (party, sale, build-up, evolve, link) and the gacha.
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using ServerDataDefine;

	public partial class GameServerApi
	{
		const int PLUS_MAX = 99;			// 追加攻撃力・追加HPの上限 (合成画面と同じ)
		const int BLEND_PARTS_MAX = 6;		// 合成素材の枠数
		const int SALE_MAX = 10;			// 一度に売れる数

		//----------------------------------------------------------------
		// パーティ
		//----------------------------------------------------------------
		object UnitPartyAssign(SendUnitPartyAssign cSend)
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			Check(cSend.party_assign != null && cSend.party_assign.Length == cPlayer.unit_party_assign.Length, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
			Check(cSend.party_current >= 0 && cSend.party_current < cSend.party_assign.Length, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
			foreach (PacketStructPartyAssign c in cSend.party_assign)
			{
				Check(c != null, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
				long[] anUnit = { c.unit0_unique_id, c.unit1_unique_id, c.unit2_unique_id, c.unit3_unique_id };
				int nCost = 0;
				for (int i = 0; i < anUnit.Length; i++)
				{
					if (anUnit[i] == 0) { continue; }
					PacketStructUnit cUnit = OwnUnit(cUser, anUnit[i]);
					Check(cUnit.link_info != (uint)LINK_INFO.LINK_INFO_ASSIST, API_CODE.API_CODE_LINKSYSTEM_FORMUNIT_ERROR);
					nCost += M.GetChara(cUnit.id).party_cost;
					Check(Array.IndexOf(anUnit, anUnit[i]) == i, API_CODE.API_CODE_WIDE_API_UNIT_SAME);
				}
				Check(nCost <= cPlayer.total_party, API_CODE.API_CODE_QUEST_START_OVER_PARTY_COST);
			}
			cPlayer.unit_party_assign = cSend.party_assign;
			cPlayer.unit_party_current = cSend.party_current;
			return new RecvUnitPartyAssign { result = new RecvUnitPartyAssignValue { player = cPlayer } };
		}

		//----------------------------------------------------------------
		// 売却: 1体につき CharaUtil の売却額 + 追加値1につき 10000 (売却画面と同じ計算)
		//----------------------------------------------------------------
		object UnitSale(SendUnitSale cSend)
		{
			StandInUser cUser = Need();
			long[] anSale = cSend.unit_unique_id ?? new long[0];
			Check(anSale.Length > 0 && anSale.Length <= SALE_MAX, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
			ulong unMoney = 0;
			for (int i = 0; i < anSale.Length; i++)
			{
				PacketStructUnit cUnit = OwnUnit(cUser, anSale[i]);
				Check(Array.IndexOf(anSale, anSale[i]) == i, API_CODE.API_CODE_WIDE_API_UNIT_SAME);
				Check(!InParty(cUser, cUnit.unique_id), API_CODE.API_CODE_WIDE_API_UNIT_PARTY_ASSIGNED);
				Check(cUnit.link_info == (uint)LINK_INFO.LINK_INFO_NONE, API_CODE.API_CODE_LINKSYSTEM_SALE_ERROR);
				unMoney += (ulong)Status(M.GetChara(cUnit.id), (int)cUnit.level, STATUS_SALE) + (cUnit.add_pow + cUnit.add_hp) * 10000UL;
			}
			Check(cUser.Player.have_money + unMoney <= (ulong)M.ServerInt("money_max"), API_CODE.API_CODE_SALE_COIN_MAX);
			RemoveUnits(cUser, anSale);
			AddMoney(cUser.Player, (uint)unMoney);
			return new RecvUnitSale { result = new RecvUnitSaleValue { player = cUser.Player } };
		}

		/// <summary>Material units: owned, not the base, each once, in no party and in no link.</summary>
		List<PacketStructUnit> Materials(StandInUser cUser, long nBase, long[] anParts, API_CODE eLinked)
		{
			List<PacketStructUnit> cParts = new List<PacketStructUnit>();
			foreach (long nPart in anParts ?? new long[0])
			{
				PacketStructUnit cPart = OwnUnit(cUser, nPart);
				Check(nPart != nBase && !cParts.Contains(cPart), API_CODE.API_CODE_WIDE_API_UNIT_SAME);
				Check(!InParty(cUser, nPart), API_CODE.API_CODE_WIDE_API_UNIT_PARTY_ASSIGNED);
				Check(cPart.link_info == (uint)LINK_INFO.LINK_INFO_NONE, eLinked);
				cParts.Add(cPart);
			}
			return cParts;
		}

		/// <summary>Sets exp (capped at the level cap's) and the level it reaches.</summary>
		static void SetUnitExp(PacketStructUnit cUnit, MasterDataParamChara cChara, long nExp)
		{
			long nMax = UnitExpAt(cChara, cChara.level_max);
			cUnit.exp = (uint)Math.Max(0, Math.Min(nExp, nMax));
			cUnit.level = (uint)Math.Max(cChara.level_min, Math.Min(cChara.level_max, LevelFromExp(cChara, (int)cUnit.exp)));
		}

		//----------------------------------------------------------------
		// 強化合成
		//----------------------------------------------------------------
		/// <summary>
		/// Build-up as the build-up page shows it: each material gives CharaUtil's BASE_MP exp (x1.5 when its element
		/// is the base's), the helper adds 0.25 for the same element and 0.25 for a shared kind, the roll
		/// (BUILDUP_TYPE) gives x1.00 / x1.25 / x1.50; plus values add up to 99; a material with the base's
		/// limit-break skill raises its level; it costs base level x 100 per material.
		/// </summary>
		object UnitBlendBuildUp(SendUnitBlendBuildUp cSend)
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			PacketStructUnit cBase = OwnUnit(cUser, cSend.unique_id_base);
			MasterDataParamChara cBaseChara = M.GetChara(cBase.id);
			List<PacketStructUnit> cParts = Materials(cUser, cBase.unique_id, cSend.unique_id_parts, API_CODE.API_CODE_LINKSYSTEM_COMPOSE_ERROR);
			Check(cParts.Count > 0 && cParts.Count <= BLEND_PARTS_MAX, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
			StandInUser cHelper = (cSend.helper_user_id != 0) ? m_State.FindUser(cSend.helper_user_id) : null;
			Check(cSend.helper_user_id != cUser.UserID, API_CODE.API_CODE_QUEST_START_HELPER_ME);

			MasterDataBeginnerBoost cBoost = BeginnerBoost(cUser, cSend.beginner_boost_id);
			uint unMoney = (uint)(cBase.level * 100 * cParts.Count);
			UseMoney(cPlayer, BuildMoney(unMoney, cBoost));

			float fBonus = 1.0f;
			MasterDataParamChara cHelperChara = (cSend.helper_unit != null) ? M.GetChara(cSend.helper_unit.id) : null;
			if (cHelperChara != null)
			{
				if (cHelperChara.element == cBaseChara.element) { fBonus += 0.25f; }
				int[] anBase = { cBaseChara.kind, cBaseChara.sub_kind };
				int[] anHelp = { cHelperChara.kind, cHelperChara.sub_kind };
				bool bKind = false;
				foreach (int a in anBase) { foreach (int b in anHelp) { if (a != 0 && a == b) { bKind = true; } } }
				if (bKind) { fBonus += 0.25f; }
			}
			int nExp = 0;
			uint unLimitBreak = cBase.limitbreak_lv;
			MasterDataSkillLimitBreak cLB = M.GetSkillLimitBreak(cBaseChara.skill_limitbreak);
			foreach (PacketStructUnit cPart in cParts)
			{
				MasterDataParamChara cPartChara = M.GetChara(cPart.id);
				int nPartExp = Status(cPartChara, (int)cPart.level, (int)GlobalDefine.UNIT_PARAM_TYPE.BASE_MP);
				if (cBaseChara.element != 0 && cBaseChara.element == cPartChara.element) { nPartExp = (int)(nPartExp * 1.5f); }
				nExp += nPartExp;
				cBase.add_hp = (uint)Math.Min(PLUS_MAX, cBase.add_hp + cPart.add_hp);
				cBase.add_pow = (uint)Math.Min(PLUS_MAX, cBase.add_pow + cPart.add_pow);
				if (cLB != null && cPartChara.skill_limitbreak == cBaseChara.skill_limitbreak) { unLimitBreak = (uint)Math.Min(cLB.level_max, (int)unLimitBreak + 1); }
			}
			nExp = (int)(nExp * fBonus);
			int nRoll = cUser.Rand.Next(100);
			BUILDUP_TYPE eType = (nRoll < M.ServerInt("buildup_rate_150")) ? BUILDUP_TYPE.BUILDUP_TYPE_RATE_1_50
				: (nRoll < M.ServerInt("buildup_rate_150") + M.ServerInt("buildup_rate_125")) ? BUILDUP_TYPE.BUILDUP_TYPE_RATE_1_25 : BUILDUP_TYPE.BUILDUP_TYPE_RATE_1_00;
			nExp = (int)(nExp * (eType == BUILDUP_TYPE.BUILDUP_TYPE_RATE_1_50 ? 1.5f : eType == BUILDUP_TYPE.BUILDUP_TYPE_RATE_1_25 ? 1.25f : 1.0f));
			SetUnitExp(cBase, cBaseChara, (long)cBase.exp + nExp);
			cBase.limitbreak_lv = unLimitBreak;
			RemoveUnits(cUser, cParts.ConvertAll(p => p.unique_id));
			UseHelper(cUser, cHelper, cSend.helper_point_ok != 0);

			RecvUnitBlendBuildUpValue cValue = new RecvUnitBlendBuildUpValue { player = cPlayer, blend_pattern = (uint)eType, blend_exp = (uint)nExp, blend_unit_unique = cBase.unique_id };
			return new RecvUnitBlendBuildUp { result = cValue };
		}

		/// <summary>Friend points for using a helper: the user gets them now, the helper at their next login.</summary>
		void UseHelper(StandInUser cUser, StandInUser cHelper, bool bPointOK)
		{
			if (cHelper == null || cHelper == cUser) { return; }
			FriendLink cLink;
			bool bFriend = cUser.Friends.TryGetValue(cHelper.UserID, out cLink) && cLink.State == FRIEND_STATE.FRIEND_STATE_SUCCESS;
			uint unPoint = (uint)M.ServerInt(bFriend ? "helper_fp_friend" : "helper_fp_other");
			if (bPointOK) { cUser.Player.have_friend_pt = Math.Min(cUser.Player.have_friend_pt + unPoint, (uint)M.ServerInt("friend_pt_max")); }
			cHelper.HelpCount++;
			cHelper.HelpPoint += unPoint;
		}

		/// <summary>The coins of a build-up, evolve or link: the price, with the beginner boost's build money when one is on.</summary>
		static uint BuildMoney(uint unMoney, MasterDataBeginnerBoost cBoost)
		{
			return (cBoost != null) ? Boosted(unMoney, cBoost.boost_build_money) : unMoney;
		}

		//----------------------------------------------------------------
		// 進化
		//----------------------------------------------------------------
		/// <summary>The evolution (MasterDataParamCharaEvol) of a base with these materials, checked: level cap reached, the master's parts, the money (beginner boost applied).</summary>
		MasterDataParamCharaEvol CheckEvol(StandInUser cUser, PacketStructUnit cBase, List<PacketStructUnit> cParts, uint unPattern, uint unAfter, MasterDataBeginnerBoost cBoost)
		{
			MasterDataParamCharaEvol cEvol = Array.Find(M.CharaEvol, e => e.fix_id == unPattern && e.active == 2);
			Check(cEvol != null && cEvol.unit_id_pre == cBase.id, API_CODE.API_CODE_EVOL_UNIT_AFTER_NONE);
			Check(unAfter == 0 || cEvol.unit_id_after == unAfter, API_CODE.API_CODE_EVOL_UNIT_AFTER_NONE);
			Check(M.GetChara(cEvol.unit_id_after) != null, API_CODE.API_CODE_EVOL_UNIT_AFTER_NONE);
			Check(cBase.level >= M.GetChara(cBase.id).level_max, API_CODE.API_CODE_EVOL_UNIT_LEVEL_SHORT);
			List<uint> cNeed = new List<uint>();
			foreach (uint un in new uint[] { cEvol.unit_id_parts1, cEvol.unit_id_parts2, cEvol.unit_id_parts3, cEvol.unit_id_parts4 }) { if (un != 0) { cNeed.Add(un); } }
			List<uint> cHave = cParts.ConvertAll(p => p.id);
			cNeed.Sort();
			cHave.Sort();
			Check(string.Join(",", cNeed) == string.Join(",", cHave), API_CODE.API_CODE_WIDE_API_UNIT_NONE);
			Check(cUser.Player.have_money >= BuildMoney(cEvol.money, cBoost), API_CODE.API_CODE_WIDE_API_SHORT_COIN);
			return cEvol;
		}

		/// <summary>Evolves the base into the evolution's unit (first level; plus values and skill level kept) and uses up the materials and money.</summary>
		void DoEvol(StandInUser cUser, PacketStructUnit cBase, List<PacketStructUnit> cParts, MasterDataParamCharaEvol cEvol, MasterDataBeginnerBoost cBoost)
		{
			MasterDataParamChara cAfter = M.GetChara(cEvol.unit_id_after);
			UseMoney(cUser.Player, BuildMoney(cEvol.money, cBoost));
			cBase.id = cAfter.fix_id;
			cBase.level = (uint)Math.Max(1, cAfter.level_min);
			cBase.exp = (uint)UnitExpAt(cAfter, (int)cBase.level);
			MasterDataSkillLimitBreak cLB = M.GetSkillLimitBreak(cAfter.skill_limitbreak);
			cBase.limitbreak_lv = (cLB != null) ? (uint)Math.Min(cLB.level_max, (int)cBase.limitbreak_lv) : 0;
			RemoveUnits(cUser, cParts.ConvertAll(p => p.unique_id));
			AddFlag(ref cUser.Player.flag_unit_get, cAfter.fix_id);
		}

		object UnitBlendEvol(SendUnitBlendEvol cSend)
		{
			StandInUser cUser = Need();
			PacketStructUnit cBase = OwnUnit(cUser, cSend.unique_id_base);
			long[] anParts = Array.ConvertAll(cSend.unique_id_parts ?? new uint[0], u => (long)u);
			List<PacketStructUnit> cParts = Materials(cUser, cBase.unique_id, anParts, API_CODE.API_CODE_LINKSYSTEM_EVOL_ERROR);
			MasterDataParamCharaEvol cEvol = CheckEvol(cUser, cBase, cParts, cSend.blend_pattern, cSend.blend_unit_id, null);
			Check(cEvol.quest_id == 0, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);		// 進化クエストのある進化はクエストで
			DoEvol(cUser, cBase, cParts, cEvol, null);
			return new RecvUnitBlendEvol { result = new RecvUnitBlendEvolValue { player = cUser.Player, unit_unique = cBase.unique_id } };
		}

		/// <summary>Helpers for an evolve quest: users whose leader meets the evolution's friend_elem / friend_kind / friend_level (0: any).</summary>
		object QuestHelperGetEvol(SendQuestHelperGetEvol cSend)
		{
			StandInUser cUser = Need();
			OwnUnit(cUser, cSend.blend_base_unique_id);
			MasterDataParamCharaEvol cEvol = Array.Find(M.CharaEvol, e => e.fix_id == cSend.blend_pattern);
			Check(cEvol != null, API_CODE.API_CODE_EVOL_UNIT_AFTER_NONE);
			PacketStructFriend[] acHelper = HelperList(u =>
			{
				MasterDataParamChara c = M.GetChara(u.id);
				return c != null && (cEvol.friend_elem == 0 || c.element == cEvol.friend_elem)
					&& (cEvol.friend_kind == 0 || c.kind == cEvol.friend_kind || c.sub_kind == cEvol.friend_kind) && u.level >= cEvol.friend_level;
			});
			return new RecvQuestHelperGetEvol { result = new RecvQuestHelperGetEvolValue { friend = acHelper } };
		}

		//----------------------------------------------------------------
		// リンク: 基のユニットの link_money と、リンク先の link_unit_id_parts。解除は基の link_del_*
		//----------------------------------------------------------------
		List<PacketStructUnit> LinkParts(StandInUser cUser, long nBase, long[] anParts, uint[] aunNeed)
		{
			List<PacketStructUnit> cParts = Materials(cUser, nBase, anParts, API_CODE.API_CODE_LINKSYSTEM_COMPOSE_ERROR);
			List<uint> cNeed = new List<uint>(Array.FindAll(aunNeed, u => u != 0));
			List<uint> cHave = cParts.ConvertAll(p => p.id);
			cNeed.Sort();
			cHave.Sort();
			Check(string.Join(",", cNeed) == string.Join(",", cHave), API_CODE.API_CODE_WIDE_API_UNIT_NONE);
			return cParts;
		}

		object UnitLinkCreate(SendUnitLinkCreate cSend)
		{
			StandInUser cUser = Need();
			PacketStructUnit cBase = OwnUnit(cUser, cSend.unique_id_base);
			PacketStructUnit cLink = OwnUnit(cUser, cSend.unique_id_link);
			Check(cBase != cLink, API_CODE.API_CODE_WIDE_API_UNIT_SAME);
			Check(cBase.link_info == (uint)LINK_INFO.LINK_INFO_NONE && cLink.link_info == (uint)LINK_INFO.LINK_INFO_NONE, API_CODE.API_CODE_LINKSYSTEM_COMPOSE_ERROR);
			Check(!InParty(cUser, cLink.unique_id), API_CODE.API_CODE_LINKSYSTEM_FORMUNIT_ERROR);
			MasterDataParamChara cBaseChara = M.GetChara(cBase.id);
			MasterDataParamChara cLinkChara = M.GetChara(cLink.id);
			Check(cLinkChara.link_enable != 0, API_CODE.API_CODE_LINKSYSTEM_UNIT_DISABLE_ERROR);
			List<PacketStructUnit> cParts = LinkParts(cUser, cBase.unique_id, cSend.unique_id_parts,
				new uint[] { cLinkChara.link_unit_id_parts1, cLinkChara.link_unit_id_parts2, cLinkChara.link_unit_id_parts3 });
			Check(!cParts.Exists(p => p == cLink), API_CODE.API_CODE_WIDE_API_UNIT_SAME);
			MasterDataBeginnerBoost cBoost = BeginnerBoost(cUser, cSend.beginner_boost_id);
			UseMoney(cUser.Player, BuildMoney(cBaseChara.link_money, cBoost));

			cBase.link_info = (uint)LINK_INFO.LINK_INFO_SELF_LINK;
			cBase.link_unique_id = cLink.unique_id;
			cBase.link_point = 0;
			cLink.link_info = (uint)LINK_INFO.LINK_INFO_ASSIST;
			cLink.link_unique_id = cBase.unique_id;
			RemoveUnits(cUser, cParts.ConvertAll(p => p.unique_id));
			return new RecvUnitLink { result = new RecvUnitLinkValue { player = cUser.Player } };
		}

		object UnitLinkDelete(SendUnitLinkDelete cSend)
		{
			StandInUser cUser = Need();
			PacketStructUnit cBase = OwnUnit(cUser, cSend.unique_id_base);
			Check(cBase.link_info == (uint)LINK_INFO.LINK_INFO_SELF_LINK, API_CODE.API_CODE_LINKSYSTEM_UNIT_DISABLE_ERROR);
			PacketStructUnit cLink = cUser.FindUnit(cBase.link_unique_id);
			MasterDataParamChara cBaseChara = M.GetChara(cBase.id);
			List<PacketStructUnit> cParts = LinkParts(cUser, cBase.unique_id, cSend.unique_id_parts,
				new uint[] { cBaseChara.link_del_unit_id_parts1, cBaseChara.link_del_unit_id_parts2, cBaseChara.link_del_unit_id_parts3 });
			MasterDataBeginnerBoost cBoost = BeginnerBoost(cUser, cSend.beginner_boost_id);
			UseMoney(cUser.Player, BuildMoney(cBaseChara.link_del_money, cBoost));

			foreach (PacketStructUnit c in new PacketStructUnit[] { cBase, cLink })
			{
				if (c == null) { continue; }
				c.link_info = (uint)LINK_INFO.LINK_INFO_NONE;
				c.link_unique_id = 0;
				c.link_point = 0;
			}
			RemoveUnits(cUser, cParts.ConvertAll(p => p.unique_id));
			return new RecvUnitLink { result = new RecvUnitLinkValue { player = cUser.Player } };
		}

		//----------------------------------------------------------------
		// ガチャ: 各回 gacha_assign の行を assign_rate の重みで選ぶ。外れ枠 (9 - 回数) も同じ行から
		//----------------------------------------------------------------
		object GachaPlay(SendGachaPlay cSend)
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			MasterDataGacha cGacha = Array.Find(M.Gacha, g => g.fix_id == cSend.gacha_id);
			Check(cGacha != null, API_CODE.API_CODE_GACHA_FIXID_ERROR);
			Check(EventActive(cGacha.event_id), API_CODE.API_CODE_GACHA_EVENT_OUTSIDE);
			List<MasterDataGachaAssign> cRows = new List<MasterDataGachaAssign>(Array.FindAll(M.GachaAssign, a => a.gacha_id == cGacha.fix_id && a.active == 2 && a.assign_rate > 0));
			Check(cRows.Count > 0, API_CODE.API_CODE_GACHA_STOP_STATUS_STOP);
			int nCount = (int)cSend.gacha_ct;
			bool bOnce = cGacha.type == 5 || cGacha.type == 6 || cSend.gacha_tutorial != 0;
			Check(nCount >= 1 && nCount <= SCRATCH_MAX && (!bOnce || nCount == 1), API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
			Check(cPlayer.unit_list.Length + nCount <= cPlayer.total_unit, API_CODE.API_CODE_QUEST_START_OVER_UNIT2);

			uint unPrice = cGacha.price * (uint)nCount;
			if (bOnce)
			{
				// 1日1回 (チュートリアルは一度だけ) の無料ガチャ
				string strKey = (cSend.gacha_tutorial != 0) ? "tutorial" : cGacha.fix_id + ":" + m_State.NowDate.ToString("yyyyMMdd");
				Check(!cUser.PaidOrders.Contains("gacha:" + strKey), API_CODE.API_CODE_GACHA_EVENT_ALREADY);
				cUser.PaidOrders.Add("gacha:" + strKey);
			}
			else if (cGacha.type == 1)
			{
				Check(cPlayer.have_friend_pt >= unPrice, API_CODE.API_CODE_WIDE_API_SHORT_FP);
				cPlayer.have_friend_pt -= unPrice;
			}
			else
			{
				UseStone(cPlayer, unPrice);
			}

			List<long> cGot = new List<long>();
			for (int i = 0; i < nCount; i++)
			{
				MasterDataGachaAssign c = Pick(cUser, cRows);
				cGot.Add(AddUnit(cUser, c.assign_chara_id, Math.Max(1, c.assign_level), c.plus_pow, c.plus_hp, 0).unique_id);
			}
			uint[] aunBlank = new uint[SCRATCH_MAX - nCount];
			for (int i = 0; i < aunBlank.Length; i++) { aunBlank[i] = Pick(cUser, cRows).assign_chara_id; }
			return new RecvGachaPlay { result = new RecvGachaPlayValue { player = cPlayer, unit_unique_id = cGot.ToArray(), blank_unit_id = aunBlank } };
		}

		const int SCRATCH_MAX = 9;			// スクラッチの枠数 (引いた数 + 外れ)

		static MasterDataGachaAssign Pick(StandInUser cUser, List<MasterDataGachaAssign> cRows)
		{
			long nTotal = 0;
			foreach (MasterDataGachaAssign c in cRows) { nTotal += c.assign_rate; }
			long nHit = (long)(cUser.Rand.NextDouble() * nTotal);
			foreach (MasterDataGachaAssign c in cRows)
			{
				if (nHit < c.assign_rate) { return c; }
				nHit -= c.assign_rate;
			}
			return cRows[cRows.Count - 1];
		}
	}
}
