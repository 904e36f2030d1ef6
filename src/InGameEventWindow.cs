/*
 * Drives an in-game event popup through a per-frame state machine. Callers first load data with
 * the Set* methods, then call OpenWindow with a mode and later CloseWindow. Update runs the open
 * or close step sequence for the current mode, one step per frame, advancing the shared m_Step
 * counter. It treats a sequence as finished when its handler returns true. When opening finishes,
 * the window idles until a close request arrives. When closing finishes, every element is hidden
 * and the state returns to eINIT.
 */
using UnityEngine;

public class InGameEventWindow : MonoBehaviour {

	//	モード
	public enum EMODE
	{
		eINIT = 0,
		/// <summary>
		/// eGETCOIN shares the value 0 with eINIT, so the coin popup is the default mode and is the
		/// one dispatched by the eINIT cases in Update.
		/// </summary>
		eGETCOIN = 0,
		eTRAP,
		eTRAP_SAFE,
		eRETRY,
		eGETKEY,

		eMAX,
	};

	//	ステート
	public enum ESTATE
	{
		eINIT = 0,
		/// <summary>
		/// eNONE shares 0 with eINIT; m_ReqState holding this value means no pending request.
		/// </summary>
		eNONE = 0,
		eOPEN,
		eOPEN_IDLE,
		eCLOSE,

		eMAX,
	};

	//	UIインスタンス
	public Animation m_WindowAnim;
	public Animation m_WindowTitleAnimPassiveSkill;
	public Animation m_WindowTitleAnimGetCoins;
	public Animation m_WindowTitleAnimTrap;
	public Animation m_WindowTitleAnimGetKey;

	/// <summary>
	/// Shows the coin amount written by SetCoinValue and the money amount written by SetItemID.
	/// </summary>
	public UILabel m_WindowText;
	public UISprite m_TrapIcon;
	public UILabel m_TrapName;
	public UILabel m_TrapCategory;
	public UILabel m_TrapLv;
	public UISprite m_RetryItemIcon;
	public UILabel m_RetryItemText;
	public UILabel m_RetryItemNum;
	public UILabel m_RetryMoneyText;
	public UILabel m_RetryMoneyNum;
	public UILabel m_GetKeyValue;

	//	アニメーションリソース名
	private readonly string RESOURCE_ANIM_TITLE_IN = "TitleSlide_00_in";
	private readonly string RESOURCE_ANIM_TITLE_OUT = "TitleSlide_00_out";
	
	/// <summary>
	/// Each mode picks a window speed: LOW for coins and keys, MID for retry, FAST for trap-safe,
	/// and the plain clip for traps. Open and close use the matching pair.
	/// </summary>
	private readonly string RESOURCE_ANIM_WINDOW_IN = "UIAnimEventWindowIn";
	private readonly string RESOURCE_ANIM_WINDOW_IN_LOW = "UIAnimEventWindowInLow";
	private readonly string RESOURCE_ANIM_WINDOW_IN_MID = "UIAnimEventWindowInMid";
	private readonly string RESOURCE_ANIM_WINDOW_IN_FAST = "UIAnimEventWindowInFast";
	private readonly string RESOURCE_ANIM_WINDOW_OUT = "UIAnimEventWindowOut";
	private readonly string RESOURCE_ANIM_WINDOW_OUT_LOW = "UIAnimEventWindowOutLow";
	private readonly string RESOURCE_ANIM_WINDOW_OUT_MID = "UIAnimEventWindowOutMid";
	private readonly string RESOURCE_ANIM_WINDOW_OUT_FAST = "UIAnimEventWindowOutFast";
	/// <summary>
	/// Fallback sprite names, used when the icon atlas does not contain the requested sprite.
	/// </summary>
	private readonly string DEFAULT_ICON_BOX = "town_box";
	private readonly string DEFAULT_ICON_TRAP = "town_box";
	//	GameTextラベル
	private readonly string GAMETEXT_LABEL_TRAP_CATEGORY_MOVEMENT = "TRAP_CATEGORY_MOVEMENT";
	private readonly string GAMETEXT_LABEL_TRAP_CATEGORY_CONDITION = "TRAP_CATEGORY_CONDITION";
	private readonly string GAMETEXT_LABEL_TRAP_CATEGORY_ENVIROMENT = "TRAP_CATEGORY_ENVIROMENT";
	private readonly string GAMETEXT_LABEL_TRAP_CATEGORY_DAMAGE = "TRAP_CATEGORY_DAMAGE";
	//	トラップレベル
	private readonly int TRAP_MOVEMENT_LV_MAX = 10;
	private readonly int TRAP_MOVEMENT_LV_MIN = 1;
	private readonly int TRAP_CONDITION_LV_MAX = 20;
	private readonly int TRAP_CONDITION_LV_MIN = 11;
	private readonly int TRAP_ENVIROMENT_LV_MAX = 30;
	private readonly int TRAP_ENVIROMENT_LV_MIN = 21;
	private readonly int TRAP_DAMAGE_LV_MAX = 40;
	private readonly int TRAP_DAMAGE_LV_MIN = 31;

	//	モード
	private EMODE m_Mode = EMODE.eINIT;
	//	ステート
	private ESTATE m_State = ESTATE.eINIT;
	//	ステート(要求)
	private ESTATE m_ReqState = ESTATE.eINIT;
	
	//	ステップ
	private int m_Step = 0;

	/// <summary>
	/// True only while no open or close sequence is running or idling.
	/// </summary>
	public bool isIdle
	{
		get
		{
			if( m_State == ESTATE.eINIT ){ return true; }
			return false;
		}
	}
	/// <summary>
	/// Depends only on the mode, not on the state: false for the coin mode (value 0) and true for
	/// every other mode.
	/// </summary>
	public bool isWait
	{
		get
		{
			bool is_wait = false;

			switch( m_Mode )
			{
			case EMODE.eINIT:
				is_wait = false;
				break;
			default:
				is_wait = true;
				break;
			}
			
			return is_wait;
		}
	}
	
	//	開始
	private void Start()
	{
		// Starts hidden and idle; the play-then-stop calls below leave each clip stopped before
		// DisableWindow turns the objects off.
		m_State = ESTATE.eINIT;
		
		//	アニメーション：ごまかし
		m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_IN_LOW );
		m_WindowAnim.Stop();
		m_WindowTitleAnimGetCoins.Play( RESOURCE_ANIM_TITLE_IN );
		m_WindowTitleAnimGetCoins.Stop();
		m_WindowTitleAnimPassiveSkill.Play( RESOURCE_ANIM_TITLE_IN );
		m_WindowTitleAnimPassiveSkill.Stop();
		m_WindowTitleAnimTrap.Play( RESOURCE_ANIM_TITLE_IN );
		m_WindowTitleAnimTrap.Stop();
		
		DisableWindow();
	}

	//	更新
	private void Update()
	{
		// Skips the frame while any required reference is missing, so no state changes happen
		// until all are set.
		if( m_WindowTitleAnimTrap == null ){ return; }
		if( m_WindowTitleAnimGetCoins == null ){ return; }
		if( m_WindowTitleAnimPassiveSkill == null ){ return; }
		if( m_WindowTitleAnimGetKey == null ){ return; }
		if( m_WindowAnim == null ){ return; }
		if( m_WindowText == null ){ return; }
		
		//	要求があれば遷移
		if( m_ReqState != ESTATE.eINIT )
		{
			// A pending request is applied only when the window is idle or fully open, so a
			// CloseWindow call during an open sequence waits until that sequence finishes.
			if( m_State == ESTATE.eINIT || m_State == ESTATE.eOPEN_IDLE )
			{
				m_State = m_ReqState;
				m_ReqState = ESTATE.eINIT;
			}
		}

		bool is_next = false;
		// Each handler below is called once per frame and advances m_Step by at most one.
		// Returning false keeps the current state, so the same handler runs again next frame.
		switch( m_State )
		{
		case ESTATE.eOPEN:
			switch( m_Mode )
			{
			case EMODE.eINIT:
				is_next = OpenModeGetCoin();
				break;
			case EMODE.eTRAP:
				is_next = OpenModeTrap();
				break;
			case EMODE.eTRAP_SAFE:
				is_next = OpenModeTrapSafe();
				break;
			case EMODE.eRETRY:
				is_next = OpenModeRetry();
				break;
			case EMODE.eGETKEY:
				is_next = OpenModeGetKey();
				break;
			}
			
			if( is_next == true )
			{
				// m_Step is shared by open and close handlers, so it is reset here so that the
				// close sequence starts at case 0.
				m_Step = 0;
				m_State = ESTATE.eOPEN_IDLE;
			}
			break;
			
		case ESTATE.eOPEN_IDLE:
			break;
			
		case ESTATE.eCLOSE:
			switch( m_Mode )
			{
			case EMODE.eINIT:
				is_next = CloseModeGetCoinAnim();
				break;
			case EMODE.eTRAP:
				is_next = CloseModeTrapAnim();
				break;
			case EMODE.eTRAP_SAFE:
				is_next = CloseModeTrapSafe();
				break;
			case EMODE.eRETRY:
				is_next = CloseModeRetry();
				break;
			case EMODE.eGETKEY:
				is_next = CloseModeGetKey();
				break;
			}
			if( is_next == true )
			{
				// Finishing a close returns to eINIT and hides everything; m_Mode keeps its last
				// value.
				m_State = ESTATE.eINIT;
				m_Step = 0;
				
				DisableWindow();
			}
			break;
		}
	}
	
	/// <summary>
	/// Step 0 shows the window, coin text and coin title and starts their in-animations. Step 1
	/// reports completion once the window clip ends; it does not wait for the title clip.
	/// </summary>
	private bool OpenModeGetCoin()
	{
		switch( m_Step )
		{
		case 0:
			UnityUtil.SetObjectEnabledOnce( m_WindowAnim.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_WindowText.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimGetCoins.gameObject, true );
			
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_IN_LOW );
			m_WindowTitleAnimGetCoins.Play( RESOURCE_ANIM_TITLE_IN );
			
			m_Step++;
			break;
			
		case 1:
			if( m_WindowAnim.isPlaying ){ return false; }
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The title slides out and is hidden first; only then does the window play its out clip. True
	/// is returned once that clip stops.
	/// </summary>
	private bool CloseModeGetCoinAnim()
	{
		switch( m_Step )
		{
		case 0:
			m_WindowTitleAnimGetCoins.Play( RESOURCE_ANIM_TITLE_OUT );
			
			m_Step++;
			break;
			
		case 1:
			// Breaking without advancing m_Step makes the next frame check the title clip again.
			if( m_WindowTitleAnimGetCoins.isPlaying ){ break; }
			
			UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimGetCoins.gameObject, false );
		
			m_Step++;
			break;
			
		case 2:
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_OUT_LOW );
			
			m_Step++;
			break;
			
		case 3:
			if( m_WindowAnim.isPlaying ){ break; }
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Same pattern as the coin open, but shows the trap icon, name and category labels that
	/// SetTrapID filled in, and uses the normal-speed window clip.
	/// </summary>
	private bool OpenModeTrap()
	{
		switch( m_Step )
		{
		case 0:
			UnityUtil.SetObjectEnabledOnce( m_WindowAnim.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimTrap.gameObject, true );
			
			//	アイコン
			UnityUtil.SetObjectEnabledOnce( m_TrapIcon.gameObject, true );
			
			//	テキスト
			UnityUtil.SetObjectEnabledOnce( m_TrapName.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_TrapCategory.gameObject, true );
			
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_IN );
			m_WindowTitleAnimTrap.Play( RESOURCE_ANIM_TITLE_IN );
			
			m_Step++;
			break;
			
		case 1:
			if( m_WindowAnim.isPlaying ){ return false; }
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Mirrors CloseModeGetCoinAnim for the trap title, using the normal-speed out clip.
	/// </summary>
	private bool CloseModeTrapAnim()
	{
		switch( m_Step )
		{
		case 0:
			m_WindowTitleAnimTrap.Play( RESOURCE_ANIM_TITLE_OUT );
			
			m_Step++;
			break;
			
		case 1:
			if( m_WindowTitleAnimTrap.isPlaying ){ break; }
			
			UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimTrap.gameObject, false );
		
			m_Step++;
			break;
			
		case 2:
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_OUT );
			
			m_Step++;
			break;

		case 3:
			if( m_WindowAnim.isPlaying){ break; }
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs a longer chain: the trap title slides in and out, then the passive-skill title slides
	/// in. After the fast window-in has ended, the skill cut-in starts. True is returned only when
	/// the cut-in manager stops running, so the window stays in eOPEN for the whole cut-in.
	/// </summary>
	private bool OpenModeTrapSafe()
	{
		switch( m_Step )
		{
		case 0:
			UnityUtil.SetObjectEnabledOnce( m_WindowAnim.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimTrap.gameObject, true );
			
			//	アイコン
			UnityUtil.SetObjectEnabledOnce( m_TrapIcon.gameObject, true );
			
			//	テキスト
			UnityUtil.SetObjectEnabledOnce( m_TrapName.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_TrapCategory.gameObject, true );
			
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_IN_FAST );
			m_WindowTitleAnimTrap.Play( RESOURCE_ANIM_TITLE_IN );
			
			m_Step++;
			break;
		
		case 1:
			// Waits for the trap title to finish sliding in before it starts sliding out.
			if( m_WindowTitleAnimTrap.isPlaying ){ break; }
			
			m_Step++;
			break;
			
		case 2:
			m_WindowTitleAnimTrap.Play( RESOURCE_ANIM_TITLE_OUT );
			
			m_Step++;
			break;
			
		case 3:
			if( m_WindowTitleAnimTrap.isPlaying ){ break; }
			UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimTrap.gameObject, false );
			
			m_Step++;
			break;
			
		case 4:
			// The passive-skill title replaces the trap title, which is hidden at this point; it
			// stays shown until CloseModeTrapSafe slides it out.
			UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimPassiveSkill.gameObject, true );
			m_WindowTitleAnimPassiveSkill.Play( RESOURCE_ANIM_TITLE_IN );

			m_Step++;
			break;
			
		case 5:
			if( m_WindowTitleAnimPassiveSkill.isPlaying ){ break; }
			
			m_Step++;
			break;

		case 6:			
			// The fast window-in was started at step 0 and may already be finished; this only
			// ensures the cut-in never begins while it is still playing.
			if( m_WindowAnim.isPlaying ){ break; }
			
			m_Step++;
			break;
			
		case 7:
			// The cut-in uses the character, skill and link flag stored by SetTrapSafe, so
			// SetTrapSafe must be called before OpenWindow(EMODE.eTRAP_SAFE).
			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			DrawSkillCutinManager.SkillCutinPassiveTrapSafe( m_charaID, (uint)m_passiveID, m_LinkPassive );
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
			
			m_Step++;
			break;
			
		case 8:
			// Polled every frame; the open sequence ends on the first frame the cut-in is no
			// longer running.
			if( Singleton<DrawSkillCutinManager>.Instance.isRunning ){ break; }
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Slides out the passive-skill title, then plays the fast window-out; the title object is left
	/// enabled here and is hidden by DisableWindow in Update.
	/// </summary>
	public bool CloseModeTrapSafe()
	{
		switch( m_Step )
		{
		case 0:
			m_WindowTitleAnimPassiveSkill.Play( RESOURCE_ANIM_TITLE_OUT );
			
			m_Step++;
			break;
			
		case 1:
			if( m_WindowTitleAnimPassiveSkill.isPlaying ){ break; }
			
			m_Step++;
			break;
			
		case 2:
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_OUT_FAST );
			
			m_Step++;
			break;
			
		case 3:
			if( m_WindowAnim.isPlaying ){ break; }
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// All work happens in step 0, so the open completes on the next frame without waiting for the
	/// window clip. The values shown come from SetRetryWindow.
	/// </summary>
	public bool OpenModeRetry()
	{
		switch( m_Step )
		{
		case 0:
			UnityUtil.SetObjectEnabledOnce( m_WindowAnim.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_RetryItemText.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_RetryItemNum.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_RetryMoneyText.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_RetryMoneyNum.gameObject, true );
		
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_IN_MID );
			
			// When a total is zero, the matching current count is also forced to 0, so the label
			// reads "0 / 0".
			if( m_ItemCntTotal <= 0 ){ m_ItemCnt = 0; }
			if( m_MoneyTotal <= 0 ){ m_Money = 0; }

			// m_QuestID only gates the icon lookup; the area itself is read from InGameManager's
			// m_QuestAreaID. If the area data or atlas is missing, the icon stays hidden.
			if( m_QuestID != 0 )
			{
				MasterDataArea area_param = null;
				InGameUtil.GetMasterDataAreaParamChached( Singleton<InGameManager>.Instance.m_QuestAreaID, out area_param );
				
				if( area_param != null )
				{
					m_RetryItemIcon.atlas = InGameUtil.GetPanelAtlas( area_param.res_icon_box );

					if( m_RetryItemIcon.atlas != null )
					{
						string sprite_name = area_param.res_icon_box;
						// If the area's box sprite is missing from the atlas, DEFAULT_ICON_BOX is
						// shown instead.
						if( UnityUtil.FindSpriteInAtlas( m_RetryItemIcon.atlas, area_param.res_icon_box ) == false )
						{
							sprite_name = DEFAULT_ICON_BOX;
						}

						UnityUtil.SetUIAtlasSprite( m_RetryItemIcon.gameObject, sprite_name );
						UnityUtil.SetObjectEnabledOnce( m_RetryItemIcon.gameObject, true );
					}
				}			
			}
			
			// For example, item 3 with itemTotal 10 displays "3 / 10".
			m_RetryItemNum.text = string.Format( "{0} / {1}", m_ItemCnt, m_ItemCntTotal );
			m_RetryMoneyNum.text = string.Format( "{0} / {1}", m_Money, m_MoneyTotal );
			
			m_Step++;
			break;
			
		case 1:
			// Completion is reported one frame after setup, while the window-in clip may still be
			// playing.
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Opens the key popup: the window clip is waited on first, then the title clip, and completion
	/// is reported one frame after both end.
	/// </summary>
	private bool OpenModeGetKey()
	{
		switch( m_Step )
		{
		case 0:
			//	値
			m_GetKeyValue.text = string.Format( "{0} / {1}", m_KeyNum, m_KeyMax );
			
			UnityUtil.SetObjectEnabledOnce( m_WindowAnim.gameObject, true );
			UnityUtil.SetObjectEnabledOnce( m_GetKeyValue.gameObject, true );
			
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_IN_LOW );
			
			UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimGetKey.gameObject, true );
			m_WindowTitleAnimGetKey.Play( RESOURCE_ANIM_TITLE_IN );
			
			m_Step++;
			break;
			
		case 1:
			if( m_WindowAnim.isPlaying ){ break; }
			
			m_Step++;
			break;

		case 2:
			if( m_WindowTitleAnimGetKey.isPlaying ){ break; }

			m_Step++;
			break;
			
		case 3:
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Slides the key title out, plays the slow window-out, then reports completion one frame after
	/// the window clip stops.
	/// </summary>
	private bool CloseModeGetKey()
	{
		switch( m_Step )
		{
		case 0:
			m_WindowTitleAnimGetKey.Play( RESOURCE_ANIM_TITLE_OUT );
			
			m_Step++;
			break;
			
		case 1:
			if( m_WindowTitleAnimGetKey.isPlaying ){ break; }
			
			m_Step++;
			break;
			
		case 2:
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_OUT_LOW );
			
			m_Step++;
			break;
			
		case 3:
			if( m_WindowAnim.isPlaying ){ break; }
			
			m_Step++;
			break;
			
		case 4:
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Retry has no title, so closing only plays the mid-speed window-out and waits for it.
	/// </summary>
	public bool CloseModeRetry()
	{
		switch( m_Step )
		{
		case 0:
			m_WindowAnim.Play( RESOURCE_ANIM_WINDOW_OUT_MID );
			
			m_Step++;
			break;
			
		case 1:
			if( m_WindowAnim.isPlaying ){ break; }
			return true;
		}
		
		return false;
	}	
	
	//	ウィンドウ処理
	private void DisableWindow()
	{
		// Hides every element used by any mode, so elements left shown by one mode never carry
		// over into the next.
		UnityUtil.SetObjectEnabledOnce( m_WindowAnim.gameObject, false );
		
		UnityUtil.SetObjectEnabledOnce( m_WindowText.gameObject, false );
		
		UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimTrap.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimPassiveSkill.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimGetCoins.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_WindowTitleAnimGetKey.gameObject, false );
		
		UnityUtil.SetObjectEnabledOnce( m_TrapCategory.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_TrapName.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_TrapLv.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_TrapIcon.gameObject, false );
		
		UnityUtil.SetObjectEnabledOnce( m_RetryItemIcon.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_RetryItemNum.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_RetryItemText.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_RetryMoneyNum.gameObject, false );
		UnityUtil.SetObjectEnabledOnce( m_RetryMoneyText.gameObject, false );
	
		UnityUtil.SetObjectEnabledOnce( m_GetKeyValue.gameObject, false );
	
		// Resetting here means every caller of DisableWindow also starts the next sequence at step
		// 0.
		m_Step = 0;
	}
	
	//	イベント発生表示
	public void OpenWindow( EMODE mode )
	{
		// Opening while another sequence is running or idling abandons it at once, without its
		// close animation.
		if( m_State != ESTATE.eINIT )
		{
			m_State = ESTATE.eINIT;
			m_Step = 0;
			
			DisableWindow();
		}

		// m_ReqState is not cleared, so a close requested but not yet applied takes effect as soon
		// as this open reaches eOPEN_IDLE.
		m_State = ESTATE.eOPEN;
		m_Mode = mode;
	}
	
	//	イベント終了表示
	public void CloseWindow()
	{
		// Only records the request; Update applies it once the state is eINIT or eOPEN_IDLE.
		m_ReqState = ESTATE.eCLOSE;
	}

	/// <summary>
	/// 諦めて帰宅
	/// </summary>
	/// <param name="questID">クエストID</param>
	/// <param name="item">専用アイテム数</param>
	/// <param name="itemTotal">専用アイテム総数</param>
	/// <param name="panelCount">パネル開示数</param>
	/// <param name="money">所持金</param>
	/// <param name="moneyTotal">総所持金</param>
	public void SetRetryWindow( uint questID, uint item, uint itemTotal, uint panelCount, uint money, uint moneyTotal )
	{
		// Must be called before OpenWindow(EMODE.eRETRY), because OpenModeRetry reads these values
		// once at its step 0.
		m_QuestID = questID;

		m_ItemCnt = item;
		m_ItemCntTotal = itemTotal;
		m_PanelCnt = panelCount;
		
		m_Money = money;
		m_MoneyTotal = moneyTotal;
	}
	
	//	イベント文章設定
	public void SetCoinValue( int value )
	{
		if( m_WindowText == null ){ return; }
		
		// Formats with digit grouping in the current culture, e.g. 12345 becomes "12,345".
		m_WindowText.text = value.ToString( "#,0" );
	}
	
	/// <summary>
	/// トラップ情報設定
	/// </summary>
	/// <param name="trapID">罠ID</param>
	public void SetTrapID( uint trapID )
	{
		//	パネルデータを取得する
		MasterDataParamPanel param = MasterDataUtil.GetPanelParamFromID( trapID );
		// Each guard returns before any label is changed, so a missing panel or label leaves the
		// previous trap's text in place.
		if( param == null ){ return; }
		
		//	テキストマネージャから文章取得
		if( Singleton<GameTextManager>.Instance == null ){ return; }
		
		//	ラベルがあるかの確認
		if( m_TrapName == null || m_TrapCategory == null || m_TrapIcon == null ){ return; }
		
		//	罠名の設定
		m_TrapName.text = param.name;
		
		//	カテゴリと罠Lv設定
		//	罠タイプによりカテゴリ
		//	罠Lvは、罠カテゴリのトラップ番号の返還
		string trap_category_text = string.Empty;
		int trap_lv = 0;
		int map_max = 0;
		int map_min = 0;
		// The first range that contains trap_type sets the category key and its bounds. If none
		// does, the key stays empty and both bounds stay 0.
		if( param.trap_type >= TRAP_MOVEMENT_LV_MIN && param.trap_type <= TRAP_MOVEMENT_LV_MAX )
		{
			trap_category_text = GAMETEXT_LABEL_TRAP_CATEGORY_MOVEMENT;
			map_max = TRAP_MOVEMENT_LV_MAX;
			map_min = TRAP_MOVEMENT_LV_MIN;
		}
		else
		if( param.trap_type >= TRAP_CONDITION_LV_MIN && param.trap_type <= TRAP_CONDITION_LV_MAX )
		{
			trap_category_text = GAMETEXT_LABEL_TRAP_CATEGORY_CONDITION;
			map_max = TRAP_CONDITION_LV_MAX;
			map_min = TRAP_CONDITION_LV_MIN;
		}
		else
		if( param.trap_type >= TRAP_ENVIROMENT_LV_MIN && param.trap_type <= TRAP_ENVIROMENT_LV_MAX )
		{
			trap_category_text = GAMETEXT_LABEL_TRAP_CATEGORY_ENVIROMENT;
			map_max = TRAP_ENVIROMENT_LV_MAX;
			map_min = TRAP_ENVIROMENT_LV_MIN;
		}
		else
		if( param.trap_type >= TRAP_DAMAGE_LV_MIN && param.trap_type <= TRAP_DAMAGE_LV_MAX )
		{
			trap_category_text = GAMETEXT_LABEL_TRAP_CATEGORY_DAMAGE;
			map_max = TRAP_DAMAGE_LV_MAX;
			map_min = TRAP_DAMAGE_LV_MIN;
		}
		
		// This reduces to trap_type - map_min. For example, trap_type 23 gives 30 - 21 - (30 - 23)
		// = 2, shown as level 3. Outside every range the result is trap_type itself.
		trap_lv = map_max - map_min - ( map_max - param.trap_type );
		// The category label is the localized category text with the 1-based level appended
		// directly.
		m_TrapCategory.text = Singleton<GameTextManager>.Instance.GetText( trap_category_text ) + (trap_lv + 1);
		
		if( m_TrapIcon.gameObject != null )
		{
			string panel_sprite_name = InGameUtil.GetPanelSpriteName( param );

			m_TrapIcon.atlas = InGameUtil.GetPanelAtlas( panel_sprite_name );

			if( m_TrapIcon.atlas != null )
			{
				// If the panel sprite is not in the atlas, DEFAULT_ICON_TRAP is shown; if the
				// atlas is null, the icon keeps its previous sprite.
				if( UnityUtil.FindSpriteInAtlas( m_TrapIcon.atlas, panel_sprite_name ) == false )
				{
					panel_sprite_name = DEFAULT_ICON_TRAP;
				}
				
				UnityUtil.SetUIAtlasSprite( m_TrapIcon.gameObject, panel_sprite_name );
			}
		}
	}


	/// <summary>
	/// 罠回避情報を所得してコマアニメをつける。
	/// </summary>
	/// <param name="trapID">Trap I.</param>
	public void SetTrapSafe( uint trapID, int charaID, int skillID, bool linkPassive )
	{
		// The cut-in parameters are stored even if SetTrapID returned early.
		SetTrapID( trapID );

		m_charaID = charaID;
		m_passiveID = skillID;
		m_LinkPassive = linkPassive;
	}
	
	//	イベント文章設定
	public void SetItemID( uint itemID, int addMoney )
	{
		//	パネルデータを取得する
		MasterDataParamPanel param = MasterDataUtil.GetPanelParamFromID( itemID );
		// Each missing lookup returns before any text is changed; the quest data is only checked
		// for existence.
		if( param == null ){ return; }
	
		if( Singleton<SceneGoesParam>.Instance == null ){ return; }
		if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain == null ){ return; }
		
		MasterDataQuest quest_param = MasterDataUtil.GetQuestParamFromID( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID );
		if( quest_param == null ){ return; }
		
		//	effectiveType
		/*	5:   "異常状態回復"
		 *	6:   "被ダメージ減少"
		 *	7:   "経験値ボーナス"
		 *	8:   "入手Gボーナス"
		 *	9:   "ドロップ率ボーナス"
		 *	10:  "レベル1999固定"
		 *	11:  "洞窟レベル増加"
		 *	12:  "確率複活"
		 *	13:  "コイン増加"
		 *	14:  "パネル補正アイテム"
		 *	15:  "アイテム使用"
		 *	16:  "Lv999経験値増加"
		 */
		switch( param.effective_type )
		{
		case 8:
			break;
		
		case 9:
			break;
		
		case 10:
			break;
		
		case 12:
			break;

		case 13:
		case 14:
			if( m_WindowText!=null ){
				m_WindowText.text = addMoney.ToString();
			}
			break;
			
		case 16:
			break;
		}	

		// For every effective_type that reaches this point, the text ends up as addMoney with
		// digit grouping, overwriting anything the switch wrote.
		m_WindowText.text = addMoney.ToString( "#,0" );
	}

	// 鍵所得個数表示
	public void SetKeyInfo( int key_num, int key_max )
	{
		// Stored only; shown when an eGETKEY open runs its step 0.
		m_KeyNum	= key_num;
		m_KeyMax	= key_max;
	}

	//	諦めて帰宅
	private uint m_QuestID;
	/// <summary>
	/// Values for the retry popup, written by SetRetryWindow and read by OpenModeRetry.
	/// </summary>
	private uint m_ItemCntTotal;
	private uint m_ItemCnt;
	private uint m_PanelCnt;
	private uint m_MoneyTotal;
	private uint m_Money;
	
	/// <summary>
	/// Cut-in parameters, written by SetTrapSafe and read by OpenModeTrapSafe at step 7.
	/// </summary>
	private int m_charaID;
	private int m_passiveID;
	private bool m_LinkPassive;

	//	鍵所得
	private int m_KeyNum = 0;
	private int m_KeyMax = 0;
}
