using UnityEngine;

/// <summary>
/// Dialog step for an existing friend: toggle favourite in local save, open unit details, or remove
/// the friend after confirmation.
/// </summary>
public class MainMenuDialogSeqFriendFavorite : LayoutSwitchSeq
{
	//	協定扱い
	uint m_PacketUniqueID;
	Dialog m_DeleteChkDialog = null;

	Dialog m_UnitDialog = null;

	bool m_FavoriteNow;

	//*************************************************************
	//
	//*************************************************************
	public void Update()
	{

		if (LayoutSwitchUpdate() == false) return;

		//	削除確認ダイアログ起動
		if (m_DeleteChkDialog != null)
		{
			if (m_DeleteChkDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Yes sends the refusal and keeps the step open for the result; No ends it.
				// Neither branch closes this dialog itself.
				if (m_DeleteChkDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					uint[] user_ids = new uint[1];
					user_ids[0] = MainMenuParam.m_DialogFriendFavorite.user_id;		//	フレンド削除リクエスト送信

					m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendRefusal(user_ids);
				}
				if (m_DeleteChkDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02)
				{
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}
				m_DeleteChkDialog = null;
			}
			else
			{
				if (Input2DManager.Instance != null)
				{
					//	常時走らせて良いと思う
					if (Input2DManager.Instance.m_BackButonInputTrigger == true)
					{
						m_DeleteChkDialog.Close();
						m_DeleteChkDialog = null;

						Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					}
				}
			}
			return;
		}
		//	確認ダイアログ
		if (m_PacketUniqueID != 0)
		{
			//	完了してない場合は帰る
			if (ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
			{
				return;
			}

			PacketDataResult result = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			// On failure the error dialog is opened without being tracked; the step ends at once
			// and returns to the friend list.
			if (result == null)
			{
				//	通信失敗(エラー番号省略)
				//	⇒シーケンス
				//	⇒表示
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE",
													"ERROR_MSG_WIDEUSE",
													"BTN_OK",
													true,
													true);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);

				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_LIST, false, false);
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				return;
			}
			else
			{
				if (result.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
				{
					//	失敗(エラー番号表示)
					//	⇒シーケンス
					//	⇒表示
					DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE",
														"ERROR_MSG_WIDEUSE",
														"BTN_OK",
														true,
														true);

					SoundUtil.PlaySE(SEID.SE_MENU_NG);

					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_LIST, false, false);
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					return;
				}
			}

			//	Listデータの更新(フレンド削除分を詰める)
			if (ServerDataParam.m_RecvPacketFriendRefusal != null)
			{
				if (ServerDataParam.m_RecvPacketFriendRefusal.result != null)
				{
					// The reply's friend list replaces the stored list, dropping the removed
					// friend.
					Singleton<UserDataAdmin>.Instance.m_StructFriendList = UserDataAdmin.FriendListClipNotExist(ServerDataParam.m_RecvPacketFriendRefusal.result.friend);
				}
			}

			//	破棄
			ServerDataParam.m_RecvPacketFriendRefusal = null;
			m_PacketUniqueID = 0;

			//	遷移
			SoundUtil.PlaySE(SEID.SE_MENU_NG);

			// Unfinished tutorials return straight to the friend list; otherwise the achievement
			// screen runs first and then returns there.
			if (Singleton<TutorialManager>.Instance != null)
			{
				if (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_LIST, false, false);
				}
				else
				{
					MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST;
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
				}
			}
			else
			{
				MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
			}

			//	遷移
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}
		if (m_UnitDialog != null)
		{
			// The back key here is read from InputDialogManager, unlike the other steps, which
			// read Input2DManager.
			if ((m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_RET)		//	戻る
				|| (InputDialogManager.Instance.m_BackButonInputTrigger == true)		//	Dialog戻る
				)
			{
				m_UnitDialog.Close();
				m_UnitDialog = null;

				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				//	遷移
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			//	お気より登録削除(既登録のみ)
			else if ( m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_03 )
			{
				//	Dialog終了
				m_UnitDialog.Close();
				m_UnitDialog = null;

				//	削除確認ダイアログ起動
				if (m_FavoriteNow == false)
				{
					m_DeleteChkDialog = DialogManager.Open2B("FRIEND_DIALOG_DELETE_TITLE",
																	"FRIEND_DIALOG_DELETE_DETAIL",
															"BTN_HAI",
															"BTN_IIE",
															true,
															true);
					
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
				else
				{
					//	あり得ないケース
					DialogManager.Open1B("FRIEND_DIALOG_ERR_FAVERITE_DELETE_TITLE",
														"FRIEND_DIALOG_ERR_FAVERITE_DELETE",
														"BTN_OK",
														true,
														true);
					
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					//	⇒制御シーケンス
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
				}

			}
			//	お気に入り登録(強調表示)
			else if ( m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
			{
				// The favourite state is stored only locally; the flags tell the friend list which
				// way it changed.
				if (m_FavoriteNow == false)
				{
					//	記録（更新情報：お気に入り登録）
					Singleton<LocalSaveManager>.Instance.SaveFuncAddFavoriteFriend(MainMenuParam.m_DialogFriendFavorite.user_id, true, false);
					//	⇒制御シーケンス
					MainMenuParam.m_DialogFriendFavoriteTriger = true;
					MainMenuParam.m_DialogFriendFavoriteRelease = false;

					SoundUtil.PlaySE(SEID.SE_MENU_OK2);
				}
				else
				{
					//	記録（更新情報：お気に入り解除）
					Singleton<LocalSaveManager>.Instance.SaveFuncAddFavoriteFriend(MainMenuParam.m_DialogFriendFavorite.user_id, false, true);
					//	⇒制御シーケンス
					MainMenuParam.m_DialogFriendFavoriteTriger = false;
					MainMenuParam.m_DialogFriendFavoriteRelease = true;

					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
				//	UIの終了
				m_UnitDialog.Close();
				m_UnitDialog = null;

				//	遷移
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
			else if (m_UnitDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02)
			{
				//	ユニット詳細
				//	選択キャライメージ
				MainMenuParam.m_CharaDetailCharaLevel = MainMenuParam.m_DialogFriendFavorite.unit.level;			//	レベル
				MainMenuParam.m_CharaDetailCharaID = MainMenuParam.m_DialogFriendFavorite.unit.id;				//	IDから検索
				MainMenuParam.m_CharaDetailCharaExp = MainMenuParam.m_DialogFriendFavorite.unit.exp;
				MainMenuParam.m_CharaDetailCharaAddPow = MainMenuParam.m_DialogFriendFavorite.unit.add_pow;
				MainMenuParam.m_CharaDetailCharaAddHP = MainMenuParam.m_DialogFriendFavorite.unit.add_hp;
				
				MainMenuParam.m_CharaDetailCharaLBSkillLV = MainMenuParam.m_DialogFriendFavorite.unit.limitbreak_lv;
				// Link fields are read from unit_link without a null check; only unit is checked
				// during setup.
				MainMenuParam.m_CharaDetailCharaLinkTYPE = MainMenuParam.m_DialogFriendFavorite.unit_link.link_info;
				MainMenuParam.m_CharaDetailCharaLinkID = MainMenuParam.m_DialogFriendFavorite.unit_link.id;
				MainMenuParam.m_CharaDetailCharaLinkLv = MainMenuParam.m_DialogFriendFavorite.unit_link.level;
				MainMenuParam.m_CharaDetailCharaLinkAddPow = MainMenuParam.m_DialogFriendFavorite.unit_link.add_pow;
				MainMenuParam.m_CharaDetailCharaLinkAddHP = MainMenuParam.m_DialogFriendFavorite.unit_link.add_hp;
				MainMenuParam.m_CharaDetailCharaLinkPoint = MainMenuParam.m_DialogFriendFavorite.unit.link_point;

				//	戻り先
				MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_FRIEND_LIST;

				//	遷移
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);

				//	UIの終了処理
				m_UnitDialog.Close();
				m_UnitDialog = null;
				SoundUtil.PlaySE(SEID.SE_MENU_OK);

				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}

		}
	}
	//*************************************************************
	//
	//*************************************************************
	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting(bActive);

		if( bActive == false )	return;

		m_PacketUniqueID = 0;
		//--------------------------------
		//	パラメータのチェック
		//--------------------------------
		if( MainMenuParam.m_DialogFriendFavorite == null || MainMenuParam.m_DialogFriendFavorite.unit == null )
		{
			//	終了
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			Debug.LogError("Friend Param None!!");
			return;
		}
		// The unit must exist in master data; otherwise the dialog step ends before any dialog
		// opens.
		MasterDataParamChara charadata = MasterDataUtil.GetCharaParamFromID( MainMenuParam.m_DialogFriendFavorite.unit.id );
		if( charadata == null )
		{
			//	終了
			Debug.LogError("Dialog Friend Favorite Chara MasterData None!! - "  + MainMenuParam.m_DialogFriendFavorite.unit.id);
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			return;
		}
		//	お気に入り検索キー
		TemplateList<uint> user_ids = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteFriend();
		if (user_ids == null)
		{
			m_FavoriteNow = false;
		}
		else
		{
			//	デフォルト動作：お気に入り登録
			m_FavoriteNow = false;
			// Linear search of the saved favourite ids; an empty or missing list means not a
			// favourite.
			for(int i = 0; i < user_ids.m_BufferSize; i++)
			{
				if (user_ids[i] == MainMenuParam.m_DialogFriendFavorite.user_id)
				{
					m_FavoriteNow = true;
					break;
				}
			}
		}
		//--------------------------------
		//	キャラUIの生成
		//--------------------------------
		DialogUnitStatus dus = new DialogUnitStatus();

		// Button 1 shows unfavourite or favourite according to the current saved state.
		if (m_FavoriteNow)
		{
			dus.button_message1 = GameTextUtil.GetText("FRIEND_DIALOG_FAVORITE_CLEAR");
		}
		else
		{
			dus.button_message1 = GameTextUtil.GetText("FRIEND_DIALOG_FAVORITE");
		}
		dus.button_message2 = GameTextUtil.GetText("UNIT_SELECT_BTN_DETAIL");
		dus.button_message3 = GameTextUtil.GetText("FRIEND_DIALOG_DELETE");

		dus.friend_status = MainMenuParam.m_DialogFriendFavorite;
		dus.wall_enable = true;

		m_UnitDialog = Singleton<DialogManager>.Instance.DialogRequestOpen(dus);
		// Buttons must not close the dialog themselves, so Update can read which one was pressed.
		m_UnitDialog.SetButtonSelectAutoClose(false);
	}
}
