/*
 * Runs a main-menu page that presents achievement results one at a time and then moves on. Each
 * frame after the page switch completes, Update waits for any open dialog. It then shows the clear
 * dialog for the next cleared achievement not yet saved as shown, announces new achievements, and
 * finally routes to the achievement list or the stored next page. PageSwitchSetting resets the
 * shared MainMenuParam flags when the page becomes active.
 */
using UnityEngine;

public class MainMenuSeqAchievementClear : MainMenuSeq
{
	protected override void Start()
	{
		base.Start();
	}

	public void Update()
	{
		if (!PageSwitchUpdate())
		{
			//切替中

			return;
		}
		
		//------------------------------------
		// 表示後処理
		
		if (m_GotoTitleDialog != null)
		{
			// Any button press on this dialog requests the title scene; the return keeps the rest
			// of the page idle while the dialog is set.
			if (m_GotoTitleDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				Singleton<SceneManager>.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
				m_GotoTitleDialog = null;

				// 街の曲とめとく
				SoundUtil.StopBGM( false );
			}
			return;
		}

		// Waiting on both dialog kinds means the sequence advances only after the current dialog
		// closes, so each pass shows at most one dialog.
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk( MM_DIALOG.DIALOG_ACHIEVEMENT_CLEAR))
		{
			return;
		}

		if (Singleton<DialogManager>.Instance.IsDialogActive(DIALOG_TYPE.TYPE_MULTI))
		{
			return;
		}

		if ( !MainMenuParam.m_AchievementClear_AnswerOpen )
		{
			//達成条件達成チェック
			if (ResidentParam.m_AchievementClear != null)
			{
				// The ids already shown are reloaded from local save on every pass.
				TemplateList<uint> tempList = new TemplateList<uint>(Singleton<LocalSaveManager>.Instance.LoadFuncAchievementEnsyutsu());
				for (int i = 0; i < ResidentParam.m_AchievementClear.m_BufferSize; i++)
				{
					ServerDataDefine.PacketAchievement data = ResidentParam.m_AchievementClear[i];
					if (data == null)
					{
						continue;
					}

					// 達成済みの実績か
					if (data.server_state != 2)
					{
						continue;
					}

					// 演出済みの実績か
					if (tempList != null && tempList.ChkInside(TemplateListSort.ChkInsideUint, data.fix_id))
					{
						continue;
					}

					// Only the first eligible entry is handled; the return leaves the remaining
					// entries for later passes.
					MainMenuParam.m_AchievementClear_FixID = data.fix_id;
					MainMenuParam.m_AchievementClear_AnswerOpen = false;
					MainMenuParam.m_AchievementClear_AnswerWait = false;

					// ダイアログスタート
					Singleton<MainMenuDialogManager>.Instance.DialogStart( MM_DIALOG.DIALOG_ACHIEVEMENT_CLEAR);

					// 演出済みの実績にする
					Singleton<LocalSaveManager>.Instance.SaveFuncAchievementEnsyutsu(data.fix_id);

					// アンダーメッセージ更新
					if (!m_UnderMessageChanged)
					{
						// The flag limits this under-message to once per page activation, because
						// PageSwitchSetting clears it.
						m_UnderMessageChanged = true;
						MainMenuFixPlayerParam.UnderMsgRequest(
							Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_ACHIEVEMENT_CREAR"));
					}
					
					return;
				}
			}


			if (ResidentParam.m_AchievementNewCnt > 0)
			{
				MultiDialogStatus	dialogStatus = new MultiDialogStatus();  

				dialogStatus.SetParamDialog1B(GameTextUtil.GetText("ACHIEVMENT_NEW_ANNOUNCE_TITLE"),
											  GameTextUtil.GetText("ACHIEVMENT_NEW_ANNOUNCE_DETAIL"), 
											  "BTN_OK", 
											  true);

                dialogStatus.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_01;
                dialogStatus.backkey_se = SEID.SE_MENU_RET;
												
                Singleton<DialogManager>.Instance.DialogRequestOpen(dialogStatus);

				// Zeroing the count makes the announcement appear only once.
				ResidentParam.m_AchievementNewCnt = 0;
				return;
			}
		}

		// When the answer flag is set, every entry in the clear list is saved as shown, the list
		// is deleted, and the page moves to the achievement list. Otherwise it goes to the stored
		// next page, and the gacha list uses its own root switch.
		if (MainMenuParam.m_AchievementClear_AnswerOpen && ResidentParam.m_AchievementClear != null)
		{
			//演出済みの実績にする
			TemplateList<uint> tempList = new TemplateList<uint>();
			for (int i = 0; i < ResidentParam.m_AchievementClear.m_BufferSize; i++)
			{
				tempList.Add(ResidentParam.m_AchievementClear[i].fix_id);
			}
			Singleton<LocalSaveManager>.Instance.SaveFuncAchievementEnsyutsu(tempList.ToArray());

			ResidentParam.DelAchievementClear();
			MainMenuParam.m_BlendBuildUpBaseUnitId = 0;

			Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST, false, false );
		}
		else if ( MainMenuParam.m_AchievementClear_NextPage == MAINMENU_SEQ.SEQ_GACHA_LIST )
		{
			Singleton<MainMenuManager>.Instance.PageSwitchGachaRoot();
		}
		else
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MainMenuParam.m_AchievementClear_NextPage,false,false);
		}
	}
	
	// ページ切り替え設定
	protected override void PageSwitchSetting( bool bActive,bool bBack  )
	{
		base.PageSwitchSetting( bActive,bBack );
	
		if(bActive == false)
		{
			return;
		}

		// Resets the clear state, so each activation starts with no selected achievement and no
		// pending answer.
		MainMenuParam.m_AchievementClear_FixID = 0;
		MainMenuParam.m_AchievementClear_AnswerOpen = false;
		MainMenuParam.m_AchievementClear_AnswerWait = false;
		m_UnderMessageChanged = false;

		if (!MainMenuParam.m_AchievementListGet)
		{
			MainMenuParam.m_AchievementListGet = true;
		}
	}

	private Dialog m_GotoTitleDialog = null;
	private bool m_UnderMessageChanged = false;
}
