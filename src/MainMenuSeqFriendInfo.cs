/// <summary>
/// Shows the player's present list as a scrollable grid of rows, opens a present dialog for a
/// tapped row, and offers "open all" and "reload" actions that each go through a yes/no dialog and
/// a server request. Start caches the linker nodes and the drag panel and adds a move checker to
/// it. PageSwitchSetting runs on each activation: it destroys the old rows, clips the list by time
/// limit, and builds one row per non-null present, with its date and a type icon. It also toggles
/// the empty label and sets the count. Update is a priority chain in which each handled branch
/// returns, so at most one thing happens per frame. Open dialogs come first, then the open-all
/// reply, then the reload reply, then the present dialog, back-to-title, the two buttons, and last
/// the row taps. Both requests end by requesting a page switch, so the rows are rebuilt from the
/// updated list. Row index cc in m_ObjectPresent always matches index cc in
/// UserDataAdmin.m_StructPresentList.
/// </summary>
public class MainMenuSeqFriendInfo : MainMenuSeq
{
    // Linker
    private const int LINKER_BACK = 0;              // 戻る
    private const int LINKER_PRESENT_ALL_GET = 1;   // オールGET
    private const int LINKER_PRESENT_UPDATE = 2;    // リロード
    private const int LINKER_LIST_EMPTY = 3;        // リストが空の時に表示するやつ
    private const int LINKER_MAX = 4;

    // Linker Object
    private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[LINKER_MAX];
    /// <summary>
    /// Holds one row per entry of the present list at the same index, and null where the entry is
    /// null, so a tapped row's index selects its present directly.
    /// </summary>
    private UnityEngine.GameObject[] m_ObjectPresent = null;
    // ドラックパネル
    private UnityEngine.GameObject m_DragNGUIDragPanelObj = null;       // ドラッグパネル参照
    /// <summary>
    /// Added to the drag panel in Start. While its moved flag is set, a release is treated as the
    /// end of a drag and not as a row tap.
    /// </summary>
    private DraggablePanelMoveCheck m_DragNGUIDragPanelChk = null;      // ドラッグチェック
    private UnityEngine.GameObject m_DragNGUIGridObj = null;            // ドラッグしたい物
    private UIGrid m_DragNGUIGrid = null;
    
    // access
    private uint m_PacketUniqueID_AllGet = 0;
    private uint m_PacketUniqueID_Update = 0;

    /// <summary>
    /// Each dialog field is non-null while its dialog is open. Update resolves these before
    /// anything else.
    /// </summary>
    private Dialog m_DialogListRenew = null;
    private Dialog m_DialogAllGet = null;
    private Dialog m_DialogInfoNone = null;

    /// <summary>
    /// Holds the serial ids sent in the last open-all request. They are kept until the reply
    /// arrives, to find any present that is still in the list afterwards.
    /// </summary>
    private TemplateList<long> m_PresentOpenList = null;

    private Dialog m_DialogAllGetNG = null;

    protected override void Start()
    {
        base.Start();
        m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(gameObject,"PageTitle");
        m_LinkerObject[LINKER_PRESENT_ALL_GET] = UnityUtil.GetChildNode(gameObject,"SwitchButtonAllGet");
        m_LinkerObject[LINKER_PRESENT_UPDATE] = UnityUtil.GetChildNode(gameObject,"SwitchButtonReload");
        m_LinkerObject[LINKER_LIST_EMPTY] = UnityUtil.GetChildNode(gameObject,"ListEmptyLabel");

        // ドラッグパネル
        m_DragNGUIDragPanelObj = UnityUtil.GetChildNode(gameObject,"UIDraggablePanel");
        // The grid is looked up under the drag panel, and PageSwitchSetting parents the rows to
        // it.
        m_DragNGUIGridObj = UnityUtil.GetChildNode(m_DragNGUIDragPanelObj,"UIGrid");
        if(m_DragNGUIDragPanelObj != null){
            m_DragNGUIDragPanelChk = m_DragNGUIDragPanelObj.AddComponent<DraggablePanelMoveCheck>();
        }
        if(m_DragNGUIGridObj != null){
            m_DragNGUIGrid = m_DragNGUIGridObj.GetComponent<UIGrid>();
        }
    }
    public void Update()
    {
        if(PageSwitchUpdate() == false){
            return;
        }
        // While a dialog is open it takes the whole frame. A button press or the back button
        // resolves it, and the return blocks all handling below.
        if(m_DialogListRenew != null){
            if(m_DialogListRenew.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
                // Only button 01 sends the list request. Any other button just drops the
                // reference, without calling Close here.
                if(m_DialogListRenew.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01){
                    m_PacketUniqueID_Update = ServerDataUtilSend.SendPacketAPI_PresentListGet();
                }
                m_DialogListRenew = null;
            }else{
                // The back button closes the dialog explicitly and counts as a cancel.
                if(Input2DManager.Instance.m_BackButonInputTrigger == true){
                    m_DialogListRenew.Close();m_DialogListRenew = null;
                    SoundUtil.PlaySE( SEID.SE_MENU_RET );
                }
            }
            return;
        }
        if(m_DialogAllGet != null){
            if(m_DialogAllGet.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
                if(m_DialogAllGet.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01){
                    // Collects the serial id of each non-null present whose present_type is not 0.
                    // For example, a list of coin, null, type 0 and chara yields two ids.
                    TemplateList<long> present_open_list = new TemplateList<long>();
                    if(Singleton<UserDataAdmin>.Instance.m_StructPresentList != null){
                        for(int cc=0;cc<Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length;cc++){
                            if( Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc] == null ||
                                Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc].present_type == 0)
                            {
                                continue;
                            }
                            present_open_list.Add(Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc].serial_id);
                        }
                    }
                    // When no id was collected, no packet is sent and an info dialog says there is
                    // nothing to receive.
                    if(present_open_list.m_BufferSize > 0){
                        m_PacketUniqueID_AllGet = ServerDataUtilSend.SendPacketAPI_PresentOpen(present_open_list.ToArray());
                        m_PresentOpenList = present_open_list;
                    }else{
                        m_DialogInfoNone = DialogManager.Open1B("FRIEND_INFO_HAS_NONE_TITLE",
                                                                "FRIEND_INFO_HAS_NONE_DETAIL",
                                                                "BTN_OK",
                                                                true,
                                                                false);
                    }
                }
                m_DialogAllGet = null;
            }else{
                if(Input2DManager.Instance.m_BackButonInputTrigger == true){
                    m_DialogAllGet.Close();m_DialogAllGet = null;
                    SoundUtil.PlaySE( SEID.SE_MENU_RET );
                }
            }
            return;
        }
        if(m_DialogInfoNone != null){
            // This dialog closes only on button 01 or the back button. Any other button leaves it
            // open and keeps blocking the frame.
            if(m_DialogInfoNone.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01){
                m_DialogInfoNone.Close();m_DialogInfoNone = null;
                SoundUtil.PlaySE( SEID.SE_MENU_RET );
            }else{
                if(Input2DManager.Instance.m_BackButonInputTrigger == true){
                    m_DialogInfoNone.Close();m_DialogInfoNone = null;
                    SoundUtil.PlaySE( SEID.SE_MENU_RET );
                }
            }
            return;
        }
        if(m_DialogAllGetNG != null){
            if(m_DialogAllGetNG.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE){
                // The reference is dropped once any button is pressed, without calling Close here.
                m_DialogAllGetNG = null;
            }else{
                if(Input2DManager.Instance.m_BackButonInputTrigger == true){
                    m_DialogAllGetNG.Close();m_DialogAllGetNG = null;
                    SoundUtil.PlaySE( SEID.SE_MENU_RET );
                }
            }
            return;
        }
        if(m_PacketUniqueID_AllGet != 0){
            if(ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID_AllGet) == false){
                return;
            }

            PacketDataResult res = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID_AllGet );
            // A null result and a non-success code are handled the same way: an error dialog
            // opens, the NG sound plays, and this page is requested again so the rows are rebuilt
            // from the unchanged list.
            if(res == null){
                DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE","ERROR_MSG_WIDEUSE","BTN_OK",true,true);
                SoundUtil.PlaySE( SEID.SE_MENU_NG );
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_INFO,false,false);
                return;
            }
            if( res.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS ){
                DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE","ERROR_MSG_WIDEUSE","BTN_OK",true,true);
                SoundUtil.PlaySE( SEID.SE_MENU_NG );
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_INFO,false,false);
                return;
            }
            if( ServerDataParam.m_RecvPacketPresentOpen != null &&
                ServerDataParam.m_RecvPacketPresentOpen.result != null )
            {
                // The player, the party assignment and the present list are all taken from the
                // reply. The list is clipped by time limit the same way as on activation.
                Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketPresentOpen.result.player;
                Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
                Singleton<UserDataAdmin>.Instance.m_StructPresentList = UserDataAdmin.PresentListClipTimeLimit(
                                                                                        ServerDataParam.m_RecvPacketPresentOpen.result.present );
            }
            // Clearing the received packet and the id keeps the next frame from handling this
            // reply again.
            ServerDataParam.m_RecvPacketPresentOpen = null;
            m_PacketUniqueID_AllGet = 0;
            SoundUtil.PlaySE( SEID.SE_MENU_OK2 );

            // The next page is the achievement clear page, which is told to return here, and
            // PageSwitchSetting then rebuilds the rows.
            MainMenuParam.m_AchievementClear_NextPage = MAINMENU_SEQ.SEQ_FRIEND_INFO;
            Singleton<MainMenuManager>.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_ACHIEVEMENT_CLEAR,false,false );
            // Checks whether any requested serial id is still in the returned list. For example,
            // if ids 10 and 11 were sent and the list still holds 11, check becomes true.
            bool check = false;
            if(Singleton<UserDataAdmin>.Instance.m_StructPresentList != null){
                if(m_PresentOpenList != null){
                    for(int cc=0;cc<Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length;cc++){
                        if(Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc] == null){
                            continue;
                        }
                        check = m_PresentOpenList.ChkInside( TemplateListSort.ChkInsideLong,Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc].serial_id);
                        if(check == true){
                            break;
                        }
                    }
                }
            }
            // The NG dialog opens in the same frame as the switch request.
            if(check == true){
                m_DialogAllGetNG = DialogManager.Open1B("ERROR_PRESENT_OPEN_NG_TITLE","ERROR_PRESENT_OPEN_NG","BTN_OK",true,true);
            }
            // The sent ids are released whether or not any present remained.
            m_PresentOpenList = null;
            return;
        }
        // On a successful reload, the clipped list is stored and this page is requested again, so
        // PageSwitchSetting rebuilds the rows from it.
        if(m_PacketUniqueID_Update != 0){
            if(ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID_Update) == false){
                return;
            }

            PacketDataResult res = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID_Update );
            if(res == null){
                DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE","ERROR_MSG_WIDEUSE","BTN_OK",true,true);
                SoundUtil.PlaySE( SEID.SE_MENU_NG );
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_INFO,false,false);
                return;
            }
            if(res.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS){
                DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE","ERROR_MSG_WIDEUSE","BTN_OK",true,true);
                SoundUtil.PlaySE( SEID.SE_MENU_NG );
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_INFO,false,false);
                return;
            }
            if(ServerDataParam.m_RecvPacketPresentListGet != null &&
               ServerDataParam.m_RecvPacketPresentListGet.result != null)
            {
                Singleton<UserDataAdmin>.Instance.m_StructPresentList = UserDataAdmin.PresentListClipTimeLimit(
                                                                                          ServerDataParam.m_RecvPacketPresentListGet.result.present);
            }
            ServerDataParam.m_RecvPacketPresentListGet = null;
            m_PacketUniqueID_Update = 0;
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_INFO,false,false);
            SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
            return;
        }
        // While the present dialog is active, no other input on this page is handled.
        if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_INFO_PRESENT) == true){
            return;
        }
        // Back-to-title is checked only when no dialog flag is set and the tutorial is absent or
        // finished. A true return from BackToTitleCommon ends the frame.
        if(MainMenuParam.m_IsDialog == false){
            if(Singleton<TutorialManager>.Instance == null || Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == true){
                if(BackToTitleCommon())
                {
                    return;
                }
            }
        }
        if(Input2DManager.Instance.m_TouchObjectRelease != null){
            // Each button only opens a yes/no confirmation. The actual request is sent later, when
            // the dialog is answered in the branches above.
            if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PRESENT_ALL_GET] && 
               Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true){
                SoundUtil.PlaySE( SEID.SE_MENU_OK );
                m_DialogAllGet = DialogManager.Open2B("FRIEND_INFO_ALL_GET_TITLE",
                                                      "FRIEND_INFO_ALL_GET_DETAIL",
                                                      "BTN_HAI",
                                                      "BTN_IIE",
                                                      true,true);
                return;
            }
            if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PRESENT_UPDATE] && 
               Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true){
                SoundUtil.PlaySE( SEID.SE_MENU_OK );
                m_DialogListRenew = DialogManager.Open2B("FRIEND_INFO_LIST_GET_TITLE",
                                                         "FRIEND_INFO_LIST_GET_DETAIL",
                                                         "BTN_HAI",
                                                         "BTN_IIE",
                                                         true,true);
                return;
            }
        }
        // Row taps need at least one built row and a release that did not end a drag.
        if(m_ObjectPresent == null || m_ObjectPresent.Length <= 0){
            return;
        }
        if(m_DragNGUIDragPanelChk != null && 
           m_DragNGUIDragPanelChk.m_DraggablePanelMoved == true){
            return;
        }
        if(Input2DManager.Instance.m_TouchObjectRelease != null && 
           Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
        {
            for(int cc=0;cc<m_ObjectPresent.Length;cc++){
                if(m_ObjectPresent[cc] == null){
                    continue;
                }
                if(m_ObjectPresent[cc] != Input2DManager.Instance.m_TouchObjectRelease){
                    continue;
                }
                // A row whose index is past the current list, or whose entry is null, is skipped.
                // This covers the list changing after the rows were built.
                if(Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length <= cc ||
                   Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc] == null)
                {
                    continue;
                }
                // The selected present is handed to the dialog through MainMenuParam.
                MainMenuParam.m_PresentOpen = Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc];
                Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_INFO_PRESENT);
                SoundUtil.PlaySE(SEID.SE_MENU_OK);
                return;
            }
        }
    }
    protected override void PageSwitchSetting(bool bActive,bool bBack)
    {
        base.PageSwitchSetting(bActive,bBack);
        if(bActive == false){
            return;
        }
        MainMenuFixPlayerParam.UnderMsgRequest
            (Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_FRIEND_INFO"));

        MainMenuFixPlayerParam.CaptionRequest
            (MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_FRIENDS,
                GameTextUtil.GetText("CAPTION_SUB_MSG_FRIEND_INFO"));

        // Pending ids are dropped on each activation, so a reply from an earlier visit is not
        // handled.
        m_PacketUniqueID_AllGet = 0;
        m_PacketUniqueID_Update = 0;

        // Destroy takes effect at the end of the frame. Detaching the rows first keeps them out of
        // the grid reposition further down.
        if(m_ObjectPresent != null){
            for(int cc=0;cc<m_ObjectPresent.Length;cc++){
                if(m_ObjectPresent[cc] != null){
                    m_ObjectPresent[cc].transform.parent = null;
                }
                UnityEngine.Object.DestroyObject(m_ObjectPresent[cc]);
            }
        }
        m_ObjectPresent = null;

        // The list is clipped before the rows are built, so row indices match the clipped list
        // that Update reads.
        Singleton<UserDataAdmin>.Instance.m_StructPresentList = 
            UserDataAdmin.PresentListClipTimeLimit(
                Singleton<UserDataAdmin>.Instance.m_StructPresentList);

        bool bActiveCheck = false;
        if(Singleton<UserDataAdmin>.Instance.m_StructPresentList != null){
            if(Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length > 0){
                // The array is sized to the whole list, nulls included, to keep the indices
                // aligned.
                m_ObjectPresent = new UnityEngine.GameObject[Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length];
                if(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjPresent != null){
                    // Assigning a parent keeps the world transform, which changes localScale. The
                    // template's scale is read here and reapplied to each row after reparenting.
                    UnityEngine.Vector3 origin_scale = Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjPresent.transform.localScale;
                    for(int cc=0;cc<Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length;cc++){
                        if(Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc] == null){
                            continue;
                        }
                        m_ObjectPresent[cc] = UnityEngine.Object.Instantiate(
                                                      Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjPresent)
                                                      as UnityEngine.GameObject;
                        m_ObjectPresent[cc].transform.parent = m_DragNGUIGridObj.transform;
                        m_ObjectPresent[cc].transform.localScale = origin_scale;
                        m_ObjectPresent[cc].transform.localPosition = new UnityEngine.Vector3(0.0f,0.0f,0.0f);
                        UnityUtil.SetObjectEnabled(m_ObjectPresent[cc],true);

                        // The empty label is hidden only if at least one row was built.
                        bActiveCheck = true;
                        // The send time is converted from server time to local time and shown as
                        // "[month/day]".
                        System.DateTime dt = TimeUtil.ConvertServerTimeToLocalTime(Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc].send_timing);
                        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_ObjectPresent[cc],"PresentLabel")
                                                 ,"["+dt.Month+"/"+dt.Day+"]");

                        string spriteName = string.Empty;
                        // NONE and any unlisted type leave the sprite name empty. ITEM_01 and
                        // ITEM_03 share one sprite, and CHARA and ITEM_02 share another.
                        switch(Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc].present_type){
                            case (uint)MasterDataDefineLabel.PRESENT_TYPE.NONE:
                            {
                                break;
                            }
                            case (uint)MasterDataDefineLabel.PRESENT_TYPE.COIN:
                            {
                                spriteName = "coin_icon";
                                break;
                            }
                            case (uint)MasterDataDefineLabel.PRESENT_TYPE.FRIENDPOINT:
                            {
                                spriteName = "friend_point_icon";
                                break;
                            }
                            case (uint)MasterDataDefineLabel.PRESENT_TYPE.ITEM_01:
                            {
                                spriteName = "tip_icon";
                                break;
                            }
                            case (uint)MasterDataDefineLabel.PRESENT_TYPE.ITEM_03:
                            {
                                spriteName = "tip_icon";
                                break;
                            }
                            case (uint)MasterDataDefineLabel.PRESENT_TYPE.CHARA:
                            {
                                spriteName = "divine1";
                                break;
                            }
                            case (uint)MasterDataDefineLabel.PRESENT_TYPE.ITEM_02:
                            {
                                spriteName = "divine1";
                                break;
                            }
                            case (uint)MasterDataDefineLabel.PRESENT_TYPE.ITEM_04:
                            {
                                spriteName = "casino_ticket";
                                break;
                            }
                        }
                        UnityUtil.SetUIAtlasSprite(UnityUtil.GetChildNode(m_ObjectPresent[cc],"PresentIcon"), spriteName);
                    }
                }else{
                    UnityEngine.Debug.LogError("Origin SelectFriend Instance None!");
                }
            }
        }
        // With no rows built, the empty label is shown. This includes a null list, an empty list,
        // an all-null list, or a missing row template.
        if(bActiveCheck == true){
            UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_LIST_EMPTY],false);
        }else{
            UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_LIST_EMPTY],true);
        }
        // The grid repositions with the new rows, and the panel is reset and height-locked to fit
        // them.
        if(m_DragNGUIGrid){
            m_DragNGUIGrid.repositionNow = true;
        }
        UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObj);
        UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObj,m_DragNGUIGridObj,420.0f);
        // The count is the number of non-null entries in the clipped list, and 0 when the list is
        // null. It does not depend on whether rows were built.
        int nCount = 0;
        if(Singleton<UserDataAdmin>.Instance.m_StructPresentList != null){
            nCount = 0;
            for(int cc=0;cc<Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length;cc++){
                if(Singleton<UserDataAdmin>.Instance.m_StructPresentList[cc] == null){
                    continue;
                }
                nCount ++;
            }
        }

        UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(gameObject,"NumCount"),nCount.ToString());
    }
}
