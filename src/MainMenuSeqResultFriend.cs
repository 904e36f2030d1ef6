/*
 * Runs a main-menu page that shows the friend player recorded in MainMenuParam.m_ResultPrevFriend
 * after a quest and lets the user send that player a friend request. Start caches the named child
 * objects into m_LinkerObject, and PageSwitchSetting fills the labels and icon and picks which
 * button group is visible each time the page turns active. Update runs every frame and handles one
 * concern per frame, in priority order: an open dialog, then a pending request packet, then button
 * releases. m_PacketUniqueID and m_Dialog carry that state between frames, with 0 and null meaning
 * nothing is pending.
 */
using System;
using UnityEngine;

public class MainMenuSeqResultFriend : MainMenuSeq
{
	private const int LINKER_BUTTON_YES = 0;

	private const int LINKER_BUTTON_NO = 1;

	private const int LINKER_BUTTON_CHK = 2;

	private const int LINKER_FRIEND_NAME = 3;

	private const int LINKER_FRIEND_RANK = 4;

	private const int LINKER_FRIEND_ID = 5;

	private const int LINKER_FRIEND_ICON = 6;

	private const int LINKER_FRIEND_LAST_PLAY = 7;

	private const int LINKER_FRIEND_PLUS = 8;

	private const int LINKER_GROUP_FRIEND_NEW = 9;

	private const int LINKER_GROUP_FRIEND_HAS_BEEN = 10;

	private const int LINKER_FP_MSG = 11;

	/// <summary>
	/// Length of m_LinkerObject, so it must stay one above the largest LINKER_* index.
	/// </summary>
	private const int LINKER_MAX = 12;

	/// <summary>
	/// Added in Start only when the CharaIconRoot child is found; PageSwitchSetting uses it to draw
	/// the friend's unit icon and link.
	/// </summary>
	private MainMenuPartsCharaIcon m_CharaIconParts;

	/// <summary>
	/// Id of the friend request in flight; Update polls it until it finishes and then sets it back
	/// to 0, which reopens button input.
	/// </summary>
	private uint m_PacketUniqueID;

	/// <summary>
	/// While this is non-null, Update only watches the dialog and skips packet polling and button
	/// handling.
	/// </summary>
	private Dialog m_Dialog;

	/// <summary>
	/// Indexed by the LINKER_* constants.
	/// </summary>
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

	protected override void Start()
	{
		base.Start();
		// The two groups are looked up first because the Yes and No buttons are searched under
		// GroupFriendNew and the Chk button under GroupFriendHasBeen.
		this.m_LinkerObject[LINKER_GROUP_FRIEND_NEW] = UnityUtil.GetChildNode(base.gameObject, "GroupFriendNew");
		this.m_LinkerObject[LINKER_GROUP_FRIEND_HAS_BEEN] = UnityUtil.GetChildNode(base.gameObject, "GroupFriendHasBeen");
		this.m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode(this.m_LinkerObject[LINKER_GROUP_FRIEND_NEW], "ButtonYes");
		this.m_LinkerObject[LINKER_BUTTON_NO] = UnityUtil.GetChildNode(this.m_LinkerObject[LINKER_GROUP_FRIEND_NEW], "ButtonNo");
		this.m_LinkerObject[LINKER_BUTTON_CHK] = UnityUtil.GetChildNode(this.m_LinkerObject[LINKER_GROUP_FRIEND_HAS_BEEN], "ButtonChk");
		this.m_LinkerObject[LINKER_FRIEND_NAME] = UnityUtil.GetChildNode(base.gameObject, "ValueName");
		this.m_LinkerObject[LINKER_FRIEND_RANK] = UnityUtil.GetChildNode(base.gameObject, "ValueRank");
		this.m_LinkerObject[LINKER_FRIEND_ID] = UnityUtil.GetChildNode(base.gameObject, "ValueID");
		this.m_LinkerObject[LINKER_FRIEND_ICON] = UnityUtil.GetChildNode(base.gameObject, "CharaIconRoot");
		this.m_LinkerObject[LINKER_FRIEND_LAST_PLAY] = UnityUtil.GetChildNode(base.gameObject, "ValuePlayTime");
		this.m_LinkerObject[LINKER_FRIEND_PLUS] = UnityUtil.GetChildNode(base.gameObject, "GroupUnitPlus", "ElemValue");
		this.m_LinkerObject[LINKER_FP_MSG] = UnityUtil.GetChildNode(base.gameObject, "FriendPointGetMsg");
		if (this.m_LinkerObject[LINKER_FRIEND_ICON] != null)
		{
			// The component is added at runtime and given the SIZE_105 icon type before
			// PageSwitchSetting draws anything into it.
			this.m_CharaIconParts = this.m_LinkerObject[LINKER_FRIEND_ICON].AddComponent<MainMenuPartsCharaIcon>();
			this.m_CharaIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_105;
		}
		this.m_ResumePatchUpdateRequest = false;
	}

	public void Update()
	{
		// The base class decides whether the page is ready for input; when it returns false this
		// frame does nothing.
		if (!base.PageSwitchUpdate())
		{
			return;
		}
		if (this.m_Dialog != null)
		{
			// Once the dialog records a pressed button the reference is just dropped; a
			// back-button trigger closes it here instead. Either way the frame ends.
			if (this.m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				this.m_Dialog = null;
			}
			else if (Input2DManager.Instance.m_BackButonInputTrigger)
			{
				this.m_Dialog.Close();
				this.m_Dialog = null;
			}
			return;
		}
		if (this.m_PacketUniqueID != 0u)
		{
			// Keep returning each frame until the server call has finished.
			if (!ServerDataUtilSend.CheckPacketFinish(this.m_PacketUniqueID))
			{
				return;
			}
			PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(this.m_PacketUniqueID);
			// A missing result is shown as the generic error.
			if (packetResult == null)
			{
				this.m_Dialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SEARCH_NONE || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_USER_NONE)
			{
				this.m_Dialog = DialogManager.Open1B("FRIEND_SEARCH_ERR_NO_USER_TITLE", "FRIEND_SEARCH_ERR_NO_USER", "BTN_OK", true, true);
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_SELECT_ME)
			{
				this.m_Dialog = DialogManager.Open1B("FRIEND_SEARCH_ERR_SELF_TITLE", "FRIEND_SEARCH_ERR_SELF", "BTN_OK", true, true);
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_ME)
			{
				this.m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_FULL_ME_TITLE", "ERROR_FRIEND_REQ_FULL_ME", "BTN_OK", true, true);
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_FULL_HIM)
			{
				this.m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_FULL_HIM_TITLE", "ERROR_FRIEND_REQ_FULL_HIM", "BTN_OK", true, true);
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_FRIEND)
			{
				this.m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_ALREADY_TITLE", "ERROR_FRIEND_REQ_ALREADY", "BTN_OK", true, true);
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_RECEIVED)
			{
				this.m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_RECEIVED_TITLE", "ERROR_FRIEND_REQ_RECEIVED", "BTN_OK", true, true);
			}
			else if (packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE || packetResult.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_FRIEND_REQUEST_ALREADY_STATE2)
			{
				this.m_Dialog = DialogManager.Open1B("ERROR_FRIEND_REQ_WAITING_TITLE", "ERROR_FRIEND_REQ_WAITING", "BTN_OK", true, true);
			}
			else if (packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				this.m_Dialog = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
			}
			// Any dialog opened above means failure: play the NG sound and clear the packet id but
			// stay on the page, so the user can press Yes again after the dialog.
			if (this.m_Dialog != null)
			{
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				this.m_PacketUniqueID = 0u;
				return;
			}
			// On success the local friend list is replaced by the server's friend list passed
			// through FriendListClipNotExist, when the response carries one.
			if (ServerDataParam.m_RecvPacketFriendRequest != null && ServerDataParam.m_RecvPacketFriendRequest.result != null)
			{
				Singleton<UserDataAdmin>.Instance.m_StructFriendList = UserDataAdmin.FriendListClipNotExist(ServerDataParam.m_RecvPacketFriendRequest.result.friend);
			}
			// The received packet is cleared even when it had no result, before the page switch is
			// requested.
			ServerDataParam.m_RecvPacketFriendRequest = null;
			this.m_PacketUniqueID = 0u;
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			return;
		}
		else
		{
			// Only a release on the same object that was touched counts as a press.
			if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			{
				if (Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_YES])
				{
					// The request carries a single user id, the result friend's; storing the
					// returned id makes the following frames poll it.
					uint[] friend_user_id = new uint[]
					{
						MainMenuParam.m_ResultPrevFriend.user_id
					};
					this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_FriendRequest(friend_user_id);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
				// No and Chk both just leave the page without sending anything.
				if (Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_NO])
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
				if (Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_BUTTON_CHK])
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
			return;
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		// Nothing is filled in when the page is being deactivated.
		if (!bActive)
		{
			return;
		}
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_QUEST, GameTextUtil.GetText("CAPTION_SUB_MSG_QUEST_RESULT"));
		// With no friend recorded the page asks to switch away at once; execution still continues
		// to the else branch below and to the final save deletion.
		if (MainMenuParam.m_ResultPrevFriend == null)
		{
			Debug.LogError("Quest Friend None!");
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		else
		{
			// flag becomes true only for friend_state 0; states 1 to 4 and any other value leave
			// it false. True shows GroupFriendHasBeen with its Chk button, false shows
			// GroupFriendNew with Yes and No.
			bool flag = false;
			switch (MainMenuParam.m_ResultPrevFriend.friend_state)
			{
			case 0:
				flag = true;
				break;
			case 1:
				flag = false;
				break;
			case 2:
				flag = false;
				break;
			case 3:
				flag = false;
				break;
			case 4:
				flag = false;
				break;
			}
			if (!flag)
			{
				UnityUtil.SetObjectEnabled(this.m_LinkerObject[LINKER_GROUP_FRIEND_NEW], true);
				UnityUtil.SetObjectEnabled(this.m_LinkerObject[LINKER_GROUP_FRIEND_HAS_BEEN], false);
				MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_RESULT_FRIEND_APPLY"));
			}
			else
			{
				UnityUtil.SetObjectEnabled(this.m_LinkerObject[LINKER_GROUP_FRIEND_NEW], false);
				UnityUtil.SetObjectEnabled(this.m_LinkerObject[LINKER_GROUP_FRIEND_HAS_BEEN], true);
				MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_RESULT_FRIEND_APPLIED"));
			}
		}
		if (MainMenuParam.m_ResultPrevFriend != null)
		{
			UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FRIEND_NAME], MainMenuParam.m_ResultPrevFriend.user_name);
			UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FRIEND_RANK], MainMenuParam.m_ResultPrevFriend.user_rank);
			// The icon is drawn only if master data exists for the unit id; the plus value passed
			// is add_hp plus add_pow, for example 3 and 2 give 5.
			MasterDataParamChara charaParamFromID = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_ResultPrevFriend.unit.id);
			if (charaParamFromID != null)
			{
				uint add_plus = MainMenuParam.m_ResultPrevFriend.unit.add_hp + MainMenuParam.m_ResultPrevFriend.unit.add_pow;
				uint level = MainMenuParam.m_ResultPrevFriend.unit.level;
				this.m_CharaIconParts.SetObjectIconAndLevel(charaParamFromID, level, add_plus);
			}
			// The old link is removed in both branches, so a page shown again never keeps a link
			// from the previous friend.
			if (MainMenuParam.m_ResultPrevFriend.unit.link_info != 0u)
			{
				this.m_CharaIconParts.DelObjectLink();
				this.m_CharaIconParts.SetObjectLink(MainMenuParam.m_ResultPrevFriend.unit, MainMenuParam.m_ResultPrevFriend.unit_link);
			}
			else
			{
				this.m_CharaIconParts.DelObjectLink();
			}
			// last_play is converted from server time to local time and subtracted from
			// TimeManager's current time.
			DateTime dateTime = TimeUtil.ConvertServerTimeToLocalTime(MainMenuParam.m_ResultPrevFriend.last_play);
			DateTime timeNow = Singleton<TimeManager>.Instance.m_TimeNow;
			TimeSpan timeSpan = timeNow - dateTime;
			string text = string.Empty;
			// The largest unit whose truncated count is positive is shown: 30 hours gives
			// TotalDays 1.25, so 1 day; 90 minutes gives 1 hour; under a minute, or a negative
			// span, falls to the last branch.
			if ((int)timeSpan.TotalDays > 0)
			{
				text = string.Format(GameTextUtil.GetText("LAST_PLAY_DAY"), (int)timeSpan.TotalDays);
			}
			else if ((int)timeSpan.TotalHours > 0)
			{
				text = string.Format(GameTextUtil.GetText("LAST_PLAY_HOUR"), (int)timeSpan.TotalHours);
			}
			else if ((int)timeSpan.TotalMinutes > 0)
			{
				text = string.Format(GameTextUtil.GetText("LAST_PLAY_MINUTE"), (int)timeSpan.TotalMinutes);
			}
			else
			{
				// Shows 1 minute instead of 0.
				text = string.Format(GameTextUtil.GetText("LAST_PLAY_MINUTE"), 1);
			}
			UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FRIEND_LAST_PLAY], text);
			// With a plus total of 5 the label reads "+5"; with 0 it is set to a single space,
			// which blanks the label.
			if (MainMenuParam.m_ResultPrevFriend.unit.add_hp + MainMenuParam.m_ResultPrevFriend.unit.add_pow > 0u)
			{
				UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FRIEND_PLUS], "+" + (MainMenuParam.m_ResultPrevFriend.unit.add_hp + MainMenuParam.m_ResultPrevFriend.unit.add_pow));
			}
			else
			{
				UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FRIEND_PLUS], " ");
			}
			string userID = UnityUtil.CreateDrawUserID(MainMenuParam.m_ResultPrevFriend.user_id);
			UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FRIEND_ID], userID);
			// The friend point message is chosen by the quest and the saved record read here. If
			// the quest is found and friend points are not enabled for it, the held points are
			// shown, taken from the saved record if present and otherwise from the player data.
			MasterDataQuest questParamFromID = MasterDataUtil.GetQuestParamFromID(MainMenuParam.m_ResultQuestID);
			LocalSaveQuestFriend localSaveQuestFriend = Singleton<LocalSaveManager>.Instance.LoadFuncQuestFriendPointActive();
			if (questParamFromID != null && !MasterDataUtil.GetQuestFriendPointEnabel(questParamFromID.fix_id))
			{
				uint friendPtHave = (localSaveQuestFriend != null) ? localSaveQuestFriend.m_FriendPtHave : Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt;
				string text2 = string.Format(GameTextUtil.GetText("RESULT_FRIEND_PT_NONE"), friendPtHave);
				UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FP_MSG], text2);
			}
			else if (localSaveQuestFriend != null && localSaveQuestFriend.m_FriendPt > 0u)
			{
				uint friendPt = localSaveQuestFriend.m_FriendPt;
				uint num = localSaveQuestFriend.m_FriendPtHave + localSaveQuestFriend.m_FriendPt;
				string text3 = string.Empty;
				// The shown total is capped: held 99990 plus gain 20 makes 100010, which is over
				// 99999, so 20 and 99999 are shown.
				if (num > 99999u)
				{
					text3 = string.Format(GameTextUtil.GetText("RESULT_FRIEND_PT_GET"), friendPt, 99999);
				}
				else
				{
					text3 = string.Format(GameTextUtil.GetText("RESULT_FRIEND_PT_GET"), friendPt, num);
				}
				UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FP_MSG], text3);
			}
			else if (localSaveQuestFriend != null)
			{
				uint friendPtHave2 = localSaveQuestFriend.m_FriendPtHave;
				string text4 = string.Format(GameTextUtil.GetText("RESULT_FRIEND_PT_NOTHING"), friendPtHave2);
				UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FP_MSG], text4);
			}
			else
			{
				uint friendPtHave3 = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt;
				string text5 = string.Format(GameTextUtil.GetText("RESULT_FRIEND_PT_NOTHING"), friendPtHave3);
				UnityUtil.SetUILabelValue(this.m_LinkerObject[LINKER_FP_MSG], text5);
			}
		}
		else
		{
			Debug.LogError("Result Friend None!");
		}
		// The saved friend point record is deleted on every activation, including when no friend
		// was recorded, so a later activation falls back to the player's have_friend_pt.
		Singleton<LocalSaveManager>.Instance.SaveFuncQuestFriendPointActiveDel();
	}
}
