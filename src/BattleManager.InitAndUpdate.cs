/*
 * Sets up a battle from a battle request, starts it, and drives it one frame at a time through a
 * table of step handlers. BattleInitialize must succeed before BattleStart, and BattleStart must
 * run before Update does anything, because Update returns at once while m_BattleActive is false.
 * BattleInitialize also replays any saved battle state held in the scene restore parameters. It
 * clears each restore entry once it has been used, so later enemies and later battles do not apply
 * it again. Update runs the tutorial demo input, then the caption gate, then as many step
 * transitions as resolve in one frame.
 */
using UnityEngine;

//
//　バトル（クエスト本編）の制御
//
public partial class BattleManager : Singleton<BattleManager>
{
	///////////////////////////////////////////////////////////////////////////
	// バトル出現敵情報のセットアップ
	//
	public bool BattleInitialize(BattleReq cBattleReq )
	{
		// アクティブ中にリクエストが来たら
		if (m_BattleActive )
		{
			// A new request is refused while a battle runs, so the enemy slots, HP bars and seeds
			// of the running battle stay as they are.
			Debug.LogError("BattleInitialize Failed!! Battle Active Now" );
			return false;
		}

		//==========================================================
		// オブジェクトのクリア
		for( int i=0; i<m_EnemyObjectHP.Length; i++ )
		{
			// HP bars and drop objects from the last battle are destroyed for every slot, even
			// empty ones, before the early return below, so a failed request still leaves the
			// slots cleared.
			Destroy( m_EnemyObjectHP[i] );
			m_EnemyObjectHP[i] = null;
			m_EnemyObjectHPSlider[i] = null;
			m_EnemyObjectHPCollision[i] = null;
			Destroy( m_EnemyDropObject[i] );
		}
		//==========================================================

		m_BattleRequest = cBattleReq;

		// バトルリクエストが無かったら
		if (m_BattleRequest == null || m_BattleRequest.m_QuestBuildBattle == null )
		{
			return false;
		}

		// A fresh seed is drawn and given to the enemy skill hand-card generator. A non-zero
		// restored seed further down replaces both.
		m_BattleSeed = RandManager.GetRand();
		m_EnemySkillHandCardRemake.SetRandSeed( m_BattleSeed );

		// The total turn count starts at zero and is replaced by the restored value when a saved
		// battle is being resumed. The saved value is set back to zero once it is read, so a later
		// battle does not inherit it.
		m_BattleTotalTurn = 0;
		
		//==========================================================
		// 既存バトル情報
		//
		if (Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null )
		{
			m_BattleTotalTurn = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleTotalTurn;
			Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleTotalTurn = 0;
			m_EnemyReactChkSkillID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_EnemyReactChkSkillID;
		}
		//==========================================================

		uint[] anBattleEnemyID		= new uint[8];
		int[]  anBattleEnemyDrop	= new int[8];

		// The two 8-element arrays above are replaced here by the request's own arrays, so their
		// length and contents come from the request, not from the 8 used above.
		anBattleEnemyID		= m_BattleRequest.m_QuestBuildBattle.enemy_list;
		anBattleEnemyDrop	= m_BattleRequest.m_QuestBuildBattle.drop_list;

		// This is only the loop bound over the request list for now. It is replaced below by the
		// slot index reached after placing the enemies.
		m_EnemyTotalNum = anBattleEnemyID.Length;

		m_AcquireDropUnit = false;

		int nEnemyTurn		= 0;
		// Enemy slots are filled from index 1, so slot 0 of m_EnemyParam stays null and every
		// later per-slot loop skips it.
		int nEnemyParamIdx	= 1;
		int nEnemyDrop		= 0;

		CharaOnce cCharaOnce = new CharaOnce();
		
		for( int j=0; j<m_EnemyParam.Length; j++ )
		{
			m_EnemyParam[j] = null;
		}

		for( int i=0; i<m_EnemyTotalNum; i++ )
		{
			// An enemy ID of 0 marks an empty entry. It uses no slot, so the enemies that follow
			// move down.
			if( anBattleEnemyID[i] == 0 ) continue;

			nEnemyDrop = 0;

			// A drop value is only used when the drop list lines up one-to-one with the enemy
			// list. Otherwise every enemy gets drop 0.
			if( anBattleEnemyDrop.Length == anBattleEnemyID.Length )
			{
				nEnemyDrop = anBattleEnemyDrop[i];
			}
			
			MasterDataParamEnemy cMasterEnemyParam = MasterDataUtil.GetEnemyParamFromID(anBattleEnemyID[i] );

			if (cMasterEnemyParam == null )
			{
				// An enemy with no master data is logged and skipped without taking a slot, so
				// slot numbers stay packed.
				Debug.LogError( "Enemy Is MasterData None - [ " + anBattleEnemyID[i] + " ] " );
				continue;
			}
			
			cCharaOnce.CharaSetupFromParamEnemy( cMasterEnemyParam );

			// HP and max HP both start from the character's base HP. Attack and defense come from
			// the same CharaOnce setup of the enemy master record.
			m_EnemyParam[nEnemyParamIdx] = new BattleEnemy();

			m_EnemyParam[nEnemyParamIdx].m_EnemyAttack				= cCharaOnce.m_CharaPow;
			m_EnemyParam[nEnemyParamIdx].m_EnemyDefense				= cCharaOnce.m_CharaDef;
			m_EnemyParam[nEnemyParamIdx].m_EnemyHP					= cCharaOnce.m_CharaHP;
			m_EnemyParam[nEnemyParamIdx].m_EnemyHPMax				= cCharaOnce.m_CharaHP;
			m_EnemyParam[nEnemyParamIdx].m_EnemyMasterParamChara	= cCharaOnce.m_CharaMasterDataParam;
			m_EnemyParam[nEnemyParamIdx].m_EnemyMasterParamEnemy	= cMasterEnemyParam;
			m_EnemyParam[nEnemyParamIdx].m_EnemyDrop				= nEnemyDrop;
			m_EnemyParam[nEnemyParamIdx].m_EnemyAilmentID			= Singleton<StatusAilmentsManager>.Instance.ReqAddChara( false );

			// The action controller is registered under the same slot index, so later calls that
			// use that index find this enemy's controller.
			EnemyActionTableControlManager.RegisterActCtrl( nEnemyParamIdx );

			EnemyActionTableControl cActCtlr = null;
			cActCtlr = EnemyActionTableControlManager.GetEnemyActCtlr( nEnemyParamIdx );
			if( cActCtlr != null )
			{
				// The action table is picked once here. A non-zero switch ID marks this slot as
				// having an action switch.
				cActCtlr.SelectActionTable();
				if( cActCtlr.m_ActionSwitchParamID != 0 )
				{
					m_abEnemyActionSwitch[nEnemyParamIdx] = true;
				}
			}

			// The starting turn countdown is drawn from the range around status_turn, then clamped
			// to 1..99. For example, status_turn 3 gives a value drawn from around 2 to 4, and a
			// result of 0 would be raised to 1.
			nEnemyTurn = (int)RandManager.GetRand((uint)(cMasterEnemyParam.status_turn-1),(uint)(cMasterEnemyParam.status_turn+1));
			if( nEnemyTurn >= 99 ) nEnemyTurn = 99;
			if( nEnemyTurn < 1 ) nEnemyTurn = 1;

			m_EnemyParam[nEnemyParamIdx].m_EnemyTurn		= nEnemyTurn;
			m_EnemyParam[nEnemyParamIdx].m_EnemyTurnMax 	= nEnemyTurn;

			//==========================================================
			// 既存バトル情報の復元
			//
			if (Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null )
			{
				// The saved state for this slot overrides the fresh HP and turn values, so a
				// resumed battle keeps damage and countdowns.
				BattleEnemy[] _cRestoreBattleEnemy = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemy;
				if( _cRestoreBattleEnemy != null && _cRestoreBattleEnemy[nEnemyParamIdx] != null )
				{
					m_EnemyParam[nEnemyParamIdx].m_EnemyHP		= _cRestoreBattleEnemy[nEnemyParamIdx].m_EnemyHP;
					m_EnemyParam[nEnemyParamIdx].m_EnemyTurn	= _cRestoreBattleEnemy[nEnemyParamIdx].m_EnemyTurn;
					m_EnemyParam[nEnemyParamIdx].m_EnemyTurnMax = _cRestoreBattleEnemy[nEnemyParamIdx].m_EnemyTurnMax;
				}
				if( _cRestoreBattleEnemy != null )
				{
					// Each restore slot is nulled once used, so the saved data is applied only
					// once.
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemy[nEnemyParamIdx] = null;
				}
				
				RestoreEnemyAilment _cRestoreBattleEnemyAilment = null;
				// Saved status ailments are added back onto the new ailment ID of this enemy. Null
				// entries are skipped.
				_cRestoreBattleEnemyAilment = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemyAilment[nEnemyParamIdx];
				if( _cRestoreBattleEnemyAilment != null )
				{
					for( int ii=0; ii<_cRestoreBattleEnemyAilment.m_EnemyAilment.Length; ii++ )
					{
						if( _cRestoreBattleEnemyAilment.m_EnemyAilment[ii] == null ) continue;
						
						StatusAilmentUtil.AddStatusAilment( m_EnemyParam[nEnemyParamIdx].m_EnemyAilmentID, _cRestoreBattleEnemyAilment.m_EnemyAilment[ii] );
					}
				}
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemyAilment[nEnemyParamIdx] = null;
			
				// The delay-ailment list is not per slot but sits inside the per-enemy loop. It is
				// replayed on the first enemy pass, and the markers set below keep later passes
				// from reserving it again.
				if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_StatusAilmentDelay != null )
				{
					RestoreDelayAilment[] _cRestoreStatusAilmentDelay = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_StatusAilmentDelay;
					for( int d=0; d<_cRestoreStatusAilmentDelay.Length; d++ )
					{
						// A null entry ends the list. Entries already replayed carry owner -1 and
						// are skipped.
						if( _cRestoreStatusAilmentDelay[d] == null ) break;
				
						if( _cRestoreStatusAilmentDelay[d].m_nSkillParamOwnerNum == -1 ) continue;

						ReserveDelayAilment( _cRestoreStatusAilmentDelay[d].m_nSkillParamOwnerNum,
											 ref _cRestoreStatusAilmentDelay[d].m_acSkillParamTarget,
											 _cRestoreStatusAilmentDelay[d].m_nStatusAilmentTarget,
											 ref _cRestoreStatusAilmentDelay[d].m_anStatusAilment );
						// Marks the entry as used, so later enemy passes over this list do not
						// reserve it again.
						_cRestoreStatusAilmentDelay[d].m_nSkillParamOwnerNum = -1;
					}
				}

				// The saved drop-acquired flag is carried into this battle and then cleared.
				if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleDrop == true )
				{
					m_AcquireDropUnit = true;
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleDrop = false;
				}

				if( cActCtlr != null )
				{
					// A saved per-enemy seed of 0 means none was saved, so the controller keeps
					// the seed it has. The saved slot is zeroed after it is read.
					if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemyRandSeed != null )
					{
						uint _nRandumSeed = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemyRandSeed[nEnemyParamIdx];
						if( _nRandumSeed != 0 )
						{
							cActCtlr.SetupRandomSeed( _nRandumSeed );
						}
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemyRandSeed[nEnemyParamIdx] = 0;
					}
				
					// The table is selected again after the seed is restored, so the choice
					// follows the restored random state and not the fresh one.
					cActCtlr.SelectActionTable();
	
					// A saved action step of -1 means there is nothing to restore. Otherwise the
					// step and switch flag are put back, and a false switch clears the
					// controller's switch ID so it cannot fire.
					int nEnemyActStep = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemyActStep[nEnemyParamIdx];
					if( nEnemyActStep != -1 )
					{
						cActCtlr.m_ActionStep = nEnemyActStep;
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleEnemyActStep[nEnemyParamIdx] = -1;
				
						m_abEnemyActionSwitch[nEnemyParamIdx] = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_EnemyActionSwitch[nEnemyParamIdx];
						if( m_abEnemyActionSwitch[nEnemyParamIdx] == false )
						{
							cActCtlr.m_ActionSwitchParamID = 0;
						}
						Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_EnemyActionSwitch[nEnemyParamIdx] = false;
					}
				}

				// A non-zero saved battle seed replaces the fresh one and reseeds the hand-card
				// generator. It is zeroed afterwards, so only the first enemy pass applies it.
				uint _nBattleSeed = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleSeed;
				if( _nBattleSeed != 0 )
				{
					m_BattleSeed = _nBattleSeed;
					m_EnemySkillHandCardRemake.SetRandSeed( m_BattleSeed );
				}
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_BattleSeed = 0;
			}
			//==========================================================
			
			nEnemyParamIdx++;
		}

		// Because filling starts at slot 1, this is the number of placed enemies plus one, which
		// is the exclusive upper bound for the slot loops below. For example, three valid enemies
		// leave the index at 4, with slots 1 to 3 filled.
		m_EnemyTotalNum = nEnemyParamIdx;

		if( m_EnemyTotalNum == 0 )
		{
			Debug.LogError( "Enemy Total Num == 0!!" );
			return false;
		}

		Vector3 vPosToEach = Vector3.zero;

		// 出現位置の開始オフセットを算出
		for( int i=0; i<m_EnemyTotalNum; i++ )
		{
			if(m_EnemyParam[i] == null )
				continue;

			// Starts the x cursor at minus the sum of all side_offset values. The placement loop
			// below adds each offset twice, so the row comes out centered on zero.
			vPosToEach.x -= m_EnemyParam[i].m_EnemyMasterParamChara.side_offset;
		}

		// 必要な表記の制御
		int nGaugeType = 0;
		// The four offsets are read from enemy master data for each enemy: x and y for the body,
		// and x and y for the HP bar.
		float nSkewDelta	= 0;
		float nSkewHalf		= 0;
		float nSkewsHalf	= 0;
		float nSkewDyn		= 0;
		float nSkewZMin		= 0;

		// 敵の総数以上はループさせない
		for( int i=0; i<m_EnemyTotalNum; i++ )
		{
			if(m_EnemyParam[i] == null )
				continue;

			// The M-size bar is the default. It stays in use when the gauge type falls through and
			// the pivot is neither 1 nor 2.
			GameObject SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_M;

			// Gauge types 1 to 4 pick a fixed optional bar. Types 0, 5 and any other value pick
			// the bar from the character's pivot and width.
			nGaugeType = m_EnemyParam[i].m_EnemyMasterParamEnemy.hp_gauge_type;

			switch( nGaugeType )
			{
				case 1:	// Sサイズ
					SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_S_Optional;
					break;

				case 2:	// Mサイズ
					SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_M_Optional;
					break;

				case 3:	// Lサイズ
					SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_L_Optional;
					break;

				case 4:	// ボスサイズ
					SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_Boss_Optional;
					break;

				case 0:	// 未設定
				case 5:	// atackRom基準
				default:

					switch( m_EnemyParam[i].m_EnemyMasterParamChara.pivot )
					{
						case 1:	// 左下
							// ボス用の特別パネルしか存在しない
							SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_Boss;
							break;
							
						// For bottom-center pivots the bar size follows the sprite width. For
						// example, width 150 gives S, 200 gives M and 300 gives L.
						case 2: // 中下

							// 敵のサイズでパネルサイズを変えてみる
							if(m_EnemyParam[i].m_EnemyMasterParamChara.size_width < 170 )
							{
								SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_S;
							}
							else if(m_EnemyParam[i].m_EnemyMasterParamChara.size_width < 270 )
							{
								SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_M;
							}
							else
							{
								SetHPBar = Singleton<SceneObjReferGameMain>.Instance.m_GameObjBattleEnemyHP_L;
							}
							break;
					}
					break;
			}

			// Each slot gets its own bar instance. The slider and collision child are cached by
			// slot index for later updates.
			m_EnemyObjectHP[i] = Instantiate(SetHPBar) as GameObject;

			if (m_EnemyObjectHP[i] != null )
			{
				m_EnemyObjectAilmentIcon[i] = m_EnemyObjectHP[i].GetComponent<InGameAilmentIcon>();
				m_EnemyObjectHPSlider[i] = m_EnemyObjectHP[i].GetComponent<UISlider>();
				m_EnemyObjectHPCollision[i] = UnityUtil.GetChildNode(m_EnemyObjectHP[i], "collision"); // HPバーはＵＩパネルの子オブジェクトとして生成
			}
			
			// アニメと画像読み込み制御の設定
			m_EnemyObjectCharaAnim[i].enabled			= true;
			m_EnemyObjectCharaAssetBundle[i].enabled	= true;
			m_EnemyObjectCharaShake[i].enabled			= true;
			m_EnemyObjectCharaAssetBundle[i].SetCharaID( m_EnemyParam[i].m_EnemyMasterParamChara.fix_id, true );

			// side_offset acts as half the enemy's width. With offsets 100 and 50, the cursor
			// starts at -150, the first enemy sits at -50, and the second at 100, so the row spans
			// -150 to 150.
			float nMyPos		= m_EnemyParam[i].m_EnemyMasterParamChara.side_offset;
			float nMyPosAdd		= nMyPos;
			
			vPosToEach.x += nMyPosAdd;

			nSkewDelta	= m_EnemyParam[i].m_EnemyMasterParamEnemy.posx_offset;
			nSkewHalf	= m_EnemyParam[i].m_EnemyMasterParamEnemy.posy_offset;
			nSkewsHalf	= m_EnemyParam[i].m_EnemyMasterParamEnemy.hp_posx_offset;
			nSkewDyn	= m_EnemyParam[i].m_EnemyMasterParamEnemy.hp_posy_offset;

			Vector3 vPos = Vector3.zero;
			vPos.x = vPosToEach.x;
			vPos.y = 0; // 地面の位置は一律に
			// The body always stands at y 0 unless absolute placement below overrides it. z comes
			// from the enemy master data.
			vPos.z = m_EnemyParam[i].m_EnemyMasterParamEnemy.posz_value;

			Vector3 vPosHP = Vector3.zero;
			vPosHP.x = vPosToEach.x;
			// The bar keeps the y of its prefab and takes the same x and z as its enemy.
			vPosHP.y = m_EnemyObjectHP[i].transform.localPosition.y;
			vPosHP.z = m_EnemyParam[i].m_EnemyMasterParamEnemy.posz_value;

			// The scale is read before reparenting and written back afterwards, so the bar keeps
			// its prefab scale under the UI group.
			Vector3 vHPScale = m_EnemyObjectHP[i].transform.localScale;

			// 一番インゲームの床から離れている敵のオフセット値を保存する
			if( nSkewZMin > vPosHP.z ) 
			{
				// nSkewZMin starts at 0 and keeps the most negative bar z seen, so it only changes
				// when some enemy has a negative posz_value.
				nSkewZMin = vPosHP.z;
			}

			// 絶対値が設定されていたらそれを入れる
			if( m_EnemyParam[i].m_EnemyMasterParamEnemy.pos_absolute == 2 )
			{
				// pos_absolute 2 puts the body at the master x and y offsets instead of the
				// centered row position.
				vPos.x = nSkewDelta;
				vPos.y = nSkewHalf;

				// For bars chosen by pivot, the bar follows the absolute body position plus its
				// own offsets, added to the prefab y.
				if( nGaugeType <= 0 || nGaugeType >= 5 )
				{
					vPosHP.x = nSkewDelta + nSkewsHalf;
					vPosHP.y += nSkewHalf + nSkewDyn;
				}
			}

			// 指定したゲージならオフセット値設定をする
			if( nGaugeType > 0 && nGaugeType < 5 )
			{
				// Optional gauges 1 to 4 ignore the row and absolute placement for the bar. They
				// use the master HP offsets as fixed x and y, after the block above.
				vPosHP.x = nSkewsHalf;
				vPosHP.y = nSkewDyn;
			}

			// Transformの設定
			m_EnemyObjectCharaPos[i].localPosition = vPos;
			m_EnemyObjectCharaPos[i].localScale = GlobalDefine.VECTOR_ONE;

			m_EnemyObjectChara[i].transform.localScale = GlobalDefine.VECTOR_ONE;
			m_EnemyObjectChara[i].transform.localPosition = GlobalDefine.VECTOR_ZERO;

			// エネミーアニメーション
			m_EnemyObjectCharaAnim[i].transform.localPosition = GlobalDefine.VECTOR_ZERO;
			m_EnemyObjectCharaAnim[i].transform.localScale = GlobalDefine.VECTOR_ONE;

			// Bars are parented under the shared UI group for battle enemies, and only then given
			// their local position and scale.
			m_EnemyObjectHP[i].transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupBattleEnemy.transform;
			m_EnemyObjectHP[i].transform.localPosition = vPosHP;
			m_EnemyObjectHP[i].transform.localScale = vHPScale;
			UnityUtil.SetObjectEnabledOnce( m_EnemyObjectHP[i], true );
			
			// The second addition moves the cursor past the right half of this enemy, ready for
			// the next one.
			vPosToEach.x += nMyPosAdd;

			// アニメのトランスフォームをシェイクの位置にセットする
			m_EnemyObjectCharaShake[i].ShakeDefaultPosSet();
			
			bool bShowState = true;

			// ターン表示は取れない場合もあり
			GameObject pGameObjTmp;
			// Only a direct child named turnCount is used. When it is missing, no label is cached
			// for this slot, and its turn is simply not shown.
			for( int j=0; j<m_EnemyObjectHP[i].transform.childCount; j++ )
			{
				pGameObjTmp = m_EnemyObjectHP[i].transform.GetChild(j).gameObject;
				if(pGameObjTmp == null ) continue;

				if(pGameObjTmp.name != "turnCount" ) continue;

				m_EnemyTurnCount[i] = pGameObjTmp.GetComponent<UILabel>();
				m_EnemyTurnCount[i].text = m_EnemyParam[i].m_EnemyTurn.ToString();
				UnityUtil.SetObjectEnabledOnce(pGameObjTmp, bShowState );
				break;
			}
		}

		// When any enemy sits at negative z, every bar is moved to that z, so all bars share the
		// frontmost depth.
		if( nSkewZMin < 0 )
		{
			for( int i=0; i<m_EnemyObjectHP.Length; i++ )
			{
				if( m_EnemyObjectHP[i] == null ) continue;

				// 敵のHPバーの位置をオフセット分補正する
				m_EnemyObjectHP[i].transform.localPosition = new Vector3( m_EnemyObjectHP[i].transform.localPosition.x,
																		  m_EnemyObjectHP[i].transform.localPosition.y,
																		  nSkewZMin );
			}
		}

		// True means the slots from 1 up to m_EnemyTotalNum, excluding it, are set up and
		// BattleStart may be called.
		return true;
	}

	///////////////////////////////////////////////////////////////////////////
	// バトル開始
	//
	public bool BattleStart()
	{
		if (m_BattleRequest == null )
		{
			Debug.LogError( "BattleRequest Is Null!!" );
			return false;
		}

		if( m_EnemyTotalNum <= 0 )
		{
			Debug.LogError( "BattleRequest Enemy Zero!!" );
			return false;
		}

		// Activates the Update loop and enters the first step. Setting the previous step to the
		// same value means no earlier step is recorded.
		m_BattleActive			= true;
		m_BattleStep			= EBATTLE_STEP.eBATTLE_STEP_INIT;
		m_BattleStepPrev		= EBATTLE_STEP.eBATTLE_STEP_INIT;
		
		return true;
	}
	
	/// <summary>
	/// Runs once per frame while a battle is active. It first feeds scripted tutorial input, then
	/// stops for as long as the caption is not open, and otherwise advances the battle step
	/// machine.
	/// </summary>
	void Update()
	{
		if( m_BattleActive == false) return;

		// Set only inside the demo-play branch, when a drag finishes its travel.
		bool bTutorialDemoPlayShow = false;
		if (Singleton<TutorialManager>.Instance != null) {
			if (!Singleton<TutorialManager>.Instance.TutorialChkAllFinish() ) {
				if( Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_1200_10_DEMO_PLAY )
				{
					// demoInput is a struct passed by ref, so every field is assigned first to
					// make it definitely assigned before the call.
					TutorialDemoPlayInput demoInput;
					demoInput.handCard = null;
					demoInput.touch = null;
					demoInput.touchAfter = null;
					demoInput.release = null;
					demoInput.begin = null;
					demoInput.end = null;
					demoInput.controlTime = 0.0f;
					demoInput.controlWait = 0.0f;
					demoInput.input = false;
					demoInput.inputAfter = false;
					
					// Fetches the scripted input for the current demo entry. A false result hides
					// the hand and pauses the demo phases.
					m_TutorialDemoPlay = InGameTutorialUtil.TutorialDemoPlayInputData( Singleton<TutorialManager>.Instance.m_TutorialStepWorkCount,
																					   m_TutorialMetabonDemoSpeed,
																					   ref demoInput );
					if( m_TutorialDemoPlay == true )
					{					
						// 「ブッチャー」が引っ張られない問題の対処
						InGameTutorialUtil.TutorialExchangeHandCard( m_BattleHandCardParam, m_BattleHandCardParamNext );
					
						// The demo runs three phases: 0 waits controlWait seconds, 1 drags the
						// card from begin to end over controlTime, and 2 releases it and moves to
						// the next entry.
						switch( m_TutorialStepWork )
						{
						case 0:
							m_TutorialCtrlTime    = 0.0f;
							m_TutorialInput       = demoInput.input;
							m_TutorialObjTouch    = null;
							m_TutorialObjRelease  = null;

							// The wait keeps building across frames and is only reset in phase 2,
							// once the drag is done.
							m_TutorialCtrlWait += Time.deltaTime;
							if( m_TutorialCtrlWait > demoInput.controlWait )
							{
								m_TutorialStepWork = 1;
							}
							break;

						case 1:
							UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceMetabonHand, true );
							m_TutorialInput       = true;
							m_TutorialObjRelease  = null;

							// A current hand value of -1 uses the first touch target. Any other
							// value uses the after-touch target.
							if( m_BattleHandCurrent[0] == -1 )
							{
								m_TutorialObjTouch  = demoInput.touch;
							}
							else
							{
								m_TutorialObjTouch  = demoInput.touchAfter;
							}

							bTutorialDemoPlayShow = false;
							m_TutorialCtrlTime   += Time.deltaTime;
							// The drag time is clamped to controlTime, so the card stops exactly
							// at end and phase 2 follows.
							if( m_TutorialCtrlTime >= demoInput.controlTime )
							{
								m_TutorialCtrlTime   = demoInput.controlTime;
								bTutorialDemoPlayShow = true;
							}
							float timeRate = 0.0f;
							// With controlTime 1.0 and elapsed 0.25, the rate is 0.25, a quarter
							// of the way. When controlTime is 0, the clamp above sets the time to
							// 0, so the rate is 0 and the card stays at begin.
							if( m_TutorialCtrlTime != 0.0f && demoInput.controlTime != 0.0f )
							{
								timeRate = m_TutorialCtrlTime / demoInput.controlTime;
							}
							else
							{
								timeRate = m_TutorialCtrlTime;
							}
							Vector3 tutorialPosition = Vector3.Lerp( demoInput.begin.transform.position, demoInput.end.transform.position, timeRate );
							// 表示順序
							// 触れた場合はメタボンハンド表示
							// Uiroot 背景位置を考慮するため
							tutorialPosition.z += -0.1f;
							// チュートリアル中の手札位置を反映
							demoInput.handCard.transform.position = tutorialPosition;
							// -0.1だけだと演出中に別のUIにも触れても、メタボンハンド表示として触れてしまう
							// メタボンハンド表示場合は、必ずチュートリアル手札を正面に持ってくる
							GameObject metabonHand = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceMetabonHand;
							// The guide hand follows the card and is pushed a further 50 local
							// units forward in z, so it is drawn in front.
							if( metabonHand != null )
							{
								metabonHand.transform.position = tutorialPosition;
								Vector3 metabonHandLocalPosition = metabonHand.transform.localPosition;
								metabonHandLocalPosition.z += -50.0f;
								metabonHand.transform.localPosition = metabonHandLocalPosition;
							}

							if( bTutorialDemoPlayShow == true )
							{
								m_TutorialStepWork = 2;
							}
							break;

						case 2:
							m_TutorialInput       = demoInput.inputAfter;
							m_TutorialObjTouch    = demoInput.touch;
							m_TutorialObjRelease  = demoInput.touchAfter;
						
							m_TutorialStepWork    = 0;
							m_TutorialCtrlWait   = 0.0f;
							// Advances the tutorial's entry counter, so the next frame fetches the
							// next scripted input.
							Singleton<TutorialManager>.Instance.m_TutorialStepWorkCount++;
							break;
						}
					}
					else
					{
						// Hides the guide hand while no demo input is active.
						UnityUtil.SetObjectEnabledOnce( Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceMetabonHand, false );
					}
				}
			}
		}

		// While the caption update returns false, the step machine does not run this frame, so the
		// battle waits.
		bool bCaptionOpen = CaptionUpdate();
		if( bCaptionOpen == false )
		{
			return;
		}

		// MAX means stay on the current step. Handlers return it, or their own step, to avoid a
		// transition.
		EBATTLE_STEP nextStep = EBATTLE_STEP.eBATTLE_STEP_MAX;

		int nStepNum = 0;
		// Steps chain within one frame: after each transition, the new step's handler runs at
		// once. The loop only ends when a handler does not change the step.
		while(true)
		{
			// Several steps share handlers. The three enemy-end steps all use
			// StepFuncPhaseEnemyEnd, and the initiative attack reuses the enemy-turn handler.
			switch (m_BattleStep)
			{
				case EBATTLE_STEP.eBATTLE_STEP_INIT:
					nextStep = StepFuncInit();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_INIT_FADEIN:
					nextStep = StepFuncInitFadeIn();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_EVOL_START:
					nextStep = StepFuncGameEvolStart();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_EVOL_END:
					nextStep = StepFuncGameEvolEnd();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_INIT_START:
					nextStep = StepFuncInitStart();
					break;
					
				case EBATTLE_STEP.eBATTLE_STEP_GAME_SELECT_ACTION:
					nextStep = StepFuncGameSelectAction();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN_FIRST:
					nextStep = StepFuncGameEnemyTurnFirst();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN_FIRST_END:
					nextStep = StepFuncPhaseEnemyEnd();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_TITLE:
					nextStep = StepFuncGameTitleInitiative();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE:
					nextStep = StepFuncGameInitiative();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_ATTACK:
					nextStep = StepFuncGameEnemyTurn();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_INITIATIVE_END:
					nextStep = StepFuncPhaseEnemyEnd();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_PLAYER_START:
					nextStep = StepFuncPhasePlayerStart();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_THINK:
					nextStep = StepFuncGameThink();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_INPUT:
					nextStep = StepFuncGameInput();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_SKILL_SORT:
					nextStep = StepFuncGameSkillSort();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_TITLE_IN:
					nextStep = StepFuncGameActionTitleIn();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_TITLE_OUT:
					nextStep = StepFuncGameActionTitleOut();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_COUNT_FADE_IN:
					nextStep = StepFuncGameSkillCountIn();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_COUNT_FADE_OUT:
					nextStep = StepFuncGameSkillCountOut();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION:
					nextStep = StepFuncGameAction();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_FINISH:
					nextStep = StepFuncGameActionFinish();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_TITLE:
					nextStep = StepFuncGameBoostSkillTitle();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL:
					nextStep = StepFuncGameBoostSkill();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_BOOST_SKILL_FINISH:
					nextStep = StepFuncGameBoostSkillFinish();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL_TITLE:
					nextStep = StepFuncGameActionSkillTitle();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL:
					nextStep = StepFuncGameActionSkill();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_SKILL_FINISH:
					nextStep = StepFuncGameActionSkillFinish();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL_TITLE:
					nextStep = StepFuncGamePassiveSkillTitle();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL:
					nextStep = StepFuncGamePassiveSkill();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_PASSIVE_SKILL_FINISH:
					nextStep = StepFuncGamePassiveSkillFinish();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE_TITLE:
					nextStep = StepFuncGameLinkPassiveTitle();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE:
					nextStep = StepFuncGameLinkPassive();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_LINK_PASSIVE_FINISH:
					nextStep = StepFuncGameLinkPassiveFinish();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ACTION_END:
					nextStep = StepFuncGameActionEnd();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_ENEMY_START:
					nextStep = StepFuncPhaseEnemyStart();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_AILMENTUPDATE:
					nextStep = StepFuncGameAilmentUpdate();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURNUPDATE:
					nextStep = StepFuncGameEnemyTurnUpdate();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_TURN:
					nextStep = StepFuncGameEnemyTurn();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_PHASE_ENEMY_END:
					nextStep = StepFuncPhaseEnemyEnd();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_COUNTER_PLAYER:
					nextStep = StepFuncGameCounterPlayer();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_RESULT:
					nextStep = StepFuncGameResult();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_CLEAR:
					nextStep = StepFuncGameClear();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER:
					nextStep = StepFuncDeadGameOver();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER_WAIT:
					nextStep = StepFuncDeadGameOverWait();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_DEAD_CONTINUE:
					nextStep = StepFuncDeadContinue();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_DEAD_RETIRE:
					nextStep = StepFuncDeadRetire();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK:
					nextStep = StepFuncLimitBreak();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK_WAIT:
					nextStep = StepFuncLimitBreakWait();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK_END:
					nextStep = StepFuncLimitBreakEnd();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_REACTION_START:
					nextStep = StepFuncGameEnemyReactionStart();
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_REACTION:
					nextStep = StepFuncGameEnemyReaction(); 
					break;

				case EBATTLE_STEP.eBATTLE_STEP_GAME_ENEMY_REACTION_END:
					nextStep = StepFuncGameEnemyReactionEnd(); 
					break;
					
				case EBATTLE_STEP.eBATTLE_STEP_ERROR:
					nextStep = StepFuncError();
					break;
			}

			// The trigger is cleared after the handler runs. A handler therefore sees it true only
			// on its first run after a transition, which lets it do one-time entry work.
			m_BattleStepTriger	= false;
			// Delta is time spent in the current step. It restarts at 0 on each transition and
			// grows by the frame time on each pass.
			m_BattleStepDelta	+= Time.deltaTime;

			// The previous step is recorded only on a real change, so a handler that returns its
			// own step keeps both the timer and the previous step.
			if( nextStep != EBATTLE_STEP.eBATTLE_STEP_MAX && nextStep != m_BattleStep )
			{
				m_BattleStepPrev	= m_BattleStep;
				m_BattleStep		= nextStep;
				m_BattleStepTriger	= true;
				m_BattleStepDelta	= 0;
			}

			// Cards and UI are updated after every handler pass, including extra passes chained in
			// the same frame.
			CardUpdate();
			UIUpdate();

			if( m_BattleStepTriger == false )
			{
				break;
			}

			nStepNum++;
		}
	}

    /// <summary>
    /// Opens the battle by ending pending skill requests and clearing the boost field. During the
    /// tutorial it also starts the tutorial group that matches the quest. It then moves to the step
    /// after INIT in m_BattleStepArray.
    /// </summary>
    private EBATTLE_STEP StepFuncInit()
    {
        this.AddSkillRequestFinish();
        this.AddSkillReachRequestFinish();
        this.SwitchBoostField(EBOOST_CLEAR_MODE.eCLEAR);
        // The tutorial setup only happens while some tutorial is unfinished.
        if ((Singleton<TutorialManager>.Instance != null) && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish()) {
            uint questId = 0;
            // The mission ID is turned into the quest's fix_id when master data has it. Otherwise
            // the raw mission ID is compared, and it stays 0 when the scene parameters are
            // missing.
            if (((Singleton<InGameManager>.Instance != null) && (Singleton<SceneGoesParam>.Instance != null)) && (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null)) {
                questId = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID;
                MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(questId);
                if (questParamFromID != null) {
                    questId = questParamFromID.fix_id;
                }
            }
            // Quests 1, 3 and 5 run the battle tutorial group, or the boss group for a boss
            // request, and turn on the element heal control.
            if (((questId == 1) || (questId == 3)) || (questId == 5)) {
                this.m_TutorialElementControlHeal = true;
                TUTORIAL_GROUP tutorial_group = TUTORIAL_GROUP.GROUP_INGAME_BATTLE;
                if (this.m_BattleRequest.isBoss) {
                    tutorial_group = TUTORIAL_GROUP.GROUP_INGAME_BATTLE_BOSS;
                }
                // A group that is neither finished nor active is started at the next tutorial
                // step. Otherwise the empty in-game group is rebooted, so no battle tutorial
                // repeats.
                if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(tutorial_group) && !Singleton<TutorialManager>.Instance.TutorialChkGroupActive(tutorial_group)) {
                    Singleton<TutorialManager>.Instance.TutorialGroupActive(tutorial_group);
                    Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
                    if (this.m_BattleRequest.isBoss) {
                        // The party is recovered when a boss tutorial group starts.
                        Singleton<InGameManager>.Instance.m_PlayerParty.ContinueRecovery();
                    }
                } else {
                    Singleton<TutorialManager>.Instance.TutorialGroupReboot(TUTORIAL_GROUP.GROUP_INGAME_NONE);
                    Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_INGAME_NONE);
                    Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
                }
            }
            // Quests 2, 4 and 6 always reset to the empty in-game group.
            if (((questId == 2) || (questId == 4)) || (questId == 6)) {
                Singleton<TutorialManager>.Instance.TutorialGroupReboot(TUTORIAL_GROUP.GROUP_INGAME_NONE);
                Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_INGAME_NONE);
                Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
            }
        }
        // The next step is the entry after the current step's value in the step table, so the
        // order after INIT comes from that table.
        return this.m_BattleStepArray[(int)this.m_BattleStep + 1];
    }
}
