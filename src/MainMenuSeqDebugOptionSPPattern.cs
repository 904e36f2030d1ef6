/*
 * Debug option sub-page with two rows that stores the choice in ResidentParam.m_OptionSPPattern.
 * Update re-places the cursor every active frame through SelectTypeMark, turns a row tap into a
 * stored value plus a return to SEQ_OPTION, and handles back. PageSwitchSetting also calls
 * SelectTypeMark when the page opens.
 */
using UnityEngine;

// デバッグオプションサブ画面
public class MainMenuSeqDebugOptionSPPattern : MainMenuSeq
{
	/// <summary>
	/// Row index 0 or 1 is also the saved option value.
	/// </summary>
	private const int				LINKER_SELECT_0	= 0;
	private const int				LINKER_SELECT_1	= 1;
	private const int				LINKER_SELECT_NOW = 2;
	private const int				LINKER_BACK		= 3;
	private const int				LINKER_MAX		= 4;

	private GameObject[]			m_LinkerObject	= new GameObject[LINKER_MAX];

	protected override void Start()
	{
		base.Start();

		// リンカー取得
		m_LinkerObject[LINKER_SELECT_0]		= UnityUtil.GetChildNode( gameObject, "ListElement0" );
		m_LinkerObject[LINKER_SELECT_1]		= UnityUtil.GetChildNode( gameObject, "ListElement1" );
		m_LinkerObject[LINKER_SELECT_NOW]	= UnityUtil.GetChildNode( gameObject, "PageSelectPos" );
		m_LinkerObject[LINKER_BACK]			= UnityUtil.GetChildNode( gameObject, "PageTitle" );
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
		// Nothing, not even the cursor, is updated until PageSwitchUpdate returns true.
		if( !PageSwitchUpdate() ){
			return;
		}

		// 選択表示
		SelectTypeMark();
		
		// 操作(Touch)
		if( Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ){
			
			// Stays -1 when the tap hit neither row, which keeps the stored pattern.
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

			if( selectNo != -1 ){
				ResidentParam.m_OptionSPPattern = selectNo;
			}
		}

		// 戻る条件
		bool isBackFlag = false;
		// A back press or a title tap returns with the third argument set to true, unlike a row
		// pick.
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

		if( !bActive ){
			return;
		}

		// Places the cursor at once on activation instead of waiting for the first Update.
		SelectTypeMark();
	}

	/// <summary>
	/// タイプ表示更新
	/// </summary>
	private void SelectTypeMark()
	{
		// 選択カーソルの位置更新
		if( m_LinkerObject[LINKER_SELECT_NOW] != null ){
			// Any stored value other than 0 or 1 leaves the cursor where it was.
			int linkID = -1;
			switch( ResidentParam.m_OptionSPPattern ){
			case 0:		linkID = LINKER_SELECT_0;	break;
			case 1:		linkID = LINKER_SELECT_1;	break;
			}
			if( linkID >= 0 ){
				// Uses world positions and copies only y. For example, with row 1 at world y 2.5,
				// the cursor moves to y 2.5 and keeps its x and z.
				Vector3 pos = m_LinkerObject[linkID].transform.position;
				pos.x = m_LinkerObject[LINKER_SELECT_NOW].transform.position.x;
				pos.z = m_LinkerObject[LINKER_SELECT_NOW].transform.position.z;
				m_LinkerObject[LINKER_SELECT_NOW].transform.position = pos;
			}
		}
	}
}
