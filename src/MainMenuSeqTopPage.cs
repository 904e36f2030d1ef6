/*
 * Runs the top menu screen. Start stores named child objects in a table keyed by LINKERID.
 * Activation reads the top-page master record, fills the two text areas, writes the date and time
 * labels and starts texture loading. ResouceLoad drives two loader coroutines that fill
 * m_AssetTexBG and m_AssetTexBanner, then puts each texture on its UITexture and sets its flag.
 * Update sends a released touch on a table entry to another screen and refreshes the clock.
 * Leaving the page drops the textures and flags, so coming back with bBack reloads them from the
 * kept record.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MainMenuSeqTopPage : MainMenuSeq
{
	/// <summary>
	/// Keys for m_UIRootObjTable. The values run consecutively from 0, and BTN_MAX equals the
	/// number of entries before it.
	/// </summary>
	private enum LINKERID
	{
		LINK_INIT              = 0,
		LINK_QUEST             = LINK_INIT + 1,
		LINK_FRIENDS           = LINK_QUEST       + 1,
		LINK_UNITS             = LINK_FRIENDS     + 1,
		LINK_SHOP              = LINK_UNITS       + 1,
		LINK_OTHERS            = LINK_SHOP        + 1,
		LINK_BANNER            = LINK_OTHERS      + 1,
		LINK_TEXTAREA_00       = LINK_BANNER      + 1,
		LINK_TEXTAREA_01       = LINK_TEXTAREA_00 + 1,

		LINK_BG                = LINK_TEXTAREA_01 + 1,
		LINK_TIMELABEL_YMD     = LINK_BG          + 1,
		LINK_TIMELABEL_HM      = LINK_TIMELABEL_YMD  + 1,

		BTN_MAX                = LINK_TIMELABEL_HM + 1

	};
	
	/// <summary>
	/// UV width and height for the background UITexture, shown from the texture's origin.
	/// </summary>
	private const float		BG_UV_U = 0.6250f;
	private const float		BG_UV_V = 0.9375f;

	private const float		BANNER_UV_U = 0.6250f;//(640-0)/1024.0f;
	/// <summary>
	/// UV height for the banner's rect; the banner width uses BG_UV_U.
	/// </summary>
	private const float		BANNER_UV_V = 0.6328125f;

	private AssetBundleResource m_AssetBG;
	private AssetBundleResource m_AssetBanner;

	private Texture2D m_AssetTexBG = null;
	private Texture2D m_AssetTexBanner = null;
	
	private UITexture m_UITextureBG     = null;
	private UITexture m_UITextureBanner = null;

	private UILabel m_TimeLabelYMD;
	private UILabel m_TimeLabelHM;

	/// <summary>
	/// Time last written to the labels. It starts as the default DateTime, so the first call
	/// normally writes both labels.
	/// </summary>
	private DateTime			m_TimeCached;

	/// <summary>
	/// Filled only in Start. Dictionary.Add throws on a repeated key, so each LINKERID is added
	/// only there.
	/// </summary>
	private Dictionary<LINKERID, GameObject> m_UIRootObjTable;
	/// <summary>
	/// Kept after leaving the page, so a back navigation reloads textures for the same record
	/// without reading master data again.
	/// </summary>
	private MasterDataTopPage m_TopPageParam;

	/// <summary>
	/// Set once the matching texture is on its UITexture. ResouceLoad loops until both are true,
	/// and leaving the page resets them.
	/// </summary>
	private bool m_SetTexBG = false;
	private bool m_SetTexBanner = false;

	/// <summary>
	/// Resource names passed to AssetBundleManager.Request together with the image paths from the
	/// master record.
	/// </summary>
	private const string RES_TOPPAGE		= "TopPageTexture";
	private const string RES_TOPPAGE_BANNER = "TopPageBannerTexture";

    public MainMenuSeqTopPage() : base() { }

    override protected void Start()
    {
		//基底側の初回Start
		base.Start();

		// Clears the load state so the first activation starts with no textures.
		m_AssetBG			= null;
		m_AssetTexBG		= null;
		m_AssetBanner		= null;
		m_AssetTexBanner	= null;
		m_TopPageParam		= null;
		m_SetTexBG			= false;
		m_SetTexBanner		= false;

		//UIボタン群Tabel
		m_UIRootObjTable = new Dictionary<LINKERID, GameObject>();
		m_UIRootObjTable.Add(LINKERID.LINK_QUEST      , UnityUtil.GetChildNode(base.gameObject, "btn_quest"));
		m_UIRootObjTable.Add(LINKERID.LINK_FRIENDS    , UnityUtil.GetChildNode(base.gameObject, "btn_friends"));
		m_UIRootObjTable.Add(LINKERID.LINK_UNITS      , UnityUtil.GetChildNode(base.gameObject, "btn_units"));
		m_UIRootObjTable.Add(LINKERID.LINK_SHOP       , UnityUtil.GetChildNode(base.gameObject, "btn_shop"));
		m_UIRootObjTable.Add(LINKERID.LINK_OTHERS     , UnityUtil.GetChildNode(base.gameObject, "btn_others"));
        
		m_UIRootObjTable.Add(LINKERID.LINK_BANNER     , UnityUtil.GetChildNode(base.gameObject, "btn_banner"));
		m_UIRootObjTable.Add(LINKERID.LINK_TEXTAREA_00, UnityUtil.GetChildNode(base.gameObject, "btn_text_area_00"));
		m_UIRootObjTable.Add(LINKERID.LINK_TEXTAREA_01, UnityUtil.GetChildNode(base.gameObject, "btn_text_area_01"));
		
		// The label and background lookups run inside try; an exception is logged and ends Start
		// with the entries added so far.
		try
		{
			GameObject work = UnityUtil.GetChildNode(base.gameObject, "top");
			if (work!=null)
			{
				GameObject		workObj	= null;
				bool			result	= false;
				
				{//日付を表示
					m_UIRootObjTable.Add(LINKERID.LINK_TIMELABEL_YMD, UnityUtil.GetChildNode(work, "timeLabel2"));
					
					result = m_UIRootObjTable.TryGetValue(LINKERID.LINK_TIMELABEL_YMD, out workObj);
					if (result == true)
					{
						m_TimeLabelYMD = workObj.GetComponent<UILabel>();
					}
				}
						
				{// 時刻を表示
					m_UIRootObjTable.Add(LINKERID.LINK_TIMELABEL_HM, UnityUtil.GetChildNode(work, "timeLabel"));
					
					result = m_UIRootObjTable.TryGetValue(LINKERID.LINK_TIMELABEL_HM, out workObj);
					if (result == true)
					{
						m_TimeLabelHM = workObj.GetComponent<UILabel>();
					}
				}
			}

		    //背景
			GameObject center = UnityUtil.GetChildNode(base.gameObject, "center");
			// Without a center node, LINK_BG is never added and the background texture is never
			// applied.
			if (center!=null)
			{
				m_UIRootObjTable.Add(LINKERID.LINK_BG, UnityUtil.GetChildNode(center, "bg"));
			}
		}
		catch(Exception e)
		{
			Debug.LogError(e.Message);
		}
    }

    private void Update()
    {
        //指定画面へ移動設定
        if (PageSwitchUpdate() == false)
        {
            return;
        }
		
		//タイトルまで戻る通信
		if (BackToTitleCommon())
		{
			return;
		}

		//画面上のボタンを処理する
		FuncTouchMenu();

		//時刻更新
		FuncSetupTimeLabel();
    }
    // 画面切り替え直後の初回更新
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);
        if (bActive == false)
        {
            return;
        }
		// Coming back keeps the text already set and reloads the textures cleared on leave.
		if(bBack)
		{
			// 戻った時はテクスチャのみ再ロード
			StartCoroutine(ResouceLoad(m_TopPageParam));
			return;
		}

		//メッセージ
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_NONE);

		//下メッセージ
		MainMenuFixPlayerParam.UnderMsgRequest(null);
		
		//ユニットカットインの再生
		MainMenuFixPlayerParam.CaptionUnitCutinRequest(MainMenuFixPlayerParam.CAPTION_CUTIN_TYPE.CUTIN_NONE);


		//スタミナとかコインの取得
		Singleton<MainMenuManager>.Instance.UpdatePlayerParam();

		//マスターパラメータ参照してテクスチャのロード開始
		m_TopPageParam = MasterDataUtil.GetMasterDataTopPageFromID();
		
		// ResouceLoad and FuncSetupText both do nothing for a null record; FuncTouchMenu then
		// redirects to story area select.
		StartCoroutine(ResouceLoad(m_TopPageParam));

		FuncSetupText(m_TopPageParam);

		// Refreshes the clock on entry instead of waiting for the next Update.
		FuncSetupTimeLabel();
    }
	
	/// <summary>
	/// Runs on leaving the page. It clears both texture references and the UITexture main textures,
	/// then unloads unused assets. It also resets the flags so ResouceLoad starts over on return;
	/// m_TopPageParam is kept.
	/// </summary>
	public override bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)
	{
		//リソース掃除
		m_AssetBanner = null;
		m_AssetTexBanner = null;

		m_AssetBG = null;
		m_AssetTexBG = null;

		if(m_UITextureBanner != null)
		{
			m_UITextureBanner.mainTexture = null;
		}
		m_UITextureBanner = null;

		if(m_UITextureBG != null)
		{
			m_UITextureBG.mainTexture = null;
		}
		m_UITextureBG = null;
		
		// Only after the references above are cleared can these textures count as unused for
		// Unity's unload.
		Resources.UnloadUnusedAssets();

		m_SetTexBG = false;
		m_SetTexBanner = false;

		return false;
	}

	/// <summary>
	/// Maps the object released this frame to a destination screen and voice. Entries are checked
	/// in a fixed order and the first one equal to the touched object wins; a touch on anything
	/// else does nothing.
	/// </summary>
	private void FuncTouchMenu()
	{
		GameObject touchObj = null;
		MAINMENU_SEQ nextSeq = MAINMENU_SEQ.SEQ_TOP_PAGE;

		SEID postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_QUEST;
		bool btnTouch = true;

		// This check comes before the input check, so a missing record sends the player to story
		// area select on the first Update, without any touch.
		if (m_TopPageParam == null)
		{
			// 万が一マスターパラメータ取れなかった時は冒険ルートへ
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
			return;
		}
		
		//inputがなかったら、処理しても意味がないので返します
        if (Input2DManager.Instance == null || Input2DManager.Instance.m_TouchObjectRelease == null)
        {
            return;
        }

		touchObj = Input2DManager.Instance.m_TouchObjectRelease;

		try
		{
			GameObject workBtn			= null;
			
			/** ボタン系 */
			if (m_UIRootObjTable.TryGetValue(LINKERID.LINK_QUEST, out workBtn) == true && touchObj == workBtn)
			{
				nextSeq = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY;
				postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_QUEST;
				
			}
			else if (m_UIRootObjTable.TryGetValue(LINKERID.LINK_FRIENDS, out workBtn) == true     && touchObj == workBtn)
			{
				nextSeq = MAINMENU_SEQ.SEQ_FRIEND_LIST;
				postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_FRIEND;
				
			}
			else if (m_UIRootObjTable.TryGetValue(LINKERID.LINK_UNITS, out workBtn) == true       && touchObj == workBtn)
			{
				nextSeq = MAINMENU_SEQ.SEQ_PARTY_FORM2;
				postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_UNIT;
				
			}
			else if (m_UIRootObjTable.TryGetValue(LINKERID.LINK_SHOP, out workBtn) == true        && touchObj == workBtn)
			{
				nextSeq = MAINMENU_SEQ.SEQ_SHOP_ROOT;
				postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_SHOP;
			}
			else if (m_UIRootObjTable.TryGetValue(LINKERID.LINK_OTHERS, out workBtn) == true      && touchObj == workBtn)
			{
				nextSeq = MAINMENU_SEQ.SEQ_OTHERS_INFO;
				postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_OTHERS;
			}
			/** バナー系 */
			else if (m_UIRootObjTable.TryGetValue(LINKERID.LINK_BANNER, out workBtn) == true      && touchObj == workBtn)
			{
				// A gacha ID takes precedence over a quest ID. For example, banner_gacha_id 0 and
				// banner_quest_id 12 sets the direct quest ID to 12, records SEQ_TOP_PAGE as the
				// page before, and opens SEQ_QUEST_SELECT.
				if( 0 != m_TopPageParam.banner_gacha_id )
				{
					MainMenuParam.m_GachaDirectSelectGachaID = m_TopPageParam.banner_gacha_id;
					nextSeq = MAINMENU_SEQ.SEQ_GACHA_LIST;
					postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_SCRATCH;
				}
				else if (0 != m_TopPageParam.banner_quest_id )
				{
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_TOP_PAGE;
					MainMenuParam.m_QuestAreaDirectSerectQuestId = m_TopPageParam.banner_quest_id;
					nextSeq = MAINMENU_SEQ.SEQ_QUEST_SELECT;
					postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_QUEST;
				}
				else
				{
					//遷移先がない時はただ音鳴らして終わり
					btnTouch = false;
				}
			}
			else if (m_UIRootObjTable.TryGetValue(LINKERID.LINK_TEXTAREA_00, out workBtn) == true  && touchObj == workBtn)
			{
				// Same gacha-then-quest rule as the banner, using the a_ fields.
				if( 0 != m_TopPageParam.a_gacha_id )
				{
					MainMenuParam.m_GachaDirectSelectGachaID = m_TopPageParam.a_gacha_id;
					nextSeq = MAINMENU_SEQ.SEQ_GACHA_LIST;
					postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_SCRATCH;
				}
				else if (0 != m_TopPageParam.a_quest_id )
				{
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_TOP_PAGE;
					MainMenuParam.m_QuestAreaDirectSerectQuestId = m_TopPageParam.a_quest_id;
					nextSeq = MAINMENU_SEQ.SEQ_QUEST_SELECT;
					postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_QUEST;
				}
				else
				{
					//遷移先がない時はただ音鳴らして終わり
					btnTouch = false;
				}
			}
			else if (m_UIRootObjTable.TryGetValue(LINKERID.LINK_TEXTAREA_01, out workBtn) == true && touchObj == workBtn)
			{
				// Same rule again, using the b_ fields.
				if( 0 != m_TopPageParam.b_gacha_id )
				{
					MainMenuParam.m_GachaDirectSelectGachaID = m_TopPageParam.b_gacha_id;
					nextSeq = MAINMENU_SEQ.SEQ_GACHA_LIST;
					postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_SCRATCH;
				}
				else if (0 != m_TopPageParam.b_quest_id )
				{
					MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_TOP_PAGE;
					MainMenuParam.m_QuestAreaDirectSerectQuestId = m_TopPageParam.b_quest_id;
					nextSeq = MAINMENU_SEQ.SEQ_QUEST_SELECT;
					postTalkSeId = SEID.VOICE_INGAME_MM_FOOT_QUEST;
				}
				else
				{
					//遷移先がない時はただ音鳴らして終わり
					btnTouch = false;
				}
			}
			else
			{
				btnTouch = false;
			}

			if (btnTouch == true)
			{
				//---------------------
				// 遷移解決後の処理(ここに持ってくるようにしてください！)
				//---------------------
				{
					// Gacha destinations go through PageSwitchGachaRoot instead of a plain switch
					// request; the gacha ID was stored in MainMenuParam above, before this call.
					if (nextSeq == MAINMENU_SEQ.SEQ_GACHA_LIST)
					{
						Singleton<MainMenuManager>.Instance.PageSwitchGachaRoot();
					}
					else
					{
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(nextSeq, false);
					}
					
					//SE
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					//足元ボイスの再生依頼
					SoundUtil.PlaySE(postTalkSeId);
				}
			}
		}
		catch(Exception e)
		{
			Debug.LogError(e.Message);

		}
	}

	/// <summary>
	/// Writes the caption and body of both text areas from the record's a_ and b_ fields; a null
	/// record leaves them untouched.
	/// </summary>
	private void FuncSetupText(MasterDataTopPage topPage)
	{
		if (topPage == null)
		{
			return;
		}
		
		GameObject workBtn = null;
		GameObject caption;
		GameObject body;

		bool result = false;
		result = m_UIRootObjTable.TryGetValue(LINKERID.LINK_TEXTAREA_00, out workBtn);
		if (result == true)
		{
			caption = UnityUtil.GetChildNode(workBtn, "caption");
			body    = UnityUtil.GetChildNode(workBtn, "text");
			UnityUtil.SetUILabelValue(caption, topPage.a_cap);
			UnityUtil.SetUILabelValue(body, topPage.a_txt);
		}
		
		result = m_UIRootObjTable.TryGetValue(LINKERID.LINK_TEXTAREA_01, out workBtn);
		if (result == true)
		{
			caption = UnityUtil.GetChildNode(workBtn, "caption");
			body    = UnityUtil.GetChildNode(workBtn, "text");
			UnityUtil.SetUILabelValue(caption, topPage.b_cap);
			UnityUtil.SetUILabelValue(body, topPage.b_txt);
		}
	}
	/// <summary>
	/// Compares month, day, hour and minute, but not year or seconds, so the labels are rewritten
	/// at most once a minute. For example, going from 10:05:59 to 10:06:00 triggers a write.
	/// </summary>
	private void FuncSetupTimeLabel()
	{
		System.DateTime now = System.DateTime.Now;
		
		// 時刻が変更されたら表示更新
		if (m_TimeCached.Month != now.Month
		 || m_TimeCached.Day   != now.Day
		 || m_TimeCached.Hour  != now.Hour
		 || m_TimeCached.Minute != now.Minute)
		{
			m_TimeLabelYMD.text = now.ToString("yyyy/MM/dd");
			m_TimeLabelHM.text  = now.ToString("HH:mm");
			
			m_TimeCached = now;
		}
	}
	// Load処理
	public IEnumerator ResouceLoad(MasterDataTopPage topPage)
	{
		// A null record ends at once, leaving both flags false.
		if (topPage == null)
		{
			yield break;
		}

		while (m_SetTexBG == false || m_SetTexBanner == false)
		{
			if (m_AssetTexBG == null)
			{
				StartCoroutine(ResourceLoadImgBG(topPage));
				m_SetTexBG = false;
			}
			else
			{
				GameObject workObj = null;
				if( (m_SetTexBG == false) &&
				    (m_UIRootObjTable.TryGetValue(LINKERID.LINK_BG, out workObj) == true))
				{
					// The UITexture is looked up once and cached until PageSwitchEventDisableAfter
					// clears it.
					if (m_UITextureBG == null)
					{
						m_UITextureBG = workObj.GetComponent<UITexture>();
					}
					if (m_UITextureBG != null)
					{
						m_UITextureBG.mainTexture = m_AssetTexBG;
						Rect rect = m_UITextureBG.uvRect;
						rect.x      = 0.0f;
						rect.y      = 0.0f;
						rect.width  = BG_UV_U;
						rect.height = BG_UV_V;
						m_UITextureBG.uvRect = rect;
						m_SetTexBG = true;
					}
				}
			}

			if (m_AssetTexBanner == null)
			{
				StartCoroutine(ResourceLoadImgBanner(topPage));
				m_SetTexBanner = false;
			}
			else
			{
				GameObject workObj = null;
				if( (m_SetTexBanner == false) &&
				    (m_UIRootObjTable.TryGetValue(LINKERID.LINK_BANNER, out workObj) == true))
				{
					// The banner image goes on a child named Plane, not on the banner button
					// itself.
					GameObject plane = UnityUtil.GetChildNode(workObj, "Plane");
					if (plane != null)
					{
						if (m_UITextureBanner == null)
						{
							m_UITextureBanner = plane.GetComponent<UITexture>();
						}
						if (m_UITextureBanner != null)
						{
							m_UITextureBanner.mainTexture = m_AssetTexBanner;
							Rect rect = m_UITextureBanner.uvRect;
							rect.x      = 0.0f;
							rect.y      = 0.0f;
							rect.width  = BG_UV_U;
							rect.height = BANNER_UV_V;
							m_UITextureBanner.uvRect = rect;
							m_SetTexBanner = true;
						}
					}
				}
			}
			// Yields a frame between passes so the loader coroutines can progress.
			yield return 0;
		}
	}

	/// <summary>
	/// Requests the background image path, then polls the request once per frame. Success stores
	/// the result as a Texture2D, which is null if the result is another type. Any other finished
	/// step logs a warning and leaves m_AssetTexBG null.
	/// </summary>
	public IEnumerator ResourceLoadImgBG(MasterDataTopPage topPage)
	{
		if (topPage == null)
		{
			yield break;
		}
		
		//ファイルパスからリソース情報を取得する
		m_AssetBG = Singleton<AssetBundleManager>.Instance.Request(
			topPage.img_bg, RES_TOPPAGE, ASSETBUNDLE_TAG.NONE, typeof(Texture));
		// A null request ends the coroutine without a texture.
		if (m_AssetBG == null)
		{
			yield break;
		}
		
		//ロード終了待ち
		while (true)
		{
			// Yields before the first check, so the result is read no earlier than the next frame.
			yield return 0;
			
			//通から回初は必ず抜ける
			if(m_AssetBG.m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING||
			   m_AssetBG.m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT)
			{
				continue;
			}
			
			if (m_AssetBG.m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS)
			{
				m_AssetTexBG = m_AssetBG.m_ResultObject as Texture2D;
			}
			else//エラーハンドリング必須！！
			{
				Debug.LogWarning("TopMenu Texture Download Error! ");
			}
			
			break;
		}
	}
	
	/// <summary>
	/// Same polling as ResourceLoadImgBG, for the banner path, writing m_AssetBanner and
	/// m_AssetTexBanner. topPage is not null-checked here; its caller ResouceLoad has already
	/// returned for null.
	/// </summary>
	private IEnumerator ResourceLoadImgBanner(MasterDataTopPage topPage)
	{
		//ファイルパスからリソース情報を取得する
		m_AssetBanner = Singleton<AssetBundleManager>.Instance.Request(
			topPage.banner_img, RES_TOPPAGE_BANNER, ASSETBUNDLE_TAG.NONE, typeof(Texture));
		if (m_AssetBanner == null)
		{
			yield break;
		}
		
		//ロード終了待ち
		while (true)
		{
			yield return 0;
			
			//通から回初は必ず抜ける
			if(m_AssetBanner.m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING||
			   m_AssetBanner.m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT)
			{
				continue;
			}
			
			if (m_AssetBanner.m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS)
			{
				m_AssetTexBanner = m_AssetBanner.m_ResultObject as Texture2D;
			}
			else//エラーハンドリング必須！！
			{
				Debug.LogWarning("TopMenuBanner Texture Download Error! ");
			}

			break;
		}
	}
}
