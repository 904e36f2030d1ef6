/*
 * Runs the tutorial screen where the player picks one of three starter parties, then either keeps
 * the tutorial or skips it, and sends that choice to the server. LayoutSwitchSetting loads the
 * three default parties and their leaders from master data when the layout turns active and
 * attaches a character mesh loader to each mesh holder. SetupSelectParty shows the chosen party's
 * highlighted group, its mesh and the leader's status sheet. Update is a per-frame chain of stages
 * that mostly return once they act, so an earlier stage blocks all later ones. Dialog references,
 * request flags and packet ids carry the state between frames and are cleared as each stage is
 * consumed.
 */
using UnityEngine;


//===================================================================
//Content    : Tutorial party select 
//===================================================================
public class TutorialUISeqPartySelect : LayoutSwitchSeq
{
	/// <summary>
	/// The three parties use slots 0 to 2 of every per-party array. PARTY_MAX (3) sizes those
	/// arrays and is also the value m_PartyWorkSelectNum holds before any selection is made.
	/// </summary>
	public enum PARTY_NUM
	{
		PARTY_FIRE,	// element = HI
		PARTY_WATER,	// element = MIZU
		PARTY_WIND,	// element = KAZE
		PARTY_MAX
	}

	/// <summary>
	/// These are indices into m_ObjectLinker. Each party has a plain group and an _OFF group. The
	/// plain group is shown only while that party is selected, and touches are matched against the
	/// _OFF groups.
	/// </summary>
	const int LINKER_BUTTON_FIRE		= 0;
	const int LINKER_BUTTON_FIRE_OFF	= 1;
	const int LINKER_BUTTON_WATER		= 2;
	const int LINKER_BUTTON_WATER_OFF	= 3;
	const int LINKER_BUTTON_WIND		= 4;
	const int LINKER_BUTTON_WIND_OFF	= 5;
	const int LINKER_BUTTON_FIX			= 6;
	const int LINKER_MAX				= 7;

	/// <summary>
	/// Filled in Start by child-name lookup and indexed with the LINKER_ constants. An entry stays
	/// null if its child is missing.
	/// </summary>
	private UnityEngine.GameObject[] m_ObjectLinker = new UnityEngine.GameObject[LINKER_MAX];

	/// <summary>
	/// These are indices into m_ObjectRefer. Slots 0 to 2 hold the per-party mesh holders, 3 to 5
	/// hold the party name labels, 6 to 14 form the status sheet of the selected leader, and 15 is
	/// the message beside the fix button.
	/// </summary>
	const int OBJECT_STATUS_MESH_FIRE		= 0;
	const int OBJECT_STATUS_MESH_WATER		= 1;
	const int OBJECT_STATUS_MESH_WIND		= 2;

	const int OBJECT_STATUS_NAME_FIRE		= 3;
	const int OBJECT_STATUS_NAME_WATER		= 4;
	const int OBJECT_STATUS_NAME_WIND		= 5;

	const int OBJECT_STATUS_ID				= 6;
	const int OBJECT_STATUS_NAME			= 7;
	const int OBJECT_STATUS_ELEMENT			= 8;			// element=HI/MIZU/KAZE ...
	const int OBJECT_STATUS_RACE			= 9;			// KIND = HUM,GOD,...
	const int OBJECT_STATUS_LV				= 10;
	const int OBJECT_STATUS_HP				= 11;
	const int OBJECT_STATUS_ATK				= 12;
	const int OBJECT_STATUS_LIKE			= 13;
	const int OBJECT_STATUS_ELEMENT_MARK	= 14;			// element=HI/MIZU/KAZE ...
	const int OBJECT_FIX_MSG				= 15;
	const int OBJECT_MAX					= 16;

	private UnityEngine.GameObject[] m_ObjectRefer = new UnityEngine.GameObject[OBJECT_MAX];

	/// <summary>
	/// Zero means no request is in flight. A nonzero value is the id returned by a send call, and
	/// Update polls it every frame until the packet finishes.
	/// </summary>
	private uint							m_PacketUniqueID = 0;
	private uint							m_PacketUniqueID_TutorialSkip = 0;

	/// <summary>
	/// A non-null dialog field means Update is still waiting for an answer to that dialog, and the
	/// field is nulled once the answer is handled.
	/// </summary>
	private Dialog							m_PartyWorkSelectDialog = null;				// Work
	private Dialog							m_PartyWorkFirstDialog = null;				// Work
	/// <summary>
	/// Makes sure the intro dialog is opened only once, on the first frame LayoutSwitchUpdate lets
	/// through.
	/// </summary>
	private bool							m_PartyWorkFirstDialogDraw = false;			// Work
	/// <summary>
	/// Slot i holds party master data for PARTY_NUM i, and slot i of m_PartyWorkPartyLeader holds
	/// that party's leader. Both are filled in LayoutSwitchSetting.
	/// </summary>
	private MasterDataDefaultParty[]		m_PartyWorkParty = new MasterDataDefaultParty[(int)PARTY_NUM.PARTY_MAX];		// Work
	private MasterDataParamChara[]			m_PartyWorkPartyLeader = new MasterDataParamChara[(int)PARTY_NUM.PARTY_MAX];	// Work
	private PARTY_NUM						m_PartyWorkSelectNum = PARTY_NUM.PARTY_MAX;			// Work
	private AssetAutoSetCharaMesh[]			m_PartyWorkAssetAutoSet = new AssetAutoSetCharaMesh[(int)PARTY_NUM.PARTY_MAX];	// Work
	private Dialog							m_DlgTutorialSkip = null;					// Work
	private Dialog							m_DlgTutorialSkipConfirm = null;			// Work

	/// <summary>
	/// Set on the frame after the intro dialog opens, when the _OFF groups are revealed and fire is
	/// selected again.
	/// </summary>
	private bool							m_FlagDispFirstTime = false;
	/// <summary>
	/// Each request flag is raised when a dialog is answered and consumed on a later frame. This
	/// lets the follow-up action run after the current dialog has closed.
	/// </summary>
	private bool							m_FlagReqDefaultParty = false;
	private bool							m_FlagReqTutorialSkip = false;
	private bool							m_FlagReqTutorialSkipConfirm = false;
	/// <summary>
	/// Init setting.
	/// </summary>
	protected override void Start()
	{
		// The base Start runs first, so LayoutSwitchSeq's own setup happens before the local state
		// is reset.
		base.Start();

		m_PacketUniqueID = 0;
		m_PacketUniqueID_TutorialSkip = 0;

		m_FlagReqDefaultParty = false;
		m_FlagReqTutorialSkip = false;
		m_FlagReqTutorialSkipConfirm = false;
		m_DlgTutorialSkip = null;
		m_DlgTutorialSkipConfirm = null;

		// object settle
		m_ObjectLinker[LINKER_BUTTON_FIRE]					= UnityUtil.GetChildNode(this.gameObject,"GroupFire");
		m_ObjectLinker[LINKER_BUTTON_FIRE_OFF]				= UnityUtil.GetChildNode(this.gameObject,"GroupFireOff");
		m_ObjectLinker[LINKER_BUTTON_WATER]					= UnityUtil.GetChildNode(this.gameObject,"GroupWater");
		m_ObjectLinker[LINKER_BUTTON_WATER_OFF]				= UnityUtil.GetChildNode(this.gameObject,"GroupWaterOff");
		m_ObjectLinker[LINKER_BUTTON_WIND]					= UnityUtil.GetChildNode(this.gameObject,"GroupWind");
		m_ObjectLinker[LINKER_BUTTON_WIND_OFF]				= UnityUtil.GetChildNode(this.gameObject,"GroupWindOff");
		m_ObjectLinker[LINKER_BUTTON_FIX]					= UnityUtil.GetChildNode(this.gameObject,"ButtonFix");

		m_ObjectRefer[OBJECT_STATUS_MESH_FIRE]				= UnityUtil.GetChildNode(this.gameObject,"CharaMeshFire");
		m_ObjectRefer[OBJECT_STATUS_MESH_WATER]				= UnityUtil.GetChildNode(this.gameObject,"CharaMeshWater");
		m_ObjectRefer[OBJECT_STATUS_MESH_WIND]				= UnityUtil.GetChildNode(this.gameObject,"CharaMeshWind");

		m_ObjectRefer[OBJECT_STATUS_NAME_FIRE]				= UnityUtil.GetChildNode(this.gameObject,"CharaNameFire","NameValue");
		m_ObjectRefer[OBJECT_STATUS_NAME_WATER]				= UnityUtil.GetChildNode(this.gameObject,"CharaNameWater","NameValue");
		m_ObjectRefer[OBJECT_STATUS_NAME_WIND]				= UnityUtil.GetChildNode(this.gameObject,"CharaNameWind","NameValue");

		m_ObjectRefer[OBJECT_STATUS_ID]						= UnityUtil.GetChildNode(this.gameObject,"StatusNo","Value");
		m_ObjectRefer[OBJECT_STATUS_NAME]					= UnityUtil.GetChildNode(this.gameObject,"StatusName","Value");
		m_ObjectRefer[OBJECT_STATUS_ELEMENT]				= UnityUtil.GetChildNode(this.gameObject,"StatusType","Value");
		m_ObjectRefer[OBJECT_STATUS_RACE]					= UnityUtil.GetChildNode(this.gameObject,"StatusRace","Value");
		m_ObjectRefer[OBJECT_STATUS_LV]						= UnityUtil.GetChildNode(this.gameObject,"StatusLv","Value");
		m_ObjectRefer[OBJECT_STATUS_HP]						= UnityUtil.GetChildNode(this.gameObject,"StatusHP","Value");
		m_ObjectRefer[OBJECT_STATUS_ATK]					= UnityUtil.GetChildNode(this.gameObject,"StatusATK","Value");
		m_ObjectRefer[OBJECT_STATUS_LIKE]					= UnityUtil.GetChildNode(this.gameObject,"StatusFavorite","Value");
		m_ObjectRefer[OBJECT_STATUS_ELEMENT_MARK]			= UnityUtil.GetChildNode(this.gameObject,"Element");
		m_ObjectRefer[OBJECT_FIX_MSG]						= UnityUtil.GetChildNode(this.gameObject,"ButtonChkMsg");

		// All six party groups start hidden. They stay hidden until Update has opened the intro
		// dialog.
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_FIRE],		false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_FIRE_OFF],	false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WATER],		false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WATER_OFF],	false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WIND],		false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WIND_OFF],	false);

	}
	
	/// <summary>
	/// Updates every frame.
	/// </summary>
	public void Update()
	{
		// Nothing below runs until the base layout switch reports it is ready.
		if (!LayoutSwitchUpdate())
		{
			return;
		}

		if (m_PartyWorkFirstDialogDraw == false)
		{
			// The intro dialog opens and this frame ends. On the next frame the else branch runs.
			m_PartyWorkFirstDialogDraw = true;

			m_PartyWorkFirstDialog = DialogManager.Open1B(
				"TUTORIAL_0000_10_TITLE", 
				"TUTORIAL_0000_10_MSG", 
				"TUTORIAL_0000_10_BTN", true, true);
			return;
		}else{
			if (m_FlagDispFirstTime == false)
			{
				// The _OFF groups become visible only here, after the intro dialog exists.
				// SetupSelectParty is called again because LayoutSwitchSetting hid the fire group
				// after selecting it.
				UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_FIRE_OFF],	true);
				UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WATER_OFF],	true);
				UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WIND_OFF],	true);

				SetupSelectParty(PARTY_NUM.PARTY_FIRE);
				m_FlagDispFirstTime = true;
			}
		}

		// Dialog Close
		if (m_PartyWorkFirstDialog != null)
		{
			// While the intro dialog is open, every later stage is blocked. Once any button is
			// pressed the reference is dropped, and processing resumes on the next frame.
			if (m_PartyWorkFirstDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				m_PartyWorkFirstDialog = null;
			}
			return;
		}
	
		// The necessary packet processing is finished(1)
		if (m_PacketUniqueID != 0)
		{
			// While the party packet is in flight, every dialog and all touch input are ignored.
			if (!ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID))
			{
				return;
			}
			
			// Packet result
			PacketDataResult data_result = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			// A null result and a non-success code are handled the same way. An error dialog is
			// shown, the saved UUID is cleared, the tutorial group is reset to 0, and the
			// application quits.
			if (data_result == null || data_result.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				// Sound
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				//Dialog
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				
				//reset
				m_PacketUniqueID = 0;

				Debug.LogError("Default Party Error!");
				Singleton<LocalSaveManager>.Instance.SaveFuncUUID("");
				Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);
				Application.Quit();
				
				return;
			}
			
			//player data plus
			if (ServerDataParam.m_RecvPacketSelectDefParty != null 
			    && ServerDataParam.m_RecvPacketSelectDefParty.result != null 
			    && ServerDataParam.m_RecvPacketSelectDefParty.result.player != null)
			{
				// The player data from the response replaces the local player struct.
				// ConvertPartyAssing then runs on it before the tutorial layout closes.
				Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketSelectDefParty.result.player;
				Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();

			}else{
				Debug.LogError("PacketSelectDefParty None!");
				m_PacketUniqueID = 0;
				Singleton<LocalSaveManager>.Instance.SaveFuncUUID("");
				Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);
				Application.Quit();
				return;
			}

			SoundUtil.PlaySE(SEID.SE_MENU_OK2);

			// next
			Singleton<TutorialManager>.Instance.TutorialLayoutClose();
			
			return;
		}

		// The necessary packet processing is finished(2)
		if (m_PacketUniqueID_TutorialSkip != 0)
		{
			// This works the same as the party packet stage, but for the skip request. On success
			// TutorialSetSkip runs before the layout closes, and the id is reset to 0.
			if (!ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID_TutorialSkip))
			{
				return;
			}
			
			// Packet result
			PacketDataResult data_result = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID_TutorialSkip);
			if (data_result == null || data_result.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				// Sound
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				//Dialog
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
				
				//reset
				m_PacketUniqueID_TutorialSkip = 0;
				
				Debug.LogError("Default Party Error!");
				Singleton<LocalSaveManager>.Instance.SaveFuncUUID("");
				Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);
				Application.Quit();
				
				return;
			}
			
			//player data plus
			if (ServerDataParam.m_RecvPacketSkipTutorial != null 
			    && ServerDataParam.m_RecvPacketSkipTutorial.result != null 
			    && ServerDataParam.m_RecvPacketSkipTutorial.result.player != null)
			{
				Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketSkipTutorial.result.player;
				Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
				
			}else{
				Debug.LogError("PacketSelectDefParty None!");
				m_PacketUniqueID_TutorialSkip = 0;
				Singleton<LocalSaveManager>.Instance.SaveFuncUUID("");
				Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(0);
				Application.Quit();
				return;
			}
			
			SoundUtil.PlaySE(SEID.SE_MENU_OK2);

			// next

			Singleton<TutorialManager>.Instance.TutorialSetSkip();
			Singleton<TutorialManager>.Instance.TutorialLayoutClose();
			m_PacketUniqueID_TutorialSkip = 0;
			
			return;

		}


		// dialog result YES/NO
		if (m_DlgTutorialSkipConfirm != null)
		{
			// yes
			if (m_DlgTutorialSkipConfirm.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
			{
				// Sound
				SoundUtil.PlaySE(SEID.SE_MENU_OK);

				// Dialog close
				m_DlgTutorialSkipConfirm.Close();
				// The skip flag is saved as 1 before the request goes out. The party sent is the
				// one selected when the fix button was confirmed.
				m_DlgTutorialSkipConfirm = null;

				// Skip daialog end
				// Tutorial end
				Singleton<LocalSaveManager>.Instance.SaveFuncTutorialSkip(1);
				m_PacketUniqueID_TutorialSkip = ServerDataUtilSend.SendPacketAPI_SkipTutorial(m_PartyWorkParty[(int)m_PartyWorkSelectNum].fix_id);
				return;
			}

			// no or backkey
			if (m_DlgTutorialSkipConfirm.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02
				|| Input2DManager.Instance.m_BackButonInputTrigger == true)
			{
				// Sound
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				
				// Dialog close
				m_DlgTutorialSkipConfirm.Close();
				m_DlgTutorialSkipConfirm = null;

				// Declining the confirmation returns to the skip prompt rather than to party
				// selection.
				m_FlagReqTutorialSkip = true;
			}
			return;
		}

		if (m_FlagReqTutorialSkipConfirm == true)
		{
			// The confirmation opens only when no two-button dialog is active. Until then, every
			// frame returns here.
			if (Singleton<DialogManager>.Instance.IsDialogActive(DIALOG_TYPE.TYPE_2BTN) == false)
			{
				m_DlgTutorialSkipConfirm = DialogManager.Open2B(
					"DIALOG_TUTORIALSKIP_CONFIRM_TITLE", 
					"DIALOG_TUTORIALSKIP_CONFIRM_DETAIL",
					"BTN_TUTORIALSKIP_CONFIRM_YES",
					"BTN_TUTORIALSKIP_CONFIRM_NO",
					true,false
				);
				m_FlagReqTutorialSkipConfirm = false;
			}
			return;
		}


		// dialog result YES/NO
		if (m_DlgTutorialSkip != null)
		{
			// no or backkey
			if (m_DlgTutorialSkip.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01
				|| Input2DManager.Instance.m_BackButonInputTrigger == true)
			{
				// Dialog close
				m_FlagReqDefaultParty = true;
				m_DlgTutorialSkip.Close();
				m_DlgTutorialSkip = null;
				return;
			}
			
			// yes
			if (m_DlgTutorialSkip.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_02)
			{
				// Dialog close
				m_DlgTutorialSkip.Close();
				m_DlgTutorialSkip = null;

				// The second button asks for a second confirmation before the tutorial is skipped.
				m_FlagReqTutorialSkipConfirm = true;
			}
			return;
		}

		if (m_FlagReqTutorialSkip == true)
		{
			// The prompt waits until no two-button dialog remains open, such as the party
			// confirmation that was just closed.
			if (Singleton<DialogManager>.Instance.IsDialogActive(DIALOG_TYPE.TYPE_2BTN) == false)
			{
				m_DlgTutorialSkip = DialogManager.Open2B(
					"DIALOG_TUTORIALSKIP_TITLE", 
					"DIALOG_TUTORIALSKIP_DETAIL",
					"BTN_TUTORIALSKIP_NO",
					"BTN_TUTORIALSKIP_YES",
				    true,true
				);
				m_FlagReqTutorialSkip = false;
			}
			return;
		}

		// Popup validation Da
		if (m_PartyWorkSelectDialog != null)
		{
			// yes
			if (m_PartyWorkSelectDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
			{
				// Dialog close
				m_PartyWorkSelectDialog.Close();
				m_PartyWorkSelectDialog = null;

				// Sound
				SoundUtil.PlaySE(SEID.SE_MENU_OK2);

				// Skip dialog show
				m_FlagReqTutorialSkip = true;
			}else
			// no
			if (m_PartyWorkSelectDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				// Dialog close
				m_PartyWorkSelectDialog.Close();
				m_PartyWorkSelectDialog = null;

				// Sound
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
			}else{
				if (Input2DManager.Instance != null)
				{
					if (Input2DManager.Instance.m_BackButonInputTrigger == true)
					{
						// Dialog close
						m_PartyWorkSelectDialog.Close();
						m_PartyWorkSelectDialog = null;
						
						// Sound
						SoundUtil.PlaySE(SEID.SE_MENU_RET);
						return;
					}
				}
			}

			return;
		}

		// For example, with water selected (index 1), m_PartyWorkParty[1].fix_id is sent. The
		// returned id is then polled by the first packet stage.
		if (m_FlagReqDefaultParty == true)
		{
			//Party Send
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_SelectDefParty(m_PartyWorkParty[(int)m_PartyWorkSelectNum].fix_id);
			
			m_FlagReqDefaultParty = false;
			return;
		}


		// Touches are acted on only when a released object is reported with its trigger flag set.
		// At most one of the three _OFF comparisons can match, so one party is selected per
		// release.
		if (InputTutorialManager.Instance != null)
		{
			if (InputTutorialManager.Instance.m_TouchObjectRelease != null)
			{
				if (InputTutorialManager.Instance.m_TouchObjectReleaseEqualTriger == true)
				{
					// Party Select Change
					if (InputTutorialManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_FIRE_OFF])
					{
						SetupSelectParty(PARTY_NUM.PARTY_FIRE);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
					if (InputTutorialManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_WATER_OFF])
					{
						SetupSelectParty(PARTY_NUM.PARTY_WATER);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
					if (InputTutorialManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_WIND_OFF])
					{
						SetupSelectParty(PARTY_NUM.PARTY_WIND);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);
					}
				}
			}
		}

		// Party sure button
		if (InputTutorialManager.Instance != null)
		{
			if (InputTutorialManager.Instance.m_TouchObjectRelease != null)
			{
				if (InputTutorialManager.Instance.m_TouchObjectReleaseEqualTriger == true)
				{
					if (InputTutorialManager.Instance.m_TouchObjectRelease == m_ObjectLinker[LINKER_BUTTON_FIX])
					{
						// Fire is the default key. The switch below replaces it with the key that
						// matches the current selection.
						string strMsgTextFormat = "TUTORIAL_0010_DIALOG_FIRE";
						switch( m_PartyWorkSelectNum )
						{
						case PARTY_NUM.PARTY_FIRE:
							strMsgTextFormat = "TUTORIAL_0010_DIALOG_FIRE";
							break;
						case PARTY_NUM.PARTY_WATER:
							strMsgTextFormat = "TUTORIAL_0010_DIALOG_WATER";
							break;
						case PARTY_NUM.PARTY_WIND:
							strMsgTextFormat = "TUTORIAL_0010_DIALOG_WIND";
							break;
						}
						// Placeholders in the looked-up text are filled with the selected leader's
						// name.
						string strMsgText = string.Format(
							GameTextUtil.GetText(strMsgTextFormat),
							m_PartyWorkPartyLeader[(int)m_PartyWorkSelectNum].name);
						
						// Holding this dialog blocks touch input on later frames until the player
						// answers it.
						m_PartyWorkSelectDialog = DialogManager.Open2B_Direct(
							GameTextUtil.GetText("TUTORIAL_0010_DIALOG_TITLE"), 
							strMsgText,
							"BTN_HAI", 
							"BTN_IIE", true, false);

						// Sound
						SoundUtil.PlaySE(SEID.SE_MENU_OK);

						return;
					}
				}
			}
		}
	}



	/// <summary>
	/// Layou switch setting.
	/// </summary>
	/// <param name="bActive">If set to <c>true</c> b active.</param>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);

		// Deactivation only runs the base handling. Loading and setup below happen only when the
		// layout turns active.
		if (!bActive)
		{
			return;
		}
		m_PacketUniqueID = 0;

		// Party master ids 1, 2 and 3 fill the fire, water and wind slots in that order.
		m_PartyWorkParty[(int)PARTY_NUM.PARTY_FIRE]			= MasterDataUtil.GetPartyParamFromID(1);
		m_PartyWorkParty[(int)PARTY_NUM.PARTY_WATER]		= MasterDataUtil.GetPartyParamFromID(2);
		m_PartyWorkParty[(int)PARTY_NUM.PARTY_WIND]			= MasterDataUtil.GetPartyParamFromID(3);

		// leader
		if (m_PartyWorkParty[0] != null
		    && m_PartyWorkParty[1] != null
		    && m_PartyWorkParty[2] != null)
		{
			// Each leader is the character with id party_chara0_id in that party's master data.
			m_PartyWorkPartyLeader[(int)PARTY_NUM.PARTY_FIRE]	= MasterDataUtil.GetCharaParamFromID(m_PartyWorkParty[(int)PARTY_NUM.PARTY_FIRE].party_chara0_id);
			m_PartyWorkPartyLeader[(int)PARTY_NUM.PARTY_WATER]	= MasterDataUtil.GetCharaParamFromID(m_PartyWorkParty[(int)PARTY_NUM.PARTY_WATER].party_chara0_id);
			m_PartyWorkPartyLeader[(int)PARTY_NUM.PARTY_WIND]	= MasterDataUtil.GetCharaParamFromID(m_PartyWorkParty[(int)PARTY_NUM.PARTY_WIND].party_chara0_id);

		}else{
			Debug.LogError("PartyMasterData None!");
		}
		if (m_ObjectRefer[OBJECT_STATUS_MESH_FIRE] != null
		    && m_ObjectRefer[OBJECT_STATUS_MESH_WATER] != null
		    && m_ObjectRefer[OBJECT_STATUS_MESH_WIND] != null
		    && m_PartyWorkPartyLeader[(int)PARTY_NUM.PARTY_FIRE] != null
		    && m_PartyWorkPartyLeader[(int)PARTY_NUM.PARTY_WATER] != null
		    && m_PartyWorkPartyLeader[(int)PARTY_NUM.PARTY_WIND] != null)
		{
			// A mesh loader is added to each of the three holders, but only if all three holders
			// and all three leaders were found.
			m_PartyWorkAssetAutoSet[(int)PARTY_NUM.PARTY_FIRE]		= m_ObjectRefer[OBJECT_STATUS_MESH_FIRE].AddComponent<AssetAutoSetCharaMesh>();
			m_PartyWorkAssetAutoSet[(int)PARTY_NUM.PARTY_WATER]		= m_ObjectRefer[OBJECT_STATUS_MESH_WATER].AddComponent<AssetAutoSetCharaMesh>();
			m_PartyWorkAssetAutoSet[(int)PARTY_NUM.PARTY_WIND]		= m_ObjectRefer[OBJECT_STATUS_MESH_WIND].AddComponent<AssetAutoSetCharaMesh>();

			// Leader
			m_PartyWorkAssetAutoSet[(int)PARTY_NUM.PARTY_FIRE].SetCharaID(914, true);
			m_PartyWorkAssetAutoSet[(int)PARTY_NUM.PARTY_WATER].SetCharaID(915, true);
			m_PartyWorkAssetAutoSet[(int)PARTY_NUM.PARTY_WIND].SetCharaID(916, true);

		}else{
			Debug.LogError("PartyLeader MasterData None!");
		}

		// This fills the status sheet for fire, then the lines below hide every group again.
		// Update reveals the groups and reselects fire after the intro dialog.
		SetupSelectParty(PARTY_NUM.PARTY_FIRE);

		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_FIRE],		false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_FIRE_OFF],	false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WATER],		false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WATER_OFF],	false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WIND],		false);
		UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WIND_OFF],	false);

		// Each name label shows its party leader's name.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_NAME_FIRE],		m_PartyWorkPartyLeader[0].name);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_NAME_WATER],		m_PartyWorkPartyLeader[1].name);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_NAME_WIND],		m_PartyWorkPartyLeader[2].name);

		//Common head nav info Display
		Singleton<MainMenuManager>.Instance.SetFixLayerPlayerParamDraw(false);

		// The skip flag is reset to 0 each time the layout opens. It is saved as 1 only when a
		// skip is confirmed.
		Singleton<LocalSaveManager>.Instance.SaveFuncTutorialSkip(0);
	}


	/// <summary>
	/// 選択されたパーティを切り替える.
	/// </summary>
	/// <param name="eSelectPartyNum">E select party number.</param>
	protected void SetupSelectParty(PARTY_NUM eSelectPartyNum )
	{
		// Work Setting
		m_PartyWorkSelectNum = eSelectPartyNum;

		// Only the selected party's group and mesh are enabled. The other two are disabled, so the
		// three never show together.
		switch( m_PartyWorkSelectNum )
		{
		case PARTY_NUM.PARTY_FIRE:
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_FIRE],		true);
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WATER],		false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WIND],		false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_FIRE],	true);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_WATER],	false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_WIND],	false);
			break;
		case PARTY_NUM.PARTY_WATER:
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_FIRE],		false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WATER],		true);
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WIND],		false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_FIRE],	false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_WATER],	true);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_WIND],	false);
			break;
		case PARTY_NUM.PARTY_WIND:
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_FIRE],		false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WATER],		false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectLinker[LINKER_BUTTON_WIND],		true);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_FIRE],	false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_WATER],	false);
			UnityUtil.SetObjectEnabledOnce(m_ObjectRefer[OBJECT_STATUS_MESH_WIND],	true);
			break;

		default:
			// Any other value, including PARTY_MAX, is logged, and nothing is shown or hidden.
			Debug.LogError("PartyNum Error! - " + m_PartyWorkSelectNum);
			break;
		}

		// Status sheet
		MasterDataParamChara		charaMasterData = m_PartyWorkPartyLeader[(int)m_PartyWorkSelectNum];
		MasterDataDefaultParty		defpartyMasterData = m_PartyWorkParty[(int)m_PartyWorkSelectNum];
		
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_ID],			charaMasterData.draw_id);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_NAME],		charaMasterData.name);
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_LV],			defpartyMasterData.party_chara0_level);
		
		// Both values come from CharaUtil.GetStatusValue at the party's leader level. The last
		// argument picks the stat, 2 for the HP label and 0 for the ATK label.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_HP],			CharaUtil.GetStatusValue(charaMasterData, (int)defpartyMasterData.party_chara0_level, 2));
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_ATK],		CharaUtil.GetStatusValue(charaMasterData, (int)defpartyMasterData.party_chara0_level, 0));

		// An element code that no case lists keeps these fire defaults. The heal case reuses the
		// mu sprite with its own text key.
		string strElementText = "ELEM_FIRE";
		string strElementTextureName = "chara_detail_elem_hi";
		switch (charaMasterData.element)
		{
			//HI
		case 2:
			strElementText = "ELEM_FIRE";
			strElementTextureName = "chara_detail_elem_hi";
			break;
			//MIZU
		case 3:
			strElementText = "ELEM_WATER";
			strElementTextureName = "chara_detail_elem_mizu";
			break;
			//KAZE
		case 6:
			strElementText = "ELEM_WIND";
			strElementTextureName = "chara_detail_elem_kaze";
			break;
			//YAMI
		case 5:
			strElementText = "ELEM_DARK";
			strElementTextureName = "chara_detail_elem_yami";
			break;
			//HIKARI
		case 4:
			strElementText = "ELEM_LIGHT";
			strElementTextureName = "chara_detail_elem_hikari";
			break;
			//MU
		case 1:
			strElementText = "ELEM_NAUGHT";
			strElementTextureName = "chara_detail_elem_mu";
			break;
			//HEAL
		case 7:
			strElementText = "ELEM_HEAL";
			strElementTextureName = "chara_detail_elem_mu";
			break;
		}
		// The element text is looked up through GameTextManager, and its mark is set as an atlas
		// sprite name.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_ELEMENT],	Singleton<GameTextManager>.Instance.GetText(strElementText));
		UnityUtil.SetUIAtlasSprite(m_ObjectRefer[OBJECT_STATUS_ELEMENT_MARK], strElementTextureName);

		// A kind code outside 1 to 8 keeps the human key.
		string strKindText = "KIND_HUMAN";
		switch (charaMasterData.kind)
		{
		case 1:
			strKindText = "KIND_HUMAN";
			break;
		case 2:
			strKindText = "KIND_DRAGON";
			break;
		case 3:
			strKindText = "KIND_GOD";
			break;
		case 4:
			strKindText = "KIND_DEMON";
			break;
		case 5:
			strKindText = "KIND_CREATURE";
			break;
		case 6:
			strKindText = "KIND_BEAST";
			break;
		case 7:
			strKindText = "KIND_MACHINE";
			break;
		case 8:
			strKindText = "KIND_EGG";
			break;
		}

		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_RACE],		Singleton<GameTextManager>.Instance.GetText(strKindText));


		// Favorite
		string strLikeFormat = "TUTORIAL_0010_LIKE_FIRE";
		switch( m_PartyWorkSelectNum )
		{
		case PARTY_NUM.PARTY_FIRE:
			strLikeFormat = "TUTORIAL_0010_LIKE_FIRE";
			break;
		case PARTY_NUM.PARTY_WATER:
			strLikeFormat = "TUTORIAL_0010_LIKE_WATER";
			break;
		case PARTY_NUM.PARTY_WIND:
			strLikeFormat = "TUTORIAL_0010_LIKE_WIND";
			break;
		}
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_STATUS_LIKE],		GameTextUtil.GetText(strLikeFormat));

		// Dialog
		string strMsgTextFormat = "TUTORIAL_0010_DIALOG_FIRE";
		switch( m_PartyWorkSelectNum )
		{
		case PARTY_NUM.PARTY_FIRE:
			strMsgTextFormat = "TUTORIAL_0010_FIRE";
			break;
		case PARTY_NUM.PARTY_WATER:
			strMsgTextFormat = "TUTORIAL_0010_WATER";
			break;
		case PARTY_NUM.PARTY_WIND:
			strMsgTextFormat = "TUTORIAL_0010_WIND";
			break;
		}
		string strMsgText = string.Format(
			GameTextUtil.GetText(strMsgTextFormat),
			m_PartyWorkPartyLeader[(int)m_PartyWorkSelectNum].name);
		// This message beside the fix button is rebuilt on every selection change, with
		// placeholders filled by the leader's name.
		UnityUtil.SetUILabelValue(m_ObjectRefer[OBJECT_FIX_MSG],		strMsgText);
	}


}
