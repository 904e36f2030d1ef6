/*
 * Lists the gacha currently on offer. On activation it picks, from the gacha master data, the
 * highest-priority active entry for each of four display slots. It drops slot 0 when slot 3 is
 * filled and joins the detail_2 texts of the filled slots into the main label. Update only waits
 * for back or a release on OK and then requests a page switch.
 */
using UnityEngine;

//---------------------------------------
//	MainMenu : SEQ : LoginScratch
//	ログインボーナスのログインボーナス致す : シーケンス
//---------------------------------------
public class MainMenuSeqLoginScratch : MainMenuSeq
{
	//-------------------------------------------------------------------------------
	// リンクパーツ
	//-------------------------------------------------------------------------------
	private GameObject[] m_LinkerObject = new GameObject[3];
	/// <summary>
	/// Child objects found by name in Start, indexed by the LINKER_ constants below.
	/// </summary>
	private const int LINKER_OK					= 0;
	private const int LINKER_MAIN_MSG					= 1;
	private const int LINKER_DRAGGABLEPANEL				= 2;
	private const int LINKER_MAX						= 3;

	//-------------------------------------------------------------------------------
	// スタートイベント
	//-------------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();
			
		//リンクパーツの格納
		m_LinkerObject[LINKER_OK] = UnityUtil.GetChildNode(this.gameObject,"ButtonOK");
		m_LinkerObject[LINKER_MAIN_MSG] = UnityUtil.GetChildNode(this.gameObject,"ElementLabel");
		m_LinkerObject[LINKER_DRAGGABLEPANEL] = UnityUtil.GetChildNode(this.gameObject,"UIDraggablePanel");
			
		//ページ毎の初期化
		this.m_ResumePatchUpdateRequest = false;
	}
	//-------------------------------------------------------------------------------
	// アップデート
	//-------------------------------------------------------------------------------
	public void Update()
	{		
		// When PageSwitchUpdate returns false the frame is skipped.
		if(PageSwitchUpdate()==false)
		{
			return;
		}
				
		bool changeFlag = false;
		
		if(Input2DManager.Instance.m_BackButonInputTrigger == true)
		{
			changeFlag = true;
		}
		if(Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_OK]
		   &&Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
		{
			changeFlag = true;
		}

		if(changeFlag == true)
		{
			// Plays the OK sound and requests the page switch.
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE);	
			return;
		}
		//ここから下に処理を書かない
		//changeFlag によって各処理を抜ける際に
		//各処理に記されている
		//全ての処理を通るように
	}
	//-------------------------------------------------------------------------------
	// アクティブ時の設定
	//-------------------------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive,bool bBack)
	{
		base.PageSwitchSetting(bActive,bBack);
		if(!bActive)
		{
			return;
		}

		//下部固定BOX
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_LOGIN_SCRATCH"));
		
		
		// The panel is reset before the data check, so it is reset even when the label is left
		// unchanged below.
		UnityUtil.SetDraggablePanelReset(UnityUtil.GetChildNode(this.gameObject,"UIDraggablePanel"));	//DraggablePanelスクロールの有効化
		
		//不正値確認　Assert:ではない
		if(Singleton<MasterDataManager>.Instance == null || Singleton<MasterDataManager>.Instance.m_MasterDataGacha == null)
		{
			// Without gacha master data the label keeps its previous text.
			Debug.LogError("Gacha Master Data None!!");
			return;
		}
		//---------------------------------------
		//01. ローカル変数
		//---------------------------------------
		MasterDataGacha[] visibleGachaData = new MasterDataGacha[4];
		
		//---------------------------------------
		//02. ガシャタイプ抽出
		//---------------------------------------
		
		//visible管理しているガシャ情報を全て取得
		for(int cashCt = 0 ; cashCt < Singleton<MasterDataManager>.Instance.m_MasterDataGacha.Length ; cashCt++)
		{
			// Null entries and entries tied to an event that is not active are skipped.
			MasterDataGacha cashData = Singleton<MasterDataManager>.Instance.m_MasterDataGacha[cashCt];
			
			//ガシャ : 不正値チェック[ヌル回避]
			if(cashData == null)
			{
				continue;
			}
			//ガシャ : イベント時の不正値チェック
			if(cashData.event_id != 0 && Singleton<TimeEventManager>.Instance.ChkEventActive(cashData.event_id) == false)
			{
				continue;//継続
			}
			
			//	DrawObjで使用する	//version110で2作目を追加	//version400で一定期間最優先ガシャ追加	//400は選択肢　//version502で一番のお得対象を配置チェンジ
			int visibleConst = -1;
			// Gacha types map to slots: 1 to 0, 2 and 4 to 1, 3 to 2, 5 to 3; other types are
			// skipped.
			switch(cashData.type)
			{
				case 1:	//フレンドポイント常設対象
					visibleConst = 0;	//定義
					break;
				case 2:	//常設1
					visibleConst = 1;
					break;
				case 3:	//常設2
					visibleConst = 2;
					break;
				case 4:	//期間常設
					visibleConst = 1;	//管理上は同じDataのカテゴリに置いて、MasterDataで管理している期間で管理する
					break;
				case 5:	//スペシャルガチャ
					visibleConst = 3;	//定義
					break;
			}
			
			if(visibleConst == -1)	//なないにもない場合
			{
				continue;
			}

			//スペシャルガチャは時間帯チェック
			if(visibleConst == 3 && MainMenuUtil.CheckLunchTimeGacha() == false)
			{
				// Slot 3 is filled only while MainMenuUtil.CheckLunchTimeGacha returns true.
				continue;
			}

			//GachaMasterTypeのTemplateが同じ場合は
			//優先度が最大数を取得
			if(visibleGachaData[visibleConst] == null || visibleGachaData[visibleConst].priority	 < cashData.priority)
			{
				// The strict comparison keeps the first entry among equal priorities; a type 2
				// with priority 5 and a type 4 with priority 8 both target slot 1, and the type 4
				// wins.
				visibleGachaData[visibleConst] = cashData;	//統合確認
			}
		}
		//---------------------------------------
		//Data格納
		//---------------------------------------
		if(visibleGachaData[3] != null)//★SS★の先行が出ている場合
		{
			// A filled slot 3 removes slot 0 from the text.
			visibleGachaData[0] = null;	//通常0は抑止
		}
		
		string overview = string.Empty;
		// Texts are joined from slot 3 down to slot 0 with a blank line between them, so the slot
		// 3 text comes first.
		for(int defaultCt = visibleGachaData.Length-1; defaultCt >= 0; defaultCt--)
		{
			//無いとき
			if(visibleGachaData[defaultCt] == null)
			{
				continue;
			}
			
			if(overview.Length > 0)
			{
				overview += "\n\n";
			}
			overview += visibleGachaData[defaultCt].detail_2;
		}
						
		//テキストの反映
		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_MAIN_MSG], overview);
		//overview用のラベルモジュールを読み終わったのでリセット
		UnityUtil.SetDraggablePanelReset( m_LinkerObject[ LINKER_DRAGGABLEPANEL ] );
	}
}
