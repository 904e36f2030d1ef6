/*
 * Scratch list page of the main menu. When the page becomes active, PageSwitchSetting builds one
 * hidden list entry for each item in MainMenuParam.m_GachaListItem that has an image URL, and
 * starts the SCRATCH loading indicator. Update first waits until every entry reports its resources
 * loaded and then ends that indicator. Only after that does it handle the back key and the scratch
 * tutorial steps, and pass touches to the entries. Leaving the page without the exit animation
 * ends loading and destroys every entry, so the next activation rebuilds the list.
 */
using UnityEngine;


public class MainMenuSeqGachaList : MainMenuSeq
{
	//--- Class Var ---
	//----- param -----

	//----- member -----
	private TemplateList<MainMenuPartsGachaItem> m_GachaItem = new TemplateList<MainMenuPartsGachaItem>();

	private GameObject	m_DragNGUIDragPanelObj	= null;
	private GameObject	m_DragNGUIGridObj		= null;
	private UIGrid		m_DragNGUIGrid			= null;
	/// <summary>
	/// True from list construction until every entry finishes loading; while set, Update does no
	/// input or tutorial handling.
	/// </summary>
	private bool		m_TextureLoading		= false;

	/// <summary>
	/// Tab sequence at the last scroll reset; it starts at SEQ_MAX so the first activation resets
	/// unless m_GachaTabSeq is itself SEQ_MAX.
	/// </summary>
	private MAINMENU_SEQ		m_GachaTabSeqOld		= MAINMENU_SEQ.SEQ_MAX;
	
	//--- Class methods ---
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();

		//必要なNGUI操作系オブジェクト取得
		m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");
		m_DragNGUIGridObj = UnityUtil.GetChildNode(m_DragNGUIDragPanelObj, "UIGrid");

		//ドラッグパネルに動作チェック用のスクリプトを入れる
		if(m_DragNGUIDragPanelObj != null)
		{
			m_DragNGUIDragPanelObj.AddComponent<DraggablePanelMoveCheck>();
		}

		//Gridを見つけたらオブジェクトに対する操作を行う
		if(m_DragNGUIGridObj != null)
		{//NGUIのクラスを参照しておく
			m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
		}
	}

	public void Update()
	{
		if(PageSwitchUpdate() == false)
		{//UIアニメ中
			return;
		}

		//ガチャの画像が読み込み終わっていないなら,そのまま
		if (m_TextureLoading == true)
		{
			// With no entries the loop is empty, so loading ends on the first frame after the list
			// is built.
			for(int i = 0; i < m_GachaItem.m_BufferSize; i++)
			{
				bool bRet = m_GachaItem[i].IsFinishResouceLoad();
				if (bRet == false)
				{
					//ローディング終わるまで処理しない
					return;
				}
			}
			//ローディング終了通知
			if(Singleton<LoadingManager>.HasInstance)
			{
				Singleton<LoadingManager>.Instance.RequestLoadingFinish(LOADING_TYPE.SCRATCH);
			}
			m_TextureLoading = false;
			return;
		}
		//バックキー押したら
		if(MainMenuParam.m_IsDialog == false)
		{
			// Back-to-title handling is skipped while a dialog is flagged or a tutorial is still
			// running.
			if(Singleton<TutorialManager>.HasInstance == false ||
				Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)
			{//チュートリアルが無いか全て終わっている
				//バック遷移処理
				if(BackToTitleCommon() == true)
				{//バックタイトル処理が動いた
					return;
				}
			}
		}

		//リスト表示するチュートリアルのフラグ(タッチ操作の介入を制御するために必要)
		bool bListOpenTutorial = false;

		//チュートリアル制御の初期化
		if(Singleton<TutorialManager>.HasInstance && Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
		{//チュートリアルがある
			// These four steps show only messages with no touch-blocking UI, so the pending step
			// is started and this frame ends.
			if(Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7100_00_GO_SCRATCH_MSG_TUTORIALSKIP||
				Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7110_00_SCRATCH_MSG||
				Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7110_10_SCRATCH_TAP ||
				Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7110_20_SCRATCH_FIX)
			{//次ステップ開始です,それだけ呼んで何もしない
				//ここのステップはタッチを制御するようなUIはない
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
				return;//ここで処理抜ける
			}
			//ミニガチャ表示したら
			else if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7100_10_GO_SCRATCH_MSG)
			{//7110に移行
				// Once the go-to-scratch message step is current, it is ended and the scratch
				// message step is started.
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
				Singleton<TutorialManager>.Instance.TutorialStepStart(TUTORIAL_STEP.STEP_NEW_7110_00_SCRATCH_MSG);
				return;
			}
			//ゲーム開始時の起動ステップだったら
			else if(Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7100_START)
			{//ミニガチャへ遷移する
				// The tutorial's starting step moves straight on to the go-to-scratch message
				// step.
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
				Singleton<TutorialManager>.Instance.TutorialStepStart(TUTORIAL_STEP.STEP_NEW_7100_00_GO_SCRATCH_MSG_TUTORIALSKIP);
				return;
			}
			else if(Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() == false)
			{//チュートリアルなんか出したいんだけどダイアログ出しちゃダメー
				//でも大枠が飛んで来たらメッセージ消して終了させる
				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7100_00_GO_SCRATCH_MSG_TUTORIALSKIP ||
					Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7110_00_SCRATCH_MSG)
				{//メッセージの終了
					// When the tutorial layout is not active, these two message steps are simply
					// ended.
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
					return;
				}
			}
			//チュートリアルタッチをガチャリストの内部に送るのを停止する
			bListOpenTutorial = true;
		}

		// Entries are checked in order and the loop stops at the first one that reports a hit, so
		// at most one entry reacts per frame.
		for (int i=0; i < m_GachaItem.m_BufferSize; i++)
		{
			//表示物体にくっつけておいたスクリプトが、タッチを感知して中央を押したかをチェック
			if(m_GachaItem[i].CheckHitObject(bListOpenTutorial) == true)
			{//なんか今触りましたよ, ループぬけて欲しいです
				break;
			}
		}
	}

	//タブ遷移
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{//overrideしたらbase.PageSwitchSettingを必ず呼ぶように
		base.PageSwitchSetting(bActive, bBack);
		if(bActive == false)
		{//非アクティブ化
			return;
		}

		//ガチャの情報全て集める
		//マスターが読む込まれてなかったらエラー
		if(Singleton<MasterDataManager>.Instance == null || Singleton<MasterDataManager>.Instance.m_MasterDataGacha == null)
		{
			// Without gacha master data or a list, an error dialog is shown and the method returns
			// before building anything, so m_TextureLoading stays false and Update carries on
			// normally.
			MultiDialogStatus dialog_status = new MultiDialogStatus();
			dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_SCRATCH_NOT_FOUND_TITLE"), GameTextUtil.GetText("ERROR_SCRATCH_NOT_FOUND_DETAIL"), "BTN_OK", true);
			dialog_status.backkey_callbtn	= EDIALOG_BTN.eDIALOG_BTN_01;
			dialog_status.backkey_se		= SEID.SE_MENU_RET;
			Dialog dlg = Singleton<DialogManager>.Instance.DialogRequestOpen(dialog_status);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			Debug.LogError("Gacha Master Data None!!");
			return;
		}
		if(MainMenuParam.m_GachaListItem == null)
		{
			MultiDialogStatus dialog_status = new MultiDialogStatus();
			dialog_status.SetParamDialog1B(GameTextUtil.GetText("ERROR_SCRATCH_NOT_FOUND_TITLE"), GameTextUtil.GetText("ERROR_SCRATCH_NOT_FOUND_DETAIL"), "BTN_OK", true);
			dialog_status.backkey_callbtn	= EDIALOG_BTN.eDIALOG_BTN_01;
			dialog_status.backkey_se		= SEID.SE_MENU_RET;
			Dialog dlg = Singleton<DialogManager>.Instance.DialogRequestOpen(dialog_status);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			Debug.LogError("Gacha Master Data None!!");
			return;
		}

		//画像取る前にオブジェクトリストに積んで画像ロード開始
		for (int i=0; i < MainMenuParam.m_GachaListItem.Length; i++)
		{
			//画像パスが登録されてなかったら登録しない
			if(MainMenuParam.m_GachaListItem[i].url_img == null)
			{
				// Entries whose image URL is null or empty get no list object at all.
				continue;
			}
			else if(MainMenuParam.m_GachaListItem[i].url_img == string.Empty)
			{
				continue;
			}

			//配置オブジェクト読み込み(オリジナルを複製)
			GameObject gacha_item = (GameObject)GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjGachaItem);
			UnityUtil.SetObjectEnabledOnce(gacha_item, true);

			//親を決定(UIのGrid)
			gacha_item.transform.parent = m_DragNGUIGridObj.transform;
			//localScaleを１にする
			gacha_item.transform.localScale = new Vector3(1f, 1f, 1f);
			//localPositionを0にする
			gacha_item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

			//元になるスクリプトを作成
			MainMenuPartsGachaItem script_item = gacha_item.AddComponent<MainMenuPartsGachaItem>();
			script_item.SetUpGachaData(MainMenuParam.m_GachaListItem[i]);
			m_GachaItem.Add(script_item);
		}

		// Set even when no entry was added; the grid reposition is requested once, after all
		// entries exist.
		m_TextureLoading = true;
		//作成完了したので配置を更新する
		m_DragNGUIGrid.repositionNow = true;

		//一番上にもどす
		//末尾の計算が変更されてない場合は、なにもしない。
		if(m_GachaTabSeqOld != MainMenuParam.m_GachaTabSeq)
		{
			// The scroll position is reset and the panel's end height locked only when the tab
			// sequence differs from the one at the last reset; otherwise the previous position is
			// kept.
			UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObj);
			//アイテムの合計値で無理やり末尾の表示位置を固定する
			UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj, m_DragNGUIGridObj, 420.0f);

			m_GachaTabSeqOld = MainMenuParam.m_GachaTabSeq;
		}

		//最初は全て見えないようにする
		for(int i=0; i < m_GachaItem.m_BufferSize; i++)
		{
			m_GachaItem[i].SetUIEnable(false);
		}

		//ローディング開始通知
		if(Singleton<LoadingManager>.Instance != null)
		{
			// Started with the SCRATCH type, which Update and PageSwitchEventDisableAfter both
			// finish.
			Singleton<LoadingManager>.Instance.RequestLoadingStart(LOADING_TYPE.SCRATCH, true);
		}
	}

	//タブから抜ける時のイベントアニメを再生しない場合の処理
	public override bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)
	{//先に終了通知
		base.PageSwitchEventDisableAfter(eNextMainMenuSeq);

		//ローディング終了通知
		if(Singleton<LoadingManager>.Instance != null)
		{
			// Loading is ended here too, since the page may be left before every entry finished
			// loading.
			Singleton<LoadingManager>.Instance.RequestLoadingFinish(LOADING_TYPE.SCRATCH);
		}

		//ガチャの情報を全て削除する
		for(int i=0; i < m_GachaItem.m_BufferSize; i++)
		{
			if(m_GachaItem[i] == null)
			{
				continue;
			}
			//伴侶のオブジェクトを破壊する
			GameObject.Destroy(m_GachaItem[i].gameObject);
		}
		// Release runs after every non-null entry's GameObject has been destroyed, leaving the
		// list empty for the next activation.
		m_GachaItem.Release();

		// Returns false whatever the base call returned.
		return false;
	}
}
