/*
 * Plays the result sequence shown after a link is created in the main menu, then leaves the linked
 * unit's detail screen open for input. Once the page is activated, PageSwitchEventEnableBefore is
 * polled until the character-mesh asset bundles for the link unit and its parts are cached or
 * loaded. PageSwitchSetting then copies the before and after unit data from MainMenuParam, fills
 * the status, skill and link labels through SetupUnitStatus, and builds the cut-in objects. Update
 * advances m_WorkStep one state at a time: black window fade, link cut-in, part cut-ins, link-on
 * logo, and finally ExecStep_999_Max, which handles tab and back input.
 * PageSwitchEventDisableAfter destroys the cut-ins and mesh and releases the asset bundles when
 * the page is left.
 */
using UnityEngine;

public class MainMenuSeqPartyLinkCreate : MainMenuSeq
{
	/// <summary>
	/// Step ids for the Update state machine. Each ExecStep method moves on with m_WorkStep++, so
	/// these values must stay consecutive and in playback order; STEP_999_MAX is the last,
	/// interactive state and never advances further.
	/// </summary>
	private const int STEP_000_START = 0;
	private const int STEP_010_WINDOW_BLACK_IN = 1;
	private const int STEP_020_LINK_IN = 2;
	private const int STEP_030_LINK_CUTIN = 3;
	private const int STEP_040_MATERIAL_IN = 4;
	private const int STEP_050_MATERIAL_CUTIN = 5;
	private const int STEP_060_CUTIN_ANIM_OUT = 6;
	private const int STEP_070_CUTIN_OUT = 7;
	private const int STEP_080_WINDOW_STATUS_IN = 8;
	private const int STEP_090_LINKON = 9;
	private const int STEP_999_MAX = 10;

	/// <summary>
	/// Layer indexes for m_LayoutWindow; LAYER_WINDOW_MAX is passed to SetLayoutMax, so it must
	/// stay one past the highest index.
	/// </summary>
	private const int LAYER_WINDOW_EMPTY = 0;
	private const int LAYER_WINDOW_BLACK = 1;
	private const int LAYER_WINDOW_STATUS = 2;
	private const int LAYER_WINDOW_MAX = 3;

	/// <summary>
	/// Layer indexes for m_LayoutCategory, switched in turn as the sequence plays: link first, then
	/// material, then back to empty.
	/// </summary>
	private const int LAYER_CATEGORY_EMPTY = 0;
	private const int LAYER_CATEGORY_LINK = 1;
	private const int LAYER_CATEGORY_MATERIAL = 2;
	private const int LAYER_CATEGORY_MAX = 3;

	/// <summary>
	/// Slot indexes into m_AnimationShotLogo. Only the LINKON slot is filled in Start; the EMPTY
	/// slot stays null and the loops that read the array skip nulls.
	/// </summary>
	private const int LAYER_LOGO_EMPTY = 0;
	private const int LAYER_LOGO_LINKON = 1;
	private const int LAYER_LOGO_MAX = 2;

	/// <summary>
	/// Which of the three detail windows WindowSwitch shows; m_WindowNow keeps the current value so
	/// input handling can tell whether the link window is being left.
	/// </summary>
	private const int WINDOW_NONE = -1;
	private const int WINDOW_SKILL = 0;
	private const int WINDOW_STATUS = 1;
	private const int WINDOW_LINK = 2;

	/// <summary>
	/// Indexes into m_ObjectLinker, the touchable objects that ExecStep_999_Max compares against
	/// the touched or released object.
	/// </summary>
	private const int LINKER_SWITCH_SKILL = 0;
	private const int LINKER_SWITCH_STATUS = 1;
	private const int LINKER_SWITCH_LINK = 2;
	private const int LINKER_SWITCH_LINK2 = 3;
	private const int LINKER_BACK = 4;
	private const int LINKER_BACK_2 = 5;
	private const int LINKER_MAX = 6;

	/// <summary>
	/// Indexes into m_ObjectRefer. Start fills every slot by child-node name, and SetupUnitStatus
	/// and SetLinkEffectInfo write labels through these indexes. The two WIDEUSE blocks have the
	/// same layout nine slots apart, so slot 1 of a field is its slot 0 index plus nine.
	/// </summary>
	private const int OBJECT_CHARA_MESH = 0;
	private const int OBJECT_CHARA_NAME = 1;
	private const int OBJECT_CHARA_RARE = 2;
	private const int OBJECT_CHARA_RACE = 3;
	private const int OBJECT_CHARA_TYPE = 4;
	private const int OBJECT_CHARA_ID = 5;
	private const int OBJECT_CHARA_COST = 6;
	private const int OBJECT_CHARA_HP = 7;
	private const int OBJECT_CHARA_ATK = 8;
	private const int OBJECT_CHARA_LEVEL = 9;
	private const int OBJECT_CHARA_EXP_NEXT = 10;
	private const int OBJECT_CHARA_EXP_NEXT_GAUGE = 11;
	private const int OBJECT_CHARA_PROFILE = 12;
	private const int OBJECT_SKILL_LEADER_NAME = 13;
	private const int OBJECT_SKILL_LEADER_DETAIL = 14;
	private const int OBJECT_SKILL_LIMITB_NAME = 15;
	private const int OBJECT_SKILL_LIMITB_LV = 16;
	private const int OBJECT_SKILL_LIMITB_TURN = 17;
	private const int OBJECT_SKILL_LIMITB_DETAIL = 18;
	private const int OBJECT_SKILL_WIDEUSE_0_TYPE = 19;
	private const int OBJECT_SKILL_WIDEUSE_0_NAME = 20;
	private const int OBJECT_SKILL_WIDEUSE_0_DETAIL = 21;
	private const int OBJECT_SKILL_WIDEUSE_0_COST1 = 22;
	private const int OBJECT_SKILL_WIDEUSE_0_COST2 = 23;
	private const int OBJECT_SKILL_WIDEUSE_0_COST3 = 24;
	private const int OBJECT_SKILL_WIDEUSE_0_COST4 = 25;
	private const int OBJECT_SKILL_WIDEUSE_0_COST5 = 26;
	private const int OBJECT_SKILL_WIDEUSE_0_LINE = 27;
	private const int OBJECT_SKILL_WIDEUSE_1_TYPE = 28;
	private const int OBJECT_SKILL_WIDEUSE_1_NAME = 29;
	private const int OBJECT_SKILL_WIDEUSE_1_DETAIL = 30;
	private const int OBJECT_SKILL_WIDEUSE_1_COST1 = 31;
	private const int OBJECT_SKILL_WIDEUSE_1_COST2 = 32;
	private const int OBJECT_SKILL_WIDEUSE_1_COST3 = 33;
	private const int OBJECT_SKILL_WIDEUSE_1_COST4 = 34;
	private const int OBJECT_SKILL_WIDEUSE_1_COST5 = 35;
	private const int OBJECT_SKILL_WIDEUSE_1_LINE = 36;
	private const int OBJECT_LINK_CHARA_NAME = 37;
	private const int OBJECT_LINK_CHARA_LEVEL = 38;
	private const int OBJECT_LINK_CHARA_HP = 39;
	private const int OBJECT_LINK_CHARA_ATK = 40;
	private const int OBJECT_LINK_CHARA_COST = 41;
	private const int OBJECT_LINK_CHARA_POINT = 42;
	private const int OBJECT_LINK_CHARA_ICON = 43;
	private const int OBJECT_LINK_RACEBONUS_NAME = 44;
	private const int OBJECT_LINK_RACEBONUS_DETAIL = 45;
	private const int OBJECT_LINK_SKILL_NAME = 46;
	private const int OBJECT_LINK_SKILL_DETAIL = 47;
	private const int OBJECT_LINK_SKILL_ODDS = 48;
	private const int OBJECT_LINK_PASSIVE_NAME = 49;
	private const int OBJECT_LINK_PASSIVE_DETAIL = 50;
	private const int OBJECT_LINKEF_CHARA_LEVEL = 51;
	private const int OBJECT_LINKEF_CHARA_HP = 52;
	private const int OBJECT_LINKEF_CHARA_ATK = 53;
	private const int OBJECT_LINKEF_CHARA_COST = 54;
	private const int OBJECT_LINKEF_CHARA_LINKRATE = 55;
	private const int OBJECT_LINKEF_RACEBONUS_NAME = 56;
	private const int OBJECT_LINKEF_RACEBONUS_DETAIL = 57;
	private const int OBJECT_LINKEF_SKILL_NAME = 58;
	private const int OBJECT_LINKEF_SKILL_DETAIL = 59;
	private const int OBJECT_LINKEF_SKILL_ODDS = 60;
	private const int OBJECT_LINKEF_PASSIVE_NAME = 61;
	private const int OBJECT_LINKEF_PASSIVE_DETAIL = 62;
	private const int OBJECT_LINK_TAB_ACTIVE = 63;
	private const int OBJECT_LINK_TAB_INACTIVE = 64;
	private const int OBJECT_LINK_TAB_BASE_ACTIVE = 65;
	private const int OBJECT_CUTIN_PARENT = 66;
	private const int OBJECT_MAX = 67;

	/// <summary>
	/// Result of SetupUnitStatus: LINK_INFO when the unit has a link partner with master data,
	/// LINK_NOTHING otherwise; LINK_NONE only before the first setup.
	/// </summary>
	private const int LINK_NONE = -1;
	private const int LINK_NOTHING = 0;
	private const int LINK_INFO = 1;

	/// <summary>
	/// Which page of the link window is shown; SwitchLinkTab flips between DEFAULT and EFFECT.
	/// </summary>
	private const int LINK_TAB_NONE = 0;
	private const int LINK_TAB_DEFAULT = 1;
	private const int LINK_TAB_EFFECT = 2;

	/// <summary>
	/// Pending mesh download requests. It is non-null only while a download started by
	/// PageSwitchEventEnableBefore is in progress, and that method clears it once every request has
	/// left the loading states.
	/// </summary>
	private TemplateList<AssetBundleResource> m_AssetResourceList;

	/// <summary>
	/// Mesh loader added to the CharaMesh node on first activation and reused afterwards; its mesh
	/// is destroyed on every PageSwitchSetting and when the page is left.
	/// </summary>
	private AssetAutoSetCharaMesh m_AssetAutoSet;

	private GameObject m_WindowCurrentSkill;
	private GameObject m_WindowCurrentStatus;
	private GameObject m_WindowCurrentLink;
	private GameObject m_WindowLinkNothing;
	private GameObject m_WindowLinkInfo;
	private GameObject m_WindowLinkEffect;
	private GameObject m_WindowLinkEfNothing;
	private GameObject m_LinkBonusEf;
	private GameObject m_LinkRaceBonusEf;
	private GameObject m_LinkSkillEf;
	private GameObject m_LinkPassiveEf;
	private GameObject m_LinkBonusLevelEf;
	private GameObject m_LinkBonusHPEf;
	private GameObject m_LinkBonusAtkEf;
	private GameObject m_LinkBonusCostEf;
	private GameObject m_LinkBonusLinkRateEf;

	/// <summary>
	/// Buttons and touch areas looked up in Start. LINKER_SWITCH_LINK2 sits under the inactive link
	/// tab, so it can only be found after that tab is stored in m_ObjectRefer.
	/// </summary>
	private GameObject[] m_ObjectLinker = new GameObject[LINKER_MAX];
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];

	/// <summary>
	/// Starts as WINDOW_NONE and is set by every WindowSwitch call, including the ones with an
	/// invalid type.
	/// </summary>
	private int m_WindowNow = WINDOW_NONE;

	/// <summary>
	/// One flag per cost icon of skill slot 0 and slot 1. SetupUnitStatus sets a flag when the icon
	/// got a sprite, and WindowSwitch hides every icon whose flag is still false each time the
	/// skill window is shown.
	/// </summary>
	private bool[] m_SkillCostActive0 = new bool[5];
	private bool[] m_SkillCostActive1 = new bool[5];

	/// <summary>
	/// Cut-in for the link unit and one per part, created in PageSwitchSetting. m_CutinParts stays
	/// null when there are no parts, and the steps check for that before using it.
	/// </summary>
	private MainMenuCutin m_CutinLink;
	private MainMenuCutin[] m_CutinParts;
	/// <summary>
	/// Whether skill slot 0 or 1 was filled; WindowSwitch hides a slot's title line when its flag
	/// is false.
	/// </summary>
	private bool m_LineActive0;
	private bool m_LineActive1;

	/// <summary>
	/// State machine counters. m_WorkStepCount and m_WorkStepDelta are zeroed by Update whenever
	/// the step changes; the timed steps add Time.deltaTime to the delta, and step 050 uses the
	/// count as the next part index.
	/// </summary>
	private uint m_WorkStep;
	private uint m_WorkStepCount;
	private float m_WorkStepDelta;
	/// <summary>
	/// True during the first Update of a step, so one-off setup in a step runs once; Update sets it
	/// after a step change and clears it otherwise.
	/// </summary>
	private bool m_WorkStepTriger = true;

	private AnimationClipShot[] m_AnimationShotLogo = new AnimationClipShot[LAYER_LOGO_MAX];

	private LayoutSwitchManager m_LayoutWindow;
	private LayoutSwitchManager m_LayoutCategory;

	/// <summary>
	/// Private copies of the unit before and after linking, made in PageSwitchSetting so the
	/// MainMenuParam data is not changed.
	/// </summary>
	private ServerDataDefine.PacketStructUnit m_UnitBefore;
	private ServerDataDefine.PacketStructUnit m_UnitAfter;

	private MasterDataParamChara m_UnitMasterData;

	/// <summary>
	/// Index of the last part cut-in started in step 050; step 060 plays that part's out animation.
	/// </summary>
	private uint m_LastPartsIdx;

	/// <summary>
	/// Set by SetupUnitStatus and read by WindowSwitch to choose between the link info panel and
	/// the no-link panel.
	/// </summary>
	private int m_LinkUnit = LINK_NONE;
	/// <summary>
	/// Reset to LINK_TAB_DEFAULT on each page activation.
	/// </summary>
	private int m_LinkTabDefaultNow;
	private bool m_LinkTabActive = false;
	/// <summary>
	/// Written by SetLinkEffectInfo from the master data's link_enable; WindowSwitch shows the
	/// effect panel when true and its no-effect panel when false.
	/// </summary>
	private bool m_LinkEffectEnable = true;

	/// <summary>
	/// World Y of the CharaBackGround node, read once in Start; the logo root and every effect
	/// created in this class are placed at this height.
	/// </summary>
	private float m_EffectPosY;

	private Color m_cColorActiveSkill = new Color();
	private Color m_cColorPassiveSkill = new Color();
	private Color m_cColorPurple = new Color();
	private Color m_cColorPurple2 = new Color();
	private Color m_cColorLightBlue = new Color();
	private Color m_cColorWhite = new Color();
	private Color m_cColorGray = new Color();

	/// <summary>
	/// Animation on the inactive link tab, played by SwitchLinkTabAnimation with its tab-in and
	/// tab-out clips.
	/// </summary>
	private Animation m_LinkTabAnimation;

	/// <summary>
	/// 開始処理
	/// </summary>
	protected override void Start()
	{
		// 親のStartを呼ぶ
		base.Start();

		/* UIオブジェクトの取得 */
		// ウィンドウ
		m_WindowCurrentSkill = UnityUtil.GetChildNode(gameObject, "WindowSkill");
		// Every lookup below is by child-node name, so renaming a node in the prefab leaves the
		// matching field null.
		m_WindowCurrentStatus = UnityUtil.GetChildNode(gameObject, "WindowStatus");
		m_WindowCurrentLink = UnityUtil.GetChildNode(gameObject, "WindowLink");

		// 操作ボタン等
		m_ObjectLinker[LINKER_SWITCH_SKILL] = UnityUtil.GetChildNode(gameObject, "SwitchSkill");
		m_ObjectLinker[LINKER_SWITCH_STATUS] = UnityUtil.GetChildNode(gameObject, "SwitchStatus");
		m_ObjectLinker[LINKER_SWITCH_LINK] = UnityUtil.GetChildNode(gameObject, "SwitchLink");
		m_ObjectLinker[LINKER_BACK] = UnityUtil.GetChildNode(gameObject, "ButtonBack");
		m_ObjectLinker[LINKER_BACK_2] = UnityUtil.GetChildNode(gameObject, "TouchBackSpace");

		/* 派生させた参照用オブジェクトのUIを取得 */
		// ステータスのラベルを取得
		GameObject _ObjectStatusNo = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusNo");
		GameObject _ObjectStatusName = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusName");
		GameObject _ObjectStatusLV = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusLV");
		GameObject _ObjectStatusType = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusType");
		GameObject _ObjectStatusRace = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusRace");
		GameObject _ObjectStatusHP = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusHP");
		GameObject _ObjectStatusCost = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusCost");
		GameObject _ObjectStatusRare = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusRare");
		GameObject _ObjectStatusAtk = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusAtk");
		GameObject _ObjectStatusNextLV = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusNextLV");

		GameObject _ObjectSkillLeader = UnityUtil.GetChildNode(m_WindowCurrentSkill, "SkillLeader");
		GameObject _ObjectSkillLimitBreak = UnityUtil.GetChildNode(m_WindowCurrentSkill, "SkillLimitBreak");
		GameObject _ObjectSkill0 = UnityUtil.GetChildNode(m_WindowCurrentSkill, "Skill0");
		GameObject _ObjectSkill1 = UnityUtil.GetChildNode(m_WindowCurrentSkill, "Skill1");

		// The link window holds four panels, and WindowSwitch enables only one of them at a time.
		m_WindowLinkNothing = UnityUtil.GetChildNode(m_WindowCurrentLink, "NotLink");
		m_WindowLinkInfo = UnityUtil.GetChildNode(m_WindowCurrentLink, "LinkInfo");
		m_WindowLinkEffect = UnityUtil.GetChildNode(m_WindowCurrentLink, "LinkEffect");
		m_WindowLinkEfNothing = UnityUtil.GetChildNode(m_WindowCurrentLink, "NotLinkEffect");

		GameObject _ObjectSkillLink0;
		GameObject _ObjectSkillLink1;
		GameObject _ObjectSkillLink2;
		GameObject _ObjectSkillLink3;

		// リンク情報
		_ObjectSkillLink0 = UnityUtil.GetChildNode(m_WindowLinkInfo, "LinkBonus");
		_ObjectSkillLink1 = UnityUtil.GetChildNode(m_WindowLinkInfo, "LinkRaceBonus");
		_ObjectSkillLink2 = UnityUtil.GetChildNode(m_WindowLinkInfo, "LinkSkill");
		_ObjectSkillLink3 = UnityUtil.GetChildNode(m_WindowLinkInfo, "LinkPassive");

		// The effect panel reuses the child names of the info panel, so these lookups have to
		// start from m_WindowLinkEffect rather than from the root.
		m_LinkBonusEf = UnityUtil.GetChildNode(m_WindowLinkEffect, "LinkBonus");
		m_LinkRaceBonusEf = UnityUtil.GetChildNode(m_WindowLinkEffect, "LinkRaceBonus");
		m_LinkSkillEf = UnityUtil.GetChildNode(m_WindowLinkEffect, "LinkSkill");
		m_LinkPassiveEf = UnityUtil.GetChildNode(m_WindowLinkEffect, "LinkPassive");

		// 情報詳細
		GameObject _ObjectLinkLV = UnityUtil.GetChildNode(_ObjectSkillLink0, "LinkLV");
		GameObject _ObjectLinkHP = UnityUtil.GetChildNode(_ObjectSkillLink0, "LinkHP");
		GameObject _ObjectLinkAtk = UnityUtil.GetChildNode(_ObjectSkillLink0, "LinkAtk");
		GameObject _ObjectLinkCost = UnityUtil.GetChildNode(_ObjectSkillLink0, "LinkCost");
		GameObject _ObjectLinkPoint = UnityUtil.GetChildNode(_ObjectSkillLink0, "LinkPoint");
		GameObject _ObjectLinkCharaIcon = UnityUtil.GetChildNode(_ObjectSkillLink0, "LinkCharaIcon");

		m_LinkBonusLevelEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkLV");
		m_LinkBonusHPEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkHP");
		m_LinkBonusAtkEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkAtk");
		m_LinkBonusCostEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkCost");
		m_LinkBonusLinkRateEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkRate");
		// リストに入れる
		m_ObjectRefer[OBJECT_CHARA_MESH] = UnityUtil.GetChildNode(gameObject, "CharaMesh");
		// Status labels that SetupUnitStatus writes; the mesh node above also becomes the owner of
		// the AssetAutoSetCharaMesh component.
		m_ObjectRefer[OBJECT_CHARA_NAME] = UnityUtil.GetChildNode(_ObjectStatusName, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_RARE] = UnityUtil.GetChildNode(_ObjectStatusRare, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_COST] = UnityUtil.GetChildNode(_ObjectStatusCost, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_ID] = UnityUtil.GetChildNode(_ObjectStatusNo, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_HP] = UnityUtil.GetChildNode(_ObjectStatusHP, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_ATK] = UnityUtil.GetChildNode(_ObjectStatusAtk, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_LEVEL] = UnityUtil.GetChildNode(_ObjectStatusLV, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_RACE] = UnityUtil.GetChildNode(_ObjectStatusRace, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_TYPE] = UnityUtil.GetChildNode(_ObjectStatusType, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_EXP_NEXT] = UnityUtil.GetChildNode(_ObjectStatusNextLV, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE] = UnityUtil.GetChildNode(_ObjectStatusNextLV, "ExpBarValue");
		m_ObjectRefer[OBJECT_CHARA_PROFILE] = UnityUtil.GetChildNode(m_WindowCurrentStatus, "ProfileMessage");

		// スキルリーダー
		m_ObjectRefer[OBJECT_SKILL_LEADER_NAME] = UnityUtil.GetChildNode(_ObjectSkillLeader, "SkillName");
		m_ObjectRefer[OBJECT_SKILL_LEADER_DETAIL] = UnityUtil.GetChildNode(_ObjectSkillLeader, "SkillDetail");
		// アビリティ
		m_ObjectRefer[OBJECT_SKILL_LIMITB_NAME] = UnityUtil.GetChildNode(_ObjectSkillLimitBreak, "SkillName");
		m_ObjectRefer[OBJECT_SKILL_LIMITB_LV] = UnityUtil.GetChildNode(_ObjectSkillLimitBreak, "SkillLevel");
		m_ObjectRefer[OBJECT_SKILL_LIMITB_TURN] = UnityUtil.GetChildNode(_ObjectSkillLimitBreak, "SkillTurn");
		m_ObjectRefer[OBJECT_SKILL_LIMITB_DETAIL] = UnityUtil.GetChildNode(_ObjectSkillLimitBreak, "SkillDetail");

		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_TYPE] = UnityUtil.GetChildNode(_ObjectSkill0, "SkillType");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_NAME] = UnityUtil.GetChildNode(_ObjectSkill0, "SkillName");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_DETAIL] = UnityUtil.GetChildNode(_ObjectSkill0, "SkillDetail");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST1] = UnityUtil.GetChildNode(_ObjectSkill0, "SkillCost0");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST2] = UnityUtil.GetChildNode(_ObjectSkill0, "SkillCost1");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST3] = UnityUtil.GetChildNode(_ObjectSkill0, "SkillCost2");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST4] = UnityUtil.GetChildNode(_ObjectSkill0, "SkillCost3");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST5] = UnityUtil.GetChildNode(_ObjectSkill0, "SkillCost4");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_LINE] = UnityUtil.GetChildNode(_ObjectSkill0, "LineTitle");

		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_TYPE] = UnityUtil.GetChildNode(_ObjectSkill1, "SkillType");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_NAME] = UnityUtil.GetChildNode(_ObjectSkill1, "SkillName");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_DETAIL] = UnityUtil.GetChildNode(_ObjectSkill1, "SkillDetail");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST1] = UnityUtil.GetChildNode(_ObjectSkill1, "SkillCost0");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST2] = UnityUtil.GetChildNode(_ObjectSkill1, "SkillCost1");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST3] = UnityUtil.GetChildNode(_ObjectSkill1, "SkillCost2");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST4] = UnityUtil.GetChildNode(_ObjectSkill1, "SkillCost3");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST5] = UnityUtil.GetChildNode(_ObjectSkill1, "SkillCost4");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_LINE] = UnityUtil.GetChildNode(_ObjectSkill1, "LineTitle");

		// Link info labels written by SetupUnitStatus when the unit has a link partner.
		m_ObjectRefer[OBJECT_LINK_CHARA_NAME] = UnityUtil.GetChildNode(_ObjectSkillLink0, "LinkName");
		m_ObjectRefer[OBJECT_LINK_CHARA_LEVEL] = UnityUtil.GetChildNode(_ObjectLinkLV, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_HP] = UnityUtil.GetChildNode(_ObjectLinkHP, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_ATK] = UnityUtil.GetChildNode(_ObjectLinkAtk, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_COST] = UnityUtil.GetChildNode(_ObjectLinkCost, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_POINT] = UnityUtil.GetChildNode(_ObjectLinkPoint, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_ICON] = UnityUtil.GetChildNode(_ObjectLinkCharaIcon, "CharaIcon");

		m_ObjectRefer[OBJECT_LINK_RACEBONUS_NAME] = UnityUtil.GetChildNode(_ObjectSkillLink1, "LinkBonusName");
		m_ObjectRefer[OBJECT_LINK_RACEBONUS_DETAIL] = UnityUtil.GetChildNode(_ObjectSkillLink1, "LinkBonusDetail");
		m_ObjectRefer[OBJECT_LINK_SKILL_NAME] = UnityUtil.GetChildNode(_ObjectSkillLink2, "LinkSkillName");
		m_ObjectRefer[OBJECT_LINK_SKILL_DETAIL] = UnityUtil.GetChildNode(_ObjectSkillLink2, "LinkSkillDetail");
		m_ObjectRefer[OBJECT_LINK_SKILL_ODDS] = UnityUtil.GetChildNode(_ObjectSkillLink2, "LinkSkillOdds");
		m_ObjectRefer[OBJECT_LINK_PASSIVE_NAME] = UnityUtil.GetChildNode(_ObjectSkillLink3, "LinkSkillName");
		m_ObjectRefer[OBJECT_LINK_PASSIVE_DETAIL] = UnityUtil.GetChildNode(_ObjectSkillLink3, "LinkSkillDetail");

		// Effect-panel labels written by SetLinkEffectInfo.
		m_ObjectRefer[OBJECT_LINKEF_CHARA_LEVEL] = UnityUtil.GetChildNode(m_LinkBonusLevelEf, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKEF_CHARA_HP] = UnityUtil.GetChildNode(m_LinkBonusHPEf, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKEF_CHARA_ATK] = UnityUtil.GetChildNode(m_LinkBonusAtkEf, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKEF_CHARA_COST] = UnityUtil.GetChildNode(m_LinkBonusCostEf, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKEF_CHARA_LINKRATE] = UnityUtil.GetChildNode(m_LinkBonusLinkRateEf, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_NAME] = UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LinkBonusName");
		m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_DETAIL] = UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LinkBonusDetail");
		m_ObjectRefer[OBJECT_LINKEF_SKILL_NAME] = UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillName");
		m_ObjectRefer[OBJECT_LINKEF_SKILL_DETAIL] = UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillDetail");
		m_ObjectRefer[OBJECT_LINKEF_SKILL_ODDS] = UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillOdds");
		m_ObjectRefer[OBJECT_LINKEF_PASSIVE_NAME] = UnityUtil.GetChildNode(m_LinkPassiveEf, "LinkSkillName");
		m_ObjectRefer[OBJECT_LINKEF_PASSIVE_DETAIL] = UnityUtil.GetChildNode(m_LinkPassiveEf, "LinkSkillDetail");
		// The tab label under the root, the active tab in the link window and the inactive tab are
		// all retitled together by SwitchLinkTabTitle.
		m_ObjectRefer[OBJECT_LINK_TAB_BASE_ACTIVE] = UnityUtil.GetChildNode(gameObject, "TabLabelLink");	
		m_ObjectRefer[OBJECT_LINK_TAB_ACTIVE] = UnityUtil.GetChildNode(m_WindowCurrentLink, "TabActive");
		m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE] = UnityUtil.GetChildNode(gameObject, "TabInActive");
		m_ObjectRefer[OBJECT_CUTIN_PARENT] = UnityUtil.GetChildNode(gameObject, "CutinParent");

		// Must come after the TAB_INACTIVE slot is filled, since the second link switch is
		// searched under that tab.
		m_ObjectLinker[LINKER_SWITCH_LINK2] = UnityUtil.GetChildNode(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], "SwitchLink2");

		// Read once here, so the cut-in and link-on effects use the background height as placed in
		// the prefab.
		m_EffectPosY = UnityUtil.GetChildNode(gameObject, "CharaBackGround").transform.position.y;

		// Color取得
		m_cColorActiveSkill = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
		m_cColorPassiveSkill = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW2);
		m_cColorPurple = ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE);
		m_cColorPurple2 = ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE2);
		m_cColorLightBlue = ColorUtil.GetColor(APP_COLOR.LABEL_LIGHT_BLUE);
		m_cColorWhite = ColorUtil.GetColor(APP_COLOR.LABEL_WHITE);
		m_cColorGray = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);

		// Taken from the same inactive tab object that is hidden on the next line; the tab-in clip
		// only plays after SwitchLinkTabAnimation re-enables it.
		m_LinkTabAnimation = m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE].GetComponent<Animation>();

		UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], false);

		// Start with every cost icon and title line marked unused, so a WindowSwitch to the skill
		// window before any setup hides them all.
		for (int i = 0; i < 5; ++i)
		{
			m_SkillCostActive0[i] = false;
			m_SkillCostActive1[i] = false;
		}

		m_LineActive0 = false;
		m_LineActive1 = false;

		// ウィンドウ用レイアウトマネージャー
		m_LayoutWindow = gameObject.AddComponent<LayoutSwitchManager>();
		// Three window layers, each waiting with MainMenuDialogSeqWait; the empty layer is
		// requested first so nothing is shown before the sequence begins.
		m_LayoutWindow.SetLayoutMax(LAYER_WINDOW_MAX);
		m_LayoutWindow.SetLayoutSwitch(LAYER_WINDOW_EMPTY, UnityUtil.GetChildNode(gameObject, "LayerWindowEmpty"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutWindow.SetLayoutSwitch(LAYER_WINDOW_BLACK, UnityUtil.GetChildNode(gameObject, "LayerWindowBlack"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutWindow.SetLayoutSwitch(LAYER_WINDOW_STATUS, UnityUtil.GetChildNode(gameObject, "LayerWindowStatus"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutWindow.AddSwitchRequest(LAYER_WINDOW_EMPTY, true);

		// カテゴリ用レイアウトマネージャー
		m_LayoutCategory = gameObject.AddComponent<LayoutSwitchManager>();
		// Category layers follow the same pattern; steps 020, 040 and 070 switch between them.
		m_LayoutCategory.SetLayoutMax(LAYER_CATEGORY_MAX);
		m_LayoutCategory.SetLayoutSwitch(LAYER_CATEGORY_EMPTY, UnityUtil.GetChildNode(gameObject, "LayerCateEmpty"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutCategory.SetLayoutSwitch(LAYER_CATEGORY_LINK, UnityUtil.GetChildNode(gameObject, "LayerCateLink"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutCategory.SetLayoutSwitch(LAYER_CATEGORY_MATERIAL, UnityUtil.GetChildNode(gameObject, "LayerCateMaterial"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutCategory.AddSwitchRequest(LAYER_CATEGORY_EMPTY, true);

		// ロゴのアニメーション
		GameObject _objLogoLinkOn = UnityUtil.GetChildNode(gameObject, "LayerLogoLinkOn");
		// Only the link-on logo is wired up; m_AnimationShotLogo[LAYER_LOGO_EMPTY] stays null.
		m_AnimationShotLogo[LAYER_LOGO_LINKON] = _objLogoLinkOn.GetComponent<AnimationClipShot>();


		// Moves the whole logo layer to the background height so the logo lines up with the
		// link-on effect created in step 090.
		Vector3 _LogoPos = new Vector3(0.0f, m_EffectPosY, 0.0f);
		GameObject _objLogoRoot = UnityUtil.GetChildNode(gameObject, "LayerLogoRoot");
		_objLogoRoot.transform.position = _LogoPos;

		// パッチ再チェック
		m_ResumePatchUpdateRequest = false;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
		// Calls SetLayoutStartOK on each frame until the manager reports it as started, so the
		// managers added in Start are switched on before any step requests a layer.
		if (m_LayoutWindow != null && m_LayoutWindow.m_LayoutStartOK == false)
		{
			m_LayoutWindow.SetLayoutStartOK();
		}

		if (m_LayoutCategory != null && m_LayoutCategory.m_LayoutStartOK == false)
		{
			m_LayoutCategory.SetLayoutStartOK();
		}

		// ページ切り替え前、もしくは切り替え済みならアップデートしない
		if (!PageSwitchUpdate())
		{
			return;
		}

		// Snapshot of the step before dispatch; comparing it afterwards tells whether the step
		// method advanced.
		uint _Timestep = m_WorkStep;

		// ステップで処理を分岐
		switch (m_WorkStep)
		{
			// Exactly one step method runs per frame, so a step that advances is first seen by its
			// successor on the next frame.
			case STEP_000_START:
				this.ExecStep_000_Start();
				break;
			case STEP_010_WINDOW_BLACK_IN:
				this.ExecStep_010_WindowBlackIn();
				break;
			case STEP_020_LINK_IN:
				this.ExecStep_020_LinkIn();
				break;
			case STEP_030_LINK_CUTIN:
				this.ExecStep_030_LinkCutin();
				break;
			case STEP_040_MATERIAL_IN:
				this.ExecStep_040_MaterialIn();
				break;
			case STEP_050_MATERIAL_CUTIN:
				this.ExecStep_050_MaterialCutin();
				break;
			case STEP_060_CUTIN_ANIM_OUT:
				this.ExecStep_060_CutinUnitAnimOut();
				break;
			case STEP_070_CUTIN_OUT:
				this.ExecStep_070_CutinOut();
				break;
			case STEP_080_WINDOW_STATUS_IN:
				this.ExecStep_080_WindowStatusIn();
				break;
			case STEP_090_LINKON:
				this.ExecStep_090_LinkOn();
				break;
			case STEP_999_MAX:
				this.ExecStep_999_Max();
				break;
		}

		// ステップが変わったら初期化
		if (m_WorkStep != _Timestep)
		{
			// New step: raise the trigger and clear the timers so the next step's one-off setup
			// runs and its delay counts from zero. For example, step 010 adds about 0.3 s of delta
			// and advances; step 020 then starts again from 0.0.
			m_WorkStepTriger = true;
			m_WorkStepCount = 0;
			m_WorkStepDelta = 0.0f;
		}
		else
		{
			m_WorkStepTriger = false;
		}
	}

	/// <summary>
	/// 切り替わり前のイベント(戻る時は、falseを返す事！！)
	/// </summary>
	/// <returns>切り替わりを許可するか、しないか</returns>
	public override bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)
	{
		// 親のPageSwitchEventDisableAfterを呼ぶ
		base.PageSwitchEventDisableAfter(eNextMainMenuSeq);

		// Destroys the cut-in objects built in PageSwitchSetting; clearing the references also
		// makes a second call do nothing.
		if (m_CutinLink != null)
		{
			Destroy(m_CutinLink.cutinObj);
			m_CutinLink = null;
		}

		// Each part cut-in is destroyed and nulled before the array itself is dropped.
		if (m_CutinParts != null)
		{
			for (int i = 0; i < m_CutinParts.Length; ++i)
			{
				Destroy(m_CutinParts[i].cutinObj);
				m_CutinParts[i] = null;
			}
			m_CutinParts = null;
		}

		// The mesh loader component stays on the node for reuse; only its mesh is removed.
		if (m_AssetAutoSet != null)
		{
			m_AssetAutoSet.DestroyCharaMesh();
		}

		// キャラAssetBundleの開放
		Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
		// Releases all asset bundle requests and unused resources after the mesh and cut-ins are
		// gone. The method returns false, as its summary requires.
		UnityUtil.ResourceRefresh();

		// 必要であれば切り替わり前とかそういうフラグを飛ばす(Falseを返して止める事！！)
		return false;
	}

	/// <summary>
	/// 切り替わってからのイベント
	/// </summary>
	/// <returns>切り替わりを許可するか、しないか</returns>
	public override bool PageSwitchEventEnableBefore()
	{
		// 親のPageSwitchEventEnableBeforeを呼ぶ
		base.PageSwitchEventEnableBefore();

		// 切り替わりが許可された
		bool _bAlreadyChk = false;

		/* 必要なAssetBundleのアクセスリストを自動で作る */
		{
			// The list is null on the first poll after activation; later polls only check the
			// state of the requests made here.
			if (m_AssetResourceList == null)
			{
				{
					// Collect the link unit id and every part id to check whether all their meshes
					// are already cached.
					TemplateList<uint> _CheckCharaID = new TemplateList<uint>();

					// 素材
					if (MainMenuParam.m_LinkUnit != null)
					{
						_CheckCharaID.Add(MainMenuParam.m_LinkUnit.id);
					}

					if (MainMenuParam.m_LinkParts != null)
					{
						// MainMenuParam.m_LinkParts is read up to m_BufferSize, the same bound
						// used by every loop over it in this class.
						for (int i = 0; i < MainMenuParam.m_LinkParts.m_BufferSize; ++i)
						{
							_CheckCharaID.Add(MainMenuParam.m_LinkParts[i].id);
						}
					}

					bool _bChk = true;

					// One uncached mesh is enough to request all of them; if every id is cached,
					// no request is made and the page can proceed on this same call.
					for (int i = 0; i < _CheckCharaID.m_BufferSize; ++i)
					{
						if (!Singleton<AssetBundleManager>.Instance.ChkVersionCache(AssetBundleUtil.GetCharaMeshAssetBundleName(_CheckCharaID[i])))
						{
							_bChk = false;
							break;
						}
					}

					if (_bChk)
					{
						_bAlreadyChk = true;
					}
				}

				// The requests are made for the same ids in the same order as the check above, and
				// the loading indicator is started for the download.
				if (!_bAlreadyChk)
				{
					this.m_AssetResourceList = new TemplateList<AssetBundleResource>();

					// 素材
					if (MainMenuParam.m_LinkUnit != null)
					{
						m_AssetResourceList.Add(AssetBundleUtil.RequestCharaMesh(MainMenuParam.m_LinkUnit.id));
					}

					if (MainMenuParam.m_LinkParts != null)
					{
						for (int i = 0; i < MainMenuParam.m_LinkParts.m_BufferSize; ++i)
						{
							m_AssetResourceList.Add(AssetBundleUtil.RequestCharaMesh(MainMenuParam.m_LinkParts[i].id));
						}
					}

					// LoadingManager may not exist, so both the start and finish calls check its
					// instance.
					if (Singleton<LoadingManager>.Instance != null)
					{
						Singleton<LoadingManager>.Instance.RequestLoadingStart(LOADING_TYPE.ASSETBUNDLE);
					}
				}
			}
		}

		/* m_AssetResourceListのチェック */
		if (_bAlreadyChk == false && m_AssetResourceList != null)
		{
			bool _bMasterCheck = false;

			// Scans the requests for one still loading; null entries are skipped.
			for (int i = 0; i < m_AssetResourceList.m_BufferSize; ++i)
			{
				if (m_AssetResourceList[i] == null)
				{
					continue;
				}

				// A request that is still at LOAD_INIT or LOAD_LOADING counts as in progress. Any
				// other result step, including an error, is treated as done.
				if (m_AssetResourceList[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT
				 || m_AssetResourceList[i].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING)
				{
					_bMasterCheck = true;
					break;
				}
			}

			// 読み込み中のものがなければ完了
			if (_bMasterCheck == false)
			{
				_bAlreadyChk = true;
			}
		}


		/* 通信が終わっていたらリソースの解放とアンロードフラグ */
		if (_bAlreadyChk)
		{
			// 終わってたらリソース解放
			if (m_AssetResourceList != null)
			{
				// Once no request is loading, each one is cleared from the AssetBundleManager and
				// the list is dropped, so a later activation starts with a fresh cache check.
				for (int i = 0; i < m_AssetResourceList.m_BufferSize; ++i)
				{
					if (m_AssetResourceList[i] == null)
					{
						continue;
					}

					// The loaded bundles stay cached, as shown by the version-cache check on the
					// next activation; only the request is released.
					Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest(m_AssetResourceList[i]);
					m_AssetResourceList[i] = null;
				}
				m_AssetResourceList = null;
			}

			if (Singleton<LoadingManager>.Instance != null)
			{
				Singleton<LoadingManager>.Instance.RequestLoadingFinish(LOADING_TYPE.ASSETBUNDLE);
			}

			// False means loading is finished and the switch can go on.
			return false;
		}

		// True means a request is still loading; the method is expected to be polled again.
		return true;
	}

	/// <summary>
	/// ページ起動時の設定処理
	/// </summary>
	/// <param name="bActive">ページのアクティブ状態</param>
	/// <param name="bBack">戻るアニメーションかどうか</param>
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		// 親のPageSwitchSettingを呼ぶ
		base.PageSwitchSetting(bActive, bBack);


		// Any mesh from a previous visit is removed before the new unit's mesh is requested
		// further down.
		if (m_AssetAutoSet != null)
		{
			m_AssetAutoSet.DestroyCharaMesh();
		}

		// Rewinds the sequence to STEP_000_START and raises the trigger, so the animation replays
		// on each activation.
		this.m_WorkStep = 0;
		this.m_WorkStepDelta = 0.0f;
		this.m_WorkStepTriger = true;

		// On deactivation only the reset above is needed.
		if (bActive == false)
		{
			return;
		}

		// Clears the shared caption, cut-in caption and under message owned by
		// MainMenuFixPlayerParam.
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_NONE, null);
		MainMenuFixPlayerParam.CaptionUnitCutinRequest(MainMenuFixPlayerParam.CAPTION_CUTIN_TYPE.CUTIN_NONE, 0);
		MainMenuFixPlayerParam.UnderMsgRequest(string.Empty);

		// タブアクティブを無効に
		m_LinkTabActive = false;
		// The link tab always opens on the default page, inactive; step 080 activates it later.
		m_LinkTabDefaultNow = LINK_TAB_DEFAULT;
		SwitchLinkTabTitle();
		UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], false);

		/* 適正なパラメータの調整 */
		// リンク前をコピー
		m_UnitBefore = new ServerDataDefine.PacketStructUnit();
		// Both units are fresh objects filled by Copy, so the edits below do not reach
		// MainMenuParam.
		m_UnitAfter = new ServerDataDefine.PacketStructUnit();

		// MainMenuParam.m_LinkBaseBefore and m_LinkBaseAfter must be set by the page that switched
		// here; SetupUnitStatus is given the copy of the before unit.
		m_UnitBefore.Copy(MainMenuParam.m_LinkBaseBefore);
		m_UnitAfter.Copy(MainMenuParam.m_LinkBaseAfter);

		// Master data of the unit after linking, used for the mesh below.
		m_UnitMasterData = MasterDataUtil.GetCharaParamFromID(m_UnitAfter.id);

		// リンク前に後の状態をコピー
		m_UnitBefore.add_hp = m_UnitAfter.add_hp;
		m_UnitBefore.add_pow = m_UnitAfter.add_pow;
		m_UnitBefore.link_unique_id = m_UnitAfter.link_unique_id;

		// The status shown is the pre-link unit, but with the post-link plus values and link id
		// copied onto it. For example, a unit with add_hp 0 before and 5 after is shown with 5,
		// and with its new link partner.
		this.SetupUnitStatus(m_UnitBefore);

		if (m_AssetAutoSet == null)
		{
			// Created once and reused; scale-up and positioning are switched on so the mesh fits
			// the detail screen.
			m_AssetAutoSet = m_ObjectRefer[OBJECT_CHARA_MESH].AddComponent<AssetAutoSetCharaMesh>();
			m_AssetAutoSet.m_AssetBundleMeshScaleUp = true;
			m_AssetAutoSet.m_AssetBundleMeshPosition = true;
		}
		// The mesh is chosen by the master data fix_id of the unit after linking.
		m_AssetAutoSet.SetCharaID(m_UnitMasterData.fix_id, true);

		m_CutinLink = new MainMenuCutin();
		// MainMenuParam.m_LinkUnit is dereferenced here without a check, so it must be set when
		// the page is activated; the link unit is set up with 0 and each part with 1 as the last
		// argument.
		m_CutinLink.Setup(m_ObjectRefer[OBJECT_CUTIN_PARENT], MainMenuParam.m_LinkUnit.id, 0);

		// m_CutinParts stays null when there are no parts, and steps 050, 060 and 070 branch on
		// that.
		if (MainMenuParam.m_LinkParts != null && MainMenuParam.m_LinkParts.m_BufferSize > 0)
		{
			m_CutinParts = new MainMenuCutin[MainMenuParam.m_LinkParts.m_BufferSize];
			for (int i = 0; i < MainMenuParam.m_LinkParts.m_BufferSize; ++i)
			{
				m_CutinParts[i] = new MainMenuCutin();
				m_CutinParts[i].Setup(m_ObjectRefer[OBJECT_CUTIN_PARENT], MainMenuParam.m_LinkParts[i].id, 1);
			}
		}

		// The status window is shown during the sequence; step 080 switches to the link window.
		WindowSwitch(WINDOW_STATUS);

		// 戻るボタン状態
		UnityUtil.SetUIAtlasSprite(m_ObjectLinker[LINKER_BACK], "page_title_base");

		// Layers are turned off here; Update then walks them in through the step methods.
		m_LayoutCategory.SetLayoutAllDisable();
		m_LayoutWindow.SetLayoutAllDisable();

		// The EMPTY slot is null, so only the link-on logo is hidden until step 090.
		for (int i = 0; i < m_AnimationShotLogo.Length; ++i)
		{
			if (m_AnimationShotLogo[i] == null)
			{
				continue;
			}

			UnityUtil.SetObjectEnabled(m_AnimationShotLogo[i].gameObject, false);
		}
	}

	/// <summary>
	/// Fills the status, skill and link panels for one unit, computing HP, attack and cost through
	/// CharaOnce and master-data lookups, and finishes with SetLinkEffectInfo for the effect panel.
	/// A null unit logs an error and requests a switch back to SEQ_PARTY_LINK; missing chara master
	/// data logs an error and leaves the labels as they were.
	/// </summary>
	private void SetupUnitStatus(ServerDataDefine.PacketStructUnit cTargetUnit)
	{
		if (cTargetUnit == null)
		{
			Debug.LogError("Link Unit Error!!");
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_LINK, false, false);
			return;
		}

		uint _CharaID = cTargetUnit.id;
		uint _LV = cTargetUnit.level;
		uint _EXP = cTargetUnit.exp;

		// The master data for the unit's id supplies name, cost, rarity, element, kind, level cap
		// and skill ids.
		MasterDataParamChara _CharaData = MasterDataUtil.GetCharaParamFromID(_CharaID);
		if (_CharaData == null)
		{
			Debug.LogError("SelectUnit MasterData Is None! - " + _CharaID);
			return;
		}

		// 情報の取得
		CharaOnce _cCharaOnce = new CharaOnce();
		// CharaOnce combines level, limit-break level, plus values and link into the final stats;
		// m_CharaHP, m_CharaPow, the plus values and m_LinkParam are all read from it below.
		_cCharaOnce.CharaSetupFromID(cTargetUnit.id, (int)cTargetUnit.level, (int)cTargetUnit.limitbreak_lv
			, (int)cTargetUnit.add_pow
			, (int)cTargetUnit.add_hp
			, cTargetUnit.link_unique_id
			, cTargetUnit.link_point
			);

		// Plus text is added only for positive values. For example, with HP 1200 and m_CharaPlusHP
		// 0, the plus string stays empty and the label shows 1200 through the status format.
		string _strHp = "" + _cCharaOnce.m_CharaHP;
		string _strAtk = "" + _cCharaOnce.m_CharaPow;
		string _strPlusFormat = GameTextUtil.GetText("CHARA_DETAIL_FORMAT_PLUS");

		string _strPlusHp = string.Empty;
		string _strPlusAtk = string.Empty;

		if (_cCharaOnce.m_CharaPlusPow > 0)
		{
			_strPlusAtk = string.Format(_strPlusFormat, _cCharaOnce.m_CharaPlusPow);
		}
		if (_cCharaOnce.m_CharaPlusHP > 0)
		{
			_strPlusHp = string.Format(_strPlusFormat, _cCharaOnce.m_CharaPlusHP);
		}

		// コストセット
		int _Cost = _CharaData.party_cost;

		// The unit's own party cost plus, when a link partner id is set, that partner's link cost
		// from CharaLinkUtil.
		if (_cCharaOnce.m_LinkParam != null)
		{
			if (_cCharaOnce.m_LinkParam.m_CharaID != 0)
			{
				_Cost += CharaLinkUtil.GetLinkUnitCost(_cCharaOnce.m_LinkParam.m_CharaID);
			}
		}

		// The status format takes the base value and the optional plus text as its two arguments.
		string _strStatusFormat = GameTextUtil.GetText("UNIT_STATUS_FORMAT");

		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_LEVEL], "" + _LV + " / " + _CharaData.level_max);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_NAME], _CharaData.name);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_ID], _CharaData.draw_id);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_HP], string.Format(_strStatusFormat, _strHp, _strPlusHp));
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_ATK], string.Format(_strStatusFormat, _strAtk, _strPlusAtk));
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_COST], _Cost);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_PROFILE], _CharaData.detail);

		// Rarity 0 to 6 maps to text keys RR_01 to RR_07; any other value keeps the RR_01 default.
		string _strRareText = "RR_01";
		switch (_CharaData.rare)
		{
			case 0: _strRareText = "RR_01"; break;
			case 1: _strRareText = "RR_02"; break;
			case 2: _strRareText = "RR_03"; break;
			case 3: _strRareText = "RR_04"; break;
			case 4: _strRareText = "RR_05"; break;
			case 5: _strRareText = "RR_06"; break;
			case 6: _strRareText = "RR_07"; break;
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_RARE], Singleton<GameTextManager>.Instance.GetText(_strRareText));

		// Element values 1 to 7 map to the listed text keys; any unlisted value keeps ELEM_NAUGHT.
		string _strElemText = "ELEM_NAUGHT";
		switch (_CharaData.element)
		{
			case 2: _strElemText = "ELEM_FIRE"; break;
			case 3: _strElemText = "ELEM_WATER"; break;
			case 6: _strElemText = "ELEM_WIND"; break;
			case 5: _strElemText = "ELEM_DARK"; break;
			case 4: _strElemText = "ELEM_LIGHT"; break;
			case 1: _strElemText = "ELEM_NAUGHT"; break;
			case 7: _strElemText = "ELEM_HEAL"; break;
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_TYPE], Singleton<GameTextManager>.Instance.GetText(_strElemText));

		// At or above the level cap, the next-level label shows the max word and the gauge is
		// full.
		if (_LV >= _CharaData.level_max)
		{
			// レベルMAX
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], GameTextUtil.GetText("UNIT_DETAIL_LV_MAX_WORD"));
			UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], 1.0f);
		}
		else
		{
			// Experience thresholds for the current and next level. For example, with thresholds
			// 1000 and 1500 and exp 1200: remaining is 300, span is 500, and the gauge rate is
			// (500 - 300) / 500 = 0.4.
			int _CurrentExp = CharaUtil.GetStatusValue(_CharaData, (int)_LV, 3);
			int _NextExp = CharaUtil.GetStatusValue(_CharaData, (int)_LV + 1, 3);
			// Remaining experience to the next level; the unsigned exp is widened for the
			// subtraction and the result cast back to int.
			int _ShowExp = (int)(_NextExp - _EXP);

			int _Max = _NextExp - _CurrentExp;

			// The rate is computed before the remaining value is clamped, so exp beyond the next
			// threshold gives a rate above 1, which the clamp below caps at 1.0.
			float _Rate = (_Max - _ShowExp) / (float)_Max;

			// Negative remaining experience is shown as 0.
			if (_ShowExp <= 0)
			{
				_ShowExp = 0;
			}

			if (_Rate <= 0.0f)
			{
				_Rate = 0.0f;
			}

			if (_Rate >= 1.0f)
			{
				_Rate = 1.0f;
			}

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], _ShowExp);
			UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], _Rate);
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_RACE], GameTextUtil.GetKindToText(_CharaData.kind, _CharaData.sub_kind));

		/* スキル情報を取得 */
		// リーダー
		MasterDataSkillLeader _LeaderSkillMasterData = MasterDataUtil.GetLeaderSkillParamFromID(_CharaData.skill_leader);
		// A missing leader skill leaves single-space labels instead of empty ones.
		if (_LeaderSkillMasterData != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LEADER_NAME], _LeaderSkillMasterData.name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LEADER_DETAIL], _LeaderSkillMasterData.detail);
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LEADER_NAME], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LEADER_DETAIL], " ");
		}

		// リミブレ
		MasterDataSkillLimitBreak _LimitSkillMasterData = MasterDataUtil.GetLimitBreakSkillParamFromID(_CharaData.skill_limitbreak);
		if (_LimitSkillMasterData != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_NAME], _LimitSkillMasterData.name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_DETAIL], _LimitSkillMasterData.detail);

			string _strSkillLV = string.Empty;
			// Turn text is use_turn minus the limit-break level, for example 10 - 3 = 7.
			string _strSkillTurn = string.Format(GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_TURN"), _LimitSkillMasterData.use_turn - cTargetUnit.limitbreak_lv);

			// At or above the skill's level_max the max text is shown; otherwise the label shows
			// the limit-break level plus one, so level 0 is shown as 1.
			if (_LimitSkillMasterData.level_max <= cTargetUnit.limitbreak_lv)
			{
				// 最大時
				_strSkillLV = GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_LV_MAX");
			}
			else
			{
				_strSkillLV = string.Format(GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_LV"), cTargetUnit.limitbreak_lv + 1);
			}

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_LV], _strSkillLV);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_TURN], _strSkillTurn);
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_NAME], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_DETAIL], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_LV], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_TURN], " ");
		}

		/* スキル処理 */
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_TYPE], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_NAME], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_DETAIL], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_TYPE], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_NAME], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_DETAIL], " ");

		for (int i = 0; i < m_SkillCostActive0.Length; ++i)
		{
			m_SkillCostActive0[i] = false;
		}

		for (int i = 0; i < m_SkillCostActive1.Length; ++i)
		{
			m_SkillCostActive1[i] = false;
		}

		m_LineActive0 = false;
		m_LineActive1 = false;

		// Counts filled slots: 0 means the next skill goes into slot 0, 1 means slot 1.
		int _CountSkill = 0;

		// Checks active0, active1 and the passive in that order, filling slots from the first
		// found. For example, with no active1, active0 takes slot 0 and the passive takes slot 1.
		for (int i = 0; i < 3; ++i)
		{
			MasterDataSkillActive _ActiveSkill = null;
			MasterDataSkillPassive _PassiveSkill = null;

			if (i == 0)
			{
				_ActiveSkill = MasterDataUtil.GetActiveSkillParamFromID(_CharaData.skill_active0);
			}
			else if (i == 1)
			{
				_ActiveSkill = MasterDataUtil.GetActiveSkillParamFromID(_CharaData.skill_active1);
			}
			else if (i == 2)
			{
				_PassiveSkill = MasterDataUtil.GetPassiveSkillParamFromID(_CharaData.skill_passive);
			}

			// Skills whose master data is missing are skipped without using up a slot.
			if (_ActiveSkill == null && _PassiveSkill == null)
			{
				continue;
			}
			// Indexes default to slot 0 and are moved to slot 1 when one slot is already filled.
			int _IdxType = OBJECT_SKILL_WIDEUSE_0_TYPE;
			int _IdxName = OBJECT_SKILL_WIDEUSE_0_NAME;
			int _IdxDetail = OBJECT_SKILL_WIDEUSE_0_DETAIL;
			int _IdxCost1 = OBJECT_SKILL_WIDEUSE_0_COST1;
			int _IdxCost2 = OBJECT_SKILL_WIDEUSE_0_COST2;
			int _IdxCost3 = OBJECT_SKILL_WIDEUSE_0_COST3;
			int _IdxCost4 = OBJECT_SKILL_WIDEUSE_0_COST4;
			int _IdxCost5 = OBJECT_SKILL_WIDEUSE_0_COST5;
			int _IdxLine = OBJECT_SKILL_WIDEUSE_0_LINE;
			// 0, 1, 2 を パッシブ or アクティブ0 or アクティブ1 の中から最大二つまで入れる
			if (_CountSkill == 0)
			{
				// できるだけ0に入れたい
			}
			else if (_CountSkill == 1)
			{
				_IdxType = OBJECT_SKILL_WIDEUSE_1_TYPE;
				_IdxName = OBJECT_SKILL_WIDEUSE_1_NAME;
				_IdxDetail = OBJECT_SKILL_WIDEUSE_1_DETAIL;
				_IdxCost1 = OBJECT_SKILL_WIDEUSE_1_COST1;
				_IdxCost2 = OBJECT_SKILL_WIDEUSE_1_COST2;
				_IdxCost3 = OBJECT_SKILL_WIDEUSE_1_COST3;
				_IdxCost4 = OBJECT_SKILL_WIDEUSE_1_COST4;
				_IdxCost5 = OBJECT_SKILL_WIDEUSE_1_COST5;
				_IdxLine = OBJECT_SKILL_WIDEUSE_1_LINE;
			}
			else
			{
				// A third skill would have no slot, so it is logged and the loop stops.
				Debug.LogError("Skill Assign Error! ( Passive + Active ) > 2 ... " + _CountSkill);
				break;
			}

			if (_ActiveSkill != null)
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[_IdxName], _ActiveSkill.name);
				UnityUtil.SetUILabelValue(m_ObjectRefer[_IdxDetail], _ActiveSkill.detail);
				UnityUtil.SetUILabelValue(m_ObjectRefer[_IdxType], GameTextUtil.GetText("WORD_SKILL_NORMAL"));

				UnityUtil.SetUILabelColor(m_ObjectRefer[_IdxName], m_cColorActiveSkill);
				UnityUtil.SetUILabelColor(m_ObjectRefer[_IdxType], m_cColorActiveSkill);
				UnityUtil.SetUISpriteColor(m_ObjectRefer[_IdxLine], m_cColorActiveSkill);

				// Marks the slot's title line as used so WindowSwitch keeps it visible.
				if (_CountSkill == 0)
				{
					m_LineActive0 = true;
				}
				if (_CountSkill == 1)
				{
					m_LineActive1 = true;
				}

				// The five costs of the active skill, each an element type matched against the
				// icons in the same slot.
				int[] _CostIndex = new int[5];
				_CostIndex[0] = _ActiveSkill.cost1;
				_CostIndex[1] = _ActiveSkill.cost2;
				_CostIndex[2] = _ActiveSkill.cost3;
				_CostIndex[3] = _ActiveSkill.cost4;
				_CostIndex[4] = _ActiveSkill.cost5;

				GameObject[] _cCostUI = new GameObject[5];
				_cCostUI[0] = m_ObjectRefer[_IdxCost1];
				_cCostUI[1] = m_ObjectRefer[_IdxCost2];
				_cCostUI[2] = m_ObjectRefer[_IdxCost3];
				_cCostUI[3] = m_ObjectRefer[_IdxCost4];
				_cCostUI[4] = m_ObjectRefer[_IdxCost5];

				// Icons whose node is missing are skipped and keep their flag false.
				for (uint j = 0; j < _CostIndex.Length; ++j)
				{
					if (_cCostUI[j] == null)
					{
						continue;
					}

					string _strSprite = string.Empty;
					// Each known element type picks an icon sprite; NONE and any unlisted value
					// leave the sprite name empty.
					switch (_CostIndex[j])
					{
						case MasterDataDefineLabel.ElementType.ALL:
							_strSprite = "s_mu";
							break;
						case MasterDataDefineLabel.ElementType.FIRE:
							_strSprite = "s_hi";
							break;
						case MasterDataDefineLabel.ElementType.WATER:
							_strSprite = "s_mizu";
							break;
						case MasterDataDefineLabel.ElementType.WOOD:
							_strSprite = "s_kaze";
							break;
						case MasterDataDefineLabel.ElementType.LIGHT:
							_strSprite = "s_hikari";
							break;
						case MasterDataDefineLabel.ElementType.DARK:
							_strSprite = "s_yami";
							break;
						case MasterDataDefineLabel.ElementType.HEART:
							_strSprite = "s_kaifuku";
							break;
						case MasterDataDefineLabel.ElementType.NONE:
							_strSprite = string.Empty;
							break;
					}

					// An empty sprite name hides the icon; otherwise the icon is shown and its
					// flag is set so WindowSwitch keeps it.
					if (_strSprite.Length > 0)
					{
						UnityUtil.SetUIAtlasSprite(_cCostUI[j], _strSprite);
						UnityUtil.SetObjectEnabled(_cCostUI[j], true);

						if (_CountSkill == 0)
						{
							m_SkillCostActive0[j] = true;
						}
						if (_CountSkill == 1)
						{
							m_SkillCostActive1[j] = true;
						}
					}
					else
					{
						UnityUtil.SetObjectEnabled(_cCostUI[j], false);
					}
				}
				// Counted only after the icons are written, so they go into the slot chosen above.
				_CountSkill++;
			}
			else if (_PassiveSkill != null)
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[_IdxName], _PassiveSkill.name);
				UnityUtil.SetUILabelValue(m_ObjectRefer[_IdxDetail], _PassiveSkill.detail);
				UnityUtil.SetUILabelValue(m_ObjectRefer[_IdxType], GameTextUtil.GetText("WORD_SKILL_PASSIVE"));

				UnityUtil.SetUILabelColor(m_ObjectRefer[_IdxName], m_cColorPassiveSkill);
				UnityUtil.SetUILabelColor(m_ObjectRefer[_IdxType], m_cColorPassiveSkill);
				UnityUtil.SetUISpriteColor(m_ObjectRefer[_IdxLine], m_cColorPassiveSkill);

				if (_CountSkill == 0)
				{
					m_LineActive0 = true;
				}
				if (_CountSkill == 1)
				{
					m_LineActive1 = true;
				}

				_CountSkill++;

				// Passive skills have no costs, so all five icons of the slot are hidden.
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost1], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost2], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost3], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost4], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost5], false);
			}
			else
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[_IdxName], " ");
				UnityUtil.SetUILabelValue(m_ObjectRefer[_IdxDetail], " ");

				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost1], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost2], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost3], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost4], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[_IdxCost5], false);
			}
		}

		/* リンクキャラクター情報を取得 */
		// リンク対象も存在するし、マスターデータも存在する場合には処理
		m_LinkUnit = LINK_NOTHING;

		// Looks up the link partner's master data; the id comes from CharaOnce, which was set up
		// from the unit's link_unique_id.
		MasterDataParamChara _LinkChara = MasterDataUtil.GetCharaParamFromID(_cCharaOnce.m_LinkParam.m_CharaID);

		// Both a positive partner id and existing master data are needed; otherwise every link
		// label is set to a dash.
		if ((_cCharaOnce.m_LinkParam.m_CharaID > 0)
		 && (_LinkChara != null))
		{
			m_LinkUnit = LINK_INFO;
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_NAME], _LinkChara.name);

			// The partner's level from CharaOnce, used as the label text and for the bonus lookups
			// below.
			int _LinkLV = _cCharaOnce.m_LinkParam.m_CharaLv;



			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_LEVEL], _LinkLV.ToString());

			string _strLinkStatusFormat = GameTextUtil.GetText("LINK_UNIT_STATUS_FORMAT");

			string _strPlusLinkHp = string.Empty;

			int _LinkPlusHP = _cCharaOnce.m_LinkParam.m_CharaPlusHP;
			if( _LinkPlusHP > 0 )
			{
				_strPlusLinkHp = string.Format(_strPlusFormat, _LinkPlusHP);
			}
			// HP bonus is the level-based bonus for index 2 plus the bonus from the partner's plus
			// HP for the same index; the attack label uses index 0 in the same way.
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_HP], string.Format(_strLinkStatusFormat, CharaLinkUtil.GetLinkUnitBonusElement(_LinkChara, _LinkLV, 2) + CharaLinkUtil.GetLinkUnitBonusPlus(_LinkPlusHP, 2), _strPlusLinkHp));


			string _strPlusLinkAtk = string.Empty;
			int _LinkPlusPow = _cCharaOnce.m_LinkParam.m_CharaPlusPow;
			if( _LinkPlusPow > 0)
			{
				_strPlusLinkAtk = string.Format(_strPlusFormat, _LinkPlusPow);
			}
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_ATK], string.Format(_strLinkStatusFormat, CharaLinkUtil.GetLinkUnitBonusElement(_LinkChara, _LinkLV, 0) + CharaLinkUtil.GetLinkUnitBonusPlus(_LinkPlusPow, 0), _strPlusLinkAtk));


			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_COST], _LinkChara.party_cost.ToString());

			// Link points are shown as a rate with one decimal; for example 1234 points gives
			// 12.34, shown as 12.3.
			float _LinkPointRate = _cCharaOnce.m_LinkParam.m_CharaLinkPoint * 0.01f;

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_POINT], string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), _LinkPointRate.ToString("F1")));

			// アイコン
			UIAtlas _UIAtlas = ResidentResourceUtil.GetCharaIconAtlas(_LinkChara.fix_id, false);
			string _strSpriteName = ResidentResourceUtil.GetCharaIconSpriteName(_LinkChara.fix_id);

			UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_LINK_CHARA_ICON], _UIAtlas, _strSpriteName);

			// リンク情報
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_RACEBONUS_NAME], GameTextUtil.GetKindToText(_LinkChara.kind, _LinkChara.sub_kind));

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_RACEBONUS_DETAIL], CharaLinkUtil.GetLinkBonusRaceText(_LinkChara));

			// スキル
			MasterDataSkillActive _LinkSkillLinkMasterData = MasterDataUtil.GetActiveSkillParamFromID(_LinkChara.link_skill_active);

			// The odds come from the partner's link skill and link points, scaled by 0.01 and
			// shown with one decimal like the link rate.
			if (_LinkSkillLinkMasterData != null)
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_NAME], _LinkSkillLinkMasterData.skill_link_name);
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_DETAIL], _LinkSkillLinkMasterData.skill_link_detail);

				float _LinkOddsRate = CharaLinkUtil.GetLinkSkillOdds(_LinkSkillLinkMasterData, _cCharaOnce.m_LinkParam.m_CharaLinkPoint) * 0.01f;
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_ODDS], string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_ODDS_RATE"), _LinkOddsRate.ToString("F1")));
			}
			else
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_NAME], "-");
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_DETAIL], "-");
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_ODDS], "-");
			}

			// パッシブ
			MasterDataSkillPassive _LinkSkillPass = MasterDataUtil.GetPassiveSkillParamFromID(_LinkChara.link_skill_passive);

			if (_LinkSkillPass != null)
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_NAME], _LinkSkillPass.name);
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_DETAIL], _LinkSkillPass.detail);
			}
			else
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_NAME], "-");
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_DETAIL], "-");
			}
		}
		else
		{
			// Without a partner, the info panel is filled with dashes and WindowSwitch shows the
			// no-link panel instead.
			m_LinkUnit = LINK_NOTHING;

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_LEVEL], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_HP], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_ATK], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_COST], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_POINT], "-");

			// アイコン
			UISprite _Sprite;
			// The icon is cleared by emptying both the sprite name and the atlas on the UISprite
			// itself.
			_Sprite = m_ObjectRefer[OBJECT_LINK_CHARA_ICON].GetComponent<UISprite>();
			_Sprite.spriteName = string.Empty;
			_Sprite.atlas = null;

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_RACEBONUS_NAME], "-");

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_RACEBONUS_DETAIL], "-");

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_DETAIL], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_ODDS], "-");

			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_DETAIL], "-");
		}

		// Effect panel: what this unit gives when linked to another unit, computed from its own
		// master data.
		SetLinkEffectInfo(_CharaData, _cCharaOnce);
	}

	/// <summary>
	/// ウィンドウを切り替える
	/// </summary>
	private void WindowSwitch(int nWindowType)
	{
		// Set before the switch, so even an invalid type is stored.
		m_WindowNow = nWindowType;

		switch (nWindowType)
		{
			case WINDOW_NONE:
				break;
			case WINDOW_SKILL:
				UnityUtil.SetObjectEnabled(m_WindowCurrentSkill, true);
				UnityUtil.SetObjectEnabled(m_WindowCurrentStatus, false);
				UnityUtil.SetObjectEnabled(m_WindowCurrentLink, false);
				break;
			case WINDOW_STATUS:
				UnityUtil.SetObjectEnabled(m_WindowCurrentSkill, false);
				UnityUtil.SetObjectEnabled(m_WindowCurrentStatus, true);
				UnityUtil.SetObjectEnabled(m_WindowCurrentLink, false);
				break;
			case WINDOW_LINK:
				UnityUtil.SetObjectEnabled(m_WindowCurrentSkill, false);
				UnityUtil.SetObjectEnabled(m_WindowCurrentStatus, false);
				UnityUtil.SetObjectEnabled(m_WindowCurrentLink, true);

				// The effect page shows either the effect panel or its no-effect panel, chosen by
				// m_LinkEffectEnable set in SetLinkEffectInfo.
				if (m_LinkTabDefaultNow == LINK_TAB_EFFECT)
				{
					UnityUtil.SetObjectEnabled(m_WindowLinkNothing, false);
					UnityUtil.SetObjectEnabled(m_WindowLinkInfo, false);

					if (m_LinkEffectEnable == true)
					{
						UnityUtil.SetObjectEnabled(m_WindowLinkEffect, true);
						UnityUtil.SetObjectEnabled(m_WindowLinkEfNothing, false);
					}
					else
					{
						UnityUtil.SetObjectEnabled(m_WindowLinkEffect, false);
						UnityUtil.SetObjectEnabled(m_WindowLinkEfNothing, true);
					}
				}
				else
				{
					UnityUtil.SetObjectEnabled(m_WindowLinkEffect, false);
					UnityUtil.SetObjectEnabled(m_WindowLinkEfNothing, false);

					// The default page shows link info only when SetupUnitStatus found a partner.
					if (m_LinkUnit == LINK_INFO)
					{
						UnityUtil.SetObjectEnabled(m_WindowLinkNothing, false);
						UnityUtil.SetObjectEnabled(m_WindowLinkInfo, true);
					}
					else
					{
						UnityUtil.SetObjectEnabled(m_WindowLinkNothing, true);
						UnityUtil.SetObjectEnabled(m_WindowLinkInfo, false);
					}
				}
				break;
			default:
				Debug.LogError("WindowSwitch Type Error!");
				break;
		}

		// Each time the skill window is shown, cost icons and title lines whose flags
		// SetupUnitStatus left false are hidden again.
		if (m_WindowNow == WINDOW_SKILL)
		{
			if (!m_SkillCostActive0[0])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST1], false);
			}
			if (!m_SkillCostActive0[1])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST2], false);
			}
			if (!m_SkillCostActive0[2])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST3], false);
			}
			if (!m_SkillCostActive0[3])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST4], false);
			}
			if (!m_SkillCostActive0[4])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST5], false);
			}
			if (!m_SkillCostActive1[0])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST1], false);
			}
			if (!m_SkillCostActive1[1])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST2], false);
			}
			if (!m_SkillCostActive1[2])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST3], false);
			}
			if (!m_SkillCostActive1[3])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST4], false);
			}
			if (!m_SkillCostActive1[4])
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST5], false);
			}
			if (!m_LineActive0)
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_LINE], false);
			}
			if (!m_LineActive1)
			{
				UnityUtil.SetObjectEnabled(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_LINE], false);
			}
		}
	}

	/// <summary>
	/// Activates the link tab, or flips its page when it is already active. For example, from
	/// inactive, a call with true only activates it and keeps DEFAULT; a second call with true
	/// switches to EFFECT, and a third back to DEFAULT.
	/// </summary>
	private void SwitchLinkTab(bool bLinkTabActive)
	{
		// Flips only when the tab is active already and is asked to be active again.
		if( bLinkTabActive && m_LinkTabActive)
		{
			if (m_LinkTabDefaultNow == LINK_TAB_DEFAULT)
			{
				m_LinkTabDefaultNow = LINK_TAB_EFFECT;
			}
			else
			{
				m_LinkTabDefaultNow = LINK_TAB_DEFAULT;
			}
		}

		m_LinkTabActive = bLinkTabActive;

		SwitchLinkTabTitle();
	}

	/// <summary>
	/// Retitles the three tab labels for the current page: the active labels name the page shown,
	/// and the inactive tab names the other page it switches to.
	/// </summary>
	private void SwitchLinkTabTitle()
	{
		if (m_LinkTabDefaultNow == LINK_TAB_EFFECT)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_TAB_BASE_ACTIVE], GameTextUtil.GetText("UNIT_DETAIL_LINK_EFFECT_TITLE"));
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectRefer[OBJECT_LINK_TAB_ACTIVE], "WindowTabLabel"), GameTextUtil.GetText("UNIT_DETAIL_LINK_EFFECT_TITLE"));
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], "WindowTabLabel"), GameTextUtil.GetText("WORD_LINK"));
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_TAB_BASE_ACTIVE], GameTextUtil.GetText("WORD_LINK"));
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectRefer[OBJECT_LINK_TAB_ACTIVE], "WindowTabLabel"), GameTextUtil.GetText("WORD_LINK"));
			UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], "WindowTabLabel"), GameTextUtil.GetText("UNIT_DETAIL_LINK_EFFECT_TITLE"));
		}
	}

	/// <summary>
	/// Plays the tab-in clip while the tab is active and the tab-out clip otherwise; the tab object
	/// is enabled first if it is hidden.
	/// </summary>
	private void SwitchLinkTabAnimation()
	{
		if (m_LinkTabActive)
		{
			// The tab is hidden in Start and in PageSwitchSetting, so it has to be enabled before
			// the tab-in clip can play.
			if( UnityUtil.ChkObjectEnabled(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE]) == false )
			{
				UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], true);
			}
			m_LinkTabAnimation.Play("UnitDetailLinkTabIn");
		}
		else
		{
			m_LinkTabAnimation.Play("UnitDetailLinkTabOut");
		}
	}

	/// <summary>
	/// Fills the effect panel and greys it out. The panel is filled only when the master data's
	/// link_enable equals 2; otherwise m_LinkEffectEnable is cleared and the labels are left as
	/// they were.
	/// </summary>
	private void SetLinkEffectInfo(MasterDataParamChara cCharaMasterData, CharaOnce cCharaOnce)
	{
		// 現在のリンクがなければ動かない
		if (cCharaMasterData.link_enable == 2)
		{
			m_LinkEffectEnable = true;
		}
		else
		{
			m_LinkEffectEnable = false;
			return;
		}


		int charaID = (int)cCharaOnce.m_LinkParam.m_CharaID;
		// Level and plus values are the unit's own, from CharaOnce, and cost and fix_id come from
		// its master data.
		int level = cCharaOnce.m_CharaLevel;
		int addHp = cCharaOnce.m_CharaPlusHP;
		int addPow = cCharaOnce.m_CharaPlusPow;
		int cost = cCharaMasterData.party_cost;
		uint id = cCharaMasterData.fix_id;

		string _strStatusFormat = string.Empty;
		// The grey status format is used for HP and attack, matching the grey colouring below.
		_strStatusFormat = GameTextUtil.GetText("LINK_UNIT_STATUS_GRAY_FORMAT");
		string _strPlusFormat = GameTextUtil.GetText("CHARA_DETAIL_FORMAT_PLUS");

		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_LEVEL], "" + level);

		string _strPlusLinkHp = string.Empty;
		if (addHp > 0)
		{
			_strPlusLinkHp = string.Format(_strPlusFormat, addHp);
		}
		// HP and attack use the same bonus indexes as the link info panel (2 for HP, 0 for
		// attack), but look up the bonus by this unit's fix_id.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_HP],
			string.Format(_strStatusFormat, CharaLinkUtil.GetLinkUnitBonusElement(id, level, 2) + CharaLinkUtil.GetLinkUnitBonusPlus(addHp, 2), _strPlusLinkHp)
		);
		string _strPlusLinkAtk = string.Empty;
		if (addPow > 0)
		{
			_strPlusLinkAtk = string.Format(_strPlusFormat, addPow);
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_ATK],
			string.Format(_strStatusFormat, CharaLinkUtil.GetLinkUnitBonusElement(id, level, 0) + CharaLinkUtil.GetLinkUnitBonusPlus(addPow, 0), _strPlusLinkAtk)
		);

		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_COST], cost.ToString());

		// Link points are zero here, so the odds below are the skill's odds at 0 points.
		uint _LinkPoint = 0;

		// The link rate shows the empty-info text in white instead of a value.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_LINKRATE],  GameTextUtil.GetText("INFO_EMPTY"));
		UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_CHARA_LINKRATE], m_cColorWhite);

		// リンク情報
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_NAME],  GameTextUtil.GetKindToText(cCharaOnce.kind, cCharaOnce.kind_sub));

		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_DETAIL],  CharaLinkUtil.GetLinkBonusRaceText(cCharaMasterData));

		MasterDataSkillActive _LinkSkillLinkMasterData	 = MasterDataUtil.GetActiveSkillParamFromID(cCharaMasterData.link_skill_active);

		if(_LinkSkillLinkMasterData != null )
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_NAME], _LinkSkillLinkMasterData.skill_link_name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_DETAIL], _LinkSkillLinkMasterData.skill_link_detail);
			float _LinkOddsRate = CharaLinkUtil.GetLinkSkillOdds(_LinkSkillLinkMasterData, (int)_LinkPoint) * 0.01f;
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_ODDS], string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_ODDS_RATE"), _LinkOddsRate.ToString("F1")));
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_DETAIL], "-");
			// Without a link skill the odds label is emptied rather than dashed.
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_ODDS], string.Empty);
		}

		MasterDataSkillPassive _LinkSkillPass = MasterDataUtil.GetPassiveSkillParamFromID(cCharaMasterData.link_skill_passive);

		if (_LinkSkillPass != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_NAME], _LinkSkillPass.name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_DETAIL], _LinkSkillPass.detail);
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_DETAIL], "-");
		}

		// Every title, type label and line of the effect panel is greyed: labels get the grey
		// colour and lines get this sprite.
		string _LinkOff = "mm_line_gray";
		
		UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_NAME], m_cColorGray);
		UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_SKILL_NAME], m_cColorGray);
		UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_SKILL_ODDS], m_cColorGray);
		UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_NAME], m_cColorGray);

		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusEf, "LinklType"), m_cColorGray);
		UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkBonusEf, "LineTitle"), _LinkOff);
		UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkBonusEf, "LineLinkBonus"), _LinkOff);

		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusLevelEf, "LinkBonusTitle"), m_cColorGray);
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusHPEf, "LinkBonusTitle"), m_cColorGray);
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusAtkEf, "LinkBonusTitle"), m_cColorGray);
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusCostEf, "LinkBonusTitle"), m_cColorGray);
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusLinkRateEf, "LinkBonusTitle"), m_cColorGray);

		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LinkBonusType"), m_cColorGray);
		UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LineTitle"), _LinkOff);
		UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LineLinkRaceBonus"), _LinkOff);

		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillType"), m_cColorGray);
		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillOddsTitle"), m_cColorGray);
		UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkSkillEf, "LineTitle"), _LinkOff);
		UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkSkillEf, "LineSKill"), _LinkOff);

		UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkPassiveEf, "LinkSkillType"), m_cColorGray);
		UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkPassiveEf, "LineTitle"), _LinkOff);
	}

	/// <summary>
	/// 演出開始
	/// </summary>
	private void ExecStep_000_Start()
	{
		// Nothing to wait for; moves straight to the black window step on the next frame.
		m_WorkStep++;
		
		return;
	}

	/// <summary>
	/// 左側演出
	/// </summary>
	private void ExecStep_010_WindowBlackIn()
	{
		// Requests the black window layer once, then waits 0.3 s of frame time before moving on.
		if (m_WorkStepTriger)
		{
			m_LayoutWindow.AddSwitchRequest(LAYER_WINDOW_BLACK, false);
		}

		m_WorkStepDelta += Time.deltaTime;
		if (m_WorkStepDelta >= 0.3f)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// 右側演出
	/// </summary>
	private void ExecStep_020_LinkIn()
	{
		// Requests the link category layer once, then waits 0.3 s.
		if (m_WorkStepTriger)
		{
			m_LayoutCategory.AddSwitchRequest(LAYER_CATEGORY_LINK, false);
		}

		m_WorkStepDelta += Time.deltaTime;
		if (m_WorkStepDelta >= 0.3f)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// 対象
	/// </summary>
	private void ExecStep_030_LinkCutin()
	{
		// While the cut-in has a resource, this step waits for SetupCutin to succeed, then starts
		// the base-in animation, the effect at the background height and the sound.
		if (m_CutinLink.resource != null)
		{
			if (m_CutinLink.SetupCutin(false) == false)
			{
				return;
			}

			m_CutinLink.StartAnimAll("CutinBaseCharaIn");

			Vector3 _pos = m_ObjectRefer[OBJECT_CHARA_MESH].transform.position;
			_pos.y = m_EffectPosY;
			Singleton<EffectManager>.Instance.CreateEffect2D(ref _pos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectEvolCutinFriend, gameObject);
			SoundUtil.PlaySE(SEID.SE_MM_D01_FRIEND_UNIT);
		}

		// The step ends only once the base animation has stopped playing.
		if ( m_CutinLink.isBaseAnimPlay )
		{
			return;
		}

		m_WorkStep++;
	}

	/// <summary>
	/// 素材
	/// </summary>
	private void ExecStep_040_MaterialIn()
	{
		// Requests the material category layer once, then waits 0.3 s.
		if (m_WorkStepTriger)
		{
			m_LayoutCategory.AddSwitchRequest(LAYER_CATEGORY_MATERIAL, false);
		}

		m_WorkStepDelta += Time.deltaTime;
		if (m_WorkStepDelta >= 0.3f)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// 素材演出
	/// </summary>
	private void ExecStep_050_MaterialCutin()
	{
		// パーツが存在していない
		if (m_WorkStepTriger && m_CutinParts == null)
		{
			// Without parts the step is skipped on its first frame.
			m_WorkStep++;
			return;
		}


		// Cut-in setup is attempted only if at least one part has a resource; if any part's
		// SetupCutin still returns false, the whole step waits for the next frame.
		bool _bCutinSetError = true;
		for (int i = 0; i < m_CutinParts.Length; ++i)
		{
			if (m_CutinParts[i].resource != null)
			{
				_bCutinSetError = false;
				break;
			}
		}

		if (_bCutinSetError == false)
		{
			for (int i = 0; i < m_CutinParts.Length; ++i)
			{
				if (m_CutinParts[i].SetupCutin(true) == false)
				{
					return;
				}
			}
		}

		// True when no part's base animation is playing.
		bool _bNext = true;

		for (int i = 0; i < m_CutinParts.Length; ++i)
		{
			if (m_CutinParts[i].isBaseAnimPlay == true)
			{
				_bNext = false;
				break;
			}
		}

		// A new part starts either when every base animation has stopped or when elapsed time
		// crosses a multiple of 0.5 s. For example, delta 0.48 plus a 0.03 frame gives 0.51: the
		// bucket goes from 0 to 1, so the next part starts even if an animation is still running.
		bool _bStart = _bNext;

		float _LimitAnimTime = 0.5f;

		// 時間が切り替わったチェック
		int _TimeDeltaBefore = (int)(m_WorkStepDelta / _LimitAnimTime);
		// The delta runs on across the whole step, since this step does not reset it per part.
		m_WorkStepDelta += Time.deltaTime;
		int _TimeDeltaNow = (int)(m_WorkStepDelta / _LimitAnimTime);

		if (_TimeDeltaBefore != _TimeDeltaNow)
		{
			_bStart = true;
		}

		if (_bStart == false)
		{
			return;
		}
		
		// m_WorkStepCount is the next part to show; it goes from 0 to the number of parts, one per
		// start.
		if ( m_WorkStepCount < m_CutinParts.Length )
		{
			// 一つ前のパーツを削除
			int _BeforePartsIdx = (int)m_WorkStepCount - 1;
			// The previous part's unit plays its out animation as the next one comes in; the first
			// part has none before it.
			if( _BeforePartsIdx >= 0 )
			{
				m_CutinParts[_BeforePartsIdx].StartAnimUnit("CutinLinkCharaOut");
			}

			// 新しく追加
			m_CutinParts[m_WorkStepCount].StartAnimAll("CutinLinkCharaIn");

			// Remembered for step 060, which plays the out animation of the part still shown.
			m_LastPartsIdx = (uint)m_WorkStepCount;
			m_WorkStepCount++;

			Vector3 _pos = m_ObjectRefer[OBJECT_CHARA_MESH].transform.position;
			_pos.y = m_EffectPosY;
			Singleton<EffectManager>.Instance.CreateEffect2D(ref _pos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectEvolCutinParts, gameObject);
			SoundUtil.PlaySE(SEID.SE_MM_D02_MATERIAL_UNIT);
		}
		else
		{
			// After every part has started, the step only advances once all base animations have
			// stopped, even when a 0.5 s boundary is crossed.
			if (_bNext)
			{
				m_WorkStep++;
				return;
			}
		}
	}

	/// <summary>
	/// Plays the out animations of the link unit and of the last shown part, then waits until both
	/// unit animations stop.
	/// </summary>
	private void ExecStep_060_CutinUnitAnimOut()
	{
		// Started once; m_LastPartsIdx is only read when parts exist, which matches when step 050
		// set it.
		if (m_WorkStepTriger)
		{
			m_CutinLink.StartAnimUnit("CutinBaseCharaOut");
			if (m_CutinParts != null)
			{
				m_CutinParts[m_LastPartsIdx].StartAnimUnit("CutinLinkCharaOut");
			}
		}

		// Waits for the link unit first, then for the last part.
		if ( m_CutinLink.isUnitAnimPlay )
		{
			return;
		}

		if ( m_CutinParts != null )
		{
			if ( m_CutinParts[m_LastPartsIdx].isUnitAnimPlay )
			{
				return;
			}
		}

		m_WorkStep++;

	}

	/// <summary>
	/// Hides every cut-in object and returns the category layer to empty once, then waits 0.3 s.
	/// </summary>
	private void ExecStep_070_CutinOut()
	{
		if (m_WorkStepTriger)
		{
			UnityUtil.SetObjectEnabled(m_CutinLink.cutinObj, false);
			if (m_CutinParts != null)
			{
				for (int i = 0; i < m_CutinParts.Length; ++i)
				{
					UnityUtil.SetObjectEnabled(m_CutinParts[i].cutinObj, false);
				}
			}
			m_LayoutCategory.AddSwitchRequest(LAYER_CATEGORY_EMPTY, false);
		}

		m_WorkStepDelta += Time.deltaTime;
		if (m_WorkStepDelta >= 0.3f)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Shows the status window layer and activates the link tab once; the tab was set inactive in
	/// PageSwitchSetting, so this call does not flip its page.
	/// </summary>
	private void ExecStep_080_WindowStatusIn()
	{
		if (m_WorkStepTriger)
		{
			m_LayoutWindow.AddSwitchRequest(LAYER_WINDOW_STATUS, false);
			SwitchLinkTab(true);
		}

		// Runs every frame of this step, so the link window stays selected while the layer
		// animates in.
		WindowSwitch(WINDOW_LINK);

		// The step ends when the status layer's switch animation has finished.
		if (m_LayoutWindow.ChkLayoutAnimationFinish(LAYER_WINDOW_STATUS) == true)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Plays the link-on logo, effect and sounds once, waits for the logo animation to finish, then
	/// hides the logo and enters the interactive state.
	/// </summary>
	private void ExecStep_090_LinkOn()
	{
		// The logo and the effect are each optional and skipped when null; the two sounds always
		// play.
		if (m_WorkStepTriger)
		{
			if (m_AnimationShotLogo[LAYER_LOGO_LINKON] != null)
			{
				UnityUtil.SetObjectEnabled(m_AnimationShotLogo[LAYER_LOGO_LINKON].gameObject, true);
				m_AnimationShotLogo[LAYER_LOGO_LINKON].PlayAnimation(AnimationClipShot.SHOT_ANIM.PLAY);
			}

			if (Singleton<SceneObjReferMainMenu>.Instance.m_EffectLinkOn != null)
			{
				// エフェクト
				Vector3 _posEffect = new Vector3(0.0f, m_EffectPosY, 0.0f);
				Singleton<EffectManager>.Instance.CreateEffect2D(ref _posEffect, Singleton<SceneObjReferMainMenu>.Instance.m_EffectLinkOn, gameObject);
			}

			SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_LINK_ON);
			SoundUtil.PlaySE(SEID.SE_MM_D10_EVOLVE_COMP);
		}

		// Waits while the logo animation plays; without a logo the step advances on its first
		// frame.
		if (m_AnimationShotLogo[LAYER_LOGO_LINKON] != null)
		{
			if (m_AnimationShotLogo[LAYER_LOGO_LINKON].ChkAnimationPlaying() == true)
			{
				return;
			}
		}

		if (m_AnimationShotLogo[LAYER_LOGO_LINKON] != null)
		{
			UnityUtil.SetObjectEnabled(m_AnimationShotLogo[LAYER_LOGO_LINKON].gameObject, false);
		}
		m_WorkStep++;
	}

	/// <summary>
	/// Final state: m_WorkStep stays here, handling tab switches and the back action every frame.
	/// </summary>
	private void ExecStep_999_Max()
	{
		// On entry the back button takes its second sprite and the link tab plays its tab-in clip,
		// since step 080 left it active.
		if (m_WorkStepTriger)
		{
			// 戻るボタン状態
			UnityUtil.SetUIAtlasSprite(m_ObjectLinker[LINKER_BACK], "page_title_base_r");

			SwitchLinkTabAnimation();
		}

		// 操作ボタンを押している
		if (Input2DManager.Instance.m_TouchObjectTriger != null && Input2DManager.Instance.m_TouchInputTriger)
		{
			// Touch triggers are compared with each switch; leaving the link window for skill or
			// status deactivates the tab and plays its tab-out clip.
			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_SWITCH_SKILL])
			{
				// The tab is deactivated before WindowSwitch, so returning to the link tab later
				// activates it without flipping its page.
				m_LinkTabActive = false;
				if (m_WindowNow == WINDOW_LINK)
				{
					SwitchLinkTabAnimation();
				}

				WindowSwitch(WINDOW_SKILL);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}

			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_SWITCH_STATUS])
			{
				m_LinkTabActive = false;
				if (m_WindowNow == WINDOW_LINK)
				{
					SwitchLinkTabAnimation();
				}

				WindowSwitch(WINDOW_STATUS);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
			// Touching the link switch while the tab is already active flips between the default
			// and effect pages.
			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_SWITCH_LINK])
			{
				SwitchLinkTab(true);
				SwitchLinkTabAnimation();
				WindowSwitch(WINDOW_LINK);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
			// The second link switch, under the inactive tab, behaves the same as the first.
			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_SWITCH_LINK2])
			{
				SwitchLinkTab(true);
				SwitchLinkTabAnimation();
				WindowSwitch(WINDOW_LINK);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
		}

		// Back is taken from the hardware back input or from a release on either back object.
		bool _bSelectBack = false;

		// 戻るボタン
		if (Input2DManager.Instance.m_BackButonInputTrigger)
		{
			_bSelectBack = true;
		}

		// 戻るボタン対象を押している
		if (Input2DManager.Instance.m_TouchObjectRelease != null
		 && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			// A release only counts when it lands on the same object that was touched, as the
			// ReleaseEqualTriger flag requires.
			if (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BACK]
			 || Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BACK_2])
			{
				_bSelectBack = true;
			}
		}

		// Going back requests the SEQ_PARTY_LINK page and plays the return sound.
		if (_bSelectBack)
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_LINK, false, false);
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
		}

	}
}
