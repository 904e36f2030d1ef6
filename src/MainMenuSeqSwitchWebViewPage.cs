/*
 * Opens the info web view as a dialog. Activation clears the caption and the bottom message, sets
 * MainMenuParam's dialog flag and URL, and starts the web-view dialog. After that, each Update
 * waits while the flag stays true.
 */
using UnityEngine;

public class MainMenuSeqSwitchWebViewPage : MainMenuSeq
{
    public MainMenuSeqSwitchWebViewPage() : base() { }

    override protected void Start()
    {
        //基底側のStart
        base.Start();
    }

    public void Update()
    {
        //指定画面へ移動設定
        if (PageSwitchUpdate() == false)
        {
            return;
        }

        // Once the dialog flag is back to false, each Update requests SEQ_SWITCH_PAGE.
        if (MainMenuParam.m_IsDialog == false)
        {
            //指定画面へ移動リクエスト
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false);
        }
    }

    protected override void PageSwitchSetting(bool bActive, bool bBack)
    {
        base.PageSwitchSetting(bActive, bBack);
        if (bActive == false)
        {
            return;
        }

        //左下メッセージ
        MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_NONE, string.Empty);
        //下情報(コイン・魔法石等)
        MainMenuFixPlayerParam.UnderMsgRequest(string.Empty);

        // The flag is set before DialogStart so that Update holds this page while the dialog is
        // open.
        MainMenuParam.m_IsDialog = true;
        MainMenuParam.m_DialogWebViewURL = ResidentParam.m_WebViewInfoURL;

        Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_WEBVIEW_INFO);
    }
}
