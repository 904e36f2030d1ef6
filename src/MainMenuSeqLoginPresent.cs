/*
 * Shows a text summary of presents received at login. On activation it totals UserDataAdmin's
 * present list by type and writes one line per kind, plus one line per character id. It adds a
 * footer when any line was written and may put a friend-point summary first from MainMenuParam.
 * Update only waits for back or a release on OK and then requests a page switch.
 */
using UnityEngine;

//---------------------------------------
//	MainMenu : SEQ : LoginPresent
//	ログインボーナスで受け取った報酬 : シーケンス
//---------------------------------------
public class MainMenuSeqLoginPresent : MainMenuSeq
{
	//-------------------------------------------------------------------------------
	// リンクパーツ
	//-------------------------------------------------------------------------------
	private GameObject[] m_LinkerObject = new GameObject[3];
	private const int LINKER_OK					= 0;
	private const int LINKER_LOGINPRESENT				= 1;
	private const int LINKER_DRAGGABLEPANEL				= 2;
	private const int LINKER_MAX						= 3;

	//-------------------------------------------------------------------------------
	// スタートイベント
	//-------------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();
			
		//リンクパーツの格納
		m_LinkerObject[LINKER_OK] = UnityUtil.GetChildNode(this.gameObject,"ButtonOK");
		m_LinkerObject[LINKER_LOGINPRESENT] = UnityUtil.GetChildNode(this.gameObject,"ElementLabel");
		m_LinkerObject[LINKER_DRAGGABLEPANEL] = UnityUtil.GetChildNode(this.gameObject,"UIDraggablePanel");
			
		//ページ毎の初期化
		this.m_ResumePatchUpdateRequest = false;
	}
	//-------------------------------------------------------------------------------
	// アップデート
	//-------------------------------------------------------------------------------
	public void Update()
	{		
		// When PageSwitchUpdate returns false the frame is skipped.
		if(PageSwitchUpdate()==false)
		{
			return;
		}
				
		bool changeFlag = false;
		
		// Back alone is enough to leave; no other state is checked.
		if(Input2DManager.Instance.m_BackButonInputTrigger == true)
		{
			changeFlag = true;
		}
		if(Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_OK]
		   &&Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
		{
			changeFlag = true;
		}

		if(changeFlag == true)
		{
			// Plays the OK sound and requests the page switch.
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE);	
			return;
		}
		//ここから下に処理を書かない
		//changeFlag によって各処理を抜ける際に
		//各処理に記されている
		//全ての処理を通るように
	}
	//-------------------------------------------------------------------------------
	// アクティブ時の設定
	//-------------------------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive,bool bBack)
	{
		// Only activation rebuilds the text; deactivation runs just the base handling.
		base.PageSwitchSetting(bActive,bBack);
		if(!bActive)
		{
			return;
		}
		//下部固定BOX
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_LOGIN_PRESENT"));
		//Caption上部 プレゼント情報
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_PRESENTINFO);
		
		//---------------------------------------
		uint tipCt = 0;		//! テク : 受け取り
		uint fpCt = 0;		//! FP : 受け取り
		uint coinCt = 0;	//! 金貨 : 受け取り
		uint casinoTicket = 0;//! カジノ : 受け取り
		TemplateList<uint> charaList = new TemplateList<uint>();	//! キャラID : 受け取り
		
		// With no admin or no present list every total stays zero and only the header and
		// friend-point text can appear.
		if(Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPresentList != null)
		{
			for(int listCount = 0; listCount < Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length ; listCount++)
			{
				if(Singleton<UserDataAdmin>.Instance.m_StructPresentList[listCount] == null)//nullが入ったデータが来るとき
				{
					continue;//ないものは処理をしない
				}
				
				// Types 3 and 5 both add to the tip total, types 0 and 6 are ignored, and unlisted
				// types are not counted; two coin entries of 100 and 50 give coinCt 150.
				switch(Singleton<UserDataAdmin>.Instance.m_StructPresentList[listCount].present_type)
				{
				case 0:	//テスト版のみ、キャラクターは取得しない
					break;
				case 1://コイン
					coinCt += Singleton<UserDataAdmin>.Instance.m_StructPresentList[listCount].present_value0;
					break;
				case 2://フレンドポイント
					fpCt += Singleton<UserDataAdmin>.Instance.m_StructPresentList[listCount].present_value0;
					break;
				case 3://テクニカルチップ分
					tipCt += Singleton<UserDataAdmin>.Instance.m_StructPresentList[listCount].present_value0;
					break;
				case 5://チップ分
					tipCt += Singleton<UserDataAdmin>.Instance.m_StructPresentList[listCount].present_value0;
					break;
				case 7://キャラクター
					// Characters are kept as a list of ids so each one gets its own line.
					charaList.Add(Singleton<UserDataAdmin>.Instance.m_StructPresentList[listCount].present_value0);
					break;
				case 6://神化チップ
					break;
				case 8://カジノチケット取得
					casinoTicket += Singleton<UserDataAdmin>.Instance.m_StructPresentList[listCount].present_value0;
					break;
				}
			}
		}
				
		//all集計が終わっいたのでマイページでのみ変更
		bool singleflag = false;
		string message = GameTextUtil.GetText("LOGINPRESENT_DIALOG_MSG");
		if(tipCt >0)
		{
			// A newline is added only when text already exists, so an empty header leaves no blank
			// first line.
			if(message.Length > 0 )
			{
				message += "\n";
			}
			message += string.Format( GameTextUtil.GetText("LOGINPRESENT_DIALOG_MSG_TIP") , tipCt );
			singleflag = true;
		}
		if(fpCt > 0)
		{
			if(message.Length > 0 )
			{
				message += "\n";
			}
			message += string.Format( GameTextUtil.GetText("LOGINPRESENT_DIALOG_MSG_FP") , fpCt );
			singleflag = true;
		}
		if(coinCt > 0)
		{
			if(message.Length > 0 )
			{
				message += "\n";
			}
			message += string.Format( GameTextUtil.GetText("LOGINPRESENT_DIALOG_MSG_COIN") , coinCt );
			singleflag = true;
		}
		if(charaList.m_BufferSize > 0)
		{
			for(int ct = 0;ct		 < charaList.m_BufferSize;ct++)
			{
				
				// An id without character data is written as "???".
				MasterDataParamChara charaData = MasterDataUtil.GetCharaParamFromID(charaList[ct]);
				
				if(charaData != null)
				{
				if(message.Length > 0 )
				{
					message += "\n";
				}
				message += string.Format( GameTextUtil.GetText("LOGINPRESENT_DIALOG_MSG_UNIT_CNT") , charaData.name , 1 );
				singleflag = true;
				}
				else
				{
					if(message.Length > 0 )
					{
						message += "\n";
					}
					message += string.Format( GameTextUtil.GetText("LOGINPRESENT_DIALOG_MSG_UNIT") , "???" , 1 );
					singleflag = true;
				}
			}
		}
		if(casinoTicket > 0)
		{
			if(message.Length > 0 )
			{
				message += "\n";
			}
			message += string.Format( GameTextUtil.GetText("LOGINPRESENT_DIALOG_MSG_TICKET") , casinoTicket );
			singleflag = true;
		}
		
		// The footer follows a blank line only when at least one reward line exists.
		if(singleflag == true)
		{
			message += "\n\n" + GameTextUtil.GetText("LOGINPRESENT_DIALOG_MSG_FOOT");
		}
		
		//フレンドポイント処理があるとき
		if(MainMenuParam.m_LoginFriendPointGet > 0 )
		{
			//現在所持数
			string str = string.Format(GameTextUtil.GetText("LOGIN_FP_INFO") , MainMenuParam.m_LoginFriendHelpCt , MainMenuParam.m_LoginFriendPointGet , MainMenuParam.m_LoginFriendPointNow , (int)(MainMenuParam.m_LoginFriendPointNow / 200) ) + "\n";
			
			// With reward lines the friend-point text goes first, separated by a blank line;
			// otherwise it replaces the whole message, header included.
			if(singleflag == true)
			{
				message = str + "\n\n" + message;
			}
			else{
				message = str;
			}
			
			//使用後は消す
			MainMenuParam.m_LoginFriendPointGet = 0;
		}
		
		//テキスト反映
		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LOGINPRESENT], message );
		//DraggablePanelスクロールの有効化
		UnityUtil.SetDraggablePanelReset( m_LinkerObject[ LINKER_DRAGGABLEPANEL ] );
	}
}
