/*
 * Debug options page built from twelve list elements. A released touch on an element either
 * requests a switch to an option sequence, opens the transfer dialog, or handles game-service
 * sign-in. Update acts only when PageSwitchUpdate returns true, a touch was released this frame
 * and the list was not dragged, so a drag ending on an element does not select it. Start must
 * resolve the ListElement children and the panel before Update compares against them.
 */
using UnityEngine;

//	MainMenuSeq_DebugOption
public class MainMenuSeqDebugOption : MainMenuSeq
{
	//	ハードリンク：
	private const int LINKER_SELECT_0 = 0;		//	レイアウト
	private const int LINKER_SELECT_1 = 1;		//	移動方式
	private const int LINKER_SELECT_2 = 2;		//	スキルチェックON/OFF
	private const int LINKER_SELECT_3 = 3;		//	ライト方式
	private const int LINKER_SELECT_4 = 4;		//	負荷状態変更
	private const int LINKER_SELECT_5 = 5;		//	チート設定
	private const int LINKER_SELECT_6 = 6;		//	ファンネル動作設定
	private const int LINKER_SELECT_7 = 7;		//	スペシャル回復づくし
	private const int LINKER_SELECT_8 = 8;		//	スペシャル移動
	private const int LINKER_SELECT_9 = 9;		//	戦闘コスト表記切り替え
	private const int LINKER_SELECT_10= 10;		//	引き継ぎ番号変更リクエスト
	private const int LINKER_SELECT_11= 11;		//	Google+ サインイン
	/// <summary>
	/// LINKER_MAX sizes m_LinkerObject; adding an element needs a constant below it, a lookup in
	/// Start and a branch in Update.
	/// </summary>
	private const int LINKER_MAX      = 12;		//	全論理リンク数

	private GameObject				m_DraggablePanelObj = null;		//	DraggablePanel
	/// <summary>
	/// Attached in Start to the UIDraggablePanel child; its m_DraggablePanelMoved flag blocks
	/// selection while the list is being dragged.
	/// </summary>
	private DraggablePanelMoveCheck	m_DraggablePanelChk = null;		//	DraggablePanel操作チェック
	/// <summary>
	/// Holds only the not-signed-in notice opened by element 11; pressing button 01 on it starts
	/// sign-in.
	/// </summary>
	private Dialog m_DebugDialog	= null;			//	設定ダイアログ

	private GameObject[] m_LinkerObject = new GameObject[ LINKER_MAX ];	//	ハードリンクのオブジェクト

	//	領域確保されたタイミングで呼ばれる//
	protected override void Start()
	{
		base.Start();

		//	ハードリンクのオブジェクト配列を作成しておく
		m_LinkerObject[ LINKER_SELECT_0 ]  = UnityUtil.GetChildNode( gameObject, "ListElement0" );
		m_LinkerObject[ LINKER_SELECT_1 ]  = UnityUtil.GetChildNode( gameObject, "ListElement1" );
		m_LinkerObject[ LINKER_SELECT_2 ]  = UnityUtil.GetChildNode( gameObject, "ListElement2" );
		m_LinkerObject[ LINKER_SELECT_3 ]  = UnityUtil.GetChildNode( gameObject, "ListElement3" );
		m_LinkerObject[ LINKER_SELECT_4 ]  = UnityUtil.GetChildNode( gameObject, "ListElement4" );
		m_LinkerObject[ LINKER_SELECT_5 ]  = UnityUtil.GetChildNode( gameObject, "ListElement5" );
		m_LinkerObject[ LINKER_SELECT_6 ]  = UnityUtil.GetChildNode( gameObject, "ListElement6" );
		m_LinkerObject[ LINKER_SELECT_7 ]  = UnityUtil.GetChildNode( gameObject, "ListElement7" );
		m_LinkerObject[ LINKER_SELECT_8 ]  = UnityUtil.GetChildNode( gameObject, "ListElement8" );
		m_LinkerObject[ LINKER_SELECT_9 ]  = UnityUtil.GetChildNode( gameObject, "ListElement9" );
		m_LinkerObject[ LINKER_SELECT_10 ] = UnityUtil.GetChildNode( gameObject, "ListElement10" );
		m_LinkerObject[ LINKER_SELECT_11 ] = UnityUtil.GetChildNode( gameObject, "ListElement11" );

		m_DraggablePanelObj = UnityUtil.GetChildNode( gameObject, "UIDraggablePanel" );
		// If the panel child is missing, m_DraggablePanelChk stays null and the drag check in
		// Update is skipped.
		if( m_DraggablePanelObj != null )
		{
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}

		m_DebugDialog = null;
	}

	//**************************************************
	//Updata
	//**************************************************
	public void Update()
	{
		//	ページ切り替え更新
		if ( PageSwitchUpdate() == false )
		{
			return;
		}

		// Nothing happens on frames without a released touch object, so the notice dialog's button
		// is also read only on such frames.
		if( !Input2DManager.Instance
		||	 Input2DManager.Instance.m_TouchObjectRelease == null )
		{
			return;
		}

		if( m_DraggablePanelChk != null
		&&	m_DraggablePanelChk.m_DraggablePanelMoved == true )
		{
			//	リスト関連（ドラッグ判定）
			return;
		}

		if( m_DebugDialog != null )
		{
			if( m_DebugDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01 )
	        {
				PlayGameServiceUtil.SignIn();
				// Clearing the reference means SignIn is called once per notice dialog.
				m_DebugDialog = null;
			}
		}

		// Elements 0 to 9 each queue a switch to their own option sequence with the OK sound, and
		// differ only in the MAINMENU_SEQ value.
		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_0 ] )
		{
			//	レイアウト
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_LAYOUT, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_1 ] )
		{
			//	移動方式
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_MOVE_TYPE, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_2 ] )
		{
			//	スキルチェックON / OFF
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_SKILL_CHK, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_3 ] )
		{
			//	ライト方式
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_LIGHT_TYPE, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_4 ] )
		{
			//	負荷状態変更
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_WORK_LOAD, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_5 ] )
		{
			//	チート設定
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_CHEAT, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_6 ] )
		{
			//	ファンネル動作設定
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_MOVE_VARIATION, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_7 ] )
		{
			//	スペシャル回復づくし
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_SP_RECOVERY, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_8 ] )
		{
			//	スペシャル移動
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_SP_PATTERN, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_9 ] )
		{
			//	戦闘コスト表記切り替え
			Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION_BATTLE_COST_EXPRESSION, false, false );

			SoundUtil.PlaySE( SEID.SE_MENU_OK );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_10 ] )
		{
			//	引き継ぎ番号変更
			Singleton< MainMenuDialogManager >.Instance.DialogStart( MM_DIALOG.DIALOG_TRANSFER_ORDER );
		}

		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_SELECT_11 ] )
		{
			//	Google+ サインイン
			if( PlayGameServiceUtil.isSignedIn() == false )
			{
				m_DebugDialog = DialogManager.Open1B_Direct("Does not Google+ sign!","It does not have a signin, do the signin process.Please be again push this after signin.","BTN_OK",true,true);
			}
			else
			{
				//	一緒に保存するデータは今は使わないので空（ブランクデータでよい）
				byte[] savedData = new byte[ 0 ];
				PlayGameServiceUtil.SavedGameDataSave( "DivineGate_TransferID", savedData );
			}
		}
	}

	//	ページ切り替え時の設定
	protected override void PageSwitchSetting( bool bActive, bool bBack )
	{
		base.PageSwitchSetting( bActive, bBack );

		//	非活性は何もしない
		if( bActive == false )
		{
			return;
		}

		// Resets the list only when the base-class counter m_PageCurrentCt is 1; other activations
		// do not reset it here.
		if( m_PageCurrentCt == 1 )
		{
			UnityUtil.SetDraggablePanelReset( m_DraggablePanelObj );
		}
	}
}
