/*
 * Part of BattleManager that clears the link-passive skill request buffers and checks the party's
 * leader, passive and link-passive skills against the battlefield panel. Each skill goes through
 * InGameUtil.SkillBattlefieldPanel with a flag that is true only when m_BattleTotalTurn is 1, and
 * the buff sound plays once if any call returns true.
 */
using UnityEngine;

public partial class BattleManager : Singleton<BattleManager> {

    /// <summary>
    /// Clears each array in place and keeps its length: activities become null, cut-in IDs -1 and
    /// end flags false; a null array is skipped.
    /// </summary>
    public void ResetSkillRequestLinkPassive()
    {
        if (this.m_SkillRequestLinkPassive.m_SkillActivityArray != null) {
            for (int i = 0; i < this.m_SkillRequestLinkPassive.m_SkillActivityArray.Length; i++)
            {
                this.m_SkillRequestLinkPassive.m_SkillActivityArray[i] = null;
            }
        }
        if (this.m_SkillRequestLinkPassive.m_SkillCutinIDArray != null) {
            for (int i = 0; i < this.m_SkillRequestLinkPassive.m_SkillCutinIDArray.Length; i++)
            {
                this.m_SkillRequestLinkPassive.m_SkillCutinIDArray[i] = -1;
            }
        }
        if (this.m_SkillRequestLinkPassive.m_SkillEndArray != null) {
            for (int i = 0; i < this.m_SkillRequestLinkPassive.m_SkillEndArray.Length; i++)
            {
                this.m_SkillRequestLinkPassive.m_SkillEndArray[i] = false;
            }
        }
    }

    //スキルによりバトルフィールドパネルの色・枚数が変わる処理
    private void SkillBattlefieldPanel()
    {
        // Slots 0 to 4 are read, so the party array must hold at least five entries; slots 0 and 4
        // supply the two leader skills.
        CharaOnce[] playerPartyChara = InGameManager.Instance.m_PlayerPartyChara;
        if (playerPartyChara == null) {
            return;
        }

        //ターン1だけ処理が有効
        bool Enable = false;
        // Passed to every SkillBattlefieldPanel call below; it is true only on total turn 1.
        if( this.m_BattleTotalTurn == 1 )
        {
            Enable = true;
        }

        //各種スキルの色・枚数変化を反映する
        //リーダー（自身）
        bool btn_judge = false;
        //リーダー（フレンド）
        bool btn_judge_fl = false;
        //パッシブ
        bool passive_judge = false;
        //リンクパッシブ
        bool passive_judge_link = false;
        if (playerPartyChara[0] != null &&
            playerPartyChara[0].m_CharaMasterDataParam != null) {
            btn_judge = InGameUtil.SkillBattlefieldPanel(playerPartyChara[0].m_CharaMasterDataParam.skill_leader, ESKILLTYPE.eLEADER, Enable);
        }
        if (playerPartyChara[4] != null &&
            playerPartyChara[4].m_CharaMasterDataParam != null) {
            btn_judge_fl = InGameUtil.SkillBattlefieldPanel(playerPartyChara[4].m_CharaMasterDataParam.skill_leader, ESKILLTYPE.eLEADER, Enable);
        }
        // Covers all five slots, including both leaders; slots without master data are skipped,
        // and the loop never stops early, so every passive is still processed after one returns
        // true.
        for (int i = 0; i < 5; ++i)
        {
            if (playerPartyChara[i] == null ||
                playerPartyChara[i].m_CharaMasterDataParam == null) {
                continue;
            }

            if (InGameUtil.SkillBattlefieldPanel(playerPartyChara[i].m_CharaMasterDataParam.skill_passive, ESKILLTYPE.ePASSIVE, Enable))
            {
                passive_judge = true;
            }
        }
        // Uses the link's own master data, so a slot whose character has no link is skipped.
        for (int i = 0; i < 5; ++i)
        {
            if (playerPartyChara[i] == null ||
                playerPartyChara[i].m_LinkParam == null ||
                playerPartyChara[i].m_LinkParam.m_cCharaMasterDataParam == null) {
                continue;
            }

            if (InGameUtil.SkillBattlefieldPanel(playerPartyChara[i].m_LinkParam.m_cCharaMasterDataParam.link_skill_passive, ESKILLTYPE.eLINKPASSIVE, Enable))
            {
                passive_judge_link = true;
            }
        }

        //リーダー・パッシブ判定チェック
        if (btn_judge == true || btn_judge_fl == true || passive_judge == true || passive_judge_link == true)
        {
            SoundUtil.PlaySE(SEID.SE_BATTLE_BUFF);
        }
    }

}
