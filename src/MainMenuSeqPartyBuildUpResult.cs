/*
 * Drives the result screen shown after a unit build-up, as a per-frame step machine that Update
 * advances through m_WorkStep. The screen fades in a black layer, plays a cut-in for the friend
 * unit and one for each material unit, and clears the cut-ins. It then animates the experience
 * gauge from the pre-build-up copy of the unit toward the post-build-up copy, steps the
 * limit-break level up one at a time, and finally waits for tab and back input.
 * PageSwitchEventEnableBefore loads the cut-in meshes before the page opens, and PageSwitchSetting
 * copies the two unit states from MainMenuParam and builds the cut-ins. SetupUnitStatus rewrites
 * every status, skill and link label whenever the working unit changes, and it sets the flags that
 * WindowSwitch later reads to decide which panels and icons stay visible.
 */
using UnityEngine;

public class MainMenuSeqPartyBuildUpResult : MainMenuSeq
{
	/// <summary>
	/// Step values held in m_WorkStep. Update's switch matches the same numbers as literals, so 10
	/// runs ExecStep_090_LevelUpSkill and 11 is the idle input step that the sequence stays in once
	/// reached.
	/// </summary>
	private const int STEP_000_START = 0;

	private const int STEP_010_WINDOW_BLACK_IN = 1;

	private const int STEP_020_FRIEND_IN = 2;

	private const int STEP_030_FRIEND_CUTIN = 3;

	private const int STEP_040_MATERIAL_IN = 4;

	private const int STEP_050_MATERIAL_CUTIN = 5;

	private const int STEP_060_CUTIN_ANIM_OUT = 6;

	private const int STEP_070_CUTIN_OUT = 7;

	private const int STEP_080_WINDOW_STATUS_IN = 8;

	private const int STEP_090_LEVELUP = 9;

	private const int STEP_100_LEVELUP_SKILL = 10;

	private const int STEP_999_MAX = 11;

	/// <summary>
	/// Layer slots registered on m_LayoutWindow in Start; the steps request them by literal number,
	/// with 1 for the black fade and 2 for the status window.
	/// </summary>
	private const int LAYER_WINDOW_EMPTY = 0;

	private const int LAYER_WINDOW_BLACK = 1;

	private const int LAYER_WINDOW_STATUS = 2;

	private const int LAYER_WINDOW_MAX = 3;

	/// <summary>
	/// Layer slots registered on m_LayoutCategory; slot 1 is requested before the friend cut-in,
	/// slot 2 before the material cut-ins, and slot 0 when the cut-ins close.
	/// </summary>
	private const int LAYER_CATEGORY_EMPTY = 0;

	private const int LAYER_CATEGORY_FRIEND = 1;

	private const int LAYER_CATEGORY_MATERIAL = 2;

	private const int LAYER_CATEGORY_MAX = 3;

	/// <summary>
	/// Indices into m_AnimationShotLogo. Start fills only slots 1 and 2, so slot 0 stays null and
	/// every loop over the array skips it.
	/// </summary>
	private const int LAYER_LOGO_EMPTY = 0;

	private const int LAYER_LOGO_LEVELUP = 1;

	private const int LAYER_LOGO_LEVELUP_SKILL = 2;

	private const int LAYER_LOGO_MAX = 3;

	/// <summary>
	/// Values passed to WindowSwitch and kept in m_WindowNow; -1 selects no panel and leaves the
	/// current visibility unchanged.
	/// </summary>
	private const int WINDOW_NONE = -1;

	private const int WINDOW_SKILL = 0;

	private const int WINDOW_STATUS = 1;

	private const int WINDOW_LINK = 2;

	/// <summary>
	/// Slots in m_ObjectLinker. Each holds a touch target that ExecStep_090_LevelUp and
	/// ExecStep_999_Max compare by reference against the objects reported by Input2DManager.
	/// </summary>
	private const int LINKER_SWITCH_SKILL = 0;

	private const int LINKER_SWITCH_STATUS = 1;

	private const int LINKER_SWITCH_LINK = 2;

	private const int LINKER_SWITCH_LINK2 = 3;

	private const int LINKER_BACK = 4;

	private const int LINKER_BACK_2 = 5;

	private const int LINKER_STATUS_SKIP = 6;

	private const int LINKER_MAX = 7;

	/// <summary>
	/// Slots in m_ObjectRefer, filled once in Start by child-node lookups. OBJECT_MAX matches the
	/// array size of 73. The two WIDEUSE blocks use the same member order, so SetupUnitStatus can
	/// fill skill slot 0 or slot 1 by picking one block of indices.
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

	/// <summary>
	/// LINK_* slots belong to the LinkInfo panel, filled from the link partner that CharaOnce
	/// reports. LINKED_* slots belong to the Linked panel, and LINKEF_* slots to the link-effect
	/// panel filled by SetLinkEffectInfo.
	/// </summary>
	private const int OBJECT_LINK_CHARA_NAME = 37;

	private const int OBJECT_LINK_CHARA_LEVEL = 38;

	private const int OBJECT_LINK_CHARA_HP = 39;

	private const int OBJECT_LINK_CHARA_ATK = 40;

	private const int OBJECT_LINK_CHARA_COST = 41;

	private const int OBJECT_LINK_CHARA_LINKRATE = 42;

	private const int OBJECT_LINK_CHARA_ICON = 43;

	private const int OBJECT_LINK_RACEBONUS_NAME = 44;

	private const int OBJECT_LINK_RACEBONUS_DETAIL = 45;

	private const int OBJECT_LINK_SKILL_NAME = 46;

	private const int OBJECT_LINK_SKILL_DETAIL = 47;

	private const int OBJECT_LINK_SKILL_ODDS = 48;

	private const int OBJECT_LINK_PASSIVE_NAME = 49;

	private const int OBJECT_LINK_PASSIVE_DETAIL = 50;

	private const int OBJECT_LINKED_CHARA_NAME = 51;

	private const int OBJECT_LINKED_CHARA_HP = 52;

	private const int OBJECT_LINKED_CHARA_ATK = 53;

	private const int OBJECT_LINKED_CHARA_COST = 54;

	private const int OBJECT_LINKED_CHARA_LINKRATE = 55;

	private const int OBJECT_LINKED_CHARA_ICON = 56;

	private const int OBJECT_LINKEF_CHARA_LEVEL = 57;

	private const int OBJECT_LINKEF_CHARA_HP = 58;

	private const int OBJECT_LINKEF_CHARA_ATK = 59;

	private const int OBJECT_LINKEF_CHARA_COST = 60;

	private const int OBJECT_LINKEF_CHARA_LINKRATE = 61;

	private const int OBJECT_LINKEF_RACEBONUS_NAME = 62;

	private const int OBJECT_LINKEF_RACEBONUS_DETAIL = 63;

	private const int OBJECT_LINKEF_SKILL_NAME = 64;

	private const int OBJECT_LINKEF_SKILL_DETAIL = 65;

	private const int OBJECT_LINKEF_SKILL_ODDS = 66;

	private const int OBJECT_LINKEF_PASSIVE_NAME = 67;

	private const int OBJECT_LINKEF_PASSIVE_DETAIL = 68;

	private const int OBJECT_LINK_TAB_ACTIVE = 69;

	private const int OBJECT_LINK_TAB_INACTIVE = 70;

	private const int OBJECT_LINK_TAB_BASE_ACTIVE = 71;

	private const int OBJECT_CUTIN_PARENT = 72;

	private const int OBJECT_MAX = 73;

	/// <summary>
	/// Values that m_LinkUnit takes; the code assigns them as literals: 0 shows NotLink, 1 the
	/// LinkInfo panel, 2 the Linked panel.
	/// </summary>
	private const int LINK_NONE = -1;

	private const int LINK_NOTHING = 0;

	private const int LINK_INFO_BASE = 1;

	private const int LINK_INFO_LINK = 2;

	/// <summary>
	/// Values of m_LinkTabDefaultNow: 1 shows the link panels and 2 shows the link-effect panels
	/// inside the link window.
	/// </summary>
	private const int LINK_TAB_NONE = 0;

	private const int LINK_TAB_DEFAULT = 1;

	private const int LINK_TAB_EFFECT = 2;

	/// <summary>
	/// Touch targets indexed by the LINKER_* constants; slot 3 is found under the inactive tab
	/// object, so it is looked up after that object.
	/// </summary>
	private GameObject[] m_ObjectLinker = new GameObject[7];

	/// <summary>
	/// Every label, sprite and gauge this screen writes to, indexed by the OBJECT_* constants;
	/// entries are null where the hierarchy lookup found no child.
	/// </summary>
	private GameObject[] m_ObjectRefer = new GameObject[73];

	/// <summary>
	/// Mesh requests made by PageSwitchEventEnableBefore; null both before the first request and
	/// after loading has finished and the requests were cleared.
	/// </summary>
	private TemplateList<AssetBundleResource> m_AssetResourceList;

	/// <summary>
	/// Added once to the CharaMesh object in PageSwitchSetting and reused on later visits; its mesh
	/// is destroyed on each page switch and on disable.
	/// </summary>
	private AssetAutoSetCharaMesh m_AssetAutoSet;

	/// <summary>
	/// The three panels that WindowSwitch toggles so that exactly one of skill, status or link is
	/// enabled.
	/// </summary>
	private GameObject m_WindowCurrentSkill;

	private GameObject m_WindowCurrentStatus;

	private GameObject m_WindowCurrentLink;

	/// <summary>
	/// Sub-panels of the link window; WindowSwitch enables one of NotLink, Linked or LinkInfo, or
	/// one of LinkEffect or NotLinkEffect when the effect tab is current.
	/// </summary>
	private GameObject m_WindowLinkNothing;

	private GameObject m_WindowLinkLinked;

	private GameObject m_WindowLinkInfo;

	private GameObject m_WindowLinkEffect;

	private GameObject m_WindowLinkEfNothing;

	/// <summary>
	/// Groups of the link-effect panel; SetLinkEffectInfo recolours their titles and lines
	/// depending on whether the unit is linked.
	/// </summary>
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
	/// Cut-in for the friend unit, created in PageSwitchSetting and destroyed in
	/// PageSwitchEventDisableAfter.
	/// </summary>
	private MainMenuCutin m_CutinFriend;

	/// <summary>
	/// One cut-in per material unit, in the same order as MainMenuParam.m_BlendBuildUpParts; stays
	/// null when there are no materials.
	/// </summary>
	private MainMenuCutin[] m_CutinParts;

	/// <summary>
	/// Panel currently shown, as last passed to WindowSwitch; ExecStep_999_Max checks it for 2 to
	/// decide whether the link tab must animate out.
	/// </summary>
	private int m_WindowNow = -1;

	/// <summary>
	/// One flag per cost icon of skill slots 0 and 1, set true by SetupUnitStatus for each icon it
	/// shows; WindowSwitch(0) hides every icon whose flag is false.
	/// </summary>
	private bool[] m_SkillCostActive0 = new bool[5];

	private bool[] m_SkillCostActive1 = new bool[5];

	/// <summary>
	/// Whether skill slot 0 or 1 holds a skill; WindowSwitch(0) hides the title line of an empty
	/// slot.
	/// </summary>
	private bool m_LineActive0;

	private bool m_LineActive1;

	/// <summary>
	/// Current step; Update compares it before and after the step call to detect a change.
	/// </summary>
	private uint m_WorkStep;

	/// <summary>
	/// Per-step counter, reset to 0 on each step change; the material cut-in step uses it as the
	/// index of the next cut-in to show.
	/// </summary>
	private uint m_WorkStepCount;

	/// <summary>
	/// Seconds accumulated in the current step, reset to 0 on each step change; the timed steps
	/// advance once it reaches 0.3.
	/// </summary>
	private float m_WorkStepDelta;

	/// <summary>
	/// Countdown used only by the limit-break step, set to 0.5 on that step's first frame.
	/// </summary>
	private float m_WorkStepWait;

	/// <summary>
	/// True only on the first frame of a step, so each step runs its one-time requests exactly
	/// once; starts true so step 0 sees a first frame.
	/// </summary>
	private bool m_WorkStepTriger = true;

	private LayoutSwitchManager m_LayoutWindow;

	private LayoutSwitchManager m_LayoutCategory;

	/// <summary>
	/// Working copy of the unit before build-up; the level-up and limit-break steps advance its
	/// exp, level and limitbreak_lv toward m_UnitAfter and redraw from it.
	/// </summary>
	private ServerDataDefine.PacketStructUnit m_UnitBefore;

	private ServerDataDefine.PacketStructUnit m_UnitAfter;

	/// <summary>
	/// Master data of the resulting unit, looked up once in PageSwitchSetting and used for level
	/// caps and experience thresholds.
	/// </summary>
	private MasterDataParamChara m_UnitMasterData;

	/// <summary>
	/// m_GaugeSEPlayed keeps the gauge sound and gauge effect to one start per level;
	/// m_GaugeSkipped records a tap on the skip button and makes the level-up step jump to the
	/// final values.
	/// </summary>
	private bool m_GaugeSEPlayed;

	private bool m_GaugeSkipped;

	/// <summary>
	/// Gauge effect handle from EffectManager; released before a new one is created and when the
	/// level-up step ends.
	/// </summary>
	private EffectControl m_GaugeEffect;

	private AnimationClipShot[] m_AnimationShotLogo = new AnimationClipShot[3];

	/// <summary>
	/// Index of the last material cut-in started, so the out step can play its exit animation.
	/// </summary>
	private uint m_LastPartsIdx;

	/// <summary>
	/// Which link panel WindowSwitch shows, chosen by SetupUnitStatus.
	/// </summary>
	private int m_LinkUnit = -1;

	/// <summary>
	/// Whether the link-effect tab shows its panel or NotLinkEffect; set by SetLinkEffectInfo from
	/// the unit's link_enable value.
	/// </summary>
	private bool m_LinkEffectEnable = true;

	/// <summary>
	/// m_LinkTabDefaultNow picks the link or link-effect view; m_LinkTabActive records whether the
	/// link window tab is currently selected, which SwitchLinkTab needs to tell a first tap from a
	/// repeat tap.
	/// </summary>
	private int m_LinkTabDefaultNow;

	private bool m_LinkTabActive;

	/// <summary>
	/// World Y of the CharaBackGround node, captured in Start; cut-in and level-up effects and the
	/// logo root are placed at this height.
	/// </summary>
	private float m_EffectPosY;

	/// <summary>
	/// Label colours resolved once from ColorUtil in Start and reused by SetupUnitStatus and
	/// SetLinkEffectInfo.
	/// </summary>
	private Color m_cColorActiveSkill;

	private Color m_cColorPassiveSkill;

	private Color m_cColorPurple;

	private Color m_cColorPurple2;

	private Color m_cColorLightBlue;

	private Color m_cColorWhite;

	private Color m_cColorGray;

	/// <summary>
	/// Animation on the inactive link tab, played in and out by SwitchLinkTabAnimation.
	/// </summary>
	private Animation m_LinkTabAnimation;

	protected override void Start()
	{
		base.Start();
		// Every reference below comes from a lookup by child name, so renaming a node in the
		// prefab leaves the matching slot null.
		m_WindowCurrentSkill = UnityUtil.GetChildNode(base.gameObject, "WindowSkill");
		m_WindowCurrentStatus = UnityUtil.GetChildNode(base.gameObject, "WindowStatus");
		m_WindowCurrentLink = UnityUtil.GetChildNode(base.gameObject, "WindowLink");
		m_ObjectLinker[LINKER_SWITCH_SKILL] = UnityUtil.GetChildNode(base.gameObject, "SwitchSkill");
		m_ObjectLinker[LINKER_SWITCH_STATUS] = UnityUtil.GetChildNode(base.gameObject, "SwitchStatus");
		m_ObjectLinker[LINKER_SWITCH_LINK] = UnityUtil.GetChildNode(base.gameObject, "SwitchLink");
		m_ObjectLinker[LINKER_BACK] = UnityUtil.GetChildNode(base.gameObject, "ButtonBack");
		m_ObjectLinker[LINKER_BACK_2] = UnityUtil.GetChildNode(base.gameObject, "TouchBackSpace");
		m_ObjectLinker[LINKER_STATUS_SKIP] = UnityUtil.GetChildNode(base.gameObject, "ButtonSkip");
		// Status and skill row containers; each holds value nodes with shared names such as
		// StatusValue or SkillName, so the container must be found first.
		GameObject childNode = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusNo");
		GameObject childNode2 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusName");
		GameObject childNode3 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusLV");
		GameObject childNode4 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusType");
		GameObject childNode5 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusRace");
		GameObject childNode6 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusHP");
		GameObject childNode7 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusCost");
		GameObject childNode8 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusRare");
		GameObject childNode9 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusAtk");
		GameObject childNode10 = UnityUtil.GetChildNode(m_WindowCurrentStatus, "StatusNextLV");
		GameObject childNode11 = UnityUtil.GetChildNode(m_WindowCurrentSkill, "SkillLeader");
		GameObject childNode12 = UnityUtil.GetChildNode(m_WindowCurrentSkill, "SkillLimitBreak");
		GameObject childNode13 = UnityUtil.GetChildNode(m_WindowCurrentSkill, "Skill0");
		GameObject childNode14 = UnityUtil.GetChildNode(m_WindowCurrentSkill, "Skill1");
		m_WindowLinkNothing = UnityUtil.GetChildNode(m_WindowCurrentLink, "NotLink");
		m_WindowLinkLinked = UnityUtil.GetChildNode(m_WindowCurrentLink, "Linked");
		m_WindowLinkInfo = UnityUtil.GetChildNode(m_WindowCurrentLink, "LinkInfo");
		m_WindowLinkEffect = UnityUtil.GetChildNode(m_WindowCurrentLink, "LinkEffect");
		m_WindowLinkEfNothing = UnityUtil.GetChildNode(m_WindowCurrentLink, "NotLinkEffect");
		// The LinkInfo and LinkEffect panels reuse the same child names, so each lookup goes
		// through its own panel to get the right copy.
		GameObject childNode15 = UnityUtil.GetChildNode(m_WindowLinkInfo, "LinkBonus");
		GameObject childNode16 = UnityUtil.GetChildNode(m_WindowLinkInfo, "LinkRaceBonus");
		GameObject childNode17 = UnityUtil.GetChildNode(m_WindowLinkInfo, "LinkSkill");
		GameObject childNode18 = UnityUtil.GetChildNode(m_WindowLinkInfo, "LinkPassive");
		m_LinkBonusEf = UnityUtil.GetChildNode(m_WindowLinkEffect, "LinkBonus");
		m_LinkRaceBonusEf = UnityUtil.GetChildNode(m_WindowLinkEffect, "LinkRaceBonus");
		m_LinkSkillEf = UnityUtil.GetChildNode(m_WindowLinkEffect, "LinkSkill");
		m_LinkPassiveEf = UnityUtil.GetChildNode(m_WindowLinkEffect, "LinkPassive");
		GameObject childNode19 = UnityUtil.GetChildNode(childNode15, "LinkLV");
		GameObject childNode20 = UnityUtil.GetChildNode(childNode15, "LinkHP");
		GameObject childNode21 = UnityUtil.GetChildNode(childNode15, "LinkAtk");
		GameObject childNode22 = UnityUtil.GetChildNode(childNode15, "LinkCost");
		GameObject childNode23 = UnityUtil.GetChildNode(childNode15, "LinkRate");
		GameObject childNode24 = UnityUtil.GetChildNode(childNode15, "LinkCharaIcon");
		m_LinkBonusLevelEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkLV");
		m_LinkBonusHPEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkHP");
		m_LinkBonusAtkEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkAtk");
		m_LinkBonusCostEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkCost");
		m_LinkBonusLinkRateEf = UnityUtil.GetChildNode(m_LinkBonusEf, "LinkRate");
		GameObject childNode25 = UnityUtil.GetChildNode(m_WindowLinkLinked, "LinkedBaseInfo");
		GameObject childNode26 = UnityUtil.GetChildNode(childNode25, "LinkHP");
		GameObject childNode27 = UnityUtil.GetChildNode(childNode25, "LinkAtk");
		GameObject childNode28 = UnityUtil.GetChildNode(childNode25, "LinkCost");
		GameObject childNode29 = UnityUtil.GetChildNode(childNode25, "LinkRate");
		GameObject childNode30 = UnityUtil.GetChildNode(childNode25, "LinkCharaIcon");
		// Fills m_ObjectRefer slot by slot; the order here does not matter because each write
		// targets a fixed index.
		m_ObjectRefer[OBJECT_CHARA_MESH] = UnityUtil.GetChildNode(base.gameObject, "CharaMesh");
		m_ObjectRefer[OBJECT_CHARA_NAME] = UnityUtil.GetChildNode(childNode2, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_RARE] = UnityUtil.GetChildNode(childNode8, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_COST] = UnityUtil.GetChildNode(childNode7, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_ID] = UnityUtil.GetChildNode(childNode, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_HP] = UnityUtil.GetChildNode(childNode6, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_ATK] = UnityUtil.GetChildNode(childNode9, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_LEVEL] = UnityUtil.GetChildNode(childNode3, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_RACE] = UnityUtil.GetChildNode(childNode5, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_TYPE] = UnityUtil.GetChildNode(childNode4, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_EXP_NEXT] = UnityUtil.GetChildNode(childNode10, "StatusValue");
		m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE] = UnityUtil.GetChildNode(childNode10, "ExpBarValue");
		m_ObjectRefer[OBJECT_CHARA_PROFILE] = UnityUtil.GetChildNode(m_WindowCurrentStatus, "ProfileMessage");
		m_ObjectRefer[OBJECT_SKILL_LEADER_NAME] = UnityUtil.GetChildNode(childNode11, "SkillName");
		m_ObjectRefer[OBJECT_SKILL_LEADER_DETAIL] = UnityUtil.GetChildNode(childNode11, "SkillDetail");
		m_ObjectRefer[OBJECT_SKILL_LIMITB_NAME] = UnityUtil.GetChildNode(childNode12, "SkillName");
		m_ObjectRefer[OBJECT_SKILL_LIMITB_LV] = UnityUtil.GetChildNode(childNode12, "SkillLevel");
		m_ObjectRefer[OBJECT_SKILL_LIMITB_TURN] = UnityUtil.GetChildNode(childNode12, "SkillTurn");
		m_ObjectRefer[OBJECT_SKILL_LIMITB_DETAIL] = UnityUtil.GetChildNode(childNode12, "SkillDetail");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_TYPE] = UnityUtil.GetChildNode(childNode13, "SkillType");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_NAME] = UnityUtil.GetChildNode(childNode13, "SkillName");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_DETAIL] = UnityUtil.GetChildNode(childNode13, "SkillDetail");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST1] = UnityUtil.GetChildNode(childNode13, "SkillCost0");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST2] = UnityUtil.GetChildNode(childNode13, "SkillCost1");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST3] = UnityUtil.GetChildNode(childNode13, "SkillCost2");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST4] = UnityUtil.GetChildNode(childNode13, "SkillCost3");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_COST5] = UnityUtil.GetChildNode(childNode13, "SkillCost4");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_LINE] = UnityUtil.GetChildNode(childNode13, "LineTitle");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_TYPE] = UnityUtil.GetChildNode(childNode14, "SkillType");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_NAME] = UnityUtil.GetChildNode(childNode14, "SkillName");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_DETAIL] = UnityUtil.GetChildNode(childNode14, "SkillDetail");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST1] = UnityUtil.GetChildNode(childNode14, "SkillCost0");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST2] = UnityUtil.GetChildNode(childNode14, "SkillCost1");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST3] = UnityUtil.GetChildNode(childNode14, "SkillCost2");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST4] = UnityUtil.GetChildNode(childNode14, "SkillCost3");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_COST5] = UnityUtil.GetChildNode(childNode14, "SkillCost4");
		m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_LINE] = UnityUtil.GetChildNode(childNode14, "LineTitle");
		m_ObjectRefer[OBJECT_LINK_CHARA_NAME] = UnityUtil.GetChildNode(childNode15, "LinkName");
		m_ObjectRefer[OBJECT_LINK_CHARA_LEVEL] = UnityUtil.GetChildNode(childNode19, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_HP] = UnityUtil.GetChildNode(childNode20, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_ATK] = UnityUtil.GetChildNode(childNode21, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_COST] = UnityUtil.GetChildNode(childNode22, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_LINKRATE] = UnityUtil.GetChildNode(childNode23, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINK_CHARA_ICON] = UnityUtil.GetChildNode(childNode24, "CharaIcon");
		m_ObjectRefer[OBJECT_LINK_RACEBONUS_NAME] = UnityUtil.GetChildNode(childNode16, "LinkBonusName");
		m_ObjectRefer[OBJECT_LINK_RACEBONUS_DETAIL] = UnityUtil.GetChildNode(childNode16, "LinkBonusDetail");
		m_ObjectRefer[OBJECT_LINK_SKILL_NAME] = UnityUtil.GetChildNode(childNode17, "LinkSkillName");
		m_ObjectRefer[OBJECT_LINK_SKILL_DETAIL] = UnityUtil.GetChildNode(childNode17, "LinkSkillDetail");
		m_ObjectRefer[OBJECT_LINK_SKILL_ODDS] = UnityUtil.GetChildNode(childNode17, "LinkSkillOdds");
		m_ObjectRefer[OBJECT_LINK_PASSIVE_NAME] = UnityUtil.GetChildNode(childNode18, "LinkSkillName");
		m_ObjectRefer[OBJECT_LINK_PASSIVE_DETAIL] = UnityUtil.GetChildNode(childNode18, "LinkSkillDetail");
		m_ObjectRefer[OBJECT_LINKED_CHARA_NAME] = UnityUtil.GetChildNode(childNode25, "LinkName");
		m_ObjectRefer[OBJECT_LINKED_CHARA_HP] = UnityUtil.GetChildNode(childNode26, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKED_CHARA_ATK] = UnityUtil.GetChildNode(childNode27, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKED_CHARA_COST] = UnityUtil.GetChildNode(childNode28, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKED_CHARA_LINKRATE] = UnityUtil.GetChildNode(childNode29, "LinkBonusValue");
		m_ObjectRefer[OBJECT_LINKED_CHARA_ICON] = UnityUtil.GetChildNode(childNode30, "CharaIcon");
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
		m_ObjectRefer[OBJECT_LINK_TAB_BASE_ACTIVE] = UnityUtil.GetChildNode(base.gameObject, "TabLabelLink");
		m_ObjectRefer[OBJECT_LINK_TAB_ACTIVE] = UnityUtil.GetChildNode(m_WindowCurrentLink, "TabActive");
		m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE] = UnityUtil.GetChildNode(base.gameObject, "TabInActive");
		m_ObjectRefer[OBJECT_CUTIN_PARENT] = UnityUtil.GetChildNode(base.gameObject, "CutinParent");
		// SwitchLink2 lives under the inactive tab object, so this lookup depends on that slot
		// having been filled just above.
		m_ObjectLinker[LINKER_SWITCH_LINK2] = UnityUtil.GetChildNode(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], "SwitchLink2");
		// Reads the background height once; later effects reuse the stored Y rather than reading
		// the node again.
		m_EffectPosY = UnityUtil.GetChildNode(base.gameObject, "CharaBackGround").transform.position.y;
		m_cColorActiveSkill = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);
		m_cColorPassiveSkill = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW2);
		m_cColorPurple = ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE);
		m_cColorPurple2 = ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE2);
		m_cColorLightBlue = ColorUtil.GetColor(APP_COLOR.LABEL_LIGHT_BLUE);
		m_cColorWhite = ColorUtil.GetColor(APP_COLOR.LABEL_WHITE);
		m_cColorGray = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);
		// The tab animation component is taken before the tab is hidden, and the tab starts hidden
		// until SwitchLinkTabAnimation shows it.
		m_LinkTabAnimation = m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE].GetComponent<Animation>();
		UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], false);
		// All cost and line flags start false, so WindowSwitch(0) would hide every cost icon and
		// title line until SetupUnitStatus marks the shown ones.
		for (int i = 0; i < m_SkillCostActive0.Length; i++)
		{
			m_SkillCostActive0[i] = false;
		}
		for (int j = 0; j < m_SkillCostActive1.Length; j++)
		{
			m_SkillCostActive1[j] = false;
		}
		m_LineActive0 = false;
		m_LineActive1 = false;
		// Three window layers (empty, black, status) are managed as switchable layouts; slot 0 is
		// requested at once, so the screen starts with no window layer.
		m_LayoutWindow = base.gameObject.AddComponent<LayoutSwitchManager>();
		m_LayoutWindow.SetLayoutMax(3);
		m_LayoutWindow.SetLayoutSwitch(0, UnityUtil.GetChildNode(base.gameObject, "LayerWindowEmpty"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutWindow.SetLayoutSwitch(1, UnityUtil.GetChildNode(base.gameObject, "LayerWindowBlack"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutWindow.SetLayoutSwitch(2, UnityUtil.GetChildNode(base.gameObject, "LayerWindowStatus"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutWindow.AddSwitchRequest(0, true);
		// A second manager handles the category banners (empty, friend, material) independently of
		// the window layers.
		m_LayoutCategory = base.gameObject.AddComponent<LayoutSwitchManager>();
		m_LayoutCategory.SetLayoutMax(3);
		m_LayoutCategory.SetLayoutSwitch(0, UnityUtil.GetChildNode(base.gameObject, "LayerCateEmpty"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutCategory.SetLayoutSwitch(1, UnityUtil.GetChildNode(base.gameObject, "LayerCateFriend"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutCategory.SetLayoutSwitch(2, UnityUtil.GetChildNode(base.gameObject, "LayerCateMaterial"), false, null, typeof(MainMenuDialogSeqWait));
		m_LayoutCategory.AddSwitchRequest(0, true);
		// Only the level-up and skill-level-up logos are registered, in slots 1 and 2.
		GameObject childNode31 = UnityUtil.GetChildNode(base.gameObject, "LayerLogoLevelUp");
		GameObject childNode32 = UnityUtil.GetChildNode(base.gameObject, "LayerLogoSkillLevelUp");
		m_AnimationShotLogo[1] = childNode31.GetComponent<AnimationClipShot>();
		m_AnimationShotLogo[2] = childNode32.GetComponent<AnimationClipShot>();
		// Places the logo root at the background height with X and Z at 0.
		Vector3 position = new Vector3(0f, m_EffectPosY, 0f);
		GameObject childNode33 = UnityUtil.GetChildNode(base.gameObject, "LayerLogoRoot");
		childNode33.transform.position = position;
		m_ResumePatchUpdateRequest = false;
	}

	/// <summary>
	/// Runs the step machine once per frame, after both layout managers have been started and only
	/// while PageSwitchUpdate reports the page as ready.
	/// </summary>
	public void Update()
	{
		// Each manager is marked started on the first frame it exists; the check keeps later
		// frames from repeating the call.
		if (m_LayoutWindow != null && !m_LayoutWindow.m_LayoutStartOK)
		{
			m_LayoutWindow.SetLayoutStartOK();
		}
		if (m_LayoutCategory != null && !m_LayoutCategory.m_LayoutStartOK)
		{
			m_LayoutCategory.SetLayoutStartOK();
		}
		// Stops here while the page switch is still in progress, so no step runs or counts time
		// during the transition.
		if (!PageSwitchUpdate())
		{
			return;
		}
		// Remembers the step so the frame can tell whether the step method moved on.
		uint num = m_WorkStep;
		switch (m_WorkStep)
		{
		case 0u:
			ExecStep_000_Start();
			break;
		case 1u:
			ExecStep_010_WindowBlackIn();
			break;
		case 2u:
			ExecStep_020_FriendIn();
			break;
		case 3u:
			ExecStep_030_FriendCutin();
			break;
		case 4u:
			ExecStep_040_MaterialIn();
			break;
		case 5u:
			ExecStep_050_MaterialCutin();
			break;
		case 6u:
			ExecStep_060_CutinUnitAnimOut();
			break;
		case 7u:
			ExecStep_070_CutinOut();
			break;
		case 8u:
			ExecStep_080_WindowStatusIn();
			break;
		case 9u:
			ExecStep_090_LevelUp();
			break;
		case 10u:
			ExecStep_090_LevelUpSkill();
			break;
		case 11u:
			ExecStep_999_Max();
			break;
		}
		// On a step change the next frame sees a fresh step: trigger true, count 0, delta 0. For
		// example, when ExecStep_010 advances to 2, the next Update runs ExecStep_020 with
		// m_WorkStepTriger true, so it requests the friend layer once and then starts counting its
		// 0.3 seconds from zero.
		if (m_WorkStep != num)
		{
			m_WorkStepTriger = true;
			m_WorkStepCount = 0u;
			m_WorkStepDelta = 0f;
		}
		else
		{
			m_WorkStepTriger = false;
		}
	}

	/// <summary>
	/// Cleans up when the page is switched away: destroys every cut-in object, the character mesh
	/// and pending asset bundle requests, then returns false.
	/// </summary>
	public override bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)
	{
		base.PageSwitchEventDisableAfter(eNextMainMenuSeq);
		// Fields are set to null after destroying, so a second call finds nothing to destroy.
		if (m_CutinFriend != null)
		{
			Object.Destroy(m_CutinFriend.cutinObj);
			m_CutinFriend = null;
		}
		if (m_CutinParts != null)
		{
			for (int i = 0; i < m_CutinParts.Length; i++)
			{
				Object.Destroy(m_CutinParts[i].cutinObj);
				m_CutinParts[i] = null;
			}
			m_CutinParts = null;
		}
		if (m_AssetAutoSet != null)
		{
			m_AssetAutoSet.DestroyCharaMesh();
		}
		// Clears all outstanding asset bundle requests and refreshes resources after the meshes
		// are gone.
		Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
		UnityUtil.ResourceRefresh();
		return false;
	}

	/// <summary>
	/// Returns true while the cut-in meshes are still loading, which holds the page switch back. It
	/// returns false once every mesh is in the version cache or all requests have left the LOAD_INIT and
	/// LOAD_LOADING states.
	/// </summary>
	public override bool PageSwitchEventEnableBefore()
	{
		base.PageSwitchEventEnableBefore();
		bool flag = false;
		if (m_AssetResourceList == null)
		{
			// Gathers the friend unit id, if present, and each material unit id; an empty list
			// counts as already cached and lets the page open at once.
			TemplateList<uint> templateList = new TemplateList<uint>();
			if (MainMenuParam.m_BlendBuildUpFriend != null && MainMenuParam.m_BlendBuildUpFriend.unit != null)
			{
				templateList.Add(MainMenuParam.m_BlendBuildUpFriend.unit.id);
			}
			if (MainMenuParam.m_BlendBuildUpParts != null)
			{
				for (int i = 0; i < MainMenuParam.m_BlendBuildUpParts.m_BufferSize; i++)
				{
					templateList.Add(MainMenuParam.m_BlendBuildUpParts[i].id);
				}
			}
			// Skips loading entirely when every mesh bundle is already in the version cache.
			bool flag2 = true;
			for (int j = 0; j < templateList.m_BufferSize; j++)
			{
				if (!Singleton<AssetBundleManager>.Instance.ChkVersionCache(AssetBundleUtil.GetCharaMeshAssetBundleName(templateList[j])))
				{
					flag2 = false;
					break;
				}
			}
			if (flag2)
			{
				flag = true;
			}
			// Requests every mesh, even ones already cached, as soon as any one is missing, and
			// shows the asset bundle loading indicator.
			if (!flag)
			{
				m_AssetResourceList = new TemplateList<AssetBundleResource>();
				for (int k = 0; k < templateList.m_BufferSize; k++)
				{
					m_AssetResourceList.Add(AssetBundleUtil.RequestCharaMesh(templateList[k]));
				}
				if (Singleton<LoadingManager>.Instance != null)
				{
					Singleton<LoadingManager>.Instance.RequestLoadingStart(LOADING_TYPE.ASSETBUNDLE);
				}
			}
		}
		// Runs on every later call while requests exist. A null entry, or one in any state other
		// than LOAD_INIT or LOAD_LOADING, counts as finished.
		if (!flag && m_AssetResourceList != null)
		{
			bool flag3 = false;
			for (int l = 0; l < m_AssetResourceList.m_BufferSize; l++)
			{
				if (m_AssetResourceList[l] != null && (m_AssetResourceList[l].m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT || m_AssetResourceList[l].m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING))
				{
					flag3 = true;
					break;
				}
			}
			if (!flag3)
			{
				flag = true;
			}
		}
		// Releases each request and hides the loading indicator; false tells the caller this step
		// is finished.
		if (flag)
		{
			if (m_AssetResourceList != null)
			{
				for (int m = 0; m < m_AssetResourceList.m_BufferSize; m++)
				{
					if (m_AssetResourceList[m] != null)
					{
						Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest(m_AssetResourceList[m]);
						m_AssetResourceList[m] = null;
					}
				}
				m_AssetResourceList = null;
			}
			if (Singleton<LoadingManager>.Instance != null)
			{
				Singleton<LoadingManager>.Instance.RequestLoadingFinish(LOADING_TYPE.ASSETBUNDLE);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Resets the step machine on every page switch; when the page becomes active it also captures
	/// the before and after units, draws the before state and builds the cut-ins.
	/// </summary>
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		// Drops any mesh left from an earlier visit before a new one is set.
		if (m_AssetAutoSet != null)
		{
			m_AssetAutoSet.DestroyCharaMesh();
		}
		// Restarts at step 0 with a fresh first frame, for both activation and deactivation.
		m_WorkStep = 0u;
		m_WorkStepDelta = 0f;
		m_WorkStepTriger = true;
		if (!bActive)
		{
			return;
		}
		// Clears the shared caption, caption cut-in and bottom message while this screen is shown.
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_NONE, null);
		MainMenuFixPlayerParam.CaptionUnitCutinRequest(MainMenuFixPlayerParam.CAPTION_CUTIN_TYPE.CUTIN_NONE, 0u);
		MainMenuFixPlayerParam.UnderMsgRequest(string.Empty);
		// Starts with the link tab unselected and set to the link view, and shows the matching tab
		// titles.
		m_LinkTabActive = false;
		m_LinkTabDefaultNow = 1;
		SwitchLinkTabTitle();
		UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE], false);
		// Stores the pre-build-up unit's unique id in MainMenuParam as the base unit.
		MainMenuParam.m_BlendBuildUpBaseUnitId = MainMenuParam.m_BlendBuildUpUnitPrev.unique_id;
		// Works on copies so the level-up animation can change exp, level and limitbreak_lv
		// without touching MainMenuParam.
		m_UnitBefore = new ServerDataDefine.PacketStructUnit();
		m_UnitBefore.Copy(MainMenuParam.m_BlendBuildUpUnitPrev);
		m_UnitAfter = new ServerDataDefine.PacketStructUnit();
		m_UnitAfter.Copy(MainMenuParam.m_BlendBuildUpUnitAfter);
		m_UnitMasterData = MasterDataUtil.GetCharaParamFromID(m_UnitAfter.id);
		// Gives the before copy the final plus values, so only level, experience and limit-break
		// level animate.
		m_UnitBefore.add_hp = m_UnitAfter.add_hp;
		m_UnitBefore.add_pow = m_UnitAfter.add_pow;
		// Caps the after limit-break level at the skill's level_max; with level_max 5 and a server
		// value of 7 the target becomes 5, which keeps the limit-break step from counting past the
		// maximum.
		MasterDataSkillLimitBreak limitBreakSkillParamFromID = MasterDataUtil.GetLimitBreakSkillParamFromID(m_UnitMasterData.skill_limitbreak);
		if (limitBreakSkillParamFromID != null && limitBreakSkillParamFromID.level_max <= m_UnitAfter.limitbreak_lv)
		{
			m_UnitAfter.limitbreak_lv = (uint)limitBreakSkillParamFromID.level_max;
		}
		// The first drawing shows the unit as it was before the build-up.
		SetupUnitStatus(m_UnitBefore);
		// The mesh component is added only once and keeps its scale-up and position settings.
		if (m_AssetAutoSet == null)
		{
			m_AssetAutoSet = m_ObjectRefer[OBJECT_CHARA_MESH].AddComponent<AssetAutoSetCharaMesh>();
			m_AssetAutoSet.m_AssetBundleMeshScaleUp = true;
			m_AssetAutoSet.m_AssetBundleMeshPosition = true;
		}
		m_AssetAutoSet.SetCharaID(m_UnitMasterData.fix_id, true);
		// Builds the friend cut-in under CutinParent; the last argument is 0 here and 1 for
		// material cut-ins.
		m_CutinFriend = new MainMenuCutin();
		m_CutinFriend.Setup(m_ObjectRefer[OBJECT_CUTIN_PARENT], MainMenuParam.m_BlendBuildUpFriend.unit.id, 0);
		// Material cut-ins follow the order of MainMenuParam.m_BlendBuildUpParts, which is the
		// order they play in.
		if (MainMenuParam.m_BlendBuildUpParts != null && MainMenuParam.m_BlendBuildUpParts.m_BufferSize > 0)
		{
			m_CutinParts = new MainMenuCutin[MainMenuParam.m_BlendBuildUpParts.m_BufferSize];
			for (int i = 0; i < MainMenuParam.m_BlendBuildUpParts.m_BufferSize; i++)
			{
				m_CutinParts[i] = new MainMenuCutin();
				m_CutinParts[i].Setup(m_ObjectRefer[OBJECT_CUTIN_PARENT], MainMenuParam.m_BlendBuildUpParts[i].id, 1);
			}
		}
		// The status panel is selected now, but every layout is disabled until the steps request
		// them.
		WindowSwitch(1);
		UnityUtil.SetUIAtlasSprite(m_ObjectLinker[LINKER_BACK], "page_title_base");
		m_LayoutCategory.SetLayoutAllDisable();
		m_LayoutWindow.SetLayoutAllDisable();
		// Hides each registered logo so none shows before its level-up plays.
		for (int j = 0; j < m_AnimationShotLogo.Length; j++)
		{
			if (!(m_AnimationShotLogo[j] == null))
			{
				UnityUtil.SetObjectEnabled(m_AnimationShotLogo[j].gameObject, false);
			}
		}
	}

	/// <summary>
	/// Fills every status, skill and link label from the given unit and its master data, and sets
	/// the cost and line flags and m_LinkUnit that WindowSwitch reads.
	/// </summary>
	private void SetupUnitStatus(ServerDataDefine.PacketStructUnit cTargetUnit)
	{
		// A null unit logs an error and asks the menu to switch to SEQ_PARTY_BUILDUP2 instead of
		// drawing.
		if (cTargetUnit == null)
		{
			Debug.LogError("BuildUp Unit Error!!");
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2, false, false);
			return;
		}
		uint id = cTargetUnit.id;
		uint level = cTargetUnit.level;
		uint exp = cTargetUnit.exp;
		MasterDataParamChara charaParamFromID = MasterDataUtil.GetCharaParamFromID(id);
		// With no master data for the id, the method logs and returns before writing any label.
		if (charaParamFromID == null)
		{
			Debug.LogError("SelectUnit MasterData Is None! - " + id);
			return;
		}
		CharaOnce charaOnce = new CharaOnce();
		// Link data is passed to CharaOnce only when link_info is 1; otherwise it gets 0 and 0, so
		// the computed stats carry no link.
		if (cTargetUnit.link_info == 1)
		{
			charaOnce.CharaSetupFromID(cTargetUnit.id, (int)cTargetUnit.level, (int)cTargetUnit.limitbreak_lv, (int)cTargetUnit.add_pow, (int)cTargetUnit.add_hp, cTargetUnit.link_unique_id, cTargetUnit.link_point);
		}
		else
		{
			charaOnce.CharaSetupFromID(cTargetUnit.id, (int)cTargetUnit.level, (int)cTargetUnit.limitbreak_lv, (int)cTargetUnit.add_pow, (int)cTargetUnit.add_hp, 0L, 0u);
		}
		// Plus values are shown as an extra suffix only when above 0, through the
		// CHARA_DETAIL_FORMAT_PLUS format.
		string text = string.Empty + charaOnce.m_CharaHP;
		string text2 = string.Empty + charaOnce.m_CharaPow;
		string format = GameTextUtil.GetText("CHARA_DETAIL_FORMAT_PLUS");
		string text3 = string.Empty;
		string text4 = string.Empty;
		if (charaOnce.m_CharaPlusPow > 0)
		{
			text4 = string.Format(format, charaOnce.m_CharaPlusPow);
		}
		if (charaOnce.m_CharaPlusHP > 0)
		{
			text3 = string.Format(format, charaOnce.m_CharaPlusHP);
		}
		// Shown cost is the unit's party cost plus the link unit's cost when CharaOnce reports a
		// link partner.
		int num = charaParamFromID.party_cost;
		if (charaOnce.m_LinkParam.m_CharaID != 0)
		{
			num += CharaLinkUtil.GetLinkUnitCost(charaOnce.m_LinkParam.m_CharaID);
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_LEVEL], string.Empty + level + " / " + charaParamFromID.level_max);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_NAME], charaParamFromID.name);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_ID], charaParamFromID.draw_id);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_HP], string.Format(GameTextUtil.GetText("UNIT_STATUS_FORMAT"), text, text3));
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_ATK], string.Format(GameTextUtil.GetText("UNIT_STATUS_FORMAT"), text2, text4));
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_COST], num);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_PROFILE], charaParamFromID.detail);
		// Rarity 0 to 6 picks keys RR_01 to RR_07; any other value keeps RR_01.
		string text5 = "RR_01";
		switch (charaParamFromID.rare)
		{
		case 0:
			text5 = "RR_01";
			break;
		case 1:
			text5 = "RR_02";
			break;
		case 2:
			text5 = "RR_03";
			break;
		case 3:
			text5 = "RR_04";
			break;
		case 4:
			text5 = "RR_05";
			break;
		case 5:
			text5 = "RR_06";
			break;
		case 6:
			text5 = "RR_07";
			break;
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_RARE], Singleton<GameTextManager>.Instance.GetText(text5));
		// Element values 1 to 7 each pick a text key; any other value keeps ELEM_NAUGHT.
		string text6 = "ELEM_NAUGHT";
		switch (charaParamFromID.element)
		{
		case 2:
			text6 = "ELEM_FIRE";
			break;
		case 3:
			text6 = "ELEM_WATER";
			break;
		case 6:
			text6 = "ELEM_WIND";
			break;
		case 5:
			text6 = "ELEM_DARK";
			break;
		case 4:
			text6 = "ELEM_LIGHT";
			break;
		case 1:
			text6 = "ELEM_NAUGHT";
			break;
		case 7:
			text6 = "ELEM_HEAL";
			break;
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_TYPE], Singleton<GameTextManager>.Instance.GetText(text6));
		// At the level cap the next-level label shows the max word and the gauge is full.
		if (level >= charaParamFromID.level_max)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], GameTextUtil.GetText("UNIT_DETAIL_LV_MAX_WORD"));
			UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], 1f);
		}
		else
		{
			// Thresholds come from GetStatusValue with index 3 at this level and the next. With
			// thresholds 100 and 250 and exp 180, 70 remain and the gauge is (150 - 70) / 150,
			// about 0.53. Both values are clamped: remaining to at least 0, gauge to 0 through 1.
			int statusValue = CharaUtil.GetStatusValue(charaParamFromID, (int)level, 3);
			int statusValue2 = CharaUtil.GetStatusValue(charaParamFromID, (int)level + 1, 3);
			int num2 = (int)(statusValue2 - exp);
			int num3 = statusValue2 - statusValue;
			float num4 = (float)(num3 - num2) / (float)num3;
			if (num2 <= 0)
			{
				num2 = 0;
			}
			if (num4 <= 0f)
			{
				num4 = 0f;
			}
			if (num4 >= 1f)
			{
				num4 = 1f;
			}
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], num2);
			UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], num4);
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_RACE], GameTextUtil.GetKindToText(charaParamFromID.kind, charaParamFromID.sub_kind));
		// Missing leader or limit-break skills show "-", and the limit-break level and turn show a
		// blank.
		MasterDataSkillLeader leaderSkillParamFromID = MasterDataUtil.GetLeaderSkillParamFromID(charaParamFromID.skill_leader);
		if (leaderSkillParamFromID != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LEADER_NAME], leaderSkillParamFromID.name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LEADER_DETAIL], leaderSkillParamFromID.detail);
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LEADER_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LEADER_DETAIL], "-");
		}
		MasterDataSkillLimitBreak limitBreakSkillParamFromID = MasterDataUtil.GetLimitBreakSkillParamFromID(charaParamFromID.skill_limitbreak);
		if (limitBreakSkillParamFromID != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_NAME], limitBreakSkillParamFromID.name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_DETAIL], limitBreakSkillParamFromID.detail);
			// Turn shown is use_turn minus the current limit-break level, for example 10 - 3 = 7.
			// The level line shows level + 1, or the max word once level_max is reached.
			string s = string.Format(GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_TURN"), limitBreakSkillParamFromID.use_turn - (int)cTargetUnit.limitbreak_lv);
			string text7 = string.Empty;
			text7 = ((limitBreakSkillParamFromID.level_max <= cTargetUnit.limitbreak_lv) ? GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_LV_MAX") : string.Format(GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_LV"), cTargetUnit.limitbreak_lv + 1));
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_LV], text7);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_TURN], s);
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_DETAIL], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_LV], " ");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_LIMITB_TURN], " ");
		}
		// Both general skill slots are blanked and their flags cleared before refilling, so a
		// redraw never keeps an earlier skill.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_TYPE], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_NAME], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_0_DETAIL], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_TYPE], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_NAME], " ");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_SKILL_WIDEUSE_1_DETAIL], " ");
		for (int i = 0; i < m_SkillCostActive0.Length; i++)
		{
			m_SkillCostActive0[i] = false;
		}
		for (int j = 0; j < m_SkillCostActive1.Length; j++)
		{
			m_SkillCostActive1[j] = false;
		}
		m_LineActive0 = false;
		m_LineActive1 = false;
		// num6 is the next free slot. The loop reads active skill 0, active skill 1 and then the
		// passive skill, and gives the first two that exist slots 0 and 1.
		int num6 = 0;
		for (int k = 0; k < 3; k++)
		{
			MasterDataSkillActive masterDataSkillActive = null;
			MasterDataSkillPassive masterDataSkillPassive = null;
			if (k == 0)
			{
				masterDataSkillActive = MasterDataUtil.GetActiveSkillParamFromID(charaParamFromID.skill_active0);
			}
			else if (k == 1)
			{
				masterDataSkillActive = MasterDataUtil.GetActiveSkillParamFromID(charaParamFromID.skill_active1);
			}
			else if (k == 2)
			{
				masterDataSkillPassive = MasterDataUtil.GetPassiveSkillParamFromID(charaParamFromID.skill_passive);
			}
			// A missing skill is skipped without using a slot, so a unit with only a passive skill
			// shows it in slot 0.
			if (masterDataSkillActive == null && masterDataSkillPassive == null)
			{
				continue;
			}
			int objectTypeResourceIdx = OBJECT_SKILL_WIDEUSE_0_TYPE;
			int objectTypeResourceIdx2 = OBJECT_SKILL_WIDEUSE_0_NAME;
			int objectTypeResourceIdx3 = OBJECT_SKILL_WIDEUSE_0_DETAIL;
			int objectTypeResourceIdx4 = OBJECT_SKILL_WIDEUSE_0_COST1;
			int objectTypeResourceIdx5 = OBJECT_SKILL_WIDEUSE_0_COST2;
			int objectTypeResourceIdx6 = OBJECT_SKILL_WIDEUSE_0_COST3;
			int objectTypeResourceIdx7 = OBJECT_SKILL_WIDEUSE_0_COST4;
			int objectTypeResourceIdx8 = OBJECT_SKILL_WIDEUSE_0_COST5;
			int objectTypeResourceIdx9 = OBJECT_SKILL_WIDEUSE_0_LINE;
			switch (num6)
			{
			case 0:
				break;
			case 1:
				objectTypeResourceIdx = OBJECT_SKILL_WIDEUSE_1_TYPE;
				objectTypeResourceIdx2 = OBJECT_SKILL_WIDEUSE_1_NAME;
				objectTypeResourceIdx3 = OBJECT_SKILL_WIDEUSE_1_DETAIL;
				objectTypeResourceIdx4 = OBJECT_SKILL_WIDEUSE_1_COST1;
				objectTypeResourceIdx5 = OBJECT_SKILL_WIDEUSE_1_COST2;
				objectTypeResourceIdx6 = OBJECT_SKILL_WIDEUSE_1_COST3;
				objectTypeResourceIdx7 = OBJECT_SKILL_WIDEUSE_1_COST4;
				objectTypeResourceIdx8 = OBJECT_SKILL_WIDEUSE_1_COST5;
				objectTypeResourceIdx9 = OBJECT_SKILL_WIDEUSE_1_LINE;
				break;
			// A third present skill has no slot left; it is logged and skipped.
			default:
				Debug.LogError("Skill Assign Error! ( Passive + Active ) > 2 ... " + num6);
				continue;
			}
			if (masterDataSkillActive != null)
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[objectTypeResourceIdx2], masterDataSkillActive.name);
				UnityUtil.SetUILabelValue(m_ObjectRefer[objectTypeResourceIdx3], masterDataSkillActive.detail);
				UnityUtil.SetUILabelValue(m_ObjectRefer[objectTypeResourceIdx], GameTextUtil.GetText("WORD_SKILL_NORMAL"));
				UnityUtil.SetUILabelColor(m_ObjectRefer[objectTypeResourceIdx2], m_cColorActiveSkill);
				UnityUtil.SetUILabelColor(m_ObjectRefer[objectTypeResourceIdx], m_cColorActiveSkill);
				UnityUtil.SetUISpriteColor(m_ObjectRefer[objectTypeResourceIdx9], m_cColorActiveSkill);
				if (num6 == 0)
				{
					m_LineActive0 = true;
				}
				if (num6 == 1)
				{
					m_LineActive1 = true;
				}
				// Each of the five cost values picks a sprite. Values 1 to 7 map to a named
				// sprite, while 0 or any unlisted value leaves the name empty and hides that icon
				// with its flag left false.
				int[] array = new int[5]
				{
					masterDataSkillActive.cost1,
					masterDataSkillActive.cost2,
					masterDataSkillActive.cost3,
					masterDataSkillActive.cost4,
					masterDataSkillActive.cost5
				};
				GameObject[] array2 = new GameObject[5]
				{
					m_ObjectRefer[objectTypeResourceIdx4],
					m_ObjectRefer[objectTypeResourceIdx5],
					m_ObjectRefer[objectTypeResourceIdx6],
					m_ObjectRefer[objectTypeResourceIdx7],
					m_ObjectRefer[objectTypeResourceIdx8]
				};
				for (int l = 0; l < array.Length; l++)
				{
					if (array2[l] == null)
					{
						continue;
					}
					string empty = string.Empty;
					switch (array[l])
					{
					case 1:
						empty = "s_mu";
						break;
					case 2:
						empty = "s_hi";
						break;
					case 3:
						empty = "s_mizu";
						break;
					case 6:
						empty = "s_kaze";
						break;
					case 4:
						empty = "s_hikari";
						break;
					case 5:
						empty = "s_yami";
						break;
					case 7:
						empty = "s_kaifuku";
						break;
					case 0:
						empty = string.Empty;
						break;
					}
					if (empty.Length > 0)
					{
						UnityUtil.SetUIAtlasSprite(array2[l], empty);
						UnityUtil.SetObjectEnabled(array2[l], true);
						if (num6 == 0)
						{
							m_SkillCostActive0[l] = true;
						}
						if (num6 == 1)
						{
							m_SkillCostActive1[l] = true;
						}
					}
					else
					{
						UnityUtil.SetObjectEnabled(array2[l], false);
					}
				}
				num6++;
			}
			else if (masterDataSkillPassive != null)
			{
				// A passive skill shows no cost icons, so all five icons of its slot are hidden.
				UnityUtil.SetUILabelValue(m_ObjectRefer[objectTypeResourceIdx2], masterDataSkillPassive.name);
				UnityUtil.SetUILabelValue(m_ObjectRefer[objectTypeResourceIdx3], masterDataSkillPassive.detail);
				UnityUtil.SetUILabelValue(m_ObjectRefer[objectTypeResourceIdx], GameTextUtil.GetText("WORD_SKILL_PASSIVE"));
				UnityUtil.SetUILabelColor(m_ObjectRefer[objectTypeResourceIdx2], m_cColorPassiveSkill);
				UnityUtil.SetUILabelColor(m_ObjectRefer[objectTypeResourceIdx], m_cColorPassiveSkill);
				UnityUtil.SetUISpriteColor(m_ObjectRefer[objectTypeResourceIdx9], m_cColorPassiveSkill);
				if (num6 == 0)
				{
					m_LineActive0 = true;
				}
				if (num6 == 1)
				{
					m_LineActive1 = true;
				}
				num6++;
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx4], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx5], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx6], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx7], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx8], false);
			}
			else
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[objectTypeResourceIdx2], " ");
				UnityUtil.SetUILabelValue(m_ObjectRefer[objectTypeResourceIdx3], " ");
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx9], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx4], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx5], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx6], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx7], false);
				UnityUtil.SetObjectEnabled(m_ObjectRefer[objectTypeResourceIdx8], false);
			}
		}
		// Picks the link panel: 2 when the stored link unit has link_info 1, 1 when only CharaOnce
		// reports a link partner, and 0 when neither gives a character with master data.
		m_LinkUnit = 0;
		uint num7 = 0u;
		ServerDataDefine.PacketStructUnit linkUnit = CharaLinkUtil.GetLinkUnit(cTargetUnit.link_unique_id);
		if (linkUnit != null && linkUnit.link_info == 1)
		{
			num7 = linkUnit.id;
		}
		else
		{
			num7 = charaOnce.m_LinkParam.m_CharaID;
		}
		MasterDataParamChara charaParamFromID2 = MasterDataUtil.GetCharaParamFromID(num7);
		if (num7 > 0 && charaParamFromID2 != null)
		{
			// Linked panel: HP and attack add the link bonus for this unit's element at its level
			// to the bonus from its plus values. The rate label shows link_point times 0.01 with
			// one decimal, so 8550 shows 85.5.
			if (linkUnit.link_info == 1)
			{
				m_LinkUnit = 2;
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKED_CHARA_NAME], charaParamFromID2.name);
				UIAtlas charaIconAtlas = ResidentResourceUtil.GetCharaIconAtlas(charaParamFromID2.fix_id, false);
				string charaIconSpriteName = ResidentResourceUtil.GetCharaIconSpriteName(charaParamFromID2.fix_id);
				UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_LINKED_CHARA_ICON], charaIconAtlas, charaIconSpriteName);
				string text8 = string.Empty;
				int num8 = charaOnce.m_CharaPlusHP;
				if (num8 > 0)
				{
					text8 = string.Format(format, num8);
				}
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKED_CHARA_HP], string.Format(GameTextUtil.GetText("LINK_UNIT_STATUS_FORMAT"), CharaLinkUtil.GetLinkUnitBonusElement(charaParamFromID, (int)level, 2) + CharaLinkUtil.GetLinkUnitBonusPlus(charaOnce.m_CharaPlusHP, 2), text8));
				string text9 = string.Empty;
				int num9 = charaOnce.m_CharaPlusPow;
				if (num9 > 0)
				{
					text9 = string.Format(format, num9);
				}
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKED_CHARA_ATK], string.Format(GameTextUtil.GetText("LINK_UNIT_STATUS_FORMAT"), CharaLinkUtil.GetLinkUnitBonusElement(charaParamFromID, (int)level, 0) + CharaLinkUtil.GetLinkUnitBonusPlus(charaOnce.m_CharaPlusPow, 0), text9));
				ServerDataDefine.PacketStructUnit linkUnit2 = CharaLinkUtil.GetLinkUnit(cTargetUnit.link_unique_id);
				float num10 = (float)linkUnit2.link_point * 0.01f;
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKED_CHARA_LINKRATE], string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), num10.ToString("F1")));
				// Rates of 10000 and above, that is 100.0 or more, are drawn light blue, and lower
				// ones white.
				if (cTargetUnit.link_point >= 10000)
				{
					UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKED_CHARA_LINKRATE], m_cColorLightBlue);
				}
				else
				{
					UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKED_CHARA_LINKRATE], m_cColorWhite);
				}
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKED_CHARA_COST], charaParamFromID.party_cost);
			}
			else
			{
				// LinkInfo panel, filled from the partner character's master data and from
				// CharaOnce's link level, plus values and link point.
				m_LinkUnit = 1;
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_NAME], charaParamFromID2.name);
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_LEVEL], charaOnce.m_LinkParam.m_CharaLv);
				string format2 = GameTextUtil.GetText("LINK_UNIT_STATUS_FORMAT");
				string text10 = string.Empty;
				int num11 = charaOnce.m_LinkParam.m_CharaPlusHP;
				if (num11 > 0)
				{
					text10 = string.Format(format, num11);
				}
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_HP], string.Format(format2, CharaLinkUtil.GetLinkUnitBonusElement(charaParamFromID2, charaOnce.m_LinkParam.m_CharaLv, 2) + CharaLinkUtil.GetLinkUnitBonusPlus(charaOnce.m_LinkParam.m_CharaPlusHP, 2), text10));
				string text11 = string.Empty;
				int num12 = charaOnce.m_LinkParam.m_CharaPlusPow;
				if (num12 > 0)
				{
					text11 = string.Format(format, num12);
				}
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_ATK], string.Format(format2, CharaLinkUtil.GetLinkUnitBonusElement(charaParamFromID2, charaOnce.m_LinkParam.m_CharaLv, 0) + CharaLinkUtil.GetLinkUnitBonusPlus(charaOnce.m_LinkParam.m_CharaPlusPow, 0), text11));
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_COST], charaParamFromID2.party_cost);
				float num13 = charaOnce.m_LinkParam.m_CharaLinkPoint * 0.01f;
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_LINKRATE], string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), num13.ToString("F1")));
				if (charaOnce.m_LinkParam.m_CharaLinkPoint >= 10000)
				{
					UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINK_CHARA_LINKRATE], m_cColorLightBlue);
				}
				else
				{
					UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINK_CHARA_LINKRATE], m_cColorWhite);
				}
				UIAtlas charaIconAtlas2 = ResidentResourceUtil.GetCharaIconAtlas(charaParamFromID2.fix_id, false);
				string charaIconSpriteName2 = ResidentResourceUtil.GetCharaIconSpriteName(charaParamFromID2.fix_id);
				UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_LINK_CHARA_ICON], charaIconAtlas2, charaIconSpriteName2);
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_RACEBONUS_NAME], GameTextUtil.GetKindToText(charaParamFromID2.kind, charaParamFromID2.sub_kind));
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_RACEBONUS_DETAIL], CharaLinkUtil.GetLinkBonusRaceText(charaParamFromID2));
				MasterDataSkillActive activeSkillParamFromID = MasterDataUtil.GetActiveSkillParamFromID(charaParamFromID2.link_skill_active);
				if (activeSkillParamFromID != null)
				{
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_NAME], activeSkillParamFromID.skill_link_name);
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_DETAIL], activeSkillParamFromID.skill_link_detail);
					// Skill odds from GetLinkSkillOdds are scaled by 0.01 and shown with one
					// decimal.
					float num14 = (float)CharaLinkUtil.GetLinkSkillOdds(activeSkillParamFromID, charaOnce.m_LinkParam.m_CharaLinkPoint) * 0.01f;
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_ODDS], string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_ODDS_RATE"), num14.ToString("F1")));
				}
				else
				{
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_NAME], "-");
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_DETAIL], "-");
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_ODDS], string.Empty);
				}
				MasterDataSkillPassive passiveSkillParamFromID = MasterDataUtil.GetPassiveSkillParamFromID(charaParamFromID2.link_skill_passive);
				if (passiveSkillParamFromID != null)
				{
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_NAME], passiveSkillParamFromID.name);
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_DETAIL], passiveSkillParamFromID.detail);
				}
				else
				{
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_NAME], "-");
					UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_DETAIL], "-");
				}
			}
		}
		else
		{
			// With no link, every link label shows "-" or empty and the icon sprite is cleared.
			m_LinkUnit = 0;
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_LEVEL], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_HP], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_ATK], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_COST], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_CHARA_LINKRATE], string.Empty);
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINK_CHARA_LINKRATE], m_cColorWhite);
			UISprite component = m_ObjectRefer[OBJECT_LINK_CHARA_ICON].GetComponent<UISprite>();
			component.spriteName = string.Empty;
			component.atlas = null;
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_RACEBONUS_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_RACEBONUS_DETAIL], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_DETAIL], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_SKILL_ODDS], string.Empty);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINK_PASSIVE_DETAIL], "-");
		}
		// The link-effect panel is filled on every redraw, after the link panels.
		SetLinkEffectInfo(charaParamFromID, charaOnce, cTargetUnit);
	}

	/// <summary>
	/// Shows one of the skill, status or link panels. In the link panel it also picks the sub-panel
	/// from m_LinkTabDefaultNow, m_LinkEffectEnable and m_LinkUnit.
	/// </summary>
	private void WindowSwitch(int nWindowType)
	{
		// The requested type is stored even when it is invalid and only logged.
		m_WindowNow = nWindowType;
		switch (nWindowType)
		{
		case -1:
			break;
		case 0:
			UnityUtil.SetObjectEnabled(m_WindowCurrentSkill, true);
			UnityUtil.SetObjectEnabled(m_WindowCurrentStatus, false);
			UnityUtil.SetObjectEnabled(m_WindowCurrentLink, false);
			break;
		case 1:
			UnityUtil.SetObjectEnabled(m_WindowCurrentSkill, false);
			UnityUtil.SetObjectEnabled(m_WindowCurrentStatus, true);
			UnityUtil.SetObjectEnabled(m_WindowCurrentLink, false);
			break;
		case 2:
			UnityUtil.SetObjectEnabled(m_WindowCurrentSkill, false);
			UnityUtil.SetObjectEnabled(m_WindowCurrentStatus, false);
			UnityUtil.SetObjectEnabled(m_WindowCurrentLink, true);
			// The effect view hides all three link sub-panels and shows either the effect panel or
			// its empty version.
			if (m_LinkTabDefaultNow == 2)
			{
				UnityUtil.SetObjectEnabled(m_WindowLinkNothing, false);
				UnityUtil.SetObjectEnabled(m_WindowLinkLinked, false);
				UnityUtil.SetObjectEnabled(m_WindowLinkInfo, false);
				if (m_LinkEffectEnable)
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
				if (m_LinkUnit == 1)
				{
					UnityUtil.SetObjectEnabled(m_WindowLinkNothing, false);
					UnityUtil.SetObjectEnabled(m_WindowLinkLinked, false);
					UnityUtil.SetObjectEnabled(m_WindowLinkInfo, true);
				}
				else if (m_LinkUnit == 2)
				{
					UnityUtil.SetObjectEnabled(m_WindowLinkNothing, false);
					UnityUtil.SetObjectEnabled(m_WindowLinkLinked, true);
					UnityUtil.SetObjectEnabled(m_WindowLinkInfo, false);
				}
				else
				{
					UnityUtil.SetObjectEnabled(m_WindowLinkNothing, true);
					UnityUtil.SetObjectEnabled(m_WindowLinkLinked, false);
					UnityUtil.SetObjectEnabled(m_WindowLinkInfo, false);
				}
			}
			break;
		default:
			Debug.LogError("WindowSwitch Type Error!");
			break;
		}
		// Each time the skill panel opens, it hides every cost icon and title line that
		// SetupUnitStatus left flagged false.
		if (m_WindowNow == 0)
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
	/// A tap while the link tab is already selected swaps the view between 1 and 2. A tap from
	/// another tab only selects it, so the first tap shows the current view and the second tap
	/// toggles it.
	/// </summary>
	private void SwitchLinkTab(bool bLinkTabActive)
	{
		if (bLinkTabActive && m_LinkTabActive)
		{
			if (m_LinkTabDefaultNow == 1)
			{
				m_LinkTabDefaultNow = 2;
			}
			else
			{
				m_LinkTabDefaultNow = 1;
			}
		}
		m_LinkTabActive = bLinkTabActive;
		SwitchLinkTabTitle();
	}

	/// <summary>
	/// The base label and the active tab label show the current view's title, and the inactive tab
	/// label shows the other view's title as the next choice.
	/// </summary>
	private void SwitchLinkTabTitle()
	{
		if (m_LinkTabDefaultNow == 2)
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
	/// Slides the link tab in or out according to m_LinkTabActive; the tab object is enabled first
	/// so the in animation can play.
	/// </summary>
	private void SwitchLinkTabAnimation()
	{
		if (m_LinkTabActive)
		{
			if (!UnityUtil.ChkObjectEnabled(m_ObjectRefer[OBJECT_LINK_TAB_INACTIVE]))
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
	/// Fills the link-effect panel from this unit's own data; linked units get normal colours and
	/// unlinked units the gray scheme.
	/// </summary>
	private void SetLinkEffectInfo(MasterDataParamChara cCharaMasterData, CharaOnce cCharaOnce, ServerDataDefine.PacketStructUnit cTargetUnit)
	{
		// Any link_enable other than 2 turns the effect view off and returns, leaving the panel
		// labels unchanged; WindowSwitch then shows NotLinkEffect.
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
		int charaLevel = cCharaOnce.m_CharaLevel;
		int charaPlusHP = cCharaOnce.m_CharaPlusHP;
		int charaPlusPow = cCharaOnce.m_CharaPlusPow;
		int party_cost = cCharaMasterData.party_cost;
		uint fix_id = cCharaMasterData.fix_id;
		string text = string.Empty;
		// Unlinked units use the gray status format, so the same bonus numbers appear greyed out.
		text = ((cTargetUnit.link_info != 2) ? GameTextUtil.GetText("LINK_UNIT_STATUS_GRAY_FORMAT") : GameTextUtil.GetText("LINK_UNIT_STATUS_FORMAT"));
		string format = GameTextUtil.GetText("CHARA_DETAIL_FORMAT_PLUS");
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_LEVEL], string.Empty + charaLevel);
		string text2 = string.Empty;
		if (charaPlusHP > 0)
		{
			text2 = string.Format(format, charaPlusHP);
		}
		// HP and attack bonuses use this unit's fix_id and level, element index 2 for HP and 0 for
		// attack, plus the plus-value bonus.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_HP], string.Format(text, CharaLinkUtil.GetLinkUnitBonusElement(fix_id, charaLevel, 2) + CharaLinkUtil.GetLinkUnitBonusPlus(charaPlusHP, 2), text2));
		string text3 = string.Empty;
		if (charaPlusPow > 0)
		{
			text3 = string.Format(format, charaPlusPow);
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_ATK], string.Format(text, CharaLinkUtil.GetLinkUnitBonusElement(fix_id, charaLevel, 0) + CharaLinkUtil.GetLinkUnitBonusPlus(charaPlusPow, 0), text3));
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_COST], party_cost.ToString());
		// Link point stays 0 unless link_info is 2, so an unlinked unit's skill odds are computed
		// for a link point of 0.
		uint num = 0u;
		if (cTargetUnit.link_info == 2)
		{
			ServerDataDefine.PacketStructUnit linkUnit = CharaLinkUtil.GetLinkUnit(cTargetUnit.link_unique_id);
			num = linkUnit.link_point;
			float num2 = (float)linkUnit.link_point * 0.01f;
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_LINKRATE], string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), num2.ToString("F1")));
			if (num >= 10000)
			{
				UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_CHARA_LINKRATE], m_cColorLightBlue);
			}
			else
			{
				UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_CHARA_LINKRATE], m_cColorWhite);
			}
		}
		else
		{
			// Unlinked units show the INFO_EMPTY text for the rate, in white.
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_CHARA_LINKRATE], GameTextUtil.GetText("INFO_EMPTY"));
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_CHARA_LINKRATE], m_cColorWhite);
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_NAME], GameTextUtil.GetKindToText(cCharaOnce.kind, cCharaOnce.kind_sub));
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_DETAIL], CharaLinkUtil.GetLinkBonusRaceText(cCharaMasterData));
		MasterDataSkillActive activeSkillParamFromID = MasterDataUtil.GetActiveSkillParamFromID(cCharaMasterData.link_skill_active);
		if (activeSkillParamFromID != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_NAME], activeSkillParamFromID.skill_link_name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_DETAIL], activeSkillParamFromID.skill_link_detail);
			float num3 = (float)CharaLinkUtil.GetLinkSkillOdds(activeSkillParamFromID, (int)num) * 0.01f;
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_ODDS], string.Format(GameTextUtil.GetText("UNIT_DETAIL_LINK_ODDS_RATE"), num3.ToString("F1")));
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_DETAIL], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_SKILL_ODDS], string.Empty);
		}
		MasterDataSkillPassive passiveSkillParamFromID = MasterDataUtil.GetPassiveSkillParamFromID(cCharaMasterData.link_skill_passive);
		if (passiveSkillParamFromID != null)
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_NAME], passiveSkillParamFromID.name);
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_DETAIL], passiveSkillParamFromID.detail);
		}
		else
		{
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_NAME], "-");
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_DETAIL], "-");
		}
		// Linked units get coloured titles and lines per group, while the divider lines use the
		// white sprite.
		if (cTargetUnit.link_info == 2)
		{
			string spriteName = "mm_line_white";
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_NAME], m_cColorWhite);
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_SKILL_NAME], m_cColorWhite);
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_SKILL_ODDS], m_cColorWhite);
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_NAME], m_cColorWhite);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusEf, "LinklType"), m_cColorPurple2);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkBonusEf, "LineTitle"), "mm_line_purple_leaderskill");
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkBonusEf, "LineLinkBonus"), spriteName);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusLevelEf, "LinkBonusTitle"), m_cColorPurple);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusHPEf, "LinkBonusTitle"), m_cColorPurple);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusAtkEf, "LinkBonusTitle"), m_cColorPurple);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusCostEf, "LinkBonusTitle"), m_cColorPurple);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusLinkRateEf, "LinkBonusTitle"), m_cColorPurple);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LinkBonusType"), m_cColorLightBlue);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LineTitle"), "mm_line_lightblue");
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LineLinkRaceBonus"), spriteName);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillType"), m_cColorActiveSkill);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillOddsTitle"), m_cColorActiveSkill);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkSkillEf, "LineTitle"), "mm_line_yellow");
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkSkillEf, "LineSKill"), spriteName);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkPassiveEf, "LinkSkillType"), m_cColorPassiveSkill);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkPassiveEf, "LineTitle"), "mm_line_stamina");
		}
		else
		{
			// Unlinked units get gray titles and gray lines across every group.
			string spriteName2 = "mm_line_gray";
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_RACEBONUS_NAME], m_cColorGray);
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_SKILL_NAME], m_cColorGray);
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_SKILL_ODDS], m_cColorGray);
			UnityUtil.SetUILabelColor(m_ObjectRefer[OBJECT_LINKEF_PASSIVE_NAME], m_cColorGray);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusEf, "LinklType"), m_cColorGray);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkBonusEf, "LineTitle"), spriteName2);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkBonusEf, "LineLinkBonus"), spriteName2);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusLevelEf, "LinkBonusTitle"), m_cColorGray);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusHPEf, "LinkBonusTitle"), m_cColorGray);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusAtkEf, "LinkBonusTitle"), m_cColorGray);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusCostEf, "LinkBonusTitle"), m_cColorGray);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkBonusLinkRateEf, "LinkBonusTitle"), m_cColorGray);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LinkBonusType"), m_cColorGray);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LineTitle"), spriteName2);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkRaceBonusEf, "LineLinkRaceBonus"), spriteName2);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillType"), m_cColorGray);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkSkillEf, "LinkSkillOddsTitle"), m_cColorGray);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkSkillEf, "LineTitle"), spriteName2);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkSkillEf, "LineSKill"), spriteName2);
			UnityUtil.SetUILabelColor(UnityUtil.GetChildNode(m_LinkPassiveEf, "LinkSkillType"), m_cColorGray);
			UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_LinkPassiveEf, "LineTitle"), spriteName2);
		}
	}

	/// <summary>
	/// Step 0 does nothing but move on, so the first real step starts with a fresh trigger.
	/// </summary>
	private void ExecStep_000_Start()
	{
		m_WorkStep++;
	}

	/// <summary>
	/// Requests the black window layer once and waits 0.3 seconds, about 18 frames at 60 frames per
	/// second, before moving on.
	/// </summary>
	private void ExecStep_010_WindowBlackIn()
	{
		if (m_WorkStepTriger)
		{
			m_LayoutWindow.AddSwitchRequest(1, false);
		}
		m_WorkStepDelta += Time.deltaTime;
		if (m_WorkStepDelta >= 0.3f)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Shows the friend category banner once and waits 0.3 seconds.
	/// </summary>
	private void ExecStep_020_FriendIn()
	{
		if (m_WorkStepTriger)
		{
			m_LayoutCategory.AddSwitchRequest(1, false);
		}
		m_WorkStepDelta += Time.deltaTime;
		if (m_WorkStepDelta >= 0.3f)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Once the friend cut-in has a resource, it retries SetupCutin every frame until it succeeds,
	/// then starts the in animation with an effect and sound. The step advances once the base
	/// animation is no longer playing.
	/// </summary>
	private void ExecStep_030_FriendCutin()
	{
		if (m_CutinFriend.resource != null)
		{
			if (!m_CutinFriend.SetupCutin(false))
			{
				return;
			}
			m_CutinFriend.StartAnimAll("CutinBaseCharaIn");
			Vector3 position = m_ObjectRefer[OBJECT_CHARA_MESH].transform.position;
			position.y = m_EffectPosY;
			Singleton<EffectManager>.Instance.CreateEffect2D(ref position, Singleton<SceneObjReferMainMenu>.Instance.m_EffectEvolCutinFriend, base.gameObject);
			SoundUtil.PlaySE(SEID.SE_MM_D01_FRIEND_UNIT);
		}
		if (!m_CutinFriend.isBaseAnimPlay)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Shows the material category banner once and waits 0.3 seconds.
	/// </summary>
	private void ExecStep_040_MaterialIn()
	{
		if (m_WorkStepTriger)
		{
			m_LayoutCategory.AddSwitchRequest(2, false);
		}
		m_WorkStepDelta += Time.deltaTime;
		if (m_WorkStepDelta >= 0.3f)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Shows the material cut-ins one by one. If any of them has a resource, all must set up before
	/// anything plays, and a failure retries on the next frame.
	/// </summary>
	private void ExecStep_050_MaterialCutin()
	{
		bool flag = true;
		for (int i = 0; i < m_CutinParts.Length; i++)
		{
			if (m_CutinParts[i].resource != null)
			{
				flag = false;
				break;
			}
		}
		if (!flag)
		{
			for (int j = 0; j < m_CutinParts.Length; j++)
			{
				if (!m_CutinParts[j].SetupCutin(true))
				{
					return;
				}
			}
		}
		// flag2 is true when no material cut-in is still playing its base animation.
		bool flag2 = true;
		for (int k = 0; k < m_CutinParts.Length; k++)
		{
			if (m_CutinParts[k].isBaseAnimPlay)
			{
				flag2 = false;
				break;
			}
		}
		// Also triggers on each 0.5-second boundary. With delta going from 0.49 to 0.51, the
		// bucket changes from 0 to 1, so the next cut-in starts even if the previous one is still
		// playing.
		bool flag3 = flag2;
		float num = 0.5f;
		int num2 = (int)(m_WorkStepDelta / num);
		m_WorkStepDelta += Time.deltaTime;
		int num3 = (int)(m_WorkStepDelta / num);
		if (num3 != num2)
		{
			flag3 = true;
		}
		if (!flag3)
		{
			return;
		}
		// m_WorkStepCount is the next cut-in to show; the previous one is sent out as the new one
		// comes in, and the index is kept for the out step.
		if (m_WorkStepCount < m_CutinParts.Length)
		{
			int num4 = (int)(m_WorkStepCount - 1);
			if (num4 >= 0)
			{
				m_CutinParts[num4].StartAnimUnit("CutinLinkCharaOut");
			}
			m_CutinParts[m_WorkStepCount].StartAnimAll("CutinLinkCharaIn");
			m_LastPartsIdx = m_WorkStepCount;
			m_WorkStepCount++;
			Vector3 position = m_ObjectRefer[OBJECT_CHARA_MESH].transform.position;
			position.y = m_EffectPosY;
			Singleton<EffectManager>.Instance.CreateEffect2D(ref position, Singleton<SceneObjReferMainMenu>.Instance.m_EffectEvolCutinParts, base.gameObject);
			SoundUtil.PlaySE(SEID.SE_MM_D02_MATERIAL_UNIT);
		}
		else if (flag2)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Plays the exit animation of the friend cut-in and of the last material cut-in, and waits
	/// until both unit animations stop.
	/// </summary>
	private void ExecStep_060_CutinUnitAnimOut()
	{
		if (m_WorkStepTriger)
		{
			m_CutinFriend.StartAnimUnit("CutinBaseCharaOut");
			m_CutinParts[m_LastPartsIdx].StartAnimUnit("CutinLinkCharaOut");
		}
		if (!m_CutinFriend.isUnitAnimPlay && !m_CutinParts[m_LastPartsIdx].isUnitAnimPlay)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Hides every cut-in, returns the category layer to empty and waits 0.3 seconds.
	/// </summary>
	private void ExecStep_070_CutinOut()
	{
		if (m_WorkStepTriger)
		{
			UnityUtil.SetObjectEnabled(m_CutinFriend.cutinObj, false);
			for (int i = 0; i < m_CutinParts.Length; i++)
			{
				UnityUtil.SetObjectEnabled(m_CutinParts[i].cutinObj, false);
			}
			m_LayoutCategory.AddSwitchRequest(0, false);
		}
		m_WorkStepDelta += Time.deltaTime;
		if (m_WorkStepDelta >= 0.3f)
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Requests the status window layer once and waits for its animation on layer 2 to finish.
	/// </summary>
	private void ExecStep_080_WindowStatusIn()
	{
		if (m_WorkStepTriger)
		{
			m_LayoutWindow.AddSwitchRequest(2, false);
		}
		WindowSwitch(1);
		if (m_LayoutWindow.ChkLayoutAnimationFinish(2))
		{
			m_WorkStep++;
		}
	}

	/// <summary>
	/// Fills the experience gauge from the before unit toward the after unit, level by level, and
	/// jumps to the final values when done or skipped.
	/// </summary>
	private void ExecStep_090_LevelUp()
	{
		if (m_WorkStepTriger)
		{
			WindowSwitch(1);
			m_GaugeSEPlayed = false;
			m_GaugeSkipped = false;
		}
		// A release on the skip button, with the same object pressed and released, marks the gauge
		// as skipped and hides the button.
		if (!m_GaugeSkipped && Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_STATUS_SKIP])
		{
			m_GaugeSkipped = true;
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_STATUS_SKIP], false);
		}
		// Holds while the level-up logo is still playing, so each level-up logo finishes before
		// the gauge continues.
		if (m_AnimationShotLogo[1] != null && m_AnimationShotLogo[1].ChkAnimationPlaying())
		{
			return;
		}
		// Remaining experience is recomputed each frame from the two copies. Zero or less,
		// reaching the level cap, or a skip all end the animation.
		int num = (int)(m_UnitAfter.exp - m_UnitBefore.exp);
		bool flag = false;
		if (num <= 0)
		{
			flag = true;
		}
		if (m_UnitBefore.level >= m_UnitMasterData.level_max)
		{
			flag = true;
		}
		if (m_GaugeSkipped)
		{
			flag = true;
		}
		if (flag)
		{
			// Copies the final exp and level and redraws. The gauge here is computed without
			// clamping, unlike SetupUnitStatus.
			m_UnitBefore.exp = m_UnitAfter.exp;
			m_UnitBefore.level = m_UnitAfter.level;
			SetupUnitStatus(m_UnitBefore);
			if (m_UnitBefore.level >= m_UnitMasterData.level_max)
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], GameTextUtil.GetText("UNIT_DETAIL_LV_MAX_WORD"));
				UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], 1f);
			}
			else
			{
				int statusValue = CharaUtil.GetStatusValue(m_UnitMasterData, (int)m_UnitBefore.level, 3);
				int statusValue2 = CharaUtil.GetStatusValue(m_UnitMasterData, (int)m_UnitBefore.level + 1, 3);
				int num2 = statusValue2 - statusValue;
				int num3 = (int)(statusValue2 - m_UnitBefore.exp);
				int num4 = statusValue2 - statusValue;
				float num5 = (float)(num4 - num3) / (float)num4;
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], num3);
				UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], num5);
			}
			if (m_AnimationShotLogo[1] != null)
			{
				UnityUtil.SetObjectEnabled(m_AnimationShotLogo[1].gameObject, false);
			}
			// Releases the gauge effect, hides the skip button and moves on to the limit-break
			// step.
			if (m_GaugeEffect != null && Singleton<EffectManager>.HasInstance)
			{
				Singleton<EffectManager>.Instance.ReleaseEffect(ref m_GaugeEffect, true);
				m_GaugeEffect = null;
			}
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_STATUS_SKIP], false);
			m_WorkStep++;
			return;
		}
		// Per-frame step size is scaled by TimeUtil.GetDeltaTimeRate(). With a level span of 300,
		// a remaining 1000 gives 1000 / 300 = 3 levels, so the step is 150 times the rate. A
		// remaining 200 gives 0 levels, so the step is 20 times the rate. It is never below 1.
		int statusValue3 = CharaUtil.GetStatusValue(m_UnitMasterData, (int)m_UnitBefore.level, 3);
		int statusValue4 = CharaUtil.GetStatusValue(m_UnitMasterData, (int)m_UnitBefore.level + 1, 3);
		int num6 = statusValue4 - statusValue3;
		uint num7 = (uint)(num / num6);
		uint num8 = 0u;
		num8 = ((num7 > 1) ? ((uint)((float)num6 / 2f * TimeUtil.GetDeltaTimeRate())) : ((uint)((float)num6 / 15f * TimeUtil.GetDeltaTimeRate())));
		if (num8 <= 0)
		{
			num8 = 1u;
		}
		// Adds the step, or only the remaining experience when the step is larger. Reaching the
		// next threshold sets exp to it and raises the level by one, so one frame never crosses
		// more than one level.
		bool flag2 = false;
		if (num8 <= num)
		{
			if (m_UnitBefore.exp + num8 >= statusValue4)
			{
				m_UnitBefore.exp = (uint)statusValue4;
				m_UnitBefore.level++;
				flag2 = true;
			}
			else
			{
				m_UnitBefore.exp += num8;
			}
		}
		else if (m_UnitBefore.exp + num >= statusValue4)
		{
			m_UnitBefore.exp = (uint)statusValue4;
			m_UnitBefore.level++;
			flag2 = true;
		}
		else
		{
			m_UnitBefore.exp += (uint)num;
		}
		// After a level-up the gauge is reset to empty with the full next span as the label, the
		// status is redrawn, and the logo, effect and two sounds play. Clearing m_GaugeSEPlayed
		// lets the gauge sound and effect start again for the new level.
		if (flag2)
		{
			if (m_UnitBefore.level >= m_UnitMasterData.level_max)
			{
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], GameTextUtil.GetText("UNIT_DETAIL_LV_MAX_WORD"));
				UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], 1f);
			}
			else
			{
				statusValue3 = CharaUtil.GetStatusValue(m_UnitMasterData, (int)m_UnitBefore.level, 3);
				statusValue4 = CharaUtil.GetStatusValue(m_UnitMasterData, (int)m_UnitBefore.level + 1, 3);
				num6 = statusValue4 - statusValue3;
				UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], num6);
				UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], 0f);
			}
			SetupUnitStatus(m_UnitBefore);
			if (m_AnimationShotLogo[1] != null)
			{
				UnityUtil.SetObjectEnabled(m_AnimationShotLogo[1].gameObject, true);
				m_AnimationShotLogo[1].PlayAnimation(AnimationClipShot.SHOT_ANIM.PLAY);
			}
			if (Singleton<SceneObjReferMainMenu>.Instance.m_EffectLevelUp != null)
			{
				Vector3 position = new Vector3(0f, m_EffectPosY, 0f);
				Singleton<EffectManager>.Instance.CreateEffect2D(ref position, Singleton<SceneObjReferMainMenu>.Instance.m_EffectLevelUp, base.gameObject);
			}
			SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_LEVELUP);
			SoundUtil.PlaySE(SEID.SE_MM_D04_LEVEL_UP);
			m_GaugeSEPlayed = false;
		}
		else
		{
			// Without a level-up, the label shows the experience left to the next threshold and
			// the gauge shows the fraction of the span already filled.
			int num9 = (int)(statusValue4 - m_UnitBefore.exp);
			int num10 = statusValue4 - statusValue3;
			float num11 = (float)(num10 - num9) / (float)num10;
			UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT], num9);
			UnityUtil.SetUIGaugeValue(m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE], num11);
			if (!m_GaugeSEPlayed)
			{
				m_GaugeSEPlayed = true;
				SoundUtil.PlaySE(SEID.SE_MM_B01_EXP_GAUGE);
				if (m_GaugeEffect != null)
				{
					Singleton<EffectManager>.Instance.ReleaseEffect(ref m_GaugeEffect, true);
					m_GaugeEffect = null;
				}
				Vector3 position2 = m_ObjectRefer[OBJECT_CHARA_EXP_NEXT_GAUGE].transform.position;
				Singleton<EffectManager>.Instance.CreateEffect2D_NGUI(ref position2, Singleton<SceneObjReferMainMenu>.Instance.m_EffectLevelUpGauge, base.gameObject, ref m_GaugeEffect);
			}
		}
	}

	/// <summary>
	/// Raises limitbreak_lv by one at a time until it matches m_UnitAfter. It waits 0.5 seconds
	/// only before the first raise, then waits only for each skill logo to finish.
	/// </summary>
	private void ExecStep_090_LevelUpSkill()
	{
		if (m_WorkStepTriger)
		{
			m_WorkStepWait = 0.5f;
		}
		if (m_AnimationShotLogo[2] != null && m_AnimationShotLogo[2].ChkAnimationPlaying())
		{
			return;
		}
		// A negative difference is logged as an error.
		int num = (int)(m_UnitAfter.limitbreak_lv - m_UnitBefore.limitbreak_lv);
		if (num < 0)
		{
			Debug.LogError("SkillLevel Remain Error!");
		}
		// With nothing left to raise, the step moves on and hides the skill logo.
		if (num == 0)
		{
			m_WorkStep++;
			if (m_AnimationShotLogo[2] != null)
			{
				UnityUtil.SetObjectEnabled(m_AnimationShotLogo[2].gameObject, false);
			}
		}
		else if (!(m_WorkStepWait > 0f))
		{
			m_UnitBefore.limitbreak_lv++;
			SetupUnitStatus(m_UnitBefore);
			UnityUtil.SetObjectEnabled(m_AnimationShotLogo[2].gameObject, true);
			m_AnimationShotLogo[2].PlayAnimation(AnimationClipShot.SHOT_ANIM.PLAY);
			if (Singleton<SceneObjReferMainMenu>.Instance.m_EffectSkillLevelUp != null)
			{
				Vector3 position = new Vector3(0f, m_EffectPosY, 0f);
				Singleton<EffectManager>.Instance.CreateEffect2D(ref position, Singleton<SceneObjReferMainMenu>.Instance.m_EffectSkillLevelUp, base.gameObject);
			}
			SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_SKILLUP);
			SoundUtil.PlaySE(SEID.SE_MM_D04_LEVEL_UP);
			WindowSwitch(0);
		}
		else
		{
			m_WorkStepWait -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Final idle step: handles tab taps, tutorial steps and the back action that leaves this
	/// screen.
	/// </summary>
	private void ExecStep_999_Max()
	{
		// On entry, changes the back button sprite and hides the skip button.
		if (m_WorkStepTriger)
		{
			UnityUtil.SetUIAtlasSprite(m_ObjectLinker[LINKER_BACK], "page_title_base_r");
			UnityUtil.SetObjectEnabled(m_ObjectLinker[LINKER_STATUS_SKIP], false);
		}
		// flag blocks the back action while a tutorial is unfinished, except during
		// STEP_NEW_5200_10_GO_EVOL_TAP, where back is allowed.
		bool flag = false;
		if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			// Starts the next tutorial step when it is one of the two 5200 steps, and ends
			// STEP_NEW_5200_START once its layout is no longer active, skipping the rest of this
			// frame.
			if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5200_START || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5200_10_GO_EVOL_TAP)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
			}
			if (!Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5200_START)
			{
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
				return;
			}
			flag = true;
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5200_10_GO_EVOL_TAP)
			{
				flag = false;
			}
		}
		// The skill and status tabs first deselect the link tab, and animate it out only if the
		// link panel was the one showing.
		if (Input2DManager.Instance.m_TouchObjectTriger != null && Input2DManager.Instance.m_TouchInputTriger)
		{
			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_SWITCH_SKILL])
			{
				m_LinkTabActive = false;
				if (m_WindowNow == 2)
				{
					SwitchLinkTabAnimation();
				}
				WindowSwitch(0);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_SWITCH_STATUS])
			{
				m_LinkTabActive = false;
				if (m_WindowNow == 2)
				{
					SwitchLinkTabAnimation();
				}
				WindowSwitch(1);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
			// Both link tab targets select the link tab, which toggles the view on a repeat tap,
			// slide the tab in and show the link panel.
			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_SWITCH_LINK])
			{
				SwitchLinkTab(true);
				SwitchLinkTabAnimation();
				WindowSwitch(2);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
			if (Input2DManager.Instance.m_TouchObjectTriger == m_ObjectLinker[LINKER_SWITCH_LINK2])
			{
				SwitchLinkTab(true);
				SwitchLinkTabAnimation();
				WindowSwitch(2);
				SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
			}
		}
		// Back comes from the hardware back input or from a release on ButtonBack or
		// TouchBackSpace with the same object pressed and released.
		if (!flag)
		{
			bool flag2 = false;
			if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				flag2 = true;
			}
			if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && (Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BACK] || Input2DManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BACK_2]))
			{
				flag2 = true;
			}
			// Goes to SEQ_PARTY_BUILDUP_RESULT_FRIEND and ends the 5200_10 tutorial step if it is
			// the current one.
			if (flag2)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP_RESULT_FRIEND, false, false);
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5200_10_GO_EVOL_TAP)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}
			}
		}
	}
}
