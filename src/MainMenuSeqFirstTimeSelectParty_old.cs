/// <summary>
/// Shows one of the default parties from master data on a first-time party screen, lets the player
/// page through them, and sends the chosen party to the server. PageSwitchSetting runs on each
/// activation: it clears any pending request, caches the button and character nodes by name, and
/// redraws the current party through SetupParty. SetupParty is the only writer of m_PartyCharaID
/// and m_PartyCharaLevel, and the long-press handler in Update reads them to open the character
/// detail page. Update first polls a pending select request and ignores touches until it finishes.
/// Otherwise it handles a long press on a character slot, or a tap on OK, Next or Prev.
/// m_AccessPartyNum carries the shown index between these calls and is -1 when setup failed.
/// </summary>
public class MainMenuSeqFirstTimeSelectParty_old:MainMenuSeq
{
    /// <summary>
    /// Indexes into m_LinkerObject. LINKER_MAX sizes the array, so a new linker needs an index
    /// below it and LINKER_MAX raised to match.
    /// </summary>
    private const int LINKER_OK = 0;
    private const int LINKER_NEXT = 1;
    private const int LINKER_PREV = 2;
    private const int LINKER_UNIT_0 = 3;
    private const int LINKER_UNIT_1 = 4;
    private const int LINKER_UNIT_2 = 5;
    private const int LINKER_UNIT_3 = 6;
    private const int LINKER_MAX = 7;
    private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[LINKER_MAX];
    /// <summary>
    /// SetupParty fills all five slots from the shown default party, but the long-press handler
    /// reads only slots 0 to 3, because only four character nodes are linked.
    /// </summary>
    private uint[] m_PartyCharaID = new uint[5];
    private uint[] m_PartyCharaLevel = new uint[5];
    /// <summary>
    /// Index into the master default party array. SetupParty returns -1 when the data is missing or
    /// the entry is null, and the OK handler checks for that before sending.
    /// </summary>
    private int m_AccessPartyNum = 0;
    /// <summary>
    /// Non-zero while a select-party request is in flight. In that state Update only polls this
    /// request and skips all touch handling.
    /// </summary>
    private uint m_PacketUniqueID = 0;
    protected override void Start()
    {
        base.Start();
    }
    public void Update()
    {
        // Packet polling and input both wait while PageSwitchUpdate returns false.
        if(PageSwitchUpdate() == false){
            return;
        }

        if(m_PacketUniqueID != 0){
            if(ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false){
                return;
            }

            // A null result and a non-success code are handled the same way: the NG sound plays
            // and SEQ_SWITCH_PAGE is requested, the same target as on success. The page is
            // therefore left in either case, and only the player data update differs.
            PacketDataResult res = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
            if( res == null ||
                res.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS )
            {
                SoundUtil.PlaySE( SEID.SE_MENU_NG );
                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE,false,false);
                return;
            }
            if( ServerDataParam.m_RecvPacketSelectDefParty != null &&
                ServerDataParam.m_RecvPacketSelectDefParty.result != null &&
                ServerDataParam.m_RecvPacketSelectDefParty.result.player != null )
            {
                // ConvertPartyAssing is called after the player struct is replaced, so it runs on
                // the server's new data.
                Singleton<UserDataAdmin>.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketSelectDefParty.result.player;
                Singleton<UserDataAdmin>.Instance.ConvertPartyAssing();
            }
            else
            {
                UnityEngine.Debug.LogError("PacketSelectDefParty None!");
            }
            SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
            Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE,false,false);
            return;
        }

        if(Input2DManager.Instance == null){
            return;
        }

        if(Input2DManager.Instance.m_LongPressObject != null){
            // Maps the long-pressed object to slot 0 to 3. A value of -1 means the press was not
            // on a character slot, so control falls through to the tap handling below.
            int chk = -1;
            if(Input2DManager.Instance.m_LongPressObject == m_LinkerObject[LINKER_UNIT_0]){
                chk = 0;
            }
            if(Input2DManager.Instance.m_LongPressObject == m_LinkerObject[LINKER_UNIT_1]){
                chk = 1;
            }
            if(Input2DManager.Instance.m_LongPressObject == m_LinkerObject[LINKER_UNIT_2]){
                chk = 2;
            }
            if(Input2DManager.Instance.m_LongPressObject == m_LinkerObject[LINKER_UNIT_3]){
                chk = 3;
            }
            if( chk != -1 ) {
                // The detail page gets only the id and level of the shown party member. Exp, added
                // power, added HP and LB skill level are all zeroed.
                MainMenuParam.m_CharaDetailCharaLevel   = m_PartyCharaLevel[ chk ];
                MainMenuParam.m_CharaDetailCharaID      = m_PartyCharaID[ chk ];
                MainMenuParam.m_CharaDetailCharaExp     = 0;
                MainMenuParam.m_CharaDetailCharaAddPow  = 0;
                MainMenuParam.m_CharaDetailCharaAddHP   = 0;
                MainMenuParam.m_CharaDetailCharaLBSkillLV = 0;

                // Makes the detail page return here. PageSwitchSetting then runs again and calls
                // SetupParty with the kept index, so the same party is shown.
                MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_FIRSTTIME_SELECT_PARTY_OLD;

                Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
                SoundUtil.PlaySE( SEID.SE_MENU_OK );
                return;
            }
        }

        if(Input2DManager.Instance.m_TouchObjectRelease != null){
           // A release counts as a tap only when it lands on the same object that was touched.
           if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true){
               if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_OK]){
                   // An index of -1 sends nothing and leaves m_PacketUniqueID at 0, although the
                   // OK sound still plays.
                   if(m_AccessPartyNum != -1){
                       m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_SelectDefParty(
                                                            Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[m_AccessPartyNum].fix_id);
                        
                   }else{
                       UnityEngine.Debug.LogError("DefaultParty Setup Error!");
                   }
                   SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
               }else if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NEXT]){
                   // SetupParty wraps the index. With three parties, Next from 2 gives 3, which
                   // becomes 0, and Prev from 0 gives -1, which becomes 2.
                   m_AccessPartyNum = SetupParty(m_AccessPartyNum + 1);
               }else if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PREV]){
                   m_AccessPartyNum = SetupParty(m_AccessPartyNum - 1);
               }
           }
        }
    }
    protected override void PageSwitchSetting(bool bActive,bool bBack)
    {
        base.PageSwitchSetting(bActive,bBack);
        if(bActive == false){
            return;
        }
        // Dropping the id on activation stops a request from an earlier visit from being polled.
        m_PacketUniqueID = 0;
        m_LinkerObject[LINKER_OK] = UnityUtil.GetChildNode(gameObject,"ButtonOK");
        m_LinkerObject[LINKER_NEXT] = UnityUtil.GetChildNode(gameObject,"ButtonNext");
        m_LinkerObject[LINKER_PREV] = UnityUtil.GetChildNode(gameObject,"ButtonPrev");
        m_LinkerObject[LINKER_UNIT_0] = UnityUtil.GetChildNode(gameObject,"Chara0");
        m_LinkerObject[LINKER_UNIT_1] = UnityUtil.GetChildNode(gameObject,"Chara1");
        m_LinkerObject[LINKER_UNIT_2] = UnityUtil.GetChildNode(gameObject,"Chara2");
        m_LinkerObject[LINKER_UNIT_3] = UnityUtil.GetChildNode(gameObject,"Chara3");
        // Reuses the previous index, so a return from the detail page keeps the selection. The
        // field starts at 0 on the first visit.
        m_AccessPartyNum = SetupParty(m_AccessPartyNum);
    }
    private int SetupParty(int nAccess)
    {
        // Missing or empty master data returns -1 without touching any label or icon.
        if( Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty == null ||
            Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty.Length <= 0 )
        {
            UnityEngine.Debug.LogError("DefaultPartyData None!!");
            return -1;
        }
        if(nAccess >= Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty.Length){
            nAccess = 0;
        }
        if(nAccess < 0){
            nAccess = Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty.Length-1;
        }
        MasterDataDefaultParty dfp = Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty[nAccess];
        if( dfp == null )
        {
            UnityEngine.Debug.LogError("DefaultPartyData None!! - " +  nAccess);
            return -1;
        }

        UnityEngine.GameObject PartyName = UnityUtil.GetChildNode(gameObject,"PartyName");
        UnityUtil.SetUILabelValue(PartyName, dfp.party_name);

        // All five Chara nodes are redrawn, including Chara4, which has no linker for long press.
        UnityEngine.GameObject[] chara = new UnityEngine.GameObject[5];
        chara[0] = UnityUtil.GetChildNode(gameObject,"Chara0");
        chara[1] = UnityUtil.GetChildNode(gameObject,"Chara1");
        chara[2] = UnityUtil.GetChildNode(gameObject,"Chara2");
        chara[3] = UnityUtil.GetChildNode(gameObject,"Chara3");
        chara[4] = UnityUtil.GetChildNode(gameObject,"Chara4");
        m_PartyCharaID[0] = dfp.party_chara0_id;
        m_PartyCharaID[1] = dfp.party_chara1_id;
        m_PartyCharaID[2] = dfp.party_chara2_id;
        m_PartyCharaID[3] = dfp.party_chara3_id;
        m_PartyCharaID[4] = dfp.party_chara4_id;
        m_PartyCharaLevel[0] = dfp.party_chara0_level;
        m_PartyCharaLevel[1] = dfp.party_chara1_level;
        m_PartyCharaLevel[2] = dfp.party_chara2_level;
        m_PartyCharaLevel[3] = dfp.party_chara3_level;
        m_PartyCharaLevel[4] = dfp.party_chara4_level;
        for(int cc=0;cc<chara.Length;cc++){
            UnityEngine.GameObject CharaIcon = UnityUtil.GetChildNode(chara[cc],"CharaIcon");
            UnityEngine.GameObject CharaLevel = UnityUtil.GetChildNode(chara[cc],"CharaLevel");
            // A slot without a CharaIcon node is skipped, so its id and level stay stored but are
            // not shown.
            if( CharaIcon == null )
            {
                continue;
            }
            MasterDataParamChara param = MasterDataUtil.GetCharaParamFromID(m_PartyCharaID[cc]);
            // An id with no master entry shows the empty icon from the resident unit icon atlas
            // and a blank level label.
            if(param == null){
                UIAtlas icon_atlas = ResidentResourceManager.GetResourceAtlas( RESIDENT_RESOURCE.UNIT_ICON_0000_0199 );
                UnityUtil.SetUIAtlasSprite(CharaIcon, icon_atlas, "chara_icon_empty");
                UnityUtil.SetUILabelValue(CharaLevel, " ");
            }else{
                UIAtlas icon_atlas = ResidentResourceUtil.GetCharaIconAtlas( param.fix_id, false );
                string icon_sprite_name = ResidentResourceUtil.GetCharaIconSpriteName( param.fix_id );

                UnityUtil.SetUIAtlasSprite(CharaIcon, icon_atlas, icon_sprite_name);
                // A level of 15, for example, is shown as "LV:15".
                UnityUtil.SetUILabelValue(CharaLevel, "LV:"+m_PartyCharaLevel[cc]);
            }
        }
        return nAccess;
    }
}
