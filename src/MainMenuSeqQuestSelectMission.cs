/*
 * Runs the quest-selection page for one area: it lists the area's quests as icons, shows the
 * details of the tapped one, and sends the player on to friend selection when they start it.
 * PageSwitchSetting rebuilds m_QuestParamList from master data whenever the page opens going
 * forward; SetupQuestParam then reads that list to fill the detail labels, enemy icons and start
 * button for the selected index. Update polls Input2DManager every frame and routes touches
 * through a fixed priority of modal dialogs, the back button, tabs, the start button and icon
 * taps. Selection state lives in m_QuestAccessSelectNum and m_QuestStamina, which the start checks
 * read later.
 */
using System;
using UnityEngine;

public class MainMenuSeqQuestSelectMission : MainMenuSeq
{
	//===========================================================================
	//===========================================================================
	public class QuestParam
	{
		/// <summary>
		/// Row from the master quest table; SetupQuestParam reads stamina, ticket, reward, name and
		/// story from it.
		/// </summary>
		public MasterDataQuest		m_QuestMasterData = null;			// MasterData

		/// <summary>
		/// Icon instantiated into the grid by PageSwitchSetting; stays null for quests that get no
		/// icon, so Update's tap matching never picks those rows.
		/// </summary>
		public GameObject			m_QuestObject = null;				// Object
		/// <summary>
		/// Icon parts added to m_QuestObject; SetupQuestParam skips rows where this is null.
		/// </summary>
		public MainMenuPartsCharaIcon	m_QuestObjectParts = null;

		/// <summary>
		/// Count of floor rows for this quest whose under is 0, as counted in PageSwitchSetting.
		/// </summary>
		public uint					m_QuestFloor = 0;					//	階層数

		public bool					m_QuestClear = false;				//	クリア済み(チェックマーク表示、パーツ管理)
		public bool					m_QuestPlayable = false;			//	プレイ可能(表示するパーツを限定する)

		/// <summary>
		/// Already holds a chara_id here, because SearchQuestBoss resolves it through the enemy
		/// group and enemy tables before storing it.
		/// </summary>
		public uint					m_EnemyBossID = 0;					//	代表Enemy(Partsへの反映タイミングで、Masterからchara_idに変換)
		/// <summary>
		/// Replaced by the result of SearchQuestPickup, which can be null when the quest row is not
		/// found; zero entries mean an empty slot.
		/// </summary>
		public uint[]				m_EnemyPickUp = new uint[5];		//	ピックアップEnemy(Partsへの反映タイミングで、Masterからchara_idに変換)
	}

	//===========================================================================
	// データ
	//===========================================================================
	//---------------------------------------------------------------------------
	// リンク用
	//---------------------------------------------------------------------------
	private const int									LINKER_BACK = 0;
	/// <summary>
	/// Indices 1 and 2 name two start buttons. Only one of them is enabled at a time, so the ON
	/// object doubles as the selected state.
	/// </summary>
	private const int									LINKER_QUEST_ON = 1;
	private const int									LINKER_QUEST_OFF = 2;
	private const int									LINKER_WINDOW_DETAIL = 3;
	private const int									LINKER_WINDOW_STORY = 4;
	private const int									LINKER_MAX = 5;

	/// <summary>
	/// Touch targets, indexed by the LINKER_ constants and compared by reference against
	/// Input2DManager's touched objects.
	/// </summary>
	private GameObject[]								m_ObjectLinker = new GameObject[(int)LINKER_MAX];

	//---------------------------------------------------------------------------
	// ラベル、ボタン有効無効で使用(nguiをスクリプトから直接扱うのは参照数が面倒なので)
	//---------------------------------------------------------------------------
	private const int									OBJECT_AREA_NAME = 0;
	/// <summary>
	/// Indices into m_ObjectRefer and m_BeginnerLabelSwitch; index 7 is not used by any constant.
	/// </summary>
	private const int									OBJECT_QUEST_SERIAL_NUM = 1;
	private const int									OBJECT_QUEST_STORY = 2;
	private const int									OBJECT_QUEST_FLOOR = 3;
	private const int									OBJECT_QUEST_STAMINA = 4;
	private const int									OBJECT_QUEST_NAME = 5;
	private const int									OBJECT_QUEST_REQARD = 6;
	private const int									OBJECT_QUEST_TYPE_NORMAL = 8;
	private const int									OBJECT_QUEST_ELEM = 9;
	private const int									OBJECT_QUEST_MARK_TICKET = 10;
	private const int									OBJECT_QUEST_MARK_STAMINA = 11;
	private const int									OBJECT_QUEST_STAMINA_BEGINNER = 12;
	private const int									OBJECT_QUEST_REQARD_BEGINNER = 13;
	private const int									OBJECT_QUEST_BONUS_BEGINNER = 14;
	private const int									OBJECT_MAX = 15;

	/// <summary>
	/// Label and mark objects found by name in Start and written by PageSwitchSetting and
	/// SetupQuestParam.
	/// </summary>
	private GameObject[]								m_ObjectRefer = new GameObject[(int)OBJECT_MAX];

	//---------------------------------------------------------------------------
	// Private
	//---------------------------------------------------------------------------
	private TemplateList<QuestParam>					m_QuestParamList = new TemplateList<QuestParam>();					//	範囲クエスト情報格納リスト
	/// <summary>
	/// Index into m_QuestParamList; any value outside 0..m_BufferSize-1 is normalised to -1 by
	/// SetupQuestParam.
	/// </summary>
	private int											m_QuestAccessSelectNum = -1;										//	アクセスされたクエスト(-1で未選択状態)

	private const int									WINDOW_NONE = -1;
	private const int									WINDOW_DETAIL = 0;
	private const int									WINDOW_STORY = 1;
	private const int									WINDOW_MAX = 2;

	/// <summary>
	/// Last tab shown; PageSwitchSetting reopens it when the page is returned to.
	/// </summary>
	private int											m_WindowNow = WINDOW_NONE;

	private GameObject									m_WindowCurrentDetail = null;
	private GameObject									m_WindowCurrentStory = null;

	private const int									ENEMY_BOSS = 0;
	private const int									ENEMY_PICK_1 = 1;
	private const int									ENEMY_PICK_2 = 2;
	private const int									ENEMY_PICK_3 = 3;
	private const int									ENEMY_PICK_4 = 4;
	private const int									ENEMY_PICK_5 = 5;
	private const int									ENEMY_MAX = (int)ENEMY_PICK_5 + 1;		// ボス+ピックアップ5体

	/// <summary>
	/// Slot 0 holds the boss icon, slots 1 to 5 the pickup icons; SetupQuestParam shifts the pickup
	/// slots down by one to match the 5-entry pickup array.
	/// </summary>
	private GameObject[]								m_QuestEnemy = new GameObject[ENEMY_MAX];				//	敵アイコンオブジェクト
	private MainMenuPartsCharaIcon[]					m_QuestEnemyParts = new MainMenuPartsCharaIcon[ENEMY_MAX];	//	敵アイコンパーツ

	/// <summary>
	/// The drag checker added here reports whether the list moved, so a drag that ends on an icon
	/// does not count as a tap.
	/// </summary>
	private GameObject									m_DraggablePanelObj = null;										//	ドラッグ移動オブジェクト
	private DraggablePanelMoveCheck						m_DraggablePanelChk = null;										//	ドラッグ移動チェック

	/// <summary>
	/// Modal error dialog shared by both the stamina-cap error and the ticket-shortage error; while
	/// it is set, Update handles nothing else.
	/// </summary>
	private Dialog										m_DialogErrorShortStaminaLow = null;							//	スタミナ足りないエラー

	/// <summary>
	/// Sized to OBJECT_MAX but only the three *_BEGINNER slots are filled; any slot can stay null
	/// when its node is missing.
	/// </summary>
	private CtrUILabelSwitch[]							m_BeginnerLabelSwitch = new CtrUILabelSwitch[(int)OBJECT_MAX];	//	ビギナーブースト用ロングラベル表示

	//---------------------------------------------------------------------------
	// Protedted
	//---------------------------------------------------------------------------
	protected bool										m_IsTicketQuest = false;
	/// <summary>
	/// Set when the stamina recovery dialog is opened from the start button, so Update can show the
	/// confirmation once that dialog closes.
	/// </summary>
	protected bool										m_IsDialogStamina = false;
	/// <summary>
	/// Confirmation dialog shown after stamina recovery; pressing its first button starts the
	/// selected quest.
	/// </summary>
	protected Dialog									m_DialogCheck = null;
	/// <summary>
	/// Stamina cost of the selected quest after boost or area amend, set by SetupQuestParam and
	/// compared against the player's stamina in Update.
	/// </summary>
	protected uint										m_QuestStamina = 0;

	//===========================================================================
	// 処理
	//===========================================================================
	//---------------------------------------------------------------------------
	// 開始
	//---------------------------------------------------------------------------
	protected override void Start()
	{
		// Base setup runs first, then every child is found by name; the names must match the scene
		// hierarchy or the matching slots stay null.
		base.Start();

		// The two tab bodies that WindowSwitch shows and hides.
		m_WindowCurrentDetail	= UnityUtil.GetChildNode(this.gameObject, "TabWindowDetail");
		m_WindowCurrentStory	= UnityUtil.GetChildNode(this.gameObject, "TabWindowStory");

		// Objects whose identity is compared against touch results in Update.
		m_ObjectLinker[LINKER_BACK] = UnityUtil.GetChildNode(this.gameObject, "PageTitle");
		m_ObjectLinker[LINKER_QUEST_ON] = UnityUtil.GetChildNode(this.gameObject, "ButtonQuestStartOn");
		m_ObjectLinker[LINKER_QUEST_OFF] = UnityUtil.GetChildNode(this.gameObject, "ButtonQuestStartOff");
		m_ObjectLinker[LINKER_WINDOW_DETAIL] = UnityUtil.GetChildNode(this.gameObject, "SwitchTabDetail");
		m_ObjectLinker[LINKER_WINDOW_STORY] = UnityUtil.GetChildNode(this.gameObject, "SwitchTabStory");

		// Display objects written by label helpers, so a missing node only blanks that label.
		m_ObjectRefer[OBJECT_AREA_NAME] = UnityUtil.GetChildNode(this.gameObject, "AreaName");
		m_ObjectRefer[OBJECT_QUEST_SERIAL_NUM] = UnityUtil.GetChildNode(this.gameObject, "MarkAreaName");
		m_ObjectRefer[OBJECT_QUEST_STORY] = UnityUtil.GetChildNode(this.gameObject, "LavelQuestStory");
		m_ObjectRefer[OBJECT_QUEST_FLOOR] = UnityUtil.GetChildNode(this.gameObject, "LabelFloor");
		m_ObjectRefer[OBJECT_QUEST_STAMINA] = UnityUtil.GetChildNode(this.gameObject, "LabelStamina");
		m_ObjectRefer[OBJECT_QUEST_MARK_TICKET] = UnityUtil.GetChildNode(this.gameObject, "MarkTicket");
		m_ObjectRefer[OBJECT_QUEST_MARK_STAMINA] = UnityUtil.GetChildNode(this.gameObject, "MarkStamina");
		m_ObjectRefer[OBJECT_QUEST_NAME] = UnityUtil.GetChildNode(this.gameObject, "LavelQuestName");
		m_ObjectRefer[OBJECT_QUEST_REQARD] = UnityUtil.GetChildNode(this.gameObject, "LavelQuestReward");
		m_ObjectRefer[OBJECT_QUEST_ELEM] = UnityUtil.GetChildNode(this.gameObject, "WindowElem");
		m_ObjectRefer[OBJECT_QUEST_TYPE_NORMAL] = UnityUtil.GetChildNode(this.gameObject, "AreaType");

		// 代表アイコン
		m_QuestEnemy[ENEMY_BOSS]			= UnityUtil.GetChildNode(this.gameObject, "BossCharaIcon");
		m_QuestEnemy[ENEMY_PICK_1]			= UnityUtil.GetChildNode(this.gameObject, "EnemyChara1");
		m_QuestEnemy[ENEMY_PICK_2]			= UnityUtil.GetChildNode(this.gameObject, "EnemyChara2");
		m_QuestEnemy[ENEMY_PICK_3]			= UnityUtil.GetChildNode(this.gameObject, "EnemyChara3");
		m_QuestEnemy[ENEMY_PICK_4]			= UnityUtil.GetChildNode(this.gameObject, "EnemyChara4");
		m_QuestEnemy[ENEMY_PICK_5]			= UnityUtil.GetChildNode(this.gameObject, "EnemyChara5");

		// アイコンパーツ
		m_QuestEnemyParts[ENEMY_BOSS] = m_QuestEnemy[ENEMY_BOSS].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[ENEMY_PICK_1] = m_QuestEnemy[ENEMY_PICK_1].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[ENEMY_PICK_2] = m_QuestEnemy[ENEMY_PICK_2].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[ENEMY_PICK_3] = m_QuestEnemy[ENEMY_PICK_3].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[ENEMY_PICK_4] = m_QuestEnemy[ENEMY_PICK_4].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[ENEMY_PICK_5] = m_QuestEnemy[ENEMY_PICK_5].AddComponent<MainMenuPartsCharaIcon>();

		// The boss slot uses the larger 105 icon size and the five pickups use the 080 size.
		m_QuestEnemyParts[ENEMY_BOSS].m_CharaIconType		= MainMenuPartsCharaIcon.CHARAICON.SIZE_105;
		m_QuestEnemyParts[ENEMY_PICK_1].m_CharaIconType		= MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		m_QuestEnemyParts[ENEMY_PICK_2].m_CharaIconType		= MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		m_QuestEnemyParts[ENEMY_PICK_3].m_CharaIconType		= MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		m_QuestEnemyParts[ENEMY_PICK_4].m_CharaIconType		= MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		m_QuestEnemyParts[ENEMY_PICK_5].m_CharaIconType		= MainMenuPartsCharaIcon.CHARAICON.SIZE_080;

		// The drag checker is created only if the panel exists; without it, quest icon taps in
		// Update are ignored.
		m_DraggablePanelObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");
		if (m_DraggablePanelObj != null)
		{
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}

		// For each of the three boost labels, the CtrUILabelSwitch is reused when present and
		// added only when missing. The stamina and reward labels use the overwrite layout with a
		// single fade, and the bonus label uses the default layout; all three are yellow.
		GameObject BeginnerLabelStamina = UnityUtil.GetChildNode(this.gameObject, "LabelStaminaBeginner");
		if (BeginnerLabelStamina != null)
		{
			m_BeginnerLabelSwitch[(int)OBJECT_QUEST_STAMINA_BEGINNER] = BeginnerLabelStamina.GetComponent<CtrUILabelSwitch>();
			if (m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] == null) {
				UnityUtil.AddComponent(BeginnerLabelStamina, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] = BeginnerLabelStamina.GetComponent<CtrUILabelSwitch>();
			}
			m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].SetUILayoutOverwriteParam();
			m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].IsFadeOne(true);
		}

		GameObject BeginnerLabelReward = UnityUtil.GetChildNode(this.gameObject, "LavelQuestRewardBeginner");
		if (BeginnerLabelReward != null)
		{
			m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] = BeginnerLabelReward.GetComponent<CtrUILabelSwitch>();
			if (m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] == null) {
				UnityUtil.AddComponent(BeginnerLabelReward, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] = BeginnerLabelReward.GetComponent<CtrUILabelSwitch>();
			}
			m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].SetUILayoutOverwriteParam();
			m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].IsFadeOne(true);
		}

		GameObject BeginnerLabelBonus = UnityUtil.GetChildNode(this.gameObject, "AreaBonus");
		if (BeginnerLabelBonus != null)
		{
			m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER] = BeginnerLabelBonus.GetComponent<CtrUILabelSwitch>();
			if (m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER] == null) {
				UnityUtil.AddComponent(BeginnerLabelBonus, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER] = BeginnerLabelBonus.GetComponent<CtrUILabelSwitch>();
			}
			m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].SetUILayoutDefaultParam();
			m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
		}

		// Configures the stamina label switch again when the area's stamina amend is not 100, the
		// value these comparisons treat as no change.
		if (MainMenuParam.m_QuestSelectAreaAmendStamina != 100 && BeginnerLabelStamina != null) {
			// スタミナコスト
			m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] = BeginnerLabelStamina.GetComponent<CtrUILabelSwitch>();
			if (m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] == null) {
				UnityUtil.AddComponent(BeginnerLabelStamina, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] = BeginnerLabelStamina.GetComponent<CtrUILabelSwitch>();
			}
			m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].SetUILayoutOverwriteParam();
			m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].IsFadeOne(true);
		}

		// Same for the reward label when either the EXP or the coin amend differs from 100.
		if ((MainMenuParam.m_QuestSelectAreaAmendEXP != 100 || MainMenuParam.m_QuestSelectAreaAmendCoin != 100) && BeginnerLabelReward != null) {
			// 報酬表記
			m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] = BeginnerLabelReward.GetComponent<CtrUILabelSwitch>();
			if (m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] == null) {
				UnityUtil.AddComponent(BeginnerLabelReward, "CtrUILabelSwitch");
				m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] = BeginnerLabelReward.GetComponent<CtrUILabelSwitch>();
			}
			m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].SetUILayoutOverwriteParam();
			m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].IsFadeOne(true);
		}
	}

	//---------------------------------------------------------------------------
	// 更新
	//---------------------------------------------------------------------------
	public void		Update()
	{
		// 切り替え処理
		if (PageSwitchUpdate() == false)
		{
			// Nothing is processed while the page transition is still running.
			return;
		}

		// Update先で使用
		bool	bIsTouchActiveBack = false;
		// Despite the "Active" names, a true value blocks that input, because each block below
		// only runs when its flag is false.
		bool	bIsTouchActiveDragWork = false;

		// チュートリアル管理
		bool	bIsTouchActiveTapQuestStart = false;

		// Used so the tutorial branch reads as setting guards on or off.
		const	bool	bTutoFlagFalse = false;
		const	bool	bTutoFlagTrue = true;

		// チュートリアル衝突防止
		if (Singleton<TutorialManager>.Instance != null &&
			Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false)
		{
			// ステップ取得
			if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_20_TAP
			||	Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_30_TAP	)
			{
				// Starts the pending tutorial step once the page is ready for one of the two steps
				// this page drives.
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
			}

			// チュートリアル中の制御
			bIsTouchActiveBack = bTutoFlagTrue;
			// While the tutorial is unfinished, back, quest taps and quest start are all blocked.
			// Step 20 then unblocks only quest taps, and step 30 unblocks only the start button.
			bIsTouchActiveDragWork = bTutoFlagTrue;

			bIsTouchActiveTapQuestStart = bTutoFlagTrue;

			// ステップでチュートリアル実行時
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_20_TAP)
			{
				// クエスト選択。ガードなし
				bIsTouchActiveDragWork = bTutoFlagFalse;
			}

			// ステップでチュートリアル実行時
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_30_TAP)
			{
				// クエスト開始。ガードなし
				bIsTouchActiveTapQuestStart = bTutoFlagFalse;
			}
		}

		// ダイアログを閉じるモードで処理してGrid入力を落とす
		if (m_DialogErrorShortStaminaLow != null)
		{
			// NGダイアログが永遠に出ている可能性がある！？ので、戻るボタンは表示の有無にかかわらず常に有効に開いておく必要あり
			if (m_DialogErrorShortStaminaLow.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Any button press has already closed the dialog, so only the reference is
				// dropped.
				m_DialogErrorShortStaminaLow = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger == true)
			{
				// The device back button closes the dialog here, so the page cannot stay stuck
				// behind it.
				m_DialogErrorShortStaminaLow.Close();
				m_DialogErrorShortStaminaLow = null;
			}
			// Returning every frame while the dialog is up keeps taps from reaching the grid and
			// buttons underneath.
			return;
		}

		// クエスト開始時のチェックダイアログ
		if (m_DialogCheck != null)
		{
			// Waits until a button is pressed, then handles only the first button; any other
			// button just drops the dialog.
			if (m_DialogCheck.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Yesで遷移
				if (m_DialogCheck.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					// スタミナ表示色変更
					UILabel	LabelStamina = null;
					// Resets the stamina colour, since it may have been red before the stamina was
					// recovered.
					if (m_ObjectRefer[OBJECT_QUEST_STAMINA] != null)
					{
						LabelStamina = m_ObjectRefer[OBJECT_QUEST_STAMINA].GetComponent<UILabel>();
					}
					if (LabelStamina != null)
					{
						LabelStamina.color = Color.white;
					}

					// クエストプロフィール遷移
					MasterDataQuest Quest = m_QuestParamList[m_QuestAccessSelectNum].m_QuestMasterData;
					// Hands the selection to the next sequence through MainMenuParam: area, quest
					// id, list size and the list index. These are the same values the start button
					// path sets.
					MainMenuParam.m_QuestSelectAreaID = Quest.area_id;
					MainMenuParam.m_QuestSelectMissionID = Quest.fix_id;
					MainMenuParam.m_QuestAreaInsideMissionTotal = (uint)m_QuestParamList.m_BufferSize;
					MainMenuParam.m_QuestAreaInsideMissionSelect = (uint)m_QuestAccessSelectNum;
					// Queues the switch to friend selection rather than switching at once.
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false);

					// SE再生
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
				// Clears the reference after any button, so this branch runs once per dialog.
				m_DialogCheck = null;
			}
			// Returning here while the dialog is open blocks all other input.
			return;
		}

		// スタミナ回復時は以下を扱わない
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_STAMINA_RECOVERY) == true)
		{
			// While the stamina recovery dialog is open, the page ignores back, tabs, start and
			// taps. The completion check at the end of Update is skipped too, which is safe
			// because that check needs the dialog to be closed.
			return;
		}

		// 前ページへ
		if (bIsTouchActiveBack == false)
		{
			bool	bIsInputBackButtonPlus = false;		// 端末の戻るボタンを押した判定は、ダイアログが乗っていない場合のみ扱う
			if (Input2DManager.Instance.m_BackButonInputTrigger == true)
			{
				bIsInputBackButtonPlus = true;
			}

			// A back tap counts only if the release happened on the same object that was first
			// touched.
			if (Input2DManager.Instance.m_TouchObjectRelease != null &&
				Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BACK] &&
				Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
			{
				bIsInputBackButtonPlus = true;
			}

			if (bIsInputBackButtonPlus == true)
			{
				// The third argument is passed only on this path and not on the forward switches.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA, false, true);

				// SE再生
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
		}

		// 詳細/ストーリー切り替え
		if (Input2DManager.Instance.m_TouchObjectTriger != null && Input2DManager.Instance.m_TouchInputTriger == true)
		{
			// Tabs react on touch-down rather than release.
			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_WINDOW_DETAIL])
			{
				// WindowSwitch also refreshes the ticket or stamina mark and the start button
				// state, not just the tab bodies.
				WindowSwitch(WINDOW_DETAIL);

				// SE再生
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}

			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_WINDOW_STORY])
			{
				WindowSwitch(WINDOW_STORY);

				// SE再生
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
		}

		// クエスト開始ボタンの判定処理(選択肢が無くてもここで行う)
		if (bIsTouchActiveTapQuestStart == false)
		{
			// Start needs a release on the ON button, which is enabled only while a quest is
			// selected, plus a valid index into the list.
			if (Input2DManager.Instance &&
				Input2DManager.Instance.m_TouchObjectRelease != null &&
				Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true &&
				Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_QUEST_ON] &&
				m_QuestAccessSelectNum >= 0 &&
				m_QuestParamList != null &&
				m_QuestParamList.m_BufferSize > m_QuestAccessSelectNum)
			{
				MasterDataQuest Quest = m_QuestParamList[m_QuestAccessSelectNum].m_QuestMasterData;

				// The checks run in this order: first the cost against the player's stamina cap,
				// which is a hard error, then against current stamina, which offers recovery, then
				// tickets. For example, a cost of 120 with a cap of 100 gives the error, and a
				// cost of 30 with 20 current stamina gives the recovery dialog.
				if (Quest != null && m_QuestStamina > Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max) {
					m_DialogErrorShortStaminaLow = DialogManager.Open1B("ERROR_SHORT_STAMINA_TITLE", "ERROR_SHORT_STAMINA_LOW", "BTN_RETURN", true);
					// SE再生
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				} else if (Quest != null && m_QuestStamina > Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now) {
					// The flag is cleared before opening the dialog, so the end of Update only
					// reacts if the recovery actually runs this time.
					MainMenuParam.m_StaminaRecoveryExec = false;
					// Remembers whether the recovery dialog opened, so a later close can be told
					// apart from one this page did not start.
					m_IsDialogStamina = Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_STAMINA_RECOVERY);
					// SE再生
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				} else if (Quest.quest_ticket > Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_ticket) {
					// The ticket error reuses the same modal dialog field, so it is dismissed the
					// same way as the stamina error.
					m_DialogErrorShortStaminaLow = DialogManager.Open1B("ERROR_SHORT_TICKET_TITLE", "ERROR_SHORT_TICKET_LOW", "BTN_RETURN", true);
					// SE再生
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
				} else if (Quest != null) {
					// クエストプロフィール遷移
					MainMenuParam.m_QuestSelectAreaID = Quest.area_id;
					// All checks passed, so the same hand-off values as the confirmation path are
					// set and friend selection is queued.
					MainMenuParam.m_QuestSelectMissionID = Quest.fix_id;
					MainMenuParam.m_QuestAreaInsideMissionTotal = (uint)m_QuestParamList.m_BufferSize;
					MainMenuParam.m_QuestAreaInsideMissionSelect = (uint)m_QuestAccessSelectNum;
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false);

					// SE再生
					SoundUtil.PlaySE(SEID.SE_MENU_OK);

					// チュートリアル実行時は、これ以降の制御が必要ない安全と思うので即座に終了する
					if (Singleton<TutorialManager>.Instance != null)
					{
						// Ends tutorial step 30 once the quest has been started.
						if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_30_TAP)
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
						}
					}
				} else {
					// SE再生
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					UnityEngine.Debug.LogError("QuestMaster None!");
				}
			}
		}

		// ページ選択状態チェック②(ドラッグ移動が許容され、一定以上の位置移動がないオブジェクトをタップした)
		if (bIsTouchActiveDragWork == false)
		{
			// Taps are ignored if the panel has moved since the touch began, or while a long press
			// is active.
			if (m_DraggablePanelChk != null && m_DraggablePanelChk.m_DraggablePanelMoved == false)
			{
				// longPressが成立している間は操作不能とする(長押しインフォと同時開放不可とする)
				if (Input2DManager.Instance.m_LongPressObject == null)
				{
					// Finds the tapped icon by reference among the rows that have icons.
					if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
					{
						// The loop index is the list index, so the selection keeps the row's
						// position in the full list and not its position in the grid.
						for (int i = 0; i < m_QuestParamList.m_BufferSize; i++)
						{
							// アイコン選択判定
							if (m_QuestParamList[i].m_QuestObject != null &&
								m_QuestParamList[i].m_QuestObject == Input2DManager.Instance.m_TouchObjectRelease)
							{
								// 選択に失敗(開始済みのクエスト)した時はメッセージ表示(選択肢が二分する為、処理後に一本化した為、冗長処理廃止)
								bool bIsSelectResult = SetupQuestParam(i);
								// SetupQuestParam returns false only for a row that is not
								// playable, and then nothing changes.
								if (bIsSelectResult == true)
								{
									// SE再生
									SoundUtil.PlaySE(SEID.SE_MENU_OK);

									// チュートリアル実行時は、これ以降の制御が必要ない安全と思うので即座に終了する
									if (Singleton<TutorialManager>.Instance != null)
									{
										if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_20_TAP)
										{
											Singleton<TutorialManager>.Instance.TutorialStepEnd();
										}
									}
								}
								else
								{
									// SE再生
									SoundUtil.PlaySE(SEID.SE_MENU_NG);
								}
								// At most one icon can match a release, so the scan stops at the
								// first one.
								break;
							}
						}
					}
				}
			}
		}

		// スタミナ回復ダイアログが活きており、スタミナ回復実行の場合
		if (m_IsDialogStamina == true && Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_STAMINA_RECOVERY) == false && MainMenuParam.m_StaminaRecoveryExec == true)
		{
			// クエスト確認ダイアログの表示
			m_DialogCheck = DialogManager.Open1B("SHOP_DIALOG_STAMINA_FINISH_TITLE", "SHOP_DIALOG_STAMINA_FINISH", "BTN_OK", true);
			// Fires once, after the recovery dialog has closed with the recovery carried out, and
			// opens the confirmation handled near the top of Update.
			m_IsDialogStamina = false;
		}
	}

	//---------------------------------------------------------------------------
	// シーケンス切り替え後の処理
	//---------------------------------------------------------------------------
	protected override void				PageSwitchSetting(bool bActive, bool bBack)
	{
		// Only activation is handled; deactivation runs the base logic and nothing else.
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == true)
		{
			// Sets the bottom message each time the page becomes active.
			MainMenuFixLayerLinker.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_MISSION"));

			// 戻る場合は前回のウインドウ表示へもどす
			if (bBack == true)
			{
				// When coming back, the list, icons and selection are kept and only the last tab
				// is restored, so nothing after this runs.
				WindowSwitch(m_WindowNow);
				return;
			}
			else
			{
				// 詳細ページの表示
				WindowSwitch(WINDOW_DETAIL);

				// 確保上限よりも減少した場合、上限を超える際に不都合が出ない様に上限超過前に破棄
				for (int i = 0; i < m_QuestParamList.m_BufferSize; i++)
				{
					// A forward entry destroys every icon from the last visit and clears the rows
					// before releasing the list, so old grid children do not pile up.
					Destroy(m_QuestParamList[i].m_QuestObject);
					m_QuestParamList[i] = null;
				}
				// The list is emptied here and refilled further down.
				m_QuestParamList.Release();
			}

			// With no quest table, the page stays empty after the old list has been released.
			if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest == null)
			{
				UnityEngine.Debug.LogError("MasterData Quest None!!");
				return;
			}

			//----------------------------------------------------
			// エリアタイトル データの反映
			//----------------------------------------------------
			// Area名称
			MasterDataArea ArePara = MasterDataUtil.GetAreaParamFromID(MainMenuParam.m_QuestSelectAreaID);
			// An area id that does not resolve leaves the area name, element and type labels as
			// they were.
			if (ArePara != null)
			{
				// Element and type come from the area row.
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_AREA_NAME], ArePara.area_name);

				// 属性
				switch (ArePara.area_element)
				{
					// Values 1 to 6 pick their own sprites; 7 and any unknown value fall back to
					// the same sprite as 1.
					case 1:		UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_QUEST_ELEM], "chara_detail_elem_mu");			break;
					case 2:		UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_QUEST_ELEM], "chara_detail_elem_hi");			break;
					case 3:		UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_QUEST_ELEM], "chara_detail_elem_mizu");			break;
					case 4:		UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_QUEST_ELEM], "chara_detail_elem_hikari");		break;
					case 5:		UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_QUEST_ELEM], "chara_detail_elem_yami");			break;
					case 6:		UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_QUEST_ELEM], "chara_detail_elem_kaze");			break;
					case 7:		UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_QUEST_ELEM], "chara_detail_elem_mu");			break;	// 属性不問
					default:	UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_QUEST_ELEM], "chara_detail_elem_mu");			break;
				}

				// エリアタイプ
				if (ArePara.type == 1)
				{
					// Type 1 gets the normal text in white; every other type gets the limited text
					// in yellow.
					UnityUtil.SetUILabelValue(m_ObjectRefer[(int)OBJECT_QUEST_TYPE_NORMAL], GameTextUtil.GetText("QUEST_SELECT_AREA_NORMAL"));
					UnityUtil.SetUILabelColor(m_ObjectRefer[(int)OBJECT_QUEST_TYPE_NORMAL], ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
				}
				else
				{
					UnityUtil.SetUILabelValue(m_ObjectRefer[(int)OBJECT_QUEST_TYPE_NORMAL], GameTextUtil.GetText("QUEST_SELECT_AREA_LIMITED"));
					UnityUtil.SetUILabelColor(m_ObjectRefer[(int)OBJECT_QUEST_TYPE_NORMAL], ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
				}
			}

			//----------------------------------------------------
			// ビギナーブースト反映
			//----------------------------------------------------
			if (m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER] != null) {
				// text stays empty; it is also used further down to skip empty bonus lines.
				string text = string.Empty;
				// Two sources feed the bonus label: a beginner boost when MainMenuParam has one,
				// or else the area's own amend list.
				if (MainMenuParam.m_BeginnerBoost != null) {
					// Looks up a quest by the area id, so the positive-value checks below use that
					// row and not the selected quest.
					MasterDataQuest quest = MasterDataUtil.GetQuestParamFromAreaID(MainMenuParam.m_QuestSelectAreaID);
					bool messageFlag = false;
					// A boost value of 100 means no change. The label shows only if some boosted
					// value actually has a positive base, for example an EXP boost of 150 on a
					// quest with clear_exp 0 shows nothing.
					if (MainMenuParam.m_BeginnerBoost.boost_stamina_use != 100 && quest != null && quest.quest_stamina > 0) {
						messageFlag = true;
					}
					if (MainMenuParam.m_BeginnerBoost.boost_exp != 100 && quest != null && quest.clear_exp > 0) {
						messageFlag = true;
					}
					if (MainMenuParam.m_BeginnerBoost.boost_money != 100 && quest != null && quest.clear_money > 0) {
						messageFlag = true;
					}
					// The label switch is cleared and refilled, then MessageFixUpdate applies the
					// new text.
					if (messageFlag == true) {
						text = GameTextUtil.GetText("BEGINNER_BOOST_QUEST_LABEL");
						m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].ClrText();
						m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].AddText(text);
						m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].MessageFixUpdate();
					} else {
						m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].ClrText();
					}
				} else {
					// Without a boost, the area parameters are built again from the area id to
					// read its amend list and rates.
					MainMenuSeqQuestSelectArea.AreaParam area = MainMenuUtil.CreateAreaParam(MainMenuParam.m_QuestSelectAreaID);
					if (area.m_QuestSelectAreaAmendFlag == true) {
						MasterDataAreaAmend areaamend;
						string text2 = string.Empty;
						m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].ClrText();
						// Each amend row adds one line: type 1 a fixed stamina message, types 2 to
						// 5 a rate message built from the matching area rate. A value of 100 or an
						// unknown type is logged, and an unknown type adds no line.
						for (int index = 0; index < area.m_AreaMasterDataAmendList.m_BufferSize; ++index) {
							areaamend = area.m_AreaMasterDataAmendList[index];
							text2 = string.Empty;
							if (areaamend.amend_value == 100) {
								UnityEngine.Debug.LogError("AreaAmend Error! - " + areaamend.amend);
							} else {
								switch (areaamend.amend) {
								case 1:
									text2 = GameTextUtil.GetText("MM_QUEST_BONUS_STAMINA");
										break;
								case 2:
									text2 = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_EXP", area.m_QuestSelectAreaAmendEXP);
										break;
								case 3:
									text2 = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_MONEY", area.m_QuestSelectAreaAmendCoin);
										break;
								case 4:
									text2 = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_DROP", area.m_QuestSelectAreaAmendDrop);
										break;
								case 5:
									text2 = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_TICKET", area.m_QuestSelectAreaAmendTicket);
										break;
								default:
									UnityEngine.Debug.LogError("AreaAmend Error! - " + areaamend.amend);
									break;
								}
								// text is empty, so this only skips the empty string left by an
								// unknown amend type.
								if (text2 != text) {
									m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].AddText(text2);
								}
							}
						}
						// Applies the lines that were added, which may be none.
						m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].MessageFixUpdate();
					} else {
						m_BeginnerLabelSwitch[OBJECT_QUEST_BONUS_BEGINNER].ClrText();
					}
				}
			}

			//----------------------------------------------------
			// 選択対象クエスト情報をを準備する
			//----------------------------------------------------
			m_QuestParamList.Alloc(16);
			// Clear resets the list after Alloc(16); rows beyond that starting size go through
			// Add.
			m_QuestParamList.Clear();

			// A quest is kept only when it is non-null, belongs to the selected area and has
			// active equal to 2; master order is kept, and that order sets the serial numbers.
			for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; i++)
			{
				MasterDataQuest Quest = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i];

				if (Quest == null || Quest.area_id != MainMenuParam.m_QuestSelectAreaID || Quest.active != 2)
				{
					continue;
				}

				// エリア情報の中からQuest→QuestFloorとたどり、Underが0のQuest_IDからFixIDが一致の物を取得し
				// (Floor確認は必要)、そのFloor情報の中からEnemyGroup等の情報を取得、EnemyGroupの情報からEnemy情報を取得 OK 
				uint QuestFloorCheck = 0;
				// Counts the quest's top-level floors, those with under equal to 0; these rows are
				// linked to the quest by quest_id matching the quest's fix_id.
				for (int j = 0; j < Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length; j++)
				{
					MasterDataQuestFloor QFloor = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[j];

					if (QFloor == null || QFloor.quest_id != Quest.fix_id || QFloor.under != 0)
					{
						continue;
					}

					QuestFloorCheck++;
				}

				// A quest with no top-level floor is logged and left out of the list entirely.
				if (QuestFloorCheck == 0)
				{
					UnityEngine.Debug.LogError("Quest Floor Assign None! - " + Quest.quest_name);
					continue;
				}

				// チェックマーク管理
				bool bIsQuestClear = false;
				bool bIsQuestPlayable = false;
				// Clear state comes from the player's clear bit flags keyed by fix_id; a cleared
				// quest is also playable.
				if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Quest.fix_id) == true)
				{
					bIsQuestClear = true;
					bIsQuestPlayable = true;
				}

				// データ作成
				QuestParam	Param = new QuestParam();
				Param.m_QuestMasterData = Quest;
				Param.m_QuestObject = null;
				Param.m_QuestObjectParts = null;

				// The boss and pickup lookups resolve enemy ids into chara_ids now, so the icons
				// can be drawn directly later.
				Param.m_EnemyBossID = SearchQuestBoss(Quest.fix_id);
				Param.m_EnemyPickUp = SearchQuestPickup(Quest.fix_id);
				Param.m_QuestFloor = QuestFloorCheck;

				Param.m_QuestClear = bIsQuestClear;
				Param.m_QuestPlayable = bIsQuestPlayable;

				// Rows are added in the same order as the master table.
				m_QuestParamList.Add(Param);
			}

			//----------------------------------------------------
			// クエスト情報が表示領域に対して0の場合はまずいが、発生させないようにデータが作ってある前提なので
			// ここではエラー表示のみ
			//----------------------------------------------------
			if (m_QuestParamList.m_BufferSize <= 0)
			{
				// An empty area stops before the grid and the selection are set up.
				UnityEngine.Debug.LogError("Area Assign Quest None!! - " + MainMenuParam.m_QuestSelectAreaID);
				return;
			}

			//----------------------------------------------------
			// 次クエストの解放を見据えて、数値計算により最終的にクエストの限定解除を行う
			//----------------------------------------------------
			for (int i = 0; i < m_QuestParamList.m_BufferSize; i++)
			{
				// Unlocks the first uncleared quest only. For clear states [yes, yes, no, no],
				// playable becomes [yes, yes, yes, no], so the fourth quest gets no icon.
				if (m_QuestParamList[i].m_QuestClear == false)
				{
					// Cleared quests are already playable, so after this at most one uncleared
					// quest is playable.
					m_QuestParamList[i].m_QuestPlayable = true;
					break;
				}
			}

			//----------------------------------------------------
			// Gridと、その中に入れるオブジェクトを用意
			//----------------------------------------------------
			if (Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon105 != null)
			{
				// Icons are only built when the shared 105 icon template exists; otherwise the
				// list holds data with no icons, and no tap can select a row.
				GameObject ParentObj = UnityUtil.GetChildNode(this.gameObject, "UIGrid");
				GameObject DraggPanObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");

				// アイコン参照
				Vector3 vPosition = Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon105.transform.localPosition;
				// Each clone copies the template's local position and scale, and the grid then
				// lays them out.
				Vector3 vScale = Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon105.transform.localScale;

				// エリアに属するクエストオブジェクトの作成
				// 次クエストの提示状態は、m_QuestParamList[i].m_QuestPlayableを信用する
				for (int i = 0; i < m_QuestParamList.m_BufferSize; i++)
				{
					// プレイアブルでないクエストは割愛
					if (m_QuestParamList[i].m_QuestPlayable == false)
					{
						continue;
					}

					// Overwritten for every playable quest, so after the loop the flag matches the
					// last playable quest processed. That flag drives the ticket or stamina mark
					// below and in WindowSwitch.
					if (m_QuestParamList[i].m_QuestMasterData.quest_ticket > 0)
					{
						m_IsTicketQuest = true;
					}
					else
					{
						m_IsTicketQuest = false;
					}

					// マスター情報
					MasterDataQuest Quest = m_QuestParamList[i].m_QuestMasterData;

					// A row whose area no longer matches is logged and skipped, and keeps no icon.
					if (Quest == null || Quest.area_id != MainMenuParam.m_QuestSelectAreaID)
					{
						UnityEngine.Debug.LogError("Quest Select Error!");
						continue;
					}

					// 最後の突破したエリアで内包するクエストがすべて一回限りの時に介入が必要 数値的にはプレイアブルと判定されるので個別に判定する必要がある
					if (Quest.once == 2)
					{
						// A once-only quest (once equal to 2) that is already cleared stays
						// playable by the rule above, but it gets no icon, so it cannot be tapped.
						if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Quest.fix_id) == true)
						{
							continue;
						}
					}

					// クエスト選択オブジェクトの作成
					m_QuestParamList[i].m_QuestObject = UnityEngine.Object.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon105) as GameObject;
					// Parented under the grid, with the template's scale and position restored
					// after parenting.
					m_QuestParamList[i].m_QuestObject.transform.parent = ParentObj.transform;
					m_QuestParamList[i].m_QuestObject.transform.localScale = vScale;
					m_QuestParamList[i].m_QuestObject.transform.localPosition = vPosition;

					// Each icon shows the serial number i + 1 from the full list, so skipped rows
					// leave gaps in the numbering. It also shows the boss chara_id resolved
					// earlier.
					m_QuestParamList[i].m_QuestObjectParts = m_QuestParamList[i].m_QuestObject.AddComponent<MainMenuPartsCharaIcon>();
					m_QuestParamList[i].m_QuestObjectParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_105;
					m_QuestParamList[i].m_QuestObjectParts.SetDraggablePanel();
					// The serial number is formatted from a localized template with the 1-based
					// index.
					m_QuestParamList[i].m_QuestObjectParts.SetObjectQuestID(string.Format(GameTextUtil.GetText("QUEST_SELECT_QUEST_SERIAL"), i + 1));
					// Shows the boss chara_id stored in the row.
					m_QuestParamList[i].m_QuestObjectParts.SetObjectIcon(m_QuestParamList[i].m_EnemyBossID);

					// 次クエストの提示状態で処理を分ける
					if (m_QuestParamList[i].m_QuestClear == true)
					{
						// Cleared quests show the clear mark only.
						m_QuestParamList[i].m_QuestObjectParts.SetObjectQuestClear();
						m_QuestParamList[i].m_QuestObjectParts.DelObjectQuestWanted();
						m_QuestParamList[i].m_QuestObjectParts.DelObjectQuestion();
					}
					else if (m_QuestParamList[i].m_QuestPlayable == true)
					{
						// The playable uncleared quest shows the wanted mark and the question
						// mark.
						m_QuestParamList[i].m_QuestObjectParts.DelObjectQuestClear();
						m_QuestParamList[i].m_QuestObjectParts.SetObjectQuestWanted();
						m_QuestParamList[i].m_QuestObjectParts.SetObjectQuestion();
					}
					else
					{
						// Reached by no row, because rows that are not playable were skipped
						// above.
						m_QuestParamList[i].m_QuestObjectParts.DelObjectQuestClear();
						m_QuestParamList[i].m_QuestObjectParts.DelObjectQuestWanted();
						m_QuestParamList[i].m_QuestObjectParts.SetObjectQuestion();
					}

					// Turns the clone on once its marks are set.
					UnityUtil.SetObjectEnabled(m_QuestParamList[i].m_QuestObject, true);
				}

				// チケットクエストの場合には、スタミナ表記をチケット表記に切り替え
				if (m_IsTicketQuest == true)
				{
					// Switches the stamina mark for the ticket mark when the last playable quest
					// needs tickets.
					UnityUtil.SetObjectEnabled(m_ObjectRefer[(int)OBJECT_QUEST_MARK_TICKET].gameObject, true);
					UnityUtil.SetObjectEnabled(m_ObjectRefer[(int)OBJECT_QUEST_MARK_STAMINA].gameObject, false);
				}
				else
				{
					UnityUtil.SetObjectEnabled(m_ObjectRefer[(int)OBJECT_QUEST_MARK_TICKET].gameObject, false);
					UnityUtil.SetObjectEnabled(m_ObjectRefer[(int)OBJECT_QUEST_MARK_STAMINA].gameObject, true);
				}

				// Asks the grid to lay out the new children, then resets the drag panel to its
				// start position.
				UIGrid uiGrid = ParentObj.GetComponent<UIGrid>();
				if (uiGrid != null)
				{
					// The grid does the layout on its own update, not during this call.
					uiGrid.repositionNow = true;
				}
				// The drag limit uses a fixed 640 span. SetupQuestParam(-1) then clears the
				// selection, the labels and the enemy slots, and shows the start OFF button.
				UnityUtil.SetDraggablePanelReset(DraggPanObj);

				// 一旦エリアサイズの全画面相当でクランプしている(Grdidの一画面表示数を実測して対応させた方が良いと思われ)
				UnityUtil.SetDraggablePanelAutoLock(DraggPanObj, ParentObj, 640.0f);
			}

			//-------------------
			//クエスト限定反映
			//-------------------
			SetupQuestParam(-1);
		}
	}

	//---------------------------------------------------------------------------
	// クエストパラメータの初期状態をセットアップ
	//---------------------------------------------------------------------------
	// 1.引数がクエストの範囲外の場合は未選択状態(-1)にする
	// 2.表示データ
	//---------------------------------------------------------------------------
	private bool		SetupQuestParam(int nAccessNum)
	{
		// Any index outside the list, including -1, clears the selection and shows the OFF button;
		// the method then goes on to blank the page.
		if (nAccessNum >= m_QuestParamList.m_BufferSize || nAccessNum < 0)
		{
			// -1 is the only value used for no selection.
			m_QuestAccessSelectNum = -1;

			// メイン選択肢の挙動
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_OFF], true);
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_ON], false);
		}
		else
		{
			// A row that is not playable is rejected and the current selection stays as it was.
			if (m_QuestParamList[nAccessNum].m_QuestPlayable == false)
			{
				// プレイ済みは選択に失敗。(スタートの無いクエスト等大半が該当)
				return false;
			}

			// Only a playable, in-range row is stored as the selection.
			m_QuestAccessSelectNum = nAccessNum;
		}

		//------------
		// マスターデータを所持していない場合は扱わない
		//------------
		MasterDataQuest QuestData = null;
		// QuestData stays null exactly when nothing is selected, and every use below is guarded by
		// the same check.
		if (m_QuestAccessSelectNum >= 0)
		{
			QuestData = m_QuestParamList[m_QuestAccessSelectNum].m_QuestMasterData;
		}

		// アイコンの選択判定をメッセージ元に反映
		for (int i = 0; i < m_QuestParamList.m_BufferSize; i++)
		{
			// Rows without an icon are skipped.
			if (m_QuestParamList[i].m_QuestObjectParts == null)
			{
				// Debug:ほとんどのとこで保持平滑VerだとNullが発生
				continue;
			}

			// Active切り替えだと、inactiveにした対象に対してスワイプ挙動で反映されないので、文字を消す等で対応
			if (i == m_QuestAccessSelectNum)
			{
				// 選択中のサブ管理情報
				m_QuestParamList[i].m_QuestObjectParts.SetObjectSelectArea();
			}
			else
			{
				// Highlights only the selected icon and removes the highlight from all the others.
				m_QuestParamList[i].m_QuestObjectParts.DelObjectSelectArea();
			}
		}

		// クエストレベルクエスト
		if (m_QuestAccessSelectNum >= 0)
		{
			// Works out the displayed cost and rewards: a beginner boost takes priority, and
			// otherwise the area amend percentages apply.
			uint amendExp = 0;
			uint amendCoin = 0;
			// The boost conversions are done by MasterDataUtil, which reads the boost held in
			// MainMenuParam.
			if (MainMenuParam.m_BeginnerBoost != null) {
				// The value stored in m_QuestStamina is the one Update compares against the
				// player's stamina at start.
				m_QuestStamina			= MasterDataUtil.ConvertBeginnerBoostStamina(ref MainMenuParam.m_BeginnerBoost, (uint)QuestData.quest_stamina);
				amendExp				= MasterDataUtil.ConvertBeginnerBoostExp(ref MainMenuParam.m_BeginnerBoost, QuestData.clear_exp);
				amendCoin				= MasterDataUtil.ConvertBeginnerBoostMoney(ref MainMenuParam.m_BeginnerBoost, QuestData.clear_money);
			} else {
				// The raw master values are the starting point, and each one is scaled only when
				// its percentage is not 100.
				m_QuestStamina			= (uint)QuestData.quest_stamina;
				amendExp				= (uint)QuestData.clear_exp;
				amendCoin				= (uint)QuestData.clear_money;
				if (MainMenuParam.m_QuestSelectAreaAmendStamina != 100) {
					// Percent scaling with truncation: a cost of 15 at 50 gives 15 × 0.5 = 7.5,
					// stored as 7; an EXP of 120 at 150 gives 180.
					m_QuestStamina = (uint)((float)m_QuestStamina * ((float)MainMenuParam.m_QuestSelectAreaAmendStamina / 100.0f));
				}
				if (MainMenuParam.m_QuestSelectAreaAmendEXP != 100) {
					amendExp = (uint)((float)amendExp * ((float)MainMenuParam.m_QuestSelectAreaAmendEXP / 100.0f));
				}
				if (MainMenuParam.m_QuestSelectAreaAmendCoin != 100) {
					amendCoin = (uint)((float)amendCoin * ((float)MainMenuParam.m_QuestSelectAreaAmendCoin / 100.0f));
				}
			}

			int nUserMaxStamina = 0;
			uint nUserStamina = 0;
			// Stores the selected quest's ticket cost in MainMenuParam.
			MainMenuParam.m_QuestNeedTicketNum = QuestData.quest_ticket;
			string	AreaRewardMsg = string.Empty;

			// The plain reward line is the EXP text and the coin text joined by a slash, using the
			// amended values.
			AreaRewardMsg = string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_EXP"), amendExp) + "/" + string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_COIN"), amendCoin);

			// Fills the detail labels for the selected quest; the serial number is the 1-based
			// list index, the same as on the icon.
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_SERIAL_NUM], string.Format(GameTextUtil.GetText("QUEST_SELECT_QUEST_SERIAL"), m_QuestAccessSelectNum + 1));
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_STORY], QuestData.story);
			// The floor count comes from the top-level floor count gathered in PageSwitchSetting.
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_FLOOR], m_QuestParamList[m_QuestAccessSelectNum].m_QuestFloor);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_NAME], QuestData.quest_name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_REQARD], AreaRewardMsg);

			// Ticket quests show the ticket cost and compare it with the tickets held; other
			// quests show the amended stamina and compare it with current stamina.
			if (QuestData.quest_ticket > 0)
			{
				// The cost label shows the ticket count instead of stamina.
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_STAMINA], QuestData.quest_ticket);
				nUserStamina =  Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_ticket;
				nUserMaxStamina = QuestData.quest_ticket;
			}
			else
			{
				// Stamina quests show m_QuestStamina, so the label matches what the start check
				// uses.
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_STAMINA], m_QuestStamina);
				nUserStamina =  Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now;
				nUserMaxStamina = (int)m_QuestStamina;
			}

			// With a boost, only the stamina boost label of a ticket quest is cleared here;
			// without a boost, both boost labels are cleared before they may be refilled below.
			if (MainMenuParam.m_BeginnerBoost != null) {
				if (QuestData.quest_ticket != 0) {
					if (m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] != null) {
						m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
					}
				}
			} else {
				if (m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] != null) {
					m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
				}
				if (m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] != null) {
					m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].ClrText();
				}
			}

			// スタミナ足りてなかった場合にはNGの色をつける
			UILabel LabelStamina = null;
			// Gets the UILabel on the cost label so its colour can show whether the player can
			// pay.
			if (m_ObjectRefer[OBJECT_QUEST_STAMINA] != null || m_ObjectRefer[OBJECT_QUEST_MARK_TICKET] != null)
			{
				LabelStamina = m_ObjectRefer[OBJECT_QUEST_STAMINA].GetComponent<UILabel>();
			}
			if (LabelStamina != null && QuestData != null)
			{
				// The cost is compared with what the player holds. For example, a cost of 30
				// against 20 held turns the cost red and hides the boosted cost.
				if (nUserMaxStamina > nUserStamina)
				{
					LabelStamina.color = Color.red;
					if (m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] != null) {
						m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
					}
				}
				else
				{
					// When affordable, the cost is white, and if an area stamina amend applies and
					// the quest has a positive base cost, the amended cost is shown on the boost
					// label.
					LabelStamina.color = Color.white;
					// Without an area stamina amend, this label is left as it was.
					if (MainMenuParam.m_QuestSelectAreaAmendStamina != 100) {
						if (QuestData != null && QuestData.quest_stamina > 0) {
							m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
							m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].AddText(m_QuestStamina.ToString());
							m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].MessageFixUpdate();
						} else {
							m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
						}
					}
				}
				// Since && binds tighter than ||, this runs when EXP is amended with a positive
				// result, or when coin is amended with a positive result.
				if (MainMenuParam.m_QuestSelectAreaAmendEXP != 100 && amendExp > 0 || MainMenuParam.m_QuestSelectAreaAmendCoin != 100 && amendCoin > 0) {
					string amendAreaRewardExpMsg	= string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_EXP"), amendExp);
					string amendAreaRewardCoinMsg	= string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_COIN"), amendCoin);
					string amendAreaRewardCoinSlash	= "/";
					// The side that is not amended, and the slash, get white colour tags so that
					// only the amended part keeps the label's yellow.
					if (MainMenuParam.m_QuestSelectAreaAmendEXP == 100) {
						amendAreaRewardExpMsg		= "[ffffff]" + amendAreaRewardExpMsg + "[-]";
						amendAreaRewardCoinSlash	= "[ffffff]/[-]";
					}
					if (MainMenuParam.m_QuestSelectAreaAmendCoin == 100) {
						amendAreaRewardCoinMsg		= "[ffffff]" + amendAreaRewardCoinMsg + "[-]";
						amendAreaRewardCoinSlash	= "[ffffff]/[-]";
					}
					// Replaces the boost reward line with the tagged text and applies it.
					m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].ClrText();
					AreaRewardMsg = string.Format(amendAreaRewardExpMsg + amendAreaRewardCoinSlash + amendAreaRewardCoinMsg);
					m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].AddText(AreaRewardMsg);
					m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].MessageFixUpdate();
				}
			}
		}
		else
		{
			// With no selection, the serial label shows 0, the other labels are set to a single
			// space, and both boost labels are cleared.
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_SERIAL_NUM], string.Format(GameTextUtil.GetText("QUEST_SELECT_QUEST_SERIAL"), 0));
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_STORY], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_FLOOR], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_STAMINA], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_NAME], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_QUEST_REQARD], " ");
			if (m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] != null) {
				m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
			}
			if (m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] != null) {
				m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].ClrText();
			}
		}

		// ボスアイコン反映
		if (m_QuestAccessSelectNum >= 0)
		{
			// The boss slot repeats the selected row's boss icon, with clear or wanted marks
			// depending on clear state.
			m_QuestEnemyParts[ENEMY_BOSS].SetObjectIcon(m_QuestParamList[m_QuestAccessSelectNum].m_EnemyBossID);
			if (m_QuestParamList[m_QuestAccessSelectNum].m_QuestClear == true)
			{
				m_QuestEnemyParts[ENEMY_BOSS].SetObjectQuestClear();
				m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestWanted();
				m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestion();
				m_QuestEnemyParts[ENEMY_BOSS].DelObjectSelectNG();
			}
			else
			{
				m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestClear();
				m_QuestEnemyParts[ENEMY_BOSS].SetObjectQuestWanted();
				m_QuestEnemyParts[ENEMY_BOSS].SetObjectQuestion();
				m_QuestEnemyParts[ENEMY_BOSS].DelObjectSelectNG();
			}
		}
		else
		{
			// With no selection, the boss slot has no icon and shows the NG mark.
			m_QuestEnemyParts[ENEMY_BOSS].SetObjectIcon(null);
			m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestWanted();
			m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestClear();
			m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestion();
			m_QuestEnemyParts[ENEMY_BOSS].SetObjectSelectNG();
		}

		// 敵情報パーツ参照
		MainMenuPartsCharaIcon[] MenuPartsEnemy = new MainMenuPartsCharaIcon[ENEMY_MAX - 1];

		// Pickup slots 1 to 5 are shifted down to 0 to 4 so they line up with the indices of the
		// pickup array.
		MenuPartsEnemy[ENEMY_PICK_1 - 1] = m_QuestEnemyParts[ENEMY_PICK_1];
		MenuPartsEnemy[ENEMY_PICK_2 - 1] = m_QuestEnemyParts[ENEMY_PICK_2];
		MenuPartsEnemy[ENEMY_PICK_3 - 1] = m_QuestEnemyParts[ENEMY_PICK_3];
		MenuPartsEnemy[ENEMY_PICK_4 - 1] = m_QuestEnemyParts[ENEMY_PICK_4];
		MenuPartsEnemy[ENEMY_PICK_5 - 1] = m_QuestEnemyParts[ENEMY_PICK_5];

		// 敵情報パーツ初期化
		if (m_QuestAccessSelectNum < 0)
		{
			// 未選択状態
			for (uint i = 0; i < (uint)(ENEMY_MAX - 1); ++i)
			{
				// Every pickup slot is emptied and marked NG when nothing is selected.
				if (MenuPartsEnemy[i] == null)
				{
					continue;
				}

				MenuPartsEnemy[i].SetObjectIcon(null);
				MenuPartsEnemy[i].SetObjectSelectNG();
			}
		}
		else
		{
			// 表示
			uint [] unEnemyPickUpID = m_QuestParamList[m_QuestAccessSelectNum].m_EnemyPickUp;
			// Counts how many slots the pickup array filled; the loop further down empties every
			// slot from that count on.
			uint unSetLoopCount = 0;
			if (unEnemyPickUpID != null)
			{
				// A null pickup array, from a quest row that was not found, leaves every slot to
				// the emptying loop.
				for (uint i = 0; i < (uint)unEnemyPickUpID.Length; ++i)
				{
					// Y字にすることでスコープ保護してるつもり
					if ((uint)(ENEMY_MAX - 1) < (uint)i || MenuPartsEnemy[i] == null)
					{
						continue;
					}

					// A zero entry, left when fewer than five enemies were found, is shown as an
					// empty NG slot.
					if (unEnemyPickUpID[i] == 0)
					{
						MenuPartsEnemy[ i ].SetObjectIcon( null );
						MenuPartsEnemy[ i ].SetObjectSelectNG();
					}
					else
					{
						MenuPartsEnemy[ i ].SetObjectIcon(unEnemyPickUpID[i]);
						MenuPartsEnemy[ i ].DelObjectSelectNG();
					}
				}
				// The pickup array always has 5 entries, so the emptying loop below has nothing
				// left to do in that case.
				unSetLoopCount = (uint)unEnemyPickUpID.Length;
			}
			// Empties slots from unSetLoopCount upward; for a null array that means all five
			// slots.
			for (uint i = unSetLoopCount; i < (uint)(ENEMY_MAX - 1); ++i)
			{
				if (MenuPartsEnemy[i] == null)
				{
					continue;
				}

				MenuPartsEnemy[ i ].SetObjectIcon( null );
				MenuPartsEnemy[ i ].SetObjectSelectNG();
			}
		}

		// ページ選択状態チェック
		if (m_QuestAccessSelectNum >= 0)
		{
			// OnボタンのActiveチェックで存在していない時にはEffect出す
			if (UnityUtil.ChkObjectEnabled(m_ObjectLinker[LINKER_QUEST_ON]) == false)
			{
				// Plays the highlight effect at the start button only when it goes from off to on,
				// so choosing another quest does not play it again.
				Vector3 PosEffect = m_ObjectLinker[LINKER_QUEST_ON].transform.position;
				Singleton<EffectManager>.Instance.CreateEffect2D(ref PosEffect, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM, this.gameObject);
			}
			// Only one of the two start buttons is active at any time.
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_OFF], false);
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_ON], true);
		}
		else
		{
			// Nothing selected, so the OFF button is shown.
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_OFF], true);
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_ON], false);
		}
		// true means the index was applied or the selection was cleared.
		return true;
	}

	//---------------------------------------------------------------------------
	// 解説閲覧ウインドウ切り替え
	//---------------------------------------------------------------------------
	private void		WindowSwitch(int nWindowType)
	{
		// Stored before the switch, so even WINDOW_NONE or an invalid value is what a later back
		// return restores.
		m_WindowNow = nWindowType;

		switch (nWindowType)
		{
		// WINDOW_NONE leaves both tab bodies as they were; an unknown value is logged and likewise
		// leaves them alone.
		case WINDOW_NONE:
			break;
		case WINDOW_DETAIL:
			UnityUtil.SetObjectEnabled(m_WindowCurrentDetail, true);
			UnityUtil.SetObjectEnabled(m_WindowCurrentStory, false);
			break;
		case WINDOW_STORY:
			UnityUtil.SetObjectEnabled(m_WindowCurrentDetail, false);
			UnityUtil.SetObjectEnabled(m_WindowCurrentStory, true);
			break;
		default:
			UnityEngine.Debug.LogError("WindowSwitch Type Error!");
			break;
		}

		// チケットクエストの場合には、スタミナ表記をチケット表記に切り替え
		if (m_IsTicketQuest == true)
		{
			// Applies the same mark choice as PageSwitchSetting, using whatever m_IsTicketQuest
			// was last set to.
			UnityUtil.SetObjectEnabled(m_ObjectRefer[(int)OBJECT_QUEST_MARK_TICKET].gameObject, true);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[(int)OBJECT_QUEST_MARK_STAMINA].gameObject, false);
		}
		else
		{
			UnityUtil.SetObjectEnabled(m_ObjectRefer[(int)OBJECT_QUEST_MARK_TICKET].gameObject, false);
			UnityUtil.SetObjectEnabled(m_ObjectRefer[(int)OBJECT_QUEST_MARK_STAMINA].gameObject, true);
		}

		// ページ選択状態チェック
		if (m_QuestAccessSelectNum >= 0)
		{
			// OnボタンのActiveチェックで存在していない時にはEffect出す
			if (UnityUtil.ChkObjectEnabled(m_ObjectLinker[LINKER_QUEST_ON]) == false)
			{
				// Same start-button sync as at the end of SetupQuestParam, with the effect only on
				// the off-to-on change.
				Vector3 PosEffect = m_ObjectLinker[LINKER_QUEST_ON].transform.position;
				Singleton<EffectManager>.Instance.CreateEffect2D(ref PosEffect, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM, this.gameObject);
			}
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_OFF], false);
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_ON], true);
		}
		else
		{
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_OFF], true);
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_QUEST_ON], false);
		}
	}

	//---------------------------------------------------------------------------
	// クエスト内のボスキャラを検索する
	//---------------------------------------------------------------------------
	private uint		SearchQuestBoss(uint unQuestID)
	{
		// A quest id that does not resolve logs an error and returns 1.
		MasterDataQuest QuestPara = MasterDataUtil.GetQuestParamFromID(unQuestID);
		if (QuestPara == null)
		{
			UnityEngine.Debug.LogError("Master Data None!");
			// 1 is the fallback chara_id, used here and when no boss is found.
			return 1;
		}

		// Scans the floor table from the end, so the boss is taken from the matching floor with
		// the highest table index that has a boss group.
		for (int i = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length - 1; i >= 0; i--)
		{
			MasterDataQuestFloor QFloor = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[i];

			// Only floors of this quest that have a nonzero boss group are considered.
			if (QFloor == null || QFloor.quest_id != QuestPara.fix_id || QFloor.boss_group_id == 0)
			{
				continue;
			}

			// A group or enemy that does not resolve is logged, and the scan moves on to the next
			// earlier floor.
			MasterDataEnemyGroup EnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID(QFloor.boss_group_id);
			if (EnemyGroup == null)
			{
				UnityEngine.Debug.LogError("EnemyGroup None! - " + QFloor.boss_group_id);
				continue;
			}

			// The boss is the group's first enemy, converted to its chara_id.
			MasterDataParamEnemy EnemyData = MasterDataUtil.GetEnemyParamFromID(EnemyGroup.enemy_id_1);
			if (EnemyData == null)
			{
				UnityEngine.Debug.LogError("EnemyData None! - " + EnemyGroup.enemy_id_1);
				continue;
			}

			// Returns at the first floor that resolves fully.
			return EnemyData.chara_id;
		}

		// Reached when no floor of the quest has a boss that resolves.
		return 1;
	}

	//---------------------------------------------------------------------------
	// クエスト内に出現する敵から5体を抽出
	//---------------------------------------------------------------------------
	private uint[]		SearchQuestPickup(uint unQuestID)
	{
		// Result slots start at 0, which SetupQuestParam shows as empty.
		uint[] unEnemyPickUpProvi = new uint[5];
		unEnemyPickUpProvi[0] = 0;
		unEnemyPickUpProvi[1] = 0;
		unEnemyPickUpProvi[2] = 0;
		unEnemyPickUpProvi[3] = 0;
		unEnemyPickUpProvi[4] = 0;

		// Number of slots filled so far; it is also where the next chara_id is written.
		uint		unEnemyPickUpNum = 0;
		// Marks that the first boss floor found has been passed over.
		bool		bIsBossEnemySearch = false;

		// A missing quest returns null instead of an array.
		MasterDataQuest QuestPara = MasterDataUtil.GetQuestParamFromID(unQuestID);
		if (QuestPara == null)
		{
			UnityEngine.Debug.LogError("Master Data None!");
			// The caller stores this null in m_EnemyPickUp.
			return null;
		}

		// 高い階層を優先してボスを取得。次に通常階層の敵をPickUpする為にBoss格納 OK
		for (int i = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length - 1; i >= 0; i--)
		{
			MasterDataQuestFloor QFloor = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[i];

			if (QFloor == null || QFloor.quest_id != QuestPara.fix_id || QFloor.boss_group_id == 0)
			{
				continue;
			}

			MasterDataEnemyGroup EnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID(QFloor.boss_group_id);
			if (EnemyGroup == null)
			{
				UnityEngine.Debug.LogError("EnemyGroup None! - " + QFloor.boss_group_id);
				continue;
			}

			// 見る部屋を変える為に初回チェックを設けている
			// 一部屋目は全クエストに存在する設計だが、その情報を除外する仕組み という理解
			if (bIsBossEnemySearch == false)
			{
				// The first boss floor found, the highest table index and the same floor
				// SearchQuestBoss reports, is skipped. Its group still has to resolve, because the
				// group lookup above comes first.
				bIsBossEnemySearch = true;
				continue;
			}

			MasterDataParamEnemy EnemyData = MasterDataUtil.GetEnemyParamFromID(EnemyGroup.enemy_id_1);
			if (EnemyData == null)
			{
				UnityEngine.Debug.LogError("EnemyData None! - " + EnemyGroup.enemy_id_1);
				continue;
			}

			// 格納
			unEnemyPickUpProvi[unEnemyPickUpNum] = EnemyData.chara_id;
			// Each later boss floor adds its first enemy's chara_id, with no duplicate check in
			// this loop.
			unEnemyPickUpNum++;
			// Stops as soon as all 5 slots are filled.
			if (unEnemyPickUpNum >= unEnemyPickUpProvi.Length)
			{
				return unEnemyPickUpProvi;
			}
		}

		// 通常敵
		for (int i = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length - 1; i >= 0; i--)
		{
			MasterDataQuestFloor QFloor = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[i];

			// The second pass looks only at this quest's floors that have a boss group, again from
			// the last table index back.
			if (QFloor == null || QFloor.quest_id != QuestPara.fix_id || QFloor.boss_group_id == 0)
			{
				continue;
			}

			// The floor's seven enemy group ids are gathered, and zeros are skipped as empty.
			uint[] unEnemyGroupID = new uint[7];
			unEnemyGroupID[0] = QFloor.enemy_group_id_1;
			unEnemyGroupID[1] = QFloor.enemy_group_id_2;
			unEnemyGroupID[2] = QFloor.enemy_group_id_3;
			unEnemyGroupID[3] = QFloor.enemy_group_id_4;
			unEnemyGroupID[4] = QFloor.enemy_group_id_5;
			unEnemyGroupID[5] = QFloor.enemy_group_id_6;
			unEnemyGroupID[6] = QFloor.enemy_group_id_7;

			for (int j = 0; j < unEnemyGroupID.Length; j++)
			{
				// An empty group id is skipped.
				if (unEnemyGroupID[j] == 0)
				{
					continue;
				}

				// 対象EnemyGroupのパラメータ
				MasterDataEnemyGroup EnemyGroupPara = MasterDataUtil.GetEnemyGroupParamFromID(unEnemyGroupID[j]);
				if (EnemyGroupPara == null)
				{
					continue;
				}

				// 対象Enemyパラメータ
				uint[] unEnemyID = new uint[7];
				// The group's seven enemy ids are gathered in the same way, so at most 49 enemies
				// are checked per floor.
				unEnemyID[0] = EnemyGroupPara.enemy_id_1;
				unEnemyID[1] = EnemyGroupPara.enemy_id_2;
				unEnemyID[2] = EnemyGroupPara.enemy_id_3;
				unEnemyID[3] = EnemyGroupPara.enemy_id_4;
				unEnemyID[4] = EnemyGroupPara.enemy_id_5;
				unEnemyID[5] = EnemyGroupPara.enemy_id_6;
				unEnemyID[6] = EnemyGroupPara.enemy_id_7;

				for (int k = 0; k < unEnemyID.Length; k++)
				{
					// Zero enemy ids are empty and skipped, and enemies that do not resolve are
					// logged and skipped.
					if (unEnemyID[k] == 0)
					{
						continue;
					}

					// 対象Enemyのパラメータ
					MasterDataParamEnemy EnemyData = MasterDataUtil.GetEnemyParamFromID(unEnemyID[k]);
					if (EnemyData == null)
					{
						UnityEngine.Debug.LogError("EnemyData None! - " + EnemyGroupPara.enemy_id_1);
						continue;
					}

					// 重複チェック、格納
					bool bIsDupChk = false;
					// Only the filled slots are searched, so a chara_id already taken from a boss
					// or from an earlier group is not added again.
					for (int l = 0; l < unEnemyPickUpNum; l++)
					{
						if (unEnemyPickUpProvi[l] == EnemyData.chara_id)
						{
							bIsDupChk = true;
							break;
						}
					}

					// Skips a chara_id that is already in the result.
					if (bIsDupChk == true)
					{
						continue;
					}

					// 格納
					unEnemyPickUpProvi[unEnemyPickUpNum] = EnemyData.chara_id;
					// Fills the next slot and returns once 5 unique chara_ids are collected.
					unEnemyPickUpNum++;
					if (unEnemyPickUpNum >= unEnemyPickUpProvi.Length)
					{
						return unEnemyPickUpProvi;
					}
				}
			}
		}
		// Fewer than 5 matches leave the remaining slots at 0.
		return unEnemyPickUpProvi;
	}
}
