/*
 * Prepares the unit build-up screen each time its page becomes active. PageSwitchSetting either
 * restores the view when returning from a sub-page, or rebuilds everything: it clears the
 * selection, picks a friend-point event id, rebuilds m_SortListUnit and m_SortListFriend from
 * player data, and restores saved sort and filter settings. It then calls SetupFriendListRemake,
 * which creates an icon for each friend entry and reads the event id and the list filled just
 * before it. SetupBlendUnitSelectArea highlights the slot group being edited, chosen by
 * m_EvolWorkAccessParts. The GlidRefresh methods re-lay out the unit and friend grids.
 */
using System;
using UnityEngine;

public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq
{
		/// <summary>
		/// Maps m_EvolWorkAccessParts to one of three modes: 0 selects base, 1 to 6 select
		/// material, and 7 selects friend. The eight m_BlendUnitIconParts entries follow the same
		/// split. Any other value leaves all three flags false, so no branch runs and the labels
		/// and icons keep their previous state.
		/// </summary>
		private void SetupBlendUnitSelectArea() 
		{
			bool bBase = false;
			bool bMate = false;
			bool bFriend = false;
			switch (m_EvolWorkAccessParts)
			{
			case 0:
				bBase = true;
				break;
			case 1:
				bMate = true;
				break;
			case 2:
				bMate = true;
				break;
			case 3:
				bMate = true;
				break;
			case 4:
				bMate = true;
				break;
			case 5:
				bMate = true;
				break;
			case 6:
				bMate = true;
				break;
			case 7:
				bFriend = true;
				break;
			}

			// In each mode, the active group's mark label and icons turn purple and lose the
			// select area. Every other slot gets the select area and loses the purple mark. For
			// example, m_EvolWorkAccessParts = 3 takes the material branch: slots 1 to 6 go
			// purple, and slots 0 and 7 show the select area.
			if (bBase == true)
			{
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkBase"), ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE) );
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkMaterial"), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkFriend"), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
				m_BlendUnitIconParts[0].DelObjectSelectArea();
				m_BlendUnitIconParts[1].SetObjectSelectArea();
				m_BlendUnitIconParts[2].SetObjectSelectArea();
				m_BlendUnitIconParts[3].SetObjectSelectArea();
				m_BlendUnitIconParts[4].SetObjectSelectArea();
				m_BlendUnitIconParts[5].SetObjectSelectArea();
				m_BlendUnitIconParts[6].SetObjectSelectArea();
				m_BlendUnitIconParts[7].SetObjectSelectArea();
				m_BlendUnitIconParts[0].SetObjectSelectAreaPurple();
				m_BlendUnitIconParts[1].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[2].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[3].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[4].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[5].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[6].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[7].DelObjectSelectAreaPurple();
			}
			else if (bMate == true)
			{
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkBase"), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkMaterial"), ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE) );
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkFriend"), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
				m_BlendUnitIconParts[0].SetObjectSelectArea();
				m_BlendUnitIconParts[1].DelObjectSelectArea();
				m_BlendUnitIconParts[2].DelObjectSelectArea();
				m_BlendUnitIconParts[3].DelObjectSelectArea();
				m_BlendUnitIconParts[4].DelObjectSelectArea();
				m_BlendUnitIconParts[5].DelObjectSelectArea();
				m_BlendUnitIconParts[6].DelObjectSelectArea();
				m_BlendUnitIconParts[7].SetObjectSelectArea();
				m_BlendUnitIconParts[0].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[1].SetObjectSelectAreaPurple();
				m_BlendUnitIconParts[2].SetObjectSelectAreaPurple();
				m_BlendUnitIconParts[3].SetObjectSelectAreaPurple();
				m_BlendUnitIconParts[4].SetObjectSelectAreaPurple();
				m_BlendUnitIconParts[5].SetObjectSelectAreaPurple();
				m_BlendUnitIconParts[6].SetObjectSelectAreaPurple();
				m_BlendUnitIconParts[7].DelObjectSelectAreaPurple();
			}
			else if (bFriend == true)
			{
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkBase"), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkMaterial"), ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW) );
				UnityUtil.SetUILabelColor( UnityUtil.GetChildNode(this.gameObject, "MarkFriend"), ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE) );
				m_BlendUnitIconParts[0].SetObjectSelectArea();
				m_BlendUnitIconParts[1].SetObjectSelectArea();
				m_BlendUnitIconParts[2].SetObjectSelectArea();
				m_BlendUnitIconParts[3].SetObjectSelectArea();
				m_BlendUnitIconParts[4].SetObjectSelectArea();
				m_BlendUnitIconParts[5].SetObjectSelectArea();
				m_BlendUnitIconParts[6].SetObjectSelectArea();
				m_BlendUnitIconParts[7].DelObjectSelectArea();
				m_BlendUnitIconParts[0].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[1].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[2].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[3].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[4].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[5].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[6].DelObjectSelectAreaPurple();
				m_BlendUnitIconParts[7].SetObjectSelectAreaPurple();
			}
		}
	
		private void SetupFriendPointRate()
		{
		}

		// ページ切り替わり時の引数用意
		protected override void PageSwitchSetting( bool bActive, bool bBack )
		{
			// The base call always runs first. Everything after the early return runs only when
			// the page is being activated.
			base.PageSwitchSetting( bActive, bBack );
			if( bActive == false ) return;

			// Per-visit execution flags are cleared on every activation, both for a return and for
			// a fresh entry.
			m_PacketUniqueID = 0;
			m_BlendExec = false;
			m_PremiumExec = false;

            MainMenuFixPlayerParam.CaptionRequest(
				MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_UNITS,
				GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_LEVELUP")
			);

			// Returning from a sub-page keeps the lists and the current selection. It only
			// restores the window, icon visibility, the empty-list marker, the filter icons and
			// the drag panels, then returns before the full rebuild below.
			if (bBack)
			{
				WindowSwitch(m_WindowNow);

				// The icon is hidden and then re-enabled only if its local position is exactly
				// zero. The fresh setup parks these objects at (1000,0,0), so a parked icon stays
				// hidden.
				if (m_IconPartsObjBaseUnit != null)
				{
					UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, false);
					if (m_IconPartsObjBaseUnit.transform.localPosition == Vector3.zero)
						UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, true);
				}
				
				if (m_IconPartsObjPartsUnit != null)
				{
					// All part icons are disabled in one pass. A second pass re-enables only those
					// sitting at the zero position.
					for(int i=0;i<m_IconPartsObjPartsUnit.Length;i++)
						UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], false);
					for(int i=0;i<m_IconPartsObjPartsUnit.Length;i++)
					{
						if (m_IconPartsObjPartsUnit[i].transform.localPosition == Vector3.zero)
							UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], true);
					}
				}

				int cntFriend = 0;
				// A value of -1 means no friend filter, so the full sorted list is counted;
				// otherwise the filtered list is counted. A count of 0 shows the empty-list
				// object.
				if (MainMenuParam.m_FilterSelectElementFriend == -1)
					cntFriend = GetFriendListStateCnt(m_SortListFriend);
				else
					cntFriend = GetFriendListStateCnt(m_FriendFilterList);
	
				if (cntFriend > 0)
					UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_LIST_EMPTY], false);
				else
					UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_LIST_EMPTY], true);

				// The friend window's filter icons use the friend filter state;
				// other windows use the unit filter.
				if (m_WindowNow == WINDOW_FRIEND)
				{
					MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElementFriend, ref m_FilterInfoListFriend, true);
				}
				else
				{
					MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false);
				}
				
				// Both drag panels get their auto-lock height recomputed with the same 220 value
				// that GlidRefresh and GlidRefreshFriend use.
				UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObjUnit,m_DragNGUIGlidObjUnit,220.0f);
				UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObjFriend,m_DragNGUIGlidObjFriend,220.0f);
				return;
		    }
			
			// On a fresh entry, the unit filter icons are initialised with false and the friend
			// filter icons with true.
			MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);
			MainMenuUtil.InitFilterIcon(ref m_FilterInfoListFriend, true);

			// The bonus label is filled only when a beginner boost exists and its
			// boost_build_money differs from 100. In every other case the label text is cleared.
			if (MainMenuParam.m_BeginnerBoost != null
			&&  MainMenuParam.m_BeginnerBoost.boost_build_money != 100 )
			{
				if (m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] != null)
				{
					m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].ClrText();
					m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].AddText(
						string.Format(GameTextUtil.GetText("BEGINNER_BOOST_USE_COIN_LABEL"),
						MasterDataUtil.GetBeginnerBoostDrawBuildMoney(ref MainMenuParam.m_BeginnerBoost))
					);
					m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].MessageFixUpdate();
				}
			}
			else
			{
				if (m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL] != null)
					m_BeginnerLabelSwitch[OBJECT_BONUS_LABEL].ClrText();
			}

			// The ids are tried from 110700 down to 110100, and the first event found wins. If
			// none exists, m_BlendBuildEventFP stays 0. SetupFriendListRemake later passes this
			// value to every friend icon's point display.
			MainMenuParam.m_BlendBuildEventFP = 0;
			MasterDataEvent masterDataEventFP = null;
			if (masterDataEventFP == null)
				masterDataEventFP = MasterDataUtil.GetMasterDataEventFromID(110700);
			if (masterDataEventFP == null)
				masterDataEventFP = MasterDataUtil.GetMasterDataEventFromID(110600);
			if (masterDataEventFP == null)
				masterDataEventFP = MasterDataUtil.GetMasterDataEventFromID(110500);
			if (masterDataEventFP == null)
				masterDataEventFP = MasterDataUtil.GetMasterDataEventFromID(110400);
			if (masterDataEventFP == null)
				masterDataEventFP = MasterDataUtil.GetMasterDataEventFromID(110300);
			if (masterDataEventFP == null)
				masterDataEventFP = MasterDataUtil.GetMasterDataEventFromID(110200);
			if (masterDataEventFP == null)
				masterDataEventFP = MasterDataUtil.GetMasterDataEventFromID(110100);
			if (masterDataEventFP != null)
			    MainMenuParam.m_BlendBuildEventFP = masterDataEventFP.event_id;

			// While any tutorial is still unfinished, the event id is forced back to 0, whatever
			// the lookup above found.
			if( Singleton<TutorialManager>.Instance != null
				&& Singleton<TutorialManager>.Instance.TutorialChkAllFinish() == false
			){
				MainMenuParam.m_BlendBuildEventFP = 0;
			}

			m_PremiumExecFinish = false;
			m_PremiumListActive = false;
			bool sortButtonReset = true;
			if (sortButtonReset == true)
			{
				// Switching to WINDOW_NONE first makes sure WINDOW_UNIT_BASE applies even if it
				// was already current.
				WindowSwitch(WINDOW_NONE);
				// The order matters: WINDOW_NONE must come before WINDOW_UNIT_BASE.
				WindowSwitch(WINDOW_UNIT_BASE);
			}

			// The base icon and the part icons are re-parented to this page and parked at
			// (1000,0,0). The return path relies on this position to keep unassigned icons hidden.
			m_IconPartsObjBaseUnit.transform.parent = this.gameObject.transform;
			m_IconPartsObjBaseUnit.transform.localPosition = new Vector3(1000,0,0);
			for(int i=0;i<m_IconPartsObjPartsUnit.Length;i++)
			{
				m_IconPartsObjPartsUnit[i].transform.parent = this.gameObject.transform;
				m_IconPartsObjPartsUnit[i].transform.localPosition = new Vector3(1000,0,0);
			}

			// Clears the selection. The parts array is recreated with UNIT_PARTS_MAX null entries,
			// and access part 0 puts SetupBlendUnitSelectArea into base mode.
			m_EvolWorkUnitBase = null;
			m_EvolWorkUnitParts = new SortParamUnit[UNIT_PARTS_MAX];
			m_EvolWorkFriend = null;
			m_EvolWorkAccessParts = 0;

			// Each old icon object is detached from its parent and destroyed, and its reference is
			// cleared. The list is then emptied so the rebuild below starts from nothing.
			if( m_SortListUnit != null )
			{
				for( int i = 0; i < m_SortListUnit.m_BufferSize; i++ )
				{
					if( m_SortListUnit[i].m_UnitObject != null )
					{
						m_SortListUnit[i].m_UnitObject.transform.parent = null;
					}
					GameObject.DestroyObject(m_SortListUnit[i].m_UnitObject);
					m_SortListUnit[i].m_UnitObject=null;
				}
				m_SortListUnit.Clear();
			}

			if( m_SortListFriend != null )
			{
				for( int i = 0; i < m_SortListFriend.m_BufferSize; i++ )
				{
					if( m_SortListFriend[i].m_UnitObject != null )
					{
						m_SortListFriend[i].m_UnitObject.transform.parent = null;
					}
					GameObject.DestroyObject(m_SortListFriend[i].m_UnitObject);
					m_SortListFriend[i].m_UnitObject=null;
				}
				m_SortListFriend.Clear();
			}

			// Favourite units are loaded once. Each unit's favourite flag is set by checking its
			// unique_id against this list.
			TemplateList<long> favList = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteUnit();
			m_SortListUnit.Clear();
			m_SortListUnit.Alloc( (int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length );
			// Null slots in unit_list are skipped. While the blend tutorial group is active, one
			// unit id is also left out. That id comes from first_select_num: 1 gives 43, 2 gives
			// 45, 3 gives 47, and any other value keeps the default of 43.
			for( int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length; i++ )
			{
				if( Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[i] == null)
					continue;
				if ( (Singleton<TutorialManager>.Instance != null)
					&& (Singleton<TutorialManager>.Instance.TutorialChkGroupActive( TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND ) == true)
				)
				{
					uint checkId = 43;
                    switch ((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
					{
					case 1:
						checkId = 43;
						break;
					case 2:
						checkId = 45;
						break;
					case 3:
						checkId = 47;
						break;
					}
	                if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[i].id
	                == checkId)
					{
						continue;
					}
				}

				SortParamUnit addSort = new SortParamUnit();
				addSort.m_UnitStruct		= Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list[i];
				addSort.m_UnitObject		= null;
				addSort.m_UnitIconParts 	= null;
				addSort.m_CharaPartyAssign	= false;
				addSort.m_CharaLevelMax		= false;
				if (favList != null)
					addSort.m_CharaFavorite = favList.ChkInside(TemplateListSort.ChkInsideLong, addSort.m_UnitStruct.unique_id);
				else
					addSort.m_CharaFavorite = false;
				m_SortListUnit.Add(addSort);
			}
			// Every entry starts with no icon object, not assigned and not at max level. The list
			// is then ordered with SortUnitFromID.
			m_SortListUnit.Sort(SortUnitFromID);

			// While the blend tutorial is active and not finished, the friend list gets a single
			// dummy entry built from the default party picked by first_select_num. It uses
			// party_chara4_id and party_chara4_level. No real friends or helpers are added, and if
			// no party param is found the list stays empty.
			if ( (Singleton<TutorialManager>.Instance != null)
	            && (Singleton<TutorialManager>.Instance.TutorialChkGroupFinish( TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND ) == false)
	            && (Singleton<TutorialManager>.Instance.TutorialChkGroupActive( TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND ) == true)
			){
				MasterDataDefaultParty param = MasterDataUtil.GetPartyParamFromID((uint)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
				if (param != null)
				{
					SortParamFriend youngerClone = new SortParamFriend();
					youngerClone.m_FriendStruct = MainMenuUtil.CreateDummyFriend(param.party_chara4_id, param.party_chara4_level, "Acquire");
					youngerClone.m_UnitObject = null;
		            youngerClone.m_UnitIconParts = null;
					youngerClone.m_UnitMasterData = null;
					youngerClone.m_CharaLevelMax = false;
					youngerClone.m_CharaPremium = false;
					youngerClone.m_Favorite = false;
					m_SortListFriend.Add(youngerClone);
				}
			}
			else
			{
				// Outside the tutorial, the list is allocated for helpers plus friends combined.
				// Friends are added before helpers and null entries are skipped. Each entry's
				// favourite flag is set by checking its user_id against the saved friend
				// favourites.
				TemplateList<uint> favList2 = Singleton<LocalSaveManager>.Instance.LoadFuncAddFavoriteFriend();
				int	countLength = 0;
		        if (Singleton<UserDataAdmin>.Instance.m_StructHelperList != null)
					countLength += Singleton<UserDataAdmin>.Instance.m_StructHelperList.Length;
		        if (Singleton<UserDataAdmin>.Instance.m_StructFriendList != null)
					countLength += Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length;

				m_SortListFriend.Clear();
				m_SortListFriend.Alloc(countLength);

		        if (Singleton<UserDataAdmin>.Instance.m_StructFriendList != null)
				{
					for( int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; i++)
					{
                        if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] == null)
							continue;
						SortParamFriend addSort = new SortParamFriend();
						addSort.m_FriendStruct		= Singleton<UserDataAdmin>.Instance.m_StructFriendList[i];
						addSort.m_UnitObject		= null;
						addSort.m_UnitIconParts 	= null;
						addSort.m_UnitMasterData	= null;
						addSort.m_CharaLevelMax		= false;
						addSort.m_CharaPremium		= false;
						if (favList2 != null)
							addSort.m_Favorite = favList2.ChkInside(TemplateListSort.ChkInsideUint, addSort.m_FriendStruct.user_id);
						else
							addSort.m_Favorite = false;
						m_SortListFriend.Add(addSort);
					}
				}
				if (Singleton<UserDataAdmin>.Instance.m_StructHelperList != null)
				{
					for( int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructHelperList.Length; i++)
					{
                        if (Singleton<UserDataAdmin>.Instance.m_StructHelperList[i] == null)
							continue;
						SortParamFriend addSort = new SortParamFriend();
						addSort.m_FriendStruct		= Singleton<UserDataAdmin>.Instance.m_StructHelperList[i];
						addSort.m_UnitObject		= null;
						addSort.m_UnitIconParts		= null;
						addSort.m_UnitMasterData	= null;
						addSort.m_CharaLevelMax		= false;
						addSort.m_CharaPremium		= false;
						if (favList2 != null)
							addSort.m_Favorite = favList2.ChkInside(TemplateListSort.ChkInsideUint, addSort.m_FriendStruct.user_id);
						else
							addSort.m_Favorite = false;
						m_SortListFriend.Add(addSort);
					}
				}

				// FriendListThinning returns a list that replaces m_SortListFriend. That list is
				// then ordered with SortFriendFromUnitID.
				m_SortListFriend = FriendListThinning(m_SortListFriend);
				m_SortListFriend.Sort(SortFriendFromUnitID);
			}

		    // Character master data is looked up for each unit. A missing entry is logged, and its
		    // m_UnitMasterData is left null.
		    for( int i = 0; i < m_SortListUnit.m_BufferSize; i++ )
			{
                if( m_SortListUnit[i] == null || m_SortListUnit[i].m_UnitStruct == null )
                    continue;
				m_SortListUnit[i].m_UnitMasterData = MasterDataUtil.GetCharaParamFromID(m_SortListUnit[i].m_UnitStruct.id);;
				if( m_SortListUnit[i].m_UnitMasterData == null )
				{
					Debug.LogError("MasterData None! - " + m_SortListUnit[i].m_UnitStruct.id);
					continue;
				}
			}

			// The saved friend filter is copied into the shared dialog filter fields before
			// SetupFriendListRemake runs. In the non-tutorial path below, the unit filter later
			// overwrites the same fields.
			m_SortListFriendSortType = Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildFriend();

			LocalSaveFilter saveFilterFriend = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeBuildFriend();
			if (saveFilterFriend != null)
			{
				MainMenuParam.m_DialogFilterSelectElement = saveFilterFriend.m_FilterElements;
				MainMenuParam.m_DialogFilterSelectKind = saveFilterFriend.m_FilterKinds;
				MainMenuParam.m_DialogFilterSelectKindSub = saveFilterFriend.m_FilterKindsSub;
				MainMenuParam.m_DialogFilterSelectPriority = saveFilterFriend.m_FilterPriority;
			}

			// Passing false builds the normal, non-premium friend list.
			SetupFriendListRemake(false);

			SetupHaveUnitParam();
    	    // The page count is computed from the raw unit_list length with an argument of 100.
    	    // That length still includes null slots and any unit skipped during the tutorial.
    	    m_ListUnitNum = MainMenuUtil.GetListPageMaxNo((int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_list.Length, 100,
					ref m_UnitObjPrev, ref m_UnitObjNext);

			SelectAssignArea(0);

			// During the blend tutorial, the sort type is fixed through SortTypeChange(5) and no
			// saved unit filter is loaded. Otherwise the saved unit filter and saved sort type are
			// applied. Because the unit filter is loaded last, its values are the ones left in
			// MainMenuParam.
			bool bTutolOni = true;
			if ( (Singleton<TutorialManager>.Instance != null)
				&& (Singleton<TutorialManager>.Instance.TutorialChkGroupActive( TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND ) == true)
	            && (Singleton<TutorialManager>.Instance.TutorialChkGroupFinish( TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND ) == false)
			){
				m_SortListUnitSortType = SortTypeChange(5);
				bTutolOni = false;
			}
			if (bTutolOni == true)
			{
				LocalSaveFilter saveFilterUnit = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeBuildUnit();
				if (saveFilterUnit != null)
				{
					MainMenuParam.m_DialogFilterSelectElement = saveFilterUnit.m_FilterElements;
					MainMenuParam.m_DialogFilterSelectKind = saveFilterUnit.m_FilterKinds;
					MainMenuParam.m_DialogFilterSelectKindSub = saveFilterUnit.m_FilterKindsSub;
					MainMenuParam.m_DialogFilterSelectPriority = saveFilterUnit.m_FilterPriority;
				}
				m_SortListUnitSortType = SortTypeChange(Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildUnit());
			}

			// The label shows the listed unit count against total_unit. When the count exceeds the
			// total, it is wrapped in NGUI colour tags. For example, 105 against 100 renders the
			// 105 in red.
			uint bufferTotal = (uint)m_SortListUnit.m_BufferSize;
			m_UnitTotal = bufferTotal;
			uint maxTotal = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
			if (bufferTotal <= maxTotal)
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), 
					string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), bufferTotal, maxTotal));
			else
				UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(this.gameObject, "NumMsg"), 
					string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), 
					("[ff0000]" + bufferTotal + "[-]"), maxTotal));

			// A base unit id carried in MainMenuParam is preselected by matching unique_id, and
			// then SelectAssignAreaNext advances the selection. The id is reset to 0 so the
			// preselection happens only once. If no unit matches, m_EvolWorkUnitBase stays null,
			// but the advance still runs.
			if (MainMenuParam.m_BlendBuildUpBaseUnitId > 0)
			{
				for(int index=0;index<m_SortListUnit.m_BufferSize;index++)
				{
					if (m_SortListUnit[index].m_UnitStruct.unique_id == MainMenuParam.m_BlendBuildUpBaseUnitId)
					{
						m_EvolWorkUnitBase = m_SortListUnit[index];
						break;
					}
				}
				SelectAssignAreaNext();
				MainMenuParam.m_BlendBuildUpBaseUnitId = 0;
			}

			// All selection icon objects end the fresh setup hidden.
			UnityUtil.SetObjectEnabledOnce(m_IconPartsObjBaseUnit, false);
			for(int i=0;i<m_IconPartsObjPartsUnit.Length;i++)
				UnityUtil.SetObjectEnabledOnce(m_IconPartsObjPartsUnit[i], false);
		}

		/// <summary>
		/// Rebuilds the friend list display. bPremium chooses which of the two premium buttons is
		/// shown and controls how the sort type is converted at the end.
		/// </summary>
		public void SetupFriendListRemake(bool bPremium)
		{
			m_PremiumListActive = bPremium;

			if (m_PremiumListActive)
			{
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM], false);
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF], true);
			}
			else
			{
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM], true);
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF], false);
				if (m_PremiumBtnLabelSwitch != null)
					m_PremiumBtnLabelSwitch.MessageFixUpdate();
			}

		    // Entries with no friend struct, or with no character master data, get no icon. Master
		    // data, the icon object and the MainMenuPartsCharaIcon component are each created only
		    // when missing. Repeated calls therefore reuse existing objects instead of adding
		    // duplicates.
		    for( int i = 0; i < m_SortListFriend.m_BufferSize; i++ )
			{
				if(  m_SortListFriend[i].m_FriendStruct == null )
					continue;
				if(  m_SortListFriend[i].m_UnitMasterData == null )
					m_SortListFriend[i].m_UnitMasterData = MasterDataUtil.GetCharaParamFromID(m_SortListFriend[i].m_FriendStruct.unit.id);
				if(  m_SortListFriend[i].m_UnitMasterData == null )
				{
					Debug.LogError("MasterData None! - " + m_SortListFriend[i].m_FriendStruct.unit.id);
					continue;
				}
				if( m_SortListFriend[i].m_UnitObject == null )
				{
					m_SortListFriend[i].m_UnitObject
						= GameObject.Instantiate( Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084 ) as GameObject;
		            m_SortListFriend[i].m_UnitObject.transform.localScale = new Vector3(1f, 1f, 1f);
					m_SortListFriend[i].m_UnitObject.transform.localPosition = new Vector3(0,0,0);
				}
				if( m_SortListFriend[i].m_UnitIconParts == null )
				{
					m_SortListFriend[i].m_UnitIconParts = m_SortListFriend[i].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
				}
				// 表示設定
				m_SortListFriend[i].m_UnitIconParts.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_084;
				m_SortListFriend[i].m_UnitIconParts.SetDraggablePanel();
				m_SortListFriend[i].m_UnitIconParts.SetObjectIconAlpha(m_SortListFriend[i].m_UnitMasterData);
				m_SortListFriend[i].m_UnitIconParts.SetObjectUserName(m_SortListFriend[i].m_FriendStruct.user_name, 5);
				// The link display is set only when link_info is non-zero; otherwise it is
				// removed.
				if (m_SortListFriend[i].m_FriendStruct.unit.link_info != 0)
					m_SortListFriend[i].m_UnitIconParts.SetObjectLink(m_SortListFriend[i].m_FriendStruct.unit, m_SortListFriend[i].m_FriendStruct.unit_link);
				else
					m_SortListFriend[i].m_UnitIconParts.DelObjectLink();

				// フレンドポイント

                MainMenuPartsCharaIcon unitIconParts = m_SortListFriend[i].m_UnitIconParts;
                // isLocalSave is true when the local save holds no record for this friend's
                // user_id.
                bool           isLocalSave     = (Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(m_SortListFriend[i].m_FriendStruct.user_id) == null);

                // SUCCESS maps to PT_FRIEND. WAIT_ME, WAIT_HIM and UNRELATED all map to
                // PT_SUPPORT. PREMIUM maps to PT_PREMIUM and always passes true instead of
                // isLocalSave. Any other state leaves the point display untouched.
                switch ((ServerDataDefine.FRIEND_STATE)m_SortListFriend[i].m_FriendStruct.friend_state)
				{
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_SUCCESS:
					unitIconParts.SetObjectFriendPt(
						MainMenuPartsCharaIcon.FRIENDPOINT.PT_FRIEND,
						isLocalSave,
						MainMenuParam.m_BlendBuildEventFP
					);
					break;
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_ME:
					unitIconParts.SetObjectFriendPt(
						MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT, 
						isLocalSave,
						MainMenuParam.m_BlendBuildEventFP
					);
					break;
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_WAIT_HIM:
					unitIconParts.SetObjectFriendPt(
						MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT,
						isLocalSave,
						MainMenuParam.m_BlendBuildEventFP
					);
					break;
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_UNRELATED:
					unitIconParts.SetObjectFriendPt(
						MainMenuPartsCharaIcon.FRIENDPOINT.PT_SUPPORT,
						isLocalSave,
						MainMenuParam.m_BlendBuildEventFP
					);
					break;
				case ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM:
					unitIconParts.SetObjectFriendPt(
						MainMenuPartsCharaIcon.FRIENDPOINT.PT_PREMIUM, 
						true,
						MainMenuParam.m_BlendBuildEventFP
					);
					break;
				}
			}

			// The premium list always starts from sort type 0 before the conversion below.
			if (m_PremiumListActive)
				m_SortListFriendSortType = 0;

			LocalSaveFilter saveFilterFriend = Singleton<LocalSaveManager>.Instance.LoadFuncFilterTypeBuildFriend();
			if (saveFilterFriend != null)
			{
				MainMenuParam.m_DialogFilterSelectElement = saveFilterFriend.m_FilterElements;
				MainMenuParam.m_DialogFilterSelectKind = saveFilterFriend.m_FilterKinds;
				MainMenuParam.m_DialogFilterSelectKindSub = saveFilterFriend.m_FilterKindsSub;
				MainMenuParam.m_DialogFilterSelectPriority = saveFilterFriend.m_FilterPriority;
			}

			// Here the count always comes from the full friend list, not the filtered one. The
			// count sets the page count and decides whether the empty-list object is shown.
			int cntFriend = GetFriendListStateCnt(m_SortListFriend);
			m_ListFriendNum = MainMenuUtil.GetListPageMaxNo(cntFriend, 100,
					ref m_FriendObjPrev, ref m_FriendObjNext);

			if (cntFriend > 0)
				UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_LIST_EMPTY], false);
			else
				UnityUtil.SetObjectEnabledOnce(m_LinkerObject[LINKER_LIST_EMPTY], true);
		    
			// The premium list, or a list with no friend filter (-1), uses SortTypeChangeFriend. A
			// filtered normal list uses the filter variant.
			if (m_PremiumListActive || MainMenuParam.m_FilterSelectElementFriend == -1)
				m_SortListFriendSortType = SortTypeChangeFriend(m_SortListFriendSortType, m_PremiumListActive);
			else
				m_SortListFriendSortType = SortTypeChangeFilterFriend(m_SortListFriendSortType, m_PremiumListActive);
			
			ResetFadeTiming();
		}

		/// <summary>
		/// Setting repositionNow makes the NGUI grid lay out its children again. The (bool) cast is
		/// false when the UIGrid component is missing. The drag panel is then reset and its lock
		/// height recomputed.
		/// </summary>
		public void GlidRefreshFriend()
		{
			UIGrid glidNGUI = m_DragNGUIGlidObjFriend.GetComponent<UIGrid>();
			if((bool)glidNGUI)
				glidNGUI.repositionNow = true;
			UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObjFriend);
			UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObjFriend,m_DragNGUIGlidObjFriend,220.0f);
		}

		/// <summary>
		/// Does the same for the unit grid and its drag panel that GlidRefreshFriend does for the
		/// friend grid.
		/// </summary>
		public void GlidRefresh()
		{
			UIGrid glidNGUI = m_DragNGUIGlidObjUnit.GetComponent<UIGrid>();
			if((bool)glidNGUI)
				glidNGUI.repositionNow = true;
			UnityUtil.SetDraggablePanelReset(m_DragNGUIDragPanelObjUnit);
			UnityUtil.SetDraggablePanelAutoLockHeight(m_DragNGUIDragPanelObjUnit,m_DragNGUIGlidObjUnit,220.0f);
		}

		public void SetupFriendRequisite()
		{
		}
}
