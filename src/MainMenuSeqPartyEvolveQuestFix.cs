/*
 * Drives the screen that confirms an evolve quest party and starts that quest. PageSwitchSetting
 * runs when the page is activated. It checks the shared MainMenuParam selection and fills the five
 * party icons, the skill windows and the HP label, using the nodes that Start looked up. Each
 * frame, Update first services whichever stored dialog is open, then the tutorial locks, the back
 * and tab input, long presses and the start button; the start button checks stamina and premium
 * cost before setting m_BlendExec. While m_BlendExec is set, UpdateBlendExec sends the quest start
 * packet once and then polls m_PacketUniqueID until the result arrives. On success it loads the
 * game scene; on an error it clears both flags and stores a dialog for Update to handle.
 */
using System;
using UnityEngine;

/// <summary>
/// Update returns early when the inherited PageSwitchUpdate reports false, and PageSwitchSetting is
/// the activation hook that rebuilds the display.
/// </summary>
public class MainMenuSeqPartyEvolveQuestFix : MainMenuSeq
{
	/// <summary>
	/// WINDOW_NONE only records m_WindowNow without toggling either window, so a following switch
	/// to a real window is never skipped as a repeat.
	/// </summary>
	private const int WINDOW_NONE = -1;

	private const int WINDOW_LEADER_SKILL = 1;

	private const int WINDOW_FRIEND_SKILL = 2;

	/// <summary>
	/// Indices into m_LinkerObject; Start fills them in a different order from their numbering, and
	/// LINKER_MAX is the array length.
	/// </summary>
	private const int LINKER_BACK = 0;

	private const int LINKER_START_QUEST = 1;

	private const int LINKER_TAB_STATUS = 2;

	private const int LINKER_TAB_LEADER_SKILL = 3;

	private const int LINKER_TAB_FRIEND_SKILL = 4;

	private const int LINKER_TAB_QUEST = 5;

	private const int LINKER_PARTY_HP = 6;

	private const int LINKER_PARTY_COST = 7;

	private const int LINKER_START_QUEST_FIX = 8;

	private const int LINKER_MAX = 9;

	/// <summary>
	/// Zero means no start request is pending: UpdateBlendExec sends when it is zero and polls
	/// otherwise, and every result branch sets it back to zero.
	/// </summary>
	private uint m_PacketUniqueID;

	/// <summary>
	/// While true, Update ignores all screen input and calls UpdateBlendExec every frame. The start
	/// button, the premium confirmation and the stamina-finish dialog set it.
	/// </summary>
	private bool m_BlendExec;

	private GameObject m_WindowObjectLeaderSkill;

	private GameObject m_WindowObjectFriendSkill;

	/// <summary>
	/// Looked up from the quest id in PageSwitchSetting, then passed to the pickup unit lookup and
	/// the game-main parameters when the quest is sent.
	/// </summary>
	private MasterDataGuerrillaBoss m_GuerrillaBoss;

	/// <summary>
	/// Each non-null dialog field makes Update service only that dialog for the frame. The field is
	/// cleared when a button is pushed or when back closes it.
	/// </summary>
	private Dialog m_DialogErrorOverUnit;

	private Dialog m_DialogErrorShortTip;

	private Dialog m_DialogErrorEventFP;

	private Dialog m_DialogErrorBeginnerBoost;

	private Dialog m_DialogErrorStaminaMax;

	private Dialog m_DialogErrorEventStop;

	private Dialog m_DialogErrorLink;

	/// <summary>
	/// Confirmation for using a helper whose friend_state is 4; EDIALOG_BTN_01 starts the send by
	/// setting m_BlendExec.
	/// </summary>
	private Dialog m_BlendChkDialogPremium;

	/// <summary>
	/// Starts at -1 so that the first WindowSwitch(1) in PageSwitchSetting is not treated as a
	/// repeat.
	/// </summary>
	private int m_WindowNow = -1;

	private GameObject[] m_LinkerObject = new GameObject[9];

	/// <summary>
	/// Slot order is shared by every loop here: 0 base unit, 1 to 3 the three parts, 4 the helper
	/// unit.
	/// </summary>
	private GameObject[] m_PartyObject = new GameObject[5];

	private MainMenuPartsCharaIcon[] m_PartyObjectParts = new MainMenuPartsCharaIcon[5];

	/// <summary>
	/// Taken from ButtonQuestStartFix and played at the end of PageSwitchSetting each time the page
	/// becomes active.
	/// </summary>
	private Animation m_BtnEvolQuestAnimation;

	/// <summary>
	/// Holds the return value of DialogStart for the stamina recovery dialog. Update uses it to
	/// know the dialog came from this page before opening m_DialogCheck.
	/// </summary>
	private bool m_IsDialogStamina;

	/// <summary>
	/// Opened after a stamina recovery finishes. Its OK button repeats the stamina and premium
	/// checks against MainMenuParam.m_QuestStamina.
	/// </summary>
	private Dialog m_DialogCheck;

	protected override void Start()
	{
		base.Start();
		// Nodes are resolved by child name under this object, so renaming a child in the prefab
		// breaks the matching lookup here.
		m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(base.gameObject, "ButtonBack");
		m_LinkerObject[LINKER_TAB_STATUS] = UnityUtil.GetChildNode(base.gameObject, "SwitchTabStatus");
		m_LinkerObject[LINKER_TAB_LEADER_SKILL] = UnityUtil.GetChildNode(base.gameObject, "SwitchTabLeaderSkill");
		m_LinkerObject[LINKER_TAB_FRIEND_SKILL] = UnityUtil.GetChildNode(base.gameObject, "SwitchTabFriendSkill");
		m_LinkerObject[LINKER_TAB_QUEST] = UnityUtil.GetChildNode(base.gameObject, "SwitchTabQuest");
		m_LinkerObject[LINKER_START_QUEST] = UnityUtil.GetChildNode(base.gameObject, "ButtonQuestStart");
		m_LinkerObject[LINKER_START_QUEST_FIX] = UnityUtil.GetChildNode(base.gameObject, "ButtonQuestStartFix");
		m_LinkerObject[LINKER_PARTY_HP] = UnityUtil.GetChildNode(base.gameObject, "PartyHP");
		m_LinkerObject[LINKER_PARTY_COST] = UnityUtil.GetChildNode(base.gameObject, "PartyCost");
		m_WindowObjectLeaderSkill = UnityUtil.GetChildNode(base.gameObject, "TabWindowLeaderSkill");
		m_WindowObjectFriendSkill = UnityUtil.GetChildNode(base.gameObject, "TabWindowFriendSkill");
		// The Animation must sit on the same node as LINKER_START_QUEST_FIX, because
		// PageSwitchSetting calls Play on it without a null check.
		m_BtnEvolQuestAnimation = m_LinkerObject[LINKER_START_QUEST_FIX].GetComponent<Animation>();
		// The party slots are looked up under PartyGroup0 in slot order, so index 4 is the friend
		// node that long press and icon setup treat as the helper.
		GameObject childNode = UnityUtil.GetChildNode(base.gameObject, "PartyGroup0");
		m_PartyObject[0] = UnityUtil.GetChildNode(childNode, "PartyCharaLeader");
		m_PartyObject[1] = UnityUtil.GetChildNode(childNode, "PartyChara1");
		m_PartyObject[2] = UnityUtil.GetChildNode(childNode, "PartyChara2");
		m_PartyObject[3] = UnityUtil.GetChildNode(childNode, "PartyChara3");
		m_PartyObject[4] = UnityUtil.GetChildNode(childNode, "PartyCharaFriend");
		// An icon component is added to each slot node at runtime and set to the 64-size type
		// before PageSwitchSetting fills it.
		m_PartyObjectParts[0] = m_PartyObject[0].AddComponent<MainMenuPartsCharaIcon>();
		m_PartyObjectParts[1] = m_PartyObject[1].AddComponent<MainMenuPartsCharaIcon>();
		m_PartyObjectParts[2] = m_PartyObject[2].AddComponent<MainMenuPartsCharaIcon>();
		m_PartyObjectParts[3] = m_PartyObject[3].AddComponent<MainMenuPartsCharaIcon>();
		m_PartyObjectParts[4] = m_PartyObject[4].AddComponent<MainMenuPartsCharaIcon>();
		m_PartyObjectParts[0].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_PartyObjectParts[1].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_PartyObjectParts[2].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_PartyObjectParts[3].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
		m_PartyObjectParts[4].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_064;
	}

	public void Update()
	{
		// When page switching is not finished, nothing on this screen reacts this frame.
		if (!PageSwitchUpdate())
		{
			return;
		}
		// Dialogs are checked in a fixed order, and each branch returns, so only the first open
		// one is serviced and all screen input waits until every stored dialog is cleared.
		if (m_BlendChkDialogPremium != null)
		{
			// A non-zero m_DialogPushButton means some button was pushed; only EDIALOG_BTN_01 is
			// treated as yes, and any other button just drops the reference.
			if (m_BlendChkDialogPremium.m_DialogPushButton != 0)
			{
				if (m_BlendChkDialogPremium.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					m_BlendExec = true;
				}
				m_BlendChkDialogPremium = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				// With no button pushed, the back key closes the dialog explicitly before the
				// reference is dropped.
				m_BlendChkDialogPremium.Close();
				m_BlendChkDialogPremium = null;
			}
			return;
		}
		if (m_DialogErrorShortTip != null)
		{
			if (m_DialogErrorShortTip.m_DialogPushButton != 0)
			{
				if (m_DialogErrorShortTip.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					// Yes on the premium shortage dialog requests the shop root sequence.
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, false);
				}
				m_DialogErrorShortTip = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_DialogErrorShortTip.Close();
				m_DialogErrorShortTip = null;
			}
			return;
		}
		if (m_DialogErrorOverUnit != null)
		{
			if (m_DialogErrorOverUnit.m_DialogPushButton != 0)
			{
				if (m_DialogErrorOverUnit.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					// Yes on the unit overflow dialog also requests the shop root, with a
					// different last flag than the premium shortage branch.
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false, true);
				}
				m_DialogErrorOverUnit = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_DialogErrorOverUnit.Close();
				m_DialogErrorOverUnit = null;
			}
			return;
		}
		// The stamina-finish dialog has no back-key branch, so it is cleared only by a button.
		// Every push closes it explicitly, whichever button it was.
		if (m_DialogCheck != null)
		{
			if (m_DialogCheck.m_DialogPushButton != 0)
			{
				if (m_DialogCheck.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					// m_QuestStamina is the cost stored when start was pressed; if stamina is
					// still short, no send is started and the player is back at the normal screen.
					if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now < MainMenuParam.m_QuestStamina)
					{
						m_BlendExec = false;
					}
					else if (MainMenuParam.m_EvolQuestUnitHelper != null && MainMenuParam.m_EvolQuestUnitHelper.friend_state == 4)
					{
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone <= 0)
						{
							m_DialogErrorShortTip = DialogManager.Open2B2("UNIT_BUILD_ERR_PREMIUM_TITLE", "UNIT_BUILD_ERR_PREMIUM_DETAIL", "BTN_HAI", "BTN_IIE", true);
						}
						else
						{
							m_BlendChkDialogPremium = DialogManager.Open2B("UNIT_BUILD_PREMIUM_TITLE", "UNIT_BUILD_PREMIUM_DETAIL", "BTN_HAI", "BTN_IIE", true);
						}
					}
					else
					{
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
						m_BlendExec = true;
					}
				}
				m_DialogCheck.Close();
				m_DialogCheck = null;
			}
			return;
		}
		// The event FP dialog has no back-key branch; yes returns to SEQ_PARTY_EVOLVE2 and any
		// other button just drops it, leaving the player here.
		if (m_DialogErrorEventFP != null)
		{
			if (m_DialogErrorEventFP.m_DialogPushButton != 0)
			{
				if (m_DialogErrorEventFP.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				}
				m_DialogErrorEventFP = null;
			}
			return;
		}
		if (m_DialogErrorStaminaMax != null)
		{
			if (m_DialogErrorStaminaMax.m_DialogPushButton != 0)
			{
				m_DialogErrorStaminaMax = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_DialogErrorStaminaMax.Close();
				m_DialogErrorStaminaMax = null;
			}
			return;
		}
		// These three error dialogs return to SEQ_PARTY_EVOLVE2 on any button, and they can only
		// be cleared by a button push.
		if (m_DialogErrorBeginnerBoost != null)
		{
			if (m_DialogErrorBeginnerBoost.m_DialogPushButton != 0)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				m_DialogErrorBeginnerBoost = null;
			}
			return;
		}
		if (m_DialogErrorEventStop != null)
		{
			if (m_DialogErrorEventStop.m_DialogPushButton != 0)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				m_DialogErrorEventStop = null;
			}
			return;
		}
		if (m_DialogErrorLink != null)
		{
			if (m_DialogErrorLink.m_DialogPushButton != 0)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				m_DialogErrorLink = null;
			}
			return;
		}
		// The locks stay false outside the tutorial. They gate only back, long press and start,
		// not the tab switches or a send already in progress.
		bool lockBack = false;
		bool lockStart = false;
		bool lockDetail = false;
		// While the tutorial is unfinished, a pending step that is one of these three is started
		// here from Update, so it begins on the first frame this screen runs.
		if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5260_00_EVOL_QUEST_START_MSG || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5260_10_EVOL_QUEST_START_TAP || Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5270_00_FINISH)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
			}
			// The message step ends once its layout is no longer active, and that frame takes no
			// input.
			if (!Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5260_00_EVOL_QUEST_START_MSG)
			{
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
				return;
			}
			else
			{
				// Every other tutorial state locks the screen, except that the start-tap step
				// leaves only the start button usable.
				lockBack = true;
				lockStart = true;
				lockDetail = true;
				if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5260_10_EVOL_QUEST_START_TAP)
				{
					lockStart = false;
				}
			}
		}
		// The send runs after the tutorial block, so tutorial steps still start while the packet
		// is pending.
		if (m_BlendExec)
		{
			UpdateBlendExec();
			return;
		}
		if (!lockBack)
		{
			// The back key or a release on ButtonBack both go to SEQ_QUEST_SELECT. The release
			// must be on the same object the touch began on (m_TouchObjectReleaseEqualTriger).
			bool isBack = false;
			if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				isBack = true;
			}
			if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			{
				isBack = true;
			}
			if (isBack)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT, false, true);
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
		}
		// Tab touches react on the press trigger rather than on release, and WindowSwitch ignores
		// a tab that is already shown.
		if (Input2DManager.Instance.m_TouchObjectTriger != null)
		{
			if (Input2DManager.Instance.m_TouchInputTriger)
			{
				if (Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_TAB_LEADER_SKILL])
				{
					WindowSwitch(1);
					SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
				}
				if (Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_TAB_FRIEND_SKILL])
				{
					WindowSwitch(2);
					SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
				}
			}
		}
		// A long press on a slot copies that unit into the m_CharaDetail fields and opens the
		// character detail with this sequence as the way back.
		if (!lockDetail && Input2DManager.Instance.m_LongPressObject != null)
		{
			ServerDataDefine.PacketStructUnit unit = null;
			if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[0])
			{
				unit = MainMenuParam.m_EvolQuestUnitBase;
			}
			if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[1])
			{
				unit = MainMenuParam.m_EvolQuestUnitParts[0];
			}
			if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[2])
			{
				unit = MainMenuParam.m_EvolQuestUnitParts[1];
			}
			if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[3])
			{
				unit = MainMenuParam.m_EvolQuestUnitParts[2];
			}
			if (Input2DManager.Instance.m_LongPressObject == m_PartyObject[4])
			{
				// The helper slot needs a non-null m_EvolQuestUnitHelper, which PageSwitchSetting
				// checks before it lets the page stay.
				unit = MainMenuParam.m_EvolQuestUnitHelper.unit;
			}
			ServerDataDefine.PacketStructUnit linkUnit = null;
			// The helper's link unit comes with the helper data; for own units the link is looked
			// up by link_unique_id, and a null unit gives no link.
			linkUnit = ((Input2DManager.Instance.m_LongPressObject != m_PartyObject[4]) ? ((unit != null) ? CharaLinkUtil.GetLinkUnit(unit.link_unique_id) : null) : MainMenuParam.m_EvolQuestUnitHelper.unit_link);
			if (unit != null)
			{
				MainMenuParam.m_CharaDetailCharaLevel = unit.level;
				MainMenuParam.m_CharaDetailCharaID = unit.id;
				MainMenuParam.m_CharaDetailCharaExp = unit.exp;
				MainMenuParam.m_CharaDetailCharaAddPow = unit.add_pow;
				MainMenuParam.m_CharaDetailCharaAddHP = unit.add_hp;
				MainMenuParam.m_CharaDetailCharaLBSkillLV = unit.limitbreak_lv;
				if (linkUnit != null)
				{
					MainMenuParam.m_CharaDetailCharaLinkTYPE = linkUnit.link_info;
					MainMenuParam.m_CharaDetailCharaLinkID = linkUnit.id;
					MainMenuParam.m_CharaDetailCharaLinkLv = linkUnit.level;
					MainMenuParam.m_CharaDetailCharaLinkAddPow = linkUnit.add_pow;
					MainMenuParam.m_CharaDetailCharaLinkAddHP = linkUnit.add_hp;
					// When link_info is 2, the link point shown is the base unit's own, otherwise
					// the link unit's.
					if (linkUnit.link_info == 2)
					{
						MainMenuParam.m_CharaDetailCharaLinkPoint = unit.link_point;
					}
					else
					{
						MainMenuParam.m_CharaDetailCharaLinkPoint = linkUnit.link_point;
					}
				}
				else
				{
					// Without a link, every link field is set to zero so values from an earlier
					// detail view do not carry over to this one.
					MainMenuParam.m_CharaDetailCharaLinkTYPE = 0u;
					MainMenuParam.m_CharaDetailCharaLinkID = 0u;
					MainMenuParam.m_CharaDetailCharaLinkLv = 0u;
					MainMenuParam.m_CharaDetailCharaLinkAddPow = 0u;
					MainMenuParam.m_CharaDetailCharaLinkAddHP = 0u;
					MainMenuParam.m_CharaDetailCharaLinkPoint = 0u;
				}
				MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_PARTY_EVOLVE_QUEST_FIX;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL);
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}
		}
		// Start quest fires on a release on the start button. It first works out the stamina cost
		// scaled by the area amend percentage.
		if (!lockStart && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_START_QUEST] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
		{
			MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(MainMenuParam.m_EvolMasterData.quest_id);
			int stamina = questParamFromID.quest_stamina;
			// Example: quest_stamina 30 with amend 50 gives 30 × 0.5 = 15; quest_stamina 1 with
			// amend 50 truncates to 0 and is raised to 1; a base cost of 0 or an amend of 0 makes
			// the cost 0.
			if (stamina != 0 && MainMenuParam.m_EvolQuestSelectAreaAmendStamina != 0)
			{
				stamina = (int)((float)questParamFromID.quest_stamina * ((float)MainMenuParam.m_EvolQuestSelectAreaAmendStamina / 100f));
				if (stamina <= 0)
				{
					stamina = 1;
				}
			}
			else
			{
				stamina = 0;
			}
			// Stored so the stamina-finish dialog in m_DialogCheck can repeat the check after a
			// recovery.
			MainMenuParam.m_QuestStamina = (uint)stamina;
			// Short on stamina while already at or above the maximum, so no recovery can help:
			// only the error dialog opens.
			if ((long)Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now < stamina && Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now >= Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max)
			{
				m_DialogErrorStaminaMax = DialogManager.Open1B("ERROR_SHORT_STAMINA_TITLE", "ERROR_SHORT_STAMINA_LOW", "BTN_RETURN", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else if ((long)Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now < stamina && Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now < Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max)
			{
				MainMenuParam.m_StaminaRecoveryExec = false;
				m_IsDialogStamina = Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_STAMINA_RECOVERY);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
			}
			else
			{
				// A helper whose friend_state is 4 needs stones. The method returns before the
				// start-tap tutorial step is ended, so that step stays active until a later path
				// ends it.
				if (MainMenuParam.m_EvolQuestUnitHelper != null && MainMenuParam.m_EvolQuestUnitHelper.friend_state == 4)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone <= 0)
					{
						m_DialogErrorShortTip = DialogManager.Open2B2("UNIT_BUILD_ERR_PREMIUM_TITLE", "UNIT_BUILD_ERR_PREMIUM_DETAIL", "BTN_HAI", "BTN_IIE", true);
					}
					else
					{
						m_BlendChkDialogPremium = DialogManager.Open2B("UNIT_BUILD_PREMIUM_TITLE", "UNIT_BUILD_PREMIUM_DETAIL", "BTN_HAI", "BTN_IIE", true);
					}
					return;
				}
				else
				{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					// The send itself starts on the next frame, when Update sees m_BlendExec and
					// hands control to UpdateBlendExec.
					m_BlendExec = true;
				}
				if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5260_10_EVOL_QUEST_START_TAP)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}
			}
			// Returning here delays the stamina-finish check to a later frame.
			return;
		}
		// Once the recovery dialog this page started has closed and a recovery ran, the finish
		// dialog opens once, because m_IsDialogStamina is cleared.
		if (m_IsDialogStamina && !Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_STAMINA_RECOVERY) && MainMenuParam.m_StaminaRecoveryExec)
		{
			m_DialogCheck = DialogManager.Open1B("SHOP_DIALOG_STAMINA_FINISH_TITLE", "SHOP_DIALOG_STAMINA_FINISH", "BTN_OK", true);
			m_IsDialogStamina = false;
		}
	}

	/// <summary>
	/// Runs in two phases: the first call builds and sends the request, and later calls poll it
	/// until the server answers.
	/// </summary>
	private void UpdateBlendExec()
	{
		if (m_PacketUniqueID == 0)
		{
			// Each non-zero part id in the evolve master data must equal the id of the part
			// selected in the same slot; a mismatch is logged and a switch back is requested.
			bool partsValid = true;
			if (MainMenuParam.m_EvolMasterData.unit_id_parts1 != 0 && MainMenuParam.m_EvolMasterData.unit_id_parts1 != MainMenuParam.m_EvolQuestUnitParts[0].id)
			{
				partsValid = false;
				Debug.LogError("Parts Assign Error!");
			}
			if (MainMenuParam.m_EvolMasterData.unit_id_parts2 != 0 && MainMenuParam.m_EvolMasterData.unit_id_parts2 != MainMenuParam.m_EvolQuestUnitParts[1].id)
			{
				partsValid = false;
				Debug.LogError("Parts Assign Error!");
			}
			if (MainMenuParam.m_EvolMasterData.unit_id_parts3 != 0 && MainMenuParam.m_EvolMasterData.unit_id_parts3 != MainMenuParam.m_EvolQuestUnitParts[2].id)
			{
				partsValid = false;
				Debug.LogError("Parts Assign Error!");
			}
			if (!partsValid)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
			}
			// Only slots with a required part contribute. For example, if parts1 and parts3 are
			// non-zero, the list holds the unique ids of parts [0] and [2] in that order.
			TemplateList<long> templateList = new TemplateList<long>();
			if (MainMenuParam.m_EvolMasterData.unit_id_parts1 != 0)
			{
				templateList.Add(MainMenuParam.m_EvolQuestUnitParts[0].unique_id);
			}
			if (MainMenuParam.m_EvolMasterData.unit_id_parts2 != 0)
			{
				templateList.Add(MainMenuParam.m_EvolQuestUnitParts[1].unique_id);
			}
			if (MainMenuParam.m_EvolMasterData.unit_id_parts3 != 0)
			{
				templateList.Add(MainMenuParam.m_EvolQuestUnitParts[2].unique_id);
			}
			// The first amend that is not 100 picks the type, checked in the order stamina, EXP,
			// coin, drop, ticket. Example: stamina 100, EXP 150, coin 200 gives 2; all 100 gives
			// 0.
			uint amendType = 0u;
			if (MainMenuParam.m_EvolQuestSelectAreaAmendStamina != 100)
			{
				amendType = 1u;
			}
			else if (MainMenuParam.m_EvolQuestSelectAreaAmendEXP != 100)
			{
				amendType = 2u;
			}
			else if (MainMenuParam.m_EvolQuestSelectAreaAmendCoin != 100)
			{
				amendType = 3u;
			}
			else if (MainMenuParam.m_EvolQuestSelectAreaAmendDrop != 100)
			{
				amendType = 4u;
			}
			else if (MainMenuParam.m_EvolQuestSelectAreaAmendTicket != 100)
			{
				amendType = 5u;
			}
			// During the tutorial, first_select_num 1, 2 or 3 replaces the quest id with 2, 4 or
			// 6, using the same mapping PageSwitchSetting used to look up m_GuerrillaBoss.
			uint questId = MainMenuParam.m_EvolMasterData.quest_id;
			if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
			{
				switch (Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
				{
				case 1:
					questId = 2u;
					break;
				case 2:
					questId = 4u;
					break;
				case 3:
					questId = 6u;
					break;
				}
			}
			// Friend points apply when no local save record exists for this helper's user id, and
			// always when friend_state is 4.
			bool useFriendPoint = Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(MainMenuParam.m_EvolQuestUnitHelper.user_id) == null;
			if (MainMenuParam.m_EvolQuestUnitHelper.friend_state == 4)
			{
				Debug.Log("Premium Pt 50 Fix");
				useFriendPoint = true;
			}
			// The point value stays 0 unless friend points apply. It is saved together with the
			// current have_friend_pt before the packet is sent.
			uint friendPoint = 0u;
			if (useFriendPoint)
			{
				friendPoint = MainMenuUtil.GetSelectFriendPoint(MainMenuParam.m_EvolQuestUnitHelper, MainMenuParam.m_EvolEventFP);
			}
			Singleton<LocalSaveManager>.Instance.SaveFuncQuestFriendPointActive(friendPoint, Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt);
			// The returned id replaces zero in m_PacketUniqueID, which moves later calls into the
			// polling branch.
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_QuestEvolStart(questId, amendType, MainMenuParam.m_EvolQuestUnitHelper.user_id, MainMenuParam.m_EvolQuestUnitHelper.unit, MainMenuParam.m_EvolQuestUnitHelper.friend_state == 4, useFriendPoint, MainMenuParam.m_EvolQuestUnitBase.unique_id, templateList.ToArray(), MainMenuParam.m_EvolMasterData.fix_id, MainMenuParam.m_EvolMasterData.unit_id_after, MasterDataUtil.GetQuestPickupUnit(questId, m_GuerrillaBoss), MainMenuParam.m_EvolEventFP, (MainMenuParam.m_BeginnerBoost != null) ? MainMenuParam.m_BeginnerBoost.fix_id : 0);
			MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(questId);
			if (questParamFromID == null)
			{
				Debug.LogError("Quest MasterData None!");
			}
			// Built in slot order, so index 4, the last one, is the helper unit.
			ServerDataDefine.PacketStructUnit[] units = new ServerDataDefine.PacketStructUnit[5]
			{
				MainMenuParam.m_EvolQuestUnitBase,
				MainMenuParam.m_EvolQuestUnitParts[0],
				MainMenuParam.m_EvolQuestUnitParts[1],
				MainMenuParam.m_EvolQuestUnitParts[2],
				MainMenuParam.m_EvolQuestUnitHelper.unit
			};
			ServerDataDefine.PacketStructUnit linkUnit = null;
			UserDataUnitParam[] unitParams = new UserDataUnitParam[units.Length];
			for (int i = 0; i < units.Length; i++)
			{
				if (units[i] != null)
				{
					unitParams[i] = new UserDataUnitParam();
					unitParams[i].m_UnitDataID = units[i].id;
					unitParams[i].m_UnitParamLevel = (int)units[i].level;
					unitParams[i].m_UnitParamEXP = (int)units[i].exp;
					unitParams[i].m_UnitParamUniqueID = units[i].unique_id;
					unitParams[i].m_UnitParamLimitBreakLV = (int)units[i].limitbreak_lv;
					unitParams[i].m_UnitParamPlusPow = (int)units[i].add_pow;
					unitParams[i].m_UnitParamPlusHP = (int)units[i].add_hp;
					// For the last slot the helper's unit_link is used; the others look up their
					// link by link_unique_id. A null link leaves the link fields at their
					// defaults.
					linkUnit = ((i != units.Length - 1) ? CharaLinkUtil.GetLinkUnit(units[i].link_unique_id) : MainMenuParam.m_EvolQuestUnitHelper.unit_link);
					if (linkUnit != null)
					{
						unitParams[i].m_UnitParamLinkID = linkUnit.id;
						unitParams[i].m_UnitParamLinkLv = (int)linkUnit.level;
						unitParams[i].m_UnitParamLinkPlusPow = (int)linkUnit.add_pow;
						unitParams[i].m_UnitParamLinkPlusHP = (int)linkUnit.add_hp;
						unitParams[i].m_UnitParamLinkPoint = (int)units[i].link_point;
					}
				}
			}
			uint questAreaInsideMissionTotal = 0u;
			uint questAreaInsideMissionSelect = 0u;
			// The total and selected mission counts are filled through the ref arguments.
			MasterDataUtil.GetQuestAreaInsideNum(questParamFromID, ref questAreaInsideMissionTotal, ref questAreaInsideMissionSelect);
			// The game-main parameters are built and saved right after the send, before the server
			// answers; each failure branch later calls the argument-less SaveFuncGoesToGameStart.
			SceneGoesParamToGameMain sceneGoesParamToGameMain = new SceneGoesParamToGameMain();
			sceneGoesParamToGameMain.m_QuestEvolve = true;
			sceneGoesParamToGameMain.m_QuestAreaID = questParamFromID.area_id;
			sceneGoesParamToGameMain.m_QuestAreaAmendCoin = MainMenuParam.m_EvolQuestSelectAreaAmendCoin;
			sceneGoesParamToGameMain.m_QuestAreaAmendDrop = MainMenuParam.m_EvolQuestSelectAreaAmendDrop;
			sceneGoesParamToGameMain.m_QuestAreaAmendExp = MainMenuParam.m_EvolQuestSelectAreaAmendEXP;
			sceneGoesParamToGameMain.m_QuestMissionID = questParamFromID.fix_id;
			sceneGoesParamToGameMain.m_QuestAreaInsideMissionTotal = questAreaInsideMissionTotal;
			sceneGoesParamToGameMain.m_QuestAreaInsideMissionSelect = questAreaInsideMissionSelect;
			sceneGoesParamToGameMain.m_QuestGuerrillaBoss = m_GuerrillaBoss;
			sceneGoesParamToGameMain.m_PartyFriend = MainMenuParam.m_EvolQuestUnitHelper;
			sceneGoesParamToGameMain.m_PartyChara0Param = unitParams[0];
			sceneGoesParamToGameMain.m_PartyChara1Param = unitParams[1];
			sceneGoesParamToGameMain.m_PartyChara2Param = unitParams[2];
			sceneGoesParamToGameMain.m_PartyChara3Param = unitParams[3];
			sceneGoesParamToGameMain.m_PartyChara4Param = unitParams[4];
			Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain = sceneGoesParamToGameMain;
			if (Singleton<LocalSaveManager>.Instance != null)
			{
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuResult();
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToMenuRetire();
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameRestore();
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart(sceneGoesParamToGameMain);
				Singleton<LocalSaveManager>.Instance.SaveFuncInGameContinue();
				Singleton<LocalSaveManager>.Instance.SaveFuncInGameReset();
			}
		}
		else
		{
			// Keep waiting, one frame at a time, until the packet has finished.
			if (!ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID))
			{
				return;
			}
			PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			// Every failure branch resets m_PacketUniqueID and m_BlendExec so Update takes input
			// again. Branches that keep a dialog field let Update react to its buttons; the others
			// queue a sequence switch directly.
			if (packetResult == null)
			{
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_OVER_UNIT || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_OVER_UNIT2)
			{
				// The unit overflow dialog leaves the player on this screen; yes in Update leads
				// to the shop.
				m_DialogErrorOverUnit = DialogManager.Open2B("ERROR_QUEST_START_OVER_UNIT_TITLE", "ERROR_QUEST_START_OVER_UNIT", "SHOP_DIALOG_UNIT_BTN_YES", "BTN_RETURN", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_QUEST_START_BAD_CONDITION)
			{
				DialogManager.Open1B("ERROR_QUEST_EVENT_FINISH_TITLE", "ERROR_QUEST_EVENT_FINISH", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_EVENT_ERR_FP)
			{
				m_DialogErrorEventFP = DialogManager.Open1B("ERROR_EVENT_END_FPUP", "ERROR_EVENT_END_FPUP_DETAIL", "ERROR_EVENT_END_FPUP_BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
				// Besides the dialog, a non-zero server time from the response is pushed to
				// TimeManager and to the stored system struct.
				if (ServerDataParam.m_ServerTime != 0)
				{
					if (Singleton<TimeManager>.Instance != null)
					{
						Singleton<TimeManager>.Instance.SetupServerTime(ServerDataParam.m_ServerTime);
					}
					if (Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructSystem != null)
					{
						Singleton<UserDataAdmin>.Instance.m_StructSystem.server_time = ServerDataParam.m_ServerTime;
					}
				}
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_STAMINA)
			{
				// The same recovery flow as the client-side stamina check, which Update follows
				// with the finish dialog.
				MainMenuParam.m_StaminaRecoveryExec = false;
				m_IsDialogStamina = Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_STAMINA_RECOVERY);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_STAMINA_MAX)
			{
				m_DialogErrorStaminaMax = DialogManager.Open1B("ERROR_SHORT_STAMINA_TITLE", "ERROR_SHORT_STAMINA_LOW", "BTN_RETURN", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP2)
			{
				m_DialogErrorShortTip = DialogManager.Open2B("UNIT_BUILD_ERR_PREMIUM_TITLE", "UNIT_BUILD_ERR_PREMIUM_DETAIL", "BTN_HAI", "BTN_IIE", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_EVOL_UNIT_LEVEL_SHORT || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_EVOL_UNIT_LEVEL_SHORT2)
			{
				DialogManager.Open1B("ERROR_EVOL_START_BASE_NG_TITLE", "ERROR_EVOL_START_BASE_NG", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_EVOL_UNIT_AFTER_NONE)
			{
				DialogManager.Open1B("ERROR_EVOL_START_AFTER_NG_TITLE", "ERROR_EVOL_START_AFTER_NG", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE)
			{
				// The switch below covers each of the three codes that reach this branch, so the
				// default key strings are always replaced with text before Open1B_Direct shows
				// them.
				string title = "ERROR_MSG_IRREGULAR_TITLE";
				string str = "ERROR_MSG_IRREGULAR";
				switch (packetResult.m_PacketCode)
				{
				case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR:
					title = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_FIXID_TITLE");
					// The fixid and rank messages format the numeric API code into their text; the
					// period message does not.
					str = string.Format(GameTextUtil.GetText("ERROR_BEGINNER_BOOST_FIXID"), (int)packetResult.m_PacketCode);
					break;
				case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR:
					title = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_RANK_TITLE");
					str = string.Format(GameTextUtil.GetText("ERROR_BEGINNER_BOOST_RANK"), (int)packetResult.m_PacketCode);
					break;
				case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE:
					title = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_EVENT_TITLE");
					str = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_EVENT");
					break;
				}
				m_DialogErrorBeginnerBoost = DialogManager.Open1B_Direct(title, str, "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_EVOL)
			{
				// The stop-use-tip and stop-area errors both reuse m_DialogErrorEventStop, so
				// either one returns to SEQ_PARTY_EVOLVE2 on any button.
				m_DialogErrorEventStop = DialogManager.Open1B("ERROR_PAY_EVENT_STOP_USE_TIP_EVOL_TITLE", "ERROR_PAY_EVENT_STOP_USE_TIP_EVOL", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_STOP_AREA)
			{
				m_DialogErrorEventStop = DialogManager.Open1B("ERROR_QUEST_STOP_AREA_TITLE", "ERROR_QUEST_STOP_AREA", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_LINKSYSTEM_EVOL_ERROR)
			{
				// The link error queues the switch now, and Update queues it again when the dialog
				// button is pushed.
				m_DialogErrorLink = DialogManager.Open1B("ERROR_EVOL_START_ERR_LINK_TITLE", "ERROR_EVOL_START_ERR_LINK_DETAIL", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else if (packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
				Singleton<LocalSaveManager>.Instance.SaveFuncGoesToGameStart();
			}
			else
			{
				// Success counts only when the received evolve start packet carries a result.
				// Otherwise the flags are just reset, with no dialog.
				if (ServerDataParam.m_RecvPacketEvolQuestStart != null && ServerDataParam.m_RecvPacketEvolQuestStart.result != null)
				{
					Singleton<LocalSaveManager>.Instance.SaveFuncUseFriend(MainMenuParam.m_EvolQuestUnitHelper.user_id);
					SoundUtil.StopBGM();
					// The server's quest build is handed to the game scene through SceneGoesParam
					// before the scene load is requested.
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild = new SceneGoesParamToGameMainBuild();
					Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild = ServerDataParam.m_RecvPacketEvolQuestStart.result.quest;
					SoundUtil.PlaySE(SEID.SE_MENU_OK2);
					Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_GAMEMAIN);
					m_PacketUniqueID = 0u;
					m_BlendExec = false;
					// At the tutorial finish step, the step ends and the stamina from the response
					// is not copied; otherwise the response's stamina values replace the local
					// ones.
					if (Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5270_00_FINISH)
					{
						Singleton<TutorialManager>.Instance.TutorialStepEnd();
					}
					else
					{
						LocalNotificationUtil.m_StaminaNow = ServerDataParam.m_RecvPacketEvolQuestStart.result.stamina_now;
						Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now = ServerDataParam.m_RecvPacketEvolQuestStart.result.stamina_now;
						Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_recover = ServerDataParam.m_RecvPacketEvolQuestStart.result.stamina_recover;
					}
					// For a helper whose friend_state is 4, one stone is taken off the local
					// count, and only while it is above zero.
					if (MainMenuParam.m_EvolQuestUnitHelper != null && MainMenuParam.m_EvolQuestUnitHelper.friend_state == 4 && Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone > 0)
					{
						Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone--;
					}
					return;
				}
				m_PacketUniqueID = 0u;
				m_BlendExec = false;
			}
		}
	}

	/// <summary>
	/// Shows the leader or friend skill window; -1 only records the state.
	/// </summary>
	private void WindowSwitch(int nWindowType)
	{
		// A repeat of the current type does nothing. For an unknown type, m_WindowNow is still
		// updated before the error is logged.
		if (m_WindowNow != nWindowType)
		{
			m_WindowNow = nWindowType;
			switch (nWindowType)
			{
			case -1:
				break;
			case 1:
				UnityUtil.SetObjectEnabled(m_WindowObjectLeaderSkill, true);
				UnityUtil.SetObjectEnabled(m_WindowObjectFriendSkill, false);
				break;
			case 2:
				UnityUtil.SetObjectEnabled(m_WindowObjectLeaderSkill, false);
				UnityUtil.SetObjectEnabled(m_WindowObjectFriendSkill, true);
				break;
			default:
				Debug.LogError("WindowSwitch Type Error!");
				break;
			}
		}
	}

	private void SetupPlayerParty()
	{
		// The labels are blanked first, so a missing character or skill record leaves a space
		// instead of the previous unit's text.
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectLeaderSkill, "SkillName"), " ");
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectLeaderSkill, "SkillDetail"), " ");
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectFriendSkill, "SkillName"), " ");
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectFriendSkill, "SkillDetail"), " ");
		// Two parties are built; the no-friend list leaves index 4 null, so its setup covers only
		// the base unit and the parts.
		CharaOnce[] charaList = new CharaOnce[5];
		CharaParty charaParty = new CharaParty();
		CharaOnce[] charaListNoFriend = new CharaOnce[5];
		CharaParty charaPartyNoFriend = new CharaParty();
		for (int i = 0; i < 5; i++)
		{
			ServerDataDefine.PacketStructUnit unit = null;
			switch (i)
			{
			case 0:
				unit = MainMenuParam.m_EvolQuestUnitBase;
				break;
			case 1:
				unit = MainMenuParam.m_EvolQuestUnitParts[0];
				break;
			case 2:
				unit = MainMenuParam.m_EvolQuestUnitParts[1];
				break;
			case 3:
				unit = MainMenuParam.m_EvolQuestUnitParts[2];
				break;
			case 4:
				unit = MainMenuParam.m_EvolQuestUnitHelper.unit;
				break;
			}
			if (unit != null)
			{
				charaList[i] = new CharaOnce();
				if (i != 4)
				{
					// Own units pass their link_unique_id and link point, so the link is resolved
					// from that id.
					charaList[i].CharaSetupFromID(unit.id, (int)unit.level, (int)unit.limitbreak_lv, (int)unit.add_pow, (int)unit.add_hp, unit.link_unique_id, unit.link_point);
					charaListNoFriend[i] = new CharaOnce();
					charaListNoFriend[i].CharaSetupFromID(unit.id, (int)unit.level, (int)unit.limitbreak_lv, (int)unit.add_pow, (int)unit.add_hp, unit.link_unique_id, unit.link_point);
				}
				else
				{
					// The helper's link comes from unit_link directly, which must be non-null
					// whenever the helper unit is.
					ServerDataDefine.PacketStructUnit unit_link = MainMenuParam.m_EvolQuestUnitHelper.unit_link;
					charaList[i].CharaSetupFromID(unit.id, (int)unit.level, (int)unit.limitbreak_lv, (int)unit.add_pow, (int)unit.add_hp, unit_link.id, (int)unit_link.level, (int)unit_link.add_pow, (int)unit_link.add_hp, (int)unit.link_point);
				}
			}
		}
		charaParty.PartySetupMenu(charaList);
		charaPartyNoFriend.PartySetupMenu(charaListNoFriend);
		// The HP label shows the full party's maximum HP, helper included; the cost label always
		// shows "-".
		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_HP], charaParty.m_PartyTotalHPMax);
		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PARTY_COST], "-");
		MasterDataParamChara charaParamFromID = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_EvolQuestUnitBase.id);
		if (charaParamFromID != null)
		{
			// The leader skill window shows the base unit's leader skill name and detail.
			MasterDataSkillLeader leaderSkillParamFromID = MasterDataUtil.GetLeaderSkillParamFromID(charaParamFromID.skill_leader);
			if (leaderSkillParamFromID != null)
			{
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectLeaderSkill, "SkillName"), leaderSkillParamFromID.name);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectLeaderSkill, "SkillDetail"), leaderSkillParamFromID.detail);
			}
		}
		bool isFriendSkillEnabled = true;
		// The friend window shows the helper's leader skill, or "-" in both labels when the
		// character exists but has no leader skill record.
		MasterDataParamChara charaParamFromID2 = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_EvolQuestUnitHelper.unit.id);
		if (charaParamFromID2 != null)
		{
			MasterDataSkillLeader leaderSkillParamFromID2 = MasterDataUtil.GetLeaderSkillParamFromID(charaParamFromID2.skill_leader);
			if (leaderSkillParamFromID2 != null)
			{
				string detailText = leaderSkillParamFromID2.detail;
				if (!isFriendSkillEnabled)
				{
					detailText = GameTextUtil.GetText("UNIT_EVOL_QUEST_ALERT");
				}
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectFriendSkill, "SkillName"), leaderSkillParamFromID2.name);
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectFriendSkill, "SkillDetail"), detailText);
			}
			else if (!isFriendSkillEnabled)
			{
				string alertText = GameTextUtil.GetText("UNIT_EVOL_QUEST_ALERT");
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectFriendSkill, "SkillName"), "-");
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectFriendSkill, "SkillDetail"), alertText);
			}
			else
			{
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectFriendSkill, "SkillName"), "-");
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_WindowObjectFriendSkill, "SkillDetail"), "-");
			}
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		// The base setting runs first; a deactivation needs nothing more from this page.
		base.PageSwitchSetting(bActive, bBack);
		if (!bActive)
		{
			return;
		}
		// Clearing these on each activation stops a send state left from an earlier visit from
		// resuming.
		m_PacketUniqueID = 0u;
		m_BlendExec = false;
		// All four evolve selections must be set; otherwise the page logs an error and requests a
		// switch back to SEQ_PARTY_EVOLVE2.
		if (MainMenuParam.m_EvolMasterData == null || MainMenuParam.m_EvolQuestUnitBase == null || MainMenuParam.m_EvolQuestUnitHelper == null || MainMenuParam.m_EvolQuestUnitParts == null)
		{
			Debug.LogError("Evol Quest Fix Param Error!");
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
			return;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_UNITS, GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_EVOLVE"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_EVO_QUEST_FIX"));
		// The same tutorial quest-id mapping as UpdateBlendExec, so the boss looked up here
		// matches the quest that is sent.
		uint questId = MainMenuParam.m_EvolMasterData.quest_id;
		if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			switch (Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
			{
			case 1:
				questId = 2u;
				break;
			case 2:
				questId = 4u;
				break;
			case 3:
				questId = 6u;
				break;
			}
		}
		m_GuerrillaBoss = MasterDataUtil.GetGuerrillaBossParamFromQuestID(questId);
		for (int i = 0; i < 5; i++)
		{
			ServerDataDefine.PacketStructUnit unit = null;
			switch (i)
			{
			case 0:
				unit = MainMenuParam.m_EvolQuestUnitBase;
				break;
			case 1:
				unit = MainMenuParam.m_EvolQuestUnitParts[0];
				break;
			case 2:
				unit = MainMenuParam.m_EvolQuestUnitParts[1];
				break;
			case 3:
				unit = MainMenuParam.m_EvolQuestUnitParts[2];
				break;
			case 4:
				unit = MainMenuParam.m_EvolQuestUnitHelper.unit;
				break;
			}
			if (unit != null)
			{
				// The level shown with the icon is add_hp + add_pow; for example, 3 HP plus 5
				// power shows 8.
				uint skillLV = unit.add_hp + unit.add_pow;
				uint level = unit.level;
				m_PartyObjectParts[i].SetObjectIconAndLevel(unit.id, level, skillLV);
				// Link icons are cleared and then redrawn. Only the helper slot passes its
				// separate unit_link; own units pass null.
				if (unit.link_info != 0)
				{
					m_PartyObjectParts[i].DelObjectLink();
					if (i == 4)
					{
						m_PartyObjectParts[i].SetObjectLink(unit, MainMenuParam.m_EvolQuestUnitHelper.unit_link);
					}
					else
					{
						m_PartyObjectParts[i].SetObjectLink(unit, null);
					}
				}
				else
				{
					m_PartyObjectParts[i].DelObjectLink();
				}
			}
			else
			{
				// An empty slot clears its icon, level and link display.
				m_PartyObjectParts[i].SetObjectIcon((MasterDataParamChara)null);
				m_PartyObjectParts[i].DelObjectLevel();
				m_PartyObjectParts[i].DelObjectLink();
			}
		}
		// Slot 4 is given SetObjectSelectArea after its icon is filled.
		m_PartyObjectParts[4].SetObjectSelectArea();
		SetupPlayerParty();
		// Resetting to -1 first makes WindowSwitch(1) enable the leader window even when
		// m_WindowNow was already 1 from an earlier visit.
		WindowSwitch(-1);
		WindowSwitch(1);
		m_BtnEvolQuestAnimation.Play();
	}
}
