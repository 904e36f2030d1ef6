/*
 * A tutorial-only main-menu page that moves TutorialManager from the party-message and
 * party-select steps to starting the first quest. Each frame, Update starts this page's pending
 * steps and ends a step once its tutorial layout is gone. In the quest-start step, the first frame
 * sends a quest-start request and later frames poll for its result. ServerAPISendQuestStart turns
 * the player's starter choice into quest, area and party fields and keeps the packet id;
 * ServerAPIRecvQuestStart reads those fields once the packet finishes, builds the game-scene
 * parameters and saves them. A failed reply sends the player back to the title scene with saved
 * identity cleared.
 */
using UnityEngine;

public class MainMenuSeqTutorialPartySelect : MainMenuSeq
{
	/// <summary>
	/// Id of the pending quest-start packet; Recv treats zero as a failed send.
	/// </summary>
	private uint m_PacketUniqueID;
	private ServerDataDefine.PacketStructFriend m_SendQuestStartHelper;
	/// <summary>
	/// Set by Send and read by Recv to fill the game-scene parameters; zero means the starter
	/// choice matched no quest.
	/// </summary>
	private uint m_SendQuestStartQuestID;
	private uint m_SendQuestStartAreaID;
	private MasterDataDefaultParty m_SendQuestStartParty;
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Does nothing until PageSwitchUpdate reports the page ready, and every branch needs an
	/// unfinished tutorial.
	/// </summary>
	public void Update()
	{
		if(PageSwitchUpdate() == false)
		{
			return;
		}

		if(Singleton<TutorialManager>.Instance != null
			&& Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
		{
			// Skip path: it starts the quest-start step at once or ends the current step, and for
			// quest start it loads the main menu without ever sending the request.
			if(Singleton<TutorialManager>.Instance.TutorialChkSkip() == true)
			{
				if(Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_0020_00_QUEST_START)
				{
					Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
					return;
				}
				else
				{
					if(Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() == false)
					{
						if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_0010_00_PARTY_SELECT)
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
							return;
						}
						else if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_0020_00_QUEST_START)
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
							SoundUtil.StopBGM(false);
							SoundUtil.PlaySE(SEID.SE_MENU_OK2);
							Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_MAINMENU);
							return;
						}
					}
				}
			}

			// Only the four steps that belong to this page are started here; any other pending
			// step is left alone.
			if(Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_0000_START
				|| Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_0000_00_PARTY_MSG
				|| Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_0010_00_PARTY_SELECT
				|| Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_0020_00_QUEST_START)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
			}

			// A step ends only after its tutorial layout is no longer active, so the shown message
			// has to be dismissed first.
			if(Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() == false)
			{
				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_0000_START
					|| Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_0000_00_PARTY_MSG
					|| Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_0010_00_PARTY_SELECT)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}

				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_0020_00_QUEST_START)
				{
					// The work count acts as a send-once latch: at 0 it is incremented and the
					// request is sent, and any later frame polls instead. Without the increment
					// the request would be sent again every frame.
					if(Singleton<TutorialManager>.Instance.m_TutorialStepWorkCount == 0)
					{
						Singleton<TutorialManager>.Instance.m_TutorialStepWorkCount++;
						ServerAPISendQuestStart();
					}
					else
					{
						// False comes back both while the packet is pending and on failure, so
						// this branch repeats each frame until it succeeds.
						bool success = ServerAPIRecvQuestStart();
						if(success == true)
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
							Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_INGAME_QUESTIN);
							SoundUtil.PlaySE(SEID.SE_MENU_OK2);
							Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_GAMEMAIN);
							SoundUtil.StopBGM(false);
						}
					}
				}
			}
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);

		// When the page opens and the starter party is already chosen (first_select_num is not
		// -1), the tutorial jumps straight to the quest-start step.
		if(bActive == true)
		{
			if(Singleton<UserDataAdmin>.Instance != null
				&& Singleton<UserDataAdmin>.Instance.m_StructPlayer != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num != -1)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(TUTORIAL_STEP.STEP_NEW_0020_00_QUEST_START);
			}
		}
	}

	// ============================================================================
	// API Function
	// ============================================================================
	private void ServerAPISendQuestStart()
	{
		// Maps starter choice 1, 2, 3 to quest 1, 3, 5; for example, choice 2 gives quest 3. Any
		// other value leaves 0, which logs an error and returns without sending.
		m_SendQuestStartQuestID = 0;
		if(Singleton<UserDataAdmin>.Instance != null
			&& Singleton<UserDataAdmin>.Instance.m_StructPlayer != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num != -1)
		{
			switch((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
			{
				case 1:	m_SendQuestStartQuestID = 1;	break;
				case 2:	m_SendQuestStartQuestID = 3;	break;
				case 3:	m_SendQuestStartQuestID = 5;	break;
			}
		}

		if(m_SendQuestStartQuestID == 0)
		{
			Debug.LogError("TutorialQuest ID Error! - partyNum:" + Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
			return;
		}

		MasterDataQuest masterQuest = MasterDataUtil.GetQuestParamFromID(m_SendQuestStartQuestID);
		if(masterQuest == null)
		{
			Debug.LogError("TutorialQuest ID Error! - questID:" + m_SendQuestStartQuestID);
			return;
		}

		// The area id comes from the master quest record and is passed on to the game scene in
		// Recv.
		m_SendQuestStartAreaID = masterQuest.area_id;

		// The same starter number is used as the default-party id.
		m_SendQuestStartParty = MasterDataUtil.GetPartyParamFromID((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
		if(m_SendQuestStartParty == null)
		{
			Debug.LogError("TutorialQuest PartySelect Error! - partyNum:" + Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
			return;
		}

		// The helper is built from the default party's fifth character and its level.
		m_SendQuestStartHelper = MainMenuUtil.CreateDummyFriend(m_SendQuestStartParty.party_chara4_id, m_SendQuestStartParty.party_chara4_level, "Acquire");
		Singleton<LocalSaveManager>.Instance.SaveFuncQuestFriendPointActive(0, Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt);

		uint[] changeUnitIDs = new uint[0];
		// The packet id is kept so that later Update frames can poll this request through Recv.
		m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_QuestStart(m_SendQuestStartQuestID, 0, m_SendQuestStartHelper.user_id, m_SendQuestStartHelper.unit,
			false, Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current, MasterDataUtil.GetQuestPickupUnit(m_SendQuestStartQuestID, null), 0, 0, changeUnitIDs);
	}

	/// <summary>
	/// Returns true only after the packet has finished with a success code and the game-scene
	/// parameters are stored; it returns false while waiting and on every failure.
	/// </summary>
	private bool ServerAPIRecvQuestStart()
	{
		if(m_PacketUniqueID == 0)
		{
			Debug.LogError("Quest Start Send Error!");
			return false;
		}

		if(ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
		{
			return false;
		}

		PacketDataResult packetData = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
		// On a missing or failed reply: show an error dialog, return to the title scene, clear the
		// saved UUID and tutorial group, and mark the server connection as down.
		if(packetData == null || packetData.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
		{
			DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
			Singleton<LocalSaveManager>.Instance.SaveFuncUUID("");
			Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);
			ServerDataParam.m_ServerConnectOK = false;
			return false;
		}

		// データ反映.
		if(ServerDataParam.m_RecvPacketQuestStart != null)
		{
			if(ServerDataParam.m_RecvPacketQuestStart.result != null)
			{
				// スタミナ.
				Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now = ServerDataParam.m_RecvPacketQuestStart.result.stamina_now;
				Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_recover = ServerDataParam.m_RecvPacketQuestStart.result.stamina_recover;
			}
		}

		// Quest Build.
		ServerDataDefine.PacketStructQuestBuild tempQuestBuild = null;
		if(ServerDataParam.m_RecvPacketQuestStart != null)
		{
			if(ServerDataParam.m_RecvPacketQuestStart.result != null)
			{
				// The quest build is taken out before the received packet is cleared below, so it
				// still reaches the build parameters.
				tempQuestBuild = ServerDataParam.m_RecvPacketQuestStart.result.quest;
			}
		}

		// release packet.
		ServerDataParam.m_RecvPacketQuestStart = null;

		// パーティ情報取得.
		ServerDataDefine.PacketStructFriend partyHelper = null;

		// 装備情報のセットアップ.
		int partyNo = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
		// Five slots: the four units assigned to the current party number, then the helper slot.
		ServerDataDefine.PacketStructUnit[] structPartySetup =
		{
			Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[partyNo][0],
			Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[partyNo][1],
			Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[partyNo][2],
			Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[partyNo][3],
			partyHelper != null ? partyHelper.unit : null
		};

		// ユニットデータ変換.
		UserDataUnitParam[] unitParty = new UserDataUnitParam[structPartySetup.Length];
		// Null slots stay null; every other slot is copied field by field, with the unsigned
		// server values cast to int.
		for(int i = 0; i < structPartySetup.Length; i++)
		{
			if(structPartySetup[i] == null)
			{
				unitParty[i] = null;
			}
			else
			{
				unitParty[i] = new UserDataUnitParam();
				unitParty[i].m_UnitDataID = structPartySetup[i].id;
				unitParty[i].m_UnitParamLevel = (int)structPartySetup[i].level;
				unitParty[i].m_UnitParamEXP = (int)structPartySetup[i].exp;
				unitParty[i].m_UnitParamUniqueID = structPartySetup[i].unique_id;
				unitParty[i].m_UnitParamLimitBreakLV = (int)structPartySetup[i].limitbreak_lv;
				unitParty[i].m_UnitParamPlusPow = (int)structPartySetup[i].add_pow;
				unitParty[i].m_UnitParamPlusHP = (int)structPartySetup[i].add_hp;
			}
		}

		SceneGoesParamToGameMain sceneGoesParam = new SceneGoesParamToGameMain();
		sceneGoesParam.m_QuestEvolve = false;
		sceneGoesParam.m_QuestAreaID = this.m_SendQuestStartAreaID;
		sceneGoesParam.m_QuestMissionID = this.m_SendQuestStartQuestID;
		// The tutorial quest counts as one mission in its area, and that mission is the one
		// selected.
		sceneGoesParam.m_QuestAreaInsideMissionTotal = 1;
		sceneGoesParam.m_QuestAreaInsideMissionSelect = 1;
		sceneGoesParam.m_QuestGuerrillaBoss = null;
		sceneGoesParam.m_PartyFriend = partyHelper;
		sceneGoesParam.m_PartyChara0Param = unitParty[0];
		sceneGoesParam.m_PartyChara1Param = unitParty[1];
		sceneGoesParam.m_PartyChara2Param = unitParty[2];
		sceneGoesParam.m_PartyChara3Param = unitParty[3];
		sceneGoesParam.m_PartyChara4Param = unitParty[4];
		// Stored on the SceneGoesParam singleton before Update requests the game-main scene load
		// after a true result.
		Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain = sceneGoesParam;

		SceneGoesParamToGameMainBuild sceneGoesBuildParam = new SceneGoesParamToGameMainBuild();
		Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild = sceneGoesBuildParam;
		Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild = tempQuestBuild;

		// セーブ.
		if(Singleton<LocalSaveManager>.Instance != null)
		{
			// Clears the other saved scene-transfer states and keeps only the game-start
			// parameters.
			Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuResult(null);
			Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuRetire(null);
			Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameRestore(null);
			Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(sceneGoesParam);
			Singleton<LocalSaveManager>.Instance.SaveFuncInGameContinue(null);
			Singleton<LocalSaveManager>.Instance.SaveFuncInGameReset(null);
		}

		return true;
	}
}
