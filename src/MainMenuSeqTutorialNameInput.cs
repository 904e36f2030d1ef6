/*
 * Lets the player enter a user name and sends it to the server as a rename request.
 * m_PacketUniqueID holds the pending request: at 0, Update watches for the OK button; otherwise it
 * polls that request each frame and handles the result. While the tutorial runs, Update also
 * starts and ends the message steps around renaming, and it accepts the button only at the
 * rename-input step. A successful rename stores the new name in player data, ends the tutorial
 * step and switches to story area select.
 */
using UnityEngine;

public class MainMenuSeqTutorialNameInput : MainMenuSeq
{
	/// <summary>
	/// Indexes into m_ObjectRefer for the name field and the OK button.
	/// </summary>
	private const int OBJECT_NAME_INPUT		= 0;
	private const int OBJECT_NAME_FIX		= 1;
	private const int OBJECT_MAX			= 2;
	
	private uint m_PacketUniqueID = 0;
	private GameObject[] m_ObjectRefer = new GameObject[OBJECT_MAX];

    public MainMenuSeqTutorialNameInput() : base() { }

    override protected void Start()
    {
        //基底側のStart
        base.Start();

		m_ObjectRefer[OBJECT_NAME_INPUT] = UnityUtil.GetChildNode(base.gameObject, "UserName");
		m_ObjectRefer[OBJECT_NAME_FIX]	 = UnityUtil.GetChildNode(base.gameObject, "ButtonOK");
	}

    public void Update()
    {
        //指定画面へ移動設定
        if (PageSwitchUpdate() == false)
        {
            return;
        }

		// A true chkInput blocks the OK button; it stays false when no tutorial is running.
		bool chkInput = false;
		if(Singleton<TutorialManager>.Instance!=null)
		if(Singleton<TutorialManager>.Instance.TutorialChkAllFinish()==false)
		{
			//メッセージ
			if(Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7200_START			||
			   Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7210_00_RENAME_MSG		||
			   Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_7210_10_RENAME_INPUT	)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
			}
			
			// During the two message steps, once the layout is no longer active, the step is ended
			// and this frame stops here.
			if (Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() == false)
			{
				if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7200_START		||
				   Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7210_00_RENAME_MSG	)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
					return;
				}
			}
			
			chkInput = true;
			if(Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7210_10_RENAME_INPUT)
			{
				chkInput = false;
			}
		}

		//PacketID==0だったら未送信
		//0以外だったらそれはTransactionIDと考えて、レスポンスが帰ってきているか確認する
		if (m_PacketUniqueID == 0)
		{
			bool	btnTouch = false;

			//ボタン押した！
			if (chkInput == false && Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger && Input2DManager.Instance.m_TouchObjectRelease == m_ObjectRefer[OBJECT_NAME_FIX])
			{
				btnTouch = true;
			}

			if (btnTouch == false) 
			{ 
				return; 
			}

			string strName = UnityUtil.GetUILabelValue(m_ObjectRefer[OBJECT_NAME_INPUT]);
		    // An empty name plays the NG sound and sends nothing.
		    if (strName.Length <= 0)
		    {
                //SE
                SoundUtil.PlaySE(SEID.SE_MENU_NG);
		        return;
		    }
			
			// The nonzero ID returned here switches later frames to polling this request.
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_RenameUser(strName);

            //SE
            SoundUtil.PlaySE(SEID.SE_MENU_OK);
		}
		else
		{
			if (ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
			{
				return;
			}

			// Each failure branch shows a dialog and resets the ID to 0, so the player can press
			// OK again; the NG-word code gets its own message.
			PacketDataResult PacketData = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			if (PacketData == null)
			{
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK");

				//SE
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
			}
			else
			if (PacketData.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_USER_RENAME_NG_WORD)
			{
				DialogManager.Open1B("ERROR_NAME_NGWORD_TITLE", "ERROR_NAME_NGWORD", "BTN_OK");

				//SE
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
			}
			else
			if (PacketData.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK");

				//SE
				SoundUtil.PlaySE(SEID.SE_MENU_NG);
				m_PacketUniqueID = 0;
			}
			else
			{
				if (ServerDataParam.m_RecvPacketRenameUser != null &&
				    ServerDataParam.m_RecvPacketRenameUser.result != null &&
				    Singleton<UserDataAdmin>.Instance.m_StructPlayer != null)
				{
					Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name = ServerDataParam.m_RecvPacketRenameUser.result.user_name;
				}
				
				// Clears the received rename packet and the pending ID before moving on.
				ServerDataParam.m_RecvPacketRenameUser = null;
				m_PacketUniqueID = 0;

				//チュートリアル進行中だったら次へ(もし、ずれていたら、そちらの処理はスルー)
				if(Singleton<TutorialManager>.Instance!=null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7210_10_RENAME_INPUT)
				{
					Singleton<TutorialManager>.Instance.TutorialStepEnd();
				}

			    //リネーム完了後の処理
                Singleton<TutorialManager>.Instance.TutorialGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_FINISH);

                //次に行くシーンへ
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);

                //SE
                SoundUtil.PlaySE(SEID.SE_MENU_OK2);
			}
		}
    }
    // 画面切り替え直後の初回更新
    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
       base.PageSwitchSetting(bActive, bBack);

       if (bActive == false)
       {
           return;
       }
    }
}
