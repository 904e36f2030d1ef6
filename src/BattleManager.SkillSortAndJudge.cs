/*
 * Plans and judges the skills of a battle turn inside the partial BattleManager. SkillActivitySort
 * orders the turn's BattleSkillActivity entries by type, owner and link. It then simulates them in
 * that order against new BattleEnemy objects, giving each skill its targets and values and
 * lowering simulated HP so later skills see earlier damage. AttackJudgeAsyncMain judges copied
 * field cards a few steps per call through AttackJudgeAsyncChk and SkillActivity, which queue
 * activation and reach requests; when the pass wraps, AttackJudgeAsyncGapSetup syncs skill icons
 * with the new request set. The StepFunc methods return eBATTLE_STEP_MAX while waiting and the
 * next entry of m_BattleStepArray when done.
 */
using System;
using UnityEngine;

// バトル用のマネージャ
public partial class BattleManager
    : Singleton<BattleManager>
{
	/// <summary>
	/// 処理順序を並び替える スキルを並び替える
	/// </summary>
	/// <param name="array">Array.</param>
	public void SkillActivitySort(
		BattleSkillActivity[] array,
		BattleEnemy[] enemyParam,
		int enemyTotalNum,
		int attackFixReqInputNum,
		ref bool[] boostField
		)
	{
		// no counts entries placed in den1st, the final order. activ1st holds ordinary skills of
		// the current type until they are moved out by owner. reachSkillCount counts type 5 skills
		// with owner number 6.
		int no = 0;
		BattleSkillActivity[] den1st    = new BattleSkillActivity[array.Length];
		BattleSkillActivity[] activ1st  = new BattleSkillActivity[den1st.Length];
		int activ = 0;
		int reachSkillCount = 0;

		// Holds eLINK skills aside until they are inserted after their owner's skill below; its
		// size, m_SkillLink.linkReqInputNum, bounds how many link skills one call can hold.
		BattleSkillActivity[] reach_array = new BattleSkillActivity[m_SkillLink.linkReqInputNum];
		int reach_count = 0;

		// 順序優先リスト
		int[] activeSortArray = new int[]
		{
			3, 4, 7, 5, 6, 2, 1
		};

		// Types are taken in the order 3, 4, 7, 5, 6, 2, 1, so heals (type 5) are processed before
		// all-enemy (2) and single-target (1) attacks, and the heal total is complete before any
		// attack reads it. Entries whose type is not listed are never placed.
		for (int i=0; i<activeSortArray.Length; ++i)
		{
			for (int j=0; j<array.Length; ++j)
			{
				if (array[j] == null) {
					continue;
				}
				
				if (array[j].m_Type != activeSortArray[i])
				{
					continue;
				}
				
				// A type 5 skill with owner number 6 skips the owner ordering and is placed at
				// once.
				if (array[j].m_Type == 5 &&
					array[j].m_SkillParamOwnerNum == 6)
				{
					den1st[no] = array[j];
					no++;
					reachSkillCount++;
				}
				else if (array[j].m_SkillType == ESKILLTYPE.eLINK) {
					reach_array [reach_count] = array [j];
					reach_count++;
				}
				else {
					activ1st[activ++] = array[j];
				}
				
			} // j

			// Within one type, skills move to den1st grouped by owner 0 to 4, keeping input order
			// for equal owners. Moved slots are nulled so later types don't place them again,
			// since activ keeps growing across types; owners outside 0..4 stay in activ1st
			// unplaced.
			var charaOrder = new int[]
			{
				0,1,2,3,4,
			};

			for (int k=0; k<charaOrder.Length; ++k) {
				for (int j=0; j<activ; ++j)
				{
					if (activ1st[j] == null) {
						continue;
					}

					int num = activ1st[j].m_SkillParamOwnerNum;
					if (charaOrder[k] == num)
					{
						den1st[no] = activ1st[j];
						activ1st[j] = null;
						no++;
					}
				
				} // j
			} // k
		} // i
		// 吸収処理
		if (m_SkillLink.linkReqInputNum > 0) {
			// Each link skill goes right after the last den1st entry with its owner, found
			// scanning from the end; passed-over entries are saved in tmp in reverse and written
			// back one slot further right. Example: A(0), B(1), C(2) with link L(1): tmp gets C,
			// then L and B, and writing from B's slot gives A, B, L, C. A link with no matching
			// owner is not placed.
			BattleSkillActivity[] tmp = new BattleSkillActivity[activ1st.Length];
			BattleSkillActivity link_skill = null;
			int tmp_num = 0;
			for (int j = 0; j < reach_array.Length; ++j) {
				link_skill = reach_array [j];
				if (link_skill == null) {
					continue;
				}
				tmp_num = 0;

				for( int i = den1st.Length - 1; i >= 0; --i)
				{
					if (den1st [i] == null) {
						continue;
					}
					// 吸収する親を探す
					if ( den1st[i].m_SkillParamOwnerNum == link_skill.m_SkillParamOwnerNum ) {
						tmp [tmp_num] = reach_array[j];
						tmp [tmp_num+1] = den1st [i];
						tmp_num++;
						for (int ss = i; ss < den1st.Length; ++ss) {
							// tmp_num counts down through tmp; below zero means every saved entry
							// is written back.
							if( tmp_num < 0 ){
								break;
							}
							den1st [ss] = tmp[tmp_num];
							tmp_num--;
						}
						break;
					} else {
						tmp[tmp_num] = den1st[i];
						tmp_num++;
					}
				}
			}
		}
		// The final order is copied into the first slots of both array and activ1st.
		for (int i=0; i<(activ+reachSkillCount+reach_count); ++i)
		{
			activ1st[i] = den1st[i];
			array[i] = activ1st[i];
		}

		// Targeting works on new BattleEnemy objects built from enemyParam, and DelHP below acts
		// on them, so each later skill picks targets from the HP left after earlier skills. Null
		// inputs stay null and are skipped throughout.
		BattleEnemy[] charaEnemyChkArray = new BattleEnemy[enemyTotalNum];

		for (int a=0; a<enemyTotalNum; ++a)
		{
			if (enemyParam[a] == null) {
				continue;
			}
			charaEnemyChkArray[a] = new BattleEnemy(enemyParam[a]);
		}

		// healTmp sums the values of heals already processed and is stored on later attacks as
		// m_nHealTmp; targetLastDead remembers the last target so skills after a wipe-out aim at
		// the same enemy.
		int healTmp = 0;
		int targetLastDead = -1;
		CharaOnce tp = null;
		CharaOnce tEnemy = new CharaOnce();
		
		for (int a=0; a<activ1st.Length; ++a)
		{
			if (activ1st[a] == null) {
				continue;
			}

			// tp stays null for owners outside 0..4, such as owner 6 of the special type 5 skills.
			tp = null;
			if (activ1st[a].m_SkillParamOwnerNum < 5 && 
				activ1st[a].m_SkillParamOwnerNum >= 0) {
				tp = Singleton<InGameManager>.Instance.m_PlayerPartyChara [activ1st[a].m_SkillParamOwnerNum];
			}

			// The bonus applies only when the field ID indexes boostField and that slot is true;
			// -1 or out-of-range IDs give none.
			bool bonus = false;
			if( activ1st[a].m_SkillParamFieldID != -1 )	{
				int fieldid = activ1st[a].m_SkillParamFieldID;
				if( fieldid >= 0 &&
				    fieldid < boostField.Length )	{
					bonus = boostField[fieldid]? true : false;
				}
			}

			// キャラ毎の処理
		switch (activ1st[a].m_Type)
		{
            case 1:
				// ダメージを算出
				{
					int targetTmp = -1;

					// Candidates: null or dead enemies never; boost skills take every living
					// enemy; category 10 keeps enemies whose element equals m_Param[1], category 5
					// those equal to m_Param[0]; any other category takes all living enemies.
					bool[] targetSetFlag = new bool[enemyTotalNum];

					for (int i = 0; i < enemyTotalNum; ++i) {
						targetSetFlag [i] = false;
						if (charaEnemyChkArray [i] == null) {
							continue;
						}

						if (charaEnemyChkArray [i].isDead) {
							continue;
						}
						if(activ1st[a].m_SkillType == ESKILLTYPE.eBOOST){
							targetSetFlag [i] = true;
							continue;
						}
						switch( activ1st[a].m_Category ){
						case 10:
							{
								int check_ail = activ1st [a].m_Param [1];
								targetSetFlag [i] = (charaEnemyChkArray [i].m_EnemyMasterParamChara.element == check_ail) ? true : false;
							}
							break;
						case 5:
							{
								int check_ail = activ1st [a].m_Param [0];
								targetSetFlag [i] = (charaEnemyChkArray [i].m_EnemyMasterParamChara.element == check_ail) ? true : false;
							}
							break;
						default:
							targetSetFlag [i] = true;
							break;
						}

					}

					// Rules are tried in order until one picks a target: the current target
					// m_TargetEnemyCurrent, the wounded enemy with least HP, the first with
					// element rate above 1.0, then above 0.5, any living one, the lowest attack,
					// then any living one again.
					if (targetTmp == -1) {
						for (int i = 0; i < targetSetFlag.Length; ++i) {
							if (!targetSetFlag [i]) {
								continue;
							}
							if (m_TargetEnemyCurrent == i) {
								targetTmp = i;
								break;
							}
						}
					}

					if (targetTmp == -1) {
						int tmpNo = -1;
						float tmpA = 0.0f;
						for (int i = 0; i < targetSetFlag.Length; ++i) {
							if (!targetSetFlag [i] || charaEnemyChkArray [i] == null) {
								continue;
							}

							// Enemies with no HP maximum or at full HP are passed over, so this
							// rule only picks one already damaged, including damage simulated by
							// earlier skills in this loop.
							if (charaEnemyChkArray [i].m_EnemyHPMax <= 0) {
								continue;
							}

							if (charaEnemyChkArray [i].m_EnemyHP <= 0) {
								continue;
							}
							if (charaEnemyChkArray [i].m_EnemyHP == charaEnemyChkArray [i].m_EnemyHPMax) {
								continue;
							}
							if (tmpNo == -1 || tmpA > charaEnemyChkArray [i].m_EnemyHP) {
								tmpNo = i;
								tmpA = charaEnemyChkArray [i].m_EnemyHP;
							}
						}
						if (tmpNo != -1) {
							targetTmp = tmpNo;
						}
					}

					if (targetTmp == -1) {
						// 有利な属性の敵
						for (int i = 0; i < targetSetFlag.Length; ++i) {
							if (!targetSetFlag [i] || charaEnemyChkArray [i] == null) {
								continue;
							}

							if (charaEnemyChkArray [i].m_EnemyHP <= 0) {
								continue;	// もう倒れてたらダメ
							}

							int targetElement = charaEnemyChkArray [i].m_EnemyMasterParamChara.element;
							if (InGameUtil.GetSkillElementRate (activ1st [a].m_Element, targetElement) <= 1.0f) {
								continue;
							}
							targetTmp = i;
							break;
						}
					}

					if (targetTmp == -1) {
						// 通常属性の敵
						for (int i = 0; i < targetSetFlag.Length; ++i) {
							if (!targetSetFlag [i] || charaEnemyChkArray [i] == null) {
								continue;
							}

							if (charaEnemyChkArray [i].m_EnemyHP <= 0) {
								continue;	// もう倒れてたらダメ
							}

							int targetElement = charaEnemyChkArray [i].m_EnemyMasterParamChara.element;
							if (InGameUtil.GetSkillElementRate (activ1st [a].m_Element, targetElement) <= 0.5f) {
								continue;
							}
							targetTmp = i;
							break;
						}
					}

					if (targetTmp == -1) {
						// 適当な敵
						for (int i = 0; i < targetSetFlag.Length; ++i) {
							if (!targetSetFlag [i] || charaEnemyChkArray [i] == null) {
								continue;
							}

							if (charaEnemyChkArray [i].m_EnemyHP <= 0) {
								continue;	// もう倒れてたらダメ
							}
							targetTmp = i;
							break;
						}
					}

					if (targetTmp == -1) {
						//敵の攻撃力が一番低い
						int tmpNo = -1;
						float tmpA = 0.0f;
						for (int i = 0; i < targetSetFlag.Length; ++i) {
							if (!targetSetFlag [i] || charaEnemyChkArray [i] == null) {
								continue;
							}

							if (charaEnemyChkArray [i].m_EnemyHP <= 0) {
								continue;	// もう倒れてたらダメ
							}

							if (tmpNo == -1 || tmpA > charaEnemyChkArray [i].m_EnemyAttack) {
								tmpNo = i;
								tmpA = charaEnemyChkArray [i].m_EnemyAttack;
							}
						}
						if (tmpNo != -1) {
							targetTmp = tmpNo;
						}
					}

					if (targetTmp == -1) {
						for (int i = 0; i < targetSetFlag.Length; ++i) {
							if (!targetSetFlag [i] || charaEnemyChkArray [i] == null) {
								continue;
							}

							if (charaEnemyChkArray [i].m_EnemyHP <= 0) {
								continue;	// もう倒れてたらダメ
							}
							targetTmp = i;
							break;
						}
					}

					// With no candidate left the skill still gets a target: the last target used,
					// or else the first enemy that is alive or whose anim component is still
					// enabled; the skill is then marked m_Skip.
					if (targetTmp == -1) {
						// 全滅していた場合のダメージ処理のみ、内部で死んだ敵のどれかを狙ってダメージを入れにいってしまう(仕様のため)
						if (targetLastDead == -1) {
							for (int j = 0; j < charaEnemyChkArray.Length; ++j) {
								if (charaEnemyChkArray [j] == null) {
									continue;
								}
								if (charaEnemyChkArray [j].isDead &&
								    !m_EnemyObjectCharaAnim [j].enabled) {
									continue;
								}
								targetLastDead = j;
								break;
							}
							if (targetLastDead == -1) {
								// Leaves the switch without setting m_SkillParamTarget; the bonus
								// and input count below are still stored.
								break;
							}
						}

						// 全滅の後に余計なスキルを発動している時
						targetTmp = targetLastDead;
						activ1st [a].m_Skip = true;
					}
					targetLastDead = targetTmp;
					// tEnemy is refilled from the chosen enemy's master data so GetDamageValue and
					// the defence passed to DamageReduce belong to that enemy.
					tEnemy.CharaSetupFromParamEnemy(charaEnemyChkArray[targetTmp].m_EnemyMasterParamEnemy);

					activ1st[a].m_nHealTmp = healTmp;
					activ1st[a].m_SkillParamTarget = new BattleSkillTarget[1];
					activ1st[a].m_SkillParamTarget[0] = new BattleSkillTarget();
					activ1st[a].m_SkillParamTarget[0].m_TargetType = BattleSkillTarget.TARGET_ENEMY;
					activ1st[a].m_SkillParamTarget[0].m_TargetNum = targetTmp;
					// Damage reads party members 0 and 4 as well as the owner tp, which may be
					// null.
					activ1st[a].m_SkillParamTarget[0].m_SkillValue =
						InGameUtil.GetDamageValue(
					    Singleton<InGameManager>.Instance.m_PlayerPartyChara[0],
					    Singleton<InGameManager>.Instance.m_PlayerPartyChara[4],
					    tp,
					    tEnemy,
					    charaEnemyChkArray[targetTmp],
					    bonus,
					    Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment,
							attackFixReqInputNum,
							activ1st[a]
					    );

					int tmpDamage = activ1st [a].m_SkillParamTarget [0].m_SkillValue;
					int tmpSkillElement = activ1st[a].m_Element;
				
					// Boost skills apply defence and ailment reduction unless their check field
					// equals 2; every other skill type calls DamageReduce with both checks off.
					switch (activ1st [a].m_SkillType) {
					case ESKILLTYPE.eBOOST:
						bool tmpDefenceChk = false;
						bool tmpAilmentChk = false;
						if (activ1st [a].m_skill_chk_def_defence != 2) {
							tmpDefenceChk = true;
						}
						if (activ1st [a].m_skill_chk_def_ailment != 2) {
							tmpAilmentChk = true;
						}
						tmpDamage = InGameUtil.DamageReduce (tmpDamage, tmpSkillElement, charaEnemyChkArray [targetTmp].m_EnemyAilmentID, tEnemy.m_CharaDef, tmpDefenceChk, tmpAilmentChk);
						break;
					default:
						tmpDamage = InGameUtil.DamageReduce (tmpDamage, tmpSkillElement, charaEnemyChkArray [targetTmp].m_EnemyAilmentID, tEnemy.m_CharaDef, false, false);
						break;
					}

					// Lowering simulated HP here lets later skills see this damage through
					// m_EnemyHP.
					charaEnemyChkArray[targetTmp].DelHP(tmpDamage, 1);
				}
				break;
            case 2:
                // 全体攻撃
				{
					// deadChk stays true only if no non-null enemy is alive, and then the skill is
					// marked m_Skip; targetLastDead ends at the last living enemy.
					bool deadChk = true;

					activ1st[a].m_nHealTmp = healTmp;
					// Slots for null enemies and for enemies filtered out by element stay null;
					// dead enemies are not skipped and still get a target and damage.
					activ1st[a].m_SkillParamTarget = new BattleSkillTarget[enemyTotalNum];

					for (int i = 0; i < enemyTotalNum; ++i)
					{
						if (charaEnemyChkArray[i] == null) {
							continue;
						}
						if (!charaEnemyChkArray [i].isDead) {
							deadChk = false;
							targetLastDead = i;
						}

						tEnemy.CharaSetupFromParamEnemy(charaEnemyChkArray [i].m_EnemyMasterParamEnemy);

						// As in the single-target case, category DELAYAILMENT_MAX compares the
						// element with m_Param[1] and category 5 with m_Param[0].
						if (activ1st [a].m_Category == DELAYAILMENT_MAX) {
							int check_ail = activ1st [a].m_Param [1];
							if (charaEnemyChkArray [i].m_EnemyMasterParamChara.element != check_ail) {
								continue;
							}
						} else if (activ1st [a].m_Category == 5) {
							int check_ail = activ1st [a].m_Param [0];
							if (charaEnemyChkArray [i].m_EnemyMasterParamChara.element != check_ail) {
								continue;
							}
						}

						activ1st [a].m_SkillParamTarget [i] = new BattleSkillTarget ();

						if (activ1st[a] == null) {
							continue;
						}
						// If no living enemy has been seen yet, targetLastDead falls back to the
						// first enemy that is alive or whose anim component is still enabled.
						if( targetLastDead == -1 ) {
							for( int j = 0; j < charaEnemyChkArray.Length; ++j )	{
								if (charaEnemyChkArray [j] == null) {
									continue;
								}
								if (charaEnemyChkArray [j].isDead &&
								    !m_EnemyObjectCharaAnim [j].enabled) {
									continue;
								}
								targetLastDead = j;
								break;
							}
						}
						activ1st [a].m_SkillParamTarget [i].m_TargetType = BattleSkillTarget.TARGET_ENEMY;
						activ1st [a].m_SkillParamTarget [i].m_TargetNum = i;
						activ1st [a].m_SkillParamTarget [i].m_SkillValue =
						InGameUtil.GetDamageValue (
							Singleton<InGameManager>.Instance.m_PlayerPartyChara [0],
							Singleton<InGameManager>.Instance.m_PlayerPartyChara [4],
							tp,
							tEnemy,
							charaEnemyChkArray [i],
							bonus,
							Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment,
							attackFixReqInputNum,
							activ1st[a]
					);

						int tmpDamage = activ1st [a].m_SkillParamTarget [i].m_SkillValue;
						int tmpSkillElement = activ1st[a].m_Element;
					
						switch (activ1st [a].m_SkillType) {
						case ESKILLTYPE.eBOOST:
							bool tmpDefenceChk = false;
							bool tmpAilmentChk = false;
							if (activ1st [a].m_skill_chk_def_defence != 2) {
								tmpDefenceChk = true;
							}
							if (activ1st [a].m_skill_chk_def_ailment != 2) {
								tmpAilmentChk = true;
							}
							tmpDamage = InGameUtil.DamageReduce (tmpDamage, tmpSkillElement, charaEnemyChkArray [i].m_EnemyAilmentID, tEnemy.m_CharaDef, tmpDefenceChk, tmpAilmentChk);
							break;
						default:
							tmpDamage = InGameUtil.DamageReduce (tmpDamage, tmpSkillElement, charaEnemyChkArray [i].m_EnemyAilmentID, tEnemy.m_CharaDef, false, false);
							break;
						}

						charaEnemyChkArray[i].DelHP(tmpDamage, 1);
					}

					if (deadChk) {
						activ1st [a].m_Skip = true;
					}
				}
				break;
            case 5:
                // 回復
                InGameUtil.CreateHealTarget(ref activ1st[a], bonus);
					// Only the first target's value is added to healTmp.
					healTmp += activ1st[a].m_SkillParamTarget[0].m_SkillValue;
				break;
            // Types 3, 6 and 7 target the player side with no simulation.
            case 3:
            case 6:
            case 7:
				// プレイヤーを対象にする
				InGameUtil.CreateTargetPlayer(ref activ1st[a]);
				break;

            case 4:
				// 生きている敵全体を対象にする(ダメージなし)
				{
					// Each living enemy gets a target with value 0; slots for dead or null enemies
					// stay null.
					activ1st[a].m_SkillParamTarget = new BattleSkillTarget[enemyTotalNum];

					for (int i = 0; i < enemyTotalNum; ++i)
					{
						if (charaEnemyChkArray[i] == null) {
							continue;
						}

						if (charaEnemyChkArray [i].isDead) {
							continue;
						}

						BattleSkillTarget tmpTarget = new BattleSkillTarget ();
						tmpTarget.m_TargetType = BattleSkillTarget.TARGET_ENEMY;
						tmpTarget.m_TargetNum = i;
						tmpTarget.m_SkillValue = 0;//ダメージなし
						activ1st [a].m_SkillParamTarget [i] = tmpTarget;
					}
				}
				break;
			} // case

			// Stored for every non-null entry, including a single-target skill that found no
			// target.
			activ1st[a].m_bBonusBoost = bonus;
			activ1st[a].m_nAttackReqNum = attackFixReqInputNum;
		}
	}

	/// <summary>
	/// On the trigger frame it shows the skill hand, takes the fixed input count as the combo
	/// number and GetSkillCountRate of it as the target rate, and plays the intro animation. Every
	/// call adds frame time to m_SkillCountWaitDelta; with m_SkillCountWait at 0, the first
	/// positive delta gives the full rate.
	/// </summary>
	private EBATTLE_STEP StepFuncGameSkillCountIn(){	//コンボ数の演出中
		if (m_BattleStepTriger)
		{			
			//スキルハンドを表示する
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountHand, true);
			
			//カウントアップの数を決める
			m_SkillCountNumNow = m_AttackFixReqInputNum;
			m_SkillCountNum = m_AttackFixReqInputNum;
			
			//倍率アップの数を決める
			m_SkillCountRateNow = 0.0f;
			m_SkillCountRate = InGameUtil.GetSkillCountRate (m_AttackFixReqInputNum);
			
			//カウントアップの間隔を決める
			m_SkillCountWait = 0.0f;
			
			if (m_SkillCountAnim != null) {
				m_SkillCountAnim.PlayAnim (AnimationClipSkillHand.EANIM.eANIM_INIT);
			}
		}
		m_SkillCountWaitDelta += Time.deltaTime;
		
		float tmp_rate = 0.0f;
		bool tmp_change = false;
		if (m_SkillCountWaitDelta > m_SkillCountWait) {
			tmp_rate = 1.0f;
		} else {
			tmp_rate = m_SkillCountWaitDelta / m_SkillCountWait;
			tmp_change = true;
		}
		
		// Linear blend from 1.0 at t = 0 to m_SkillCountRate at t = 1; a rate of 2.0 at t = 0.5
		// shows 1.5.
		m_SkillCountRateNow = m_SkillCountRate * tmp_rate + 1.0f * (1.0f - tmp_rate);
		
		//コンボ数の表示をさせる
		if (m_SkillCountGameObjNum0 != null && m_SkillCountGameObjNum1 != null) {
			// Only two digit sprites exist, so the count is clamped to 99; 37 shows 3 and 7.
			if( m_SkillCountNumNow >= 100 ) {
				m_SkillCountNumNow = 99;
			}
			
			m_SkillCountGameObjNum0.spriteName = InGameUtil.GetNumberSprite (m_SkillCountNumNow / 10);
			m_SkillCountGameObjNum1.spriteName = InGameUtil.GetNumberSprite (m_SkillCountNumNow % 10);
		}
		
		//倍率増加数値表示をさせる
		if (m_SkillCountGameObjSkillRate != null) {
			string tmpSprite;
			// The rate is shown as four digits of rate times 100, truncated: 2.35 gives 235, split
			// into 0, 2, 3 and 5 for sprites 3 down to 0.
			int tmpRate = (int)(m_SkillCountRateNow * 100.0f);
			int tmpVal;
			
			tmpVal = tmpRate /1000;
			tmpSprite = InGameUtil.GetCombopRateNumberSprite (tmpVal);
			if(m_SkillCountRate3 != null)
				m_SkillCountRate3.spriteName = tmpSprite;

			tmpRate = tmpRate % 1000;
			tmpVal = tmpRate / 100;
			tmpSprite = InGameUtil.GetCombopRateNumberSprite (tmpVal);
			if(m_SkillCountRate2 != null)
				m_SkillCountRate2.spriteName = tmpSprite;

			tmpRate = tmpRate % 100;
			tmpVal = tmpRate / 10;
			tmpSprite = InGameUtil.GetCombopRateNumberSprite (tmpVal);
			if(m_SkillCountRate1 != null)
				m_SkillCountRate1.spriteName = tmpSprite;
			
			tmpRate = tmpRate % 10;
			tmpSprite = InGameUtil.GetCombopRateNumberSprite (tmpRate);
			if(m_SkillCountRate0 != null)
				m_SkillCountRate0.spriteName = tmpSprite;
		}
		
		// Waits while the hand animation plays or the blend is still short of full, then advances.
		if (m_SkillCountAnim != null && m_SkillCountAnim.ChkAnimationPlaying()) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}
		
		if (tmp_change) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		return m_BattleStepArray[(int)m_BattleStep + 1];
	}
	
	/// <summary>
	/// Plays the out animation on the trigger frame, waits for it to end, then hides the skill hand
	/// and advances.
	/// </summary>
	private EBATTLE_STEP StepFuncGameSkillCountOut(){	//コンボ数の終了中

		if (m_BattleStepTriger && m_SkillCountAnim != null) {
			m_SkillCountAnim.PlayAnim (AnimationClipSkillHand.EANIM.eANIM_OUT);
		}

		if (m_SkillCountAnim != null && m_SkillCountAnim.ChkAnimationPlaying()) {
			return EBATTLE_STEP.eBATTLE_STEP_MAX;
		}

		UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountHand, false);
		return m_BattleStepArray[(int)m_BattleStep + 1];
	}

	/// <summary>
	/// When bChkReach is false, a field whose cards cover every cost gets AddSkillRequest; when
	/// true, a field short of exactly one cost gets AddSkillReachRequest for that cost.
	/// nKeyIDCostCheck tags cards matched in the current attempt so one card pays one cost;
	/// nKeyIDCostUsed is a bit set on cards that paid for an activation.
	/// </summary>
	private void SkillActivity(int nCharaAccess,int nKeyIDCostCheck,
		int nKeyIDCostUsed,MasterDataSkillActive cSkillData,
		uint unSkillID,bool bChkReach){
		bool bTrue = true;

		// With m_OptionCheat at 1 the cost check is skipped: calls add requests for party member
		// 0's skill_active0 on field 0 while m_AttackCount is 0 to 3, four in all.
		if (ResidentParam.m_OptionCheat == 1)
        {
            if (m_AttackCount > 3)	return;
			m_AttackCount ++;
			AddSkillRequest(
				0,
				0,
				Singleton<InGameManager>.Instance.m_PlayerPartyChara[0].m_CharaMasterDataParam.skill_active0);
			return;
		}

		// Costs are checked in order and checking stops at the first zero.
		m_SkillCostWork[0] = cSkillData.cost1;
		m_SkillCostWork[1] = cSkillData.cost2;
		m_SkillCostWork[2] = cSkillData.cost3;
		m_SkillCostWork[3] = cSkillData.cost4;
		m_SkillCostWork[4] = cSkillData.cost5;

		// i advances only when a field is skipped, fails or gets a reach request; after an
		// activation the same field is checked again, so one field can activate the skill several
		// times while unused matching cards remain.
		for (int i = 0; i < m_SkillWorkReqFieldCardParam.Length; ) {
			BattleCard[] cardParam = m_SkillWorkReqFieldCardParam [i];
			// リーチ判定
			if (bChkReach && cardParam[4] != null) {
				// リーチで5枚埋まった場合はコストリーチにしない
				++i;
				// A new key per skipped or failed field keeps tags left on it from mattering
				// later.
				++nKeyIDCostCheck;
			}
			else {
				// コスト判定
				bool bFlagReachCheck		= (bChkReach == bTrue);	// リーチ判定
				// In reach mode bFlagReachCheck starts true; nReachCostValue records the one cost
				// element no card covered.
				int nReachCostValue			= 0;					// リーチ判定の対象のコスト
	            // In reach mode this starts false and the &= below keeps it false, so reach mode
	            // never queues an activation.
	            bool bAllChkChangeFlag      = !bChkReach;			// 全部判定がとれたらTrue
				bool bTmpFlag			 	= false;				// 一時保存用

				for (int nConstCount = 0; nConstCount < m_SkillCostWork.Length; ++nConstCount) {
	                if (m_SkillCostWork [nConstCount] == 0)	break;
					// コストに使われている玉を探す

					bTmpFlag = false;
					for (int j = 0; j < cardParam.Length; ++j) {
					// Cards are packed from index 0, so the first null ends the field.
					if (cardParam [j] == null)	break;
		               if (cardParam [j].m_CardElement != m_SkillCostWork [nConstCount])  continue;
						// 使ったことある玉かどうか
						int nBefCostCheck = cardParam[j].m_JudgeWorkUsed;
						// A card is passed over if this user's bit shows it already paid for an
						// activation, or if it was matched to an earlier cost in this attempt.
						if ((nBefCostCheck & nKeyIDCostUsed) != 0)    continue;
					    if (cardParam [j].m_JudgeWorkNum == nKeyIDCostCheck)   continue;

						cardParam [j].m_JudgeWorkNum = nKeyIDCostCheck;

						bTmpFlag = true;	// 判定が取れた
						break;
					}
					// コスト要求判定
					if (!bChkReach) {
						// 発動可：玉がそろってる
						bAllChkChangeFlag &= bTmpFlag;
						if (!bAllChkChangeFlag)												   break;
					}
					else {
						// あと1枚足りない場合はリーチ判定
						bAllChkChangeFlag &= bTmpFlag;
						// The first missing cost becomes the reach cost; a second missing cost
						// rules out reach for this field.
						if (!bTmpFlag) {
							if (nReachCostValue == 0) {
								nReachCostValue = m_SkillCostWork [nConstCount]; // リーチコスト設定
								bFlagReachCheck = true;
							}
							else {
								bFlagReachCheck = false;
								break;
							}
						}
					}
				}
                // リーチ判定
				if (!bAllChkChangeFlag && bFlagReachCheck && nReachCostValue != 0) {
					// リーチ判定を追加する
					bool bRet = AddSkillReachRequest(i, nReachCostValue, unSkillID);
					if(!bRet) {
						Debug.LogError("AddSkillReachRequest Failed!!");
					}
					++i;
				}
                // 発動判定
				else if (bAllChkChangeFlag) {
					bool bRet = AddSkillRequest(nCharaAccess, i, unSkillID);
					if(!bRet) {
						Debug.LogError("AddSkillRequest Failed!!");
					}
	                // 発動が成功したので、コストに使った玉をUsedジャッジに入れて後処理を呼ばれないようにする
                    for (int j = 0; j < cardParam.Length; ++j){
						if (cardParam [j] == null)	break;
                        // Only cards tagged in this attempt get the user bit, barring them from
                        // this user's later activations on these copies.
                        if (cardParam [j].m_JudgeWorkNum != nKeyIDCostCheck)   continue;
                        cardParam [j].m_JudgeWorkUsed |= nKeyIDCostUsed;
					}
					
					// With m_OptionBattleSkillChk at 1 checking stops after the first activation.
					if( ResidentParam.m_OptionBattleSkillChk == 0 ){
					} else if(ResidentParam.m_OptionBattleSkillChk == 1){
						//リクエストばらつきチェック
						Debug.LogError("00000000000000000000000000000");
						return;
					}
				}
				else {
					++i;
					++nKeyIDCostCheck;
				}
			} // リーチでは無い
		} // 盤面ごとのチェック
	}

	/// <summary>
	/// With no earlier set (inputtedID -1), every request with state 1 gets an icon and an effect
	/// at its field. Otherwise requests are paired one to one between earlier and current sets by
	/// character, field and skill ID: unpaired earlier ones lose their icon, unpaired current ones
	/// gain one, and only the first new one spawns an effect. Always returns true.
	/// </summary>
	private bool AttackJudgeAsyncGapSetup()
	{
		int currentID = m_SkillWorkReqCurrentID;
		int inputtedID = m_SkillWorkReqInputedID;

		// 比較
		if (inputtedID == -1)
		{
			for (int i = 0; i < m_SkillWorkReq[currentID].Length; ++i)
			{
				if (m_SkillWorkReq[currentID][i] == null) {
					continue;
				}
				if (m_SkillWorkReq[currentID][i].m_SkillReqState != 1) {
					continue;
				}

				bool boostFlag = false;
				boostFlag = Singleton<DrawSkillIconManager>.Instance.AddSkillIcon(m_SkillWorkReq[currentID][i]);
				// The SE plays only when AddSkillIcon returns true and m_SkillBoost accepts the
				// request as a boost skill.
				if (boostFlag && m_SkillBoost.CheckBoostSkill (m_SkillWorkReq [currentID] [i])) {
					SoundUtil.PlaySE (SEID.SE_INGAME_LEADERSKILL);
				}

				// エフェクトの出力位置が毎回変わる
                if (Singleton<EffectManager>.Instance != null)
                {
                    Vector3 pos = GlobalDefine.VECTOR_ZERO;
                    GameObject setGameObj = Singleton<EffectManager>.Instance.CreateEffect2D(ref pos, Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjSkill , Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot );
                    if (null != setGameObj)
                    {
                        pos = m_BattleCollideField[m_SkillWorkReq[currentID][i].m_SkillParamFieldNum].position;
                        setGameObj.transform.position = pos;
						setGameObj.transform.localScale = new Vector3(427.5f,427.5f,427.5f);
                    }
                }
			}
		}
		else 
		{
			// Both arrays hold 150 slots, so each request list must not be longer. In get, -2
			// marks a null or inactive entry, -1 an active one with no partner, otherwise the
			// partner's index; check stops one entry pairing twice, so two equal requests pair
			// with two.
			bool[] check = new bool[150];
			int[]  get   = new int[150];
			for (int i = 0; i < get.Length; ++i)
			{
				check[i] = false;	// チェックされているかどうか
				get[i] = -1;		// ひもづくID
			}
			// 前回カード置き場から見た、今回カード置き場の紐付け
			for (int i = 0; i < m_SkillWorkReq[inputtedID].Length; ++i)
			{
				if (m_SkillWorkReq[inputtedID][i] == null ||
				    m_SkillWorkReq[inputtedID][i].m_SkillReqState != 1) {
					get[i] = -2;
					continue;
				}
				int j = -1;
				for( j = 0; j < m_SkillWorkReq[currentID].Length; ++j )
				{
					if (check [j]) {
						continue;
					}
					if( m_SkillWorkReq[currentID][j] == null) {
						continue;
					}
					if (m_SkillWorkReq[currentID][j].m_SkillReqState != 1) {
						continue;
					}
					if (m_SkillWorkReq[currentID][j].m_SkillParamCharaNum != m_SkillWorkReq[inputtedID][i].m_SkillParamCharaNum ||
					    m_SkillWorkReq[currentID][j].m_SkillParamFieldNum != m_SkillWorkReq[inputtedID][i].m_SkillParamFieldNum ||
					    m_SkillWorkReq[currentID][j].m_SkillParamSkillID  != m_SkillWorkReq[inputtedID][i].m_SkillParamSkillID)
					{
						continue;
					}
					break;
				}
				if (j == m_SkillWorkReq[currentID].Length){
					continue;
				}
				check[j] = true;
				get[i] = j;
			}

			// 前回カード置きで、今回カード置き場に紐付かない物を消す
			for (int i = 0; i < m_SkillWorkReq[inputtedID].Length; ++i)
			{
				if (get [i] == -1) {
					Singleton<DrawSkillIconManager>.Instance.SubSkillIcon (m_SkillWorkReq [inputtedID][i],true);
				}
			}

			// Reset before the reverse pass, which pairs from the current side.
			for (int i = 0; i < get.Length; ++i) {
				get[i] = -1;		// ひもづくID
				check[i] = false;	// チェックされているかどうか
			}
			// 今回カード置き場から見た、前回カード置き場の紐付け
			for (int i = 0; i < m_SkillWorkReq[currentID].Length; ++i)
			{
				if (m_SkillWorkReq[currentID] [i] == null || m_SkillWorkReq [currentID] [i].m_SkillReqState != 1) {
					get [i] = -2;
					continue;
				}
				int j = -1;
				for( j = 0; j < m_SkillWorkReq[inputtedID].Length; ++j )
				{
					if (check [j]) {
						continue;
					}
					if( m_SkillWorkReq[inputtedID][j] == null) {
						continue;
					}
					if (m_SkillWorkReq[inputtedID][j].m_SkillReqState != 1) {
						continue;
					}
					if (m_SkillWorkReq[inputtedID][j].m_SkillParamCharaNum != m_SkillWorkReq[currentID][i].m_SkillParamCharaNum ||
					    m_SkillWorkReq[inputtedID][j].m_SkillParamFieldNum != m_SkillWorkReq[currentID][i].m_SkillParamFieldNum ||
					    m_SkillWorkReq[inputtedID][j].m_SkillParamSkillID  != m_SkillWorkReq[currentID][i].m_SkillParamSkillID)
					{
						continue;
					}
					break;
				}

				if (j == m_SkillWorkReq[inputtedID].Length) {
					continue;
				}
				check [j] = true;
				get [i] = j;
			}

			// 今回カード置き場に登録していない物を足す
			int effect_makecnt = 0;
			for (int i = 0; i < m_SkillWorkReq[currentID].Length; ++i)
			{
				if (get[i] == -1) {
					bool boostFlag = false;
					boostFlag = Singleton<DrawSkillIconManager>.Instance.AddSkillIcon(m_SkillWorkReq[currentID][i]);
					if (boostFlag && m_SkillBoost.CheckBoostSkill (m_SkillWorkReq [currentID] [i])) {
						SoundUtil.PlaySE (SEID.SE_INGAME_LEADERSKILL);
					}
					if (Singleton<EffectManager>.HasInstance && (effect_makecnt == 0)) {
                        Vector3 pos = GlobalDefine.VECTOR_ZERO;
                        GameObject setGameObj = Singleton<EffectManager>.Instance.CreateEffect2D(ref pos, Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjSkill , Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DCamera, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot );
						if (null != setGameObj)
						{
							pos = m_BattleCollideField [m_SkillWorkReq [currentID] [i].m_SkillParamFieldNum].position;
							setGameObj.transform.position = pos;
							setGameObj.transform.localScale = new Vector3(427.5f,427.5f,427.5f);
							effect_makecnt++;
						}
					}
				}
			}

		}

		return true;
	}

	/// <summary>
	/// The counter walks 0 to twice the order length minus one: even values check a skill for
	/// activation, odd for reach, so skill k is checked at 2k and 2k+1. thisChk differs per step,
	/// e.g. user 2 at step 5 gives 30005; thisUse is one bit per user, so a card that paid for one
	/// user's skill can still pay for another user's. Returns true when the counter wraps to 0.
	/// </summary>
	private bool AttackJudgeAsyncChk()
	{
		// 発動ランダム性を排除
		bool flag = (m_SkillWorkReqJudgeSkillAccess % 2 == 1) ? true : false;
		int v1 = m_SkillWorkReqJudgeSkillAccess / 2;
		int v2 = m_ActiveSkillOrder[v1];
		uint skillid = m_ActiveSkillID[v2];
		int user = m_ActiveSkillUser[v2];
		MasterDataSkillActive skillparam = m_ActiveSkill[v2];

		int thisChk = (user + 1) * 10000 + m_SkillWorkReqJudgeSkillAccess;
		int thisUse = (1 << user);

		SkillActivity(user, thisChk, thisUse, skillparam, skillid, flag);

		bool finishFlag = false;
		m_SkillWorkReqJudgeSkillAccess += 1;
		if (m_SkillWorkReqJudgeSkillAccess >= m_ActiveSkillOrder.Length * 2) {
			m_SkillWorkReqJudgeSkillAccess = 0;
			finishFlag = true;
		}

		return finishFlag;
	}

	/// <summary>
	/// m_SkillWorkReqJudgeUniqueID 0 means idle: a pass starts only when m_SkillWorkReqInputKey
	/// differs from the working key, copying the cards and resetting the counter. Each call runs up
	/// to six steps; four skills need eight steps, finishing on the second call. The finish updates
	/// icons, closes both request lists and returns to idle.
	/// </summary>
	private void AttackJudgeAsyncMain()
	{
		if (m_SkillWorkReqJudgeUniqueID == 0) {
			// スキルチェック用カード置き場にカードを設置
			if (m_SkillWorkReqInputKey != m_SkillWorkReqWorkingKey) {

				// カード置き場をコピー
				m_SkillWorkReqWorkingKey = m_SkillWorkReqInputKey;
				AttackJudgeAsyncCardCopy ();

				m_SkillWorkReqJudgeSkillAccess = 0;
				m_SkillWorkReqJudgeUniqueID += 1;
			}
			else {
				return;
			}
		}

		// チェック
		for (int i = 0; i < 6; ++i ) {
			bool flag = AttackJudgeAsyncChk ();

			if (flag) {
				AttackJudgeAsyncGapSetup ();
				AddSkillRequestFinish ();
				AddSkillReachRequestFinish ();

				m_SkillWorkReqJudgeSkillAccess = 0;
				m_SkillWorkReqJudgeUniqueID = 0;
				break;
			}
		}
	}

	// カード置き場をコピー
	private void AttackJudgeAsyncCardCopy()
	{
		// 外枠を作る
		for (int i = 0; i < m_BattleFieldCardParam.Length; ++i)
		{
			for (int j = 0; j < m_BattleFieldCardParam [i].Length; ++j) 
			{
				if (m_BattleFieldCardParam [i] [j] == null ||
					m_BattleFieldCardParam [i] [j].m_CardState == 0) 
				{
					m_SkillWorkReqFieldCardParam [i] [j] = null;
				}
				else
				{
					// Each live card becomes a new BattleCard with both judge fields cleared, so
					// judge marks start fresh each pass and land on these objects; empty or state
					// 0 slots become null, where SkillActivity stops scanning a field.
					m_SkillWorkReqFieldCardParam [i] [j] = new BattleCard (m_BattleFieldCardParam [i] [j]);

					m_SkillWorkReqFieldCardParam [i] [j].m_JudgeWorkUsed = 0;
					m_SkillWorkReqFieldCardParam [i] [j].m_JudgeWorkNum = 0;
				}
			} 
		}
	}

	/// <summary>
	/// Requests caption 1 when a skill fired; either way it moves to the next step at once.
	/// </summary>
	private EBATTLE_STEP StepFuncGameActionTitleIn()	//アクションタイトルイン
	{
		if (m_ActiveSkillSuccess) {	//スキルが発動しているなら
			m_RequestCaption = 1;
		} else {
			return m_BattleStepArray [(int)m_BattleStep + 1];	//何もしない
		}
		return m_BattleStepArray [(int)m_BattleStep + 1];
	}
	
	/// <summary>
	/// Restores m_CurrentCaption as the requested caption when a skill fired, then advances.
	/// </summary>
	private EBATTLE_STEP StepFuncGameActionTitleOut()	//アクションタイトルアウト
	{
		if (m_ActiveSkillSuccess) {	//スキルが発動しているなら
			m_RequestCaption = m_CurrentCaption;
		}
		else {
			return m_BattleStepArray[(int)m_BattleStep + 1];	//何もしない
		}
		return m_BattleStepArray[(int)m_BattleStep + 1];
	}
}
