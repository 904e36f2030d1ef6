
//  プレイヤースキルのパッシブ判定
public static partial class InGameUtil
{
        //---------------------------------------------------------------
        //  スキル系
        //---------------------------------------------------------------

        //  反撃スキル使用可否(パッシブスキル)
        //  charaIdx : キャラのインデックス
        //  targetEnemy : 敵
        //  enemyIdx : 敵のインデックス
        //  damage : ダメージ
        private static BattleSkillActivity PassiveSkillCounter(CharaOnce chara
                                                                , BattleEnemy targetEnemy
                                                                , int charaIdx
                                                                , int enemyIdx
                                                                , int damage
                                                                , ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE )
        {
                // Decides whether one character's counter passive fires against an enemy and
                // builds the resulting skill activity. Any failed check returns null, so callers
                // must treat null as "no counter". When it fires, the damage is scaled by the
                // skill's counter scale and by element, leader, passive, link and ailment factors,
                // then written into a single enemy target.
                InGameManager gameMgr = InGameManager.Instance;
                BattleManager battleMgr = BattleManager.Instance;

                // Stays null on every early exit and is set only at the end, once the activity and
                // its target are fully built.
                BattleSkillActivity skillActivity = null;

                //  反撃スキルが発動しない条件
                if (( gameMgr == null )
                        || ( chara == null )
                        || ( chara.m_bHasCharaMasterDataParam != true )
                        || ( targetEnemy == null )
                        || ( targetEnemy.m_EnemyMasterParamChara == null ) )
                {
                        return skillActivity;
                }

                MasterDataSkillPassive passiveParam = null;
                // The skill type chooses where the passive data comes from: ePASSIVE reads the
                // character's own skill_passive, and eLINKPASSIVE reads the linked character's
                // link_skill_passive. Any other value leaves passiveParam null, so the null check
                // below ends the method.
                switch ( skillType ) {
                        case ESKILLTYPE.ePASSIVE:
                                //  パッシブスキルデータを取り出す
                                GetMasterDataSkillPassiveChached( chara.m_CharaMasterDataParam.skill_passive, out passiveParam );
                                break;
                        case ESKILLTYPE.eLINKPASSIVE:
                                //  リンクが無い場合は処理終了
                                if ( chara.m_LinkParam == null ) { 
                                        // A link passive needs both a link on the character and
                                        // master data for the linked character ID; without either
                                        // there is no skill to check.
                                        return skillActivity;
                                }

                                MasterDataParamChara linkMasterDataParam = null;
                                GetMasterDataCharaParamChached( chara.m_LinkParam.m_CharaID, out linkMasterDataParam );
                                if ( linkMasterDataParam == null ) {
                                        return skillActivity;
                                }

                                //  パッシブスキルデータを取り出す
                                GetMasterDataSkillPassiveChached( linkMasterDataParam.link_skill_passive, out passiveParam );
                                break;
                }

                //  パッシブスキルデータがない場合は処理終了
                if (passiveParam == null) {
                        // Covers both a missing cache entry and a skill type that matched no case
                        // in the switch.
                        return skillActivity;
                }


                //  パッシブスキル 反撃
                //  判定
                //  攻撃発動力１
                //  かつ、確率計算で発動
                if ((passiveParam == null)
                        || ( passiveParam.skill_counter_atk_active != 2 ) )
                {
                        // The counter goes on only when skill_counter_atk_active equals 2; any
                        // other value means this passive has no counter.
                        return skillActivity;
                }

                //  反撃判定
                uint nRand = RandManager.GetRand( 0, 100 );
                // The counter fires when the roll is at or below skill_counter_atk_odds. With odds
                // 30, a roll of 30 fires and a roll of 31 returns null, so odds of 0 fire only on
                // a roll of 0.
                if ( passiveParam.skill_counter_atk_odds < nRand )
                {
                        return skillActivity;
                }


                //  反撃できる状態であれば
                BattleSkillActivity passiveActivity = ActivityPassiveSkill( charaIdx, skillType );       //  攻撃側を得る

                //  使えない場合は処理終了
                if ( passiveActivity == null ) {
                        // ActivityPassiveSkill supplies the attacking side's activity, including
                        // the element used for the affinity lookup below. If it gives null,
                        // nothing further is computed.
                        return skillActivity;
                }

                // The counter always hits exactly one target, so a one-element array is built and
                // attached to the activity later.
                BattleSkillTarget[] skillTarget = new BattleSkillTarget[1];
                if ( skillTarget == null ) {
                        return skillActivity;
                }

                skillTarget[0] = new BattleSkillTarget();
                if ( skillTarget[0] == null ) {
                        return skillActivity;
                }

                //  属性相性
                float elemRate = GetSkillElementRate( passiveActivity.m_Element, targetEnemy.m_EnemyMasterParamChara.element );

                //  リーダースキル補正(攻力UP、敵の表示条件が合っているか)
                float leaderSkillAtkRate = 1.0f;
                // Leader skill factors are read with selector values 0 and 4, both for this
                // character and as condition-based rates. Each starts from 1.0 and is folded in
                // through AvoidErrorMultiple.
                leaderSkillAtkRate = AvoidErrorMultiple( leaderSkillAtkRate, GetLeaderSkillDamageRate(0, chara, 0 ));
                leaderSkillAtkRate = AvoidErrorMultiple( leaderSkillAtkRate, GetLeaderSkillDamageRate(4, chara, 0 ));
                leaderSkillAtkRate = AvoidErrorMultiple( leaderSkillAtkRate, GetLeaderSkillDamageRateCondition(0));
                leaderSkillAtkRate = AvoidErrorMultiple( leaderSkillAtkRate, GetLeaderSkillDamageRateCondition(4));
                
                //  パッシブスキル補正
                int nHeal = GlobalDefine.MAX_PLAYER_CHARA_SLOT;

                //  自分の反撃力ﾊﾟｯｼﾌﾞ
                float passiveRate = 1.0f;
                // The character's own passive factors are always read as ePASSIVE, whatever
                // skillType this call was for. nHeal starts at MAX_PLAYER_CHARA_SLOT and goes by
                // ref through the floor panel, element count and hands count helpers, so anything
                // they write carries on into the link chain below.
                passiveRate = AvoidErrorMultiple( passiveRate, PassiveChkSkillDamageRate(chara, 0, ESKILLTYPE.ePASSIVE));
                passiveRate = AvoidErrorMultiple( passiveRate, PassiveChkKindKillerAtk(chara, ESKILLTYPE.ePASSIVE ));
                passiveRate = AvoidErrorMultiple( passiveRate, PassiveChkDamageUPFloorPanel(ref nHeal, ESKILLTYPE.ePASSIVE, 0));
                passiveRate = AvoidErrorMultiple( passiveRate, PassiveChkDamageUPElemNum(ref nHeal, ESKILLTYPE.ePASSIVE, 0));
                passiveRate = AvoidErrorMultiple( passiveRate, PassiveChkDamageUPHandsNum(ref nHeal, ESKILLTYPE.ePASSIVE, 0));
                
                //  絆リンクしてる場合
                //  リンクの反撃力ﾊﾟｯｼﾌﾞ
                float linkPassiveRate = 1.0f;
                // Stays 0 when the character has no link; the link-based helpers below then
                // receive 0 as the linked ID.
                uint linkCharaID = 0;
                if ( chara.m_LinkParam != null ){
                        linkCharaID = chara.m_LinkParam.m_CharaID;
                }

                // Link passive factors are gathered in the same order as the own factors. They are
                // always combined into the result, so a counter from either source gets both sets
                // of bonuses.
                linkPassiveRate = AvoidErrorMultiple( linkPassiveRate, PassiveChkSkillDamageRate(chara, 0, ESKILLTYPE.eLINKPASSIVE));
                linkPassiveRate = AvoidErrorMultiple( linkPassiveRate, PassiveChkKindKillerAtk(chara, ESKILLTYPE.eLINKPASSIVE ));
                linkPassiveRate = AvoidErrorMultiple( linkPassiveRate, PassiveChkDamageUPFloorPanel(ref nHeal, ESKILLTYPE.eLINKPASSIVE, linkCharaID ));
                linkPassiveRate = AvoidErrorMultiple( linkPassiveRate, PassiveChkDamageUPElemNum(ref nHeal, ESKILLTYPE.eLINKPASSIVE, linkCharaID));
                linkPassiveRate = AvoidErrorMultiple( linkPassiveRate, PassiveChkDamageUPHandsNum(ref nHeal, ESKILLTYPE.eLINKPASSIVE, linkCharaID));

                //  状態異常補正
                float statusRate = 1.0f;
                // Ailment factors come from the party's shared ailment state: a general offence
                // rate, one for this character's element, and one each for its main kind and sub
                // kind.
                statusRate = AvoidErrorMultiple( statusRate, StatusAilmentUtil.GetOffenceRate( gameMgr.m_PlayerPartyCharaAilment ) );
                statusRate = AvoidErrorMultiple( statusRate,StatusAilmentUtil.GetOffenceElementRate(gameMgr.m_PlayerPartyCharaAilment, chara.m_CharaMasterDataParam.element ) );
                statusRate = AvoidErrorMultiple( statusRate, StatusAilmentUtil.GetOffenceKindRate( gameMgr.m_PlayerPartyCharaAilment, chara.kind ) );
                statusRate = AvoidErrorMultiple( statusRate, StatusAilmentUtil.GetOffenceKindRate( gameMgr.m_PlayerPartyCharaAilment,chara.kind_sub ) );

                // The counter scale from the master data is turned into a multiplier through
                // GetDBRevisionValue before it is applied to the incoming damage.
                float passiveActivityValue = GetDBRevisionValue( passiveParam.skill_counter_atk_scale );   //  参照倍率
                // The incoming damage is combined with the scale, element rate, leader rate, own
                // and link passive rates and ailment rate, in that order.
                float activityValue = AvoidErrorMultiple( damage, passiveActivityValue );
                activityValue = AvoidErrorMultiple( activityValue, elemRate );
                activityValue = AvoidErrorMultiple( activityValue, leaderSkillAtkRate );
                activityValue = AvoidErrorMultiple( activityValue, passiveRate );
                activityValue = AvoidErrorMultiple( activityValue, linkPassiveRate );
                activityValue = AvoidErrorMultiple( activityValue, statusRate );

                // The target records the enemy slot and the counter amount. The int cast drops the
                // fractional part of the float result.
                skillTarget[0].m_TargetType = BattleSkillTarget.TARGET_ENEMY;   //  敵
                skillTarget[0].m_TargetNum = enemyIdx;                          //  敵インデックス
                skillTarget[0].m_SkillValue = (int)activityValue;               //  反撃力

                // The one-entry target array replaces whatever target list ActivityPassiveSkill
                // put on the activity, and that activity is what gets returned.
                passiveActivity.m_SkillParamTarget = skillTarget; 

                skillActivity = passiveActivity;

                return skillActivity;
        }


        //---------------------------------------------------------------
        //  監視用
        //---------------------------------------------------------------

        //  フレンド登録の状態チェック
        //  現在、フレンドでは登録者から常にユーザ名取得していないため常時OKで返す
        public static bool ChkFriendRegisterStatus( int charaIdx ) {
                // charaIdx is not read, so every index gets true.
                bool bValid = true;

                return bValid;
        }

        //  パッシブ：スキルダメージ倍率
        //  chara : キャラクタ
        //  nHeal : 変動するHP
        //  ※nHealスキルの効果でするならパラメータに加える
        public static float PassiveChkSkillDamageRate(CharaOnce chara, int nHeal, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE )
        {
                // Returns the HP-based damage multiplier of one passive source, with 1.0 as the
                // result whenever the manager, character, master data, party or skill is missing.
                float rate = 1.0f;
                if (( InGameManager.Instance == null )
                        || ( chara == null )
                        || ( chara.m_bHasCharaMasterDataParam != true ) )
                {
                        return rate;
                }

                CharaParty charaParty = InGameManager.Instance.m_PlayerParty;
                if ( charaParty == null ) {
                        return rate;
                }

                MasterDataSkillPassive passiveParam = null;
                // Chooses between the character's own passive and its link's passive the same way
                // the counter check does; a skill type outside both cases leaves passiveParam
                // null.
                switch ( skillType ) {
                        case ESKILLTYPE.ePASSIVE:
                                //  パッシブスキルデータを取り出す
                                GetMasterDataSkillPassiveChached( chara.m_CharaMasterDataParam.skill_passive, out passiveParam );
                                break;
                        case ESKILLTYPE.eLINKPASSIVE:
                                //  リンクが無い場合は処理終了
                                if ( chara.m_LinkParam == null ) { 
                                        return rate;
                                }

                                MasterDataParamChara linkMasterDataParam = null;
                                GetMasterDataCharaParamChached( chara.m_LinkParam.m_CharaID, out linkMasterDataParam );
                                if ( linkMasterDataParam == null ) {
                                        return rate;
                                }

                                //  パッシブスキルデータを取り出す
                                GetMasterDataSkillPassiveChached( linkMasterDataParam.link_skill_passive, out passiveParam );
                                break;
                }

                //  パッシブスキルデータがない場合は処理終了
                if (passiveParam == null) {
                        return rate;
                }

                //  HP満タンのダメージ倍率
                float fullLifeRate = PassiveSkillDamageRateFullLife( passiveParam, charaParty, nHeal );
                // nHeal lets a caller test the HP conditions as if party HP had already changed by
                // that amount; the counter path passes 0, which uses current HP.
                rate = AvoidErrorMultiple( rate, fullLifeRate );

                //  HP瀕死のダメージ倍率
                float dyingRate = PassiveSkillDamageRateDying( passiveParam, charaParty, nHeal );
                // The full-HP factor and the low-HP factor are both evaluated and combined. Each
                // returns 1.0 when its own condition fails.
                rate = AvoidErrorMultiple( rate, dyingRate );

                return rate;
        }

        //  パッシブ：HP満タン時のスキルダメージ倍率
        //  passiveParm : パッシブスキル
        //  party : パーティ情報
        //  nHeal : 回復値
        private static float PassiveSkillDamageRateFullLife(MasterDataSkillPassive passiveParam, CharaParty party, int nHeal) 
        {
                // 1.0 is the neutral result, returned when the full-HP bonus flag is not 2 or when
                // HP is below maximum.
                float fRate = 1.0f;
                if (( passiveParam == null )
                        || ( passiveParam.skill_hp_full_powup_active != 2 ) ) {
                        return fRate;
                }


                // The bonus applies when current HP plus nHeal reaches or passes the maximum. For
                // example, with a maximum of 1000, total 950 and nHeal 50, the sum 1000 meets the
                // check and the scale value is used.
                if ( party.m_PartyTotalHPMax <= party.m_PartyTotalHP + nHeal ) {
                        //  スキルレベルに応じた値の取得
                        fRate = GetDBRevisionValue( passiveParam.skill_hp_full_powup_scale );
                }

                return fRate;
        }

        //  パッシブ: HPが瀕死のスキルダメージ倍率
        //  passiveParam : パッシブスキル
        //  party : パーティ情報
        //  nHeal : 回復値
        private static float PassiveSkillDamageRateDying(MasterDataSkillPassive passiveParam, CharaParty party, int nHeal) 
        {
                // Checks the HP ratio (total plus nHeal, over the maximum) against
                // skill_dying_powup_border after revision. For example, total 200 of 1000 gives
                // 0.2, which fires if the revised border is 0.25 or higher.
                float fRate = 1.0f;
                if (( passiveParam == null )
                        || ( passiveParam.skill_dying_powup_active != 2 ) ) {
                        return fRate;
                }

                //  HPが残っている
                if ( party.m_PartyTotalHP + nHeal > 0 ) {
                        //  パーティ割合の計算
                        float rate = ( float )( party.m_PartyTotalHP + nHeal ) / ( float )party.m_PartyTotalHPMax;

                        //  スキルレベルに応じた値の取得
                        float skillRate = GetDBRevisionValue( passiveParam.skill_dying_powup_border );

                        //  スキル発動ライン
                        if ( rate <= skillRate ) {
                                //  スキルレベルに応じた値の取得
                                fRate = GetDBRevisionValue( passiveParam.skill_dying_powup_scale );
                        }
                }

                // Stays 1.0 when the flag is not 2, when HP plus nHeal is 0 or less, or when the
                // ratio is above the border.
                return fRate;
        }

        //  パッシブスキル　特定属性ダメージ軽減  事前チェック
        //  elem : 属性値
        public static float PassiveChkDamageReduce( int elem, int kind, int kind_sub, float damage ) {
                // Turns the damage-cut shares into a damage multiplier: the shares are added,
                // capped at max, and subtracted from it. The result is never below 0 and is 1.0
                // when no cut applies.
                float max = 1.0f;
                float rate = 0.0f;
                float sum = 0.0f;
                float elemRate = 0.0f;
                float kindRate = 0.0f;
                float barrierRate = 0.0f;       //スキルバリア倍率。
                float HPRate = 0.0f;
                
                //属性ダメージカット割合
                elemRate = PassiveChkDamageReduceElem( elem );

                //種族ダメージカット割合
                kindRate = PassiveChkDamageReduceKind( kind, kind_sub );

                //手札バリア判定
                if( damage > 0 ){
                        // Calling the barrier check here has a side effect: matching hand cards
                        // are replaced and an effect is played. That happens only when damage is
                        // positive.
                        barrierRate = PassiveChkHandCardBarrier();
                }
                
                //満タン時ダメージ軽減を確認
                if( damage > 0 ){
                        ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE;
                        int charaHeal = GlobalDefine.MAX_PLAYER_CHARA_SLOT;
                        // The full-HP reduction helper receives the party's current total HP, plus
                        // a heal seed of MAX_PLAYER_CHARA_SLOT and an ePASSIVE skill type, both by
                        // ref.
                        HPRate = PassiveChkDamageReduceFullHP( Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP, ref charaHeal, ref skillType );
                }
                
                // All cut shares are added together, so several party members with damage-cut
                // passives stack.
                sum = elemRate + kindRate + rate + barrierRate + HPRate;

                // Cut shares of 0.7 and 0.6 add up to 1.3, which is capped at 1.0, so the damage
                // multiplier becomes 0. Shares of 0.3 and 0.2 give 0.5, which stays as it is.
                if ( sum > max ) {
                        sum = max;
                }
                // Turns the total cut into the part of the damage that remains, for example a 0.5
                // cut gives 0.5.
                sum = max - sum;

                return sum;
        }

        //  パッシブスキル　特定属性ダメージ軽減  一方のみチェック
        //  elem : 属性値
        private static float PassiveChkDamageReduceElem( int elem ) {
                // Adds the element damage-cut share of every party member's own passive, then of
                // every linked character's link passive. Null slots and missing data are skipped.
                float rate = 0.0f;
                if ( Singleton<InGameManager>.Instance == null ) {
                        return rate;
                }

                CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
                if ( charas == null ) {
                        return rate;
                }

                MasterDataParamChara parameter = null;
                MasterDataSkillPassive passive = null;
                // The first pass reads each member's own skill_passive.
                for ( int cnta = 0; cnta < charas.Length; cnta++ )
                {
                        if ( charas[cnta] == null ) {
                                continue;
                        }

                        parameter = charas[cnta].m_CharaMasterDataParam;
                        if ( parameter == null ) {
                                continue;
                        }

                        GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                        if ( passive == null ) {
                                continue;
                        }

                        rate += PassiveDamageReduceElem( passive, elem );
                }

                // The second pass reads link_skill_passive from the master data of each member's
                // linked character. Members without a link are skipped.
                for ( int cnta = 0; cnta < charas.Length; cnta++ )
                {
                        //  リンクが無い場合は処理終了
                        if ( ( charas[cnta] == null ) || ( charas[cnta].m_LinkParam == null ) ) { 
                                continue;
                        }

                        GetMasterDataCharaParamChached( charas[cnta].m_LinkParam.m_CharaID, out parameter );
                        if ( parameter == null ) {
                                continue;
                        }

                        GetMasterDataSkillPassiveChached( parameter.link_skill_passive, out passive );
                        if ( passive == null ) {
                                continue;
                        }

                        rate += PassiveDamageReduceElem( passive, elem );
                }

                return rate;
        }


        //  パッシブスキル　特定属性ダメージ軽減
        //  passiveParam パッシブスキル
        //  elem : 属性値
        private static float PassiveDamageReduceElem( MasterDataSkillPassive passiveParam, int elem ) {
                // Gives one skill's element cut share, or 0 when the cut flag is not 2 or the
                // element does not match.
                float rate = 0.0f;
                int max = VALUE_HEAL_MAX;

                if ( ( passiveParam == null ) || ( passiveParam.skill_decline_dmg_elem_active != 2 ) ) {
                        return rate;
                }

                //  属性指定でない、かつ属性が合わない場合は処理終了
                if ( ( passiveParam.skill_decline_dmg_elem_elem != elem ) && ( passiveParam.skill_decline_dmg_elem_elem != (int)MasterDataDefineLabel.ElementType.NONE ) ) {
                        // A skill whose element is NONE applies to every incoming element. Any
                        // other skill element must equal elem exactly.
                        return rate;
                }

                // The share comes from VALUE_HEAL_MAX minus the skill's rate, passed through
                // GetDBRevisionValue.
                rate = GetDBRevisionValue( max - passiveParam.skill_decline_dmg_elem_rate );

                return rate;
        }

        //  パッシブスキル 種族ダメージ軽減スキル事前チェック
        //  kind : 種族属性
        //  スキル発動判定を確定したいので、判定だけ事前に行う
        private static float PassiveChkDamageReduceKind( int kind, int kind_sub ) {
                // Adds the kind damage-cut share of every own passive and then every link passive,
                // the same way as the element version.
                float rate = 0.0f;
                if ( Singleton<InGameManager>.Instance == null ) {
                        return rate;
                }

                CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
                if ( charas == null ) {
                        return rate;
                }

                MasterDataParamChara parameter = null;
                MasterDataSkillPassive passive = null;

                //  自身のみ
                for ( int cnta = 0; cnta < charas.Length; cnta++ )
                {
                        if ( charas[cnta] == null ) {
                                continue;
                        }

                        parameter = charas[cnta].m_CharaMasterDataParam;
                        if ( parameter == null ) {
                                continue;
                        }

                        GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                        if ( passive == null ) {
                                continue;
                        }
                
                        rate += PassiveDamageReduceKind( passive, kind, kind_sub );
                }

                // The link pass uses link_skill_passive from the linked character's master data,
                // not the member's own data.
                for ( int cnta = 0; cnta < charas.Length; cnta++ )
                {
                        //  リンクが無い場合は処理終了
                        if (( charas[cnta] == null ) || ( charas[cnta].m_LinkParam == null ) ) { 
                                continue;
                        }

                        GetMasterDataCharaParamChached( charas[cnta].m_LinkParam.m_CharaID, out parameter );
                        if ( parameter == null ) {
                                continue;
                        }

                        GetMasterDataSkillPassiveChached( parameter.link_skill_passive, out passive );
                        if ( passive == null ) {
                                continue;
                        }
                
                        rate += PassiveDamageReduceKind( passive, kind, kind_sub );
                }

                return rate;
        }


        //  パッシブスキル 特定種族ダメージ軽減スキル
        //  passiveParam : パッシブスキル
        //  kind : 判定を行う種族属性
        private static float PassiveDamageReduceKind( MasterDataSkillPassive passiveParam, int kind, int kind_sub ) {
                // Gives one skill's kind cut share, or 0 when the flag is not 2 or neither kind
                // matches.
                float rate = 0.0f;
                int max = VALUE_HEAL_MAX;

                if ( ( passiveParam == null ) || ( passiveParam.skill_decline_dmg_kind_active != 2 ) ) {
                        return rate;
                }

                //  属性指定でない、かつ属性が合わない場合は処理終了
                if ( ( passiveParam.skill_decline_dmg_kind_kind != kind )
                        && ( passiveParam.skill_decline_dmg_kind_kind != MasterDataDefineLabel.KIND_TYPE_DETAIL.NONE ) ) {
                        // The skill matches if its kind equals kind or is NONE. Failing that, it
                        // matches the sub kind only when kind_sub equals the skill's kind and
                        // kind_sub is not NONE, so a NONE sub kind never matches through this
                        // branch.
                        if ( ( passiveParam.skill_decline_dmg_kind_kind != kind_sub ) || ( kind_sub == MasterDataDefineLabel.KIND_TYPE_DETAIL.NONE ))
                        {
                                return rate;
                        }
                }

                // The share is computed as in the element version, from VALUE_HEAL_MAX minus the
                // kind rate.
                rate = GetDBRevisionValue( max - passiveParam.skill_decline_dmg_kind_rate );

                return rate;
        }


        //  パッシブスキル 損傷軽減系スキル（スキル未使用）
        private static float PassivechkDamageReduceHandsCount() {
                float rate = 1.0f;
                MasterDataParamChara parameter;
                MasterDataSkillPassive passive;

                BattleManager battleMgr = BattleManager.Instance;
                if ( battleMgr == null ) {
                        return rate;
                }

                if ( Singleton<InGameManager>.Instance == null ) {
                        return rate;
                }

                CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
                if ( charas == null ) {
                        return rate;
                }

                for ( int cnta = 0; cnta < charas.Length; cnta++ )
                {
                        if ( charas[cnta] == null ) {
                                continue;
                        }

                        parameter = charas[cnta].m_CharaMasterDataParam;
                        if ( parameter == null ) {
                                continue;
                        }

                        GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                        if ( passive == null ) {
                                continue;
                        }
                }

                return rate;
        }


        //  パッシブスキル 自動手札バリア
        //  指定属性のカードを手札から消滅させる
        public static float PassiveChkHandCardBarrier()
        {       
                // Totals the hand-barrier share from all own and link passives, marks the matching
                // hand slots, then replaces the marked cards. It returns 0 outside an active
                // battle.
                BattleManager battleMgr = BattleManager.Instance;
                float fRate = 0.0f;
                if ((Singleton<InGameManager>.Instance == null)
                        || (battleMgr == null)
                        || (battleMgr.m_BattleActive != true))
                {
                        return fRate;
                }

                CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
                if ( charas == null ) {
                        return fRate;
                }

                MasterDataParamChara parameter = null;
                MasterDataSkillPassive passive = null;

                // Holds one flag per hand slot, indexed by the same slot number as
                // m_BattleHandCardParam. A slot marked by any skill is replaced once, even if
                // several skills match it.
                bool[] handTransform = new bool[5];
                for( int cnt = 0; cnt < handTransform.Length; cnt++ ){
                        handTransform[cnt] = false;
                }
                //  自身のみ
                for ( int cnta = 0; cnta < charas.Length; cnta++ )
                {
                        if ( charas[cnta] == null ) {
                                continue;
                        }

                        parameter = charas[cnta].m_CharaMasterDataParam;
                        if ( parameter == null ) {
                                continue;
                        }

                        GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                        if ( passive == null ) {
                                continue;
                        }
        
                        // Each own passive adds its share for every card it matches, so shares
                        // stack across skills and across cards.
                        fRate += PassiveHandCardBarrier( passive, ref handTransform);
                }


                for ( int cntb = 0; cntb < charas.Length; cntb++ )
                {
                        //  リンクが無い場合は処理終了
                        if (( charas[cntb] == null ) || ( charas[cntb].m_LinkParam == null ) ) { 
                                continue;
                        }

                        GetMasterDataCharaParamChached( charas[cntb].m_LinkParam.m_CharaID, out parameter );
                        if ( parameter == null ) {
                                continue;
                        }

                        GetMasterDataSkillPassiveChached( parameter.link_skill_passive, out passive );
                        if ( passive == null ) {
                                continue;
                        }
        
                        // Link passives add to the same total and mark the same flag array as the
                        // own passives.
                        fRate += PassiveHandCardBarrier( passive, ref handTransform );
                }

                BattleCard card;
                // Runs only after both passes, so every marked slot is known before any card
                // changes. Empty slots and unmarked slots are left alone.
                for ( int cnt = 0; cnt < battleMgr.m_BattleHandCardParam.Length; cnt++ ) {

                        card = battleMgr.m_BattleHandCardParam[cnt];
                        if ( card == null ) {
                                continue;
                        }

                        //  手札バリアを見つけてない場合はスルー
                        if ( handTransform[cnt] == false ) {
                                continue;
                        }

                        //  カードを消す
                        battleMgr.ChangeCard( card.m_CardIndex );

                        // Plays the destroy effect on the slot that was just replaced.
                        BattleUtil.PlayHandCardEffect( cnt, SceneObjReferGameMain.Instance.m_EffectHandCardDestroy );
                }

                return fRate;
        }

        //  パッシブスキル 自動手札バリア
        //  事前チェック
        //  passiveParam : パッシブスキル
        private static float PassiveHandCardBarrier( MasterDataSkillPassive passiveParam, ref bool[] handTransform )
        {
            // Returns 0 and marks nothing unless the skill type is HAND_CARD_BAIR.
            float fRate = 0.0f;

            if ( passiveParam == null || passiveParam.skill_type != ( int )ESKILLPASSIVE_KIND.HAND_CARD_BAIR ) {
                return fRate;
            }
            
            int[] skillParams = {  passiveParam.skill_param_00
                                    , passiveParam.skill_param_01
                                    , passiveParam.skill_param_02
                                    , passiveParam.skill_param_03
                                    , passiveParam.skill_param_04
                                    , passiveParam.skill_param_05
                                    , passiveParam.skill_param_06
                                    , passiveParam.skill_param_07
                                    , passiveParam.skill_param_08
                                    , passiveParam.skill_param_09
                                    , passiveParam.skill_param_10
                                    , passiveParam.skill_param_11
                                    , passiveParam.skill_param_12
                                    , passiveParam.skill_param_13
                                    , passiveParam.skill_param_14
                                    , passiveParam.skill_param_15 };

            // skill_param_00 holds the element to match; 0 matches cards of every element.
            int elem = skillParams[0];
            
            BattleCard[] cards = BattleManager.Instance.m_BattleHandCardParam;
            // Reads the hand directly from BattleManager.Instance, which the caller has already
            // checked for null.
            for( int cnt = 0; cnt < cards.Length; cnt++ )
            {
                    if ( cards[cnt] == null ) {
                            continue;
                    }

                    //  「全て」か指定属性の場合
                    if ( ( elem == 0 ) || ( elem == cards[cnt].m_CardElement ) ) {
                            // Each matching card adds 1.0 minus the revised skill_param_01. For
                            // example, two matching cards with a revised value of 0.8 add 0.4 in
                            // total.
                            fRate += 1.0f - GetDBRevisionValue( skillParams[1] );
                            handTransform[cnt] = true;
                    }
            }

            return fRate;
        }

        //  パッシブ 手札生成UP
        //  事前チェック
        public static float PassiveChkHandCardChanceUPElement( int elem ) {
            // Returns the combined hand-generation multiplier for one element across all own and
            // link passives. Elements outside NONE through HEART return 1.0 right away.
            float fRate = 1.0f;

            if (( Singleton<InGameManager>.Instance == null )
                    || ( elem < (int)MasterDataDefineLabel.ElementType.NONE )
                    || ( elem >= (int)(MasterDataDefineLabel.ElementType.HEART + 1) ) )
            {
                return fRate;
            }

            CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
            if ( charas == null ) {
                return fRate;
            }

            MasterDataParamChara parameter = null;
            MasterDataSkillPassive passive = null;

            // Each skill gives its own factor, and the factors are chained into fRate through
            // AvoidErrorMultiple. Skills of another type return 1.0.
            float rate = 1.0f;
            //  自身のみ
            for ( int cnta = 0; cnta < charas.Length; cnta++ )
            {
                if ( charas[cnta] == null ) {
                    continue;
                }

                parameter = charas[cnta].m_CharaMasterDataParam;
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                rate = PassiveHandCardChanceUPElement( passive, elem );
                fRate = AvoidErrorMultiple( fRate, rate );
            }


            // Link passives are chained onto the same running value after all own passives.
            for ( int cntb = 0; cntb < charas.Length; cntb++ )
            {
                //  リンクが無い場合は処理終了
                if (( charas[cntb] == null ) || ( charas[cntb].m_LinkParam == null ) ) { 
                    continue;
                }

                GetMasterDataCharaParamChached( charas[cntb].m_LinkParam.m_CharaID, out parameter );
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.link_skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                rate = PassiveHandCardChanceUPElement( passive, elem );
                fRate = AvoidErrorMultiple( fRate, rate );
            }

            return fRate;
        }

        //  パッシブ 手札生成UP
        private static float PassiveHandCardChanceUPElement( MasterDataSkillPassive passiveParam, int elem )
        { 
                // Returns 1.0 unless the skill type is HAND_ELEM_RATE.
                float fRate = 1.0f;

                if ( passiveParam == null || passiveParam.skill_type != ( int )ESKILLPASSIVE_KIND.HAND_ELEM_RATE ) {
                        return fRate;
                }

                int[] skillParams = {   passiveParam.skill_param_00
                                        , passiveParam.skill_param_01
                                        , passiveParam.skill_param_02
                                        , passiveParam.skill_param_03
                                        , passiveParam.skill_param_04
                                        , passiveParam.skill_param_05
                                        , passiveParam.skill_param_06
                                        , passiveParam.skill_param_07
                                        , passiveParam.skill_param_08
                                        , passiveParam.skill_param_09
                                        , passiveParam.skill_param_10
                                        , passiveParam.skill_param_11
                                        , passiveParam.skill_param_12
                                        , passiveParam.skill_param_13
                                        , passiveParam.skill_param_14
                                        , passiveParam.skill_param_15 };

                // Starts at 0; NONE and any element without a case keep this value when it is
                // passed to GetDBRevisionValue.
                int nValue = 0;
                // Each element reads a fixed parameter slot: WOOD 0, DARK 1, ALL 2, FIRE 3, WATER
                // 4, HEART 5, LIGHT 6.
                switch ( elem ) {
                        case (int)MasterDataDefineLabel.ElementType.WOOD:
                                nValue = skillParams[ 0 ];
                                break;

                        case (int)MasterDataDefineLabel.ElementType.DARK:
                                nValue = skillParams[ 1 ];
                                break;

                        case (int)MasterDataDefineLabel.ElementType.ALL:
                                nValue = skillParams[ 2 ];
                                break;

                        case (int)MasterDataDefineLabel.ElementType.FIRE:
                                nValue = skillParams[ 3 ];
                                break;

                        case (int)MasterDataDefineLabel.ElementType.WATER:
                                nValue = skillParams[ 4 ];
                                break;

                        case (int)MasterDataDefineLabel.ElementType.HEART:
                                nValue = skillParams[ 5 ];
                                break;

                        case (int)MasterDataDefineLabel.ElementType.LIGHT:
                                nValue = skillParams[ 6 ];
                                break;

                        case (int)MasterDataDefineLabel.ElementType.NONE:
                        default:
                                break;
                }

                // For a HAND_ELEM_RATE skill, the result is always the revised parameter, even
                // when that parameter is 0.
                fRate = GetDBRevisionValue( nValue );

                return fRate;
        }



        //  パッシブスキル HP回復系スキル
        //  マスターデータからハンド数の参照番号を取ってきているため、handsCountの値をマスターデータ上の値とあわせること
        public static void PassiveChkHandsHealHP( int handsCount )
        {
            // Checks every own and link passive for a hand-count HP heal. If any fires, it applies
            // one combined recovery, with one effect and one sound.
            InGameManager gameMgr = Singleton<InGameManager>.Instance;
            if ( gameMgr == null ) {
                return;
            }

            CharaOnce[] charas = gameMgr.m_PlayerPartyChara;
            if ( charas == null ) {
                return;
            }

            MasterDataParamChara parameter = null;
            MasterDataSkillPassive passive = null;

            // Flat amounts and rate amounts are kept apart across all skills and combined only
            // once, after both passes.
            int nRecovelyValue = 0;
            float nRecovelyRate = 0; 

            //  スキルの発動確認
            bool empty = false;

            //  自身のみ
            for ( int cnta = 0; cnta < charas.Length; cnta++ )
            {
                if ( charas[cnta] == null ) {
                    continue;
                }

                parameter = charas[cnta].m_CharaMasterDataParam;
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                // empty becomes true once any skill meets its hand condition. The ref values keep
                // adding up across skills.
                if ( PassiveHandsHealHP( passive, handsCount, ref nRecovelyValue, ref nRecovelyRate ) ) { 
                        empty = true;
                }
            }

            // Link passives add to the same totals and can trigger the heal on their own.
            for ( int cntb = 0; cntb < charas.Length; cntb++ )
            {
                //  リンクが無い場合は処理終了
                if (( charas[cntb] == null ) || ( charas[cntb].m_LinkParam == null ) ) { 
                    continue;
                }

                GetMasterDataCharaParamChached( charas[cntb].m_LinkParam.m_CharaID, out parameter );
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.link_skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                if ( PassiveHandsHealHP( passive, handsCount, ref nRecovelyValue, ref nRecovelyRate ) ) { 
                        empty = true;
                }
            }

            //  スキルが発動してない場合は何もしない
            if ( empty == false ) {
                // Nothing is healed, shown or played unless at least one skill fired.
                return;
            }

            //  回復倍率分の回復値を加算
            CharaParty party = gameMgr.m_PlayerParty;
            // The summed rate is revised and turned into a heal amount from the party through
            // GetHealValue, then added to the summed flat amount.
            float healRate = GetDBRevisionValue( nRecovelyRate );
            nRecovelyValue += (int)GetHealValue( party, healRate, false, 0.0f );

            //  発動してたら回復
            InGameManager.Instance.m_PlayerParty.RecoveryHP( nRecovelyValue, true );
            // The heal effect and heal sound follow the HP recovery and play once per call,
            // however many skills fired.
            InGameCreateUIEffect( SceneObjReferGameMain.Instance.m_EffectHeal_03 );

            SoundUtil.PlaySE( SEID.SE_BATTLE_SKILL_HEAL );
        }


        //  パッシブスキル HP回復系スキル
        //  passiveParam : パッシブスキルパラメータ
        //  handsCount : 手札数
        //  nRecovelyValue　返り値　回復値
        //  nRecovelyRate　返り値　回復倍率
        public static bool PassiveHandsHealHP( MasterDataSkillPassive passiveParam, int handsCount, ref int nRecovelyValue, ref float nRecovelyRate ) 
        {
            // Returns false and leaves both ref values unchanged unless the skill type is
            // HAND_CARD_HEAL_HP and the hand condition holds.
            bool bExec = false;
            if ( passiveParam == null || passiveParam.skill_type != ( int )ESKILLPASSIVE_KIND.HAND_CARD_HEAL_HP ) {
                return bExec;
            }

            int[] skillParams = {   passiveParam.skill_param_00
                                    , passiveParam.skill_param_01
                                    , passiveParam.skill_param_02
                                    , passiveParam.skill_param_03
                                    , passiveParam.skill_param_04
                                    , passiveParam.skill_param_05
                                    , passiveParam.skill_param_06
                                    , passiveParam.skill_param_07
                                    , passiveParam.skill_param_08
                                    , passiveParam.skill_param_09
                                    , passiveParam.skill_param_10
                                    , passiveParam.skill_param_11
                                    , passiveParam.skill_param_12
                                    , passiveParam.skill_param_13
                                    , passiveParam.skill_param_14
                                    , passiveParam.skill_param_15 };

            //  スキル発動に必要なハンド数かを確認
            if ( skillParams[0] == ( int )ESKILLPASSIVE_JUDGE.UP ) {
                    // With the judge in skill_param_00 set to UP, the skill fires at
                    // skill_param_01 hands or more. For example, a threshold of 3 fires on 3 or 4
                    // hands.
                    if ( handsCount < skillParams[1] ) {
                            return bExec;
                    }
            }
            else {
                    // Any other judge value needs handsCount to equal skill_param_01 exactly.
                    if ( handsCount != skillParams[1] ) {
                            return bExec;
                    }
            }

            bExec = true;
            //  HP回復
            if ( skillParams[2] == ( int )ESKILLPASSIVE_HEAL_TYPE.VALUE ) {
                    // A heal type of VALUE adds skill_param_03 as a flat amount.
                    nRecovelyValue += skillParams[3];
            }
            else {
                    // Any other heal type adds skill_param_03 to the rate, which the caller
                    // revises and converts after all skills are summed.
                    nRecovelyRate +=  skillParams[3];
            }

            return bExec;
        }



        //  パッシブスキル バトル時状態異常付与スキル
        public static void PassiveChkHandsStatusAilment( int handsCount, int atkOwner, int target ) {
            // The attacker index must be a party slot from 0 to 4, and the target must be a valid
            // index into m_EnemyParam.
            if ( ( atkOwner < 0 ) || ( atkOwner >= 5 ) ) {
                return;
            }

            if ( ( BattleManager.Instance == null ) || ( BattleManager.Instance.m_EnemyParam == null ) ) {
                return;
            }

            if ( ( target < 0 ) || ( target >= BattleManager.Instance.m_EnemyParam.Length ) ) {
                return;
            }

            CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
            if ( ( charas == null ) || ( charas[atkOwner] == null ) ) {
                return;
            }

            // Only the attacking member's own skill_passive is checked here; link passives are not
            // read.
            MasterDataParamChara parameter = charas[atkOwner].m_CharaMasterDataParam;
            if ( parameter == null ) {
                return;
            }

            MasterDataSkillPassive passive;
            GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
            if ( passive == null ) {
                return;
            }

            //  スキルの種類が違う場合は処理終了
            if ( passive.skill_type != ( int )ESKILLPASSIVE_KIND.HAND_STATUS_AILMENT ) {
                return;
            }

            int[] skillParams = {   passive.skill_param_00
                                    , passive.skill_param_01
                                    , passive.skill_param_02
                                    , passive.skill_param_03
                                    , passive.skill_param_04
                                    , passive.skill_param_05
                                    , passive.skill_param_06
                                    , passive.skill_param_07
                                    , passive.skill_param_08
                                    , passive.skill_param_09
                                    , passive.skill_param_10
                                    , passive.skill_param_11
                                    , passive.skill_param_12
                                    , passive.skill_param_13
                                    , passive.skill_param_14
                                    , passive.skill_param_15 };

            //  スキルが発動するかチェック
            bool isTurnOver = true;
            //  スキルの発動チェック
            if ( skillParams[1] == (int)ESKILLPASSIVE_JUDGE.UP ) {
                    // The parameter order differs from the heal skill: here skill_param_01 is the
                    // judge and skill_param_00 is the hand count. UP fires at or above the count,
                    // anything else only at that exact count.
                    if ( handsCount < skillParams[0] ) {
                            isTurnOver = false;
                    }
            }
            else {
                    if ( handsCount != skillParams[0] ) {
                            isTurnOver = false;
                    }
            }

            //  スキルが発動
            if ( isTurnOver == true ) {
                    // Up to five ailment IDs come from skill_param_02 through skill_param_06; an
                    // entry of 0 is skipped.
                    int[] statusAilmentVal = { skillParams[2], skillParams[3], skillParams[4], skillParams[5], skillParams[6] };
                    
                    for ( int cnt = 0; cnt < statusAilmentVal.Length; cnt++ ) {
                            //  状態異常がない場合はスキップ
                            if ( statusAilmentVal[cnt] == 0 ) {
                                    continue;
                            }

                            // Each ailment is added to the target enemy's ailment list, using the
                            // attacker's m_CharaPow and the enemy's current HP.
                            StatusAilmentUtil.AddStatusAilment( BattleManager.Instance.m_EnemyParam[target].m_EnemyAilmentID
                                                                , statusAilmentVal[cnt]
                                                                , Singleton<InGameManager>.Instance.m_PlayerPartyChara[atkOwner].m_CharaPow
                                                                , BattleManager.Instance.m_EnemyParam[target].m_EnemyHP );
                    }
            }
        }


        //  パッシブスキル　バトル終了時ターン数変更スキル
        public static float PassiveChkCountDown() 
        {
            // Adds the BATTLE_END_COUNT value of every own and link passive. It returns 0 when no
            // battle is active.
            float nRate = 0.0f;
            if ( ( Singleton<InGameManager>.Instance == null ) || ( BattleManager.Instance == null ) || ( BattleManager.Instance.m_BattleActive == false ) ) {
                return nRate;
            }

            CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
            if ( charas == null ) {
                return nRate;
            }

            MasterDataParamChara parameter = null;
            MasterDataSkillPassive passive = null;

            //  自身のみ
            for ( int cnta = 0; cnta < charas.Length; cnta++ )
            {
                if ( charas[cnta] == null ) {
                    continue;
                }

                parameter = charas[cnta].m_CharaMasterDataParam;
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                // Own passives are added first; skills of another type add 0.
                nRate += PassiveCountDown( passive );
            }


            // Link passives add to the same total.
            for ( int cntb = 0; cntb < charas.Length; cntb++ )
            {
                //  リンクが無い場合は処理終了
                if (( charas[cntb] == null ) || ( charas[cntb].m_LinkParam == null ) ) { 
                    continue;
                }

                GetMasterDataCharaParamChached( charas[cntb].m_LinkParam.m_CharaID, out parameter );
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.link_skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                nRate += PassiveCountDown( passive );
            }

            return nRate;
        }

        //  パッシブスキル　バトル終了時ターン数変更スキル
        //  passiveParam : パッシブスキルパラメータ
        private static float PassiveCountDown( MasterDataSkillPassive passiveParam )
        {
            // Gives 0 for any skill type other than BATTLE_END_COUNT.
            float nRate = 0.0f;

            if ( passiveParam == null || passiveParam.skill_type != ( int )ESKILLPASSIVE_KIND.BATTLE_END_COUNT ) {
                return nRate;
            }

            int[] skillParams = {   passiveParam.skill_param_00
                                    , passiveParam.skill_param_01
                                    , passiveParam.skill_param_02
                                    , passiveParam.skill_param_03
                                    , passiveParam.skill_param_04
                                    , passiveParam.skill_param_05
                                    , passiveParam.skill_param_06
                                    , passiveParam.skill_param_07
                                    , passiveParam.skill_param_08
                                    , passiveParam.skill_param_09
                                    , passiveParam.skill_param_10
                                    , passiveParam.skill_param_11
                                    , passiveParam.skill_param_12
                                    , passiveParam.skill_param_13
                                    , passiveParam.skill_param_14
                                    , passiveParam.skill_param_15 };

            // Unlike most values in this section, skill_param_00 is used as it is, without passing
            // through GetDBRevisionValue.
            nRate = skillParams[0];

            return nRate;
        }


        //  パッシブスキル 逃走チャージUPスキル
        public static float PassiveChkHandsRate() 
        {
            // Adds the ESCAPE_UP value of every own and link passive. It returns 0 when no battle
            // is active.
            float nRate = 0.0f;
            if ( ( Singleton<InGameManager>.Instance == null ) || ( BattleManager.Instance == null ) || ( BattleManager.Instance.m_BattleActive == false ) ) {
                return nRate;
            }

            CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
            if ( charas == null ) {
                return nRate;
            }

            MasterDataParamChara parameter = null;
            MasterDataSkillPassive passive = null;
            //  自身のみ
            for ( int cnta = 0; cnta < charas.Length; cnta++ )
            {
                if ( charas[cnta] == null ) {
                    continue;
                }

                parameter = charas[cnta].m_CharaMasterDataParam;
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                // Skills of another type add 0, so only ESCAPE_UP passives change the total.
                nRate += PassiveHandsRate( passive );
            }


            for ( int cntb = 0; cntb < charas.Length; cntb++ )
            {
                //  リンクが無い場合は処理終了
                if (( charas[cntb] == null ) || ( charas[cntb].m_LinkParam == null ) ) { 
                    continue;
                }

                GetMasterDataCharaParamChached( charas[cntb].m_LinkParam.m_CharaID, out parameter );
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.link_skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                nRate += PassiveHandsRate( passive );
            }

            return nRate;
        }

        //  パッシブスキル 逃走チャージUPスキル
        private static float PassiveHandsRate( MasterDataSkillPassive passiveParam )
        {
            // Gives 0 for any skill type other than ESCAPE_UP.
            float nRate = 0.0f;

            if ( passiveParam == null || passiveParam.skill_type != ( int )ESKILLPASSIVE_KIND.ESCAPE_UP ) {
                return nRate;
            }

            int[] skillParams = {   passiveParam.skill_param_00
                                    , passiveParam.skill_param_01
                                    , passiveParam.skill_param_02
                                    , passiveParam.skill_param_03
                                    , passiveParam.skill_param_04
                                    , passiveParam.skill_param_05
                                    , passiveParam.skill_param_06
                                    , passiveParam.skill_param_07
                                    , passiveParam.skill_param_08
                                    , passiveParam.skill_param_09
                                    , passiveParam.skill_param_10
                                    , passiveParam.skill_param_11
                                    , passiveParam.skill_param_12
                                    , passiveParam.skill_param_13
                                    , passiveParam.skill_param_14
                                    , passiveParam.skill_param_15 };

            // The value is skill_param_00 passed through GetDBRevisionValue.
            nRate = GetDBRevisionValue( skillParams[0] );

            return nRate;
        }

        //----------------------------------------------
        //パッシブ：　瀕死チャレンジ
        //----------------------------------------------
        public static bool PassiveChkFunbari( int nowhp, int maxhp, int hp, ref int charaID, ref uint passiveID, ref ESKILLTYPE skillType) {
            // Runs only once nowhp is 0 or less. Among all own and link passives it picks the
            // lowest positive FUNBARI rate, then returns true when hp reaches maxhp times that
            // rate.
            bool bValid = false;

            //  対象じゃない場合は処理終了
            if ( nowhp > 0 ) {
                // A party that still has HP needs no check, so the result is false.
                return bValid;
            }

            //  ゲームの有無
            InGameManager gameMgr = InGameManager.Instance;
            BattleManager battleMgr = BattleManager.Instance;

            if (( SceneGoesParam.Instance == null )
                    || ( gameMgr == null )
                    || ( battleMgr == null )
                    || ( battleMgr.m_BattleActive != true ) )
            {
                    return bValid;
            }

            CharaOnce[] charas = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
            if ( charas == null ) {
                    return bValid;
            }

            MasterDataParamChara parameter = null;
            MasterDataSkillPassive passive = null;

            // Starts at 10.0, which is also what PassiveFunbari returns for other skill types. The
            // "not lower" test below therefore filters those skills out without a separate type
            // check.
            float nearestRate = 10.0f;
            float fRate = 0.0f;

            bool isActive = false;

            //  自身のみ
            for ( int cnta = 0; cnta < charas.Length; cnta++ )
            {
                if ( charas[cnta] == null ) {
                    continue;
                }

                parameter = charas[cnta].m_CharaMasterDataParam;
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                fRate = PassiveFunbari( passive );
                // A candidate is kept only if its rate is positive and strictly lower than the
                // best so far. For equal rates, the first one found wins.
                if (( nearestRate <= fRate )
                        || ( fRate <= 0.0f ) )
                {
                        continue;        
                }

                // The ref outputs record the winning source, slot index and passive fix_id. They
                // are written as soon as a candidate wins, even if the final HP check later
                // returns false.
                skillType = ESKILLTYPE.ePASSIVE;
                nearestRate = fRate;
                charaID = cnta;
                passiveID = passive.fix_id;

                isActive = true;
            }

            for ( int cntb = 0; cntb < charas.Length; cntb++ )
            {
                //  リンクが無い場合は処理終了
                if (( charas[cntb] == null ) || ( charas[cntb].m_LinkParam == null ) ) { 
                    continue;
                }

                GetMasterDataCharaParamChached( charas[cntb].m_LinkParam.m_CharaID, out parameter );
                if ( parameter == null ) {
                    continue;
                }

                GetMasterDataSkillPassiveChached( parameter.link_skill_passive, out passive );
                if ( passive == null ) {
                    continue;
                }
        
                fRate = PassiveFunbari( passive );
                // Link passives replace an own-passive winner only with a strictly lower rate, so
                // an own passive wins a tie.
                if ( ( nearestRate <= fRate )
                        || ( fRate <= 0.0f ) )
                {
                        continue;        
                }

                // Marks the winner as a link passive; charaID is the index of the party slot that
                // holds the link.
                skillType = ESKILLTYPE.eLINKPASSIVE;
                nearestRate = fRate;
                charaID = cntb;
                passiveID = passive.fix_id;

                isActive = true;
            }

            //  スキルが発動しないなら無効
            if ( isActive == false ) {
                return bValid;
            }


            //  上記条件が合えない場合は処理終了
            if ( hp < (int)AvoidErrorMultiple( maxhp, nearestRate ) ) {
                // For example, with maxhp 1000 and a winning rate of 0.5 the threshold is 500: hp
                // 600 gives true and hp 400 gives false. The product is truncated to int before
                // the comparison.
                return bValid;
            }

            bValid = true;

            return bValid;
        }

        //  パッシブスキル 瀕死チャレンジ
        public static float PassiveFunbari( MasterDataSkillPassive passiveParam )
        {
            // 10.0 means "not a FUNBARI skill" to the caller, because it can never be below the
            // caller's starting value.
            float nRate = 10.0f;

            if ( passiveParam.skill_type != ( int )ESKILLPASSIVE_KIND.FUNBARI ) {
                return nRate;
            }

            int[] skillParams = {   passiveParam.skill_param_00
                                    , passiveParam.skill_param_01
                                    , passiveParam.skill_param_02
                                    , passiveParam.skill_param_03
                                    , passiveParam.skill_param_04
                                    , passiveParam.skill_param_05
                                    , passiveParam.skill_param_06
                                    , passiveParam.skill_param_07
                                    , passiveParam.skill_param_08
                                    , passiveParam.skill_param_09
                                    , passiveParam.skill_param_10
                                    , passiveParam.skill_param_11
                                    , passiveParam.skill_param_12
                                    , passiveParam.skill_param_13
                                    , passiveParam.skill_param_14
                                    , passiveParam.skill_param_15 };

            // For FUNBARI skills the rate is skill_param_00 passed through GetDBRevisionValue. The
            // caller accepts it only if it is positive and below 10.0.
            nRate = GetDBRevisionValue( skillParams[0] );

            return nRate;
        }
}
