/*
 * Drives the title menu's check for a quest that was interrupted, one step per frame, and ends by
 * asking TitleMenuManager to switch page with TitleMenuParam.m_RestoreRecovery set to say whether
 * the game should resume that quest. Update runs the function for the current RESTORE_SEQ value,
 * and each function moves the sequence on by writing m_RestoreSeq. m_RestoreSeqTriger is true only
 * on the first frame a step runs, so steps that send a packet or open a dialog do that once and
 * then poll for the result on later frames. The server is asked for the ordered quest twice: first
 * a short form to see whether any quest is pending, then a detailed form whose quest data is
 * handed on. Where the tutorial is unfinished, the Tutorial* helpers roll tutorial groups back to
 * a point that fits the outcome.
 */
using UnityEngine;

public class TitleMenuSeqRestoreChk : LayoutSwitchSeq
{
	/// <summary>
	/// Steps of the restore check; Update dispatches on every value except SEQ_MAX.
	/// </summary>
	public enum RESTORE_SEQ
	{
		SEQ_INIT = 0,
		SEQ_CHK_ID,
		SEQ_CHK_VERSION,
		SEQ_CHK_DIALOG,
		SEQ_CHK_DATA_CONVERT,
		SEQ_CHK_FINISH_CANCEL,
		SEQ_CHK_FINISH_PASS,
		SEQ_CHK_DIALOG_ERROR,
		SEQ_MAX
	};

	RESTORE_SEQ		m_RestoreSeq = RESTORE_SEQ.SEQ_INIT;
	/// <summary>
	/// True on the first Update in which a step runs. It starts true, and Update sets it after each
	/// frame from whether that frame's step changed m_RestoreSeq.
	/// </summary>
	bool			m_RestoreSeqTriger = true;

	/// <summary>
	/// Error dialog shown when restore data can't be used; null once a button is pressed, which
	/// lets the step move on.
	/// </summary>
	Dialog			m_DialogRestoreError = null;
	/// <summary>
	/// Yes/no dialog asking whether to resume the quest.
	/// </summary>
	Dialog			m_DialogRestoreEnable = null;

	/// <summary>
	/// Packet IDs returned by ServerDataUtilSend, used to fetch the result for the short (0) and
	/// detailed (1) quest order requests.
	/// </summary>
	uint			m_ServerOrderQuestUniID = 0;
	ServerDataDefine.RecvQuestOrderGet	m_ServerOrderQuest = null;

	uint			m_ServerOrderQuestDetailUniID = 0;
	ServerDataDefine.RecvQuestOrderGet	m_ServerOrderQuestDetail = null;

	//	------------------------------------------------

	//	Start
	//	Update
	//	RestoreFunc
	//	TutorialRestore

#region System

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Nothing advances while LayoutSwitchUpdate returns false.
	/// </summary>
	public void Update()
	{
		if(LayoutSwitchUpdate() == false)
		{
			return;
		}

		// The step is copied before dispatch so the trigger below can tell whether this frame
		// changed it.
		RESTORE_SEQ curSeq = m_RestoreSeq;
		switch(curSeq)
		{
		case RESTORE_SEQ.SEQ_INIT:
			RestoreFuncInit();
			break;

		case RESTORE_SEQ.SEQ_CHK_ID:
			RestoreFuncChkID();
			break;

		case RESTORE_SEQ.SEQ_CHK_VERSION:
			RestoreFuncChkVersion();
			break;

		case RESTORE_SEQ.SEQ_CHK_DIALOG:
			RestoreFuncChkDialog();
			break;

		case RESTORE_SEQ.SEQ_CHK_DIALOG_ERROR:
			RestoreFuncChkDialogError();
			break;

		case RESTORE_SEQ.SEQ_CHK_DATA_CONVERT:
			RestoreFuncChkDataConvert();
			break;
		
		case RESTORE_SEQ.SEQ_CHK_FINISH_CANCEL:
			RestoreFuncChkFinishCancel();
			break;

		case RESTORE_SEQ.SEQ_CHK_FINISH_PASS:
			RestoreFuncChkFinishPass();
			break;
		}
		
		// A change makes the new step see m_RestoreSeqTriger == true on its first call in the next
		// frame.
		if(m_RestoreSeq != curSeq)
		{
			m_RestoreSeqTriger = true;
		}
		else
		{
			m_RestoreSeqTriger = false;
		}
	}

	/// <summary>
	/// First step: handles a saved quest result whose version check fails, then picks the restore
	/// route if a restore or start parameter was saved before going into the game.
	/// </summary>
	public void RestoreFuncInit()
	{
		//
		// Result Version
		//
		if(Singleton<LocalSaveManager>.Instance.LoadFuncResultVersionCheck() == false)
		{
			Debug.Log("Quest Result Version NG!");

			//
			// Result Version NG => Tutorial Back
			//
			if(Singleton<LocalSaveManager>.Instance.LoadFuncGoesToMenuResultChk() == true)
			{
				// Only while the tutorial is unfinished does a failed result roll tutorial
				// progress back.
				if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
				{
					TutorialRestoreResultNG();
				}
			}

			// The saved result is discarded and the current version saved, so this branch does not
			// repeat on the next pass.
			Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuResult(null);
			Singleton<LocalSaveManager>.Instance.SaveFuncResultVersion();
		}

		//
		// Restore 確認ルートへ
		//
		if(Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameRestoreChk() == true ||
		   Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameStartChk() == true)
		{
			// Either saved parameter means a quest may have been left mid-play, so the server is
			// asked; with neither, the check ends at once.
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_ID;
		}
		else
		{
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_FINISH_PASS;
		}
	}

	//
	//	サーバからの依頼発行(Quest ID) =>   SEQ_CHK_VERSIONへ
	//
	public void RestoreFuncChkID()
	{
		// First frame of the step: send the short request (argument 0) and wait.
		if(m_RestoreSeqTriger == true)
		{
			m_ServerOrderQuestUniID = ServerDataUtilSend.SendPacketAPI_QuestOrderGet(0);	// 1:詳細情報, 0:少量の情報
			return;
		}

		// Waits for every pending packet, not just this one, before reading the result.
		bool result = ServerDataUtilSend.CheckPacketFinishAll();
		if(result == false)
		{
			return;
		}

		// The response is read from the shared ServerDataParam slot, and is only kept if the
		// packet code is a success and it holds a result.
		PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_ServerOrderQuestUniID);
		{
			m_ServerOrderQuest = null;
			if(packetResult != null && packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				if(ServerDataParam.m_RecvPacketQuestOrderGet != null &&
					ServerDataParam.m_RecvPacketQuestOrderGet.result != null)
				{
					m_ServerOrderQuest = ServerDataParam.m_RecvPacketQuestOrderGet;
				}

				// The slot is cleared after a success so that the detailed request later in the
				// sequence can't read this short response as its own.
				ServerDataParam.m_RecvPacketQuestOrderGet = null;
			}
			else if(packetResult == null)
			{
				Debug.LogError("PacketResult Instance Error! - ??????????????");
			}
			else
			{
				Debug.LogError("PacketResult Code Error! - " + packetResult.m_PacketCode);
			}
		}

		// A missing response or quest_id 0 means there's no quest to resume on the server, so the
		// check is cancelled.
		if(m_ServerOrderQuest == null || m_ServerOrderQuest.result == null || m_ServerOrderQuest.result.quest_id == 0)
		{
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_FINISH_CANCEL;
		}
		else
		{
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_VERSION;
		}
	}

	//
	//	復旧バージョンの確認 → SEQ_CHK_DIALOGへ
	//
	public void RestoreFuncChkVersion()
	{
		// A restore version that fails the local check cancels without asking the player.
		bool result = Singleton<LocalSaveManager>.Instance.LoadFuncRestoreVersionCheck();
		if(result == false)
		{
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_FINISH_CANCEL;
		}
		else
		{
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_DIALOG;
		}
	}

	//
	//	復帰確認ダイアログ → SEQ_CHK_DATA_CONVERTへ
	//
	public void RestoreFuncChkDialog()
	{
		// While the tutorial is unfinished the dialog is skipped and the quest is resumed without
		// asking.
		if(m_RestoreSeqTriger == true)
		{
			if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
			{
				//ダイアログは出さない
				m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_DATA_CONVERT;
			}
			else
			{
				m_DialogRestoreEnable = DialogManager.Open2B("BATTLE_RETURN_TITLE", "BATTLE_RETURN", "BTN_HAI", "BTN_IIE", false, false);
			}

			return;
		}

		//人が操作してないなら、そのままに
		if(m_DialogRestoreEnable != null && m_DialogRestoreEnable.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_NONE)
		{
			return;
		}

		// Button 01 is the "BTN_HAI" button and goes on to resume; any other button cancels.
		if(m_DialogRestoreEnable.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
		{
			m_DialogRestoreEnable = null;
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_DATA_CONVERT;
		}
		else
		{
			m_DialogRestoreEnable = null;
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_FINISH_CANCEL;
		}
	}

	//
	//	クエスト詳細情報の取得 & 復旧データの設定 → 
	//
	public void RestoreFuncChkDataConvert()
	{
		// First frame: send the detailed request (argument 1).
		if(m_RestoreSeqTriger == true)
		{
			m_ServerOrderQuestDetailUniID = ServerDataUtilSend.SendPacketAPI_QuestOrderGet(1);
			return;
		}

		// If no packet ID came back, the wait is skipped and the result lookup below runs at once.
		if(m_ServerOrderQuestDetailUniID != 0)
		{
			bool result = ServerDataUtilSend.CheckPacketFinishAll();
			if(result == false)
			{
				return;
			}
		}

		m_ServerOrderQuestDetail = null;
		// Same read as RestoreFuncChkID: take the shared slot only on success, then clear it.
		PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_ServerOrderQuestDetailUniID);
		{
			if(packetResult != null && packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				if(ServerDataParam.m_RecvPacketQuestOrderGet != null &&
					ServerDataParam.m_RecvPacketQuestOrderGet.result != null)
				{
					m_ServerOrderQuestDetail = ServerDataParam.m_RecvPacketQuestOrderGet;
				}

				ServerDataParam.m_RecvPacketQuestOrderGet = null;
			}
			else if(packetResult == null)
			{
				Debug.LogError("PacketResult Instance Error! - ??????????????");
			}
			else
			{
				Debug.LogError("PacketResult Code Error! - " + packetResult.m_PacketCode);
			}
		}

		// A missing detailed response here goes to the error dialog, unlike the short request,
		// which cancels quietly.
		if(m_ServerOrderQuestDetail == null || m_ServerOrderQuestDetail.result == null || m_ServerOrderQuestDetail.result.quest_id == 0)
		{
			m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_DIALOG_ERROR;
		}
		else
		{
			// Counts stay 0 unless the saved restore parameter matches, which keeps both resume
			// flags below false.
			uint nContinueCt = 0;
			uint nResetCt = 0;
			bool bQuestIDMatch = false;

			if(m_ServerOrderQuestDetail.result.quest != null)
			{
				SceneGoesParamToGameMainRestore goesParamRestore = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameRestore();
				SceneGoesParamToGameMain goesParamStart = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameStart();
				// Continue and reset counts are taken only from the restore parameter; a match on
				// the start parameter sets the match flag but leaves both counts 0.
				if(goesParamRestore != null && goesParamRestore.m_QuestMissionID == m_ServerOrderQuestDetail.result.quest_id)
				{
					Debug.Log("Quest Restore - " + goesParamRestore.m_QuestMissionID + " , " + m_ServerOrderQuestDetail.result.quest_id);
					bQuestIDMatch = true;
					nContinueCt = m_ServerOrderQuestDetail.result.continue_ct;
					nResetCt = m_ServerOrderQuestDetail.result.reset_ct;
				}
				if(goesParamStart != null && goesParamStart.m_QuestMissionID == m_ServerOrderQuestDetail.result.quest_id)
				{
					Debug.Log("Quest Restore Start - " + goesParamStart.m_QuestMissionID + " , " + m_ServerOrderQuestDetail.result.quest_id);
					bQuestIDMatch = true;
				}
			}

			//
			// Quest ID Check
			//
			if(bQuestIDMatch == false)
			{
				// A quest the local save doesn't know is cancelled quietly during the tutorial and
				// reported with the error dialog otherwise.
				if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
				{
					m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_FINISH_CANCEL;
				}
				else
				{
					m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_DIALOG_ERROR;
				}

				return;
			}

			//
			// Continue / Reset
			//
			ResidentParam.m_QuestRestoreContinue = false;
			ResidentParam.m_QuestRestoreReset = false;
			LocalSaveContinue param = Singleton<LocalSaveManager>.Instance.LoadFuncInGameContinue();
			LocalSaveReset resetParam = Singleton<LocalSaveManager>.Instance.LoadFuncInGameReset();
			// Continue is checked first, so both flags can't be set; e.g. server continue_ct 2 and
			// saved nContinueCt 2 sets continue and reset is not looked at, while counts of 0 set
			// neither.
			if(param != null && param.nContinueCt == nContinueCt && nContinueCt > 0)
			{
				ResidentParam.m_QuestRestoreContinue = true;
			}
			else if(resetParam != null && resetParam.nResetCt == nResetCt && nResetCt > 0)
			{
				ResidentParam.m_QuestRestoreReset = true;
			}

			//
			// Data Received!
			//
			TitleMenuParam.m_RestoreQuestBuild = m_ServerOrderQuestDetail.result.quest;

			//
			// Tutorial Convert
			//
			if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
			{
				// During the tutorial, groups of the current chapter are rebooted so it can be
				// played again from the resumed quest.
				TutorialRestoreOK();
			}

			//
			// Resotre true & GotoBattle!
			//
			TitleMenuParam.m_RestoreRecovery = true;
			// Success: the quest data is in TitleMenuParam.m_RestoreQuestBuild and
			// m_RestoreRecovery is true when the page switch is requested.
			Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false);
		}
	}

	//
	//	復旧エラーダイアログ → SEQ_CHK_FINISH_CANCELへ
	//
	public void RestoreFuncChkDialogError()
	{
		if(m_RestoreSeqTriger == true)
		{
			// Opened once on the first frame; later frames poll it.
			m_DialogRestoreError = DialogManager.Open1B("ERROR_RESTORE_BREAK_TITLE", "ERROR_RESTORE_BREAK_MSG", "BTN_OK", false, true);//復旧処理に失敗しました。
		}
		else
		{
			if(m_DialogRestoreError != null)
			{
				// Any button closes the step's interest in the dialog; the step moves on one frame
				// later, when the reference is null.
				bool bOkChk = m_DialogRestoreError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE;
				if(bOkChk == true)
				{
					m_DialogRestoreError = null;
				}
			}
			else
			{
				// Also reached at once if Open1B returned null.
				m_RestoreSeq = RESTORE_SEQ.SEQ_CHK_FINISH_CANCEL;
			}
		}
	}

	//
	//	P219_ゲーム終了フロー
	//
	public void RestoreFuncChkFinishCancel()
	{
		// During the tutorial, progress is rolled back to before the quest that can't be resumed.
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
		{
			//Ex.練習のフローに戻す
			TutorialRestoreNG();
		}

		if(Singleton<LocalSaveManager>.Instance != null)
		{
			// Saved game-entry parameters are cleared and the restore version saved, so the next
			// RestoreFuncInit takes the pass route.
			Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameRestore(null);
			Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(null);
			Singleton<LocalSaveManager>.Instance.SaveFuncRestoreVersion();
		}

		// Page switch with no recovery, so no quest is resumed.
		TitleMenuParam.m_RestoreRecovery = false;
		Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false);
	}

	//
	//	復旧ルート終了 & 移動
	//
	public void RestoreFuncChkFinishPass()
	{
		// Nothing was pending, so the page switch is requested with recovery off and no saved data
		// touched.
		TitleMenuParam.m_RestoreRecovery = false;
		Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false);
	}

#endregion

#region Action

	//受信 / 復旧できません
	protected void TutorialRestoreNG()
	{
		// Rolls the tutorial back when a quest can't be resumed. If the tutorial reports it may be
		// skipped, it is marked skipped and nothing is rolled back.
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
		{
			//
			//        P156_チュートリアル設計書_メイン1_ゲーム開始800
			//
			if(Singleton<TutorialManager>.Instance.TutorialChkSkip() == true)
			{
				Singleton<TutorialManager>.Instance.TutorialSetSkip();
				return;	//ここで帰還!
			}

			//
			// EnemyIcon終了以降で復旧の場合、前回の段階まで巻き戻す
			//
			uint requestPoint = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameStartQuestID();
			// The quest ID saved for a new start is used first, then the one saved for a restore;
			// 0 from both leaves the tutorial as it is.
			if(requestPoint == 0)
			{
				requestPoint = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameRestoreQuestID();
			}

			if(requestPoint == 0)
			{
				return;
			}

			//
			// 復旧できない場合は移動前の段階まで戻す
			//
			TUTORIAL_GROUP groupStartEx = TUTORIAL_GROUP.GROUP_MAX;	//指定グループのルート開始前の節
			TUTORIAL_GROUP groupEndEx = TUTORIAL_GROUP.GROUP_MAX;	//グループの終了節(つまり次のグループのスタート前の節)
			// Odd points 1, 3, 5 are handled with the first quest chapter, even points 2, 4, 6
			// with the second; any other value changes nothing.
			if(requestPoint == 1 || requestPoint == 3 || requestPoint == 5)	//1-1, 1-2, 1-3
			{
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST1_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST1_END;

				// Both marker groups are excluded: with QUEST1_START at n and QUEST1_END at n+4,
				// groups n+1 to n+3 are rebooted and saved.
				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupReboot((TUTORIAL_GROUP)(groupCurrent));
					Singleton<TutorialManager>.Instance.TutorialGroupRebootSave((TUTORIAL_GROUP)(groupCurrent));
				}

				// The party select group is rebooted as well, so the menu steps before the quest
				// run again.
				Singleton<TutorialManager>.Instance.TutorialGroupReboot(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_SELECT);
				Singleton<TutorialManager>.Instance.TutorialGroupRebootSave(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_SELECT);

				Debug.Log("Tutorial Quest Reboot 1 , RequestPoint - " + requestPoint);
			}
			else if(requestPoint == 2 || requestPoint == 4 || requestPoint == 6)	//1-4, 1-5, 1-6
			{
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST2_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST2_END;

				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupReboot((TUTORIAL_GROUP)(groupCurrent));
					Singleton<TutorialManager>.Instance.TutorialGroupRebootSave((TUTORIAL_GROUP)(groupCurrent));
				}

				Singleton<TutorialManager>.Instance.TutorialGroupReboot(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL);
				Singleton<TutorialManager>.Instance.TutorialGroupRebootSave(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL);

				//	前の章の終了world voice部分はこの段階で流しときましょう
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST1_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST1_END;

				// For the second chapter the first chapter's groups are marked finished, since
				// that chapter was already played.
				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupFinish((TUTORIAL_GROUP)(groupCurrent));
				}

				Debug.Log("Tutorial Quest Reboot 2 , RequestPoint - " + requestPoint);
			}
		}
	}

	//受信 / クエストから復旧(ok)
	protected void TutorialRestoreOK()
	{
		// Same rollback as TutorialRestoreNG for a quest that will be resumed, but it has no skip
		// check, doesn't save the rebooted groups, and leaves the party select and unit evol
		// groups alone.
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
		{
			//
			// EnemyIcon終了以降で復旧の場合、前回の段階まで巻き戻す
			//
			uint requestPoint = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameStartQuestID();
			if(requestPoint == 0)
			{
				requestPoint = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToGameRestoreQuestID();
			}

			if(requestPoint == 0)
			{
				return;
			}

			//
			// 復旧してよぬ場合は移動しちゃった段階まで戻す
			//
			TUTORIAL_GROUP groupStartEx = TUTORIAL_GROUP.GROUP_MAX;	//指定グループのルート開始前の節
			TUTORIAL_GROUP groupEndEx = TUTORIAL_GROUP.GROUP_MAX;	//グループの終了節(つまり次のグループのスタート前の節)
			if(requestPoint == 1 || requestPoint == 3 || requestPoint == 5)	//1-1, 1-2, 1-3
			{
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST1_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST1_END;

				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					// Reboot only; no TutorialGroupRebootSave here.
					Singleton<TutorialManager>.Instance.TutorialGroupReboot((TUTORIAL_GROUP)(groupCurrent));
				}

				Debug.Log("Tutorial Quest Reboot 1 - " + requestPoint);
			}
			else if(requestPoint == 2 || requestPoint == 4 || requestPoint == 6)	//1-4, 1-5, 1-6
			{
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST2_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST2_END;

				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupReboot((TUTORIAL_GROUP)(groupCurrent));
				}

				//	前の章の終了world voice部分はこの段階で流しときましょう
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST1_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST1_END;

				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupFinish((TUTORIAL_GROUP)(groupCurrent));
				}

				Debug.Log("Tutorial Quest Reboot 2 - " + requestPoint);
			}
		}
	}

	//P201　受信 / クエストからリザルトへ(ng)	//result@1
	protected void TutorialRestoreResultNG()
	{
		//結果が違うなら、進行中の途中から
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
		{
			//
			// EnemyIcon終了以降で復旧の場合、前回の段階まで巻き戻す
			//
			uint requestPoint = Singleton<LocalSaveManager>.Instance.LoadFuncGoesToMenuResultQuestID();

			// Rolls back using only the quest ID saved for the menu result, with no fallback to
			// the game-entry IDs and no skip check; 0 leaves the tutorial unchanged.
			if(requestPoint == 0)
			{
				return;
			}

			//
			// 復旧できない場合は移動前の段階まで戻す
			//
			TUTORIAL_GROUP groupStartEx = TUTORIAL_GROUP.GROUP_MAX;	//指定グループのルート開始前の節
			TUTORIAL_GROUP groupEndEx = TUTORIAL_GROUP.GROUP_MAX;	//グループの終了節(つまり次のグループのスタート前の節)
			if(requestPoint == 1 || requestPoint == 3 || requestPoint == 5)	//1-1, 1-2, 1-3
			{
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST1_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST1_END;

				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupReboot((TUTORIAL_GROUP)(groupCurrent));
					Singleton<TutorialManager>.Instance.TutorialGroupRebootSave((TUTORIAL_GROUP)(groupCurrent));
				}

				// Saved the same way as in TutorialRestoreNG.
				Singleton<TutorialManager>.Instance.TutorialGroupReboot(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_SELECT);
				Singleton<TutorialManager>.Instance.TutorialGroupRebootSave(TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_SELECT);

				Debug.Log("Tutorial Quest Reboot 1 , RequestPoint - " + requestPoint);
			}
			else if(requestPoint == 2 || requestPoint == 4 || requestPoint == 6)	//1-4, 1-5, 1-6
			{
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST2_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST2_END;

				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupReboot((TUTORIAL_GROUP)(groupCurrent));
					Singleton<TutorialManager>.Instance.TutorialGroupRebootSave((TUTORIAL_GROUP)(groupCurrent));
				}

				Singleton<TutorialManager>.Instance.TutorialGroupReboot(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL);
				Singleton<TutorialManager>.Instance.TutorialGroupRebootSave(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL);

				//	前の章の終了world voice部分はこの段階で流しときましょう
				groupStartEx = TUTORIAL_GROUP.GROUP________________QUEST1_START;
				groupEndEx   = TUTORIAL_GROUP.GROUP________________QUEST1_END;

				for(int groupCurrent = (int)(groupStartEx + 1);
					groupCurrent < (int)(groupEndEx);
					groupCurrent++)
				{
					Singleton<TutorialManager>.Instance.TutorialGroupFinish((TUTORIAL_GROUP)(groupCurrent));
				}

				Debug.Log("Tutorial Quest Reboot 2 , RequestPoint - " + requestPoint);
			}
		}
	}

#endregion

	/// <summary>
	/// On activation every field goes back to its start value so the check starts again from
	/// SEQ_INIT with the trigger set; deactivation leaves them as they are.
	/// </summary>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);

		//
		// 初期値にする
		//
		if(bActive == false)
		{
			return;
		}

		m_DialogRestoreError = null;
		m_DialogRestoreEnable = null;

		m_ServerOrderQuestUniID = 0;
		m_ServerOrderQuest = null;

		m_ServerOrderQuestDetailUniID = 0;
		m_ServerOrderQuestDetail = null;

		// Without this the next activation would resume at the step where the last one ended.
		m_RestoreSeq = RESTORE_SEQ.SEQ_INIT;
		m_RestoreSeqTriger = true;
	}
}
