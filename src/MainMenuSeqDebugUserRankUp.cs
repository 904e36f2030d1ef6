/// <summary>
/// Debug page that reads four numbers from input labels (experience, money, friend points and
/// tickets) and sends them in one debug request when the add button is released. Update polls any
/// pending request before reading input. A successful reply with player data replaces the cached
/// player state and rebuilds party data.
/// </summary>
public class MainMenuSeqDebugUserRankUp : MainMenuSeq
{
	private const int LINKER_INPUT_EXP = 0;
	private const int LINKER_INPUT_MONEY = 1;
	private const int LINKER_INPUT_FRIEND_PT = 2;
	private const int LINKER_INPUT_TICKET = 4;
	private const int LINKER_BUTTON_FIX = 5;
	private const int LINKER_MAX = 6;
	private const int UNIT_MAX = 12;

	/// <summary>
	/// Id of the pending request; zero means none.
	/// </summary>
	private uint m_PacketUniqueID;
	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[ LINKER_MAX ];

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		m_LinkerObject[LINKER_INPUT_EXP] = UnityUtil.GetChildNode( gameObject , "InputEXP" );
		m_LinkerObject[LINKER_INPUT_MONEY] = UnityUtil.GetChildNode( gameObject , "InputMoney" );
		m_LinkerObject[LINKER_INPUT_FRIEND_PT] = UnityUtil.GetChildNode( gameObject , "InputFP" );
		m_LinkerObject[LINKER_INPUT_TICKET] = UnityUtil.GetChildNode( gameObject , "InputTicket" );
		m_LinkerObject[LINKER_BUTTON_FIX] = UnityUtil.GetChildNode( gameObject , "ButtonAdd" );
	}

	// Update is called once per frame
	public void Update(){
		if( PageSwitchUpdate() == false ){ return; }

		if( m_PacketUniqueID != 0 )
		{
			// While the request is unfinished, input is ignored.
			if( ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) == false ){ return; }

			PacketDataResult packetRslt = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
			// A missing or failed result plays the error sound and clears the id.
			if( packetRslt == null || packetRslt.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS ){
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}

			if( ServerDataParam.m_RecvPacketDebugUserRankUp != null && ServerDataParam.m_RecvPacketDebugUserRankUp.result != null && ServerDataParam.m_RecvPacketDebugUserRankUp.result.player != null ){
				Singleton< UserDataAdmin >.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketDebugUserRankUp.result.player;
				Singleton< UserDataAdmin >.Instance.ConvertPartyAssing();

				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			}

			m_PacketUniqueID = 0;
			return;
		}


		// 追加ボタン
		if( Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[ LINKER_BUTTON_FIX ] &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
		{
			// Each label is read with a default of zero.
			int expinput = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_INPUT_EXP ] , 0  );
			int gorilinput = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_INPUT_MONEY ] , 0  );
			int ticketrinput = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_INPUT_TICKET ] , 0  );
			int fpinput = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_INPUT_FRIEND_PT ] , 0  );

			// Negative entries are raised to zero, so each value passed on is at least zero.
			if( expinput < 0 ){ expinput = 0; }
			if( gorilinput < 0 ){ gorilinput = 0; }
			if( fpinput < 0 ){ fpinput = 0; }
			if( ticketrinput < 0 ){ ticketrinput = 0; }

			// Arguments go in the order experience, money, friend points, tickets, which differs
			// from the order the labels are read.
			this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_DebugUserRankUp( (uint)expinput , (uint)gorilinput , (uint)fpinput , (uint)ticketrinput );
		}

		return;
	}

	protected override void PageSwitchSetting( bool bActive , bool bBack ){
		base.PageSwitchSetting( bActive , bBack );

		if( bActive == false ){ return; }
		// Sets the bottom status message each time the page becomes active.
		MainMenuFixPlayerParam.UnderMsgRequest( Singleton< GameTextManager >.Instance.GetText( "MM_UNDERMSG_UNIT_SALE" ) );
	}
}
