/*
 * Builds and runs the quest area selection page of the main menu. When the page becomes active,
 * PageSwitchSetting destroys the previous area buttons and picks which area types to list, based
 * on the tutorial, technical mode or normal play. For each area whose event is active and whose
 * prerequisite area is cleared, it clones a template button, adds clear, guerrilla, bonus and
 * countdown labels, and records the button in m_AreaList. Update then handles, in priority order,
 * the unit-over dialog, the back-to-title dialog, tutorial steps, taps on an area button and taps
 * on the mode switch, and finally culls labels. A tapped area's id and amendment rates go into
 * MainMenuParam before the page switches to mission select. Start must run first, because Update
 * and the culling read the draggable panel move checks it attaches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuSeqQuestSelectArea : MainMenuSeq
{
    /// <summary>
    /// Per-button record holding the cloned button, its area master data and the amendment and
    /// guerrilla data returned by MainMenuUtil.CreateAreaParam; m_AreaList holds one per built
    /// button.
    /// </summary>
    public class AreaParam
    {
        public GameObject m_AreaObject;
        public MasterDataArea m_AreaMasterData;
        public TemplateList<MasterDataAreaAmend> m_AreaMasterDataAmendList;
        public MasterDataGuerrillaBoss m_QuestSelectAreaGuerrillaBoss;// ゲリラボス情報

        public bool m_QuestSelectAreaAmendFlag;                           // 有効/無効
        /// <summary>
        /// These rates are percentages where 100 means unchanged; a bonus line is shown only when a
        /// rate or amend value differs from 100, for example 150 for drop.
        /// </summary>
        public int m_QuestSelectAreaAmendStamina = 100;                // スタミナ使用量補正率
        public int m_QuestSelectAreaAmendEXP = 100;                    // EXP取得量補正率
        public int m_QuestSelectAreaAmendCoin = 100;                   // コイン取得量補正率
        public int m_QuestSelectAreaAmendDrop = 100;                   // ドロップ率補正率
        public int m_QuestSelectAreaAmendTicket = 100;                 // ガチャチケドロップ率補正率
        /// <summary>
        /// Defaults to true; when false the button keeps its new marker and loses its clear marker.
        /// </summary>
        public bool m_QuestSelectAreaCleard = true;
    }

    /// <summary>
    /// Indices into m_LinkerObject; LINKER_MAX matches the array length of 2.
    /// </summary>
    private const int LINKER_BACK = 0;
    private const int LINKER_TECHNICAL = 1;
    private const int LINKER_MAX = 2;

    private GameObject[] m_LinkerObject = new GameObject[2];
    /// <summary>
    /// Every button built by PageSwitchSetting, with normal and limited lists mixed in build order;
    /// Update matches taps against it and UpdateAreaIconCull walks it.
    /// </summary>
    private TemplateList<AreaParam> m_AreaList = new TemplateList<AreaParam>();
    /// <summary>
    /// First and last buttons of each list, recorded during the build; UpdateAreaIconCull always
    /// keeps their labels visible.
    /// </summary>
    private GameObject m_AreaObjectNormalFirst = null;
    private GameObject m_AreaObjectNormalLast = null;
    private GameObject m_AreaObjectLimitedFirst = null;
    private GameObject m_AreaObjectLimitedLast = null;

    /// <summary>
    /// Roots of the two scrolling lists; each is expected to hold a UIGrid child and a
    /// UIDraggablePanel child.
    /// </summary>
    private GameObject m_AreaListCurrentNormal = null;
    private GameObject m_AreaListCurrentLimited = null;

    /// <summary>
    /// Attached in Start; their m_DraggablePanelMoved flags suppress taps during a drag and gate
    /// the label cull.
    /// </summary>
    private DraggablePanelMoveCheck m_AreaListMoveChkNormal = null;
    private DraggablePanelMoveCheck m_AreaListMoveChkLimited = null;

    private Dialog  m_UnitOverDialog        = null;     //!< ユニット数オーバーチェック用ダイアログ
    private bool    m_AreaListFocusSet      = false;

    private Dialog m_DialogGotoTitle = null;    //!< タイトルに帰るか確認
    private float m_ShakeDelta = 0.0f;

    /// <summary>
    /// Caches the title and mode switch objects and the two list roots, then attaches a
    /// DraggablePanelMoveCheck to each list's UIDraggablePanel; if a panel is not found, its check
    /// stays null.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(gameObject, "PageTitle");
        m_LinkerObject[LINKER_TECHNICAL] = UnityUtil.GetChildNode(gameObject, "AreaTypeSwitchBtn");
        
        m_AreaListCurrentNormal = UnityUtil.GetChildNode(gameObject, "AreaListNormal");
        m_AreaListCurrentLimited = UnityUtil.GetChildNode(gameObject, "AreaListLimited");

        GameObject tmpPanel0 = UnityUtil.GetChildNode(m_AreaListCurrentNormal, "UIDraggablePanel");
        GameObject tmpPanel1 = UnityUtil.GetChildNode(m_AreaListCurrentLimited, "UIDraggablePanel");

        if (tmpPanel0 != null)
        {
            m_AreaListMoveChkNormal = tmpPanel0.AddComponent<DraggablePanelMoveCheck>();
        }

        if (tmpPanel1 != null)
        {
            m_AreaListMoveChkLimited = tmpPanel1.AddComponent<DraggablePanelMoveCheck>();
        }
    }

    /// <summary>
    /// Runs once per frame. Each early return gives the earlier checks priority, so at most one of
    /// dialog handling, tutorial advance, area tap or mode switch acts in a frame, and the label
    /// cull runs only when none of them returned.
    /// </summary>
    public void Update()
    {
        if (!PageSwitchUpdate())
        {
            return;
        }

        // ユニット上限チェックが起こってしまったら処理しない
        if (m_UnitOverDialog != null)
        {
            // The dialog is polled every frame; until a button is pressed the whole page stays
            // inert.
            if (m_UnitOverDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
            {
                if (m_UnitOverDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
                {
                    // ユニット数が上限に達しているので『購入する』を押されたらショップに切り替え
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest
                    (
                        MAINMENU_SEQ.SEQ_SHOP_ROOT,
                        false, false
                    );
                }
                else
                {
                    // ユニット上限なので『いいえ』を押されたら編成に切り替え
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest
                    (
                        MAINMENU_SEQ.SEQ_PARTY_ROOT,
                        false, false
                    );
                }
                
                // Dropping the reference ends the blocking after a single switch request.
                m_UnitOverDialog = null;
            }
            return;
        }

        // The back-to-title dialog is available only when there is no tutorial manager or every
        // tutorial is finished.
        if(Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
        {
            if (m_DialogGotoTitle != null)
            {
                if(m_DialogGotoTitle.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
                {
                    // Button 01 is yes: load the title scene and stop the music; any other button
                    // just forgets the dialog.
                    if(m_DialogGotoTitle.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
                    {
                        Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
                        SoundUtil.StopBGM(false);
                    }
                    m_DialogGotoTitle = null;
                }
                else if(Input2DManager.Instance.m_BackButonInputTrigger)
                {
                    // ダイアログ閉じる
                    m_DialogGotoTitle.Close();
                    m_DialogGotoTitle = null;
                }

                // Dialog表示中
                return;
            }
            else
            {
                // The back button opens the title dialog only if no other dialog is active, but it
                // consumes the frame either way.
                if (Input2DManager.Instance.m_BackButonInputTrigger)
                {
                    if(!Singleton<DialogManager>.Instance.CheckDialogActive())
                    {
                        // ダイアログ表示
                        m_DialogGotoTitle = DialogManager.Open2B2("BACKBTN_GOTO_TITLE", "BACKBTN_GOTO_TITLE_DETAIL", "BTN_HAI", "BTN_IIE", true);
                    }
                    // Dialog表示中
                    return;
                }
            }
        }

        // チュートリアル解説処理
        bool tutoAtcEnabled = false;
        bool tutoBackEnabled = false;
        // During the tutorial both flags start true, which blocks area taps and the mode switch
        // below; only at STEP_NEW_9000_10_TAP are area taps allowed again.
        if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
        {
            // Any of these three queued steps is started as soon as this page is running.
            if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7100_START ||
                Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_START ||
                Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_10_TAP)
            {
                Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
            }

            // Once the tutorial layout is no longer active, step 9000_START ends in place, while
            // step 7100_START ends and sends the player to the gacha page, skipping the rest of
            // the frame.
            if (!Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk())
            {
                if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_START)
                {
                    Singleton<TutorialManager>.Instance.TutorialStepEnd();
                }
                if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7100_START)
                {
                    Singleton<TutorialManager>.Instance.TutorialStepEnd();
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_GACHA_ROOT, false, false);
                    return;
                }
            }
            tutoAtcEnabled = true;
            tutoBackEnabled = true;
            if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_10_TAP)
            {
                tutoAtcEnabled = false;
            }
        }

        // A tap is handled only when a released object exists and m_TouchObjectReleaseEqualTriger
        // is set.
        if( (!tutoAtcEnabled) && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
        {
            // A release that ends a drag on either list is ignored, so scrolling never selects an
            // area.
            if (m_AreaListMoveChkNormal.m_DraggablePanelMoved || m_AreaListMoveChkLimited.m_DraggablePanelMoved)
                return;

            // Null entries are skipped rather than ending the search, unlike in the cull.
            for (int i = 0; i < m_AreaList.m_BufferSize; i++)
            {
                if (m_AreaList[i] == null || m_AreaList[i].m_AreaObject == null)
                {
                    continue;
                }
                if (m_AreaList[i].m_AreaObject == Input2DManager.Instance.m_TouchObjectRelease)
                {
                    // The selected area's id and its five amendment rates are stored in the static
                    // MainMenuParam for the mission select sequence requested next.
                    MainMenuParam.m_QuestSelectAreaID = m_AreaList[i].m_AreaMasterData.fix_id;
                    MainMenuParam.m_QuestSelectAreaAmendStamina = m_AreaList[i].m_QuestSelectAreaAmendStamina;
                    MainMenuParam.m_QuestSelectAreaAmendEXP = m_AreaList[i].m_QuestSelectAreaAmendEXP;
                    MainMenuParam.m_QuestSelectAreaAmendCoin = m_AreaList[i].m_QuestSelectAreaAmendCoin;
                    MainMenuParam.m_QuestSelectAreaAmendDrop = m_AreaList[i].m_QuestSelectAreaAmendDrop;
                    MainMenuParam.m_QuestSelectAreaAmendTicket = m_AreaList[i].m_QuestSelectAreaAmendTicket;

                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_MISSION, false, false);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);

                    // Tapping an area completes the tutorial tap step when that step is current.
                    if(Singleton<TutorialManager>.Instance != null)
                    {
                        if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_10_TAP)
                        {
                            Singleton<TutorialManager>.Instance.TutorialStepEnd();
                        }
                    }


                    return;
                }
            }
        }
        // The mode switch is ignored throughout the tutorial and when the switch object was not
        // found in Start.
        if ((!tutoBackEnabled) && m_LinkerObject[LINKER_TECHNICAL] != null)
        {
            if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
            {
                if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_TECHNICAL])
                {

                    // モードチェンジ
                    if (ResidentParam.m_AreaSelectTechnicalMode)
                    {
                        ResidentParam.m_AreaSelectTechnicalMode = false;
                        Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA, false, false);
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    }
                    else
                    {
                        ResidentParam.m_AreaSelectTechnicalMode = true;
                        Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA, false, false);
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    }

                    return;
                }
            }
        }

        // Reached only on frames where nothing above returned.
        UpdateAreaIconCull();
    }

    /// <summary>
    /// Shows or hides each button's two name labels by screen position, but only on frames where
    /// one of the lists is being dragged.
    /// </summary>
    public void UpdateAreaIconCull()
    {
        if ((!m_AreaListMoveChkNormal.m_DraggablePanelMoved) && (!m_AreaListMoveChkLimited.m_DraggablePanelMoved ))
            return;

        for (int i = 0; i < m_AreaList.m_BufferSize; i++)
        {
            if (m_AreaList[i] == null || m_AreaList[i].m_AreaObject == null)
            {
                // すべての要素を適用したら終了
                break;
            }

            // 先頭/末尾/xが±1.1以内は表示
            var checkLabelEnabled = false;
            // The first and last button of each list always keep their labels.
            if (m_AreaList[i].m_AreaObject == m_AreaObjectNormalFirst || m_AreaList[i].m_AreaObject == m_AreaObjectNormalLast ||
                m_AreaList[i].m_AreaObject == m_AreaObjectLimitedFirst || m_AreaList[i].m_AreaObject == m_AreaObjectLimitedLast )
            {
                checkLabelEnabled = true;
            }
            // Other buttons keep their labels only when their world x lies in (-1.1, 1.1]: x = 0.5
            // or x = 1.1 shows, x = -1.1 or x = 1.3 hides.
            if (m_AreaList[i].m_AreaObject.transform.position.x > -1.1f )
            {
                if (m_AreaList[i].m_AreaObject.transform.position.x <= 1.1f)
                {
                    checkLabelEnabled = true;
                }
            }

            UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(m_AreaList[i].m_AreaObject, "ElementLabel"), checkLabelEnabled);
            UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(m_AreaList[i].m_AreaObject, "ElementLabel2"), checkLabelEnabled);
        }
    }

    /// <summary>
    /// Called when the page is activated or deactivated. On deactivation only the base runs; on a
    /// back navigation only the under message and list title are refreshed and the buttons already
    /// built are kept; a fresh entry rebuilds both lists.
    /// </summary>
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);
        if (!bActive)
            return;

        MainMenuFixLayerLinker.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_AREA"));

        if (ResidentParam.m_AreaSelectTechnicalMode)
            UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "AreaListNormal", "ListTitle"), GameTextUtil.GetText("QUEST_SELECT_AREA_TECHNICAL"));
        else
            UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject, "AreaListNormal", "ListTitle"), GameTextUtil.GetText("QUEST_SELECT_AREA_NORMAL"));

        if (bBack)
            return;

        // Beginner boost data is reloaded on each fresh entry and decides which bonus branch each
        // button takes below.
        MainMenuParam.m_BeginnerBoost = MasterDataUtil.GetMasterDataBeginnerBoost();
        m_AreaListFocusSet = false;
        // ユニットの数が上限に達しているか
        if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null
            && Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list != null
            && Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length)
        {
            // Opens when unit_list holds more entries than total_unit; Update then blocks the page
            // until the player picks shop or party.
            m_UnitOverDialog = DialogManager.Open2B
            (
                "ERROR_UNIT_OVER_TITLE",
                "ERROR_UNIT_OVER_MSG",
                "ERROR_UNIT_OVER_BTN_SHOP",
                "ERROR_UNIT_OVER_BTN_UNIT",
                true
            );
        }

        // 古いボタンオブジェクトの参照を解除
        for (int i = 0; i < m_AreaList.m_BufferSize; i++)
        {
            if (m_AreaList[i].m_AreaObject != null)
            {
                // Buttons are unparented before destruction because Unity destroys objects only at
                // the end of the frame; once detached, they no longer count as grid children when
                // the new list is laid out.
                m_AreaList[i].m_AreaObject.transform.parent = null;
            }
            GameObject.DestroyObject(m_AreaList[i].m_AreaObject);
            m_AreaList[i].m_AreaObject = null;
            m_AreaList[i].m_AreaMasterData = null;
        }
        // The list is emptied and the first/last markers are reset, so the cull and the scroll
        // offset see only the new buttons.
        m_AreaList.Release();
        m_AreaObjectNormalFirst = null;
        m_AreaObjectNormalLast = null;
        m_AreaObjectLimitedFirst = null;
        m_AreaObjectLimitedLast = null;

        // Without area master data the page stays empty.
        if (Singleton<MasterDataManager>.Instance.m_MasterDataArea == null)
            return;

        // m_OriginObjSelectArea is the template cloned for every button; its local position and
        // scale are copied to each clone.
        if (Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectArea != null)
        {
            Vector3 objPos = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectArea.transform.localPosition;
            Vector3 objSca = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectArea.transform.localScale;
            Vector3 objRot = new Vector3(0, 0, 0);

            bool tutoFlag = false;
            if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
            {
                tutoFlag = true;
            }
            // Order matters: the type at index 0 fills the normal list's first/last markers and
            // every later type fills the limited ones, through the i == 0 test further down.
            int[] areaType = null;
            if (tutoFlag)
            {
                areaType = new int[] {1};       // イベントストーリー
            }
            else if (ResidentParam.m_AreaSelectTechnicalMode)
            {
                areaType = new int[] {5, 2};        // 上級1とイベント高難度
            }
            else
            {
                areaType = new int[] {1, 2};        //　ストーリーとイベント
            }

            for (int i = 0; i < areaType.Length; ++i)
            {

                GameObject parentList = null;

                int checkType = areaType[i];
                // Types 1, 4 and 5 go to the normal list and type 2 to the limited list, so in
                // technical mode type 5 takes the normal list.
                switch( checkType )
                {
                    case 1:
                        parentList = m_AreaListCurrentNormal;
                        break;
                    case 2:
                        parentList = m_AreaListCurrentLimited;
                        break;
                    case 4:
                        parentList = m_AreaListCurrentNormal;       // メインストーリー
                        break;
                    case 5:
                        parentList = m_AreaListCurrentNormal;       // 上級Ⅰ
                        break;
                }


                GameObject rootAreaGrid = UnityUtil.GetChildNode(parentList, "UIGrid");
                GameObject rootAreaDraggablePanel = UnityUtil.GetChildNode(parentList, "UIDraggablePanel");
                // A missing grid or panel aborts the rest of the build, including the other list
                // and the scroll offset.
                if (rootAreaGrid == null || rootAreaDraggablePanel == null)
                {
                    Debug.LogError("SelectFriend List Instance None!");
                    return;
                }

                // Element 0 of the area master table is skipped; the scan starts at index 1.
                for (uint ai = 1; ai < Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length; ai++)
                {
                    var area = Singleton<MasterDataManager>.Instance.m_MasterDataArea[ai];

                    if (area.type != checkType)
                        continue;

                    // Areas whose event is not active, or any area when there is no
                    // TimeEventManager, are left out.
                    if (Singleton<TimeEventManager>.Instance == null || !Singleton<TimeEventManager>.Instance.ChkEventActive(area.event_id))
                        continue;

                    // With a prerequisite area, every quest whose area_id equals pre_area must
                    // have its bit set in flag_quest_clear, keyed by the quest's fix_id. A single
                    // uncleared quest hides the area, while a prerequisite with no matching quests
                    // leaves it visible.
                    if (area.pre_area != 0)
                    {
                        // 前提AREAが未クリア
                        bool bAreaEnable = true;
                        for (int i2 = 0; i2 < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; ++i2)
                        {
                            if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i2] == null)
                            {
                                continue;
                            }

                            if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i2].area_id != area.pre_area)
                            {
                                continue;
                            }

                            if ( ! ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i2].fix_id) )
                            {
                                bAreaEnable = false;
                                break;
                            }
                        }
                        if (!bAreaEnable)
                        {
                            continue;
                        }
                    }

                    // CreateAreaParam supplies the amendment and guerrilla data; a null result
                    // drops the area.
                    AreaParam newArea = MainMenuUtil.CreateAreaParam(area.fix_id);
                    if (newArea == null)
                        continue;

                    // The clone is parented under the grid, so the grid's Reposition below lays it
                    // out with its siblings.
                    newArea.m_AreaObject = GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSelectArea) as GameObject;
                    newArea.m_AreaObject.transform.parent = rootAreaGrid.transform;
                    newArea.m_AreaObject.transform.localScale = objSca;
                    newArea.m_AreaObject.transform.localPosition = objPos;
                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementLabel"), area.area_name);
                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementLabel2"), area.area_name_eng);
                    UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementIcon"), Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasArea, area.res_map_icon);
                    UnityUtil.SetObjectEnabled(newArea.m_AreaObject, true);

                    // Exactly one progress marker survives: the new marker when the area is not
                    // cleared, the clear marker when it is.
                    if (!newArea.m_QuestSelectAreaCleard)
                    {
                        GameObject oldClearMarker = UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementProgressClear");
                        GameObject.DestroyObject(oldClearMarker);
                    }
                    else
                    {
                        GameObject oldClearMarker = UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementProgressNew");
                        GameObject.DestroyObject(oldClearMarker);
                    }

                    // ゲリラ
                    if (newArea.m_QuestSelectAreaGuerrillaBoss == null)
                    {
                        // Areas without a guerrilla boss lose the guerrilla marker.
                        GameObject guerillaButtonObj = UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementGuellirra");
                        GameObject.DestroyObject(guerillaButtonObj);
                    }

                    // 期間限定チェック
                    if (MainMenuParam.m_BeginnerBoost != null)
                    {
                        // isFree marks areas whose quest costs no stamina so the stamina boost
                        // line is left out; a missing quest is logged and treated as not free.
                        bool isFree = false;
                        if (area != null)
                        {
                            MasterDataQuest checkFreeQuest = MasterDataUtil.GetQuestParamFromAreaID(area.fix_id);
                            if (checkFreeQuest == null)
                            {
                                Debug.LogError("Quest Assign None ... " + area.area_name);
                            }
                            else
                            {
                                if (checkFreeQuest.quest_stamina <= 0)
                                {
                                    // Freeのエリア
                                    isFree = true;
                                }
                            }
                        }

                        MasterDataQuest questParam = MasterDataUtil.GetQuestParamFromAreaID(area.fix_id);
                        GameObject oldBonusObj0 = UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonus");
                        // The bonus and time labels get a CtrUILabelSwitch if they lack one; both
                        // use the same cycle of 10, so the k-th text of each is shown together.
                        CtrUILabelSwitch comp0 = oldBonusObj0.GetComponent<CtrUILabelSwitch>();
                        if (comp0 == null)
                        {
                            UnityUtil.AddComponent(oldBonusObj0, "CtrUILabelSwitch");
                            comp0 = oldBonusObj0.GetComponent<CtrUILabelSwitch>();
                        }
                        GameObject oldBonusObj1 = UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonusTime");
                        CtrUILabelSwitch comp1 = oldBonusObj1.GetComponent<CtrUILabelSwitch>();
                        if (comp1 == null)
                        {
                            UnityUtil.AddComponent(oldBonusObj1, "CtrUILabelSwitch");
                            comp1 = oldBonusObj1.GetComponent<CtrUILabelSwitch>();
                        }
                        comp0.m_LabelSwitchCycle = 10;
                        comp1.m_LabelSwitchCycle = 10;

                        // Each boost whose value differs from 100 adds a line, provided the quest
                        // actually yields that reward, and comp1 gets a blank at the same index so
                        // the two stay paired. Example: an EXP boost of 200 and a coin boost of
                        // 100 on a quest with clear_exp 50 add only the EXP line.
                        if (MainMenuParam.m_BeginnerBoost.boost_exp != 100 && questParam != null && questParam.clear_exp > 0)
                        {
                            comp0.AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_EXP_LABEL"), MasterDataUtil.GetBeginnerBoostDrawExp(ref MainMenuParam.m_BeginnerBoost)));
                            comp1.AddText(string.Empty);    // 位置合わせのためにダミー入れとく
                        }
                        if (MainMenuParam.m_BeginnerBoost.boost_money != 100 && questParam != null && questParam.clear_money > 0)
                        {
                            comp0.AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_GET_COIN_LABEL"), MasterDataUtil.GetBeginnerBoostDrawMoney(ref MainMenuParam.m_BeginnerBoost)));
                            comp1.AddText(string.Empty);    // 位置合わせのためにダミー入れとく
                        }
                        if (MainMenuParam.m_BeginnerBoost.boost_stamina_use != 100 && questParam != null && questParam.quest_stamina > 0 && !isFree)
                        {
                            comp0.AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_USE_STAMINA_LABEL"), MasterDataUtil.GetBeginnerBoostDrawStamina(ref MainMenuParam.m_BeginnerBoost)));
                            comp1.AddText(string.Empty);    // 位置合わせのためにダミー入れとく
                        }

                        // MessageFixUpdate is called only after all texts have been added; the
                        // bonus label is coloured yellow.
                        comp0.MessageFixUpdate();
                        comp0.SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
                        UnityUtil.SetObjectEnabled(oldBonusObj0, true);
                        comp1.MessageFixUpdate();
                        UnityUtil.SetObjectEnabled(oldBonusObj1, true);

                        // In this branch only drop and ticket amendments are listed; stamina, EXP
                        // and coin amendments add no line.
                        if (newArea.m_QuestSelectAreaAmendFlag)
                        {
                            // 補正あり
                            if (newArea.m_QuestSelectAreaAmendDrop != 100 || newArea.m_QuestSelectAreaAmendTicket != 100)
                            {
                                // ドロップアイテムorガチャチケット補正
                                for (int i2 = 0; i2 < newArea.m_AreaMasterDataAmendList.m_BufferSize; i2++)
                                {
                                    MasterDataAreaAmend checkAmendList = newArea.m_AreaMasterDataAmendList[i2];
                                    if (checkAmendList == null)
                                    {
                                        continue;
                                    }

                                    // The countdown is the amendment's timing_end minus
                                    // TimeManager's current time, formatted by
                                    // TimeUtil.GetCountDownMessage.
                                    DateTime amendLimitDateTime = TimeUtil.GetDateTime(checkAmendList.timing_end);
                                    DateTime now = Singleton<TimeManager>.Instance.m_TimeNow;
                                    TimeSpan diff = amendLimitDateTime - now;
                                    string diffStr = TimeUtil.GetCountDownMessage(diff);

                                    // The text uses the area-level rate from AreaParam, not this
                                    // entry's amend_value, which only decides whether a line
                                    // appears.
                                    if (checkAmendList.amend == 4 && checkAmendList.amend_value != 100)
                                    {
                                        // ドロップ率アップ
                                        comp0.AddText(MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_DROP", newArea.m_QuestSelectAreaAmendDrop));
                                        comp1.AddText(diffStr);
                                    }
                                    else if (checkAmendList.amend == 5 && checkAmendList.amend_value != 100)
                                    {
                                        // ガチャチケット率アップ
                                        comp0.AddText(MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_TICKET", newArea.m_QuestSelectAreaAmendTicket));
                                        comp1.AddText(diffStr);
                                    }
                                }
                            }
                            else
                            {
                                // With no drop or ticket amendment, the time label is destroyed.
                                GameObject.DestroyObject(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonusTime"));
                            }
                        }

                        // イベント内で開催されていればイベント終了時間を表示， 違えば非表示
                        MasterDataEvent dataEvent = MasterDataUtil.GetMasterDataEventFromID(area.event_id);
                        {
                            // When the area belongs to an event, comp1's texts, including the
                            // blank placeholders, are replaced by a single countdown to the
                            // event's end.
                            if (dataEvent != null)
                            {
                                DateTime amendLimitDateTime = TimeUtil.GetDateTime(dataEvent.timing_end);
                                DateTime now = Singleton<TimeManager>.Instance.m_TimeNow;
                                TimeSpan diff = amendLimitDateTime - now;
                                string diffStr = TimeUtil.GetCountDownMessage(diff);
                                if (comp1 == null)
                                {
                                    UnityUtil.AddComponent(oldBonusObj1, "CtrUILabelSwitch");
                                    comp1 = oldBonusObj1.GetComponent<CtrUILabelSwitch>();
                                }
                                comp1.m_LabelSwitchCycle = 10;
                                comp1.ClrText();
                                comp1.AddText(diffStr);
                                comp1.MessageFixUpdate();
                                UnityUtil.SetObjectEnabled(oldBonusObj1, true);
                            }
                        }

                        // The time label is removed when it ends up holding no text.
                        if (oldBonusObj1 != null)
                        {
                            if (comp1 == null || comp1.GetTextCt() <= 0)
                            {
                                GameObject.DestroyObject(oldBonusObj1);
                            }
                        }
                    }
                    else if (newArea.m_QuestSelectAreaAmendFlag)
                    {
                        // 期間限定
                        GameObject oldBonusObj0 = UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonus");
                        // Amendment without beginner boost: each valid amendment entry adds its
                        // message to comp0 and its own countdown to comp1, paired by index.
                        CtrUILabelSwitch comp0 = oldBonusObj0.GetComponent<CtrUILabelSwitch>();
                        if (comp0 == null)
                        {
                            UnityUtil.AddComponent(oldBonusObj0, "CtrUILabelSwitch");
                            comp0 = oldBonusObj0.GetComponent<CtrUILabelSwitch>();
                        }
                        GameObject oldBonusObj1 = UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonusTime");
                        CtrUILabelSwitch comp1 = oldBonusObj1.GetComponent<CtrUILabelSwitch>();
                        if (comp1 == null)
                        {
                            UnityUtil.AddComponent(oldBonusObj1, "CtrUILabelSwitch");
                            comp1 = oldBonusObj1.GetComponent<CtrUILabelSwitch>();
                        }
                        comp0.m_LabelSwitchCycle = 10;
                        comp1.m_LabelSwitchCycle = 10;

                        for (int i2 = 0; i2 < newArea.m_AreaMasterDataAmendList.m_BufferSize; i2++)
                        {
                            MasterDataAreaAmend checkAmendList = newArea.m_AreaMasterDataAmendList[i2];
                            if (checkAmendList == null)
                            {
                                continue;
                            }

                            DateTime amendLimitDateTime = TimeUtil.GetDateTime(checkAmendList.timing_end);
                            DateTime now = Singleton<TimeManager>.Instance.m_TimeNow;
                            TimeSpan diff = amendLimitDateTime - now;
                            string diffStr = TimeUtil.GetCountDownMessage(diff);

                            // An amend_value of 100 is treated as an error, as is an amend type
                            // outside 1 to 5; both log and hide the two bonus labels.
                            if (checkAmendList.amend_value == 100)
                            {
                                Debug.LogError("AreaAmend Error! - " + checkAmendList.amend);
                                UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonus"), false);
                                UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonusTime"), false);
                            }
                            else
                            {
                                string amendMsg = string.Empty;
                                // Amend types 1 to 5 map to stamina, EXP, coin, drop and ticket,
                                // each shown with the matching area-level rate. Example: amend 3
                                // with amend_value 150 adds the coin message built from
                                // m_QuestSelectAreaAmendCoin.
                                switch (checkAmendList.amend)
                                {
                                    case 1:
                                        amendMsg = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_STAMINA", newArea.m_QuestSelectAreaAmendStamina);
                                        break;
                                    case 2:
                                        amendMsg = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_EXP", newArea.m_QuestSelectAreaAmendEXP);
                                        break;
                                    case 3:
                                        amendMsg = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_MONEY", newArea.m_QuestSelectAreaAmendCoin);
                                        break;
                                    case 4:
                                        amendMsg = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_DROP", newArea.m_QuestSelectAreaAmendDrop);
                                        break;
                                    case 5:
                                        amendMsg = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_TICKET", newArea.m_QuestSelectAreaAmendTicket);
                                        break;
                                    default:
                                        // エラー
                                        break;
                                }

                                if (amendMsg != string.Empty)
                                {
                                    comp0.AddText(amendMsg);
                                    comp1.AddText(diffStr);
                                    // continue skips the error handling below.
                                    continue;
                                }
                                else
                                {
                                    Debug.LogError("AreaAmend Error! - " + checkAmendList.amend);
                                    UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonus"), false);
                                    UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonusTime"), false);
                                }
                            }
                        }
                        comp0.MessageFixUpdate();
                        comp0.SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
                        UnityUtil.SetObjectEnabled(oldBonusObj0, true);
                        comp1.MessageFixUpdate();
                        UnityUtil.SetObjectEnabled(oldBonusObj1, true);
                    }
                    else
                    {
                        // イベント内で開催されていればイベント終了時間を表示， 違えば非表示
                        MasterDataEvent dataEvent = MasterDataUtil.GetMasterDataEventFromID(area.event_id);
                        // With an event, the time label shows its countdown as plain text and the
                        // bonus label is removed; without one, both labels are removed.
                        if (dataEvent != null)
                        {
                            // 残り時間表示
                            DateTime amendLimitDateTime = TimeUtil.GetDateTime(dataEvent.timing_end);
                            DateTime now = Singleton<TimeManager>.Instance.m_TimeNow;
                            TimeSpan diff = amendLimitDateTime - now;
                            string diffStr = TimeUtil.GetCountDownMessage(diff);
                            GameObject bonusTimeObj = UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonusTime");
                            UnityUtil.SetUILabelValue(bonusTimeObj, diffStr);
                            UnityUtil.SetObjectEnabled(bonusTimeObj, true);
                            GameObject.DestroyObject(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonus"));
                        }
                        else
                        {
                            GameObject.DestroyObject(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonus"));
                            GameObject.DestroyObject(UnityUtil.GetChildNode(newArea.m_AreaObject, "ElementBonusTime"));
                        }
                    }

                    // UIDragPanelContents lets a drag that starts on the button scroll the panel
                    // behind it.
                    UnityUtil.AddComponent(newArea.m_AreaObject, "UIDragPanelContents");

                    newArea.m_AreaMasterData = area;
                    // i is the areaType index, so buttons of the first type set the normal markers
                    // and later types set the limited ones; first is set once, last is overwritten
                    // by every button.
                    if (i == 0)
                    {
                        if (m_AreaObjectNormalFirst == null)
                        {
                            m_AreaObjectNormalFirst = newArea.m_AreaObject;
                        }
                        m_AreaObjectNormalLast = newArea.m_AreaObject;
                    }
                    else
                    {
                        if (m_AreaObjectLimitedFirst == null)
                        {
                            m_AreaObjectLimitedFirst = newArea.m_AreaObject;
                        }
                        m_AreaObjectLimitedLast = newArea.m_AreaObject;
                    }

                    m_AreaList.Add(newArea);
                }
                
                // Lays out the grid's new children; Unity's object truth test also treats a
                // destroyed grid as absent.
                UIGrid grid = rootAreaGrid.GetComponent<UIGrid>();
                if (!!grid)
                {
                    grid.repositionNow = true;
                    grid.Reposition();
                }


                UnityUtil.SetDraggablePanelReset(rootAreaDraggablePanel);
                // Each list's panel is reset after layout, and 640 (320 * 2.0) is passed to the
                // auto lock.
                UnityUtil.SetDraggablePanelAutoLock(rootAreaDraggablePanel, rootAreaGrid, 320 * 2.0f);
            }

            if (m_AreaObjectNormalLast != null)
            {
                Vector3 offsetPos = new Vector3(220f, 0f, 0f);
                // If the normal list's last button lies beyond local x 400, the panel's reset
                // position is moved to that x minus 220 and reapplied; for example, a last button
                // at x = 880 gives 660.
                if (m_AreaObjectNormalLast.transform.localPosition.x > 400.0f)
                {
                    offsetPos = new Vector3(m_AreaObjectNormalLast.transform.localPosition.x - 220f, 0f, 0f);

                    var panel = m_AreaListMoveChkNormal.gameObject.GetComponent<UIDraggablePanel>();
                    if (panel != null)
                    {
                        panel.relativePositionOnReset.x = offsetPos.x;
                        panel.ResetPosition();
                    }
                }
            }
        }
        else
        {
            // Without the template no buttons are built.
            Debug.LogError("Origin SelectArea Instance None!");
        }
    }
}
