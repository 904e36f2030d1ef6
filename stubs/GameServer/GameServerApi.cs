// Part of the game-server stand-in: reads an API request, finds its user by the header's ott, runs the API's handler and writes the reply packet (LitJson).
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using LitJson;
	using ServerDataDefine;

	/// <summary>A refusal: the reply carries only a header with this code.</summary>
	public class ApiError : Exception
	{
		public readonly API_CODE Code;
		public ApiError(API_CODE eCode) : base(eCode.ToString()) { Code = eCode; }
	}

	/// <summary>Any request's header: every Send packet has it first.</summary>
	public class SendHeaderChecker
	{
		public PacketStructHeaderSend header;
	}

	public partial class GameServerApi
	{
		readonly ServerState m_State;
		StandInUser m_User;				// 送信ヘッダの ott の利用者 (無ければ null)

		MasterTables M { get { return m_State.Master; } }
		ulong Now { get { return m_State.Now; } }

		public GameServerApi(ServerState cState)
		{
			m_State = cState;
			JsonMapper.RegisterImporter<long, ulong>(v => (ulong)v);		// the client's ServerDataManager reads the same way
			JsonData cHelpers = M.Server.ContainsKey("helpers") ? M.Server["helpers"] : null;
			for (int i = 0; cHelpers != null && i < cHelpers.Count; i++)
			{
				m_User = m_State.CreateUser("standin-helper-" + i, (string)cHelpers[i]["user_name"], null, cHelpers[i].ContainsKey("user_id") ? (uint)(int)cHelpers[i]["user_id"] : 0);
				m_State.Users.Remove(m_User);
				m_State.Helpers.Add(m_User);
				SelectDefParty((uint)(int)cHelpers[i]["party"], false);
			}
			m_User = null;
		}

		/// <summary>Answers one API request (the SERVER_API name and the JSON body); null for a name that is no API.</summary>
		public string Handle(string strApi, string strBody)
		{
			SERVER_API eApi;
			if (!strApi.StartsWith("SERVER_API_") || !Enum.TryParse(strApi, out eApi) || eApi == SERVER_API.SERVER_API_MAX) { return null; }

			lock (m_State.Lock)
			{
				PacketStructHeaderRecv cHeader = new PacketStructHeaderRecv();
				object cReply = null;
				try
				{
					PacketStructHeaderSend cSendHeader = Parse<SendHeaderChecker>(strBody).header;
					Check(cSendHeader != null, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST);
					cHeader.packet_unique_id = cSendHeader.packet_unique_id;
					Check(cSendHeader.api_version == (string)M.Server["api_version"], API_CODE.API_CODE_WIDE_ERROR_VERSION);
					m_User = m_State.FindByOtt(cSendHeader.ott);
					if (m_User != null) { TouchPlayer(m_User); }

					cReply = Dispatch(eApi, strBody);
					cHeader.code = (uint)API_CODE.API_CODE_SUCCESS;
				}
				catch (ApiError e)
				{
					cReply = null;
					cHeader.code = (uint)e.Code;
				}
				catch (Exception e)
				{
					// A fault of the stand-in itself (bad data file): the client treats it as a server error.
					Console.Error.WriteLine("GameServer: " + strApi + " failed: " + e);
					cReply = null;
					cHeader.code = (uint)API_CODE.API_CODE_WIDE_ERROR_SYSTEM;
				}
				cHeader.server_time = Now;
				cHeader.ott = (m_User != null) ? m_User.Ott : 0;
				m_User = null;

				if (cReply == null)
				{
					return JsonMapper.ToJson(new RecvHeaderChecker { header = cHeader });
				}
				cReply.GetType().GetField("header").SetValue(cReply, cHeader);
				return JsonMapper.ToJson(cReply);
			}
		}

		object Dispatch(SERVER_API eApi, string strBody)
		{
			switch (eApi)
			{
				case SERVER_API.SERVER_API_USER_CREATE:					return UserCreate(Parse<SendCreateUser>(strBody));
				case SERVER_API.SERVER_API_USER_AUTHENTICATION:			return UserAuthentication(Parse<SendUserAuthentication>(strBody));
				case SERVER_API.SERVER_API_USER_RENAME:					return UserRename(Parse<SendRenameUser>(strBody));
				case SERVER_API.SERVER_API_USER_SELECT_DEF_PARTY:		return new RecvSelectDefParty { result = new RecvSelectDefPartyValue { player = SelectDefParty(Parse<SendSelectDefParty>(strBody).select_party, false) } };
				case SERVER_API.SERVER_API_TUTORIAL_SKIP:				return new RecvSkipTutorial { result = new RecvSkipTutorialValue { player = SelectDefParty(Parse<SendSkipTutorial>(strBody).select_party, true) } };
				case SERVER_API.SERVER_API_USER_RENEW:					return UserRenew(Parse<SendRenewUser>(strBody));
				case SERVER_API.SERVER_API_USER_RENEW_CHECK:			return UserRenewCheck(Parse<SendCheckRenewUser>(strBody));
				case SERVER_API.SERVER_API_MASTER_HASH_GET:				return MasterHashGet(Parse<SendGetMasterHash>(strBody));
				case SERVER_API.SERVER_API_MASTER_DATA_GET_ALL:			return MasterDataGetAll(Parse<SendGetMasterDataAll>(strBody));
				case SERVER_API.SERVER_API_MASTER_DATA_GET_ACHIEVEMENT:	return MasterDataGetAchievement(Parse<SendGetMasterDataAchievement>(strBody));
				case SERVER_API.SERVER_API_GET_LOGIN_PACK:				return LoginPack(Parse<SendLoginPack>(strBody));
				case SERVER_API.SERVER_API_GET_LOGIN_PARAM:				Parse<SendLoginParam>(strBody); return new RecvLoginParam { result = LoginParam() };
				case SERVER_API.SERVER_API_FRIEND_LIST_GET:				Parse<SendFriendListGet>(strBody); return new RecvFriendListGet { result = new RecvFriendListGetValue { friend = FriendList() } };
				case SERVER_API.SERVER_API_FRIEND_REQUEST:				return new RecvFriendRequest { result = new RecvFriendRequestValue { friend = FriendRequest(Parse<SendFriendRequest>(strBody).user_id) } };
				case SERVER_API.SERVER_API_FRIEND_CONSENT:				return new RecvFriendConsent { result = new RecvFriendConsentValue { friend = FriendConsent(Parse<SendFriendConsent>(strBody).user_id) } };
				case SERVER_API.SERVER_API_FRIEND_REFUSAL:				return new RecvFriendRefusal { result = new RecvFriendRefusalValue { friend = FriendRefusal(Parse<SendFriendRefusal>(strBody).user_id) } };
				case SERVER_API.SERVER_API_FRIEND_SEARCH:				return new RecvFriendSearch { result = new RecvFriendSearchValue { friend = FriendSearch(Parse<SendFriendSearch>(strBody).user_id) } };
				case SERVER_API.SERVER_API_UNIT_PARTY_ASSIGN:			return UnitPartyAssign(Parse<SendUnitPartyAssign>(strBody));
				case SERVER_API.SERVER_API_UNIT_SALE:					return UnitSale(Parse<SendUnitSale>(strBody));
				case SERVER_API.SERVER_API_UNIT_BLEND_BUILDUP:			return UnitBlendBuildUp(Parse<SendUnitBlendBuildUp>(strBody));
				case SERVER_API.SERVER_API_UNIT_BLEND_EVOL:				return UnitBlendEvol(Parse<SendUnitBlendEvol>(strBody));
				case SERVER_API.SERVER_API_UNIT_LINK_CREATE:			return UnitLinkCreate(Parse<SendUnitLinkCreate>(strBody));
				case SERVER_API.SERVER_API_UNIT_LINK_DELETE:			return UnitLinkDelete(Parse<SendUnitLinkDelete>(strBody));
				case SERVER_API.SERVER_API_QUEST_HELPER_GET:			Parse<SendQuestHelperGet>(strBody); return new RecvQuestHelperGet { result = new RecvQuestHelperGetValue { friend = HelperList(null) } };
				case SERVER_API.SERVER_API_QUEST_HELPER_GET_EVOL:		return QuestHelperGetEvol(Parse<SendQuestHelperGetEvol>(strBody));
				case SERVER_API.SERVER_API_QUEST_HELPER_GET_BUILD:		Parse<SendQuestHelperGetBuild>(strBody); return new RecvQuestHelperGetBuild { result = new RecvQuestHelperGetBuildValue { friend = HelperList(null) } };
				case SERVER_API.SERVER_API_QUEST_START:					return QuestStart(Parse<SendQuestStart>(strBody));
				case SERVER_API.SERVER_API_EVOL_QUEST_START:			return EvolQuestStart(Parse<SendEvolQuestStart>(strBody));
				case SERVER_API.SERVER_API_QUEST_CLEAR:					{ SendQuestClear c = Parse<SendQuestClear>(strBody); return new RecvQuestClear { result = QuestClear(false, c.quest_id, c.get_money, c.get_unit, c.quest_result).Value }; }
				case SERVER_API.SERVER_API_EVOL_QUEST_CLEAR:			{ SendEvolQuestClear c = Parse<SendEvolQuestClear>(strBody); return new RecvEvolQuestClear { result = QuestClear(true, c.quest_id, c.get_money, c.get_unit, c.quest_result).EvolValue }; }
				case SERVER_API.SERVER_API_QUEST_RETIRE:				return QuestRetire(Parse<SendQuestRetire>(strBody));
				case SERVER_API.SERVER_API_QUEST_ORDER_GET:				return QuestOrderGet(Parse<SendQuestOrderGet>(strBody));
				case SERVER_API.SERVER_API_QUEST_CONTINUE:				return QuestContinue(Parse<SendQuestContinue>(strBody));
				case SERVER_API.SERVER_API_QUEST_RESET:					return QuestReset(Parse<SendQuestReset>(strBody));
				case SERVER_API.SERVER_API_INJUSTICE:					Parse<SendInjustice>(strBody); Need(); return new RecvInjustice { result = new RecvInjusticeValue() };
				case SERVER_API.SERVER_API_TUTORIAL:					Need().TutorialStep = Parse<SendTutorialStep>(strBody).tutorial_step; return new RecvTutorialStep { result = new RecvTutorialStepValue() };
				case SERVER_API.SERVER_API_STONE_USE_UNIT:				Parse<SendStoneUsedUnit>(strBody); return new RecvStoneUsedUnit { result = new RecvStoneUsedUnitValue { player = StoneUseUnit() } };
				case SERVER_API.SERVER_API_STONE_USE_FRIEND:			Parse<SendStoneUsedFriend>(strBody); return new RecvStoneUsedFriend { result = new RecvStoneUsedFriendValue { player = StoneUseFriend() } };
				case SERVER_API.SERVER_API_STONE_USE_STAMINA:			Parse<SendStoneUsedStamina>(strBody); return new RecvStoneUsedStamina { result = new RecvStoneUsedStaminaValue { player = StoneUseStamina() } };
				case SERVER_API.SERVER_API_GACHA_PLAY:					return GachaPlay(Parse<SendGachaPlay>(strBody));
				case SERVER_API.SERVER_API_STONE_PAY_PREV_IOS:			{ SendStorePayPrev_ios c = Parse<SendStorePayPrev_ios>(strBody); StorePayPrev(c.product_id, c.event_id, c.age_type); return new RecvStorePayPrev_ios { result = new RecvStorePayPrev_ios_Value() }; }
				case SERVER_API.SERVER_API_STONE_PAY_PREV_ANDROID:		{ SendStorePayPrev_android c = Parse<SendStorePayPrev_android>(strBody); StorePayPrev(c.product_id, c.event_id, c.age_type); return new RecvStorePayPrev_android { result = new RecvStorePayPrev_android_Value() }; }
				case SERVER_API.SERVER_API_STONE_PAY_IOS:				Parse<SendStorePay_ios>(strBody); Need(); throw new ApiError(API_CODE.API_CODE_PAY_IOS_RECEIPT_ERR);		// no App Store to ask
				case SERVER_API.SERVER_API_STONE_PAY_ANDROID:			return StorePayAndroid(Parse<SendStorePay_android>(strBody));
				case SERVER_API.SERVER_API_STORE_PAY_CANCEL:			return StorePayCancel(Parse<SendStorePayCancel>(strBody));
				case SERVER_API.SERVER_API_GET_STORE_EVENT:				Parse<SendGetStoreProductEvent>(strBody); return new RecvGetStoreProductEvent { result = new RecvGetStoreProductEventValue { store_product_event = StoreEventList() } };
				case SERVER_API.SERVER_API_REVIEW_PRESENT:				Parse<SendReviewPresent>(strBody); return new RecvReviewPresent { result = new RecvReviewPresentValue { player = ReviewPresent() } };
				case SERVER_API.SERVER_API_PRESENT_LIST_GET:			Parse<SendPresentListGet>(strBody); return new RecvPresentListGet { result = new RecvPresentListGetValue { present = PresentList() } };
				case SERVER_API.SERVER_API_PRESENT_OPEN:				return PresentOpen(Parse<SendPresentOpen>(strBody));
				case SERVER_API.SERVER_API_ACHIEVEMENT_OPEN:			return AchievementOpen(Parse<SendOpenAchievement>(strBody));
				case SERVER_API.SERVER_API_TRANSFER_ORDER:				Parse<SendTransferOrder>(strBody); return new RecvTransferOrder { result = new RecvTransferOrderValue { password = TransferOrder() } };
				case SERVER_API.SERVER_API_TRANSFER_EXEC:				return TransferExec(Parse<SendTransferExec>(strBody));
				case SERVER_API.SERVER_API_GET_SNS_ID:					Parse<SendGetSnsID>(strBody); return new RecvGetSnsID { result = new RecvGetSnsIDValue { sns_id = GetSnsID() } };
				case SERVER_API.SERVER_API_CHECK_SNS_LINK:				return CheckSnsLink(Parse<SendCheckSnsLink>(strBody));
				case SERVER_API.SERVER_API_SET_SNS_LINK:				return SetSnsLink(Parse<SendSetSnsLink>(strBody));
				case SERVER_API.SERVER_API_MOVE_SNS_SAVE_DATA:			return MoveSnsSaveData(Parse<SendMoveSnsSaveData>(strBody));
				case SERVER_API.SERVER_API_DEBUG_EDIT_USER:				return DebugEditUser(Parse<SendDebugUserRankUp>(strBody));
				case SERVER_API.SERVER_API_DEBUG_UNIT_GET:				return DebugUnitGet(Parse<SendDebugUnitGet>(strBody));
				case SERVER_API.SERVER_API_DEBUG_QUEST_CLEAR:			return DebugQuestClear(Parse<SendDebugQuestClear>(strBody));
			}
			throw new ApiError(API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST);
		}

		//----------------------------------------------------------------
		// 共通
		//----------------------------------------------------------------
		static T Parse<T>(string strBody)
		{
			try { return JsonMapper.ToObject<T>(strBody); }
			catch (Exception) { throw new ApiError(API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST); }
		}

		/// <summary>The user who sent the request; an unknown ott is a user the server does not know.</summary>
		StandInUser Need()
		{
			if (m_User == null) { throw new ApiError(API_CODE.API_CODE_WIDE_ERROR_USER_INVALID); }
			return m_User;
		}

		static void Check(bool bOK, API_CODE eCode)
		{
			if (!bOK) { throw new ApiError(eCode); }
		}

		/// <summary>Brings stamina up to now: one point per STAMINA_SPAN seconds after stamina_recover.</summary>
		void TouchPlayer(StandInUser cUser)
		{
			PacketStructPlayer cPlayer = cUser.Player;
			ulong unSpan = (ulong)M.ServerInt("stamina_span");
			ulong unNow = Now;
			if (cPlayer.stamina_now >= cPlayer.stamina_max)
			{
				cPlayer.stamina_recover = unNow;
			}
			else if (unSpan > 0 && unNow >= cPlayer.stamina_recover + unSpan)
			{
				ulong unCount = (unNow - cPlayer.stamina_recover) / unSpan;
				cPlayer.stamina_now = (uint)Math.Min(cPlayer.stamina_max, cPlayer.stamina_now + unCount);
				cPlayer.stamina_recover = (cPlayer.stamina_now >= cPlayer.stamina_max) ? unNow : cPlayer.stamina_recover + unCount * unSpan;
			}
			cUser.LastPlay = unNow;
		}

		void UseStamina(PacketStructPlayer cPlayer, uint unUse)
		{
			Check(cPlayer.stamina_now >= unUse, API_CODE.API_CODE_WIDE_API_SHORT_STAMINA);
			if (cPlayer.stamina_now >= cPlayer.stamina_max) { cPlayer.stamina_recover = Now; }
			cPlayer.stamina_now -= unUse;
		}

		/// <summary>Spends stones, free ones first.</summary>
		static void UseStone(PacketStructPlayer cPlayer, uint unUse)
		{
			Check(cPlayer.have_stone >= unUse, API_CODE.API_CODE_WIDE_API_SHORT_TIP);
			uint unFree = Math.Min(cPlayer.have_stone_free, unUse);
			cPlayer.have_stone_free -= unFree;
			cPlayer.have_stone_pay -= unUse - unFree;
			cPlayer.have_stone = cPlayer.have_stone_free + cPlayer.have_stone_pay;
		}

		static void AddStone(PacketStructPlayer cPlayer, uint unFree, uint unPay)
		{
			cPlayer.have_stone_free += unFree;
			cPlayer.have_stone_pay += unPay;
			cPlayer.have_stone = cPlayer.have_stone_free + cPlayer.have_stone_pay;
		}

		void AddMoney(PacketStructPlayer cPlayer, uint unAdd)
		{
			cPlayer.have_money = (uint)Math.Min((ulong)cPlayer.have_money + unAdd, (ulong)M.ServerInt("money_max"));
		}

		static void UseMoney(PacketStructPlayer cPlayer, uint unUse)
		{
			Check(cPlayer.have_money >= unUse, API_CODE.API_CODE_WIDE_API_SHORT_COIN);
			cPlayer.have_money -= unUse;
		}

		/// <summary>Adds rank exp; each rank reached refills stamina and raises what the rank gives.</summary>
		void AddExp(StandInUser cUser, uint unExp)
		{
			PacketStructPlayer cPlayer = cUser.Player;
			cPlayer.exp += unExp;
			for (MasterDataUserRank cNext = M.GetRank(cPlayer.rank + 1); cNext != null && cPlayer.exp >= cNext.exp_next_total; cNext = M.GetRank(cPlayer.rank + 1))
			{
				cPlayer.rank++;
				m_State.ApplyRank(cUser, true);
			}
		}

		/// <summary>A new unit in the user's box: level from the master's minimum (or given), exp for that level.</summary>
		PacketStructUnit AddUnit(StandInUser cUser, uint unCharaID, uint unLevel, uint unPlusPow, uint unPlusHP, uint unLimitBreak)
		{
			MasterDataParamChara cChara = M.GetChara(unCharaID);
			Check(cChara != null, API_CODE.API_CODE_WIDE_API_UNIT_NONE);
			PacketStructUnit cUnit = new PacketStructUnit();
			cUnit.unique_id = m_State.NextUnitUniqueID++;
			cUnit.id = unCharaID;
			cUnit.level = (uint)Math.Max(cChara.level_min, Math.Min(cChara.level_max, Math.Max(1, (int)unLevel)));
			cUnit.exp = (uint)UnitExpAt(cChara, (int)cUnit.level);
			cUnit.add_pow = unPlusPow;
			cUnit.add_hp = unPlusHP;
			cUnit.limitbreak_lv = unLimitBreak;
			cUnit.get_time = Now;
			List<PacketStructUnit> cList = new List<PacketStructUnit>(cUser.Player.unit_list);
			cList.Add(cUnit);
			cUser.Player.unit_list = cList.ToArray();
			AddFlag(ref cUser.Player.flag_unit_get, unCharaID);
			return cUnit;
		}

		static void RemoveUnits(StandInUser cUser, ICollection<long> acUniqueID)
		{
			cUser.Player.unit_list = Array.FindAll(cUser.Player.unit_list, u => !acUniqueID.Contains(u.unique_id));
		}

		/// <summary>The owned unit, or UNIT_OWNER_ERR.</summary>
		static PacketStructUnit OwnUnit(StandInUser cUser, long nUniqueID)
		{
			PacketStructUnit cUnit = cUser.FindUnit(nUniqueID);
			Check(cUnit != null, API_CODE.API_CODE_WIDE_API_UNIT_OWNER_ERR);
			return cUnit;
		}

		static bool InParty(StandInUser cUser, long nUniqueID)
		{
			foreach (PacketStructPartyAssign c in cUser.Player.unit_party_assign)
			{
				if (c != null && (c.unit0_unique_id == nUniqueID || c.unit1_unique_id == nUniqueID || c.unit2_unique_id == nUniqueID || c.unit3_unique_id == nUniqueID)) { return true; }
			}
			return false;
		}

		/// <summary>Total exp a unit has at a level (CharaUtil's table), 0 when the level is the first.</summary>
		static int UnitExpAt(MasterDataParamChara cChara, int nLevel)
		{
			return (nLevel <= cChara.level_min) ? 0 : Status(cChara, nLevel, STATUS_EXP);
		}

		const int STATUS_EXP = CharaUtil.VALUE.EXP;
		const int STATUS_SALE = CharaUtil.VALUE.SALE;

		/// <summary>The client's own unit curves, so levels, exp and prices agree with what its pages show.</summary>
		static int Status(MasterDataParamChara cChara, int nLevel, int nType)
		{
			return CharaUtil.GetStatusValue(cChara, nLevel, nType);
		}

		static int LevelFromExp(MasterDataParamChara cChara, int nExp)
		{
			return CharaUtil.GetLevelFromExp(cChara, nExp);
		}

		/// <summary>Bit flags (flag_quest_clear, flag_unit_get): bit n in byte n / 8, lowest bit first.</summary>
		static bool ChkFlag(byte[] acFlag, uint unBit)
		{
			return acFlag != null && (unBit >> 3) < acFlag.Length && (acFlag[unBit >> 3] & (1 << (int)(unBit & 7))) != 0;
		}

		static void AddFlag(ref byte[] acFlag, uint unBit)
		{
			if (acFlag == null || acFlag.Length <= (unBit >> 3)) { Array.Resize(ref acFlag, (int)(unBit >> 3) + 1); }
			acFlag[unBit >> 3] |= (byte)(1 << (int)(unBit & 7));
		}

		/// <summary>Gives a present's contents (MasterDataPresent / PacketStructPresent types); a unit goes to the box.</summary>
		PacketStructUnit GivePresent(StandInUser cUser, int nType, uint unValue, uint unValue1)
		{
			PacketStructPlayer cPlayer = cUser.Player;
			switch ((PRESENT_TYPE)nType)
			{
				case PRESENT_TYPE.PRESENT_TYPE_MONEY:		AddMoney(cPlayer, unValue); break;
				case PRESENT_TYPE.PRESENT_TYPE_FP:			cPlayer.have_friend_pt = Math.Min(cPlayer.have_friend_pt + unValue, (uint)M.ServerInt("friend_pt_max")); break;
				case PRESENT_TYPE.PRESENT_TYPE_STONE:		AddStone(cPlayer, unValue, 0); break;
				case PRESENT_TYPE.PRESENT_TYPE_STONE_PAY:	AddStone(cPlayer, 0, unValue); break;
				case PRESENT_TYPE.PRESENT_TYPE_TICKET:		cPlayer.have_ticket += unValue; break;
				case PRESENT_TYPE.PRESENT_TYPE_UNIT:		return AddUnit(cUser, unValue, Math.Max(1, unValue1), 0, 0, 0);
			}
			return null;
		}

		/// <summary>Puts a present into the user's present box.</summary>
		PacketStructPresent SendPresent(StandInUser cUser, int nType, uint unValue, uint unValue1, string strMessage)
		{
			PacketStructPresent cPresent = new PacketStructPresent();
			cPresent.serial_id = m_State.NextPresentSerial++;
			cPresent.present_type = (uint)nType;
			cPresent.present_value0 = unValue;
			cPresent.present_value1 = unValue1;
			cPresent.message = strMessage ?? string.Empty;
			cPresent.send_timing = Now;
			cPresent.delete_timing = (long)PRESENT_TIMESTAMP_LIFETIME.CLIENT_LIFETIME30;
			cUser.Presents.Add(cPresent);
			return cPresent;
		}

		/// <summary>Sends the presents of MasterDataPresent ids.</summary>
		void SendPresentIDs(StandInUser cUser, uint[] aunPresentID, string strMessage)
		{
			if (aunPresentID == null) { return; }
			foreach (uint unID in aunPresentID)
			{
				MasterDataPresent cPresent = M.GetPresent(unID);
				if (cPresent != null) { SendPresent(cUser, cPresent.present_type, (uint)cPresent.present_param1, 1, strMessage); }
			}
		}

		PacketStructSystem SystemNow()
		{
			return new PacketStructSystem { server_time = Now };
		}

		/// <summary>The beginner boost the client named, when it is in effect for this user (else null).</summary>
		MasterDataBeginnerBoost BeginnerBoost(StandInUser cUser, int nBoostID)
		{
			if (nBoostID == 0) { return null; }
			MasterDataBeginnerBoost[] acBoost = (MasterDataBeginnerBoost[])M.Table("begginer_boost");
			MasterDataBeginnerBoost c = Array.Find(acBoost, b => b.fix_id == (uint)nBoostID);
			Check(c != null && c.active == 2, API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR);
			Check(cUser.Player.rank >= c.rank_min && (c.rank_max == 0 || cUser.Player.rank <= c.rank_max), API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR);
			Check(InTiming(c.timing_start, c.timing_end), API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE);
			return c;
		}

		static uint Boosted(uint unValue, int nPercent)
		{
			return (nPercent <= 0) ? unValue : (uint)((ulong)unValue * (ulong)nPercent / 100);
		}

		/// <summary>YYYYMMDDHH timings in server time; 0 is open.</summary>
		bool InTiming(uint unStart, uint unEnd)
		{
			DateTime c = m_State.NowDate;
			uint unNow = (uint)(c.Year * 1000000 + c.Month * 10000 + c.Day * 100 + c.Hour);
			return (unStart == 0 || unNow >= unStart) && (unEnd == 0 || unNow < unEnd);
		}

		/// <summary>An event (MasterDataEvent.event_id) on (active 2) for the user's group in its period; 0 is no event, always on.</summary>
		bool EventActive(uint unEventID)
		{
			if (unEventID == 0) { return true; }
			MasterDataEvent[] acEvent = (MasterDataEvent[])M.Table("event");
			uint unGroup = (m_User != null) ? m_User.Player.user.user_group : 0;
			return Array.Exists(acEvent, e => e.event_id == unEventID && e.active == 2 && (e.user_group == 0 || e.user_group == unGroup) && InTiming(e.timing_start, e.timing_end));
		}
	}
}
