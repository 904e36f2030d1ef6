/*
 * Debug option sub-page with seven rows in a scrollable panel that stores the chosen row in
 * ResidentParam.m_OptionMoveVariation. Start caches the rows, cursor and title, and attaches a
 * DraggablePanelMoveCheck to the panel so that drags can be told apart from taps. Every active
 * frame, Update re-places the cursor through SelectTypeMark, accepts a row tap only if the panel
 * did not move, and handles back the same way as the sibling pages. On activation,
 * PageSwitchSetting places the cursor and then resets the list scroll.
 */
using UnityEngine;

// デバッグオプションサブ画面
public class MainMenuSeqDebugOptionMoveVariation : MainMenuSeq
{
	/// <summary>
	/// Indices 0 to 6 match the option values 0 to 6; SelectTypeMark maps between them explicitly.
	/// </summary>
	private const int				LINKER_SELECT_0	= 0;
	private const int				LINKER_SELECT_1	= 1;
	private const int				LINKER_SELECT_2	= 2;
	private const int				LINKER_SELECT_3	= 3;
	private const int				LINKER_SELECT_4	= 4;
	private const int				LINKER_SELECT_5	= 5;
	private const int				LINKER_SELECT_6	= 6;
	private const int				LINKER_SELECT_NOW = 7;
	private const int				LINKER_BACK		= 8;
	private const int				LINKER_MAX		= 9;

	/// <summary>
	/// These stay null when there is no UIDraggablePanel child. In that case every released tap on
	/// a row counts as a selection.
	/// </summary>
	private GameObject				m_DraggablePanelObj = null;
	private DraggablePanelMoveCheck	m_DraggablePanelChk = null;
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
		m_LinkerObject[LINKER_SELECT_5]		= UnityUtil.GetChildNode( gameObject, "ListElement5" );
		m_LinkerObject[LINKER_SELECT_6]		= UnityUtil.GetChildNode( gameObject, "ListElement6" );
		m_LinkerObject[LINKER_SELECT_NOW]	= UnityUtil.GetChildNode( gameObject, "PageSelectPos" );
		m_LinkerObject[LINKER_BACK]			= UnityUtil.GetChildNode( gameObject, "PageTitle" );

		m_DraggablePanelObj = UnityUtil.GetChildNode( gameObject, "UIDraggablePanel" );
		if( m_DraggablePanelObj != null ){
			// The component is added at runtime, so the panel prefab needs no check of its own;
			// Update reads its m_DraggablePanelMoved flag.
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
		// Both cursor placement and input wait until PageSwitchUpdate returns true.
		if( !PageSwitchUpdate() ){
			return;
		}

		// 選択表示
		SelectTypeMark();
		
		// 操作(Touch)
		if( Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){

			// スクロールしていない
			if( m_DraggablePanelChk == null || false == m_DraggablePanelChk.m_DraggablePanelMoved ){
				// A release after a drag ends on a row but selects nothing; only a still tap picks
				// a value.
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
				if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_5] ){
					Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION, false, false );
					selectNo = 5;
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
				}
				if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_6] ){
					Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_OPTION, false, false );
					selectNo = 6;
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
				}
	
				if( selectNo != -1 ){
					// This is read back by SelectTypeMark both here and when the page is next
					// activated.
					ResidentParam.m_OptionMoveVariation = selectNo;
				}
			}
		}

		// 戻る条件
		bool isBackFlag = false;
		// The back check runs even when a row was just chosen, and it ignores the scroll state.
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
	/// タイプ表示更新
	/// </summary>
	private void SelectTypeMark()
	{
		// 選択カーソルの位置更新
		if( m_LinkerObject[LINKER_SELECT_NOW] != null ){
			// Values outside 0 to 6 leave linkID at -1, so the cursor simply stays where it is.
			int linkID = -1;
			switch( ResidentParam.m_OptionMoveVariation ){
			case 0:		linkID = LINKER_SELECT_0;	break;
			case 1:		linkID = LINKER_SELECT_1;	break;
			case 2:		linkID = LINKER_SELECT_2;	break;
			case 3:		linkID = LINKER_SELECT_3;	break;
			case 4:		linkID = LINKER_SELECT_4;	break;
			case 5:		linkID = LINKER_SELECT_5;	break;
			case 6:		linkID = LINKER_SELECT_6;	break;
			}
			if( linkID >= 0 ){
				// World position is used here so that the cursor follows the row while the panel
				// scrolls. Only y is taken from the row; the cursor keeps its own x and z.
				Vector3 pos = m_LinkerObject[linkID].transform.position;
				pos.x = m_LinkerObject[LINKER_SELECT_NOW].transform.position.x;
				pos.z = m_LinkerObject[LINKER_SELECT_NOW].transform.position.z;
				m_LinkerObject[LINKER_SELECT_NOW].transform.position = pos;
			}
		}
	}

	/// <summary>
	/// ページ更新処理
	/// </summary>
	protected override void PageSwitchSetting( bool bActive, bool bBack )
	{
		base.PageSwitchSetting( bActive, bBack );

		if( !bActive ){
			return;
		}

		// 選択表示
		SelectTypeMark();

		// リストの位置初期化
		UnityUtil.SetDraggablePanelReset( m_DraggablePanelObj );
	}
}
