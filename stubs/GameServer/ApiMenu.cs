// Part of the game-server stand-in: the main menu's APIs (login pack and bonuses, friends and helpers, present box, achievements).
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LitJson;
	using ServerDataDefine;

	public partial class GameServerApi
	{
		//----------------------------------------------------------------
		// ログイン
		//----------------------------------------------------------------
		object LoginPack(SendLoginPack cSend)
		{
			StandInUser cUser = Need();
			RecvLoginPackValue cValue = new RecvLoginPackValue();
			if (cSend.get_login != 0) { cValue.result_login_param = LoginParam(); }
			if (cSend.get_friend != 0) { cValue.result_friend = new RecvFriendListGetValue { friend = FriendList() }; }
			if (cSend.get_helper != 0) { cValue.result_helper = new RecvQuestHelperGetValue { friend = HelperList(null) }; }
			if (cSend.get_present != 0) { cValue.result_present = new RecvPresentListGetValue { present = PresentList() }; }
			cValue.result_monthly = LoginMonthly(cUser);
			cValue.lunch_st = M.ServerInt("lunch_st");
			cValue.lunch_end = M.ServerInt("lunch_end");
			return new RecvLoginPack { result = cValue };
		}

		/// <summary>
		/// The day's login (once a server day): total and chain days, the bonuses of server.json "login_bonus"
		/// (bonus_type 0: on that total day, 1: on that day of the chain), the month's calendar presents,
		/// and what helping others earned since the last login.
		/// </summary>
		RecvLoginParamValue LoginParam()
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			RecvLoginParamValue cValue = new RecvLoginParamValue();
			List<PacketStructLoginBonus> cBonus = new List<PacketStructLoginBonus>();
			DateTime cToday = m_State.NowDate.Date;
			if (cUser.LastLoginDate != cToday)
			{
				cUser.LoginChain = (cUser.LastLoginDate == cToday.AddDays(-1)) ? cUser.LoginChain + 1 : 1;
				cUser.LoginTotal++;
				if (cUser.LastLoginDate.Year != cToday.Year || cUser.LastLoginDate.Month != cToday.Month) { cUser.LoginMonth.Clear(); }
				cUser.LastLoginDate = cToday;
				uint unDate = (uint)(cToday.Year * 10000 + cToday.Month * 100 + cToday.Day) * 100;	// YYYYMMDDHH
				cUser.LoginMonth.Add(unDate);

				int nChainMax = 0;
				foreach (JsonData c in M.Server["login_bonus"]) { if ((int)c["bonus_type"] == 1) { nChainMax = Math.Max(nChainMax, (int)c["day"]); } }
				foreach (JsonData c in M.Server["login_bonus"])
				{
					int nBonusType = (int)c["bonus_type"];
					bool bHit = (nBonusType == 0) ? (int)c["day"] == cUser.LoginTotal : (nChainMax > 0 && (int)c["day"] == (int)((cUser.LoginChain - 1) % nChainMax) + 1);
					if (!bHit) { continue; }
					PacketStructLoginBonus cGot = new PacketStructLoginBonus { type = (uint)(int)c["type"], value = (uint)(int)c["value"], bonus_type = nBonusType };
					GiveLoginBonus(cUser, cGot);
					cBonus.Add(cGot);
				}
				MasterDataLoginMonthlyConverted cDay = Array.Find(MonthlyList(), d => d.date == unDate);
				if (cDay != null) { SendPresentIDs(cUser, cDay.present_ids, cDay.message); }
			}
			cPlayer.have_friend_pt = Math.Min(cPlayer.have_friend_pt + cUser.HelpPoint, (uint)M.ServerInt("friend_pt_max"));
			cValue.login_total = cUser.LoginTotal;
			cValue.login_chain = cUser.LoginChain;
			cValue.login_bonus = cBonus.ToArray();
			cValue.friend_help_ct = cUser.HelpCount;
			cValue.friend_pt_get = cUser.HelpPoint;
			cValue.friend_pt_now = cPlayer.have_friend_pt;
			cUser.HelpCount = 0;
			cUser.HelpPoint = 0;
			return cValue;
		}

		void GiveLoginBonus(StandInUser cUser, PacketStructLoginBonus cBonus)
		{
			switch ((int)cBonus.type)
			{
				case MasterDataDefineLabel.LOGINBONUS_TYPE.MONEY:		GivePresent(cUser, (int)PRESENT_TYPE.PRESENT_TYPE_MONEY, cBonus.value, 0); break;
				case MasterDataDefineLabel.LOGINBONUS_TYPE.SKILLPOINT:	GivePresent(cUser, (int)PRESENT_TYPE.PRESENT_TYPE_FP, cBonus.value, 0); break;
				case MasterDataDefineLabel.LOGINBONUS_TYPE.CBCOIN1:		GivePresent(cUser, (int)PRESENT_TYPE.PRESENT_TYPE_STONE, cBonus.value, 0); break;
				case MasterDataDefineLabel.LOGINBONUS_TYPE.CBCOIN3:		GivePresent(cUser, (int)PRESENT_TYPE.PRESENT_TYPE_STONE_PAY, cBonus.value, 0); break;
				case MasterDataDefineLabel.LOGINBONUS_TYPE.CHARA:
					// A full unit box gets the unit as a present instead.
					if (cUser.Player.unit_list.Length < cUser.Player.total_unit) { AddUnit(cUser, cBonus.value, 1, 0, 0, 0); }
					else { SendPresent(cUser, (int)PRESENT_TYPE.PRESENT_TYPE_UNIT, cBonus.value, 1, null); }
					break;
			}
		}

		/// <summary>This month's calendar: the rows of login_monthly.json by their day of the month, dated in the current month.</summary>
		MasterDataLoginMonthlyConverted[] MonthlyList()
		{
			DateTime cToday = m_State.NowDate.Date;
			int nDays = DateTime.DaysInMonth(cToday.Year, cToday.Month);
			List<MasterDataLoginMonthlyConverted> cList = new List<MasterDataLoginMonthlyConverted>();
			foreach (MasterDataLoginMonthlyConverted c in M.LoginMonthly)
			{
				int nDay = (int)(c.date % 100);
				if (nDay < 1 || nDay > nDays) { continue; }
				cList.Add(new MasterDataLoginMonthlyConverted { date = (uint)(cToday.Year * 10000 + cToday.Month * 100 + nDay) * 100, message = c.message, present_ids = c.present_ids });
			}
			return cList.ToArray();
		}

		PacketStructLoginMonthly LoginMonthly(StandInUser cUser)
		{
			DateTime cToday = m_State.NowDate.Date;
			List<uint> cDays = cUser.LoginMonth.FindAll(d => d / 10000 == (uint)(cToday.Year * 100 + cToday.Month));
			MasterDataLoginMonthlyConverted[] acList = MonthlyList();
			if (cDays.Count == 0 || acList.Length == 0) { return null; }
			return new PacketStructLoginMonthly { monthly_list = acList, login_list = cDays.ToArray() };
		}

		//----------------------------------------------------------------
		// フレンド
		//----------------------------------------------------------------
		/// <summary>Another user as this user sees them (state from this user's side).</summary>
		PacketStructFriend FriendStruct(StandInUser cMe, StandInUser cOther)
		{
			FriendLink cLink;
			cMe.Friends.TryGetValue(cOther.UserID, out cLink);
			PacketStructFriend cFriend = new PacketStructFriend();
			cFriend.user_id = cOther.UserID;
			cFriend.user_name = cOther.Player.user.user_name;
			cFriend.user_rank = cOther.Player.rank;
			cFriend.friend_state = (uint)((cLink != null) ? cLink.State : FRIEND_STATE.FRIEND_STATE_UNRELATED);
			cFriend.friend_state_update = (cLink != null) ? cLink.Update : 0;
			cFriend.friend_point = (uint)M.ServerInt((cLink != null && cLink.State == FRIEND_STATE.FRIEND_STATE_SUCCESS) ? "helper_fp_friend" : "helper_fp_other");
			cFriend.last_play = cOther.LastPlay;
			PacketStructUnit cLeader = cOther.Leader;
			if (cLeader != null)
			{
				cFriend.unit = new PacketStructUnit();
				cFriend.unit.Copy(cLeader);
				PacketStructUnit cLink2 = (cLeader.link_info == (uint)LINK_INFO.LINK_INFO_SELF_LINK) ? cOther.FindUnit(cLeader.link_unique_id) : null;
				if (cLink2 != null) { cFriend.unit_link = new PacketStructUnit(); cFriend.unit_link.Copy(cLink2); }
			}
			return cFriend;
		}

		PacketStructFriend[] FriendList()
		{
			StandInUser cUser = Need();
			List<PacketStructFriend> cList = new List<PacketStructFriend>();
			foreach (KeyValuePair<uint, FriendLink> c in cUser.Friends)
			{
				StandInUser cOther = m_State.FindUser(c.Key);
				if (cOther != null) { cList.Add(FriendStruct(cUser, cOther)); }
			}
			return cList.ToArray();
		}

		/// <summary>Helpers for a quest: the other users (friends come in the friend list) with a leader; cMatch picks some.</summary>
		PacketStructFriend[] HelperList(Predicate<PacketStructUnit> cMatch)
		{
			StandInUser cUser = Need();
			List<PacketStructFriend> cList = new List<PacketStructFriend>();
			foreach (StandInUser cOther in m_State.Users.Concat(m_State.Helpers))
			{
				FriendLink cLink;
				if (cOther == cUser || cOther.Uuid == null || cOther.Leader == null) { continue; }
				if (cUser.Friends.TryGetValue(cOther.UserID, out cLink) && cLink.State == FRIEND_STATE.FRIEND_STATE_SUCCESS && cMatch == null) { continue; }
				if (cMatch != null && !cMatch(cOther.Leader)) { continue; }
				cList.Add(FriendStruct(cUser, cOther));
				if (cList.Count >= M.ServerInt("helper_max")) { break; }
			}
			return cList.ToArray();
		}

		uint CountFriends(StandInUser cUser)
		{
			return (uint)cUser.Friends.Count;
		}

		void SetLink(StandInUser cA, StandInUser cB, FRIEND_STATE eA, FRIEND_STATE eB)
		{
			cA.Friends[cB.UserID] = new FriendLink { State = eA, Update = Now };
			cB.Friends[cA.UserID] = new FriendLink { State = eB, Update = Now };
		}

		StandInUser OtherUser(StandInUser cUser, uint unUserID)
		{
			Check(unUserID != cUser.UserID, API_CODE.API_CODE_FRIEND_SELECT_ME);
			StandInUser cOther = m_State.FindUser(unUserID);
			Check(cOther != null && cOther.Uuid != null, API_CODE.API_CODE_FRIEND_SELECT_USER_NONE);
			return cOther;
		}

		PacketStructFriend[] FriendRequest(uint[] aunUserID)
		{
			StandInUser cUser = Need();
			foreach (uint unID in aunUserID ?? new uint[0])
			{
				StandInUser cOther = OtherUser(cUser, unID);
				FriendLink cLink;
				if (cUser.Friends.TryGetValue(unID, out cLink))
				{
					Check(cLink.State != FRIEND_STATE.FRIEND_STATE_SUCCESS, API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_FRIEND);
					Check(cLink.State != FRIEND_STATE.FRIEND_STATE_WAIT_ME, API_CODE.API_CODE_FRIEND_REQUEST_RECEIVED);
					throw new ApiError(API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE);
				}
				Check(CountFriends(cUser) < cUser.Player.total_friend, API_CODE.API_CODE_FRIEND_REQUEST_FULL_ME);
				Check(CountFriends(cOther) < cOther.Player.total_friend, API_CODE.API_CODE_FRIEND_REQUEST_FULL_HIM);
				SetLink(cUser, cOther, FRIEND_STATE.FRIEND_STATE_WAIT_HIM, FRIEND_STATE.FRIEND_STATE_WAIT_ME);
			}
			return FriendList();
		}

		PacketStructFriend[] FriendConsent(uint[] aunUserID)
		{
			StandInUser cUser = Need();
			foreach (uint unID in aunUserID ?? new uint[0])
			{
				StandInUser cOther = OtherUser(cUser, unID);
				FriendLink cLink;
				Check(cUser.Friends.TryGetValue(unID, out cLink), API_CODE.API_CODE_FRIEND_REQUEST_CANCELED);
				Check(cLink.State == FRIEND_STATE.FRIEND_STATE_WAIT_ME, API_CODE.API_CODE_FRIEND_SELECT_NOT);
				SetLink(cUser, cOther, FRIEND_STATE.FRIEND_STATE_SUCCESS, FRIEND_STATE.FRIEND_STATE_SUCCESS);
			}
			return FriendList();
		}

		/// <summary>Refusing a request, cancelling one's own request and ending a friendship all remove the link on both sides.</summary>
		PacketStructFriend[] FriendRefusal(uint[] aunUserID)
		{
			StandInUser cUser = Need();
			foreach (uint unID in aunUserID ?? new uint[0])
			{
				StandInUser cOther = OtherUser(cUser, unID);
				Check(cUser.Friends.ContainsKey(unID), API_CODE.API_CODE_FRIEND_SELECT_NOT);
				cUser.Friends.Remove(unID);
				cOther.Friends.Remove(cUser.UserID);
			}
			return FriendList();
		}

		PacketStructFriend FriendSearch(uint unUserID)
		{
			StandInUser cUser = Need();
			Check(unUserID != cUser.UserID, API_CODE.API_CODE_FRIEND_SELECT_ME);
			StandInUser cOther = m_State.FindUser(unUserID);
			Check(cOther != null && cOther.Uuid != null, API_CODE.API_CODE_FRIEND_SEARCH_NONE);
			return FriendStruct(cUser, cOther);
		}

		//----------------------------------------------------------------
		// プレゼント
		//----------------------------------------------------------------
		PacketStructPresent[] PresentList()
		{
			StandInUser cUser = Need();
			ulong unLife = (ulong)M.ServerInt("present_days") * 86400;
			cUser.Presents.RemoveAll(p => p.delete_timing == (long)PRESENT_TIMESTAMP_LIFETIME.CLIENT_LIFETIME30 && p.send_timing + unLife <= Now);
			return cUser.Presents.ToArray();
		}

		object PresentOpen(SendPresentOpen cSend)
		{
			StandInUser cUser = Need();
			PresentList();
			List<long> cUnits = new List<long>();
			foreach (long nSerial in cSend.present_serial_id ?? new long[0])
			{
				PacketStructPresent cPresent = cUser.Presents.Find(p => p.serial_id == nSerial);
				Check(cPresent != null, API_CODE.API_CODE_PRESENT_SERIAL_ERR);
				if (cPresent.present_type == (uint)PRESENT_TYPE.PRESENT_TYPE_UNIT)
				{
					// Units wait in the box while the unit box is full.
					if (cUser.Player.unit_list.Length >= cUser.Player.total_unit) { Check(cUnits.Count > 0 || cSend.present_serial_id.Length > 1, API_CODE.API_CODE_PRESENT_OPEN_NG); continue; }
				}
				PacketStructUnit cUnit = GivePresent(cUser, (int)cPresent.present_type, cPresent.present_value0, cPresent.present_value1);
				if (cUnit != null) { cUnits.Add(cUnit.unique_id); }
				cUser.Presents.Remove(cPresent);
			}
			return new RecvPresentOpen { result = new RecvPresentOpenValue { player = cUser.Player, unit_unique_id = cUnits.ToArray(), present = cUser.Presents.ToArray() } };
		}

		/// <summary>The thank-you for reviewing the app: once, stones into the present box.</summary>
		PacketStructPlayer ReviewPresent()
		{
			StandInUser cUser = Need();
			Check(!cUser.Reviewed, API_CODE.API_CODE_REVIEW_ALREADY);
			cUser.Reviewed = true;
			SendPresent(cUser, (int)PRESENT_TYPE.PRESENT_TYPE_STONE, (uint)M.ServerInt("review_stone"), 0, null);
			return cUser.Player;
		}

		//----------------------------------------------------------------
		// アチーブメント
		//----------------------------------------------------------------
		static void AddViewed(StandInUser cUser, uint[] aunViewed)
		{
			if (aunViewed != null) { foreach (uint un in aunViewed) { cUser.AchievementViewed.Add(un); } }
		}

		/// <summary>How far the user is: quests cleared (type 13; one quest when quest_id is set), kinds of units got (type 14), else rank.</summary>
		uint AchievementCounter(StandInUser cUser, MasterDataAchievementConverted c)
		{
			switch ((ACHIEVEMENT_TYPE)c.achievement_type)
			{
				case ACHIEVEMENT_TYPE.ACHIEVEMENT_TYPE13:
					return (c.quest_id != 0) ? (ChkFlag(cUser.Player.flag_quest_clear, c.quest_id) ? 1u : 0u) : cUser.QuestClearCount;
				case ACHIEVEMENT_TYPE.ACHIEVEMENT_TYPE14:
					uint unCount = 0;
					foreach (byte b in cUser.Player.flag_unit_get) { for (int i = 0; i < 8; i++) { if ((b & (1 << i)) != 0) { unCount++; } } }
					return unCount;
			}
			return cUser.Player.rank;
		}

		bool AchievementActive(MasterDataAchievementConverted c)
		{
			return InTiming(c.timing_start, c.timing_end);
		}

		MasterDataAchievementConverted AchievementRow(StandInUser cUser, MasterDataAchievementConverted c)
		{
			MasterDataAchievementConverted cRow = JsonMapper.ToObject<MasterDataAchievementConverted>(JsonMapper.ToJson(c));
			uint unNeed = Math.Max(1u, (c.achievement_type == 18 || c.achievement_type == 19) ? c.achievement_param_1 : c.achievement_param_2);	// the count the detail dialog counts down to
			cRow.counter = Math.Min(AchievementCounter(cUser, c), unNeed);
			ACHIEVEMENT_STATE eState = ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T0_E0_S0;
			if (cUser.AchievementOpened.Contains(c.fix_id)) { eState = ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S1; }
			else if (cRow.counter >= unNeed) { eState = cUser.AchievementViewed.Contains(c.fix_id) ? ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0 : ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0; }
			cRow.server_state = (uint)eState;
			return cRow;
		}

		/// <summary>The achievements in effect with this user's state; nCategory -1 is every category.</summary>
		MasterDataAchievementConverted[] AchievementRows(StandInUser cUser, int nCategory)
		{
			List<MasterDataAchievementConverted> cList = new List<MasterDataAchievementConverted>();
			foreach (MasterDataAchievementConverted c in M.Achievement)
			{
				if ((nCategory < 0 || c.category == nCategory) && AchievementActive(c)) { cList.Add(AchievementRow(cUser, c)); }
			}
			return cList.ToArray();
		}

		/// <summary>One page (1-based, server.json achievement_page rows) of a category; sort 0: by id, else rewards to collect first, then achieved, open, collected.</summary>
		object MasterDataGetAchievement(SendGetMasterDataAchievement cSend)
		{
			StandInUser cUser = Need();
			AddViewed(cUser, cSend.achievement_viewed);
			List<MasterDataAchievementConverted> cRows = new List<MasterDataAchievementConverted>(AchievementRows(cUser, (int)cSend.achievement_cate));
			int[] anRank = { 4, 2, 1, 0, 3 };		// by server_state + 1: 報酬未受取, 達成未見, 未達成, 受取済み
			cRows.Sort((a, b) =>
			{
				int n = (cSend.achievement_sort_type == 0) ? 0 : anRank[a.server_state + 1] - anRank[b.server_state + 1];
				return (n != 0) ? n : a.fix_id.CompareTo(b.fix_id);
			});
			int nPage = M.ServerInt("achievement_page");
			int nStart = (int)Math.Max(0, (long)cSend.achievement_page_no - 1) * nPage;
			RecvMasterDataAchievementValue cValue = new RecvMasterDataAchievementValue();
			cValue.master_array_achievement = (nStart < cRows.Count) ? cRows.GetRange(nStart, Math.Min(nPage, cRows.Count - nStart)).ToArray() : new MasterDataAchievementConverted[0];
			cValue.achievement_all_num = (uint)cRows.Count;
			cValue.achievement_clear_num = (uint)cRows.FindAll(r => r.server_state != (int)ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T0_E0_S0).Count;
			return new RecvMasterDataAchievement { result = cValue };
		}

		/// <summary>Collects achieved rewards: their presents go to the present box.</summary>
		object AchievementOpen(SendOpenAchievement cSend)
		{
			StandInUser cUser = Need();
			AddViewed(cUser, cSend.achievement_viewed);
			List<uint> cOpened = new List<uint>();
			foreach (uint unID in cSend.achievement_open ?? new uint[0])
			{
				MasterDataAchievementConverted c = Array.Find(M.Achievement, a => a.fix_id == unID);
				if (c == null || !AchievementActive(c)) { continue; }
				ACHIEVEMENT_STATE eState = (ACHIEVEMENT_STATE)AchievementRow(cUser, c).server_state;
				if (eState != ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E0_S0 && eState != ACHIEVEMENT_STATE.ACHIEVEMENT_STATE_S1_T1_E1_S0) { continue; }
				Check(cUser.Presents.Count + (c.present_ids ?? new uint[0]).Length <= M.ServerInt("present_max"), cOpened.Count == 0 ? API_CODE.API_CODE_ACHIEVEMENT_REWARD_MAX_ALL : API_CODE.API_CODE_ACHIEVEMENT_REWARD_MAX);
				SendPresentIDs(cUser, c.present_ids, c.draw_msg);
				cUser.AchievementOpened.Add(unID);
				cOpened.Add(unID);
			}
			return new RecvOpenAchievement { result = new RecvOpenAchievementValue { player = cUser.Player, achievement_opened = cOpened.ToArray() } };
		}
	}
}
