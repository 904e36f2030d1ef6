/*
 * Computes leader-skill and passive-skill effects for battle from the master data of the character
 * in a given party slot. Each public getter first checks the singletons, the slot range,
 * ChkFriendRegisterStatus and the character's master data. On any failure it returns a neutral
 * value: 1.0 for rates, 0 for times and heal rates, the input card, or false. The damage-rate
 * getters follow the add_fix_id chain and fold each link's rate into a running value with
 * AvoidErrorMultiple, while the other getters read only the first leader skill row. The two
 * counter methods store a built activity in the first empty slot of an array the caller owns.
 */
using UnityEngine;

/// <summary>
/// インゲーム用ユーティリティクラス
/// </summary>
public static partial class InGameUtil
{
	/// <summary>
	/// リーダースキルダメージ判定(通常）
	/// </summary>
	/// <param name="skillLeader">スキル</param>
	private static float ChkLeaderSkillDamageRateUsually(MasterDataSkillLeader skillLeader, CharaOnce atkChara, int nHeal)
	{
		// Picks one rate for one leader skill row. The branches are exclusive, so only the first
		// effect found active (value 2) is evaluated, in this order: element, kind, full HP, low
		// HP, flip count, then the generic type-1 skill. nHeal is added to the current party HP
		// before every HP condition is tested.
		InGameManager inGameManager = Singleton<InGameManager>.Instance;

		// Neutral multiplier returned whenever no branch applies.
		float damageRate = 1.0f;

		// A missing manager, skill or attacker yields the neutral 1.0.
		if( null == inGameManager || null == skillLeader || null == atkChara ) return damageRate;

		//------------------------------------------------------------
		// リーダースキル倍率
		//------------------------------------------------------------
		//タイプ指定ダメージアップ
		if( skillLeader.skill_powup_elem_active == 2 )
		{
			if( skillLeader.skill_powup_elem_active == 2 && skillLeader.skill_powup_elem_type == atkChara.m_CharaMasterDataParam.element )
			{
				// Status 1 or 3 enables the boost; any other status leaves the rate at 1.0.
				if( skillLeader.skill_powup_elem_status == 1 || skillLeader.skill_powup_elem_status == 3 )
				{
					// The stored rate goes through GetDBRevisionValue before use, as do the other
					// master-data rates in this method except the flip table.
					float skillRate = GetDBRevisionValue(skillLeader.skill_powup_elem_rate);
					damageRate = AvoidErrorMultiple( damageRate, skillRate );
				}
			}
		}
		//系統ダメージアップ
		else if( skillLeader.skill_powup_kind_active == 2 )
		{
			if( skillLeader.skill_powup_kind_active == 2 && skillLeader.skill_powup_kind_type == atkChara.kind || skillLeader.skill_powup_kind_type == atkChara.kind_sub )
			{
				// Same status gate as the element branch, applied to the kind boost rate.
				if( skillLeader.skill_powup_kind_status == 1 || skillLeader.skill_powup_kind_status == 3 )
				{
					float skillRate = GetDBRevisionValue(skillLeader.skill_powup_kind_rate);
					damageRate = AvoidErrorMultiple( damageRate, skillRate );
				}
			}
		}
		//フルパーティ時ダメージアップ
		else if( skillLeader.skill_hpfull_powup_active == 2 )
		{
			//死亡状態で最終ダメージチェックを通過することはない
			if( skillLeader.skill_hpfull_powup_active == 2 && ( inGameManager.m_PlayerParty.m_PartyTotalHP + nHeal ) >= inGameManager.m_PlayerParty.m_PartyTotalHPMax )
			{
				// Applies when total HP plus the pending heal reaches the maximum; for example,
				// 950 HP plus a 50 heal against a 1000 maximum qualifies.
				float skillRate = GetDBRevisionValue(skillLeader.skill_hpfull_powup_rate);
				damageRate = AvoidErrorMultiple( damageRate, skillRate );
			}
		}
		//HP低下ダメージアップ
		else if( skillLeader.skill_hpdown_powup_active == 2 )
		{
			if( skillLeader.skill_hpdown_powup_active == 2 )
			{
				//現在のHP割合
				float hp = inGameManager.m_PlayerParty.m_PartyTotalHP + nHeal;
				float hpMax = inGameManager.m_PlayerParty.m_PartyTotalHPMax;

				// Starts at 1.0, so a party at or below 0 HP is compared as if at full ratio
				// instead of dividing a non-positive value.
				float damageRatio = 1.0f;

				//死亡状態で最終ダメージチェックを通過することはない
				if( hp > 0.0f )
				{
					// Example: 250 HP plus a 50 heal against a 1200 maximum gives 0.25.
					damageRatio = hp / hpMax;
				}

				//設定された割合以下ならダメージアップ
				float hpBorder = GetDBRevisionValue(skillLeader.skill_hpdown_powup_border);
				// The boost applies when the ratio is at or below the revised border, so the
				// border itself counts.
				if( damageRatio <= hpBorder )
				{
					float skillRate = GetDBRevisionValue(skillLeader.skill_hpdown_powup_rate);
					damageRate = AvoidErrorMultiple( damageRate, skillRate );
				}
			}
		}
		//めくりダメージアップ
		else if( skillLeader.skill_mekuri_powup_active == 2 )
		{
			//めくり段数
			FieldsStatus fieldsStatus = new FieldsStatus()
			{
				m_PanelItem			= 0,
				m_PanelItemTotal	= 0,
				m_PanelCount		= 0,
				m_PanelTotal		= 0,
				m_Money				= 0,
				m_MoneyTotal		= 0,
			};

			// Fills the zeroed struct from the cached field state; only m_PanelItem is read
			// afterwards.
			GetFieldsStatusChached( ref fieldsStatus );

			float rate = 1.0f;

			// Step table on m_PanelItem: 0–4 gives 1.1, 5–8 gives 1.2, 9–12 gives 1.3, 13–16 gives
			// 1.4, 17–20 gives 1.5, 21–24 gives 2.0, and 25 or more gives 3.0. For example, 10
			// gives 1.3. These rates are used as written, without GetDBRevisionValue.
			if( fieldsStatus.m_PanelItem < 5 ) {
				rate = 1.1f;
			} else if( fieldsStatus.m_PanelItem < 9 ) {
				rate = 1.2f;
			} else if( fieldsStatus.m_PanelItem < 13 ) {
				rate = 1.3f;
			} else if( fieldsStatus.m_PanelItem < 17 ) {
				rate = 1.4f;
			} else if( fieldsStatus.m_PanelItem < 21 ) {
				rate = 1.5f;
			} else if( fieldsStatus.m_PanelItem < 25 ) {
				rate = 2.0f;
			} else {
				rate = 3.0f;
			}

			// Once this branch is entered the rate always changes, since even 0 flipped panels
			// gives 1.1.
			damageRate = AvoidErrorMultiple( damageRate, rate );
		}
		//汎用スキル
		else if( skillLeader.skill_type == 1 )
		{
			// Layout used here: index 0 selects the matching mode, 1–5 hold element values, 6–10
			// hold kind values and 12 holds the rate. Zero entries mean unused and are skipped.
			int[] skill_value = new int[]
			{
				skillLeader.skill_value_00,
				skillLeader.skill_value_01,
				skillLeader.skill_value_02,
				skillLeader.skill_value_03,
				skillLeader.skill_value_04,
				skillLeader.skill_value_05,
				skillLeader.skill_value_06,
				skillLeader.skill_value_07,
				skillLeader.skill_value_08,
				skillLeader.skill_value_09,
				skillLeader.skill_value_10,
				skillLeader.skill_value_11,
				skillLeader.skill_value_12,
				skillLeader.skill_value_13,
				skillLeader.skill_value_14,
				skillLeader.skill_value_15,
			};

			bool applieds;

			// With mode 2 the skill applies only if every nonzero kind entry equals the attacker's
			// kind or kind_sub and every nonzero element entry equals its element; all-zero lists
			// leave it applied. Example: kinds {3,0,0,0,0} and all-zero elements, with attacker
			// kind 3, applies.
			if( 2 == skill_value[0] )
			{//OR
				applieds = true;

				for( int i = 6; i <= 10; i++ )
				{
					if( skill_value[i] == 0 ) continue;
					if( skill_value[i] == atkChara.kind || skill_value[i] == atkChara.kind_sub ) continue;
					applieds = false;
					break;
				}

				for( int i = 1; i <= 5; i++ )
				{
					if( skill_value[i] == 0 ) continue;
					if( skill_value[i] == atkChara.m_CharaMasterDataParam.element ) continue;
					applieds = false;
					break;
				}
			}
			else
			{//AND
				// Any other mode applies as soon as one nonzero kind entry or one nonzero element
				// entry matches the attacker; with every entry zero it never applies.
				applieds = false;

				for( int i = 6; i <= 10; i++ )
				{
					if( skill_value[i] == 0 ) continue;
					if( skill_value[i] != atkChara.kind && skill_value[i] != atkChara.kind_sub ) continue;
					applieds = true;
					break;
				}

				for( int i = 1; i <= 5; i++ )
				{
					if( skill_value[i] == 0 ) continue;
					if( skill_value[i] != atkChara.m_CharaMasterDataParam.element ) continue;
					applieds = true;
					break;
				}
			}

			// applieds depends only on the mode checks above; indices 11 and 13–15 play no part in
			// this branch.
			if( applieds )
			{
				// The rate comes from index 12 after revision.
				float omitRatio = GetDBRevisionValue(skill_value[12]);
				damageRate = AvoidErrorMultiple( damageRate, omitRatio );
			}
		}

		return damageRate;
	}

	/// <summary>
	/// リーダースキルダメージ判定(条件）
	/// </summary>
	/// <param name="skillLeader">スキル</param>
	public static float ChkLeaderSkillDamageRateCondition(MasterDataSkillLeader skillLeader)
	{
		// Condition-based counterpart of the usual check, reading live BattleManager state instead
		// of an attacker. Only the first active branch is evaluated, in the order color, hands,
		// generic type 2.
		BattleManager battleManager = Singleton<BattleManager>.Instance;

		float damageRate = 1.0f;

		if( null == battleManager || null == skillLeader ) return damageRate;

		//------------------------------------------------------------
		// 判定に使用するフラグを参照
		//------------------------------------------------------------
		//色ダメージアップ
		if( skillLeader.skill_damageup_color_active == 2 )
		{
			// m_ActiveSkillElement is indexed by element value; a null array means no condition
			// can be counted.
			bool[] skillElement = battleManager.m_ActiveSkillElement;

			if( skillElement == null ) return damageRate;

			int skillElementConditionCount = 0;

			for( int i = 0; i < skillElement.Length; i++ )
			{
				// The ALL index is excluded, so flags set for three elements plus ALL count as 3.
				if( i == (int)MasterDataDefineLabel.ElementType.ALL ) continue;
				if( skillElement[i] == false ) continue;

				skillElementConditionCount++;
			}

			//成立していない場合
			if( skillElementConditionCount < skillLeader.skill_damageup_color_count ) return damageRate;

			// Reached only when at least skill_damageup_color_count element flags are set.
			float skillRate = GetDBRevisionValue(skillLeader.skill_damageup_color_rate);
			damageRate = AvoidErrorMultiple( damageRate, skillRate );
		}
		//手数ダメージアップ
		else if( skillLeader.skill_damageup_hands_active == 2 )
		{
			// m_AttackFixReqInputNum is compared with the required hand count; an equal count
			// qualifies.
			int hands = battleManager.m_AttackFixReqInputNum;

			//成立していない場合
			if( hands < skillLeader.skill_damageup_hands_count ) return damageRate;

			float skillRate = GetDBRevisionValue(skillLeader.skill_damageup_hands_rate);
			damageRate = AvoidErrorMultiple( damageRate, skillRate );
		}
		//汎用スキル
		else if( skillLeader.skill_type == 2 )
		{
			// Generic type-2 skills delegate to the cost matcher, which returns 1.0 when its
			// conditions fail.
			float omitRatio = GetLeaderSkillDamageUPConditionCost( skillLeader );
			damageRate = AvoidErrorMultiple( damageRate, omitRatio );
		}

		return damageRate;
	}

	/// <summary>
	/// リーダースキルのダメージ倍率を取得
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	public static float GetLeaderSkillDamageRate(int charaIdx, CharaOnce chara, int nHeal)
	{
		// The leader skill comes from the character in slot charaIdx, but its conditions are
		// tested against the chara argument, so the two can be different characters.
		float damageRate = 1.0f;

		if( null == Singleton<SceneGoesParam>.Instance				) return damageRate;
		if( null == Singleton<InGameManager>.Instance				) return damageRate;
		if( null == Singleton<InGameManager>.Instance.m_PlayerParty	) return damageRate;

		// The slot index must lie in 0..MAX_PLAYER_CHARA_SLOT−1 before the party array is indexed.
		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return damageRate;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return damageRate;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return damageRate;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return damageRate;

		MasterDataSkillLeader skillLeader = null;

		// A failed lookup leaves skillLeader null, so the loop below is skipped and 1.0 is kept.
		GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeader );

		float skillRate = 1.0f;

		// Walks the add_fix_id chain, evaluating each row on its own and folding its rate into the
		// running value; the loop ends when a lookup yields null.
		while(skillLeader != null)
		{
			skillRate = ChkLeaderSkillDamageRateUsually(skillLeader, chara, nHeal);
			// Each link's own result starts from 1.0, so a link whose conditions fail contributes
			// the neutral value.
			damageRate = AvoidErrorMultiple( damageRate, skillRate );

			//追加のリーダースキルをチェック
			GetMasterDataSkillLeaderChached( skillLeader.add_fix_id, out skillLeader );
		}

		return damageRate;
	}

	/// <summary>
	/// リーダースキルのダメージ条件倍率を取得
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	public static float GetLeaderSkillDamageRateCondition(int charaIdx)
	{
		// Same slot, friend and master-data checks as GetLeaderSkillDamageRate; the index test
		// here is the same range written as charaIdx > MAX−1.
		InGameManager inGameManager = Singleton<InGameManager>.Instance;

		float damageRate = 1.0f;

		if( null == Singleton<SceneGoesParam>.Instance			) return damageRate;
		if( null == inGameManager								) return damageRate;
		if( null == inGameManager.m_PlayerParty					) return damageRate;

		if( charaIdx < 0 || GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1 < charaIdx	) return damageRate;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return damageRate;

		CharaOnce theChara = inGameManager.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return damageRate;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return damageRate;

		//------------------------------------------------------------
		// ダメージ倍率判定
		//------------------------------------------------------------
		MasterDataSkillLeader skillLeader = null;

		GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeader );

		//------------------------------------------------------------
		// リーダースキル倍率
		//------------------------------------------------------------
		float skillRate = 1.0f;

		// Each chained row is evaluated with ChkLeaderSkillDamageRateCondition. Its result depends
		// only on the skill row and BattleManager, not on this character.
		while(skillLeader != null)
		{
			skillRate = ChkLeaderSkillDamageRateCondition(skillLeader);
			damageRate = AvoidErrorMultiple( damageRate, skillRate );

			//追加のリーダースキルをチェック
			GetMasterDataSkillLeaderChached( skillLeader.add_fix_id, out skillLeader );
		}

		return damageRate;
	}

	/// <summary>
	/// リーダースキルのダメージ軽減倍率を取得
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	/// <param name="element">受けた面</param>
	public static float GetLeaderSkillDamageDecrease(int charaIdx, int element)
	{
		// Returns a multiplier for incoming damage, starting at 1.0. Only the first leader skill
		// row is read; there is no add_fix_id chain.
		float damageDecreaseRate = 1.0f;

		if( null == Singleton<SceneGoesParam>.Instance			) return damageDecreaseRate;
		if( null == Singleton<InGameManager>.Instance			) return damageDecreaseRate;

		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return damageDecreaseRate;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return damageDecreaseRate;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return damageDecreaseRate;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return damageDecreaseRate;

		MasterDataSkillLeader skillLeaderData;

		// A false return from the lookup is treated as having no skill.
		if( !GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeaderData ) ) return damageDecreaseRate;

		//------------------------------------------------------------
		// リーダースキル倍率
		//------------------------------------------------------------
		//タイプ指定ダメージ軽減
		if( skillLeaderData.skill_decline_dmg_active == 2 )
		{
			// A skill element of NONE matches every incoming element; otherwise the skill element
			// must equal the one received.
			if( skillLeaderData.skill_decline_dmg_element == element
			||	skillLeaderData.skill_decline_dmg_element == (int)MasterDataDefineLabel.ElementType.NONE )
			{
				float skillRate = GetDBRevisionValue(skillLeaderData.skill_decline_dmg_rate);
				damageDecreaseRate = AvoidErrorMultiple( damageDecreaseRate, skillRate );
			}
		}

		//フルパーティ時ガード
		if( skillLeaderData.skill_hpfull_guard_active == 2
		&&	Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP == Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHPMax )
		{
			// The full-HP guard needs current total HP exactly equal to the maximum. It stacks
			// with the element reduction when both apply.
			float skillRate = GetDBRevisionValue(skillLeaderData.skill_hpfull_guard_rate);
			damageDecreaseRate = AvoidErrorMultiple( damageDecreaseRate, skillRate );
		}

		return damageDecreaseRate;
	}

	/// <summary>
	/// リーダースキルで時短時間を取得
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	public static float GetLeaderSkillCountDown(int charaIdx)
	{
		// The default of 0 seconds means no time reduction.
		float countSecond = 0f;

		if( null == Singleton<SceneGoesParam>.Instance			) return countSecond;
		if( null == Singleton<InGameManager>.Instance			) return countSecond;

		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return countSecond;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return countSecond;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return countSecond;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return countSecond;

		MasterDataSkillLeader skillLeaderData;

		if( !GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeaderData ) ) return countSecond;

		//------------------------------------------------------------
		// リーダースキル倍率
		//------------------------------------------------------------
		//時短
		if( skillLeaderData.skill_quick_time_active == 2 )
		{
			// The second count is returned as stored, without GetDBRevisionValue.
			countSecond = skillLeaderData.skill_quick_time_second;
		}

		return countSecond;
	}

	/// <summary>
	/// リーダースキルで回復移動発動値を取得
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	public static float GetLeaderSkillHealMove(int charaIdx)
	{
		// Defaults to 0 rather than 1.0, so callers receive 0 when no skill applies.
		float rate = 0f;

		if( null == Singleton<SceneGoesParam>.Instance			) return rate;
		if( null == Singleton<InGameManager>.Instance			) return rate;

		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return rate;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return rate;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return rate;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return rate;

		MasterDataSkillLeader skillLeaderData;

		if( !GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeaderData ) ) return rate;

		//------------------------------------------------------------
		// リーダースキル倍率
		//------------------------------------------------------------
		if( skillLeaderData.skill_recovery_move_active == 2 )
		{
			// Revised recovery rate for the move phase.
			rate = GetDBRevisionValue(skillLeaderData.skill_recovery_move_rate);
		}

		return rate;
	}

	/// <summary>
	/// リーダースキルで回復戦闘発動値を取得
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	public static float GetLeaderSkillHealBattle(int charaIdx)
	{
		// Same structure as the move version, but reads the battle recovery fields.
		float rate = 0f;

		if( null == Singleton<SceneGoesParam>.Instance			) return rate;
		if( null == Singleton<InGameManager>.Instance			) return rate;

		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return rate;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return rate;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return rate;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return rate;

		MasterDataSkillLeader skillLeaderData;

		if( !GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeaderData ) ) return rate;

		//------------------------------------------------------------
		// リーダースキル倍率
		//------------------------------------------------------------
		if( skillLeaderData.skill_recovery_battle_active == 2 )
		{
			rate = GetDBRevisionValue(skillLeaderData.skill_recovery_battle_rate);
		}

		return rate;
	}

	/// <summary>
	/// リーダースキルでふんばり発動判定
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	/// <param name="nowhp">現在HP</param>
	/// <param name="maxhp">最大HP</param>
	/// <param name="hp">回復HP</param>
	public static bool GetLeaderSkillFunbari(int charaIdx, int nowhp, int maxhp, int hp)
	{
		// 死亡していない
		if(nowhp > 0)
		{
			// Only evaluated for a dead character; any positive current HP returns false before
			// the other checks.
			return false;
		}

		if( null == Singleton<SceneGoesParam>.Instance			) return false;
		if( null == Singleton<InGameManager>.Instance			) return false;

		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return false;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return false;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return false;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return false;

		MasterDataSkillLeader skillLeaderData;

		if( !GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeaderData ) ) return false;

		//ふんばりスキルがアクティブでない
		if( skillLeaderData.skill_funbari_active != 2 )
		{
			return false;
		}

		// HP条件を満たしていない
		float rate = GetDBRevisionValue(skillLeaderData.skill_funbari_border);
		// hp must reach the truncated AvoidErrorMultiple(maxhp, rate). If that yields 500, a value
		// of 499 fails and 500 passes. nowhp is used only by the death check above.
		if( hp < (int)AvoidErrorMultiple( maxhp, rate ) )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// リーダースキルでカード変化発動判定（必殺用のみ）
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	/// <param name="element_hand">判定カードId</param>
	public static int GetLeaderSkillTransformCard(int charaIdx, int element_hand)
	{
		// Every failed check returns the unchanged input, so callers can use the result directly.
		int transform_element_hand = element_hand;//変化後カード

		if( null == Singleton<InGameManager>.Instance					) return transform_element_hand;
		if( null == Singleton<InGameManager>.Instance.m_PlayerPartyChara) return transform_element_hand;
		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return transform_element_hand;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return transform_element_hand;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return transform_element_hand;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return transform_element_hand;

		MasterDataSkillLeader skillLeaderData;

		if( !GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeaderData ) ) return transform_element_hand;

		//アクティブでない
		if( skillLeaderData.skill_transform_card_active != 2 )
		{
			return transform_element_hand;
		}

		//判定
		if( skillLeaderData.skill_transform_card_root == element_hand )
		{//変化
			// Only an exact match with skill_transform_card_root is replaced by
			// skill_transform_card_dest.
			transform_element_hand = skillLeaderData.skill_transform_card_dest;
		}

		return transform_element_hand;
	}

	/// <summary>
	/// リーダースキルで色ダメージアップ判定
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	public static float GetLeaderSkillDamageUPColor(int charaIdx)
	{
		// Stand-alone version of the color branch of the condition check, reading only the first
		// leader skill row.
		float skillRate = 1.0f;

		if( null == Singleton<BattleManager>.Instance					) return skillRate;
		if( null == Singleton<InGameManager>.Instance					) return skillRate;
		if( null == Singleton<InGameManager>.Instance.m_PlayerPartyChara) return skillRate;
		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return skillRate;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return skillRate;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return skillRate;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return skillRate;

		MasterDataSkillLeader skillLeaderData;

		if( !GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeaderData ) ) return skillRate;

		//色ダメージアップがアクティブでない
		if( skillLeaderData.skill_damageup_color_active != 2 )
		{
			return skillRate;
		}

		// Uses the same element-flag count as the condition branch: the ALL index is skipped and
		// each true flag counts once.
		bool[] skillElement = Singleton<BattleManager>.Instance.m_ActiveSkillElement;

		if( skillElement == null ) return skillRate;

		int skillElementConditionCount = 0;

		for( int i = 0; i < skillElement.Length; i++ )
		{
			if( i == (int)MasterDataDefineLabel.ElementType.ALL )		continue;
			if( skillElement[i] == false )			continue;

			skillElementConditionCount++;
		}

		//成立していない場合
		if( skillElementConditionCount < skillLeaderData.skill_damageup_color_count ) return skillRate;

		skillRate = GetDBRevisionValue(skillLeaderData.skill_damageup_color_rate);
		// Passes the revised rate through AvoidErrorMultiple with 1.0, the same way the chained
		// methods fold it.
		skillRate = AvoidErrorMultiple(1.0f, skillRate);

		return skillRate;
	}

	/// <summary>
	/// リーダースキルで手数ダメージアップ判定
	/// </summary>
	/// <param name="charaIdx">キャラIdx</param>
	public static float GetLeaderSkillDamageUPHands(int charaIdx)
	{
		// Stand-alone version of the hands branch, using m_AttackFixReqInputNum and only the first
		// skill row.
		float skillRate = 1.0f;

		if( null == Singleton<BattleManager>.Instance					) return skillRate;
		if( null == Singleton<InGameManager>.Instance					) return skillRate;
		if( null == Singleton<InGameManager>.Instance.m_PlayerPartyChara) return skillRate;
		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return skillRate;

		//フレンド以外の場合
		if( !ChkFriendRegisterStatus(charaIdx)		) return skillRate;

		CharaOnce theChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if( null == theChara ) return skillRate;

		MasterDataParamChara theCharaMasterData = theChara.m_CharaMasterDataParam;
		if( null == theCharaMasterData ) return skillRate;

		MasterDataSkillLeader skillLeaderData;

		if( !GetMasterDataSkillLeaderChached( theCharaMasterData.skill_leader, out skillLeaderData ) ) return skillRate;

		//手数ダメージアップがアクティブでない
		if( skillLeaderData.skill_damageup_hands_active != 2 )
		{
			return skillRate;
		}

		int hands = Singleton<BattleManager>.Instance.m_AttackFixReqInputNum;

		//成立していない場合
		if( hands < skillLeaderData.skill_damageup_hands_count ) return skillRate;

		skillRate = GetDBRevisionValue(skillLeaderData.skill_damageup_hands_rate);
		skillRate = AvoidErrorMultiple(1.0f, skillRate);

		return skillRate;
	}

	/// <summary>
	/// リーダースキル（条件）ダメージ倍率計算
	/// </summary>
	/// <param name="skillLeader">リーダースキル</param>
	private static float GetLeaderSkillDamageUPConditionCost(MasterDataSkillLeader skillLeader)
	{
		// Decides a generic type-2 bonus by matching the distinct active skills requested this
		// turn against seven cost/origin pairs stored in skill_value. Index 14 is the required
		// match count and index 15 the rate. Missing battle state or a missing skill returns 1.0.
		BattleManager battleManager = Singleton<BattleManager>.Instance;

		float damageRate = 1.0f;

		if( null == battleManager || battleManager.m_SkillRequestActive == null
			|| battleManager.m_SkillRequestActive.m_SkillActivityArray == null || null == skillLeader ) return damageRate;

		// Costs sit at even indices 0–12 and origins at odd indices 1–13, so pair j is
		// (skill_value[2j], skill_value[2j+1]).
		int[] skill_value = new int[]
		{
			skillLeader.skill_value_00,
			skillLeader.skill_value_01,
			skillLeader.skill_value_02,
			skillLeader.skill_value_03,
			skillLeader.skill_value_04,
			skillLeader.skill_value_05,
			skillLeader.skill_value_06,
			skillLeader.skill_value_07,
			skillLeader.skill_value_08,
			skillLeader.skill_value_09,
			skillLeader.skill_value_10,
			skillLeader.skill_value_11,
			skillLeader.skill_value_12,
			skillLeader.skill_value_13,
			skillLeader.skill_value_14,
			skillLeader.skill_value_15,
		};

		//コスト
		int[] param01_costs = new int[]
		{
			skill_value[0],
			skill_value[2],
			skill_value[4],
			skill_value[6],
			skill_value[8],
			skill_value[10],
			skill_value[12],
		};

		//判定元
		int[] param01_origins = new int[]
		{
			skill_value[1],
			skill_value[3],
			skill_value[5],
			skill_value[7],
			skill_value[9],
			skill_value[11],
			skill_value[13],
		};

		//------------------------------------------------------------
		BattleSkillActivity[] activityArray = battleManager.m_SkillRequestActive.m_SkillActivityArray;
		BattleSkillActivity activity = null;

		// OmitFlags marks pairs already satisfied; a marked pair is never matched again by a later
		// skill.
		bool[] OmitFlags = new bool[param01_origins.Length];
		int omitCount = 0;

		// activityList holds distinct skill IDs in first-seen order, with 0 meaning an empty slot;
		// activitySumList holds how many times each ID was requested.
		uint[] activityList = new uint[15];
		int[] activitySumList = new int[15];

		for (int i = 0; i < param01_origins.Length; i++)
		{
			OmitFlags[i] = false;
		}

		int actionCount = 0;
		bool Double = false;

		// Tally pass over eACTIVE entries. Example: IDs 7, 7, 9 give activityList {7, 9}, counts
		// {2, 1} and actionCount 2.
		for (int i = 0; i < activityArray.Length; i++)
		{
			activity = activityArray[i];

			if (activity == null || activity.m_SkillType != ESKILLTYPE.eACTIVE)
			{
				continue;
			}

			for (int j = 0; j < activityList.Length; j++)
			{
				// Reaching an empty slot before any match means the ID is new.
				if (activityList[j] == 0)
				{
					Double = true;
					break;
				}

				if (activityList[j] == activity.m_SkillParamSkillID)
				{
					activitySumList[j]++;
					Double = false;
					break;
				}
			}

			// Known IDs were already counted inside the scan.
			if (Double == false)
			{
				continue;
			}

			// New IDs go in at actionCount, which is the first empty slot because slots fill from
			// index 0.
			activitySumList[actionCount]++;
			activityList[actionCount] = activity.m_SkillParamSkillID;
			actionCount++;
		}

		// Match pass: each distinct skill takes the first pair, in index order, that has a nonzero
		// cost and origin, is not yet marked and passes CheckSkillCost, then stops after that
		// pair.
		for (int i = 0; i < actionCount; i++)
		{
			for (int j = 0; j < param01_origins.Length; j++)
			{
				if (param01_costs[j] == 0 || param01_origins[j] == 0) continue;
				if (OmitFlags[j]) continue;
				// CheckSkillCost is asked about the pair's cost code; pairs that fail are left for
				// later skills.
				if (!CheckSkillCost(activityList[i], param01_costs[j])) continue;

				switch (param01_origins[j])
				{
					// Origins 1 and 2 consume one request of the skill and mark the pair. Origin 3
					// ends the whole method with no bonus, and other origins consume nothing.
					case 1:
					case 2:
						activitySumList[i]--;
						OmitFlags[j] = true;
						break;
					case 3:
						return damageRate;
				}

				// costが2個以上同時に存在する場合
				for (int k = j + 1; k < param01_costs.Length; k++)
				{
					// Remaining requests of the same skill then mark later pairs with an equal
					// cost value, one request each, whatever their origin. Example: skill 7
					// requested twice, with pairs 0 and 2 both cost 5 and origin 2; pair 0 takes
					// the first request, pair 2 the second, leaving 0.
					if (activitySumList[i] <= 0)
					{
						break;
					}

					if (param01_costs[k] != param01_costs[j])
					{
						continue;
					}

					activitySumList[i]--;
					OmitFlags[k] = true;
				}
				// Leaving after the first matched pair means each distinct skill serves at most
				// one first pair plus its same-cost followers.
				break;
			}
		}

		// Every origin-1 pair is mandatory, so any left unmarked returns 1.0. Marked origin-2
		// pairs are counted toward the threshold.
		for (int i = 0; i < param01_origins.Length; i++)
		{
			switch (param01_origins[i])
			{
				case 1:
					if (OmitFlags[i]) break;

					return damageRate;
				case 2:
					// A matched origin-3 pair has already returned, and other origin values are
					// ignored in this tally.
					if (OmitFlags[i]) omitCount++;
					break;
			}
		}
		//------------------------------------------------------------

		if (omitCount >= skill_value[14])
		{
			// Reached when the marked origin-2 pairs reach skill_value[14]. If that value is 0 and
			// there are no origin-1 pairs, the bonus applies even when no skill was used.
			float skillRate = GetDBRevisionValue(skill_value[15]);
			damageRate = AvoidErrorMultiple(damageRate, skillRate);
		}

		return damageRate;
	}
	/// <summary>
	/// チェック汎用スキルID
	/// </summary>
	/// <param name="skillID">チェックスキル</param>
	/// <param name="cost">コスト</param>
	private static bool CheckSkillCost(uint skillID, int cost)
	{
		// Tests whether an active skill's master data satisfies one cost code. ID 0 and a failed
		// lookup return false.
		bool check = false;

		if (skillID == 0) return check;

		MasterDataSkillActive masterData = null;

		// A failed lookup leaves masterData null, which is handled next.
		GetMasterDataSkillActiveChached(skillID, out masterData);

		if (masterData == null) return check;

		int my_element = masterData.skill_element;
		int[] active_cost = new int[]
		{
			masterData.cost1,
			masterData.cost2,
			masterData.cost3,
			masterData.cost4,
			masterData.cost5,
		};

		// comboCount counts the cost1–cost5 entries whose value lies between FIRE and ALL
		// inclusive, compared as integers.
		int comboCount = 0;

		for (int i = 0; i < active_cost.Length; i++)
		{
			if (active_cost[i] < (int)MasterDataDefineLabel.ElementType.FIRE ||
				active_cost[i] > (int)MasterDataDefineLabel.ElementType.ALL)
			{
				continue;
			}

			comboCount++;
		}

		// Codes 1–7 test the skill element alone. Codes 8–12 need comboCount 1–5 with any element
		// except ALL. Codes 13–47 run in groups of five for WOOD, WATER, LIGHT, DARK, HEART, FIRE
		// and ALL, where comboCount = (code − 13) % 5 + 1; for example, 15 needs WOOD with three
		// costs. Code 48 and any other value return false.
		switch (cost)
		{
			#region 万能コンボ
			case 1:
				if (my_element == (int)MasterDataDefineLabel.ElementType.WOOD)
				{
					check = true;
				}
				break;
			case 2:
				if (my_element == (int)MasterDataDefineLabel.ElementType.WATER)
				{
					check = true;
				}
				break;
			case 3:
				if (my_element == (int)MasterDataDefineLabel.ElementType.LIGHT)
				{
					check = true;
				}
				break;
			case 4:
				if (my_element == (int)MasterDataDefineLabel.ElementType.DARK)
				{
					check = true;
				}
				break;
			case 5:
				if (my_element == (int)MasterDataDefineLabel.ElementType.HEART)
				{
					check = true;
				}
				break;
			case 6:
				if (my_element == (int)MasterDataDefineLabel.ElementType.FIRE)
				{
					check = true;
				}
				break;
			case 7:
				if (my_element == (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 8:
				if (comboCount == 1 && my_element != (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 9:
				if (comboCount == 2 && my_element != (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 10:
				if (comboCount == 3 && my_element != (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 11:
				if (comboCount == 4 && my_element != (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 12:
				if (comboCount == 5 && my_element != (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			#endregion
			#region 攻撃
			case 13:
				if (comboCount == 1 && my_element == (int)MasterDataDefineLabel.ElementType.WOOD)
				{
					check = true;
				}
				break;
			case 14:
				if (comboCount == 2 && my_element == (int)MasterDataDefineLabel.ElementType.WOOD)
				{
					check = true;
				}
				break;
			case 15:
				if (comboCount == 3 && my_element == (int)MasterDataDefineLabel.ElementType.WOOD)
				{
					check = true;
				}
				break;
			case 16:
				if (comboCount == 4 && my_element == (int)MasterDataDefineLabel.ElementType.WOOD)
				{
					check = true;
				}
				break;
			case 17:
				if (comboCount == 5 && my_element == (int)MasterDataDefineLabel.ElementType.WOOD)
				{
					check = true;
				}
				break;
			#endregion
			#region 防御
			case 18:
				if (comboCount == 1 && my_element == (int)MasterDataDefineLabel.ElementType.WATER)
				{
					check = true;
				}
				break;
			case 19:
				if (comboCount == 2 && my_element == (int)MasterDataDefineLabel.ElementType.WATER)
				{
					check = true;
				}
				break;
			case 20:
				if (comboCount == 3 && my_element == (int)MasterDataDefineLabel.ElementType.WATER)
				{
					check = true;
				}
				break;
			case 21:
				if (comboCount == 4 && my_element == (int)MasterDataDefineLabel.ElementType.WATER)
				{
					check = true;
				}
				break;
			case 22:
				if (comboCount == 5 && my_element == (int)MasterDataDefineLabel.ElementType.WATER)
				{
					check = true;
				}
				break;
			#endregion
			#region 补助
			case 23:
				if (comboCount == 1 && my_element == (int)MasterDataDefineLabel.ElementType.LIGHT)
				{
					check = true;
				}
				break;
			case 24:
				if (comboCount == 2 && my_element == (int)MasterDataDefineLabel.ElementType.LIGHT)
				{
					check = true;
				}
				break;
			case 25:
				if (comboCount == 3 && my_element == (int)MasterDataDefineLabel.ElementType.LIGHT)
				{
					check = true;
				}
				break;
			case 26:
				if (comboCount == 4 && my_element == (int)MasterDataDefineLabel.ElementType.LIGHT)
				{
					check = true;
				}
				break;
			case 27:
				if (comboCount == 5 && my_element == (int)MasterDataDefineLabel.ElementType.LIGHT)
				{
					check = true;
				}
				break;
			#endregion
			#region 治療
			case 28:
				if (comboCount == 1 && my_element == (int)MasterDataDefineLabel.ElementType.DARK)
				{
					check = true;
				}
				break;
			case 29:
				if (comboCount == 2 && my_element == (int)MasterDataDefineLabel.ElementType.DARK)
				{
					check = true;
				}
				break;
			case 30:
				if (comboCount == 3 && my_element == (int)MasterDataDefineLabel.ElementType.DARK)
				{
					check = true;
				}
				break;
			case 31:
				if (comboCount == 4 && my_element == (int)MasterDataDefineLabel.ElementType.DARK)
				{
					check = true;
				}
				break;
			case 32:
				if (comboCount == 5 && my_element == (int)MasterDataDefineLabel.ElementType.DARK)
				{
					check = true;
				}
				break;
			#endregion
			#region 回復
			case 33:
				if (comboCount == 1 && my_element == (int)MasterDataDefineLabel.ElementType.HEART)
				{
					check = true;
				}
				break;
			case 34:
				if (comboCount == 2 && my_element == (int)MasterDataDefineLabel.ElementType.HEART)
				{
					check = true;
				}
				break;
			case 35:
				if (comboCount == 3 && my_element == (int)MasterDataDefineLabel.ElementType.HEART)
				{
					check = true;
				}
				break;
			case 36:
				if (comboCount == 4 && my_element == (int)MasterDataDefineLabel.ElementType.HEART)
				{
					check = true;
				}
				break;
			case 37:
				if (comboCount == 5 && my_element == (int)MasterDataDefineLabel.ElementType.HEART)
				{
					check = true;
				}
				break;
			#endregion
			#region 妨害
			case 38:
				if (comboCount == 1 && my_element == (int)MasterDataDefineLabel.ElementType.FIRE)
				{
					check = true;
				}
				break;
			case 39:
				if (comboCount == 2 && my_element == (int)MasterDataDefineLabel.ElementType.FIRE)
				{
					check = true;
				}
				break;
			case 40:
				if (comboCount == 3 && my_element == (int)MasterDataDefineLabel.ElementType.FIRE)
				{
					check = true;
				}
				break;
			case 41:
				if (comboCount == 4 && my_element == (int)MasterDataDefineLabel.ElementType.FIRE)
				{
					check = true;
				}
				break;
			case 42:
				if (comboCount == 5 && my_element == (int)MasterDataDefineLabel.ElementType.FIRE)
				{
					check = true;
				}
				break;
			#endregion
			#region 全体
			case 43:
				if (comboCount == 1 && my_element == (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 44:
				if (comboCount == 2 && my_element == (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 45:
				if (comboCount == 3 && my_element == (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 46:
				if (comboCount == 4 && my_element == (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			case 47:
				if (comboCount == 5 && my_element == (int)MasterDataDefineLabel.ElementType.ALL)
				{
					check = true;
				}
				break;
			#endregion
			case 48:
				break;
		}

		return check;
	}

	/// <summary>
	/// PASSIVE割込み 被ダメージ回復
	/// </summary>
	/// <param name="activityArray">控え</param>
	/// <param name="charaIdx">パーティIdx</param>
	/// <param name="damage">量</param>
	/// <param name="enemyID">敵内Id</param>
	/// <param name="skillType">スキル区分</param>
	public static bool PassiveChkSkillCounterHeal(
		BattleSkillActivity[] activityArray, int charaIdx, int damage, int enemyID, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
	{
		// Evaluates a damage-recovery passive when the party takes damage. It needs a living
		// party, a valid enemy entry and a free slot in activityArray, and stores the built
		// activity there. It returns true only when an activity was stored.
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		BattleManager battleManager = Singleton<BattleManager>.Instance;

		bool result = false;

		if( null == Singleton<SceneGoesParam>.Instance	) return result;
		if( null == inGameManager						) return result;
		if( null == battleManager						) return result;
		if( null == activityArray						) return result;

		if( inGameManager.m_PlayerParty == null ) return result;
		if( battleManager.m_EnemyParam == null  ) return result;

		//死亡状態でスキル発動のチェックを通過することはない
		if( inGameManager.m_PlayerParty.m_PartyTotalHP <= 0 ) return result;

		// enemyID indexes m_EnemyParam directly; a null entry, or one without master param data,
		// stops the check.
		BattleEnemy enemy = battleManager.m_EnemyParam[enemyID];
		if( enemy == null || enemy.m_EnemyMasterParamChara == null ) return result;

		//------------------------------------------------------------
		// 実行順set
		//------------------------------------------------------------
		//発動する可能性がある時だけ使用する
		int activeSlot = -1;

		// The first null entry is the slot to fill; a full array means nothing can be queued.
		for( int i = 0; i < activityArray.Length; i++ )
		{
			if( activityArray[i] != null ) continue;

			activeSlot = i;
			break;
		}

		if( activeSlot == -1 ) return result;

		//------------------------------------------------------------

		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return result;
		CharaOnce aChara = inGameManager.m_PlayerPartyChara[charaIdx];
		// Characters without master data params cannot supply a passive.
		if( null == aChara || !aChara.m_bHasCharaMasterDataParam ) return result;

		//発動チェック
		MasterDataSkillPassive skillPassive = null;

		// ePASSIVE reads the character's own passive; eLINKPASSIVE reads link_skill_passive from
		// the linked character's master data. Any other type leaves skillPassive null and returns
		// false.
		switch( skillType )
		{
			case ESKILLTYPE.ePASSIVE:
			{
				//持っているスキル情報
				GetMasterDataSkillPassiveChached( aChara.m_CharaMasterDataParam.skill_passive, out skillPassive );
			}
			break;

			case ESKILLTYPE.eLINKPASSIVE:
			{
				// Link passives need link data on the character.
				if( null == aChara.m_LinkParam ) return result;

				//リンクキャラのスキル情報
				MasterDataParamChara maseterDataParamChara = null;

				GetMasterDataCharaParamChached( aChara.m_LinkParam.m_CharaID, out maseterDataParamChara );
				if( null == maseterDataParamChara ) return result;

				GetMasterDataSkillPassiveChached( maseterDataParamChara.link_skill_passive, out skillPassive );
			}
			break;
		}

		if( skillPassive == null ) return result;

		// A null result from the builder is written into the slot and reported as false, so the
		// slot stays empty.
		activityArray[activeSlot] = PassiveSkillCounterHeal(skillPassive, charaIdx, skillType);

		if( activityArray[activeSlot] == null ) return result;

		result = true;

		return result;
	}

	/// <summary>
	/// PASSIVE割込み 被ダメージ回復
	/// </summary>
	/// <param name="passiveParam">PASSIVEスキル</param>
	/// <param name="charaIdx">パーティIdx</param>
	private static BattleSkillActivity PassiveSkillCounterHeal(MasterDataSkillPassive passiveParam, int charaIdx, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
	{
		// Builds a heal activity when the recovery passive is active (2) and its odds roll
		// succeeds.
		BattleSkillActivity battleSKillActivity = null;

		if( null == passiveParam || passiveParam.skill_damage_recovery_active != 2 ) return battleSKillActivity;

		// Triggers when skill_damage_recovery_odds is at least the roll: with odds 30, a roll of
		// 30 triggers and a roll of 31 does not.
		uint rand = RandManager.GetRand(0, 100);

		// 発動率判定
		if( passiveParam.skill_damage_recovery_odds < rand )
		{
			return battleSKillActivity;
		}

		//割り込みスキルを発動
		BattleSkillActivity activity = ActivityPassiveSkill(charaIdx, skillType);
		if( null == activity ) return battleSKillActivity;

		// A single target entry carries the heal value.
		BattleSkillTarget[] skillTargets = new BattleSkillTarget[1];

		if( skillTargets == null ) return battleSKillActivity;

		skillTargets[0] = new BattleSkillTarget();

		if( skillTargets[0] == null ) return battleSKillActivity;

		float heal = GetDBRevisionValue(passiveParam.skill_damage_recovery_rate);
		// GetHealValue computes the amount from the player party and the revised rate; the result
		// is truncated to int for the player target.
		float revisionRate = GetHealValue(Singleton<InGameManager>.Instance.m_PlayerParty, heal, false, 0f);

		skillTargets[0].m_TargetType = BattleSkillTarget.TARGET_PLAYER;
		skillTargets[0].m_SkillValue = (int)revisionRate;

		// Replaces the activity's targets with this one player target.
		activity.m_SkillParamTarget = skillTargets;

		battleSKillActivity = activity;

		return battleSKillActivity;
	}

	/// <summary>
	/// PASSIVE割込み 反撃
	/// </summary>
	/// <param name="activityArray">控え</param>
	/// <param name="charaIdx">パーティIdx</param>
	/// <param name="damage">量</param>
	/// <param name="enemyID">敵内Id</param>
	/// <param name="skillType">スキル区分</param>
	public static bool PassiveChkSkillCounter(
		BattleSkillActivity[] activityArray, int charaIdx, int damage, int enemyID, ESKILLTYPE skillType = ESKILLTYPE.ePASSIVE)
	{
		// Counter-attack version of the same slot-filling flow. Unlike the heal check it does not
		// test party HP, and it hands the character, enemy and damage to PassiveSkillCounter.
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		BattleManager battleManager = Singleton<BattleManager>.Instance;

		bool result = false;

		if( null == Singleton<SceneGoesParam>.Instance	) return result;
		if( null == inGameManager						) return result;
		if( null == battleManager						) return result;
		if( null == activityArray						) return result;

		if( battleManager.m_EnemyParam == null  ) return result;

		// As in the heal check, the enemy must exist with master data before any slot is used.
		BattleEnemy enemy = battleManager.m_EnemyParam[enemyID];
		if( enemy == null || enemy.m_EnemyMasterParamChara == null ) return result;

		//------------------------------------------------------------
		// 実行順set
		//------------------------------------------------------------
		//発動する可能性がある時だけ使用する
		int activeSlot = -1;

		for( int i = 0; i < activityArray.Length; i++ )
		{
			if( activityArray[i] != null ) continue;

			activeSlot = i;
			break;
		}

		if( activeSlot == -1 ) return result;

		//------------------------------------------------------------

		if( charaIdx < 0 || charaIdx >= GlobalDefine.MAX_PLAYER_CHARA_SLOT	) return result;
		CharaOnce aChara = inGameManager.m_PlayerPartyChara[charaIdx];
		if( null == aChara || !aChara.m_bHasCharaMasterDataParam ) return result;

		// Whatever PassiveSkillCounter returns is stored; a null keeps the slot empty and the
		// method returns false.
		activityArray[activeSlot] = PassiveSkillCounter(aChara, enemy, charaIdx, enemyID, damage, skillType);

		if( activityArray[activeSlot] == null ) return result;

		result = true;

		return result;
	}
}
