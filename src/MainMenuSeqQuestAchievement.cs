/*
 * Drives one step of the quest achievement menu: it either hands control straight back to the
 * achievement list or fetches one page of achievement master data from the server first.
 * PageSwitchSetting runs on activation; it picks the category, then checks whether the wanted page
 * is already cached and still active, and sets m_AchievementPageGetFlg when it is not. Update then
 * polls each frame: it sends the request once, waits for the packet to finish, and stores the
 * master data and clear counts in MainMenuParam. On success it switches back to
 * SEQ_ACHIEVEMENT_LIST.
 */
using UnityEngine;

//====================================================================================================
/*!
	@brief		シーケンス
*/
public class MainMenuSeqQuestAchievement : MainMenuSeq
{
	/// <summary>
	/// Zero means no request is in flight, so Update sends a new one; any other value is the ID
	/// polled until the packet finishes.
	/// </summary>
	uint			m_PacketUniqueID		= 0;				// 通信ID保存用
	/// <summary>
	/// True when the wanted page is missing from the cache or not active, so Update must fetch it
	/// instead of going straight back to the list.
	/// </summary>
	bool			m_AchievementPageGetFlg	= false;			// アチーブメント用マスタ取得フラグ

	/// <summary>
	/// One-based page number sent to the server; ChkAchievementMasterGet turns the zero-based saved
	/// list index into it.
	/// </summary>
	uint			m_PageNo				= 1;				// ページNo(を保持する変数)
	
	//-----------------------------------------------------------------------------
	/*!
		@brief		コンストラクタ
	*/
	public MainMenuSeqQuestAchievement()
	{
		// DO NOTHING
	}

	//-----------------------------------------------------------------------------
	/*!
		@param[in]	void				//

		@retval		void				//

		@brief		開始
	*/
	protected override void Start()
	{
		base.Start();
	}

	//-----------------------------------------------------------------------------
	/*!
		@param[in]	void				//

		@retval		void				//

		@brief		更新
	*/
	new public void Update()
	{
		// ページ切り替え処理
		if(!PageSwitchUpdate())
			return;

		// With no converted master data at all, the flag is forced to true so this block can't
		// make the list the first step taken.
		if (Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted == null)
		{
			MainMenuParam.m_AchievementListGet = true;
		}

		// アチーブメント一覧取得
		if (MainMenuParam.m_AchievementListGet == false &&
			m_AchievementPageGetFlg == false)
		{
			// 一覧要求
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_LIST, false, false);
			// The list is reached without a request only when both flags are false, meaning the
			// cached page can be reused.
			return;
		}


		//------------------
		// 通信処理
		//------------------
		// 1.要求
		if(m_PacketUniqueID == 0)
		{
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_GetMasterDataAchievement(
								MainMenuParam.m_AchievementList_Category,
								m_PageNo,
								Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement()
								);			// 通信要求
		}
		// 2.通信中の為終了
		else if(!ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID))
		{
			// Still waiting; the same ID is polled again on the next frame.
			return;
		}
		// 3.受け取り処理
		else
		{
			// A null result is a communication error; a non-null result is checked further for an
			// API success code and a body.
			PacketDataResult result	= ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);		// 結果を受け取る為の型

			// 通信エラー
			if(result == null)
			{
				// エラーダイアログ表示
				DialogManager.Open1B(
						"ERROR_MSG_WIDEUSE_TITLE",
						"ERROR_MSG_WIDEUSE",
						"BTN_OK",
						true,
						true);

				// SE再生
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			// 成功
			else if(result.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_SUCCESS &&
					ServerDataParam.m_RecvPacketMasterDataAchievement != null &&
					ServerDataParam.m_RecvPacketMasterDataAchievement.result != null)
			{
				ServerDataDefine.RecvMasterDataAchievementValue _value = ServerDataParam.m_RecvPacketMasterDataAchievement.result;

				MasterDataManager master_data_manager = Singleton<MasterDataManager>.Instance;

				// A success code without a master array is treated like a failure and shows the
				// same error dialog.
				if(_value.master_array_achievement != null)
				{
					Singleton<MainMenuManager>.Instance.ForceUpdateFooterChildMenuInfo(FOOTER_MENU_TYPE.FOOTER_MENU_QUEST);

					// The stored array is what the null check near the top of Update tests on
					// later entries.
					master_data_manager.m_MasterDataAchievementConverted	= _value.master_array_achievement;	// マスターデータは保存

					// バトル
					if(MainMenuParam.m_AchievementList_Category == 1)
					{
						// アチーブメントのステータス保存
						if(_value.achievement_all_num != MainMenuParam.m_AchievementListAllBase)
						{
							// 取得フラグ修正
							MainMenuParam.m_AchievementListGet = true;
						}

						MainMenuParam.m_AchievementListClearBase	= (int)_value.achievement_clear_num;				// アチーブメントのステータス保存
						MainMenuParam.m_AchievementListAllBase		= (int)_value.achievement_all_num;						
					}
					// イベント
					else
					{
						// アチーブメントのステータス保存
						if(_value.achievement_all_num != MainMenuParam.m_AchievementListAllEvent)
						{
							// 取得フラグ修正
							MainMenuParam.m_AchievementListGet = true;
						}

						MainMenuParam.m_AchievementListClearEvent	= (int)_value.achievement_clear_num;				// アチーブメントのステータス保存
						MainMenuParam.m_AchievementListAllEvent		= (int)_value.achievement_all_num;						
					}

					// 一覧ページ最大数修正
					int _achievement_max_page = MainMenuUtil.GetAchievementListPageMaxNo(
															(int)_value.achievement_all_num,
															50
															);
					// 詳細、リザルトから戻ってきた場合は開いていたページに戻す
					if(MainMenuParam.m_AchievementReturnFlg)
					{
						// The saved index is zero-based. For example, if the page maximum comes
						// back as 3, a saved index of 5 is clamped to 2, the last valid page.
						if(MainMenuParam.m_AchievementListCurrentSave	> _achievement_max_page - 1)
						{
							MainMenuParam.m_AchievementListCurrentSave	= _achievement_max_page - 1;
						}
					}

					// ページ通信確認フラグを初期化
					m_AchievementPageGetFlg	= false;

					// アチーブメント一覧に戻る処理
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_LIST, false, false);
				}else{

					// エラーダイアログ表示
					DialogManager.Open1B(
							"ERROR_MSG_WIDEUSE_TITLE",
							"ERROR_MSG_WIDEUSE",
							"BTN_OK",
							true,
							true);

					// SE再生
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				}
			}
			// 失敗
			else
			{
				// エラーダイアログ表示
				DialogManager.Open1B(
						"ERROR_MSG_WIDEUSE_TITLE",
						"ERROR_MSG_WIDEUSE",
						"BTN_OK",
						true,
						true);

				// SE再生
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}

			// The received packet is cleared only when a result arrived, and the ID is reset in
			// every branch, so a later Update that reaches this point sends a new request.
			if(result != null)
				ServerDataParam.m_RecvPacketMasterDataAchievement		= null;						// 初期化
			
			// 要求通信用
			m_PacketUniqueID	= 0;

			return;
		}
		//------------------

		return;

	}

	//-----------------------------------------------------------------------------
	/*!
		@param[in]	bActive				// アクティブ？
		@param[in]	bBack				// 戻る？

		@retval		void				//

		@brief		ページ切り替え設定
	*/
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		// The base call runs first; the category and cache checks below run only when the page
		// becomes active.
		base.PageSwitchSetting(bActive, bBack);
		//=== チェック追加 ===============================================
		if(!bActive)
		return;

		// ページ取得
		ChkAchievementListPage();

		// アチーブメントの一覧ページチェック
		ChkAchievementMasterGet();
	}

	//-----------------------------------------------------------------------------
	/*!
		@param[in]	void			//

		@retval		void			//

		@brief		ページ取得処理
	*/
	void ChkAchievementListPage()
	{
		// Category 1 is the battle list; any other value goes down the event branches in this
		// class.
		uint _list_category = 1;

		// 保存していたカテゴリを初期化
		if(MainMenuParam.m_AchievementList_Category_Bf != 0)
			_list_category = MainMenuParam.m_AchievementList_Category_Bf;
		// The saved category is cleared after being read, so it is used only once; the next
		// activation falls back to 1.
		MainMenuParam.m_AchievementList_Category_Bf = 0;

		MainMenuParam.m_AchievementList_Category = _list_category;
	}

	//-----------------------------------------------------------------------------
	/*!
		@param[in]	void					//

		@retval		void					//

		@brief		アチーブメントの一覧ページが取得済みかチェック(取得が無ければマスター読み込みのフラグを立てる)
	*/
	void ChkAchievementMasterGet()
	{
		// ページNo保存
		m_PageNo = 1;

		// Converts the zero-based saved index to a one-based page. For example, index 2 gives page
		// 3, which is read back from element [2].
		if(MainMenuParam.m_AchievementReturnFlg)
			m_PageNo = (uint)MainMenuParam.m_AchievementListCurrentSave + 1;

		// マスター仕分け方法
		int ACHIEVEMENT_SORT = Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement();

		// Set to true first, so any early return below leaves a fetch pending; it is cleared at
		// the end only when every check passes.
		m_AchievementPageGetFlg	= true;

		// バトル
		if(MainMenuParam.m_AchievementList_Category == 1)
		{
			if(MainMenuParam.m_AchievementMasterPageListBase == null)
				return;
			// The sort type is used as the first index, so it must be less than the array length.
			if(MainMenuParam.m_AchievementMasterPageListBase.Length <= ACHIEVEMENT_SORT)
				return;

			if(MainMenuParam.m_AchievementMasterPageListBase[ACHIEVEMENT_SORT]	== null)
				return;
			// Page 3 needs at least 3 entries, since element [m_PageNo - 1] is read next.
			if(MainMenuParam.m_AchievementMasterPageListBase[ACHIEVEMENT_SORT].Length < m_PageNo)
				return;

			if(MainMenuParam.m_AchievementMasterPageListBase[ACHIEVEMENT_SORT][m_PageNo - 1] == null)
				return;
			// 取得済みで且つ有効か確認
			if(!MasterDataUtil.CheckActiveAchievementMaster(MainMenuParam.m_AchievementMasterPageListBase[ACHIEVEMENT_SORT][m_PageNo - 1]))
				return;
		}
		// イベント
		else
		{
			// Same chain of checks as the battle branch, run against the event page cache.
			if(MainMenuParam.m_AchievementMasterPageListEvent == null)
				return;
			if(MainMenuParam.m_AchievementMasterPageListEvent.Length <= ACHIEVEMENT_SORT)
				return;
		
			if(MainMenuParam.m_AchievementMasterPageListEvent[ACHIEVEMENT_SORT]	== null)
				return;
			if(MainMenuParam.m_AchievementMasterPageListEvent[ACHIEVEMENT_SORT].Length < m_PageNo)
				return;

			if(MainMenuParam.m_AchievementMasterPageListEvent[ACHIEVEMENT_SORT][m_PageNo - 1] == null)
				return;
			// 取得済みで且つ有効か確認
			if(!MasterDataUtil.CheckActiveAchievementMaster(MainMenuParam.m_AchievementMasterPageListEvent[ACHIEVEMENT_SORT][m_PageNo - 1]))
				return;
		}

		// 取得済みで有効なのでマスター読み込み不要
		m_AchievementPageGetFlg	= false;
	}
}
