/*
 * Debug page that grants units to the player through a debug server request. On activation,
 * PageSwitchSetting builds a scrollable grid of icons once, one for each character master entry
 * with a non-zero fix_id. Each frame, Update first waits on any pending request. It then lets a
 * tap on a grid icon fill the first empty one of eleven selection slots, or a long press open the
 * character detail page. Finally it turns a press on either add button into one request entry per
 * selected unit, optionally followed by that unit's evolution parts, and a successful reply
 * replaces the cached player data and empties the slots.
 */
using System;

public class MainMenuSeqDebugUnitGet : MainMenuSeq
{
	/// <summary>
	/// Indexes into m_LinkerObject: the two button entries are compared against the released touch
	/// object, and the other three are labels read as numbers when a request is built.
	/// </summary>
	private const int LINKER_BUTTON_FIX = 0;
	private const int LINKER_BUTTON_FIX_EVOL = 1;
	private const int LINKER_SKILL = 2;
	private const int LINKER_LEVEL = 3;
	private const int LINKER_PLUS = 4;
	private const int LINKER_MAX = 5;
	/// <summary>
	/// Number of selection slots; Start expects child objects CharaParts00 through CharaParts10
	/// under AddUnitWindow.
	/// </summary>
	private const int UNIT_MAX = 11;

	/// <summary>
	/// Id of the request in flight; zero means none, and while it is non-zero Update does nothing
	/// but poll it.
	/// </summary>
	private uint m_PacketUniqueID;
	private UnityEngine.GameObject m_DraggablePanelObj;
	/// <summary>
	/// Added in Start to the draggable panel; grid taps and long presses are ignored while it
	/// reports that the panel has moved, so a scroll is not read as a selection.
	/// </summary>
	private DraggablePanelMoveCheck m_DraggablePanelChk;
	/// <summary>
	/// One entry per grid icon, filled by PageSwitchSetting on the first activation and reused on
	/// later ones.
	/// </summary>
	private TemplateList< DebugGetUnit > m_UnitList = new TemplateList< DebugGetUnit >();
	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[ LINKER_MAX ];
	private UnityEngine.GameObject[] m_SelectUnitIcon = new UnityEngine.GameObject[ UNIT_MAX ];
	private MainMenuPartsCharaIcon[] m_SelectUnitIconParts = new MainMenuPartsCharaIcon[ UNIT_MAX ];
	/// <summary>
	/// Character fix_id held by each selection slot, with zero marking an empty slot; the same id
	/// may fill several slots.
	/// </summary>
	private uint[] m_SelectUnitAssign = new uint[ UNIT_MAX ] ;

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		m_LinkerObject[LINKER_BUTTON_FIX] = UnityUtil.GetChildNode( gameObject , "ButtonAdd" );
		m_LinkerObject[LINKER_BUTTON_FIX_EVOL] = UnityUtil.GetChildNode( gameObject , "ButtonAddEvol" );
		m_LinkerObject[LINKER_SKILL] = UnityUtil.GetChildNode( gameObject , "Skill" );
		m_LinkerObject[LINKER_LEVEL] = UnityUtil.GetChildNode( gameObject , "Level" );
		m_LinkerObject[LINKER_PLUS] = UnityUtil.GetChildNode( gameObject , "Plus" );

		UnityEngine.GameObject windowObj = null;
		windowObj = UnityUtil.GetChildNode( gameObject , "AddUnitWindow" );
		if( windowObj == null ){
			UnityEngine.Debug.LogError( "Unit Window None!" );
		}
		for( int i = 0; i < UNIT_MAX; i++ )
		{
			string objName = "CharaParts";
			// Pads single-digit indexes to two digits: i = 3 gives CharaParts03, while i = 10
			// gives CharaParts10.
			if( i / 10 == 0 ){ objName += "0"; }
			objName += i;
			this.m_SelectUnitIcon[ i ] = UnityUtil.GetChildNode( windowObj , objName );
			if( m_SelectUnitIcon[ i ] == null ){
				UnityEngine.Debug.LogError( "Object None! - " + objName );
			}

			// Each slot gets its own 80-size icon component; these show the selected units and are
			// cleared after a successful request.
			this.m_SelectUnitIconParts[ i ] = this.m_SelectUnitIcon[ i ].AddComponent< MainMenuPartsCharaIcon >();
			this.m_SelectUnitIconParts[ i ].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		}

		// Without a UIDraggablePanel child, m_DraggablePanelChk stays null and Update skips all
		// grid taps and long presses.
		this.m_DraggablePanelObj = UnityUtil.GetChildNode( gameObject , "UIDraggablePanel" );
		if( this.m_DraggablePanelObj != null ){
			this.m_DraggablePanelChk = this.m_DraggablePanelObj.AddComponent< DraggablePanelMoveCheck >();
		}
	}

	// Update is called once per frame
	public void Update(){
		if( PageSwitchUpdate() == false ){ return; }

		if( m_PacketUniqueID != 0 )
		{
			// Keep waiting while the request is unfinished; no input is handled meanwhile.
			if( ServerDataUtilSend.CheckPacketFinish( m_PacketUniqueID ) == false ){ return; }

			PacketDataResult packetRslt = ServerDataUtilSend.GetPacketResult( m_PacketUniqueID );
			// On a missing or failed result, play the error sound and drop the request id, leaving
			// the selection intact so it can be sent again.
			if( packetRslt == null || packetRslt.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS ){
				SoundUtil.PlaySE( SEID.SE_MENU_NG );
				m_PacketUniqueID = 0;
				return;
			}
			// Adopt the returned player state and rebuild party data from it; the success sound
			// plays only when the reply carries a player.
			if( ServerDataParam.m_RecvPacketDebugUnitGet != null && ServerDataParam.m_RecvPacketDebugUnitGet.result != null && ServerDataParam.m_RecvPacketDebugUnitGet.result.player != null ){
				Singleton< UserDataAdmin >.Instance.m_StructPlayer = ServerDataParam.m_RecvPacketDebugUnitGet.result.player;
				Singleton< UserDataAdmin >.Instance.ConvertPartyAssing();

				SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
			}

			// Any successful reply empties all slots and their icons, even a reply without player
			// data.
			for( int i = 0; i < this.m_SelectUnitAssign.Length; i++ ){
				m_SelectUnitAssign[i] = 0;
				m_SelectUnitIconParts[i].SetObjectIcon( (MasterDataParamChara)null );
				m_SelectUnitIconParts[i].SetObjectID( 0 );
			}
			m_PacketUniqueID = 0;
			return;
		}

		if( this.m_DraggablePanelChk != null && this.m_DraggablePanelChk.m_DraggablePanelMoved == false )
		{
			// A long press on a grid icon opens the detail page for that character at level 1 with
			// no experience or added stats, and sets it to return to this page.
			if( Input2DManager.Instance.m_LongPressObject != null ){
				for( int i = 0; i < this.m_UnitList.m_BufferSize; i++ )
				{
					if( this.m_UnitList[ i ] == null || this.m_UnitList[i].m_UnitIcon == null || this.m_UnitList[i].m_UnitIcon != Input2DManager.Instance.m_LongPressObject ){ continue; }
					MainMenuParam.m_CharaDetailCharaLevel = 1;
					MainMenuParam.m_CharaDetailCharaID = this.m_UnitList[ i ].m_UnitMaster.fix_id;
					MainMenuParam.m_CharaDetailCharaExp = 0;
					MainMenuParam.m_CharaDetailCharaAddPow = 0;
					MainMenuParam.m_CharaDetailCharaAddHP = 0;
					MainMenuParam.m_CharaDetailCharaLBSkillLV = 0;
					MainMenuParam.m_CharaDetailBack = MAINMENU_SEQ.SEQ_DEBUG_UNIT_GET;
					Singleton< MainMenuManager >.Instance.AddSwitchRequest( MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false );
					SoundUtil.PlaySE( SEID.SE_MENU_OK );

					return;
				}
			}
			// A tap released on a grid icon writes its fix_id into the first empty slot; when all
			// eleven slots are full, the tap changes nothing.
			if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
			{
				for( int i = 0; i < this.m_UnitList.m_BufferSize; i++ )
				{
					if( this.m_UnitList[ i ] == null || this.m_UnitList[i].m_UnitIcon == null || this.m_UnitList[i].m_UnitIcon != Input2DManager.Instance.m_TouchObjectRelease ){ continue; }

					for( int u = 0 ; u < this.m_SelectUnitAssign.Length; u++ ){
						if( this.m_SelectUnitAssign[u] != 0 ){ continue; }

						this.m_SelectUnitAssign[u] = this.m_UnitList[i].m_UnitMaster.fix_id;

						this.m_SelectUnitIconParts[u].SetObjectIcon( this.m_UnitList[i].m_UnitMaster.fix_id );
						this.m_SelectUnitIconParts[u].SetObjectID( this.m_UnitList[i].m_UnitMaster.fix_id );
						break;
					}
				}
			}
		}

		// キャラクター取得ボタン
		if( Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[ LINKER_BUTTON_FIX ] &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
		{
			// Reads limit-break level, level and bonus from their labels, with defaults 0, 1 and
			// 0; the same bonus goes to both add_hp and add_pow.
			int lb = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_SKILL ] , 0  );
			int level = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_LEVEL ] , 1  );
			int plus = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_PLUS ] , 0  );

			// take over/複数対応
			TemplateList< ServerDataDefine.PacketStructUnitGetDebug > list = new TemplateList< ServerDataDefine.PacketStructUnitGetDebug >();
			// One entry per occupied slot, in slot order; empty slots are skipped.
			for( int i = 0; i < this.m_SelectUnitAssign.Length; i++ ){
				if( this.m_SelectUnitAssign[i] == 0 ){ continue; }
				ServerDataDefine.PacketStructUnitGetDebug param = new ServerDataDefine.PacketStructUnitGetDebug();
				param.id = this.m_SelectUnitAssign[i];
				param.limitbreak_lv = (uint)lb;
				param.level = (uint)level;
				param.add_hp = (uint)plus;
				param.add_pow = (uint)plus;
				list.Add( param );
			}

			// Nothing is sent when no slot is filled.
			if( list.m_BufferSize > 0 ){
				this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_DebugUnitGet( list.ToArray() );
			}
		}
		// 進化パーツ取得ボタン
		else if( Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[ LINKER_BUTTON_FIX_EVOL ] &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true )
		{
			// Same inputs as the plain add button.
			int lb = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_SKILL ] , 0  );
			int level = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_LEVEL ] , 1  );
			int plus = UnityUtil.GetUILabelValueInt(  m_LinkerObject[ LINKER_PLUS ] , 0  );

			// take over/複数対応
			TemplateList< ServerDataDefine.PacketStructUnitGetDebug > list = new TemplateList< ServerDataDefine.PacketStructUnitGetDebug >();
			for( int i = 0; i < this.m_SelectUnitAssign.Length; i++ ){
				if( this.m_SelectUnitAssign[i] == 0 ){ continue; }
				ServerDataDefine.PacketStructUnitGetDebug param = new ServerDataDefine.PacketStructUnitGetDebug();
				param.id = this.m_SelectUnitAssign[i];
				param.limitbreak_lv = (uint)lb;
				param.level = (uint)level;
				param.add_hp = (uint)plus;
				param.add_pow = (uint)plus;
				list.Add( param );


				// After each selected unit, append each non-zero evolution part id from its
				// evolution data with the same limit-break, level and bonus; for example, two
				// selected units that each list three parts produce eight entries.
				MasterDataParamCharaEvol evolData = MasterDataUtil.GetCharaEvolParamFromCharaID( m_SelectUnitAssign[i] );
				if( evolData != null ){
					if( evolData.unit_id_parts1 != 0 ){
						ServerDataDefine.PacketStructUnitGetDebug param1 = new ServerDataDefine.PacketStructUnitGetDebug();
						param1.id = evolData.unit_id_parts1;
						param1.limitbreak_lv = (uint)lb;
						param1.level = (uint)level;
						param1.add_hp = (uint)plus;
						param1.add_pow = (uint)plus;
						list.Add( param1 );
					}

					if( evolData.unit_id_parts2 != 0 ){
						ServerDataDefine.PacketStructUnitGetDebug param2 = new ServerDataDefine.PacketStructUnitGetDebug();
						param2.id = evolData.unit_id_parts2;
						param2.limitbreak_lv = (uint)lb;
						param2.level = (uint)level;
						param2.add_hp = (uint)plus;
						param2.add_pow = (uint)plus;
						list.Add( param2 );
					}

					if( evolData.unit_id_parts3 != 0 ){
						ServerDataDefine.PacketStructUnitGetDebug param3 = new ServerDataDefine.PacketStructUnitGetDebug();
						param3.id = evolData.unit_id_parts3;
						param3.limitbreak_lv = (uint)lb;
						param3.level = (uint)level;
						param3.add_hp = (uint)plus;
						param3.add_pow = (uint)plus;
						list.Add( param3 );
					}
				}
			}

			if( list.m_BufferSize > 0 ){
				// The returned id makes later frames poll this request before handling any other
				// input.
				this.m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_DebugUnitGet( list.ToArray() );
			}
		}
		return;
	}
	protected override void PageSwitchSetting( bool bActive , bool bBack ){
		base.PageSwitchSetting( bActive , bBack );

		if( bActive == false ){ return; }
		// Forget any request from a previous visit so Update does not poll a stale id.
		this.m_PacketUniqueID = 0;

		// ユニット一覧作成
		if( this.m_UnitList.m_BufferSize == 0 )
		{
			// Builds the grid only while it is empty; later activations reuse the existing icons.
			UnityEngine.GameObject uiGrid = UnityUtil.GetChildNode( gameObject , "UIGrid" );
			UnityEngine.GameObject uiDpanel = UnityUtil.GetChildNode( gameObject , "UIDraggablePanel" );
			this.m_UnitList.Release();
			// Reserves room for every master entry, even though entries with fix_id zero are
			// skipped.
			this.m_UnitList.Alloc( Singleton< MasterDataManager >.Instance.m_MasterDataParamChara.Length );
			for( int i = 0; i < Singleton< MasterDataManager >.Instance.m_MasterDataParamChara.Length; i++ )
			{
				if( Singleton< MasterDataManager >.Instance.m_MasterDataParamChara[i].fix_id == 0 ){ continue; }

				DebugGetUnit debugUnitData = new DebugGetUnit();
				debugUnitData.m_UnitMaster = Singleton< MasterDataManager >.Instance.m_MasterDataParamChara[i];
				// Each icon is a copy of the shared 90-size character icon prefab, placed under
				// UIGrid at unit scale and named from res_chara_id_str.
				debugUnitData.m_UnitIcon = UnityEngine.GameObject.Instantiate( Singleton< SceneObjReferMainMenu >.Instance.m_CharaIcon090 ) as UnityEngine.GameObject;
				debugUnitData.m_UnitIcon.name = "CharaUnit_" + debugUnitData.m_UnitMaster.res_chara_id_str;
				debugUnitData.m_UnitIcon.transform.parent = uiGrid.transform;
				debugUnitData.m_UnitIcon.transform.localScale = new UnityEngine.Vector3( 1.0f , 1.0f , 1.0f );
				debugUnitData.m_UnitIcon.transform.localPosition = new UnityEngine.Vector3( 0,0,0 );
				debugUnitData.m_UnitIconParts = debugUnitData.m_UnitIcon.AddComponent< MainMenuPartsCharaIcon >();
				debugUnitData.m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_090;
				debugUnitData.m_UnitIconParts.SetObjectIcon( debugUnitData.m_UnitMaster );
				debugUnitData.m_UnitIconParts.SetDraggablePanel();
				debugUnitData.m_UnitIconParts.SetObjectID( debugUnitData.m_UnitMaster.fix_id );
				UnityUtil.SetObjectEnabled( debugUnitData.m_UnitIcon, true );

				this.m_UnitList.Add( debugUnitData );
			}

			// Ask UIGrid to lay out the new children, then reset the scroll panel to its starting
			// position.
			UIGrid uiGridCmp = uiGrid.GetComponent< UIGrid >();
			if( uiGridCmp ){ uiGridCmp.repositionNow = true; }

			UnityUtil.SetDraggablePanelReset( uiDpanel );
		}
	}
}
