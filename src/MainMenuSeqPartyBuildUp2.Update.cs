/*
 * Runs the per-frame logic of a unit blend (build-up) menu in which a base unit, part units and a
 * friend are chosen and sent to the server. Update works as a priority chain. It skips the frame
 * while a page switch is still running, handles tutorial steps, then services at most one pending
 * dialog before it starts a blend or premium execution, applies sort requests, refreshes the lists
 * and updates the open window. LateUpdate updates icon visibility from the current scroll
 * position. UpdateBlendExec is a two-phase state machine that shares m_BlendExec, m_PacketUniqueID
 * and the dialog fields with Update: while the id is 0 it validates and sends the request, and
 * while the id is nonzero it polls for the result and then handles it.
 */
using UnityEngine;

public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq
{
	/// <summary>
	/// friend_state value checked in three places: choosing the premium confirmation dialog,
	/// requiring stones before sending, and forcing the friend-use flag on in the request.
	/// </summary>
	private const uint FriendStatePremium = 4;

	/// <summary>
	/// Each early return below ends the frame before ButtonSwitch, so only the first pending dialog
	/// or execution state is serviced per frame, in the order written.
	/// </summary>
	public void Update()
	{
		// While PageSwitchUpdate reports false, nothing else runs this frame, including the flag
		// reset below.
		if(false == PageSwitchUpdate())
		{
			return;
		}

		PartsTraceUpdate();

		// Cleared every frame so that outside the tutorial all of these flags stay false. Only the
		// tutorial branch below sets them.
		m_ButtonClipAreaSwitch		= false;
		m_ButtonClipUnitDetail		= false;
		m_ButtonClipAssignBase		= false;
		m_ButtonClipAssignParts		= false;
		m_ButtonClipAssignFriend	= false;
		m_ButtonClipExec			= false;
		m_ButtonClipGoFriend		= false;
		m_ButtonClipGoParts			= false;
		m_ButtonClipPremium			= false;
		m_ButtonClipPartsClear		= false;
		m_ButtonClipSort			= false;
		m_ButtonListUnitSwitch		= false;
		m_ButtonListFriendSwitch	= false;

		// Runs only while a TutorialManager exists and reports that not all tutorial steps are
		// finished.
		if(null != Singleton<TutorialManager>.Instance &&
			false == Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			TUTORIAL_STEP eStepNext = Singleton<TutorialManager>.Instance.m_TutorialStepNext;
			// Starts the pending step only if it belongs to the build-up and evolution-entry
			// sequences listed here. Other pending steps are left for other screens.
			if(TUTORIAL_STEP.STEP_NEW_5100_START == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5110_10_BUILD_BASE_TAP == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5110_20_BUILD_BASE_TAP == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5120_00_BUILD_PARTS_MSG == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5120_10_BUILD_PARTS_TAP == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5130_00_BUILD_GO_FRIEND_MSG == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5130_10_BUILD_GO_FRIEND_TAP == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5140_00_BUILD_FRIEND_MSG == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5140_10_BUILD_FRIEND_TAP == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5140_20_BUILD_FRIEND_TAP == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5150_00_BUILD_FRIEND_FIX == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5160_00_FINISH == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5200_START == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5200_10_GO_EVOL_TAP == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5200_15_GO_EVOL_MSG == eStepNext ||
				TUTORIAL_STEP.STEP_NEW_5200_20_GO_EVOL_TAP == eStepNext)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(eStepNext);
			}

			// Message-type steps are ended as soon as no tutorial layout is showing. The return
			// keeps the rest of Update from acting on the same frame's input.
			if(false == Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk())
			{
				TUTORIAL_STEP eStepWork = Singleton<TutorialManager>.Instance.m_TutorialStepWork;
				if(TUTORIAL_STEP.STEP_NEW_5100_START == eStepWork ||
					TUTORIAL_STEP.STEP_NEW_5120_00_BUILD_PARTS_MSG == eStepWork ||
					TUTORIAL_STEP.STEP_NEW_5130_00_BUILD_GO_FRIEND_MSG == eStepWork ||
					TUTORIAL_STEP.STEP_NEW_5140_00_BUILD_FRIEND_MSG == eStepWork ||
					TUTORIAL_STEP.STEP_NEW_5200_15_GO_EVOL_MSG == eStepWork)
				{
					if(TUTORIAL_STEP.STEP_NEW_5120_00_BUILD_PARTS_MSG == eStepWork)
					{
						//最初に選んだキャラに応じてパーツ候補を決める
						uint uTutorialUnitIDA = 93;
						// The second ID list pairs with the first through the same
						// first_select_num value. Values other than 1, 2 or 3 keep the defaults 93
						// and 205. For example, 2 gives 95 and 208.
						uint uTutorialUnitIDB = 205;
						switch(Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
						{
						case 1:	uTutorialUnitIDA = 93;	break;
						case 2:	uTutorialUnitIDA = 95;	break;
						case 3:	uTutorialUnitIDA = 91;	break;
						}
						switch(Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
						{
						case 1:	uTutorialUnitIDB = 205;	break;
						case 2:	uTutorialUnitIDB = 208;	break;
						case 3:	uTutorialUnitIDB = 211;	break;
						}

						// Takes the first list entry whose id matches either candidate, moves its
						// object under the grid object with scale 1 and local position (0,0,1),
						// marks it with the assign effect and enables it. The break means at most
						// one unit is placed, even if both IDs are present.
						for(int i = 0; i < m_SortListUnit.m_BufferSize; i++)
						{
							if(null == m_SortListUnit[i] ||
								null == m_SortListUnit[i].m_UnitStruct)
								continue;

							if(uTutorialUnitIDA != m_SortListUnit[i].m_UnitStruct.id &&
								uTutorialUnitIDB != m_SortListUnit[i].m_UnitStruct.id)
								continue;

							m_SortListUnit[i].m_UnitObject.transform.parent = m_DragNGUIGlidObjUnit.transform;
							m_SortListUnit[i].m_UnitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							m_SortListUnit[i].m_UnitObject.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
							m_SortListUnit[i].m_UnitIconParts.SetAssignEffect();
							UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, true);
							break;
						}

						// Called after the reparenting so the grid lays out the newly attached
						// child.
						GlidRefresh();
					}

					// Ending the step here and returning skips the button-flag setup for this
					// frame.
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
					return;
				}
			}

			// During the tutorial every flag is first set to true. Then the active tap step clears
			// only the flag of the button that step targets, so that button differs from all the
			// others.
			m_ButtonClipAreaSwitch		= true;
			m_ButtonClipUnitDetail		= true;
			m_ButtonClipAssignBase		= true;
			m_ButtonClipAssignParts		= true;
			m_ButtonClipAssignFriend	= true;
			m_ButtonClipExec			= true;
			m_ButtonClipGoFriend		= true;
			m_ButtonClipGoParts			= true;
			m_ButtonClipPremium			= true;
			m_ButtonClipPartsClear		= true;
			m_ButtonClipSort			= true;
			m_ButtonListUnitSwitch		= true;
			m_ButtonListFriendSwitch	= true;

			TUTORIAL_STEP eStepActive = Singleton<TutorialManager>.Instance.m_TutorialStepWork;
			if(TUTORIAL_STEP.STEP_NEW_5110_10_BUILD_BASE_TAP == eStepActive)
			{
				m_ButtonClipAssignBase = false;
			}
			if(TUTORIAL_STEP.STEP_NEW_5120_10_BUILD_PARTS_TAP == eStepActive)
			{
				m_ButtonClipAssignParts = false;
			}
			if(TUTORIAL_STEP.STEP_NEW_5130_10_BUILD_GO_FRIEND_TAP == eStepActive)
			{
				m_ButtonClipGoFriend = false;
			}
			if(TUTORIAL_STEP.STEP_NEW_5140_10_BUILD_FRIEND_TAP == eStepActive)
			{
				m_ButtonClipAssignFriend = false;
			}
			if(TUTORIAL_STEP.STEP_NEW_5150_00_BUILD_FRIEND_FIX == eStepActive)
			{
				m_ButtonClipExec = false;
			}
		}

		// Premium error dialog: button 01 requests the shop sequence, and any press clears the
		// field. The back button closes the dialog directly with the return sound. The dialog
		// blocks the rest of Update while it is open.
		if(null != m_BlendErrDialogPremium)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_BlendErrDialogPremium.m_DialogPushButton)
			{
				if(EDIALOG_BTN.eDIALOG_BTN_01 == m_BlendErrDialogPremium.m_DialogPushButton)
				{
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT,false,false);
				}
				m_BlendErrDialogPremium = null;
			}
			else if(Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_BlendErrDialogPremium.Close();
				m_BlendErrDialogPremium = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}

		// While the unit sort dialog is open, all other input handling waits.
		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_SORT_UNIT_AREA))
		{
			return;
		}

		// Parameter-max confirmation: on button 01 a premium friend (friend_state 4) opens a
		// second confirmation, which the next block handles on later frames. Any other friend sets
		// m_BlendExec directly.
		if(null != m_BlendChkDialogParamMax)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_BlendChkDialogParamMax.m_DialogPushButton)
			{
				if(EDIALOG_BTN.eDIALOG_BTN_01 == m_BlendChkDialogParamMax.m_DialogPushButton)
				{
					if(null != m_EvolWorkFriend &&
						FriendStatePremium == m_EvolWorkFriend.m_FriendStruct.friend_state)
					{
						m_BlendChkDialogPremium = DialogManager.Open2B("UNIT_BUILD_PREMIUM_TITLE", "UNIT_BUILD_PREMIUM_DETAIL",
																		"BTN_HAI", "BTN_IIE", true, true);
					}
					else
					{
						m_BlendExec = true;
					}
				}
				m_BlendChkDialogParamMax = null;
			}
			else if(Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_BlendChkDialogParamMax.Close();
				m_BlendChkDialogParamMax = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}

		// Final premium confirmation. Only button 01 starts the blend. Any other button, or back,
		// just drops the dialog.
		if(null != m_BlendChkDialogPremium)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_BlendChkDialogPremium.m_DialogPushButton)
			{
				if(EDIALOG_BTN.eDIALOG_BTN_01 == m_BlendChkDialogPremium.m_DialogPushButton)
				{
					m_BlendExec = true;
				}
				m_BlendChkDialogPremium = null;
			}
			else if(Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_BlendChkDialogPremium.Close();
				m_BlendChkDialogPremium = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}

		// Generic single-button error. Any press or back dismisses it without further action.
		if(null != m_BlendErrDialogWideUse)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_BlendErrDialogWideUse.m_DialogPushButton)
			{
				m_BlendErrDialogWideUse = null;
			}
			else if(Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_BlendErrDialogWideUse.Close();
				m_BlendErrDialogWideUse = null;
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
			return;
		}

		// Event-expired dialogs have no back-button path. Any press clears the field and requests
		// a switch to SEQ_PARTY_BUILDUP2, which is the same sequence, so the screen is rebuilt
		// with fresh state.
		if(null != m_BlendErrDialogEventFP)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_BlendErrDialogEventFP.m_DialogPushButton)
			{
				m_BlendErrDialogEventFP = null;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2,false,false);
			}
			return;
		}

		if(null != m_BlendErrDialogEventSLV)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_BlendErrDialogEventSLV.m_DialogPushButton)
			{
				m_BlendErrDialogEventSLV = null;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2,false,false);
			}
			return;
		}

		// Beginner-boost, event-stop and link errors follow the same rule: any press requests
		// SEQ_PARTY_BUILDUP2, with no back-button handling.
		if(null != m_DialogErrorBeginnerBoost)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_DialogErrorBeginnerBoost.m_DialogPushButton)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2,false,false);
				m_DialogErrorBeginnerBoost = null;
			}
			return;
		}

		if(null != m_DialogErrorEventStop)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_DialogErrorEventStop.m_DialogPushButton)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2,false,false);
				m_DialogErrorEventStop = null;
			}
			return;
		}

		if(null != m_BlendErrDialogLink)
		{
			if(EDIALOG_BTN.eDIALOG_BTN_NONE != m_BlendErrDialogLink.m_DialogPushButton)
			{
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2,false,false);
				m_BlendErrDialogLink = null;
			}
			return;
		}

		// Premium execution is checked before blend execution. Each one takes the whole frame
		// while its flag stays set.
		if(m_PremiumExec)
		{
			UpdatePremiumExec();
			return;
		}

		if(m_BlendExec)
		{
			UpdateBlendExec();
			return;
		}

		// Applies the sort type from the sort dialog to the friend list or the unit list,
		// depending on which list the sort was opened for. The premium-list state also affects the
		// friend sort type.
		if(MainMenuParam.m_ReqestSort)
		{
			if(m_SortFriendSelect)
			{
				m_SortListFriendSortType = SortTypeChangeFriend(MainMenuParam.m_DialogEnterSortType, m_PremiumListActive);
			}
			else
			{
				m_SortListUnitSortType = SortTypeChange(MainMenuParam.m_DialogEnterSortType);
			}
		}

		// The list changes run before the window updates, so the windows see this frame's list
		// contents.
		ChangeListUnit();
		ChangeListFriend();

		// The shared dialog window takes priority. The per-window update runs only while it is
		// closed, and other m_WindowNow values run no window update.
		bool bWideUseActive = UpdateWindowWideUse();
		if(false == bWideUseActive)
		{
			switch(m_WindowNow)
			{
			case WINDOW_UNIT_BASE:	UpdateWindowUnitBase();		break;
			case WINDOW_UNIT_PARTS:	UpdateWindowUnitMaterial();	break;
			case WINDOW_FRIEND:	UpdateWindowFriend();		break;
			}
		}

		// Reached only when nothing above returned early. It applies the button flags set earlier
		// in this frame.
		ButtonSwitch();
	}

	/// <summary>
	/// Runs after Update so visibility uses this frame's scroll position. The friend panel is used
	/// when the friend window is shown, and the unit panel otherwise.
	/// </summary>
	private void LateUpdate()
	{
		if(WINDOW_FRIEND == m_WindowNow)
		{
			float fDragPanelListTop = m_DragNGUIDragPanelObjFriend.transform.localPosition.y;

			// Skips null entries, entries without icon parts and icons that have no visible
			// switch. The remaining icons compare their position against the panel's local y.
			for(int i = 0; i < m_SortListFriend.m_BufferSize; i++)
			{
				if(null == m_SortListFriend[i])
					continue;

				if(null == m_SortListFriend[i].m_UnitIconParts)
					continue;

				if(false == m_SortListFriend[i].m_UnitIconParts.m_bHasVisibleSwitch)
					continue;

				m_SortListFriend[i].m_UnitIconParts.UpdateVisibleSwitch(fDragPanelListTop);
			}
		}
		else
		{
			float fDragPanelListTop = m_DragNGUIDragPanelObjUnit.transform.localPosition.y;

			for(int i = 0; i < m_SortListUnit.m_BufferSize; i++)
			{
				if(null == m_SortListUnit[i])
					continue;

				if(null == m_SortListUnit[i].m_UnitIconParts)
					continue;

				if(false == m_SortListUnit[i].m_UnitIconParts.m_bHasVisibleSwitch)
					continue;

				m_SortListUnit[i].m_UnitIconParts.UpdateVisibleSwitch(fDragPanelListTop);
			}
		}
		return;
	}

	/// <summary>
	/// While m_PacketUniqueID is 0 this method validates the selection, records pre-blend data and
	/// sends the request. Once it is nonzero, each call polls until the packet finishes and then
	/// handles the result code. Every error path resets the id to 0 and clears m_BlendExec, so the
	/// next attempt starts again at validation.
	/// </summary>
	private void UpdateBlendExec()
	{
		if(0 == m_PacketUniqueID)
		{
			//Blend Build Up Execute 的の発行準備
			if(FriendStatePremium == m_EvolWorkFriend.m_FriendStruct.friend_state)
			{
				// A premium friend needs at least one stone. Clearing m_BlendExec with the id
				// still 0 means no request is sent, and the opened dialog can lead to the shop.
				if(0 >= Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone)
				{
					m_BlendErrDialogPremium = DialogManager.Open2B2("UNIT_BUILD_ERR_PREMIUM_TITLE", "UNIT_BUILD_ERR_PREMIUM_DETAIL",
																	"BTN_HAI", "BTN_IIE", true, true);

					SoundUtil.PlaySE(SEID.SE_MENU_NG);
					m_BlendExec = false;
					return;
				}
			}

			// Money check before sending. The message is formatted with the required amount
			// m_BlendMoney.
			if(Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money < m_BlendMoney)
			{
				string strMsgResult = string.Format(GameTextUtil.GetText("UNIT_BUILD_ERR_MONEY_DETAIL"), m_BlendMoney);
				m_BlendErrDialogWideUse = DialogManager.Open1B_Direct(GameTextUtil.GetText("UNIT_BUILD_ERR_MONEY_TITLE"),
																		strMsgResult	,
																		"BTN_OK", true, true);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_BlendExec = false;
				return;
			}

			// The friend and base unit are copied into new objects in MainMenuParam. These
			// snapshots keep their pre-blend values after the player data is replaced by the
			// server response.
			MainMenuParam.m_BlendBuildUpFriend = new ServerDataDefine.PacketStructFriend();
			MainMenuParam.m_BlendBuildUpFriend.Copy(m_EvolWorkFriend.m_FriendStruct);
			MainMenuParam.m_BlendBuildUpUnitPrev = new ServerDataDefine.PacketStructUnit();
			MainMenuParam.m_BlendBuildUpUnitPrev.Copy(m_EvolWorkUnitBase.m_UnitStruct);

			//友情点＋演出用の前回のポイントと増えた分を記録しておく
			MainMenuParam.m_BlendBuildUpPrevFP = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt;
			// Records the friend points that this friend selection gives, with the event FP
			// setting taken into account, next to the current total recorded just above.
			MainMenuParam.m_BlendBuildUpPrevGetFP = MainMenuUtil.GetSelectFriendPoint(m_EvolWorkFriend.m_FriendStruct, MainMenuParam.m_BlendBuildEventFP);

			//アシストパーツについては、ブレンド後のサーバー保持データが存在しない場合があるので、情報を記録しておく。
			MainMenuParam.m_BlendBuildUpParts.Release();
			// The parts list was released just above, so only this blend's parts remain. Slots
			// that are null or have no unit struct are skipped.
			for(int i = 0; i < m_EvolWorkUnitParts.Length; i++)
			{
				if(null == m_EvolWorkUnitParts[i])
					continue;

				if(null == m_EvolWorkUnitParts[i].m_UnitStruct)
					continue;

				ServerDataDefine.PacketStructUnit PartsHold = new ServerDataDefine.PacketStructUnit();
				PartsHold.Copy(m_EvolWorkUnitParts[i].m_UnitStruct);
				MainMenuParam.m_BlendBuildUpParts.Add(PartsHold);
			}

			TemplateList<long> EvolWorkUnitMaterialBuffer = new TemplateList<long>();

			// Collects the unique_id of every non-null part slot as the material list for the
			// request.
			for(int i=0;i<m_EvolWorkUnitParts.Length;i++)
			{
				if(null == m_EvolWorkUnitParts[i])
					continue;

				EvolWorkUnitMaterialBuffer.Add(m_EvolWorkUnitParts[i].m_UnitStruct.unique_id);
			}

			if(0 >= EvolWorkUnitMaterialBuffer.m_BufferSize)
			{
				//変身対象パーツを何も選ばずExecuteは通らないはずなのだが…
				Debug.LogError("Blend Parts Error!!");
				return;
			}

			// True when the local save has no entry for this friend's user_id. A premium friend
			// forces it to true regardless.
			bool bFriendUseCheck = (null == Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(m_EvolWorkFriend.m_FriendStruct.user_id));
			if(FriendStatePremium == m_EvolWorkFriend.m_FriendStruct.friend_state)
			{
				Debug.Log("Premium Pt 50 Fix");
				bFriendUseCheck = true;
			}

			// Sent as 1 while the tutorial is not fully finished, otherwise 0.
			bool bIsTraining = false;
			if(null != Singleton<TutorialManager>.Instance)
			{
				if(!Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
				{
					bIsTraining = true;
				}
			}

			// The returned packet id switches later calls into the polling branch. The beginner
			// boost is sent as its fix_id, or 0 when none is set.
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UnitBlendBuildUp(m_EvolWorkUnitBase.m_UnitStruct.unique_id,
																				EvolWorkUnitMaterialBuffer.ToArray(),
																				m_EvolWorkFriend.m_FriendStruct,
																				bFriendUseCheck,
																				MainMenuParam.m_BlendBuildEventFP,
																				MainMenuParam.m_BlendBuildEventSLV,
									(null != MainMenuParam.m_BeginnerBoost) ? MainMenuParam.m_BeginnerBoost.fix_id : 0,
																				(true == bIsTraining) ? 1 : 0);

			SoundUtil.PlaySE(SEID.SE_MENU_OK2);
		}
		else
		{
			// Returns and waits until the packet reports finished, so this branch may run over
			// many frames.
			if(false == ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID))
			{
				return;
			}

			PacketDataResult cPacketResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			// A missing result shows a generic error and requests a rebuild of this sequence.
			if(null == cPacketResult)
			{
				//基本的にないとは思うけど…
				m_BlendErrDialogWideUse = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE",
																"BTN_OK", true, true);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);

				//このウインドウからの復帰なのでResultSwitchではOK
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2,false,false);
				return;
			}

			// Server-side money shortage shows the same dialog as the local check.
			if(ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_COIN == cPacketResult.m_PacketCode)
			{
				string strMsgResult = string.Format(GameTextUtil.GetText("UNIT_BUILD_ERR_MONEY_DETAIL"), m_BlendMoney);
				m_BlendErrDialogWideUse = DialogManager.Open1B_Direct(GameTextUtil.GetText("UNIT_BUILD_ERR_MONEY_TITLE"),
																		strMsgResult	,
																		"BTN_OK", true, true);

				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				m_BlendExec = false;
				return;
			}

			// Either short-tip code opens the premium error dialog, whose button 01 leads to the
			// shop.
			if(ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP == cPacketResult.m_PacketCode ||
				ServerDataDefine.API_CODE.API_CODE_WIDE_API_SHORT_TIP2 == cPacketResult.m_PacketCode)
			{
				m_BlendErrDialogPremium = DialogManager.Open2B2("UNIT_BUILD_ERR_PREMIUM_TITLE", "UNIT_BUILD_ERR_PREMIUM_DETAIL",
																"BTN_HAI", "BTN_IIE", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				m_BlendExec = false;
				return;
			}

			// After an event-ended error, the received server time is applied to TimeManager and
			// to the system struct, but only when it is positive and the targets exist.
			if(ServerDataDefine.API_CODE.API_CODE_WIDE_API_EVENT_ERR_FP == cPacketResult.m_PacketCode)
			{
				m_BlendErrDialogEventFP = DialogManager.Open1B("ERROR_EVENT_END_FPUP",
													"ERROR_EVENT_END_FPUP_DETAIL",
													"ERROR_EVENT_END_FPUP_BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				m_BlendExec = false;

				if(0 < ServerDataParam.m_ServerTime)
				{
					if(null != Singleton<TimeManager>.Instance)
					{
						Singleton<TimeManager>.Instance.SetupServerTime(ServerDataParam.m_ServerTime);
					}

					if(null != Singleton<UserDataAdmin>.Instance &&
						null != Singleton<UserDataAdmin>.Instance.m_StructSystem)
					{
						Singleton<UserDataAdmin>.Instance.m_StructSystem.server_time = ServerDataParam.m_ServerTime;
					}
				}

				return;
			}

			if(ServerDataDefine.API_CODE.API_CODE_WIDE_API_EVENT_ERR_SLV == cPacketResult.m_PacketCode)
			{
				m_BlendErrDialogEventSLV = DialogManager.Open1B("ERROR_EVENT_END_SLVUP",
													"ERROR_EVENT_END_SLVUP_DETAIL",
													"ERROR_EVENT_END_SLVUP_BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				m_BlendExec = false;

				if(0 < ServerDataParam.m_ServerTime)
				{
					if(null != Singleton<TimeManager>.Instance)
					{
						Singleton<TimeManager>.Instance.SetupServerTime(ServerDataParam.m_ServerTime);
					}

					if(null != Singleton<UserDataAdmin>.Instance &&
						null != Singleton<UserDataAdmin>.Instance.m_StructSystem)
					{
						Singleton<UserDataAdmin>.Instance.m_StructSystem.server_time = ServerDataParam.m_ServerTime;
					}
				}

				return;
			}

			// The fallback keys are replaced in every listed case. For example, a RANK error uses
			// the rank title and formats the rank text with the numeric code, while a period error
			// uses fixed text without the code.
			if(ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR == cPacketResult.m_PacketCode ||
				ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR == cPacketResult.m_PacketCode ||
				ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE == cPacketResult.m_PacketCode)
			{
				string strMsgTitle   = "ERROR_MSG_IRREGULAR_TITLE";
				string strMsgComment = "ERROR_MSG_IRREGULAR";

				switch(cPacketResult.m_PacketCode)
				{
				case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_FIXID_ERROR:
					strMsgTitle   = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_FIXID_TITLE");
					strMsgComment = string.Format(GameTextUtil.GetText("ERROR_BEGINNER_BOOST_FIXID"), (int)cPacketResult.m_PacketCode);
					break;
				case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_RANK_ERROR:
					strMsgTitle   = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_RANK_TITLE");
					strMsgComment = string.Format(GameTextUtil.GetText("ERROR_BEGINNER_BOOST_RANK"), (int)cPacketResult.m_PacketCode);
					break;
				case ServerDataDefine.API_CODE.API_CODE_BEGINNER_BOOST_PERIOD_OUTSIDE:
					strMsgTitle   = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_EVENT_TITLE");
					strMsgComment = GameTextUtil.GetText("ERROR_BEGINNER_BOOST_EVENT");
					break;
				}

				m_DialogErrorBeginnerBoost = DialogManager.Open1B_Direct(strMsgTitle, strMsgComment,
																		"BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				m_BlendExec = false;
				return;
			}

			// The dialog field set here is handled in Update, where any press requests a rebuild
			// of this sequence.
			if(ServerDataDefine.API_CODE.API_CODE_STOP_USE_TIP_PREMIUM == cPacketResult.m_PacketCode)
			{
				string strMsgTitle   = GameTextUtil.GetText("ERROR_PAY_EVENT_STOP_USE_TIP_PREMIUM_TITLE");
				string strMsgComment = GameTextUtil.GetText("ERROR_PAY_EVENT_STOP_USE_TIP_PREMIUM");

				m_DialogErrorEventStop = DialogManager.Open1B_Direct(strMsgTitle, strMsgComment,
																		"BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				m_BlendExec = false;
				return;
			}

			// Link-compose failure. Its dialog also requests a rebuild of this sequence when
			// pressed.
			if(ServerDataDefine.API_CODE.API_CODE_LINKSYSTEM_COMPOSE_ERROR == cPacketResult.m_PacketCode)
			{
				m_BlendErrDialogLink = DialogManager.Open1B("UNIT_BUILD_ERR_LINK_TITLE", "UNIT_BUILD_ERR_LINK_DETAIL",
																"BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
				m_BlendExec = false;
				return;
			}

			// Any other non-success code shows a cancel message that includes the numeric code and
			// requests a rebuild of this sequence.
			if(ServerDataDefine.API_CODE.API_CODE_SUCCESS != cPacketResult.m_PacketCode)
			{
				string strMsgTitle = GameTextUtil.GetText("ERROR_MSG_CANCEL_TITLE");
				string strMsgResult = string.Format(GameTextUtil.GetText("ERROR_MSG_CANCEL"),
																						(int)cPacketResult.m_PacketCode);

				m_BlendErrDialogWideUse = DialogManager.Open1B_Direct(strMsgTitle, strMsgResult,
																	"BTN_OK", true, true);
				SoundUtil.PlaySE(SEID.SE_MENU_NG);

				//このウインドウからの復帰なのでResultSwitchではOK
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2,false,false);

				m_PacketUniqueID = 0;
				m_BlendExec = false;
				return;
			}

			//Execute の結果受け取り
			long lResultUnitUnique = 0;
			uint uResultBlendType  = 0;
			// On success the player struct is replaced by the one in the response and the party
			// assignment is converted again. If the response body is missing, the pattern and unit
			// unique keep 0 and only an error is logged.
			if(null != ServerDataParam.m_RecvPacketUnitBlendBuildUp &&
				null != ServerDataParam.m_RecvPacketUnitBlendBuildUp.result)
			{
				Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUnitBlendBuildUp.result.player;
				Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
				uResultBlendType = ServerDataParam.m_RecvPacketUnitBlendBuildUp.result.blend_pattern;
				lResultUnitUnique = ServerDataParam.m_RecvPacketUnitBlendBuildUp.result.blend_unit_unique;
			}
			else
			{
				//実機だとないとは思うけど…
				Debug.LogError("Blend BuildUp Result None!");
			}

			//Execアクションのクローズ
			ServerDataParam.m_RecvPacketUnitBlendBuildUp = null;
			// Clears the stored response and both state fields, so later calls to this method
			// start fresh.
			m_PacketUniqueID = 0;
			m_BlendExec = false;

			//ブレンド結果の最新のキャラ情報を変身結果シーケンスに受け渡し
			ServerDataDefine.PacketStructUnit UnitRefreshedResult = Singleton<UserDataAdmin>.Instance.SearchChara(lResultUnitUnique);
			// Looks up the blended unit in the refreshed player data and copies it, with the blend
			// pattern, for the result sequence. If the unit is not found, only an error is logged.
			if(null != UnitRefreshedResult)
			{
				MainMenuParam.m_BlendBuildUpUnitAfter = new ServerDataDefine.PacketStructUnit();
				MainMenuParam.m_BlendBuildUpUnitAfter.Copy(UnitRefreshedResult);
				MainMenuParam.m_BlendBuildUpType = uResultBlendType;
			}
			else
			{
				Debug.LogError("Blend Unit After None!");
			}

			//ブレンド後はフレンドのビットだけ記録
			Singleton<LocalSaveManager>.Instance.SaveFuncUseFriend(m_EvolWorkFriend.m_FriendStruct.user_id);

			// The friend's user_id is saved locally just above, so the next blend with this friend
			// sends the friend-use flag as false, unless the friend is premium.
			SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_EXEC);

			//ステップは終了しないでそちらで終了させる
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP_RESULT,false,false);

			// The tutorial finish step is ended here after the result switch is requested.
			if(null != Singleton<TutorialManager>.Instance &&
				TUTORIAL_STEP.STEP_NEW_5160_00_FINISH == Singleton<TutorialManager>.Instance.m_TutorialStepWork)
			{
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
			}

			// Activates the unit-evolution tutorial group only if it is neither finished nor
			// already active.
			if(false == Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL) &&
				false == Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL))
			{
				Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL);
			}
		}
	}
}
