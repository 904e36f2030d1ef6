/*
 * Lets the player change their user name through a text input and an OK button, with a two-phase
 * cycle kept in m_PacketUniqueID. While the ID is 0, a tap on OK reads the label text and sends
 * the rename request. While it is nonzero, each frame polls for the result. A failure or a
 * rejected word opens a dialog, queues a switch back to this same page and clears the ID. On
 * success, the server's name is copied into the player data and the input's default text.
 */
using System;
using UnityEngine;

public class MainMenuSeqOthersRenames : MainMenuSeq {
	private const int OBJECT_BACK 		= 0;
	private const int OBJECT_USER_RENAME= (OBJECT_BACK + 1); 
	private const int OBJECT_USER_RENAME_TEXT=(OBJECT_USER_RENAME + 1); 
	private const int OBJECT_MAX 		= (OBJECT_USER_RENAME_TEXT + 1);
	
	/// <summary>
	/// 0 means no rename request is in flight. Any other value is the ID returned by the send call,
	/// and it blocks new taps until the result is handled.
	/// </summary>
	private uint	m_PacketUniqueID = 0;
	private UIInput	m_RenameInput = null;
	
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];
	
	// Use this for initialization
	override protected void Start () {
		base.Start();
		
		this.m_ObjectRefer[OBJECT_USER_RENAME]	 = UnityUtil.GetChildNode(this.gameObject , "ButtonOK");
		this.m_ObjectRefer[OBJECT_USER_RENAME_TEXT] = UnityUtil.GetChildNode(this.gameObject , "UserName");
		if(this.m_ObjectRefer[OBJECT_USER_RENAME_TEXT] != null){
			// The input component is kept so its default text can follow the current name.
			this.m_RenameInput = this.m_ObjectRefer[OBJECT_USER_RENAME_TEXT].GetComponent<UIInput>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(this.PageSwitchUpdate() == false){ return; }	
		
		//-------------------------------------------------------
		//プレイヤー用処理
		//-------------------------------------------------------
		
		//メインヘッダー処理
		if(MainMenuParam.m_IsDialog == false){
			if(Singleton<TutorialManager>.Instance == null
			|| Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true){
				if(this.BackToTitleCommon() == true){
					return;
				}
			}
		}
		
		//名前の上書き更新
		this.WindowUpdateUserRename();
	}
	
	protected override void PageSwitchSetting(bool bActive , bool bBack){
		base.PageSwitchSetting(bActive , bBack);
		
		//非アクティブ時は関係ない
		if(bActive == false){ return; }
		
		//次ページ遷移のバックは関係ない
		if(bBack == true){ return; }
		
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_OTHERS , GameTextUtil.GetText("CAPTION_SUB_MSG_OTHERS_RENAME"));	
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_OTHERS_RENAME"));
		
		// Both the label and the input default are set from the stored name, so the field starts
		// from it on each forward entry.
		UnityUtil.SetUILabelValue(this.m_ObjectRefer[OBJECT_USER_RENAME_TEXT] , Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name);
		if(this.m_RenameInput != null){
			this.m_RenameInput.defaultText = Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name;
		}
	}
	
	//ユーザー名の上書き操作
	private void WindowUpdateUserRename(){
		if(this.m_PacketUniqueID == 0){
			bool bTapException = false;
			if(Input2DManager.Instance != null 
			&& Input2DManager.Instance.m_TouchObjectRelease != null 
			&& Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true
			){
				if(Input2DManager.Instance.m_TouchObjectRelease == this.m_ObjectRefer[OBJECT_USER_RENAME]){	
					bTapException = true;
				}
			}
			if(bTapException == false){ return; }
						
			// A single space is sent if the label object or its UILabel component is missing.
			String rNewName = " ";
			if(this.m_ObjectRefer[OBJECT_USER_RENAME_TEXT] != null){
				UILabel rUILabel = this.m_ObjectRefer[OBJECT_USER_RENAME_TEXT].GetComponent<UILabel>();
				if(rUILabel != null){
					rNewName = rUILabel.text;
				}
			}
			
			this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_RenameUser(rNewName);
			
			SoundUtil.PlaySE (SEID.SE_MENU_OK);
			
		}else{
			// Until the request finishes, each frame returns here without touching the UI.
			if(ServerDataUtilSend.CheckPacketFinish(this.m_PacketUniqueID) == false){ return; }
			
			PacketDataResult rData = ServerDataUtilSend.GetPacketResult(this.m_PacketUniqueID);
			// The three error branches share one recovery: a dialog and the NG sound, then a
			// switch request to this same page to rebuild it, then a zero ID so a new tap is
			// accepted.
			if(rData == null){
				//通信結果が取れない通信エラー
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE" ,
				                     "ERROR_MSG_WIDEUSE" ,
				                     "BTN_OK");
				SoundUtil.PlaySE (SEID.SE_MENU_NG);
				//画面の初期化
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_USER_RENAME , false , false);
				this. m_PacketUniqueID = 0;
				return;
			}
			// An NG-word code gets its own message; any other non-success code falls through to
			// the generic message below.
			if(rData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_USER_RENAME_NG_WORD){
				//NG設定ワードが含まれると受け取りできない
				DialogManager.Open1B("ERROR_NAME_NGWORD_TITLE" ,
				                     "ERROR_NAME_NGWORD" ,
				                     "BTN_OK");
				SoundUtil.PlaySE (SEID.SE_MENU_NG);
				//画面の初期化
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_USER_RENAME , false , false);
				this. m_PacketUniqueID = 0;
				return;
			}
			if(rData.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS){
				//呼び出し側にちゃんと処理が書かれてない場合
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE" ,
				                     "ERROR_MSG_WIDEUSE" ,
				                     "BTN_OK");
				SoundUtil.PlaySE (SEID.SE_MENU_NG);
				//画面の初期化
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_USER_RENAME , false , false);
				this. m_PacketUniqueID = 0;
				return;
			}
			
			//ユーザー名の設定を反映
			if(ServerDataParam.m_RecvPacketRenameUser != null 
			&& ServerDataParam.m_RecvPacketRenameUser.result != null
			&& Singleton<UserDataAdmin>.Instance.m_StructPlayer != null
			){
				// The name comes from the received packet, not from the text that was sent, and
				// only when the packet, its result and the player data are all present. The packet
				// is cleared in either case.
				Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name = ServerDataParam.m_RecvPacketRenameUser.result.user_name;
			}
			ServerDataParam.m_RecvPacketRenameUser = null;
			
			if(this.m_RenameInput != null){
				//名前の上書き設定
				this.m_RenameInput.defaultText = Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name;
			}
			
			SoundUtil.PlaySE (SEID.SE_MENU_OK2);

			this.m_PacketUniqueID = 0;
			
		}
	}
}
