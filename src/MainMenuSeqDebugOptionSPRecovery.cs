/*
 * Debug option sub-page with five rows that stores the choice in ResidentParam.m_OptionSPRecovery.
 * Start caches the rows, cursor and title by child name. Each active frame, Update re-places the
 * cursor via SelectTypeMark, then turns a released tap on a row into a saved value and a switch
 * back to SEQ_OPTION, or a back press or title tap into a return request. PageSwitchSetting runs
 * SelectTypeMark when the page is activated, so the cursor is right from the first frame.
 */
using UnityEngine;

// デバッグオプションサブ画面
public class MainMenuSeqDebugOptionSPRecovery : MainMenuSeq
{
	/// <summary>
	/// Indices 0 to 4 are the rows and also the saved values; 5 is the cursor and 6 is the title.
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
		// Input and cursor placement are both skipped on frames where PageSwitchUpdate returns
		// false.
		if( !PageSwitchUpdate() ){
			return;
		}

		// 選択表示
		SelectTypeMark();
		
		// 操作(Touch)
		if( Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
			
			// The value -1 marks "no row hit", so a tap elsewhere keeps the old value.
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
				// The value is kept in ResidentParam, so it survives leaving this page.
				ResidentParam.m_OptionSPRecovery = selectNo;
			}
		}

		// 戻る条件
		bool isBackFlag = false;
		// A back press and a tap on the title share one exit path. Only the third argument, true,
		// differs from a row pick.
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

		// Inactive pages skip cursor placement.
		if( !bActive ){
			return;
		}

		SelectTypeMark();
	}

	/// <summary>
	/// タイプ表示更新
	/// </summary>
	private void SelectTypeMark()
	{
		// 選択カーソルの位置更新
		if( m_LinkerObject[LINKER_SELECT_NOW] != null ){
			int linkID = -1;
			// Stored values outside 0 to 4 leave linkID at -1, and the cursor is not moved.
			switch( ResidentParam.m_OptionSPRecovery ){
			case 0:		linkID = LINKER_SELECT_0;	break;
			case 1:		linkID = LINKER_SELECT_1;	break;
			case 2:		linkID = LINKER_SELECT_2;	break;
			case 3:		linkID = LINKER_SELECT_3;	break;
			case 4:		linkID = LINKER_SELECT_4;	break;
			}
			if( linkID >= 0 ){
				// Copies the row's world y onto the cursor and keeps the cursor's own x and z. For
				// example, a stored 3 aligns the cursor vertically with ListElement3.
				Vector3 pos = m_LinkerObject[linkID].transform.position;
				pos.x = m_LinkerObject[LINKER_SELECT_NOW].transform.position.x;
				pos.z = m_LinkerObject[LINKER_SELECT_NOW].transform.position.z;
				m_LinkerObject[LINKER_SELECT_NOW].transform.position = pos;
			}
		}
	}
}
