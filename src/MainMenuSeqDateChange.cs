/*
 * Shows a one-button day-change dialog whenever the page becomes active. Once any button is
 * pressed, it closes the dialog, stops the BGM, requests the title scene and plays a confirm
 * sound.
 */
using UnityEngine;

//	MainMenuSeq_DateChange
public class MainMenuSeqDateChange : MainMenuSeq
{
	private Dialog         m_Dialog = null;

	//	領域確保されたタイミングで呼ばれる//
	protected override void Start()
	{
		base.Start();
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

		if( m_Dialog != null )
		{
			if( m_Dialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE )
			{
				//	ダイアログを閉じる
				m_Dialog.Close();
				// Clearing m_Dialog makes later Updates skip this block, so the title load is
				// requested once per dialog.
				m_Dialog = null;

				SoundUtil.StopBGM();

				Singleton< SceneManager >.Instance.RequestLoad( ESCENE.eSCENE_TITLE );
				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			}
			return;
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

		//	デイリー変更ダイアログを表示する
		m_Dialog = DialogManager.Open1B( "CHANGE_DAY", "CHANGE_DAY_DETAIL", "CHANGE_DAY_BTN", true );
	}
}
