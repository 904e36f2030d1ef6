/*
 * Drives the quest result screen of the main menu as a per-frame step machine: PageSwitchSetting
 * resets the screen and builds the list of obtained units, then Update advances m_SeqStep through
 * the none, count, stone, open and wait steps. The count step animates the experience gauge from
 * the pre-quest rank and experience stored in MainMenuParam toward the player's current total, and
 * plays a rank-up presentation at each rank boundary. The stone step shows a stone or clear-unit
 * reward, the open step reveals each obtained unit panel in turn and may leave for a new-unit
 * detail page, and the wait step enables the continue button. State is shared through fields and
 * through MainMenuParam, whose m_ResultPrevExp and m_ResultPrevRank are advanced in place while
 * counting. Coming back from a detail page calls PageSwitchSetting with bBack set, which restores
 * visibility but keeps the current step and list, so the sequence resumes where it stopped.
 */
using UnityEngine;


/// <summary>
/// Each step method reads m_SeqStepTriger to run its one-time setup on its first frame, and writes
/// m_SeqStep to move on; Update only sees the change after the step method returns.
/// </summary>
public class MainMenuSeqResultInfo : MainMenuSeq
{
	// ローカル定数 **************************************************************
	// オブジェクトリンク・タイプ
	private const int
		LINKER_BUTTON_ACTIVE			= 0					,	// ボタン・アクティブ
		LINKER_BUTTON_DISABLE			= 1					,	// ボタン・ディセーブル
		LINKER_MAX						= 3						// 最大

	;
	// オブジェクト管理番号
		private const int
			OBJECT_QUEST_NAME_AREA			= (0)					,
			OBJECT_QUEST_NAME_MISSION		= (OBJECT_QUEST_NAME_AREA + 1)		,
			OBJECT_QUEST_NAME_SERIAL		= (OBJECT_QUEST_NAME_MISSION + 1)	,
			OBJECT_GET_EXP		 			= (OBJECT_QUEST_NAME_SERIAL + 1)	,
			OBJECT_GET_COIN		 			= (OBJECT_GET_EXP + 1)				,
			OBJECT_EXP_GAUGE				= (OBJECT_GET_COIN + 1)				,
			OBJECT_EXP_NEXT					= (OBJECT_EXP_GAUGE + 1)+1			,
			OBJECT_RANK_UP					= (OBJECT_EXP_NEXT + 1)				,
			OBJECT_RANK_UP_DETAIL			= (OBJECT_RANK_UP + 1)				,
			OBJECT_STONE_GET_POS			= (OBJECT_RANK_UP_DETAIL + 1)		,
			OBJECT_STONE_GET				= (OBJECT_STONE_GET_POS + 1)		,
			OBJECT_STONE_GET_DETAIL			= (OBJECT_STONE_GET + 1)			,
			OBJECT_GET_TICKET		 		= (OBJECT_STONE_GET_DETAIL + 1)		,
			OBJECT_LINE_LEFT				= (OBJECT_GET_TICKET + 1)			,
			OBJECT_LINE_RIGHT				= (OBJECT_LINE_LEFT + 1)			,
			OBJECT_LIST_EMPTY				= (OBJECT_LINE_RIGHT + 1)			,
			
			OBJECT_MAX						= (OBJECT_LIST_EMPTY + 1)
	;
		
	// SEQ管理
		private const int
			SEQ_NONE						= 0					,	// 無し
			SEQ_COUNT						= 1					,	// カウント
			SEQ_STONE						= 2					,	// 魔石入手
			SEQ_OPEN						= 3					,	// ゲットリスト開封
			SEQ_WAIT						= 4						// ボタン入力待ち
			
		;

	// ローカル変数 **************************************************************
	// SEQ管理
	private int m_SeqStep;
	/// <summary>
	/// True for exactly one Update call: the frame after m_SeqStep changed, so the newly entered
	/// step sees it on its first run; the fresh-start branch of PageSwitchSetting resets it to
	/// false.
	/// </summary>
	private bool m_SeqStepTriger;
	
	// カウント
	private float m_CountRankPrev;
	/// <summary>
	/// Whether the gauge sound and gauge effect were started for the current rank segment; cleared
	/// on entering the count step and after each rank-up so they start again for the next segment.
	/// </summary>
	private bool m_GaugeSEPlayed;
	/// <summary>
	/// Gauge effect handle held here; it is released before a new one is created and whenever
	/// counting ends, so at most one exists.
	/// </summary>
	private EffectControl m_GaugeEffect;
	

	// ゲットリスト開封
	private GettingPanel[] m_GettingPanel;
	/// <summary>
	/// Index of the panel whose reveal animation was started last, -1 before the first reveal.
	/// </summary>
	private int m_GettingAccessNum;
	/// <summary>
	/// Index of the panel last checked for the new-unit detail page; it trails m_GettingAccessNum
	/// until that panel's animation ends, and equal values mean the panel was already handled,
	/// which stops the detail page from opening twice after returning.
	/// </summary>
	private int m_GettingAccessNumDetail;

	// 魔法石ゲット
	private bool m_PresentSetOK;
	
	/// <summary>
	/// While non-null, Update does nothing else and only waits for a button press on this dialog
	/// before leaving the screen.
	/// </summary>
	private Dialog m_DialogLimitError;	// エラー表示


	private GameObject m_DraggablePanelObj;
	/// <summary>
	/// Added in Start; its moved flag blocks the long-press detail jump while the list is being
	/// dragged.
	/// </summary>
	private DraggablePanelMoveCheck m_DraggablePanelChk;
	/// <summary>
	/// Grid that the obtained unit panels are parented under and laid out by.
	/// </summary>
	private GameObject m_DraggableGlidObj;

	/// <summary>
	/// Lines are gray while the sequence runs; yellow is applied when this page is restored in the
	/// wait step.
	/// </summary>
	private Color m_cColorYellow;
	private Color m_cColorGray;

	// オブジェクト
	private GameObject[]
		m_ObjectLinker = new GameObject[LINKER_MAX]						// オブジェクト(リンク・タイプ)
	;
	/// <summary>
	/// Child objects looked up by name in Start and indexed by the OBJECT_ constants; later methods
	/// use these entries without looking them up again.
	/// </summary>
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];	// オブジェクト(関連付け)

	/// <summary>
	/// Animation on the active button, replayed when the wait step starts or is restored on return.
	/// </summary>
	private Animation m_BtnResultAnimation;	// ResultBtnのアニメーション

	/**
	 * Start
	 */
	protected override void Start()
	{
		// 基底クラス様に。
		base.Start();
		
		// 使用オブジェクトを検索して記憶しておく
		m_ObjectLinker[LINKER_BUTTON_ACTIVE] = UnityUtil.GetChildNode(gameObject, "ButtonOn");
		m_ObjectLinker[LINKER_BUTTON_DISABLE] = UnityUtil.GetChildNode(gameObject, "ButtonOff");
		
		// Each child is found once by its name under this object, and every later step indexes
		// these arrays instead of searching again.
		m_ObjectRefer[OBJECT_QUEST_NAME_AREA] = UnityUtil.GetChildNode(gameObject, "AreaNameValue");
		m_ObjectRefer[OBJECT_QUEST_NAME_MISSION] = UnityUtil.GetChildNode(gameObject, "QuestNameValue");
		m_ObjectRefer[OBJECT_QUEST_NAME_SERIAL] = UnityUtil.GetChildNode(gameObject, "QuestNameSerial");
		m_ObjectRefer[OBJECT_GET_TICKET] = UnityUtil.GetChildNode(gameObject, "GetTicketValue");
		m_ObjectRefer[OBJECT_GET_EXP] = UnityUtil.GetChildNode(gameObject, "GetEXPValue");
		m_ObjectRefer[OBJECT_GET_COIN] = UnityUtil.GetChildNode(gameObject, "GetCoinValue");
		m_ObjectRefer[OBJECT_EXP_GAUGE] = UnityUtil.GetChildNode(gameObject, "EXPGaugeMain");
		m_ObjectRefer[OBJECT_EXP_NEXT] = UnityUtil.GetChildNode(gameObject, "NextEXPValue");
		m_ObjectRefer[OBJECT_RANK_UP] = UnityUtil.GetChildNode(gameObject, "RankUp");
		m_ObjectRefer[OBJECT_RANK_UP_DETAIL] = UnityUtil.GetChildNode(gameObject, "RankUpMsg");
		m_ObjectRefer[OBJECT_STONE_GET_POS] = UnityUtil.GetChildNode(gameObject, "StoneGetPos");
		m_ObjectRefer[OBJECT_STONE_GET] = UnityUtil.GetChildNode(gameObject, "StoneGet");
		m_ObjectRefer[OBJECT_STONE_GET_DETAIL] = UnityUtil.GetChildNode(gameObject, "StoneGetMsg");
		m_ObjectRefer[OBJECT_LINE_LEFT] = UnityUtil.GetChildNode(gameObject, "LineLQuestFix");
		m_ObjectRefer[OBJECT_LINE_RIGHT] = UnityUtil.GetChildNode(gameObject, "LineRQuestFix");
		m_ObjectRefer[OBJECT_LIST_EMPTY] = UnityUtil.GetChildNode(gameObject, "ListEmptyLabel");
		
		m_cColorYellow = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
		m_cColorGray = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);

		// Taken from ButtonOn, so that child needs an Animation component; the wait step and the
		// back branch of PageSwitchSetting call Play on it.
		m_BtnResultAnimation = m_ObjectLinker[LINKER_BUTTON_ACTIVE].GetComponent<Animation>();
		
		m_DraggableGlidObj = UnityUtil.GetChildNode(gameObject, "UIGrid");
		m_DraggablePanelObj = UnityUtil.GetChildNode(gameObject, "UIDraggablePanel");
		if(m_DraggablePanelObj != null)
		{
			// The check component is attached at runtime; if the draggable panel is missing it
			// stays null and a long press on a unit panel is ignored in the wait step.
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}

		m_ResumePatchUpdateRequest = false;

	}
	/// <summary>
	/// Runs once per frame: waits for the page switch, then either handles the limit error dialog
	/// or runs exactly one step of the sequence and updates the step trigger.
	/// </summary>
	public void Update()
	{
		// PageSwitchUpdate comes from the base class; nothing here runs while it returns false.
		if(!PageSwitchUpdate())
		{
			return;
		}

		if(m_DialogLimitError != null)
		{
			// エラー表示中
			if(m_DialogLimitError.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Same navigation as the continue button in ExecStepWait: go to the friend result
				// page when a previous helper with a non-zero user id is recorded, otherwise
				// switch page.
				if((MainMenuParam.m_ResultPrevFriend != null) && (MainMenuParam.m_ResultPrevFriend.user_id != 0))
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_RESULT_FRIEND, false, false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
				else
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}

				// ゲームセンター
				MainMenuAchievement.GameCenterUnlockUnit();
				MainMenuAchievement.GameCenterUnlockQuest(MainMenuParam.m_ResultQuestID);
				MainMenuAchievement.GameCenterUnlockQuestRanking();

				// The dialog is closed only after a button was pressed; the switch request is
				// already queued by then.
				m_DialogLimitError.Close();
				m_DialogLimitError = null;
			}
			return;
		}

		bool Success = true;
		
		// The step is sampled before dispatch so the trigger reflects a change made during this
		// frame.
		int SeqStepOld = m_SeqStep;
		switch(m_SeqStep)
		{
		case SEQ_NONE:
			ExecStepNone();
			break;
		case SEQ_COUNT:
			ExecStepCount();
			break;
		case SEQ_STONE:
			ExecStepGetStone();
			break;
		case SEQ_OPEN:
			Success = GettingSeqOpen();
			break;
		case SEQ_WAIT:
			ExecStepWait();
			break;
		}
		
		if(m_SeqStep != SeqStepOld)
		{
			// The newly entered step sees true on its first call next frame; e.g. ExecStepNone
			// sets SEQ_COUNT on frame 1, and ExecStepCount runs its setup on frame 2.
			m_SeqStepTriger = true;
		}
		else
		{
			m_SeqStepTriger = false;
		}

		// Success turns false only when GettingSeqOpen returns false; the screen is then left and
		// a generic user error dialog opened.
		if(!Success)
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
			DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_OK", true );
		}
	}
	
	/// <summary>
	/// Entry step that only moves to counting, so the count step starts with the trigger set.
	/// </summary>
	private void ExecStepNone()
	{
		// 無し
		m_SeqStep = SEQ_COUNT;
	}
	/// <summary>
	/// Called each frame in SEQ_COUNT. It advances MainMenuParam.m_ResultPrevExp toward the
	/// player's real total experience by a frame-rate scaled step, one rank segment at a time, and
	/// updates the gauge and the remaining label. It pauses while the rank-up fade plays, and moves
	/// to SEQ_STONE when there is no next rank or no experience left to add.
	/// </summary>
	private void ExecStepCount()
	{
		// ランク
		if(m_SeqStepTriger)
		{
			m_CountRankPrev = (float)MainMenuParam.m_ResultPrevRank;
			m_GaugeSEPlayed = false;
		}
		
		// 演出中？
		AnimationClipFade Animation = m_ObjectRefer[OBJECT_RANK_UP].GetComponent<AnimationClipFade>();
		// The rank-up fade gates counting: once a rank-up starts it, no experience is added until
		// it finishes.
		if(Animation != null)
		{
			if(Animation.ChkAnimationPlaying())
			{
				return;
			}
		}
		
		
		MasterDataUserRank MasterDataUserRankPrev = null;
		MasterDataUserRank MasterDataUserRankNext = null;
		// Finds the entry whose fix_id equals the displayed rank and takes the next array element
		// as the following rank, so the table is read as sorted by rank; a last entry leaves Next
		// null.
		for(int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataUserRank.Length; i++)
		{
			if(Singleton<MasterDataManager>.Instance.m_MasterDataUserRank[i] == null) continue;
			if(Singleton<MasterDataManager>.Instance.m_MasterDataUserRank[i].fix_id == MainMenuParam.m_ResultPrevRank)
			{
				MasterDataUserRankPrev = Singleton<MasterDataManager>.Instance.m_MasterDataUserRank[i];
				if(Singleton<MasterDataManager>.Instance.m_MasterDataUserRank.Length > (i + 1))
				{
					MasterDataUserRankNext = Singleton<MasterDataManager>.Instance.m_MasterDataUserRank[i + 1];
				}
				break;
			}
		}

		// No following rank, or a stored rank not found in the table, ends counting here.
		if(MasterDataUserRankNext == null || MasterDataUserRankPrev == null)
		{
			// 終わり
			m_SeqStep = SEQ_STONE;

			// エフェクト解放
			if(m_GaugeEffect != null)
			{
				Singleton<EffectManager>.Instance.ReleaseEffect(ref m_GaugeEffect);
				m_GaugeEffect = null;
			}
			return;
		}
		
		// ゲージ取得
		uint ExpNowtotal = Singleton<UserDataAdmin>.Instance.m_StructPlayer.exp;
		// m_ResultPrevExp is the displayed total and grows while counting, so ExpResult is the
		// experience still to animate, e.g. 1450 now minus 1000 shown gives 450.
		uint ExpPrev = MainMenuParam.m_ResultPrevExp;
		int ExpResult = (int)(ExpNowtotal - ExpPrev);

		// 取得経験値無
		if(ExpResult == 0)
		{
			// 終わり
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP], false);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP_DETAIL], false);
			// Counting is finished; a displayed rank that still differs from the player's rank is
			// logged as an error.
			m_SeqStep = SEQ_STONE;

			if(Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank != MainMenuParam.m_ResultPrevRank)
			{
				Debug.LogError("RankUp Animation Error!");
			}

			// エフェクト解放
			if(m_GaugeEffect != null)
			{
				Singleton<EffectManager>.Instance.ReleaseEffect(ref m_GaugeEffect);
				m_GaugeEffect = null;
			}
			return;
		}
		
		// 音
		if(m_GaugeSEPlayed == false)
		{
			// SEを鳴らす
			SoundUtil.PlaySE(SEID.SE_MM_B01_EXP_GAUGE);
			// Sound and effect start once per rank segment, and the old effect is released first
			// so only one gauge effect exists.
			m_GaugeSEPlayed = true;

			// エフェクト解放
			if(m_GaugeEffect != null)
			{
				Singleton<EffectManager>.Instance.ReleaseEffect(ref m_GaugeEffect);
				m_GaugeEffect = null;
			}
			Vector3 createPos = m_ObjectRefer[OBJECT_EXP_GAUGE].transform.position;
			createPos.z += -0.23f;
			Singleton<EffectManager>.Instance.CreateEffect2D_NGUI(ref createPos,
				Singleton<SceneObjReferMainMenu>.Instance.m_EffectRankUpGauge, gameObject, ref m_GaugeEffect);
		}
		
		
		// 加算予定
		uint ExpNextFrom = MasterDataUserRankPrev.exp_next_total;
		uint ExpNextTo = MasterDataUserRankNext.exp_next_total;
		// Experience span of the current segment, from the previous rank's exp_next_total to the
		// next rank's, e.g. 1000 to 1300 gives 300.
		uint ExpNextResult = ExpNextTo - ExpNextFrom;
		// Whole spans of experience still left, e.g. span 300 with 450 remaining gives 1.
		uint Addvalue = (uint)(ExpResult / (long)ExpNextResult);
		
		// 加算量
		uint ExpAddResult = 0;
		// While less than two spans remain, a frame adds a fifteenth of the span scaled by the
		// delta-time rate, otherwise half a span, so large gains finish faster; with span 300 and
		// rate 1 that is 20 or 150 per frame.
		if(Addvalue <= 1)
		{
			ExpAddResult = (uint)((float)ExpNextResult / 15.0f * TimeUtil.GetDeltaTimeRate());
		}
		else
		{
			ExpAddResult = (uint)((float)ExpNextResult / 2.0f * TimeUtil.GetDeltaTimeRate());
		}
		// Truncation can give 0 for a small span or rate; forcing 1 keeps counting from stalling.
		if(ExpAddResult <= 0) ExpAddResult = 1;

		// 加算する
		bool RankUpOK = false;
		// A full step fits in what remains: it is added but capped at the next rank's total, e.g.
		// shown 1290, step 20, next total 1300 stores 1300 and ranks up.
		if(ExpAddResult <= ExpResult)
		{
			if((ExpPrev + ExpAddResult) >= ExpNextTo)
			{
				// ランクアップ！
				MainMenuParam.m_ResultPrevExp = MasterDataUserRankNext.exp_next_total;
				// Moving the stored rank makes the next frame look up the following segment from
				// this rank.
				MainMenuParam.m_ResultPrevRank = MasterDataUserRankNext.fix_id;
				RankUpOK = true;
			}
			else
			{
				// 到達してないので通常
				MainMenuParam.m_ResultPrevExp += ExpAddResult;
			}
		}
		else
		{
			// The last partial step adds all that remains, again capped to a rank-up at the
			// boundary.
			if(((ExpPrev) + ExpResult) >= ExpNextTo)
			{
				// ランクアップ！
				MainMenuParam.m_ResultPrevExp = MasterDataUserRankNext.exp_next_total;
				MainMenuParam.m_ResultPrevRank = MasterDataUserRankNext.fix_id;
				RankUpOK = true;
			}
			else
			{
				// 到達してないので通常
				MainMenuParam.m_ResultPrevExp += (uint)ExpResult;
			}
		}
		
		
		
		
		// ゲージ設定
		float GaugeRateResult = 1.0f;
		// After a rank-up the bar is full for this frame; otherwise the fill is the part of the
		// segment reached, e.g. previous total 1000, next 1300, shown 1150 gives 1 - 150/300 =
		// 0.5.
		if(RankUpOK)
		{
			// 次のランクに行ったので、残りEXPはゼロ扱い
			GaugeRateResult = 1.0f;
		}
		else
		{
			// 蓄積している分だけ見ていく
			GaugeRateResult = 1.0f - (float)(MasterDataUserRankNext.exp_next_total - MainMenuParam.m_ResultPrevExp) / (float)((MasterDataUserRankNext.exp_next_total - MasterDataUserRankPrev.exp_next_total));
		}
		
		// ゲージに与える
		UnityUtil.SetUIFilledGauge(m_ObjectRefer[OBJECT_EXP_GAUGE], GaugeRateResult);
		
		// EXP数値を書き換える
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_EXP_NEXT] , MasterDataUserRankNext.exp_next_total - MainMenuParam.m_ResultPrevExp );
		// On rank-up the rank-up panel is shown with a detail text built from the master-data
		// differences between the two ranks.
		if(RankUpOK)
		{
			// アニメーション
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP], true);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP_DETAIL], true);
			// A next rank with lower stamina or party cost is only logged, and the detail text is
			// left as it was.
			if(MasterDataUserRankNext.stamina < MasterDataUserRankPrev.stamina ||
			   MasterDataUserRankNext.party_cost < MasterDataUserRankPrev.party_cost)
			{
				Debug.LogError("RankStatus Down!?");
			}
			else
			{
				// 増加量
				uint StaminaAdd = MasterDataUserRankNext.stamina - MasterDataUserRankPrev.stamina;
				uint StaminaResult = MasterDataUserRankNext.stamina;
				uint CostAdd = MasterDataUserRankNext.party_cost - MasterDataUserRankPrev.party_cost;
				uint CostResult = MasterDataUserRankNext.party_cost;
				
				// 詳細文
				string StrDetailResult = string.Empty;
				// Parts are joined with newlines only between them: the stamina gain line only
				// when stamina grew, the stamina refill line on every rank-up, and the cost line
				// only when cost grew.
				if(StaminaAdd > 0)
				{
					if(StrDetailResult.Length > 0)
					{
						StrDetailResult += "\n";
					}
					StrDetailResult += string.Format(GameTextUtil.GetText("RESULT_INFO_RANKUP_STAMINA"), StaminaAdd, StaminaResult);
				}
				
				if(StrDetailResult.Length > 0)
				{
					StrDetailResult += "\n";
				}
				StrDetailResult += GameTextUtil.GetText("RESULT_INFO_RANKUP_STAMINA_FULL");
				
				if(CostAdd > 0)
				{
					// 確保上限
					if(StrDetailResult.Length > 0)
					{
						StrDetailResult += "\n";
					}
					StrDetailResult += string.Format(GameTextUtil.GetText("RESULT_INFO_RANKUP_COST"), CostResult);
				}
				
				// 表示
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_RANK_UP_DETAIL], StrDetailResult);
			}
			
			// 演出再生
			Animation.PlayFadeAnimation(AnimationClipFade.FADE_ANIM.FADE_EVENT_ACT_000);
			
			// エフェクト
			if(Singleton<SceneObjReferMainMenu>.Instance.m_EffectRankUp != null)
			{
				// The rank-up effect is created only when its prefab is assigned.
				Vector3 LocalPos = new Vector3(0.0f, 0.0f, 0.0f);
				Singleton<EffectManager>.Instance.CreateEffect2D(ref LocalPos,
				                                      Singleton<SceneObjReferMainMenu>.Instance.m_EffectRankUp, gameObject);
			}
			
			// 音再生
			SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_RANKUP);
			SoundUtil.PlaySE(SEID.SE_MM_B02_RANKUP);
			
			// SEを鳴らす用以下解除
			m_GaugeSEPlayed = false;
			
			// リアルタイム用数値更新
			// リアルタイム用数値更新
			if(Singleton<UserDataAdmin>.Instance.m_StructPlayer.exp == MasterDataUserRankNext.exp_next_total)
			{
				// When the player's real total sits exactly on the new rank's boundary, nothing is
				// left to count, so the label and gauge jump straight to the following rank: the
				// entry with fix_id one above the new rank gives the experience to go, and the
				// gauge is emptied.
				foreach(MasterDataUserRank MasterDataUserRank in Singleton<MasterDataManager>.Instance.m_MasterDataUserRank)
				{
					if(MasterDataUserRank.fix_id == MainMenuParam.m_ResultPrevRank + 1)
					{
						// EXP数値を書き換える
						UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_EXP_NEXT] , MasterDataUserRank.exp_next_total - Singleton<UserDataAdmin>.Instance.m_StructPlayer.exp );
						// ゲージに与える
						UnityUtil.SetUIFilledGauge(m_ObjectRefer[OBJECT_EXP_GAUGE], 0);
						break;
					}
				}
			}
		}
		else
		{
			// 詳細文
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP_DETAIL] , false);
		}
	}
	/// <summary>
	/// Called each frame in SEQ_STONE. On its first frame it picks what to show: a stone count when
	/// MainMenuParam.m_ResultStone is positive, otherwise the quest's clear-unit reward if that
	/// unit is owned and both master records exist. The choice is kept in m_PresentSetOK for
	/// PageSwitchSetting. It then plays the StoneGet fade once and waits for it to end before
	/// moving to SEQ_OPEN.
	/// </summary>
	private void ExecStepGetStone()
	{
		// カウント
		if(m_SeqStepTriger)
		{
			// 設定しているか？
			m_PresentSetOK = false;
			
			// 設定
			if(MainMenuParam.m_ResultStone > 0)
			{
				
				// 表示
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP_DETAIL], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_POS], true);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_DETAIL], true);
				
				//詳細文
				string strDetailResult = string.Format(GameTextUtil.GetText("RESULT_INFO_GET_TIP"), MainMenuParam.m_ResultStone);
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STONE_GET_DETAIL] , strDetailResult);
				
				// 設定したよ
				m_PresentSetOK = true;
			}
			else if(MainMenuParam.m_ResultClearUnit > 0)
			{
				// キャラ所持
				ServerDataDefine.PacketStructUnit MyUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_ResultClearUnit);
				// The clear reward is shown only for a unit the player now owns; a failed lookup
				// leaves m_PresentSetOK false.
				if(MyUnit != null)
				{
					MasterDataQuest queData = MasterDataUtil.GetQuestParamFromID(MainMenuParam.m_ResultQuestID);
					MasterDataParamChara MY_CHARA_PLAYER_CHARA = MasterDataUtil.GetCharaParamFromID(MyUnit.id);
					if(queData != null  && MY_CHARA_PLAYER_CHARA != null)
					{
						// 表示
						UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP], false);
						UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP_DETAIL], false);
						UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_POS], true);
						UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_DETAIL], true);
						
						// The unit's icon atlas and sprite go on the GettingTip child, and the
						// quest master's clear_unit_msg becomes the detail text.
						GameObject MyIcon = UnityUtil.GetChildNode(m_ObjectRefer[OBJECT_STONE_GET_POS], "GettingTip");
						UIAtlas AtlasIcon = ResidentResourceUtil.GetCharaIconAtlas(MyUnit.id);
						string SpriteIcon = ResidentResourceUtil.GetCharaIconSpriteName(MyUnit.id);
						UnityUtil.SetUIAtlasSprite(MyIcon , AtlasIcon , SpriteIcon);
						
						//詳細文
						UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STONE_GET_DETAIL] , queData.clear_unit_msg);
						
						// 設定したよ
						m_PresentSetOK = true;
					}
				}
			}
			
			// 駄目だった時は次へ
			if(!m_PresentSetOK)
			{
				// With nothing to show the step ends in the same frame, so the open step starts
				// next frame with the trigger still set.
				m_SeqStep = SEQ_OPEN;
				return;
			}
		}
		
		// 解除
		AnimationClipFade Animation = m_ObjectRefer[OBJECT_STONE_GET].GetComponent<AnimationClipFade>();
		// The fade is played only on the first frame and later frames only poll for its end;
		// without an AnimationClipFade the step ends at once while the reward panel stays visible.
		if(Animation != null)
		{
			if(m_SeqStepTriger)
			{
				// 演出再生
				Animation.PlayFadeAnimation(AnimationClipFade.FADE_ANIM.FADE_EVENT_ACT_000);
			}
			else if(!Animation.ChkAnimationPlaying())
			{
				// 省いた
				m_SeqStep = SEQ_OPEN;
				return;
			}
		}
		else
		{
			// できてない
			m_SeqStep = SEQ_OPEN;
			return;
		}
	}
	/// <summary>
	/// Called each frame in SEQ_OPEN; reveals the obtained unit panels one at a time in list order.
	/// Each call waits while any panel animation plays. It then opens the new-unit detail page for
	/// the panel just revealed if that unit is new, or else starts the reveal of the next panel
	/// that has a unit and master data, and moves to SEQ_WAIT when none is left.
	/// </summary>
	private bool GettingSeqOpen()
	{
		// No list was built because no units were obtained, so there is nothing to reveal.
		if(m_GettingPanel == null)
		{
			// 次へ
			m_SeqStep = SEQ_WAIT;
			return true;
		}
		
		// -1 for both means no panel was revealed or checked yet, and the search below starts at
		// index 0.
		if(m_SeqStepTriger)
		{
			// 初回推移
			m_GettingAccessNum = -1;
			m_GettingAccessNumDetail = -1;
		}
		
		// 再生中のものは無視する
		bool PlayChk = false;
		// Any playing reveal blocks the whole step, so reveals never overlap.
		for(int i = 0; i < m_GettingPanel.Length; i++)
		{
			if(m_GettingPanel[i] == null) continue;
			if(m_GettingPanel[i].m_GettingAnimation == null) continue;
			if(m_GettingPanel[i].m_GettingAnimation.ChkAnimationPlaying())
			{
				PlayChk = true;
				break;
			}
		}
		if(PlayChk)
		{
			return true;
		}
		
		// 詳細が確定するまで進まない
		if(m_GettingAccessNumDetail != m_GettingAccessNum)
		{
			// 変更
			m_GettingAccessNumDetail = m_GettingAccessNum;
			
			// 終端判定取得
			if(m_GettingAccessNumDetail >= 0)
			{
				// ユニット取得
				ServerDataDefine.PacketStructUnit TargetUnit = m_GettingPanel[m_GettingAccessNumDetail].m_GettingUnit;
				if(TargetUnit != null)
				{
					// 新規か
					bool ChkNew = false;
					if(m_GettingPanel[m_GettingAccessNumDetail].m_GettingNew)
					{
						ChkNew = true;
					}
					
					// 詳細プレゼント
					if(ChkNew)
					{
						// 遷移先に情報を送る
						MainMenuParam.m_CharaDetailCharaLevel = TargetUnit.level;
						MainMenuParam.m_CharaDetailCharaID = TargetUnit.id;
						MainMenuParam.m_CharaDetailCharaExp = TargetUnit.exp;
						MainMenuParam.m_CharaDetailCharaAddPow = TargetUnit.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP = TargetUnit.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV = TargetUnit.limitbreak_lv;
						// The detail page returns to this screen; PageSwitchSetting then sees
						// bBack and keeps SEQ_OPEN and both indices, so revealing continues with
						// the next panel.
						MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_RESULT_INFO;
						MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
						MainMenuParam.m_CharaDetailCharaLinkID = 0;
						MainMenuParam.m_CharaDetailCharaLinkLv = 0;
						MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
						MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
						MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
						
						// 遷移
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL_NEW, false, false);
						// Leaving here skips the search below; the next panel is revealed after
						// coming back.
						return true;
					}
				}
			}
		}
		
		// 詳細を確認して無理だったらスルー
		bool ChkNext = false;
		// Skips panels without a unit or master data, which SetGettingList left without objects;
		// with three valid panels, -1 picks 0, then 1, then 2, and after 2 nothing is found and
		// the step ends.
		for(int i = m_GettingAccessNum + 1; i < m_GettingPanel.Length; i++)
		{
			if(m_GettingPanel[i] == null) continue;
			if(m_GettingPanel[i].m_GettingUnit == null) continue;
			if(m_GettingPanel[i].m_GettingUnitMasterData == null) continue;
			m_GettingAccessNum = i;
			ChkNext = true;
			break;
		}
		if(!ChkNext)
		{
			// 終わり
			m_SeqStep = SEQ_WAIT;
			return true;
		}
		
		// データ取得できてない？
		if(m_GettingAccessNum < 0 || m_GettingAccessNum >= m_GettingPanel.Length
		   || m_GettingPanel[m_GettingAccessNum] == null || m_GettingPanel[m_GettingAccessNum].m_GettingUnitMasterData == null)
		{
			// 次へ
			m_SeqStep = SEQ_WAIT;
			// Guards the chosen index and its master data before the panel is used.
			return true;
		}
		else
		{
			// 演出開始
			
			GameObject ResultEffect = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1;
			if(m_GettingPanel[m_GettingAccessNum].m_GettingNew == false)
			{
				ResultEffect = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1;
				m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation(AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_1);
			}
			else
			{
				switch(m_GettingPanel[m_GettingAccessNum].m_GettingUnitMasterData.rare)
				{
				case 0:
					m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation(AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_1);
					break;
				case 1:
					m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation(AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_2);
					break;
				case 2:
					m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation(AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_3);
					break;
				case 3:
					m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation(AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_4);
					break;
				case 4:
					m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation(AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_5);
					break;
				case 5:
					m_GettingPanel[m_GettingAccessNum].m_GettingAnimation.PlayGettingAnimation(AnimationClipGettingUnit.GETTING_ANIM.PIECE_TO_CHARA_6);
					break;
				}
				
				switch(m_GettingPanel[m_GettingAccessNum].m_GettingUnitMasterData.rare)
				{
				case 0:
					ResultEffect = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1;
					break;
				case 1:
					ResultEffect = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare2;
					break;
				case 2:
					ResultEffect = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare3;
					break;
				case 3:
					ResultEffect = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare4;
					break;
				case 4:
					ResultEffect = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare5;
					break;
				case 5:
					ResultEffect = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare6;
					break;
				}
			}
			
			if(ResultEffect != null)
			{
				GameObject EffectPos = UnityUtil.GetChildNode(this.gameObject, "EffectPos");
				if(EffectPos != null)
				{
					// The effect is placed at the panel's position but on the z plane of the
					// EffectPos child.
					Vector3 groundPos = m_GettingPanel[m_GettingAccessNum].m_GettingPanelObj.transform.position;
					groundPos.z = EffectPos.transform.position.z;
					Singleton<EffectManager>.Instance.CreateEffect2D(ref groundPos,
					                                      ResultEffect, gameObject);
				}
			} 
			
			// Moves the panel's sequence value from its initial -1 to 1 once its reveal has
			// started.
			m_GettingPanel[m_GettingAccessNum].m_GettingPanelSeq = 1;
		}
		
		return true;
	}
	/// <summary>
	/// Called each frame in SEQ_WAIT. Its first frame shows and animates the continue button and
	/// returns without reading input. Later frames open a unit's detail page on a long press of its
	/// panel, or leave the result screen on a tap of the active button after checking coin and
	/// ticket limits.
	/// </summary>
	private void ExecStepWait()
	{
		// カウント
		if(m_SeqStepTriger)
		{
			Vector3 createPos = m_ObjectLinker[LINKER_BUTTON_ACTIVE].transform.position;
			Singleton<EffectManager>.Instance.CreateEffect2D(ref createPos,
				Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM, gameObject);
			
			// ボタンを表に出す
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_BUTTON_ACTIVE], true);
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_BUTTON_DISABLE], false);
			
			m_BtnResultAnimation.Play();
			
			return;
		}
		
		
		bool ChkMove = false;
		// A long press counts only when the list was not dragged, so scrolling the list does not
		// open a detail page.
		if(ChkMove == false && Input2DManager.Instance.m_LongPressObject != null && m_DraggablePanelChk != null && m_DraggablePanelChk.m_DraggablePanelMoved == false && m_GettingPanel != null)
		{
			// The pressed object is matched against each panel's root object; panels without a
			// unit or object are skipped.
			for(int i = 0; i < m_GettingPanel.Length; i++)
			{
				if(m_GettingPanel[i] == null || m_GettingPanel[i].m_GettingUnit == null || m_GettingPanel[i].m_GettingPanelObj == null
				   || m_GettingPanel[i].m_GettingPanelObj != Input2DManager.Instance.m_LongPressObject) continue;
				
				// SE
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				
				ServerDataDefine.PacketStructUnit MyUnit = m_GettingPanel[i].m_GettingUnit;
				
				// 遷移先に情報を送る
				MainMenuParam.m_CharaDetailCharaLevel = MyUnit.level;
				MainMenuParam.m_CharaDetailCharaID = MyUnit.id;
				MainMenuParam.m_CharaDetailCharaExp = MyUnit.exp;
				MainMenuParam.m_CharaDetailCharaAddPow = MyUnit.add_pow;
				MainMenuParam.m_CharaDetailCharaAddHP = MyUnit.add_hp;
				MainMenuParam.m_CharaDetailCharaLBSkillLV = MyUnit.limitbreak_lv;
				// Same parameters as the new-unit case in GettingSeqOpen with no link unit; the
				// detail page comes back here and PageSwitchSetting keeps SEQ_WAIT.
				MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_RESULT_INFO;
				MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
				MainMenuParam.m_CharaDetailCharaLinkID = 0;
				MainMenuParam.m_CharaDetailCharaLinkLv = 0;
				MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
				MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
				MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
				
				// 遷移
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
				return;
			}
		}
		
		// ナビゲーション
		if((Input2DManager.Instance != null) && (Input2DManager.Instance.m_TouchObjectTriger != null) && Input2DManager.Instance.m_TouchInputTriger &&
		   (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_BUTTON_ACTIVE]))
		{
			// 次に進む
			if(!ChkMove)
			{
				// Checks the earned coin and tickets against the limits; on excess Update performs
				// the same exit once the dialog is dismissed.
				PRM_LIMIT_ERROR_TYPE LimitErrorType = MainMenuUtil.ChkPrmLimit(MainMenuParam.m_ResultMoney, MainMenuParam.m_ResultTicket, 0, 0);
				if(LimitErrorType != PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_NONE)
				{
					string TitleLimitMessage = string.Empty;
					string ContentsLimitMessage = string.Empty;
					
					switch(LimitErrorType)
					{
					case PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_COIN:
						TitleLimitMessage = "ERROR_QUEST_LIMIT_COIN_TITLE";
						ContentsLimitMessage = "ERROR_QUEST_AF_LIMIT_COIN";
						break;
					case PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_TICKET:
						TitleLimitMessage = "ERROR_QUEST_LIMIT_TICKET_TITLE";
						ContentsLimitMessage = "ERROR_QUEST_AF_LIMIT_TICKET";
						break;
					case PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_OTHER:
						TitleLimitMessage = "ERROR_QUEST_LIMIT_OTHER_TITLE";
						ContentsLimitMessage = "ERROR_QUEST_AF_LIMIT_OTHER";
						break;
					default:	// 念のため
						TitleLimitMessage = "ERROR_QUEST_LIMIT_OTHER_TITLE";
						ContentsLimitMessage = "ERROR_QUEST_AF_LIMIT_OTHER";
						break;
					}
					// The stored dialog makes Update return early each frame until a button on it
					// is pressed.
					m_DialogLimitError = DialogManager.Open1B(TitleLimitMessage, ContentsLimitMessage, "BTN_OK" );
					
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
				else
				{
					if((MainMenuParam.m_ResultPrevFriend != null) && (MainMenuParam.m_ResultPrevFriend.user_id != 0))
					{
						// フレンド遷移
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_RESULT_FRIEND, false, false);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
					else
					{
						// 切り替え
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
					
					// ゲームセンター対応
					MainMenuAchievement.GameCenterUnlockUnit();
					MainMenuAchievement.GameCenterUnlockQuest(MainMenuParam.m_ResultQuestID);
					MainMenuAchievement.GameCenterUnlockQuestRanking();
				}
			}
		}
	}

	/**
	 * ActiveSettings
	 */
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		// 基底クラス様に。
		base.PageSwitchSetting(bActive, bBack);

		// ルートページ以外の処理。
		if(!bActive)
		{
			// Nothing more is done when the page is being deactivated.
			return;
		}

		// 下部メッセージ表示。
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_RESULT"));
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST, GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_RESULT"));

		
		// 再表示
		if(bBack)
		{
			// 表示
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP], false);
			// Returning from a detail page restores visibility from saved state and keeps
			// m_SeqStep, the open indices and the built panels, so the sequence resumes where it
			// stopped.
			UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP_DETAIL], false);
			// m_PresentSetOK remembers whether the stone step showed a reward.
			if(m_PresentSetOK)
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_POS], true);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_DETAIL], true);
			}
			else
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_POS], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_DETAIL], false);
			}
			
			// In SEQ_OPEN the button stays disabled with gray lines; in SEQ_WAIT it is enabled
			// with yellow lines and its animation replayed, because the wait step's first-frame
			// setup does not run again.
			if(m_SeqStep == SEQ_OPEN)
			{
				// ボタンを表に出す
				UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_BUTTON_ACTIVE], false);
				UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_BUTTON_DISABLE], true);
				UnityUtil.SetUISpriteColor(m_ObjectRefer[OBJECT_LINE_LEFT] ,m_cColorGray);
				UnityUtil.SetUISpriteColor(m_ObjectRefer[OBJECT_LINE_RIGHT] ,m_cColorGray);
			}
			if(m_SeqStep == SEQ_WAIT)
			{
				// ボタンを表に出す
				UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_BUTTON_ACTIVE], true);
				UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_BUTTON_DISABLE], false);
				UnityUtil.SetUISpriteColor(m_ObjectRefer[OBJECT_LINE_LEFT] ,m_cColorYellow);
				UnityUtil.SetUISpriteColor(m_ObjectRefer[OBJECT_LINE_RIGHT] ,m_cColorYellow);
				
				m_BtnResultAnimation.Play();
			}
			
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_LIST_EMPTY], false);

			// The scroll height is locked again with the same 220 used when the list was built.
			UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DraggableGlidObj, 220.0f);
			return;
		}
		
		
		// 開始したとき
		m_SeqStep = SEQ_NONE;
		// Fresh start: the trigger is cleared so SEQ_NONE runs without setup, and the count step
		// is the first to see it set.
		m_SeqStepTriger = false;
		
		// 下部メッセージ表示。
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_RESULT"));

		// スキップ用ボタンを殺す
		UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_BUTTON_ACTIVE], false);
		// The continue button is replaced by its disabled version until the wait step.
		UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_BUTTON_DISABLE], true);
		UnityUtil.SetUISpriteColor(m_ObjectRefer[OBJECT_LINE_LEFT] ,m_cColorGray);
		UnityUtil.SetUISpriteColor(m_ObjectRefer[OBJECT_LINE_RIGHT] ,m_cColorGray);

		// オブジェクトを非表示に
		UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP], false);
		UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_RANK_UP_DETAIL], false);
		UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_POS], false);
		UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_STONE_GET_DETAIL], false);
		MasterDataQuest QuestData = null;
		MasterDataArea AreaData = null;
		// The area comes from the quest's area_id; a missing quest or area leaves the matching
		// labels unchanged.
		QuestData = MasterDataUtil.GetQuestParamFromID(MainMenuParam.m_ResultQuestID);
		if(QuestData != null)
		{
			AreaData = MasterDataUtil.GetAreaParamFromID(QuestData.area_id);
		}
		
		if(QuestData != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_NAME_MISSION], QuestData.quest_name);
		}
		if(AreaData != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_NAME_AREA], AreaData.area_name);
		}

		// 何回目か
		uint serialResult = 0, totalResult = 0;
		if(QuestData != null && AreaData != null)
		{
			// The serial label is set only when both records exist and the lookup succeeds.
			if(MasterDataUtil.GetQuestSerialNumber(QuestData.fix_id, AreaData.fix_id, ref serialResult, ref totalResult))
			{
				// The returned serial is zero-based and shown one-based, e.g. 2 becomes 3.
				serialResult += 1;
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_NAME_SERIAL], string.Format(GameTextUtil.GetText("RESULT_INFO_QUEST_SERIAL"), serialResult));
			}
		}

		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_GET_EXP], MainMenuParam.m_ResultExp.ToString());
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_GET_COIN], MainMenuParam.m_ResultMoney.ToString());
		// Remaining experience starts at 0; the count step writes it on each frame it counts.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_EXP_NEXT],  0 );
		// A single space clears the rank-up detail text.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_RANK_UP_DETAIL] , " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_GET_TICKET], MainMenuParam.m_ResultTicket.ToString());

		
		
		// Same rank lookup as the count step, used to show the gauge at the pre-quest position
		// before counting starts.
		MasterDataUserRank MasterDataUserRankPrev = null;
		MasterDataUserRank MasterDataUserRankNext = null;
		for(int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataUserRank.Length; i++)
		{
			if(Singleton<MasterDataManager>.Instance.m_MasterDataUserRank[i] == null) continue;
			if(Singleton<MasterDataManager>.Instance.m_MasterDataUserRank[i].fix_id == MainMenuParam.m_ResultPrevRank)
			{
				MasterDataUserRankPrev = Singleton<MasterDataManager>.Instance.m_MasterDataUserRank[i];
				if(Singleton<MasterDataManager>.Instance.m_MasterDataUserRank.Length > i + 1)
				{
					MasterDataUserRankNext = Singleton<MasterDataManager>.Instance.m_MasterDataUserRank[i + 1];
				}
				break;
			}
		}
		
		// ゲージ
		if(MasterDataUserRankNext != null && MasterDataUserRankPrev != null)
		{
			// Same fill formula as the count step, e.g. 0.5 for previous total 1000, next total
			// 1300 and stored experience 1150.
			float GaugeRate = 1.0f - (float)(MasterDataUserRankNext.exp_next_total - MainMenuParam.m_ResultPrevExp) / (float)(MasterDataUserRankNext.exp_next_total - MasterDataUserRankPrev.exp_next_total);
			UnityUtil.SetUIFilledGauge(m_ObjectRefer[OBJECT_EXP_GAUGE], GaugeRate);
		}
		
		// ゲットリストを動的に生成
		ReleaseGettingListInfo();
		// The previous list is destroyed before the new one is built, so panels from an earlier
		// result do not remain.
		SetGettingList();
	}
	
	// 情報開放以外のリザルト開始
	private void ReleaseGettingListInfo()
	{
		// Destroys each panel's instantiated objects and then drops the array, leaving
		// m_GettingPanel null.
		if(m_GettingPanel != null)
		{
			for(int i = 0; i < m_GettingPanel.Length; i++)
			{
				if(m_GettingPanel[i] == null) continue;
				
				// 生成物破棄
				if(m_GettingPanel[i].m_GettingPanelObj != null)
				{
					// Unity destroys objects only after the current update loop, so the root is
					// detached first to take it out of the grid at once, before new panels are
					// added and the grid laid out again.
					m_GettingPanel[i].m_GettingPanelObj.transform.parent = null;
				}
				DestroyObject(m_GettingPanel[i].m_GettingPanelObj);
				DestroyObject(m_GettingPanel[i].m_GettingPanelObjRare);
				DestroyObject(m_GettingPanel[i].m_GettingPanelObjChara);
				DestroyObject(m_GettingPanel[i].m_GettingPanelObjAnim);
				DestroyObject(m_GettingPanel[i].m_GettingPanelNew);
				DestroyObject(m_GettingPanel[i].m_GettingPanelPlus);
				
				m_GettingPanel[i].m_GettingPanelObj = null;
				m_GettingPanel[i].m_GettingPanelObjRare = null;
				m_GettingPanel[i].m_GettingPanelObjChara = null;
				m_GettingPanel[i].m_GettingPanelObjAnim = null;
				m_GettingPanel[i].m_GettingPanelNew = null;
				m_GettingPanel[i].m_GettingPanelPlus = null;
			}
			
			// 完全消しゴム
			m_GettingPanel = null;
		}
	}
	/// <summary>
	/// Builds one panel record per unit id in MainMenuParam.m_ResultUnit, then creates a prefab
	/// instance for each record whose unit is owned and has master data. It marks new units, sets
	/// badges, rarity and depth, and parents the instance under the grid. Records whose unit or
	/// master data is missing keep no objects and are skipped by the open and wait steps, and with
	/// no result units m_GettingPanel stays null and the empty label is shown.
	/// </summary>
	private void SetGettingList()
	{
		// 取得キャラ数だけ用意する
		if(MainMenuParam.m_ResultUnit != null  && MainMenuParam.m_ResultUnit.Length > 0)
		{
			// 成立
			m_GettingPanel = new GettingPanel[MainMenuParam.m_ResultUnit.Length];
			for(int i = 0; i < m_GettingPanel.Length; i++)
			{
				m_GettingPanel[i] = new GettingPanel();
				
				// キャラ情報
				m_GettingPanel[i].m_GettingUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_ResultUnit[i]);
			}
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_LIST_EMPTY], false);
		}
		else
		{
			// 成立せず
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_LIST_EMPTY], true);
		}
		
		if(m_GettingPanel != null)
		{
			for(int i = 0; i < m_GettingPanel.Length; i++)
			{
				if(m_GettingPanel[i] == null || m_GettingPanel[i].m_GettingUnit == null) continue;
				
				// マスターデータ保持
				MasterDataParamChara charaData = MasterDataUtil.GetCharaParamFromID(m_GettingPanel[i].m_GettingUnit.id);
				// A unit without master data gets no panel object, but its record still occupies
				// its index.
				if(charaData == null)
				{
					Debug.LogError("Chara MasterData None! - " + m_GettingPanel[i].m_GettingUnit.id);
					continue;
				}
				
				// プレハブから生成
				m_GettingPanel[i].m_GettingPanelObj = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjGettingUnit) as GameObject;
				m_GettingPanel[i].m_GettingPanelObjChara = UnityUtil.GetChildNode(m_GettingPanel[i].m_GettingPanelObj, "GettingUnitChara");
				m_GettingPanel[i].m_GettingPanelObjRare = UnityUtil.GetChildNode(m_GettingPanel[i].m_GettingPanelObj, "GettingUnitRare");
				m_GettingPanel[i].m_GettingPanelObjAnim = UnityUtil.GetChildNode(m_GettingPanel[i].m_GettingPanelObj, "GettingUnitAnim");
				m_GettingPanel[i].m_GettingPanelNew = UnityUtil.GetChildNode(m_GettingPanel[i].m_GettingPanelObj, "GettingNew");
				m_GettingPanel[i].m_GettingPanelPlus = UnityUtil.GetChildNode(m_GettingPanel[i].m_GettingPanelObj, "GettingPlus");
				
				m_GettingPanel[i].m_GettingNew = false;
				// The reveal animation component sits on the GettingUnitAnim child; GettingSeqOpen
				// polls and plays it.
				m_GettingPanel[i].m_GettingAnimation = m_GettingPanel[i].m_GettingPanelObjAnim.GetComponent<AnimationClipGettingUnit>();
				// -1 marks the panel as not yet revealed; GettingSeqOpen sets 1.
				m_GettingPanel[i].m_GettingPanelSeq = -1;
				m_GettingPanel[i].m_GettingUnitMasterData = charaData;
				
				// ドラッグ＆長押し検知物体設定
				m_GettingPanel[i].m_GettingPanelObj.AddComponent<MainMenuPartsCharaIcon>().SetDraggablePanel();
				
				// 新規か判定　新規だったら、Flagに入力する
				if((MainMenuParam.m_ResultPrevUnitGetFlag != null) && (!ServerDataUtil.ChkBitFlag(ref MainMenuParam.m_ResultPrevUnitGetFlag, m_GettingPanel[i].m_GettingUnitMasterData.fix_id)))
				{
					// A unit is new when the pre-quest owned flags lack its fix_id; setting the
					// bit at once means a second copy of the same unit in this result is not new,
					// e.g. two drops of fix_id 120 mark only the first, and without a flag array
					// nothing is new.
					m_GettingPanel[i].m_GettingNew = true;
					ServerDataUtil.AddBitFlag(ref MainMenuParam.m_ResultPrevUnitGetFlag, m_GettingPanel[i].m_GettingUnitMasterData.fix_id);
				}
				else
				{
					// 新規でないもの消し
					DestroyObject(m_GettingPanel[i].m_GettingPanelNew);
				}
				
				// The plus badge is kept only when the unit has an HP or attack bonus.
				if(m_GettingPanel[i].m_GettingUnit.add_hp == 0 && m_GettingPanel[i].m_GettingUnit.add_pow == 0)
				{
					DestroyObject(m_GettingPanel[i].m_GettingPanelPlus);
				}
				
				// レアリティ
				switch(m_GettingPanel[i].m_GettingUnitMasterData.rare)
				{
				case 0:
					UnityUtil.SetUIAtlasSprite(m_GettingPanel[i].m_GettingPanelObjRare, "chara_icon_rare01");
					break;
				case 1:
					UnityUtil.SetUIAtlasSprite(m_GettingPanel[i].m_GettingPanelObjRare, "chara_icon_rare02");
					break;
				case 2:
					UnityUtil.SetUIAtlasSprite(m_GettingPanel[i].m_GettingPanelObjRare, "chara_icon_rare03");
					break;
				case 3:
					UnityUtil.SetUIAtlasSprite(m_GettingPanel[i].m_GettingPanelObjRare, "chara_icon_rare04");
					break;
				case 4:
					UnityUtil.SetUIAtlasSprite(m_GettingPanel[i].m_GettingPanelObjRare, "chara_icon_rare05");
					break;
				case 5:
					UnityUtil.SetUIAtlasSprite(m_GettingPanel[i].m_GettingPanelObjRare, "chara_icon_rare06");
					break;
				}
				
				// 使用可能な場合はα値補正しておく
				int StatNum = MainMenuPartsCharaIcon.StatSetObjectIconAlpha(m_GettingPanel[i].m_GettingPanelObjChara, m_GettingPanel[i].m_GettingUnitMasterData);

				// 深度設定
				const int BasicDepth = 1;
				// Raises the character sprite's depth by the value StatSetObjectIconAlpha
				// returned.
				int TargetDepth = BasicDepth * StatNum;

				UISprite charaSprite = m_GettingPanel[i].m_GettingPanelObjChara.GetComponent<UISprite>();
				charaSprite.depth += TargetDepth;
				
				
				// 配置
				m_GettingPanel[i].m_GettingPanelObj.transform.parent = m_DraggableGlidObj.transform;
				// The local transform is reset after parenting, and the grid then lays the panels
				// out.
				m_GettingPanel[i].m_GettingPanelObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				m_GettingPanel[i].m_GettingPanelObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				m_GettingPanel[i].m_GettingPanelObj.transform.localRotation = new Quaternion();
				m_GettingPanel[i].m_GettingPanelObjChara.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				UnityUtil.SetObjectEnabled(m_GettingPanel[i].m_GettingPanelObj, true);
			}

			// Grid改変
			UIGrid Grid = m_DraggableGlidObj.GetComponent<UIGrid>();
			if(Grid)
			{
				// repositionNow asks the UIGrid to lay out its children on its next update.
				Grid.repositionNow = true;
			}


			// リセット
			UnityUtil.SetDraggablePanelReset(m_DraggablePanelObj);

			// The scroll position is reset and the drag height locked with 220, the same value
			// used when returning from a detail page.
			UnityUtil.SetDraggablePanelAutoLockHeight(m_DraggablePanelObj, m_DraggableGlidObj, 220.0f);
			
		}
	}
	
}
