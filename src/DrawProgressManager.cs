/*
 * Drives the in-game progress banners each frame: the key-acquired message, the skill-unusable
 * notice and the next-floor and boss door prompts. Update first hides the door prompts during
 * setup and clear steps, and returns early for setup steps. It then starts the key banner if the
 * key-displayed flag is unset and sets that flag. It starts the skill notice once when the party
 * has no SP or no usable setup, and shows a door prompt when a key is held and the player stands
 * on cell (2, 0) outside battle. Each banner advances through a small step machine, and the skill
 * notice waits while the key banner is active. Finally it restarts a key tutorial group for
 * certain quest mission IDs.
 */
using UnityEngine;

/// <summary>
/// プログレスメッセージ管理クラス
/// </summary>
public class DrawProgressManager : Singleton<DrawProgressManager>
{
	/// <summary>
	/// Key banner stages; UIGetKeyAnimation moves IN to OUT to END and back to INIT, and INIT means
	/// idle.
	/// </summary>
	private enum GETKEY_STEP
	{
		STEP_INIT = 0,
		STEP_IN,		// 出現
		STEP_OUT,		// 退場
		STEP_END,
	};
	/// <summary>
	/// Skill notice stages; UISPLimitAnimation moves IN straight to END, and its default case then
	/// returns to INIT.
	/// </summary>
	private enum SPLIMIT_STEP
	{
		STEP_INIT = 0,
		STEP_IN,		// 出現
		STEP_IDLE,		// 表示
		STEP_OUT,		// 退場
		STEP_END,
	};
	private const string ANIM_SPLIMIT_MOTION_IN = "progressSPLimitIn";
	private const string ANIM_SPLIMIT_MOTION_IDLE = "progressSPLimitIdl";
	private const string ANIM_SPLIMIT_MOTION_OUT = "progressSPLimitOut";
	private const string ANIM_GETKEY_MOTION_IN = "ProgressGetKeyIn";
	private const string ANIM_GETKEY_MOTION_OUT = "ProgressGetKeyOut";

	private GameObject m_ProgressGetKey = null;
	private GameObject m_ProgressDoorBoss = null;
	private GameObject m_ProgressDoorNext = null;
	private GameObject m_ProgressSPLimit = null;
	/// <summary>
	/// Held as ints of the step enums, so the switches compare against casts.
	/// </summary>
	private int m_GetKeyStep = 0;
	private int m_SPLimitStep = 0;
	/// <summary>
	/// Result of the last SP check; false starts the skill notice.
	/// </summary>
	private bool m_SPCheckPrev = true;

	/// <summary>
	/// Finds the two banners under the progress group and takes the door prompts from the scene
	/// reference, then hides all four and resets both step machines.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		// UIインスタンスの参照取得＆初期化
		m_ProgressGetKey = UnityUtil.GetChildNode(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupProgress, "ProgressGetKey");
		m_ProgressSPLimit = UnityUtil.GetChildNode(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupProgress, "ProgressSPLimit");

		if ( Singleton<SceneObjReferGameMain>.Instance != null )
		{
			m_ProgressDoorNext = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceDoorNext;
			m_ProgressDoorBoss = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceDoorBoss;
		}

		UnityUtil.SetObjectEnabledOnce(m_ProgressGetKey, false);		// 鍵ゲットのUI表示
		UnityUtil.SetObjectEnabledOnce(m_ProgressSPLimit, false);		// 制約UIの表示
		UnityUtil.SetObjectEnabledOnce(m_ProgressDoorBoss, false);		// ボス扉UIの表示
		UnityUtil.SetObjectEnabledOnce(m_ProgressDoorNext, false);		// 次階扉UIの表示
		m_GetKeyStep = (int)GETKEY_STEP.STEP_INIT;
		m_SPLimitStep = (int)SPLIMIT_STEP.STEP_INIT;
	}

	private void Update()
	{
		if (Singleton<InGameManager>.Instance == null)
		{
			return;
		}

		switch (Singleton<InGameManager>.Instance.m_InGameStep)
		{
		// Setup steps hide the door prompts and end the frame, so no banner advances then; clear
		// steps hide them too but fall through to the banner logic.
		case EINGAME_STEP.eINGAME_STEP_READY:						// ゲーム準備
		case EINGAME_STEP.eINGAME_STEP_READY_CREATE_PARTY:		// ゲーム準備パーティ生成
		case EINGAME_STEP.eINGAME_STEP_READY_CREATE_BATTLE:		// ゲーム準備バトルオブジェ
		case EINGAME_STEP.eINGAME_STEP_INIT:						// ゲーム初期化
		case EINGAME_STEP.eINGAME_STEP_INIT_FLOOR_SWITCH:		// フロアを切り替え
		case EINGAME_STEP.eINGAME_STEP_INIT_FLOOR_CREATE:		// フロア生成
		case EINGAME_STEP.eINGAME_STEP_INIT_PARTY_REVISE:		// パーティ補正
		case EINGAME_STEP.eINGAME_STEP_INIT_FIRSTPOS:			// 初期ポジション設置
		case EINGAME_STEP.eINGAME_STEP_INIT_PLAYER_APPEAR:		// プレイヤー出現
		case EINGAME_STEP.eINGAME_STEP_INIT_GAMESTART:			// ゲーム開始
		case EINGAME_STEP.eINGAME_STEP_INIT_GAMESTART_WAIT:		// ゲーム開始待ち
		case EINGAME_STEP.eINGAME_STEP_GAME_LEADERSKILL:		// リーダースキル呪文事前演出
		case EINGAME_STEP.eINGAME_STEP_GAME_LEADERSKILL_WAIT:	// リーダースキル呪文事前演出WAIT
		case EINGAME_STEP.eINGAME_STEP_INIT_MOVEON:				// 画面端移動
		case EINGAME_STEP.eINGAME_STEP_INIT_MOVEON_WAIT:		// 画面端移動WAIT
			UnityUtil.SetObjectEnabled( m_ProgressDoorNext, false );
			UnityUtil.SetObjectEnabled( m_ProgressDoorBoss, false );
			return;
		case EINGAME_STEP.eINGAME_STEP_CLEAR_BOSS_BATTLE:		// ゲームクリアボスバトル
		case EINGAME_STEP.eINGAME_STEP_CLEAR_STAGE:
		case EINGAME_STEP.eINGAME_STEP_CLEAR_AREA:
		case EINGAME_STEP.eINGAME_STEP_CLEAR_ANSWER:
		case EINGAME_STEP.eINGAME_STEP_CLEAR_ANSWER_DONE:
		case EINGAME_STEP.eINGAME_STEP_CLEAR_RESTART_WAIT:
		case EINGAME_STEP.eINGAME_STEP_CLEAR_RESTART_WAIT_DONE:
		case EINGAME_STEP.eINGAME_STEP_CLEAR_NEXT_WAIT:
			UnityUtil.SetObjectEnabled( m_ProgressDoorNext, false );
			UnityUtil.SetObjectEnabled( m_ProgressDoorBoss, false );
			break;
		default:
			break;
		}

		//----------------------------------------
		// カギ取得制御
		//----------------------------------------
		bool is_animation = false;
		// The key banner starts only when a key is both acquired and marked used and has not been
		// shown yet. During battle it is marked shown without playing, and after a dungeon clear
		// it is marked shown silently too.
		if (Singleton<InGameManager>.Instance.m_AcquireKey && Singleton<InGameManager>.Instance.m_AcquireKeyUsed)
		{
			//-------------------------------------
			// バトル中は先に表示済みにする。
			//-------------------------------------
			if (Singleton<BattleManager>.Instance.m_BattleActive)
			{
				Singleton<InGameManager>.Instance.m_AcquireKeyDisplayed = true;
			}

			if (Singleton<InGameManager>.Instance.m_AcquireKeyDisplayed == false)
			{

				//-------------------------------------
				// ダンジョンクリアしていない場合に表示
				//-------------------------------------
				if (!Singleton<InGameManager>.Instance.m_InGameClear)
				{
					UnityUtil.SetObjectEnabledOnce(m_ProgressGetKey, true);
					m_GetKeyStep = (int)GETKEY_STEP.STEP_IN;
				}
				Singleton<InGameManager>.Instance.m_AcquireKeyDisplayed = true;
			}
		}

		UIGetKeyAnimation();
		// Any key banner stage other than INIT blocks the skill notice this frame, so the two
		// never start together.
		is_animation = m_GetKeyStep == (int)GETKEY_STEP.STEP_INIT ? false : true;

		//----------------------------------------
		// スキル使用不可制御
		//----------------------------------------
		if (Singleton<InGameManager>.Instance.m_PlayerParty != null && !Singleton<InGameManager>.Instance.m_InGameSPLimitDisplayed && !is_animation)
		{
			// Checked only until the notice has been shown once. Example: SP max 10, SP 0 and
			// setup OK gives false and starts the notice, as does SP max 0; SP 5 of 10 gives true
			// and no notice.
			bool is_sp = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalSP > 0;
			bool is_sp_max = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalSPMax > 0;
			bool is_party_ok = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartySetupOK;
			if (!is_sp_max || !is_party_ok)
			{
				m_SPCheckPrev = false;
			}
			else if (!is_sp)
			{
				if (!is_sp)
				{
					m_SPCheckPrev = false;
				}
			}
			else
			{
				m_SPCheckPrev = true;
			}

			if (!m_SPCheckPrev)
			{
				m_SPLimitStep = (int)SPLIMIT_STEP.STEP_IN;
				Singleton<InGameManager>.Instance.m_InGameSPLimitDisplayed = true;
			}
		}

		UISPLimitAnimation();

		//-------------------------------------
		// 扉の位置に来た場合
		//-------------------------------------
		bool hit_door = false;
		// Cell (2, 0) is the door cell; the tutorial check below tests the same coordinates.
		if (Singleton<InGameManager>.Instance.m_AcquireKey
		&&  Singleton<InGameManager>.Instance.m_PlayerCellX == 2
		&&  Singleton<InGameManager>.Instance.m_PlayerCellZ == 0)
		{
			hit_door = true;
		}
		if (Singleton<BattleManager>.Instance != null && Singleton<BattleManager>.Instance.m_BattleActive)
		{
			hit_door = false;
		}

		if (hit_door)
		{
			// On a field-boss floor the boss prompt shows only while that floor's boss is alive;
			// once it is dead neither prompt is changed here and both keep their previous state.
			if(Singleton<InGameManager>.Instance.m_FieldBossFloor)//Boss階層だった場合
			{
				int FieldBossFloorNum = Singleton<InGameManager>.Instance.m_QuestFloor;
				bool isBossDead = Singleton<FieldManager>.Instance.GetFieldBossKilled(FieldBossFloorNum);
				if(isBossDead == false)
				{
					UnityUtil.SetObjectEnabled(m_ProgressDoorNext, false);
					UnityUtil.SetObjectEnabled(m_ProgressDoorBoss, true);
				}
			}
			else
			{
				UnityUtil.SetObjectEnabled(m_ProgressDoorNext, true);
				UnityUtil.SetObjectEnabled(m_ProgressDoorBoss, false);
			}
		} 
		else
		{
			UnityUtil.SetObjectEnabled(m_ProgressDoorNext, false);
			UnityUtil.SetObjectEnabled(m_ProgressDoorBoss, false);
		}
		//-------------------------------------

		// フィールドクエストから呼ばれているか
		uint is_field_quest_id = 0;
		// The mission ID stays 0 when no scene parameters were passed, so the tutorial branch
		// below does nothing then.
		if (Singleton<SceneGoesParam>.Instance != null && Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null)
		{
			is_field_quest_id = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID;
		}


		// 鍵チュートリアル対応
		if( m_GetKeyStep == (int)GETKEY_STEP.STEP_INIT && Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish() )
		{
			// Runs only while the key banner is idle and the tutorial is unfinished. Standing on
			// the door cell during the start step of group KEY_00 ends that step and reboots the
			// group. Leaving the cell after group KEY finished, with KEY_00 neither active nor
			// finished, activates KEY_00 and starts its step.
			if( Singleton<InGameManager>.Instance.m_AcquireKey )
			{
				if (is_field_quest_id == 1 || is_field_quest_id == 3 || is_field_quest_id == 5)
				{
					if (Singleton<InGameManager>.Instance.m_PlayerCellX == 2 && Singleton<InGameManager>.Instance.m_PlayerCellZ == 0 )
					{
						if ( Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_1011_START
						&&	 Singleton<TutorialManager>.Instance.TutorialChkGroupActive( TUTORIAL_GROUP.GROUP_INGAME_KEY_00 )
						&&	!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish( TUTORIAL_GROUP.GROUP_INGAME_KEY_00 ) )
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
							Singleton<TutorialManager>.Instance.TutorialGroupReboot( TUTORIAL_GROUP.GROUP_INGAME_KEY_00 );
						}
					}
					else if( Singleton<InGameManager>.Instance.m_PlayerCellX != 2 || Singleton<InGameManager>.Instance.m_PlayerCellZ != 0)
					{
						// 扉の位置から離れた
						if( Singleton<TutorialManager>.Instance.TutorialChkGroupFinish( TUTORIAL_GROUP.GROUP_INGAME_KEY )
						&&	Singleton<TutorialManager>.Instance.TutorialChkGroupActive( TUTORIAL_GROUP.GROUP_INGAME_KEY_00 ) == false
						&&	Singleton<TutorialManager>.Instance.TutorialChkGroupFinish( TUTORIAL_GROUP.GROUP_INGAME_KEY_00 ) == false  )
						{
							Singleton<TutorialManager>.Instance.TutorialGroupActive( TUTORIAL_GROUP.GROUP_INGAME_KEY_00 );
							Singleton<TutorialManager>.Instance.TutorialStepStart( TUTORIAL_STEP.STEP_NEW_1011_START );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// UIの鍵ゲットアニメーション制御
	/// </summary>
	private void UIGetKeyAnimation()
	{
		// Advances at most one stage per call: IN plays the in clip, OUT waits for it to end and
		// plays the out clip, END waits again, then hides the banner and returns to idle. A
		// missing banner or animation leaves the step unchanged.
		if (m_ProgressGetKey == null)
		{
			return;
		}
		if (m_ProgressGetKey.animation == null)
		{
			return;
		}
		switch (m_GetKeyStep)
		{
		case (int)GETKEY_STEP.STEP_IN:				// 出現
			m_ProgressGetKey.animation.Play(ANIM_GETKEY_MOTION_IN);
			m_GetKeyStep = (int)GETKEY_STEP.STEP_OUT;
			break;

		case (int)GETKEY_STEP.STEP_OUT:				// 退場
			if (m_ProgressGetKey.animation.isPlaying)
			{
				break;
			}
			m_ProgressGetKey.animation.Play(ANIM_GETKEY_MOTION_OUT);
			m_GetKeyStep = (int)GETKEY_STEP.STEP_END;
			break;

		case (int)GETKEY_STEP.STEP_END:				// 終了
			if (m_ProgressGetKey.animation.isPlaying)
			{
				break;
			}
			UnityUtil.SetObjectEnabledOnce(m_ProgressGetKey, false);
			m_GetKeyStep = (int)GETKEY_STEP.STEP_INIT;
			break;
		}
	}

	/// <summary>
	/// UIのスキル使用不可アニメーション制御
	/// </summary>
	private void UISPLimitAnimation()
	{
		// With no banner or animation the step stays where it is, so a requested notice is never
		// shown or cleared.
		if (m_ProgressSPLimit == null)
		{
			return;
		}

		if (m_ProgressSPLimit.animation == null)
		{
			return;
		}

		// While any clip plays nothing advances, so after IN the step sits at END until the in
		// clip finishes; the default case then hides the notice and returns to INIT.
		if(m_ProgressSPLimit.animation.isPlaying)
		{
			return;
		}
		switch (m_SPLimitStep)
		{
			case (int)SPLIMIT_STEP.STEP_INIT:	// 初期


				break;
			case (int)SPLIMIT_STEP.STEP_IN:		// 出現
				UnityUtil.SetObjectEnabled( m_ProgressSPLimit, true );
				m_ProgressSPLimit.animation.Play(ANIM_SPLIMIT_MOTION_IN);
				m_SPLimitStep = (int)SPLIMIT_STEP.STEP_END;
				break;

			default:
				UnityUtil.SetObjectEnabled( m_ProgressSPLimit, false );
				m_SPLimitStep = (int)SPLIMIT_STEP.STEP_INIT;
				break;
		}
	}
}
