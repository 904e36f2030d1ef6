/*
 * Works out and shows the preview of a unit build-up for the party build-up menu, and keeps the
 * selection icons and windows in step with it. The preview covers the bonus multipliers from the
 * chosen support unit, the base unit's HP, attack, plus values, level, experience and cost after
 * blending, and the icons for the base, the material slots and the support. The methods share the
 * selection held in m_EvolWorkUnitBase, the m_EvolWorkUnitParts array (read at indices 0 to 5) and
 * m_EvolWorkFriend, and they write their results to labels under m_StatusWindow and to
 * m_BlendMoney. SetupHaveUnitParam sets the party-assign and level-max flags on the sorted unit
 * list, and SetupHaveUnitIconAddParts reads those flags to mark icons for whichever selection
 * window m_WindowNow names. WindowSwitch stores m_WindowNow, toggles the unit and friend windows,
 * loads the saved filter for that window and always ends with ButtonSwitch.
 */
using UnityEngine;
using System;
using ServerDataDefine;

public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq
{
	/*
	===========================================================================
	機　能：合成合計用ステータス
	引　数：なし
	戻り値：なし
	===========================================================================
	*/
	private void SetupBlendAfterStatus()
	{
		// Fills every label of the status window from the current selection. The support bonus is
		// worked out first because fElementBonus is passed to GetTotalEXP in both base branches
		// below. It stays 1.0 when the base or support master data is missing.
		int nTotalExp = 0;
		float fElementBonus = 1.0f;

		// A bonus needs master data for both the base and the support; otherwise all three bonus
		// labels show " - " and the multiplier keeps its default of 1.0.
		if((m_EvolWorkUnitBase != null && m_EvolWorkUnitBase.m_UnitMasterData != null &&
			m_EvolWorkFriend != null && m_EvolWorkFriend.m_UnitMasterData != null))
		{
			// Each matching trait keeps 0.25 before the +1 further down, so one match gives x1.25,
			// both give x1.50 and none gives x1.00.
			float fElementBonusTmp = 0.25f;
			float fKindBonusTmp = 0.25f;
			// The kind bonus is kept when any real kind of the base equals any real kind of the
			// support, and a sub_kind equal to NONE takes no part in the test. For example, base
			// kind A with no sub kind against support kind B with sub kind A keeps 0.25, while A
			// against B with neither having a sub kind drops it to 0.
			if(m_EvolWorkUnitBase.m_UnitMasterData.sub_kind == (uint)MasterDataDefineLabel.KIND_TYPE_DETAIL.NONE)
			{
				if(m_EvolWorkFriend.m_UnitMasterData.sub_kind == (uint)MasterDataDefineLabel.KIND_TYPE_DETAIL.NONE)
				{
					if(m_EvolWorkUnitBase.m_UnitMasterData.kind != m_EvolWorkFriend.m_UnitMasterData.kind)
					{
						fKindBonusTmp = 0.0f;
					}
				}
				else
				{
					if(m_EvolWorkUnitBase.m_UnitMasterData.kind != m_EvolWorkFriend.m_UnitMasterData.kind &&
						m_EvolWorkUnitBase.m_UnitMasterData.kind != m_EvolWorkFriend.m_UnitMasterData.sub_kind)
					{
						fKindBonusTmp = 0.0f;
					}
				}
			}
			else
			{
				if(m_EvolWorkFriend.m_UnitMasterData.sub_kind == (uint)MasterDataDefineLabel.KIND_TYPE_DETAIL.NONE)
				{
					if(m_EvolWorkUnitBase.m_UnitMasterData.kind != m_EvolWorkFriend.m_UnitMasterData.kind &&
						m_EvolWorkUnitBase.m_UnitMasterData.sub_kind != m_EvolWorkFriend.m_UnitMasterData.kind)
					{
						fKindBonusTmp = 0.0f;
					}
				}
				else
				{
					if(m_EvolWorkUnitBase.m_UnitMasterData.kind != m_EvolWorkFriend.m_UnitMasterData.kind &&
						m_EvolWorkUnitBase.m_UnitMasterData.kind != m_EvolWorkFriend.m_UnitMasterData.sub_kind &&
						m_EvolWorkUnitBase.m_UnitMasterData.sub_kind != m_EvolWorkFriend.m_UnitMasterData.kind &&
						m_EvolWorkUnitBase.m_UnitMasterData.sub_kind != m_EvolWorkFriend.m_UnitMasterData.sub_kind)
					{
						fKindBonusTmp = 0.0f;
					}
				}
			}

			// 属性ボーナスチェック
			if(m_EvolWorkUnitBase.m_UnitMasterData.element != m_EvolWorkFriend.m_UnitMasterData.element)
			{
				// Elements are compared only on the single element field, so the element bonus is
				// all or nothing.
				fElementBonusTmp = 0.0f;
			}

			// 属性合計
			fElementBonus = fElementBonusTmp + fKindBonusTmp;

			// 効果抜群
			bool bIsSuperEffect = false;
			// A FRIEND_STATE_PREMIUM support overrides the element and kind checks. The total becomes 2.0,
			// which is x3.00 after the +1, and the separate element and kind labels show " - ".
			if(m_EvolWorkFriend.m_FriendStruct.friend_state == (uint)FRIEND_STATE.FRIEND_STATE_PREMIUM)
			{
				fElementBonusTmp = 0.0f;		// 属性補正
				fKindBonusTmp = 0.0f;			// 種類補正
				fElementBonus = 2.0f;			// 合計値
				bIsSuperEffect = true;			// 効果抜群
			}

			// ボーナス分プラス
			fElementBonusTmp++;
			fKindBonusTmp++;
			fElementBonus++;

			// 属性補正
			string szBonusElement = "x";
			if(bIsSuperEffect == true)
			{
				szBonusElement = " - ";
			}
			else
			{
				// Prints the multiplier as its ones digit, a point and two decimal digits, each
				// taken by scaling and modulo 10. For example, 1.25 gives 1, then 12.5 gives 2,
				// then 125 gives 5, which makes "x1.25". Values reaching here are only 1.0 or 1.25
				// for the parts and at most 3.0 for the total, so one ones digit is enough.
				szBonusElement += (int)((fElementBonusTmp * 1)  % 10) + ".";
				szBonusElement += ((int)((fElementBonusTmp * 10) % 10)).ToString();
				szBonusElement += ((int)((fElementBonusTmp * 100) % 10)).ToString();
			}
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueBonusElement"),szBonusElement);

			// 属性種類
			string szBonusKind = "x";
			if(bIsSuperEffect == true)
			{
				szBonusKind = " - ";
			}
			else
			{
				szBonusKind += (int)((fKindBonusTmp * 1)  % 10) + ".";
				szBonusKind += ((int)((fKindBonusTmp * 10) % 10)).ToString();
				szBonusKind += ((int)((fKindBonusTmp * 100) % 10)).ToString();
			}
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueBonusKind"),szBonusKind);

			// 合計値補正
			string szBonusTotal = "x";
			// The total is always printed, even in the FRIEND_STATE_PREMIUM case, for example 3.0 becomes
			// "x3.00".
			szBonusTotal += (int)((fElementBonus * 1)  % 10) + ".";
			szBonusTotal += ((int)((fElementBonus * 10) % 10)).ToString();
			szBonusTotal += ((int)((fElementBonus * 100) % 10)).ToString();
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueBonusTotal"),szBonusTotal);
		}
		else
		{
			// Without both master data sets no bonus is shown, but the status labels below are
			// still filled using the default multiplier of 1.0.
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueBonusElement"), " - ");
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueBonusKind"), " - ");
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueBonusTotal"), " - ");
		}

		// プラス文字列	
		string szPlusFormat = GameTextUtil.GetText("CHARA_DETAIL_FORMAT_PLUS");
		// This is the plus text for a zero bonus, used by both empty-state branches for the HP and
		// attack labels.
		string szPlusNotUp = string.Format(szPlusFormat,"0");

		// ベース未選択
		if(m_EvolWorkUnitBase == null || m_EvolWorkUnitBase.m_UnitStruct == null)
		{
			// With no base the gained experience is still totalled from the chosen materials, with
			// 0 passed as the base element. So ValueExpTotal reflects the materials while every
			// other value shows 0.
			nTotalExp = GetTotalEXP(ref m_EvolWorkUnitParts,fElementBonus,0);

			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueHP"), 0 + szPlusNotUp);
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueAtk"), 0 + szPlusNotUp);
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueLv"), 0 + " / " + 0);
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueExpNext"), 0);
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueExpTotal"), nTotalExp);
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueMoney"), 0);

			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueHP"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueAtk"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueLv"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueMoney"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));

			// The beginner cost label is cleared whenever no converted cost is to be shown.
			if(m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] != null)
			{
				m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].ClrText();
			}
		}
		else
		{
			MasterDataParamChara BlendCharaParam = m_EvolWorkUnitBase.m_UnitMasterData;
			if(BlendCharaParam != null)
			{
				// BlendCharaW holds the base unit as it is now. Its HP, attack, plus values and
				// level are the reference that later decides whether each after-blend value is
				// shown in the up format and which colour the level gets.
				CharaOnce BlendCharaW = new CharaOnce();

				// Self-linked units pass their link unique id and link point to CharaSetupFromID
				// as well. The after-blend unit further down is built the same way, so both sides
				// of the comparison include the link data.
				if (m_EvolWorkUnitBase.m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK) {
					BlendCharaW.CharaSetupFromID(
						m_EvolWorkUnitBase.m_UnitStruct.id,
						(int)m_EvolWorkUnitBase.m_UnitStruct.level,
						(int)m_EvolWorkUnitBase.m_UnitStruct.limitbreak_lv,
						(int)m_EvolWorkUnitBase.m_UnitStruct.add_pow,
						(int)m_EvolWorkUnitBase.m_UnitStruct.add_hp,
						m_EvolWorkUnitBase.m_UnitStruct.link_unique_id,
						m_EvolWorkUnitBase.m_UnitStruct.link_point
					);
				} else {
					BlendCharaW.CharaSetupFromID(
						m_EvolWorkUnitBase.m_UnitStruct.id,
						(int)m_EvolWorkUnitBase.m_UnitStruct.level,
						(int)m_EvolWorkUnitBase.m_UnitStruct.limitbreak_lv,
						(int)m_EvolWorkUnitBase.m_UnitStruct.add_pow,
						(int)m_EvolWorkUnitBase.m_UnitStruct.add_hp
					);
				}
				

				// 現在のステータス
				uint nMaterialPow  = (uint)BlendCharaW.m_CharaPow;
				uint nMaterialHP = (uint)BlendCharaW.m_CharaHP;
				
				// 素材ユニット合計上限プラス加算分
				uint nPlusTinning = 0;
				// nPlusTinning counts the filled material slots 0 to 5; for example, three
				// materials give 3.
				nPlusTinning += (m_EvolWorkUnitParts[0] != null) ? 1u : 0u;
				nPlusTinning += (m_EvolWorkUnitParts[1] != null) ? 1u : 0u;
				nPlusTinning += (m_EvolWorkUnitParts[2] != null) ? 1u : 0u;
				nPlusTinning += (m_EvolWorkUnitParts[3] != null) ? 1u : 0u;
				nPlusTinning += (m_EvolWorkUnitParts[4] != null) ? 1u : 0u;
				nPlusTinning += (m_EvolWorkUnitParts[5] != null) ? 1u : 0u;

				// 素材合計
				uint nMaterialPlusTotal = 0;
				// This sums add_hp plus add_pow over the filled material slots.
				nMaterialPlusTotal += (m_EvolWorkUnitParts[0] != null) ? (m_EvolWorkUnitParts[0].m_UnitStruct.add_hp + m_EvolWorkUnitParts[0].m_UnitStruct.add_pow) : 0u;
				nMaterialPlusTotal += (m_EvolWorkUnitParts[1] != null) ? (m_EvolWorkUnitParts[1].m_UnitStruct.add_hp + m_EvolWorkUnitParts[1].m_UnitStruct.add_pow) : 0u;
				nMaterialPlusTotal += (m_EvolWorkUnitParts[2] != null) ? (m_EvolWorkUnitParts[2].m_UnitStruct.add_hp + m_EvolWorkUnitParts[2].m_UnitStruct.add_pow) : 0u;
				nMaterialPlusTotal += (m_EvolWorkUnitParts[3] != null) ? (m_EvolWorkUnitParts[3].m_UnitStruct.add_hp + m_EvolWorkUnitParts[3].m_UnitStruct.add_pow) : 0u;
				nMaterialPlusTotal += (m_EvolWorkUnitParts[4] != null) ? (m_EvolWorkUnitParts[4].m_UnitStruct.add_hp + m_EvolWorkUnitParts[4].m_UnitStruct.add_pow) : 0u;
				nMaterialPlusTotal += (m_EvolWorkUnitParts[5] != null) ? (m_EvolWorkUnitParts[5].m_UnitStruct.add_hp + m_EvolWorkUnitParts[5].m_UnitStruct.add_pow) : 0u;
				
				// The base's own plus values join the sum only when at least one material is
				// chosen. The cost set next is the base level times 100 times the material count,
				// so level 10 with three materials costs 3000, and with no materials it is 0.
				if(nPlusTinning > 0)
				{
					nMaterialPlusTotal += (m_EvolWorkUnitBase != null) ? (m_EvolWorkUnitBase.m_UnitStruct.add_hp + m_EvolWorkUnitBase.m_UnitStruct.add_pow) : 0u;
				}

				// 必要お金
				m_BlendMoney = ((m_EvolWorkUnitBase.m_UnitStruct.level) * 100 * nPlusTinning) + (nMaterialPlusTotal * 0);

				// 現在の最大値
				uint nAllHP = (uint)BlendCharaW.m_CharaPlusHP;
				// The plus totals start from the base's current plus values and add each
				// material's. Each is clamped to 99 after every addition, so a base HP plus of 95
				// with a material of 10 ends at 99.
				uint nAllPow = (uint)BlendCharaW.m_CharaPlusPow;
				for(int nPlusTinningLoop = 0; nPlusTinningLoop < m_EvolWorkUnitParts.Length; nPlusTinningLoop++)
				{
					if(m_EvolWorkUnitParts[nPlusTinningLoop] == null)
					{
						continue;
					}

					nAllHP +=  m_EvolWorkUnitParts[nPlusTinningLoop].m_UnitStruct.add_hp;
					nAllPow +=  m_EvolWorkUnitParts[nPlusTinningLoop].m_UnitStruct.add_pow;

					if(nAllHP > 99u){ nAllHP = 99u; }
					if(nAllPow > 99u){ nAllPow = 99u; }
				}

				// 次レベルまでに必要な経験値/合成合計増加量
				nTotalExp = GetTotalEXP(ref m_EvolWorkUnitParts,fElementBonus,BlendCharaParam.element);

				// nBaseExp is the base's experience after blending, and the reached level is
				// looked up from it. nBaseLv holds level_max from master data, which is the number
				// shown after the slash and the cap used for the red level colour.
				int nBaseExp = nTotalExp + (int)m_EvolWorkUnitBase.m_UnitStruct.exp;
				uint nBaseLv = (uint)m_EvolWorkUnitBase.m_UnitMasterData.level_max;
				uint nAfterLv = (uint)CharaUtil.GetLevelFromExp(m_EvolWorkUnitBase.m_UnitMasterData, nBaseExp);
				
				uint nAfterPow = 0;
				uint nAfterHP = 0;
				// The after-blend stats use the reached level and the clamped plus totals.
				// Self-linked units are rebuilt through CharaOnce with their link data. Other
				// units take the master values at the new level and add 10 per HP plus point and 5
				// per attack plus point, so an HP plus of 20 adds 200.
				if(m_EvolWorkUnitBase.m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK) {
					CharaOnce AfterChara = new CharaOnce();
					AfterChara.CharaSetupFromID(
						m_EvolWorkUnitBase.m_UnitStruct.id,
						(int)nAfterLv,
						(int)m_EvolWorkUnitBase.m_UnitStruct.limitbreak_lv,
						(int)nAllPow,
						(int)nAllHP,
						m_EvolWorkUnitBase.m_UnitStruct.link_unique_id,
						m_EvolWorkUnitBase.m_UnitStruct.link_point
					);
					
					nAfterHP = (uint)AfterChara.m_CharaHP;
					nAfterPow = (uint)AfterChara.m_CharaPow;
				} else {
					
					// 合成後
					nAfterHP = (uint)CharaUtil.GetStatusValue(m_EvolWorkUnitBase.m_UnitMasterData, (int)nAfterLv, 2);
					nAfterPow = (uint)CharaUtil.GetStatusValue(m_EvolWorkUnitBase.m_UnitMasterData, (int)nAfterLv, 0);
					
					nAfterHP += nAllHP * 10;
					nAfterPow += nAllPow * 5;
				}

				// 次UP
				int nNextUp = CharaUtil.GetStatusValue(m_EvolWorkUnitBase.m_UnitMasterData, (int)nAfterLv + 1, 3);

				// nNextUp is read for the level after the reached one. The experience still needed
				// is nNextUp minus nBaseExp, or 0 when nBaseExp already meets or passes it. For
				// example, 1200 against 1000 held shows 200.
				int nNextUpFix = 0;
				if(nNextUp > nBaseExp)
				{
					nNextUpFix = nNextUp - nBaseExp;
				}

				// The cost before conversion is kept because the beginner-label test below checks
				// that this original cost was nonzero, even after the conversion has changed
				// m_BlendMoney.
				uint nBlendMoneyColorCheckBack = m_BlendMoney;

				// 徴収率変更0の場合は0固定
				if(MainMenuParam.m_BeginnerBoost != null && MainMenuParam.m_BeginnerBoost.boost_build_money != 100 && m_BlendMoney != 0)
				{
					// The conversion runs only when a beginner boost exists, its build rate is not
					// 100 and there is a nonzero cost to convert.
					m_BlendMoney = MasterDataUtil.ConvertBeginnerBoostBuildMoney(ref MainMenuParam.m_BeginnerBoost,m_BlendMoney);
				}

				bool bIsBeginnerMoneyNOW = false;
				// The cost label is white when the player's money covers the converted cost and
				// red otherwise. The beginner label is filled only in the affordable case with a
				// boost applied.
				if(m_BlendMoney <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money)
				{
					UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueMoney"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
					if(MainMenuParam.m_BeginnerBoost != null && MainMenuParam.m_BeginnerBoost.boost_build_money != 100 && nBlendMoneyColorCheckBack != 0)
					{
						bIsBeginnerMoneyNOW = true;
					}
				}
				else 
				{
					UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueMoney"), ColorUtil.GetColor(APP_COLOR.LABEL_RED));
				}

				// 確定
				if(bIsBeginnerMoneyNOW == true)
				{
					// The beginner label gets the converted cost and is refreshed at once with
					// MessageFixUpdate; every other path here only clears it.
					if(m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] != null)
					{
						m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].ClrText();
						m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].AddText(m_BlendMoney.ToString());
						m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].MessageFixUpdate();
					}
				}
				else
				{
					if(m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] != null)
					{
						m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].ClrText();
					}
				}

				// フォーマット
				string szLabelUp = GameTextUtil.GetText("STR_FORMAT_VALUE_UP");
				string szLabelMAX = GameTextUtil.GetText("STR_FORMAT_VALUE_MAX");
				string szLabelNormal = GameTextUtil.GetText("STR_FORMAT_VALUE_NORMAL");

				// HP
				string szStatusHP = string.Empty + nAfterHP;
				// Each status value uses the up format when it rises above the current value. It
				// uses the max format only when it did not rise and equals the cap, which is
				// 999999 for HP and attack and 99 for plus values. In every other case it uses the
				// normal format, so a rise that reaches the cap still shows as up.
				if(nAfterHP > nMaterialHP) 					// 強化
				{
					szStatusHP = string.Format(szLabelUp,szStatusHP);
				}
				else if(nAfterHP == 999999u)		// 最大値
				{
					szStatusHP = string.Format(szLabelMAX,szStatusHP);
				}
				else														// 通常
				{
					szStatusHP = string.Format(szLabelNormal,szStatusHP);
				}

				// Attack
				string szStatusATTR = string.Empty + nAfterPow;
				if(nAfterPow > nMaterialPow) 					// 強化
				{
					szStatusATTR = string.Format(szLabelUp,szStatusATTR);
				}
				else if(nAfterPow == 999999u)		// 最大値
				{
					szStatusATTR = string.Format(szLabelMAX,szStatusATTR);
				}
				else														// 通常
				{
					szStatusATTR = string.Format(szLabelNormal,szStatusATTR);
				}

				// PlusHP
				string szPlusHP = string.Format(szPlusFormat,nAllHP);
				// Plus values are built from szPlusFormat first and then wrapped in one of the
				// three formats, comparing against the base's current plus values held in
				// BlendCharaW.
				if(nAllHP > (uint)BlendCharaW.m_CharaPlusHP) 					// 強化
				{
					szPlusHP = string.Format(szLabelUp,szPlusHP);
				}
				else if(nAllHP == 99u)		// 最大値
				{
					szPlusHP = string.Format(szLabelMAX,szPlusHP);
				}
				else														// 通常
				{
					szPlusHP = string.Format(szLabelNormal,szPlusHP);
				}

				// PlusAttr
				string szPlusATTR = string.Format(szPlusFormat,nAllPow);
				if(nAllPow > (uint)BlendCharaW.m_CharaPlusPow) 					// 強化
				{
					szPlusATTR = string.Format(szLabelUp,szPlusATTR);
				}
				else if(nAllPow == 99u)		// 最大値
				{
					szPlusATTR = string.Format(szLabelMAX,szPlusATTR);
				}
				else														// 通常
				{
					szPlusATTR = string.Format(szLabelNormal,szPlusATTR);
				}

				// 現在のステータス
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueHP"), szStatusHP + szPlusHP);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueAtk"), szStatusATTR + szPlusATTR);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueLv"), nAfterLv+" / "+nBaseLv);

				// 次のレベルまでの経験値
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueExpNext"), nNextUpFix);

				// 獲得経験値
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueExpTotal"), nTotalExp);
				
				// 必要なお金
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueMoney"), m_BlendMoney);
				
				// The level is light blue when it rises, even if it reaches the cap. Otherwise it
				// is red when it already equals level_max, and white in every other case.
				if(nAfterLv > (uint)BlendCharaW.m_CharaLevel)
				{
					UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueLv"), ColorUtil.GetColor(APP_COLOR.LABEL_LIGHT_BLUE));
				}
				else if(nAfterLv == nBaseLv)
				{
					UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueLv"), ColorUtil.GetColor(APP_COLOR.LABEL_RED));
				}
				else
				{
					UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueLv"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
				}
			}
			else
			{
				// Base master data is missing here. Every label is reset as in the no-base branch,
				// except that gained experience also shows 0, and an error is logged.
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueHP"), 0 + szPlusNotUp);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueAtk"), 0 + szPlusNotUp);
				
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueLv"), 0 + " / " + 0);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueExpNext"), 0);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueExpTotal"), 0);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_StatusWindow,"ValueMoney"), 0);
				
				UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueHP"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
				UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueAtk"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
				UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueLv"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
				UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_StatusWindow,"ValueMoney"), ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));

				if(m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER] != null)
				{
					m_BeginnerLabelSwitch[OBJECT_COST_BEGINNER].ClrText();
				}

				Debug.LogError("MasterData None!");
			}
		}
	}

	/*
	===========================================================================
	機　能：表示中のユニットフィルタ対象に素材マークを設定/解除
	引　数：なし
	戻り値：なし
	===========================================================================
	*/
	private void SetupHaveUnitIconAddParts()
	{
		// Marks icons in the sorted unit list for the selection window named by m_WindowNow; any
		// other window value leaves the icons untouched. A missing or empty list returns at once,
		// and entries without an icon are skipped.
		if(m_SortListUnit == null || m_SortListUnit.m_BufferSize <= 0)
		{
			return;
		}

		// In base selection every icon loses the select-NG mark except the current base's own
		// icon, whose mark is left as it was.
		if(m_WindowNow == WINDOW_UNIT_BASE)
		{
			for(int nListLoop = 0; nListLoop < m_SortListUnit.m_BufferSize; nListLoop++)
			{
				if(m_SortListUnit[nListLoop] == null || m_SortListUnit[nListLoop].m_UnitIconParts == null)
				{
					continue;
				}

				// 素材NGチェック
				bool bNG = false;
				// bNG is true for a unit already picked as the base or placed in any material
				// slot. Such units never show the party mark, even when they are in a party.
				if(m_SortListUnit[nListLoop] == m_EvolWorkUnitBase)
				{
					bNG = true;
				}
				else if(m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[0] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[1] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[2] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[3] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[4] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[5])
				{
					bNG = true;
				}

				// パーティ編成中素材
				if(m_SortListUnit[nListLoop].m_CharaPartyAssign == false || bNG == true)
				{
					m_SortListUnit[nListLoop].m_UnitIconParts.DelObjectPartyAssign();
				}
				else
				{
					m_SortListUnit[nListLoop].m_UnitIconParts.SetObjectPartyAssign();
				}

				// 素材・パーティフォーカス除外
				if(m_SortListUnit[nListLoop] != m_EvolWorkUnitBase)
				{
					m_SortListUnit[nListLoop].m_UnitIconParts.DelObjectSelectNG();
				}
			}
			
			// The list filter mask is reapplied only when no element filter is selected and the
			// sort type is 99; the same check closes the material branch.
			if(MainMenuParam.m_FilterSelectElement == MainMenuUtil.FilterSelectInfo.SELECT_NONE)
			{
				if(m_SortListUnitSortType == 99)
				{
					SetUnitListFilterMask(m_SortListUnitSortType);
				}
			}
		}
		else if(m_WindowNow == WINDOW_UNIT_PARTS)
		{
			for(int nListLoop = 0; nListLoop < m_SortListUnit.m_BufferSize; nListLoop++)
			{
				if(m_SortListUnit[nListLoop] == null || m_SortListUnit[nListLoop].m_UnitIconParts == null)
				{
					continue;
				}
				
				// 素材NGチェック
				if(m_SortListUnit[nListLoop].m_CharaPartyAssign == true ||
					m_SortListUnit[nListLoop].m_CharaFavorite == true ||
					m_SortListUnit[nListLoop] == m_EvolWorkUnitBase ||
					m_SortListUnit[nListLoop].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK ||
					m_SortListUnit[nListLoop].m_UnitStruct.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_ASSIST)
				{
					m_SortListUnit[nListLoop].m_UnitIconParts.SetObjectSelectNG();
				}
				else
				{
					m_SortListUnit[nListLoop].m_UnitIconParts.DelObjectSelectNG();
				}
				
				// 素材NGチェック
				bool bNG = false;
				if(m_SortListUnit[nListLoop] == m_EvolWorkUnitBase)
				{
					bNG = true;
				}
				else if(m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[0] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[1] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[2] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[3] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[4] ||
						m_SortListUnit[nListLoop] == m_EvolWorkUnitParts[5])
				{
					bNG = true;
				}
				
				// パーティ編成中素材
				if(m_SortListUnit[nListLoop].m_CharaPartyAssign == false || bNG == true)
				{
					m_SortListUnit[nListLoop].m_UnitIconParts.DelObjectPartyAssign();
				}
				else
				{
					m_SortListUnit[nListLoop].m_UnitIconParts.SetObjectPartyAssign();
				}
			}
			
			if(MainMenuParam.m_FilterSelectElement == MainMenuUtil.FilterSelectInfo.SELECT_NONE)
			{
				if(m_SortListUnitSortType == 99)
				{
					SetUnitListFilterMask(m_SortListUnitSortType);
				}
			}
		}
	}
	
	/*
	===========================================================================
	機　能：ウィンドウ開閉
	引　数：ウィンドウタイプ
	戻り値：なし
	===========================================================================
	*/
	private void WindowSwitch(int nWindowType)
	{
		// m_WindowNow is stored before the switch, so WINDOW_NONE and unknown types are stored
		// too, and ButtonSwitch runs at the end in every case. WINDOW_NONE leaves both window
		// objects as they are.
		m_WindowNow = nWindowType;

		switch (nWindowType)
		{
			case WINDOW_NONE:
				// 全閉じ
				break;
			case WINDOW_UNIT_BASE:
				// ベースユニット選択用
				UnityUtil.SetObjectEnabled(m_WindowObjectUnit,true);
				UnityUtil.SetObjectEnabled(m_WindowObjectFriend,false);
				MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_LVUP_SEL_BASE"));
				// The base and material windows share the saved build-unit filter, while the
				// friend window uses the build-friend filter. When nothing is saved, the dialog
				// filter values in MainMenuParam keep their previous contents.
				LocalSaveFilter bFilterInfo1 = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeBuildUnit();
				if(bFilterInfo1 != null)
				{
					MainMenuParam.m_DialogFilterSelectElement = bFilterInfo1.m_FilterElements;
					MainMenuParam.m_DialogFilterSelectKind = bFilterInfo1.m_FilterKinds;
					MainMenuParam.m_DialogFilterSelectKindSub = bFilterInfo1.m_FilterKindsSub;
					MainMenuParam.m_DialogFilterSelectPriority = bFilterInfo1.m_FilterPriority;
				}
				break;
			case WINDOW_UNIT_PARTS:
				// 素材ユニット選択用
				if(UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_UNIT_SELECT]) == false)
				{
					// A 2D effect is spawned at the unit-select button, under this object, only
					// when that button is currently disabled at the moment of switching.
					Vector3 bEffectPosition = m_LinkerObject[LINKER_BUTTON_UNIT_SELECT].transform.position;
					Singleton<EffectManager>.Instance.CreateEffect2D(ref bEffectPosition, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveS, gameObject);
				}

				UnityUtil.SetObjectEnabled(m_WindowObjectUnit,true);
				UnityUtil.SetObjectEnabled(m_WindowObjectFriend,false);
				MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_LVUP_SEL_PARTS"));
				LocalSaveFilter bFilterInfo3 = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeBuildUnit();
				if(bFilterInfo3 != null)
				{
					MainMenuParam.m_DialogFilterSelectElement = bFilterInfo3.m_FilterElements;
					MainMenuParam.m_DialogFilterSelectKind = bFilterInfo3.m_FilterKinds;
					MainMenuParam.m_DialogFilterSelectKindSub = bFilterInfo3.m_FilterKindsSub;
					MainMenuParam.m_DialogFilterSelectPriority = bFilterInfo3.m_FilterPriority;
				}
				break;
			case WINDOW_FRIEND:
				// サポートユニット選択用
				UnityUtil.SetObjectEnabled(m_WindowObjectUnit,false);
				UnityUtil.SetObjectEnabled(m_WindowObjectFriend,true);
				MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_LVUP_SEL_FRIEND"));
				LocalSaveFilter bFilterInfo2 = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeBuildFriend();
				if(bFilterInfo2 != null)
				{
					MainMenuParam.m_DialogFilterSelectElement = bFilterInfo2.m_FilterElements;
					MainMenuParam.m_DialogFilterSelectKind = bFilterInfo2.m_FilterKinds;
					MainMenuParam.m_DialogFilterSelectKindSub = bFilterInfo2.m_FilterKindsSub;
					MainMenuParam.m_DialogFilterSelectPriority = bFilterInfo2.m_FilterPriority;
				}
				break;
			default:
				Debug.LogError("WindowSwitch Type Error!");
				break;
		}

		ButtonSwitch();
	}

	/*
	===========================================================================
	機　能：ソート用状態セット
	引　数：なし
	戻り値：なし
	===========================================================================
	*/
	private void SetupHaveUnitParam()
	{
		// Recomputes the sort flags of the sorted unit list in three passes: a reset, then party
		// membership, then the level cap. A null list returns, and null entries are skipped in
		// each pass.
		if(m_SortListUnit == null)
		{
			return;
		}
		
		for(int nHaveUnitInitLoop = 0; nHaveUnitInitLoop < m_SortListUnit.m_BufferSize; nHaveUnitInitLoop++)
		{
			if(m_SortListUnit[nHaveUnitInitLoop] == null)
			{
				continue;
			}
			// m_CharaSkillMax, m_CharaPlusMaxPow and m_CharaPlusMaxHP are cleared here and are not
			// set again by this method.
			m_SortListUnit[nHaveUnitInitLoop].m_CharaPartyAssign = false;
			m_SortListUnit[nHaveUnitInitLoop].m_CharaLevelMax = false;
			m_SortListUnit[nHaveUnitInitLoop].m_CharaSkillMax = false;
			m_SortListUnit[nHaveUnitInitLoop].m_CharaPlusMaxPow = false;
			m_SortListUnit[nHaveUnitInitLoop].m_CharaPlusMaxHP = false;
		}
		
		for(int nHaveUnitLoop = 0; nHaveUnitLoop < m_SortListUnit.m_BufferSize; nHaveUnitLoop++)
		{
			if(m_SortListUnit[nHaveUnitLoop] == null)
			{
				continue;
			}
			
			// A unit is party-assigned when its unique_id appears in any member slot of any party.
			// The break leaves only the member loop, so later parties are still scanned, but the
			// result cannot change back to false.
			long nHaveUnitID = m_SortListUnit[nHaveUnitLoop].m_UnitStruct.unique_id;
			bool bPartyAssign = false;
			for(int nPartyNumLoop = 0; nPartyNumLoop < Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length; nPartyNumLoop++)
			{
				if(Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[nPartyNumLoop] == null)
				{
					continue;
				}
				
				for(int nPartyMemberLoop = 0; nPartyMemberLoop < Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[nPartyNumLoop].Length; nPartyMemberLoop++)
				{
					if(Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[nPartyNumLoop][nPartyMemberLoop] == null || 
					   Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[nPartyNumLoop][nPartyMemberLoop].unique_id != nHaveUnitID)
					{
						continue;
					}
					
					bPartyAssign = true;
					break;
				}
			}
			m_SortListUnit[nHaveUnitLoop].m_CharaPartyAssign = (bPartyAssign);
		}
		
		for(int nHaveUnitLoop = 0; nHaveUnitLoop < m_SortListUnit.m_BufferSize; nHaveUnitLoop++)
		{
			// A unit gets m_CharaLevelMax when its level is at or above level_max; a unit with
			// missing master data keeps it false.
			if(m_SortListUnit[nHaveUnitLoop] == null ||
				m_SortListUnit[nHaveUnitLoop].m_UnitMasterData == null ||
				m_SortListUnit[nHaveUnitLoop].m_UnitMasterData.level_max > (long)(m_SortListUnit[nHaveUnitLoop].m_UnitStruct.level))
			{
				continue;
			}
			
			m_SortListUnit[nHaveUnitLoop].m_CharaLevelMax = (true);
		}
	}

	/*
	===========================================================================
	機　能：Iconセット
	引　数：なし
	戻り値：なし
	===========================================================================
	*/
	private void SetupBlendPartsUnitIcon(MainMenuPartsCharaIcon cCharaIconParts,PacketStructUnit cPacketUnit,PacketStructUnit cPacketFriendLink,uint unUnitID)
	{
		// Fills one icon from the unit packet when its master data is found, otherwise from
		// unUnitID, and otherwise shows an empty icon. A null icon part returns without changes.
		if(cCharaIconParts == null)
		{
			return;
		}
		
		bool bCharaMaster = false;
		if(cPacketUnit != null)
		{
			MasterDataParamChara bCharaParam = MasterDataUtil.GetCharaParamFromID(cPacketUnit.id);
			if(bCharaParam != null)
			{
				bCharaMaster = true;
				cCharaIconParts.SetObjectIcon(bCharaParam);
				
				// The icon shows the level against level_max, with add_hp plus add_pow shown as
				// one plus total.
				uint nAddTotal = (cPacketUnit.add_hp + cPacketUnit.add_pow);
				uint nLevel = cPacketUnit.level;
				uint nLevelMax = (uint)bCharaParam.level_max;
				cCharaIconParts.SetObjectLevelAndPlus(nLevel,nLevelMax,nAddTotal);

				// Any link_info other than none clears the old link display before the new one is
				// set, so it is rebuilt from the unit and its linked packet each time. Units with
				// no link only have it cleared.
				if(cPacketUnit.link_info != (uint)ServerDataDefine.LINK_INFO.LINK_INFO_NONE)
				{
                    cCharaIconParts.DelObjectLink();

					cCharaIconParts.SetObjectLink(cPacketUnit,cPacketFriendLink);
				}
				else{
					cCharaIconParts.DelObjectLink();
					}
			}
			else
			{
				Debug.LogError("MasterData None! - "+cPacketUnit.id);
			}
		}
		
		// Reached when the packet is null or its master data is missing. SetupBlendUnitIcon passes
		// 0 as unUnitID for every slot, so there such a slot gets the empty icon.
		if(bCharaMaster == false)
		{
			// マスターを読めなかった場合
			if(unUnitID != 0)
			{
				MasterDataParamChara bCharaParam = MasterDataUtil.GetCharaParamFromID(unUnitID);
				if(bCharaParam != null)
				{
					cCharaIconParts.SetObjectIcon(bCharaParam);
					cCharaIconParts.DelObjectLevel();
					cCharaIconParts.DelObjectLink();
				}
				else
				{
					Debug.LogError("CharaMaster None! - "+unUnitID);
					cCharaIconParts.SetObjectIcon(null);
					cCharaIconParts.DelObjectLevel();
					cCharaIconParts.DelObjectLink();
				}
			}
			else
			{
				// 未設定アイコンにしたい
				cCharaIconParts.SetObjectIcon(null);
				cCharaIconParts.DelObjectLevel();
				cCharaIconParts.DelObjectLink();
			}
		}
	}
	
	/*
	===========================================================================
	機　能：アイコンセットプリセット
	引　数：なし
	戻り値：なし
	===========================================================================
	*/
	private void SetupBlendUnitIcon()
	{
		// Icon slot 0 shows the base, slots 1 to 6 the materials in order, and slot 7 the support
		// unit together with its linked unit. An empty selection gives a null packet, and so an
		// empty icon.
		PacketStructUnit cPacketBaseUnit = (m_EvolWorkUnitBase != null) ? (m_EvolWorkUnitBase.m_UnitStruct) : (null);
		PacketStructUnit cPacketParts1Unit = (m_EvolWorkUnitParts[0] != null) ? (m_EvolWorkUnitParts[0].m_UnitStruct) : (null);
		PacketStructUnit cPacketParts2Unit = (m_EvolWorkUnitParts[1] != null) ? (m_EvolWorkUnitParts[1].m_UnitStruct) : (null);
		PacketStructUnit cPacketParts3Unit = (m_EvolWorkUnitParts[2] != null) ? (m_EvolWorkUnitParts[2].m_UnitStruct) : (null);
		PacketStructUnit cPacketParts4Unit = (m_EvolWorkUnitParts[3] != null) ? (m_EvolWorkUnitParts[3].m_UnitStruct) : (null);
		PacketStructUnit cPacketParts5Unit = (m_EvolWorkUnitParts[4] != null) ? (m_EvolWorkUnitParts[4].m_UnitStruct) : (null);
		PacketStructUnit cPacketParts6Unit = (m_EvolWorkUnitParts[5] != null) ? (m_EvolWorkUnitParts[5].m_UnitStruct) : (null);
		PacketStructUnit cPacketFriendUnit = (m_EvolWorkFriend != null) ? (m_EvolWorkFriend.m_FriendStruct.unit) : (null);
		PacketStructUnit cPacketFriendLinkUnit = (m_EvolWorkFriend != null) ? (m_EvolWorkFriend.m_FriendStruct.unit_link) : (null);
		
		SetupBlendPartsUnitIcon(m_BlendUnitIconParts[0],cPacketBaseUnit,null,0);
		SetupBlendPartsUnitIcon(m_BlendUnitIconParts[1],cPacketParts1Unit,null,0);
		SetupBlendPartsUnitIcon(m_BlendUnitIconParts[2],cPacketParts2Unit,null,0);
		SetupBlendPartsUnitIcon(m_BlendUnitIconParts[3],cPacketParts3Unit,null,0);
		SetupBlendPartsUnitIcon(m_BlendUnitIconParts[4],cPacketParts4Unit,null,0);
		SetupBlendPartsUnitIcon(m_BlendUnitIconParts[5],cPacketParts5Unit,null,0);
		SetupBlendPartsUnitIcon(m_BlendUnitIconParts[6],cPacketParts6Unit,null,0);
		SetupBlendPartsUnitIcon(m_BlendUnitIconParts[7],cPacketFriendUnit,cPacketFriendLinkUnit,0);
	}

	/*
	===========================================================================
	機　能：ユニット強化用ソートチェック
	引　数：なし
	戻り値：なし
	===========================================================================
	*/
	private bool TinningFriend(PacketStructFriend cFriend)
	{
		// Returns false for every friend passed in.
		return false;
	}
}
