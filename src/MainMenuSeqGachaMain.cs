/*
 * Runs the scratch-card reveal screen that follows a gacha draw. The player taps the nine panels
 * one by one to uncover the drawn units, then any leftover blank entries are shown on the panels
 * still free, and finally the page moves on. PageSwitchSetting checks the draw data held in
 * MainMenuParam and resets every counter. After that, Update runs one step of a small state
 * machine each frame (select, select reveal, answer, answer reveal, end wait), chosen by
 * m_ScratchSeq. The steps share counters and a countdown timer, and they change panels through
 * ScratchPanelToPiece (masked rarity chip) and ScratchPanelToChara (character icon). A step that
 * returns false sends the menu back to the gacha root page.
 */
using UnityEngine;

/// <summary>
/// Hooks into the menu page base class through Start and PageSwitchSetting; Update is the per-frame
/// driver, and every other member is private to the scratch flow.
/// </summary>
public class MainMenuSeqGachaMain : MainMenuSeq
{
	// シーケンス定義KeyEnum定義
	private const int GACHA_SEQ_NONE			= -1;
    /// <summary>
    /// These step values are stored in m_ScratchSeq and dispatched by Update; NONE (-1) falls to
    /// Update's default branch. SELECT and SELECT_OPEN are also reused as per-panel states in
    /// ScratchPanel.m_ScratchSeq. There, -1 means the panel is untouched, SELECT means it shows a
    /// masked rarity chip, and SELECT_OPEN means it shows a character icon.
    /// </summary>
    private const int GACHA_SEQ_SELECT			= 0;
	private const int GACHA_SEQ_SELECT_OPEN		= 1;
	private const int GACHA_SEQ_ANSWER			= 2;
	private const int GACHA_SEQ_ANSWER_OPEN		= 3;
    private const int GACHA_SEQ_END_WAIT		= 4;

    /// <summary>
    /// Panel indices into m_ScratchPanel, bound in Start to the child nodes ScratchPanel00 to
    /// ScratchPanel08. SCRATCH_4 is the panel the code treats as the center. SCRATCH_MAX is the
    /// panel count, and drawn units plus blanks must add up to it.
    /// </summary>
    private const int SCRATCH_0 = 0;
    private const int SCRATCH_1 = 1;
    private const int SCRATCH_2 = 2;
    private const int SCRATCH_3 = 3;
    private const int SCRATCH_4 = 4;
    private const int SCRATCH_5 = 5;
    private const int SCRATCH_6 = 6;
    private const int SCRATCH_7 = 7;
    private const int SCRATCH_8 = 8;
    private const int SCRATCH_MAX = 9;

	// 内部利用変数定義
    private int m_ScratchSeq = GACHA_SEQ_NONE;
	/// <summary>
	/// True on the first frame a step runs after m_ScratchSeq has changed. Update recomputes it
	/// after every dispatch, and it starts out true.
	/// </summary>
	private bool m_ScratchSeqTriger = true;

    /// <summary>
    /// m_ScratchTouchCt counts the tapped panels and is also the index into
    /// MainMenuParam.m_GachaUnitUniqueID for the next tap. m_ScratchTouchOpenCt counts how many
    /// tapped panels have already been turned into character icons, so it never runs ahead of
    /// m_ScratchTouchCt.
    /// </summary>
    private int m_ScratchTouchCt = 0;
    private int m_ScratchTouchOpenCt = 0;

    /// <summary>
    /// The same pair of counters for the blank entries in MainMenuParam.m_GachaBlankUnitID: first
    /// each blank is placed as a masked chip, then each chip is revealed.
    /// </summary>
    private int m_ScratchAnswerCt = 0;
    private int m_ScratchAnswerOpenCt = 0;

	/// <summary>
	/// Countdown in seconds. The timed steps reduce it by Time.deltaTime and each reloads it with
	/// its own delay once it goes below zero.
	/// </summary>
	private float m_ScratchWait = 0.0f;
    /// <summary>
    /// Number of revealed units already checked for the new-character detail page; after every
    /// check it catches up to m_ScratchTouchOpenCt.
    /// </summary>
    private int m_ScratchDetailChkCt = 0;

	// スクラッチ
    private ScratchPanel[] m_ScratchPanel = new ScratchPanel[SCRATCH_MAX];
	/// <summary>
	/// Maps tap order to panel index: entry k holds the panel tapped k-th, and stays -1 until that
	/// tap happens.
	/// </summary>
	private int[] m_ScratchTouchNumList = new int[SCRATCH_MAX];
    /// <summary>
    /// Rarity of each drawn unit. PageSwitchSetting reallocates it to the unit count, and it is
    /// kept in the same order as the unit list, including through the center swap.
    /// </summary>
    private int[] m_ScratchRareList = new int[SCRATCH_MAX];
    /// <summary>
    /// Number of drawn units whose rarity is 4 or more.
    /// </summary>
    private int m_ScratchRareOver5Num = 0;
    /// <summary>
    /// Set once the center swap in ScratchSeqSelect has happened, so the swap runs at most once per
    /// draw.
    /// </summary>
    private bool m_ScratchCenterOpen = false;
    /// <summary>
    /// Copied from the gacha master row's rainbow_decide; a nonzero value turns on the special
    /// center sprite and the center swap.
    /// </summary>
    private int m_ScratchRainbowDecide = 0;
    /// <summary>
    /// The last effect created by ScratchPanelToPiece. ChkPlayingEffect holds the reveal step for
    /// as long as this is non-null.
    /// </summary>
    private GameObject m_ScratchEffect = null;

	// 初期化
	protected override void Start()
	{
        // The base start runs before the panels are bound.
        base.Start();

        // All nine panel holders are allocated before any binding, so later loops can index every
        // slot. A child lookup that fails leaves a null object, and several loops skip panels
        // whose m_ScratchPanelObj is null.
        for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
        {
            m_ScratchPanel[ii] = new ScratchPanel();
        }
        m_ScratchPanel[SCRATCH_0].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel00");
        m_ScratchPanel[SCRATCH_1].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel01");
        m_ScratchPanel[SCRATCH_2].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel02");
        m_ScratchPanel[SCRATCH_3].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel03");
        m_ScratchPanel[SCRATCH_4].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel04");
        m_ScratchPanel[SCRATCH_5].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel05");
        m_ScratchPanel[SCRATCH_6].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel06");
        m_ScratchPanel[SCRATCH_7].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel07");
        m_ScratchPanel[SCRATCH_8].m_ScratchPanelObj = UnityUtil.GetChildNode(gameObject, "ScratchPanel08");
        for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
        {
            // Each panel holds front, back and plus sub-objects. The front carries the cover or
            // icon sprite, the back carries the rarity chip, and the plus marker shows stat
            // bonuses.
            m_ScratchPanel[ii].m_ScratchPanelObjFront = UnityUtil.GetChildNode(m_ScratchPanel[ii].m_ScratchPanelObj, "ScratchPanelSpriteF");
            m_ScratchPanel[ii].m_ScratchPanelObjBack = UnityUtil.GetChildNode(m_ScratchPanel[ii].m_ScratchPanelObj, "ScratchPanelSpriteB");
            m_ScratchPanel[ii].m_ScratchPanelObjPlus = UnityUtil.GetChildNode(m_ScratchPanel[ii].m_ScratchPanelObj, "ScratchPlus");

            // The animation node is optional. Without it, m_ScratchAnimation stays null, and both
            // ScratchPanelToPiece and ScratchPanelToChara skip the animation together with its
            // sprite fallback.
            GameObject objAnim = UnityUtil.GetChildNode(m_ScratchPanel[ii].m_ScratchPanelObj, "ScratchPanelAnim");
            if (objAnim != null)
            {
                m_ScratchPanel[ii].m_ScratchAnimation = objAnim.GetComponent<AnimationClipScratch>();
            }
        }
	}

	//----------------------------------------
	// 更新
	//----------------------------------------
	public void Update()
	{
		// When PageSwitchUpdate returns false, the frame does nothing else, not even the counter
		// label refresh.
		if( PageSwitchUpdate() == false )
		{
			return;
		}

        // While the scratch tutorial group is active and unfinished, any pending next step among
        // the four scratch steps is started here. While one of the two message steps is being
        // worked, the state machine is paused: the step is ended once its layout is no longer
        // active, and the frame returns either way.
        if (Singleton<TutorialManager>.Instance != null &&
            Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH) == true &&
            Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH) == false)
        {
            if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7120_00_SCRATCH_PLAY_MSG ||
                Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7120_10_SCRATCH_PLAY_TAP ||
                Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7120_20_SCRATCH_PLAY_ANS ||
                Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7130_00_SCRATCH_RESULT_MSG )
            {
                Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
            }
            if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7120_00_SCRATCH_PLAY_MSG ||
                Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7130_00_SCRATCH_RESULT_MSG)
            {
                if (Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() == false)
                {
                    // レイアウト出ていない
                    Singleton<TutorialManager>.Instance.TutorialStepEnd();
                    return;
                }
                return;
            }
        }

        //----------------------------------------
        // シーケンス前提処理
        //----------------------------------------
        bool bActiveContents = false;
        // The step in force before dispatch is kept so a change made by the handler can be
        // detected afterwards.
        int nSeqBackUp = m_ScratchSeq;
        // Each handler returns false only when unit or master data is missing, or when a blank
        // index is out of range. GACHA_SEQ_NONE, which is set when PageSwitchSetting rejects the
        // draw data or after the end step, goes to the default branch.
        switch ( m_ScratchSeq )
		{
            // 選択開始
            case GACHA_SEQ_SELECT	    :  bActiveContents = ScratchSeqSelect();		break;
            // 選択開始演出
            case GACHA_SEQ_SELECT_OPEN  :  bActiveContents = ScratchSeqSelectOpen();	break;
            // 回答開始
            case GACHA_SEQ_ANSWER	    :  bActiveContents = ScratchSeqAnswer();		break;
            // 回答演出
            case GACHA_SEQ_ANSWER_OPEN  :  bActiveContents = ScratchSeqAnswerOpen();	break;
            // 終了遷移待ち
            case GACHA_SEQ_END_WAIT     :  bActiveContents = ScratchSeqEndWait();		break;
			default						:  bActiveContents = false;						break;
		}

		if(bActiveContents == false)
		{
			// Any false result, including the default branch, asks the menu manager for the gacha
			// root page. While m_ScratchSeq stays at NONE, this request repeats on every frame
			// that Update gets past PageSwitchUpdate.
			Singleton<MainMenuManager>.Instance.PageSwitchGachaRoot();
        }

        // Example: the frame on which ScratchSeqSelect moves from SELECT (0) to SELECT_OPEN (1)
        // sets the trigger true, so ScratchSeqSelectOpen sees it on its first run; on the next
        // frame the step is unchanged and the trigger drops back to false.
        if (nSeqBackUp != m_ScratchSeq)
        {
            m_ScratchSeqTriger = true;
        }
        else
        {
            m_ScratchSeqTriger = false;
        }

        // The remaining/total label is refreshed every frame, after the step may have advanced
        // m_ScratchTouchCt.
        SetSurplusCount();
    }

	//----------------------------------------
	// ページ切り替え設定
	//----------------------------------------
	protected override void PageSwitchSetting( bool bActive , bool bBack )
	{
		// The base class handles its part of the switch before the scratch state is touched.
		base.PageSwitchSetting( bActive , bBack );

		// Only activation is handled here. Deactivation leaves all counters and panels as they
		// are, and the bBack branch below relies on that.
		if( bActive == false )
		{
			return;
        }

        //----------------------------------------
        // バック処理
        //----------------------------------------
        if (bBack == true)
        {
            // プラスはすべてオフ
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[0].m_ScratchPanelObjPlus, false);
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[1].m_ScratchPanelObjPlus, false);
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[2].m_ScratchPanelObjPlus, false);
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[3].m_ScratchPanelObjPlus, false);
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[4].m_ScratchPanelObjPlus, false);
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[5].m_ScratchPanelObjPlus, false);
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[6].m_ScratchPanelObjPlus, false);
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[7].m_ScratchPanelObjPlus, false);
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[8].m_ScratchPanelObjPlus, false);

            // プラスの必要なものだけオン
            for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
            {
                if(m_ScratchPanel[ii] == null || m_ScratchPanel[ii].m_ScratchPanelObj == null)
                {
                    continue;
                }
                // A panel gets its plus marker only if it holds a tapped unit (touch order at or
                // above 0 and below m_ScratchTouchCt), its animation has stopped, and the unit has
                // a nonzero add_pow or add_hp.
                if (m_ScratchPanel[ii].m_ScratchTouchNum >= 0 && m_ScratchPanel[ii].m_ScratchTouchNum < m_ScratchTouchCt &&
                    m_ScratchPanel[ii].m_ScratchAnimation.ChkAnimationPlaying()==false )
                {
				    ServerDataDefine.PacketStructUnit packetUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_GachaUnitUniqueID[m_ScratchPanel[ii].m_ScratchTouchNum]);
				    if (packetUnit != null)
				    {
                        // 最大レベルの場合プラスしない
                        if(packetUnit.add_pow > 0 || packetUnit.add_hp > 0)
                        {
						    UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[ii].m_ScratchPanelObjPlus, true);
                        }
                    }
                }
            }

            // 引いたスクラッチイベント用テキスト
            MasterDataGacha masterDataGachaPlayed = null;
			// Finds the gacha master row whose fix_id equals MainMenuParam.m_GachaID so the
			// caption can be restored; with no match, the caption requests are skipped.
			if( Singleton< MasterDataManager >.Instance != null && Singleton< MasterDataManager >.Instance.m_MasterDataGacha != null )
			{
				for( int ii = 0; ii < Singleton< MasterDataManager >.Instance.m_MasterDataGacha.Length; ++ii )
				{
					if( Singleton< MasterDataManager >.Instance.m_MasterDataGacha == null || Singleton< MasterDataManager >.Instance.m_MasterDataGacha[ii].fix_id != MainMenuParam.m_GachaID )
					{
						continue;
					}
					masterDataGachaPlayed = Singleton< MasterDataManager >.Instance.m_MasterDataGacha[ii];
					break;
				}
			}

            // キャプションの設定
            if (masterDataGachaPlayed != null)
            {
                MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_SCRATCH, masterDataGachaPlayed.caption_subtext );
                MainMenuFixPlayerParam.CaptionUnitCutinRequest( MainMenuFixPlayerParam.CAPTION_CUTIN_TYPE.CUTIN_LEADER, 0 );
                MainMenuFixPlayerParam.UnderMsgRequest( Singleton< GameTextManager >.Instance.GetText( "MM_UNDERMSG_GACHA" ) );
            }
            // Returning here keeps the step, counters and panel states from before the page was
            // left, so the draw carries on from where it stopped instead of restarting.
            return;
        }

        //----------------------------------------
        // 前提システム
        //----------------------------------------
        m_ScratchSeq = GACHA_SEQ_NONE;

        // チェックでミスってるといけないので
        if (MainMenuParam.m_GachaUnitUniqueID == null)
        {
            // With no unit data, m_ScratchSeq stays at NONE, so Update falls to its default branch
            // and requests the gacha root page.
            Debug.LogError("GachaUnit GetData Error!");
            return;
        }

        // Units plus blanks must fill all nine panels. For example, 5 units with 4 blanks pass; 5
        // units with a null blank array give 5 and fail, which again leaves the step at NONE.
        int nTotalScratchCount = MainMenuParam.m_GachaUnitUniqueID.Length;
        if (MainMenuParam.m_GachaBlankUnitID != null)
        {
            nTotalScratchCount += MainMenuParam.m_GachaBlankUnitID.Length;
        }
        if (nTotalScratchCount != SCRATCH_MAX)
        {
            Debug.LogError("GachaUnit GetData Total Error!");
            return;
        }

        // From here on the draw is accepted: the step becomes SELECT and every counter and timer
        // starts at zero.
        m_ScratchSeq = GACHA_SEQ_SELECT;
        m_ScratchTouchCt = 0;
        m_ScratchTouchOpenCt = 0;
        m_ScratchAnswerCt = 0;
        m_ScratchAnswerOpenCt = 0;
        m_ScratchWait = 0.0f;
        m_ScratchDetailChkCt = 0;
		// スクラッチ内部初期化
		for( int ii = 0; ii < m_ScratchTouchNumList.Length; ++ii )
		{
			// Tap order and per-panel state go back to -1. ScratchSeqAnswer uses -1 to find free
			// panels, and the plus-marker loops use it to skip untouched panels.
			m_ScratchTouchNumList[ii] = -1;
		}

		for( int ii = 0; ii < m_ScratchPanel.Length; ++ii )
		{
			m_ScratchPanel[ii].m_ScratchSeq			 = -1;
			m_ScratchPanel[ii].m_ScratchTouchNum	 = -1;
		}
        
        // ガチャを引いたスクラッチ
        MasterDataGacha masterDataGacha = null;
		// Same master lookup as in the back branch; this row also supplies the type, name, rainbow
		// flag and title-change odds used below.
		if( Singleton< MasterDataManager >.Instance != null && Singleton< MasterDataManager >.Instance.m_MasterDataGacha != null )
		{
			for( int ii = 0; ii < Singleton< MasterDataManager >.Instance.m_MasterDataGacha.Length; ++ii )
			{
				if( Singleton< MasterDataManager >.Instance.m_MasterDataGacha == null || Singleton< MasterDataManager >.Instance.m_MasterDataGacha[ii].fix_id != MainMenuParam.m_GachaID )
				{
					continue;
				}
				masterDataGacha = Singleton< MasterDataManager >.Instance.m_MasterDataGacha[ii];
				break;
			}
		}
		if (masterDataGacha == null)
		{
			// A missing row is only logged: the draw still runs, with default sprites, no rainbow
			// and no title change.
			Debug.LogError("Gacha None! - " + MainMenuParam.m_GachaID);
		}

		if (masterDataGacha != null)
		{
			//最後に引いたスナップショットのキャプション設定
			MainMenuFixPlayerParam.CaptionRequest( MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_SCRATCH, masterDataGacha.caption_subtext );
			MainMenuFixPlayerParam.CaptionUnitCutinRequest( MainMenuFixPlayerParam.CAPTION_CUTIN_TYPE.CUTIN_LEADER, 0 );
			MainMenuFixPlayerParam.UnderMsgRequest( Singleton< GameTextManager >.Instance.GetText( "MM_UNDERMSG_GACHA" ) );
		}

        // 初期化
		GameObject objScratchTitle = UnityUtil.GetChildNode(gameObject, "ScratchTitle");
		GameObject objScratchCount = UnityUtil.GetChildNode(gameObject, "ScratchCount");

        // 通常とレアでスプライト切り替え
        string strCenterSpriteName = "open_nrm";
		// The gacha type sets the under-message, title colour and front sprite of all nine panels.
		// Types 2 to 4 use the rare cover and types 1 and 5 the normal one. Any other type, or no
		// master row, leaves labels and sprites unchanged and keeps open_nrm as the center
		// fallback.
		if( masterDataGacha != null )
		{
			switch (masterDataGacha.type)
			{
				case 1:		// ノーマル
					{
						MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_GACHA_NORMAL"));
						UnityUtil.SetUILabelValue(objScratchTitle, masterDataGacha.name);
						UnityUtil.SetUILabelColor(objScratchTitle, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
						UnityUtil.SetUILabelColor(objScratchCount, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));

						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_0].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_1].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_2].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_3].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_4].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_5].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_6].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_7].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_8].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");

						strCenterSpriteName = "open_nrm";
					}
					break;

				case 2:		// レア
				case 3:		// コラボ
				case 4:		// スペシャル
					{
						// Type 3 gets its own under-message text; types 2 and 4 share the rare
						// one.
						MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText(masterDataGacha.type == 3 ? "MM_UNDERMSG_GACHA_COLLABO" : "MM_UNDERMSG_GACHA_RARE"));
						UnityUtil.SetUILabelValue(objScratchTitle, masterDataGacha.name);
						UnityUtil.SetUILabelColor(objScratchTitle, ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
						UnityUtil.SetUILabelColor(objScratchCount, ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));

						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_0].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_1].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_2].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_3].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_4].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_5].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_6].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_7].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_8].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_rare");

						// Remembered so the rainbow logic below can put the center back to this
						// gacha's own cover.
						strCenterSpriteName = "open_rare";
					}
					break;
				case 5:		// ランチ
					{
						MainMenuFixPlayerParam.UnderMsgRequest( Singleton< GameTextManager >.Instance.GetText( "MM_UNDERMSG_GACHA_LUNCH" ) );
						UnityUtil.SetUILabelValue(objScratchTitle, masterDataGacha.name);
						UnityUtil.SetUILabelColor(objScratchTitle, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
						UnityUtil.SetUILabelColor(objScratchCount, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));

						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_0].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_1].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_2].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_3].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_4].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_5].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_6].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_7].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");
						UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_8].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_nrm");

						strCenterSpriteName = "open_nrm";
					}
					break;
			}
		}

        for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
        {
            // Plus markers start hidden for a fresh draw; the select steps turn them on again
            // panel by panel.
            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[ii].m_ScratchPanelObjPlus, false);
        }

        SetSurplusCount();

        if (masterDataGacha != null)
        {
            // Without a master row there is no rainbow, so the center sprite and the center swap
            // stay off.
            m_ScratchRainbowDecide = masterDataGacha.rainbow_decide;
        }
        else
        {
            m_ScratchRainbowDecide = 0;
        }

        // The rarity list is sized to the drawn units rather than to the nine panels.
        // GetRareFromUniqueID returns -1 for an unknown character, which counts as below 4.
        m_ScratchRareList = new int[MainMenuParam.m_GachaUnitUniqueID.Length];
        m_ScratchRareOver5Num = 0;
        m_ScratchCenterOpen = false;

        for (int ii = 0; ii < MainMenuParam.m_GachaUnitUniqueID.Length; ++ii)
        {
            m_ScratchRareList[ii] = GetRareFromUniqueID(Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_GachaUnitUniqueID[ii]).id);
            // Example: rarities 4, 5, 2 add two to the count and leave the 2 out.
            if (m_ScratchRareList[ii] >= 4)
            {
                // SRなので加算
                ++m_ScratchRareOver5Num;
            }
        }

        // レインボーが指定されているガチャならセンターがレインボーに
        if (m_ScratchRainbowDecide != 0)
        {
            // Only when all nine panels hold drawn units (no blanks) does the center cover become
            // open_sp.
            if (MainMenuParam.m_GachaUnitUniqueID.Length == 9)
            {
                // スーパーレア限定ガチャだった場合は、センターレインボーに
                UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_4].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, "open_sp");
            }
            // If none of the units reaches rarity 4, the center goes back to the gacha's normal or
            // rare cover, overriding open_sp even for a nine-unit draw.
            if (m_ScratchRareOver5Num == 0)
            {
                // SR以下が1体も出なかった場合は、センターに通常スプライトを設定
                UnityUtil.SetUIAtlasSprite(m_ScratchPanel[SCRATCH_4].m_ScratchPanelObjFront, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasGacha, strCenterSpriteName);
            }
        }

        // ガチャを引いたスクラッチイベント用テキスト演出
		if( masterDataGacha != null )
		{
            // The title swap is only rolled when at least seven units have rarity 4 or more.
            if (m_ScratchRareOver5Num >= 7)
            {
                // 引いた数が７体以上ならイベントテキスト切り替え処理も行う
                int nChange = UnityEngine.Random.Range(1, 100 + 1);
                if (nChange <= masterDataGacha.change_odds)
                {
                    // テキスト切り替え
                    UnityUtil.SetUILabelValue(objScratchTitle, masterDataGacha.change_title);
                }
            }
        }
	}

    // 現在の残り数を設定
    private void SetSurplusCount()
    {
        // Both values stay 0 when no unit list exists, which is the case after the end step clears
        // it.
        int nTotal  = 0;
        int nSelect = 0;
        if (MainMenuParam.m_GachaUnitUniqueID != null)
        {
            // Example: with 9 units and 3 tapped, the label gets 6 remaining out of 9.
            nTotal = MainMenuParam.m_GachaUnitUniqueID.Length - m_ScratchTouchCt;
            nSelect = MainMenuParam.m_GachaUnitUniqueID.Length;
        }

        string strTitle = string.Format(GameTextUtil.GetText("SCRATCH_MAIN_COUNT"), nTotal, nSelect);
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "ScratchCount"), strTitle);
    }

    // キャラIDからレア度取得
    private int GetRareFromUniqueID(uint fix_id)
    {
        // Linear scan of the character master table for the first row whose fix_id matches the
        // given id. The row's rare value is returned, or -1 if no row matches.
        for (int ii = 0; ii < Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length; ++ii)
        {
            if ( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[ii].fix_id == fix_id)
            {
                return (Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[ii].rare);
            }
        }

        return (-1);
    }

    //----------------------------------------
    // スクラッチめくる前
    //----------------------------------------
    // スクラッチ 選択
    private bool ScratchSeqSelect()
    {
        // Each frame re-shows the plus markers for tapped panels. This loop only ever turns
        // markers on.
        for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
        {
            if (m_ScratchPanel[ii] == null || m_ScratchPanel[ii].m_ScratchPanelObj == null)
            {
                continue;
            }

            if (m_ScratchPanel[ii].m_ScratchTouchNum >= 0 && m_ScratchPanel[ii].m_ScratchTouchNum < m_ScratchTouchCt)
            {
                ServerDataDefine.PacketStructUnit packetUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_GachaUnitUniqueID[m_ScratchPanel[ii].m_ScratchTouchNum]);
                if (packetUnit != null)
                {
                    // 最大レベルの場合プラスしない
                    if (packetUnit.add_pow > 0 || packetUnit.add_hp > 0)
                    {
                        UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[ii].m_ScratchPanelObjPlus, true);
                    }
                }
            }
        }

        // Stays -1 unless this frame's touch hit a panel that has not yet been tapped.
        int nOpenPanelAccessNum = -1;

        // まだめくれるならタッチ入力を見る
        if (Input2DManager.Instance.m_TouchObjectTriger != null && Input2DManager.Instance.m_TouchInputTriger == true )
        {
            // 入ったカードを検出
            for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
            {
                if (m_ScratchPanel[ii] == null || m_ScratchPanel[ii].m_ScratchPanelObj == null)
                {
                    continue;
                }

                if ( Input2DManager.Instance.m_TouchObjectTriger != m_ScratchPanel[ii].m_ScratchPanelObj )
                {
                    continue;
                }

                nOpenPanelAccessNum = ii;
                break;
            }

            // 既にめくっていたら無視する
            for (int ii = 0; ii < m_ScratchTouchCt; ++ii)
            {
                if (m_ScratchTouchNumList[ii] == nOpenPanelAccessNum)
                {
                    nOpenPanelAccessNum = -1;
                    break;
                }
            }
        }

        // めくってない
        if (nOpenPanelAccessNum < 0)
        {
            // No new panel this frame, so the step stays at SELECT.
            return (true);
        }

        // めくるキーだけ保存
        Singleton<LocalSaveManager>.Instance.SaveFuncScratch(null);

        // センターがレインボーならめくる順を入れ替える
        if (
            m_ScratchRainbowDecide != 0 && // レインボー演出あり
            MainMenuParam.m_GachaUnitUniqueID.Length == 9 && // スーパーレアガチャ
            m_ScratchCenterOpen == false && // 演出未済み
            nOpenPanelAccessNum == SCRATCH_4) // 男気真中を選択
        {
            // 交換対象
            long ulCenter = MainMenuParam.m_GachaUnitUniqueID[(int)m_ScratchTouchCt];

            // センターと交換
            MainMenuParam.m_GachaUnitUniqueID[(int)m_ScratchTouchCt] = MainMenuParam.m_GachaUnitUniqueID[(int)SCRATCH_8];
            MainMenuParam.m_GachaUnitUniqueID[(int)SCRATCH_8] = ulCenter;

            // センターとの交換系列も
            int nCenter = m_ScratchRareList[(int)m_ScratchTouchCt];
            m_ScratchRareList[m_ScratchTouchCt] = m_ScratchRareList[(int)SCRATCH_8];
            m_ScratchRareList[(int)SCRATCH_8] = nCenter;

            // 一回だけしかできないように
            m_ScratchCenterOpen = true;
        }

        // 確定
        ServerDataDefine.PacketStructUnit stUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_GachaUnitUniqueID[(int)m_ScratchTouchCt]);
        if (stUnit == null)
        {
            Debug.LogError("PacketData None!");
            return (false);
        }

        // マスターデータ取得
        MasterDataParamChara stMasterChara = MasterDataUtil.GetCharaParamFromID(stUnit.id);
        if (stMasterChara == null)
        {
            Debug.LogError("MasterData None!");
            return (false);
        }

        // めくる
        ScratchPanelToPiece(nOpenPanelAccessNum, stMasterChara, false, (int)m_ScratchTouchCt);

        // チェック用に保持
        m_ScratchTouchNumList[(int)m_ScratchTouchCt] = nOpenPanelAccessNum;
        m_ScratchTouchCt++;

        // 選択数を満たしたならもう選択できない
        if (m_ScratchTouchCt >= MainMenuParam.m_GachaUnitUniqueID.Length)
        {
            m_ScratchSeq = GACHA_SEQ_SELECT_OPEN;
            m_ScratchWait = 0.1f;

            if (Singleton<TutorialManager>.Instance != null &&
                Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7120_10_SCRATCH_PLAY_TAP )
            {
                Singleton<TutorialManager>.Instance.TutorialStepEnd();
            }

            return (true);
        }

        return (true);
    }

    // スクラッチ 選択確定演出(この時点のスクラッチはマスク無しで値が入ってる状態)
    private bool ScratchSeqSelectOpen()
    {
        // On the first frame of this step, the plus markers are refreshed once for every tapped
        // panel.
        if( m_ScratchSeqTriger == true )
        {
            for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
            {
                if (m_ScratchPanel[ii] == null || m_ScratchPanel[ii].m_ScratchPanelObj == null)
                {
                    continue;
                }

                if (m_ScratchPanel[ii].m_ScratchTouchNum >= 0 && m_ScratchPanel[ii].m_ScratchTouchNum < m_ScratchTouchCt)
                {
                    ServerDataDefine.PacketStructUnit packetUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_GachaUnitUniqueID[m_ScratchPanel[ii].m_ScratchTouchNum]);
                    if (packetUnit != null)
                    {
                        // 最大レベルの場合プラスしない
                        if (packetUnit.add_pow > 0 || packetUnit.add_hp > 0)
                        {
                            UnityUtil.SetObjectEnabledOnce(m_ScratchPanel[ii].m_ScratchPanelObjPlus, true);
                        }
                    }
                }
            }
        }

        // スクラッチ表示演出を再生し終わったらチェック
        if ( ChkPlayingEffect() == true || ChkPlayingAnimation() == true )
        {
            return (true);
        }

        m_ScratchWait -= Time.deltaTime;
        if (m_ScratchWait >= 0.0f)
        {
            return (true);
        }
        m_ScratchWait = 0.1f;

        // 新規で引いたかどうかのチェック
        if ( m_ScratchDetailChkCt < m_ScratchTouchOpenCt )
        {
            // 確定
            ServerDataDefine.PacketStructUnit stUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_GachaUnitUniqueID[(int)m_ScratchDetailChkCt]);
            if (stUnit != null)
            {
                // マスターデータ取得
                MasterDataParamChara stMasterChara = MasterDataUtil.GetCharaParamFromID(stUnit.id);
                if (stMasterChara != null)
                {
                    // 新規ならキャラ詳細画面を見せる
                    bool bOpenDetail = false;

                    // A character whose bit is not yet set in m_GachaPrevUnitGetFlag counts as
                    // new. Its bit is added at once, so a second copy of it in the same draw does
                    // not open the page again.
                    if (ServerDataUtil.ChkBitFlag(ref MainMenuParam.m_GachaPrevUnitGetFlag, stMasterChara.fix_id) == false)
                    {
                        // チェック済みフラグ設定
                        ServerDataUtil.AddBitFlag(ref MainMenuParam.m_GachaPrevUnitGetFlag, stMasterChara.fix_id);
                        bOpenDetail = true;
                    }

                    // 一体のみならすべて詳細出す
                    if (MainMenuParam.m_GachaUnitUniqueID.Length == 1)
                    {
                        bOpenDetail = true;
                    }

                    if (bOpenDetail == true)
                    {
                        // Fills the detail page parameters from the unit, clears the link fields,
                        // and sets SEQ_GACHA_MAIN as the page to come back to.
                        MainMenuParam.m_CharaDetailCharaLevel = stUnit.level;
                        MainMenuParam.m_CharaDetailCharaID = stUnit.id;
                        MainMenuParam.m_CharaDetailCharaExp = stUnit.exp;
                        MainMenuParam.m_CharaDetailCharaAddPow = stUnit.add_pow;
                        MainMenuParam.m_CharaDetailCharaAddHP = stUnit.add_hp;
                        MainMenuParam.m_CharaDetailCharaLBSkillLV = stUnit.limitbreak_lv;
                        MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_GACHA_MAIN;

                        MainMenuParam.m_CharaDetailCharaLinkTYPE		= 0;
                        MainMenuParam.m_CharaDetailCharaLinkID			= 0;
                        MainMenuParam.m_CharaDetailCharaLinkLv			= 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow		= 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP		= 0;
                        MainMenuParam.m_CharaDetailCharaLinkPoint		= 0;

                        Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL_NEW, false , false );

                        // After the page request, the step returns with a 0.5 s wait, and the
                        // checked count is already caught up so this unit is not checked again.
                        m_ScratchWait = 0.5f;

                        // 一つだけチェック
                        m_ScratchDetailChkCt = m_ScratchTouchOpenCt;
                        return (true);
                    }
                }
            }

            // チェックだけ上げておく
            m_ScratchDetailChkCt = m_ScratchTouchOpenCt;
        }

        // めくり終わったのでシーケンス遷移
        if (m_ScratchTouchOpenCt >= m_ScratchTouchCt)
        {
            m_ScratchWait = 0.5f;
            m_ScratchSeq = GACHA_SEQ_ANSWER;

            if (Singleton<TutorialManager>.Instance != null &&
                Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH) == true &&
                Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH) == false)
            {
                Singleton<TutorialManager>.Instance.TutorialStepStart(TUTORIAL_STEP.STEP_NEW_7130_00_SCRATCH_RESULT_MSG);
            }

            return (true);
        }

        // 再開一体演出
        int nResultPanelAccessNum = m_ScratchTouchNumList[(int)m_ScratchTouchOpenCt];

        // 確定
        ServerDataDefine.PacketStructUnit stResultUnit = Singleton<UserDataAdmin>.Instance.SearchChara(MainMenuParam.m_GachaUnitUniqueID[(int)m_ScratchTouchOpenCt]);
        if (stResultUnit == null)
        {
            Debug.LogError("PacketData None!");
            return (false);
        }

        // マスターデータ取得
        MasterDataParamChara stResultChara = MasterDataUtil.GetCharaParamFromID(stResultUnit.id);
        if (stResultChara == null)
        {
            Debug.LogError("MasterData None!");
            return (false);
        }

        // めくる
        ScratchPanelToChara(nResultPanelAccessNum, stResultChara, false);

        // レアならウエイトを入れる
        bool bRareWait = false;
        switch (stResultChara.rare)
        {
            case 0: bRareWait = false; break;
            case 1: bRareWait = false; break;
            case 2: bRareWait = false; break;
            case 3: bRareWait = true; break;
            case 4: bRareWait = true; break;
            case 5: bRareWait = true; break;
        }

        if (bRareWait == true)
        {
            m_ScratchWait = 0.5f;
        }

        // Rarities 0 to 2 share one sound, rarity 3 has its own, and rarities 4 and 5 share a
        // third; values outside 0 to 5 play nothing.
        switch (stResultChara.rare)
        {
            case 0: SoundUtil.PlaySE(SEID.SE_MM_C01_SCRATCH_1_3); break;
            case 1: SoundUtil.PlaySE(SEID.SE_MM_C01_SCRATCH_1_3); break;
            case 2: SoundUtil.PlaySE(SEID.SE_MM_C01_SCRATCH_1_3); break;
            case 3: SoundUtil.PlaySE(SEID.SE_MM_C02_SCRATCH_4); break;
            case 4: SoundUtil.PlaySE(SEID.SE_MM_C03_SCRATCH_5_6); break;
            case 5: SoundUtil.PlaySE(SEID.SE_MM_C03_SCRATCH_5_6); break;
        }
        m_ScratchTouchOpenCt++;

        return (true);
    }

    //----------------------------------------
    // スクラッチめくった後
    //----------------------------------------
    // 回答漏れを演出シーケンス
    private bool ScratchSeqAnswer()
    {
        // 全部めくっていたら演出シーケンスへ
        if (MainMenuParam.m_GachaBlankUnitID == null || MainMenuParam.m_GachaBlankUnitID.Length <= m_ScratchAnswerCt)
        {
            m_ScratchWait = 0.5f;
            m_ScratchSeq = GACHA_SEQ_ANSWER_OPEN;
            return (true);
        }

        m_ScratchWait -= Time.deltaTime;
        if (m_ScratchWait >= 0.0f)
        {
            return (true);
        }
        // Blank chips appear at 0.3 s intervals.
        m_ScratchWait = 0.3f;

        // 次を写しておかないと行けないカードの枚数
        if (MainMenuParam.m_GachaBlankUnitID.Length <= m_ScratchAnswerCt)
        {
            Debug.LogError("GachaBlankUnitID Error!");
            return (false);
        }

        // マスターデータ取得
        MasterDataParamChara stMasterChara = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_GachaBlankUnitID[(int)m_ScratchAnswerCt]);
        if (stMasterChara == null)
        {
            Debug.LogError("MasterData None!");
            return (false);
        }

        // 空いてるパネル番号を探す
        int nPanelAccessNum = -1;
        for (int ii = 0; ii < m_ScratchPanel.Length; ++ii )
        {
            if (m_ScratchPanel[ii].m_ScratchSeq != -1)
            {
                continue;
            }

            nPanelAccessNum = ii;
            break;
        }

        // めくる
        ScratchPanelToPiece(nPanelAccessNum, stMasterChara, true, (int)m_ScratchAnswerCt);

        m_ScratchAnswerCt++;

        return (true);
    }

    // 回答漏れ演出シーケンス(機構上末尾にしか回答漏れはいない)
    private bool ScratchSeqAnswerOpen()
    {
        // 全部表示してたら
        if (MainMenuParam.m_GachaBlankUnitID == null || MainMenuParam.m_GachaBlankUnitID.Length <= m_ScratchAnswerOpenCt)
        {
            m_ScratchSeq = GACHA_SEQ_END_WAIT;			// 遷移許可
            if ( Singleton<TutorialManager>.Instance != null &&
                Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7120_20_SCRATCH_PLAY_ANS )
            {
                Singleton<TutorialManager>.Instance.TutorialStepEnd();
            }
            return (true);
        }

        m_ScratchWait -= Time.deltaTime;
        if (m_ScratchWait >= 0.0f)
        {
            return (true);
        }
        // Blank reveals also run at 0.3 s intervals, after the 0.5 s set on entry.
        m_ScratchWait = 0.3f;

        // 次を写しておかないと行けないカードの枚数
        if (MainMenuParam.m_GachaBlankUnitID.Length <= m_ScratchAnswerOpenCt)
        {
            Debug.LogError("GachaBlankUnitID Error!");
            return (false);
        }

        // マスターデータ取得
        MasterDataParamChara stMasterChara = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_GachaBlankUnitID[(int)m_ScratchAnswerOpenCt]);
        if (stMasterChara == null)
        {
            Debug.LogError("MasterData None!");
            return (false);
        }

        // めくられてるパネル番号を探す
        int nPanelAccessNum = -1;
        // Panels still in the SELECT state are exactly the masked blank chips, because every
        // tapped panel was turned to SELECT_OPEN in the reveal step. Scanning from panel 0 finds
        // them in the same ascending order ScratchSeqAnswer placed them, so blank k opens on the
        // chip made for blank k.
        for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
        {
            if (m_ScratchPanel[ii].m_ScratchSeq != GACHA_SEQ_SELECT)
            {
                continue;
            }

            nPanelAccessNum = ii;
            break;
        }

        // めくる
        ScratchPanelToChara(nPanelAccessNum, stMasterChara, true);

        m_ScratchAnswerOpenCt++;

        return (true);
    }

	// 終了確認
	private bool ScratchSeqEndWait()
	{
		// Entering the end step gives the player 0.5 s.
		if( m_ScratchSeqTriger == true )
		{
			m_ScratchWait = 0.5f;
		}
		
		bool bTouchEnd = false;
		// A touch, or no input manager at all, ends the screen at once.
		if (Input2DManager.Instance == null || Input2DManager.Instance.m_TouchInputTriger == true)
		{
			bTouchEnd = true;
		}

		// Without a touch, the screen also ends by itself once the 0.5 s run out.
		m_ScratchWait -= Time.deltaTime;
		if (m_ScratchWait < 0.0f)
		{
			bTouchEnd = true;
		}

		if( bTouchEnd == true )
		{
            // The draw data is cleared and the step goes to NONE, so this end branch runs only
            // once.
            MainMenuParam.m_GachaBlankUnitID = null;
			MainMenuParam.m_GachaUnitUniqueID = null;
			MainMenuParam.m_GachaID = 0;
			MainMenuParam.m_GachaPrevUnitGetFlag = null;			// チュートリアル用新登場キャラチェック消去

			m_ScratchSeq = -1;

            // An unfinished rename tutorial takes priority and activates that group. This branch
            // returns before the save call, the unlock call and the return sound below.
            if (Singleton<TutorialManager>.Instance != null &&
                Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_RENAME) == false )
            {
                // 名前登録が終わっていない場合
                Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_RENAME);
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_TUTORIAL_NAME_INPUT_PREV, false, false);
                return (true);
            }

            // Otherwise, routing depends on the first-login-bonus flag first, then on whether the
            // whole tutorial is finished. Only the last case goes through the achievement page,
            // with the gacha list as the next page.
            if (ResidentParam.m_StartingFirstLoginBonus == false)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
            }
            else if (Singleton<TutorialManager>.Instance != null &&
                     Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
            {
                // 全演出終了フラグが立っていないならチュートリアルつづき
                Singleton<MainMenuManager>.Instance.PageSwitchGachaRoot();
            }
            else
            {
                // アチーブメントクリア確認
                MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_GACHA_LIST;
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR, false, false);
            }

			// 開始シーケンスのめくり情報を残しておくのは良くない
			Singleton<LocalSaveManager>.Instance.SaveFuncScratch(null);

			MainMenuAchievement.GameCenterUnlockUnit();

            // サウンド調整
            SoundUtil.PlaySE(SEID.SE_MENU_RET);

			return (true);
		}

		return (true);
	}
    
    //----------------------------------------
    // 共通処理
    //----------------------------------------
    // スクラッチパネル型化（マスクされた状態 安全遷移）
    private bool ScratchPanelToPiece(int nPanelAccessNum, MasterDataParamChara cMasterDataCharaParam , bool bAnswer , int nTouchNum )
    {
        // A -1 from a failed panel search lands here, and nothing changes, including the panel's
        // state.
        if (nPanelAccessNum >= m_ScratchPanel.Length || nPanelAccessNum < 0)
        {
            return (false);
        }

        if (m_ScratchPanel[nPanelAccessNum] == null || m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront == null || m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack == null )
        {
            return (false);
        }

        // レア度背景テクスチャ
        UIAtlas atlasTexRare = Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasTexCol;
        // Rarity 0 to 5 selects chara_icon_rare01 to chara_icon_rare06 for the back sprite; any
        // other value leaves the back unchanged.
        switch (cMasterDataCharaParam.rare)
        {
            case 0: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack, atlasTexRare, "chara_icon_rare01"); break;
            case 1: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack, atlasTexRare, "chara_icon_rare02"); break;
            case 2: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack, atlasTexRare, "chara_icon_rare03"); break;
            case 3: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack , atlasTexRare, "chara_icon_rare04"); break;
            case 4: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack , atlasTexRare, "chara_icon_rare05"); break;
            case 5: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack , atlasTexRare, "chara_icon_rare06"); break;
        }

        // スクラッチ演出
        if( m_ScratchPanel[nPanelAccessNum].m_ScratchAnimation != null )
        {
            bool bAnimation = true;

            AnimationClipScratch.SCRATCH_ANIM animNo = AnimationClipScratch.SCRATCH_ANIM.MAX;
            // The animation depends on both the phase and the rarity; animNo stays MAX for a
            // rarity outside 0 to 5.
            if (bAnswer == true)
            {
                switch (cMasterDataCharaParam.rare)
                {
                    case 0: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_PIECE_1; break;
                    case 1: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_PIECE_2; break;
                    case 2: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_PIECE_3; break;
                    case 3: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_PIECE_4; break;
                    case 4: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_PIECE_5; break;
                    case 5: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_PIECE_6; break;
                }
            }
            else
            {
                switch (cMasterDataCharaParam.rare)
                {
                    case 0: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_PIECE_1; break;
                    case 1: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_PIECE_2; break;
                    case 2: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_PIECE_3; break;
                    case 3: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_PIECE_4; break;
                    case 4: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_PIECE_5; break;
                    case 5: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_PIECE_6; break;
                }
            }
            bAnimation = m_ScratchPanel[nPanelAccessNum].m_ScratchAnimation.PlayScratchAnimation(animNo);

            // If the animation does not play, the front takes the rarity chip directly so the
            // panel still shows the result.
            if ( bAnimation == false )
            {
                // チェンジを有効にしていないならそのままチップを変更
                switch (cMasterDataCharaParam.rare)
                {
                    case 0: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront, atlasTexRare, "chara_icon_rare01"); break;
                    case 1: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront, atlasTexRare, "chara_icon_rare02"); break;
                    case 2: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront, atlasTexRare, "chara_icon_rare03"); break;
                    case 3: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront, atlasTexRare, "chara_icon_rare04"); break;
                    case 4: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront, atlasTexRare, "chara_icon_rare05"); break;
                    case 5: UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront, atlasTexRare, "chara_icon_rare06"); break;
                }
            }
        }

        // エフェクト
        if( Singleton<EffectManager>.Instance != null )
        {
            // The effect takes its z from EffectPos and its x and y from the panel, so it sits
            // over the panel at the effect node's depth.
            GameObject objPos = UnityUtil.GetChildNode(gameObject, "EffectPos");
            if (objPos != null)
            {
                Vector3 creatPos = objPos.transform.position;
                creatPos.x = m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObj.transform.position.x;
                creatPos.y = m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObj.transform.position.y;

                // Tapped panels get an effect chosen by rarity, and blank chips get the answer
                // effect. A rarity outside 0 to 5 keeps the rarity-1 prefab.
                GameObject prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1;
                if (bAnswer == false)
                {
                    switch (cMasterDataCharaParam.rare)
                    {
                        case 0: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1; break;
                        case 1: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare2; break;
                        case 2: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare3; break;
                        case 3: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare4; break;
                        case 4: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare5; break;
                        case 5: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare6; break;
                    }
                }
                else
                {
                    prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaAnswerToPiece;
                }
				if( prefab != null )
				{
					// The created object is kept so ChkPlayingEffect can hold the reveal step
					// until it is gone.
					m_ScratchEffect = Singleton< EffectManager >.Instance.CreateEffect2D( ref creatPos, prefab, gameObject );
				}
            }
        }

        // サウンド
        switch (cMasterDataCharaParam.rare)
        {
            // Only rarities 4 and 5 get the rare sound; values outside 0 to 5 play nothing.
            case 0: SoundUtil.PlaySE(SEID.SE_INGAME_PANEL_MEKURI); break;
            case 1: SoundUtil.PlaySE(SEID.SE_INGAME_PANEL_MEKURI); break;
            case 2: SoundUtil.PlaySE(SEID.SE_INGAME_PANEL_MEKURI); break;
            case 3: SoundUtil.PlaySE(SEID.SE_INGAME_PANEL_MEKURI); break;
            case 4: SoundUtil.PlaySE(SEID.SE_MM_C04_SCRATCH_RARE); break;
            case 5: SoundUtil.PlaySE(SEID.SE_MM_C04_SCRATCH_RARE); break;
        }

        // 管理をマスク状態に戻す
        m_ScratchPanel[nPanelAccessNum].m_ScratchSeq = GACHA_SEQ_SELECT;
        m_ScratchPanel[nPanelAccessNum].m_ScratchTouchNum = nTouchNum;

        return (true);
    }

    // スクラッチパネルキャラ化（マスクを外した状態）
    private bool ScratchPanelToChara(int nPanelAccessNum, MasterDataParamChara cMasterDataCharaParam, bool bAnswer )
    {
        // Same guard as ScratchPanelToPiece: an invalid index or missing sprite objects change
        // nothing.
        if (nPanelAccessNum >= m_ScratchPanel.Length || nPanelAccessNum < 0)
        {
            return (false);
        }

        if (m_ScratchPanel[nPanelAccessNum] == null || m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront == null || m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack == null )
        {
            return (false);
        }

        // フィギュア画像
        UIAtlas atlasMiddleLarge = ResidentResourceUtil.GetCharaIconAtlas(cMasterDataCharaParam.fix_id, false);
        string strAtlasSprite = ResidentResourceUtil.GetCharaIconSpriteName(cMasterDataCharaParam.fix_id);
        UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjFront, atlasMiddleLarge, strAtlasSprite);

        // スクラッチ演出
        if (m_ScratchPanel[nPanelAccessNum].m_ScratchAnimation != null)
        {
            bool bAnimation = true;

            AnimationClipScratch.SCRATCH_ANIM animNo = AnimationClipScratch.SCRATCH_ANIM.MAX;
            if (bAnswer == true)
            {
                switch (cMasterDataCharaParam.rare)
                {
                    case 0: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_CHARA_1; break;
                    case 1: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_CHARA_2; break;
                    case 2: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_CHARA_3; break;
                    case 3: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_CHARA_4; break;
                    case 4: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_CHARA_5; break;
                    case 5: animNo = AnimationClipScratch.SCRATCH_ANIM.ANSWER_TO_CHARA_6; break;
                }
            }
            else
            {
                switch (cMasterDataCharaParam.rare)
                {
                    case 0: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_CHARA_1; break;
                    case 1: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_CHARA_2; break;
                    case 2: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_CHARA_3; break;
                    case 3: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_CHARA_4; break;
                    case 4: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_CHARA_5; break;
                    case 5: animNo = AnimationClipScratch.SCRATCH_ANIM.SELECT_TO_CHARA_6; break;
                }
            }
            bAnimation = m_ScratchPanel[nPanelAccessNum].m_ScratchAnimation.PlayScratchAnimation(animNo);

            // If the animation does not play, the back sprite also gets the character's icon, so
            // the icon is visible whichever side is shown.
            if (bAnimation == false)
            {
                // チェンジを有効にしていないならそのままチップを変更
                UnityUtil.SetUIAtlasSprite(m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObjBack, atlasMiddleLarge, ResidentResourceUtil.GetCharaIconSpriteName(cMasterDataCharaParam.fix_id));
            }
        }

        // エフェクト
        if (Singleton<EffectManager>.Instance != null)
        {
            GameObject objPos = UnityUtil.GetChildNode(gameObject, "EffectPos");
            if (objPos != null)
            {
                Vector3 creatPos = objPos.transform.position;
                creatPos.x = m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObj.transform.position.x;
                creatPos.y = m_ScratchPanel[nPanelAccessNum].m_ScratchPanelObj.transform.position.y;



                // Tapped panels use the plain unit effect for rarities 0 to 2 and the other unit
                // prefab for 3 to 5; blanks use the answer effect. This effect is not stored, so
                // ChkPlayingEffect does not wait for it.
                GameObject prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaRare1;
                if (bAnswer == false )
                {
                prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaToUnit;
                switch ( cMasterDataCharaParam.rare )
                    {
                        case 0: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaToUnit; break;
                        case 1: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaToUnit; break;
                        case 2: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaToUnit; break;
                        case 3: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaToUnitNew; break;
                        case 4: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaToUnitNew; break;
                        case 5: prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaToUnitNew; break;
                    }
                }
                else
                {
                    prefab = Singleton<SceneObjReferMainMenu>.Instance.m_EffectPrefabGachaAnswerToUnit;
                }

                if (prefab != null)
                {
                    Singleton<EffectManager>.Instance.CreateEffect2D(ref creatPos, prefab, gameObject);
                }
            }
        }

        // サウンド
        SoundUtil.PlaySE(SEID.SE_INGAME_PANEL_MEKURI);

        // 管理をマスク入力に戻す
        m_ScratchPanel[nPanelAccessNum].m_ScratchSeq = GACHA_SEQ_SELECT_OPEN;

        return (true);
    }

    // ----------------
    // エフェクト・アニメチェック
    // ----------------
    private bool ChkPlayingEffect()
    {
        // True while the stored effect is non-null. For a Unity object, the null comparison is
        // also true after the object has been destroyed, so the wait ends then.
        if (m_ScratchEffect != null)
        {
            return (true);
        }

        return (false);
    }

    private bool ChkPlayingAnimation()
    {
        // めくりアニメを完了したか
        bool bAnimation = false;
        // True as soon as any panel with an animation component reports it is still playing;
        // panels without one are skipped.
        for (int ii = 0; ii < m_ScratchPanel.Length; ++ii)
        {
            if (m_ScratchPanel[ii] == null || m_ScratchPanel[ii].m_ScratchAnimation == null || m_ScratchPanel[ii].m_ScratchAnimation.ChkAnimationPlaying() == false )
            {
                continue;
            }

            bAnimation = true;
            break;
        }

        if (bAnimation == true)
        {
            return (true);
        }

        return (false);
    }
}
