/*
 * Drives the party root page of the main menu: it shows the current party's four members, leader
 * skill and status totals, and routes taps to the formation, build-up, evolution, sale, unit list
 * and catalog pages. Start caches the child objects once, PageSwitchSetting rebuilds the labels
 * and icons each time the page becomes active, and Update polls Input2DManager each frame for taps
 * and long presses. Switching party only rewrites unit_party_current in UserDataAdmin and redraws
 * through SetupCurrentPartyParam. The change is sent to the server when the page is left, by
 * PartyAssignServerSend, which compares unit_party_current with the value saved on entry and keeps
 * its packet state across calls.
 */
using UnityEngine;

/// <summary>
/// Tutorial steps and the page switch system share state through the TutorialManager,
/// MainMenuManager and UserDataAdmin singletons, and the static MainMenuParam fields written here
/// are read by the pages this one opens.
/// </summary>
public class MainMenuSeqPartyRoot : MainMenuSeq
{
    /// <summary>
    /// Indices into m_LinkerObject; Start binds each to a child by name, and the name suffixes do
    /// not follow index order (LinkerObj010 fills LINKER_UNIT_SALE at index 3).
    /// </summary>
    private const int LINKER_PARTY_FORM = 0;
    private const int LINKER_MIX_BUILDUP = 1;
    private const int LINKER_MIX_EVOLUTION = 2;
    private const int LINKER_UNIT_SALE = 3;
    private const int LINKER_UNIT_LIST = 4;
    private const int LINKER_UNIT_CATALOG = 5;
    private const int LINKER_PARTY_NEXT = 6;
    private const int LINKER_PARTY_PREV = 7;
    private const int LINKER_PARTY_GROUP = 8;
    private const int LINKER_PARTY_GROUP_RATE = 9;
    private const int LINKER_MAX = 10;
    
    /// <summary>
    /// Indices into m_BeginnerLabelSwitch; the build-up and its time label both live under
    /// LinkerObj020, the evolve label under LinkerObj040.
    /// </summary>
    private const int LABEL_BUILDUP = 0;
    private const int LABEL_EVOLVE = 1;
    private const int LABEL_BUILDUP_TIME = 2;
    private const int LABEL_MAX = 3;
    
    /// <summary>
    /// Party index saved when the page is entered from a forward switch; PartyAssignServerSend
    /// sends nothing while unit_party_current still equals it.
    /// </summary>
    private int m_PartyAssignChangedPrev = 0;
    /// <summary>
    /// Id of the party-assign request in flight, with 0 meaning none; a non-zero value makes
    /// PartyAssignServerSend poll instead of sending again.
    /// </summary>
    private uint m_PartyAssignChangePacketID;
    
    /// <summary>
    /// Filled in Start and compared by reference against Input2DManager's released object to find
    /// which button was tapped.
    /// </summary>
    private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
    /// <summary>
    /// Five slots to match the five-entry party rows, but only 0 to 3 get objects; slot 4 stays
    /// null, so a long press can never resolve to it.
    /// </summary>
    private GameObject[] m_PartyObject = new GameObject[5];
    private MainMenuPartsCharaIcon[] m_PartyObjectParts = new MainMenuPartsCharaIcon[5];
    /// <summary>
    /// Entries stay null when their child object is absent, which is why every later use is
    /// null-checked.
    /// </summary>
    private CtrUILabelSwitch[] m_BeginnerLabelSwitch = new CtrUILabelSwitch[LABEL_MAX];
    
    public MainMenuSeqPartyRoot()
    {
    }
    
    /// <summary>
    /// Looks up child objects by name and caches them, so the rest of the class depends on these
    /// names matching the prefab.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Linker_Object
        m_LinkerObject[LINKER_PARTY_FORM]       = UnityUtil.GetChildNode(this.gameObject, "LinkerObj000");
        // Each child is found by name under this page's own object; a missing name leaves its slot
        // null, and that button then can never match a tap.
        m_LinkerObject[LINKER_UNIT_SALE]        = UnityUtil.GetChildNode(this.gameObject, "LinkerObj010");
        m_LinkerObject[LINKER_MIX_BUILDUP]      = UnityUtil.GetChildNode(this.gameObject, "LinkerObj020");
        m_LinkerObject[LINKER_UNIT_LIST]        = UnityUtil.GetChildNode(this.gameObject, "LinkerObj030");
        m_LinkerObject[LINKER_MIX_EVOLUTION]    = UnityUtil.GetChildNode(this.gameObject, "LinkerObj040");
        m_LinkerObject[LINKER_UNIT_CATALOG]     = UnityUtil.GetChildNode(this.gameObject, "LinkerObj050");
        
        m_LinkerObject[LINKER_PARTY_NEXT]       = UnityUtil.GetChildNode(this.gameObject, "PartySwitchR");
        m_LinkerObject[LINKER_PARTY_PREV]       = UnityUtil.GetChildNode(this.gameObject, "PartySwitchL");
        m_LinkerObject[LINKER_PARTY_GROUP]      = UnityUtil.GetChildNode(this.gameObject, "GroupNum");
        m_LinkerObject[LINKER_PARTY_GROUP_RATE] = UnityUtil.GetChildNode(this.gameObject, "PartyGroupNum");
        
        // Party_Object
        var oPartyGroup0 = UnityUtil.GetChildNode(this.gameObject, "PartyGroup0");
        // The four party slots are required children, because AddComponent is called on them below
        // with no null check.
        m_PartyObject[0] = UnityUtil.GetChildNode(oPartyGroup0, "PartyCharaLeader"); 
        m_PartyObject[1] = UnityUtil.GetChildNode(oPartyGroup0, "PartyChara1"); 
        m_PartyObject[2] = UnityUtil.GetChildNode(oPartyGroup0, "PartyChara2");
        m_PartyObject[3] = UnityUtil.GetChildNode(oPartyGroup0, "PartyChara3");
        m_PartyObject[4] = null;
        // The icon component is added at runtime, so the four slot objects do not need it in the
        // prefab.
        m_PartyObjectParts[0] = m_PartyObject[0].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[1] = m_PartyObject[1].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[2] = m_PartyObject[2].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[3] = m_PartyObject[3].AddComponent<MainMenuPartsCharaIcon>();
        m_PartyObjectParts[4] = null;
        // All four slots use the same SIZE_090 icon type, including the leader slot.
        m_PartyObjectParts[0].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_090;
        m_PartyObjectParts[1].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_090;
        m_PartyObjectParts[2].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_090;
        m_PartyObjectParts[3].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_090;

        // LinkerObj020 is looked up again here rather than read from m_LinkerObject, and the
        // result is reused for the time label further down.
        GameObject oLinkerObj020 = UnityUtil.GetChildNode(this.gameObject, "LinkerObj020");
        if(oLinkerObj020 != null)
        {
            GameObject oObjEvent = UnityUtil.GetChildNode(oLinkerObj020, "ObjEvent");
            if(oObjEvent != null)
            {
                m_BeginnerLabelSwitch[LABEL_BUILDUP] = oObjEvent.GetComponent<CtrUILabelSwitch>();
                if(m_BeginnerLabelSwitch[LABEL_BUILDUP] == null)
                {
                    // The component is added by type name and then fetched again, because this
                    // AddComponent call's return value is not used.
                    UnityUtil.AddComponent(oObjEvent, "CtrUILabelSwitch");
                    m_BeginnerLabelSwitch[LABEL_BUILDUP] = oObjEvent.GetComponent<CtrUILabelSwitch>();
                }

                // The cycle is set to LINKER_MAX, i.e. 10; the same value is given to all three
                // label switches.
                m_BeginnerLabelSwitch[LABEL_BUILDUP].m_LabelSwitchCycle = LINKER_MAX;
                m_BeginnerLabelSwitch[LABEL_BUILDUP].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
            }
        }
        
        GameObject oLinkerObj040 = UnityUtil.GetChildNode(this.gameObject, "LinkerObj040");
        if(oLinkerObj040 != null)
        {
            GameObject oObjBeginner = UnityUtil.GetChildNode(oLinkerObj040, "ObjBeginner");
            if(oObjBeginner != null)
            {
                m_BeginnerLabelSwitch[LABEL_EVOLVE] = oObjBeginner.GetComponent<CtrUILabelSwitch>();
                if(m_BeginnerLabelSwitch[LABEL_EVOLVE] == null)
                {
                    UnityUtil.AddComponent(oObjBeginner, "CtrUILabelSwitch");
                    m_BeginnerLabelSwitch[LABEL_EVOLVE] = oObjBeginner.GetComponent<CtrUILabelSwitch>();
                }

                m_BeginnerLabelSwitch[LABEL_EVOLVE].m_LabelSwitchCycle = LINKER_MAX;
                m_BeginnerLabelSwitch[LABEL_EVOLVE].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
            }
        }

        // The time label sits under the same LinkerObj020 as the build-up label, but it gets no
        // colour, so it keeps the component's default.
        if(oLinkerObj020 != null)
        {
            GameObject oObjEvent = UnityUtil.GetChildNode(oLinkerObj020, "ObjEventTime");
            if(oObjEvent != null)
            {
                m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME] = oObjEvent.GetComponent<CtrUILabelSwitch>();
                if(m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME] == null)
                {
                    UnityUtil.AddComponent(oObjEvent, "CtrUILabelSwitch");
                    m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME] = oObjEvent.GetComponent<CtrUILabelSwitch>();
                }

                m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME].m_LabelSwitchCycle = LINKER_MAX;
            }
        }

        return;
    }
    
    /* Update */
    public void Update()
    {
        // While PageSwitchUpdate reports false nothing below runs, so taps and long presses are
        // ignored during a page transition.
        if(PageSwitchUpdate() == false)
        {
            return;
        }
        
        // TUTORIAL
        bool bActiveLinkerButtonFormation  = false;
        bool bActiveLinkerButtonCrystalize = false;
        bool bActiveLinkerButtonEvolution  = false;
        bool bActiveLinkerButtonSale       = false;
        bool bActiveLinkerButtonUnitList   = false;
        bool bActiveLinkerButtonCatalog    = false;
        bool bActiveLinkerButtonModChg     = false;
        bool bActiveLongPress              = false;

        // Every check against TutorialManager first tests that it exists; without a manager the
        // page behaves as if the tutorial were finished.
        if(Singleton<TutorialManager>.Instance != null)
        {
            if(Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
            {
                // The tutorial step is started only when STEP_NEW_5000_START is the next step, so
                // each later frame just falls through.
                if(Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5000_START)
                {
                    Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
                }

                // The step is closed once its layout is no longer active, and only while it is the
                // working step, so it ends exactly once after the player dismisses it.
                if((Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() == false) &&
                   (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5000_START))
                {
                    Singleton<TutorialManager>.Instance.TutorialStepEnd();
                }

                // TUTORIAL
                bActiveLinkerButtonFormation  = true;
                bActiveLinkerButtonCrystalize = true;
                bActiveLinkerButtonEvolution  = true;
                bActiveLinkerButtonSale       = true;
                bActiveLinkerButtonUnitList   = true;
                bActiveLinkerButtonCatalog    = true;
                bActiveLinkerButtonModChg     = true;
                bActiveLongPress              = true;
            }
        }

        /* チュートリアル中は戻ることはしない */
        if((Singleton<TutorialManager>.Instance == null) ||
           (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true))
        {
            if(BackToTitleCommon() == true)
            {
                return;
            }
        }

        /* Input */
        /* OnClick */
        if((Input2DManager.Instance != null) &&
           (Input2DManager.Instance.m_TouchObjectRelease != null) &&
           (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
        {
            // The first matching button wins and returns at once, so a single release triggers one
            // page switch and one sound.
            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PARTY_FORM] && bActiveLinkerButtonFormation == false)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_PARTY_FORM2 );
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                return;
            }
            else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_MIX_BUILDUP] && bActiveLinkerButtonCrystalize == false)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_PARTY_BUILDUP2 );
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                return;
            }
            else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_MIX_EVOLUTION] && bActiveLinkerButtonEvolution == false)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_PARTY_EVOLVE2 );
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                return;
            }
            else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_UNIT_SALE] && bActiveLinkerButtonSale == false)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_PARTY_SALE2 );
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                return;
            }
            else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_UNIT_LIST] && bActiveLinkerButtonUnitList == false)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_PARTY_UNIT_LIST2 );
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                return;
            }
            else if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_UNIT_CATALOG] && bActiveLinkerButtonCatalog == false)
            {
                Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_PARTY_UNIT_CATALOG2 );
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                return;
            }

        }

        if((Input2DManager.Instance != null) &&
           (Input2DManager.Instance.m_TouchObjectRelease != null) &&
           (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
        {
            // Reaching here means the release did not hit any page link above, so only the party
            // arrows are left to check.
            if(bActiveLinkerButtonModChg == false)
            {
                // Direction of the party change: +1 for the right arrow, -1 for the left, 0 when
                // the release hit neither.
                int btnVaow = 0;

                if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PARTY_NEXT])
                {
                    btnVaow = 1;
                }
            
                if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PARTY_PREV])
                {
                    btnVaow = -1;
                }

                if(btnVaow != 0)
                {
                    int currparty = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
                    // The sum may fall outside the valid range; SetupCurrentPartyParam wraps it,
                    // so with ten parties 9 + 1 becomes 0 and 0 - 1 becomes 9.
                    SetupCurrentPartyParam(currparty + btnVaow);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                }
            }
        }

        /* 長押し */
        if(bActiveLongPress == false)
        {
            if((Input2DManager.Instance != null) &&
               (Input2DManager.Instance.m_LongPressObject != null))
            {
                int party_num = -1;

                // The held object is matched against slots 0 to 3 and the last match wins,
                // although distinct slot objects can match only one.
                if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[0])
                {
                    party_num = 0;
                }
                if (Input2DManager.Instance.m_LongPressObject != null && Input2DManager.Instance.m_LongPressObject == m_PartyObject[1])
                {
                    party_num = 1;
                }
                if (Input2DManager.Instance.m_LongPressObject != null && Input2DManager.Instance.m_LongPressObject == m_PartyObject[2])
                {
                    party_num = 2;
                }
                if (Input2DManager.Instance.m_LongPressObject != null && Input2DManager.Instance.m_LongPressObject == m_PartyObject[3])
                {
                    party_num = 3;
                }

                if(party_num != -1)
                {
                    // Reads the unit in that slot of the current party row; an empty slot is null
                    // and the long press is ignored.
                    ServerDataDefine.PacketStructUnit assign = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current][party_num];
                    if(assign != null)
                    {
                        // These statics are how the character detail page learns which unit to
                        // show, so all of them must be set before the switch request.
                        MainMenuParam.m_CharaDetailCharaLevel	= assign.level;
                        MainMenuParam.m_CharaDetailCharaID		= assign.id;
                        MainMenuParam.m_CharaDetailCharaExp     = assign.exp;
                        MainMenuParam.m_CharaDetailCharaAddPow  = assign.add_pow;
                        MainMenuParam.m_CharaDetailCharaAddHP   = assign.add_hp;
                        MainMenuParam.m_CharaDetailCharaLBSkillLV = assign.limitbreak_lv;

                        // リンクの情報に注意
                        var LinkUnit = CharaLinkUtil.GetLinkUnit(assign.link_unique_id);
                        // GetLinkUnit resolves the unit linked through link_unique_id; a null
                        // result means the unit has no link.
                        if(LinkUnit != null)
                        {
                            MainMenuParam.m_CharaDetailCharaLinkTYPE	= LinkUnit.link_info;
                            MainMenuParam.m_CharaDetailCharaLinkID		= LinkUnit.id;
                            MainMenuParam.m_CharaDetailCharaLinkLv      = LinkUnit.level;
                            MainMenuParam.m_CharaDetailCharaLinkAddPow	= LinkUnit.add_pow;
                            MainMenuParam.m_CharaDetailCharaLinkAddHP   = LinkUnit.add_hp;

                            if(LinkUnit.link_info == 2)
                            {
                                // ユニークの場合は直接手持ちから
                                MainMenuParam.m_CharaDetailCharaLinkPoint = assign.link_point;
                            }
                            else
                            {
                                MainMenuParam.m_CharaDetailCharaLinkPoint = LinkUnit.link_point;
                            }
                        }
                        else
                        {
                            // Every link field is reset to 0 so the detail page does not show link
                            // data left over from the previous unit it displayed.
                            MainMenuParam.m_CharaDetailCharaLinkTYPE	= 0;
                            MainMenuParam.m_CharaDetailCharaLinkID		= 0;
                            MainMenuParam.m_CharaDetailCharaLinkLv      = 0;
                            MainMenuParam.m_CharaDetailCharaLinkAddPow	= 0;
                            MainMenuParam.m_CharaDetailCharaLinkAddHP   = 0;
                            MainMenuParam.m_CharaDetailCharaLinkPoint   = 0;
                        }

                        // The request is queued with MainMenuManager, which in turn calls
                        // PageSwitchEventDisableAfter with SEQ_CHARA_DETAIL as the next page.
                        Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL );
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    }
                }
            }
        }
    }
    
    /* ページ切り替え　ディセーブル後 */
    public override bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)
    {
        // The base result is discarded; this override decides by itself whether the page switch
        // has to wait.
        base.PageSwitchEventDisableAfter(eNextMainMenuSeq);

        // Going to character details skips the server send, so a party switch made before that is
        // still pending and is compared with the unchanged m_PartyAssignChangedPrev when the page
        // is finally left.
        if(eNextMainMenuSeq == MAINMENU_SEQ.SEQ_CHARA_DETAIL)
        {
            return false;
        }

        // Returns true while the party-assign request is outstanding; PartyAssignServerSend keeps
        // its state between calls, so it is meant to be called again until it returns false.
        return PartyAssignServerSend();
    }

    /* ページ切り替え セットアップ */
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        // Everything below runs only when the page is being shown, never when it is being hidden.
        base.PageSwitchSetting(bActive, bBack);
        if(bActive == false)
        {
            return;
        }

        /* 下部メッセージ */
        MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_ROOT"));
        
        // The baseline is taken only on a forward entry; returning with bBack set keeps the
        // earlier value, so a change made before leaving to a sub-page is still detected.
        if(bBack == false)
        {
            m_PartyAssignChangedPrev = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
        }

        // ビギナーセット
        MainMenuParam.m_BeginnerBoost = MasterDataUtil.GetMasterDataBeginnerBoost();
        
        int nPartyCurrentNow = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
        // Redraws the party for the stored index, which also puts it back in range if it is out of
        // bounds.
        SetupCurrentPartyParam(nPartyCurrentNow);

        // All three labels are cleared first, because the code below only appends text and would
        // otherwise stack it on every visit.
        if(m_BeginnerLabelSwitch[LABEL_BUILDUP] != null)
        {
            m_BeginnerLabelSwitch[LABEL_BUILDUP].ClrText();
        }
        
        if(m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME] != null)
        {
            m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME].ClrText();
        }
        
        if(m_BeginnerLabelSwitch[LABEL_EVOLVE] != null)
        {
            m_BeginnerLabelSwitch[LABEL_EVOLVE].ClrText();
        }
        
        if(MainMenuParam.m_BeginnerBoost != null)
        {
            // A boost value other than 100 is taken as an active coin boost; exactly 100 adds no
            // text.
            if(MainMenuParam.m_BeginnerBoost.boost_build_money != 100)
            {
                if(m_BeginnerLabelSwitch[LABEL_BUILDUP] != null)
                {
                    m_BeginnerLabelSwitch[LABEL_BUILDUP].AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_USE_COIN_LABEL"), MasterDataUtil.GetBeginnerBoostDrawBuildMoney(ref MainMenuParam.m_BeginnerBoost)));

                    m_BeginnerLabelSwitch[LABEL_BUILDUP].MessageFixUpdate();
                }

                if(m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME] != null)
                {
                    // The time label gets a single space while a coin boost is active, so it holds
                    // an entry even when no event adds a countdown.
                    m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME].AddText(" ");
                    
                    m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME].MessageFixUpdate();
                }
            }
            
            // The evolve label can gather up to two texts, stamina first and then coin, depending
            // on which boost values differ from 100.
            if(m_BeginnerLabelSwitch[LABEL_EVOLVE] != null)
            {
                if(MainMenuParam.m_BeginnerBoost.boost_stamina_use != 100)
                {
                    m_BeginnerLabelSwitch[LABEL_EVOLVE].AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_USE_STAMINA_LABEL"), MasterDataUtil.GetBeginnerBoostDrawStamina(ref MainMenuParam.m_BeginnerBoost)));
                }

                if(MainMenuParam.m_BeginnerBoost.boost_build_money != 100)
                {
                    m_BeginnerLabelSwitch[LABEL_EVOLVE].AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_USE_COIN_LABEL"), MasterDataUtil.GetBeginnerBoostDrawBuildMoney(ref MainMenuParam.m_BeginnerBoost)));
                }

                // MessageFixUpdate runs even when neither text was added, which applies the
                // cleared state to the label.
                m_BeginnerLabelSwitch[LABEL_EVOLVE].MessageFixUpdate();
            }
        }

        // Both event values are reset on each visit; only SLV is set again below, so FP is always
        // 0 after this method.
        MainMenuParam.m_BlendBuildEventSLV = 0;
        MainMenuParam.m_BlendBuildEventFP  = 0;

        MasterDataEvent MDE = null;
        // The IDs are tried from highest to lowest and the first one found is kept; if 111300 and
        // 111100 both resolve, 111300 is used and the label shows a rate of 2.5.
        if(MDE == null) { MDE = MasterDataUtil.GetMasterDataEventFromID(111700); }
        if(MDE == null) { MDE = MasterDataUtil.GetMasterDataEventFromID(111600); }
        if(MDE == null) { MDE = MasterDataUtil.GetMasterDataEventFromID(111500); }
        if(MDE == null) { MDE = MasterDataUtil.GetMasterDataEventFromID(111400); }
        if(MDE == null) { MDE = MasterDataUtil.GetMasterDataEventFromID(111300); }
        if(MDE == null) { MDE = MasterDataUtil.GetMasterDataEventFromID(111200); }
        if(MDE == null) { MDE = MasterDataUtil.GetMasterDataEventFromID(111100); }

        // During the tutorial any found event is dropped, so no event rate or countdown is shown
        // and m_BlendBuildEventSLV stays 0.
        if((Singleton<TutorialManager>.Instance != null) &&
           (Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)){ MDE = null; }


        if(MDE != null)
        {
            // The chosen event id itself is stored as the SLV value, which the build-up page reads
            // through MainMenuParam.
            MainMenuParam.m_BlendBuildEventSLV = MDE.event_id;

            System.DateTime dt_End     = TimeUtil.GetDateTime(MDE.timing_end);
            // The time left is the event's end time minus TimeManager's current time, and it is
            // turned into countdown text for the time label.
            System.TimeSpan dt_ts      = dt_End - Singleton<TimeManager>.Instance.m_TimeNow;
            
            string sTimeLimit = TimeUtil.GetCountDownMessage(dt_ts);
            string sEventMsg = string.Empty;

            switch(MDE.event_id)
            {
                case 111100: sEventMsg = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "1.5"); break; // x1.5
                case 111200: sEventMsg = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "2");   break; // x2
                case 111300: sEventMsg = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "2.5"); break; // x2.5
                case 111400: sEventMsg = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "3");   break; // x3
                case 111500: sEventMsg = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "4");   break; // x4
                case 111600: sEventMsg = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "5");   break; // x5
                case 111700: sEventMsg = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "10");  break; // x10
            }
            
            // The event text is appended after any boost text added above, so the build-up label
            // can hold several entries.
            if(m_BeginnerLabelSwitch[LABEL_BUILDUP] != null)
            {
                m_BeginnerLabelSwitch[LABEL_BUILDUP].AddText(sEventMsg);
                m_BeginnerLabelSwitch[LABEL_BUILDUP].MessageFixUpdate();
            }
            if(m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME] != null)
            {
                m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME].AddText(sTimeLimit);
                m_BeginnerLabelSwitch[LABEL_BUILDUP_TIME].MessageFixUpdate();
            }
        }
    }

    /// <summary>
    /// Sets the selected party, writes the change into UserDataAdmin's player data, and redraws the
    /// group badge, member icons, leader skill and status totals for it.
    /// </summary>
    private void SetupCurrentPartyParam(int nPartyNum)
    {
        // The wrap handles any value past either end, not only one step: any index at or above
        // Length becomes 0, and any negative index becomes Length - 1.
        if(nPartyNum >= Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length)
		{
			nPartyNum = 0;
		}
		if(nPartyNum < 0)
		{
			nPartyNum = Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length - 1;
		}
        
        // The new index is written straight into the player data; the server learns of it only
        // through PartyAssignServerSend.
        Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current = nPartyNum;
        switch(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current)
        {
            case 0: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_1at"); break;
            case 1: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_2nd"); break;
            case 2: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_3rd"); break;
            case 3: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_4th"); break;
            case 4: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_5th"); break;
            case 5: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_6th"); break;
            case 6: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_7th"); break;
            case 7: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_8th"); break;
            case 8: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_9th"); break;
            case 9: UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_10th"); break;
            // An index above 9 still shows the first badge and logs an error; the badge list
            // covers at most ten parties.
            default:
                UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_PARTY_GROUP], "party_1at");
                Debug.LogError( "PartyNum Error! - " + Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current );
                break;
        }
        
        // Shows the 1-based position and the party count, e.g. index 2 of 10 parties passes 3 and
        // 10 to the PARTY_NUM_RATE format.
        UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_GROUP_RATE], string.Format(GameTextUtil.GetText("PARTY_NUM_RATE"), (nPartyNum + 1), Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length));
        
        GameObject oWindowLeaderSkill = UnityUtil.GetChildNode(this.gameObject, "WindowLeaderSkill");
        GameObject oWindowStatus = UnityUtil.GetChildNode(this.gameObject, "WindowStatus");
        // The array has five entries to match the party row, but entry 4 is never filled, so
        // PartySetupMenu sees at most four units.
        CharaOnce[] PartyAssign = new CharaOnce[5];
        CharaParty PartyData = new CharaParty();
        int party = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;

        for(int i = 0; i < 5; ++i)
        {
            // Each party row is indexed up to 4, so it must hold at least five entries even though
            // the last one is ignored.
            if(Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[party][i] == null) {continue;}
            if(i == 4) { continue; }
            PartyAssign[i] = new CharaOnce();
            PartyAssign[i].CharaSetupFromID(Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[party][i].id, (int)Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[party][i].level, (int)Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[party][i].limitbreak_lv, (int)Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[party][i].add_pow, (int)Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[party][i].add_hp, Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[party][i].link_unique_id, Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[party][i].link_point);
        }
        // PartySetupMenu totals cost, HP and attack for the filled entries; empty entries are null
        // in the array it receives.
        PartyData.PartySetupMenu(PartyAssign);
                
        for(int i = 0; i < PartyAssign.Length; ++i)
        {
            if(i == 4){continue;}

            MasterDataParamChara DataParamChara = null;
            if(PartyAssign[i] != null) { DataParamChara = PartyAssign[i].m_CharaMasterDataParam;}

            if(PartyAssign[i] != null)
            {
                // The value passed as add is the sum of the pow and HP bonuses, e.g. +3 pow and +2
                // HP give 5.
                uint add   = (uint)PartyAssign[i].m_CharaPlusPow + (uint)PartyAssign[i].m_CharaPlusHP;
                uint level = (uint)PartyAssign[i].m_CharaLevel;

                m_PartyObjectParts[i].SetObjectIconAndLevel(DataParamChara, level, add);
            }
            else
            {
                // An empty slot has its icon and level cleared, so no unit from a previously shown
                // party stays visible.
                m_PartyObjectParts[i].SetObjectIcon(null);
                m_PartyObjectParts[i].DelObjectLevel();
            }
            
            // Only slot 0 drives the leader skill window, and only when it holds a unit.
            if(i == 0 && DataParamChara != null)
            {
                // リーダースキル
                MasterDataSkillLeader MDS = MasterDataUtil.GetLeaderSkillParamFromID(DataParamChara.skill_leader);
                
                if(MDS != null)
                {
                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowLeaderSkill, "LeaderSkillName"), MDS.name);
                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowLeaderSkill, "LeaderSkillDetail"), MDS.detail);
                }
                else
                {
                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowLeaderSkill, "LeaderSkillName"), " ");
                    UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowLeaderSkill, "LeaderSkillDetail"), " ");
                }
            }
        }
        
        uint total_party = 0;
		// The null checks make total_party fall back to 0, which turns the cost red whenever the
		// party has any cost at all.
		if(Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
		{
			total_party = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_party;
		}

        // Cost is shown as used over available, e.g. 120 / 100.
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowStatus, "ValueCost"), PartyData.m_PartyTotalCost + " / " + total_party);
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowStatus, "ValueHP"), PartyData.m_PartyTotalHPMax);
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowStatus, "ValueElemFire"), PartyData.m_PartyTotalAtk[2]);  // FIRE
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowStatus, "ValueElemWater"), PartyData.m_PartyTotalAtk[3]); // WATER
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowStatus, "ValueElemWind"), PartyData.m_PartyTotalAtk[6]);  // WIND
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowStatus, "ValueElemLight"), PartyData.m_PartyTotalAtk[4]); // LIGHT
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowStatus, "ValueElemDark"), PartyData.m_PartyTotalAtk[5]);  // DARK
        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(oWindowStatus, "ValueElemNaught"), PartyData.m_PartyTotalAtk[1]);// NONE

        // The cost turns red only when the party's total cost is above total_party; equal values,
        // such as 100 / 100, stay white.
        if(total_party >= PartyData.m_PartyTotalCost)
        {
            UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(oWindowStatus, "ValueCost"), Color.white);
        }
        else
        {
            UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(oWindowStatus, "ValueCost"), Color.red);
        }
    }

    /* 編成変更通信関連 */
    public bool PartyAssignServerSend()
    {
        // Works as a small state machine across calls: with no request in flight it sends or
        // reports nothing to do, and with one in flight it polls until the reply can be handled.
        if(m_PartyAssignChangePacketID == 0)
        {
            // Nothing is sent when the party is the same as on entry, e.g. switching from 0 to 1
            // and back to 0 sends nothing.
            if(m_PartyAssignChangedPrev == Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current)
            {
                return false;
            }
            
            // The whole assignment and the current index are sent together; a true return tells
            // the caller to call again.
            m_PartyAssignChangePacketID = ServerDataUtilSend.SendPacketAPI_UnitPartyAssign(Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_assign,
                                                                                             Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current);
            return true;
        }
        else
        {
            // True is returned until the packet completes, which keeps the page switch waiting.
            if(ServerDataUtilSend.CheckPacketFinish(m_PartyAssignChangePacketID) == false)
            {
                return true;
            }
            
            PacketDataResult PR = ServerDataUtilSend.GetPacketResult(m_PartyAssignChangePacketID);
            // A missing result and a non-success code are both handled as failure, with an error
            // sound and a one-button dialog.
            if(PR == null ||
               PR.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
            {
                Debug.LogError("ServerPacketError!");
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
                if(PR != null)
                {
                    string DialogTitle = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
                    string DialogText  = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"), (int)PR.m_PacketCode);
                    DialogManager.Open1B_Direct(DialogTitle, DialogText, "BTN_HAI", true, true);
                }
                else
                {
                    string DialogTitle = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
                    // With no result there is no packet code to report, so the fixed number 65520
                    // is shown in its place.
                    string DialogText  = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"), 65520);
                    DialogManager.Open1B_Direct(DialogTitle, DialogText, "BTN_HAI", true, true);
                }

                // After a failure the state is reset and the baseline moved to the current index,
                // so the next call returns false and the page switch goes on without sending
                // again.
                m_PartyAssignChangePacketID = 0;
                m_PartyAssignChangedPrev = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
                return false;
            }
            else
            {
                // 成功時は、次のページに行くのでプレイヤー情報を必ずここで更新！
                if(ServerDataParam.m_RecvPacketUnitPartyAssign != null &&
                   ServerDataParam.m_RecvPacketUnitPartyAssign.result != null &&
                   ServerDataParam.m_RecvPacketUnitPartyAssign.result.player != null)
                {
                    // On success the player data from the server replaces the local copy, and
                    // ConvertPartyAssing is then called on the updated data.
                    Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUnitPartyAssign.result.player;
                    Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
                    // The received packet is cleared so the same reply is not applied a second
                    // time.
                    ServerDataParam.m_RecvPacketUnitPartyAssign = null;
                }
            }

            // Both the success path and a completed reply without player data end here, leaving no
            // request in flight and a baseline equal to the current party.
            m_PartyAssignChangePacketID = 0;
            m_PartyAssignChangedPrev = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
            return false;
        }
    }
}
