/*
 * Shows the monthly login-bonus calendar. PageSwitchSetting builds one grid cell per day, plus
 * leading blank cells so the first date sits in its weekday column. It stamps a mark on each
 * earlier login day and sets each day's icon from the present master data. For the latest login it
 * prepares a hidden floating mark and a buffer of that day's present master indices. Update plays
 * the mark's drop animation, moves the mark onto its cell, waits about one second, and opens the
 * monthly bonus dialog for the buffered presents; an unresolved icon instead opens an error dialog
 * whose close loads the title scene.
 */
using UnityEngine;

//---------------------------------------
//	MainMenu : SEQ : LoginMonthly
//	ログインボーナス : シーケンス
//---------------------------------------
public class MainMenuSeqLoginMonthly : MainMenuSeq
{
	//-------------------------------------------------------------------------------
	// 固定値
	//-------------------------------------------------------------------------------
	private const float MARK_POS_Z = -300;
	private const float MARK_SCALE_RATE = 3.0f;
	private const float ANIMATION_WAIT_TIME = 150;
	private const int MARK_RANDOM_ANGLE = 30;
	private const float MARK_RANDOM_POS_X = -10;
	private const float MARK_RANDOM_POS_Y = 15;
	//カレンダー先頭の空白数(曜日)
	private const int CUT_DAY_MONDAY = 0;
	private const int CUT_DAY_TUESDAY = 1;
	private const int CUT_DAY_WEDNESDAY = 2;
	private const int CUT_DAY_THURSDAY = 3;
	private const int CUT_DAY_FRIDAY = 4;
	private const int CUT_DAY_SATURDAY = 5;
	private const int CUT_DAY_SUNDAY = 6;
	
	//-------------------------------------------------------------------------------
	// リンクパーツ
	//-------------------------------------------------------------------------------
	private GameObject[] m_LinkerObject = new GameObject[7];
	private const int LINKER_OK = 0;
	private const int LINKER_DRAGGABLEPANEL = 1;
	private const int LINKER_GRID = 2;
	private const int LINKER_MARK = 3;
	private const int LINKER_SCROLL_BAR = 4;
	private const int LINKER_LOGIN_BONUS_TITLE = 5;
	private const int LINKER_OK_CHK = 6;
	private const int LINKER_MAX = 7;
	
	//-------------------------------------------------------------------------------
	// オリジナルオブジェクト
	//-------------------------------------------------------------------------------
	private GameObject[]		m_PresentObject = null;	//DrawObject : プレゼントキャラ
	private UIGrid				m_DragNGUIGrid = null;	//Obj : UIGrid コンポーネント
	private UIScrollBar			m_DragNGUIScroll = null;//Obj : UIScrollBar コンポーネント
	private GameObject			m_DragNGUIGridObj;		//Obj : UIGrid
	/// <summary>
	/// Set when there is no present to show or the dialog for the last buffered present has been
	/// opened; Update accepts OK and back only while it is true.
	/// </summary>
	private bool				m_DialogEnd = false;	//分岐 : 処理終了
	
	//-------------------------------------------------------------------------------
	// ローカル変数
	//-------------------------------------------------------------------------------
	private int m_CutIconNum = 0;	//Casche : カレンダー先頭の空白数
	private int m_MonthlyMax = 0;		//Casche : カレンダー最大数
	/// <summary>
	/// Day of the latest login minus one, compared against monthly_list positions when icons are
	/// set.
	/// </summary>
	private int m_LoginLastest = 0;		//Casche : 最終ログイン日のIndex
	/// <summary>
	/// Random offset of the floating mark, reused when Update re-parents the mark onto its cell so
	/// it lands where it fell.
	/// </summary>
	private Vector2 m_AnimationRandPos = new Vector2(0.0f,0.0f);
	/// <summary>
	/// Clone of the monthly mark prefab for the latest login, parented to the page and kept hidden
	/// until SetAnimation shows it.
	/// </summary>
	private GameObject m_AnimationParent = null;
	
	private int m_AnimationIndex = 0;	//Casche : Animation対象のIndex
	/// <summary>
	/// m_AnimationStart is set by SetAnimation, m_AnimationEnd once the clip stops, and
	/// m_AnimationEndCount then counts 30 fps-equivalent frames.
	/// </summary>
	private bool m_AnimationStart = false;
	private bool m_AnimationEnd = false;
	public float m_AnimationEndCount = 0;
	private AnimationClipShot m_AnimationClipShot = null;	//Animation : ClipShot
	
	//-------------------------------------------------------------------------------
	// ローカル部品
	//-------------------------------------------------------------------------------
	private TemplateList<int> m_PresentBuffer = new TemplateList<int>();//キャッシュ : マスター内の報酬ID
	
	/// <summary>
	/// Error dialog opened by PageSwitchSetting when a day's icon cannot be resolved.
	/// </summary>
	Dialog					m_Dialog = null;
	Animation				m_BtnChkAnimation = null;
	
	//-------------------------------------------------------------------------------
	// スタートイベント
	//-------------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();
				
		// "ButtonOK" is only the animated check button; the object whose touch release leaves the
		// page is "ButtonOn" in LINKER_OK.
		m_LinkerObject[LINKER_OK_CHK] = UnityUtil.GetChildNode(this.gameObject,"ButtonOK");
		//リンクパーツの格納
		m_LinkerObject[LINKER_OK] = UnityUtil.GetChildNode(this.gameObject,"ButtonOn");
		m_LinkerObject[LINKER_DRAGGABLEPANEL] = UnityUtil.GetChildNode(this.gameObject,"UIDraggablePanel");
		m_LinkerObject[LINKER_GRID] = UnityUtil.GetChildNode(this.gameObject,"UIGrid");
		m_LinkerObject[LINKER_SCROLL_BAR] = UnityUtil.GetChildNode(this.gameObject,"UIScrollBar");
		m_LinkerObject[LINKER_LOGIN_BONUS_TITLE] = UnityUtil.GetChildNode(this.gameObject,"LoginBonusTitle");
		
		//コンポーネントのチェック
		m_BtnChkAnimation = m_LinkerObject[LINKER_OK_CHK].GetComponent<Animation>();
		
		//オリジナルオブジェクトの取得
		m_DragNGUIGridObj = m_LinkerObject[LINKER_GRID];
		// The grid and scroll bar components are fetched only when their child exists;
		// PageSwitchSetting uses them without checking.
		if(m_DragNGUIGridObj != null)
		{
			m_DragNGUIGrid = m_LinkerObject[LINKER_GRID].GetComponent<UIGrid>();
		}
		if(m_LinkerObject[LINKER_SCROLL_BAR] != null)
		{
			m_DragNGUIScroll = m_LinkerObject[LINKER_SCROLL_BAR].GetComponent<UIScrollBar>();
		}
			
		//ページ毎の初期化
		this.m_ResumePatchUpdateRequest = false;
	}
	//-------------------------------------------------------------------------------
	// アップデート
	//-------------------------------------------------------------------------------
	public void Update()
	{
		// When PageSwitchUpdate returns false the whole frame is skipped.
		if(PageSwitchUpdate()==false)
		{
			return;
		}
		
		//エラーダイアログ終了の場合
		if(m_Dialog != null)
		{
			// While the error dialog is open every other step waits; any pressed button closes it,
			// stops the BGM and requests the title scene.
			if(m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				m_Dialog.Close();
				m_Dialog = null;
				SoundUtil.StopBGM(false);
				Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
				SoundUtil.PlaySE(SEID.SE_MENU_OK2);	
			}
			
			return;
		}

		// SetAnimation returns without setting m_AnimationStart when the mark is missing, so it is
		// retried on each frame.
		if(m_AnimationStart == false)
		{
			//Animationの再生
			SetAnimation();
		}
		
		//Animationの終了を処理
		if((m_AnimationStart == true)&&(m_AnimationEnd == false)
			&&(m_AnimationClipShot.ChkAnimationPlaying() == false))
		{
			// Runs once, on the first frame the clip is no longer playing: an effect appears at
			// the target cell, the mark is re-parented to that cell at the same random offset and
			// z MARK_POS_Z, and it is disabled and re-enabled to reset its animation.
			m_AnimationEnd = true;
			//停止
			SetEffect(m_PresentObject[m_AnimationIndex].transform.position);
			SoundUtil.PlaySE(SEID.SE_INGAME_ACTIVITY_TICKET);
			UnityUtil.SetParentNode(m_AnimationParent,m_PresentObject[m_AnimationIndex]);
			m_AnimationParent.transform.localPosition = new Vector3(m_AnimationRandPos.x,m_AnimationRandPos.y,MARK_POS_Z);
			UnityUtil.SetObjectEnabled(m_AnimationParent,false);//しばし停止しアニメーションリセット
			UnityUtil.SetObjectEnabled(m_AnimationParent,true);
		}
		else if(m_AnimationEnd == true)
		{
			//経過時間を30fps換算のフレーム数として加算
			float rate = Time.deltaTime / (1.0f / 30.0f);
			// At 60 fps deltaTime is about 0.0167, giving rate 0.5 per frame, so the threshold of
			// 30 below is reached after about one second at any frame rate.
			m_AnimationEndCount += (1.0f * rate); 
		} 

		// With nothing buffered the page is finished at once; the last login_list entry is saved
		// locally only when it differs from the stored one.
		if(m_PresentBuffer == null || m_PresentBuffer.m_BufferSize <= 0)
		{
			m_DialogEnd = true;
			
			uint[] loginList = Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly.login_list;
			if(loginList != null && loginList.Length > 0)
			{
				//受け取られていない報酬がない場合は保存しておく
				int idx = loginList.Length-1;
				int tmp = (int)Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly.login_list[idx];
				if(Singleton<LocalSaveManager>.Instance.LoadFuncLoginLastest() != tmp)
				{
					Singleton<LocalSaveManager>.Instance.SaveFuncAddLoginLastest(tmp);
				}
			}
		}
		//ダイアログ起動までの
		else if( m_AnimationEndCount >= 30.0f && (m_DialogEnd == false) && MainMenuParam.m_IsDialog == false)
		{
			//通常ダイアログを起動
			MainMenuParam.m_LoginLastIdx = m_PresentBuffer[MainMenuParam.m_LoginPresentDialogCount];
			MainMenuParam.m_IsDialog = true;
			Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_MONTHLY_BONUS);
			
			//終わり方 : 最終入手した報酬IDを保存 Checkはユーザー情報で保証　かつ終了時はそれ以前の報酬がないので安心
			uint[] loginList = Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly.login_list;
			// The last login_list entry is saved each time a bonus dialog opens.
			Singleton<LocalSaveManager>.Instance.SaveFuncAddLoginLastest((int)loginList[loginList.Length-1]);//一番最後の報酬のIDを保存
			
			// When the count points at the last buffered entry no further dialog opens and leaving
			// is enabled; with 3 entries that is count 2.
			if(MainMenuParam.m_LoginPresentDialogCount == m_PresentBuffer.m_BufferSize-1)
			{
				m_DialogEnd = true;
			}
		}
		
		bool changeFlag = false;
		
		// Back or a release on the OK object only counts once m_DialogEnd is set and no dialog is
		// open.
		if(Input2DManager.Instance.m_BackButonInputTrigger == true && MainMenuParam.m_IsDialog == false && m_DialogEnd == true)
		{
			changeFlag = true;
		}
		if(Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_OK]
		   &&Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true && m_DialogEnd == true 
			&& MainMenuParam.m_IsDialog == false)
		{
			changeFlag = true;
		}

		if(changeFlag == true)
		{
			// Clears m_DialogEnd, plays the OK sound and requests the page switch, skipping the
			// rest of the frame.
			m_DialogEnd = false;
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE);	
			return;
		}
	}
	
	/// <summary>
	/// Shows the hidden mark, starts the clip on its MonthlyLoginMarkAnim child and plays the fall
	/// sound; Update polls the same clip to detect its end.
	/// </summary>
	void SetAnimation()
	{
		// If the monthly present template or the mark is missing, nothing starts and
		// m_AnimationStart stays false.
		if(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjMonthlyPresent == null || m_AnimationParent == null)
		{
			Debug.LogError("return!>");
			return;
		}
		//透明代入
		UnityUtil.SetObjectEnabled(m_AnimationParent,true);
					
		//Animation処理 Start
		m_AnimationStart = true;
		m_AnimationClipShot = UnityUtil.GetChildNode(m_AnimationParent,"MonthlyLoginMarkAnim").GetComponent<AnimationClipShot>();
		m_AnimationClipShot.PlayAnimation(AnimationClipShot.SHOT_ANIM.PLAY);
		
		//サウンド
		SoundUtil.PlaySE(SEID.SE_CHESS_FALL);
	}
	
	
	//-------------------------------------------------------------------------------
	// エフェクト制御
	//-------------------------------------------------------------------------------
	public void SetEffect(Vector3 vPosition)
	{
		// Without an EffectManager no effect is created.
		if (Singleton<EffectManager>.Instance == null)
		{
			return;
		}
		// The effect is parented to this page; a position with z 5 gives the effect z 4.
		Vector3 backMaskPos = vPosition;
		backMaskPos.z -= 1;	//Effectの表示位置を z-1 する
		
		//Instanceの作成
		Singleton<EffectManager>.Instance.CreateEffect2D(ref backMaskPos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabFriendSelect,this.gameObject);
	}
	//-------------------------------------------------------------------------------
	// アクティブ時の設定
	//-------------------------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive,bool bBack)
	{
		// Only activation rebuilds the page; deactivation runs just the base handling.
		base.PageSwitchSetting(bActive,bBack);
		if(!bActive)
		{
			return;
		}

		//下部固定BOX
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_LOGIN_BONUS"));
		//Caption上部 情報クローズ
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_LOGINBONUS);
		if(m_PageCurrentCt == 1)
		{
			UnityUtil.SetDraggablePanelReset(UnityUtil.GetChildNode(this.gameObject,"UIDraggablePanel"));	//DraggablePanelスクロールの有効化
		}
		
		UnityUtil.SetDraggablePanelReset(m_LinkerObject[ LINKER_DRAGGABLEPANEL ]);	//DraggablePanelスクロールの有効化
		
		//報酬IDキャッシュを初期化
		m_PresentBuffer = new TemplateList<int>();
		
		//---------------------------------------
		//	Template.
		//---------------------------------------
		//古いオブジェクトを破棄
		if(m_PresentObject != null)
		{
			// Destroy is deferred to the end of the frame, so each old cell is unparented first;
			// otherwise the grid would still lay it out in the Reposition call below.
			for(int idx=0;idx < m_PresentObject.Length;idx++)
			{
				if(m_PresentObject[idx] != null)	//直後寄せすると内部で参照が取れなくなっているため
				{
					m_PresentObject[idx].transform.parent = null;
				}
				//古いオブジェクトを破棄
				GameObject.DestroyObject(m_PresentObject[idx]);
			}
		}
		
		//オリジナルが取得できていればダイアログ起動なければ処理しない
		if(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjPresent != null)
		{
			// Each clone gets the monthly present template's local scale.
			Vector3 scale = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjMonthlyPresent.transform.localScale;
			
			//登録されているユーザー情報
			ServerDataDefine.PacketStructLoginMonthly staticData = Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly;//Soketで渡される情報(ログイン、ポイント、カレンダー)
			
			// Without monthly_list the page stays empty and no animation mark is made.
			if(staticData.monthly_list == null)
			{
				DebugLogger.StatAdd("Calendar Data is None!!!!!");
				return;
			}
			
			//Calendarの規定
			m_CutIconNum = TimeUtil.GetDayOfWeek(staticData.monthly_list[0].date);	//無適合Dateからテンプレートを作成して適宜Dateをあてる
			// The weekday value of the first date is shifted down by one with 0 wrapping to 6,
			// giving the blank-cell count; 3 gives 2 blanks and 0 gives 6. Any other value logs an
			// error and stops the build.
			if(m_CutIconNum == CUT_DAY_MONDAY)//月曜
			{
				m_CutIconNum = CUT_DAY_SUNDAY;
			}
			else if(m_CutIconNum == CUT_DAY_TUESDAY)//火曜
			{
				m_CutIconNum = CUT_DAY_MONDAY;
			}
			else if(m_CutIconNum == CUT_DAY_WEDNESDAY)//水曜
			{
				m_CutIconNum = CUT_DAY_TUESDAY;
			}
			else if(m_CutIconNum == CUT_DAY_THURSDAY)//木曜
			{
				m_CutIconNum = CUT_DAY_WEDNESDAY;
			}
			else if(m_CutIconNum == CUT_DAY_FRIDAY)//金曜
			{
				m_CutIconNum = CUT_DAY_THURSDAY;
			}
			else if(m_CutIconNum == CUT_DAY_SATURDAY)//土曜
			{
				m_CutIconNum = CUT_DAY_FRIDAY;
			}
			else if(m_CutIconNum == CUT_DAY_SUNDAY)//日曜
			{
				m_CutIconNum = CUT_DAY_SATURDAY;
			}
			else{
				Debug.LogError("GetDayOfWeek is Error Value");
				return;
			}
			
			//MonthyのMAX
			m_MonthlyMax = staticData.monthly_list.Length;
			
			//カレンダー分の確保
			m_PresentObject = new GameObject[m_CutIconNum + m_MonthlyMax];
			
			//カレンダー用オブジェクトの生成
			for(int presentCount=0;presentCount < m_CutIconNum + m_MonthlyMax;presentCount++)
			{
				// Each cell is a clone of the monthly present template placed at local zero under
				// the grid; Reposition below lays them out.
				m_PresentObject[presentCount] = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjMonthlyPresent) as GameObject;
				m_PresentObject[presentCount].transform.parent = m_DragNGUIGridObj.transform;
				m_PresentObject[presentCount].transform.localScale = scale;
				m_PresentObject[presentCount].transform.localPosition = new Vector3(0,0,0);
				
				UnityUtil.SetObjectEnabled( m_PresentObject[presentCount], true );
			}
			
			// Reposition has to run before the cell positions are read for the floating mark.
			m_DragNGUIGrid.Reposition();
			UnityUtil.SetDraggablePanelReset(UnityUtil.GetChildNode(this.gameObject,"UIDraggablePanel"));
			
			// Every login entry but the last gets a fixed mark on its day; the last builds the
			// floating mark and ends the loop.
			for(int staticCount = 0 ;	staticCount < staticData.login_list.Length ; staticCount++)
			{
				//最後のloginはアニメーション用に生成
				if(staticCount == staticData.login_list.Length - 1)
				{
					// Login values are decoded by digits: the lowest two are dropped, the next two
					// give the day and the two above give the month; 40719 gives day 7 and month
					// 4.
					uint uTmp = staticData.login_list[staticCount];
					MainMenuParam.m_LoginLastDate = (int)staticData.login_list[staticCount] ;
					//DataがないのでIndex取得
					int idx = 0;
					int month = 0;		
					uTmp = uTmp / 100;
					int day =	(int)(uTmp % 100);
					uTmp = uTmp / 100;
					month = (int)(uTmp % 100);
					// The day is used directly as the monthly_list position, so day 7 maps to
					// index 6 and cell m_CutIconNum + 6.
					idx = day -1;
					
					//タイトル文の更新
					string tmptitle = string.Format(GameTextUtil.GetText("MONTHLY_BONUS_PAGE_TITLE"), month );
					UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LOGIN_BONUS_TITLE],tmptitle);
					
					m_AnimationIndex = m_CutIconNum + idx;	//アニメーション用のIndex
					
					//自動スクロールスクロール位置の調整 tmpスクロールは規定位置にもっていくを調整で
					int halfIdx = (m_CutIconNum + m_MonthlyMax) / 2;
					if((m_AnimationIndex > halfIdx && m_DragNGUIScroll.alpha > 0) == true)
					{
						m_DragNGUIScroll.scrollValue = 1.0f;
					}
					else{
						m_DragNGUIScroll.scrollValue = 0.0f;
					}
					
					//Animaliton Objの作成
					float movePosX = ((m_LinkerObject[LINKER_GRID].transform.localPosition.x) + (m_PresentObject[m_CutIconNum + idx].transform.localPosition.x));
					float movePosY = ((m_LinkerObject[LINKER_GRID].transform.localPosition.y)
											+(m_PresentObject[m_CutIconNum + idx].transform.localPosition.y)
											+ (m_LinkerObject[LINKER_DRAGGABLEPANEL].transform.localPosition.y));
					
					// The mark is parented to the page rather than the cell so it can fall at z
					// −600; Update moves it onto the cell afterwards.
					m_AnimationParent = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjMonthlyMark) as GameObject;	
					UnityUtil.SetParentNode(m_AnimationParent,this.gameObject);	
					
					m_AnimationRandPos.x = Random.Range(MARK_RANDOM_POS_X,0);
					m_AnimationRandPos.y = Random.Range(0,MARK_RANDOM_POS_Y);				
					m_AnimationParent.transform.localPosition = new Vector3(movePosX + m_AnimationRandPos.x , movePosY + m_AnimationRandPos.y, -600.0f);	
					m_AnimationParent.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					//Markの内包
					GameObject iconTmp = UnityUtil.GetChildNode(m_AnimationParent,"Icon");
					// The Icon child gets a random tilt between −30 and 30 degrees.
					iconTmp.transform.Rotate(new Vector3(0, 0, 1), Random.Range( -MARK_RANDOM_ANGLE , MARK_RANDOM_ANGLE)) ;
					
					if(m_AnimationParent == null)
					{
						Debug.LogError(" Object is Null!");
						return;
					}
					// Kept hidden until SetAnimation enables it.
					UnityUtil.SetObjectEnabled(m_AnimationParent,false);	//一度で停止させる
					
					// Used later to pick which day's presents fill m_PresentBuffer.
					m_LoginLastest = idx;	//IndexMarkのつけ先
					break;	//ループから抜ける
				}
				
				// A login entry marks the cell whose monthly date equals it exactly; only the
				// first match is marked, and an entry with no match gets no mark.
				for(int monthlyCount = 0 ; monthlyCount < m_MonthlyMax ; monthlyCount++)
				{
					if(staticData.monthly_list[monthlyCount] == null)
					{
						Debug.LogError("monthly_list[" + monthlyCount + "] is Null!!!!");
					}
					//Monthlyの現在日付と受け取ったログインのDateを引き換える
					if(staticData.login_list[staticCount] != staticData.monthly_list[monthlyCount].date)
					{
						continue;	//飛ばしてループを続ける
					}
					
					// The mark becomes a child of the matched day's cell with the template's
					// scale.
					GameObject markTmp = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjMonthlyMark) as GameObject;
					markTmp.transform.parent = m_PresentObject[m_CutIconNum + monthlyCount].transform;	//MonthlyPresentの化体の子供
					markTmp.transform.localScale = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjMonthlyMark.transform.localScale;	//GameObjectを指定
					
					//タグ付け
					float posRND_X = Random.Range(MARK_RANDOM_POS_X,0);
					float posRND_Y = Random.Range(0,MARK_RANDOM_POS_Y);	//表示しているのが左上中央基準なのでY軸のプラスは見えない	
					
					markTmp.transform.localPosition = new Vector3(posRND_X ,posRND_Y,MARK_POS_Z);	//以前はParentが基準だったが基準がGridに変更になったためz軸のみ指定
					
					//Markの内包
					GameObject iconTmp = UnityUtil.GetChildNode(markTmp,"Icon");
					iconTmp.transform.Rotate(new Vector3(0, 0, 1), Random.Range( -MARK_RANDOM_ANGLE , MARK_RANDOM_ANGLE)) ;
					break;	//break正解
				}
			}
			
			//現在のタイプに応じてアイコンの変更
			int idNum = 0;
			// Each day's icon comes from the first of its present ids; a null id list uses −1.
			for(int presentCount=0;presentCount < m_MonthlyMax;presentCount++)
			{
				if(staticData.monthly_list[presentCount].present_ids == null)
				{
					idNum = -1;
				}
				else
				{
					idNum = (int)staticData.monthly_list[presentCount].present_ids[0];//先頭だけを参照
				}
				
				GameObject presentGet = UnityUtil.GetChildNode(m_PresentObject[m_CutIconNum + presentCount],"MonthlyPresentIcon(Clone)");//Cloneまで指定
				UILabel labelTmp = UnityUtil.GetChildNode(presentGet,"Font").GetComponent<UILabel>();
				
				//先頭に"余計なモノ"がつくため
				labelTmp.text = (presentCount + 1).ToString();
				string str = string.Empty;
				
				// Master presents are scanned for the matching fix_id. With −1 each pass sets the
				// question icon and continues, so the icon is set whenever the master list is not
				// empty.
				for(int masterCount = 0;masterCount < Singleton<MasterDataManager>.Instance.m_MasterDataPresent.Length;masterCount++)
				{
					//ない場合 ## パッチでのみ対応 ##
					if(idNum == -1 )
					{
						//Resourceからの取得で手動でのセット
						//キャラアイコン用アトラス取得
						UIAtlas tmpAtals = presentGet.GetComponent<UIAtlas>();
						UISprite uiSprite = UnityUtil.GetChildNode(presentGet,"Icon").GetComponent<UISprite>();
						tmpAtals = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_0000_0199_ALPHA);
						//##固定定義アクセス##
						str = "chara_icon_question";
						uiSprite.atlas = tmpAtals;
						UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( presentGet, "Icon" ), str );
						
						continue;
					}
					
					if(idNum != Singleton<MasterDataManager>.Instance.m_MasterDataPresent[masterCount].fix_id)
					{
						//同じでない場合は次へ
						continue;
					}

					//マスターデータから取得出来ればアイコンはそれになる
					switch(Singleton<MasterDataManager>.Instance.m_MasterDataPresent[masterCount].present_type )
					{
					case 0:	//キャラクター
					{
						//GetDefaultアトラス
						UIAtlas tmpAtals = this.gameObject.GetComponent<UIAtlas>();//指定したGameObject上にアタッチされているUIAtlasオブジェクトを取得する

						UISprite uiSprite = UnityUtil.GetChildNode(presentGet,"Icon").GetComponent<UISprite>();//UISprite取得
						uiSprite.atlas = tmpAtals;//デフォに
						
						//キャラアイコン用アトラス取得
						tmpAtals = ResidentResourceManager.GetResourceAtlas(RESIDENT_RESOURCE.UNIT_ICON_0000_0199_ALPHA);
						str = "chara_icon_empty";
						
						uiSprite.atlas = tmpAtals;
					}
						break;
					case 1:	//コイン
						str = "coin_icon";
						break;
					case 2:	//フレンドポイント
						str = "friend_point_icon";
						break;
					case 3:	//テクニカルチップ
						str = "tip_icon";
						break;
					case 5:	//チップ
						str = "tip_icon";
						break;
					case 6:	//神化チップ
						str = "divine1";
						break;
					case 8:	//カジノチケット
						str = "casino_ticket";
						break;
					case 7:	//キャラクター
					{
						//キャラアイコン用アトラス取得
						uint fixID = (uint)Singleton<MasterDataManager>.Instance.m_MasterDataPresent[masterCount].present_param1;
						UIAtlas tmpAtals = ResidentResourceUtil.GetCharaIconAtlas(fixID);
						str = ResidentResourceUtil.GetCharaIconSpriteName(fixID);
						//キャラアイコンSprite
						UISprite uiSprite = UnityUtil.GetChildNode(presentGet,"Icon").GetComponent<UISprite>();
						uiSprite.atlas = tmpAtals;
					}
						break;
					}
					
					//最後に取得するもののIndex
					if(m_LoginLastest == presentCount)	//最終ログイン日のMasterDataIndexを保持
					{
						MainMenuParam.m_LoginLastIdx = masterCount;//MasterDataIndex
					}
					
					//文字列アタッチ
					UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( presentGet, "Icon" ), str );	//presentGet Cloneまで指定
					
					break;	//中断
				}
				//なんらかの原因でなければエラー文を出して処理終了
				if(str == string.Empty)
				{
					// Message設定 ; ダウンロード確認
					m_Dialog = DialogManager.Open1B( "ERROR_MSG_UPDATE_TITLE" , "ERROR_MSG_UPDATE" , "BTN_OK" );// ; ダウンロードが中断されました。通信環境の良いところで再度ダウンロードしてください。
					return;
				}
				
				//ログイン済みの最終Index探索
				if(m_LoginLastest == presentCount)	
				{
					// Every present id of the latest day is matched against the master list, and
					// each master entry with an equal fix_id adds its index to the buffer.
					if(staticData.monthly_list[presentCount].present_ids != null)
					{
						for(int idx = 0; idx < staticData.monthly_list[presentCount].present_ids.Length; idx++)
						{
							for(int masterCount = 0;masterCount < Singleton<MasterDataManager>.Instance.m_MasterDataPresent.Length;masterCount++)
							{
								if(staticData.monthly_list[presentCount].present_ids[idx] != Singleton<MasterDataManager>.Instance.m_MasterDataPresent[masterCount].fix_id)
								{
									continue;
								}
								m_PresentBuffer.Add(masterCount);	//Indexバッファに登録
							}
						}						
					}
				}
			}
			
			//スクロール範囲の設定
			UnityUtil.SetDraggablePanelAutoLockHeight(m_LinkerObject[ LINKER_DRAGGABLEPANEL ], m_LinkerObject[ LINKER_GRID ],440.0f);
			
			//曜日合わせの空白分は非表示
			for(int countCalendarM = 0; countCalendarM < m_CutIconNum; countCalendarM++)
			{
				// The leading blank cells stay in the grid for alignment but are hidden.
				UnityUtil.SetObjectEnabled( m_PresentObject[countCalendarM], false );
			}
			
			//Play ; 二度目以降がなくなったため
			m_BtnChkAnimation.Play();//Animation呼び出し ;Start指定ではない
		}
		else{
			Debug.LogError("Origin SelectFriend Instance None!");
		}
 	}
}
