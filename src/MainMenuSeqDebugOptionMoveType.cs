/*
 * Debug option sub-page that lets the player pick one of five rows and keeps the choice in
 * ResidentParam.m_OptionPlayMove. Start caches the rows, a cursor marker and the page title from
 * the child hierarchy. Update turns a released tap on a row into a stored value plus a switch
 * request back to SEQ_OPTION, and turns a back press or a title tap into a return request.
 * PageSwitchSetting reads the stored value when the page becomes active and slides the cursor onto
 * that row.
 */
using UnityEngine;

// デバッグオプションサブ画面
public class MainMenuSeqDebugOptionMoveType : MainMenuSeq
{
	/// <summary>
	/// Indices into m_LinkerObject. Indices 0 to 4 double as the option values saved by Update, so
	/// row N must sit at index N.
	/// </summary>
	private const int				LINKER_SELECT_0	= 0;
	private const int				LINKER_SELECT_1	= 1;
	private const int				LINKER_SELECT_2	= 2;
	private const int				LINKER_SELECT_3	= 3;
	private const int				LINKER_SELECT_4	= 4;
	private const int				LINKER_SELECT_NOW = 5;
	private const int				LINKER_BACK		= 6;
	private const int				LINKER_MAX		= 7;

	private GameObject[]			m_LinkerObject	= new GameObject[LINKER_MAX];

	protected override void Start()
	{
		base.Start();

		// リンカー取得
		m_LinkerObject[LINKER_SELECT_0]		= UnityUtil.GetChildNode( gameObject, "ListElement0" );
		m_LinkerObject[LINKER_SELECT_1]		= UnityUtil.GetChildNode( gameObject, "ListElement1" );
		m_LinkerObject[LINKER_SELECT_2]		= UnityUtil.GetChildNode( gameObject, "ListElement2" );
		m_LinkerObject[LINKER_SELECT_3]		= UnityUtil.GetChildNode( gameObject, "ListElement3" );
		m_LinkerObject[LINKER_SELECT_4]		= UnityUtil.GetChildNode( gameObject, "ListElement4" );
		m_LinkerObject[LINKER_SELECT_NOW]	= UnityUtil.GetChildNode( gameObject, "PageSelectPos" );
		m_LinkerObject[LINKER_BACK]			= UnityUtil.GetChildNode( gameObject, "PageTitle" );
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
		// Input is handled only on frames where PageSwitchUpdate returns true.
		if( !PageSwitchUpdate() ){
			return;
		}
		
		// 操作(Touch)
		if( Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
			
			// A value of -1 means no row was hit, so the stored option is left unchanged. Each
			// matching row writes its index here and also requests the switch to SEQ_OPTION.
			int selectNo = -1;
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_0] ){
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION, false, false );
				selectNo = 0;
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_1] ){
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION, false, false );
				selectNo = 1;
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_2] ){
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION, false, false );
				selectNo = 2;
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_3] ){
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION, false, false );
				selectNo = 3;
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_4] ){
				Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION, false, false );
				selectNo = 4;
				SoundUtil.PlaySE( SEID.SE_MENU_OK );
			}

			if( selectNo != -1 ){
				// The value lives in ResidentParam so it outlasts this page. PageSwitchSetting
				// reads it back to place the cursor.
				ResidentParam.m_OptionPlayMove = selectNo;
			}
		}

		// 戻る条件
		bool isBackFlag = false;
		// A back press and a released tap on the title end the page the same way. This request
		// differs from a row pick only in its third argument being true.
		if( Input2DManager.Instance.m_BackButonInputTrigger ){
			isBackFlag = true;
		}
		if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
			isBackFlag = true;
		}
		if( isBackFlag ){
			Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION, false, true );
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
		}
	}

	/// <summary>
	/// ページ更新処理
	/// </summary>
	protected override void PageSwitchSetting( bool bActive, bool bBack )
	{
		base.PageSwitchSetting( bActive, bBack );

		// The cursor is placed only when the page is activated, not every frame.
		if( !bActive ){
			return;
		}

		int rowNo = ResidentParam.m_OptionPlayMove;

		// 選択カーソルの位置更新
		if( m_LinkerObject[LINKER_SELECT_NOW] != null && rowNo >= 0 ){
			// The cursor keeps its own x and z and takes only the row's local y. With ListElement2
			// at (0,-120,0) and the cursor at (-200,40,0), a stored 2 moves the cursor to
			// (-200,-120,0).
			Vector3 pos = m_LinkerObject[rowNo].transform.localPosition;
			pos.x = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.x;
			pos.z = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.z;
			m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition = pos;
		}
	}
}
