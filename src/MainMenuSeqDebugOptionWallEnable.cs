/*
 * Debug option sub-page with five rows that stores the choice in ResidentParam.m_OptionWall. Start
 * finds the rows, a cursor marker and the title by child name. Update converts a released tap on a
 * row into a saved value and a switch request back to SEQ_OPTION, and converts a back press or
 * title tap into a return request. PageSwitchSetting moves the cursor to the saved row each time
 * the page is activated.
 */
using UnityEngine;

// デバッグオプションサブ画面
public class MainMenuSeqDebugOptionWallEnable : MainMenuSeq
{
	/// <summary>
	/// Indices 0 to 4 double as the option values, so the order of ListElement0 to ListElement4
	/// fixes what each value means.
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
		// Nothing is handled on frames where PageSwitchUpdate returns false.
		if( !PageSwitchUpdate() ){
			return;
		}
		
		// 操作(Touch)
		if( Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
			
			// A value of -1 means the tap hit no row, and m_OptionWall keeps its value. A row hit
			// both sets this and queues the return to SEQ_OPTION.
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
				// The value is held in ResidentParam so it outlives this page and can be read back
				// on activation.
				ResidentParam.m_OptionWall = selectNo;
			}
		}

		// 戻る条件
		bool isBackFlag = false;
		// The back button and a title tap share this exit; its request passes true as the third
		// argument.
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

		// Cursor placement happens only on activation.
		if( !bActive ){
			return;
		}

		int rowNo = ResidentParam.m_OptionWall;

		// 選択カーソルの位置更新
		if( m_LinkerObject[LINKER_SELECT_NOW] != null && rowNo >= 0 ){
			// The stored value is used directly as the row index. Only the row's local y is
			// copied, so a stored 1 lines the cursor up with ListElement1 while keeping the
			// cursor's x and z.
			Vector3 pos = m_LinkerObject[rowNo].transform.localPosition;
			pos.x = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.x;
			pos.z = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.z;
			m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition = pos;
		}
	}
}
