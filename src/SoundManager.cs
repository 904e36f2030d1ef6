/*
 * Plays short sound effects and character voice lines through several Unity AudioSources, using
 * two clip tables: one keyed by SEID, filled once in Start from Resources, and one keyed by audio
 * master fix_id, filled asynchronously from an asset bundle after LoadAudioResource(group_id,
 * pack_name) is called. PlaySE looks up the SEID table and sends three IDs to dedicated sources.
 * For many voice-style IDs it first swaps in a random clip from arrays on the
 * SceneObjReferGameMain singleton, then plays on the default source. PlayVoice resolves a fix_id
 * through the loaded master list and either plays that record's clip or picks one of up to six
 * alternative ids and recurses. Update polls saved options every frame to gate SE and mute voice,
 * OnDestroy unloads both tables, and voice clips are only found once the loading coroutine has
 * finished, which isLoeded reports.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サウンド管理. 
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	/// <summary>
	/// AudioSrcLeaderSkill. 
	/// </summary>
	[SerializeField]
	private AudioSource m_AudioSrcLeaderSkill;

	/// <summary>
	/// AudioSrcEnemyDead. 
	/// </summary>
	[SerializeField]
	private AudioSource m_AudioSrcEnemyDead;

	/// <summary>
	/// AudioSrcSkillExec. 
	/// </summary>
	[SerializeField]
	private AudioSource m_AudioSrcSkillExec;

	/// <summary>
	/// AudioSrcDefault. 
	/// </summary>
	[SerializeField]
	private AudioSource m_AudioSrcDefault;

	/// <summary>
	/// AudioSrcVoice. 
	/// </summary>
	[SerializeField]
	private AudioSource m_AudioSrcVoice;

	/// <summary>
	/// SE_ON/OFF. 
	/// </summary>
	private bool m_SEEnable = false;

	/// <summary>
	/// VOICE_ON/OFF. 
	/// </summary>
	private bool m_VoiceEnable = true;

	/// <summary>
	/// AssetBundle読み込み情報. 
	/// </summary>
	private AssetBundleResource[] m_AssetResourceArray = null;

	/// <summary>
	/// ロード完了. 
	/// </summary>
	private bool m_AssetResourceLoaded = false;

	/// <summary>
	/// ロードリクエスト. 
	/// </summary>
	private bool m_AssetResourceLoadReq = false;

	/// <summary>
	/// VOICE選択ワーク. 
	/// </summary>
	private TemplateList<uint> m_WorkSelectVoice = new TemplateList<uint>();

	/// <summary>
	/// AudioDataリスト. 
	/// </summary>
	private TemplateList<MasterDataAudioData> m_AudioDataList = new TemplateList<MasterDataAudioData>();

	/// <summary>
	/// AudioClipテーブル. 
	/// </summary>
	private System.Collections.Generic.IDictionary<uint, AudioClip> m_AudioClipTable = new System.Collections.Generic.Dictionary<uint, AudioClip>();

	/// <summary>
	/// AudioClipテーブル. 
	/// </summary>
	private System.Collections.Generic.IDictionary<SEID, AudioClip> m_AudioClipSystemTable = new System.Collections.Generic.Dictionary<SEID, AudioClip>();

	/// <summary>
	/// Gets the is loeded.
	/// </summary>
	/// <value>The is loeded.</value>
	public bool isLoeded
	{
		// Reports m_AssetResourceLoaded, which is true from Awake until LoadAudioResource starts a
		// non-empty load, and true again once the loading coroutine has copied its results into
		// the fix_id table.
		get { return m_AssetResourceLoaded; }
		private set {}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// Starts with no request array, the loaded flag already true and no pending request, so
		// callers polling isLoeded do not wait when no voice pack has been requested yet, and the
		// first LoadAudioResource call is accepted.
		m_AssetResourceArray = null;
		m_AssetResourceLoaded = true;
		m_AssetResourceLoadReq = false;
	}

	/// <summary>
	/// Start
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		// Each Resources.Load result is cast with 'as', so a missing asset or one that is not an
		// AudioClip is stored as a null value rather than throwing, and the key still passes
		// PlaySE's TryGetValue. Every SEID may be added only once, because Dictionary.Add throws
		// on a repeated key, which would abort the rest of Start.
		m_AudioClipSystemTable.Add(SEID.SE_STARGE_START, Resources.Load("CardDM/Sound/SE/seb10_start") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_STARGE_CLEAR, Resources.Load("CardDM/Sound/SE/E17_quest_clear") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_STAGE_CLEAR_UI, Resources.Load("CardDM/Sound/SE/E18_quest_clear") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_STARGE_GAMEOVER, Resources.Load("CardDM/Sound/SE/F43_gameover") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_WINDOW_OPEN, Resources.Load("CardDM/Sound/SE/F01_enemy_window") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_WINDOW_CLOSE, Resources.Load("CardDM/Sound/SE/seb07_windowclose") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COST_PUT, Resources.Load("CardDM/Sound/SE/seb02_ecardput") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_SKILL_EXEC, Resources.Load("CardDM/Sound/SE/hatudou") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_SKILL_REPLACE, Resources.Load("CardDM/Sound/SE/seiritu") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_ATTACK_EN_NORMAL, Resources.Load("CardDM/Sound/SE/seb04_en_attack") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_ATTACK_PC_NORMAL, Resources.Load("CardDM/Sound/SE/seb05_pc_attack") as AudioClip);
		
		// The countdown clips loaded here are only fallbacks: PlaySE replaces each with a random
		// clip from the matching m_SECount array on SceneObjReferGameMain whenever that array has
		// elements.
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_1, Resources.Load("CardDM/Sound/SE/voice_a_count_1") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_2, Resources.Load("CardDM/Sound/SE/voice_a_count_2") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_3, Resources.Load("CardDM/Sound/SE/voice_a_count_3") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_4, Resources.Load("CardDM/Sound/SE/voice_a_count_4") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_5, Resources.Load("CardDM/Sound/SE/voice_a_count_5") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_6, Resources.Load("CardDM/Sound/SE/voice_a_count_6") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_7, Resources.Load("CardDM/Sound/SE/voice_a_count_7") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_8, Resources.Load("CardDM/Sound/SE/voice_a_count_8") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COUNTDOWN_9, Resources.Load("CardDM/Sound/SE/voice_a_count_9") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COST_PLUS_1, Resources.Load("CardDM/Sound/SE/kyutyaku01") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COST_PLUS_2, Resources.Load("CardDM/Sound/SE/E06_nazoru") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_COST_IN, Resources.Load("CardDM/Sound/SE/F07_tefuda") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_SKILL_HANDS, Resources.Load("CardDM/Sound/SE/F55_hands") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_SKILL_CUTIN, Resources.Load("CardDM/Sound/SE/F32_cutin") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_SKILL_CAPTION, Resources.Load("CardDM/Sound/SE/F09_skill") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_BATLE_SKILL_LIMITBREAK_CUTIN, Resources.Load("CardDM/Sound/SE/F56_active_cutin") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATLE_SKILL_LIMITBREAK_IMPACT, Resources.Load("CardDM/Sound/SE/F57_active_impact") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_BATLE_ENEMY_TURN, Resources.Load("CardDM/Sound/SE/F58_enemy_next") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_BATLE_UI_CLOSE, Resources.Load("CardDM/Sound/SE/F06_enemy_window_close") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_INGAME_PANEL_SELECT, Resources.Load("CardDM/Sound/SE/se02_panelselect") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_PANEL_MEKURI, Resources.Load("CardDM/Sound/SE/E07_mekure") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_PANEL_MEKURI_NORMAL, Resources.Load("CardDM/Sound/SE/E07a_mekure_keika_normal") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_PANEL_MEKURI_SPECIAL, Resources.Load("CardDM/Sound/SE/E07b_mekure_keika_normalspecial") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_PANEL_SHOCK, Resources.Load("CardDM/Sound/SE/E08_bashin") as AudioClip);
		// SE_INGAME_PANEL_MEKURI_S loads the same path as SE_INGAME_PANEL_SHOCK; several later IDs
		// also share one path, for example A01_check for SE_MENU_OK, SE_MAINMENU_BLEND_SELECT and
		// SE_MM_A01_CHECK.
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_PANEL_MEKURI_S, Resources.Load("CardDM/Sound/SE/E08_bashin") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_ACTIVITY_KEY, Resources.Load("CardDM/Sound/SE/se06_keyget") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_ACTIVITY_ITEM, Resources.Load("CardDM/Sound/SE/se08_takarabako") as AudioClip);
		// TRAP and BOMB are registered with an explicit null clip, so they pass the lookup in
		// PlaySE but have no clip of their own to play.
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_ACTIVITY_TRAP, null);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_ACTIVITY_BOMB, null);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_ACTIVITY_PITFALL, Resources.Load("CardDM/Sound/SE/se11_pitfall") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_ACTIVITY_ENEMY, Resources.Load("CardDM/Sound/SE/E11_enemy_panel") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_ACTIVITY_TICKET, Resources.Load("CardDM/Sound/SE/E22_ticket_casino") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_DOOR_OPEN, Resources.Load("CardDM/Sound/SE/se07_opendoor") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_DOOR_BOSS_TATAKI, Resources.Load("CardDM/Sound/SE/seb08_doornock") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_DOOR_BOSS_OPEN, Resources.Load("CardDM/Sound/SE/seb09_dooropen") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_INGAME_PATH_PLUS, Resources.Load("CardDM/Sound/SE/kyutyaku02") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_QUEST_START_00, Resources.Load("CardDM/Sound/SE/E02a_ready_to") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_QUEST_START_01, Resources.Load("CardDM/Sound/SE/E02b_move_on") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_INGAME_QUEST_START_02, Resources.Load("CardDM/Sound/SE/E05_ui_kieru") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_MENU_OK, Resources.Load("CardDM/Sound/SE/A01_check") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MENU_OK2, Resources.Load("CardDM/Sound/SE/A02_check2") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MENU_NG, Resources.Load("CardDM/Sound/SE/seb04_en_attack") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MENU_RET, Resources.Load("CardDM/Sound/SE/A04_back") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_MAINMENU_BLEND_SELECT, Resources.Load("CardDM/Sound/SE/A01_check") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MAINMENU_BLEND_SELECT_NG, Resources.Load("CardDM/Sound/SE/seb04_en_attack") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MAINMENU_BLEND_EXEC, Resources.Load("CardDM/Sound/SE/A02_check2") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MAINMENU_BLEND_CLEAR, Resources.Load("CardDM/Sound/SE/A04_back") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ENEMYDEATH, Resources.Load("CardDM/Sound/SE/F41_enemy_kieru") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_SKILL_HEAL, Resources.Load("CardDM/Sound/SE/F33_kaifuku") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_TITLE_CALL_W, Resources.Load("CardDM/Sound/SE/voice_a_divinegate") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_TITLE_CALL_M, Resources.Load("CardDM/Sound/SE/se_title_m_d") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_SHUTTER_OPEN, Resources.Load("CardDM/Sound/SE/Z01_shutter_open") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SHUTTER_CLOSE, Resources.Load("CardDM/Sound/SE/Z02_shutter_close") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_TRAP_CANCEL, Resources.Load("CardDM/Sound/SE/G03_trap_cancel") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_TRAP_LUCK, Resources.Load("CardDM/Sound/SE/G13_trap_luck") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_TRAP_BAD, Resources.Load("CardDM/Sound/SE/G05_trap_bad") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ATTACK_FIRE, Resources.Load("CardDM/Sound/SE/F34_attack_fire") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ATTACK_WATER, Resources.Load("CardDM/Sound/SE/F35_attack_aqua") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ATTACK_WIND, Resources.Load("CardDM/Sound/SE/F36_attack_wind") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ATTACK_LIGHT, Resources.Load("CardDM/Sound/SE/F37_attack_light") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ATTACK_DARK, Resources.Load("CardDM/Sound/SE/F38_attack_dark") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ATTACK_NAUGHT, Resources.Load("CardDM/Sound/SE/F39_attack_none") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_BOSS_ALERT, Resources.Load("CardDM/Sound/SE/E14_boss_window") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_BOSS_APPEAR, Resources.Load("CardDM/Sound/SE/E15_boss_apper") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ATTACK_FIRST, Resources.Load("CardDM/Sound/SE/F04_firstattack") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_ATTACK_BACK, Resources.Load("CardDM/Sound/SE/F02_backattack") as AudioClip);
		
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_BUFF, Resources.Load("CardDM/Sound/SE/H08_buff_skill") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_BATTLE_DEBUFF, Resources.Load("CardDM/Sound/SE/H05_debuff_skill") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_INGAME_LEADERSKILL, Resources.Load("CardDM/Sound/SE/H02_power_up") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_00, Resources.Load("CardDM/Sound/SE/F22_skill_01") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_01, Resources.Load("CardDM/Sound/SE/F23_skill_02") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_02, Resources.Load("CardDM/Sound/SE/F24_skill_03") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_03, Resources.Load("CardDM/Sound/SE/F25_skill_04") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_04, Resources.Load("CardDM/Sound/SE/F26_skill_05") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_05, Resources.Load("CardDM/Sound/SE/F27_skill_06") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_06, Resources.Load("CardDM/Sound/SE/F28_skill_07") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_07, Resources.Load("CardDM/Sound/SE/F29_skill_08") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_08, Resources.Load("CardDM/Sound/SE/F30_skill_09") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_09, Resources.Load("CardDM/Sound/SE/F31_skill_10") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_SKILL_COMBO_FINISH_WORD, Resources.Load("CardDM/Sound/SE/F59_finish_word") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_CHESS_FALL, Resources.Load("CardDM/Sound/SE/X07_chessfall") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_CHESS_MOVE, Resources.Load("CardDM/Sound/SE/X08_chesswalk") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_DOOR_OPEN_NORMAL, Resources.Load("CardDM/Sound/SE/I01_door_normal") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_DOOR_OPEN_BOSS, Resources.Load("CardDM/Sound/SE/I02_door_boss") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_SPLIMITOVER, Resources.Load("CardDM/Sound/SE/E21_SPlimit") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_MM_A01_CHECK, Resources.Load("CardDM/Sound/SE/A01_check") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_A02_CHECK2, Resources.Load("CardDM/Sound/SE/A02_check2") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_A03_TAB, Resources.Load("CardDM/Sound/SE/A03_tab_change") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_A04_BACK, Resources.Load("CardDM/Sound/SE/A04_back") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_B01_EXP_GAUGE, Resources.Load("CardDM/Sound/SE/B01_exp_gage") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_B02_RANKUP, Resources.Load("CardDM/Sound/SE/B02_rank_lv_up") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_B04_RARE_START, Resources.Load("CardDM/Sound/SE/B04_rera_ui_start") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_B05_RARE_STAR_PUT, Resources.Load("CardDM/Sound/SE/B05_rera_ui_star") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_B06_RARE_END, Resources.Load("CardDM/Sound/SE/B06_rera_ui_end") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_MM_C01_SCRATCH_1_3, Resources.Load("CardDM/Sound/SE/C01_rera_1_3") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_C02_SCRATCH_4, Resources.Load("CardDM/Sound/SE/C02_rera_4") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_C03_SCRATCH_5_6, Resources.Load("CardDM/Sound/SE/C03_rera_5_6") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_C04_SCRATCH_RARE, Resources.Load("CardDM/Sound/SE/C04_rera_5_6_mekure") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.SE_MM_D01_FRIEND_UNIT, Resources.Load("CardDM/Sound/SE/D01_friend_unit") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_D02_MATERIAL_UNIT, Resources.Load("CardDM/Sound/SE/D02_material_unit") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_D04_LEVEL_UP, Resources.Load("CardDM/Sound/SE/D04_levelup") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_D09_EVOLVE_ROLL, Resources.Load("CardDM/Sound/SE/D09_evolve_roll") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_D10_EVOLVE_COMP, Resources.Load("CardDM/Sound/SE/D10_evolve_comp") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.SE_MM_D08_SALE, Resources.Load("CardDM/Sound/SE/D08_unit_sell") as AudioClip);

		// Like the countdowns, these quest voice entries act as defaults that PlaySE overrides
		// with a random scene-specific clip when the corresponding array on SceneObjReferGameMain
		// is non-empty; entries without a case in PlaySE, such as the MM voices, always play the
		// clip loaded here.
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_READYTO, Resources.Load("CardDM/Sound/SE/a_06") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_MOVEON, Resources.Load("CardDM/Sound/SE/a_07") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_BOSSAPPEAR, Resources.Load("CardDM/Sound/SE/a_08") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_QUESTCLEAR, Resources.Load("CardDM/Sound/SE/a_09") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_GAMEOVER, Resources.Load("CardDM/Sound/SE/a_10") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_GETKEY, Resources.Load("CardDM/Sound/SE/a_11") as AudioClip);
 		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_NICE, Resources.Load("CardDM/Sound/SE/voice_a_battle_nice") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_GREAT, Resources.Load("CardDM/Sound/SE/voice_a_battle_great") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_BEAUTY, Resources.Load("CardDM/Sound/SE/voice_a_battle_beauty") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_EXCELLENT, Resources.Load("CardDM/Sound/SE/voice_a_battle_excellent") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_FIRSTATTACK, Resources.Load("CardDM/Sound/SE/voice_a_battle_firstattack") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_BACKATTACK, Resources.Load("CardDM/Sound/SE/voice_a_battle_backattack") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_HANDCARD_SET, Resources.Load("CardDM/Sound/SE/voice_a_battle_handcard_set") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_STANDREADY, Resources.Load("CardDM/Sound/SE/voice_a_battle_standready") as AudioClip);


		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_QUEST_SPLIMIT, Resources.Load("CardDM/Sound/SE/voice_a_splimit") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_EVOLVE, Resources.Load("CardDM/Sound/SE/voice_a_mm_evolve") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_FOOT_FRIEND, Resources.Load("CardDM/Sound/SE/voice_a_mm_foot_friend") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_FOOT_OTHERS, Resources.Load("CardDM/Sound/SE/voice_a_mm_foot_others") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_FOOT_QUEST, Resources.Load("CardDM/Sound/SE/voice_a_mm_foot_quest") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_FOOT_SCRATCH, Resources.Load("CardDM/Sound/SE/voice_a_mm_foot_scratch") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_FOOT_SHOP, Resources.Load("CardDM/Sound/SE/voice_a_mm_foot_shop") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_FOOT_UNIT, Resources.Load("CardDM/Sound/SE/voice_a_mm_foot_unit") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_LEVELUP, Resources.Load("CardDM/Sound/SE/voice_a_mm_levelup") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_RANKUP, Resources.Load("CardDM/Sound/SE/voice_a_mm_rank_up") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_SKILLUP, Resources.Load("CardDM/Sound/SE/voice_a_mm_skillup") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_UNIT_GET, Resources.Load("CardDM/Sound/SE/voice_a_mm_unitget") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_UNIT_GET_1, Resources.Load("CardDM/Sound/SE/voice_a_mm_unitget_1") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_UNIT_GET_2, Resources.Load("CardDM/Sound/SE/voice_a_mm_unitget_2") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_UNIT_GET_3, Resources.Load("CardDM/Sound/SE/voice_a_mm_unitget_3") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_UNIT_GET_4, Resources.Load("CardDM/Sound/SE/voice_a_mm_unitget_4") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_UNIT_GET_5, Resources.Load("CardDM/Sound/SE/voice_a_mm_unitget_5") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_UNIT_GET_6, Resources.Load("CardDM/Sound/SE/voice_a_mm_unitget_6") as AudioClip);

		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_LINK_ON, Resources.Load("CardDM/Sound/SE/voice_a_mm_link_on") as AudioClip);
		m_AudioClipSystemTable.Add(SEID.VOICE_INGAME_MM_HOME, Resources.Load("CardDM/Sound/SE/voice_a_mm_home") as AudioClip);

		// Forces SE off after loading, so PlaySE stays silent until Update reads a saved SE option
		// of 1 and flips the flag; if the saved option is anything else, the flag never changes
		// and the component volume is left untouched.
		m_SEEnable = false;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Teardown runs inside a single try block, so an exception in an earlier step skips every
		// later step; the exception is only logged.
		try
		{
			if(m_AudioClipSystemTable != null)
			{
				// Walks SEID values by their integer value from SE_NONE up to, but not including,
				// 151 and probes the table for each, instead of enumerating the dictionary; keys
				// whose value is 151 or more are not visited.
				for(SEID i = SEID.SE_NONE; (int)i < 151; i += 1)
				{
					AudioClip AudioClip;
					bool result = m_AudioClipSystemTable.TryGetValue(i, out AudioClip);
					if(result == true)
					{
						// Each clip found is unloaded and its entry set to null before the whole
						// table reference is dropped below.
						Resources.UnloadAsset(AudioClip);
						m_AudioClipSystemTable[i] = null;
					}
				}

				// With the table null, a later PlaySE call throws inside its lookup; that
				// exception is caught there and logged as a null sound.
				m_AudioClipSystemTable = null;
			}

			if(m_AudioClipTable != null)
			{
				// The fix_id table is walked through m_AudioDataList rather than by its own keys,
				// so only clips whose master record is still in the list are unloaded; null list
				// slots are skipped.
				for(int i=0;i<m_AudioDataList.m_BufferSize;i++)
				{
					MasterDataAudioData MasterDataAudio = m_AudioDataList[i];

					if(MasterDataAudio == null){
						continue;
					}
					
					uint id = MasterDataAudio.fix_id;
					AudioClip AudioClip;

					bool result = m_AudioClipTable.TryGetValue(id, out AudioClip);
					if(result == true)
					{
						Resources.UnloadAsset(AudioClip);
						m_AudioClipTable[id] = null;
					}
				}
				
				// A null table makes any later PlayVoice call return at its first check without
				// playing.
				m_AudioClipTable = null;
			}

			if(m_AudioDataList != null)
			{
				for(int i=0;i<m_AudioDataList.m_BufferSize;i++)
				{
					// List slots are cleared one by one before Release, so no master record is
					// still referenced from the list afterwards.
					m_AudioDataList[i] = null;
				}
				m_AudioDataList.Release();
			}
		}
		catch(System.Exception ex)
		{
			// Only the message is logged; the remaining teardown steps after the failing one do
			// not run.
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	protected void Update()
	{
		// Options are read every frame, but only while the LocalSaveManager singleton exists;
		// without it, the current SE and voice flags and the source states stay as they are.
		if(Singleton<LocalSaveManager>.HasInstance == true)
		{
			LocalSaveOption saveopt = Singleton<LocalSaveManager>.Instance.LoadFuncOption();

			if(saveopt != null)
			{
				// SE is on only when m_OptionSE equals 1; for example, 0 or 2 both count as off.
				bool b = (saveopt.m_OptionSE == 1);
				
				// Volume is written only when the flag changes, so the per-frame poll does not
				// keep overwriting it.
				if(m_SEEnable != b)
				{
					m_SEEnable = b;
					
					if(m_SEEnable == false)
					{
						// this.audio is the AudioSource component on this GameObject; setting its
						// volume to 0 or 1 affects only that component, while PlaySE also refuses
						// to play anything at all while the flag is off.
						this.audio.volume = 0.0f;
					}
					else
					{
						this.audio.volume = 1.0f;
					}
				}

				// The voice option uses the opposite encoding: voice is on only when m_OptionVoice
				// equals 0.
				b = (saveopt.m_OptionVoice == 0);

				if(m_VoiceEnable != b)
				{
					m_VoiceEnable = b;

					if(m_VoiceEnable == false)
					{
						// Voice is muted rather than stopped, so a line already playing on
						// m_AudioSrcVoice keeps running silently and becomes audible again if
						// unmuted before it ends.
						m_AudioSrcVoice.mute = true;
					}
					else
					{
						m_AudioSrcVoice.mute = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// SE再生.
	/// </summary>
	public void PlaySE(SEID nSoundLabel)
	{
		// With SE off, nothing is played, including the voice-style SEIDs and the countdowns
		// handled in the switch below.
		if(m_SEEnable == false)
		{
			return;
		}

		try
		{
			AudioClip m_pAudioClip = null;

			// IDs absent from the table are ignored; an ID present with a null value passes this
			// check.
			bool result = m_AudioClipSystemTable.TryGetValue(nSoundLabel, out m_pAudioClip);

			if(result == false)
			{
				return;
			}

			// The three cases that return play on their own AudioSource; every case that breaks
			// only changes which clip the default source plays, and IDs without a case keep the
			// table clip.
			switch(nSoundLabel)
			{
				case SEID.SE_INGAME_LEADERSKILL:
					if(m_AudioSrcLeaderSkill != null)
					{
						// The clip is assigned only when the source has none, so the first clip
						// bound stays in place; a call made while the source is still playing is
						// dropped instead of restarting or overlapping the sound.
						if(m_AudioSrcLeaderSkill.clip == null)
						{
							m_AudioSrcLeaderSkill.clip = m_pAudioClip;
						}

						if(m_AudioSrcLeaderSkill.isPlaying == false)
						{
							m_AudioSrcLeaderSkill.Play();
						}
					}
					return;

				// Same pattern as the leader skill case, using the enemy-death source: at most one
				// instance plays at a time.
				case SEID.SE_BATTLE_ENEMYDEATH:
					if(m_AudioSrcEnemyDead != null)
					{
						if(m_AudioSrcEnemyDead.clip == null)
						{
							m_AudioSrcEnemyDead.clip = m_pAudioClip;
						}
						
						if(m_AudioSrcEnemyDead.isPlaying == false)
						{
							m_AudioSrcEnemyDead.Play();
						}
					}
					return;

				// Same pattern again for the skill-execution source.
				case SEID.SE_BATLE_SKILL_EXEC:
					if(m_AudioSrcSkillExec != null)
					{
						if(m_AudioSrcSkillExec.clip == null)
						{
							m_AudioSrcSkillExec.clip = m_pAudioClip;
						}
						
						if(m_AudioSrcSkillExec.isPlaying == false)
						{
							m_AudioSrcSkillExec.Play();
						}
					}
					return;

				case SEID.VOICE_INGAME_QUEST_READYTO:
					// If the scene array has elements, one is chosen with RandManager.GetRand over
					// 0 and the array length, replacing the table clip; if the array is null or
					// empty, the clip loaded in Start is used. Any exception from reading
					// Singleton<SceneObjReferGameMain>.Instance lands in the catch below.
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEReadyTo != null && Singleton<SceneObjReferGameMain>.Instance.m_SEReadyTo.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEReadyTo.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEReadyTo[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_MOVEON:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEMoveOn != null && Singleton<SceneObjReferGameMain>.Instance.m_SEMoveOn.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEMoveOn.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEMoveOn[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_BOSSAPPEAR:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEBossAppers != null && Singleton<SceneObjReferGameMain>.Instance.m_SEBossAppers.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEBossAppers.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEBossAppers[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_QUESTCLEAR:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEQuestClear != null && Singleton<SceneObjReferGameMain>.Instance.m_SEQuestClear.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEQuestClear.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEQuestClear[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_GAMEOVER:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEGameOver != null && Singleton<SceneObjReferGameMain>.Instance.m_SEGameOver.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEGameOver.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEGameOver[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_GETKEY:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEGoToTheOpenedGate != null && Singleton<SceneObjReferGameMain>.Instance.m_SEGoToTheOpenedGate.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEGoToTheOpenedGate.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEGoToTheOpenedGate[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_SPLIMIT:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SESPLimitOver != null && Singleton<SceneObjReferGameMain>.Instance.m_SESPLimitOver.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SESPLimitOver.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SESPLimitOver[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_BACKATTACK:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEBackAttack != null && Singleton<SceneObjReferGameMain>.Instance.m_SEBackAttack.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEBackAttack.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEBackAttack[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_FIRSTATTACK:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEFirstAttack != null && Singleton<SceneObjReferGameMain>.Instance.m_SEFirstAttack.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEFirstAttack.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEFirstAttack[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_HANDCARD_SET:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEHandSet != null && Singleton<SceneObjReferGameMain>.Instance.m_SEHandSet.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEHandSet.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEHandSet[randomSel];
					}
					break;
				// Countdown numbers follow the same pattern, each with its own array; for example
				// SE_BATLE_COUNTDOWN_3 draws from m_SECount03.
				case SEID.SE_BATLE_COUNTDOWN_9:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount09 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount09.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount09.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount09[randomSel];
					}
					break;
				case SEID.SE_BATLE_COUNTDOWN_8:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount08 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount08.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount08.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount08[randomSel];
					}
					break;
				case SEID.SE_BATLE_COUNTDOWN_7:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount07 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount07.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount07.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount07[randomSel];
					}
					break;
				case SEID.SE_BATLE_COUNTDOWN_6:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount06 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount06.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount06.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount06[randomSel];
					}
					break;
				case SEID.SE_BATLE_COUNTDOWN_5:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount05 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount05.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount05.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount05[randomSel];
					}
					break;
				case SEID.SE_BATLE_COUNTDOWN_4:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount04 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount04.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount04.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount04[randomSel];
					}
					break;
				case SEID.SE_BATLE_COUNTDOWN_3:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount03 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount03.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount03.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount03[randomSel];
					}
					break;
				case SEID.SE_BATLE_COUNTDOWN_2:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount02 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount02.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount02.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount02[randomSel];
					}
					break;
				case SEID.SE_BATLE_COUNTDOWN_1:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SECount01 != null && Singleton<SceneObjReferGameMain>.Instance.m_SECount01.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SECount01.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SECount01[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_STANDREADY:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEStandReady != null && Singleton<SceneObjReferGameMain>.Instance.m_SEStandReady.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEStandReady.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEStandReady[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_NICE:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SENice != null && Singleton<SceneObjReferGameMain>.Instance.m_SENice.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SENice.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SENice[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_GREAT:
					// VOICE_INGAME_QUEST_GREAT draws from the array named m_SEGood.
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEGood != null && Singleton<SceneObjReferGameMain>.Instance.m_SEGood.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEGood.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEGood[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_BEAUTY:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEBeauty != null && Singleton<SceneObjReferGameMain>.Instance.m_SEBeauty.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEBeauty.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEBeauty[randomSel];
					}
					break;
				case SEID.VOICE_INGAME_QUEST_EXCELLENT:
					if(Singleton<SceneObjReferGameMain>.Instance.m_SEExcellent != null && Singleton<SceneObjReferGameMain>.Instance.m_SEExcellent.GetLength() > 0)
					{
						int randomSel = (int)RandManager.GetRand(0,(uint)Singleton<SceneObjReferGameMain>.Instance.m_SEExcellent.GetLength());
						m_pAudioClip = Singleton<SceneObjReferGameMain>.Instance.m_SEExcellent[randomSel];
					}
					break;
			}
			
			// Every non-returning path ends here; PlayOneShot lets several clips overlap on the
			// default source, unlike the dedicated sources above, which never overlap themselves.
			m_AudioSrcDefault.PlayOneShot(m_pAudioClip);
		}
		catch
		{
			// Any exception in lookup, clip selection or playback is logged with the SEID, and the
			// call returns without playing.
			Debug.Log("PlaySE Sound Null! - " + nSoundLabel);
		}
	}

	/// <summary>
	/// Voice再生.
	/// </summary>
	public void PlayVoice(uint fix_id, out float playTime)
	{
		// playTime starts at 0, so every early return and every failure reports no playing time.
		playTime = 0f;

		try
		{	
			// The table is set to null only in OnDestroy.
			if(m_AudioClipTable == null)
			{
				return;
			}

			MasterDataAudioData MasterDataAudio = GetAudioMaster(fix_id);

			if(MasterDataAudio == null)
			{
				return;
			}

			// A record with a resource name plays its own clip; a record with an empty name is a
			// selector over up to six other fix_ids. A null name is not equal to string.Empty and
			// so also takes this first branch.
			if(MasterDataAudio.res_name != string.Empty)
			{
				AudioClip AudioClip;
				// The clip is present only after the loading coroutine has finished and that
				// resource loaded successfully; otherwise nothing plays and playTime stays 0.
				bool result = m_AudioClipTable.TryGetValue(fix_id, out AudioClip);

				if(result == true)
				{
					// vol_lv is a percentage of full volume: vol_lv 80 plays at a volume scale of
					// 0.8.
					m_AudioSrcVoice.PlayOneShot(m_AudioClipTable[fix_id], MasterDataAudio.vol_lv / 100f);

					// When ducking_disable is 2, playTime stays 0 even though the clip plays; any
					// other value reports the clip length in seconds, for example 1.5 for a
					// one-and-a-half-second clip.
					if(MasterDataAudio.ducking_disable != 2)
					{
						playTime = m_AudioClipTable[fix_id].length;
					}
				}
			}
			else
			{
				// m_WorkSelectVoice is a shared scratch list cleared at each selection; the chosen
				// id is copied out before the recursive call, so a nested selection clearing it
				// again does not disturb this one.
				m_WorkSelectVoice.Clear();

				uint voice_fix_id = 0;

				// Zero marks an unused slot, so only non-zero rand_id values become candidates;
				// for example ids 0, 12, 0, 15, 0, 0 give a two-entry list of 12 and 15.
				if(MasterDataAudio.rand_id_00 != 0)
				{
					m_WorkSelectVoice.Add(MasterDataAudio.rand_id_00);
				}
				if(MasterDataAudio.rand_id_01 != 0)
				{
					m_WorkSelectVoice.Add(MasterDataAudio.rand_id_01);
				}
				if(MasterDataAudio.rand_id_02 != 0)
				{
					m_WorkSelectVoice.Add(MasterDataAudio.rand_id_02);
				}
				if(MasterDataAudio.rand_id_03 != 0)
				{
					m_WorkSelectVoice.Add(MasterDataAudio.rand_id_03);
				}
				if(MasterDataAudio.rand_id_04 != 0)
				{
					m_WorkSelectVoice.Add(MasterDataAudio.rand_id_04);
				}
				if(MasterDataAudio.rand_id_05 != 0)
				{
					m_WorkSelectVoice.Add(MasterDataAudio.rand_id_05);
				}

				// An index is drawn with RandManager.GetRand between 0 and the candidate count.
				int randam_Select = (int)RandManager.GetRand(0, (uint)m_WorkSelectVoice.m_BufferSize);

				voice_fix_id = m_WorkSelectVoice[randam_Select];
				// The recursive call fills playTime from the chosen record, so the caller receives
				// the length of whichever line was actually selected.
				PlayVoice( voice_fix_id, out playTime );
			}
		}
		catch(System.Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	/// <summary>
	/// VOICEマスタを取得.
	/// </summary>
	private MasterDataAudioData GetAudioMaster(uint fix_id)
	{
		// Linear scan of the loaded master list that returns the first record whose fix_id
		// matches, or null when none does; the list holds only the group passed to the last
		// accepted LoadAudioResource call.
		for(int i=0;i<m_AudioDataList.m_BufferSize;i++)
		{
			if(m_AudioDataList[i].fix_id != fix_id){
				continue;
			}
			
			return m_AudioDataList[i];
		}

		return null;
	}

	/// <summary>
	/// VOICE読み込み.
	/// </summary>
	public bool LoadAudioResource(uint group_id, string pack_name)
	{
		// A zero group id or an empty pack name is rejected before any state changes, and the
		// previous group stays playable.
		if(group_id == 0 || pack_name == string.Empty)
		{
			return false;
		}

		// Only one load may run at a time: while the coroutine is pending, new requests return
		// false and the group already loading is kept.
		if(m_AssetResourceLoadReq == true)
		{
			return false;
		}

		// Clears the previous requests, master list and fix_id table first, so voices from the
		// prior group stop being playable immediately.
		ResetLoadAudioResource();

		// Fills m_AudioDataList with the master records for group_id; their order defines the
		// indices shared with m_AssetResourceArray below and with the coroutine's copy step.
		MasterDataUtil.GetMasterDataAudioDataFromGroupID(group_id, ref m_AudioDataList);

		int nMaxCount = m_AudioDataList.m_BufferSize;
	
		// With no records, no coroutine starts, the load flags are left as they were and the
		// method still returns true, leaving an empty fix_id table.
		if(nMaxCount > 0)
		{
			// isLoeded becomes false here and stays false until the coroutine finishes; the
			// request flag blocks further loads for the same period.
			m_AssetResourceLoaded = false;
			m_AssetResourceLoadReq = true;

			// Request slot i belongs to master record i; a null record leaves a null slot that the
			// coroutine skips in both of its loops.
			m_AssetResourceArray = new AssetBundleResource[nMaxCount];
			
			for(int i=0; i<nMaxCount; i++){

				if(m_AudioDataList[i]==null){
					continue;
				}
				
				// Each record's res_name is requested from the named pack as an AudioClip; the
				// returned request object is polled later through its m_ResultStep.
				m_AssetResourceArray[i] = Singleton<AssetBundleManager>.Instance.Request(pack_name,
					m_AudioDataList[i].res_name, ASSETBUNDLE_TAG.NONE, typeof(AudioClip));

			}
			
			// Starts the parameterless overload, which waits for these requests and then publishes
			// the clips.
			StartCoroutine(LoadAudioResource());
		}

		return true;
	}

	/// <summary>
	/// VOICE読み込み.
	/// </summary>
	private IEnumerator LoadAudioResource()
	{
		// Polls once per frame until no request is still in LOAD_INIT or LOAD_LOADING; every other
		// step counts as finished, whether it succeeded or failed.
		while(true)
		{
			bool load_end = true;

			for(int i=0; i<m_AssetResourceArray.Length; i++)
			{
				if(m_AssetResourceArray[i]==null){
					continue;
				}
				
				if(	m_AssetResourceArray[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING ||
				   	m_AssetResourceArray[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT )
				{
					load_end = false;
					// One pending request is enough to wait another frame, so the remaining
					// requests are not checked this frame.
					break;
				}
			}

			if(load_end == true)
			{
				for(int i=0; i<m_AssetResourceArray.Length; i++)
				{
					// Only requests that reached LOAD_SUCCESS add a clip; a failed resource simply
					// has no table entry, and PlayVoice plays nothing for it.
					if(m_AssetResourceArray[i]==null || m_AssetResourceArray[i].m_ResultStep != ASSETBUNDLE_STEP.LOAD_SUCCESS)
					{
						continue;
					}
					
					if(m_AudioDataList[i]==null)
					{
						continue;
					}

					// The clip is keyed by the fix_id of the record at the same index and cast
					// with 'as', so a non-clip result is stored as null. Dictionary.Add throws on
					// a fix_id already in the table, which ends the coroutine before the flags
					// below are reset.
					m_AudioClipTable.Add(m_AudioDataList[i].fix_id, m_AssetResourceArray[i].m_ResultObject as AudioClip);
				}
			
				break;
			}

			// yield return 0 suspends the coroutine until the next frame, when the check repeats.
			yield return 0;
		}
		
		// Clearing the request flag lets LoadAudioResource accept a new group, and setting the
		// loaded flag makes isLoeded true.
		m_AssetResourceLoadReq = false;
		m_AssetResourceLoaded = true;
	}
	
	/// <summary>
	/// VOICE読み込み情報リセット.
	/// </summary>
	private void ResetLoadAudioResource()
	{
		// Request references are dropped slot by slot and then the array itself, so the
		// coroutine's next run sees only the new requests.
		if(m_AssetResourceArray!=null)
		{
			for(int i=0; i<m_AssetResourceArray.Length; i++)
			{
				m_AssetResourceArray[i] = null;
			}

			m_AssetResourceArray = null;
		}

		if(m_AudioDataList != null)
		{
			m_AudioDataList.Release();
		}

		// Emptying the table makes PlayVoice find no clip until the next load completes and
		// refills it.
		m_AudioClipTable.Clear();
	}
}
