/*
 * Shows one character's details on a main-menu page, with three switchable windows: status, skills
 * and link. Start looks up every label, sprite and touch target by child name and caches them in
 * m_ReferObject and m_LinkerObject. All later code reaches the UI only through those two arrays,
 * so Start must have run before PageSwitchSetting fills them. PageSwitchSetting reads the
 * character's parameters from MainMenuParam, builds a CharaOnce, writes every window's labels and
 * records which skill cost icons, skill lines and link panel apply; it then opens the status
 * window. PageSwitchEventEnableAfter attaches a paused mesh loader, and Update unpauses it once
 * the mesh is ready. Update also drives the loading indicator, handles tab touches and handles
 * back input.
 */
using UnityEngine;

/// <summary>
/// A MainMenuSeq page that overrides Start, PageSwitchSetting, PageSwitchEventEnableAfter and
/// PageSwitchEventDisableAfter; its Update does nothing on frames where PageSwitchUpdate returns
/// false.
/// </summary>
public class MainMenuSeqCharaDetail : MainMenuSeq 
{

    /// <summary>
    /// Window ids kept in m_WindowNow. WindowSwitch handles WINDOW_NONE, WINDOW_SKILL,
    /// WINDOW_STATUS and WINDOW_LINK; any other value reaches its default branch, which only logs
    /// an error after m_WindowNow has already been set.
    /// </summary>
    const int WINDOW_NONE 		= -1;
    const int WINDOW_SKILL      =  0;
    const int WINDOW_STATUS     =  1;
	const int WINDOW_LINK		=  2;
	const int WINDOW_LINK_EF	=  3;

	/// <summary>
	/// Indices into m_LinkerObject, the touch targets compared against Input2DManager in Update;
	/// LINKER_MAX sizes that array, so a new target needs a new index below it and a larger
	/// LINKER_MAX.
	/// </summary>
	const int LINKER_SWITCH_SKILL	= 0;
	const int LINKER_SWITCH_STATUS	= 1;
	const int LINKER_SWITCH_LINK	= 2;
	const int LINKER_SWITCH_LINK2	= 3;
	const int LINKER_BACK			= 4;
	const int LINKER_BACK_2			= 5;
	const int LINKER_MAX			= 6;

	/// <summary>
	/// Created on first entry by PageSwitchEventEnableAfter and reused on later entries; it stays
	/// null until then, which is why Update and DestroyObject test it before use.
	/// </summary>
	AssetAutoSetCharaMesh 	m_AssetAutoSet;
    /// <summary>
    /// The three main windows; WindowSwitch enables exactly one of them for the skill, status and
    /// link cases.
    /// </summary>
    GameObject 				m_WindowCurrentSkill;
    GameObject 				m_WindowCurrentStatus;
	GameObject 				m_WindowCurrentLink;
	GameObject				m_WindowLinkNothing;
	GameObject				m_WindowLinkLinked;
	GameObject				m_WindowLinkInfo;
	GameObject				m_WindowLinkEffect;
	GameObject				m_WindowLinkEfNothing;
    /// <summary>
    /// Starts at WINDOW_NONE, so the first WindowSwitch call always counts as a change.
    /// </summary>
    int 					m_WindowNow 			= WINDOW_NONE;
	/// <summary>
	/// Filled in Start, except LINKER_SWITCH_LINK2, which is found last because it lives under the
	/// inactive link tab node.
	/// </summary>
	GameObject[] 			m_LinkerObject 			= new GameObject[LINKER_MAX];
	GameObject 				m_LinkBonusEf;
	GameObject 				m_LinkRaceBonusEf;
	GameObject 				m_LinkSkillEf;
	GameObject 				m_LinkPassiveEf;
	GameObject 				m_LinkBonusLevelEf;
	GameObject 				m_LinkBonusHPEf;
	GameObject 				m_LinkBonusAtkEf;
	GameObject 				m_LinkBonusCostEf;
	GameObject 				m_LinkBonusLinkRateEf;
	/// <summary>
	/// One flag per cost icon slot of skill row 0 and row 1. PageSwitchSetting sets a flag true
	/// when it gives that slot a sprite. Each time the skill window opens, WindowSwitch hides every
	/// slot whose flag is still false. Five entries match the COST1 to COST5 indices of each row.
	/// </summary>
	bool[]					m_SkillCostActive0		= new bool[5];
	bool[]					m_SkillCostActive1		= new bool[5];
	/// <summary>
	/// Same idea for the title line of skill rows 0 and 1: true once a skill was placed in that row
	/// during the last PageSwitchSetting.
	/// </summary>
	bool 					m_LineActive0 			= false;
	bool 					m_LineActive1 			= false;

    /// <summary>
    /// Indices into m_ReferObject. Each constant names one cached UI node, and Start assigns them
    /// by the same index.
    /// </summary>
    const int OBJECT_CHARA_MESH 			=  0;
    const int OBJECT_CHARA_NAME 			=  1;
    const int OBJECT_CHARA_RARE 			=  2;
    const int OBJECT_CHARA_RACE 			=  3;
    const int OBJECT_CHARA_TYPE 			=  4;
    const int OBJECT_CHARA_ID 				=  5;
    const int OBJECT_CHARA_COST 			=  6;
    const int OBJECT_CHARA_HP 				=  7;
    const int OBJECT_CHARA_ATK 				=  8;
    const int OBJECT_CHARA_LEVEL 			=  9;
    const int OBJECT_CHARA_EXP_NEXT 		= 10;
	/// <summary>
	/// The next-level node holds both a text value and a gauge, so both indices are resolved under
	/// the same StatusNextLV parent.
	/// </summary>
	const int OBJECT_CHARA_EXP_NEXT_GAUGE 	= 11;
	const int OBJECT_CHARA_PROFILE			= 12;

	// 通常のスキル表示
	const int OBJECT_SKILL_LEADER_NAME			= 13;
	/// <summary>
	/// Skill row constants follow: leader skill, limit break, and two general rows (WIDEUSE_0 and
	/// WIDEUSE_1) that PageSwitchSetting fills in order from active and passive skills.
	/// </summary>
	const int OBJECT_SKILL_LEADER_DETAIL		= 14;

	// LimitBreak
	const int OBJECT_SKILL_LIMITB_NAME			= 15;
	const int OBJECT_SKILL_LIMITB_LV			= 16;
	const int OBJECT_SKILL_LIMITB_TURN			= 17;
	const int OBJECT_SKILL_LIMITB_DETAIL		= 18;

	// SKILL_TYPE_ACTIVE_WIDEUSE
	const int OBJECT_SKILL_WIDEUSE_0_TYPE		= 19;
	const int OBJECT_SKILL_WIDEUSE_0_NAME		= 20;
	const int OBJECT_SKILL_WIDEUSE_0_DETAIL		= 21;
	const int OBJECT_SKILL_WIDEUSE_0_COST1		= 22;
	const int OBJECT_SKILL_WIDEUSE_0_COST2		= 23;
	const int OBJECT_SKILL_WIDEUSE_0_COST3		= 24;
	const int OBJECT_SKILL_WIDEUSE_0_COST4		= 25;
	const int OBJECT_SKILL_WIDEUSE_0_COST5		= 26;
	const int OBJECT_SKILL_WIDEUSE_0_LINE		= 27;

	const int OBJECT_SKILL_WIDEUSE_1_TYPE		= 28;
	const int OBJECT_SKILL_WIDEUSE_1_NAME		= 29;
	const int OBJECT_SKILL_WIDEUSE_1_DETAIL		= 30;
	const int OBJECT_SKILL_WIDEUSE_1_COST1		= 31;
	const int OBJECT_SKILL_WIDEUSE_1_COST2		= 32;
	const int OBJECT_SKILL_WIDEUSE_1_COST3		= 33;
	const int OBJECT_SKILL_WIDEUSE_1_COST4		= 34;
	const int OBJECT_SKILL_WIDEUSE_1_COST5		= 35;
	const int OBJECT_SKILL_WIDEUSE_1_LINE		= 36;

	// 現在のリンク情報
	const int OBJECT_LINK_CHARA_NAME				= 37;
	/// <summary>
	/// The LINK_CHARA_* group belongs to the LinkInfo panel, shown when the character's own
	/// CharaOnce carries a link partner.
	/// </summary>
	const int OBJECT_LINK_CHARA_LEVEL				= 38;
	const int OBJECT_LINK_CHARA_HP					= 39;
	const int OBJECT_LINK_CHARA_ATK					= 40;
	const int OBJECT_LINK_CHARA_COST				= 41;
	const int OBJECT_LINK_CHARA_LINKRATE			= 42;
	const int OBJECT_LINK_CHARA_ICON				= 43;

	const int OBJECT_LINK_RACEBONUS_NAME			= 44;
	const int OBJECT_LINK_RACEBONUS_DETAIL			= 45;

	const int OBJECT_LINK_SKILL_NAME				= 46;
	const int OBJECT_LINK_SKILL_DETAIL				= 47;
	const int OBJECT_LINK_SKILL_ODDS				= 48;

	const int OBJECT_LINK_PASSIVE_NAME				= 49;
	const int OBJECT_LINK_PASSIVE_DETAIL			= 50;

	// リンク相手の情報
	const int OBJECT_LINKED_CHARA_NAME				= 51;
	/// <summary>
	/// The LINKED_CHARA_* group belongs to the Linked panel, shown when MainMenuParam marks the
	/// link type as 1.
	/// </summary>
	const int OBJECT_LINKED_CHARA_HP				= 52;
	const int OBJECT_LINKED_CHARA_ATK				= 53;
	const int OBJECT_LINKED_CHARA_COST				= 54;
	const int OBJECT_LINKED_CHARA_LINKRATE			= 55;
	const int OBJECT_LINKED_CHARA_ICON				= 56;

	// リンク相手の情報（強化イメージ）
	const int OBJECT_LINKEF_CHARA_LEVEL				= 58;
	const int OBJECT_LINKEF_CHARA_HP				= 59;
	const int OBJECT_LINKEF_CHARA_ATK				= 60;
	const int OBJECT_LINKEF_CHARA_COST				= 61;
	const int OBJECT_LINKEF_CHARA_LINKRATE			= 62;

	const int OBJECT_LINKEF_RACEBONUS_NAME			= 64;
	const int OBJECT_LINKEF_RACEBONUS_DETAIL		= 65;

	const int OBJECT_LINKEF_SKILL_NAME				= 66;
	const int OBJECT_LINKEF_SKILL_DETAIL			= 67;
	const int OBJECT_LINKEF_SKILL_ODDS				= 68;

	const int OBJECT_LINKEF_PASSIVE_NAME			= 69;
	const int OBJECT_LINKEF_PASSIVE_DETAIL			= 70;

	// スイッチ
	const int OBJECT_LINK_TAB_ACTIVE				= 71;
	/// <summary>
	/// OBJECT_LINK_TAB_ACTIVE sits inside the link window; OBJECT_LINK_TAB_INACTIVE and
	/// OBJECT_LINK_TAB_BASE_ACTIVE sit directly under this page object (see Start).
	/// </summary>
	const int OBJECT_LINK_TAB_INACTIVE				= 72;

	const int OBJECT_LINK_TAB_BASE_ACTIVE			= 73;

    /// <summary>
    /// One past the highest used index (73); every OBJECT_* constant must stay below it or the
    /// m_ReferObject store in Start throws.
    /// </summary>
    const int OBJECT_MAX = 74;

    /// <summary>
    /// Cached UI nodes indexed by OBJECT_*, written only in Start and read by every other method.
    /// </summary>
    GameObject[] m_ReferObject = new GameObject[OBJECT_MAX];

	// リンクしているかどうか
	const int LINK_NONE				= -1;
	/// <summary>
	/// m_LinkUnit values chosen in PageSwitchSetting. WindowSwitch shows the Linked panel for
	/// LINK_INFO_BASE, the LinkInfo panel for LINK_INFO_LINK, and the NotLink panel for anything
	/// else, including LINK_NONE.
	/// </summary>
	const int LINK_NOTHING			= 0;	// リンクなし
	const int LINK_INFO_BASE		= 1;	// リンクされている自キャラ
	const int LINK_INFO_LINK		= 2;	// リンクしているキャラ

	// リンクボーナスが有効になるリンクポイント
	const int LINK_POINT_READY		= 10000;

	// リンク情報切り替え
	bool m_LinkTabActive;
	/// <summary>
	/// Which link tab is current: LINK_TAB_DEFAULT or LINK_TAB_EFFECT. m_LinkTabActive is true
	/// while the link tab is open. m_LinkEffectEnable is set by SetLinkEffectInfo and picks between
	/// the LinkEffect and NotLinkEffect panels.
	/// </summary>
	int m_LinkTabDefaultNow;
	bool m_LinkEffectEnable						= true;

	/// <summary>
	/// LINK_TAB_DEFAULT and LINK_TAB_EFFECT are the two states SwitchLinkTab flips between;
	/// PageSwitchSetting resets to DEFAULT on every entry.
	/// </summary>
	const int LINK_TAB_NONE						= 0;
	const int LINK_TAB_DEFAULT					= 1;
	const int LINK_TAB_EFFECT					= 2;

	// color 
	Color m_cColorActiveSkill;
	/// <summary>
	/// Label colours fetched once in Start from ColorUtil and reused for skill rows, link rates and
	/// the effect panel.
	/// </summary>
	Color m_cColorPassiveSkill;
	Color m_cColorPurple;
	Color m_cColorPurple2;
	Color m_cColorLightBlue;
	Color m_cColorWhite;
	Color m_cColorGray;
	/// <summary>
	/// Taken from the inactive tab object in Start; SwitchLinkTabAnimation plays its in and out
	/// clips.
	/// </summary>
	Animation m_LinkTabAnimation;

	/// <summary>
	/// LINK_NONE until the first PageSwitchSetting sets one of the other three values.
	/// </summary>
	int m_LinkUnit				= LINK_NONE;

    /// <summary>
    /// Calls base.Start, then resolves nodes. Child lookups use parents found earlier in this
    /// method, so a window or group node must be fetched before its children.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // The three window roots; every other lookup below starts from one of them or from this
        // page object.
        m_WindowCurrentSkill    = UnityUtil.GetChildNode( this.gameObject, "WindowSkill" );
        m_WindowCurrentStatus   = UnityUtil.GetChildNode( this.gameObject, "WindowStatus" );
        m_WindowCurrentLink		= UnityUtil.GetChildNode( this.gameObject, "WindowLink" );

        // Touch targets for the tabs and the two back areas; LINKER_SWITCH_LINK2 is filled near
        // the end because its parent is cached later.
        m_LinkerObject[LINKER_SWITCH_SKILL]		= UnityUtil.GetChildNode( this.gameObject, "SwitchSkill" );
        m_LinkerObject[LINKER_SWITCH_STATUS]	= UnityUtil.GetChildNode( this.gameObject, "SwitchStatus" );
        m_LinkerObject[LINKER_SWITCH_LINK]		= UnityUtil.GetChildNode( this.gameObject, "SwitchLink" );
        m_LinkerObject[LINKER_BACK]				= UnityUtil.GetChildNode( this.gameObject, "ButtonBack" );
        m_LinkerObject[LINKER_BACK_2]			= UnityUtil.GetChildNode( this.gameObject, "TouchBackSpace" );

        // These locals only serve as parents for the StatusValue lookups further down.
        GameObject lStatusNode_No 		= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusNo" );
        GameObject lStatusNode_Name 	= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusName" );
        GameObject lStatusNode_LV 		= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusLV" );
        GameObject lStatusNode_Type 	= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusType" );
        GameObject lStatusNode_Race 	= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusRace" );
        GameObject lStatusNode_HP 		= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusHP" );
        GameObject lStatusNode_Cost 	= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusCost" );
        GameObject lStatusNode_Rare 	= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusRare" );
        GameObject lStatusNode_Atk 		= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusAtk" );
        GameObject lStatusNode_NextLV 	= UnityUtil.GetChildNode( m_WindowCurrentStatus, "StatusNextLV" );

        // Leader and limit-break nodes each hold fixed name and detail children; the groups Skill0
        // and Skill1 hold the two general rows.
        GameObject lSkillNode_Leader		= UnityUtil.GetChildNode( m_WindowCurrentSkill, "SkillLeader" );
        GameObject lSkillNode_LimitBreak	= UnityUtil.GetChildNode( m_WindowCurrentSkill, "SkillLimitBreak" );

		GameObject lSkillNode_Group_0		= UnityUtil.GetChildNode( m_WindowCurrentSkill, "Skill0" );
		GameObject lSkillNode_Group_1		= UnityUtil.GetChildNode( m_WindowCurrentSkill, "Skill1" );

		// The five link sub-panels. WindowSwitch enables exactly one of them whenever the link
		// window opens.
		m_WindowLinkNothing						= UnityUtil.GetChildNode( m_WindowCurrentLink, "NotLink" );
		m_WindowLinkLinked						= UnityUtil.GetChildNode( m_WindowCurrentLink, "Linked" );
		m_WindowLinkInfo						= UnityUtil.GetChildNode( m_WindowCurrentLink, "LinkInfo" );
		m_WindowLinkEffect						= UnityUtil.GetChildNode( m_WindowCurrentLink, "LinkEffect" );
		m_WindowLinkEfNothing					= UnityUtil.GetChildNode( m_WindowCurrentLink, "NotLinkEffect" );

		// Parents inside LinkInfo for the current-link values.
		GameObject lLinkBonusNode				= UnityUtil.GetChildNode( m_WindowLinkInfo, "LinkBonus" );
		GameObject lLinkRaceBonusNode			= UnityUtil.GetChildNode( m_WindowLinkInfo, "LinkRaceBonus" );
		GameObject lLinkSkillNode				= UnityUtil.GetChildNode( m_WindowLinkInfo, "LinkSkill" );
		GameObject lLinkPassiveNode				= UnityUtil.GetChildNode( m_WindowLinkInfo, "LinkPassive" );

		// Kept as fields, unlike the LinkInfo parents, because SetLinkEffectInfo recolours
		// children of these nodes on every page entry.
		m_LinkBonusEf							= UnityUtil.GetChildNode( m_WindowLinkEffect, "LinkBonus" );
		m_LinkRaceBonusEf						= UnityUtil.GetChildNode( m_WindowLinkEffect, "LinkRaceBonus" );
		m_LinkSkillEf							= UnityUtil.GetChildNode( m_WindowLinkEffect, "LinkSkill" );
		m_LinkPassiveEf							= UnityUtil.GetChildNode( m_WindowLinkEffect, "LinkPassive" );		

		// Per-stat parents in LinkInfo; each holds a LinkBonusValue label fetched below.
		GameObject lLinkBonusNode_LV			= UnityUtil.GetChildNode( lLinkBonusNode, "LinkLV" );
		GameObject lLinkBonusNode_HP			= UnityUtil.GetChildNode( lLinkBonusNode, "LinkHP" );
		GameObject lLinkBonusNode_Atk			= UnityUtil.GetChildNode( lLinkBonusNode, "LinkAtk" );
		GameObject lLinkBonusNode_Cost			= UnityUtil.GetChildNode( lLinkBonusNode, "LinkCost" );
		GameObject lLinkBonusNode_Rate			= UnityUtil.GetChildNode( lLinkBonusNode, "LinkRate" );
		GameObject lLinkBonusNode_Icon			= UnityUtil.GetChildNode( lLinkBonusNode, "LinkCharaIcon" );

		// Per-stat parents in LinkEffect, kept as fields because SetLinkEffectInfo recolours their
		// LinkBonusTitle children.
		m_LinkBonusLevelEf						= UnityUtil.GetChildNode( m_LinkBonusEf, "LinkLV" );
		m_LinkBonusHPEf							= UnityUtil.GetChildNode( m_LinkBonusEf, "LinkHP" );
		m_LinkBonusAtkEf						= UnityUtil.GetChildNode( m_LinkBonusEf, "LinkAtk" );
		m_LinkBonusCostEf						= UnityUtil.GetChildNode( m_LinkBonusEf, "LinkCost" );
		m_LinkBonusLinkRateEf					= UnityUtil.GetChildNode( m_LinkBonusEf, "LinkRate" );

		// Parents inside the Linked panel; it has no level row, so there is no LinkLV lookup here.
		GameObject lLinkedCharaInfo				= UnityUtil.GetChildNode( m_WindowLinkLinked, "LinkedBaseInfo" );
		GameObject lLinkedCharaHPInfo			= UnityUtil.GetChildNode( lLinkedCharaInfo, "LinkHP" );
		GameObject lLinkedCharaAtkInfo			= UnityUtil.GetChildNode( lLinkedCharaInfo, "LinkAtk" );
		GameObject lLinkedCharaCostInfo			= UnityUtil.GetChildNode( lLinkedCharaInfo, "LinkCost" );
		GameObject lLinkedCharaLinkRateInfo		= UnityUtil.GetChildNode( lLinkedCharaInfo, "LinkRate" );
		GameObject lLinkedCharaIconInfo			= UnityUtil.GetChildNode( lLinkedCharaInfo, "LinkCharaIcon" );

        // The mesh node; PageSwitchEventEnableAfter attaches the loader component to it and Update
        // plays its AnimationClipFade.
        m_ReferObject[OBJECT_CHARA_MESH] 		= UnityUtil.GetChildNode( this.gameObject, "CharaMesh" );

        // main
        m_ReferObject[OBJECT_CHARA_NAME] 		= UnityUtil.GetChildNode( lStatusNode_Name, "StatusValue" );
        // Every status value uses the same child name StatusValue under a different parent.
        m_ReferObject[OBJECT_CHARA_RARE] 		= UnityUtil.GetChildNode( lStatusNode_Rare, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_COST] 		= UnityUtil.GetChildNode( lStatusNode_Cost, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_ID] 			= UnityUtil.GetChildNode( lStatusNode_No, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_HP] 			= UnityUtil.GetChildNode( lStatusNode_HP, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_ATK] 		= UnityUtil.GetChildNode( lStatusNode_Atk, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_LEVEL] 		= UnityUtil.GetChildNode( lStatusNode_LV, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_RACE] 		= UnityUtil.GetChildNode( lStatusNode_Race, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_TYPE] 		= UnityUtil.GetChildNode( lStatusNode_Type, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_EXP_NEXT    ] 		= UnityUtil.GetChildNode( lStatusNode_NextLV, "StatusValue" );
        m_ReferObject[OBJECT_CHARA_EXP_NEXT_GAUGE] 		= UnityUtil.GetChildNode( lStatusNode_NextLV, "ExpBarValue" );
        m_ReferObject[OBJECT_CHARA_PROFILE			] 	= UnityUtil.GetChildNode( m_WindowCurrentStatus, "ProfileMessage" );

		// Skill NodeLeader
		m_ReferObject[OBJECT_SKILL_LEADER_NAME] 		= UnityUtil.GetChildNode( lSkillNode_Leader, "SkillName" );
		// Leader skill name and detail labels.
		m_ReferObject[OBJECT_SKILL_LEADER_DETAIL] 		= UnityUtil.GetChildNode( lSkillNode_Leader, "SkillDetail" );

		// Skill NodeLimitBreak
		m_ReferObject[OBJECT_SKILL_LIMITB_NAME] 		= UnityUtil.GetChildNode( lSkillNode_LimitBreak, "SkillName" );
		// Limit-break labels: name, level text, turn text and detail.
		m_ReferObject[OBJECT_SKILL_LIMITB_LV] 			= UnityUtil.GetChildNode( lSkillNode_LimitBreak, "SkillLevel" );
		m_ReferObject[OBJECT_SKILL_LIMITB_TURN] 		= UnityUtil.GetChildNode( lSkillNode_LimitBreak, "SkillTurn" );
		m_ReferObject[OBJECT_SKILL_LIMITB_DETAIL] 		= UnityUtil.GetChildNode( lSkillNode_LimitBreak, "SkillDetail" );

		// OBJECT_SKILL_WIDEUSE_0
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_TYPE]	= UnityUtil.GetChildNode( lSkillNode_Group_0, "SkillType" );
		// Row 0 children: type label, name, detail, five cost icons (SkillCost0 to SkillCost4 go
		// to COST1 to COST5) and the title line sprite.
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_NAME]	= UnityUtil.GetChildNode( lSkillNode_Group_0, "SkillName" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_DETAIL]= UnityUtil.GetChildNode( lSkillNode_Group_0, "SkillDetail" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST1]	= UnityUtil.GetChildNode( lSkillNode_Group_0, "SkillCost0" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST2]	= UnityUtil.GetChildNode( lSkillNode_Group_0, "SkillCost1" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST3]	= UnityUtil.GetChildNode( lSkillNode_Group_0, "SkillCost2" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST4]	= UnityUtil.GetChildNode( lSkillNode_Group_0, "SkillCost3" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST5]	= UnityUtil.GetChildNode( lSkillNode_Group_0, "SkillCost4" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_0_LINE]	= UnityUtil.GetChildNode( lSkillNode_Group_0, "LineTitle" );

		// OBJECT_SKILL_WIDEUSE_1
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_TYPE]	= UnityUtil.GetChildNode( lSkillNode_Group_1, "SkillType" );
		// Row 1 uses the same child names under Skill1, so both rows can be filled with the same
		// code by switching index sets.
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_NAME]	= UnityUtil.GetChildNode( lSkillNode_Group_1, "SkillName" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_DETAIL]= UnityUtil.GetChildNode( lSkillNode_Group_1, "SkillDetail" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST1]	= UnityUtil.GetChildNode( lSkillNode_Group_1, "SkillCost0" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST2]	= UnityUtil.GetChildNode( lSkillNode_Group_1, "SkillCost1" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST3]	= UnityUtil.GetChildNode( lSkillNode_Group_1, "SkillCost2" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST4]	= UnityUtil.GetChildNode( lSkillNode_Group_1, "SkillCost3" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST5]	= UnityUtil.GetChildNode( lSkillNode_Group_1, "SkillCost4" );
		m_ReferObject[OBJECT_SKILL_WIDEUSE_1_LINE]	= UnityUtil.GetChildNode( lSkillNode_Group_1, "LineTitle" );

		// リンク情報バー
		m_ReferObject[OBJECT_LINK_CHARA_NAME]			= UnityUtil.GetChildNode( lLinkBonusNode, "LinkName" );
		// Current-link stat values, each a LinkBonusValue under its stat parent.
		m_ReferObject[OBJECT_LINK_CHARA_LEVEL]			= UnityUtil.GetChildNode( lLinkBonusNode_LV, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINK_CHARA_HP]				= UnityUtil.GetChildNode( lLinkBonusNode_HP, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINK_CHARA_ATK]			= UnityUtil.GetChildNode( lLinkBonusNode_Atk, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINK_CHARA_COST]			= UnityUtil.GetChildNode( lLinkBonusNode_Cost, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINK_CHARA_LINKRATE]		= UnityUtil.GetChildNode( lLinkBonusNode_Rate, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINK_CHARA_ICON]			= UnityUtil.GetChildNode( lLinkBonusNode_Icon, "CharaIcon" );

		m_ReferObject[OBJECT_LINK_RACEBONUS_NAME]		= UnityUtil.GetChildNode( lLinkRaceBonusNode, "LinkBonusName" );
		m_ReferObject[OBJECT_LINK_RACEBONUS_DETAIL]		= UnityUtil.GetChildNode( lLinkRaceBonusNode, "LinkBonusDetail" );

		m_ReferObject[OBJECT_LINK_SKILL_NAME]			= UnityUtil.GetChildNode( lLinkSkillNode, "LinkSkillName" );
		m_ReferObject[OBJECT_LINK_SKILL_DETAIL]			= UnityUtil.GetChildNode( lLinkSkillNode, "LinkSkillDetail" );
		m_ReferObject[OBJECT_LINK_SKILL_ODDS]			= UnityUtil.GetChildNode( lLinkSkillNode, "LinkSkillOdds" );

		m_ReferObject[OBJECT_LINK_PASSIVE_NAME]			= UnityUtil.GetChildNode( lLinkPassiveNode, "LinkSkillName" );
		m_ReferObject[OBJECT_LINK_PASSIVE_DETAIL]		= UnityUtil.GetChildNode( lLinkPassiveNode, "LinkSkillDetail" );

		m_ReferObject[OBJECT_LINKED_CHARA_NAME]			= UnityUtil.GetChildNode( lLinkedCharaInfo, "LinkName" );
		m_ReferObject[OBJECT_LINKED_CHARA_HP]			= UnityUtil.GetChildNode( lLinkedCharaHPInfo, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINKED_CHARA_ATK]			= UnityUtil.GetChildNode( lLinkedCharaAtkInfo, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINKED_CHARA_COST]			= UnityUtil.GetChildNode( lLinkedCharaCostInfo, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINKED_CHARA_LINKRATE]		= UnityUtil.GetChildNode( lLinkedCharaLinkRateInfo, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINKED_CHARA_ICON]			= UnityUtil.GetChildNode( lLinkedCharaIconInfo, "CharaIcon" );

		// 強化イメージのリンク情報
		m_ReferObject[OBJECT_LINKEF_CHARA_LEVEL]		= UnityUtil.GetChildNode( m_LinkBonusLevelEf, "LinkBonusValue" );
		// Effect-preview stat values; the level value has no counterpart in the Linked panel.
		m_ReferObject[OBJECT_LINKEF_CHARA_HP]			= UnityUtil.GetChildNode( m_LinkBonusHPEf, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINKEF_CHARA_ATK]			= UnityUtil.GetChildNode( m_LinkBonusAtkEf, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINKEF_CHARA_COST]			= UnityUtil.GetChildNode( m_LinkBonusCostEf, "LinkBonusValue" );
		m_ReferObject[OBJECT_LINKEF_CHARA_LINKRATE]		= UnityUtil.GetChildNode( m_LinkBonusLinkRateEf, "LinkBonusValue" );

		m_ReferObject[OBJECT_LINKEF_RACEBONUS_NAME]		= UnityUtil.GetChildNode( m_LinkRaceBonusEf, "LinkBonusName" );
		m_ReferObject[OBJECT_LINKEF_RACEBONUS_DETAIL]	= UnityUtil.GetChildNode( m_LinkRaceBonusEf, "LinkBonusDetail" );

		m_ReferObject[OBJECT_LINKEF_SKILL_NAME]			= UnityUtil.GetChildNode( m_LinkSkillEf, "LinkSkillName" );
		m_ReferObject[OBJECT_LINKEF_SKILL_DETAIL]		= UnityUtil.GetChildNode( m_LinkSkillEf, "LinkSkillDetail" );
		m_ReferObject[OBJECT_LINKEF_SKILL_ODDS]			= UnityUtil.GetChildNode( m_LinkSkillEf, "LinkSkillOdds" );

		m_ReferObject[OBJECT_LINKEF_PASSIVE_NAME]		= UnityUtil.GetChildNode( m_LinkPassiveEf, "LinkSkillName" );
		m_ReferObject[OBJECT_LINKEF_PASSIVE_DETAIL]		= UnityUtil.GetChildNode( m_LinkPassiveEf, "LinkSkillDetail" );

		// The base label and the inactive tab are found from this page object; the active tab is
		// found inside the link window.
		m_ReferObject[OBJECT_LINK_TAB_BASE_ACTIVE]		= UnityUtil.GetChildNode( this.gameObject, "TabLabelLink" );
		m_ReferObject[OBJECT_LINK_TAB_ACTIVE]			= UnityUtil.GetChildNode( m_WindowCurrentLink, "TabActive" );
		m_ReferObject[OBJECT_LINK_TAB_INACTIVE]			= UnityUtil.GetChildNode( this.gameObject, "TabInActive" );

		// Must run after OBJECT_LINK_TAB_INACTIVE is cached, since the second link switch is a
		// child of that tab.
		m_LinkerObject[LINKER_SWITCH_LINK2]		= UnityUtil.GetChildNode( m_ReferObject[OBJECT_LINK_TAB_INACTIVE], "SwitchLink2" );

		// Fetched once here; PageSwitchSetting and SetLinkEffectInfo only apply them.
		m_cColorActiveSkill = ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW );
		m_cColorPassiveSkill = ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW2 );
		m_cColorPurple = ColorUtil.GetColor( APP_COLOR.LABEL_PURPLE );
		m_cColorPurple2 = ColorUtil.GetColor( APP_COLOR.LABEL_PURPLE2 );
		m_cColorLightBlue = ColorUtil.GetColor( APP_COLOR.LABEL_LIGHT_BLUE );
		m_cColorWhite = ColorUtil.GetColor( APP_COLOR.LABEL_WHITE );
		m_cColorGray = ColorUtil.GetColor( APP_COLOR.LABEL_GRAY );

		// Only the inactive tab carries this Animation; it moves the tab in and out when the link
		// window opens or closes.
		m_LinkTabAnimation = m_ReferObject[OBJECT_LINK_TAB_INACTIVE].GetComponent<Animation>();


		// The inactive tab starts hidden; SwitchLinkTabAnimation re-enables it before playing the
		// in clip.
		UnityUtil.SetObjectEnabledOnce( m_ReferObject[OBJECT_LINK_TAB_INACTIVE], false );


		// Clears the cost and line flags; PageSwitchSetting clears them again before each fill, so
		// stale flags never carry over between characters.
		for( int i = 0; i < m_SkillCostActive0.Length; ++i )
		{
			m_SkillCostActive0[i] = false;
		}
		for( int i = 0; i < m_SkillCostActive1.Length; ++i )
		{
			m_SkillCostActive1[i] = false;
		}
		m_LineActive0 = false;
		m_LineActive1 = false;

    }

    /// <summary>
    /// Runs each frame in this order: mesh loading state, then tab touches, then back input.
    /// </summary>
    public void Update()
    {
        // Nothing below runs while the page switch is still in progress.
        if( PageSwitchUpdate() == false )
        {
            return ;
        }

		// The attach-ready check comes first, so on a frame when the mesh is ready the loading
		// indicator is finished rather than started.
		if( m_AssetAutoSet != null )
		{
			// When the loader reports its mesh is ready, the code ends the asset-bundle loading
			// indicator, lifts the attach pause set in PageSwitchEventEnableAfter and plays the
			// fade on the mesh.
			if( m_AssetAutoSet.ChkMeshAttachPrev() == true )
			{
				if( Singleton<LoadingManager>.Instance != null )
				{
					Singleton<LoadingManager>.Instance.RequestLoadingFinish( LOADING_TYPE.ASSETBUNDLE );
				}

				// Releasing the pause lets the loader attach the mesh it was holding back.
				m_AssetAutoSet.m_AssetBundleAttachPause = false;

				// The fade plays only if the mesh node carries an AnimationClipFade component.
				AnimationClipFade lAnimClipFade = m_ReferObject[OBJECT_CHARA_MESH].GetComponent<AnimationClipFade>();
				if( lAnimClipFade != null )
				{
					lAnimClipFade.PlayFadeAnimation( AnimationClipFade.FADE_ANIM.FADE_EVENT_ACT_000 );
				}
			}
			else if( m_AssetAutoSet.ChkCharaAssetLoadingDraw() == true )
			{
				// Loading表示のリクエスト
				if( Singleton<LoadingManager>.Instance != null )
				{
					// While the loader wants a loading display, the code keeps requesting the
					// asset-bundle loading indicator; PageSwitchEventDisableAfter closes it if the
					// page is left first.
					Singleton<LoadingManager>.Instance.RequestLoadingStart( LOADING_TYPE.ASSETBUNDLE, false );
				}
			}
		}

		bool lTouchMeshObject = false;
		bool lTouchSwitchLink = false;
		bool lTouchSwitchSkill = false;
		bool lTouchLinkTab = false;
		bool lTouchLinkTab2 = false;

		// Tabs react only on the frame with both a touched object and the input trigger; each
		// branch compares the touched object with one cached switch.
		if( Input2DManager.Instance.m_TouchObjectTriger != null && Input2DManager.Instance.m_TouchInputTriger == true )
		{
			// -1 means no tab was touched; only a value of 0 or more switches windows and plays
			// the tab sound.
			int lWindowTriger = -1;

      		// Leaving for skills or status clears m_LinkTabActive before SwitchLinkTabAnimation
      		// runs, so that call plays the out clip; it is played only if the link window was the
      		// one showing.
      		if( Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_SWITCH_SKILL] && lTouchSwitchSkill == false )
      		{
      			lWindowTriger = WINDOW_SKILL;
				m_LinkTabActive = false;
				if( m_WindowNow == WINDOW_LINK )
				{
					SwitchLinkTabAnimation();
				}
      		}
      		if( Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_SWITCH_STATUS] && lTouchLinkTab == false )
      		{
      			lWindowTriger = WINDOW_STATUS;
				m_LinkTabActive = false;
				if( m_WindowNow == WINDOW_LINK )
				{
					SwitchLinkTabAnimation();
				}
      		}
      		// SwitchLinkTab(true) opens the link tab or, if it was already open, flips between the
      		// default and effect tabs. The in clip then plays, and WindowSwitch(WINDOW_LINK)
      		// redraws even though the link window may already be current.
      		if( Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_SWITCH_LINK] && lTouchSwitchLink == false )
      		{
      			lWindowTriger = WINDOW_LINK;
				SwitchLinkTab( true );
				SwitchLinkTabAnimation();
      		}
      		// The second link switch, on the inactive tab, takes the same path, so touching either
      		// one while the link window is open flips the tab.
      		if( Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_SWITCH_LINK2] && lTouchLinkTab2 == false )
      		{
      			lWindowTriger = WINDOW_LINK;
				SwitchLinkTab( true );
				SwitchLinkTabAnimation();
      		}
      		
			if( lWindowTriger >= 0 )
			{
				WindowSwitch( lWindowTriger );
				SoundUtil.PlaySE( SEID.SE_MM_A03_TAB );
			}
		}


        // Back fires from the back-button input or from a release on ButtonBack or TouchBackSpace;
        // a release counts only when m_TouchObjectReleaseEqualTriger is true.
        bool lBackTrigger = false;

		if( lTouchMeshObject == false )
		{
	        if( Input2DManager.Instance.m_BackButonInputTrigger == true )
	        {
	            lBackTrigger = true;
	        }

	        if( Input2DManager.Instance.m_TouchObjectRelease != null )		
	        {
	        	if( Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
	        	{
	            	if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK] ||
	                	Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK_2] )
			        {
	                    lBackTrigger = true;
			        }
			    }
	        }

	        if( lBackTrigger == true )
	        {
	            // Tries to return to the page stored in MainMenuParam.m_CharaDetailBack; if that
	            // request is refused, it falls back to SEQ_QUEST_SELECT_AREA_STORY. The return
	            // sound plays either way.
	            bool lAddBack = Singleton<MainMenuManager>.Instance.AddSwitchRequest( MainMenuParam.m_CharaDetailBack, false, true );
	            if( lAddBack == false )
	            {
	                Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false, false );
	            }

	            SoundUtil.PlaySE(SEID.SE_MENU_RET);
	        }
	    }

    }


    /// <summary>
    /// Asks the loader to destroy its mesh but keeps the component, which
    /// PageSwitchEventEnableAfter reuses on the next entry.
    /// </summary>
    void DestroyObject()
    {
   		if( m_AssetAutoSet != null )
   		{
   			m_AssetAutoSet.DestroyCharaMesh();
   		}
   	}

    /// <summary>
    /// Closes the asset-bundle loading indicator when the page is left, in case Update started it
    /// and the mesh never became ready; always returns false whatever the base returns.
    /// </summary>
    public override bool PageSwitchEventDisableAfter( MAINMENU_SEQ eNextMainMenuSeq )
    {
        base.PageSwitchEventDisableAfter( eNextMainMenuSeq );

		if( Singleton<LoadingManager>.Instance != null )
		{
			Singleton<LoadingManager>.Instance.RequestLoadingFinish( LOADING_TYPE.ASSETBUNDLE );
		}

        return false;
    }

    /// <summary>
    /// Runs on every switch. On deactivation it only destroys the mesh; on activation it fills all
    /// three windows from MainMenuParam and opens the status window.
    /// </summary>
    protected override void PageSwitchSetting( bool bActive, bool bBack )
    {
        base.PageSwitchSetting( bActive, bBack );

        // The mesh is destroyed before the active check, so it is dropped both when leaving and
        // before showing another character.
        DestroyObject();

        if( bActive == false )
        {
            return ;
        }

        // Clears the caption, the cut-in and the under message for this page.
        MainMenuFixPlayerParam.CaptionRequest( MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_NONE, null );
        MainMenuFixPlayerParam.CaptionUnitCutinRequest( MainMenuFixPlayerParam.CAPTION_CUTIN_TYPE.CUTIN_NONE, 0 );
        MainMenuFixPlayerParam.UnderMsgRequest( string.Empty );

        // パラメータをセットする
        uint lCharaID 		= MainMenuParam.m_CharaDetailCharaID;
        // Level and exp drive the level label and next-exp gauge; everything else comes from
        // master data or CharaOnce.
        uint lCharaLV 		= MainMenuParam.m_CharaDetailCharaLevel;
        uint lCharaExp 		= MainMenuParam.m_CharaDetailCharaExp;

        MasterDataParamChara lCharaParam  = MasterDataUtil.GetCharaParamFromID( lCharaID );
        // With no master entry for the ID, the method returns before touching any label, tab or
        // window, so the page keeps whatever it showed last.
        if( lCharaParam == null )
        {
            Debug.LogError( "SelectUnit MasterData Is None! - " + lCharaID );
            return ;
        }

		// リンクの表示をリセット
		m_LinkTabActive = false;
		// Every entry starts on the default link tab with the tab closed, the default titles, and
		// the inactive tab hidden.
		m_LinkTabDefaultNow = LINK_TAB_DEFAULT;
		SwitchLinkTabTitle();
		UnityUtil.SetObjectEnabledOnce( m_ReferObject[OBJECT_LINK_TAB_INACTIVE], false );

		CharaOnce lCharaOnce = new CharaOnce();
		// Only link type 2 passes partner data from MainMenuParam into CharaOnce; every other type
		// builds it with zero link values. Link type 1 instead takes its link ID straight from
		// MainMenuParam further down.
		if( MainMenuParam.m_CharaDetailCharaLinkTYPE == 2 )
		{
			lCharaOnce.CharaSetupFromID(
				MainMenuParam.m_CharaDetailCharaID,
				(int)MainMenuParam.m_CharaDetailCharaLevel,
				(int)MainMenuParam.m_CharaDetailCharaLBSkillLV,
				(int)MainMenuParam.m_CharaDetailCharaAddPow,
				(int)MainMenuParam.m_CharaDetailCharaAddHP,
				MainMenuParam.m_CharaDetailCharaLinkID,
				(int)MainMenuParam.m_CharaDetailCharaLinkLv,
				(int)MainMenuParam.m_CharaDetailCharaLinkAddPow,
				(int)MainMenuParam.m_CharaDetailCharaLinkAddHP,
				(int)MainMenuParam.m_CharaDetailCharaLinkPoint );
		}
		else
		{
			lCharaOnce.CharaSetupFromID(
				MainMenuParam.m_CharaDetailCharaID,
				(int)MainMenuParam.m_CharaDetailCharaLevel,
				(int)MainMenuParam.m_CharaDetailCharaLBSkillLV,
				(int)MainMenuParam.m_CharaDetailCharaAddPow,
				(int)MainMenuParam.m_CharaDetailCharaAddHP,
				0,
				0,
				0,
				0,
				0 );
		}

		// 変数
		string lCharaHPStr			= string.Empty + lCharaOnce.m_CharaHP;
		// Base HP and attack come from CharaOnce. The plus text is built only for additions above
		// zero, so the second format argument is empty otherwise.
		string lCharaPowStr			= string.Empty + lCharaOnce.m_CharaPow;
		string lFormat				= GameTextUtil.GetText( "CHARA_DETAIL_FORMAT_PLUS" );
		string lHpBonus				= string.Empty;
		string lPowBonus			= string.Empty;

		// 変数に加算プラスのパラメータを入れる
		if( MainMenuParam.m_CharaDetailCharaAddPow > 0 )
		{
			// For example, with CHARA_DETAIL_FORMAT_PLUS as the format and an attack addition of
			// 5, lPowBonus is that text formatted with 5; with 0 it stays empty.
			lPowBonus = string.Format( lFormat, MainMenuParam.m_CharaDetailCharaAddPow );
		}
		if( MainMenuParam.m_CharaDetailCharaAddHP > 0 )
		{
			lHpBonus = string.Format( lFormat, MainMenuParam.m_CharaDetailCharaAddHP );
		}

		// リンク情報の作成
		int lJyanuPri				= lCharaParam.party_cost;
		// The shown cost is this character's party_cost plus the link partner's cost when
		// CharaOnce has a partner. With party_cost 10 and GetLinkUnitCost returning 3, the label
		// shows 13.
		if( lCharaOnce.m_LinkParam.m_CharaID != 0 )
		{
			lJyanuPri += CharaLinkUtil.GetLinkUnitCost( lCharaOnce.m_LinkParam.m_CharaID );
		}

		// Level is shown against the master maximum, e.g. 35 / 50.
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_LEVEL], string.Empty + lCharaLV + " / " + lCharaParam.level_max );

		// ここから表示
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_NAME], lCharaParam.name );
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_ID], lCharaParam.draw_id );
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_HP], string.Format( GameTextUtil.GetText( "UNIT_STATUS_FORMAT" ), lCharaHPStr, lHpBonus ) );
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_ATK], string.Format( GameTextUtil.GetText( "UNIT_STATUS_FORMAT" ), lCharaPowStr, lPowBonus ) );
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_COST], lJyanuPri );
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_PROFILE], lCharaParam.detail );

		// レアリティー
        string lRareStr = "RR_01";
        // Rarity 0 to 6 maps to text keys RR_01 to RR_07; any other value keeps the RR_01 default.
        switch( lCharaParam.rare )
        {
        case 0: 
            lRareStr = "RR_01";
            break;
        case 1: 
            lRareStr = "RR_02";
            break;
        case 2: 
            lRareStr = "RR_03";
            break;
        case 3: 
            lRareStr = "RR_04";
            break;
        case 4: 
            lRareStr = "RR_05";
            break;
        case 5: 
            lRareStr = "RR_06";
            break;
        case 6: 
            lRareStr = "RR_07";
            break;
        }
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_RARE], Singleton<GameTextManager>.Instance.GetText( lRareStr ) );

		// ELEMENT
        string lElementStr = "ELEM_NAUGHT";
        // Elements 1 to 7 map to text keys; any other value keeps ELEM_NAUGHT, the same result as
        // 1. The cost-icon switch below uses the same integer keys 1 to 7.
        switch( lCharaParam.element )
        {
        case 2: 
            lElementStr = "ELEM_FIRE";
            break;
        case 3: 
            lElementStr = "ELEM_WATER";
            break;
        case 6: 
            lElementStr = "ELEM_WIND";
            break;
        case 5: 
            lElementStr = "ELEM_DARK";
            break;
        case 4: 
            lElementStr = "ELEM_LIGHT";
            break;
        case 1: 
            lElementStr = "ELEM_NAUGHT";
            break;
        case 7: 
            lElementStr = "ELEM_HEAL";
            break;
        }
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_TYPE], Singleton<GameTextManager>.Instance.GetText( lElementStr ) );

		// NextExp
		if( lCharaLV >= lCharaParam.level_max )
		{
        	// At or past the level cap, the label shows the max word and the gauge is full.
        	UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_EXP_NEXT], GameTextUtil.GetText( "UNIT_DETAIL_LV_MAX_WORD" ) );
			UnityUtil.SetUIGaugeValue( m_ReferObject[OBJECT_CHARA_EXP_NEXT_GAUGE], 1.0f );
		}
		else
		{
			// Exp totals at the current and next level come from CharaUtil; the gauge is the share
			// of that span already earned.
			int lExpCurrentLV = CharaUtil.GetStatusValue( lCharaParam, (int)lCharaLV, CharaUtil.VALUE.EXP );
			int lExpEndLV = CharaUtil.GetStatusValue( lCharaParam, (int)lCharaLV + 1, CharaUtil.VALUE.EXP );
			// Need = next-level total minus current exp. With totals 1000 and 1500 and exp 1200,
			// need is 300, range is 500, and the gauge is (500 - 300) / 500 = 0.4.
			int lNeedExp = (int)( lExpEndLV - lCharaExp );		
			int lExpRange = lExpEndLV - lExpCurrentLV;
			float lExpGaugeValue = (float)( lExpRange - lNeedExp ) / (float)lExpRange;

			// Exp above the next-level total would give a negative need, so it is shown as 0.
			if( lNeedExp <= 0 )
			{
				lNeedExp = 0;
			} 
			// The gauge is computed from the unclamped need and then clamped to 0..1 on its own.
			if( lExpGaugeValue <= 0.0f )
			{
				lExpGaugeValue = 0.0f;
			}
			if( lExpGaugeValue >= 1.0f )
			{
				lExpGaugeValue = 1.0f;
			}

        	UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_EXP_NEXT], lNeedExp );
			UnityUtil.SetUIGaugeValue( m_ReferObject[OBJECT_CHARA_EXP_NEXT_GAUGE], lExpGaugeValue );
		}

		// Race text is built from kind and sub_kind.
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_CHARA_RACE], GameTextUtil.GetKindToText( lCharaParam.kind, lCharaParam.sub_kind ) );


		// リーダースキル
		MasterDataSkillLeader lLeaderSkill = MasterDataUtil.GetLeaderSkillParamFromID( lCharaParam.skill_leader );
		// Missing leader skill data shows "-" in both labels.
		if( lLeaderSkill != null )
		{
       		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LEADER_NAME], lLeaderSkill.name );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LEADER_DETAIL], lLeaderSkill.detail );
		}
		else
		{
       		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LEADER_NAME], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LEADER_DETAIL], "-" );
		}

		// リミットブレイク
		MasterDataSkillLimitBreak lSkillLimitBreak = MasterDataUtil.GetLimitBreakSkillParamFromID( lCharaParam.skill_limitbreak );
		// Missing limit-break data shows "-" for name and detail and a single space for level and
		// turn.
		if( lSkillLimitBreak != null )
		{
       		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LIMITB_NAME], lSkillLimitBreak.name );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LIMITB_DETAIL], lSkillLimitBreak.detail );

			string lLimitLVStr = string.Empty;
			// Turns shown are use_turn minus the stored skill level, e.g. use_turn 12 and level 3
			// give 9.
			string lLimitTurnStr = string.Format( GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_TURN"), lSkillLimitBreak.use_turn - MainMenuParam.m_CharaDetailCharaLBSkillLV );

			// At or above level_max the level label shows the max text; otherwise it shows the
			// stored level plus one, e.g. stored 3 shows 4.
			if( lSkillLimitBreak.level_max <= MainMenuParam.m_CharaDetailCharaLBSkillLV )
			{
        		lLimitLVStr = GameTextUtil.GetText( "UNIT_DETAIL_LIMITBREAK_LV_MAX" );
			}
			else
			{
        		lLimitLVStr = string.Format( GameTextUtil.GetText( "UNIT_DETAIL_LIMITBREAK_LV" ), MainMenuParam.m_CharaDetailCharaLBSkillLV + 1 );
			}

       		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LIMITB_LV], lLimitLVStr );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LIMITB_TURN], lLimitTurnStr );
		}
		else
		{
       		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LIMITB_NAME], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LIMITB_DETAIL], "-" );
       		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LIMITB_LV], " " );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_LIMITB_TURN], " " );
		}

		// スキル
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_TYPE], " " );
		// Both general rows are blanked and their flags cleared before filling, so a row that gets
		// no skill stays blank and is hidden later by WindowSwitch.
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_NAME], " " );
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_DETAIL], " " );

		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_TYPE], " " );
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_NAME], " " );
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_DETAIL], " " );

		for( int i = 0; i < m_SkillCostActive0.Length; ++i )
		{
			m_SkillCostActive0[i] = false;
		}
		for( int i = 0; i < m_SkillCostActive1.Length; ++i )
		{
			m_SkillCostActive1[i] = false;
		}
		m_LineActive0 = false;
		m_LineActive1 = false;

		// アクティブ
		int lActiveCount = 0;
		// Checks three sources in order: skill_active0, skill_active1, skill_passive. Each one
		// found takes the next free row (lActiveCount), so if active0 is missing, active1 lands in
		// row 0. If all three exist, the passive reaches the error branch and the loop stops
		// without showing it.
		for( int lSkillId = 0; lSkillId < 3; ++lSkillId )
		{
			MasterDataSkillActive lActiveSkill = null;
			MasterDataSkillPassive lPassiveSkill = null;

			if( lSkillId == 0 )
			{
				lActiveSkill = MasterDataUtil.GetActiveSkillParamFromID( lCharaParam.skill_active0 );
			}
			else if( lSkillId == 1 )
			{
				lActiveSkill = MasterDataUtil.GetActiveSkillParamFromID( lCharaParam.skill_active1 );
			}
			else if( lSkillId == 2 )
			{
				lPassiveSkill = MasterDataUtil.GetPassiveSkillParamFromID( lCharaParam.skill_passive );
			}

			// An ID with no master entry is skipped without using a row.
			if( lActiveSkill == null && lPassiveSkill == null )
			{
				continue;
			}

			// Defaults to row 0 indices; they are swapped for row 1 when one row is already used.
			int lObjectTYPE = OBJECT_SKILL_WIDEUSE_0_TYPE;
			int lObjectNAME = OBJECT_SKILL_WIDEUSE_0_NAME;
			int lObjectDETAIL = OBJECT_SKILL_WIDEUSE_0_DETAIL;
			int lObjectCOST1 = OBJECT_SKILL_WIDEUSE_0_COST1;
			int lObjectCOST2 = OBJECT_SKILL_WIDEUSE_0_COST2;
			int lObjectCOST3 = OBJECT_SKILL_WIDEUSE_0_COST3;
			int lObjectCOST4 = OBJECT_SKILL_WIDEUSE_0_COST4;
			int lObjectCOST5 = OBJECT_SKILL_WIDEUSE_0_COST5;
			int lObjectLINE = OBJECT_SKILL_WIDEUSE_0_LINE;

			if( lActiveCount == 0 )
			{
				// 0
			}
			else if( lActiveCount == 1 )
			{
				// 1
				lObjectTYPE = OBJECT_SKILL_WIDEUSE_1_TYPE;
				lObjectNAME = OBJECT_SKILL_WIDEUSE_1_NAME;
				lObjectDETAIL = OBJECT_SKILL_WIDEUSE_1_DETAIL;
				lObjectCOST1 = OBJECT_SKILL_WIDEUSE_1_COST1;
				lObjectCOST2 = OBJECT_SKILL_WIDEUSE_1_COST2;
				lObjectCOST3 = OBJECT_SKILL_WIDEUSE_1_COST3;
				lObjectCOST4 = OBJECT_SKILL_WIDEUSE_1_COST4;
				lObjectCOST5 = OBJECT_SKILL_WIDEUSE_1_COST5;
				lObjectLINE = OBJECT_SKILL_WIDEUSE_1_LINE;
			}
			else
			{
				Debug.LogError( "Skill Assign Error! ( Passive + Active ) > 2 ... " + lActiveCount );
				break;
			}

			// An active skill uses the active colour on name, type and line, marks its row line as
			// used, and sets up to five cost icons.
			if( lActiveSkill != null )
			{
				UnityUtil.SetUILabelValue( m_ReferObject[lObjectNAME], lActiveSkill.name );
				UnityUtil.SetUILabelValue( m_ReferObject[lObjectDETAIL], lActiveSkill.detail );
				UnityUtil.SetUILabelValue( m_ReferObject[lObjectTYPE], GameTextUtil.GetText( "WORD_SKILL_NORMAL" ) );
				UnityUtil.SetUILabelColor( m_ReferObject[lObjectNAME], m_cColorActiveSkill );
				UnityUtil.SetUILabelColor( m_ReferObject[lObjectTYPE], m_cColorActiveSkill );
				UnityUtil.SetUISpriteColor( m_ReferObject[lObjectLINE], m_cColorActiveSkill );

				if( lActiveCount == 0 )
				{
					m_LineActive0 = true;
				}
				if( lActiveCount == 1 )
				{
					m_LineActive1 = true;
				}

				// Cost values 1 to 7 pick a sprite; 0 or any other value leaves the slot hidden
				// with its flag false. For example, costs {2, 2, 0, 0, 0} enable two s_hi icons,
				// hide the last three slots and set the flags to true, true, false, false, false.
				int[] lCostTypes = new int[] {
					lActiveSkill.cost1,
					lActiveSkill.cost2,
					lActiveSkill.cost3,
					lActiveSkill.cost4,
					lActiveSkill.cost5
				};

				// The icon objects are picked again by lActiveCount; these are the same nodes as
				// the lObjectCOST* indices.
				GameObject[] lCostObjects = new GameObject[5];

				if( lActiveCount == 0 )
				{
					lCostObjects[0] = m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST1];
					lCostObjects[1] = m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST2];
					lCostObjects[2] = m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST3];
					lCostObjects[3] = m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST4];
					lCostObjects[4] = m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST5];
				}
				else
				{
					lCostObjects[0] = m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST1];
					lCostObjects[1] = m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST2];
					lCostObjects[2] = m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST3];
					lCostObjects[3] = m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST4];
					lCostObjects[4] = m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST5];
				}			

				for( int iCost = 0; iCost < lCostTypes.Length; ++iCost )
				{
					// A slot whose node was not found is skipped and its flag stays false.
					if( lCostObjects[iCost] == null )
					{
						continue;
					}

					string lAtlasSpriteName = string.Empty;
					switch( lCostTypes[iCost] )
					{
						case 1:
							lAtlasSpriteName = "s_mu";
							break;
						case 2:
							lAtlasSpriteName = "s_hi";
							break;
						case 3:
							lAtlasSpriteName = "s_mizu";
							break;
						case 6:
							lAtlasSpriteName = "s_kaze";
							break;
						case 4:
							lAtlasSpriteName = "s_hikari";
							break;
						case 5:
							lAtlasSpriteName = "s_yami";
							break;
						case 7:
							lAtlasSpriteName = "s_kaifuku";
							break;
						default:
							lAtlasSpriteName = string.Empty;
							break;
					}

					// NoneかどうかでATLAS変更
					if( lAtlasSpriteName.Length > 0 )
					{
						// The slot is re-enabled here because a previous character may have left
						// it hidden.
						UnityUtil.SetUIAtlasSprite( lCostObjects[iCost], lAtlasSpriteName );
						UnityUtil.SetObjectEnabled( lCostObjects[iCost], true );

						if( lActiveCount == 0 )
						{
							m_SkillCostActive0[iCost] = true;
						}
						if( lActiveCount == 1 )
						{
							m_SkillCostActive1[iCost] = true;
						}
					}
					else
					{
						UnityUtil.SetObjectEnabled( lCostObjects[iCost], false );
					}
				}

				// The count rises only after a skill is placed, so the next skill goes into the
				// next row.
				lActiveCount++;
			}
			else if( lPassiveSkill != null )
			{
				// A passive uses the passive colour, explicitly re-enables its line, and hides all
				// five cost slots; the cost flags stay false, so WindowSwitch keeps them hidden.
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectLINE], true );

				UnityUtil.SetUILabelValue( m_ReferObject[lObjectNAME], lPassiveSkill.name );
				UnityUtil.SetUILabelValue( m_ReferObject[lObjectDETAIL], lPassiveSkill.detail );
				UnityUtil.SetUILabelValue( m_ReferObject[lObjectTYPE], GameTextUtil.GetText( "WORD_SKILL_PASSIVE" ) );
				UnityUtil.SetUILabelColor( m_ReferObject[lObjectNAME], m_cColorPassiveSkill );
				UnityUtil.SetUILabelColor( m_ReferObject[lObjectTYPE], m_cColorPassiveSkill );
				UnityUtil.SetUISpriteColor( m_ReferObject[lObjectLINE], m_cColorPassiveSkill );

				if( lActiveCount == 0 )
				{
					m_LineActive0 = true;
				}
				if( lActiveCount == 1 )
				{
					m_LineActive1 = true;
				}

				// Incrementing before the cost hiding is harmless here, since the hiding uses the
				// lObjectCOST* indices captured earlier.
				lActiveCount++;

				// COST非表示
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST1], false );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST2], false );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST3], false );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST4], false );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST5], false );
			}
			else
			{
				// Clears the row and hides its line and costs.
				UnityUtil.SetUILabelValue( m_ReferObject[lObjectNAME], " " );
				UnityUtil.SetUILabelValue( m_ReferObject[lObjectDETAIL], " " );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectLINE], false );

				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST1], false );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST2], false );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST3], false );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST4], false );
				UnityUtil.SetObjectEnabled( m_ReferObject[lObjectCOST5], false );
			}
		}

		// リンク情報
		m_LinkUnit = LINK_NOTHING;
		// Link type 1 reads the partner ID from MainMenuParam; every other type uses the partner
		// stored in CharaOnce, which is non-zero only when type 2 passed one in.
		uint lLinkMasterID = 0;

		if( MainMenuParam.m_CharaDetailCharaLinkTYPE == 1 )
		{
			lLinkMasterID = MainMenuParam.m_CharaDetailCharaLinkID;
		}
		else
		{
			lLinkMasterID = lCharaOnce.m_LinkParam.m_CharaID;
		}

		// A link is shown only when the ID is non-zero and its master entry exists; otherwise
		// every link label falls back to "-".
		MasterDataParamChara lLinkCharaParam = MasterDataUtil.GetCharaParamFromID( lLinkMasterID );

		// リンク情報がある場合
		if( lLinkMasterID > 0 && lLinkCharaParam != null )
		{
			// リンク情報が引数から来るかそれともキャラ依存かを設定
			if( MainMenuParam.m_CharaDetailCharaLinkTYPE == 1 )
			{
				// リンクされた情報かどうか
				m_LinkUnit = LINK_INFO_BASE;

				// リンクされた情報が引数で来る
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_NAME], lLinkCharaParam.name );

				// Type 1 fills the Linked panel (LINK_INFO_BASE). Name and icon come from the link
				// partner's master data.
				UIAtlas lCharaIconAtlas = ResidentResourceUtil.GetCharaIconAtlas( lLinkCharaParam.fix_id, false );
				string lCharaSpriteName = ResidentResourceUtil.GetCharaIconSpriteName( lLinkCharaParam.fix_id );

				UnityUtil.SetUIAtlasSprite( m_ReferObject[OBJECT_LINKED_CHARA_ICON], lCharaIconAtlas, lCharaSpriteName );

				// The HP and attack rows pass the bonus value and the plus text as two format
				// arguments.
				string lLinkFormat = GameTextUtil.GetText( "LINK_UNIT_STATUS_FORMAT" );

				string lLinkedHPBonus = string.Empty;
				int lLinkedCharaPlusHP = lCharaOnce.m_CharaPlusHP;
				if( lLinkedCharaPlusHP > 0 )
				{
					lLinkedHPBonus = string.Format( lFormat, lLinkedCharaPlusHP );
				}
				// In this panel the HP and attack bonuses are computed from this character's own
				// master data and level, plus its own HP and attack additions held in CharaOnce.
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_HP], string.Format( lLinkFormat,
					CharaLinkUtil.GetLinkUnitBonusElement( lCharaParam, (int)lCharaLV, (int)CharaLinkConst.BONUS_LINK_HP ) + CharaLinkUtil.GetLinkUnitBonusPlus( lCharaOnce.m_CharaPlusHP, (int)CharaLinkConst.BONUS_LINK_HP ),
					lLinkedHPBonus ) );

				string lLinkedAtkBonus = string.Empty;
				int lLinkedCharaPlusPow = lCharaOnce.m_CharaPlusPow;
				if( lLinkedCharaPlusPow > 0 )
				{
					lLinkedAtkBonus = string.Format( lFormat, lLinkedCharaPlusPow );
				}
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_ATK], string.Format( lLinkFormat,
					CharaLinkUtil.GetLinkUnitBonusElement( lCharaParam, (int)lCharaLV, (int)CharaLinkConst.BONUS_LINK_ATK ) + CharaLinkUtil.GetLinkUnitBonusPlus( lCharaOnce.m_CharaPlusPow, (int)CharaLinkConst.BONUS_LINK_ATK ),
					lLinkedAtkBonus ) );

				// 自分がリンクしてる場合はリンク情報を表示
				float lLinkPower = ( (float)MainMenuParam.m_CharaDetailCharaLinkPoint * 0.01f );
				// The rate is the link point times 0.01 with one decimal: 7550 shows as 75.5 and
				// 10000 as 100.0. At 10000 or more the label turns light blue; below that it is
				// white.
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_LINKRATE], string.Format( GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), lLinkPower.ToString("F1") ) );
				
				if( MainMenuParam.m_CharaDetailCharaLinkPoint >= LINK_POINT_READY )
				{
					UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKED_CHARA_LINKRATE], m_cColorLightBlue );
				}
				else
				{
					UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKED_CHARA_LINKRATE], m_cColorWhite );
				}
				// Shows the same total cost that the status window shows.
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_COST], lJyanuPri.ToString() );
			}
			else
			{
				// ステータス内で設定されてる場合
				m_LinkUnit = LINK_INFO_LINK;

				// リンク情報
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_NAME], lLinkCharaParam.name );
				// Any other type fills the LinkInfo panel (LINK_INFO_LINK) from the partner: name,
				// level, HP and attack bonuses from the partner's master data, level and
				// additions, cost and icon.
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_LEVEL], lCharaOnce.m_LinkParam.m_CharaLv.ToString() );

				string lLinkFormat = GameTextUtil.GetText( "LINK_UNIT_STATUS_FORMAT" );

				string lPlusHPStr = string.Empty;
				int lPlusHP = lCharaOnce.m_LinkParam.m_CharaPlusHP;
				if( lPlusHP > 0 )
				{
					lPlusHPStr = string.Format( lFormat, lPlusHP );
				}
				// Here the bonus uses the partner's master data and level, not this character's as
				// in the type 1 branch.
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_HP], string.Format( lLinkFormat,
					CharaLinkUtil.GetLinkUnitBonusElement( lLinkCharaParam, lCharaOnce.m_LinkParam.m_CharaLv, (int)CharaLinkConst.BONUS_LINK_HP ) + CharaLinkUtil.GetLinkUnitBonusPlus( lCharaOnce.m_LinkParam.m_CharaPlusHP, (int)CharaLinkConst.BONUS_LINK_HP ),
					lPlusHPStr ) );

				string lPlusAtkStr = string.Empty;
				int lPlusAtk = lCharaOnce.m_LinkParam.m_CharaPlusPow;
				if( lPlusAtk > 0 )
				{
					lPlusAtkStr = string.Format( lFormat, lPlusAtk );
				}
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_ATK], string.Format( lLinkFormat,
					CharaLinkUtil.GetLinkUnitBonusElement( lLinkCharaParam, lCharaOnce.m_LinkParam.m_CharaLv, (int)CharaLinkConst.BONUS_LINK_ATK ) + CharaLinkUtil.GetLinkUnitBonusPlus( lCharaOnce.m_LinkParam.m_CharaPlusPow, (int)CharaLinkConst.BONUS_LINK_ATK ),
					lPlusAtkStr ) );

				// Shows only the partner's own party_cost, unlike the type 1 branch, which shows
				// the combined total.
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_COST], lLinkCharaParam.party_cost.ToString() );

				float lLinkPower = ( (float)lCharaOnce.m_LinkParam.m_CharaLinkPoint * 0.01f );
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_LINKRATE], string.Format( GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), lLinkPower.ToString("F1") ) );

				// Same light-blue threshold as the type 1 rate, applied to the partner's link
				// point.
				if( lCharaOnce.m_LinkParam.m_CharaLinkPoint >= LINK_POINT_READY )
				{
					UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINK_CHARA_LINKRATE], m_cColorLightBlue );
				}
				else
				{
					UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINK_CHARA_LINKRATE], m_cColorWhite );
				}

				UIAtlas lCharaIconAtlas = ResidentResourceUtil.GetCharaIconAtlas( lLinkCharaParam.fix_id, false );
				string lCharaSpriteName = ResidentResourceUtil.GetCharaIconSpriteName( lLinkCharaParam.fix_id );

				UnityUtil.SetUIAtlasSprite( m_ReferObject[OBJECT_LINK_CHARA_ICON], lCharaIconAtlas, lCharaSpriteName );

				// リンク情報2
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_RACEBONUS_NAME], GameTextUtil.GetKindToText( lLinkCharaParam.kind, lLinkCharaParam.sub_kind ) );
				// Race name and race bonus text come from the partner's master data.
				UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_RACEBONUS_DETAIL], CharaLinkUtil.GetLinkBonusRaceText( lLinkCharaParam ) );

				MasterDataSkillActive lLinkSkillActive = MasterDataUtil.GetActiveSkillParamFromID( lLinkCharaParam.link_skill_active );
				if( lLinkSkillActive != null )
				{
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_NAME], lLinkSkillActive.skill_link_name );
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_DETAIL], lLinkSkillActive.skill_link_detail );
					// Link skill odds are GetLinkSkillOdds times 0.01 with one decimal, e.g. 2500
					// shows as 25.0; with no link skill the odds label is empty.
					float lLinkSkillOdds = ( (float)CharaLinkUtil.GetLinkSkillOdds( lLinkSkillActive, lCharaOnce.m_LinkParam.m_CharaLinkPoint ) * 0.01f );
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_ODDS], string.Format( GameTextUtil.GetText("UNIT_DETAIL_LINK_ODDS_RATE"), lLinkSkillOdds.ToString("F1") ) );
				}
				else
				{
		        	UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_NAME], "-" );
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_DETAIL], "-" );
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_ODDS], string.Empty );
				}

				// The partner's link passive is shown as name and detail, or "-" when missing.
				MasterDataSkillPassive lLinkSkillPassive = MasterDataUtil.GetPassiveSkillParamFromID( lLinkCharaParam.link_skill_passive );
				if( lLinkSkillPassive != null )
				{
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_PASSIVE_NAME], lLinkSkillPassive.name );
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_PASSIVE_DETAIL], lLinkSkillPassive.detail );
				}
				else
				{
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_PASSIVE_NAME], "-" );
					UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_PASSIVE_DETAIL], "-" );
				}
			}
		}
		else
		{
			// リンクしていないときの表示
			m_LinkUnit = LINK_NOTHING;

			// No link: the LinkInfo labels show "-", the rate and odds are empty, and the rate
			// goes back to white.
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_NAME], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_LEVEL], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_HP], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_ATK], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_COST], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_CHARA_LINKRATE], string.Empty );
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINK_CHARA_LINKRATE], m_cColorWhite );

			// アイコン削除
			UISprite lSpriteNoLinkUnit = m_ReferObject[OBJECT_LINK_CHARA_ICON].GetComponent<UISprite>();
			// The icon is cleared on the UISprite itself; without a UISprite on the icon node,
			// GetComponent returns null and this line throws.
			lSpriteNoLinkUnit.spriteName = string.Empty;
			lSpriteNoLinkUnit.atlas = null;

			// リンク情報2
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_RACEBONUS_NAME], "-" );
			// Race, skill and passive labels are reset so a previous character's link data does
			// not remain.
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_RACEBONUS_DETAIL], "-" );

        	UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_NAME], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_DETAIL], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_SKILL_ODDS], string.Empty );

			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_PASSIVE_NAME], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_PASSIVE_DETAIL], "-" );

			// リンクCHARABASE
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_NAME], "-" );
			// The Linked panel's name, HP, attack and cost are reset too; WindowSwitch shows
			// neither panel for LINK_NOTHING, but the NotLink panel relies on these being cleared.
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_HP], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_ATK], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKED_CHARA_COST], "-" );

			// アイコン削除
			UISprite lSpriteNoLinkUnit2 = m_ReferObject[OBJECT_LINKED_CHARA_ICON].GetComponent<UISprite>();
			// Same direct sprite clearing as above, for the Linked panel's icon.
			lSpriteNoLinkUnit2.spriteName = string.Empty;
			lSpriteNoLinkUnit2.atlas = null;
		}

		// リンク部分の強化後表示情報を作る
		SetLinkEffectInfo( lCharaParam, lCharaOnce );

		// ウインドウを切り替える
		WindowSwitch( WINDOW_NONE );
		// The WINDOW_NONE call only sets m_WindowNow to -1, so the status call always counts as a
		// change and re-enables the status window even if status was already current.
		WindowSwitch( WINDOW_STATUS );

    }

    /// <summary>
    /// Attaches the mesh loader once, paused with scale-up and positioning flags set, then hands it
    /// the character ID on every entry. Update later sees the mesh ready, unpauses it and plays the
    /// fade. Always returns false whatever the base returns.
    /// </summary>
    public override bool PageSwitchEventEnableAfter()
    {
        base.PageSwitchEventEnableAfter();

		// Without a mesh node no loader is created, and Update skips all loading handling.
		if( m_ReferObject[OBJECT_CHARA_MESH] != null )
		{
			if( m_AssetAutoSet == null )
			{
				m_AssetAutoSet = m_ReferObject[OBJECT_CHARA_MESH].AddComponent<AssetAutoSetCharaMesh>();
				m_AssetAutoSet.m_AssetBundleAttachPause = true;
				m_AssetAutoSet.m_AssetBundleMeshScaleUp = true;
				m_AssetAutoSet.m_AssetBundleMeshPosition = true;
			}

			m_AssetAutoSet.SetCharaID( MainMenuParam.m_CharaDetailCharaID, true );
		}

        return false;
    }

    /// <summary>
    /// Redraws only when the window changes, except the link window, which always redraws so that a
    /// flipped link tab takes effect. The new id is stored before the switch, including values the
    /// switch rejects.
    /// </summary>
    void WindowSwitch( int nWindowType )
    {
        //----------------------------------
        // ウインドウを切り替える
        //----------------------------------
        if( m_WindowNow != nWindowType || nWindowType == WINDOW_LINK )
        {
            // ウインドウを代入する
            m_WindowNow = nWindowType;

            switch( nWindowType )
            {
                // 全非表示
                case WINDOW_NONE:
                    // WINDOW_NONE leaves every window in its current state; it exists to force the
                    // next call to count as a change.
                    break;

                // スキル
                case WINDOW_SKILL:
                    UnityUtil.SetObjectEnabled( m_WindowCurrentSkill, true );
                    UnityUtil.SetObjectEnabled( m_WindowCurrentStatus, false );
					UnityUtil.SetObjectEnabled( m_WindowCurrentLink, false );
					break;
                // ステータス
                case WINDOW_STATUS:
                    UnityUtil.SetObjectEnabled( m_WindowCurrentSkill, false );
                    UnityUtil.SetObjectEnabled( m_WindowCurrentStatus, true );
					UnityUtil.SetObjectEnabled( m_WindowCurrentLink, false );
					break;
				// リンク
				case WINDOW_LINK:
                    UnityUtil.SetObjectEnabled( m_WindowCurrentSkill, false );
                    UnityUtil.SetObjectEnabled( m_WindowCurrentStatus, false );
					UnityUtil.SetObjectEnabled( m_WindowCurrentLink, true );
					// On the effect tab, the three current-link panels are hidden and either
					// LinkEffect or NotLinkEffect is shown, depending on m_LinkEffectEnable. On
					// the default tab, both effect panels are hidden and one of Linked, LinkInfo
					// or NotLink is shown, chosen by m_LinkUnit.
					if( m_LinkTabDefaultNow == LINK_TAB_EFFECT )
					{
				        UnityUtil.SetObjectEnabled( m_WindowLinkNothing, false );
						UnityUtil.SetObjectEnabled( m_WindowLinkLinked, false );
						UnityUtil.SetObjectEnabled( m_WindowLinkInfo, false );
						if( m_LinkEffectEnable )
						{
							UnityUtil.SetObjectEnabled( m_WindowLinkEffect, true );
							UnityUtil.SetObjectEnabled( m_WindowLinkEfNothing, false );
						}
						else
						{
							UnityUtil.SetObjectEnabled( m_WindowLinkEffect, false );
							UnityUtil.SetObjectEnabled( m_WindowLinkEfNothing, true );
						}
					}
					else
					{
						UnityUtil.SetObjectEnabled( m_WindowLinkEffect, false );
						UnityUtil.SetObjectEnabled( m_WindowLinkEfNothing, false );
						if( m_LinkUnit == LINK_INFO_BASE )
						{
					        UnityUtil.SetObjectEnabled( m_WindowLinkNothing, false );
							UnityUtil.SetObjectEnabled( m_WindowLinkLinked, true );
							UnityUtil.SetObjectEnabled( m_WindowLinkInfo, false );
						}
						else if( m_LinkUnit == LINK_INFO_LINK )
						{
					        UnityUtil.SetObjectEnabled( m_WindowLinkNothing, false );
							UnityUtil.SetObjectEnabled( m_WindowLinkLinked, false );
							UnityUtil.SetObjectEnabled( m_WindowLinkInfo, true );
						}
						else
						{
					        UnityUtil.SetObjectEnabled( m_WindowLinkNothing, true );
							UnityUtil.SetObjectEnabled( m_WindowLinkLinked, false );
							UnityUtil.SetObjectEnabled( m_WindowLinkInfo, false );
						}
					}
					break;

                default:
                    Debug.LogError( "WindowSwitch Type Error!" );
                    break;
            }

			// コスト部分の消去
			if( m_WindowNow == WINDOW_SKILL )
			{
				// Runs only for the skill window, and only hides: slots and lines not flagged by
				// the last PageSwitchSetting are disabled, while flagged ones keep the state set
				// during that fill.
				if( m_SkillCostActive0[0] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST1], false );
				}
				if( m_SkillCostActive0[1] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST2], false );
				}
				if( m_SkillCostActive0[2] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST3], false );
				}
				if( m_SkillCostActive0[3] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST4], false );
				}
				if( m_SkillCostActive0[4] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_COST5], false );
				}

				if( m_SkillCostActive1[0] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST1], false );
				}
				if( m_SkillCostActive1[1] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST2], false );
				}
				if( m_SkillCostActive1[2] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST3], false );
				}
				if( m_SkillCostActive1[3] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST4], false );
				}
				if( m_SkillCostActive1[4] == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_COST5], false );
				}

				if( m_LineActive0 == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_0_LINE], false );
				}			

				if( m_LineActive1 == false )
				{
					UnityUtil.SetObjectEnabled( m_ReferObject[OBJECT_SKILL_WIDEUSE_1_LINE], false );
				}			
			}
		}
	}

	/// <summary>
	/// Flips between the default and effect tabs only when called with true while the tab is
	/// already open. Example: from status, a link touch opens DEFAULT; a second touch gives EFFECT;
	/// a third gives DEFAULT. A skill touch then closes the tab, and the next link touch reopens it
	/// on the current tab without flipping.
	/// </summary>
	void SwitchLinkTab( bool bLinkTabActive )
	{
		if( bLinkTabActive && m_LinkTabActive )
		{
			if( m_LinkTabDefaultNow == LINK_TAB_DEFAULT )
			{
				m_LinkTabDefaultNow = LINK_TAB_EFFECT;
			}
			else
			{
				m_LinkTabDefaultNow = LINK_TAB_DEFAULT;
			}
		}

		// Stored after the flip test, so that test sees whether the tab was open before this call.
		m_LinkTabActive = bLinkTabActive;

		SwitchLinkTabTitle();
	}

	/// <summary>
	/// The base label and the active tab show the current tab's title; the inactive tab shows the
	/// other title.
	/// </summary>
	void SwitchLinkTabTitle()
	{
		if( m_LinkTabDefaultNow == LINK_TAB_EFFECT )
		{
			// 強化時
     		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_TAB_BASE_ACTIVE], GameTextUtil.GetText( "UNIT_DETAIL_LINK_EFFECT_TITLE" ) );
     		// Tab label children are found by name on every call, not cached.
     		UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( m_ReferObject[OBJECT_LINK_TAB_ACTIVE], "WindowTabLabel" ), GameTextUtil.GetText( "UNIT_DETAIL_LINK_EFFECT_TITLE" ) );
     		UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( m_ReferObject[OBJECT_LINK_TAB_INACTIVE], "WindowTabLabel" ), GameTextUtil.GetText( "WORD_LINK" ) );
		}
		else
		{
			// 通常時
     		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINK_TAB_BASE_ACTIVE], GameTextUtil.GetText( "WORD_LINK" ) );
     		UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( m_ReferObject[OBJECT_LINK_TAB_ACTIVE], "WindowTabLabel" ), GameTextUtil.GetText( "WORD_LINK" ) );
     		UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( m_ReferObject[OBJECT_LINK_TAB_INACTIVE], "WindowTabLabel" ), GameTextUtil.GetText( "UNIT_DETAIL_LINK_EFFECT_TITLE" ) );
		}
	}

	void SwitchLinkTabAnimation()
	{
		// Opening re-enables the inactive tab if hidden, then plays the in clip; closing plays the
		// out clip without disabling the object.
		if( m_LinkTabActive )
		{
			// アニメーションでエフェクトを移動
			if( !UnityUtil.ChkObjectEnabled( m_ReferObject[OBJECT_LINK_TAB_INACTIVE] ) )
			{
				// むしろ消えていたら再表示
				UnityUtil.SetObjectEnabledOnce( m_ReferObject[OBJECT_LINK_TAB_INACTIVE], true );
			}
			m_LinkTabAnimation.Play( "UnitDetailLinkTabIn" );
		}
		else
		{
			m_LinkTabAnimation.Play( "UnitDetailLinkTabOut" );
		}
	}

	// エフェクト用の値を入れる
	void SetLinkEffectInfo( MasterDataParamChara cCharaMasterData, CharaOnce cCharaOnce )
	{
		// Fills the effect preview from this character's own values. The preview runs only when
		// link_enable is 2; otherwise it sets m_LinkEffectEnable false and returns without
		// touching labels, so WindowSwitch shows NotLinkEffect on the effect tab.
		if( cCharaMasterData.link_enable == 2 )
		{
			m_LinkEffectEnable = true;
		}
		else
		{
			m_LinkEffectEnable = false;
			return;
		}

		// Level, additions and cost come from MainMenuParam and this character's master data, not
		// from a link partner.
		int lCharaID = (int)MainMenuParam.m_CharaDetailCharaID;
		int lCharaLv = (int)MainMenuParam.m_CharaDetailCharaLevel;
		int lCharaAddHp = (int)MainMenuParam.m_CharaDetailCharaAddHP;
		int lCharaAddPow = (int)MainMenuParam.m_CharaDetailCharaAddPow;
		int lCharaCost = cCharaMasterData.party_cost;

		uint lCharaFixID = cCharaMasterData.fix_id;

		string lLinkFormat = string.Empty;
		// Link type 1 uses the normal link format; every other type uses the gray variant,
		// matching the gray colouring applied at the end.
		if( MainMenuParam.m_CharaDetailCharaLinkTYPE == 1 )
		{
			lLinkFormat = GameTextUtil.GetText( "LINK_UNIT_STATUS_FORMAT" );
		}
		else
		{
			lLinkFormat = GameTextUtil.GetText( "LINK_UNIT_STATUS_GRAY_FORMAT" );
		}

		string lFormat					= GameTextUtil.GetText( "CHARA_DETAIL_FORMAT_PLUS" );

		// LVの値
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_CHARA_LEVEL], string.Empty + lCharaLv );

		// HPの値
		string lBonusHPStr = string.Empty;
		if( lCharaAddHp > 0 )
		{
			lBonusHPStr = string.Format( lFormat, lCharaAddHp );
		}
		// The HP bonus is looked up by fix_id and level, plus this character's HP addition; attack
		// follows the same pattern.
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_CHARA_HP], string.Format( lLinkFormat, CharaLinkUtil.GetLinkUnitBonusElement( lCharaFixID, lCharaLv, (int)CharaLinkConst.BONUS_LINK_HP ) + CharaLinkUtil.GetLinkUnitBonusPlus( lCharaAddHp, (int)CharaLinkConst.BONUS_LINK_HP ), lBonusHPStr ) );
		
		// ATKの値
		string lBonusPowStr = string.Empty;
		if( lCharaAddPow > 0 )
		{
			lBonusPowStr = string.Format( lFormat, lCharaAddPow );
		}
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_CHARA_ATK], string.Format( lLinkFormat, CharaLinkUtil.GetLinkUnitBonusElement( lCharaFixID, lCharaLv, (int)CharaLinkConst.BONUS_LINK_ATK ) + CharaLinkUtil.GetLinkUnitBonusPlus( lCharaAddPow, (int)CharaLinkConst.BONUS_LINK_ATK ), lBonusPowStr ) );

		// COSTの値
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_CHARA_COST], lCharaCost.ToString() );

		// Stays 0 unless link type is 1, so for other types the odds below are computed at link
		// point 0.
		uint lLinkPoint = 0;

		if( MainMenuParam.m_CharaDetailCharaLinkTYPE == 1 )
		{
			lLinkPoint = MainMenuParam.m_CharaDetailCharaLinkPoint;
			// LINKの値
			float lLinkPower = ( (float)lLinkPoint * 0.01f );

			// Same 0.01 scaling and 10000 light-blue threshold as the link panels.
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_CHARA_LINKRATE], string.Format( GameTextUtil.GetText("UNIT_DETAIL_LINK_POINT_RATE"), lLinkPower.ToString("F1") ) );

			if( lLinkPoint >= LINK_POINT_READY )
			{
				UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_CHARA_LINKRATE], m_cColorLightBlue );
			}
			else
			{
				UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_CHARA_LINKRATE], m_cColorWhite );
			}
		}
		else
		{
			// Other types show the INFO_EMPTY text in white instead of a rate.
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_CHARA_LINKRATE], GameTextUtil.GetText("INFO_EMPTY") );
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_CHARA_LINKRATE], m_cColorWhite );
		}

		// リンク最大時の種族情報
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_RACEBONUS_NAME], GameTextUtil.GetKindToText( cCharaOnce.kind, cCharaOnce.kind_sub ) );
		// Race name comes from CharaOnce's kind and kind_sub; the bonus text comes from master
		// data.
		UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_RACEBONUS_DETAIL], CharaLinkUtil.GetLinkBonusRaceText( cCharaMasterData ) );

		// リンク最大時のアクティブスキル情報
		MasterDataSkillActive lLinkActiveSkill = MasterDataUtil.GetActiveSkillParamFromID( cCharaMasterData.link_skill_active );
		// Uses this character's own link skill, with odds at lLinkPoint; a missing skill shows "-"
		// and empty odds.
		if( lLinkActiveSkill != null )
		{
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_SKILL_NAME], lLinkActiveSkill.skill_link_name );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_SKILL_DETAIL], lLinkActiveSkill.skill_link_detail );
			float lLinkActiveOdds = ( (float)CharaLinkUtil.GetLinkSkillOdds( lLinkActiveSkill, (int)lLinkPoint ) * 0.01f );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_SKILL_ODDS], string.Format( GameTextUtil.GetText("UNIT_DETAIL_LINK_ODDS_RATE"), lLinkActiveOdds.ToString("F1") ) );
		}
		else
		{
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_SKILL_NAME], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_SKILL_DETAIL], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_SKILL_ODDS], string.Empty );
		}

		// リンク最大時のパッシブスキル情報
		MasterDataSkillPassive lLinkPassiveSkill = MasterDataUtil.GetPassiveSkillParamFromID( cCharaMasterData.link_skill_passive );
		// This character's own link passive, or "-" when missing.
		if( lLinkPassiveSkill != null )
		{
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_PASSIVE_NAME], lLinkPassiveSkill.name );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_PASSIVE_DETAIL], lLinkPassiveSkill.detail );
		}
		else
		{
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_PASSIVE_NAME], "-" );
			UnityUtil.SetUILabelValue( m_ReferObject[OBJECT_LINKEF_PASSIVE_DETAIL], "-" );
		}

		// リンク情報で白ある系のカラーを変更する
		if( MainMenuParam.m_CharaDetailCharaLinkTYPE == 1 )
		{
			// オブジェクト
			string lLineObjectColor = "mm_line_white";

			// LABEL Color
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_RACEBONUS_NAME], m_cColorWhite );
			// Type 1 colours the preview fully: white labels, purple link-bonus titles, light-blue
			// race, yellow skill and stamina line sprites.
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_SKILL_NAME], m_cColorWhite );
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_SKILL_ODDS], m_cColorWhite );
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_PASSIVE_NAME], m_cColorWhite );

			// LINK BONUS
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusEf, "LinklType" ), m_cColorPurple2 );
			// Line sprites are set by sprite name; lLineObjectColor supplies the second line in
			// each section.
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkBonusEf, "LineTitle" ), "mm_line_purple_leaderskill" );
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkBonusEf, "LineLinkBonus" ), lLineObjectColor );

			// All five stat titles of the bonus section share the purple colour.
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusLevelEf, "LinkBonusTitle" ), m_cColorPurple );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusHPEf, "LinkBonusTitle" ), m_cColorPurple );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusAtkEf, "LinkBonusTitle" ), m_cColorPurple );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusCostEf, "LinkBonusTitle" ), m_cColorPurple );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusLinkRateEf, "LinkBonusTitle" ), m_cColorPurple );

			// LINK RACE BONUS
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkRaceBonusEf, "LinkBonusType" ), m_cColorLightBlue );
			// The race section gets light-blue type text and a light-blue title line.
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkRaceBonusEf, "LineTitle" ), "mm_line_lightblue" );
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkRaceBonusEf, "LineLinkRaceBonus" ), lLineObjectColor );

			// LINK SKILL
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkSkillEf, "LinkSkillType" ), m_cColorActiveSkill );
			// The skill section reuses the active-skill colour used in the skill window.
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkSkillEf, "LinkSkillOddsTitle" ), m_cColorActiveSkill );
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkSkillEf, "LineTitle" ), "mm_line_yellow" );
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkSkillEf, "LineSKill" ), lLineObjectColor );

			// LINK PASSIVE
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkPassiveEf, "LinkSkillType" ), m_cColorPassiveSkill );
			// The passive section has only a title line; there is no second line to set.
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkPassiveEf, "LineTitle" ), "mm_line_stamina" );
		}
		else
		{
			// Every other type grays out the same labels and line sprites, so the preview stays
			// visible but dimmed.
			string lLineObjectColor = "mm_line_gray";

			// Same four labels as the type 1 branch, set to gray.
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_RACEBONUS_NAME], m_cColorGray );
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_SKILL_NAME], m_cColorGray );
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_SKILL_ODDS], m_cColorGray );
			UnityUtil.SetUILabelColor( m_ReferObject[OBJECT_LINKEF_PASSIVE_NAME], m_cColorGray );

			// LINK BONUS
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusEf, "LinklType" ), m_cColorGray );
			// Both lines of each section get the gray sprite.
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkBonusEf, "LineTitle" ), lLineObjectColor );
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkBonusEf, "LineLinkBonus" ), lLineObjectColor );

			// All five stat titles go gray.
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusLevelEf, "LinkBonusTitle" ), m_cColorGray );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusHPEf, "LinkBonusTitle" ), m_cColorGray );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusAtkEf, "LinkBonusTitle" ), m_cColorGray );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusCostEf, "LinkBonusTitle" ), m_cColorGray );
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkBonusLinkRateEf, "LinkBonusTitle" ), m_cColorGray );

			// LINK RACE BONUS
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkRaceBonusEf, "LinkBonusType" ), m_cColorGray );
			// Race section lines in gray.
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkRaceBonusEf, "LineTitle" ), lLineObjectColor );
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkRaceBonusEf, "LineLinkRaceBonus" ), lLineObjectColor );

			// LINK SKILL
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkSkillEf, "LinkSkillType" ), m_cColorGray );
			// Skill type and odds title in gray.
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkSkillEf, "LinkSkillOddsTitle" ), m_cColorGray );
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkSkillEf, "LineTitle" ), lLineObjectColor );
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkSkillEf, "LineSKill" ), lLineObjectColor );

			// LINK PASSIBE
			UnityUtil.SetUILabelColor( UnityUtil.GetChildNode( m_LinkPassiveEf, "LinkSkillType" ), m_cColorGray );
			// Passive title line in gray, ending the gray branch; every node recoloured in the
			// type 1 branch is also reset here, so switching types between entries leaves no
			// colours behind.
			UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( m_LinkPassiveEf, "LineTitle" ), lLineObjectColor );
		}
	}

}
