/*
 * Handles one frame of input for the unit build-up screen and turns it into a state change, then
 * reports whether the input was consumed. UpdateWindowWideUse checks in a fixed order: build
 * confirmation, sort and filter buttons, the move to the friend slot, clearing, long-press detail
 * view, removing material, and slot switching, with back-to-title last. Slot selection runs
 * through SelectAssignArea, where index 0 is the base unit, 1 to 6 map to
 * m_EvolWorkUnitParts[index - 1] and 7 is the friend. SelectAssignArea stores the index in
 * m_EvolWorkAccessParts, switches the visible window and rebuilds the icons, status and buttons
 * that depend on the chosen slots.
 */
using UnityEngine;
using System;
using ServerDataDefine;


public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq
{
    /// <summary>
    /// Returns true as soon as one branch acts on this frame's input, and false if nothing matched.
    /// Each branch returns right after it acts, so one touch release triggers at most one action,
    /// and earlier branches take priority over later ones.
    /// </summary>
    bool UpdateWindowWideUse()
    {
        // While either blend-build dialog is open, all input here is ignored. The buttons behind
        // the dialog then cannot change the selection while the dialog owns the screen.
        if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_BLEND_BUILD_BASE)
            || Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_BLEND_BUILD_FRIEND))
        {
            return false;
        }

        // The tap-button actions below run only when a release object is present and the
        // equal-trigger flag is set. The long-press and slot branches further down run outside
        // this block.
        if (Input2DManager.Instance.m_TouchObjectRelease != null
            && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
        {
            // 実行.
            if ((!m_ButtonClipExec) && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_BLEND_ON])
            {
                // These accumulate the warnings for a base unit whose stats are already capped.
                // msgDetailLimitBreak joins its items with "/", msgDetailSub holds the
                // friend-point warning, and nParamMaxCount counts how many warnings apply.
                string msgDetailLimitBreak = string.Empty;
                string msgDetailSub = string.Empty;
                int nParamMaxCount = 0;

                if ( m_EvolWorkUnitBase != null )
                {
                    // The skill counts as capped when the unit's limit-break level has reached the
                    // level_max of the limit-break skill master record. When no master record is
                    // found, this check is skipped.
                    MasterDataSkillLimitBreak lbParam = MasterDataUtil.GetLimitBreakSkillParamFromID(m_EvolWorkUnitBase.m_UnitMasterData.skill_limitbreak);
                    if(lbParam != null &&
                       lbParam.level_max <= m_EvolWorkUnitBase.m_UnitStruct.limitbreak_lv)
                    {
                        msgDetailLimitBreak += GameTextUtil.GetText("UNIT_BUILD_ALERT_DETAIL_SKILLLV");
                        nParamMaxCount++;
                    }

                    // Each further capped stat adds its text and a "/" separator, but only once
                    // something is already in the string. For example, capped level and capped HP
                    // give "LV/HP" with no leading or trailing slash.
                    if ( m_EvolWorkUnitBase.m_UnitStruct.level >= m_EvolWorkUnitBase.m_UnitMasterData.level_max )
                    {
                        if( msgDetailLimitBreak != string.Empty )
                        {
                            msgDetailLimitBreak += "/";
                        }
                        msgDetailLimitBreak += GameTextUtil.GetText("UNIT_BUILD_ALERT_DETAIL_LV");
                        nParamMaxCount++;
                    }

                    // HP and attack bonuses count as capped at 99 or above.
                    if( m_EvolWorkUnitBase.m_UnitStruct.add_hp >= 99 )
                    {
                        if (msgDetailLimitBreak != string.Empty)
                        {
                            msgDetailLimitBreak += "/";
                        }
                        msgDetailLimitBreak += GameTextUtil.GetText("UNIT_BUILD_ALERT_DETAIL_HP");
                        nParamMaxCount++;
                    }

                    if( m_EvolWorkUnitBase.m_UnitStruct.add_pow >= 99 )
                    {
                        if (msgDetailLimitBreak != string.Empty)
                        {
                            msgDetailLimitBreak += "/";
                        }
                        msgDetailLimitBreak += GameTextUtil.GetText("UNIT_BUILD_ALERT_DETAIL_ATK");
                        nParamMaxCount++;
                    }

                    // The friend points that the chosen friend would grant are passed as the only
                    // non-zero argument, so a result of PRM_LIMIT_ERR_FP flags friend points
                    // alone. That warning goes into msgDetailSub rather than into the slash-joined
                    // list.
                    uint fp = MainMenuUtil.GetSelectFriendPoint(m_EvolWorkFriend.m_FriendStruct, MainMenuParam.m_BlendBuildEventFP);
                    PRM_LIMIT_ERROR_TYPE prmErr = MainMenuUtil.ChkPrmLimit(0, 0, fp, 0);
                    if( prmErr == PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_FP)
                    {
                        msgDetailSub += GameTextUtil.GetText("UNIT_BUILD_ALERT_DETAIL_FP");
                        nParamMaxCount++;
                    }
                    
                    // When any warning applies, a yes/no confirmation opens in place of the build,
                    // and the method returns without setting m_BlendExec.
                    if ( nParamMaxCount > 0 )
                    {
                        if(msgDetailLimitBreak != string.Empty)
                        {
                            // The slash-joined stat list is wrapped in the detail template. A line
                            // break separates it from the friend-point text only when both parts
                            // are present.
                            msgDetailLimitBreak = string.Format(GameTextUtil.GetText("UNIT_BUILD_ALERT_DETAI"), msgDetailLimitBreak);
                            if( msgDetailSub != string.Empty )
                            {
                                msgDetailLimitBreak += "\n";
                            }
                        }

                        // The detail text is the stat block, then the friend-point text, then a
                        // blank line, then the closing message. For example, one capped stat with
                        // no FP warning gives "template(LV)\n\n" followed by the message.
                        string msgDetail = msgDetailLimitBreak + msgDetailSub + "\n";
                        if( nParamMaxCount < 6 )
                        {
                            msgDetail += "\n";
                        }


                        msgDetail += GameTextUtil.GetText("UNIT_BUILD_ALERT_DETAIL_MESSAGE");
                        string msgTitle = GameTextUtil.GetText("UNIT_BUILD_ALERT");

                        // The dialog handle is stored in m_BlendChkDialogParamMax. This call does
                        // not act on the dialog's answer.
                        m_BlendChkDialogParamMax = DialogManager.Open2B2_Direct(msgTitle, msgDetail, "BTN_HAI", "BTN_IIE", true, true);
                
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);

                        return true;
                    }
                }

                // This runs only when no stat warning was raised. The cap check comes first, so a
                // base unit with capped stats and a friend in state 4 shows only the cap dialog.
                if ( m_EvolWorkFriend != null )
                {
                    // A friend whose friend_state is 4 opens a separate yes/no dialog, whose
                    // handle is kept in m_BlendChkDialogPremium. The build is not flagged in this
                    // case.
                    if (m_EvolWorkFriend.m_FriendStruct.friend_state == 4)
                    {
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);

                        m_BlendChkDialogPremium = DialogManager.Open2B("UNIT_BUILD_PREMIUM_TITLE", "UNIT_BUILD_PREMIUM_DETAIL", "BTN_HAI", "BTN_IIE", true, true);

                        return true;
                    }
                }

                // When neither dialog was needed, setting m_BlendExec is the only step taken to
                // start the build from here.
                m_BlendExec = true;

                // If the tutorial is waiting at the fixed build-friend step, that step is
                // completed by this tap.
                if ((Singleton<TutorialManager>.Instance != null) &&
                    (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5150_00_BUILD_FRIEND_FIX))
                {
                    Singleton<TutorialManager>.Instance.TutorialStepEnd();
                }

                return true;
            }

            // フィルタリング.
            if ((!m_ButtonClipSort) && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT])
            {
                // The unit sort dialog offers these 11 entries in this order. GetSelectNowSortType
                // then matches the saved build-unit sort type against this array, so the array
                // must be filled before that call.
                MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[11];
                MainMenuParam.m_DialogSelectSortType[0]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER;
                MainMenuParam.m_DialogSelectSortType[1]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT;
                MainMenuParam.m_DialogSelectSortType[2]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND;
                MainMenuParam.m_DialogSelectSortType[3]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK;
                MainMenuParam.m_DialogSelectSortType[4]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP;
                MainMenuParam.m_DialogSelectSortType[5]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_PLUS;
                MainMenuParam.m_DialogSelectSortType[6]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ID;
                MainMenuParam.m_DialogSelectSortType[7]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_GET;
                MainMenuParam.m_DialogSelectSortType[8]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE;
                MainMenuParam.m_DialogSelectSortType[9]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL;
                MainMenuParam.m_DialogSelectSortType[10] = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE;

                // The saved sort type comes from the unit-list save slot. The friend button below
                // uses the friend slot instead.
                MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType(MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildUnit());
                MainMenuParam.m_IsDialog = true;
                Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
                SoundUtil.PlaySE(SEID.SE_MENU_OK);

                // This flag records that the sort dialog was opened for the unit list, so that
                // both buttons can share one dialog id.
                m_SortFriendSelect = false;

                return true;
            }
            
            // The friend sort list also has 11 entries, but it replaces plus, ID, get and the
            // unit's favourite order with default, favourite, login time and rank.
            if ((!m_ButtonClipSort) && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_SORT_FRIEND])
            {
                MainMenuParam.m_DialogSelectSortType = new MAINMENU_SORT_SEQ[11];
                MainMenuParam.m_DialogSelectSortType[0]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER;
                MainMenuParam.m_DialogSelectSortType[1]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_DEFAULT;
                MainMenuParam.m_DialogSelectSortType[2]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE;
                MainMenuParam.m_DialogSelectSortType[3]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LOGIN_TIME;
                MainMenuParam.m_DialogSelectSortType[4]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RANK;
                MainMenuParam.m_DialogSelectSortType[5]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT;
                MainMenuParam.m_DialogSelectSortType[6]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND;
                MainMenuParam.m_DialogSelectSortType[7]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK;
                MainMenuParam.m_DialogSelectSortType[8]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP;
                MainMenuParam.m_DialogSelectSortType[9]  = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL;
                MainMenuParam.m_DialogSelectSortType[10] = MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE;

                // The current selection is resolved from the saved friend sort type.
                MainMenuParam.m_DialogNowSortType = MainMenuUtil.GetSelectNowSortType(MainMenuParam.m_DialogSelectSortType, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildFriend());

                m_SortFriendSelect = true;

                MainMenuParam.m_IsDialog = true;
                // m_DialogEnterSortType is set from the unit list's sort type here, while the unit
                // sort branch does not set it.
                MainMenuParam.m_DialogEnterSortType = m_SortListUnitSortType;
                Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_SORT_UNIT_AREA);
                SoundUtil.PlaySE(SEID.SE_MENU_OK);

                return true;
            }

            // クイック絞り込み.
            if((!m_ButtonClipSort) &&
               Singleton<TutorialManager>.Instance.TutorialChkAllFinish() &&
                m_WindowNow != WINDOW_FRIEND)
            {
                // Quick filter icons for the unit list are active only once every tutorial is
                // finished and the friend window is not showing. Tapping an icon toggles it
                // through SwitchFilterIcon, which updates the whole m_FilterInfoList array by
                // reference.
                for (int i = 0; i < m_FilterInfoList.Length; i++)
                {
                    if (Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoList[i].m_Obj)
                    {
                        MainMenuUtil.SwitchFilterIcon(m_FilterInfoList[i].m_ObjNo ,ref m_FilterInfoList, false);

                        // An icon whose m_ObjNo is -1 recomputes the sort type through
                        // SortTypeChange. Any other icon goes through SortTypeChangeFilter, and
                        // both start from the saved unit sort type.
                        if( m_FilterInfoList[i].m_ObjNo == -1)
                        {
                            m_SortListUnitSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildUnit());
                        }
                        else
                        {
                            m_SortListUnitSortType = SortTypeChangeFilter(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildUnit());
                        }
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);

                        return true;
                    }
                }
            }
            else
            {
                // The else branch also runs in the unit window when sorting is clipped or
                // tutorials are unfinished. The clip is therefore checked again per icon, and the
                // friend icons are matched against the release object.
                for (int i = 0; i < m_FilterInfoListFriend.Length; i++)
                {
                    if ((!m_ButtonClipSort) && Input2DManager.Instance.m_TouchObjectRelease == m_FilterInfoListFriend[i].m_Obj)
                    {
                        MainMenuUtil.SwitchFilterIcon(m_FilterInfoListFriend[i].m_ObjNo, ref m_FilterInfoListFriend, true);

                        if (m_FilterInfoListFriend[i].m_ObjNo == -1)
                        {
                            m_SortListFriendSortType = SortTypeChangeFriend(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildFriend(), m_PremiumListActive);
                        }
                        else
                        {
                            m_SortListFriendSortType = SortTypeChangeFilterFriend(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildFriend(), m_PremiumListActive);
                        }
                        SoundUtil.PlaySE(SEID.SE_MENU_OK);

                        return true;
                    }
                }
            }

            // フレンド合成へ進む
            if ((!m_ButtonClipGoFriend) && m_EvolWorkUnitBase != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_FRIEND])
            {
                // This moves to the friend slot only when a base unit is chosen. It also completes
                // the tutorial's "go to friend" step when that step is pending.
                SelectAssignArea(7);
                SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
                if ((Singleton<TutorialManager>.Instance != null) &&
                    (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5130_10_BUILD_GO_FRIEND_TAP))
                {
                    Singleton<TutorialManager>.Instance.TutorialStepEnd();
                }


                return true;
            }

            // 素材を解除.
            if (!m_ButtonClipPartsClear)
            {
                // Clearing drops the base unit, all six material slots and the friend. It then
                // reselects the base slot, so the base window is rebuilt with nothing assigned.
                if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_CLEAR])
                {
                    m_EvolWorkUnitBase = null;
                    m_EvolWorkUnitParts[0] = null;
                    m_EvolWorkUnitParts[1] = null;
                    m_EvolWorkUnitParts[2] = null;
                    m_EvolWorkUnitParts[3] = null;
                    m_EvolWorkUnitParts[4] = null;
                    m_EvolWorkUnitParts[5] = null;
                    m_EvolWorkFriend = null;
                    SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);

                    SelectAssignArea(0);

                    // The owned-unit label is rebuilt from the unit list's buffer size. When that
                    // size exceeds the player's total_unit limit, the count is wrapped in the
                    // label's red colour markup.
                    uint m_UnitTotalMax = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
                    m_UnitTotal = (uint)m_SortListUnit.m_BufferSize;
                    if (m_UnitTotal <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit)
                    {
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, m_UnitTotalMax));
                    }
                    else
                    {
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal + "[-]", m_UnitTotalMax));
                    }

                    return true;
                }

                // This second friend-button check is reached when the branch above did not fire,
                // for example with no base unit chosen. It selects the friend slot with no
                // tutorial step.
                if ( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_FRIEND])
                {
                    SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
                    SelectAssignArea(7);

                    return true;
                }
            }
        }

        // 素材を選択.
        if (! m_ButtonClipAreaSwitch)
        {
            // 詳細へ進む.
            if( (Input2DManager.Instance.m_LongPressObject != null) &&
                (m_WindowNow != WINDOW_FRIEND)&&((m_DragNGUIDragPanelChkUnit == null)||(! m_DragNGUIDragPanelChkUnit.m_DraggablePanelMoved)) ||
                (m_WindowNow == WINDOW_FRIEND)&&((m_DragNGUIDragPanelChkFriend == null)||(! m_DragNGUIDragPanelChkFriend.m_DraggablePanelMoved)))
            {
                // This maps the long-pressed object to a slot index from 0 to 7. It stays at -1
                // when the object is not a slot icon, which leaves convertUnitData null so that
                // nothing opens.
                int selectAccessParts = -1;

                if (Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[0].gameObject)
                {
                    selectAccessParts = 0;
                }

                if (Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[1].gameObject)
                {
                    selectAccessParts = 1;
                }

                if (Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[2].gameObject)
                {
                    selectAccessParts = 2;
                }

                if (Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[3].gameObject)
                {
                    selectAccessParts = 3;
                }

                if (Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[4].gameObject)
                {
                    selectAccessParts = 4;
                }

                if (Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[5].gameObject)
                {
                    selectAccessParts = 5;
                }

                if (Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[6].gameObject)
                {
                    selectAccessParts = 6;
                }

                if (Input2DManager.Instance.m_LongPressObject == m_BlendUnitIconParts[7].gameObject)
                {
                    selectAccessParts = 7;
                }

                // The case for each slot reads the unit struct for that slot. Slot 7 reads the
                // unit embedded in the friend struct, and an empty slot yields null.
                ServerDataDefine.PacketStructUnit convertUnitData = null;
                switch (selectAccessParts)
                {
                case 0:
                    convertUnitData = (m_EvolWorkUnitBase != null) ? m_EvolWorkUnitBase.m_UnitStruct : null;
                    break;

                case 1:
                    convertUnitData = (m_EvolWorkUnitParts[0] != null) ? m_EvolWorkUnitParts[0].m_UnitStruct : null;
                    break;

                case 2:
                    convertUnitData = (m_EvolWorkUnitParts[1] != null) ? m_EvolWorkUnitParts[1].m_UnitStruct : null;
                    break;

                case 3:
                    convertUnitData = (m_EvolWorkUnitParts[2] != null) ? m_EvolWorkUnitParts[2].m_UnitStruct : null;
                    break;

                case 4:
                    convertUnitData = (m_EvolWorkUnitParts[3] != null) ? m_EvolWorkUnitParts[3].m_UnitStruct : null;
                    break;

                case 5:
                    convertUnitData = (m_EvolWorkUnitParts[4] != null) ? m_EvolWorkUnitParts[4].m_UnitStruct : null;
                    break;

                case 6:
                    convertUnitData = (m_EvolWorkUnitParts[5] != null) ? m_EvolWorkUnitParts[5].m_UnitStruct : null;
                    break;

                case 7:
                    convertUnitData = (m_EvolWorkFriend != null) ? m_EvolWorkFriend.m_FriendStruct.unit : null;
                    break;
                }
                if (convertUnitData != null)
                {
                    ServerDataDefine.PacketStructUnit convertLinkUnitData = null;
                    if (selectAccessParts != 7)
                    {
                        // Own units look up their link partner by link_unique_id. The friend's
                        // link partner comes from its own unit_link field instead, since the
                        // friend's units are not in the player's data.
                        convertLinkUnitData = CharaLinkUtil.GetLinkUnit(convertUnitData.link_unique_id);
                    }
                    else
                    {
                        convertLinkUnitData = m_EvolWorkFriend.m_FriendStruct.unit_link;
                    }

                    // キャラ詳細データ変換.
                    MainMenuParam.m_CharaDetailCharaLevel = convertUnitData.level;
                    MainMenuParam.m_CharaDetailCharaID = convertUnitData.id;
                    MainMenuParam.m_CharaDetailCharaExp = convertUnitData.exp;
                    MainMenuParam.m_CharaDetailCharaAddPow = convertUnitData.add_pow;
                    MainMenuParam.m_CharaDetailCharaAddHP = convertUnitData.add_hp;
                    MainMenuParam.m_CharaDetailCharaLBSkillLV = convertUnitData.limitbreak_lv;
                    if (convertLinkUnitData != null)
                    {
                        MainMenuParam.m_CharaDetailCharaLinkTYPE = convertLinkUnitData.link_info;
                        MainMenuParam.m_CharaDetailCharaLinkID = convertLinkUnitData.id;
                        MainMenuParam.m_CharaDetailCharaLinkLv = convertLinkUnitData.level;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow = convertLinkUnitData.add_pow;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP = convertLinkUnitData.add_hp;
                        // When link_info is 2, the link point shown is taken from the main unit
                        // rather than from the link partner.
                        if (convertLinkUnitData.link_info == 2)
                        {
                            MainMenuParam.m_CharaDetailCharaLinkPoint = convertUnitData.link_point;
                        }
                        else
                        {
                            MainMenuParam.m_CharaDetailCharaLinkPoint = convertLinkUnitData.link_point;
                        }
                    }
                    else
                    {
                        // With no link partner, every link field is zeroed, so the detail screen
                        // does not show values left over from an earlier unit.
                        MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
                        MainMenuParam.m_CharaDetailCharaLinkID = 0;
                        MainMenuParam.m_CharaDetailCharaLinkLv = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
                        MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
                    }

                    // The detail screen is told to return to this build-up sequence. The switch
                    // request is queued after all MainMenuParam fields are filled, because the
                    // detail screen reads them from there.
                    MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_BUILDUP2;

                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);

                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    return true;
                }
            }

            // 素材解除
            if( (Input2DManager.Instance.m_LongPressObject == null) &&
                (Input2DManager.Instance.m_TouchObjectRelease != null) &&
                Input2DManager.Instance.m_TouchObjectReleaseEqualTriger &&

                m_WindowNow == WINDOW_UNIT_PARTS )
            {
                // Removal by tapping applies only to material slots 1 to 6, only in the material
                // window and only to a plain tap. Slot 0 and slot 7 are never cleared here.
                int selectAccessParts = -1;

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[1].gameObject)
                {
                    selectAccessParts = 1;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[2].gameObject)
                {
                    selectAccessParts = 2;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[3].gameObject)
                {
                    selectAccessParts = 3;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[4].gameObject)
                {
                    selectAccessParts = 4;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[5].gameObject)
                {
                    selectAccessParts = 5;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[6].gameObject)
                {
                    selectAccessParts = 6;
                }

                // The tapped slot's unit is looked up first, so that tapping an empty slot falls
                // through to the slot-switching branch below.
                SortParamUnit holdChkIcon = null;

                switch (selectAccessParts)
                {
                case 1:
                    holdChkIcon = (m_EvolWorkUnitParts[0] != null) ? m_EvolWorkUnitParts[0] : null;
                    break;

                case 2:
                    holdChkIcon = (m_EvolWorkUnitParts[1] != null) ? m_EvolWorkUnitParts[1] : null;
                    break;

                case 3:
                    holdChkIcon = (m_EvolWorkUnitParts[2] != null) ? m_EvolWorkUnitParts[2] : null;
                    break;

                case 4:
                    holdChkIcon = (m_EvolWorkUnitParts[3] != null) ? m_EvolWorkUnitParts[3] : null;
                    break;

                case 5:
                    holdChkIcon = (m_EvolWorkUnitParts[4] != null) ? m_EvolWorkUnitParts[4] : null;
                    break;

                case 6:
                    holdChkIcon = (m_EvolWorkUnitParts[5] != null) ? m_EvolWorkUnitParts[5] : null;
                    break;
                }

                // The second switch clears the same slot the first switch read, again mapping
                // index n to m_EvolWorkUnitParts[n - 1].
                if (holdChkIcon != null)
                {
                    switch (selectAccessParts)
                    {
                    case 1:
                        m_EvolWorkUnitParts[0] = null;
                        break;

                    case 2:
                        m_EvolWorkUnitParts[1] = null;
                        break;

                    case 3:
                        m_EvolWorkUnitParts[2] = null;
                        break;

                    case 4:
                        m_EvolWorkUnitParts[3] = null;
                        break;

                    case 5:
                        m_EvolWorkUnitParts[4] = null;
                        break;

                    case 6:
                        m_EvolWorkUnitParts[5] = null;
                        break;
                    }

                    // This scans for the first empty material slot. Because the tapped slot was
                    // just cleared, one is always found, so nextSelect ends between 1 and 6. For
                    // example, clearing slot 3 with slots 1 and 2 filled gives nextSelect 3.
                    int nextSelect = -1;
                    for (int nP = 0; nP < m_EvolWorkUnitParts.Length; nP++)
                    {
                        if (m_EvolWorkUnitParts[nP] == null)
                        {
                            nextSelect = (1 + nP);
                            break;
                        }

                        // Each filled slot passed before the first empty one triggers a call for
                        // the tapped slot. The call with nextSelect after the loop decides the
                        // final area.
                        SelectAssignArea(selectAccessParts);
                    }

                    SelectAssignArea(nextSelect);

                    SoundUtil.PlaySE(SEID.SE_MENU_RET);

                    // A removed material returns to the owned list, so the count goes up by one.
                    // It is then redrawn in red when it exceeds total_unit.
                    uint m_UnitTotalMax = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
                    m_UnitTotal++;
                    if (m_UnitTotal <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit)
                    {
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, m_UnitTotalMax));
                    }
                    else
                    {
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]" + m_UnitTotal + "[-]", m_UnitTotalMax));
                    }

                    return true;
                }
            }

            // 素材切り替え.
            if ((Input2DManager.Instance.m_LongPressObject == null) &&
                (Input2DManager.Instance.m_TouchObjectRelease != null) &&
                Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
            {
                // This maps the released object to a slot index from 0 to 7, the same way as the
                // long-press branch. Each case below acts only when that slot is not already
                // selected.
                int selectAccessParts = -1;

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[0].gameObject)
                {
                    selectAccessParts = 0;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[1].gameObject)
                {
                    selectAccessParts = 1;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[2].gameObject)
                {
                    selectAccessParts = 2;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[3].gameObject)
                {
                    selectAccessParts = 3;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[4].gameObject)
                {
                    selectAccessParts = 4;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[5].gameObject)
                {
                    selectAccessParts = 5;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[6].gameObject)
                {
                    selectAccessParts = 6;
                }

                if (Input2DManager.Instance.m_TouchObjectRelease == m_BlendUnitIconParts[7].gameObject)
                {
                    selectAccessParts = 7;
                }

                // Tapping the base slot selects it directly.
                if (selectAccessParts == 0)//Click.BaseBlendUnit
                {
                    if (m_EvolWorkAccessParts != selectAccessParts)
                    {
                        SelectAssignArea(selectAccessParts);
                        SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
                        return true;
                    }
                }

                if (selectAccessParts == 1
                ||  selectAccessParts == 2
                ||  selectAccessParts == 3
                ||  selectAccessParts == 4
                ||  selectAccessParts == 5
                ||  selectAccessParts == 6)//Click.MaterialUnitSlot
                {
                    if (m_EvolWorkAccessParts != selectAccessParts)
                    {
                        {
                            // A tapped material slot is not selected directly; the first empty
                            // material slot is selected instead. For example, with slot 1 filled
                            // and slot 2 empty, tapping slot 5 ends on slot 2, keeping materials
                            // packed from the front.
                            int nextSelect = -1;
                            for (int i = 0; i < m_EvolWorkUnitParts.Length; i++)
                            {
                                if (m_EvolWorkUnitParts[i] == null)
                                {
                                    nextSelect = (1 + i);
                                    break;
                                }

                                SelectAssignArea(selectAccessParts);
                            }

                            SelectAssignArea(nextSelect);
                        }

                        SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
                        return true;
                    }
                }

                // Tapping the friend slot selects it directly. SelectAssignArea then rebuilds the
                // friend list.
                if (selectAccessParts == 7)
                {
                    if (m_EvolWorkAccessParts != selectAccessParts)
                    {
                        SelectAssignArea(selectAccessParts);
                        SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
                        return true;
                    }
                }
            }
        }

        // The back-to-title handling runs only when no dialog is flagged and the tutorial is
        // absent or fully finished. A return from it counts as consumed input.
        if (! MainMenuParam.m_IsDialog )
        {
            if( Singleton<TutorialManager>.Instance == null ||
                Singleton<TutorialManager>.Instance.TutorialChkAllFinish() )
            {
                if (BackToTitleCommon())
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// This selects the first empty material slot from 1 to 6. For example, with
    /// m_EvolWorkUnitParts[0] filled and [1] empty, it selects slot 2.
    /// </summary>
    void SelectAssignAreaNext()
    {
        // The isHold flag records whether a base unit is assigned. It is used only when every
        // material slot is full.
        int selectAccessParts = 1;
        bool isHold = false;
        if (m_EvolWorkUnitBase != null)
        {
            isHold = true;
        }

        // The loop walks selectAccessParts upward until it finds an empty slot or passes slot 6,
        // where the default case ends the scan.
        while (true)
        {
            bool isHoldLink = false;
            bool isEnd = false;
            switch (selectAccessParts)
            {
                case 1:
                    isHoldLink = (m_EvolWorkUnitParts[0] != null) ? true : false;
                    break;
                case 2:
                    isHoldLink = (m_EvolWorkUnitParts[1] != null) ? true : false;
                    break;
                case 3:
                    isHoldLink = (m_EvolWorkUnitParts[2] != null) ? true : false;
                    break;
                case 4:
                    isHoldLink = (m_EvolWorkUnitParts[3] != null) ? true : false;
                    break;
                case 5:
                    isHoldLink = (m_EvolWorkUnitParts[4] != null) ? true : false;
                    break;
                case 6:
                    isHoldLink = (m_EvolWorkUnitParts[5] != null) ? true : false;
                    break;
                default:
                    isEnd = true;
                    break;
            }
            
            // When all six materials are filled, slot 6 stays selected if a base exists. Without a
            // base, selection falls back to the base slot 0.
            if (isEnd)
            {
                if (isHold == false)
                {
                    selectAccessParts = 0;
                }
                else
                {
                    selectAccessParts = 6;
                }
                break;
            }

            // An empty slot stops the scan with selectAccessParts pointing at it.
            if (isHoldLink == false)
            {
                break;
            }
            
            selectAccessParts += 1;
        }

        SelectAssignArea(selectAccessParts);
    }

    /// <summary>
    /// This makes slot nAccessParts the active one and refreshes the screen for it. The window only
    /// switches when the index changes, but the icons, status, buttons and fade timing are
    /// refreshed on every valid call.
    /// </summary>
    void SelectAssignArea(int nAccessParts)
    {
        // Valid indices run from 0 to 7. Anything else is logged and ignored, so nothing is
        // refreshed.
        if (nAccessParts < 0 || nAccessParts >= 8)
        {
            Debug.LogError("Parts Assign Area Index Error!");
            return;
        }

        // Index 0 shows the base-unit window, 1 to 6 show the materials window and 7 shows the
        // friend window. Only a change to 7 rebuilds the friend list, using the current
        // premium-list flag.
        if (m_EvolWorkAccessParts != nAccessParts)
        {
            m_EvolWorkAccessParts = nAccessParts;

            switch (m_EvolWorkAccessParts)
            {
                case 0:WindowSwitch(WINDOW_UNIT_BASE);break;
                case 1:WindowSwitch(WINDOW_UNIT_PARTS);break;
                case 2:WindowSwitch(WINDOW_UNIT_PARTS);break;
                case 3:WindowSwitch(WINDOW_UNIT_PARTS);break;

                case 4:WindowSwitch(WINDOW_UNIT_PARTS);break;
                case 5:WindowSwitch(WINDOW_UNIT_PARTS);break;
                case 6:WindowSwitch(WINDOW_UNIT_PARTS);break;

                case 7:WindowSwitch(WINDOW_FRIEND);break;

                default:Debug.LogError("Assign Area Index Error!");break;
            }

            if (m_EvolWorkAccessParts == 7)
            {
                SetupFriendListRemake(m_PremiumListActive);
            }
        }

        // These rebuild the icons and status that depend on the assigned units, then update the
        // buttons. They must run after m_EvolWorkAccessParts has been set, so that the selection
        // area matches the new slot.
        SetupHaveUnitIconAddParts();
        SetupBlendUnitIcon();
        SetupBlendUnitSelectArea();
        SetupBlendAfterStatus();

        ButtonSwitch();

        // A unit sort type of 99 outside the friend window reloads the saved unit filter into the
        // dialog's filter parameters. The filter mask is then applied only when no element filter
        // is selected (m_FilterSelectElement is -1).
        if(m_SortListUnitSortType == 99 && m_WindowNow != WINDOW_FRIEND)
        {
            LocalSaveFilter localSaveFilter = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeBuildUnit();
            if (localSaveFilter != null)
            {
                MainMenuParam.m_DialogFilterSelectElement = localSaveFilter.m_FilterElements;
                MainMenuParam.m_DialogFilterSelectKind = localSaveFilter.m_FilterKinds;
                MainMenuParam.m_DialogFilterSelectKindSub = localSaveFilter.m_FilterKindsSub;
                MainMenuParam.m_DialogFilterSelectPriority = localSaveFilter.m_FilterPriority;
            }

            if (MainMenuParam.m_FilterSelectElement == -1)
            {
                SetUnitListFilterMask(m_SortListUnitSortType);
            }
        }

        // The fade timing is reset after the refresh and runs on every valid call.
        ResetFadeTiming();

        return;
    }

}
