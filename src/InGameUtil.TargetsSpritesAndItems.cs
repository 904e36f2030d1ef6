/*
 * Works out which party slots are touched by leader, passive and link skills, returning the answer
 * as an int bitmask with bit n for slot n. It also maps panel and status-ailment records to sprite
 * names. It applies money, ticket, limit-break, SP/HP and ailment-clearing effects through the
 * InGameManager, InGameQuestData and BattleManager singletons. It saves local counters and drives
 * the combo-finish display. Nearly every method checks that the singletons it needs exist and
 * returns quietly when one is missing. There is no shared state of its own: all reads and writes
 * go through those singletons.
 */
using System ;

public static partial class InGameUtil
{
	//============================================================
	// パーティメンバーのリーダースキルが自分に影響を与えているか判定する
	public static int ChkLeaderSkillTarget(int charaID)
	{
		// Result bitmask, where bit n set means party slot n is affected; 0 means none, and every
		// early return below yields 0.
		int ret = 0;
		// charaID must index a real player slot, from 0 to MAX_PLAYER_CHARA_SLOT - 1.
		if(charaID < 0 || charaID >= GlobalDefine.MAX_PLAYER_CHARA_SLOT)
		{
			return ret;
		}
		if(Singleton<InGameManager>.Instance == null)
		{
			return ret;
		}
		if(Singleton<InGameManager>.Instance.m_PlayerPartyChara == null)
		{
			return ret;
		}
		CharaOnce _char = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaID];
		if(_char == null)
		{
			return ret;
		}
		if(_char.m_bHasCharaMasterDataParam == false)
		{
			return ret;
		}
		//キャラのリーダースキルからスキル情報テーブルへつなぐ
		MasterDataSkillLeader _leader = null;
		// If the character's leader-skill id does not resolve to a master record, nothing is
		// affected and 0 comes back.
		if(GetMasterDataSkillLeaderChached(_char.m_CharaMasterDataParam.skill_leader , out _leader) == false)
		{
			return ret;
		}
		
		//パーティチャラ取得
		CharaOnce [] charaParty = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
		
		// A leader skill can chain: after each record is checked, add_fix_id loads the next record
		// into _leader, and the loop stops once that lookup leaves _leader null. Bits from every
		// record in the chain are OR-ed together.
		while (_leader != null)
		{
			//リーダーチェック
			if(_leader.skill_follow_atk_active == 2)
			{
				// For these four flags, a value of 2 marks only the skill owner's own slot. The
				// shift amount is masked to 0–31 so it stays inside an int; slot 2 sets bit value
				// 4.
				ret|=(1<<(charaID&0x1F));
			}
			if(_leader.skill_recovery_move_active == 2)
			{
				ret|=(1<<(charaID&0x1F));
			}
			if(_leader.skill_recovery_battle_active == 2)
			{
				ret|=(1<<(charaID&0x1F));
			}
			if(_leader.skill_quick_time_active == 2)
			{
				ret|=(1<<(charaID&0x1F));
			}
			// Element boost marks each filled slot whose character element equals
			// skill_powup_elem_type; empty slots and slots without master data are skipped.
			if(_leader.skill_powup_elem_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null)
					{
						continue;
					}
					//キャラデータがチェック
					if(charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					//属性チェック
					if(charaParty[n].m_CharaMasterDataParam.element != _leader.skill_powup_elem_type)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			// Kind boost matches on either the main kind or the sub kind, so a character whose
			// kind_sub equals skill_powup_kind_type is marked even when its main kind differs.
			if(_leader.skill_powup_kind_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null)
					{
						continue;
					}
					//キャラデータがチェック
					if(charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					//種別チェック
					if(charaParty[n].kind != _leader.skill_powup_kind_type
					&& charaParty[n].kind_sub != _leader.skill_powup_kind_type)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			// This flag and the ones after it mark every filled slot that has master data,
			// whatever its element or kind.
			if(_leader.skill_decline_dmg_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null)
					{
						continue;
					}
					//キャラデータがチェック
					if(charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			if(_leader.skill_recovery_support_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			if(_leader.skill_recovery_atk_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			if(_leader.skill_hpfull_powup_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			if(_leader.skill_hpdown_powup_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			if(_leader.skill_mekuri_powup_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			if(_leader.skill_hpfull_guard_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			if(_leader.skill_damageup_color_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			if(_leader.skill_damageup_hands_active == 2)
			{
				for(int n = 0; n < charaParty.Length; n++)
				{
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			//バトルスキル
			if(_leader.skill_type == 1)
			{
				// Packs the sixteen skill values into one array so they can be read by index: t[0]
				// picks AND or OR, t[1]–t[5] hold element values, t[6]–t[10] hold kind values, and
				// 0 in any of these means "no condition".
				int[] t = new int[]
				{
					_leader.skill_value_00 ,
					_leader.skill_value_01 ,
					_leader.skill_value_02 ,
					_leader.skill_value_03 ,
					_leader.skill_value_04 ,
					_leader.skill_value_05 ,
					_leader.skill_value_06 ,
					_leader.skill_value_07 ,
					_leader.skill_value_08 ,
					_leader.skill_value_09 ,
					_leader.skill_value_10 ,
					_leader.skill_value_11 ,
					_leader.skill_value_12 ,
					_leader.skill_value_13 ,
					_leader.skill_value_14 ,
					_leader.skill_value_15 ,
				};
				bool bResult = true;
				for(int n = 0; n < charaParty.Length; n++)
				{
					//全メンバーの属性or種別のAND（空含む）
					if(charaParty[n] == null)
					{
						continue;
					}
					//キャラデータがチェック
					if(charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					// A selector of 2 means AND; any other value is treated as OR. bResult is
					// reset inside each branch, so one member's result never carries over to the
					// next.
					int nSelector = t[0];
					if(nSelector ==2)	//2:AND
					{
						bResult = true;
						// AND: every non-zero kind entry must equal the member's kind or kind_sub,
						// and every non-zero element entry must equal its element. Neither loop
						// sets bResult back to true, so one mismatch anywhere is final. If all ten
						// entries are 0, the member passes.
						for(int i = 6 ; i <= 10 ; i++)
						{
							if(t[i]==0)
							{
								continue;
							}
							if(t[i]==charaParty[n].kind || t[i]==charaParty[n].kind_sub)
							{
								continue;
							}
							bResult = false;
							break;
						}
						for(int i = 1 ; i <= 5 ; i++)
						{
							if(t[i]==0)
							{
								continue;
							}
							if(t[i]==charaParty[n].m_CharaMasterDataParam.element)
							{
								continue;
							}
							bResult = false;
							break;
						}
					}
					else	//1:OR
					{
						// OR: one non-zero kind or element entry that matches is enough. If every
						// entry is 0, the member does not pass.
						bResult = false;
						for(int i = 6 ; i <= 10 ; i++)
						{
							if(t[i]==0)
							{
								continue;
							}
							if(t[i]==charaParty[n].kind || t[i]==charaParty[n].kind_sub)
							{
								bResult = true;
								break;
							}
						}
						for(int i = 1 ; i <= 5 ; i++)
						{
							if(t[i]==0)
							{
								continue;
							}
							if(t[i]==charaParty[n].m_CharaMasterDataParam.element)
							{
								bResult = true;
								break;
							}
						}
					}
					//条件を満たせばチェックON
					if(bResult == true)
					{
						// Example: t[0]=1, t[6]=3 and t[1]=1. A member with kind 5, kind_sub 3 and
						// element 2 passes through the kind loop and gets its bit set.
						ret|=(1<<(n&0x1F));
					}
				}
			}
			//強化合成
			if(_leader.skill_type == 2)
			{
				// Skill type 2 marks every filled slot that has master data, with no element or
				// kind test.
				for(int n = 0; n < charaParty.Length; n++)
				{
					//全メンバー
					//nullチェック
					if(charaParty[n] == null || charaParty[n].m_bHasCharaMasterDataParam == false)
					{
						continue;
					}
					ret|=(1<<(n&0x1F));
				}
			}
			//次のスキルチェックへ
			GetMasterDataSkillLeaderChached(_leader.add_fix_id , out _leader);
		}
		// Each slot appears once in the mask, however many effects in the chain matched it; for
		// example, slots 0 and 3 give 9.
		return ret;
	}

	//============================================================
	//パーティメンバーのパッシブスキルが自分に影響を与えているか判定する
	public static int ChkPassiveSkillTarget(int charaID)
	{
		// Bitmask of affected slots, built the same way as in ChkLeaderSkillTarget; failed guards
		// return 0.
		int ret = 0;
		if (Singleton<InGameManager>.Instance == null || Singleton<InGameManager>.Instance.m_PlayerPartyChara == null || charaID < 0 || charaID >= GlobalDefine.MAX_PLAYER_CHARA_SLOT)
		{
			return ret;
		}
		//パーティチャラ取得
		CharaOnce _char = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaID];
		if(_char == null || _char.m_bHasCharaMasterDataParam == false)
		{
			return ret;
		}
		//キャラのパッシブスキルからスキル情報テーブルへつなぐ
		MasterDataSkillPassive _passive = null;
		// The lookup result is tested for null, not the call's return value, so a failed lookup
		// that leaves _passive null ends the check with 0.
		GetMasterDataSkillPassiveChached(_char.m_CharaMasterDataParam.skill_passive, out _passive);
		if (_passive == null)
		{
			return ret;
		}
		// Passive kinds not listed here affect no one and return 0.
		switch((ESKILLPASSIVE_KIND)_passive.skill_type)
		{
		case ESKILLPASSIVE_KIND.PERPET_SKILL:
		case ESKILLPASSIVE_KIND.MEDICINE_RETENTION:
			// These two kinds mark only the owner's own slot.
			ret|=(1<<(charaID&0x1F));
			break;
		case ESKILLPASSIVE_KIND.ELEMENT_ATK_ALL:
		case ESKILLPASSIVE_KIND.KIND_ATK_ALL:
		case ESKILLPASSIVE_KIND.ELEMENT_DAMECUT_ALL:
			// Party-wide kinds mark every filled slot that has master data, including the owner's.
			CharaOnce[] arrayMyPartyChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara;
			for(int n = 0; n < arrayMyPartyChara.Length; n++)
			{
				//nullチェック
				if(arrayMyPartyChara[n] == null || arrayMyPartyChara[n].m_bHasCharaMasterDataParam == false)
				{
					continue;
				}
				ret|=(1<<(n&0x1F));
			}
			break;
		default:
			break;
		}
		return ret;
	}

	//============================================================
	//パーティメンバーのリンクスキルが自分に影響を与えているか判定する
	public static int ChkLinkPassiveSkillTarget(int charaID)
	{
		// Same mask convention as the other Chk methods, but the skill is read from the character
		// linked to this slot, not from the slot's own character.
		InGameManager _instanceInGameMng = Singleton<InGameManager>.Instance;
		int ret = 0;
		if (_instanceInGameMng == null || _instanceInGameMng.m_PlayerPartyChara == null || charaID < 0 || charaID >= GlobalDefine.MAX_PLAYER_CHARA_SLOT)
		{
			return ret;
		}
		CharaOnce _char = _instanceInGameMng.m_PlayerPartyChara[charaID];
		if (_char == null || _char.m_LinkParam == null)
		{
			return ret;
		}
		MasterDataParamChara _charParam = null;
		// The linked character's master record is looked up by its id; without it there is no link
		// skill to read.
		GetMasterDataCharaParamChached(_char.m_LinkParam.m_CharaID, out _charParam);
		if (_charParam == null)
		{
			return ret;
		}
		//キャラのパッシブスキルからスキル情報テーブルへつなぐ
		MasterDataSkillPassive _passive = null;
		// A link skill is stored on the linked character as link_skill_passive.
		GetMasterDataSkillPassiveChached(_charParam.link_skill_passive, out _passive);
		if (_passive == null)
		{
			return ret;
		}
		switch((ESKILLPASSIVE_KIND)_passive.skill_type)
		{
			case ESKILLPASSIVE_KIND.PERPET_SKILL:					//ペルペトスキル
			case ESKILLPASSIVE_KIND.MEDICINE_RETENTION:			//薬草保持
			case ESKILLPASSIVE_KIND.ELEMENT_ATK_ALL:				//属性固定攻撃
			case ESKILLPASSIVE_KIND.KIND_ATK_ALL:					//種族固定攻撃
			case ESKILLPASSIVE_KIND.ELEMENT_DAMECUT_ALL:			//属性固定ダメージカット
			// Unlike ChkPassiveSkillTarget, all five kinds here, the party-wide ones included,
			// mark only this slot's own bit.
			ret|=(1<<(charaID&0x1F));
			break;
			default:
			break;
		}
		return ret;
	}

	//============================================================
	//トラップのスプライト名取得
	public static string GetTrapSpriteName(uint uniqueID)
	{
		// An empty string is returned for a missing panel, for an unlisted effective_type and for
		// an unmatched ailment category.
		string ret = string.Empty;
		//パネルデータ取得
		MasterDataParamPanel param = MasterDataUtil.GetPanelParamFromID(uniqueID);
		if(param == null)
		{
			return ret;
		}
		// effective_type picks the sprite; types 1, 2 and 7 share "trap_tiger", and 3 and 4 share
		// "trap_mine".
		switch(param.effective_type)
		{
		case 3:
		case 4:
			ret = "trap_mine";
		break;
		case 1:
		case 2:
			ret = "trap_tiger";
		break;
		case 10:
			ret = "heal_sp";
		break;
		case 11:
			ret = "trap_hungry";
		break;
		case 5:
			ret = "trap_pitfall";
		break;
		case 7:
			ret = "trap_tiger";
		break;
		case 15:
			ret = "trap_lostmoney";
		break;
		case 17:
			ret = "trap_block";
		break;
		case 18:
			ret = "trap_teleport";
		break;
		case 19:
			ret = "trap_restart";
		break;
		case 20:
			ret = "trap_dark";
		break;
		case 21:
			ret = "trap_poison";
		break;
		case 23:
			//属性を取得
			MasterDataStatusAilmentParam ailmentParam = MasterDataUtil.GetMasterDataStatusAilmentParam(param.effective_value);
			// For type 23, effective_value is the id of a status-ailment record, and that record's
			// category picks the sprite; a missing record leaves the empty string.
			if(ailmentParam != null)
			{
				switch(ailmentParam.category)
				{
				case (int)EStatusAilmentType.eNORMAL_ATK_UP:			//通常ATK＋
					ret = "heal_atk_up_all";
					break;
				case (int)EStatusAilmentType.eNORMAL_ATK_DOWN:			//通常ATK−
					ret = "trap_atk_down_all";
					break;
				case (int)EStatusAilmentType.ePOISON:					//毒
					ret = "trap_poison";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_FIRE:		//属性特殊攻撃＋(炎)
					ret = "heal_atk_up_fire";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_WATER:		//属性特殊攻撃＋(水)
					ret = "heal_atk_up_water";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_LIGHT:		//属性特殊攻撃＋(光)
					ret = "heal_atk_up_light";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_DARK:		//属性特殊攻撃＋(闇)
					ret = "heal_atk_up_dark";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_WIND:		//属性特殊攻撃＋(風)
					ret = "heal_atk_up_wind";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_NAUGHT:	//属性特殊攻撃＋(無)
					ret = "heal_atk_up_naught";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_UP_HUMAN:		//種族特殊攻撃＋(人)
					ret = "heal_atk_up_human";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_UP_DRAGON:		//種族特殊攻撃＋(竜)
					ret = "heal_atk_up_dragon";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_UP_GOD:			//種族特殊攻撃＋(神)
					ret = "heal_atk_up_god";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_UP_DEMON:		//種族特殊攻撃＋(魔)
					ret = "heal_atk_up_demon";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_UP_FAIRY:		//種族特殊攻撃＋(妖)
					ret = "heal_atk_up_fairy";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_UP_BEAST:		//種族特殊攻撃＋(獣)
					ret = "heal_atk_up_beast";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_UP_MACHINE:		//種族特殊攻撃＋(機)
					ret = "heal_atk_up_machine";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_FIRE:	//属性特殊攻撃ー(炎)
					ret = "trap_atk_down_fire";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_WATER:	//属性特殊攻撃ー(水)
					ret = "trap_atk_down_water";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_LIGHT:	//属性特殊攻撃ー(光)
					ret = "trap_atk_down_light";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_DARK:	//属性特殊攻撃ー(闇)
					ret = "trap_atk_down_dark";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_WIND:	//属性特殊攻撃ー(風)
					ret = "trap_atk_down_wind";
					break;
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_NAUGHT:	//属性特殊攻撃ー(無)
					ret = "trap_atk_down_naught";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_HUMAN:		//種族特殊攻撃ー(人)
					ret = "trap_atk_down_human";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_DRAGON:		//種族特殊攻撃ー(竜)
					ret = "trap_atk_down_dragon";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_GOD:		//種族特殊攻撃ー(神)
					ret = "trap_atk_down_god";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_DEMON:		//種族特殊攻撃ー(魔)
					ret = "trap_atk_down_demon";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_FAIRY:		//種族特殊攻撃ー(妖)
					ret = "trap_atk_down_fairy";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_BEAST:		//種族特殊攻撃ー(獣)
					ret = "trap_atk_down_beast";
					break;
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_MACHINE:	//種族特殊攻撃ー(機)
					ret = "trap_atk_down_machine";
					break;
				case (int)EStatusAilmentType.eNORMAL_DAMAGE_UP_ALL:		//通常被ダメ＋(SB毎)
					ret = "trap_damage_up_all";
					break;
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_FIRE:	//属性特殊被ダメ＋(炎)
					ret = "trap_damage_up_fire";
					break;
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_WATER:	//属性特殊被ダメ＋(水)
					ret = "trap_damage_up_water";
					break;
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_WIND:	//属性特殊被ダメ＋(風)
					ret = "trap_damage_up_wind";
					break;
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_LIGHT:	//属性特殊被ダメ＋(光)
					ret = "trap_damage_up_light";
					break;
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_DARK:	//属性特殊被ダメ＋(闇)
					ret = "trap_damage_up_dark";
					break;
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_NAUGHT:	//属性特殊被ダメ＋(無)
					ret = "trap_damage_up_naught";
					break;
				}
			}
		break;
		}
		return ret;
	}

	//============================================================
	//アイテムのスプライト名取得
	public static string GetItemSpriteName(uint uniqueID)
	{
		// Only panels of type 22 get a name here; every other type, including 13 and 14, returns
		// the empty string.
		string ret = string.Empty;
		//パネルデータ取得
		MasterDataParamPanel param = MasterDataUtil.GetPanelParamFromID(uniqueID);
		if(param == null)
		{
			return ret;
		}
		switch(param.effective_type)
		{
		case 13:
		case 14:
			break;
		case 22:
			ret = "casino_ticket";
		break;
		}
		return ret;
	}

	//============================================================
	//トラップ類
	//お金のｾｯﾄ
	public static void AddMoney(int floor, int add , bool draw)
	{
		// The money is recorded against its floor even when draw is false; draw only controls the
		// on-screen message.
		if(Singleton<InGameQuestData>.Instance!=null)
		{
			Singleton<InGameQuestData>.Instance.AddAcquireMoneyParam(add,floor);
		}

		if(Singleton<DrawAcquireManager>.Instance!=null && draw)
		{
			// Example: add = 1234567 is shown as "1,234,567" by the "#,0" format; the message is
			// queued with kind 0, while AddTicket uses 1.
			string strAdd = ((uint)add).ToString("#,0");
			Singleton<DrawAcquireManager>.Instance.AddAcquireMsg(strAdd , 0);
		}
	}
	//お金の削除
	public static void DelMoney(int floor, int del)
	{
		// The amount is stored as a negative entry for the floor; the message appears only if
		// quest data exists, unlike AddMoney, where the two checks are separate.
		if (Singleton<InGameQuestData>.Instance!=null)
		{
			Singleton<InGameQuestData>.Instance.AddAcquireMoneyParam(-del,floor);
			if(Singleton<DrawAcquireManager>.Instance!=null)
			{
				// The message shows del without a sign, so del = 1500 is shown as "1,500".
				string sDelMoney = String.Format( "{0:#,0}" , del);
				Singleton<DrawAcquireManager>.Instance.AddAcquireMsg(sDelMoney , 0);
			}
		}
	}
	//お金の削除（rate設定）
	public static void DelMoneyRate(int floor, int rate)
	{
		if (Singleton<InGameQuestData>.Instance!=null)
		{
			// The loss is worked out from the money gained on this floor so far, not from the
			// overall total.
			uint floor_money			= Singleton<InGameQuestData>.Instance.GetAcquireMoneyTotalFloor(floor);
			// rate is scaled by the class's DB rate through GetDBRevisionValue before it is
			// applied.
			float revRate				= GetDBRevisionValue((float)rate);
			// The floor total is negated first, then multiplied by the scaled rate. When the floor
			// total is 0, both products stay exactly 0, so nothing is removed.
			float tax_rate_floor_money	= AvoidErrorMultiple(-1.0f, (float)floor_money);
			tax_rate_floor_money		= AvoidErrorMultiple(tax_rate_floor_money , revRate);
			// The cast to int truncates toward zero, dropping any fraction of the amount.
			int money					= (int)tax_rate_floor_money;
			Singleton<InGameQuestData>.Instance.AddAcquireMoneyParam(money,floor);
			if(Singleton<DrawAcquireManager>.Instance!=null)
			{
				// money is negative here whenever both factors are non-zero and revRate is
				// positive, so the message carries a minus sign, for example "-250".
				string sMoney = money.ToString("#,0");
				Singleton<DrawAcquireManager>.Instance.AddAcquireMsg(sMoney , 0);
			}
		}
	}

	//アイテムのセット
	public static bool AddTicket(int floor, int value)
	{
		//getじゃないのでシングルトン呼ぶ
		if(Singleton<InGameQuestData>.Instance==null)
		{
			// Returns false when there is no quest data, without recording or displaying anything.
			return false;
		}
		// The quest data can reject the ticket; in that case no message is shown and false is
		// returned.
		bool bRet = Singleton<InGameQuestData>.Instance.AddAcquireTicket(floor,value);
		if(bRet == false)
		{
			return false;
		}
		if(Singleton<DrawAcquireManager>.Instance!=null)
		{
			// The message is queued with kind 1, which sets it apart from money messages.
			string sAdd = ((uint)value).ToString("#,0");
			Singleton<DrawAcquireManager>.Instance.AddAcquireMsg(sAdd , 1);
		}
		return true;
	}

	//チケットの削除
	public static void DelTicket(int floor)
	{
		//getじゃないのでシングルトン呼ぶ
		if(Singleton<InGameQuestData>.Instance==null)
		{
			return;
		}
		// Removes the tickets recorded for that floor; nothing happens without quest data.
		Singleton<InGameQuestData>.Instance.DelAcquireTicketFloor(floor);
	}

	//============================================================
	//リミットブレイクにスキル発動数を加算する
	public static void AddLimitBreakSkill(int val)
	{
		if(Singleton<InGameManager>.Instance == null)
		{
			return;
		}
		// Every filled slot gets val. Empty slots are skipped.
		for(int i=0; i<Singleton<InGameManager>.Instance.m_PlayerPartyChara.Length; i++)
		{
			// An empty slot is skipped, so a party with gaps still adds val to the filled slots.
			if(Singleton<InGameManager>.Instance.m_PlayerPartyChara[i] == null)
			{
				continue;
			}
			Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].AddCharaLimitBreak(val);																				
		}
	}

	//============================================================
	public static void ClearAilmentStatusCondition(BattleSkillActivity activity)
	{
		// Nothing is cleared unless the activity, the in-game manager, the player party and an
		// active battle are all present.
		if(activity==null)
		{
			return;
		}
		InGameManager inGameManager = Singleton<InGameManager>.Instance;
		if(inGameManager==null)
		{
			return;
		}
		if(inGameManager.m_PlayerParty==null)
		{
			return;
		}
		BattleManager battleMng = Singleton<BattleManager>.Instance;
		if(battleMng==null || battleMng.m_BattleActive==false)
		{
			return;
		}
		// m_Param[0] sets the scope: 1 or 3 clears the party, 2 or 4 clears enemies, 5 clears
		// both, and any other value does nothing. m_Param[1] says which condition to remove.
		switch(activity.m_Param[0])
		{
		case 1:
		case 3:
		{
			// The party's ailments are held in one shared list, so a single call clears the
			// condition for the whole party.
			StatusAilmentUtil.DelStatusAilmentCondition(inGameManager.m_PlayerPartyCharaAilment , activity.m_Param[1]);
			//エフェクトはパーティ単位
			InGameCreateUIEffect(Singleton<SceneObjReferGameMain>.Instance.m_EffectPlayerSkillBuff);
		}
		break;
		case 2:
		case 4:
		{
			// If there is no enemy list, the method returns without changing anything.
			if(battleMng.m_EnemyParam == null)
			{
				return;
			}
			// Every enemy in the list is cleared, starting at index 0.
			for(int i=0; i < battleMng.m_EnemyParam.Length; i++)
			{
				if(battleMng.m_EnemyParam[i] == null)
				{
					continue;
				}
				StatusAilmentUtil.DelStatusAilmentCondition(battleMng.m_EnemyParam[i].m_EnemyAilmentID , activity.m_Param[1]);
			}
		}
		break;
		case 5:
		{
			// In case 5 the party is cleared and its effect played first, so a missing enemy list
			// below still leaves the party cleared.
			StatusAilmentUtil.DelStatusAilmentCondition(inGameManager.m_PlayerPartyCharaAilment , activity.m_Param[1]);
			//エフェクトはパーティ単位
			InGameCreateUIEffect(Singleton<SceneObjReferGameMain>.Instance.m_EffectPlayerSkillBuff);
			if(battleMng.m_EnemyParam == null)
			{
				return;
			}
			for(int i=0; i < battleMng.m_EnemyParam.Length; i++)
			{
				if(battleMng.m_EnemyParam[i] == null)
				{
					continue;
				}
				StatusAilmentUtil.DelStatusAilmentCondition(battleMng.m_EnemyParam[i].m_EnemyAilmentID , activity.m_Param[1]);
			}
		}
		break;
		}
	}
	public static void ClearAilmentStatusSkillProc(BattleSkillActivity activity)
	{
		// Clears every party ailment. Activities of type 5 also heal HP first.
		if(activity==null)
		{
			return;
		}
		if(Singleton<InGameManager>.Instance==null)
		{
			return;
		}
		if(Singleton<InGameManager>.Instance.m_PlayerParty==null)
		{
			return;
		}
		//アイテムによる状態異常を回復(3)もするので
		if(activity.m_Type == 5)
		{
			// For type 5, the heal amount comes from the first skill target; if it is missing, the
			// method returns before any ailment is cleared.
			BattleSkillTarget[] targetTmp = activity.m_SkillParamTarget;
			if(targetTmp==null)
			{
				return;
			}
			if(targetTmp[0]==null)
			{
				return;
			}
			Singleton<InGameManager>.Instance.m_PlayerParty.RecoveryHP(targetTmp[0].m_SkillValue, true);
		}
		// All party ailments are removed, and not only the ones this activity names.
		StatusAilmentUtil.DelAllStatusAilment(Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment);
		//薬に回復効果がついていたらＨＰ回復もあるので念のためパネル処理も行う
		Singleton<InGameManager>.Instance.m_PanelDarkEnable = false;
		//エフェクトはパーティ単位
		InGameCreateUIEffect(Singleton<SceneObjReferGameMain>.Instance.m_EffectHeal_03);
		// Two party-level effects are played one after another: the heal effect, then the buff
		// effect.
		InGameCreateUIEffect(Singleton<SceneObjReferGameMain>.Instance.m_EffectPlayerSkillBuff);
	}
	public static void HealHPSkillProc(BattleSkillActivity activity)
	{
		if(activity==null)
		{
			return;
		}
		if(Singleton<InGameManager>.Instance==null)
		{
			return;
		}
		if(Singleton<InGameManager>.Instance.m_PlayerParty==null)
		{
			return;
		}
		//アイテムによるＨＰ回復
		if(activity.m_Type == 5)
		{
			// Only activities of type 5 heal, using the first target's m_SkillValue; any other
			// type does nothing here.
			BattleSkillTarget[] targetTmp = activity.m_SkillParamTarget;
			if(targetTmp==null)
			{
				return;
			}
			if(targetTmp[0]==null)
			{
				return;
			}
			Singleton<InGameManager>.Instance.m_PlayerParty.RecoveryHP(targetTmp[0].m_SkillValue, true);
		}
	}
	public static void HealSPSkillProc(BattleSkillActivity activity)
	{
		if(activity==null)
		{
			return;
		}
		if(Singleton<InGameManager>.Instance==null)
		{
			return;
		}
		if(Singleton<InGameManager>.Instance.m_PlayerParty==null)
		{
			return;
		}
		// eLIMITBREAK and any unlisted skill type go through the default branch.
		switch(activity.m_SkillType)
		{
		case ESKILLTYPE.eLIMITBREAK:
		default:
			// SP is restored by m_Param[0] only when the category equals VALUE_HEAL_MID.
			if(activity.m_Category == VALUE_HEAL_MID)
			{
				int arg = activity.m_Param[0];
				Singleton<InGameManager>.Instance.m_PlayerParty.RecoverySP(arg, false, false);
			}
		break;
		case ESKILLTYPE.eBOOST:

			// Boost skills use category 3 as their SP-heal test.
			if(activity.m_Category == 3)
			{
				int arg = activity.m_Param[0];
				Singleton<InGameManager>.Instance.m_PlayerParty.RecoverySP(arg, false, false);
			}
		break;
		}
		// This flag is cleared whenever the guards pass, even if no SP was restored.
		Singleton<InGameManager>.Instance.m_InGameSPLimitDisplayed = false;
	}
	public static void LBSCostSkillProc(BattleSkillActivity activity)
	{
		if(activity==null)
		{
			return;
		}
		InGameManager inGameMng = Singleton<InGameManager>.Instance;
		if(inGameMng==null)
		{
			return;
		}
		// The caster's own slot index is left out, so only the other members gain m_Param[0].
		int caster = activity.m_SkillParamOwnerNum;
		int arg = activity.m_Param[0];
		//他キャラの限界スキルポイントにも加算
		for(int n=0; n < inGameMng.m_PlayerPartyChara.Length ; n++)
		{
			// Example: caster 1 in a four-slot party adds arg to slots 0, 2 and 3, skipping any of
			// them that is empty.
			if(caster == n)
			{
				continue;
			}
			CharaOnce _char = inGameMng.m_PlayerPartyChara[n];
			if(_char == null)
			{
				continue;
			}
			_char.AddCharaLimitBreak(arg);															
		}
	}

	//============================================================
	//数値を画像パスに変更(なぜか画像の表記が違うため)
	public static string GetNumberSprite(int num)
	{
		string num_sprite = null;
		
		// Digits 0–9 map to their own sprite; every other value, negatives and 10 or more
		// included, gets the "9" sprite.
		switch(num)
		{
		case 0:num_sprite = "number_a_0";break;
		case 1:num_sprite = "number_a_1";break;
		case 2:num_sprite = "number_a_2";break;
		case 3:num_sprite = "number_a_3";break;
		case 4:num_sprite = "number_a_4";break;
		case 5:num_sprite = "number_a_5";break;
		case 6:num_sprite = "number_a_6";break;
		case 7:num_sprite = "number_a_7";break;
		case 8:num_sprite = "number_a_8";break;
		case 9:num_sprite = "number_a_9";break;
		default:num_sprite = "number_a_9";break;
		}
		
		return num_sprite;
	}

	//数値を画像パスに変更(なぜか画像の表記が違うため)
	public static string GetComboNumberSprite(int num)
	{
		string num_sprite = null;
		
		// Same mapping as GetNumberSprite: 0–9 map to their digit, and anything else shows as 9.
		switch(num)
		{
		case 0:num_sprite = "number_a_0";break;
		case 1:num_sprite = "number_a_1";break;
		case 2:num_sprite = "number_a_2";break;
		case 3:num_sprite = "number_a_3";break;
		case 4:num_sprite = "number_a_4";break;
		case 5:num_sprite = "number_a_5";break;
		case 6:num_sprite = "number_a_6";break;
		case 7:num_sprite = "number_a_7";break;
		case 8:num_sprite = "number_a_8";break;
		case 9:num_sprite = "number_a_9";break;
		default:num_sprite = "number_a_9";break;
		}
		
		return num_sprite;
	}
	
	//数値を画像パスに変更(なぜか画像の表記が違うため)
	public static string GetCombopRateNumberSprite(int num)
	{
		string num_sprite = null;
		
		// Same mapping as the two methods above.
		switch(num)
		{
		case 0:num_sprite = "number_a_0";break;
		case 1:num_sprite = "number_a_1";break;
		case 2:num_sprite = "number_a_2";break;
		case 3:num_sprite = "number_a_3";break;
		case 4:num_sprite = "number_a_4";break;
		case 5:num_sprite = "number_a_5";break;
		case 6:num_sprite = "number_a_6";break;
		case 7:num_sprite = "number_a_7";break;
		case 8:num_sprite = "number_a_8";break;
		case 9:num_sprite = "number_a_9";break;
		default:num_sprite = "number_a_9";break;
		}
		
		return num_sprite;
	}

	//スフィアに対応したスプライト取得
	public static string GetPanelSpriteName(MasterDataParamPanel param)
	{
		// param is read at once, so callers must pass a record. Unlike GetTrapSpriteName,
		// unmatched cases give null, type 10 uses "panel_Heart_SP", and types 6, 12, 13, 14, 16
		// and 22 have names here.
		switch(param.effective_type)
		{
		case 3:
		case 4:
			return "trap_mine";
		case 1:
		case 2:
		case 7:
			return "trap_tiger";
		case 5:
			return "trap_pitfall";
		case 10:
			return "panel_Heart_SP";
		case 11:
			return "trap_hungry";
		case 6:
			return "panel_blank";
		case 12:
			return "town_box";
		case 13:
		case 14:
			return "trap_tiger";
		case 15:
			return "trap_lostmoney";
		case 16:
			return "panel_blank";
		case 17:
			return "trap_block";
		case 18:
			return "trap_teleport";
		case 19:
			return "trap_restart";
		case 20:
			return "trap_dark";
		case 21:
			return "trap_poison";
		case 22:
			return "casino_ticket";
		case 23:
			//属性を取得
			MasterDataStatusAilmentParam ailmentParam = MasterDataUtil.GetMasterDataStatusAilmentParam(param.effective_value);
			// As in GetTrapSpriteName, effective_value is an ailment id; this table also maps
			// eATK_DARK to "trap_dark".
			if(ailmentParam != null)
			{
				switch(ailmentParam.category)
				{
				case (int)EStatusAilmentType.ePOISON:					//毒
					return "trap_poison";
				case (int)EStatusAilmentType.eATK_DARK:					//Attak_DARK
					return "trap_dark";
				case (int)EStatusAilmentType.eNORMAL_ATK_UP:			//通常ATK＋
					return "heal_atk_up_all";
				case (int)EStatusAilmentType.eNORMAL_ATK_DOWN:			//通常ATK−
					return "trap_atk_down_all";
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_FIRE:		//属性特殊攻撃＋(炎)
					return "heal_atk_up_fire";
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_WATER:		//属性特殊攻撃＋(水)
					return "heal_atk_up_water";
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_LIGHT:		//属性特殊攻撃＋(光)
					return "heal_atk_up_light";
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_DARK:		//属性特殊攻撃＋(闇)
					return "heal_atk_up_dark";
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_WIND:		//属性特殊攻撃＋(風)
					return "heal_atk_up_wind";
				case (int)EStatusAilmentType.eELEMENT_ATK_UP_NAUGHT:	//属性特殊攻撃＋(無)
					return "heal_atk_up_naught";
				case (int)EStatusAilmentType.eKIND_ATK_UP_HUMAN:		//種族特殊攻撃＋(人)
					return "heal_atk_up_human";
				case (int)EStatusAilmentType.eKIND_ATK_UP_DRAGON:		//種族特殊攻撃＋(竜)
					return "heal_atk_up_dragon";
				case (int)EStatusAilmentType.eKIND_ATK_UP_GOD:			//種族特殊攻撃＋(神)
					return "heal_atk_up_god";
				case (int)EStatusAilmentType.eKIND_ATK_UP_DEMON:		//種族特殊攻撃＋(魔)
					return "heal_atk_up_demon";
				case (int)EStatusAilmentType.eKIND_ATK_UP_FAIRY:		//種族特殊攻撃＋(妖)
					return "heal_atk_up_fairy";
				case (int)EStatusAilmentType.eKIND_ATK_UP_BEAST:		//種族特殊攻撃＋(獣)
					return "heal_atk_up_beast";
				case (int)EStatusAilmentType.eKIND_ATK_UP_MACHINE:		//種族特殊攻撃＋(機)
					return "heal_atk_up_machine";
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_FIRE:	//属性特殊攻撃ー(炎)
					return "trap_atk_down_fire";
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_WATER:	//属性特殊攻撃ー(水)
					return "trap_atk_down_water";
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_LIGHT:	//属性特殊攻撃ー(光)
					return "trap_atk_down_light";
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_DARK:	//属性特殊攻撃ー(闇)
					return "trap_atk_down_dark";
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_WIND:	//属性特殊攻撃ー(風)
					return "trap_atk_down_wind";
				case (int)EStatusAilmentType.eELEMENT_ATK_DOWN_NAUGHT:	//属性特殊攻撃ー(無)
					return "trap_atk_down_naught";
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_HUMAN:		//種族特殊攻撃ー(人)
					return "trap_atk_down_human";
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_DRAGON:		//種族特殊攻撃ー(竜)
					return "trap_atk_down_dragon";
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_GOD:		//種族特殊攻撃ー(神)
					return "trap_atk_down_god";
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_DEMON:		//種族特殊攻撃ー(魔)
					return "trap_atk_down_demon";
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_FAIRY:		//種族特殊攻撃ー(妖)
					return "trap_atk_down_fairy";
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_BEAST:		//種族特殊攻撃ー(獣)
					return "trap_atk_down_beast";
				case (int)EStatusAilmentType.eKIND_ATK_DOWN_MACHINE:	//種族特殊攻撃ー(機)
					return "trap_atk_down_machine";
				case (int)EStatusAilmentType.eNORMAL_DAMAGE_UP_ALL:		//通常被ダメ＋(SB毎)
					return "trap_damage_up_all";
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_FIRE:	//属性特殊被ダメ＋(炎)
					return "trap_damage_up_fire";
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_WATER:	//属性特殊被ダメ＋(水)
					return "trap_damage_up_water";
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_WIND:	//属性特殊被ダメ＋(風)
					return "trap_damage_up_wind";
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_LIGHT:	//属性特殊被ダメ＋(光)
					return "trap_damage_up_light";
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_DARK:	//属性特殊被ダメ＋(闇)
					return "trap_damage_up_dark";
				case (int)EStatusAilmentType.eELEMENT_DAMAGE_UP_NAUGHT:	//属性特殊被ダメ＋(無)
					return "trap_damage_up_naught";
				}
			}
		break;
		
		}
		// Null is the no-sprite result here, where GetTrapSpriteName returns an empty string.
		return null;
	}
	
	//使用するパネルのマテリアルを最初に設定する
	public static void SetupMaterial()
	{
		// Without the scene reference object, no material is set.
		if(Singleton<SceneObjReferGameMain>.Instance==null)
		{
			return;
		}
		UIAtlas tmpAtlas = null;
		//カギパネルの設定
		tmpAtlas = GetPanelAtlas("town_key");
		// Each material gets its atlas texture only if the atlas is found; a missing atlas leaves
		// that material's current texture as it is.
		if(tmpAtlas != null)
		{
			Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePanelKey.mainTexture = tmpAtlas.texture;
		}
		//宝箱パネルの設定
		tmpAtlas = GetPanelAtlas("town_box");
		if(tmpAtlas != null)
		{
			Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePanelTakarabako.mainTexture = tmpAtlas.texture;
		}
		//パネル裏面の設定
		tmpAtlas = GetPanelAtlas("panel_blank");
		if(tmpAtlas != null)
		{
			Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePanel.mainTexture = tmpAtlas.texture;
		}
	}

	//カードタイプによ裏がえすときの要素を返す
	public static string GetFlipMotionName(int cellDisplay , int cellEventType , bool answerMode )
	{
		//初期値
		string tmpPath = "card02_normalA";
		//正誤スキルの特殊演出
		if(answerMode)
		{
			// Answer mode takes priority over the cell display type.
			tmpPath = "card02_kotae";
			return tmpPath;
		}
		// Question and heart cells use the rare flip; every other display uses the normal one.
		if(cellDisplay == FieldCell.CELL_DISPLAY_QUESTION || cellDisplay == FieldCell.CELL_DISPLAY_HEART)
		{
			tmpPath = "card02_rareA";
		}
		else
		{
			tmpPath = "card02_normalA";
		}
		return tmpPath;
		
	}

	//ローカルに記録するデータを全部保存する
	public static void SaveLocalData()
	{
		// While a tutorial manager exists and reports that not all tutorials are finished, nothing
		// is saved.
		if(Singleton<TutorialManager>.Instance!=null)
		{
			if(Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
			{
				return;
			}
		}
		// With no save manager, nothing is saved.
		if(Singleton<LocalSaveManager>.Instance==null)
		{
			return;
		}
		//復帰データを保存(街途中から始まったとき対策)
		Singleton<LocalSaveManager>.Instance.SaveFuncRestore();
		
		//コンティニューのカウント(初回じゃないならあげるよ)
		LocalSaveContinue tmpContinueCt = Singleton<LocalSaveManager>.Instance.LoadFuncInGameContinue();
		// A pending count is committed only when it differs from the stored one; for example, Ct 2
		// with Next 3 saves Ct as 3, and Ct 3 with Next 3 writes nothing.
		if(tmpContinueCt.nContinueNext != tmpContinueCt.nContinueCt)
		{
			tmpContinueCt.nContinueCt = tmpContinueCt.nContinueNext;
			Singleton<LocalSaveManager>.Instance.SaveFuncInGameContinue(tmpContinueCt);
		}
		
		//リセマラのカウント(初回じゃないならあげるよ)
		LocalSaveReset tmpResetCt = Singleton<LocalSaveManager>.Instance.LoadFuncInGameReset();
		// The reset counter follows the same commit rule as the continue counter.
		if(tmpResetCt.nResetNext != tmpResetCt.nResetCt)
		{
			tmpResetCt.nResetCt = tmpResetCt.nResetNext;
			Singleton<LocalSaveManager>.Instance.SaveFuncInGameReset(tmpResetCt);
		}
		
	}

	//世界移動ローカルデータを削除する
	public static void RemoveLocalData()
	{
		if(Singleton<SceneGoesParam>.Instance==null)
		{
			return;
		}
		// Dropping the restore parameter means game-main is not passed restore data from the scene
		// parameters.
		Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore = null;
	}
	//データベース保証関数
	public static float GetDBRevisionValue(float v )
	{
		// Scales v by the class's DB rate, using the same zero-keeping offset as
		// AvoidErrorMultiple.
		return AvoidErrorMultiple(v , DEF_INGAME_DB_RATE);
	}
	//演算誤差回避乗算
	public static float AvoidErrorMultiple(float v , float pow)
	{
		// The offset is added only to a non-zero product, so a zero input stays exactly 0.
		float ret = v * pow;
		if(ret != 0)
		{
			ret += DEF_INGAME_AVOID_ERROR;
		}
		return ret;
	}
	public static float AvoidErrorDivision(float val , float pow)
	{
		// A zero value returns 0 before dividing, so no offset is added to it.
		if(val==0)
		{
			return	0.0f;
		}
		// Non-zero quotients get the same offset as AvoidErrorMultiple.
		return val / pow + DEF_INGAME_AVOID_ERROR;
	}
	public static bool BattleComboFinish(int combo)
	{

		int num = combo;
		bool bDisp = true;
		// A combo below 1 shows nothing and returns false.
		if(num < 1)
		{
			bDisp = false;
		}
		else if(num<3)
		{
			// 1–2 hits show finish text 01, 3–4 show 02, 5–6 show 03, and 7 or more show 04; for
			// example, a combo of 4 shows 02. The animation object is enabled in every case.
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinishAnim,true);
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinish01,true);
		}
		else if (num < 5)
		{
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinishAnim,true);
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinish02,true);
		}
		else if (num < 7)
		{
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinishAnim,true);
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinish03,true);
		}
		else
		{
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinishAnim,true);
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinish04,true);
		}
		if(bDisp == true)
		{
			// The "ComboFinishText" clip is played on the shared animation object after the tier
			// object is enabled.
			if(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinishAnim != null)
			{
				UnityEngine.Animation tmpAnimation = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboFinishAnim.animation;
				if(tmpAnimation != null)
				{
					tmpAnimation.Play("ComboFinishText");
				}
			}
			// True means a finish display was started, which happens for any combo of 1 or more.
			return true;
		}
		return false;
	}
}
