/*
 * Drives a three-level quest picker. Area categories, the areas in the chosen category and the
 * quests in the chosen area are each shown as rows cloned into a draggable grid, and a
 * detail/story window describes the chosen quest. PageSwitchSetting runs whenever the page becomes
 * active. On a fresh entry it picks behaviour flags from the previous page, rebuilds the category
 * list and restores a direct or saved selection; on a return it only refreshes highlights and
 * buttons. Selection cascades: SelectAreaCateList rebuilds areas through SetAreaList,
 * SelectAreaList rebuilds quests through SetQuestList, and SelectQuestList fills the window
 * through SetQuestInfo. Each level records its id and row index both here and in MainMenuParam
 * statics that later pages read. Update polls the tutorial, open dialogs and touch releases every
 * frame and turns them into selections, dialogs or page switch requests.
 */
using System;
using UnityEngine;

public class MainMenuSeqQuestSelect : MainMenuSeq
{

	/// <summary>
	/// Tab identifiers stored in m_WindowNow. WindowSwitch matches the literal values -1, 0 and 1,
	/// which equal these constants; -1 only records the value and leaves both panes untouched.
	/// </summary>
	private const int WINDOW_NONE = -1;

	private const int WINDOW_DETAIL = 0;

	private const int WINDOW_STORY = 1;

	private const int WINDOW_MAX = 2;

	/// <summary>
	/// Indexes into m_ObjectLinker, the tappable buttons found in Start.
	/// </summary>
	private const int LINKER_BACK = 0;

	private const int LINKER_QUEST_FIX = 1;

	private const int LINKER_QUEST_ON = 2;

	private const int LINKER_QUEST_OFF = 3;

	private const int LINKER_EVOL_QUEST_ON = 4;

	private const int LINKER_WINDOW_DETAIL = 5;

	private const int LINKER_WINDOW_STORY = 6;

	private const int LINKER_OUTLINE_DISP = 7;

	private const int LINKER_LIMIT_DISP = 8;

	private const int LINKER_ABILITY_DISP = 9;

	/// <summary>
	/// Length of m_ObjectLinker; the indexes above must stay below it.
	/// </summary>
	private const int LINKER_MAX = 10;

	/// <summary>
	/// Indexes into m_ObjectRefer, which Start fills by child name. Slot 0 is not assigned, and
	/// slots 15 to 17 are used only as indexes into m_BeginnerLabelSwitch. Both arrays are
	/// OBJECT_MAX long.
	/// </summary>
	private const int OBJECT_QUEST_SERIAL_NUM = 1;

	private const int OBJECT_QUEST_STORY = 2;

	private const int OBJECT_QUEST_FLOOR = 3;

	private const int OBJECT_QUEST_STAMINA = 4;

	private const int OBJECT_QUEST_AREA_NAME = 5;

	private const int OBJECT_QUEST_NAME = 6;

	private const int OBJECT_QUEST_REWARD_MSG = 7;

	private const int OBJECT_QUEST_REQARD = 8;

	private const int OBJECT_QUEST_TYPE_NORMAL = 9;

	private const int OBJECT_QUEST_EVOLVE_MSG = 10;

	private const int OBJECT_QUEST_EVOLVE_COST = 11;

	private const int OBJECT_QUEST_ELEM = 12;

	private const int OBJECT_QUEST_MARK_TICKET = 13;

	private const int OBJECT_QUEST_MARK_STAMINA = 14;

	private const int OBJECT_QUEST_STAMINA_BEGINNER = 15;

	private const int OBJECT_QUEST_REQARD_BEGINNER = 16;

	private const int OBJECT_QUEST_EVOL_COST_BEGINNER = 17;

	private const int OBJECT_QUEST_LINE_LEFT = 18;

	private const int OBJECT_QUEST_LINE_RIGHT = 19;

	private const int OBJECT_MAX = 20;

	/// <summary>
	/// Indexes into m_QuestEnemy and m_QuestEnemyParts. Slot 0 holds the boss icon at SIZE_105.
	/// Slots 1 to 5 hold smaller icons that SetQuestInfo fills from QuestParam.m_EnemyPickUp
	/// entries 0 to 4.
	/// </summary>
	private const int ENEMY_BOSS = 0;

	private const int ENEMY_PICK_1 = 1;

	private const int ENEMY_PICK_2 = 2;

	private const int ENEMY_PICK_3 = 3;

	private const int ENEMY_PICK_4 = 4;

	private const int ENEMY_PICK_5 = 5;

	private const int ENEMY_MAX = 6;

	/// <summary>
	/// Behaviour flags chosen in PageSwitchSetting from the page the player came from. Almost every
	/// list builder and Update reads them, so they must be set before any list is rebuilt.
	/// </summary>
	private MainMenuSeqQuestSelect.QuestSelectPageParam m_QuestSelectParam = new MainMenuSeqQuestSelect.QuestSelectPageParam();

	private GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];

	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];

	/// <summary>
	/// Roots of the three lists. Start caches their "UIGrid" and "UIDraggablePanel" children; the
	/// "UIScrollBar" child is looked up only when a selection has to be scrolled into view.
	/// </summary>
	private GameObject m_AreaCateListCurrent;

	private GameObject m_AreaListCurrent;

	private GameObject m_QuestListCurrent;

	/// <summary>
	/// Parents of the cloned row objects. Their transform.childCount is the row count used when
	/// computing a scroll position, so rows are unparented before they are destroyed.
	/// </summary>
	private GameObject m_AreaCateDragGridObj;

	private GameObject m_AreaDragGridObj;

	private GameObject m_QuestDragGridObj;

	private GameObject m_AreaCateDraggablePanelObj;

	private GameObject m_AreaDraggablePanelObj;

	private GameObject m_QuestDraggablePanelObj;

	/// <summary>
	/// Added to each draggable panel in Start. Update reads m_DraggablePanelMoved to ignore a
	/// release that ended a drag, and UpdateAreaIconCull reads it to decide whether labels need
	/// culling.
	/// </summary>
	private DraggablePanelMoveCheck m_AreaCateListMoveChk;

	private DraggablePanelMoveCheck m_AreaListMoveChk;

	private DraggablePanelMoveCheck m_QuestListMoveChk;

	/// <summary>
	/// First and last row objects created in each list. UpdateAreaIconCull keeps their labels shown
	/// even when off screen. The fresh-entry path clears them, and a non-null
	/// m_AreaCateObjectNormalLast is required before the category list scrolls to its end.
	/// </summary>
	private GameObject m_AreaCateObjectNormalFirst;

	private GameObject m_AreaCateObjectNormalLast;

	private GameObject m_AreaObjectNormalFirst;

	private GameObject m_AreaObjectNormalLast;

	private GameObject m_QuestObjectNormalFirst;

	private GameObject m_QuestObjectNormalLast;

	/// <summary>
	/// Optional labels for boosted stamina, reward and evolve cost. When a label exists, its
	/// CtrUILabelSwitch is stored in m_BeginnerLabelSwitch; when it is missing, those slots stay
	/// null.
	/// </summary>
	private GameObject m_BeginnerBonusLabelMsg;

	private GameObject m_BeginnerCostLabelMsg;

	private GameObject m_BeginnerEvolveCostLabelMsg;

	/// <summary>
	/// Only slots OBJECT_QUEST_STAMINA_BEGINNER, OBJECT_QUEST_REQARD_BEGINNER and
	/// OBJECT_QUEST_EVOL_COST_BEGINNER are ever filled, by Start and again by SetQuestInfo. Readers
	/// null-check these slots before clearing them.
	/// </summary>
	private CtrUILabelSwitch[] m_BeginnerLabelSwitch = new CtrUILabelSwitch[OBJECT_MAX];

	/// <summary>
	/// Dialogs this page opened itself. While one of them is non-null, Update handles only that
	/// dialog and returns, so no other input is processed. The shortage field is reused for both
	/// the stamina and the ticket message.
	/// </summary>
	private Dialog m_UnitOverDialog;

	private Dialog m_DialogErrorShortStaminaLow;

	private Dialog m_DialogAreaNothing;

	/// <summary>
	/// Becomes true when the stamina recovery dialog opens from the start button. Once that dialog
	/// is gone and MainMenuParam.m_StaminaRecoveryExec reports a recovery, Update opens
	/// m_DialogCheck and resets this flag.
	/// </summary>
	private bool m_IsDialogStamina;

	/// <summary>
	/// Confirmation shown after a stamina recovery. Its first button starts the selected quest,
	/// with the same parameters as the start button, provided stamina now covers the cost.
	/// </summary>
	private Dialog m_DialogCheck;

	/// <summary>
	/// Row indexes into the sorted param lists; -1 means nothing is selected. SetAreaCateList,
	/// SetAreaList and SetQuestList reset the levels below them. Many readers index the lists
	/// directly with these values.
	/// </summary>
	private int m_SelectNowAreaCateNum = -1;

	private int m_SelectNowAreaNum = -1;

	private int m_SelectNowQuestNum = -1;

	/// <summary>
	/// fix_id values of the current selection, with 0 meaning none. The Select methods return early
	/// when asked for the same non-zero id again, so a repeated tap does not rebuild the lists
	/// below.
	/// </summary>
	private uint m_SelectNowAreaCateId;

	private uint m_SelectNowAreaId;

	private uint m_SelectNowQuestId;

	/// <summary>
	/// Category, area and quest ids derived by GetQuestSelectInfoFmQuestId when the page opens on a
	/// given quest. The direct-entry path selects them level by level, and SortAreaListEvol keeps
	/// only the area equal to m_DirectAreaId.
	/// </summary>
	private uint m_DirectAreaCateId;

	private uint m_DirectAreaId;

	private uint m_DirectQuestId;

	private GameObject m_WindowCurrentDetail;

	private GameObject m_WindowCurrentStory;

	private GameObject m_TabTitleDetail;

	private GameObject m_TabTitleStory;

	/// <summary>
	/// Last value passed to WindowSwitch. It is replayed when the page is returned to, so the tab
	/// the player left on is restored.
	/// </summary>
	private int m_WindowNow = -1;

	/// <summary>
	/// Rows of each list in display order, pairing master data with the cloned row object. The
	/// Release*ListInfo methods destroy the row objects before a rebuild; m_SelectNow*Num index
	/// into these lists.
	/// </summary>
	private TemplateList<MainMenuSeqQuestSelect.AreaCateParam> m_AreaCateParamList = new TemplateList<MainMenuSeqQuestSelect.AreaCateParam>();

	private TemplateList<MainMenuSeqQuestSelect.AreaParam> m_AreaParamList = new TemplateList<MainMenuSeqQuestSelect.AreaParam>();

	private TemplateList<MainMenuSeqQuestSelect.QuestParam> m_QuestParamList = new TemplateList<MainMenuSeqQuestSelect.QuestParam>();

	private GameObject[] m_QuestEnemy = new GameObject[ENEMY_MAX];

	private MainMenuPartsCharaIcon[] m_QuestEnemyParts = new MainMenuPartsCharaIcon[ENEMY_MAX];

	/// <summary>
	/// Set by SetQuestList from the last playable quest it visits: a quest_ticket above 0 shows the
	/// ticket mark instead of the stamina mark. WindowSwitch applies it again on every tab change.
	/// </summary>
	private bool m_IsTicketQuest;

	private Color m_ColorWhite;

	private Color m_ColorYellow;

	private Color m_ColorGray;

	/// <summary>
	/// UIButtonColor components fetched lazily from the limit and ability buttons. Disabling one
	/// stops the button's colour feedback; the label colour is set to yellow or gray alongside it,
	/// to show whether there is anything to open.
	/// </summary>
	private UIButtonColor m_QuestLimitColor;

	private UIButtonColor m_EnemyAbilityColor;

	/// <summary>
	/// Under-message text captured at the end of a fresh entry and sent to MainMenuFixPlayerParam
	/// again when the page is returned to.
	/// </summary>
	private string m_HeaderMsg = string.Empty;

	/// <summary>
	/// Animations on the start buttons. They are played when a quest becomes selected or when a
	/// selected quest is highlighted again after a return.
	/// </summary>
	private Animation m_BtnQuestSelectAnimation;

	private Animation m_BtnQuestSelectEvolAnimation;

	/// <summary>
	/// True once ChkListElementShowNum has run, so the visible-row counts are computed only on the
	/// first fresh entry of this instance.
	/// </summary>
	private bool bChkFst;

	/// <summary>
	/// How many rows fit in each list's viewport. A selection at or past this index makes the
	/// fresh-entry path scroll the list so the row is visible.
	/// </summary>
	private uint m_AreaCateListElemShowNum;

	private uint m_AreaListElemShowNum;

	private uint m_QuestListElemShowNum;

	/// <summary>
	/// Caches every child node this page uses, by name, and attaches the components it needs. It
	/// must run before PageSwitchSetting or Update touch the arrays. Lookups by name return
	/// whatever the hierarchy holds, so a renamed node leaves a null slot.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.m_AreaCateListCurrent = UnityUtil.GetChildNode(base.gameObject, "AreaCateList");
		this.m_AreaListCurrent = UnityUtil.GetChildNode(base.gameObject, "AreaList");
		this.m_QuestListCurrent = UnityUtil.GetChildNode(base.gameObject, "QuestList");
		this.m_AreaCateDragGridObj = UnityUtil.GetChildNode(this.m_AreaCateListCurrent, "UIGrid");
		this.m_AreaDragGridObj = UnityUtil.GetChildNode(this.m_AreaListCurrent, "UIGrid");
		this.m_QuestDragGridObj = UnityUtil.GetChildNode(this.m_QuestListCurrent, "UIGrid");
		this.m_WindowCurrentDetail = UnityUtil.GetChildNode(base.gameObject, "TabWindowDetail");
		this.m_WindowCurrentStory = UnityUtil.GetChildNode(base.gameObject, "TabWindowStory");
		this.m_TabTitleDetail = UnityUtil.GetChildNode(base.gameObject, "TabTitleDetail");
		this.m_TabTitleStory = UnityUtil.GetChildNode(base.gameObject, "TabTitleStory");
		this.m_ObjectLinker[LINKER_BACK] = UnityUtil.GetChildNode(base.gameObject, "ButtonBack");
		this.m_ObjectLinker[LINKER_QUEST_FIX] = UnityUtil.GetChildNode(base.gameObject, "ButtonQuestFix");
		this.m_ObjectLinker[LINKER_QUEST_ON] = UnityUtil.GetChildNode(base.gameObject, "ButtonQuestStartOn");
		this.m_ObjectLinker[LINKER_QUEST_OFF] = UnityUtil.GetChildNode(base.gameObject, "ButtonQuestStartOff");
		this.m_ObjectLinker[LINKER_EVOL_QUEST_ON] = UnityUtil.GetChildNode(base.gameObject, "ButtonEvolveQuestOn");
		this.m_ObjectLinker[LINKER_WINDOW_DETAIL] = UnityUtil.GetChildNode(base.gameObject, "SwitchTabDetail");
		this.m_ObjectLinker[LINKER_WINDOW_STORY] = UnityUtil.GetChildNode(base.gameObject, "SwitchTabStory");
		this.m_ObjectLinker[LINKER_OUTLINE_DISP] = UnityUtil.GetChildNode(base.gameObject, "ButtonQuestURL");
		this.m_ObjectLinker[LINKER_LIMIT_DISP] = UnityUtil.GetChildNode(base.gameObject, "ButtonQuestLimit");
		this.m_ObjectLinker[LINKER_ABILITY_DISP] = UnityUtil.GetChildNode(base.gameObject, "ButtonEnemyAbility");
		this.m_ObjectRefer[OBJECT_QUEST_SERIAL_NUM] = UnityUtil.GetChildNode(base.gameObject, "MarkQuestName");
		this.m_ObjectRefer[OBJECT_QUEST_STORY] = UnityUtil.GetChildNode(base.gameObject, "LabelQuestStory");
		this.m_ObjectRefer[OBJECT_QUEST_FLOOR] = UnityUtil.GetChildNode(base.gameObject, "LabelFloor");
		this.m_ObjectRefer[OBJECT_QUEST_STAMINA] = UnityUtil.GetChildNode(base.gameObject, "LabelStamina");
		this.m_ObjectRefer[OBJECT_QUEST_MARK_TICKET] = UnityUtil.GetChildNode(base.gameObject, "MarkTicket");
		this.m_ObjectRefer[OBJECT_QUEST_MARK_STAMINA] = UnityUtil.GetChildNode(base.gameObject, "MarkStamina");
		this.m_ObjectRefer[OBJECT_QUEST_REWARD_MSG] = UnityUtil.GetChildNode(base.gameObject, "QuestReward");
		this.m_ObjectRefer[OBJECT_QUEST_AREA_NAME] = UnityUtil.GetChildNode(base.gameObject, "LabelAreaName");
		this.m_ObjectRefer[OBJECT_QUEST_NAME] = UnityUtil.GetChildNode(base.gameObject, "LabelQuestName");
		this.m_ObjectRefer[OBJECT_QUEST_REQARD] = UnityUtil.GetChildNode(base.gameObject, "LabelQuestReward");
		this.m_ObjectRefer[OBJECT_QUEST_ELEM] = UnityUtil.GetChildNode(base.gameObject, "WindowElem");
		this.m_ObjectRefer[OBJECT_QUEST_TYPE_NORMAL] = UnityUtil.GetChildNode(base.gameObject, "AreaType");
		this.m_ObjectRefer[OBJECT_QUEST_LINE_RIGHT] = UnityUtil.GetChildNode(base.gameObject, "LineRQuestFix");
		this.m_ObjectRefer[OBJECT_QUEST_LINE_LEFT] = UnityUtil.GetChildNode(base.gameObject, "LineLQuestFix");
		this.m_ObjectRefer[OBJECT_QUEST_EVOLVE_MSG] = UnityUtil.GetChildNode(base.gameObject, "EvolveCost");
		this.m_ObjectRefer[OBJECT_QUEST_EVOLVE_COST] = UnityUtil.GetChildNode(base.gameObject, "LabelEvolveCost");
		this.m_QuestEnemy[ENEMY_BOSS] = UnityUtil.GetChildNode(base.gameObject, "BossCharaIcon");
		this.m_QuestEnemy[ENEMY_PICK_1] = UnityUtil.GetChildNode(base.gameObject, "EnemyChara1");
		this.m_QuestEnemy[ENEMY_PICK_2] = UnityUtil.GetChildNode(base.gameObject, "EnemyChara2");
		this.m_QuestEnemy[ENEMY_PICK_3] = UnityUtil.GetChildNode(base.gameObject, "EnemyChara3");
		this.m_QuestEnemy[ENEMY_PICK_4] = UnityUtil.GetChildNode(base.gameObject, "EnemyChara4");
		this.m_QuestEnemy[ENEMY_PICK_5] = UnityUtil.GetChildNode(base.gameObject, "EnemyChara5");
		// Icon components are added here rather than found, and each one's size is set right away:
		// the boss slot uses the larger SIZE_105 and the five pickup slots use SIZE_051.
		this.m_QuestEnemyParts[ENEMY_BOSS] = this.m_QuestEnemy[ENEMY_BOSS].AddComponent<MainMenuPartsCharaIcon>();
		this.m_QuestEnemyParts[ENEMY_PICK_1] = this.m_QuestEnemy[ENEMY_PICK_1].AddComponent<MainMenuPartsCharaIcon>();
		this.m_QuestEnemyParts[ENEMY_PICK_2] = this.m_QuestEnemy[ENEMY_PICK_2].AddComponent<MainMenuPartsCharaIcon>();
		this.m_QuestEnemyParts[ENEMY_PICK_3] = this.m_QuestEnemy[ENEMY_PICK_3].AddComponent<MainMenuPartsCharaIcon>();
		this.m_QuestEnemyParts[ENEMY_PICK_4] = this.m_QuestEnemy[ENEMY_PICK_4].AddComponent<MainMenuPartsCharaIcon>();
		this.m_QuestEnemyParts[ENEMY_PICK_5] = this.m_QuestEnemy[ENEMY_PICK_5].AddComponent<MainMenuPartsCharaIcon>();
		this.m_QuestEnemyParts[ENEMY_BOSS].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_105;
		this.m_QuestEnemyParts[ENEMY_PICK_1].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_051;
		this.m_QuestEnemyParts[ENEMY_PICK_2].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_051;
		this.m_QuestEnemyParts[ENEMY_PICK_3].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_051;
		this.m_QuestEnemyParts[ENEMY_PICK_4].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_051;
		this.m_QuestEnemyParts[ENEMY_PICK_5].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_051;
		this.m_BeginnerBonusLabelMsg = UnityUtil.GetChildNode(base.gameObject, "LabelStaminaBeginner");
		// Each boosted label is optional. When present, it gets a CtrUILabelSwitch, either reused
		// or added, which is laid out, coloured yellow and set to fade; SetQuestInfo later fills
		// and clears its text.
		if (this.m_BeginnerBonusLabelMsg != null)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] = this.m_BeginnerBonusLabelMsg.GetComponent<CtrUILabelSwitch>();
			if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] == null)
			{
				UnityUtil.AddComponent(this.m_BeginnerBonusLabelMsg, "CtrUILabelSwitch");
				this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] = this.m_BeginnerBonusLabelMsg.GetComponent<CtrUILabelSwitch>();
			}
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].SetUILayoutOverwriteParam();
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].IsFadeOne(true);
		}
		this.m_BeginnerCostLabelMsg = UnityUtil.GetChildNode(base.gameObject, "LabelQuestRewardBeginner");
		if (this.m_BeginnerCostLabelMsg != null)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] = this.m_BeginnerCostLabelMsg.GetComponent<CtrUILabelSwitch>();
			if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] == null)
			{
				UnityUtil.AddComponent(this.m_BeginnerCostLabelMsg, "CtrUILabelSwitch");
				this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] = this.m_BeginnerCostLabelMsg.GetComponent<CtrUILabelSwitch>();
			}
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].SetUILayoutOverwriteParam();
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].IsFadeOne(true);
		}
		this.m_BeginnerEvolveCostLabelMsg = UnityUtil.GetChildNode(base.gameObject, "LabelEvolveCostBeginner");
		if (this.m_BeginnerEvolveCostLabelMsg != null)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER] = this.m_BeginnerEvolveCostLabelMsg.GetComponent<CtrUILabelSwitch>();
			if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER] == null)
			{
				UnityUtil.AddComponent(this.m_BeginnerEvolveCostLabelMsg, "CtrUILabelSwitch");
				this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER] = this.m_BeginnerEvolveCostLabelMsg.GetComponent<CtrUILabelSwitch>();
			}
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].SetUILayoutOverwriteParam();
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].IsFadeOne(true);
		}
		// Sets the shared title text for the enemy ability dialog once; Update sets only its
		// content before opening it.
		MainMenuParam.m_DialogEnemyAbilityTitleText = GameTextUtil.GetText("QUEST_SELECT_ENEMY_ABILITY_TITLE");
		this.m_ColorWhite = ColorUtil.GetColor(APP_COLOR.LABEL_WHITE);
		this.m_ColorYellow = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
		this.m_ColorGray = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);
		// Animation lookups return null when a button has none. These fields are later played
		// without checks, so the start buttons need an Animation component.
		this.m_BtnQuestSelectAnimation = this.m_ObjectLinker[LINKER_QUEST_ON].GetComponent<Animation>();
		this.m_BtnQuestSelectEvolAnimation = this.m_ObjectLinker[LINKER_EVOL_QUEST_ON].GetComponent<Animation>();
		// Move checks are added only when a panel node exists. Update tests the panel object for
		// null before reading its move check.
		this.m_AreaCateDraggablePanelObj = UnityUtil.GetChildNode(this.m_AreaCateListCurrent, "UIDraggablePanel");
		if (this.m_AreaCateDraggablePanelObj != null)
		{
			this.m_AreaCateListMoveChk = this.m_AreaCateDraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
		this.m_AreaDraggablePanelObj = UnityUtil.GetChildNode(this.m_AreaListCurrent, "UIDraggablePanel");
		if (this.m_AreaDraggablePanelObj != null)
		{
			this.m_AreaListMoveChk = this.m_AreaDraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
		this.m_QuestDraggablePanelObj = UnityUtil.GetChildNode(this.m_QuestListCurrent, "UIDraggablePanel");
		if (this.m_QuestDraggablePanelObj != null)
		{
			this.m_QuestListMoveChk = this.m_QuestDraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}

	/// <summary>
	/// Runs once per frame after the page switch completes. It processes at most one outcome among
	/// tutorial steps, open dialogs and taps, because most handlers return after acting. The order
	/// of the blocks gives pending dialogs priority over taps, and row taps over the back button.
	/// </summary>
	public void Update()
	{
		// Set when the back key or back button asks to leave; acted on near the end of the method.
		bool flag = false;
		// While the page transition is still running, no input is handled.
		if (!base.PageSwitchUpdate())
		{
			return;
		}
		// flag2 blocks the tab switch; each ud* flag, while true, blocks the matching tap handler
		// below. They start false so that, outside the tutorial, everything is enabled.
		bool flag2 = false;
		bool udTouchAreaCate = false;
		bool udTouchArea = false;
		bool udTouchQuest = false;
		bool udQuestStart = false;
		bool udEvolQuestStart = false;
		bool udOutLineBtn = false;
		bool udQuestLimit = false;
		bool udEnemyAbility = false;
		bool udBtnBack = false;
		// While the tutorial is unfinished, every input starts locked, and the step currently
		// running unlocks the single tap it is waiting for.
		if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			flag2 = true;
			udTouchAreaCate = true;
			udTouchArea = true;
			udTouchQuest = true;
			udQuestStart = true;
			udEvolQuestStart = true;
			udOutLineBtn = true;
			udQuestLimit = true;
			udEnemyAbility = true;
			udBtnBack = true;
			// Starts the pending step when it is one of the steps listed here that begin on this
			// page.
			if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5000_START || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5000_10_GO_FORM_TAP || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5200_START || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5250_00_EVOL_QUEST_MSG || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5250_10_EVOL_QUEST_TAP || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7100_10_GO_SCRATCH_MSG || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5250_10_EVOL_QUEST_TAP || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_START || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_10_TAP || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_20_TAP || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_30_TAP || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_9000_40_TAP)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
			}
			// This step ends the current one and starts the follow-up message, then skips the rest
			// of the frame so nothing else reacts to the same input.
			if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7100_START)
			{
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
				Singleton<TutorialManager>.Instance.TutorialStepStart(TUTORIAL_STEP.STEP_NEW_7100_00_GO_SCRATCH_MSG);
				return;
			}
			// While the tutorial overlay is not active, the message steps listed here are ended
			// and the frame ends, so a tap that closes a message cannot also select something.
			if (!Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk())
			{
				if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5000_START || Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5250_00_EVOL_QUEST_MSG || Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5260_00_EVOL_QUEST_START_MSG)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}
				if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7100_00_GO_SCRATCH_MSG)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}
				if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_START)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}
				return;
			}
			// Each tap step unlocks exactly one control. The handlers below call TutorialStepEnd
			// when that control is used, which advances the tutorial.
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5250_10_EVOL_QUEST_TAP)
			{
				udEvolQuestStart = false;
			}
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_10_TAP)
			{
				udTouchAreaCate = false;
			}
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_20_TAP)
			{
				udTouchArea = false;
			}
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_30_TAP)
			{
				udTouchQuest = false;
			}
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_40_TAP)
			{
				udQuestStart = false;
			}
		}
		// Dialog polling comes first. Each open dialog consumes the whole frame, so a tap cannot
		// reach the lists behind it.
		if (this.m_UnitOverDialog != null)
		{
			if (this.m_UnitOverDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// The first button of the unit-over dialog requests the shop page; any button
				// closes the dialog.
				if (this.m_UnitOverDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
				}
				this.m_UnitOverDialog.Close();
				this.m_UnitOverDialog = null;
			}
			return;
		}
		if (this.m_DialogAreaNothing != null)
		{
			if (this.m_DialogAreaNothing.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				if (this.m_DialogAreaNothing.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					// Works out where to send the player when the selected category has no areas.
					// Story and event lists return to themselves. The collabo list returns to
					// itself only if one of its category types still has a playable quest;
					// otherwise it falls back to the story list. Example: m_QuestAreaCateType {9}
					// with nothing playable gives the story list.
					MAINMENU_SEQ toSeq = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY;
					switch (MainMenuParam.m_QuestBeforePage)
					{
					case MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY:
					case MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_EVENT:
						toSeq = MainMenuParam.m_QuestBeforePage;
						break;
					case MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_COLLABO:
					{
						bool flag3 = false;
						for (int i = 0; i < MainMenuParam.m_QuestAreaCateType.Length; i++)
						{
							if (MainMenuUtil.ChkQuestPlayableFmAreaCateType(MainMenuParam.m_QuestAreaCateType[i], 0U))
							{
								flag3 = true;
								break;
							}
						}
						if (flag3)
						{
							toSeq = MainMenuParam.m_QuestBeforePage;
						}
						break;
					}
					}
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(toSeq, false, false);
					this.m_DialogAreaNothing.Close();
					this.m_DialogAreaNothing = null;
				}
				else if (Input2DManager.Instance.m_BackButonInputTrigger)
				{
					this.m_DialogAreaNothing.Close();
					this.m_DialogAreaNothing = null;
				}
			}
			return;
		}
		// Shared by the stamina and ticket shortage messages. A pressed button only drops the
		// reference, while the back key closes the dialog explicitly.
		if (this.m_DialogErrorShortStaminaLow != null)
		{
			if (this.m_DialogErrorShortStaminaLow.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_DialogErrorShortStaminaLow = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				this.m_DialogErrorShortStaminaLow.Close();
				this.m_DialogErrorShortStaminaLow = null;
			}
			return;
		}
		if (this.m_DialogCheck != null)
		{
			if (this.m_DialogCheck.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Proceeds only for the first button, and only if the recovered stamina now covers
				// MainMenuParam.m_QuestStamina, the cost SetQuestInfo computed. Any button closes
				// the dialog.
				if (this.m_DialogCheck.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 && MainMenuParam.m_QuestStamina <= Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now)
				{
					UILabel staminaLabel = null;
					if (this.m_ObjectRefer[OBJECT_QUEST_STAMINA] != null)
					{
						staminaLabel = this.m_ObjectRefer[OBJECT_QUEST_STAMINA].GetComponent<UILabel>();
					}
					if (staminaLabel != null)
					{
						// SetQuestInfo may have turned the cost red for lack of stamina; it is
						// reset because the player can now afford the quest.
						staminaLabel.color = Color.white;
					}
					MasterDataQuest quest = this.m_QuestParamList[this.m_SelectNowQuestNum].m_QuestMasterData;
					MainMenuParam.m_QuestSelectAreaID = quest.area_id;
					MainMenuParam.m_QuestSelectMissionID = quest.fix_id;
					// The total row count and the selected index are handed to the friend
					// selection page together with the area and quest ids.
					MainMenuParam.m_QuestAreaInsideMissionTotal = (uint)this.m_QuestParamList.m_BufferSize;
					MainMenuParam.m_QuestAreaInsideMissionSelect = (uint)this.m_SelectNowQuestNum;
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false, false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
				this.m_DialogCheck.Close();
				this.m_DialogCheck = null;
			}
			return;
		}
		// Dialogs owned by MainMenuDialogManager. While any of these four is showing, this page
		// ignores input.
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_STAMINA_RECOVERY))
		{
			return;
		}
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_WEBVIEW_INFO))
		{
			return;
		}
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_QUEST_LIMIT))
		{
			return;
		}
		if (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_QUEST_ENEMY_ABILITY))
		{
			return;
		}
		// Tabs react on touch press (m_TouchObjectTriger) rather than release, and they are
		// disabled for the whole tutorial through flag2.
		if (!flag2 && Input2DManager.Instance.m_TouchObjectTriger != null && Input2DManager.Instance.m_TouchInputTriger)
		{
			if (Input2DManager.Instance.m_TouchObjectTriger == this.m_ObjectLinker[LINKER_WINDOW_DETAIL])
			{
				this.WindowSwitch(0);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
			if (Input2DManager.Instance.m_TouchObjectTriger == this.m_ObjectLinker[LINKER_WINDOW_STORY])
			{
				this.WindowSwitch(1);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
		}
		// The remaining handlers act on a release over the same object that was pressed
		// (m_TouchObjectReleaseEqualTriger), so sliding off a button cancels the tap.
		if (!udOutLineBtn && Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_OUTLINE_DISP])
		{
			// The URL comes from the area currently in MainMenuParam.m_QuestSelectAreaID, which
			// SelectAreaList keeps in step with the list.
			MasterDataArea areaParamFromID = MasterDataUtil.GetAreaParamFromID(MainMenuParam.m_QuestSelectAreaID);
			MainMenuParam.m_DialogWebViewURL = areaParamFromID.area_url;
			Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_WEBVIEW_INFO);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		if (!udQuestLimit && Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_LIMIT_DISP])
		{
			// A bounds check against the quest list. The requirement dialog opens only when the
			// quest has a non-zero quest_requirement_id; otherwise the tap does nothing.
			if (this.m_SelectNowQuestNum >= 0 && this.m_QuestParamList != null && this.m_QuestParamList.m_BufferSize > this.m_SelectNowQuestNum)
			{
				MasterDataQuest questMasterData = this.m_QuestParamList[this.m_SelectNowQuestNum].m_QuestMasterData;
				if (questMasterData != null && questMasterData.quest_requirement_id != 0U)
				{
					MainMenuParam.m_DialogQuestLimitText = questMasterData.quest_requirement_text;
					Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_QUEST_LIMIT);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
			else
			{
				Debug.Log("select quest eroor!");
			}
		}
		if (!udEnemyAbility && Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_ABILITY_DISP])
		{
			if (this.m_SelectNowQuestNum >= 0 && this.m_QuestParamList != null && this.m_QuestParamList.m_BufferSize > this.m_SelectNowQuestNum)
			{
				MasterDataParamEnemy enemyBossParam = this.m_QuestParamList[this.m_SelectNowQuestNum].m_EnemyBossParam;
				// Opens only when the boss has at least one non-zero ability slot, which matches
				// the yellow state SetQuestInfo gives the button.
				if (enemyBossParam != null && (enemyBossParam.ability1 != 0U || enemyBossParam.ability2 != 0U || enemyBossParam.ability3 != 0U || enemyBossParam.ability4 != 0U))
				{
					MasterDataEnemyAbility masterDataEnemyAbility = null;
					string text = string.Empty;
					// The four ability ids are gathered so that each non-zero id whose master
					// record exists adds its name line and its detail line, each ending in CRLF.
					int[] array = new int[]{ (int)enemyBossParam.ability1, (int)enemyBossParam.ability2, (int)enemyBossParam.ability3, (int)enemyBossParam.ability4 };
					MainMenuParam.m_DialogEnemyAbilityContentText = string.Empty;
					for (int j = 0; j < array.Length; j++)
					{
						if (array[j] != 0)
						{
							masterDataEnemyAbility = MasterDataUtil.GetEnemyAbilityParamFromID(array[j]);
							if (masterDataEnemyAbility != null)
							{
								text = text + masterDataEnemyAbility.name + "\r\n";
								text = text + masterDataEnemyAbility.detail + "\r\n";
							}
						}
					}
					// Drops the final two characters, the CRLF of the last detail line. Example:
					// one ability named "A" with detail "B" builds "A\r\nB\r\n", which becomes
					// "A\r\nB".
					text = text.Substring(0, text.Length - 2);
					MainMenuParam.m_DialogEnemyAbilityContentText = text;
					Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_QUEST_ENEMY_ABILITY);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
			else
			{
				Debug.Log("enemy ability eroor!");
			}
		}
		// Start button for normal quests. It requires a valid selected row, then tries the
		// outcomes in order: unit-over dialog, stamina error when stamina is already at maximum,
		// recovery dialog, ticket error, and finally starting the quest.
		if (!udQuestStart && Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_QUEST_ON] && this.m_SelectNowQuestNum >= 0 && this.m_QuestParamList != null && this.m_QuestParamList.m_BufferSize > this.m_SelectNowQuestNum)
		{
			MasterDataQuest questMasterData2 = this.m_QuestParamList[this.m_SelectNowQuestNum].m_QuestMasterData;
			// Compares the player's total_unit with the length of unit_list. When the comparison
			// holds, a two-button dialog is offered, and its first button leads to the shop,
			// handled at the top of Update.
			if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list != null && (long)Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length)
			{
				this.m_UnitOverDialog = DialogManager.Open2B("ERROR_UNIT_OVER_TITLE", "ERROR_UNIT_OVER_MSG", "ERROR_UNIT_OVER_BTN_SHOP", "ERROR_UNIT_OVER_BTN_UNIT", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else if (questMasterData2 != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now >= Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max && MainMenuParam.m_QuestStamina > Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now)
			{
				MultiDialogStatus obj = new MultiDialogStatus();
				obj.SetParamDialog1B(GameTextUtil.GetText("ERROR_SHORT_STAMINA_TITLE"), GameTextUtil.GetText("ERROR_SHORT_STAMINA_LOW"), "BTN_RETURN", true);
				obj.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_02;
				obj.backkey_se = SEID.SE_MENU_RET;
				this.m_DialogErrorShortStaminaLow = Singleton<DialogManager>.Instance.DialogRequestOpen(obj);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else if (questMasterData2 != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now < Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max && MainMenuParam.m_QuestStamina > Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now)
			{
				// Cleared first so that only a recovery performed through this dialog triggers the
				// confirmation at the end of Update.
				MainMenuParam.m_StaminaRecoveryExec = false;
				this.m_IsDialogStamina = Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_STAMINA_RECOVERY);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else if (questMasterData2.quest_ticket > (long)Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_ticket)
			{
				MultiDialogStatus obj2 = new MultiDialogStatus();
				obj2.SetParamDialog1B(GameTextUtil.GetText("ERROR_SHORT_TICKET_TITLE"), GameTextUtil.GetText("ERROR_SHORT_TICKET_LOW"), "BTN_RETURN", true);
				obj2.backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_02;
				obj2.backkey_se = SEID.SE_MENU_RET;
				this.m_DialogErrorShortStaminaLow = Singleton<DialogManager>.Instance.DialogRequestOpen(obj2);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else if (questMasterData2 != null)
			{
				// The quest can start. The selection is written to MainMenuParam for the friend
				// page, and the final tutorial tap step ends here.
				MainMenuParam.m_QuestSelectAreaID = questMasterData2.area_id;
				MainMenuParam.m_QuestSelectMissionID = questMasterData2.fix_id;
				MainMenuParam.m_QuestAreaInsideMissionTotal = (uint)this.m_QuestParamList.m_BufferSize;
				MainMenuParam.m_QuestAreaInsideMissionSelect = (uint)this.m_SelectNowQuestNum;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_FRIEND, false, false);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_40_TAP)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}
			}
			else
			{
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Debug.LogError("QuestMaster None!");
			}
		}
		// The evolve start button does no stamina or ticket checks here; it switches to the evolve
		// confirmation page.
		if (!udEvolQuestStart && Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_EVOL_QUEST_ON])
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE_QUEST_FIX, false, true);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5250_10_EVOL_QUEST_TAP)
			{
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
			}
		}
		// Category row taps. A release that ended a drag of this list is ignored, as are all taps
		// when m_bQuestSelect is off. A matching row returns at once, so one release selects at
		// most one row across the three lists.
		if ((this.m_AreaCateDraggablePanelObj == null || !this.m_AreaCateListMoveChk.m_DraggablePanelMoved) && !udTouchAreaCate && Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && this.m_QuestSelectParam.m_bQuestSelect)
		{
			for (int k = 0; k < this.m_AreaCateParamList.m_BufferSize; k++)
			{
				if (this.m_AreaCateParamList[k] != null)
				{
					if (this.m_AreaCateParamList[k].m_AreaCateMasterData != null)
					{
						if (this.m_AreaCateParamList[k].m_AreaCateObject != null)
						{
							if (Input2DManager.Instance.m_TouchObjectRelease == this.m_AreaCateParamList[k].m_AreaCateObject)
							{
								this.SelectAreaCateList(this.m_AreaCateParamList[k].m_AreaCateMasterData.fix_id);
								if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_10_TAP)
								{
									Singleton<TutorialManager>.Instance.TutorialStepEnd();
								}
								// If the chosen category produced no areas, an error dialog opens.
								// Update polls that dialog on later frames and leaves the page
								// when its first button is pressed.
								if (this.m_AreaParamList == null || this.m_AreaParamList.m_BufferSize <= 0)
								{
									this.m_DialogAreaNothing = DialogManager.Open1B("QUEST_SELECT_ERR_AREA_NONE_TITLE", "QUEST_SELECT_ERR_AREA_NONE_MSG", "BTN_OK", true, true);
									SoundUtil.PlaySE(SEID.SE_MENU_NG);
									return;
								}
								SoundUtil.PlaySE(SEID.SE_MENU_OK);
								return;
							}
						}
					}
				}
			}
		}
		// Area row taps follow the same drag, tutorial and m_bQuestSelect rules as the category
		// rows.
		if ((this.m_AreaDraggablePanelObj == null || !this.m_AreaListMoveChk.m_DraggablePanelMoved) && !udTouchArea && Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && this.m_QuestSelectParam.m_bQuestSelect)
		{
			for (int l = 0; l < this.m_AreaParamList.m_BufferSize; l++)
			{
				if (this.m_AreaParamList[l] != null)
				{
					if (this.m_AreaParamList[l].m_AreaMasterData != null)
					{
						if (this.m_AreaParamList[l].m_AreaObject != null)
						{
							if (Input2DManager.Instance.m_TouchObjectRelease == this.m_AreaParamList[l].m_AreaObject)
							{
								this.SelectAreaList(this.m_AreaParamList[l].m_AreaMasterData.fix_id);
								if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_20_TAP)
								{
									Singleton<TutorialManager>.Instance.TutorialStepEnd();
								}
								SoundUtil.PlaySE(SEID.SE_MENU_OK);
								return;
							}
						}
					}
				}
			}
		}
		// Quest row taps. Only rows that have an object can match, which SetQuestList creates for
		// playable quests only.
		if ((this.m_QuestDraggablePanelObj == null || !this.m_QuestListMoveChk.m_DraggablePanelMoved) && !udTouchQuest && Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && this.m_QuestSelectParam.m_bQuestSelect)
		{
			for (int m = 0; m < this.m_QuestParamList.m_BufferSize; m++)
			{
				if (this.m_QuestParamList[m] != null)
				{
					if (this.m_QuestParamList[m].m_QuestMasterData != null)
					{
						if (this.m_QuestParamList[m].m_QuestObject != null)
						{
							if (Input2DManager.Instance.m_TouchObjectRelease == this.m_QuestParamList[m].m_QuestObject)
							{
								this.SelectQuestList(this.m_QuestParamList[m].m_QuestMasterData.fix_id);
								if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_9000_30_TAP)
								{
									Singleton<TutorialManager>.Instance.TutorialStepEnd();
								}
								SoundUtil.PlaySE(SEID.SE_MENU_OK);
								return;
							}
						}
					}
				}
			}
		}
		// The hardware back key counts only while the back button is configured to show.
		if (!udBtnBack && Input2DManager.Instance.m_BackButonInputTrigger && this.m_QuestSelectParam.m_bShowBackBtn)
		{
			flag = true;
		}
		if (!udBtnBack && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectLinker[LINKER_BACK] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			flag = true;
		}
		// A back request switches to m_eBackPage; SEQ_INIT there means this entry has no page to
		// return to. Otherwise, once the tutorial is finished, BackToTitleCommon may take the
		// frame.
		if (flag && this.m_QuestSelectParam.m_eBackPage != MAINMENU_SEQ.SEQ_INIT)
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(this.m_QuestSelectParam.m_eBackPage, false, true);
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
		}
		else if (Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			if (this.BackToTitleCommon())
			{
				return;
			}
		}
		// The follow-up confirmation opens only after the recovery dialog has closed and reported
		// a recovery.
		if (this.m_IsDialogStamina && !Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_STAMINA_RECOVERY) && MainMenuParam.m_StaminaRecoveryExec)
		{
			this.m_DialogCheck = DialogManager.Open1B("SHOP_DIALOG_STAMINA_FINISH_TITLE", "SHOP_DIALOG_STAMINA_FINISH", "BTN_OK", true, true);
			this.m_IsDialogStamina = false;
		}
		// Runs every frame that gets this far, toggling row labels while a list is being dragged.
		this.UpdateAreaIconCull();
	}

	/// <summary>
	/// Configures the page each time it becomes active. bBack means a later page was closed and the
	/// lists still exist, so only highlights, buttons and panel heights are refreshed. Otherwise
	/// everything is rebuilt from master data and a direct quest id, a saved selection, or nothing
	/// is selected.
	/// </summary>
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (!bActive)
		{
			return;
		}
		// Chooses the flag set, passed positionally in SetQuestSelectPageParam's order, from the
		// page the player came from. Example: from SEQ_PARTY_EVOLVE2 the story list type is 2, row
		// taps are off, both start buttons and the evolve cost are shown, and back leads to
		// SEQ_PARTY_EVOLVE2.
		switch (MainMenuParam.m_QuestBeforePage)
		{
		case MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY:
			this.SetQuestSelectPageParam(0, 0, true, true, true, false, true, true, true, false, true, false, true, true, false, MAINMENU_SEQ.SEQ_INIT);
			break;
		case MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_EVENT:
			this.SetQuestSelectPageParam(0, 0, true, true, false, false, true, true, true, false, true, false, true, true, false, MAINMENU_SEQ.SEQ_INIT);
			break;
		case MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_COLLABO:
			this.SetQuestSelectPageParam(0, 0, true, true, false, false, true, true, true, false, true, false, true, true, false, MAINMENU_SEQ.SEQ_INIT);
			break;
		default:
			if (MainMenuParam.m_QuestBeforePage == MAINMENU_SEQ.SEQ_OTHERS_QUEST)
			{
				// From SEQ_OTHERS_QUEST: story tab, list type 1, no amends or clear marks, neither
				// start button, and a back button that returns to SEQ_OTHERS_QUEST.
				this.SetQuestSelectPageParam(1, 1, false, false, false, false, true, false, false, false, true, false, false, false, true, MAINMENU_SEQ.SEQ_OTHERS_QUEST);
			}
			else if (MainMenuParam.m_QuestBeforePage == MAINMENU_SEQ.SEQ_PARTY_EVOLVE2)
			{
				this.SetQuestSelectPageParam(0, 2, true, true, false, false, false, false, true, true, false, true, false, false, true, MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
			}
			else if (MainMenuParam.m_QuestBeforePage == MAINMENU_SEQ.SEQ_SWITCH_PAGE)
			{
				this.SetQuestSelectPageParam(0, 0, true, true, false, true, true, true, true, false, true, false, true, true, false, MAINMENU_SEQ.SEQ_INIT);
			}
			else if (MainMenuParam.m_QuestBeforePage == MAINMENU_SEQ.SEQ_TOP_PAGE)
			{
				// Same as SEQ_SWITCH_PAGE except bSelectQuestGet is false, so a saved selection is
				// not restored.
				this.SetQuestSelectPageParam(0, 0, true, true, false, true, true, true, true, false, true, false, true, false, false, MAINMENU_SEQ.SEQ_INIT);
			}
			else
			{
				this.SetQuestSelectPageParam(0, 0, true, true, false, false, true, true, true, false, true, false, true, true, false, MAINMENU_SEQ.SEQ_INIT);
			}
			break;
		}
		if (bBack)
		{
			// Return path. The saved under-message and tab are reapplied, and the button states
			// are recomputed from the ids still held in MainMenuParam.
			MainMenuFixPlayerParam.UnderMsgRequest(this.m_HeaderMsg);
			this.WindowSwitch(this.m_WindowNow);
			MasterDataArea areaParamFromID = MasterDataUtil.GetAreaParamFromID(MainMenuParam.m_QuestSelectAreaID);
			MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(MainMenuParam.m_QuestSelectMissionID);
			if (areaParamFromID == null || areaParamFromID.area_url == string.Empty || !this.m_QuestSelectParam.m_bShowOutLineDispBtn)
			{
				this.m_ObjectLinker[LINKER_OUTLINE_DISP].SetActive(false);
			}
			else
			{
				this.m_ObjectLinker[LINKER_OUTLINE_DISP].SetActive(true);
			}
			if (this.m_QuestLimitColor == null)
			{
				this.m_QuestLimitColor = this.m_ObjectLinker[LINKER_LIMIT_DISP].GetComponent<UIButtonColor>();
			}
			if (questParamFromID != null && questParamFromID.quest_requirement_id != 0U)
			{
				if (this.m_QuestLimitColor != null)
				{
					this.m_QuestLimitColor.enabled = true;
				}
				UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_LIMIT_DISP], "ButtonMsg"), this.m_ColorYellow);
			}
			else
			{
				if (this.m_QuestLimitColor != null)
				{
					this.m_QuestLimitColor.enabled = false;
				}
				UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_LIMIT_DISP], "ButtonMsg"), this.m_ColorGray);
			}
			if (this.m_EnemyAbilityColor == null)
			{
				this.m_EnemyAbilityColor = this.m_ObjectLinker[LINKER_ABILITY_DISP].GetComponent<UIButtonColor>();
			}
			// Guarded by the index because the quest list may be empty. When the boss param is
			// null, the button keeps whatever colour it had.
			if (this.m_SelectNowQuestNum >= 0)
			{
				MasterDataParamEnemy enemyBossParam = this.m_QuestParamList[this.m_SelectNowQuestNum].m_EnemyBossParam;
				if (enemyBossParam != null)
				{
					if (enemyBossParam.ability1 != 0U || enemyBossParam.ability2 != 0U || enemyBossParam.ability3 != 0U || enemyBossParam.ability4 != 0U)
					{
						if (this.m_EnemyAbilityColor != null)
						{
							this.m_EnemyAbilityColor.enabled = true;
						}
						UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_ABILITY_DISP], "ButtonMsg"), this.m_ColorYellow);
					}
					else
					{
						if (this.m_EnemyAbilityColor != null)
						{
							this.m_EnemyAbilityColor.enabled = false;
						}
						UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_ABILITY_DISP], "ButtonMsg"), this.m_ColorGray);
					}
				}
			}
			// Restores the start button. With neither flag set, nothing is changed here.
			if (this.m_QuestSelectParam.m_bShowEvolBtn)
			{
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], false);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], false);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], true);
			}
			else if (this.m_QuestSelectParam.m_bShowQuestBtn)
			{
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], false);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], true);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], false);
			}
			if (this.m_QuestSelectParam.m_bShowBackBtn)
			{
				this.m_ObjectLinker[LINKER_BACK].SetActive(true);
			}
			else
			{
				this.m_ObjectLinker[LINKER_BACK].SetActive(false);
			}
			// Moves the highlight back to the stored selection in each list. Category rows also
			// get their clear mark refreshed.
			if (this.m_AreaCateParamList != null)
			{
				int i = 0;
				int bufferSize = this.m_AreaCateParamList.m_BufferSize;
				while (i < bufferSize)
				{
					if (this.m_AreaCateParamList[i].m_AreaCateMasterData.fix_id == MainMenuParam.m_QuestSelectAreaCateID)
					{
						this.SetHitObjectEnable(this.m_AreaCateParamList[i].m_AreaCateObject, true);
					}
					else
					{
						this.SetHitObjectEnable(this.m_AreaCateParamList[i].m_AreaCateObject, false);
					}
					this.UpdateAreaCateClearMark(i);
					i++;
				}
			}
			if (this.m_AreaParamList != null)
			{
				int j = 0;
				int bufferSize2 = this.m_AreaParamList.m_BufferSize;
				while (j < bufferSize2)
				{
					if (this.m_AreaParamList[j].m_AreaMasterData.fix_id == MainMenuParam.m_QuestSelectAreaID)
					{
						this.SetHitObjectEnable(this.m_AreaParamList[j].m_AreaObject, true);
					}
					else
					{
						this.SetHitObjectEnable(this.m_AreaParamList[j].m_AreaObject, false);
					}
					j++;
				}
			}
			if (this.m_QuestParamList != null)
			{
				int k = 0;
				int bufferSize3 = this.m_QuestParamList.m_BufferSize;
				while (k < bufferSize3)
				{
					if (this.m_QuestParamList[k].m_QuestMasterData.fix_id == MainMenuParam.m_QuestSelectMissionID)
					{
						this.SetHitObjectEnable(this.m_QuestParamList[k].m_QuestObject, true);
						// The selected quest's start button animation plays again so the return
						// looks the same as a fresh selection.
						if (this.m_QuestSelectParam.m_bShowEvolBtn)
						{
							this.m_BtnQuestSelectEvolAnimation.Play();
						}
						else
						{
							this.m_BtnQuestSelectAnimation.Play();
						}
					}
					else
					{
						this.SetHitObjectEnable(this.m_QuestParamList[k].m_QuestObject, false);
					}
					k++;
				}
			}
			// Panel heights are locked at 220 again, the same height GridUpdate uses.
			GameObject childNode = UnityUtil.GetChildNode(this.m_AreaCateDraggablePanelObj, "UIGrid");
			GameObject childNode2 = UnityUtil.GetChildNode(this.m_AreaDraggablePanelObj, "UIGrid");
			GameObject childNode3 = UnityUtil.GetChildNode(this.m_QuestDraggablePanelObj, "UIGrid");
			if (this.m_AreaCateDraggablePanelObj != null && childNode != null)
			{
				UnityUtil.SetDraggablePanelAutoLockHeight(this.m_AreaCateDraggablePanelObj, childNode, 220f);
			}
			if (this.m_AreaDraggablePanelObj != null && childNode2 != null)
			{
				UnityUtil.SetDraggablePanelAutoLockHeight(this.m_AreaDraggablePanelObj, childNode2, 220f);
			}
			if (this.m_QuestDraggablePanelObj != null && childNode3 != null)
			{
				UnityUtil.SetDraggablePanelAutoLockHeight(this.m_QuestDraggablePanelObj, childNode3, 220f);
			}
		}
		else
		{
			// Fresh-entry path; the visible-row counts are computed on the first entry only.
			if (!this.bChkFst)
			{
				this.ChkListElementShowNum();
			}
			// Clears values a finished quest may have left in MainMenuParam.
			MainMenuParam.m_QuestAddMoney = 0U;
			MainMenuParam.m_ResultQuestID = 0U;
			this.m_AreaCateObjectNormalFirst = null;
			this.m_AreaCateObjectNormalLast = null;
			this.m_AreaObjectNormalFirst = null;
			this.m_AreaObjectNormalLast = null;
			this.m_QuestObjectNormalFirst = null;
			this.m_QuestObjectNormalLast = null;
			// The beginner boost is read once per entry. SetAreaList and SetQuestInfo use it
			// instead of the area amend rates whenever it is non-null.
			MainMenuParam.m_BeginnerBoost = MasterDataUtil.GetMasterDataBeginnerBoost();
			if (this.m_QuestSelectParam.m_nTabWindow == 1)
			{
				this.WindowSwitch(1);
			}
			else
			{
				this.WindowSwitch(0);
			}
			// Old rows are destroyed and the info window reset before any check, so a failed entry
			// shows empty lists rather than stale ones.
			this.ReleaseAreaCateListInfo();
			this.ReleaseAreaListInfo();
			this.ReleaseQuestListInfo();
			this.SetQuestInfoWindowInit();
			bool flag2 = false;
			flag2 = this.ChkShowProccesingBefore();
			if (!flag2)
			{
				Debug.LogError("QuestSelect Error!!");
				return;
			}
			// Direct entry by quest id. Category types and ids are derived from the quest, then
			// category, area and quest are selected in turn. A missing level at any point shows an
			// error and switches to the story list.
			if (MainMenuParam.m_QuestAreaDirectSerectQuestId > 0U)
			{
				flag2 = this.GetQuestSelectInfoFmQuestId(MainMenuParam.m_QuestAreaDirectSerectQuestId);
				if (!flag2)
				{
					DialogManager.Open1B("QUEST_SELECT_DIRECT_ERR_TITLE", "QUEST_SELECT_DIRECT_ERR_MSG", "BTN_OK", true, true);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					return;
				}
				flag2 = this.SetAreaCateList();
				if (!flag2 || this.m_AreaCateParamList == null || this.m_AreaCateParamList.m_BufferSize <= 0)
				{
					DialogManager.Open1B("QUEST_SELECT_DIRECT_ERR_TITLE", "QUEST_SELECT_DIRECT_ERR_MSG", "BTN_OK", true, true);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
					return;
				}
				this.SelectAreaCateList(this.m_DirectAreaCateId);
				if (this.m_AreaParamList == null || this.m_AreaParamList.m_BufferSize <= 0)
				{
					DialogManager.Open1B("QUEST_SELECT_DIRECT_ERR_TITLE", "QUEST_SELECT_DIRECT_ERR_MSG", "BTN_OK", true, true);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
					return;
				}
				// Scrolls only when the row lies past the visible rows. Example: 10 rows with 2
				// visible give a step of 1/(10-2) = 0.125, so row 4 scrolls to 0.5.
				if ((long)this.m_SelectNowAreaCateNum >= (long)((ulong)this.m_AreaCateListElemShowNum))
				{
					GameObject childNode4 = UnityUtil.GetChildNode(this.m_AreaCateListCurrent, "UIScrollBar");
					UIScrollBar component = childNode4.GetComponent<UIScrollBar>();
					float num = 1f / ((float)this.m_AreaCateDragGridObj.transform.childCount - (float)this.m_AreaCateListElemShowNum);
					component.scrollValue = (float)this.m_SelectNowAreaCateNum * num;
				}
				this.SelectAreaList(this.m_DirectAreaId);
				// flag2 still holds the SetAreaCateList result here; this check is really about
				// whether the chosen area yielded quests.
				if (!flag2 || this.m_QuestParamList == null || this.m_QuestParamList.m_BufferSize <= 0)
				{
					DialogManager.Open1B("QUEST_SELECT_DIRECT_ERR_TITLE", "QUEST_SELECT_DIRECT_ERR_MSG", "BTN_OK", true, true);
					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false);
					return;
				}
				if ((long)this.m_SelectNowAreaNum >= (long)((ulong)this.m_AreaListElemShowNum))
				{
					GameObject childNode5 = UnityUtil.GetChildNode(this.m_AreaListCurrent, "UIScrollBar");
					UIScrollBar component2 = childNode5.GetComponent<UIScrollBar>();
					float num2 = 1f / ((float)this.m_AreaDragGridObj.transform.childCount - (float)this.m_AreaListElemShowNum);
					component2.scrollValue = (float)this.m_SelectNowAreaNum * num2;
				}
				this.SelectQuestList(this.m_DirectQuestId);
				if ((long)this.m_SelectNowQuestNum >= (long)((ulong)this.m_QuestListElemShowNum))
				{
					GameObject childNode6 = UnityUtil.GetChildNode(this.m_QuestListCurrent, "UIScrollBar");
					UIScrollBar component3 = childNode6.GetComponent<UIScrollBar>();
					float num3 = 1f / ((float)this.m_QuestDragGridObj.transform.childCount - (float)this.m_QuestListElemShowNum);
					component3.scrollValue = (float)this.m_SelectNowQuestNum * num3;
				}
			}
			else
			{
				// Saved-selection entry. The saved flag is consumed at once so that only the next
				// entry restores from it.
				if (MainMenuParam.m_QuestSaveSelectFlg)
				{
					MainMenuParam.m_QuestSaveSelectFlg = false;
					if (this.m_QuestSelectParam.m_bSelectQuestGet && this.GetQuestSelectAreaCateTypeParam() != null)
					{
						MainMenuParam.m_QuestAreaCateType = this.GetQuestSelectAreaCateTypeParam();
					}
					flag2 = this.SetAreaCateList();
					if (!flag2)
					{
						Debug.LogError("Set AreaCateList Error!!");
						return;
					}
					string text = string.Empty;
					string text2 = string.Empty;
					MAINMENU_SEQ mainmenu_SEQ = MAINMENU_SEQ.SEQ_INIT;
					// The first category type decides the caption, the under-message and the
					// footer page. Type 6 leaves the sequence at SEQ_INIT with empty texts.
					switch (MainMenuParam.m_QuestAreaCateType[0])
					{
					case 1U:
						mainmenu_SEQ = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY;
						text = GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_STORY");
						text2 = Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_STORY");
						this.m_QuestSelectParam.m_bSelectFocus = true;
						break;
					case 2U:
					case 3U:
					case 4U:
					case 5U:
					case 7U:
					case 8U:
						mainmenu_SEQ = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_EVENT;
						text = GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_EVENT");
						text2 = Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_EVENT");
						break;
					case 6U:
						break;
					case 9U:
						mainmenu_SEQ = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_COLLABO;
						text = GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_COLLABO");
						text2 = Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_COLLABO");
						break;
					}
					MainMenuParam.m_QuestBeforePage = mainmenu_SEQ;
					MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST, text);
					MainMenuFixPlayerParam.UnderMsgRequest(text2);
					Singleton<MainMenuManager>.Instance.ChangeFooterChildMenuForce(mainmenu_SEQ);
					// Restores the saved ids one level at a time. Each level requires the previous
					// one to match a row (flag3), so a saved category id of 0 also skips the area
					// and the quest.
					if (this.m_QuestSelectParam.m_bSelectQuestGet)
					{
						bool flag3 = false;
						uint questSelectAreaCateIdParam = this.GetQuestSelectAreaCateIdParam();
						uint questSelectAreaIdParam = this.GetQuestSelectAreaIdParam();
						uint questSelectQuestIdParam = this.GetQuestSelectQuestIdParam();
						if (questSelectAreaCateIdParam > 0U)
						{
							flag3 = false;
							for (int n = 0; n < this.m_AreaCateParamList.m_BufferSize; n++)
							{
								if (this.m_AreaCateParamList != null)
								{
									if (!(this.m_AreaCateParamList[n].m_AreaCateObject == null))
									{
										if (this.m_AreaCateParamList[n].m_AreaCateMasterData.fix_id == questSelectAreaCateIdParam)
										{
											flag3 = true;
											break;
										}
									}
								}
							}
							if (flag3)
							{
								this.SelectAreaCateList(questSelectAreaCateIdParam);
								if ((long)this.m_SelectNowAreaCateNum >= (long)((ulong)this.m_AreaCateListElemShowNum))
								{
									GameObject childNode7 = UnityUtil.GetChildNode(this.m_AreaCateListCurrent, "UIScrollBar");
									UIScrollBar component4 = childNode7.GetComponent<UIScrollBar>();
									float num4 = 1f / ((float)this.m_AreaCateDragGridObj.transform.childCount - (float)this.m_AreaCateListElemShowNum);
									component4.scrollValue = (float)this.m_SelectNowAreaCateNum * num4;
								}
							}
						}
						if (this.m_AreaParamList != null && this.m_AreaParamList.m_BufferSize > 0 && questSelectAreaIdParam > 0U && flag3)
						{
							flag3 = false;
							for (int num5 = 0; num5 < this.m_AreaParamList.m_BufferSize; num5++)
							{
								if (this.m_AreaParamList != null)
								{
									if (!(this.m_AreaParamList[num5].m_AreaObject == null))
									{
										if (this.m_AreaParamList[num5].m_AreaMasterData.fix_id == questSelectAreaIdParam)
										{
											flag3 = true;
											break;
										}
									}
								}
							}
							if (flag3)
							{
								this.SelectAreaList(questSelectAreaIdParam);
								if ((long)this.m_SelectNowAreaNum >= (long)((ulong)this.m_AreaListElemShowNum))
								{
									GameObject childNode8 = UnityUtil.GetChildNode(this.m_AreaListCurrent, "UIScrollBar");
									UIScrollBar component5 = childNode8.GetComponent<UIScrollBar>();
									float num6 = 1f / ((float)this.m_AreaDragGridObj.transform.childCount - (float)this.m_AreaListElemShowNum);
									component5.scrollValue = (float)this.m_SelectNowAreaNum * num6;
								}
							}
						}
						if (this.m_QuestParamList != null && this.m_QuestParamList.m_BufferSize > 0 && questSelectQuestIdParam > 0U && flag3)
						{
							flag3 = false;
							for (int num7 = 0; num7 < this.m_QuestParamList.m_BufferSize; num7++)
							{
								if (this.m_QuestParamList != null)
								{
									if (!(this.m_QuestParamList[num7].m_QuestObject == null))
									{
										if (this.m_QuestParamList[num7].m_QuestMasterData.fix_id == questSelectQuestIdParam)
										{
											flag3 = true;
											break;
										}
									}
								}
							}
							if (flag3)
							{
								this.SelectQuestList(questSelectQuestIdParam);
								if ((long)this.m_SelectNowQuestNum >= (long)((ulong)this.m_QuestListElemShowNum))
								{
									GameObject childNode9 = UnityUtil.GetChildNode(this.m_QuestListCurrent, "UIScrollBar");
									UIScrollBar component6 = childNode9.GetComponent<UIScrollBar>();
									float num8 = 1f / ((float)this.m_QuestDragGridObj.transform.childCount - (float)this.m_QuestListElemShowNum);
									component6.scrollValue = (float)this.m_SelectNowQuestNum * num8;
								}
							}
						}
					}
				}
				else
				{
					// Plain entry: only the category list is built, with nothing selected.
					flag2 = this.SetAreaCateList();
					if (!flag2)
					{
						Debug.LogError("Set AreaCateList Error!!");
						return;
					}
				}
				// Nothing selected yet. The category list scrolls to its end when it has more rows
				// than fit, focus is requested and a last row exists; otherwise it scrolls to the
				// start. Example: 5 rows with 2 visible on a story entry give 1.
				if (this.m_SelectNowAreaCateId <= 0U)
				{
					GameObject childNode10 = UnityUtil.GetChildNode(this.m_AreaCateListCurrent, "UIScrollBar");
					UIScrollBar component7 = childNode10.GetComponent<UIScrollBar>();
					if ((long)this.m_AreaCateParamList.m_BufferSize > (long)((ulong)this.m_AreaCateListElemShowNum) && this.m_QuestSelectParam.m_bSelectFocus && this.m_AreaCateObjectNormalLast != null)
					{
						component7.scrollValue = 1f;
					}
					else
					{
						component7.scrollValue = 0f;
					}
				}
			}
			// Captures the under-message left by this entry for the return path, and consumes the
			// direct quest id so it applies to one entry only.
			this.m_HeaderMsg = MainMenuFixPlayerParam.GetMsgBarInputMsg();
			MainMenuParam.m_QuestAreaDirectSerectQuestId = 0U;
		}
	}

	/// <summary>
	/// Copies the sixteen positional arguments into m_QuestSelectParam. Callers pass literals in
	/// this exact order, so inserting a parameter shifts the meaning of every call above.
	/// </summary>
	private void SetQuestSelectPageParam(int nTabWindow, int nListType, bool bQuestAmend, bool bQuestClearStatus, bool bSelectFocus, bool bHeaderFooterUpd, bool bQuestSelect, bool bShowOutLineDispBtn, bool bShowQuestBtn, bool bShowEvolBtn, bool bShowQuestReward, bool bShowEvolCost, bool bSelectQuestSet, bool bSelectQuestGet, bool bShowBackBtn, MAINMENU_SEQ eMainMenuSeq)
	{
		this.m_QuestSelectParam.m_nTabWindow = nTabWindow;
		this.m_QuestSelectParam.m_nListType = nListType;
		this.m_QuestSelectParam.m_bQuestAmend = bQuestAmend;
		this.m_QuestSelectParam.m_bQuestClearStatus = bQuestClearStatus;
		this.m_QuestSelectParam.m_bSelectFocus = bSelectFocus;
		this.m_QuestSelectParam.m_bHeaderFooterUpd = bHeaderFooterUpd;
		this.m_QuestSelectParam.m_bQuestSelect = bQuestSelect;
		this.m_QuestSelectParam.m_bShowOutLineDispBtn = bShowOutLineDispBtn;
		this.m_QuestSelectParam.m_bShowQuestBtn = bShowQuestBtn;
		this.m_QuestSelectParam.m_bShowEvolBtn = bShowEvolBtn;
		this.m_QuestSelectParam.m_bShowQuestReward = bShowQuestReward;
		this.m_QuestSelectParam.m_bShowEvolCost = bShowEvolCost;
		this.m_QuestSelectParam.m_bSelectQuestSet = bSelectQuestSet;
		this.m_QuestSelectParam.m_bSelectQuestGet = bSelectQuestGet;
		this.m_QuestSelectParam.m_bShowBackBtn = bShowBackBtn;
		this.m_QuestSelectParam.m_eBackPage = eMainMenuSeq;
	}

	/// <summary>
	/// Unparents each row before destroying it. Unity destroys objects at the end of the frame, so
	/// without this the grid's childCount would still include the old rows while the new list is
	/// built.
	/// </summary>
	private void ReleaseAreaCateListInfo()
	{
		for (int i = 0; i < this.m_AreaCateParamList.m_BufferSize; i++)
		{
			if (this.m_AreaCateParamList[i].m_AreaCateObject != null)
			{
				this.m_AreaCateParamList[i].m_AreaCateObject.transform.parent = null;
			}
			UnityEngine.Object.DestroyObject(this.m_AreaCateParamList[i].m_AreaCateObject);
			this.m_AreaCateParamList[i].m_AreaCateObject = null;
			this.m_AreaCateParamList[i].m_AreaCateMasterData = null;
		}
		this.m_AreaCateParamList.Release();
	}

	private void ReleaseAreaListInfo()
	{
		for (int i = 0; i < this.m_AreaParamList.m_BufferSize; i++)
		{
			if (this.m_AreaParamList[i].m_AreaObject != null)
			{
				this.m_AreaParamList[i].m_AreaObject.transform.parent = null;
			}
			UnityEngine.Object.DestroyObject(this.m_AreaParamList[i].m_AreaObject);
			this.m_AreaParamList[i].m_AreaObject = null;
			this.m_AreaParamList[i].m_AreaMasterData = null;
		}
		this.m_AreaParamList.Release();
	}

	private void ReleaseQuestListInfo()
	{
		for (int i = 0; i < this.m_QuestParamList.m_BufferSize; i++)
		{
			if (this.m_QuestParamList[i].m_QuestObject != null)
			{
				this.m_QuestParamList[i].m_QuestObject.transform.parent = null;
			}
			UnityEngine.Object.DestroyObject(this.m_QuestParamList[i].m_QuestObject);
			this.m_QuestParamList[i].m_QuestObject = null;
			this.m_QuestParamList[i].m_QuestMasterData = null;
		}
		this.m_QuestParamList.Release();
	}

	/// <summary>
	/// Resets the info window to its nothing-selected state: buttons grayed, texts blanked and
	/// enemy icons emptied. The Set*List methods call it before rebuilding, and SetQuestInfo calls
	/// it before filling in a quest.
	/// </summary>
	private void SetQuestInfoWindowInit()
	{
		this.m_ObjectLinker[LINKER_OUTLINE_DISP].SetActive(false);
		if (this.m_QuestLimitColor == null)
		{
			this.m_QuestLimitColor = this.m_ObjectLinker[LINKER_LIMIT_DISP].GetComponent<UIButtonColor>();
		}
		if (this.m_QuestLimitColor != null)
		{
			this.m_QuestLimitColor.enabled = false;
		}
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_LIMIT_DISP], "ButtonMsg"), this.m_ColorGray);
		if (this.m_EnemyAbilityColor == null)
		{
			this.m_EnemyAbilityColor = this.m_ObjectLinker[LINKER_ABILITY_DISP].GetComponent<UIButtonColor>();
		}
		if (this.m_EnemyAbilityColor != null)
		{
			this.m_EnemyAbilityColor.enabled = false;
		}
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_ABILITY_DISP], "ButtonMsg"), this.m_ColorGray);
		// With the evolve button, the quest buttons are hidden. With the quest button, its off
		// state is shown until a quest is chosen. With neither, the whole start area is hidden.
		if (this.m_QuestSelectParam.m_bShowEvolBtn)
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], false);
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], false);
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], true);
		}
		else if (this.m_QuestSelectParam.m_bShowQuestBtn)
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], true);
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], false);
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], false);
		}
		else
		{
			this.m_ObjectLinker[LINKER_QUEST_FIX].SetActive(false);
		}
		if (this.m_QuestSelectParam.m_bShowBackBtn)
		{
			this.m_ObjectLinker[LINKER_BACK].SetActive(true);
		}
		else
		{
			this.m_ObjectLinker[LINKER_BACK].SetActive(false);
		}
		// Shows either the reward block or the evolve cost block, following m_bShowEvolCost, just
		// as WindowSwitch does.
		if (this.m_QuestSelectParam.m_bShowEvolCost)
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_REWARD_MSG], false);
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_EVOLVE_MSG], true);
		}
		else
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_REWARD_MSG], true);
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_EVOLVE_MSG], false);
		}
		if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] != null)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
		}
		if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] != null)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].ClrText();
		}
		if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER] != null)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].ClrText();
		}
		// The serial label is formatted with an empty argument. The other labels get a single
		// space rather than empty text.
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_SERIAL_NUM], string.Format(GameTextUtil.GetText("QUEST_SELECT_QUEST_SERIAL"), string.Empty));
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_STORY], " ");
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_FLOOR], " ");
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_STAMINA], " ");
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_AREA_NAME], " ");
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_NAME], " ");
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_REQARD], " ");
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_EVOLVE_COST], " ");
		this.m_QuestEnemyParts[ENEMY_BOSS].SetObjectIcon(null);
		this.m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestion();
		this.m_QuestEnemyParts[ENEMY_BOSS].SetObjectSelectNG();
		// The five pickup icons are gathered so they can be reset in one loop; null slots are
		// skipped.
		MainMenuPartsCharaIcon[] array = new MainMenuPartsCharaIcon[]
		{
			this.m_QuestEnemyParts[ENEMY_PICK_1],
			this.m_QuestEnemyParts[ENEMY_PICK_2],
			this.m_QuestEnemyParts[ENEMY_PICK_3],
			this.m_QuestEnemyParts[ENEMY_PICK_4],
			this.m_QuestEnemyParts[ENEMY_PICK_5]
		};
		for (uint num = 0U; num < (uint)array.Length; num += 1U)
		{
			if (!(array[num] == null))
			{
				array[num].SetObjectIcon(null);
				array[num].SetObjectSelectNG();
			}
		}
	}

	/// <summary>
	/// Preconditions for building lists: the three master tables, the three row templates, and all
	/// grid and panel nodes. A false result makes PageSwitchSetting log and stop.
	/// </summary>
	private bool ChkShowProccesingBefore()
	{
		if (Singleton<MasterDataManager>.Instance.m_MasterDataAreaCategory == null || Singleton<MasterDataManager>.Instance.m_MasterDataArea == null || Singleton<MasterDataManager>.Instance.m_MasterDataQuest == null)
		{
			return false;
		}
		if (Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjQuestSelectAreaCate == null || Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjQuestSelectArea == null || Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjQuestSelectQuest == null)
		{
			Debug.LogError("Origin QuestSelect Instance None!");
			return false;
		}
		if (this.m_AreaCateDragGridObj == null || this.m_AreaCateDraggablePanelObj == null || this.m_AreaDragGridObj == null || this.m_AreaDraggablePanelObj == null || this.m_QuestDragGridObj == null || this.m_QuestDraggablePanelObj == null)
		{
			Debug.LogError("GridObj None!");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Resolves a quest id upward to its area and category. It sets the category type group and
	/// header texts, stores the three direct ids, and returns true. It returns false if any master
	/// record is missing or the area's event is not active.
	/// </summary>
	private bool GetQuestSelectInfoFmQuestId(uint unQuestId)
	{
		string text = string.Empty;
		string text2 = string.Empty;
		MAINMENU_SEQ mainmenu_SEQ = MAINMENU_SEQ.SEQ_INIT;
		MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(unQuestId);
		if (questParamFromID == null)
		{
			Debug.LogError("MasterDataQuest Get Error!!");
			return false;
		}
		MasterDataArea areaParamFromID = MasterDataUtil.GetAreaParamFromID(questParamFromID.area_id);
		if (areaParamFromID == null)
		{
			Debug.LogError("MasterDataArea Get Error!!");
			return false;
		}
		MasterDataAreaCategory areaCategoryParamFromID = MasterDataUtil.GetAreaCategoryParamFromID(areaParamFromID.area_cate_id);
		if (areaCategoryParamFromID == null)
		{
			Debug.LogError("MasterDataAreaCategory Get Error!!");
			return false;
		}
		// Maps the category type to the type group the lists are built from. Types 2, 3, 4, 5, 7
		// and 8 share one event group, and unknown types fall back to story type 1.
		switch (areaCategoryParamFromID.area_cate_type)
		{
		case 1U:
			MainMenuParam.m_QuestAreaCateType = new uint[]
			{
				1U
			};
			mainmenu_SEQ = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY;
			text = GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_STORY");
			text2 = Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_STORY");
			break;
		case 2U:
		case 3U:
		case 4U:
		case 5U:
		case 7U:
		case 8U:
			MainMenuParam.m_QuestAreaCateType = new uint[]
			{
				2U,
				3U,
				4U,
				5U,
				7U,
				8U
			};
			mainmenu_SEQ = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_EVENT;
			text = GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_EVENT");
			text2 = Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_EVENT");
			break;
		case 6U:
			MainMenuParam.m_QuestAreaCateType = new uint[]
			{
				6U
			};
			text = GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_EVOLVE");
			text2 = Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_EVO_QUEST");
			// Evolve categories need the evolve params set by an earlier page. If they are
			// missing, a switch back is requested, but the method still goes on to the checks
			// below.
			if (MainMenuParam.m_EvolMasterData == null || MainMenuParam.m_EvolQuestUnitBase == null || MainMenuParam.m_EvolQuestUnitHelper == null)
			{
				Debug.LogError("Evol Param Error!!");
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2, false, false);
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			break;
		case 9U:
			MainMenuParam.m_QuestAreaCateType = new uint[]
			{
				9U
			};
			mainmenu_SEQ = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_COLLABO;
			text = GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_COLLABO");
			text2 = Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_COLLABO");
			break;
		default:
			MainMenuParam.m_QuestAreaCateType = new uint[]
			{
				1U
			};
			mainmenu_SEQ = MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY;
			text = GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_STORY");
			text2 = Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_QUEST_SELECT_STORY");
			break;
		}
		// m_QuestAreaCateType has already been replaced above, even when the event check fails
		// here.
		if (Singleton<TimeEventManager>.Instance == null || !Singleton<TimeEventManager>.Instance.ChkEventActive(areaParamFromID.event_id))
		{
			return false;
		}
		// Caption, footer and previous page are updated only when m_bHeaderFooterUpd is set. For
		// type 6 the sequence stays SEQ_INIT, so only m_QuestBeforePage changes.
		if (this.m_QuestSelectParam.m_bHeaderFooterUpd)
		{
			if (mainmenu_SEQ != MAINMENU_SEQ.SEQ_INIT)
			{
				MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST, text);
				MainMenuFixPlayerParam.UnderMsgRequest(text2);
				Singleton<MainMenuManager>.Instance.ChangeFooterChildMenuForce(mainmenu_SEQ);
			}
			MainMenuParam.m_QuestBeforePage = mainmenu_SEQ;
		}
		else if (text2 != string.Empty)
		{
			MainMenuFixPlayerParam.UnderMsgRequest(text2);
		}
		this.m_DirectAreaCateId = areaParamFromID.area_cate_id;
		this.m_DirectAreaId = questParamFromID.area_id;
		this.m_DirectQuestId = unQuestId;
		return true;
	}

	/// <summary>
	/// Rebuilds the category list from the type group in MainMenuParam.m_QuestAreaCateType,
	/// clearing all three lists and the selection first. It returns false when the type group is
	/// empty or nothing survives sorting.
	/// </summary>
	private bool SetAreaCateList()
	{
		if (MainMenuParam.m_QuestAreaCateType == null || MainMenuParam.m_QuestAreaCateType.Length == 0)
		{
			return false;
		}
		this.ReleaseAreaCateListInfo();
		this.ReleaseAreaListInfo();
		this.ReleaseQuestListInfo();
		this.SetQuestInfoWindowInit();
		UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_TICKET].gameObject, false);
		UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_STAMINA].gameObject, true);
		this.m_SelectNowAreaCateId = 0U;
		this.m_SelectNowAreaId = 0U;
		this.m_SelectNowQuestId = 0U;
		this.m_SelectNowAreaCateNum = -1;
		this.m_SelectNowAreaNum = -1;
		this.m_SelectNowQuestNum = -1;
		if (this.m_QuestSelectParam.m_bSelectQuestSet)
		{
			this.SetQuestSelectAreaCateTypeParam(MainMenuParam.m_QuestAreaCateType);
		}
		GameObject originObjQuestSelectAreaCate = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjQuestSelectAreaCate;
		Vector3 localPosition = originObjQuestSelectAreaCate.transform.localPosition;
		Vector3 localScale = originObjQuestSelectAreaCate.transform.localScale;
		Vector3 zero = Vector3.zero;
		for (int i = 0; i < MainMenuParam.m_QuestAreaCateType.Length; i++)
		{
			MasterDataAreaCategory[] areaCategoryParamFromCateType = MasterDataUtil.GetAreaCategoryParamFromCateType(MainMenuParam.m_QuestAreaCateType[i]);
			if (areaCategoryParamFromCateType != null)
			{
				for (int j = 0; j < areaCategoryParamFromCateType.Length; j++)
				{
					MainMenuSeqQuestSelect.AreaCateParam areaCateParam = new MainMenuSeqQuestSelect.AreaCateParam();
					areaCateParam.m_AreaCateMasterData = areaCategoryParamFromCateType[j];
					// Scans every area of the category. The first area supplies the icon, whatever
					// its state. Active, unlocked areas that are not cleared mark the category as
					// not cleared.
					for (int k = 0; k < Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length; k++)
					{
						MasterDataArea masterDataArea = Singleton<MasterDataManager>.Instance.m_MasterDataArea[k];
						if (areaCategoryParamFromCateType[j].fix_id == masterDataArea.area_cate_id)
						{
							if (areaCateParam.res_map_icon.Length <= 0)
							{
								areaCateParam.res_map_icon = masterDataArea.res_map_icon;
							}
							if (!(Singleton<TimeEventManager>.Instance == null) && Singleton<TimeEventManager>.Instance.ChkEventActive(masterDataArea.event_id))
							{
								// An area with a pre_area is skipped when any quest in that
								// earlier area has no clear flag; the continue moves on to the
								// next area.
								if (masterDataArea.pre_area != 0U)
								{
									bool flag = true;
									for (int l = 0; l < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; l++)
									{
										if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[l] != null)
										{
											if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[l].area_id == masterDataArea.pre_area)
											{
												if (!ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Singleton<MasterDataManager>.Instance.m_MasterDataQuest[l].fix_id))
												{
													flag = false;
													break;
												}
											}
										}
									}
									if (!flag)
									{
										continue;
									}
								}
								MainMenuSeqQuestSelect.AreaParam areaParam = MainMenuUtil.CreateAreaParamAmend(masterDataArea.fix_id);
								if (areaParam != null && !areaParam.m_QuestSelectAreaCleard)
								{
									areaCateParam.m_bAreaClear = false;
								}
								// Once an icon is set and one uncleared area is found, nothing
								// more can change for this category, so the scan stops.
								if (areaCateParam.res_map_icon.Length > 0 && !areaCateParam.m_bAreaClear)
								{
									break;
								}
							}
						}
					}
					this.m_AreaCateParamList.Add(areaCateParam);
				}
			}
		}
		// List type 1 keeps categories with a cleared quest, sorted. Type 2 keeps master area
		// order. Any other type keeps categories with an active, unlocked area.
		if (this.m_QuestSelectParam.m_nListType == 1)
		{
			this.m_AreaCateParamList = SortAreaCateList(this.m_AreaCateParamList);
		}
		else if (this.m_QuestSelectParam.m_nListType == 2)
		{
			this.m_AreaCateParamList = SortAreaCateListEvol(this.m_AreaCateParamList);
		}
		else
		{
			this.m_AreaCateParamList = SortAreaCateListNomal(this.m_AreaCateParamList);
		}
		if (this.m_AreaCateParamList == null || this.m_AreaCateParamList.m_BufferSize == 0)
		{
			return false;
		}
		for (int m = 0; m < this.m_AreaCateParamList.m_BufferSize; m++)
		{
			this.m_AreaCateParamList[m].m_AreaCateObject = (UnityEngine.Object.Instantiate(originObjQuestSelectAreaCate) as GameObject);
			if (this.m_AreaCateParamList[m].m_AreaCateObject != null)
			{
				this.m_AreaCateParamList[m].m_AreaCateObject.transform.parent = this.m_AreaCateDragGridObj.transform;
				this.m_AreaCateParamList[m].m_AreaCateObject.transform.localScale = localScale;
				this.m_AreaCateParamList[m].m_AreaCateObject.transform.localPosition = localPosition;
				GameObject childNode = UnityUtil.GetChildNode(this.m_AreaCateParamList[m].m_AreaCateObject, "ElementLabel");
				// Names are cut by SetUILabelValueCut with limit 6; area and quest rows use 9.
				UnityUtil.SetUILabelValueCut(childNode, this.m_AreaCateParamList[m].m_AreaCateMasterData.area_cate_name, 6);
				GameObject childNode2 = UnityUtil.GetChildNode(this.m_AreaCateParamList[m].m_AreaCateObject, "ElementIcon");
				UnityUtil.SetUIAtlasSprite(childNode2, Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlasArea, this.m_AreaCateParamList[m].res_map_icon);
				UnityUtil.SetObjectEnabled(this.m_AreaCateParamList[m].m_AreaCateObject, true);
				if (!this.m_QuestSelectParam.m_bQuestClearStatus)
				{
					UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaCateParamList[m].m_AreaCateObject, "ElementProgressNew"));
					UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaCateParamList[m].m_AreaCateObject, "ElementProgressClear"));
				}
				else
				{
					this.UpdateAreaCateClearMark(m);
				}
				if (this.m_AreaCateObjectNormalFirst == null)
				{
					this.m_AreaCateObjectNormalFirst = this.m_AreaCateParamList[m].m_AreaCateObject;
				}
				this.m_AreaCateObjectNormalLast = this.m_AreaCateParamList[m].m_AreaCateObject;
			}
		}
		// Repositions all three grids and resets their scroll, since the area and quest lists were
		// emptied too.
		this.GridUpdate(true, true, true);
		for (int n = 0; n < this.m_AreaCateParamList.m_BufferSize; n++)
		{
			this.SetHitObjectEnable(this.m_AreaCateParamList[n].m_AreaCateObject, false);
		}
		return true;
	}

	/// <summary>
	/// Selects a category by fix_id and rebuilds the area list under it. An id not in the list
	/// selects row 0, so the category list must not be empty.
	/// </summary>
	private void SelectAreaCateList(uint unSelectAreaCateId)
	{
		if (this.m_SelectNowAreaCateId > 0U && unSelectAreaCateId == this.m_SelectNowAreaCateId)
		{
			return;
		}
		UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_TICKET].gameObject, false);
		UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_STAMINA].gameObject, true);
		bool flag = false;
		int num = -1;
		for (int i = 0; i < this.m_AreaCateParamList.m_BufferSize; i++)
		{
			if (this.m_AreaCateParamList != null)
			{
				if (!(this.m_AreaCateParamList[i].m_AreaCateObject == null))
				{
					this.SetHitObjectEnable(this.m_AreaCateParamList[i].m_AreaCateObject, false);
					if (this.m_AreaCateParamList[i].m_AreaCateMasterData.fix_id == unSelectAreaCateId)
					{
						flag = true;
						num = i;
					}
				}
			}
		}
		if (!flag)
		{
			num = 0;
		}
		this.SetHitObjectEnable(this.m_AreaCateParamList[num].m_AreaCateObject, true);
		MainMenuParam.m_QuestSelectAreaCateID = this.m_AreaCateParamList[num].m_AreaCateMasterData.fix_id;
		this.m_SelectNowAreaCateId = MainMenuParam.m_QuestSelectAreaCateID;
		this.m_SelectNowAreaCateNum = num;
		// Saving a new category also clears the saved area and quest, so a stale lower level
		// cannot be restored under a different category.
		if (this.m_QuestSelectParam.m_bSelectQuestSet)
		{
			this.SetQuestSelectAreaCateIdParam(this.m_SelectNowAreaCateId);
			this.SetQuestSelectAreaIdParam(0U);
			this.SetQuestSelectQuestIdParam(0U);
		}
		this.SetAreaList();
	}

	/// <summary>
	/// Rebuilds the area rows for m_SelectNowAreaCateId and, when clear status is shown, updates
	/// that category's clear mark. It returns false if the category has no areas or none survive
	/// sorting; the caller then checks for an empty list.
	/// </summary>
	private bool SetAreaList()
	{
		this.ReleaseAreaListInfo();
		this.ReleaseQuestListInfo();
		this.SetQuestInfoWindowInit();
		this.m_SelectNowAreaId = 0U;
		this.m_SelectNowQuestId = 0U;
		this.m_SelectNowAreaNum = -1;
		this.m_SelectNowQuestNum = -1;
		GameObject originObjQuestSelectArea = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjQuestSelectArea;
		Vector3 localPosition = originObjQuestSelectArea.transform.localPosition;
		Vector3 localScale = originObjQuestSelectArea.transform.localScale;
		Vector3 zero = Vector3.zero;
		MasterDataArea[] areaParamFromCateID = MasterDataUtil.GetAreaParamFromCateID(this.m_SelectNowAreaCateId);
		if (areaParamFromCateID == null || areaParamFromCateID.Length == 0)
		{
			return false;
		}
		for (int i = 0; i < areaParamFromCateID.Length; i++)
		{
			MainMenuSeqQuestSelect.AreaParam areaParam = new MainMenuSeqQuestSelect.AreaParam();
			areaParam.m_AreaMasterData = areaParamFromCateID[i];
			this.m_AreaParamList.Add(areaParam);
		}
		if (this.m_QuestSelectParam.m_nListType == 1)
		{
			this.m_AreaParamList = SortAreaList(this.m_AreaParamList);
		}
		else if (this.m_QuestSelectParam.m_nListType == 2)
		{
			this.m_AreaParamList = SortAreaListEvol(this.m_AreaParamList);
		}
		else
		{
			this.m_AreaParamList = SortAreaListNomal(this.m_AreaParamList);
		}
		if (this.m_AreaParamList == null || this.m_AreaParamList.m_BufferSize == 0)
		{
			return false;
		}
		// Stays true only while every amended area is cleared; it becomes the category's
		// m_bAreaClear below.
		bool flag = true;
		for (int j = 0; j < this.m_AreaParamList.m_BufferSize; j++)
		{
			if (this.m_AreaParamList[j] != null)
			{
				if (this.m_AreaParamList[j].m_AreaMasterData.fix_id != 0U)
				{
					this.m_AreaParamList[j].m_AreaObject = (UnityEngine.Object.Instantiate(originObjQuestSelectArea) as GameObject);
					if (this.m_AreaParamList[j].m_AreaObject != null)
					{
						this.m_AreaParamList[j].m_AreaObject.transform.parent = this.m_AreaDragGridObj.transform;
						this.m_AreaParamList[j].m_AreaObject.transform.localScale = localScale;
						this.m_AreaParamList[j].m_AreaObject.transform.localPosition = localPosition;
						GameObject childNode = UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementLabel");
						UnityUtil.SetUILabelValueCut(childNode, this.m_AreaParamList[j].m_AreaMasterData.area_name, 9);
						GameObject childNode2 = UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementIcon");
						// Element values 1 to 7 pick an icon sprite; any other value uses the same
						// sprite as 7.
						switch (this.m_AreaParamList[j].m_AreaMasterData.area_element)
						{
						case 1U:
							UnityUtil.SetUIAtlasSprite(childNode2, "mm_area_stage_naught");
							break;
						case 2U:
							UnityUtil.SetUIAtlasSprite(childNode2, "mm_area_stage_fire");
							break;
						case 3U:
							UnityUtil.SetUIAtlasSprite(childNode2, "mm_area_stage_water");
							break;
						case 4U:
							UnityUtil.SetUIAtlasSprite(childNode2, "mm_area_stage_light");
							break;
						case 5U:
							UnityUtil.SetUIAtlasSprite(childNode2, "mm_area_stage_dark");
							break;
						case 6U:
							UnityUtil.SetUIAtlasSprite(childNode2, "mm_area_stage_wind");
							break;
						case 7U:
							UnityUtil.SetUIAtlasSprite(childNode2, "mm_area_stage_all");
							break;
						default:
							UnityUtil.SetUIAtlasSprite(childNode2, "mm_area_stage_all");
							break;
						}
						// Rows that show no amends or clear state have those child nodes destroyed
						// rather than hidden.
						if (!this.m_QuestSelectParam.m_bQuestAmend)
						{
							UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementGuellirra"));
							UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonus"));
							UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonusTime"));
						}
						if (!this.m_QuestSelectParam.m_bQuestClearStatus)
						{
							UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementProgressNew"));
							UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementProgressClear"));
						}
						// Amend data comes from MainMenuUtil.CreateAreaParamAmend and is copied
						// field by field onto the row's param.
						if (this.m_QuestSelectParam.m_bQuestAmend)
						{
							MainMenuSeqQuestSelect.AreaParam areaParam2 = MainMenuUtil.CreateAreaParamAmend(this.m_AreaParamList[j].m_AreaMasterData.fix_id);
							this.m_AreaParamList[j].m_AreaMasterDataAmendList = areaParam2.m_AreaMasterDataAmendList;
							this.m_AreaParamList[j].m_QuestSelectAreaGuerrillaBoss = areaParam2.m_QuestSelectAreaGuerrillaBoss;
							this.m_AreaParamList[j].m_QuestSelectAreaAmendStamina = areaParam2.m_QuestSelectAreaAmendStamina;
							this.m_AreaParamList[j].m_QuestSelectAreaAmendEXP = areaParam2.m_QuestSelectAreaAmendEXP;
							this.m_AreaParamList[j].m_QuestSelectAreaAmendCoin = areaParam2.m_QuestSelectAreaAmendCoin;
							this.m_AreaParamList[j].m_QuestSelectAreaAmendDrop = areaParam2.m_QuestSelectAreaAmendDrop;
							this.m_AreaParamList[j].m_QuestSelectAreaAmendTicket = areaParam2.m_QuestSelectAreaAmendTicket;
							this.m_AreaParamList[j].m_QuestSelectAreaAmendGuerrillaBoss = areaParam2.m_QuestSelectAreaAmendGuerrillaBoss;
							this.m_AreaParamList[j].m_QuestSelectAreaAmendLinkPoint = areaParam2.m_QuestSelectAreaAmendLinkPoint;
							this.m_AreaParamList[j].m_QuestSelectAreaCleard = areaParam2.m_QuestSelectAreaCleard;
							this.m_AreaParamList[j].m_QuestSelectAreaAmendFlag = areaParam2.m_QuestSelectAreaAmendFlag;
							if (!this.m_AreaParamList[j].m_QuestSelectAreaCleard)
							{
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementProgressClear"));
								flag = false;
							}
							else
							{
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementProgressNew"));
							}
							if (this.m_AreaParamList[j].m_QuestSelectAreaGuerrillaBoss == null)
							{
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementGuellirra"));
							}
							// With a beginner boost, the bonus label cycles through boost lines,
							// then amend lines, and the time label holds a matching entry per
							// line. Boost lines are based on the area's quest from
							// GetQuestParamFromAreaID, and the stamina line is left out when that
							// quest costs no stamina.
							if (MainMenuParam.m_BeginnerBoost != null)
							{
								bool flag2 = false;
								MasterDataQuest masterDataQuest = MasterDataUtil.GetQuestParamFromAreaID(this.m_AreaParamList[j].m_AreaMasterData.fix_id);
								if (masterDataQuest == null)
								{
									Debug.LogError("Quest Assign None ... " + this.m_AreaParamList[j].m_AreaMasterData.area_name);
								}
								else if (masterDataQuest.quest_stamina <= 0)
								{
									flag2 = true;
								}
								MasterDataQuest questParamFromAreaID = MasterDataUtil.GetQuestParamFromAreaID(this.m_AreaParamList[j].m_AreaMasterData.fix_id);
								GameObject childNode3 = UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonus");
								CtrUILabelSwitch ctrUILabelSwitch = childNode3.GetComponent<CtrUILabelSwitch>();
								if (ctrUILabelSwitch == null)
								{
									UnityUtil.AddComponent(childNode3, "CtrUILabelSwitch");
									ctrUILabelSwitch = childNode3.GetComponent<CtrUILabelSwitch>();
								}
								GameObject childNode4 = UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonusTime");
								CtrUILabelSwitch ctrUILabelSwitch2 = childNode4.GetComponent<CtrUILabelSwitch>();
								if (ctrUILabelSwitch2 == null)
								{
									UnityUtil.AddComponent(childNode4, "CtrUILabelSwitch");
									ctrUILabelSwitch2 = childNode4.GetComponent<CtrUILabelSwitch>();
								}
								ctrUILabelSwitch.m_LabelSwitchCycle = 10;
								ctrUILabelSwitch2.m_LabelSwitchCycle = 10;
								if (MainMenuParam.m_BeginnerBoost.boost_exp != 100 && questParamFromAreaID != null && questParamFromAreaID.clear_exp > 0U)
								{
									ctrUILabelSwitch.AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_EXP_LABEL"), MasterDataUtil.GetBeginnerBoostDrawExp(ref MainMenuParam.m_BeginnerBoost)));
									ctrUILabelSwitch2.AddText(string.Empty);
								}
								if (MainMenuParam.m_BeginnerBoost.boost_money != 100 && questParamFromAreaID != null && questParamFromAreaID.clear_money > 0U)
								{
									ctrUILabelSwitch.AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_GET_COIN_LABEL"), MasterDataUtil.GetBeginnerBoostDrawMoney(ref MainMenuParam.m_BeginnerBoost)));
									ctrUILabelSwitch2.AddText(string.Empty);
								}
								if (MainMenuParam.m_BeginnerBoost.boost_stamina_use != 100 && questParamFromAreaID != null && questParamFromAreaID.quest_stamina > 0L && !flag2)
								{
									ctrUILabelSwitch.AddText(string.Format(GameTextUtil.GetText("BEGINNER_BOOST_USE_STAMINA_LABEL"), MasterDataUtil.GetBeginnerBoostDrawStamina(ref MainMenuParam.m_BeginnerBoost)));
									ctrUILabelSwitch2.AddText(string.Empty);
								}
								ctrUILabelSwitch.MessageFixUpdate();
								ctrUILabelSwitch.SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
								UnityUtil.SetObjectEnabled(childNode3, true);
								ctrUILabelSwitch2.MessageFixUpdate();
								UnityUtil.SetObjectEnabled(childNode4, true);
								// In boost mode only drop, ticket, guerrilla boss and link point
								// amends, codes 4 to 7, are listed. If all four rates are 100, the
								// time label is removed.
								if (this.m_AreaParamList[j].m_QuestSelectAreaAmendFlag)
								{
									if (this.m_AreaParamList[j].m_QuestSelectAreaAmendDrop != 100 || this.m_AreaParamList[j].m_QuestSelectAreaAmendTicket != 100 || this.m_AreaParamList[j].m_QuestSelectAreaAmendGuerrillaBoss != 100 || this.m_AreaParamList[j].m_QuestSelectAreaAmendLinkPoint != 100)
									{
										for (int k = 0; k < this.m_AreaParamList[j].m_AreaMasterDataAmendList.m_BufferSize; k++)
										{
											MasterDataAreaAmend masterDataAreaAmend = this.m_AreaParamList[j].m_AreaMasterDataAmendList[k];
											if (masterDataAreaAmend != null)
											{
												DateTime dateTime = TimeUtil.GetDateTime(masterDataAreaAmend.timing_end);
												DateTime timeNow = Singleton<TimeManager>.Instance.m_TimeNow;
												TimeSpan timeSpan = dateTime - timeNow;
												string countDownMessage = TimeUtil.GetCountDownMessage(timeSpan);
												if (masterDataAreaAmend.amend == 4 && masterDataAreaAmend.amend_value != 100)
												{
													ctrUILabelSwitch.AddText(MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_DROP", this.m_AreaParamList[j].m_QuestSelectAreaAmendDrop));
													ctrUILabelSwitch2.AddText(countDownMessage);
												}
												else if (masterDataAreaAmend.amend == 5 && masterDataAreaAmend.amend_value != 100)
												{
													ctrUILabelSwitch.AddText(MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_TICKET", this.m_AreaParamList[j].m_QuestSelectAreaAmendTicket));
													ctrUILabelSwitch2.AddText(countDownMessage);
												}
												else if (masterDataAreaAmend.amend == 6 && masterDataAreaAmend.amend_value != 100)
												{
													ctrUILabelSwitch.AddText(MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_GUERRILLABOSS", this.m_AreaParamList[j].m_QuestSelectAreaAmendGuerrillaBoss));
													ctrUILabelSwitch2.AddText(countDownMessage);
												}
												else if (masterDataAreaAmend.amend == 7 && masterDataAreaAmend.amend_value != 100)
												{
													ctrUILabelSwitch.AddText(MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_LINKPOINT", this.m_AreaParamList[j].m_QuestSelectAreaAmendLinkPoint));
													ctrUILabelSwitch2.AddText(countDownMessage);
												}
											}
										}
									}
									else
									{
										UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonusTime"));
									}
								}
								// An event end time replaces the time label's entries with a
								// single countdown.
								MasterDataEvent masterDataEventFromID = MasterDataUtil.GetMasterDataEventFromID(this.m_AreaParamList[j].m_AreaMasterData.event_id);
								if (masterDataEventFromID != null)
								{
									DateTime dateTime2 = TimeUtil.GetDateTime(masterDataEventFromID.timing_end);
									DateTime timeNow2 = Singleton<TimeManager>.Instance.m_TimeNow;
									TimeSpan timeSpan2 = dateTime2 - timeNow2;
									string countDownMessage2 = TimeUtil.GetCountDownMessage(timeSpan2);
									if (ctrUILabelSwitch2 == null)
									{
										UnityUtil.AddComponent(childNode4, "CtrUILabelSwitch");
										ctrUILabelSwitch2 = childNode4.GetComponent<CtrUILabelSwitch>();
									}
									ctrUILabelSwitch2.m_LabelSwitchCycle = 10;
									ctrUILabelSwitch2.ClrText();
									ctrUILabelSwitch2.AddText(countDownMessage2);
									ctrUILabelSwitch2.MessageFixUpdate();
									UnityUtil.SetObjectEnabled(childNode4, true);
								}
								// The time label is destroyed when it ended up with no entries.
								if (childNode4 != null && (ctrUILabelSwitch2 == null || ctrUILabelSwitch2.GetTextCt() <= 0))
								{
									UnityEngine.Object.DestroyObject(childNode4);
								}
							}
							else if (this.m_AreaParamList[j].m_QuestSelectAreaAmendFlag)
							{
								GameObject childNode5 = UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonus");
								CtrUILabelSwitch ctrUILabelSwitch3 = childNode5.GetComponent<CtrUILabelSwitch>();
								if (ctrUILabelSwitch3 == null)
								{
									UnityUtil.AddComponent(childNode5, "CtrUILabelSwitch");
									ctrUILabelSwitch3 = childNode5.GetComponent<CtrUILabelSwitch>();
								}
								GameObject childNode6 = UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonusTime");
								CtrUILabelSwitch ctrUILabelSwitch4 = childNode6.GetComponent<CtrUILabelSwitch>();
								if (ctrUILabelSwitch4 == null)
								{
									UnityUtil.AddComponent(childNode6, "CtrUILabelSwitch");
									ctrUILabelSwitch4 = childNode6.GetComponent<CtrUILabelSwitch>();
								}
								ctrUILabelSwitch3.m_LabelSwitchCycle = 10;
								ctrUILabelSwitch4.m_LabelSwitchCycle = 10;
								for (int l = 0; l < this.m_AreaParamList[j].m_AreaMasterDataAmendList.m_BufferSize; l++)
								{
									MasterDataAreaAmend masterDataAreaAmend2 = this.m_AreaParamList[j].m_AreaMasterDataAmendList[l];
									if (masterDataAreaAmend2 != null)
									{
										DateTime dateTime3 = TimeUtil.GetDateTime(masterDataAreaAmend2.timing_end);
										DateTime timeNow3 = Singleton<TimeManager>.Instance.m_TimeNow;
										TimeSpan timeSpan3 = dateTime3 - timeNow3;
										string countDownMessage3 = TimeUtil.GetCountDownMessage(timeSpan3);
										if (masterDataAreaAmend2.amend_value == 100)
										{
											Debug.LogError("AreaAmend Error! - " + masterDataAreaAmend2.amend);
											UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonus"), false);
											UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonusTime"), false);
										}
										else
										{
											string text = string.Empty;
											switch (masterDataAreaAmend2.amend)
											{
											case 1:
												text = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_STAMINA", this.m_AreaParamList[j].m_QuestSelectAreaAmendStamina);
												break;
											case 2:
												text = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_EXP", this.m_AreaParamList[j].m_QuestSelectAreaAmendEXP);
												break;
											case 3:
												text = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_MONEY", this.m_AreaParamList[j].m_QuestSelectAreaAmendCoin);
												break;
											case 4:
												text = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_DROP", this.m_AreaParamList[j].m_QuestSelectAreaAmendDrop);
												break;
											case 5:
												text = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_TICKET", this.m_AreaParamList[j].m_QuestSelectAreaAmendTicket);
												break;
											case 6:
												text = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_GUERRILLABOSS", this.m_AreaParamList[j].m_QuestSelectAreaAmendGuerrillaBoss);
												break;
											case 7:
												text = MainMenuUtil.ConvertBonusMsg("MM_QUEST_BONUS_RATE_LINKPOINT", this.m_AreaParamList[j].m_QuestSelectAreaAmendLinkPoint);
												break;
											}
											if (text != string.Empty)
											{
												ctrUILabelSwitch3.AddText(text);
												ctrUILabelSwitch4.AddText(countDownMessage3);
											}
											else
											{
												Debug.LogError("AreaAmend Error! - " + masterDataAreaAmend2.amend);
												UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonus"), false);
												UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonusTime"), false);
											}
										}
									}
								}
								ctrUILabelSwitch3.MessageFixUpdate();
								ctrUILabelSwitch3.SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
								UnityUtil.SetObjectEnabled(childNode5, true);
								ctrUILabelSwitch4.MessageFixUpdate();
								UnityUtil.SetObjectEnabled(childNode6, true);
							}
							else
							{
								// With no amend, the row shows only the event countdown, or
								// neither label when the area has no event.
								MasterDataEvent masterDataEventFromID2 = MasterDataUtil.GetMasterDataEventFromID(this.m_AreaParamList[j].m_AreaMasterData.event_id);
								if (masterDataEventFromID2 != null)
								{
									DateTime dateTime4 = TimeUtil.GetDateTime(masterDataEventFromID2.timing_end);
									DateTime timeNow4 = Singleton<TimeManager>.Instance.m_TimeNow;
									TimeSpan timeSpan4 = dateTime4 - timeNow4;
									string countDownMessage4 = TimeUtil.GetCountDownMessage(timeSpan4);
									GameObject childNode7 = UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonusTime");
									UnityUtil.SetUILabelValue(childNode7, countDownMessage4);
									UnityUtil.SetObjectEnabled(childNode7, true);
									UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonus"));
								}
								else
								{
									UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonus"));
									UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementBonusTime"));
								}
							}
						}
						UnityUtil.SetObjectEnabled(this.m_AreaParamList[j].m_AreaObject, true);
						if (this.m_AreaObjectNormalFirst == null)
						{
							this.m_AreaObjectNormalFirst = this.m_AreaParamList[j].m_AreaObject;
						}
						this.m_AreaObjectNormalLast = this.m_AreaParamList[j].m_AreaObject;
					}
				}
			}
		}
		// The category's clear mark is updated from this area scan, which replaces the estimate
		// made in SetAreaCateList.
		if (this.m_QuestSelectParam.m_bQuestClearStatus)
		{
			this.m_AreaCateParamList[this.m_SelectNowAreaCateNum].m_bAreaClear = flag;
			this.UpdateAreaCateClearMark(this.m_SelectNowAreaCateNum);
		}
		this.GridUpdate(false, true, true);
		for (int m = 0; m < this.m_AreaParamList.m_BufferSize; m++)
		{
			this.SetHitObjectEnable(this.m_AreaParamList[m].m_AreaObject, false);
		}
		return true;
	}

	/// <summary>
	/// Selects an area by fix_id and rebuilds its quest list. An unknown id selects row 0.
	/// </summary>
	private void SelectAreaList(uint unSelectAreaId)
	{
		if (this.m_SelectNowAreaId > 0U && unSelectAreaId == this.m_SelectNowAreaId)
		{
			return;
		}
		bool flag = false;
		int num = -1;
		for (int i = 0; i < this.m_AreaParamList.m_BufferSize; i++)
		{
			if (this.m_AreaParamList != null)
			{
				if (!(this.m_AreaParamList[i].m_AreaObject == null))
				{
					this.SetHitObjectEnable(this.m_AreaParamList[i].m_AreaObject, false);
					if (this.m_AreaParamList[i].m_AreaMasterData.fix_id == unSelectAreaId)
					{
						flag = true;
						num = i;
					}
				}
			}
		}
		if (!flag)
		{
			num = 0;
		}
		this.SetHitObjectEnable(this.m_AreaParamList[num].m_AreaObject, true);
		MainMenuParam.m_QuestSelectAreaID = this.m_AreaParamList[num].m_AreaMasterData.fix_id;
		this.m_SelectNowAreaId = MainMenuParam.m_QuestSelectAreaID;
		this.m_SelectNowAreaNum = num;
		if (this.m_QuestSelectParam.m_bSelectQuestSet)
		{
			this.SetQuestSelectAreaIdParam(this.m_SelectNowAreaId);
			this.SetQuestSelectQuestIdParam(0U);
		}
		this.SetQuestList();
	}

	/// <summary>
	/// Rebuilds the quest rows for MainMenuParam.m_QuestSelectAreaID and publishes the area's amend
	/// rates to MainMenuParam, where SetQuestInfo and later pages read them.
	/// </summary>
	private bool SetQuestList()
	{
		this.ReleaseQuestListInfo();
		this.SetQuestInfoWindowInit();
		this.m_SelectNowQuestId = 0U;
		this.m_SelectNowQuestNum = -1;
		GameObject originObjQuestSelectQuest = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjQuestSelectQuest;
		Vector3 localPosition = originObjQuestSelectQuest.transform.localPosition;
		Vector3 localScale = originObjQuestSelectQuest.transform.localScale;
		Vector3 zero = Vector3.zero;
		MainMenuParam.m_QuestAreaAmendList = this.m_AreaParamList[this.m_SelectNowAreaNum].m_AreaMasterDataAmendList;
		MainMenuParam.m_QuestSelectAreaAmendStamina = this.m_AreaParamList[this.m_SelectNowAreaNum].m_QuestSelectAreaAmendStamina;
		MainMenuParam.m_QuestSelectAreaAmendEXP = this.m_AreaParamList[this.m_SelectNowAreaNum].m_QuestSelectAreaAmendEXP;
		MainMenuParam.m_QuestSelectAreaAmendCoin = this.m_AreaParamList[this.m_SelectNowAreaNum].m_QuestSelectAreaAmendCoin;
		MainMenuParam.m_QuestSelectAreaAmendDrop = this.m_AreaParamList[this.m_SelectNowAreaNum].m_QuestSelectAreaAmendDrop;
		MainMenuParam.m_QuestSelectAreaAmendTicket = this.m_AreaParamList[this.m_SelectNowAreaNum].m_QuestSelectAreaAmendTicket;
		MainMenuParam.m_QuestSelectAreaAmendGuerrillaBoss = this.m_AreaParamList[this.m_SelectNowAreaNum].m_QuestSelectAreaAmendGuerrillaBoss;
		MainMenuParam.m_QuestSelectAreaAmendLinkPoint = this.m_AreaParamList[this.m_SelectNowAreaNum].m_QuestSelectAreaAmendLinkPoint;
		this.m_QuestParamList.Alloc(16);
		this.m_QuestParamList.Clear();
		for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; i++)
		{
			MasterDataQuest masterDataQuest = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i];
			if (masterDataQuest != null)
			{
				if (masterDataQuest.area_id == MainMenuParam.m_QuestSelectAreaID)
				{
					// A quest qualifies when its active value is 2 and it has at least one floor
					// with under == 0. The count of such floors is shown as the floor count.
					if (masterDataQuest.active == 2)
					{
						int num = 0;
						int j = 0;
						int num2 = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length;
						while (j < num2)
						{
							MasterDataQuestFloor masterDataQuestFloor = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[j];
							if (masterDataQuestFloor != null)
							{
								if (masterDataQuestFloor.quest_id == masterDataQuest.fix_id)
								{
									if (masterDataQuestFloor.under == 0)
									{
										num++;
									}
								}
							}
							j++;
						}
						if (num == 0)
						{
							Debug.LogError("Quest Floor Assign None! - " + masterDataQuest.quest_name);
						}
						else
						{
							bool flag = false;
							bool flag2 = false;
							if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, masterDataQuest.fix_id))
							{
								flag = true;
								flag2 = true;
							}
							MainMenuSeqQuestSelect.QuestParam questParam = new MainMenuSeqQuestSelect.QuestParam();
							questParam.m_QuestMasterData = masterDataQuest;
							questParam.m_QuestObject = null;
							questParam.m_EnemyBossParam = this.SearchQuestBossParam(masterDataQuest.fix_id);
							// The boss icon is 0 when boss_icon_hide is 2; otherwise it is
							// boss_icon_unit when that is set, or else a boss found from the
							// floors.
							if (masterDataQuest.boss_icon_hide == 2)
							{
								questParam.m_EnemyBossID = 0U;
							}
							else if (masterDataQuest.boss_icon_unit != 0U)
							{
								questParam.m_EnemyBossID = masterDataQuest.boss_icon_unit;
							}
							else
							{
								questParam.m_EnemyBossID = MasterDataUtil.SearchQuestBoss(masterDataQuest.fix_id);
							}
							questParam.m_EnemyPickUp = this.SearchQuestPickup(masterDataQuest.fix_id);
							questParam.m_QuestFloor = (uint)num;
							questParam.m_QuestClear = flag;
							questParam.m_QuestPlayable = flag2;
							this.m_QuestParamList.Add(questParam);
						}
					}
				}
			}
		}
		if (this.m_QuestParamList.m_BufferSize <= 0)
		{
			Debug.LogError("Area Assign Quest None!! - " + MainMenuParam.m_QuestSelectAreaID);
			return false;
		}
		// Sets playability by list type. Type 2 makes every quest playable; type 1 keeps only
		// cleared ones; other types add the first uncleared quest. Example: clear flags T,T,F,F
		// give playable T,T,T,F.
		if (this.m_QuestSelectParam.m_nListType == 2)
		{
			for (int k = 0; k < this.m_QuestParamList.m_BufferSize; k++)
			{
				this.m_QuestParamList[k].m_QuestPlayable = true;
			}
		}
		else if (this.m_QuestSelectParam.m_nListType != 1)
		{
			for (int l = 0; l < this.m_QuestParamList.m_BufferSize; l++)
			{
				if (!this.m_QuestParamList[l].m_QuestClear)
				{
					this.m_QuestParamList[l].m_QuestPlayable = true;
					break;
				}
			}
		}
		for (int m = 0; m < this.m_QuestParamList.m_BufferSize; m++)
		{
			if (this.m_QuestParamList[m].m_QuestPlayable)
			{
				if (this.m_QuestParamList[m].m_QuestMasterData.quest_ticket > 0)
				{
					this.m_IsTicketQuest = true;
				}
				else
				{
					this.m_IsTicketQuest = false;
				}
				MasterDataQuest questMasterData = this.m_QuestParamList[m].m_QuestMasterData;
				if (questMasterData == null || questMasterData.area_id != MainMenuParam.m_QuestSelectAreaID)
				{
					Debug.LogError("Quest Select Error!");
				}
				else
				{
					// Rows are created only for playable quests. A quest with once == 2 that is
					// already cleared gets no row, except in list type 1.
					if (questMasterData.once != 2 || this.m_QuestSelectParam.m_nListType == 1 || !ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, questMasterData.fix_id))
					{
						this.m_QuestParamList[m].m_QuestObject = (UnityEngine.Object.Instantiate(originObjQuestSelectQuest) as GameObject);
						if (this.m_QuestParamList[m].m_QuestObject != null)
						{
							this.m_QuestParamList[m].m_QuestObject.transform.parent = this.m_QuestDragGridObj.transform;
							this.m_QuestParamList[m].m_QuestObject.transform.localScale = localScale;
							this.m_QuestParamList[m].m_QuestObject.transform.localPosition = localPosition;
							UnityUtil.SetUILabelValueCut(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementLabel"), this.m_QuestParamList[m].m_QuestMasterData.quest_name, 9);
							// The serial number comes from the list index, so a quest without a
							// row still takes up a number.
							UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementLabelQuestNo"), string.Format(GameTextUtil.GetText("QUEST_SELECT_QUEST_SERIAL"), m + 1));
							if (this.m_QuestParamList[m].m_QuestMasterData.difficulty_name == string.Empty)
							{
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementLabelDifficulty"));
							}
							else
							{
								UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementLabelDifficulty"), this.m_QuestParamList[m].m_QuestMasterData.difficulty_name);
							}
							// Clear marks: a cleared quest shows the clear mark, a playable
							// uncleared one the new mark, and any other quest neither.
							if (!this.m_QuestSelectParam.m_bQuestClearStatus)
							{
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementProgressNew"));
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementProgressClear"));
							}
							else if (this.m_QuestParamList[m].m_QuestClear)
							{
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementProgressNew"));
							}
							else if (this.m_QuestParamList[m].m_QuestPlayable)
							{
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementProgressClear"));
							}
							else
							{
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementProgressNew"));
								UnityEngine.Object.DestroyObject(UnityUtil.GetChildNode(this.m_QuestParamList[m].m_QuestObject, "ElementProgressClear"));
							}
							UnityUtil.SetObjectEnabled(this.m_QuestParamList[m].m_QuestObject, true);
							if (this.m_QuestObjectNormalFirst == null)
							{
								this.m_QuestObjectNormalFirst = this.m_QuestParamList[m].m_QuestObject;
							}
							this.m_QuestObjectNormalLast = this.m_QuestParamList[m].m_QuestObject;
						}
					}
				}
			}
		}
		if (this.m_IsTicketQuest)
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_TICKET].gameObject, true);
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_STAMINA].gameObject, false);
		}
		else
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_TICKET].gameObject, false);
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_STAMINA].gameObject, true);
		}
		// Only the quest grid is repositioned; the category and area lists keep their scroll.
		this.GridUpdate(false, false, true);
		for (int n = 0; n < this.m_QuestParamList.m_BufferSize; n++)
		{
			this.SetHitObjectEnable(this.m_QuestParamList[n].m_QuestObject, false);
		}
		return true;
	}

	/// <summary>
	/// Selects a quest by fix_id and fills the info window. An unknown id falls back to the first
	/// row that has an object, because rows for unplayable quests have none.
	/// </summary>
	private void SelectQuestList(uint unSelectQuestId)
	{
		if (this.m_SelectNowQuestId > 0U && unSelectQuestId == this.m_SelectNowQuestId)
		{
			return;
		}
		bool flag = false;
		int num = -1;
		int num2 = -1;
		for (int i = 0; i < this.m_QuestParamList.m_BufferSize; i++)
		{
			if (this.m_QuestParamList != null)
			{
				if (!(this.m_QuestParamList[i].m_QuestObject == null))
				{
					if (num2 == -1)
					{
						num2 = i;
					}
					this.SetHitObjectEnable(this.m_QuestParamList[i].m_QuestObject, false);
					// The evolve list grays every row and whitens only the selected one, on top of
					// the hit highlight.
					if (this.m_QuestSelectParam.m_nListType == 2)
					{
						GameObject questObject = this.m_QuestParamList[i].m_QuestObject;
						UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(questObject, "ElementLabel"), this.m_ColorGray);
						UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(questObject, "ElementLabelQuestNo"), this.m_ColorGray);
						UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(questObject, "ElementLabelDifficulty"), this.m_ColorGray);
						UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(questObject, "ElementLineH"), this.m_ColorGray);
						UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(questObject, "ElementLineW"), this.m_ColorGray);
					}
					if (this.m_QuestParamList[i].m_QuestMasterData.fix_id == unSelectQuestId)
					{
						flag = true;
						num = i;
					}
				}
			}
		}
		if (!flag)
		{
			num = num2;
		}
		this.SetHitObjectEnable(this.m_QuestParamList[num].m_QuestObject, true);
		if (this.m_QuestSelectParam.m_nListType == 2)
		{
			GameObject questObject2 = this.m_QuestParamList[num].m_QuestObject;
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(questObject2, "ElementLabel"), this.m_ColorWhite);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(questObject2, "ElementLabelQuestNo"), this.m_ColorWhite);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(questObject2, "ElementLabelDifficulty"), this.m_ColorWhite);
			UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(questObject2, "ElementLineH"), this.m_ColorWhite);
			UnityUtil.SetUISpriteColor(UnityUtil.GetChildNode(questObject2, "ElementLineW"), this.m_ColorWhite);
		}
		MainMenuParam.m_QuestSelectMissionID = this.m_QuestParamList[num].m_QuestMasterData.fix_id;
		this.m_SelectNowQuestId = MainMenuParam.m_QuestSelectMissionID;
		this.m_SelectNowQuestNum = num;
		if (this.m_QuestSelectParam.m_bSelectQuestSet)
		{
			this.SetQuestSelectQuestIdParam(this.m_SelectNowQuestId);
		}
		this.SetQuestInfo();
	}

	/// <summary>
	/// Fills the info window for m_SelectNowQuestNum: costs, rewards, labels, boss and pickup
	/// icons, and start buttons. It also writes the stamina cost and money gain to MainMenuParam
	/// for the start checks in Update.
	/// </summary>
	private void SetQuestInfo()
	{
		MasterDataArea areaParamFromID = MasterDataUtil.GetAreaParamFromID(MainMenuParam.m_QuestSelectAreaID);
		if (this.m_QuestLimitColor == null)
		{
			this.m_QuestLimitColor = this.m_ObjectLinker[LINKER_LIMIT_DISP].GetComponent<UIButtonColor>();
		}
		if (this.m_EnemyAbilityColor == null)
		{
			this.m_EnemyAbilityColor = this.m_ObjectLinker[LINKER_ABILITY_DISP].GetComponent<UIButtonColor>();
		}
		// A stamina rate other than 100 makes sure the stamina boost label switcher exists. The
		// reward and evolve cost switchers below follow the EXP and coin rates the same way.
		if (MainMenuParam.m_QuestSelectAreaAmendStamina != 100)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] = this.m_BeginnerBonusLabelMsg.GetComponent<CtrUILabelSwitch>();
			if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] == null)
			{
				UnityUtil.AddComponent(this.m_BeginnerBonusLabelMsg, "CtrUILabelSwitch");
				this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] = this.m_BeginnerBonusLabelMsg.GetComponent<CtrUILabelSwitch>();
			}
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].SetUILayoutOverwriteParam();
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].IsFadeOne(true);
		}
		if (MainMenuParam.m_QuestSelectAreaAmendEXP != 100 || MainMenuParam.m_QuestSelectAreaAmendCoin != 100)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] = this.m_BeginnerCostLabelMsg.GetComponent<CtrUILabelSwitch>();
			if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] == null)
			{
				UnityUtil.AddComponent(this.m_BeginnerCostLabelMsg, "CtrUILabelSwitch");
				this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] = this.m_BeginnerCostLabelMsg.GetComponent<CtrUILabelSwitch>();
			}
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].SetUILayoutOverwriteParam();
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].IsFadeOne(true);
		}
		if (MainMenuParam.m_QuestSelectAreaAmendCoin != 100)
		{
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER] = this.m_BeginnerEvolveCostLabelMsg.GetComponent<CtrUILabelSwitch>();
			if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER] == null)
			{
				UnityUtil.AddComponent(this.m_BeginnerEvolveCostLabelMsg, "CtrUILabelSwitch");
				this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER] = this.m_BeginnerEvolveCostLabelMsg.GetComponent<CtrUILabelSwitch>();
			}
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].SetUILayoutOverwriteParam();
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].SetColor(ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW));
			this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].IsFadeOne(true);
		}
		// Resets the window only after the switchers are prepared. The reset also clears their
		// text, which the code below refills.
		this.SetQuestInfoWindowInit();
		MasterDataQuest questMasterData = this.m_QuestParamList[this.m_SelectNowQuestNum].m_QuestMasterData;
		uint num = 0U;
		uint num2 = 0U;
		uint num3 = 0U;
		// With a boost, costs and rewards come from the boost conversions. Otherwise the master
		// values are scaled by rate/100 and truncated. Example: stamina 20 at rate 50 gives 10,
		// and EXP 101 at rate 150 gives 151.
		if (MainMenuParam.m_BeginnerBoost != null && this.m_QuestSelectParam.m_bQuestAmend)
		{
			num = MasterDataUtil.ConvertBeginnerBoostStamina(ref MainMenuParam.m_BeginnerBoost, (uint)questMasterData.quest_stamina);
			num2 = MasterDataUtil.ConvertBeginnerBoostExp(ref MainMenuParam.m_BeginnerBoost, questMasterData.clear_exp);
			num3 = MasterDataUtil.ConvertBeginnerBoostMoney(ref MainMenuParam.m_BeginnerBoost, questMasterData.clear_money);
		}
		else
		{
			num = (uint)questMasterData.quest_stamina;
			num2 = (uint)questMasterData.clear_exp;
			num3 = (uint)questMasterData.clear_money;
			if (this.m_QuestSelectParam.m_bQuestAmend)
			{
				if (MainMenuParam.m_QuestSelectAreaAmendStamina != 100)
				{
					num = (uint)((float)num * ((float)MainMenuParam.m_QuestSelectAreaAmendStamina / 100f));
				}
				if (MainMenuParam.m_QuestSelectAreaAmendEXP != 100)
				{
					num2 = (uint)((float)num2 * ((float)MainMenuParam.m_QuestSelectAreaAmendEXP / 100f));
				}
				if (MainMenuParam.m_QuestSelectAreaAmendCoin != 100)
				{
					num3 = (uint)((float)num3 * ((float)MainMenuParam.m_QuestSelectAreaAmendCoin / 100f));
				}
			}
		}
		MainMenuParam.m_QuestStamina = num;
		MainMenuParam.m_QuestAddMoney = num3;
		int num4 = 0;
		uint num5 = 0U;
		MainMenuParam.m_QuestNeedTicketNum = questMasterData.quest_ticket;
		string message = string.Empty;
		if (this.m_QuestSelectParam.m_bShowEvolCost)
		{
			UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_EVOLVE_COST], string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_COIN"), MainMenuParam.m_EvolPrice));
		}
		else
		{
			message = string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_EXP"), num2) + " / " + string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_COIN"), num3);
			UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_REQARD], message);
		}
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_AREA_NAME], areaParamFromID.area_name);
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_SERIAL_NUM], string.Format(GameTextUtil.GetText("QUEST_SELECT_QUEST_SERIAL"), this.m_SelectNowQuestNum + 1));
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_STORY], questMasterData.story);
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_FLOOR], this.m_QuestParamList[this.m_SelectNowQuestNum].m_QuestFloor);
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_NAME], questMasterData.quest_name);
		// Ticket quests show their ticket cost and compare it with have_ticket; other quests
		// compare the stamina cost with stamina_now.
		if (questMasterData.quest_ticket > 0)
		{
			UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_STAMINA], questMasterData.quest_ticket);
			num4 = questMasterData.quest_ticket;
			num5 = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_ticket;
		}
		else
		{
			UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_QUEST_STAMINA], num);
			num4 = (int)num;
			num5 = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now;
		}
		if (this.m_QuestSelectParam.m_bQuestAmend)
		{
			if (MainMenuParam.m_BeginnerBoost == null)
			{
				if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] != null)
				{
					this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
				}
				if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER] != null)
				{
					this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].ClrText();
				}
				if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER] != null)
				{
					this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].ClrText();
				}
			}
			else if (questMasterData.quest_ticket != 0U && this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] != null)
			{
				this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
			}
		}
		UILabel uILabel = null;
		if (this.m_ObjectRefer[OBJECT_QUEST_STAMINA] != null || this.m_ObjectRefer[OBJECT_QUEST_MARK_TICKET] != null)
		{
			uILabel = this.m_ObjectRefer[OBJECT_QUEST_STAMINA].GetComponent<UILabel>();
		}
		if (uILabel != null && questMasterData != null)
		{
			// A cost above what the player holds turns the cost red and hides the boosted stamina
			// text.
			if (num4 > (long)num5)
			{
				uILabel.color = Color.red;
				if (this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER] != null)
				{
					this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
				}
			}
			else
			{
				uILabel.color = Color.white;
				if (this.m_QuestSelectParam.m_bQuestAmend && MainMenuParam.m_QuestSelectAreaAmendStamina != 100)
				{
					if (questMasterData != null && questMasterData.quest_stamina > 0L)
					{
						this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
						this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].AddText(num.ToString());
						this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].MessageFixUpdate();
					}
					else
					{
						this.m_BeginnerLabelSwitch[OBJECT_QUEST_STAMINA_BEGINNER].ClrText();
					}
				}
			}
			if (this.m_QuestSelectParam.m_bQuestAmend)
			{
				if (this.m_QuestSelectParam.m_bShowEvolCost)
				{
					if (MainMenuParam.m_BeginnerBoost != null && MainMenuParam.m_BeginnerBoost.boost_build_money != 100)
					{
						this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].ClrText();
						this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].AddText(string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_COIN"), MainMenuParam.m_EvolPrice));
						this.m_BeginnerLabelSwitch[OBJECT_QUEST_EVOL_COST_BEGINNER].MessageFixUpdate();
					}
				}
				else if ((MainMenuParam.m_QuestSelectAreaAmendEXP != 100 && num2 > 0U) || (MainMenuParam.m_QuestSelectAreaAmendCoin != 100 && num3 > 0U))
				{
					// When only one of the EXP and coin rates differs from 100, the unchanged part
					// and the separator are wrapped in [ffffff]...[-] markup, which draws them in
					// white instead of the switcher's yellow.
					string text = string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_EXP"), num2);
					string text2 = string.Format(GameTextUtil.GetText("QUEST_SELECT_REWARD_COIN"), num3);
					string format = " / ";
					if (MainMenuParam.m_QuestSelectAreaAmendEXP == 100)
					{
						text = "[ffffff]" + text + "[-]";
						format = " [ffffff]/[-] ";
					}
					if (MainMenuParam.m_QuestSelectAreaAmendCoin == 100)
					{
						text2 = "[ffffff]" + text2 + "[-]";
						format = " [ffffff]/[-] ";
					}
					this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].ClrText();
					message = string.Format(text + format + text2, new object[0]);
					this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].AddText(message);
					this.m_BeginnerLabelSwitch[OBJECT_QUEST_REQARD_BEGINNER].MessageFixUpdate();
				}
			}
		}
		// The outline button appears only when the area has a URL and this entry allows the
		// button.
		if (areaParamFromID.area_url == string.Empty || !this.m_QuestSelectParam.m_bShowOutLineDispBtn)
		{
			this.m_ObjectLinker[LINKER_OUTLINE_DISP].SetActive(false);
		}
		else
		{
			this.m_ObjectLinker[LINKER_OUTLINE_DISP].SetActive(true);
		}
		// Both buttons start gray. The limit button turns yellow when the quest has a requirement,
		// the ability button when the boss has an ability.
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_LIMIT_DISP], "ButtonMsg"), this.m_ColorGray);
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_ABILITY_DISP], "ButtonMsg"), this.m_ColorGray);
		if (questMasterData.quest_requirement_id != 0U)
		{
			if (this.m_QuestLimitColor != null)
			{
				this.m_QuestLimitColor.enabled = true;
			}
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_LIMIT_DISP], "ButtonMsg"), this.m_ColorYellow);
		}
		else
		{
			if (this.m_QuestLimitColor != null)
			{
				this.m_QuestLimitColor.enabled = false;
			}
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_LIMIT_DISP], "ButtonMsg"), this.m_ColorGray);
		}
		MasterDataParamEnemy enemyBossParam = this.m_QuestParamList[this.m_SelectNowQuestNum].m_EnemyBossParam;
		if (enemyBossParam != null)
		{
			if (enemyBossParam.ability1 != 0U || enemyBossParam.ability2 != 0U || enemyBossParam.ability3 != 0U || enemyBossParam.ability4 != 0U)
			{
				if (this.m_EnemyAbilityColor != null)
				{
					this.m_EnemyAbilityColor.enabled = true;
				}
				UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_ABILITY_DISP], "ButtonMsg"), this.m_ColorYellow);
			}
			else
			{
				if (this.m_EnemyAbilityColor != null)
				{
					this.m_EnemyAbilityColor.enabled = false;
				}
				UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(this.m_ObjectLinker[LINKER_ABILITY_DISP], "ButtonMsg"), this.m_ColorGray);
			}
		}
		if (this.m_SelectNowQuestNum >= 0)
		{
			// A hidden boss shows the question icon. Otherwise the boss id is shown, with a
			// question marker added while the quest is not yet cleared.
			if (this.m_QuestParamList[this.m_SelectNowQuestNum].m_QuestMasterData.boss_icon_hide == 2)
			{
				this.m_QuestEnemyParts[ENEMY_BOSS].SetObjectIconQuestion(false);
			}
			else
			{
				this.m_QuestEnemyParts[ENEMY_BOSS].SetObjectIcon(this.m_QuestParamList[this.m_SelectNowQuestNum].m_EnemyBossID);
			}
			if (this.m_QuestParamList[this.m_SelectNowQuestNum].m_QuestClear)
			{
				this.m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestion();
				this.m_QuestEnemyParts[ENEMY_BOSS].DelObjectSelectNG();
			}
			else
			{
				this.m_QuestEnemyParts[ENEMY_BOSS].SetObjectQuestion();
				this.m_QuestEnemyParts[ENEMY_BOSS].DelObjectSelectNG();
			}
		}
		else
		{
			this.m_QuestEnemyParts[ENEMY_BOSS].SetObjectIcon(null);
			this.m_QuestEnemyParts[ENEMY_BOSS].DelObjectQuestion();
			this.m_QuestEnemyParts[ENEMY_BOSS].SetObjectSelectNG();
		}
		MainMenuPartsCharaIcon[] array = new MainMenuPartsCharaIcon[]
		{
			this.m_QuestEnemyParts[ENEMY_PICK_1],
			this.m_QuestEnemyParts[ENEMY_PICK_2],
			this.m_QuestEnemyParts[ENEMY_PICK_3],
			this.m_QuestEnemyParts[ENEMY_PICK_4],
			this.m_QuestEnemyParts[ENEMY_PICK_5]
		};
		if (this.m_SelectNowQuestNum < 0)
		{
			for (uint num6 = 0U; num6 < (uint)array.Length; num6 += 1U)
			{
				if (!(array[num6] == null))
				{
					array[num6].SetObjectIcon(null);
					array[num6].SetObjectSelectNG();
				}
			}
		}
		else
		{
			// Fills up to five pickup icons from m_EnemyPickUp. A 0 entry shows an empty slot, and
			// slots beyond the array length are emptied.
			uint[] enemyPickUp = this.m_QuestParamList[this.m_SelectNowQuestNum].m_EnemyPickUp;
			uint num7 = 0U;
			if (enemyPickUp != null)
			{
				for (uint num8 = 0U; num8 < (uint)enemyPickUp.Length; num8 += 1U)
				{
					if (array.Length >= num8)
					{
						if (!(array[num8] == null))
						{
							if (enemyPickUp[num8] == 0U)
							{
								array[num8].SetObjectIcon(null);
								array[num8].SetObjectSelectNG();
							}
							else
							{
								array[num8].SetObjectIcon(enemyPickUp[num8]);
								array[num8].DelObjectSelectNG();
							}
						}
					}
				}
				num7 = (uint)enemyPickUp.Length;
			}
			for (uint num9 = num7; num9 < (uint)array.Length; num9 += 1U)
			{
				if (!(array[num9] == null))
				{
					array[num9].SetObjectIcon(null);
					array[num9].SetObjectSelectNG();
				}
			}
		}
		if (!this.m_QuestSelectParam.m_bShowQuestBtn && !this.m_QuestSelectParam.m_bShowEvolBtn)
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_FIX], false);
		}
		else if (this.m_SelectNowQuestNum >= 0)
		{
			if (this.m_QuestSelectParam.m_bShowEvolBtn)
			{
				Vector3 position = this.m_ObjectLinker[LINKER_EVOL_QUEST_ON].transform.position;
				Singleton<EffectManager>.Instance.CreateEffect2D(ref position, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM, base.gameObject);
				this.m_BtnQuestSelectEvolAnimation.Play();
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], false);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], false);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], true);
			}
			else
			{
				// The effect and animation play only when the start button was not already
				// showing, so picking another quest does not replay them.
				if (!UnityUtil.ChkObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON]))
				{
					Vector3 position2 = this.m_ObjectLinker[LINKER_QUEST_ON].transform.position;
					Singleton<EffectManager>.Instance.CreateEffect2D(ref position2, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM, base.gameObject);
					this.m_BtnQuestSelectAnimation.Play();
				}
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], false);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], true);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], false);
			}
		}
		else
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], true);
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], false);
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], false);
		}
	}

	/// <summary>
	/// Shows the detail or story pane and colours the tab titles. It then applies the ticket or
	/// stamina mark and the start button state again, because both can be lost while the panes are
	/// toggled.
	/// </summary>
	private void WindowSwitch(int nWindowType)
	{
		this.m_WindowNow = nWindowType;
		switch (nWindowType)
		{
		case -1:
			break;
		case 0:
			UnityUtil.SetObjectEnabled(this.m_WindowCurrentDetail, true);
			UnityUtil.SetObjectEnabled(this.m_WindowCurrentStory, false);
			UnityUtil.SetUILabelColor(this.m_TabTitleDetail, this.m_ColorWhite);
			UnityUtil.SetUILabelColor(this.m_TabTitleStory, this.m_ColorGray);
			if (this.m_QuestSelectParam.m_bShowEvolCost)
			{
				UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_REWARD_MSG], false);
				UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_EVOLVE_MSG], true);
			}
			else
			{
				UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_REWARD_MSG], true);
				UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_EVOLVE_MSG], false);
			}
			break;
		case 1:
			UnityUtil.SetObjectEnabled(this.m_WindowCurrentDetail, false);
			UnityUtil.SetObjectEnabled(this.m_WindowCurrentStory, true);
			UnityUtil.SetUILabelColor(this.m_TabTitleDetail, this.m_ColorGray);
			UnityUtil.SetUILabelColor(this.m_TabTitleStory, this.m_ColorWhite);
			break;
		default:
			Debug.LogError("WindowSwitch Type Error!");
			break;
		}
		if (this.m_IsTicketQuest)
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_TICKET].gameObject, true);
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_STAMINA].gameObject, false);
		}
		else
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_TICKET].gameObject, false);
			UnityUtil.SetObjectEnabled(this.m_ObjectRefer[OBJECT_QUEST_MARK_STAMINA].gameObject, true);
		}
		// With a quest selected and only the quest button configured, the button is turned on,
		// with its effect only if it was off. The evolve button is left as is.
		if (this.m_SelectNowQuestNum >= 0)
		{
			if (!this.m_QuestSelectParam.m_bShowQuestBtn && !this.m_QuestSelectParam.m_bShowEvolBtn)
			{
				return;
			}
			if (!this.m_QuestSelectParam.m_bShowEvolBtn)
			{
				if (!UnityUtil.ChkObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON]))
				{
					Vector3 position = this.m_ObjectLinker[LINKER_QUEST_ON].transform.position;
					Singleton<EffectManager>.Instance.CreateEffect2D(ref position, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveM, base.gameObject);
					this.m_BtnQuestSelectAnimation.Play();
				}
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], false);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], true);
				UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], false);
				return;
			}
		}
		else
		{
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_OFF], true);
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_QUEST_ON], false);
			UnityUtil.SetObjectEnabled(this.m_ObjectLinker[LINKER_EVOL_QUEST_ON], false);
		}
	}

	/// <summary>
	/// Finds the boss by scanning the quest's floors from the last one back. It returns the first
	/// enemy of the first boss group whose enemy record resolves, or null if none does.
	/// </summary>
	private MasterDataParamEnemy SearchQuestBossParam(uint unQuestID)
	{
		MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(unQuestID);
		if (questParamFromID == null)
		{
			Debug.LogError("Master Data None!");
			return null;
		}
		for (int i = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length - 1; i >= 0; i--)
		{
			MasterDataQuestFloor masterDataQuestFloor = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[i];
			if (masterDataQuestFloor != null)
			{
				if (masterDataQuestFloor.quest_id == questParamFromID.fix_id)
				{
					if (masterDataQuestFloor.boss_group_id != 0U)
					{
						MasterDataEnemyGroup enemyGroupParamFromID = MasterDataUtil.GetEnemyGroupParamFromID(masterDataQuestFloor.boss_group_id);
						if (enemyGroupParamFromID == null)
						{
							Debug.LogError("EnemyGroup None! - " + masterDataQuestFloor.boss_group_id);
						}
						else
						{
							MasterDataParamEnemy enemyParamFromID = MasterDataUtil.GetEnemyParamFromID(enemyGroupParamFromID.enemy_id_1);
							if (enemyParamFromID == null)
							{
								Debug.LogError("EnemyData None! - " + enemyGroupParamFromID.enemy_id_1);
							}
							else
							{
								return enemyParamFromID;
							}
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Collects up to five distinct character ids for the pickup icons. Unused entries stay 0, and
	/// the result is null when the quest is missing.
	/// </summary>
	private uint[] SearchQuestPickup(uint unQuestID)
	{
		uint[] array = new uint[5];
		array[0] = 0U;
		array[1] = 0U;
		array[2] = 0U;
		array[3] = 0U;
		array[4] = 0U;
		uint num = 0U;
		bool flag = false;
		MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(unQuestID);
		if (questParamFromID == null)
		{
			Debug.LogError("Master Data None!");
			return null;
		}
		// First pass, from the last floor back: the first boss floor found is skipped, since the
		// boss icon already shows it. The first enemy of each earlier boss group is added, without
		// removing duplicates.
		for (int i = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length - 1; i >= 0; i--)
		{
			MasterDataQuestFloor masterDataQuestFloor = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[i];
			if (masterDataQuestFloor != null)
			{
				if (masterDataQuestFloor.quest_id == questParamFromID.fix_id)
				{
					if (masterDataQuestFloor.boss_group_id != 0U)
					{
						MasterDataEnemyGroup enemyGroupParamFromID = MasterDataUtil.GetEnemyGroupParamFromID(masterDataQuestFloor.boss_group_id);
						if (enemyGroupParamFromID == null)
						{
							Debug.LogError("EnemyGroup None! - " + masterDataQuestFloor.boss_group_id);
						}
						else if (flag)
						{
							MasterDataParamEnemy enemyParamFromID = MasterDataUtil.GetEnemyParamFromID(enemyGroupParamFromID.enemy_id_1);
							if (enemyParamFromID == null)
							{
								Debug.LogError("EnemyData None! - " + enemyGroupParamFromID.enemy_id_1);
							}
							else
							{
								array[num] = enemyParamFromID.chara_id;
								num += 1U;
								if (num >= array.Length)
								{
									return array;
								}
							}
						}
						else
						{
							flag = true;
						}
					}
				}
			}
		}
		// Second pass: normal enemy groups 1 to 7 on every boss floor, again from the last floor
		// back. Each enemy id 1 to 7 adds its character once, until five are collected.
		for (int j = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length - 1; j >= 0; j--)
		{
			MasterDataQuestFloor masterDataQuestFloor2 = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[j];
			if (masterDataQuestFloor2 != null)
			{
				if (masterDataQuestFloor2.quest_id == questParamFromID.fix_id)
				{
					if (masterDataQuestFloor2.boss_group_id != 0U)
					{
						uint[] array2 = new uint[]
						{
							masterDataQuestFloor2.enemy_group_id_1,
							masterDataQuestFloor2.enemy_group_id_2,
							masterDataQuestFloor2.enemy_group_id_3,
							masterDataQuestFloor2.enemy_group_id_4,
							masterDataQuestFloor2.enemy_group_id_5,
							masterDataQuestFloor2.enemy_group_id_6,
							masterDataQuestFloor2.enemy_group_id_7
						};
						for (int k = 0; k < array2.Length; k++)
						{
							if (array2[k] != 0U)
							{
								MasterDataEnemyGroup enemyGroupParamFromID2 = MasterDataUtil.GetEnemyGroupParamFromID(array2[k]);
								if (enemyGroupParamFromID2 != null)
								{
									uint[] array3 = new uint[]
									{
										enemyGroupParamFromID2.enemy_id_1,
										enemyGroupParamFromID2.enemy_id_2,
										enemyGroupParamFromID2.enemy_id_3,
										enemyGroupParamFromID2.enemy_id_4,
										enemyGroupParamFromID2.enemy_id_5,
										enemyGroupParamFromID2.enemy_id_6,
										enemyGroupParamFromID2.enemy_id_7
									};
									for (int l = 0; l < array3.Length; l++)
									{
										if (array3[l] != 0U)
										{
											MasterDataParamEnemy enemyParamFromID2 = MasterDataUtil.GetEnemyParamFromID(array3[l]);
											if (enemyParamFromID2 == null)
											{
												Debug.LogError("EnemyData None! - " + enemyGroupParamFromID2.enemy_id_1);
											}
											else
											{
												bool flag2 = false;
												for (uint num2 = 0U; num2 < num; num2 += 1U)
												{
													if (array[num2] == enemyParamFromID2.chara_id)
													{
														flag2 = true;
														break;
													}
												}
												if (!flag2)
												{
													array[num] = enemyParamFromID2.chara_id;
													num += 1U;
													if (num >= array.Length)
													{
														return array;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Orders categories by where their first qualifying area appears in the master area table. An
	/// area qualifies when its event is active, its pre_area quests are cleared and
	/// CreateAreaParamAmend returns data. Categories with no qualifying area are dropped.
	/// </summary>
	private TemplateList<MainMenuSeqQuestSelect.AreaCateParam> SortAreaCateListNomal(TemplateList<MainMenuSeqQuestSelect.AreaCateParam> cAreaCateList)
	{
		TemplateList<MainMenuSeqQuestSelect.AreaCateParam> templateList = new TemplateList<MainMenuSeqQuestSelect.AreaCateParam>();
		TemplateList<MainMenuSeqQuestSelect.AreaCateParam> templateList2 = new TemplateList<MainMenuSeqQuestSelect.AreaCateParam>();
		// templateList2 refers to the caller's list, so placed entries are removed from it. The
		// loop stops early once every category is placed.
		templateList2 = cAreaCateList;
		for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length; i++)
		{
			MasterDataArea masterDataArea = Singleton<MasterDataManager>.Instance.m_MasterDataArea[i];
			if (masterDataArea != null)
			{
				if (masterDataArea.area_cate_id != 0U)
				{
					if (!(Singleton<TimeEventManager>.Instance == null) && Singleton<TimeEventManager>.Instance.ChkEventActive(masterDataArea.event_id))
					{
						if (masterDataArea.pre_area != 0U)
						{
							bool flag = true;
							for (int num = 0; num < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; num++)
							{
								if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[num] != null)
								{
									if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[num].area_id == masterDataArea.pre_area)
									{
										if (!ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Singleton<MasterDataManager>.Instance.m_MasterDataQuest[num].fix_id))
										{
											flag = false;
											break;
										}
									}
								}
							}
							if (!flag)
							{
								continue;
							}
						}
						MainMenuSeqQuestSelect.AreaParam areaParam = MainMenuUtil.CreateAreaParamAmend(masterDataArea.fix_id);
						if (areaParam != null)
						{
							for (int j = 0; j < templateList2.m_BufferSize; j++)
							{
								if (templateList2[j].m_AreaCateMasterData.fix_id == masterDataArea.area_cate_id)
								{
									templateList.Add(templateList2[j]);
									templateList2.Remove(templateList2[j]);
									break;
								}
							}
							if (templateList2.m_BufferSize <= 0)
							{
								break;
							}
						}
					}
				}
			}
		}
		return templateList;
	}

	/// <summary>
	/// Orders categories by first appearance in the master area table, with no event or lock
	/// filter. The evolve lookups above it only log and request a switch back.
	/// </summary>
	private TemplateList<MainMenuSeqQuestSelect.AreaCateParam> SortAreaCateListEvol(TemplateList<MainMenuSeqQuestSelect.AreaCateParam> cAreaCateList)
	{
		TemplateList<MainMenuSeqQuestSelect.AreaCateParam> templateList = new TemplateList<MainMenuSeqQuestSelect.AreaCateParam>();
		TemplateList<MainMenuSeqQuestSelect.AreaCateParam> templateList2 = new TemplateList<MainMenuSeqQuestSelect.AreaCateParam>();
		templateList2 = cAreaCateList;
		if (MainMenuParam.m_EvolMasterData == null || MainMenuParam.m_EvolQuestUnitBase == null || MainMenuParam.m_EvolQuestUnitHelper == null)
		{
			Debug.LogError("Evol Param Error!!");
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2, false, false);
		}
		MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(MainMenuParam.m_EvolMasterData.quest_id);
		if (questParamFromID == null)
		{
			Debug.LogError("Quest MasterData ID Error!! - " + MainMenuParam.m_EvolMasterData.quest_id);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2, false, false);
		}
		MasterDataArea areaParamFromID = MasterDataUtil.GetAreaParamFromID(questParamFromID.area_id);
		if (areaParamFromID == null)
		{
			Debug.LogError("Area MasterData ID Error!! - " + questParamFromID.area_id);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2, false, false);
		}
		for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length; i++)
		{
			areaParamFromID = Singleton<MasterDataManager>.Instance.m_MasterDataArea[i];
			if (areaParamFromID != null)
			{
				if (areaParamFromID.area_cate_id != 0U)
				{
					for (int j = 0; j < templateList2.m_BufferSize; j++)
					{
						if (templateList2[j].m_AreaCateMasterData.fix_id == areaParamFromID.area_cate_id)
						{
							templateList.Add(templateList2[j]);
							templateList2.Remove(templateList2[j]);
							break;
						}
					}
					if (templateList2.m_BufferSize <= 0)
					{
						break;
					}
				}
			}
		}
		return templateList;
	}

	/// <summary>
	/// Keeps categories with at least one area holding an active (value 2) quest that has a clear
	/// flag, then sorts them with SortExecAreaCate.
	/// </summary>
	private TemplateList<MainMenuSeqQuestSelect.AreaCateParam> SortAreaCateList(TemplateList<MainMenuSeqQuestSelect.AreaCateParam> cAreaCateList)
	{
		TemplateList<MainMenuSeqQuestSelect.AreaCateParam> templateList = new TemplateList<MainMenuSeqQuestSelect.AreaCateParam>();
		TemplateList<MainMenuSeqQuestSelect.AreaCateParam> templateList2 = new TemplateList<MainMenuSeqQuestSelect.AreaCateParam>();
		bool flag = false;
		for (int i = 0; i < cAreaCateList.m_BufferSize; i++)
		{
			flag = false;
			MasterDataArea[] areaParamFromCateID = MasterDataUtil.GetAreaParamFromCateID(cAreaCateList[i].m_AreaCateMasterData.fix_id);
			if (areaParamFromCateID != null)
			{
				for (int j = 0; j < areaParamFromCateID.Length; j++)
				{
					int num = 0;
					while (num < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length)
					{
						MasterDataQuest masterDataQuest = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[num];
						if (masterDataQuest != null)
						{
							if (masterDataQuest.area_id == areaParamFromCateID[j].fix_id)
							{
								if (masterDataQuest.active == 2)
								{
									if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, masterDataQuest.fix_id))
									{
										flag = true;
										break;
									}
								}
							}
						}
						num++;
					}
					if (flag)
					{
						break;
					}
				}
				if (flag)
				{
					templateList2.Add(cAreaCateList[i]);
				}
			}
		}
		templateList2.Sort(new Comparison<MainMenuSeqQuestSelect.AreaCateParam>(MainMenuSeqQuestSelect.SortExecAreaCate));
		for (int k = 0; k < templateList2.m_BufferSize; k++)
		{
			templateList.Add(templateList2[k]);
		}
		templateList2.Release();
		return templateList;
	}

	/// <summary>
	/// Keeps areas whose event is active, whose pre_area quests are all cleared and that
	/// CreateAreaParamAmend returns data for. The input order is kept.
	/// </summary>
	private TemplateList<MainMenuSeqQuestSelect.AreaParam> SortAreaListNomal(TemplateList<MainMenuSeqQuestSelect.AreaParam> cAreaList)
	{
		TemplateList<MainMenuSeqQuestSelect.AreaParam> templateList = new TemplateList<MainMenuSeqQuestSelect.AreaParam>();
		for (int i = 0; i < cAreaList.m_BufferSize; i++)
		{
			if (!(Singleton<TimeEventManager>.Instance == null) && Singleton<TimeEventManager>.Instance.ChkEventActive(cAreaList[i].m_AreaMasterData.event_id))
			{
				if (cAreaList[i].m_AreaMasterData.pre_area != 0U)
				{
					bool flag = true;
					for (int j = 0; j < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; j++)
					{
						if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[j] != null)
						{
							if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[j].area_id == cAreaList[i].m_AreaMasterData.pre_area)
							{
								if (!ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Singleton<MasterDataManager>.Instance.m_MasterDataQuest[j].fix_id))
								{
									flag = false;
									break;
								}
							}
						}
					}
					if (!flag)
					{
						continue;
					}
				}
				MainMenuSeqQuestSelect.AreaParam areaParam = MainMenuUtil.CreateAreaParamAmend(cAreaList[i].m_AreaMasterData.fix_id);
				if (areaParam != null)
				{
					templateList.Add(cAreaList[i]);
				}
			}
		}
		return templateList;
	}

	/// <summary>
	/// Keeps areas holding an active (value 2) quest that has a clear flag, then sorts them with
	/// SortExecArea.
	/// </summary>
	private TemplateList<MainMenuSeqQuestSelect.AreaParam> SortAreaList(TemplateList<MainMenuSeqQuestSelect.AreaParam> cAreaList)
	{
		TemplateList<MainMenuSeqQuestSelect.AreaParam> templateList = new TemplateList<MainMenuSeqQuestSelect.AreaParam>();
		TemplateList<MainMenuSeqQuestSelect.AreaParam> templateList2 = new TemplateList<MainMenuSeqQuestSelect.AreaParam>();
		bool flag = false;
		for (int i = 0; i < cAreaList.m_BufferSize; i++)
		{
			flag = false;
			for (int j = 0; j < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; j++)
			{
				MasterDataQuest masterDataQuest = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[j];
				if (masterDataQuest != null)
				{
					if (masterDataQuest.area_id == cAreaList[i].m_AreaMasterData.fix_id)
					{
						if (masterDataQuest.active == 2)
						{
							if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, masterDataQuest.fix_id))
							{
								flag = true;
								break;
							}
						}
					}
				}
			}
			if (flag)
			{
				templateList2.Add(cAreaList[i]);
			}
		}
		templateList2.Sort(new Comparison<MainMenuSeqQuestSelect.AreaParam>(MainMenuSeqQuestSelect.SortExecArea));
		for (int k = 0; k < templateList2.m_BufferSize; k++)
		{
			templateList.Add(templateList2[k]);
		}
		templateList2.Release();
		return templateList;
	}

	/// <summary>
	/// In the evolve list only the area derived from the direct quest id is kept.
	/// </summary>
	private TemplateList<MainMenuSeqQuestSelect.AreaParam> SortAreaListEvol(TemplateList<MainMenuSeqQuestSelect.AreaParam> cAreaList)
	{
		TemplateList<MainMenuSeqQuestSelect.AreaParam> templateList = new TemplateList<MainMenuSeqQuestSelect.AreaParam>();
		for (int i = 0; i < cAreaList.m_BufferSize; i++)
		{
			if (cAreaList[i].m_AreaMasterData.fix_id == this.m_DirectAreaId)
			{
				templateList.Add(cAreaList[i]);
			}
		}
		return templateList;
	}

	/// <summary>
	/// Sorts ascending by questlist_sort, then by fix_id, and returns 0 only when both are equal.
	/// Example: sort 1 with id 9 comes before sort 2 with id 3.
	/// </summary>
	public static int SortExecAreaCate(MainMenuSeqQuestSelect.AreaCateParam cAreaCateA, MainMenuSeqQuestSelect.AreaCateParam cAreaCateB)
	{
		if (cAreaCateA.m_AreaCateMasterData.questlist_sort < cAreaCateB.m_AreaCateMasterData.questlist_sort)
		{
			return -1;
		}
		if (cAreaCateA.m_AreaCateMasterData.questlist_sort > cAreaCateB.m_AreaCateMasterData.questlist_sort)
		{
			return 1;
		}
		if (cAreaCateA.m_AreaCateMasterData.fix_id < cAreaCateB.m_AreaCateMasterData.fix_id)
		{
			return -1;
		}
		return (cAreaCateA.m_AreaCateMasterData.fix_id <= cAreaCateB.m_AreaCateMasterData.fix_id) ? 0 : 1;
	}

	public static int SortExecArea(MainMenuSeqQuestSelect.AreaParam cAreaA, MainMenuSeqQuestSelect.AreaParam cAreaB)
	{
		if (cAreaA.m_AreaMasterData.questlist_sort < cAreaB.m_AreaMasterData.questlist_sort)
		{
			return -1;
		}
		if (cAreaA.m_AreaMasterData.questlist_sort > cAreaB.m_AreaMasterData.questlist_sort)
		{
			return 1;
		}
		if (cAreaA.m_AreaMasterData.fix_id < cAreaB.m_AreaMasterData.fix_id)
		{
			return -1;
		}
		return (cAreaA.m_AreaMasterData.fix_id <= cAreaB.m_AreaMasterData.fix_id) ? 0 : 1;
	}

	/// <summary>
	/// While a list is being dragged, shows the labels of rows whose world x lies in the range
	/// (-1.1, 1.1], plus the first and last rows, and hides the rest. Each loop stops at the first
	/// row without an object.
	/// </summary>
	public void UpdateAreaIconCull()
	{
		if (this.m_AreaCateListMoveChk.m_DraggablePanelMoved || this.m_AreaListMoveChk.m_DraggablePanelMoved || this.m_QuestListMoveChk.m_DraggablePanelMoved)
		{
			if (this.m_AreaCateListMoveChk.m_DraggablePanelMoved)
			{
				int i = 0;
				while (i < this.m_AreaCateParamList.m_BufferSize)
				{
					if (this.m_AreaCateParamList[i] == null)
					{
						break;
					}
					if (this.m_AreaCateParamList[i].m_AreaCateObject == null)
					{
						break;
					}
					bool bActive = false;
					if (this.m_AreaCateParamList[i].m_AreaCateObject == this.m_AreaCateObjectNormalFirst || this.m_AreaCateParamList[i].m_AreaCateObject == this.m_AreaCateObjectNormalLast)
					{
						bActive = true;
					}
					if (this.m_AreaCateParamList[i].m_AreaCateObject.transform.position.x > -1.1f && this.m_AreaCateParamList[i].m_AreaCateObject.transform.position.x <= 1.1f)
					{
						bActive = true;
					}
					UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(this.m_AreaCateParamList[i].m_AreaCateObject, "ElementLabel"), bActive);
					UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(this.m_AreaCateParamList[i].m_AreaCateObject, "ElementLabel2"), bActive);
					i++;
				}
			}
			if (this.m_AreaListMoveChk.m_DraggablePanelMoved)
			{
				for (int j = 0; j < this.m_AreaParamList.m_BufferSize; j++)
				{
					if (this.m_AreaParamList[j] == null)
					{
						break;
					}
					if (this.m_AreaParamList[j].m_AreaObject == null)
					{
						break;
					}
					bool bActive2 = false;
					if (this.m_AreaParamList[j].m_AreaObject == this.m_AreaObjectNormalFirst || this.m_AreaParamList[j].m_AreaObject == this.m_AreaObjectNormalLast)
					{
						bActive2 = true;
					}
					if (this.m_AreaParamList[j].m_AreaObject.transform.position.x > -1.1f && this.m_AreaParamList[j].m_AreaObject.transform.position.x <= 1.1f)
					{
						bActive2 = true;
					}
					UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementLabel"), bActive2);
					UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(this.m_AreaParamList[j].m_AreaObject, "ElementLabel2"), bActive2);
				}
			}
			if (this.m_QuestListMoveChk.m_DraggablePanelMoved)
			{
				for (int k = 0; k < this.m_QuestParamList.m_BufferSize; k++)
				{
					if (this.m_QuestParamList[k] == null)
					{
						break;
					}
					if (this.m_QuestParamList[k].m_QuestObject == null)
					{
						break;
					}
					bool bActive3 = false;
					if (this.m_QuestParamList[k].m_QuestObject == this.m_QuestObjectNormalFirst || this.m_QuestParamList[k].m_QuestObject == this.m_QuestObjectNormalLast)
					{
						bActive3 = true;
					}
					if (this.m_QuestParamList[k].m_QuestObject.transform.position.x > -1.1f && this.m_QuestParamList[k].m_QuestObject.transform.position.x <= 1.1f)
					{
						bActive3 = true;
					}
					UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(this.m_QuestParamList[k].m_QuestObject, "ElementLabel"), bActive3);
					UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(this.m_QuestParamList[k].m_QuestObject, "ElementLabel2"), bActive3);
				}
			}
		}
	}

	/// <summary>
	/// Setting repositionNow asks each UIGrid to lay out its children again. The panel scroll is
	/// then reset and its height locked at 220.
	/// </summary>
	public void GridUpdate(bool bAreaCate, bool bArea, bool bQuest)
	{
		if (bAreaCate)
		{
			UIGrid component = this.m_AreaCateDragGridObj.GetComponent<UIGrid>();
			if (component)
			{
				component.repositionNow = true;
			}
			UnityUtil.SetDraggablePanelReset(this.m_AreaCateDraggablePanelObj);
			UnityUtil.SetDraggablePanelAutoLockHeight(this.m_AreaCateDraggablePanelObj, this.m_AreaCateDragGridObj, 220f);
		}
		if (bArea)
		{
			UIGrid component2 = this.m_AreaDragGridObj.GetComponent<UIGrid>();
			if (component2)
			{
				component2.repositionNow = true;
			}
			UnityUtil.SetDraggablePanelReset(this.m_AreaDraggablePanelObj);
			UnityUtil.SetDraggablePanelAutoLockHeight(this.m_AreaDraggablePanelObj, this.m_AreaDragGridObj, 220f);
		}
		if (bQuest)
		{
			UIGrid component3 = this.m_QuestDragGridObj.GetComponent<UIGrid>();
			if (component3)
			{
				component3.repositionNow = true;
			}
			UnityUtil.SetDraggablePanelReset(this.m_QuestDraggablePanelObj);
			UnityUtil.SetDraggablePanelAutoLockHeight(this.m_QuestDraggablePanelObj, this.m_QuestDragGridObj, 220f);
		}
	}

	/// <summary>
	/// Computes the rows that fit, from a 220 base plus the resize height divided by each row
	/// height. Example: with no extra height, 220/80 gives 2 category rows and 220/67 gives 3 area
	/// or quest rows.
	/// </summary>
	private void ChkListElementShowNum()
	{
		float num = 80f;
		float num2 = 67f;
		float num3 = 67f;
		float f = 220f + UnityUtil.CalcResizeAddHeight();
		this.m_AreaCateListElemShowNum = (uint)(f / num);
		this.m_AreaListElemShowNum = (uint)(f / num2);
		this.m_QuestListElemShowNum = (uint)(f / num3);
		this.bChkFst = true;
	}

	/// <summary>
	/// These save and load pairs keep the selection in MainMenuParam statics, so it outlives this
	/// page and can be restored when bSelectQuestGet is set.
	/// </summary>
	private void SetQuestSelectAreaCateTypeParam(uint[] cAreaCateType)
	{
		MainMenuParam.m_QuestSelectAreaCateTypeSave = cAreaCateType;
	}

	private void SetQuestSelectAreaCateIdParam(uint unAreaCateId)
	{
		MainMenuParam.m_QuestSelectAreaCateIDSave = unAreaCateId;
	}

	private void SetQuestSelectAreaIdParam(uint unAreaId)
	{
		MainMenuParam.m_QuestSelectAreaIDSave = unAreaId;
	}

	private void SetQuestSelectQuestIdParam(uint unQuestId)
	{
		MainMenuParam.m_QuestSelectQuestIDSave = unQuestId;
	}

	private uint[] GetQuestSelectAreaCateTypeParam()
	{
		return MainMenuParam.m_QuestSelectAreaCateTypeSave;
	}

	private uint GetQuestSelectAreaCateIdParam()
	{
		return MainMenuParam.m_QuestSelectAreaCateIDSave;
	}

	private uint GetQuestSelectAreaIdParam()
	{
		return MainMenuParam.m_QuestSelectAreaIDSave;
	}

	private uint GetQuestSelectQuestIdParam()
	{
		return MainMenuParam.m_QuestSelectQuestIDSave;
	}

	/// <summary>
	/// Does nothing unless clear status is shown. Otherwise it shows either the new mark or the
	/// clear mark from the category's m_bAreaClear.
	/// </summary>
	private void UpdateAreaCateClearMark(int nAreaCateNum)
	{
		if (!this.m_QuestSelectParam.m_bQuestClearStatus)
		{
			return;
		}
		if (!this.m_AreaCateParamList[nAreaCateNum].m_bAreaClear)
		{
			UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.m_AreaCateParamList[nAreaCateNum].m_AreaCateObject, "ElementProgressNew"), true);
			UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.m_AreaCateParamList[nAreaCateNum].m_AreaCateObject, "ElementProgressClear"), false);
		}
		else
		{
			UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.m_AreaCateParamList[nAreaCateNum].m_AreaCateObject, "ElementProgressNew"), false);
			UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.m_AreaCateParamList[nAreaCateNum].m_AreaCateObject, "ElementProgressClear"), true);
		}
	}

	/// <summary>
	/// Selection highlight: turns the row's "HitEffect" child on or off.
	/// </summary>
	private void SetHitObjectEnable(GameObject cObj, bool bEnable)
	{
		GameObject childNode = UnityUtil.GetChildNode(cObj, "HitEffect");
		UnityUtil.SetObjectEnabledOnce(childNode, bEnable);
	}

	/// <summary>
	/// Per-entry behaviour flags, filled only through SetQuestSelectPageParam. The LISTTYPE values
	/// match the m_nListType checks in the list builders.
	/// </summary>
	public class QuestSelectPageParam
	{
		public const int LISTTYPE_NORMAL = 0;

		public const int LISTTYPE_OTHERS = 1;

		public const int LISTTYPE_EVOLVE = 2;

		public int m_nTabWindow;

		public int m_nListType;

		/// <summary>
		/// Enables amend bonuses, boost labels and scaled costs in the rows and the info window.
		/// </summary>
		public bool m_bQuestAmend;

		public bool m_bQuestClearStatus;

		public bool m_bSelectFocus;

		public bool m_bHeaderFooterUpd;

		/// <summary>
		/// Off disables all row taps in Update.
		/// </summary>
		public bool m_bQuestSelect;

		public bool m_bShowOutLineDispBtn;

		public bool m_bShowQuestBtn;

		public bool m_bShowEvolBtn;

		public bool m_bShowQuestReward;

		public bool m_bShowEvolCost;

		/// <summary>
		/// Set controls whether selections are written to the saved slots; Get controls whether
		/// PageSwitchSetting restores from them.
		/// </summary>
		public bool m_bSelectQuestSet;

		public bool m_bSelectQuestGet;

		public bool m_bShowBackBtn;

		public MAINMENU_SEQ m_eBackPage;
	}

	/// <summary>
	/// A category row. m_bAreaClear starts true and is cleared when any active, unlocked area is
	/// not cleared. res_map_icon stays empty until an area supplies one.
	/// </summary>
	public class AreaCateParam
	{
		public string res_map_icon = string.Empty;

		public bool m_bAreaClear = true;

		public MasterDataAreaCategory m_AreaCateMasterData;

		public GameObject m_AreaCateObject;
	}

	public class AreaParam
	{
		public MasterDataArea m_AreaMasterData;

		public GameObject m_AreaObject;

		public TemplateList<MasterDataAreaAmend> m_AreaMasterDataAmendList;

		public MasterDataGuerrillaBoss m_QuestSelectAreaGuerrillaBoss;

		public bool m_QuestSelectAreaAmendFlag;

		/// <summary>
		/// Rates are percentages applied as value/100, so the default of 100 leaves the master
		/// value unchanged.
		/// </summary>
		public int m_QuestSelectAreaAmendStamina = 100;

		public int m_QuestSelectAreaAmendEXP = 100;

		public int m_QuestSelectAreaAmendCoin = 100;

		public int m_QuestSelectAreaAmendDrop = 100;

		public int m_QuestSelectAreaAmendTicket = 100;

		public int m_QuestSelectAreaAmendGuerrillaBoss = 100;

		public int m_QuestSelectAreaAmendLinkPoint = 100;

		public bool m_QuestSelectAreaCleard = true;
	}

	public class QuestParam
	{
		public MasterDataQuest m_QuestMasterData;

		public GameObject m_QuestObject;

		public MasterDataParamEnemy m_EnemyBossParam;

		public uint m_QuestFloor;

		public bool m_QuestClear;

		public bool m_QuestPlayable;

		public uint m_EnemyBossID;

		/// <summary>
		/// Replaced by SearchQuestPickup when the list is built; that result can be null when the
		/// quest record is missing.
		/// </summary>
		public uint[] m_EnemyPickUp = new uint[5];
	}
}
