/*
 * Holds the row records for the party build-up screen's unit and friend lists, and helpers that
 * work on those lists. A long press on a unit icon copies that unit's stats, plus its link
 * partner's, into MainMenuParam and asks the menu manager to open the character detail screen,
 * with this sequence set as the place to return to. Other helpers sum a status value over a set of
 * units, show or clear filter masks on icons by sort type, reset icon message timing, count the
 * friends shown in the current premium or non-premium view, and switch the build-up button between
 * its on and off objects. The shared lists m_SortListUnit and m_SortListFriend are always walked
 * up to their m_BufferSize.
 */
using UnityEngine;

public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq
{
    #region sort_class
    /// <summary>
    /// One row of the unit list: it ties the server record, the spawned icon object, its icon parts
    /// and the master data together, with state flags that default to false.
    /// </summary>
    public class SortParamUnit
    {
        public ServerDataDefine.PacketStructUnit m_UnitStruct = null;
        public GameObject m_UnitObject;
        public MainMenuPartsCharaIcon m_UnitIconParts;
        public MasterDataParamChara m_UnitMasterData;
        public bool m_CharaPartyAssign = false; // パーティに編成されているなら、true
        public bool m_CharaLevelMax    = false; // レベルが最大なら、true
        public bool m_CharaSkillMax    = false; // スキルLVが最大なら、true
        public bool m_CharaPlusMaxPow  = false; // 追加値が上がりきったなら、true
        public bool m_CharaPlusMaxHP   = false; // 追加値が上がりきったなら、true
        public bool m_CharaFavorite    = false; // お気に入りに登録されていたら、true
        public ulong m_SortNum;
        public SortParamUnit()
        {
        }
    }

    /// <summary>
    /// One row of the friend list, built the same way as SortParamUnit but around the server friend
    /// record.
    /// </summary>
    public class SortParamFriend
    {
        public ServerDataDefine.PacketStructFriend m_FriendStruct = null;
        public GameObject m_UnitObject;
        public MainMenuPartsCharaIcon m_UnitIconParts;
        public MasterDataParamChara m_UnitMasterData;

        public bool m_CharaLevelMax = false;    // レベルが最大なら、true
        public bool m_CharaPremium = false;    // プレミアムなら、true
        public bool m_Favorite = false;
        public ulong m_SortNum;
        public SortParamFriend()
        {
        }
    }

    /// <summary>
    /// Pairs a minimum rank with a float rate; the constructor only copies both arguments.
    /// </summary>
    public struct SRankRate
    {
        public int nRankMin;
        public float fRankRate;

        public SRankRate(int rnRankMin,float rfRankRate)
        {
            nRankMin = rnRankMin;
            fRankRate = rfRankRate;
        }
    }
    #endregion

    #region function_sort
    /// <summary>
    /// キャラ詳細に飛ぶ
    /// </summary>
    private void DispUnitDetail()
    {
        if (Input2DManager.Instance.m_LongPressObject != null)
        {
            Debug.Log("aaaa");
        }
        // m_ButtonClipUnitDetail set to true blocks opening the detail screen even while a long
        // press is held.
        if (!m_ButtonClipUnitDetail &&
            Input2DManager.Instance.m_LongPressObject != null)
        {
            ServerDataDefine.PacketStructUnit UnitStructLink = null;

            // Finds the list row whose icon object is the long-pressed object; null rows, null
            // structs and null objects are skipped.
            for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
            {
                if (m_SortListUnit[i] != null && m_SortListUnit[i].m_UnitStruct != null &&
                    m_SortListUnit[i].m_UnitObject != null &&
                    m_SortListUnit[i].m_UnitObject == Input2DManager.Instance.m_LongPressObject)
                {
                    MainMenuParam.m_CharaDetailCharaLevel      = m_SortListUnit[i].m_UnitStruct.level;
                    MainMenuParam.m_CharaDetailCharaID         = m_SortListUnit[i].m_UnitStruct.id;
                    MainMenuParam.m_CharaDetailCharaExp        = m_SortListUnit[i].m_UnitStruct.exp;
                    MainMenuParam.m_CharaDetailCharaAddPow     = m_SortListUnit[i].m_UnitStruct.add_pow;
                    MainMenuParam.m_CharaDetailCharaAddHP      = m_SortListUnit[i].m_UnitStruct.add_hp;
                    MainMenuParam.m_CharaDetailCharaLBSkillLV  = m_SortListUnit[i].m_UnitStruct.limitbreak_lv;

                    // The link partner is looked up by the unit's link_unique_id; when none is
                    // found, every link field below is reset to zero so no values stay behind from
                    // a unit shown earlier.
                    UnitStructLink = CharaLinkUtil.GetLinkUnit(m_SortListUnit[i].m_UnitStruct.link_unique_id);
                    if (UnitStructLink != null)
                    {
                        MainMenuParam.m_CharaDetailCharaLinkTYPE  = UnitStructLink.link_info;
                        MainMenuParam.m_CharaDetailCharaLinkID    = UnitStructLink.id;
                        MainMenuParam.m_CharaDetailCharaLinkLv    = UnitStructLink.level;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow = UnitStructLink.add_pow;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP  = UnitStructLink.add_hp;
                        // When link_info is 2, the link point comes from the long-pressed unit
                        // itself and not from its partner.
                        if (UnitStructLink.link_info == 2)
                        {
                            MainMenuParam.m_CharaDetailCharaLinkPoint = m_SortListUnit[i].m_UnitStruct.link_point;
                        }
                        else
                        {
                            MainMenuParam.m_CharaDetailCharaLinkPoint = UnitStructLink.link_point;
                        }
                    }
                    else
                    {
                        MainMenuParam.m_CharaDetailCharaLinkTYPE = 0;
                        MainMenuParam.m_CharaDetailCharaLinkID = 0;
                        MainMenuParam.m_CharaDetailCharaLinkLv = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddPow = 0;
                        MainMenuParam.m_CharaDetailCharaLinkAddHP = 0;
                        MainMenuParam.m_CharaDetailCharaLinkPoint = 0;
                    }

                    // The back target must be set before the switch request so the detail screen
                    // returns here; the method returns after the first match.
                    MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_BUILDUP2;
                    Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
                    SoundUtil.PlaySE(SEID.SE_MENU_OK);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 経験値の算出
    /// </summary>
    private static int GetTotalEXP(ref SortParamUnit[] racUnitList, float fBonusRate, int nBaseUnitElement)
    {
        int nTotalEXP = 0;
        for (int i = 0; i < racUnitList.Length; i++)
        {
            if (racUnitList[i] != null &&
                racUnitList[i].m_UnitMasterData != null &&
                racUnitList[i].m_UnitStruct != null)
            {
                // Each valid unit adds its BASE_MP status at its current level; rows with a null
                // struct or null master data add nothing.
                int nEffSetStatus = CharaUtil.GetStatusValue(racUnitList[i].m_UnitMasterData, (int)racUnitList[i].m_UnitStruct.level, (int)GlobalDefine.UNIT_PARAM_TYPE.BASE_MP);
                // A base element of 0 turns the element bonus off. Example: values 100 and 200,
                // base element 3, second unit element 3: 100 + (int)(200*1.5) = 400.
                if (nBaseUnitElement != 0 && nBaseUnitElement == racUnitList[i].m_UnitMasterData.element)
                {
                    nEffSetStatus = (int)(nEffSetStatus * 1.5f); // 合成ターゲットと属性が一致していたら経験値1.5倍
                }
                nTotalEXP += nEffSetStatus;
            }
        }
        // TotalEXPのボーナス加算
        nTotalEXP = (int)(nTotalEXP * fBonusRate);
        return nTotalEXP;
    }



    #endregion
    #region function_listsort
    /// <summary>
    /// リストの隠蔽
    /// </summary>
    private void SetUnitListFilterMask(int nSortType)
    {
        // Rows without an icon object are skipped; with any sort type other than 99, every mask is
        // cleared.
        for (int i = 0; i < m_SortListUnit.m_BufferSize; i++)
        {
            if (m_SortListUnit[i].m_UnitObject == null)
            {
                continue;
            }

            if (nSortType == 99)
            {
                // Rows that pass MainMenuListSort.CheckFilterTarget have their filter mask
                // removed.
                if (MainMenuListSort.CheckFilterTarget(m_SortListUnit[i].m_UnitMasterData))
                {
                    m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
                }
                else
                {
                    // A row that fails the filter is masked only if it is not already select-NG
                    // and has no "EmptyObj(Clone)" child; otherwise its filter mask is cleared so
                    // two masks never stack.
                    if (!m_SortListUnit[i].m_UnitIconParts.ChkObjectSelectNG() &&
                        UnityUtil.GetChildNode(m_SortListUnit[i].m_UnitObject, "EmptyObj(Clone)") == null)
                    {
                        m_SortListUnit[i].m_UnitIconParts.SetObjectFilterNG();
                    }
                    else
                    {
                        m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
                    }
                }
            }
            else
            {
                m_SortListUnit[i].m_UnitIconParts.DelObjectFilterNG();
            }
        }
    }

    /// <summary>
    /// Same rule as SetUnitListFilterMask, but a friend that fails the filter is always masked,
    /// with no select-NG or placeholder check.
    /// </summary>
    private void SetFriendListFilterMask(int nSortType)
    {
        for (int i = 0; i < m_SortListFriend.m_BufferSize; i++)
        {
            if (m_SortListFriend[i].m_UnitObject == null)
            {
                continue;
            }

            if (nSortType == 99)
            {
                if (MainMenuListSort.CheckFilterTarget(m_SortListFriend[i].m_UnitMasterData))
                {
                    m_SortListFriend[i].m_UnitIconParts.DelObjectFilterNG();
                }
                else
                {
                    m_SortListFriend[i].m_UnitIconParts.SetObjectFilterNG();
                }
            }
            else
            {
                m_SortListFriend[i].m_UnitIconParts.DelObjectFilterNG();
            }
        }
    }

    /// <summary>
    /// Resets message draw timing on every icon in the unit list, the friend list and the blend
    /// icons; null collections and null entries are skipped, so it can be called before any list is
    /// built.
    /// </summary>
    public void ResetFadeTiming()
    {
        if( m_SortListUnit != null )
        {
            for( int i = 0; i < m_SortListUnit.m_BufferSize; i++ )
            {
                if( m_SortListUnit[i] == null ||
                    m_SortListUnit[i].m_UnitIconParts == null )
                {
                    continue;
                }

                m_SortListUnit[i].m_UnitIconParts.SetDrawMessageTimingReset();
            }
        }

        if( m_SortListFriend != null )
        {
            for( int i = 0; i < m_SortListFriend.m_BufferSize; i++ )
            {
                if( m_SortListFriend[i] == null ||
                    m_SortListFriend[i].m_UnitIconParts == null )
                {
                    continue;
                }
                m_SortListFriend[i].m_UnitIconParts.SetDrawMessageTimingReset();
            }
        }

        if( m_BlendUnitIconParts != null )
        {
            for( int i = 0; i < m_BlendUnitIconParts.Length; i++ )
            {
                if( m_BlendUnitIconParts[i] == null  )
                {
                    continue;
                }

                m_BlendUnitIconParts[i].SetDrawMessageTimingReset();
            }
        }
    }

    /// <summary>
    /// フレンドリストが現在出さなくてはならない数(hideされていない数)
    /// プレミアムリストの現在化：プレミアムフレームドのみカウント
    /// プレミアムリストの過去化：プレミアムフレームド以外をカウント
    /// </summary>
    private int GetFriendListStateCnt(TemplateList<SortParamFriend> cSortListFriend)
    {
        // An empty or null list gives 0 before m_PremiumListActive is read.
        int nRetCnt = 0;
        if (cSortListFriend == null ||
            cSortListFriend.m_BufferSize == 0)
        {
            return 0;
        }

        // The two branches count disjoint sets, entries with friend_state 4 and all others, so
        // their counts always add up to m_BufferSize.
        if (m_PremiumListActive)
        {
            // プレミアムだけかぞえる
            for (int i = 0; i < cSortListFriend.m_BufferSize; i++)
            {
                // Each entry's m_FriendStruct is read here, so every row up to m_BufferSize needs
                // a friend record.
                if (cSortListFriend[i].m_FriendStruct.friend_state == 4u)
                {
                    nRetCnt++;
                }
            }
        }
        else
        {
            // プレミアム以外かぞえる
            for (int i = 0; i < cSortListFriend.m_BufferSize; i++)
            {
                if (cSortListFriend[i].m_FriendStruct.friend_state != 4u)
                {
                    nRetCnt++;
                }
            }
        }
        return nRetCnt;
    }
    #endregion

    #region function_view
    /// <summary>
    /// ビルドアップできるかボタンの種類切り替え
    /// </summary>
    private void SwitchBlendBtn()
    {
        // Building needs a base unit, a friend and at least one of the six part slots filled; any
        // gap turns the button off.
        bool bBuildActive = true;
        if (m_EvolWorkUnitBase == null ||
            m_EvolWorkFriend == null)
        {
            bBuildActive = false;
        }
        if (m_EvolWorkUnitParts[0] == null &&
            m_EvolWorkUnitParts[1] == null &&
            m_EvolWorkUnitParts[2] == null &&
            m_EvolWorkUnitParts[3] == null &&
            m_EvolWorkUnitParts[4] == null &&
            m_EvolWorkUnitParts[5] == null )
        {
            bBuildActive = false;
        }
        
        if (bBuildActive)
        {
            // The effect and animation run only when the ON object was disabled beforehand, that
            // is on the change from off to on, so this check must come before the ON object is
            // enabled below.
            if (!UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_BLEND_ON]))
            {
                Vector3 vHook = m_LinkerObject[LINKER_BUTTON_BLEND_ON].transform.position;
                Singleton<EffectManager>.Instance.CreateEffect2D(ref vHook, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM, this.gameObject);
                // アニメーション再生
                m_BtnBuildUpAnimation.Play();
            }
            // The OFF and ON objects are always set as a pair so exactly one of them is visible.
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_BLEND_OFF], false);
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_BLEND_ON], true);
        }
        else
        {
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_BLEND_OFF], true);
            UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_BLEND_ON], false);
        }
    }
    #endregion
}
