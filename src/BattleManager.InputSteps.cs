/*
 * Runs two per-frame battle steps on the shared BattleManager state: the card-input phase and the
 * skill-ordering phase that follows it. The input step lets the player pick hand cards, drop them
 * onto one of five fields or reorder the hand, draws replacement cards, and runs a countdown that
 * starts after the first card is placed. When the countdown ends and no skill work is pending, the
 * input step returns the next entry of m_BattleStepArray. The skill-sort step then builds a
 * BattleSkillActivity for each fixed attack request, adds link skills, sorts them and stores the
 * arrays in m_SkillRequestActive. The first-frame blocks of both steps depend on
 * m_BattleStepTriger.
 */
using UnityEngine;

//============================================================================
// <<クラス>>バトル管理処理
//============================================================================
public partial class BattleManager : Singleton<BattleManager>
{
	//==============================================================================
	// <<バトルステップ>>入力チェック
	//------------------------------------------------------------------------------
	// param :なし
	//------------------------------------------------------------------------------
	// return:次バトルステップ
	//==============================================================================
	private EBATTLE_STEP StepFuncGameInput()
	{
		// 愚直に総当たりで削りダメージチェック（猶予IDをチェックし、ダメージチェックワーカーが残ってたらそれをキルして再開する）
		AttackJudgeAsyncMain();

		// ステップ始動時
		if (m_BattleStepTriger)
		{
			// First frame of the step: per-turn flags are reset here, so the countdown branch
			// below cannot start until a card is put during this step.
			m_ActiveSkillSuccess = false;
			m_bPutSuccess = false;
			m_nSkillIconCheckField = 0;

			// Each card put increments the input key, so with two puts the input key becomes 2 and
			// the skill-select branch stays blocked until the working key also reaches 2.
			m_SkillWorkReqInputKey = 0;
			m_SkillWorkReqWorkingKey = 1;		// Inputkey と Workingkey が等しくなることで、スキル待機時に戦闘進行を許可する

			m_BattleSpriteFieldSelect.enabled = false;

			// Local data is saved before the clear and defeat checks, so it is written even when
			// the step leaves at once.
			InGameUtil.SaveLocalData();
			// ゲームクリアチェック
			if (IsEnemyDestroyAll())
			{
				// The enemy check runs first, so a turn that clears all enemies goes to game clear
				// even if the party total HP is also 0.
				CaptionOutForce();
				DisableAllWindow();
                return EBATTLE_STEP.eBATTLE_STEP_GAME_CLEAR;
			}
			// パーティ死亡チェック
			if (Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP <= 0) {
				CaptionOutForce();
				DisableAllWindow();
                return EBATTLE_STEP.eBATTLE_STEP_DEAD_GAMEOVER;
			}
		}
		// The boss tutorial group is used in boss battles and the normal battle group otherwise;
		// the tutorial starts only if that group is active, not finished, and no tutorial step is
		// running.
		TUTORIAL_GROUP tutorialGroupActive = TUTORIAL_GROUP.GROUP_INGAME_BATTLE;	
		if(m_BattleRequest.isBoss == true)
		{
			tutorialGroupActive = TUTORIAL_GROUP.GROUP_INGAME_BATTLE_BOSS;		
		}
		// チュートリアル再生開始チェック
		if(Singleton<TutorialManager>.Instance != null &&
			Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(tutorialGroupActive) == false &&
			Singleton<TutorialManager>.Instance.TutorialChkGroupActive(tutorialGroupActive) == true &&
			Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_EMPTY)
		{
			Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
		}


		//---- カウントダウン設定
		if(m_InputCountDownStart == false)
		{
			// Before the countdown starts, a pending limit-break request leaves the input step
			// each frame.
			if(Singleton<InGameManager>.Instance.ChkRequestLBS() == true)
			{
				return EBATTLE_STEP.eBATTLE_STEP_LIMITBREAK;
			}			
			// The countdown starts on the first frame after a successful put. It is 5 seconds plus
			// modifiers from ailments, the leader skills in the first and last slots and passives,
			// clamped to 1–9. For example, 5 - 0.016 + 2 + 1 gives 7.984, which is sent to the UI
			// as 7 because the cast truncates; a total of 12 becomes 9, and a total of -3 becomes
			// 1.
			if(m_bPutSuccess == true)
			{   			
				// カウントダウン開始	
				m_InputCountDownStart = true;
				m_InputCountDown = 5.0f;
				m_InputCountDown -= Time.deltaTime;
				m_InputCountDown += StatusAilmentUtil.GetCountDown(Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment);
				m_InputCountDown += InGameUtil.GetLeaderSkillCountDown(0);
				m_InputCountDown += InGameUtil.GetLeaderSkillCountDown(GlobalDefine.MAX_PLAYER_CHARA_SLOT - 1);
				m_InputCountDown += InGameUtil.PassiveChkCountDown();
				if(m_InputCountDown > 9.0f){
					m_InputCountDown = 9.0f;
				}
				if(m_InputCountDown < 1.0f){
					m_InputCountDown = 1.0f;
				}
				m_cUICountDown.StartCountDown((int)m_InputCountDown);
			}
		}else{
			// フィールド満杯判定
			for(int i = 0; i < 5; i++)
			{
				// A field counts as full when its last slot is occupied. This only turns the
				// matching full indicator on; nothing in this method turns it off.
				int nCheck = m_BattleFieldCardArray[i].Length - 1;
				if(m_BattleFieldCardArray[i][nCheck] != null)
				{
					switch(i)
					{
						case 0:
							UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull0,true);
							break;
						case 1:
							UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull1,true);
							break;
						case 2:
							UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull2,true);
							break;
						case 3:
							UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull3,true);
							break;
						case 4:
							UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleFieldFull4,true);
							break;
						default:
							break;
					}
				}
			}
			// カード選択中カウントダウン
			m_InputCountDown -= Time.deltaTime;
			// Clamped at zero so the skill-select branch below sees exactly 0 after the time runs
			// out.
			if(m_InputCountDown < 0.0f){
				m_InputCountDown = 0.0f;
			}
			// カウントスキップチェック
			if(Singleton<TutorialManager>.Instance != null &&
				Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true)
			{
				// Skipping the countdown with the skip button works only after every tutorial is
				// finished.
				if(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDownSkip != null &&
					Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceBattleCountDownSkip == Input2DManager.Instance.m_TouchObjectRelease)
				{
					m_InputCountDown	= 0.0f;
				}
			}
		}

		//---- スキル選択開始判定
		if(m_InputCountDown <= 0.0f)
		{
			// 灰色を画面に映すイメージを表示
			if(Singleton<SceneObjReferGameMain>.Instance != null)
			{
				// The overlay is shown on every frame the countdown is at zero, including frames
				// where the step is still blocked below.
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceOffscreen,true);
			}

			// スキルソート許可判定
			// スキル起動ワーク空いてるかチェック
			if(m_SkillWorkReqJudgeUniqueID != 0 || m_SkillWorkReqInputKey != m_SkillWorkReqWorkingKey)
			{
				// Blocked while a judge ID is pending or the working key has not caught up with
				// the number of puts counted in m_SkillWorkReqInputKey.
				return EBATTLE_STEP.eBATTLE_STEP_MAX;	// 進行不可 ステップアップしせん
			}

			// カード選択時間使用フラグOFF。
			m_InputCountDownStart	= false;

			// The countdown flag and UI are cleared only on the frame the step actually advances.
			m_cUICountDown.EndCountDown();

			// The next step is read from the step table at the slot after the current step, not
			// computed from the enum value.
			return m_BattleStepArray[(int)m_BattleStep + 1];		// 次ステップ	
		}
		
		// A tutorial may swap hand cards or force a different step. Any result other than the
		// current step is returned as is.
		InGameTutorialUtil.TutorialExchangeHandCard(m_BattleHandCardParam, m_BattleHandCardParamNext);
		EBATTLE_STEP eRetStep = InGameTutorialUtil.TutorialBattleInputUpdate(m_BattleStep);
		if(eRetStep != m_BattleStep){
			return eRetStep;
		}

		// Touch input is read from Input2DManager below, so the step reports an error when it is
		// absent.
		if(Input2DManager.Instance == null)
		{
			return EBATTLE_STEP.eBATTLE_STEP_ERROR;
		}
	
		//---- 押しっぱなし ----
		bool bInput = Input2DManager.Instance.m_TouchInput;
		GameObject objTouch		= Input2DManager.Instance.m_TouchObject;		// タッチオブジェクト
		GameObject objRelease	= Input2DManager.Instance.m_TouchObjectRelease;	// リリースオブジェクト
		// During a tutorial demo, scripted touch, release and hold values replace the real input
		// for the rest of the frame.
		if(m_TutorialDemoPlay == true)
		{
			objTouch	= m_TutorialObjTouch;
			objRelease	= m_TutorialObjRelease;
			bInput		= m_TutorialInput;
		}
		// Release frame: the card selection is either put onto the touched field or used to
		// reorder the hand. In both cases the field touch and the selection are cleared
		// afterwards.
		if(bInput == false)
		{	
			// リリース対象がフィールド
			if(m_BattleFieldTouch != -1 && m_BattleHandCurrent[0] != -1)
			{
				// フィールドリリースで反応するフェーズ中
				int	nHandTouch = -1;
				// Selected hand indices are processed in selection order until the first -1. Each
				// one goes into the first empty slot of the touched field; if the field has no
				// empty slot, that card stays in hand.
				for(int i = 0; i < m_BattleHandCurrent.Length; i++)
				{
					nHandTouch = m_BattleHandCurrent[i];
					if(nHandTouch == -1)
					{
						break;
					}
					// タッチ中
					for(int j = 0; j < m_BattleFieldCardArray[m_BattleFieldTouch].Length; j++)
					{		
						if(m_BattleFieldCardArray[m_BattleFieldTouch][j] != null)
						{
							continue;
						}

						if(m_BattleHandCardArray[nHandTouch] == null)
						{
							continue;
						}

						// カード投入
						m_bPutSuccess = true;	// 攻撃する。
				
						// カードの攻撃ワーク判定
						m_SkillWorkReqInputKey++;
						
						// カード移動
						m_BattleFieldCardArray[m_BattleFieldTouch][j] 		= m_BattleHandCardArray[nHandTouch];
						// The card object and its parameter move together, so hand and field
						// arrays stay paired by index.
						m_BattleFieldCardParam[m_BattleFieldTouch][j] 		= m_BattleHandCardParam[nHandTouch];
						m_BattleHandCardArray[nHandTouch] 					= null;
						m_BattleHandCardParam[nHandTouch] 					= null;
						m_BattleFieldCardParam[m_BattleFieldTouch][j].m_CardState	= BattleCard.CARD_STATE_FIELD;

						// m_bPutSuccess was set just above, so the put animation plays for every
						// card placed.
						if(m_bPutSuccess == true)
						{
							// カード投入エフェクト
							m_BattleFieldCardArray[m_BattleFieldTouch][j].PlayAnim(BattleCardObject.ECARDANIM_TYPE.eCARDANIM_PUT);
						}
	
						// ネクストカードからカレントに移動
						int next = GetFreeCardNum();
						// Draw: a free card is taken from the object pool and the card waiting in
						// the next slot is promoted into the emptied hand slot as ACTIVE.
						if(next == -1){
							Debug.LogError("FreeCard Is None!");
						}else{
							ChangeCard(next);
						
							// The next slot is expected to hold a card in NEXT state; this only
							// logs, and the promotion still runs.
							if(m_BattleHandCardParamNext[nHandTouch] == null ||
								m_BattleHandCardParamNext[nHandTouch].m_CardState != BattleCard.CARD_STATE_NEXT){
								Debug.LogError("Next Cost Error!");
							}

							m_BattleHandCardArray[nHandTouch] 								= m_BattleHandCardArrayNext[nHandTouch];
							m_BattleHandCardParam[nHandTouch] 								= m_BattleHandCardParamNext[nHandTouch];
							m_BattleHandCardParam[nHandTouch].m_CardState					= BattleCard.CARD_STATE_ACTIVE;

						
							// ネクストカード移動
							m_BattleHandCardArrayNext[nHandTouch]							= null;
							m_BattleHandCardParamNext[nHandTouch]							= null;
							// The pooled card fills the next slot. Its position and scale are
							// copied from that slot's collider, and it is enabled in NEXT state.
							m_BattleHandCardArrayNext[nHandTouch]							= m_ObjectCardArray[next];
							m_BattleHandCardParamNext[nHandTouch]							= m_ObjectCardParam[next];
							// 座標設定
							m_BattleHandCardArrayNext[nHandTouch].m_cTrans.localPosition	= m_BattleCollideHandNext[nHandTouch].localPosition;
							m_BattleHandCardArrayNext[nHandTouch].m_cTrans.localScale		= m_BattleCollideHandNext[nHandTouch].localScale;
							m_BattleHandCardParamNext[nHandTouch].m_CardState				= BattleCard.CARD_STATE_NEXT;
							m_BattleHandCardArrayNext[nHandTouch].SetEnable(true);
						}
						// One field slot per hand card; the break moves on to the next selected
						// card.
						break;
					}
				}

			}else if(objRelease != null && m_BattleHandCurrent[0] != -1){

				// リリース対象がハンド
				int handSelect = -1;
				// Finds the hand collider the finger was released on, ignoring the first selected
				// card's own collider.
				for(int i = 0; i < m_BattleCollideHand.Length; i++)
				{
					if(m_BattleHandCurrent[0] == i)
					{
						continue;
					}
					// ハンドタッチ中
					if(objRelease != m_BattleCollideHand[i].gameObject)
					{
						continue;
					}
					handSelect = i;
					break;
				}
				if(handSelect != -1)
				{
					// カレントカードトリップ
					int count = 0;
					// count is the number of selected cards, for example 2 when the selection is
					// [1,2,-1,...].
					for(int iCurrent = 0; iCurrent < m_BattleHandCurrent.Length; iCurrent++)
					{
						if(m_BattleHandCurrent[iCurrent] == -1)
						{
							break;
						}
						count++;
					}

					// カーソル移動
					if(handSelect < m_BattleHandCurrent[count-1] && handSelect > m_BattleHandCurrent[0]){
						// 状態を維持
						
					}else if(handSelect > m_BattleHandCurrent[count-1]){
						// 右にシフト
					
						// ソート変更バッファ
						BattleCard[] 			temp_handcard_param = new BattleCard[m_BattleHandCardParam.Length];
						// Right shift: unselected cards up to the release point come first, then
						// the selected cards in selection order, then the remaining unselected
						// cards. For a five-card hand with selection [1,2] released on 4, the
						// order becomes c0,c3,c4,c1,c2.
						BattleCardObject[] 		temp_handcard_array = new BattleCardObject[m_BattleHandCardArray.Length];
						bool bSelectIgnore;
						int j = 0;
						// 対象までシフト
						for(int i = 0; i <= handSelect; i++)
						{
							bSelectIgnore = false;
							for(int iCurrent = 0; iCurrent < m_BattleHandCurrent.Length; iCurrent++)
							{
								if(m_BattleHandCurrent[iCurrent] != i)
								{
									continue;
								}
								bSelectIgnore = true;
								break;
							}
							if(bSelectIgnore == true)
							{
								continue;
							}
							temp_handcard_param[j] = m_BattleHandCardParam[i];
							temp_handcard_array[j] = m_BattleHandCardArray[i];
							j++;
						}
						// カレント分
						for(int i = 0; i < count; i++)
						{
							temp_handcard_param[j] 	= m_BattleHandCardParam[m_BattleHandCurrent[i]];
							temp_handcard_array[j] 	= m_BattleHandCardArray[m_BattleHandCurrent[i]];
							j++;
						}
						// ターゲット位置超え
						for(int i = handSelect + 1; i < m_BattleHandCurrent.Length; i++)
						{
							bSelectIgnore = false;
							for(int iCurrent = 0; iCurrent < m_BattleHandCurrent.Length; iCurrent++)
							{
								if(m_BattleHandCurrent[iCurrent] != i)
								{
									continue;
								}
								bSelectIgnore = true;
								break;
							}
							if(bSelectIgnore == true)
							{
								continue;			
							}
							temp_handcard_param[j] 	= m_BattleHandCardParam[i];
							temp_handcard_array[j] 	= m_BattleHandCardArray[i];	
							j++;
						}
						// 更新
						for(int i = 0; i < m_BattleHandCardParam.Length; i++)
						{
							m_BattleHandCardParam[i] = temp_handcard_param[i];
							m_BattleHandCardArray[i] = temp_handcard_array[i];
						}
					}else{
						// 左にシフト
					
						// ソート変更バッファ
						BattleCard[] 			temp_handcard_param = new BattleCard[m_BattleHandCardParam.Length];
						// Left shift fills the buffer from the end. Unselected cards from the last
						// index down to the release point go first, then the selected cards in
						// reverse, then the remaining unselected cards. Selection [3,4] released
						// on 1 gives c0,c3,c4,c1,c2.
						BattleCardObject[] 		temp_handcard_array = new BattleCardObject[m_BattleHandCardArray.Length];

						int j = 0;
						bool bSelectIgnore;

						// ターゲット位置超え
						for(int i = temp_handcard_param.Length - 1; i >= handSelect; i--)
						{
							bSelectIgnore = false;
							for(int iCurrent = 0; iCurrent < m_BattleHandCurrent.Length; iCurrent++)
							{
								if(m_BattleHandCurrent[iCurrent] != i)
								{
									continue;
								}
								bSelectIgnore = true;
								break;
							}
							if(bSelectIgnore == true)
							{
								continue;
							}
							temp_handcard_param[temp_handcard_param.Length - 1 - j] = m_BattleHandCardParam[i];
							temp_handcard_array[temp_handcard_param.Length - 1 - j] = m_BattleHandCardArray[i];
							j++;
						}
						// カレント分
						for(int i = 0; i < count; i++)
						{
							// Taking the selection in reverse while filling from the end keeps the
							// selected cards in selection order in the result.
							temp_handcard_param[temp_handcard_param.Length - 1 - j] = m_BattleHandCardParam[m_BattleHandCurrent[count - 1 - i]];
							temp_handcard_array[temp_handcard_param.Length - 1 - j] = m_BattleHandCardArray[m_BattleHandCurrent[count - 1 - i]];
							j++;
						}
						// 更に残り
						for(int i = handSelect - 1; i >= 0; i--)
						{
							bSelectIgnore = false;
							for(int iCurrent = 0; iCurrent < m_BattleHandCurrent.Length; iCurrent++)
							{
								if(m_BattleHandCurrent[iCurrent] != i)
								{
									continue;
								}
								bSelectIgnore = true;
								break;
							}
							if(bSelectIgnore == true)
							{
								continue;
							}
							temp_handcard_param[temp_handcard_param.Length - 1 - j] = m_BattleHandCardParam[i];
							temp_handcard_array[temp_handcard_param.Length - 1 - j] = m_BattleHandCardArray[i];
							j++;
						}
						// 更新
						for(int i = 0; i < m_BattleHandCardParam.Length; i++)
						{
							// Only the card objects and params are reordered; card positions are
							// not moved here.
							m_BattleHandCardParam[i] = temp_handcard_param[i];
							m_BattleHandCardArray[i] = temp_handcard_array[i];
						}
					}
										
				}
			}

			// The reset runs after both release branches and on every frame without a touch, so a
			// selection lasts only while the finger is held.
			m_BattleFieldTouch = -1;
			for(int i = 0; i < m_BattleHandCurrent.Length; i++)
			{
				m_BattleHandCurrent[i] = -1;
			}
		}else if(objTouch != null && bInput){
			// ハンドタッチ判定
			for(int i = 0; i < m_BattleCollideHand.Length; i++)
			{
				// ハンドタッチ中
				if(objTouch != m_BattleCollideHand[i].gameObject){
					continue;
				}
				// Empty hand slots cannot be selected.
				if(m_BattleHandCardArray[i] == null || m_BattleHandCardParam[i] == null)
				{
					continue;
				}
				// タッチ始動
				bool bTouchCardSelect = true;
			
				// カレントカードがある場合は、タッチ中か判定。
				if(m_BattleHandCurrent[0] != -1){

					// The play-type option controls how further cards can be added once a card is
					// selected. Type 0 needs the same element as the first card. Type 1 also needs
					// every card between the first card and this one to share that element. Type 2
					// allows no further cards. Type 3 allows any card.
					switch(ResidentParam.m_OptionBattlePlayType)
					{
						case 0:
							
							// 同じ属性カードしかタッチできない
							if(m_BattleHandCardParam[m_BattleHandCurrent[0]].m_CardElement != m_BattleHandCardParam[i].m_CardElement){
								bTouchCardSelect = false;
							}
							break;
						case 1:
							
							// 同じ属性カードしかタッチできない
							if(m_BattleHandCardParam[m_BattleHandCurrent[0]].m_CardElement != m_BattleHandCardParam[i].m_CardElement){
								bTouchCardSelect = false;
							}
							// タッチを続ける場合、連続で触れているカードのみ指定可
							if(m_BattleHandCurrent[0] < i){
								// Type 1 example: the first card is at 0 and the touch is at 3.
								// Cards 0 through 3 must all match the first card's element, so
								// one different card in between rejects the touch.
								for(int j = m_BattleHandCurrent[0]; j <= i; j++){
									// 属性違いが続いたら判定無効
									if(m_BattleHandCardParam[m_BattleHandCurrent[0]].m_CardElement != m_BattleHandCardParam[j].m_CardElement){
										bTouchCardSelect = false;
									}
								}
							}else if(m_BattleHandCurrent[0] > i){
								for(int j = i; j <= m_BattleHandCurrent[0]; j++){
									// 属性違いが続いたら判定無効
									if(m_BattleHandCardParam[m_BattleHandCurrent[0]].m_CardElement != m_BattleHandCardParam[j].m_CardElement){
										bTouchCardSelect = false;
									}
								}

							}
							break;
						case 2:
				
							// タッチ続行判定不可
							bTouchCardSelect = false;
							break;
						case 3:
					
							// 何でもかんでもアリ
							break;
					}
				}
				
				// タッチ続行判定
				if(bTouchCardSelect == false){
					continue;
				}
				
				// 前回タッチしたカードでないこともチェック
				int num = m_BattleHandCurrent.Length;
				// The card is added to the first free selection slot, unless it is already
				// selected earlier in the array; in that case the loop stops without adding it.
				for(int j = 0; j < num; j++)
				{
					if(m_BattleHandCurrent[j] == i){
						break;
					}
					if(m_BattleHandCurrent[j] != -1){
						continue;
					}
					// 登録
					m_BattleHandCurrent[j] = i;
					
					// チュートリアル用制限判定(カードセレクト)
					m_BattleHandCurrent[j] = InGameTutorialUtil.TutorialSelectHandCardCheck(m_BattleHandCurrent[j]);
					
					// カードセレクトプラスの音とエフェクト
					if(m_BattleHandCurrent[j] != -1){
						// 1枚目選択
						if(j == 0)
						{
							// The first card plays one sound. Each later card plays another sound
							// and spawns an effect at the first selected card's position.
							SoundUtil.PlaySE(SEID.SE_BATLE_COST_PLUS_1);
						
						}else{
						// 2枚目はえふぇくとあり
							SoundUtil.PlaySE(SEID.SE_BATLE_COST_PLUS_2);
						
							if(m_BattleHandCardArray[m_BattleHandCurrent[0]] != null)
							{
								Vector3 pos = m_BattleHandCardArray[m_BattleHandCurrent[0]].m_cTrans.position;
								Singleton<EffectManager>.Instance.CreateEffect2D(ref pos, 
									Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjBattleCostPlus,
									Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot,
									Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
							}
						}
					}
	
					break;
				}
			
				// At most one hand collider is handled per frame.
				break;
			}
		}

		// フィールド判定処理
		m_BattleFieldTouch = GetFieldSelect();

		// The field highlight follows the field under the finger. It is drawn at that field's
		// parent position, pushed 50 units along z and scaled to 1.1; the index is range-checked
		// against the position table.
		if(m_BattleCollideFieldSelect)
		{
			// セレクトしてるか
			if(m_BattleFieldTouch != -1)
			{
				m_BattleSpriteFieldSelect.enabled = true;
				if((m_BattleFieldTouch >= 0) && (m_BattleFieldTouch < m_avBattleFieldParentPos.Length))
				{
					Vector3 v3pos = m_avBattleFieldParentPos[m_BattleFieldTouch];
					Vector3 v3scale = new Vector3(1.1f, 1.1f, 1f);
					v3pos.z += 50f;
					m_BattleCollideFieldSelect.transform.localPosition = v3pos;
					m_BattleCollideFieldSelect.transform.localScale = v3scale;
				}
				
			}else{
				m_BattleSpriteFieldSelect.enabled = false;
			}	 
		}

		// Skill icons are refreshed for one field per frame in turn, 0 to 4; the index was reset
		// to 0 at step start.
		Singleton<DrawSkillIconManager>.Instance.UpdateSkillIcon(m_nSkillIconCheckField);
		m_nSkillIconCheckField = (m_nSkillIconCheckField+1) % 5;

		//---- キャプション処理
		if(m_InputCountDownStart == false)
		{
			// Caption handling applies only before the countdown starts. Caption request 8 is
			// raised when a selection exists while the caption is visible and not already sliding
			// out. It is also raised when nothing is selected and nothing has been put while the
			// caption is hidden and not already sliding in.
			GameObject captionSelect = GetCaption(ECAPTION.ePLAYERPHASE);
			bool windowActive =  UnityUtil.ChkObjectEnabled(captionSelect);
			Animation animation	= captionSelect.animation;
			// キャプション関連
			if(m_BattleHandCurrent[0] != -1){
				// 選択中はキャプションアウト
				// カード投入開始までキャプション表示をしない。
				if(windowActive && animation.IsPlaying("TitleSlide_00_out") == false){
					// カレントあり
					m_RequestCaption = 8;
				}
			}else{
				// 未選択時はキャプションイン
				if(m_bPutSuccess == false)
				{
					if(windowActive == false && animation.IsPlaying("TitleSlide_00_in") == false){
						// 非アクティブ
						m_RequestCaption = 8;					
	
					}
				}
			}
		}

		// Same return as the blocked path above, so the input step repeats on the next frame.
		return EBATTLE_STEP.eBATTLE_STEP_MAX;
	}

	//==============================================================================
	// <<バトルステップ>>スキル整列
	//------------------------------------------------------------------------------
	// param :なし
	//------------------------------------------------------------------------------
	// return:次バトルステップ
	//==============================================================================
	private EBATTLE_STEP StepFuncGameSkillSort()
	{
		// ステップ始動時
		if(m_BattleStepTriger == true)
		{
			// 戦闘開始前に確定値を確保
			SetAttackFix();
				
			// Five extra slots follow the fixed requests so link skills can be placed after them.
			// For example, 3 requests give 8-slot arrays, and 0 requests give empty arrays.
			int skillArraySimbol = 0;
			if(m_AttackFixReqInputNum > 0)
			{
				// サーチ用のワークを増やす
				skillArraySimbol = 5;
			}
						
			BattleSkillActivity[] skillBuff = new BattleSkillActivity[m_AttackFixReqInputNum + skillArraySimbol];	
			int[] skillCutinIDBuff = new int[m_AttackFixReqInputNum + skillArraySimbol];
			bool[] skillEndBuff = new bool[m_AttackFixReqInputNum + skillArraySimbol];
			
			// バフ属性効果		
			int element = 0;
			uint	uSkillID;	
			MasterDataSkillActive		skillActive		= null;	 	// スキルマスタ
			BattleSkillActivity skillActivity = null;
			int iRandMin;
			uint uRand0, uRand1;
			for(int i = 0; i < m_AttackFixReqInputNum; i++)
			{
				// スキル効果の温室作成
				// バトル配列取得
				uSkillID = m_AttackFixReq[i].m_SkillParamSkillID;		
				InGameUtil.GetMasterDataSkillActiveChached(uSkillID,out skillActive);
				// A request with no master data leaves its slot null.
				if(skillActive == null)
				{
					continue;
				}
				
				skillActivity = new BattleSkillActivity();
				if(skillActivity != null)
				{
					skillActivity.m_SkillParamOwnerNum 	= m_AttackFixReq[i].m_SkillParamCharaNum;
					skillActivity.m_SkillParamFieldID 	= m_AttackFixReq[i].m_SkillParamFieldNum;
					skillActivity.m_SkillParamSkillID	= m_AttackFixReq[i].m_SkillParamSkillID;
					
					skillActivity.m_Effect				= skillActive.effect;
					skillActivity.m_Element				= skillActive.skill_element;
					skillActivity.m_Type				= skillActive.skill_type;
					
					skillActivity.m_SkillType			= ESKILLTYPE.eACTIVE;
					// Every fixed request is built as an active skill with these fixed combo and
					// category values and no target.
					skillActivity.m_skill_chk_atk_combo = 2;
					skillActivity.m_Category			= 0;
					skillActivity.m_SkillParamTarget	= null;
					
					// スキルパワーを出すか出さないかはテーブルの値依存。
					if(skillActive.skill_active == 2 ) 
					{				
						// When skill_active is 2, the power is randomised between skill_value and
						// skill_value plus skill_value_rand, with the lower end clamped at 0.
						// Value 100 with rand -20 calls GetRand(80, 101); with rand +30 it calls
						// GetRand(100, 131). The rolled power is also written into the effect.
						if(skillActive.skill_value_rand != 0)
						{
							// ランダム値適用
							iRandMin = (skillActive.skill_value + skillActive.skill_value_rand);
							if(iRandMin < 0)
							{
								iRandMin = 0;
							}

							// 最小値最大値補正
							if(iRandMin > skillActive.skill_value)
							{
								uRand0 = (uint)skillActive.skill_value;
								uRand1 = (uint)iRandMin;
							}else{
								uRand0 = (uint)iRandMin;
								uRand1 = (uint)skillActive.skill_value;
							}
							
							skillActivity.m_skill_power 		= (int)RandManager.GetRand(uRand0, uRand1 + 1);
						
							InGameUtil.SetSkillEffectToValue(ref skillActivity.m_Effect, skillActivity.m_Type, skillActivity.m_skill_power);
						}else{
							// そのままの値を適用
							skillActivity.m_skill_power 		= skillActive.skill_value;
						}
						
						// 操作用パラメータ適用
						// 0が通常パワー値
						skillActivity.m_Param[0]			= skillActive.skill_value;
						// 1がランダム値
						skillActivity.m_Param[1]			= skillActive.skill_value_rand;
					}
					
					// Critical when the odds exceed the roll, so odds of 25 give a critical for
					// rolls 0 to 24.
					uint rand = RandManager.GetRand(0, 100);
					if(skillActive.skill_critical_odds > rand){
						skillActivity.m_bCritical = true;
					}else{
						skillActivity.m_bCritical = false;
					}
					
					// バトルに記録
					skillBuff[i] = skillActivity;
				}else{
					// バトルに記録
					skillBuff[i] = null;
				}

				element = skillActive.skill_element;
				// Only elements 1 to 7 set a flag in m_ActiveSkillElement; 0 and other values are
				// ignored.
				if(element > 0 && element < 8)
				{
					m_ActiveSkillElement[element] = true;
				}
			}
			
			//----------------------------
			// スキルリクエスト設定
			//----------------------------

			m_SkillRequestActive.m_SkillActivityArray	= skillBuff;
			// リンクスキル判定
			m_SkillLink.ActivityLinkSkill();
			if(m_SkillLink.linkReqInputNum > 0){
				BattleSkillActivity[] linkSkillArray = m_SkillLink.skillRequestLink.m_SkillActivityArray;
				for(int i = 0; i < linkSkillArray.Length; i++){
					// Link skills fill the extra slots after the fixed requests by position and
					// never overwrite an occupied slot.
					if(skillBuff[m_AttackFixReqInputNum + i] != null || linkSkillArray[i] == null){
						continue;
					}
					skillBuff[m_AttackFixReqInputNum + i] = linkSkillArray[i];
				}
			}
			
			// スキル発動順に要素を整理
			SkillActivitySort(skillBuff);
			
			// 配列に格納したスキル情報をリクエストに登録
			m_SkillRequestActive.m_SkillActivityArray	= skillBuff;
			// The cut-in and end arrays keep their default values (0 and false) and have the same
			// length as the activity array.
			m_SkillRequestActive.m_SkillCutinIDArray	= skillCutinIDBuff;
			m_SkillRequestActive.m_SkillEndArray		= skillEndBuff;
		}
		
		InGameTutorialUtil.TutorialChkSkillActivate();
		
		// スキルが有る場合
		if(m_SkillRequestActive.m_SkillActivityArray != null && m_SkillRequestActive.m_SkillActivityArray.Length > 0)
		{
			// スキル発動準備成功フラグ
			m_ActiveSkillSuccess	= true;
		}
		
		// ブーストスキルが有る場合
		m_SkillBoost.ActivityBoostSkill();
		
		// This step always advances after one frame; the boost skill update also runs every call.
		return m_BattleStepArray[(int)m_BattleStep + 1];
	}

	// スキル発動順番をソート
	private void SkillActivitySort(BattleSkillActivity[] array)
	{
		// Forwards to the overload with the enemy list, the enemy count, the fixed request count
		// and the boost field flags, which are passed by ref.
		SkillActivitySort(array, m_EnemyParam, m_EnemyTotalNum, m_AttackFixReqInputNum, ref m_abBoostField);
	}
}
