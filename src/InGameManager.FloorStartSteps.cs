/*
 * Runs the start-up steps for a floor, one method per step, each returning the step to run next. A
 * method returns the entry after m_InGameStep in m_InGameStepArray to move on, or eINGAME_STEP_MAX
 * while it is still waiting on a fade, an animation or a skill cut-in. The steps set the door
 * state and stage effect, cache panel sprites, apply floor recovery, place the player, play the
 * quest start banner, and show leader, passive and link passive skill cut-ins. The cut-in and
 * banner steps come in pairs: one starts an animation or cut-in and a later one waits for it, then
 * hides the UI. The pairs pass state through fields: owner index arrays, the BattleManager skill
 * request arrays and m_InGameStartDisplayed, which turns the banner steps into no-ops once the
 * banner has finished.
 */
using UnityEngine;




public partial class InGameManager : Singleton<InGameManager>
{
	// method
	private EINGAME_STEP StepFuncInitFloorCreate()
	{
		// 鍵を取得しているかチェック
		m_AcquireKey = Singleton<FieldManager>.Instance.GetFieldKey(m_QuestFloor);
		// When FieldManager reports no key and ChkFieldKey also returns false for this floor,
		// m_AcquireKey is forced true, so a floor with no key data gets the open door clip below.
		if (m_AcquireKey == false)
		{
			// データ無しなら取得にしておく
			if (ChkFieldKey(m_QuestFloor) == false)
			{
				m_AcquireKey = true;
			}
		}
		// 鍵使用フラグ
		m_AcquireKeyUsed = false;

		// These flags choose the door clip. If the key is held, clip 0 plays. If this is a boss
		// floor whose boss is not yet killed, clip 1 plays and the door light effect is added. In
		// every other case, including a killed boss, clip 2 plays.
		bool bBossFloor = Singleton<FieldManager>.Instance.GetFieldBossFlag(m_QuestFloor);
		bool bBossFloorComp = Singleton<FieldManager>.Instance.GetFieldBossKilled(m_QuestFloor);
		m_FieldBossFloor = bBossFloor;
		if (m_MapDoor != null)
		{
			AnimationArray anim = m_MapDoor.GetComponent<AnimationArray>();
			if (anim != null)
			{
				if (m_AcquireKey == true)
				{
					// オープン
					anim.PlayForce(0);
				}
				else
				{
					// ボス戦があって、ボスがまだ健在
					if (bBossFloor == true && bBossFloorComp == false)
					{
						// ボスへの扉
						anim.PlayForce(1);
						// The light effect is only created while m_cEffectDoor is null, so running
						// this step again does not add a second copy.
						if (m_cEffectDoor == null)
						{
							// 開き状態用のエフェクト
							if (null != SceneObjReferGameMain.Instance.m_InstanceGroup3DDoorPos)
							{
								Vector3 vDoor = SceneObjReferGameMain.Instance.m_InstanceGroup3DDoorPos.transform.localPosition;
								Singleton<EffectManager>.Instance.CreateEffect3D(ref vDoor, SceneObjReferGameMain.Instance.m_3DEffectObjDoorLight, SceneObjReferGameMain.Instance.m_InstanceGroup3DRoot, ref m_cEffectDoor);
								if (m_cEffectDoor != null)
								{
									// The effect keeps the door's local x and z, but y is forced
									// to 0.05 whatever the door's own height is.
									vDoor.y = 0.05f;
									m_cEffectDoor.m_cTrans.localPosition = vDoor;
								}
							}
						}
					}
					else
					{
						// クローズ
						anim.PlayForce(2);
					}
				}
			}
		}

		// ステージエフェクトを適用
		if (Singleton<EffectManager>.Instance != null &&
			ResidentParam.m_OptionWorkLoadLevel == 0)
		{
			// エフェクトプレハブを生成
			MasterDataArea cMasterData				= null;
			// This block is reached only when m_OptionWorkLoadLevel is 0. At any other level the
			// stage effect is skipped, and an effect made on an earlier call is left as it was.
			SceneGoesParam cSceneGoesParam 			= Singleton<SceneGoesParam>.Instance;
			if (cSceneGoesParam != null)
			{
				// Any stage effect from an earlier call is released and its resource unloaded
				// before a new one is made, so at most one instance is held.
				if (this.m_GameObjEffStageEffect != null)
				{
					Singleton<EffectManager>.Instance.ReleaseEffect(ref this.m_GameObjEffStageEffect, true);
					this.m_GameObjEffStageEffect = null;
				}

				if (this.m_GameObjEffStageEffectResource != null)
				{
					Resources.UnloadAsset(this.m_GameObjEffStageEffectResource);
				}

				// The area lookup by m_QuestAreaID only decides whether an effect is made. The
				// prefab always comes from m_ResourceMapEffect, and area_effect appears only in
				// the error message.
				cMasterData	= MasterDataUtil.GetAreaParamFromID(this.m_QuestAreaID);
				if (cMasterData != null)
				{
					Vector3 vTrans			= SceneObjReferGameMain.Instance.m_InstanceGroup3DDoorPos.transform.localPosition;
					
					GameObject cGameObj 	= SceneObjReferGameMain.Instance.m_ResourceMapEffect;
					if (cGameObj != null)
					{
						Singleton<EffectManager>.Instance.CreateEffect3D(ref vTrans, cGameObj, SceneObjReferGameMain.Instance.m_InstanceGroup3DRoot, ref this.m_GameObjEffStageEffect);
						if (this.m_GameObjEffStageEffect != null)
						{
							vTrans.y			= 0.05f;
							this.m_GameObjEffStageEffect.m_cTrans.localPosition = vTrans;
						}
					}
					else
					{
						// Logged when the area exists but the scene has no map effect object; no
						// stage effect is created in that case.
						Debug.LogError("CardDM/Effect/Prefabs/stage/" + cMasterData.area_effect);
					}
				}
			}
		}

		// パネル差し替え用のチェック&キャッシュ
		m_lcPanelSpriteChached		= new BetterList<PanelSpriteInfo>();
		// The list is rebuilt from scratch on each call and the flag marks it as filled.
		// GetPanelAtlas returns the atlas and writes the sprite through the ref argument. Entries
		// go in a fixed order: blank, heart SP, question and attention first, then the B, Y and R
		// name arrays.
		m_bHasPanelSpriteChached	= true;

		UIAtlas cUIAtlas	= null;
		UIAtlas.Sprite cUIAtlasSprite = null;
		
		cUIAtlas			= InGameUtil.GetPanelAtlas(InGameCard.PANEL_SPRITENAME_BLANK, ref cUIAtlasSprite);
		m_lcPanelSpriteChached.Add(new PanelSpriteInfo(cUIAtlas, cUIAtlasSprite));

		cUIAtlas			= InGameUtil.GetPanelAtlas(InGameCard.PANEL_SPRITENAME_HEART_SP, ref cUIAtlasSprite);
		m_lcPanelSpriteChached.Add(new PanelSpriteInfo(cUIAtlas, cUIAtlasSprite));

		cUIAtlas			= InGameUtil.GetPanelAtlas(InGameCard.PANEL_SPRITENAME_QUESTION, ref cUIAtlasSprite);
		m_lcPanelSpriteChached.Add(new PanelSpriteInfo(cUIAtlas, cUIAtlasSprite));

		cUIAtlas			= InGameUtil.GetPanelAtlas(InGameCard.PANEL_SPRITENAME_ATTENTION, ref cUIAtlasSprite);
		m_lcPanelSpriteChached.Add(new PanelSpriteInfo(cUIAtlas, cUIAtlasSprite));

		int iUbound = InGameCard.PANEL_SPRITENAME_B.Length;
		for (int i = 0; i < iUbound; i++)
		{
			// Empty names are skipped, so the list can be shorter than four plus the three array
			// lengths. For example, a B array of five names with one empty adds four entries.
			if (0 >= InGameCard.PANEL_SPRITENAME_B[i].Length)
			{
				continue;
			}
			
			cUIAtlas			= InGameUtil.GetPanelAtlas(InGameCard.PANEL_SPRITENAME_B[i], ref cUIAtlasSprite);
			m_lcPanelSpriteChached.Add(new PanelSpriteInfo(cUIAtlas, cUIAtlasSprite));
		}
		
		iUbound = InGameCard.PANEL_SPRITENAME_Y.Length;
		for (int i = 0; i < iUbound; i++)
		{
			if (0 >= InGameCard.PANEL_SPRITENAME_Y[i].Length)
			{
				continue;
			}
			
			cUIAtlas			= InGameUtil.GetPanelAtlas(InGameCard.PANEL_SPRITENAME_Y[i], ref cUIAtlasSprite);
			m_lcPanelSpriteChached.Add(new PanelSpriteInfo(cUIAtlas, cUIAtlasSprite));
		}
		
		iUbound = InGameCard.PANEL_SPRITENAME_R.Length;
		for (int i = 0; i < iUbound; i++)
		{
			if (0 >= InGameCard.PANEL_SPRITENAME_R[i].Length)
			{
				continue;
			}
			
			cUIAtlas			= InGameUtil.GetPanelAtlas(InGameCard.PANEL_SPRITENAME_R[i], ref cUIAtlasSprite);
			m_lcPanelSpriteChached.Add(new PanelSpriteInfo(cUIAtlas, cUIAtlasSprite));
		}

		// クエスト開始時のエリアデータを保持しておく
		m_cMasterDataAreaOnQuestStart					= MasterDataUtil.GetAreaParamFromID(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaID);
		// The area is looked up from the SceneGoesParam quest area ID, not m_QuestAreaID. The flag
		// records whether the lookup found data, so later code can tell a cached null from a
		// missing one.
		m_bMasterDataAreaOnQuestStartChached			= (m_cMasterDataAreaOnQuestStart != null);
			
		// The step never waits; it always moves straight on.
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncInitPartyRevise()
	{
		// When SceneGoesParam carries restore data, the step applies no recovery and moves on.
		// Recovery and ailment clearing only happen without it.
		if (Singleton<SceneGoesParam>.Instance != null &&
			Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null)
		{
		}
		else
		{
			int iHP 						= 0;
			int iSP 						= 0;

			// Codes for both HP and SP: 0 gives nothing, 1 the full maximum, 2 half, 3 a quarter,
			// and any other code also gives 0. For example, a total HP max of 1234 with code 3
			// gives (int)308.5, which is 308.
			switch (m_FloorSwitchParam[m_FloorSwitchNow].m_PlayerRecoveryHP)
			{
			case 0:
				iHP 					= 0;
				break;
			case 1:
				iHP 					= (int)(m_PlayerParty.m_PartyTotalHPMax * 1.0f);
				break;
			case 2:
				iHP 					= (int)(m_PlayerParty.m_PartyTotalHPMax * 0.5f);
				break;
			case 3:
				iHP 					= (int)(m_PlayerParty.m_PartyTotalHPMax * 0.25f);
				break;
			default:
				break;
			}

			switch (m_FloorSwitchParam[m_FloorSwitchNow].m_PlayerRecoverySP)
			{
			case 0:
				iSP 					= 0;
				break;
			case 1:
				iSP 					= (int)(m_PlayerParty.m_PartyTotalSPMax * 1.0f);
				break;
			case 2:
				iSP 					= (int)(m_PlayerParty.m_PartyTotalSPMax * 0.5f);
				break;
			case 3:
				iSP 					= (int)(m_PlayerParty.m_PartyTotalSPMax * 0.25f);
				break;
			default:
				break;
			}

			m_PlayerParty.RecoveryHP(iHP, false);
			m_PlayerParty.RecoverySP(iSP, false, false);

			// The SP heal effect is keyed on the code, not the amount, so it also plays for codes
			// outside 1 to 3 that restored nothing.
			if (m_FloorSwitchParam[m_FloorSwitchNow].m_PlayerRecoverySP != 0)
			{
				InGameUtil.InGameCreateUIEffect(SceneObjReferGameMain.Instance.m_EffectHeal_SP);
			}
			
			// All status ailments on the party are removed as part of the same floor recovery.
			StatusAilmentUtil.DelAllStatusAilment(m_PlayerPartyCharaAilment);
		}
		
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncInitFirstPos()
	{
		// A value of -1 in either cell coordinate means no position is set, and both coordinates
		// are replaced. A valid earlier cell is kept.
		if (m_PlayerCellX == -1 || m_PlayerCellZ == -1)
		{
			//初期座標決定
			m_PlayerCellX 		= 2;
			m_PlayerCellZ 		= 4;
		}

		// Only x and z come from the cell center; the player's current y is kept when the position
		// is written below.
		Vector3 pos = InGameUtil.GetCellCenter(m_PlayerCellX, m_PlayerCellZ);
		m_PlayerPosX			= pos.x;
		m_PlayerPosZ			= pos.z;

		// The player object is enabled around the position write and the card flip, then disabled
		// again, so it stays hidden until StepFuncInitPlayerAppear enables it.
		UnityUtil.SetObjectEnabledOnce(m_GameObjPlayer, true);

		Vector3	vPos			= m_GameObjPlayer.transform.position;
		vPos.x					= m_PlayerPosX;
		vPos.z					= m_PlayerPosZ;
		
		m_GameObjPlayer.transform.position		= vPos;

		// ドロップカードを反転
		int iCardIndex 			= 22;
		m_inGameCard[iCardIndex].cardEnable		= false;
		m_inGameCard[iCardIndex].Flip(false);

		UnityUtil.SetObjectEnabledOnce(m_GameObjPlayer, false);
		
		// 闇状態チェック
		if (StatusAilmentUtil.GetDark(m_PlayerPartyCharaAilment))
		{
			// This flag is recomputed from the party's ailments on every call, so it also goes
			// back to false once the dark ailment is gone.
			m_PanelDarkEnable = true;
		}
		else
		{
			m_PanelDarkEnable = false;
		}
		PanelDesignChange(false);

		// フェード解除が終わるまで待つ
		if (Singleton<SceneFadeManager>.Instance != null)
		{
			// The fade check comes after all the setup above, so the placement, card flip and
			// panel redraw run again on every call until the fade ends. A missing SceneFadeManager
			// also returns eINGAME_STEP_MAX.
			if (Singleton<SceneFadeManager>.Instance.ChkFadeCurrent() == true)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
		}
		else
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		// BGM再生
		if (m_BGMPlayed == false)
		{
			InGameUtil.PlayBGM(BGMManager.EBGM_ID.eBGM_4_1, false);
			m_BGMPlayed	= true;
		}

		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncInitPlayerAppear()
	{		
		// With the trigger set, the step enables the player and starts the appear clip, or moves
		// on at once if there is no animation. Otherwise it waits until the clip stops playing.
		if (m_InGameStepTriger == true)
		{
			if (m_GameObjPlayerAnim == null)
			{
				return m_InGameStepArray[(int)m_InGameStep + 1];
			}
			
			UnityUtil.SetObjectEnabledOnce(m_GameObjPlayer, true);
			
			m_GameObjPlayerAnim.Play("pq_c_03_Appear");
			
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		else
		{
			if (m_GameObjPlayerAnim.isPlaying)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
		}
	
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncInitGameStart()
	{
		// m_InGameStartDisplayed is set only in StepFuncInitMoveOnWait, so the banner is shown for
		// the first floor and skipped after that. A missing banner object or animation skips
		// showing it.
		if (m_InGameStartDisplayed == false)
		{
			// ダンジョン開始表示制御
			if (SceneObjReferGameMain.Instance != null 
				&& SceneObjReferGameMain.Instance.m_UIInstanceQuestStart != null
				&& SceneObjReferGameMain.Instance.m_UIInstanceQuestStartAnim != null)
			{
				// 戦場の表示
				UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceQuestStart, true);
				SceneObjReferGameMain.Instance.m_UIInstanceQuestStartAnim.Play("UIanimQuestStartIn");
			}
		}
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncInitGameStartWait()
	{
		// The step waits only while the banner's in-animation is playing. Any missing reference
		// lets it pass at once.
		if (m_InGameStartDisplayed == false)
		{
			// ダンジョン開始表示制御
			if (SceneObjReferGameMain.Instance != null 
				&& SceneObjReferGameMain.Instance.m_UIInstanceQuestStart != null 
				&& SceneObjReferGameMain.Instance.m_UIInstanceQuestStartAnim != null 
				&& SceneObjReferGameMain.Instance.m_UIInstanceQuestStartAnim.isPlaying)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
		}
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncGameLeaderSkill()
	{		
		// With the trigger set, the step checks the leader skills for owner indexes 0 and 4. If
		// neither passes, it moves on without showing any UI. Otherwise it shows the panel and
		// queues up to two cut-ins.
		if (m_InGameStepTriger == true)
		{
			bool	bCheckOK0		= InGameUtil.CheckPreLeaderSkill(0);
			bool	bCheckOK1		= InGameUtil.CheckPreLeaderSkill(4);
			
			if (bCheckOK0 == false && bCheckOK1 == false)
			{
				return m_InGameStepArray[(int)m_InGameStep + 1];
			}
			
			// カットイン表示系のオブジェクトを表示
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceLeaderSkill,	true);
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBackScreen,	true);
			SceneObjReferGameMain.Instance.m_UIInstanceLeaderSkill.animation.Play("TitleSlide_00_in");
			
			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			// Cut-in slot 0 belongs to owner 0 and slot 1 to owner 4, and -1 marks an empty slot.
			// m_SkillRequestOwnerIndex is only written for filled slots, and the polling loop
			// reads it back by slot.
			if (bCheckOK0)
			{
				Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillCutinIDArray[0]	= DrawSkillCutinManager.SkillCutinLeader(0);
				m_SkillRequestOwnerIndex[0]														= 0;
			}
			else
			{
				Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillCutinIDArray[0]	= -1;
			}
			
			if (bCheckOK1)
			{
				Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillCutinIDArray[1]	= DrawSkillCutinManager.SkillCutinLeader(4);
				m_SkillRequestOwnerIndex[1]														= 4;				
			}
			else
			{
				Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillCutinIDArray[1]	= -1;
			}
			
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
			
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		else
		{
			// スキルカットインの実行を待つ
			int[]	aiCutinID	= Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillCutinIDArray;
			int 	iCutinID	= -1;
			
			int iArrayLength = aiCutinID.Length;
			for (int i = 0; i < iArrayLength; i++)
			{
				iCutinID		= aiCutinID[i];
				if (iCutinID == -1)
				{
					continue;
				}
				
				if (Singleton<DrawSkillCutinManager>.Instance.ChkCutinExec(iCutinID) == false)
				{
					continue;
				}
				
				if (Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillEndArray[i] == true)
				{
					continue;
				}
				
				Singleton<BattleManager>.Instance.m_SkillRequestLeader.m_SkillEndArray[i]	= true;
				
				InGameUtil.InGameCreateLeaderSkillEffect(m_SkillRequestOwnerIndex[i]);
			}
			
			// The step moves on only when the back screen animation has stopped and the cut-in
			// manager is no longer running.
			if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.isPlaying)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
			
			if (Singleton<DrawSkillCutinManager>.Instance.isRunning)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
		}
		
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncGameLeaderSkillWait()
	{
		// Without a back screen object, the closing step is skipped completely.
		if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen == null)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}
		
		if (m_InGameStepTriger == true)
		{
			// The same leader skill check is repeated here. When it fails, the cut-in UI was never
			// shown by StepFuncGameLeaderSkill, so there is nothing to close.
			bool	bCheckOK0		= InGameUtil.CheckPreLeaderSkill(0);
			bool	bCheckOK1		= InGameUtil.CheckPreLeaderSkill(4);
			
			if (bCheckOK0 == false && bCheckOK1 == false)
			{
				return m_InGameStepArray[(int)m_InGameStep + 1];
			}
			
			// カットイン表示系のオブジェクトを非表示
			SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.Play("UIanimBattleFieldEnd");
			SceneObjReferGameMain.Instance.m_UIInstanceLeaderSkill.animation.Play("TitleSlide_00_out");
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		// The step waits until both out-animations and the cut-ins have finished, and only then
		// disables the two UI objects.
		if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.isPlaying)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		if (SceneObjReferGameMain.Instance.m_UIInstanceLeaderSkill.animation.isPlaying)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
			
		if (Singleton<DrawSkillCutinManager>.Instance.isRunning)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceLeaderSkill, false);
		UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBackScreen, false);
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncGamePassiveSkill()
	{
		if (m_InGameStepTriger)
		{
			// CheckPrePassiveSkill fills one skill ID per owner, with 0 meaning none. The loop
			// packs the non-zero IDs to the front of both arrays and leaves 5 in every unused
			// owner slot. For example, IDs {0,a,0,b,0} give cut-in slots 0 and 1 and owner indexes
			// {1,3,5,5,5}.
			uint[]	auiSkillID	= new uint[5];
			int		iCutinMax	= 0;
			bool	bCheckOK	= InGameUtil.CheckPrePassiveSkill(ref auiSkillID, ESKILLTYPE.ePASSIVE);
			if (bCheckOK == false)
			{
				return m_InGameStepArray[(int)m_InGameStep + 1];
			}
			
			// カットイン表示系のオブジェクトを表示
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstancePassiveSkill,	true);
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBackScreen,	true);
			SceneObjReferGameMain.Instance.m_UIInstancePassiveSkill.animation.Play("TitleSlide_00_in");
			
			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			for (int i = 0; i < m_SkillRequestPassiveOwnerIdx.Length; i++)
			{
				// The write index iCutinMax never passes i, so resetting slot i to 5 before the
				// packed write can never erase an owner that was already packed.
				m_SkillRequestPassiveOwnerIdx[i]	= 5;
				
				if (auiSkillID[i] != 0)
				{
					Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillCutinIDArray[iCutinMax]	= DrawSkillCutinManager.SkillCutinPassive(i, auiSkillID[i]);
					m_SkillRequestPassiveOwnerIdx[iCutinMax]												= i;	// スキルオーナー番号
					++iCutinMax;
				}
			}
			
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		else
		{
			// スキルカットインの実行を待つ
			int[]	aiCutinID	= Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillCutinIDArray;
			int 	iCutinID	= -1;
			
			// The loop stops at the first 5, because the packed owners end there. This slot count
			// also limits which entries of the cut-in array are read.
			int iArrayLength = m_SkillRequestPassiveOwnerIdx.Length;
			for (int i = 0; i < iArrayLength; i++)
			{
				if (m_SkillRequestPassiveOwnerIdx[i] == 5)
				{
					break;
				}

				iCutinID		= aiCutinID[i];
				if (iCutinID == -1)
				{
					continue;
				}
				
				if (Singleton<DrawSkillCutinManager>.Instance.ChkCutinExec(iCutinID) == false)
				{
					continue;
				}
				
				if (Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillEndArray[i] == true)
				{
					continue;
				}
				
				Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillEndArray[i]	= true;
				
				// Each owner's passive effect is created once, the first time its cut-in is seen
				// running, and m_SkillEndArray guards against repeats.
				InGameUtil.InGameCreatePassiveSkillEffect(m_SkillRequestPassiveOwnerIdx[i], ESKILLTYPE.ePASSIVE);
			}
			
			if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.isPlaying)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
			
			if (Singleton<DrawSkillCutinManager>.Instance.isRunning)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
		}
		
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncGamePassiveSkillWait()
	{
		// Without a back screen object, the closing step is skipped, and the passive request is
		// not reset either.
		if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen == null)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}
		
		if (m_InGameStepTriger)
		{
			uint[]	auiSkillID	= new uint[5];
			// The passive check is repeated. If it fails, nothing was shown, and the step moves on
			// without resetting the request.
			bool	bCheckOK	= InGameUtil.CheckPrePassiveSkill(ref auiSkillID, ESKILLTYPE.ePASSIVE);
			if (bCheckOK == false)
			{
				return m_InGameStepArray[(int)m_InGameStep + 1];
			}

			// カットイン表示系のオブジェクトを非表示
			SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.Play("UIanimBattleFieldEnd");
			SceneObjReferGameMain.Instance.m_UIInstancePassiveSkill.animation.Play("TitleSlide_00_out");
			
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.isPlaying)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		if (SceneObjReferGameMain.Instance.m_UIInstancePassiveSkill.animation.isPlaying)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
			
		if (Singleton<DrawSkillCutinManager>.Instance.isRunning)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		// The reset runs only after the cut-ins and both animations are done, so the shared
		// passive request is never cleared while it is still being polled.
		BattleUtil.ResetSkillRequestPassive();
		
		UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstancePassiveSkill, false);
		UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBackScreen, false);
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	/// <summary>
	/// Works like StepFuncGamePassiveSkill but for link passives, with its own panel. It reuses
	/// m_SkillRequestPassive and m_SkillRequestPassiveOwnerIdx, so it depends on the passive pair
	/// having finished with them.
	/// </summary>
	private EINGAME_STEP StepFuncGameLinkPassive()
	{
		if (m_InGameStepTriger)
		{
			uint[]	auiSkillID	= new uint[5];
			int		iCutinMax	= 0;
			bool	bCheckOK	= InGameUtil.CheckPrePassiveSkill(ref auiSkillID, ESKILLTYPE.eLINKPASSIVE);
			if (bCheckOK == false)
			{
				return m_InGameStepArray[(int)m_InGameStep + 1];
			}
			
			// カットイン表示系のオブジェクトを表示
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceLinkPassive,	true);
			UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBackScreen,	true);
			SceneObjReferGameMain.Instance.m_UIInstanceLinkPassive.animation.Play("TitleSlide_00_in");
			
			Singleton<DrawSkillCutinManager>.Instance.ClrSkillCutin();
			for (int i = 0; i < m_SkillRequestPassiveOwnerIdx.Length; i++)
			{
				m_SkillRequestPassiveOwnerIdx[i]	= 5;

				if (auiSkillID[i] != 0)
				{
					// Link passives queue their cut-ins through SkillCutinRequest with the skill
					// type, not through SkillCutinPassive.
					Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillCutinIDArray[iCutinMax]	= DrawSkillCutinManager.SkillCutinRequest(i, auiSkillID[i], ESKILLTYPE.eLINKPASSIVE);
					m_SkillRequestPassiveOwnerIdx[iCutinMax]												= i;	// スキルオーナー番号
					++iCutinMax;
				}
			}
			
			Singleton<DrawSkillCutinManager>.Instance.CutinStart2();
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		else
		{
			// スキルカットインの実行を待つ
			int[]	aiCutinID	= Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillCutinIDArray;
			int 	iCutinID	= -1;
			
			int iArrayLength = m_SkillRequestPassiveOwnerIdx.Length;
			for (int i = 0; i < iArrayLength; i++)
			{
				// Packed owners end at the first 5, as in the passive polling loop.
				if (m_SkillRequestPassiveOwnerIdx[i] == 5)
				{
					break;
				}

				iCutinID		= aiCutinID[i];
				if (iCutinID == -1)
				{
					continue;
				}
				
				if (Singleton<DrawSkillCutinManager>.Instance.ChkCutinExec(iCutinID) == false)
				{
					continue;
				}
				
				if (Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillEndArray[i] == true)
				{
					continue;
				}
				
				Singleton<BattleManager>.Instance.m_SkillRequestPassive.m_SkillEndArray[i]	= true;
				
				// The effect is created with the link passive type, once per owner, guarded by
				// m_SkillEndArray.
				InGameUtil.InGameCreatePassiveSkillEffect(m_SkillRequestPassiveOwnerIdx[i], ESKILLTYPE.eLINKPASSIVE);
			}
			
			if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.isPlaying)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
			
			if (Singleton<DrawSkillCutinManager>.Instance.isRunning)
			{
				return EINGAME_STEP.eINGAME_STEP_MAX;
			}
		}
		
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}

	private EINGAME_STEP StepFuncGameLinkPassiveWait()
	{
		// Mirrors StepFuncGamePassiveSkillWait, but plays out and hides the link passive panel.
		if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen == null)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}
		
		if (m_InGameStepTriger)
		{
			uint[]	auiSkillID	= new uint[5];
			bool	bCheckOK	= InGameUtil.CheckPrePassiveSkill(ref auiSkillID, ESKILLTYPE.eLINKPASSIVE);
			if (bCheckOK == false)
			{
				return m_InGameStepArray[(int)m_InGameStep + 1];
			}

			// カットイン表示系のオブジェクトを非表示
			SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.Play("UIanimBattleFieldEnd");
			SceneObjReferGameMain.Instance.m_UIInstanceLinkPassive.animation.Play("TitleSlide_00_out");
			
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		if (SceneObjReferGameMain.Instance.m_UIInstanceBackScreen.animation.isPlaying)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		if (SceneObjReferGameMain.Instance.m_UIInstanceLinkPassive.animation.isPlaying)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
			
		if (Singleton<DrawSkillCutinManager>.Instance.isRunning)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		// The shared passive request is cleared only after the link passive cut-ins and animations
		// have ended.
		BattleUtil.ResetSkillRequestPassive();
		
		UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceLinkPassive, false);
		UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceBackScreen, false);
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncInitMoveOn()
	{
		// After the first floor this step does nothing. Any missing banner reference also skips
		// straight on.
		if (m_InGameStartDisplayed == true)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}

		if (SceneObjReferGameMain.Instance == null)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}
		
		if (SceneObjReferGameMain.Instance.m_UIInstanceQuestStart == null || 
			SceneObjReferGameMain.Instance.m_UIInstanceQuestStartAnim == null)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}
		
		// ダンジョン終了表示制御
		SceneObjReferGameMain.Instance.m_UIInstanceQuestStartAnim.Play("UIanimQuestStartOut");

		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
	
	private EINGAME_STEP StepFuncInitMoveOnWait()
	{
		// The same guards as StepFuncInitMoveOn apply. If any of them skips,
		// m_InGameStartDisplayed stays false and the banner steps run again next time.
		if (m_InGameStartDisplayed == true)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}
		
		if (SceneObjReferGameMain.Instance == null)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}
		
		if (SceneObjReferGameMain.Instance.m_UIInstanceQuestStart == null || 
			SceneObjReferGameMain.Instance.m_UIInstanceQuestStartAnim == null)
		{
			return m_InGameStepArray[(int)m_InGameStep + 1];
		}

		// ダンジョン終了表示制御
		if (SceneObjReferGameMain.Instance.m_UIInstanceQuestStartAnim.isPlaying)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}
		
		// Setting the flag here, after the out-animation ends, turns the banner start, wait and
		// move-on steps into no-ops on later floors.
		m_InGameStartDisplayed	= true;
		UnityUtil.SetObjectEnabledOnce(SceneObjReferGameMain.Instance.m_UIInstanceQuestStart, false);
		
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
}
