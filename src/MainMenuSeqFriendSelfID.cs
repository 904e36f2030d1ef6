/*
 * Shows the player's own user ID on a friend-menu page and goes back to the friend list on a back
 * action. Start caches two back targets and writes the formatted user_id into the SelfID label.
 * Once the page switch allows input, Update turns the hardware back trigger, or a release on
 * either target, into one switch request and a return sound. Activation also sets the bottom
 * message.
 */
using UnityEngine;

public class MainMenuSeqFriendSelfID : MainMenuSeq
{
	// ========================================================

	// オブジェクトリンカースタート ***

	private const int LINKER_BACK				= 0;
	/// <summary>
	/// Indices into m_LinkerObject. The title object and the return button both count as back
	/// targets.
	/// </summary>
	private const int LINKER_BUTTON_BACK		= 1;

	// オブジェクトリンカー番号
	private const int LINKER_MAX				= 2;

	// オブジェクトリンカー配置情報格納変数
	private GameObject[]			m_LinkerObject	= new GameObject[2];

	// オブジェクトリンカー終了 ***

	// ========================================================

	// 初期化
	// 画面が最初に生成された時
	protected override void Start()
	{
		base.Start();	// 基底クラスのStart()をコールする
		
		// オブジェクトのリンク設定
		
		m_LinkerObject[LINKER_BACK]			 = UnityUtil.GetChildNode(this.gameObject, "PageTitle");
		m_LinkerObject[LINKER_BUTTON_BACK]	 = UnityUtil.GetChildNode(this.gameObject, "ButtonRet" );

		// If the user-data singleton or its player struct is missing, the SelfID label keeps its
		// existing text.
		if( Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null )
		{
			string userID = UnityUtil.CreateDrawUserID( Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_id );
			
			UnityUtil.SetUILabelValue( UnityUtil.GetChildNode( this.gameObject, "SelfID" ), userID);
		}
	}

	// ***************************************************
	// 更新
	// return		: なし
	// ***************************************************
	public void Update()
	{
		if( !PageSwitchUpdate() )
		{
			return;
		}

		bool bBack = false;
		
		if ( Input2DManager.Instance.m_BackButonInputTrigger == true ) 
		{
			bBack = true;
		}
		
		// A release counts only when m_TouchObjectReleaseEqualTriger is also set. All three checks
		// only set bBack, so a frame queues at most one switch request.
		if ( Input2DManager.Instance.m_TouchObjectRelease != null && ( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK] ) && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true ) 
		{
			bBack = true;
		}
		
		if ( Input2DManager.Instance.m_TouchObjectRelease != null && ( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_BACK] ) && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true ) 
		{
			bBack = true;
		}
		
		// 戻るボタン操作
		if( bBack == true )
		{
			Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_FRIEND_LIST, false, true );
			
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{	
		base.PageSwitchSetting( bActive, bBack );

		if( !bActive )
		{
			return;
		}

		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_FRIEND_SELF_ID"));
	}
}
