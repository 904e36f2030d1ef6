// Part of the game-server stand-in: the title's APIs (user create / authenticate / renew, master data, data transfer, SNS link) and the debug ones.
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using ServerDataDefine;

	public partial class GameServerApi
	{
		//----------------------------------------------------------------
		// ユーザー
		//----------------------------------------------------------------
		object UserCreate(SendCreateUser cSend)
		{
			Check(!string.IsNullOrEmpty(cSend.uuid) && m_State.FindByUuid(cSend.uuid) == null && !m_State.FormerUuids.ContainsKey(cSend.uuid), API_CODE.API_CODE_USER_CREATE_UUID_ERR);
			m_User = m_State.CreateUser(cSend.uuid, null, cSend.terminal);
			m_User.Ott = m_State.NewOtt();
			return new RecvCreateUser { result = new RecvCreateUserValue { player = m_User.Player, system = SystemNow() } };
		}

		/// <summary>
		/// Log in by the device's uuid. A uuid whose data moved to another device answers TRANSFER_MOVED;
		/// one the server does not know (or renewed away) asks for the renew check (AUTH_REQUIRED).
		/// </summary>
		object UserAuthentication(SendUserAuthentication cSend)
		{
			StandInUser cUser = m_State.FindByUuid(cSend.uuid);
			if (cUser == null)
			{
				string strWhy;
				m_State.FormerUuids.TryGetValue(cSend.uuid ?? string.Empty, out strWhy);
				throw new ApiError(strWhy == ServerState.UUID_MOVED ? API_CODE.API_CODE_TRANSFER_MOVED : API_CODE.API_CODE_USER_AUTH_REQUIRED);
			}
			m_User = cUser;
			cUser.Ott = m_State.NewOtt();
			if (cSend.terminal != null) { cUser.Terminal = cSend.terminal; }
			TouchPlayer(cUser);

			PacketStructQuest cQuest = new PacketStructQuest();
			if (cUser.Quest != null)
			{
				cQuest.quest_id = cUser.Quest.QuestID;
				cQuest.quest_status = 1;
				cQuest.continue_ct = cUser.Quest.ContinueCt;
				cQuest.reset_ct = cUser.Quest.ResetCt;
			}
			return new RecvUserAuthentication { result = new RecvUserAuthenticationValue { player = cUser.Player, system = SystemNow(), quest = cQuest } };
		}

		object UserRename(SendRenameUser cSend)
		{
			StandInUser cUser = Need();
			string strName = (cSend.user_name ?? string.Empty).Trim();
			Check(strName.Length > 0 && strName.Length <= M.ServerInt("user_name_max"), API_CODE.API_CODE_USER_RENAME_NG_WORD);
			foreach (LitJson.JsonData cWord in M.Server["ng_words"])
			{
				Check(strName.IndexOf((string)cWord, StringComparison.OrdinalIgnoreCase) < 0, API_CODE.API_CODE_USER_RENAME_NG_WORD);
			}
			cUser.Player.user.user_name = strName;
			return new RecvRenameUser { result = new RecvRenameUserValue { user_name = strName } };
		}

		/// <summary>
		/// The first party (a MasterDataDefaultParty): its units 0-3 become the user's and form party 0
		/// (unit 4 is the tutorial's helper). Skipping the tutorial also counts its quest as cleared.
		/// </summary>
		PacketStructPlayer SelectDefParty(uint unSelect, bool bSkipTutorial)
		{
			StandInUser cUser = Need();
			MasterDataDefaultParty cParty = Array.Find(M.DefaultParty, p => p.fix_id == unSelect);
			Check(cParty != null, API_CODE.API_CODE_WIDE_ERROR_BAD_REQUEST2);
			PacketStructPlayer cPlayer = cUser.Player;
			if (cPlayer.first_select_num == -1)
			{
				uint[,] aunChara = { { cParty.party_chara0_id, cParty.party_chara0_level }, { cParty.party_chara1_id, cParty.party_chara1_level },
									{ cParty.party_chara2_id, cParty.party_chara2_level }, { cParty.party_chara3_id, cParty.party_chara3_level } };
				long[] anUnique = new long[4];
				for (int i = 0; i < 4; i++)
				{
					if (aunChara[i, 0] != 0) { anUnique[i] = AddUnit(cUser, aunChara[i, 0], aunChara[i, 1], 0, 0, 0).unique_id; }
				}
				cPlayer.unit_party_assign[0] = new PacketStructPartyAssign { unit0_unique_id = anUnique[0], unit1_unique_id = anUnique[1], unit2_unique_id = anUnique[2], unit3_unique_id = anUnique[3] };
				cPlayer.unit_party_current = 0;
				cPlayer.first_select_num = (int)unSelect;
			}
			if (bSkipTutorial)
			{
				uint unQuest = TutorialQuest(cPlayer.first_select_num);
				if (unQuest != 0) { AddFlag(ref cPlayer.flag_quest_clear, unQuest); }
			}
			return cPlayer;
		}

		/// <summary>The tutorial quest of the first party (parties 1, 2, 3 play quests 1, 3, 5).</summary>
		static uint TutorialQuest(int nFirstSelect)
		{
			return (nFirstSelect >= 1 && nFirstSelect <= 3) ? (uint)(nFirstSelect * 2 - 1) : 0;
		}

		/// <summary>Starts over: a new user on the new uuid; the old uuid now asks for the renew check.</summary>
		object UserRenew(SendRenewUser cSend)
		{
			StandInUser cOld = Need();
			Check(!string.IsNullOrEmpty(cSend.uuid) && m_State.FindByUuid(cSend.uuid) == null && !m_State.FormerUuids.ContainsKey(cSend.uuid), API_CODE.API_CODE_USER_CREATE_UUID_ERR);
			if (cOld.Uuid != null) { m_State.FormerUuids[cOld.Uuid] = ServerState.UUID_RENEWED; }
			cOld.Uuid = null;
			cOld.Ott = 0;
			m_User = m_State.CreateUser(cSend.uuid, null, cSend.terminal);
			m_User.RenewedFrom = cOld.UserID;
			m_User.Ott = m_State.NewOtt();
			return new RecvRenewUser { result = new RecvRenewUserValue { player = m_User.Player, system = SystemNow() } };
		}

		/// <summary>A renew whose answer the device missed: the new uuid must belong to the user renewed from user_id_before.</summary>
		object UserRenewCheck(SendCheckRenewUser cSend)
		{
			StandInUser cNew = m_State.FindByUuid(cSend.uuid_after);
			Check(cNew != null, API_CODE.API_CODE_RENEW_ERR_UUID_INVALID);
			Check(cNew.RenewedFrom != 0 && cNew.RenewedFrom == cSend.user_id_before, API_CODE.API_CODE_RENEW_ERR_USER_ID_BEFORE);
			return new RecvCheckRenewUser { result = new RecvCheckRenewUserValue { uuid_new = cNew.Uuid } };
		}

		//----------------------------------------------------------------
		// マスターデータ
		//----------------------------------------------------------------
		object MasterHashGet(SendGetMasterHash cSend)
		{
			List<PacketStructMasterHash> cAll = new List<PacketStructMasterHash>();
			List<PacketStructMasterHash> cChanged = new List<PacketStructMasterHash>();
			foreach (uint unType in M.Types)
			{
				PacketStructMasterHash cHash = M.GetHash(unType);
				cAll.Add(cHash);
				PacketStructMasterHash cHave = (cSend.hash != null) ? Array.Find(cSend.hash, h => h != null && h.type == unType) : null;
				if (cHave == null || cHave.hash != cHash.hash || cHave.timing < cHash.timing) { cChanged.Add(cHash); }
			}
			RecvGetMasterHashValue cValue = new RecvGetMasterHashValue();
			cValue.master_hash = cAll.ToArray();
			cValue.hash = cChanged.ToArray();
			cValue.changed = cChanged.ConvertAll(h => h.type).ToArray();
			return new RecvGetMasterHash { result = cValue };
		}

		/// <summary>The tables asked for (hash[].type is the EMASTERDATA of each), with their hashes. Achievements carry this user's state.</summary>
		object MasterDataGetAll(SendGetMasterDataAll cSend)
		{
			RecvMasterDataAllValue cValue = new RecvMasterDataAllValue();
			List<PacketStructMasterHash> cHashes = new List<PacketStructMasterHash>();
			if (m_User != null) { AddViewed(m_User, cSend.achievement_viewed); }
			foreach (PacketStructMasterHash cAsk in cSend.hash ?? new PacketStructMasterHash[0])
			{
				if (cAsk == null) { continue; }
				Array acRows = (M.IsType(cAsk.type, "achievement") && m_User != null) ? AchievementRows(m_User, -1) : null;
				if (M.SetTable(cValue, cAsk.type, acRows)) { cHashes.Add(M.GetHash(cAsk.type)); }
			}
			cValue.master_hash = cHashes.ToArray();
			return new RecvMasterDataAll { result = cValue };
		}

		//----------------------------------------------------------------
		// データ引継ぎ
		//----------------------------------------------------------------
		string TransferOrder()
		{
			StandInUser cUser = Need();
			Check(cUser.Player.rank >= (uint)M.ServerInt("transfer_rank_min"), API_CODE.API_CODE_MAKEPASSWORD_INVALID_RANK_ERROR);
			StringBuilder cPass = new StringBuilder();
			for (int i = 0; i < 8; i++) { cPass.Append((char)('0' + cUser.Rand.Next(10))); }
			cUser.TransferPassword = cPass.ToString();
			cUser.TransferPasswordTime = Now;
			return cUser.TransferPassword;
		}

		/// <summary>Moves the user with that id and password onto the sending device (its own user is left behind).</summary>
		object TransferExec(SendTransferExec cSend)
		{
			StandInUser cDevice = Need();
			StandInUser cFrom = m_State.FindUser(cSend.move_user_id);
			Check(cFrom != null && cFrom != cDevice && cFrom.MovedTo == 0, API_CODE.API_CODE_TRANSFER_USER_ID);
			Check(cFrom.TransferPassword != null && cFrom.TransferPassword == cSend.password, API_CODE.API_CODE_TRANSFER_PASSWORD);
			Check(Now < cFrom.TransferPasswordTime + (ulong)M.ServerInt("transfer_seconds"), API_CODE.API_CODE_TRANSFER_TIME_LIMIT);
			cFrom.TransferPassword = null;
			MoveUser(cFrom, cDevice);
			return new RecvTransferExec { result = new RecvTransferExecValue() };
		}

		void MoveUser(StandInUser cFrom, StandInUser cDevice)
		{
			if (cFrom.Uuid != null) { m_State.FormerUuids[cFrom.Uuid] = ServerState.UUID_MOVED; }
			cFrom.Uuid = cDevice.Uuid;
			cFrom.Ott = 0;
			cDevice.Ott = 0;
			cDevice.Uuid = null;
			cDevice.MovedTo = cFrom.UserID;
		}

		//----------------------------------------------------------------
		// SNS (saved game) link
		//----------------------------------------------------------------
		/// <summary>A new SNS id, the key the saved game keeps for moving the data; SetSnsLink links it to the user.</summary>
		string GetSnsID()
		{
			StandInUser cUser = Need();
			StringBuilder cID = new StringBuilder();
			const string CHARS = "abcdefghijklmnopqrstuvwxyz0123456789";
			while (cID.Length < 32) { cID.Append(CHARS[cUser.Rand.Next(CHARS.Length)]); }
			Check(m_State.Users.Find(u => u.SnsID == cID.ToString()) == null, API_CODE.GENERATE_SNS_ID_ERROR);
			return cID.ToString();
		}

		StandInUser SnsUser(string strSnsID)
		{
			Check(!string.IsNullOrEmpty(strSnsID) && strSnsID.Length <= M.ServerInt("sns_id_max"), API_CODE.SNS_MAX_LENGTH);
			StandInUser cUser = m_State.Users.Find(u => u.SnsID == strSnsID && u.Uuid != null);
			Check(cUser != null, API_CODE.MOVE_SNS_SAVE_NONE_USER);
			return cUser;
		}

		object CheckSnsLink(SendCheckSnsLink cSend)
		{
			Need();
			Check(!string.IsNullOrEmpty(cSend.sns_id) && cSend.sns_id.Length <= M.ServerInt("sns_id_max"), API_CODE.SNS_MAX_LENGTH);
			StandInUser cLinked = m_State.Users.Find(u => u.SnsID == cSend.sns_id && u.Uuid != null);
			return new RecvCheckSnsLink { result = new RecvCheckSnsLinkValue { player = cLinked == null ? null : cLinked.Player } };		// null: no one linked
		}

		object SetSnsLink(SendSetSnsLink cSend)
		{
			StandInUser cUser = Need();
			Check(!string.IsNullOrEmpty(cSend.sns_id) && cSend.sns_id.Length <= M.ServerInt("sns_id_max"), API_CODE.SNS_MAX_LENGTH);
			Check(cSend.user_id == 0 || cSend.user_id == cUser.UserID, API_CODE.API_CODE_WIDE_ERROR_USER_INVALID);
			foreach (StandInUser c in m_State.Users) { if (c.SnsID == cSend.sns_id) { c.SnsID = null; } }
			cUser.SnsID = cSend.sns_id;
			AddViewed(cUser, cSend.achievement_viewed);
			return new RecvSetSnsLink { result = new RecvSetSnsLinkValue() };
		}

		object MoveSnsSaveData(SendMoveSnsSaveData cSend)
		{
			StandInUser cDevice = Need();
			StandInUser cFrom = SnsUser(cSend.sns_id);
			if (cFrom != cDevice) { MoveUser(cFrom, cDevice); }
			return new RecvMoveSnsSaveData { result = new RecvMoveSnsSaveDataValue() };
		}

		//----------------------------------------------------------------
		// デバッグ (server.json "debug" が 1 の時だけ)
		//----------------------------------------------------------------
		StandInUser NeedDebug()
		{
			StandInUser cUser = Need();
			Check(M.ServerInt("debug") == 1, API_CODE.API_CODE_DEBUG_ERROR_PERMISSION);
			return cUser;
		}

		object DebugEditUser(SendDebugUserRankUp cSend)
		{
			StandInUser cUser = NeedDebug();
			AddExp(cUser, cSend.exp);
			AddMoney(cUser.Player, cSend.money);
			cUser.Player.have_friend_pt += cSend.friend_pt;
			cUser.Player.have_ticket += cSend.ticket;
			return new RecvDebugUserRankUp { result = new RecvDebugUserRankUpValue { player = cUser.Player } };
		}

		object DebugUnitGet(SendDebugUnitGet cSend)
		{
			StandInUser cUser = NeedDebug();
			foreach (PacketStructUnitGetDebug c in cSend.get_unit ?? new PacketStructUnitGetDebug[0])
			{
				if (c != null) { AddUnit(cUser, c.id, c.level, c.add_pow, c.add_hp, c.limitbreak_lv); }
			}
			return new RecvDebugUnitGet { result = new RecvDebugUnitGetValue { player = cUser.Player } };
		}

		/// <summary>flag 1: every quest counts as cleared; 0: none does.</summary>
		object DebugQuestClear(SendDebugQuestClear cSend)
		{
			StandInUser cUser = NeedDebug();
			cUser.Player.flag_quest_clear = new byte[0];
			if (cSend.flag != 0)
			{
				foreach (MasterDataQuest c in M.Quest) { AddFlag(ref cUser.Player.flag_quest_clear, c.fix_id); }
			}
			return new RecvDebugQuestClear { result = new RecvDebugQuestClearValue { player = cUser.Player } };
		}
	}
}
