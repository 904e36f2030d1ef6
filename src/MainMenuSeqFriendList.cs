/*
 * Drives the friend list screen of the main menu. It builds one character icon for each listed
 * friend from the user data, sorts the icons and can filter them, and shows them 100 at a time in
 * a draggable grid. PageSwitchSetting rebuilds the icons when the screen is entered fresh and
 * keeps them when returning, then calls SortTypeChangeFriend, which orders m_FriendList and calls
 * SetupCurrentList to place the current page's icons under the grid. Update runs as a priority
 * chain each frame, and most handled cases end the frame early: favorite dialog results, the sort
 * dialog, the back button, the refresh dialog and its server request, sort, filter, long press,
 * tap and finally paging. Sort and filter choices pass through static MainMenuParam fields and are
 * saved through LocalSaveManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuSeqFriendList : MainMenuSeq
{
	// GameObject's
	private UnityEngine.GameObject m_DragNGUIDragPanelObj;
	/// <summary>
	/// Added in Start to the draggable panel object. Update ignores long presses and taps while its
	/// m_DraggablePanelMoved flag is true, so lifting a finger after scrolling does not open
	/// anything. If the panel object is missing this stays null and those touches are never
	/// handled.
	/// </summary>
	private DraggablePanelMoveCheck m_DragNGUIDragPanelChk;
	private UnityEngine.GameObject m_DragNGUIGridObj;

	// List related.
	private const int LINKER_BUTTON_SORT_FRIEND = 0;
	private const int LINKER_BUTTON_LIST_UPDATE = 1;
	private const int LINKER_BUTTON_FILTER = 2;
	private const int LINKER_BUTTON_PAGE_BACK = 3;
	private const int LINKER_BUTTON_PAGE_NEXT = 4;
	private const int LINKER_LABEL_GROUP_RATE = 5;
	private const int LINKER_LIST_EMPTY = 6;
	private const int LINKER_MAX = 7;

	/// <summary>
	/// Confirmation dialog for refreshing the list; it is non-null while that dialog is open and is
	/// polled every frame in Update.
	/// </summary>
	private Dialog m_Dialog = null;
	/// <summary>
	/// Unique ID of the pending friend-list request, 0 when none is in flight. Update chooses
	/// between the dialog/touch path and the wait-for-response path on this value.
	/// </summary>
	private UInt32 m_PacketUniqueID = 0;
	/// <summary>
	/// user_id of the friend whose favorite dialog was opened by a tap; 0 when none. It is cleared
	/// once the favorite mark has been added or removed.
	/// </summary>
	private UInt32 m_DialogFriendUniqueID = 0;

	private UnityEngine.GameObject[] m_ObjectLinker = new UnityEngine.GameObject[LINKER_MAX];

	/// <summary>
	/// All icons built in PageSwitchSetting, in the current sort order. SortTypeChangeFriendFilter
	/// replaces it with a reordered list holding the same entry objects.
	/// </summary>
	private TemplateList<SortParamFriend> m_FriendList = new TemplateList<SortParamFriend>();

	private UnityEngine.GameObject m_FriendObjPrev = null;
	private UnityEngine.GameObject m_FriendObjNext = null;
	/// <summary>
	/// Page count at 100 entries per page, and the zero-based page now shown.
	/// </summary>
	private int m_ListNum = 0;
	private int m_ListCurrent = 0;

	private UnityEngine.Animation m_BtnFriendAnimation = null;

	/// <summary>
	/// Filter element buttons under the filter button; Start replaces this array with the one
	/// MainMenuUtil returns.
	/// </summary>
	private MainMenuUtil.FilterSelectInfo[] m_FilterInfoList = new MainMenuUtil.FilterSelectInfo[LINKER_MAX];

	// フィルター状態でのソート結果リスト
	private TemplateList<SortParamFriend> m_FriendFilterList = new TemplateList<SortParamFriend>();

	/// <summary>
	/// One row of the list: the server friend record, the instantiated icon object and its
	/// component, the character master data of the friend's unit, the favorite flag from local
	/// save, and the key that the sort-key callbacks compute and SortExec compares.
	/// </summary>
	public class SortParamFriend
	{
		public ServerDataDefine.PacketStructFriend m_FriendStruct = null;
		public UnityEngine.GameObject m_UnitObject = null;
		public MainMenuPartsCharaIcon m_UnitIconParts = null;
		public MasterDataParamChara m_UnitMasterData = null;
		public bool m_Favorite = false;
		public ulong m_SortNum = 0;
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		// リンカー登録
		m_ObjectLinker[LINKER_BUTTON_SORT_FRIEND] = UnityUtil.GetChildNode(base.gameObject, "ListSort");
		// Child objects are found by name under this object. Later code uses several of them
		// without null checks, so these names must exist under it.
		m_ObjectLinker[LINKER_BUTTON_LIST_UPDATE] = UnityUtil.GetChildNode(base.gameObject, "ListUpdate");
		m_ObjectLinker[LINKER_BUTTON_FILTER] = UnityUtil.GetChildNode(base.gameObject, "ListFilterBtn");
		m_ObjectLinker[LINKER_BUTTON_PAGE_BACK] = UnityUtil.GetChildNode(base.gameObject, "BackPage");
		m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT] = UnityUtil.GetChildNode(base.gameObject, "NextPage");
		m_ObjectLinker[LINKER_LABEL_GROUP_RATE] = UnityUtil.GetChildNode(base.gameObject, "PageNumMsg");
		m_ObjectLinker[LINKER_LIST_EMPTY] = UnityUtil.GetChildNode(base.gameObject, "ListEmptyLabel");

		// The page arrows are children of the back and next buttons; they are passed by ref each
		// time the page count is recomputed.
		m_FriendObjPrev = UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_PAGE_BACK], "SwitchArrow");
		m_FriendObjNext = UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT], "SwitchArrow");

		m_FilterInfoList = MainMenuUtil.SetFilterElementsInfoList(m_ObjectLinker[LINKER_BUTTON_FILTER]);

		// Played at the end of a full rebuild in PageSwitchSetting.
		m_BtnFriendAnimation = m_ObjectLinker[LINKER_BUTTON_LIST_UPDATE].GetComponent<UnityEngine.Animation>();

		m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(base.gameObject, "UIDraggablePanel");
		m_DragNGUIGridObj = UnityUtil.GetChildNode(m_DragNGUIDragPanelObj, "UIGrid");
		if (m_DragNGUIDragPanelObj != null)
		{
			this.m_DragNGUIDragPanelChk = m_DragNGUIDragPanelObj.AddComponent<DraggablePanelMoveCheck>();
		}

		return;
	}

	// Update is called once per frame
	public void Update()
	{
		// Processing stops for this frame whenever PageSwitchUpdate returns false.
		if (false == this.PageSwitchUpdate())
		{
			return;
		}

		// お気に入りフレンドダイアログが開いているとき
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_FRIEND_FAVORITE))
		{
			// 選択したフレンドによってアイコンのお気に入りMarkを変更
			if (m_DialogFriendUniqueID != 0)
			{
				// 登録
				if (MainMenuParam.m_DialogFriendFavoriteTriger == true)
				{
					// Register case: find the first entry with the stored user_id and a live icon,
					// show its favorite mark and stop. Both flags and the stored ID are cleared
					// afterwards whether or not a match was found, so each result is applied once.
					for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
					{
						if (m_FriendList[i] == null || m_FriendList[i].m_FriendStruct == null
							|| m_FriendList[i].m_FriendStruct.user_id != m_DialogFriendUniqueID || m_FriendList[i].m_UnitIconParts == null)
						{
							continue;
						}

						m_FriendList[i].m_UnitIconParts.SetObjectFavorite();
						m_FriendList[i].m_Favorite = true;
						break;
					}

					MainMenuParam.m_DialogFriendFavoriteTriger = false;
					MainMenuParam.m_DialogFriendFavoriteRelease = false;
					m_DialogFriendUniqueID = 0;
				}

				// 解除
				else if (MainMenuParam.m_DialogFriendFavoriteRelease == true)
				{
					// Release case: the same search, removing the mark and the flag instead.
					for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
					{
						if (m_FriendList[i] == null || m_FriendList[i].m_FriendStruct == null
							|| m_FriendList[i].m_FriendStruct.user_id != m_DialogFriendUniqueID || m_FriendList[i].m_UnitIconParts == null)
						{
							continue;
						}

						m_FriendList[i].m_UnitIconParts.DelObjectFavorite();
						m_FriendList[i].m_Favorite = false;
						break;
					}

					MainMenuParam.m_DialogFriendFavoriteTriger = false;
					MainMenuParam.m_DialogFriendFavoriteRelease = false;
					m_DialogFriendUniqueID = 0;
				}
			}

			// While the favorite dialog is active nothing else on the screen reacts, even before a
			// result arrives.
			return;
		}

		// お気に入りフレンド判定処理が行われておらず、IconPopUpが開いているとき
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA))
		{
			// The sort dialog is open; its choice arrives later through m_ReqestSort.
			return;
		}

		// Back(Ret)ボタン処理
		if (MainMenuParam.m_IsDialog == false)
		{
			// Back-to-title handling is skipped during an unfinished tutorial; when it reports
			// that it handled the input, the frame ends here.
			if (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)
			{
				if (this.BackToTitleCommon() == true)
				{
					return;
				}
			}
		}

		// With no request pending, handle the refresh dialog or a tap on the refresh button. A
		// pending request takes the else branch and blocks all later input until it finishes.
		if (m_PacketUniqueID == 0)
		{
			// ダイアログ表示中の処理
			if (m_Dialog != null)
			{
				// Back(Ret)ボタン時の処理.
				if (InputDialogManager.Instance.m_BackButonInputTrigger)
				{
					// The back key closes the dialog without sending a request.
					m_Dialog.Close();
					m_Dialog = null;
				}

				// フレンド一覧更新OK.
				else if (m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					// Yes: send the request. Its nonzero ID makes later frames wait in the else
					// branch.
					m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendListGet();
					m_Dialog.Close();
					m_Dialog = null;
				}

				// ダイアログ非表示.
				else if (m_Dialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02)
				{
					m_Dialog.Close();
					m_Dialog = null;
				}

				// While the dialog is open and no button has been chosen, every later check in
				// Update is skipped.
				return;
			}

			// タッチ(開始)判定.
			else
			{
				// フレンド一覧更新ダイアログ処理.
				// フレンド一覧最新の情報を確認するダイアログ
				if (Input2DManager.Instance.m_TouchObjectRelease != null
					&& Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_LIST_UPDATE]
					&& (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
				{
					// Two-button confirmation. The back key maps to the second (no) button and
					// plays the return sound.
					MultiDialogStatus tmpDialogStatus = new MultiDialogStatus();

					tmpDialogStatus.SetParamDialog2B(GameTextUtil.GetText("FRIEND_DIALOG_UPDATE_LIST_TITLE")
													, GameTextUtil.GetText("FRIEND_DIALOG_UPDATE_LIST_DETAIL")
													, "BTN_HAI", "BTN_IIE",true);

					tmpDialogStatus.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_02;
					tmpDialogStatus.backkey_se = SEID.SE_MENU_RET;

					// If the dialog manager does not open it, nothing else happens this frame and
					// a later tap can try again.
					m_Dialog = Singleton<DialogManager>.Instance.DialogRequestOpen(tmpDialogStatus);
					if (m_Dialog != null)
					{
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
					else
					{
						return;
					}
					return;
				}
			}
		}
		else
		{
			// Wait, frame by frame, until the request completes.
			if (ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) != true)
			{
				return;
			}

			PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);

			if (packetResult == null)
			{
				// No result at all: show the generic error. m_RecvPacketFriendListGet is left as
				// it is on this path.
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else
			{
				// A non-success code, or any missing level of the response, counts as an error and
				// the cached friend list is kept.
				if (packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS
					|| ServerDataParam.m_RecvPacketFriendListGet == null
					|| ServerDataParam.m_RecvPacketFriendListGet.result == null
					|| ServerDataParam.m_RecvPacketFriendListGet.result.friend == null)
				{
					DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
				else
				{
					// The cached friend list is replaced by the received list after
					// FriendListClipNotExist has processed it.
					Singleton<UserDataAdmin>.Instance.m_StructFriendList = UserDataAdmin.FriendListClipNotExist(ServerDataParam.m_RecvPacketFriendListGet.result.friend);
				}

				// The received packet is consumed so a later request cannot reuse it.
				ServerDataParam.m_RecvPacketFriendListGet = null;
			}

			SoundUtil.PlaySE(SEID.SE_MENU_OK2);

			// On success or failure the screen is switched again: straight to the friend list
			// during an unfinished tutorial, otherwise to the achievement-clear sequence with
			// m_AchievementClear_NextPage set to the friend list.
			if (Singleton<TutorialManager>.Instance != null
				&& Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_LIST, false);
			}
			else
			{
				// 「達成済みの称号」へ遷移
				MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_LIST;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false);
			}

			// Reset so the next frame goes back to the dialog/touch path.
			m_PacketUniqueID = 0;

			return;
		}

		// ソート選択処理.
		// ソートリストから選択ダイアログが開く.
		if (Input2DManager.Instance.m_TouchObjectRelease != null
			&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true
			&& Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_SORT_FRIEND])
		{
			// The order of this array sets the choices offered in the sort dialog. It is passed,
			// together with the saved friend-list sort type, to compute the dialog's current
			// selection.
			MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[]
			{
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_DEFAULT,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LOGIN_TIME,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RANK,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL,
				MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE,
			};

			MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType(MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendList());

			// m_IsDialog is set so the back-button handling above is skipped while the dialog is
			// up.
			MainMenuParam.m_IsDialog = true;
			Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			return;
		}

		// ソート選択ダイアログ処理.
		// ダイアログからソートが選択された.
		if (MainMenuParam.m_ReqestSort == true)
		{
			// Applies the chosen sort. SortTypeChangeFriend clears m_ReqestSort, so this runs once
			// per request; the checks below still run in the same frame.
			SortTypeChangeFriend(MainMenuParam.m_DialogEnterSortType, false);
		}

		// フィルター処理.
		if (Input2DManager.Instance.m_TouchObjectRelease != null
			&& (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
			&& (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true ))
		{
			// Each filter button switches its icon state through SwitchFilterIcon. The button
			// whose m_ObjNo is -1 clears all filters and restores the plain saved sort; any other
			// button runs the filtered ordering with the saved sort type. Filtering is off during
			// an unfinished tutorial.
			for (int i = 0; i < m_FilterInfoList.Length; ++i)
			{
				if (Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj )
				{
					MainMenuUtil.SwitchFilterIcon(m_FilterInfoList[i].m_ObjNo, ref m_FilterInfoList);

					// フィルター全解除
					if( m_FilterInfoList[i].m_ObjNo == -1 )
					{
						SortTypeChangeFriend(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendList(), false);
					}
					// 属性ごとのフィルタリング
					else
					{
						SortTypeChangeFriendFilter(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendList(), false);
					}
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					return;
				}
			}
		}

		// Dragが終了していた場合はタッチ処理を行わない
		if (m_DragNGUIDragPanelChk != null && m_DragNGUIDragPanelChk.m_DraggablePanelMoved != true)
		{
			// リストの長押し判定
			if (null != Input2DManager.Instance.m_LongPressObject)
			{
				// A long press on an icon copies the friend's unit and link-unit values into the
				// chara-detail parameters and switches to the detail screen. m_CharaDetailBack
				// tells that screen to return here.
				for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
				{
					if (false == (m_FriendList[i] != null && m_FriendList[i].m_UnitObject != null && m_FriendList[i].m_UnitObject == Input2DManager.Instance.m_LongPressObject && m_FriendList[i].m_FriendStruct != null))
					{
						continue;
					}

					MainMenuParam.m_CharaDetailCharaLevel = m_FriendList[i].m_FriendStruct.unit.level;
					MainMenuParam.m_CharaDetailCharaID = m_FriendList[i].m_FriendStruct.unit.id;
					MainMenuParam.m_CharaDetailCharaExp = m_FriendList[i].m_FriendStruct.unit.exp;
					MainMenuParam.m_CharaDetailCharaAddPow = m_FriendList[i].m_FriendStruct.unit.add_pow;
					MainMenuParam.m_CharaDetailCharaAddHP = m_FriendList[i].m_FriendStruct.unit.add_hp;
					MainMenuParam.m_CharaDetailCharaLBSkillLV = m_FriendList[i].m_FriendStruct.unit.limitbreak_lv;
					MainMenuParam.m_CharaDetailCharaLinkTYPE = m_FriendList[i].m_FriendStruct.unit_link.link_info;
					MainMenuParam.m_CharaDetailCharaLinkID = m_FriendList[i].m_FriendStruct.unit_link.id;
					MainMenuParam.m_CharaDetailCharaLinkLv = m_FriendList[i].m_FriendStruct.unit_link.level;
					MainMenuParam.m_CharaDetailCharaLinkAddPow = m_FriendList[i].m_FriendStruct.unit_link.add_pow;
					MainMenuParam.m_CharaDetailCharaLinkAddHP = m_FriendList[i].m_FriendStruct.unit_link.add_hp;
					MainMenuParam.m_CharaDetailCharaLinkPoint = m_FriendList[i].m_FriendStruct.unit.link_point;
					MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_FRIEND_LIST;

					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);

					// 長押し判定後はタッチ判定を行わない
					return;
				}
			}

			// リストのタッチ判定
			else if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
			{
				// A tap on an icon opens the favorite dialog for that friend. Both result flags
				// are cleared first so an old result is not applied, and the user_id is stored for
				// the dialog-result branch at the top of Update.
				for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
				{
					if (m_FriendList[i] == null || m_FriendList[i].m_UnitObject == null
						|| m_FriendList[i].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease || m_FriendList[i].m_FriendStruct == null)
					{
						continue;
					}

					MainMenuParam.m_DialogFriendFavorite = m_FriendList[i].m_FriendStruct;
					MainMenuParam.m_DialogFriendFavoriteTriger = false;
					MainMenuParam.m_DialogFriendFavoriteRelease = false;

					Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_FRIEND_FAVORITE);

					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					m_DialogFriendUniqueID = m_FriendList[i].m_FriendStruct.user_id;

					break;
				}
			}
		}

		// Paging runs last and is reached only when no earlier case ended the frame.
		ChangeAchievementList();
	}

	void LateUpdate()
	{
		// Each frame, icons that set up a visible switch in PageSwitchSetting receive the panel's
		// current local y through UpdateVisibleSwitch. Empty entries and entries without icon
		// parts or a switch are skipped.
		float fListViewTop = m_DragNGUIDragPanelObj.transform.localPosition.y;

		// アイコンごとに設定
		for (int i = 0 ; i < m_FriendList.m_BufferSize; ++i)
		{
			if (m_FriendList[i] == null)
			{
				continue;
			}

			if (null == m_FriendList[i].m_UnitIconParts)
			{
				continue;
			}

			if (false == m_FriendList[i].m_UnitIconParts.m_bHasVisibleSwitch)
			{
				continue;
			}

			m_FriendList[i].m_UnitIconParts.UpdateVisibleSwitch(fListViewTop);
		}
	}

	/// <summary>
	/// Only activation does anything beyond the base. Returning (bBack) keeps the existing icons
	/// and refreshes just the empty label, the filter icons and the scroll limit. A fresh entry
	/// rebuilds everything from the cached user data.
	/// </summary>
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);

		if (bActive == true)
		{
			MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_FRIEND_LIST"));
			MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_FRIENDS, GameTextUtil.GetText("CAPTION_SUB_MSG_FRIEND_LIST"));

			// 戻ってきたとき
			if (true == bBack)
			{
				// The empty label is shown when no icon exists.
				if (m_FriendList.m_BufferSize > 0)
				{
					UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], false);
				}
				else
				{
					UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], true);
				}

				// フィルターアイコン表示
				MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false);

				UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj, 420f);

				return;
			}

			// On a fresh entry the filter icons are reset before the rebuild.
			MainMenuUtil.InitFilterIcon(ref m_FilterInfoList);

			// 最大フレンド数を取得
			UInt32 unTotalFriendNum			= 0;
			// The cap comes from the player record and stays 0 when the player data is missing.
			UInt32 unTotalMaxFriendNum		= 0;		// フレンド上限値

			// 総数.
			if (Singleton<UserDataAdmin>.Instance != null)
			{
				if (Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
				{
					unTotalMaxFriendNum		= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_friend;
				}
			}

			// Counts entries whose friend_state is 0. This count only feeds the label and does not
			// depend on which entries get icons below.
			if (Singleton<UserDataAdmin>.Instance.m_StructFriendList != null)
			{
				for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; ++i)
				{
					if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] == null)
					{
						continue;
					}

					if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state == 0 )
					{
						unTotalFriendNum ++;
					}
				}
			}

			// 総フレンド数表示
			// Max表示
			if (unTotalFriendNum >= unTotalMaxFriendNum)
			{
				// Example: 30 friends with a cap of 30 uses the MAX text, and 29 of 30 uses the
				// normal one. A cap of 0 always selects the MAX text.
				string strText = String.Format(GameTextUtil.GetText("FRIEND_LIST_NUM_MAX"), unTotalFriendNum, unTotalMaxFriendNum);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "FriendNum"), strText);
			}
			else
			{
				string strText = String.Format(GameTextUtil.GetText("FRIEND_LIST_NUM"), unTotalFriendNum, unTotalMaxFriendNum);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "FriendNum"), strText);
			}

			// 前のリストを破棄.
			for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
			{
				if (m_FriendList[i] == null)
				{
					continue;
				}

				// Each old icon is detached from the grid before it is destroyed; Release then
				// empties the list.
				if (null != m_FriendList[i].m_UnitObject)
				{
					m_FriendList[i].m_UnitObject.transform.parent = null;
				}
				GameObject.DestroyObject(m_FriendList[i].m_UnitObject);
			}
			m_FriendList.Release();

			// フレンドデータが存在する場合はリストを作る.
			if (Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084 != null
				&& Singleton<UserDataAdmin>.Instance.m_StructFriendList != null
				&& Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length > 0)
			{
				// Favorite user IDs saved locally. A friend counts as a favorite when its user_id
				// appears here.
				TemplateList<UInt32> FriendFavorite = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteFriend();

				for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; ++i)
				{
					if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] == null)
					{
						continue;
					}

					// 0:friend(friend_state=0以外は一覧表示しない)
					bool manageStatus = true;
					// Among the listed states only FRIEND_STATE_SUCCESS is shown. A state missing
					// from the switch keeps the default true and is shown as well.
					switch ( Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state )
					{
						case (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_SUCCESS:	manageStatus = true;	break;		// 通常
						case (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_HIM:	manageStatus = false;	break;		// 承認待ち
						case (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_ME:	manageStatus = false;	break;		// 承認リクエスト
						case (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_UNRELATED:	manageStatus = false;	break;		// 拒否
						case (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM:	manageStatus = false;	break;		// 非表示
					}

					if( manageStatus == false)
					{
						continue;
					}

					// ユニットID（ユニットが削除されていたらNULL）
					MasterDataParamChara unit_master = MasterDataUtil.GetCharaParamFromID(Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].unit.id);
					// Friends whose unit has no master data get no icon.
					if (unit_master == null)
					{
						continue;
					}

					SortParamFriend tmpSortParam = new SortParamFriend();

					tmpSortParam.m_FriendStruct = Singleton<UserDataAdmin>.Instance.m_StructFriendList[i];
					tmpSortParam.m_UnitMasterData = unit_master;

					// UnitIcon2Dの作成.
					tmpSortParam.m_UnitObject = GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
					tmpSortParam.m_UnitObject.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
					tmpSortParam.m_UnitObject.transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
					tmpSortParam.m_UnitIconParts = tmpSortParam.m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
					tmpSortParam.m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
					tmpSortParam.m_UnitIconParts.SetDraggablePanel();
					// Registers the icon with the drag panel for the visibility updates that
					// LateUpdate drives.
					tmpSortParam.m_UnitIconParts.SetupVisibleSwitch(tmpSortParam.m_UnitObject, m_DragNGUIDragPanelObj);
					tmpSortParam.m_UnitIconParts.SetObjectIconAlpha(tmpSortParam.m_UnitMasterData);
					tmpSortParam.m_UnitIconParts.SetObjectUserName(tmpSortParam.m_FriendStruct.user_name, 4);

					tmpSortParam.m_Favorite = false;
					if (FriendFavorite != null)
					{
						for (int j = 0; j < FriendFavorite.m_BufferSize; ++j)
						{
							if (FriendFavorite[j] == tmpSortParam.m_FriendStruct.user_id)
							{
								tmpSortParam.m_Favorite = true;
								break;
							}
						}
					}
					if (tmpSortParam.m_Favorite == true)
					{
						tmpSortParam.m_UnitIconParts.SetObjectFavorite();
					}

					// A nonzero link_info on the unit shows the link unit on the icon; otherwise
					// the link display is removed.
					if (tmpSortParam.m_FriendStruct.unit.link_info != 0)
					{
						// リンクユニット登録.
						tmpSortParam.m_UnitIconParts.SetObjectLink(tmpSortParam.m_FriendStruct.unit, tmpSortParam.m_FriendStruct.unit_link);
					}
					else
					{
						// リンクユニットがなければ削除
						tmpSortParam.m_UnitIconParts.DelObjectLink();
					}

					// Entries are added in the order of the cached list; sorting happens at the
					// end.
					m_FriendList.Add(tmpSortParam);
				}
			}

			if (m_FriendList.m_BufferSize > 0)
			{
				UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], false);
			}
			else
			{
				UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_LIST_EMPTY], true);
			}

			// ページ操作計算.
			m_ListNum = MainMenuUtil.GetListPageMaxNo(m_FriendList.m_BufferSize, 100, ref m_FriendObjPrev, ref m_FriendObjNext);

			// ローカルのフィルター情報を読み込む
			LocalSaveFilter tmpFilterList = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeFriendList();
			// Saved filter selections are copied into the shared dialog fields before sorting,
			// because SortTypeChangeFriend writes those fields back to the save.
			if( tmpFilterList != null )
			{
				MainMenuParam.m_DialogFilterSelectElement	= tmpFilterList.m_FilterElements;
				MainMenuParam.m_DialogFilterSelectKind		= tmpFilterList.m_FilterKinds;
				MainMenuParam.m_DialogFilterSelectKindSub	= tmpFilterList.m_FilterKindsSub;
				MainMenuParam.m_DialogFilterSelectPriority	= tmpFilterList.m_FilterPriority;
			}

			// ソート初期化.
			SortTypeChangeFriend(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendList(), false);

			// 更新ボタンのアニメーション再生
			m_BtnFriendAnimation.Play();
		}
	}

	// ソート情報変数の設定.
	private int SortTypeChangeFriend(int nSortType, bool bPremium)
	{
		// Maps the sort type to a sort category and stores it in MainMenuParam.m_SortTypeCommon
		// before sorting. Values 0 to 9 follow the order of the sort dialog's entries after the
		// filter entry, and any unknown value falls back to Default. Example: 2 selects Login.
		MainMenuParam.m_SortTypeCommon = MainMenuParam.SortCategory.Default;
		int nSortMode = MainMenuParam.SortCategory.Default;
		string eSortHeader = string.Empty;

		switch (nSortType)
		{
		case MainMenuParam.SORT_TYPE_FILTER:		nSortMode = MainMenuParam.SortCategory.Filter;		eSortHeader = "SORT_TYPE_FILTER";	 break;	//フィルター.
		case 0:		nSortMode = MainMenuParam.SortCategory.Default;		eSortHeader = "SORT_TYPE_DEFAULT";		break;	//デフォルト.
		case 1:		nSortMode = MainMenuParam.SortCategory.Favorite;		eSortHeader = "SORT_TYPE_FAVORITE";		break;	//お気に入り.
		case 2:	nSortMode = MainMenuParam.SortCategory.Login;	eSortHeader = "SORT_TYPE_LOGIN_TIME";	break;	//ログイン日時.
		case 3:			nSortMode = MainMenuParam.SortCategory.Rank;	eSortHeader = "SORT_TYPE_RANK";			break;	//ランク.
		case 4:		nSortMode = MainMenuParam.SortCategory.Element;		eSortHeader = "SORT_TYPE_ELEMENT";		break;	//属性.
		case 5:			nSortMode = MainMenuParam.SortCategory.Kind;		eSortHeader = "SORT_TYPE_KIND";			break;	//クラス.
		case 6:			nSortMode = MainMenuParam.SortCategory.Pow;	eSortHeader = "SORT_TYPE_ATK";			break;	//ATK.
		case 7:			nSortMode = MainMenuParam.SortCategory.HP;		eSortHeader = "SORT_TYPE_HP";			break;	//HP.
		case 8:			nSortMode = MainMenuParam.SortCategory.Level;		eSortHeader = "SORT_TYPE_LEVEL";		break;	//レベル.
		case 9:			nSortMode = MainMenuParam.SortCategory.Rare;		eSortHeader = "SORT_TYPE_RARE";			break;	//レアリティ.
		default:												nSortMode = MainMenuParam.SortCategory.Default;		eSortHeader = "SORT_TYPE_DEFAULT";		break;
		}

		// ソート情報変数に格納.
		MainMenuParam.m_SortTypeCommon = nSortMode;

			// Sortの実行.
			m_FriendList.Sort((a, b) => SortExec(a, b),
				(a) => SortCreateIDFriend(a)
			);

		// Clearing the request ends the trigger that Update checks each frame.
		MainMenuParam.m_ReqestSort = false;

		// ソート種類名セット.
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectLinker[LINKER_BUTTON_SORT_FRIEND], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));

		// フィルター外表示.
		SetFriendListFilterMask(nSortType);


		// 表示初期化
		SetupCurrentList(0);

		// フィルターアイコン表示初期化
		MainMenuUtil.InitFilterIcon(ref m_FilterInfoList);

		// ソートのセーブデータ作成
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeFriendList(nSortType);

		// フィルターのセーブデータ作成
		LocalSaveFilter tmpFilterList = new LocalSaveFilter();
		// The current shared filter selections are saved together with the sort type, so the next
		// fresh entry reloads both.
		tmpFilterList.m_FilterElements	= MainMenuParam.m_DialogFilterSelectElement;
		tmpFilterList.m_FilterKinds		= MainMenuParam.m_DialogFilterSelectKind;
		tmpFilterList.m_FilterKindsSub	= MainMenuParam.m_DialogFilterSelectKindSub;
		tmpFilterList.m_FilterPriority	= MainMenuParam.m_DialogFilterSelectPriority;
		Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeFriendList( tmpFilterList );

		return nSortType;
	}

	// フィルター状態のままのソートタイプを変更
	private int SortTypeChangeFriendFilter(int nSortType, bool bPremium)
	{
		// Orders the list for an element filter. Everything is first sorted by the simple-filter
		// key, then split into entries that pass CheckSimpleFilterTarget, which are also collected
		// into m_FriendFilterList in that first order, and the rest. Each part is sorted again by
		// the normal key, and the rest is placed before the matching part in the new list.
		TemplateList<SortParamFriend> tmpSimpleList	= new TemplateList<SortParamFriend>();
		TemplateList<SortParamFriend> tmpList1	= new TemplateList<SortParamFriend>();
		TemplateList<SortParamFriend> tmpList2	= new TemplateList<SortParamFriend>();

		// ソート情報変数の設定.
		MainMenuParam.m_SortTypeCommon = MainMenuParam.SortCategory.Default;
		int nSortMode = MainMenuParam.SortCategory.Default;

		switch (nSortType)
		{
		case MainMenuParam.SORT_TYPE_FILTER:		nSortMode = MainMenuParam.SortCategory.Filter;		break;	//フィルター.
		case 0:		nSortMode = MainMenuParam.SortCategory.Default;		break;	//デフォルト.
		case 1:		nSortMode = MainMenuParam.SortCategory.Favorite;		break;	//お気に入り.
		case 2:	nSortMode = MainMenuParam.SortCategory.Login;	break;	//ログイン日時.
		case 3:			nSortMode = MainMenuParam.SortCategory.Rank;	break;	//ランク.
		case 4:		nSortMode = MainMenuParam.SortCategory.Element;		break;	//属性.
		case 5:			nSortMode = MainMenuParam.SortCategory.Kind;		break;	//クラス.
		case 6:			nSortMode = MainMenuParam.SortCategory.Pow;	break;	//ATK.
		case 7:			nSortMode = MainMenuParam.SortCategory.HP;		break;	//HP.
		case 8:			nSortMode = MainMenuParam.SortCategory.Level;		break;	//レベル.
		case 9:			nSortMode = MainMenuParam.SortCategory.Rare;		break;	//レアリティ.
		default:												nSortMode = MainMenuParam.SortCategory.Default;		break;
		}

		// ソート情報変数に格納.
		MainMenuParam.m_SortTypeCommon = nSortMode;

		// ソートの実行.
		m_FriendList.Sort(	(a, b) => SortExec(a, b), (a) => SortFriendCreateID_Simple_Filter(a) );

		// Rebuilt on every call, so it holds only the current filter's matches.
		m_FriendFilterList.Release();
		for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
		{
			// The saved friend-list sort type is passed to the test; the one caller passes that
			// same saved value as nSortType.
			if (MainMenuListSort.CheckSimpleFilterTarget(m_FriendList[i].m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendList(), false ) )
			{
				tmpSimpleList.Add(m_FriendList[i]);
				m_FriendFilterList.Add(m_FriendList[i]);
			}
			else
			{
				tmpList1.Add(m_FriendList[i]);
			}
		}

		// Non-matching entries go first in tmpList2.
		if (tmpList1 != null)
		{
			// Sortの実行.
			tmpList1.Sort(
				(a, b) => SortExec(a, b),
				(a) => SortCreateIDFriend(a));

			for (int i = 0; i < tmpList1.m_BufferSize; ++i)
			{
				tmpList2.Add(tmpList1[i]);
			}

			tmpList1.Release();
		}

		// Matching entries are appended after them and end up at the tail of the list, which is
		// where the backward scan in SetupCurrentList starts.
		if (tmpSimpleList != null)
		{
			// Sortの実行.
			tmpSimpleList.Sort(
				(a, b) => SortExec(a, b),
				(a) => SortCreateIDFriend(a));

			for (int i = 0; i < tmpSimpleList.m_BufferSize; ++i)
			{
				tmpList2.Add(tmpSimpleList[i]);
			}

			tmpSimpleList.Release();
		}

		// The list object is swapped rather than reordered in place; m_FriendFilterList still
		// refers to the same entry objects.
		m_FriendList = tmpList2;
		// In filter mode pages are counted from the size of m_FriendFilterList.
		SetupCurrentList(0, true);

		// ソートのセーブデータ作成
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeFriendList(nSortType);

		// フィルターのセーブデータ作成
		LocalSaveFilter tmpFilterList = new LocalSaveFilter();
		tmpFilterList.m_FilterElements	= MainMenuParam.m_DialogFilterSelectElement;
		tmpFilterList.m_FilterKinds		= MainMenuParam.m_DialogFilterSelectKind;
		tmpFilterList.m_FilterKindsSub	= MainMenuParam.m_DialogFilterSelectKindSub;
		tmpFilterList.m_FilterPriority	= MainMenuParam.m_DialogFilterSelectPriority;
		Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeFriendList( tmpFilterList );

	
		return nSortType;
	}

	// フレンド.
	public static void SortCreateIDFriend(SortParamFriend cFriendA)
	{
		// Sort key for the normal order, computed from the friend's unit, the friend record, the
		// master data and the favorite flag.
		cFriendA.m_SortNum	= MainMenuListSort.SortUnitNum(cFriendA.m_FriendStruct.unit, cFriendA.m_FriendStruct, cFriendA.m_UnitMasterData, cFriendA.m_Favorite);
	}

	// フレンド
	public static void SortFriendCreateID_Simple_Filter(SortParamFriend cFriendA)
	{
		// Sort key for the first pass of the filter ordering, computed with the saved friend-list
		// sort type.
		cFriendA.m_SortNum = MainMenuListSort.SortFriendCreateID_Simple_Filter(cFriendA.m_FriendStruct, cFriendA.m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeFriendList());
	}

	/// <summary>
	/// Descending by m_SortNum. With A at 500 and B at 300 it returns -1, so under the usual
	/// comparison convention A comes before B; equal keys return 0.
	/// </summary>
	public static int SortExec(SortParamFriend cFriendA, SortParamFriend cFriendB)
	{
		// ソート番号判定.
		if (cFriendA.m_SortNum < cFriendB.m_SortNum)
		{
			return 1;
		}
		else if (cFriendA.m_SortNum > cFriendB.m_SortNum)
		{
			return -1;
		}

		// 同じソート番号だったら何もしない.
		return 0;
	}

	// 次ページ、前ページ
	private void ChangeAchievementList()
	{
		// 現在のリストを入れ替える.
		if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
		{
			// -1 for the back button, +1 for next, and 0 for anything else, which ends here
			// without a sound.
			int nCheck = 0;

			if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_PAGE_BACK])
			{
				nCheck = -1;
			}

			if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_PAGE_NEXT])
			{
				nCheck = +1;
			}

			if (nCheck !=0 )
			{
				// With one page or none, paging only plays the NG sound.
				if (m_ListNum <= 1)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					return ;
				}

				// A selected element filter (any value other than -1) keeps paging within the
				// filtered set.
				if (MainMenuParam.m_FilterSelectElement == -1)
				{
					SetupCurrentList(m_ListCurrent + nCheck);
				}
				else
				{
					SetupCurrentList(m_ListCurrent + nCheck, true);
				}

				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
		}

		return ;
	}

	// 最初あるいはフィルター変更の時以外は使用しない
	private void SetupCurrentList(int nListNum, bool bFilter = false)
	{
		// Number of entries to page through, 100 per page; in filter mode it is the filtered
		// count.
		int tmpMaxNum = m_FriendList.m_BufferSize;
		if (bFilter == true)
		{
			tmpMaxNum = m_FriendFilterList.m_BufferSize;
		}

		// ページ番号計算.
		m_ListNum = MainMenuUtil.GetListPageMaxNo(tmpMaxNum, 100, ref m_FriendObjPrev, ref m_FriendObjNext);

		// ページにはみ出した場合は初期設定にする.
		if (nListNum >= m_ListNum)
		{
			// Out-of-range pages wrap around. With 3 pages, next from page 2 requests 3 and
			// becomes 0, and back from page 0 requests -1 and becomes 2.
			nListNum = 0;
		}
		else if (nListNum < 0)
		{
			nListNum = m_ListNum - 1;
		}

		// 今のページ番号.
		m_ListCurrent = nListNum;

		// 今ページ番号表示設定.
		UnityUtil.SetUILabelValue(m_ObjectLinker[LINKER_LABEL_GROUP_RATE], String.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), (m_ListCurrent+ 1), m_ListNum));

		// Every icon is detached from the grid first, so only those re-parented below are laid
		// out.
		for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
		{
			if (m_FriendList[i].m_UnitObject == null)
			{
				continue;
			}

			// 一旦外注さ.
			m_FriendList[i].m_UnitObject.transform.parent = null;
		}

		// 後ろ番号.
		int nBackStartID = m_ListCurrent * 100;	// 後ろ.

		// 前番号.
		int nFrontStartID = tmpMaxNum - ((m_ListCurrent + 1) * 100);	//前.
		// nCheckNum counts down from tmpMaxNum-1 as the list is scanned backward. An entry shows
		// when its count falls in [nFrontStartID, tmpMaxNum - nBackStartID). Example with 250
		// entries: page 0 shows counts 150-249, page 1 shows 50-149 and page 2 shows 0-49, so the
		// first page holds the tail of the list.
		if (nFrontStartID < 0)
		{
			nFrontStartID = 0;
		}

		// 検査番号.
		int nCheckNum = tmpMaxNum;

		bool bCheckList = false;

		// 番号逆再生.
		for (int i = m_FriendList.m_BufferSize - 1; i >= 0 ; --i)
		{
			if (m_FriendList[i].m_UnitObject == null)
			{
				continue;
			}

			bCheckList = false;
			// In filter mode an entry shows only if a filtered entry has the same master fix_id.
			// nCheckNum still counts down for every entry, so the non-matching entries placed
			// ahead of the matches fall below zero and stay hidden.
			if (bFilter == true)
			{
				for (int j = m_FriendFilterList.m_BufferSize - 1; j >= 0; --j)
				{
					if (m_FriendList[i].m_UnitMasterData.fix_id == m_FriendFilterList[j].m_UnitMasterData.fix_id)
					{
						bCheckList = true;
						break;
					}
				}
				nCheckNum --;
			}
			else
			{
				nCheckNum --;
				bCheckList = true;
			}

			if (nCheckNum >= nFrontStartID && nCheckNum < (tmpMaxNum - nBackStartID) && (bCheckList == true))
			{
				// 登録ユニットを表示.

				m_FriendList[i].m_UnitObject.transform.parent = m_DragNGUIGridObj.transform;
				m_FriendList[i].m_UnitObject.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
				m_FriendList[i].m_UnitObject.transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

				// Refreshes the extra parts on each shown icon through MainMenuListSort before
				// enabling it.
				MainMenuListSort.AddPartsToUnitIcon( m_FriendList[i].m_UnitIconParts, m_FriendList[i].m_FriendStruct.unit, m_FriendList[i].m_FriendStruct, m_FriendList[i].m_UnitMasterData );	

				UnityUtil.SetObjectEnabled(m_FriendList[i].m_UnitObject, true);
			}
			else
			{
				// Entries outside the window are disabled and stay detached from the grid.
				UnityUtil.SetObjectEnabled(m_FriendList[i].m_UnitObject, false);
			}
		}

		// ソート時にTable配置を再計算
		UIGrid tmpGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		// Asks the NGUI grid to lay out its children again, then resets the panel and recomputes
		// its scroll limit.
		if (tmpGrid)
		{
			tmpGrid.repositionNow = true;
		}

		UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObj);
		UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj, 420f);
	}

	/// <summary>
	/// With the filter sort type, icons failing CheckFilterTarget get the filter-NG overlay and
	/// passing icons lose it. Any other sort type removes the overlay from every icon.
	/// </summary>
	private void SetFriendListFilterMask(int nSortType)
	{
		// 指定属性を表示したい場合
		for (int i = 0; i < m_FriendList.m_BufferSize; ++i)
		{
			if (m_FriendList[i].m_UnitObject == null)
			{
				continue;
			}

			// フィルタリング
			if (nSortType == MainMenuParam.SORT_TYPE_FILTER)
			{
				if (MainMenuListSort.CheckFilterTarget(m_FriendList[i].m_UnitMasterData))
				{
					m_FriendList[i].m_UnitIconParts.DelObjectFilterNG();
				}
				else
				{
					m_FriendList[i].m_UnitIconParts.SetObjectFilterNG();
				}
			}
			// フィルタリングできない場合はただ削除する
			else
			{
				m_FriendList[i].m_UnitIconParts.DelObjectFilterNG();
			}
		}
	}
}
