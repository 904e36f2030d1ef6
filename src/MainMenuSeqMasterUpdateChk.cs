/*
 * Activating the page calls RequestPatchUpdate, and each Update that PageSwitchUpdate lets through
 * requests SEQ_SWITCH_PAGE from MainMenuManager.
 */
using UnityEngine;

//---------------------------------------
//	MainMenu : SEQ : MasterUpdateChk
//	マスターアップデート認えっクを行う : シーケンス
//---------------------------------------
public class MainMenuSeqMasterUpdateChk : MainMenuSeq
{

	//-------------------------------------------------------------------------------
	// スタートイベント
	//-------------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();
		this.m_ResumePatchUpdateRequest = false;
		return;
	}
	
	//-------------------------------------------------------------------------------
	// アップデート
	//-------------------------------------------------------------------------------
	public void Update()
	{
		if(PageSwitchUpdate()==false)
		{
			return;
		}
		//とりあえずチェック対象がなかった場合は戻してください
		//引数の値はデフォルトで行けます
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE);
		
	}
	//-------------------------------------------------------------------------------
	// アクティブ時の設定
	//-------------------------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive,bool bBack)
	{
		base.PageSwitchSetting(bActive,bBack);
		if(!bActive)
		{
			return;
		}
		//アップデートチェック
		RequestPatchUpdate();
			
		return;
	}
}
