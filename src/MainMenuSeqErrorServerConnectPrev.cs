/// <summary>
/// Reconnect page that re-establishes the player session. On activation it shows a waiting message;
/// if a saved server address is present, it opens a one-button dialog instead, and any press on it
/// loads the title scene. Otherwise Update sends a user-creation request when no UUID is stored in
/// the key chain, or an authentication request when one is. Once every pending request finishes
/// with success, it stores the received player, system and quest data, sets the server time and
/// requests a page switch.
/// </summary>
public class MainMenuSeqErrorServerConnectPrev : MainMenuSeq
{
	private uint m_PacketUniqueID;
	private Dialog m_Dialog;

	/// <summary>
	/// Filled through the ref argument of the user-creation send, and saved locally once that
	/// request succeeds.
	/// </summary>
	private string m_ServerUUID = string.Empty;

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		this.m_PacketUniqueID = 0;
	}

	// Update is called once per frame
	public void Update(){
		if( PageSwitchUpdate() == false ){ return; }

		// While the dialog exists, no request is made; any button loads the title scene.
		if( this.m_Dialog != null ){
			if( this.m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE ){
				Singleton< SceneManager >.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
			}
			return;
		}

		// The request is sent once; the id then stays non-zero, so a failed result below is logged
		// each frame without a new request.
		if( this.m_PacketUniqueID == 0 )
		{
			// データ作成チェック
			if( Singleton< LocalSaveManager >.Instance.ChkKeyChainUUID() == false ){
				this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UserCreate( ref m_ServerUUID );
			}
			else{
				this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_UserAuthentication( true );
			}
		}

		// Waits for all pending requests, not just this one.
		bool bAllFin = ServerDataUtilSend.CheckPacketFinishAll();
		if( bAllFin == false ){ return; }

		PacketDataResult packetRslt = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
		if( packetRslt == null ){ UnityEngine.Debug.LogError( "PacketResult None!" ); return; }
		if( packetRslt.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS ){ UnityEngine.Debug.LogError( "PacketResult None!" ); return; }

		// ユーザ作成
		if( ServerDataParam.m_RecvPacketCreateUser != null )
		{
			// UUIDをローカルセーブ
			Singleton< LocalSaveManager >.Instance.SaveFuncUUID( m_ServerUUID );

			// ローカルセーブにチュートリアルグループを記入
			Singleton< LocalSaveManager >.Instance.SaveFuncTutorialGroup( 0 );

			Singleton< UserDataAdmin >.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketCreateUser.result.player;
			Singleton< UserDataAdmin >.Instance.m_StructSystem = ServerDataParam.m_RecvPacketCreateUser.result.system;
			Singleton< UserDataAdmin >.Instance.ConvertPartyAssing();

			// Clear the received packet so a later pass does not apply it again.
			ServerDataParam.m_RecvPacketCreateUser = null;
		}
		if( ServerDataParam.m_RecvPacketUserAuthentication != null )
		{
			Singleton< UserDataAdmin >.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketUserAuthentication.result.player;
			Singleton< UserDataAdmin >.Instance.m_StructSystem = ServerDataParam.m_RecvPacketUserAuthentication.result.system;
			Singleton< UserDataAdmin >.Instance.m_StructQuest = ServerDataParam.m_RecvPacketUserAuthentication.result.quest;
			Singleton< UserDataAdmin >.Instance.ConvertPartyAssing();

			ServerDataParam.m_RecvPacketUserAuthentication = null;
		}

		// Server time comes from the system data stored by whichever reply arrived.
		if( Singleton< TimeManager >.Instance != null && Singleton< UserDataAdmin >.Instance != null && Singleton< UserDataAdmin >.Instance.m_StructSystem != null ){
			Singleton< TimeManager >.Instance.SetupServerTime( Singleton< UserDataAdmin >.Instance.m_StructSystem.server_time );
		}

		Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_SWITCH_PAGE , false , false );
	}

	protected override void PageSwitchSetting( bool bActive , bool bBack ){
		base.PageSwitchSetting( bActive , bBack );

		if( bActive == false ){ return; }

		MainMenuFixPlayerParam.UnderMsgRequest( Singleton< GameTextManager >.Instance.GetText( "MM_UNDERMSG_WIDEUSE_WAITFOR" ) );
		this.m_PacketUniqueID = 0;

		UnityEngine.Debug.LogError( "Safety Server Connect!" );

		if( Singleton< LocalSaveManager >.Instance != null && Singleton< LocalSaveManager >.Instance.LoadFuncServerAddressIP() != string.Empty ){
			this.m_Dialog = DialogManager.Open1B_Direct( "APITestMode Error" ,"LocalSaveData Is OnlineMode. \n Online mode does not correspond to an irregular flow!" ,  "BTN_HAI" ,true );
		}
	}
}
