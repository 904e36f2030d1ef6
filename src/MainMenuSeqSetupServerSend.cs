/*
 * Fetches the login pack when the main menu page is shown. The login part is requested only when
 * no login time is stored or the stored time falls on a different local date from now. Update
 * waits for the packet. A failure clears the buffer, shows an error and requests this page again.
 * Success copies login counters, monthly login, lunch times and the friend, helper and present
 * lists into shared data, then requests the page switch.
 */
using System;
using UnityEngine;

//----------------------------------------------------------------------------
//	MainMenu : SEQ : SetupServerSend
//	メインメニューに入った時の通信：ログイン情報（日付が変わった時だけ）・フレンド・助っ人・プレゼントをまとめて取る
//----------------------------------------------------------------------------
public class MainMenuSeqSetupServerSend : MainMenuSeq
{
	/// <summary>前回ログイン情報を取った時間（サーバー時間：0 は未取得）</summary>
	public static ulong		s_LastLoginTime = 0;

	private uint			m_PacketUniqueID = 0;
	/// <summary>
	/// Set in PageSwitchSetting; Update applies the login params and refreshes s_LastLoginTime only
	/// when it is true.
	/// </summary>
	private bool			m_PacketLogin = false;

	protected override void Start()
	{
		base.Start();
		m_ResumePatchUpdateRequest = false;
	}

	private void Update()
	{
		if (PageSwitchUpdate() == false)
		{
			return;
		}
		if (m_PacketUniqueID == 0 || ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
		{
			return;
		}

		PacketDataResult cResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
		m_PacketUniqueID = 0;
		// A success code still counts as failure if the login pack or its result is missing.
		if (cResult == null || cResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS
		|| ServerDataParam.m_RecvPacketLoginPack == null || ServerDataParam.m_RecvPacketLoginPack.result == null)
		{
			// 取り直し
			ServerDataParam.m_RecvPacketLoginPack = null;
			DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK");
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SETUP_SERVER_SEND);
			return;
		}

		ServerDataDefine.RecvLoginPackValue cValue = ServerDataParam.m_RecvPacketLoginPack.result;
		// Cleared right after the value is taken, so the next request starts with an empty buffer.
		ServerDataParam.m_RecvPacketLoginPack = null;

		//	ログイン情報
		if (m_PacketLogin && cValue.result_login_param != null)
		{
			MainMenuParam.m_LoginBonus				= cValue.result_login_param.login_bonus;
			MainMenuParam.m_LoginTotal				= cValue.result_login_param.login_total;
			MainMenuParam.m_LoginChain				= cValue.result_login_param.login_chain;
			MainMenuParam.m_LoginFriendHelpCt		= cValue.result_login_param.friend_help_ct;
			MainMenuParam.m_LoginFriendPointGet		= cValue.result_login_param.friend_pt_get;
			MainMenuParam.m_LoginFriendPointNow		= cValue.result_login_param.friend_pt_now;
			Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt = cValue.result_login_param.friend_pt_now;
			// Stored as server time. For example, if it is saved at 23:50 local time, opening the
			// menu again at 00:10 gives a new date and requests login again.
			s_LastLoginTime = TimeUtil.ConvertLocalTimeToServerTime(Singleton<TimeManager>.Instance.m_TimeNow);
		}
		if (cValue.result_monthly != null)
		{
			// If the section is absent, the earlier monthly data is kept.
			Singleton<UserDataAdmin>.Instance.m_StructLoginMonthly = cValue.result_monthly;
		}
		MainMenuParam.m_LunchTimeStart	= cValue.lunch_st;
		MainMenuParam.m_LunchTimeEnd	= cValue.lunch_end;

		//	フレンド・助っ人・プレゼント
		if (cValue.result_friend != null)
		{
			// Each list is trimmed by the UserDataAdmin helper before it is stored; a missing
			// section leaves the previous list in place.
			Singleton<UserDataAdmin>.Instance.m_StructFriendList = UserDataAdmin.FriendListClipNotExist(cValue.result_friend.friend);
		}
		if (cValue.result_helper != null)
		{
			Singleton<UserDataAdmin>.Instance.m_StructHelperList = UserDataAdmin.FriendListClipNotExist(cValue.result_helper.friend);
		}
		if (cValue.result_present != null)
		{
			Singleton<UserDataAdmin>.Instance.m_StructPresentList = UserDataAdmin.PresentListClipTimeLimit(cValue.result_present.present);
		}

		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE);
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == false)
		{
			return;
		}

		//	ログイン情報は日付が変わっていたら取る
		DateTime cNow = Singleton<TimeManager>.Instance.m_TimeNow;
		// If s_LastLoginTime is 0 this is true. If it is from earlier today this is false, and
		// from yesterday it is true.
		m_PacketLogin = (s_LastLoginTime == 0 || TimeUtil.ConvertServerTimeToLocalTime(s_LastLoginTime).Date != cNow.Date);
		// The three trailing flags are passed as true on every send.
		m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_LoginPack(m_PacketLogin, true, true, true);
	}
}
