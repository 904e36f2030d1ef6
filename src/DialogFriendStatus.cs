/*
 * Holds the text, friend data and wall flag shown by a friend-status dialog. The constructor
 * resets every field through InitParam, and InitParam can be called again to reuse the instance.
 */
using UnityEngine;
using ServerDataDefine;

[System.Serializable]
//フレンド情報ダイアログの表示内容
public class DialogFriendStatus
{
    public string caption_message;
    public PacketStructFriend friend_status;
    public string main_message;
    public string button_message1;
    public string button_message2;
    public string button_message3;
    /// <summary>
    /// Whether the dialog's outer wall is enabled; it defaults to false.
    /// </summary>
    public bool wall_enable;

    //-------------------------------------------------------------------------
    public DialogFriendStatus()
    {
        InitParam();
    }
    //-------------------------------------------------------------------------
    /**
     * 初期化
     */
    public void InitParam()
    {
        caption_message = string.Empty;
        // Null means no friend data has been assigned yet.
        friend_status = null;
        main_message = string.Empty;
        button_message1 = string.Empty;
        button_message2 = string.Empty;
        button_message3 = string.Empty;
        wall_enable = false;
    }
}
