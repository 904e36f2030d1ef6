/*
 * Builds the battle scene's runtime objects in one pass: it allocates the per-field card tables
 * and the skill request buffers, looks up the field, hand and next-hand anchors from the
 * SceneObjReferGameMain singleton, clones the card and enemy prefabs under their UI groups, and
 * caches sprites and animations used by the skill count and combo displays. The only early exit is
 * when CreateSkillList fails, and it happens before anything else is allocated or touched. Cached
 * UI references are filled only when still null, while card, enemy and request objects are rebuilt
 * on every call.
 */
using UnityEngine;

public partial class BattleManager : Singleton<BattleManager>
{
	/// <summary>
	/// Returns false only when CreateSkillList fails; every other path returns true. Missing
	/// required scene objects show up as exceptions, not as a false result.
	/// </summary>
	public bool CreateBattleGameObject()
	{
		if (CreateSkillList() == false) {
			return false;
		}

		// フィールドに出たカードの保存用
		for (int j=0; j < m_BattleFieldCardArray.Length; ++j) {
			// Each field row gets five card slots. m_BattleFieldCardParam is indexed by the same
			// j, so it must be at least as long as m_BattleFieldCardArray.
			m_BattleFieldCardArray[j] = new BattleCardObject[5];
			m_BattleFieldCardParam[j] = new BattleCard[5];
		}
		for (int j=0; j < m_SkillWorkReqFieldCardParam.Length; ++j) {
			// Same five-slot layout as the field rows above, but with its own row count taken from
			// its own length.
			m_SkillWorkReqFieldCardParam[j] = new BattleCard[5];
		}

		// カードに使用するアタックのクロスアタックとストレートアタックをパターン分登録
		m_AttackFixReq = new BattleSkillReq[150];

		// 操作テスト用
		m_SkillWorkReq = new BattleSkillReq[2][];
		// One input counter per request row; new int arrays start at zero.
		m_SkillWorkReqInputNum = new int[2];
		// -1 marks that no request is current or has been input yet.
		m_SkillWorkReqCurrentID = -1;	// 入力順番
		m_SkillWorkReqInputedID = -1;	// 入力されたスキルリクエスト

		for(int i=0;i<m_SkillWorkReq.Length;++i) {
			// Two rows of 150 requests each. Every element is constructed here, unlike
			// m_AttackFixReq above, whose 150 slots stay null until something fills them.
			m_SkillWorkReq[i] = new BattleSkillReq[150];
			for (int j=0; j < m_SkillWorkReq[i].Length; ++j) {
				// A fresh object per slot, so any request state from an earlier battle is dropped.
				m_SkillWorkReq[i][j] = new BattleSkillReq();
			}
		}
		// 入力リクエストの作成
		SetSkillRequestSwitch();

		// The field-select root is enabled here but its "select" sprite is hidden, so only the
		// object is shown until a selection turns the sprite on.
		m_BattleCollideFieldSelect = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldSelect;
		UnityUtil.SetObjectEnabled(m_BattleCollideFieldSelect, true);
		GameObject obj;
		// If the node has no child named "select", obj is null and the GetComponent call on the
		// next line throws.
		obj = UnityUtil.GetChildNode(m_BattleCollideFieldSelect, "select");
		m_BattleSpriteFieldSelect = obj.GetComponent(typeof(UISprite)) as UISprite;
		m_BattleSpriteFieldSelect.enabled = false;
		
		// The five field anchors are read with no null check, so all five scene references must be
		// assigned.
		m_BattleCollideField[0] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleField0.transform;
		m_BattleCollideField[1] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleField1.transform;
		m_BattleCollideField[2] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleField2.transform;
		m_BattleCollideField[3] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleField3.transform;
		m_BattleCollideField[4] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleField4.transform;

		// Hand anchors are required just like the field anchors; they also serve as the fallback
		// for missing next-hand anchors below.
		m_BattleCollideHand[0] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleHand0.transform;
		m_BattleCollideHand[1] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleHand1.transform;
		m_BattleCollideHand[2] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleHand2.transform;
		m_BattleCollideHand[3] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleHand3.transform;
		m_BattleCollideHand[4] = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleHand4.transform;

		// Next-hand anchors are optional; a missing one becomes null here and is replaced just
		// below.
		m_BattleCollideHandNext[0] = (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand0 != null) ? Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand0.transform : null;
		m_BattleCollideHandNext[1] = (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand1 != null) ? Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand1.transform : null;
		m_BattleCollideHandNext[2] = (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand2 != null) ? Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand2.transform : null;
		m_BattleCollideHandNext[3] = (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand3 != null) ? Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand3.transform : null;
		m_BattleCollideHandNext[4] = (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand4 != null) ? Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleNextHand4.transform : null;

		// NEXT位置が登録されていなかったら直接HAND位置と同じ
		if (m_BattleCollideHandNext[0] == null) {
			// For example, if m_UIInstanceBattleNextHand0 is unassigned, slot 0 ends up holding
			// the same Transform as m_BattleCollideHand[0], so code reading either array gets a
			// valid position.
			m_BattleCollideHandNext[0] = m_BattleCollideHand[0];
		}
		if (m_BattleCollideHandNext[1] == null) {
			m_BattleCollideHandNext[1] = m_BattleCollideHand[1];
		}
		if (m_BattleCollideHandNext[2] == null) {
			m_BattleCollideHandNext[2] = m_BattleCollideHand[2];
		}
		if (m_BattleCollideHandNext[3] == null) {
			m_BattleCollideHandNext[3] = m_BattleCollideHand[3];
		}
		if (m_BattleCollideHandNext[4] == null) {
			m_BattleCollideHandNext[4] = m_BattleCollideHand[4];
		}

		// カードの選択乱数初期化
		m_ObjectCardRand.SetRandSeed(RandManager.GetRand());

		// カードの作成
		for(int i=0;i<m_ObjectCardArray.Length;++i) {
			// One prefab clone per m_ObjectCardArray slot; m_ObjectCardParam is indexed by the
			// same i and must be at least that long.
			GameObject objectcard = (GameObject)GameObject.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleElement);
			m_ObjectCardArray[i] = new BattleCardObject();
			m_ObjectCardArray[i].m_cTrans = objectcard.transform;
			m_ObjectCardArray[i].m_cSprite = objectcard.GetComponent(typeof(UISprite)) as UISprite;
			m_ObjectCardArray[i].m_cAnimation = objectcard.GetComponent(typeof(Animation)) as Animation;
			// The data half of the card lives in a separate array from the scene half.
			m_ObjectCardParam[i] = new BattleCard();
			
			// リストしやすい様に保存しておく
			m_ObjectCardParam[i].m_CardIndex = i;
			
			// Position and local scale are captured before reparenting. Setting parent keeps the
			// world transform, which would otherwise change localScale to offset the group's
			// scale.
			Vector3 pos = m_ObjectCardArray[i].m_cTrans.position;
			Vector3 scl = m_ObjectCardArray[i].m_cTrans.localScale;
			m_ObjectCardArray[i].m_cTrans.parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleField.transform;
			m_ObjectCardArray[i].m_cTrans.position = pos;
			// Restoring the saved localScale makes the card take the prefab's scale relative to
			// the battle field group, while the position stays the prefab's world position.
			m_ObjectCardArray[i].m_cTrans.localScale = scl;
			// Cards start hidden; ChangeCard then runs for each slot with its index.
			m_ObjectCardArray[i].SetEnable(false);

			ChangeCard(i);
		}

		// バトルの挙動
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_INIT		] 					= EBATTLE_STEP.eBATTLE_STEP_INIT;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_INIT_FADEIN] 	= EBATTLE_STEP.eBATTLE_STEP_INIT_FADEIN;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_EVOL_START] 				= EBATTLE_STEP.eBATTLE_STEP_GAME_EVOL_START;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_EVOL_END] 					= EBATTLE_STEP.eBATTLE_STEP_GAME_EVOL_END;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_INIT_START		] 			= EBATTLE_STEP.eBATTLE_STEP_INIT_START;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_SELECT_ACTION] 	= EBATTLE_STEP.eBATTLE_STEP_GAME_SELECT_ACTION;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN_FIRST		] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN_FIRST;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN_FIRST_END] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN_FIRST_END;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_TITLE] 					= EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_TITLE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE] 					= EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_ATTACK] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_ATTACK;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_END] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_END;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_PLAYER_START] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_PLAYER_START;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_THINK		] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_THINK;

		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_SKILL_SORT	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_SKILL_SORT;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_COUNT_FADE_IN	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_COUNT_FADE_IN;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_COUNT_FADE_OUT] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_COUNT_FADE_OUT;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_TITLE_IN] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_TITLE_IN;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_TITLE_OUT		] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_TITLE_OUT;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_FINISH	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_FINISH;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_TITLE		] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_TITLE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL] 	= EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_FINISH] 	= EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_FINISH;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL_TITLE] 					= EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL_TITLE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL_FINISH	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL_FINISH;

		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL_TITLE		] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL_TITLE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL] 	= EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL_FINISH] 	= EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL_FINISH;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE_TITLE] 					= EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE_TITLE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE_FINISH	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE_FINISH;

		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_END] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_END;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_ENEMY_START] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_ENEMY_START;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_AILMENTUPDATE		] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_AILMENTUPDATE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURNUPDATE] 					= EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURNUPDATE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN] 					= EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_ENEMY_END] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_ENEMY_END;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER	] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER;
		
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_RESULT		] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_RESULT;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_GAME_CLEAR] 			= EBATTLE_STEP.eBATTLE_STEP_GAME_CLEAR;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER	] 			= EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER_WAIT	] 			= EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER_WAIT;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_DEAD_CONTINUE] 			= EBATTLE_STEP.eBATTLE_STEP_DEAD_CONTINUE;
		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_DEAD_RETIRE] 				= EBATTLE_STEP.eBATTLE_STEP_DEAD_RETIRE;

		m_BattleStepArray[(int)EBATTLE_STEP.eBATTLE_STEP_ERROR] 					= EBATTLE_STEP.eBATTLE_STEP_ERROR;
		// The INIT entry is written a second time with the same value, so the table's contents are
		// the same either way.
		m_BattleStepArray[	(int)EBATTLE_STEP.eBATTLE_STEP_INIT] 					= EBATTLE_STEP.eBATTLE_STEP_INIT;
		
		// 敵グループのシェイクコンポ
		if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy.GetComponent<CtrUIShake>() == null) {
			// The shake component is added only when absent, so calling this method again does not
			// stack a second CtrUIShake on the enemy group.
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy.AddComponent<CtrUIShake>();
		}
		// 味方シェイクコンポ
		if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupInGameParty.GetComponent<CtrUIShake>() == null) {
			// Same guard for the party group.
			Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupInGameParty.AddComponent<CtrUIShake>();
		}
		// 背景のオブジェクト
		UnityUtil.SetObjectEnabled(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleBGTypeMesh, true);

		// リーチスキルリクエスト情報の初期化
		m_SkillWorkReachCurrentID = 1;	// 決まったナンバー
		// The access index and its previous value both start at zero, so they match at the start.
		m_SkillWorkReachAccess = 0;
		m_SkillWorkReachAccessPrev = 0;
		for(int i=0;i<m_SkillWorkReach.Length;++i) {
			// Every reach slot is replaced with a new object, discarding anything left from an
			// earlier battle.
			m_SkillWorkReach[i] = new BattleSkillReach();
		}

		// スキルカウント
		if (m_SkillCountGameObjNum0 == null &&Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountHand0!=null) {
			// Filled only while the field is null and the scene object exists. A later call keeps
			// the first reference, and a missing scene object leaves the field null.
			m_SkillCountGameObjNum0 = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountHand0.GetComponent<UISprite>();
		}
		if (m_SkillCountGameObjNum1 == null &&Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountHand00!=null) {
			m_SkillCountGameObjNum1 = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountHand00.GetComponent<UISprite>();
		}
		if (m_SkillCountGameObjSkillRate == null) {
			// Unlike its neighbours, this copies the scene reference with no check on the source,
			// so it may stay null if the scene field is unassigned.
			m_SkillCountGameObjSkillRate = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountRate;
		}

		// スキルレート
		if (m_SkillCountRate0 == null &&Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillRate0!=null) {
			// Four rate sprites follow the same fill-once rule as the skill count sprites.
			m_SkillCountRate0 = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillRate0.GetComponent<UISprite>();
		}
		if (m_SkillCountRate1 == null && Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillRate00!=null) {
			m_SkillCountRate1 = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillRate00.GetComponent<UISprite>();
		}
		if (m_SkillCountRate2 == null && Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillRate000!=null) {
			m_SkillCountRate2 = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillRate000.GetComponent<UISprite>();
		}
		if (m_SkillCountRate3 == null && Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillRate0000!=null) {
			m_SkillCountRate3 = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillRate0000.GetComponent<UISprite>();
		}

		// スキルカウントアニメーション
		if (m_SkillCountAnim == null && Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountRoot!=null) {
			// The skill count animation component is looked up on the count root object and cached
			// once, like the sprites.
			m_SkillCountAnim = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSkillCountRoot.GetComponent<AnimationClipSkillHand>();
		}
	
		// コンボスキル
		if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboNumAnim!=null) {
			// The combo references have no null check on the field itself, so they are reassigned
			// on every call whenever the scene object exists. Otherwise the previous value stays.
			m_SkillComboAnim = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboNumAnim.GetComponent<Animation>();
		}
		if(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboNum0!=null) {
			m_SkillComboSprite0 = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboNum0.GetComponent<UISprite>();
		}
		if(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboNum1!=null) {
			m_SkillComboSprite1 = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceComboNum1.GetComponent<UISprite>();
		}

		// ターゲットレティクル
		if (m_TargetEnemyCursor == null) {
			// Looks for the "LockOnUI" child under the enemy group only the first time;
			// m_TargetEnemyCurrent is still reset on every call.
			m_TargetEnemyCursor = UnityUtil.GetChildNode(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy, "LockOnUI");

		}
		// デフォルトのターゲットは-1
		m_TargetEnemyCurrent = -1;

		// 敵のキャラクターオブジェクト
		m_AcquireDropUnit = false;
		// One enemy node is created per m_EnemyObjectCharaPos.Length slot; the prefab must have an
		// Animation on its first child and a grandchild carrying AssetAutoSetCharaMesh and
		// CtrUIShake, or the lookups below fail.
		for(int i=0;i<m_EnemyObjectCharaPos.Length;++i) {
			// Each clone is taken from the enemy node prefab. The child walk below depends on that
			// prefab's first child and its first child's first child.
			m_EnemyObjectCharaPos[i] = ((GameObject)GameObject.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyNode)).transform;
			m_EnemyObjectCharaAnim[i] = m_EnemyObjectCharaPos[i].GetChild(0).gameObject.GetComponent(typeof(Animation)) as Animation;
			m_EnemyObjectChara[i] = m_EnemyObjectCharaAnim[i].transform.GetChild(0).gameObject;
			m_EnemyObjectCharaAssetBundle[i] = m_EnemyObjectChara[i].GetComponent(typeof(AssetAutoSetCharaMesh)) as AssetAutoSetCharaMesh;
			m_EnemyObjectCharaShake[i] = m_EnemyObjectChara[i].GetComponent(typeof(CtrUIShake)) as CtrUIShake;
			
			// The node is parented under the enemy group, then reset to the group origin with unit
			// scale at all three levels, so every enemy slot starts stacked at the same local
			// point.
			m_EnemyObjectCharaPos[i].parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy.transform;
			m_EnemyObjectCharaPos[i].localPosition = GlobalDefine.VECTOR_ZERO;
			m_EnemyObjectCharaPos[i].localScale = GlobalDefine.VECTOR_ONE;
			m_EnemyObjectChara[i].transform.localPosition = GlobalDefine.VECTOR_ZERO;
			m_EnemyObjectChara[i].transform.localScale = GlobalDefine.VECTOR_ONE;
			m_EnemyObjectCharaAnim[i].transform.localPosition = GlobalDefine.VECTOR_ZERO;
			m_EnemyObjectCharaAnim[i].transform.localScale = GlobalDefine.VECTOR_ONE;
			// Called only after the local positions are reset, so the shake component's default
			// position reflects the zeroed placement.
			m_EnemyObjectCharaShake[i].ShakeDefaultPosSet();

			// Animation, mesh loader and shake start disabled; enemies stay inert until other code
			// enables them.
			m_EnemyObjectCharaAnim[i].enabled = false;
			m_EnemyObjectCharaAssetBundle[i].enabled = false;
			m_EnemyObjectCharaShake[i].enabled = false;
		}

		// Reached only after every step above has run without throwing.
		return true;
	}
}
