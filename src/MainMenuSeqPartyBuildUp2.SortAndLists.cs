/*
 * Orders, filters and pages two icon lists kept by this menu sequence: units in m_SortListUnit and
 * friends in m_SortListFriend. A sort-type index is mapped to a MainMenuParam.SortCategory and
 * stored in the shared static m_SortTypeCommon. The list is then re-keyed and sorted in descending
 * m_SortNum order. SetupCurrentListUnit or SetupCurrentListFriend then parents one 100-entry page
 * under the drag grid and enables only those icons. The filter variants fill m_UnitFilterList or
 * m_FriendFilterList and move the matching entries to the list tail, and the page setup relies on
 * that when bFilter is true. ChangeListUnit and ChangeListFriend turn prev/next taps into page
 * changes, and FriendListThinning builds a separate friend order from friend state, local use
 * records and last-play time.
 */
using UnityEngine;
using System;

public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq
{
	/// <summary>
	/// Maps the friend sort index (0 to 9, or SORT_TYPE_FILTER) to a SortManager rule. Unknown
	/// values fall back to SortCategory.Default. The method re-sorts, shows page 0, and saves both the index and
	/// the current dialog filter.
	/// </summary>
	private int SortTypeChangeFriend(int nSortType, bool bPremium)
	{
		MainMenuParam.m_SortTypeCommon				= MainMenuParam.SortCategory.Default;

		int				nNewSortType					= MainMenuParam.SortCategory.Default;
		string			cNewSortText					= string.Empty;
		// Indexes 0 to 9 map in order to Default, Favorite, Login, Rank, Element, Kind, Pow, HP,
		// Level and Rare. Any other value, negative ones included, takes the Default branch.
		switch(nSortType)
		{
		case MainMenuParam.SORT_TYPE_FILTER:
			nNewSortType							= MainMenuParam.SortCategory.Filter;
			cNewSortText							= "SORT_TYPE_FILTER";
			break;
		case 0:
			nNewSortType							= MainMenuParam.SortCategory.Default;
			cNewSortText							= "SORT_TYPE_DEFAULT";
			break;
		case 1:
			nNewSortType							= MainMenuParam.SortCategory.Favorite;
			cNewSortText							= "SORT_TYPE_FAVORITE";
			break;
		case 2:
			nNewSortType							= MainMenuParam.SortCategory.Login;
			cNewSortText							= "SORT_TYPE_LOGIN_TIME";
			break;
		case 3:
			nNewSortType							= MainMenuParam.SortCategory.Rank;
			cNewSortText							= "SORT_TYPE_RANK";
			break;
		case 4:
			nNewSortType							= MainMenuParam.SortCategory.Element;
			cNewSortText							= "SORT_TYPE_ELEMENT";
			break;
		case 5:
			nNewSortType							= MainMenuParam.SortCategory.Kind;
			cNewSortText							= "SORT_TYPE_KIND";
			break;
		case 6:
			nNewSortType							= MainMenuParam.SortCategory.Pow;
			cNewSortText							= "SORT_TYPE_ATK";
			break;
		case 7:
			nNewSortType							= MainMenuParam.SortCategory.HP;
			cNewSortText							= "SORT_TYPE_HP";
			break;
		case 8:
			nNewSortType							= MainMenuParam.SortCategory.Level;
			cNewSortText							= "SORT_TYPE_LEVEL";
			break;
		case 9:
			nNewSortType							= MainMenuParam.SortCategory.Rare;
			cNewSortText							= "SORT_TYPE_RARE";
			break;
		default:
			nNewSortType							= MainMenuParam.SortCategory.Default;
			cNewSortText							= "SORT_TYPE_DEFAULT";
			break;
		}

		// SortCreateIDFriend gives SortUnitNum no category argument, so any key that depends on
		// the category has to come from shared state such as this field. It is set before the sort
		// for that reason.
		MainMenuParam.m_SortTypeCommon				= nNewSortType;

		// The loop body runs exactly once. Sort gets SortCreateIDFriend as the key builder and
		// SortExec as the comparer, and the pending m_ReqestSort request is cleared afterwards.
		while(true)
		{
			// ソート
			m_SortListFriend.Sort(SortExec, SortCreateIDFriend);

			// ソートフラグの解除
			MainMenuParam.m_ReqestSort				= false;
			break;
		}
		// The button label is always set to the generic SORT_TITLE text, whatever type was chosen.
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_LinkerObject[LINKER_BUTTON_SORT_FRIEND], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));

		// ソートタイプからしたパネル状態
		SetupCurrentListFriend(0, bPremium, false);

		// ソートタイプの数字から絞込みマック作成
		SetFriendListFilterMask(nSortType);
		// Every entry, not only those on the shown page, gets its visibility switch bound to the
		// friend drag panel again.
		for(int i = 0; i < m_SortListFriend.m_BufferSize; ++i)
		{
			m_SortListFriend[i].m_UnitIconParts.SetupVisibleSwitch(m_SortListFriend[i].m_UnitObject, m_DragNGUIDragPanelObjFriend);
		}
		MainMenuUtil.InitFilterIcon(ref m_FilterInfoListFriend, true);

		// ローカルセーブ
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeBuildFriend(nSortType);

		// The raw index nSortType was saved above, not the mapped category. Here the dialog's
		// current element, kind, sub-kind and priority selections are saved too.
		// SortTypeChangeFilterFriend later reads the saved sort type back through
		// LoadFuncSortTypeBuildFriend.
		LocalSaveFilter	cFilter				= new LocalSaveFilter();
		cFilter.m_FilterElements			= MainMenuParam.m_DialogFilterSelectElement;
		cFilter.m_FilterKinds			= MainMenuParam.m_DialogFilterSelectKind;
		cFilter.m_FilterKindsSub		= MainMenuParam.m_DialogFilterSelectKindSub;
		cFilter.m_FilterPriority		= MainMenuParam.m_DialogFilterSelectPriority;
		Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeBuildFriend(cFilter);

		ResetFadeTiming();
		// The input is returned unchanged. For example, 42 is sorted as Default, saved as 42 and
		// returned as 42.
		return nSortType;
	}

	/// <summary>
	/// Filter-mode counterpart of SortTypeChangeFriend. It maps the index the same way, then splits
	/// the list into entries that pass CheckSimpleFilterTarget and entries that don't. Each part is
	/// re-sorted by the normal key, and m_SortListFriend is rebuilt as the non-matching entries
	/// followed by the matching ones. Nothing is written to local save here.
	/// </summary>
	private int SortTypeChangeFilterFriend(int nSortType, bool bPremium)
	{
		// cListA collects matches, cListB the rest, and cListEnd receives the rebuilt order.
		TemplateList<SortParamFriend> cListA	= new TemplateList<SortParamFriend>();
		TemplateList<SortParamFriend> cListB	= new TemplateList<SortParamFriend>();
		TemplateList<SortParamFriend> cListEnd	= new TemplateList<SortParamFriend>();

		MainMenuParam.m_SortTypeCommon				= MainMenuParam.SortCategory.Default;

		int				nNewSortType					= MainMenuParam.SortCategory.Default;
		switch(nSortType)
		{
		case MainMenuParam.SORT_TYPE_FILTER:
			nNewSortType							= MainMenuParam.SortCategory.Filter;
			break;
		case 0:
			nNewSortType							= MainMenuParam.SortCategory.Default;
			break;
		case 1:
			nNewSortType							= MainMenuParam.SortCategory.Favorite;
			break;
		case 2:
			nNewSortType							= MainMenuParam.SortCategory.Login;
			break;
		case 3:
			nNewSortType							= MainMenuParam.SortCategory.Rank;
			break;
		case 4:
			nNewSortType							= MainMenuParam.SortCategory.Element;
			break;
		case 5:
			nNewSortType							= MainMenuParam.SortCategory.Kind;
			break;
		case 6:
			nNewSortType							= MainMenuParam.SortCategory.Pow;
			break;
		case 7:
			nNewSortType							= MainMenuParam.SortCategory.HP;
			break;
		case 8:
			nNewSortType							= MainMenuParam.SortCategory.Level;
			break;
		case 9:
			nNewSortType							= MainMenuParam.SortCategory.Rare;
			break;
		default:
			nNewSortType							= MainMenuParam.SortCategory.Default;
			break;
		}

		MainMenuParam.m_SortTypeCommon				= nNewSortType;

		// This first pass keys entries with the simple-filter key. The partition loop below walks
		// that order, so both parts start out in it before their own re-sort.
		m_SortListFriend.Sort(SortExec, SortFriendCreateID_Simple_Filter);

		// m_FriendFilterList is emptied and refilled with exactly the entries that go into cListA.
		// SetupCurrentListFriend counts and matches against it when bFilter is true.
		m_FriendFilterList.Release();
		for(int i = 0; i < m_SortListFriend.m_BufferSize; ++i)
		{
			// The test uses the sort type read back from local save, not nSortType. The friend
			// side passes true where the unit side passes false.
			if(MainMenuListSort.CheckSimpleFilterTarget(m_SortListFriend[i].m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildFriend(), true) == true)
			{
				cListA.Add(m_SortListFriend[i]);
				m_FriendFilterList.Add(m_SortListFriend[i]);
			}
			else
			{
				cListB.Add(m_SortListFriend[i]);
			}
		}

		// cListB is appended before cListA, so matching entries sit at the tail.
		// SetupCurrentListFriend walks the list from the last index down, so it reaches those tail
		// entries first.
		if(cListB != null)
		{
			cListB.Sort(SortExec, SortCreateIDFriend);
			for(int i = 0; i < cListB.m_BufferSize; ++i)
			{
				cListEnd.Add(cListB[i]);
			}
			cListB.Release();
		}
		if(cListA != null)
		{
			cListA.Sort(SortExec, SortCreateIDFriend);
			for(int i = 0; i < cListA.m_BufferSize; ++i)
			{
				cListEnd.Add(cListA[i]);
			}
			cListA.Release();
		}

		// The field now holds the rebuilt order. Sorting and the page setup below work on it from
		// here on.
		m_SortListFriend				= cListEnd;

		// ソートタイプからしたパネル状態
		SetupCurrentListFriend(0, bPremium, true);

		// The visibility switches are bound again because the entries now sit at new positions in
		// the list.
		for(int i = 0; i < m_SortListFriend.m_BufferSize; ++i)
		{
			m_SortListFriend[i].m_UnitIconParts.SetupVisibleSwitch(m_SortListFriend[i].m_UnitObject, m_DragNGUIDragPanelObjFriend);
		}

		// ソートフィルターグリッド再配置
		GlidRefreshFriend();

		ResetFadeTiming();
		return nSortType;
	}

	/// <summary>
	/// Builds the normal friend key from the friend's unit, the friend struct, master data and the
	/// favorite flag. It passes false, false where SortCreateIDUnit passes true and the
	/// party-assign flag.
	/// </summary>
	public static void SortCreateIDFriend(SortParamFriend cFriendA)
	{
		cFriendA.m_SortNum	= MainMenuListSort.SortUnitNum(cFriendA.m_FriendStruct.unit, cFriendA.m_FriendStruct, cFriendA.m_UnitMasterData, cFriendA.m_Favorite, false, false);
	}
	/// <summary>
	/// The filter key uses the sort type from local save. Calling this before that value is saved
	/// gives a key based on whatever was stored earlier.
	/// </summary>
	public static void SortFriendCreateID_Simple_Filter(SortParamFriend cFriendA)
	{
		cFriendA.m_SortNum	= MainMenuListSort.SortFriendCreateID_Simple_Filter(cFriendA.m_FriendStruct, cFriendA.m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildFriend(), true);
	}

	/// <summary>
	/// Comparer for descending order. It returns 1 when A's key is smaller, so the larger m_SortNum
	/// comes first: keys 5 and 9 end up as 9, 5. Equal keys return 0, which leaves their relative
	/// order to TemplateList.Sort.
	/// </summary>
	public static int SortExec(SortParamFriend cFriendA, SortParamFriend cFriendB)
	{
		if(cFriendA.m_SortNum < cFriendB.m_SortNum)
		{
			return 1;
		}
		else if(cFriendA.m_SortNum > cFriendB.m_SortNum)
		{
			return -1;
		}

		return 0;
	}

	/// <summary>
	/// Unit version of the sort change. It uses the MainMenuParam SORT_TYPE_* constants, and
	/// unknown values fall back to SortCategory.Element rather than SortCategory.Default.
	/// </summary>
	private int SortTypeChange(int nSortType)
	{
		MainMenuParam.m_SortTypeCommon				= MainMenuParam.SortCategory.Default;

		int				nNewSortType					= MainMenuParam.SortCategory.Default;
		string			cNewSortText					= string.Empty;

		// These cases use named MainMenuParam.SORT_TYPE_* constants instead of the literal 0 to 9
		// of the friend mapping. The unit side offers Plus, ID and GetTime, and has no Login or
		// Rank.
		switch(nSortType)
		{
		case MainMenuParam.SORT_TYPE_FILTER:
			nNewSortType							= MainMenuParam.SortCategory.Filter;
			cNewSortText							= "SORT_TYPE_FILTER";
			break;
		case MainMenuParam.SORT_TYPE_ELEMENT:
			nNewSortType							= MainMenuParam.SortCategory.Element;
			cNewSortText							= "SORT_TYPE_ELEMENT";
			break;
		case MainMenuParam.SORT_TYPE_KIND:
			nNewSortType							= MainMenuParam.SortCategory.Kind;
			cNewSortText							= "SORT_TYPE_KIND";
			break;
		case MainMenuParam.SORT_TYPE_ATK:
			nNewSortType							= MainMenuParam.SortCategory.Pow;
			cNewSortText							= "SORT_TYPE_ATK";
			break;
		case MainMenuParam.SORT_TYPE_HP:
			nNewSortType							= MainMenuParam.SortCategory.HP;
			cNewSortText							= "SORT_TYPE_HP";
			break;
		case MainMenuParam.SORT_TYPE_PLUS:
			nNewSortType							= MainMenuParam.SortCategory.Plus;
			cNewSortText							= "SORT_TYPE_PLUS";
			break;
		case MainMenuParam.SORT_TYPE_ID:
			nNewSortType							= MainMenuParam.SortCategory.ID;
			cNewSortText							= "SORT_TYPE_ID";
			break;
		case MainMenuParam.SORT_TYPE_GET:
			nNewSortType							= MainMenuParam.SortCategory.GetTime;
			cNewSortText							= "SORT_TYPE_GET";
			break;
		case MainMenuParam.SORT_TYPE_FAVORITE:
			nNewSortType							= MainMenuParam.SortCategory.Favorite;
			cNewSortText							= "SORT_TYPE_FAVORITE";
			break;
		case MainMenuParam.SORT_TYPE_LEVEL:
			nNewSortType							= MainMenuParam.SortCategory.Level;
			cNewSortText							= "SORT_TYPE_LEVEL";
			break;
		case MainMenuParam.SORT_TYPE_RARE:
			nNewSortType							= MainMenuParam.SortCategory.Rare;
			cNewSortText							= "SORT_TYPE_RARE";
			break;
		default:
			nNewSortType							= MainMenuParam.SortCategory.Element;
			cNewSortText							= "SORT_TYPE_ELEMENT";
			break;
		}

		// This is the same shared static the friend side writes, so the most recent call of either
		// side decides its value.
		MainMenuParam.m_SortTypeCommon				= nNewSortType;

		// The loop body runs once. Units are keyed by SortCreateIDUnit and ordered by SortExec.
		while(true)
		{
			// ソート
			m_SortListUnit.Sort(SortExec, SortCreateIDUnit);

			// ソートフラグの解除
			MainMenuParam.m_ReqestSort				= false;
			break;
		}
		UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(m_LinkerObject[LINKER_BUTTON_SORT], "ListSortLabel"), GameTextUtil.GetText("SORT_TITLE"));

		// ソートタイプからしたパネル状態
		SetupCurrentListUnit(0, false);

		// ソートタイプの数字から絞込みマック作成
		SetUnitListFilterMask(nSortType);
		MainMenuUtil.InitFilterIcon(ref m_FilterInfoList, false);

		// ローカルセーブ
		Singleton<LocalSaveManager>.Instance.SaveFuncSortTypeBuildUnit(nSortType);

		// Same save as on the friend side, but under the unit keys. SortTypeChangeFilter reads
		// this sort type back.
		LocalSaveFilter	cFilter				= new LocalSaveFilter();
		cFilter.m_FilterElements			= MainMenuParam.m_DialogFilterSelectElement;
		cFilter.m_FilterKinds			= MainMenuParam.m_DialogFilterSelectKind;
		cFilter.m_FilterKindsSub		= MainMenuParam.m_DialogFilterSelectKindSub;
		cFilter.m_FilterPriority		= MainMenuParam.m_DialogFilterSelectPriority;
		Singleton<LocalSaveManager>.Instance.SaveFuncFilterTypeBuildUnit(cFilter);

		ResetFadeTiming();
		// The raw index is returned even when it fell through to the Element branch.
		return nSortType;
	}

	/// <summary>
	/// Unit counterpart of SortTypeChangeFilterFriend, with the same partition. It finishes with
	/// SetupCurrentListUnit in filter mode and does not re-bind visibility or save anything.
	/// </summary>
	private int SortTypeChangeFilter(int nSortType)
	{
		TemplateList<SortParamUnit> cListA	= new TemplateList<SortParamUnit>();
		TemplateList<SortParamUnit> cListB	= new TemplateList<SortParamUnit>();
		TemplateList<SortParamUnit> cListEnd	= new TemplateList<SortParamUnit>();

		MainMenuParam.m_SortTypeCommon				= MainMenuParam.SortCategory.Default;

		int				nNewSortType					= MainMenuParam.SortCategory.Default;
		switch(nSortType)
		{
		case MainMenuParam.SORT_TYPE_FILTER:
			nNewSortType							= MainMenuParam.SortCategory.Filter;
			break;
		case MainMenuParam.SORT_TYPE_ELEMENT:
			nNewSortType							= MainMenuParam.SortCategory.Element;
			break;
		case MainMenuParam.SORT_TYPE_KIND:
			nNewSortType							= MainMenuParam.SortCategory.Kind;
			break;
		case MainMenuParam.SORT_TYPE_ATK:
			nNewSortType							= MainMenuParam.SortCategory.Pow;
			break;
		case MainMenuParam.SORT_TYPE_HP:
			nNewSortType							= MainMenuParam.SortCategory.HP;
			break;
		case MainMenuParam.SORT_TYPE_PLUS:
			nNewSortType							= MainMenuParam.SortCategory.Plus;
			break;
		case MainMenuParam.SORT_TYPE_ID:
			nNewSortType							= MainMenuParam.SortCategory.ID;
			break;
		case MainMenuParam.SORT_TYPE_GET:
			nNewSortType							= MainMenuParam.SortCategory.GetTime;
			break;
		case MainMenuParam.SORT_TYPE_FAVORITE:
			nNewSortType							= MainMenuParam.SortCategory.Favorite;
			break;
		case MainMenuParam.SORT_TYPE_LEVEL:
			nNewSortType							= MainMenuParam.SortCategory.Level;
			break;
		case MainMenuParam.SORT_TYPE_RARE:
			nNewSortType							= MainMenuParam.SortCategory.Rare;
			break;
		default:
			nNewSortType							= MainMenuParam.SortCategory.Element;
			break;
		}

		MainMenuParam.m_SortTypeCommon				= nNewSortType;

		m_SortListUnit.Sort(SortExec, SortCreateID_Simple_Filter);

		// m_UnitFilterList is rebuilt to hold exactly the matching entries.
		// SetupCurrentListUnit(…, true) takes its page count from this list.
		m_UnitFilterList.Release();
		for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
		{
			// The match test reads the saved unit sort type, not nSortType.
			if(MainMenuListSort.CheckSimpleFilterTarget(m_SortListUnit[i].m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildUnit(), false) == true)
			{
				cListA.Add(m_SortListUnit[i]);
				m_UnitFilterList.Add(m_SortListUnit[i]);
			}
			else
			{
				cListB.Add(m_SortListUnit[i]);
			}
		}

		// Matches go last so that the backward page walk reaches them first. Example: 30 matches
		// among 200 entries, page 0. nMaxSort is 30, and the window is counters 0 to 29 because
		// nEnd is clamped to 0. The tail matches get 29 down to 0 and show, and the non-matches
		// reached after them fall below 0 and stay hidden.
		if(cListB != null)
		{
			cListB.Sort(SortExec, SortCreateIDUnit);
			for(int i = 0; i < cListB.m_BufferSize; ++i)
			{
				cListEnd.Add(cListB[i]);
			}
			cListB.Release();
		}
		if(cListA != null)
		{
			cListA.Sort(SortExec, SortCreateIDUnit);
			for(int i = 0; i < cListA.m_BufferSize; ++i)
			{
				cListEnd.Add(cListA[i]);
			}
			cListA.Release();
		}

		// From here on m_SortListUnit is in filtered order, non-matches first.
		m_SortListUnit				= cListEnd;

		// ソートタイプからしたパネル状態
		SetupCurrentListUnit(0, true);

		ResetFadeTiming();
		return nSortType;
	}

	/// <summary>
	/// The normal unit key. No friend struct is passed, and the party-assign flag is included.
	/// </summary>
	public static void SortCreateIDUnit(SortParamUnit cUnitA)
	{
		cUnitA.m_SortNum	= MainMenuListSort.SortUnitNum(cUnitA.m_UnitStruct, null, cUnitA.m_UnitMasterData, cUnitA.m_CharaFavorite, true, cUnitA.m_CharaPartyAssign);
	}
	/// <summary>
	/// The unit filter key, built from the saved unit sort type with false for the unit side.
	/// </summary>
	public static void SortCreateID_Simple_Filter(SortParamUnit cUnitA)
	{
		cUnitA.m_SortNum	= MainMenuListSort.SortCreateID_Simple_Filter(cUnitA.m_UnitStruct, cUnitA.m_UnitMasterData, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeBuildUnit(), false);
	}

	/// <summary>
	/// Same descending rule as the friend comparer: a larger m_SortNum comes first, and equal keys
	/// return 0.
	/// </summary>
	public static int SortExec(SortParamUnit cUnitA, SortParamUnit cUnitB)
	{
		if(cUnitA.m_SortNum < cUnitB.m_SortNum)
		{
			return 1;
		}
		else if(cUnitA.m_SortNum > cUnitB.m_SortNum)
		{
			return -1;
		}

		return 0;
	}

	/// <summary>
	/// Builds a new friend order in three appended passes: UNRELATED friends never used, then
	/// UNRELATED friends last used more than an hour ago, then SUCCESS friends in random order.
	/// Entries that no pass accepts are left out. The m_SortNum of every accepted input entry is
	/// overwritten.
	/// </summary>
	private TemplateList<SortParamFriend> FriendListThinning(TemplateList<SortParamFriend> cFriendList)
	{
		TemplateList<SortParamFriend> cDestFriendList	= new TemplateList<SortParamFriend>();
		// cSortSubTmp gathers one pass at a time, is sorted and copied out, then released before
		// the next pass reuses it.
		TemplateList<SortParamFriend> cSortSubTmp		= new TemplateList<SortParamFriend>();

//使用済みフレンドを取得
		Singleton<LocalSaveManager>.Instance.LoadFuncUseFriend();

//まだ使用していないフレンドをログインからの残り時間順に取得
		for(int i = 0; i < cFriendList.m_BufferSize; ++i)
		{
			if(cFriendList[i] == null)
			{
				continue;
			}
			// Only FRIEND_STATE_UNRELATED entries take part in the first two passes.
			if(cFriendList[i].m_FriendStruct.friend_state != (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_UNRELATED)
			{
				continue;
			}

			LocalSaveFriendUse	cFriendUse	= Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(cFriendList[i].m_FriendStruct.user_id);

			// 使用済みのとき
			if(cFriendUse != null)
			{
				continue;
			}

			// ログイン後からの残り時間
			TimeSpan	cSpanLogin		= Singleton<TimeManager>.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime(cFriendList[i].m_FriendStruct.last_play);
			// The key is the hours left in a 14-hour window since last_play. Example: played 2.5
			// hours ago gives 11.5, so the entry is kept. Played 15 hours ago gives -1, so it is
			// skipped.
			float		fLoginLimit		= 14.0f - (float)cSpanLogin.TotalHours;

			if(fLoginLimit < 0)
			{
				continue;
			}
			// The cast truncates: 11.5 becomes key 11, and anything from 0 up to just under 1
			// becomes key 0.
			cFriendList[i].m_SortNum	= (uint)fLoginLimit;
			cSortSubTmp.Add(cFriendList[i]);
		}

		// With only a comparer passed, the keys just set are used, so the most recently played
		// friend comes first.
		cSortSubTmp.Sort(SortExec);
		for(int i = 0; i < cSortSubTmp.m_BufferSize; ++i)
		{
			cDestFriendList.Add(cSortSubTmp[i]);
		}
		cSortSubTmp.Release();

//次に使用から時間が経過したフレンドを取得
		for(int i = 0; i < cFriendList.m_BufferSize; ++i)
		{
			if(cFriendList[i] == null)
			{
				continue;
			}
			if(cFriendList[i].m_FriendStruct.friend_state != (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_UNRELATED)
			{
				continue;
			}

			LocalSaveFriendUse	cFriendUse	= Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(cFriendList[i].m_FriendStruct.user_id);

			// 一切使用されていないとき
			if(cFriendUse == null)
			{
				continue;
			}

			// 使用から1時間経過していなければ対象外
			DateTime	cLocalUseTime	= TimeUtil.ConvertServerTimeToLocalTime(cFriendUse.m_FriendUseTime);
			TimeSpan	cSpanUse		= Singleton<TimeManager>.Instance.m_TimeNow - cLocalUseTime;
			// An entry needs strictly more than one hour since its recorded use. A use 1.0 hour
			// ago is excluded, and one 1.1 hours ago passes.
			if(cSpanUse.TotalHours <= 1.0)
			{
				continue;
			}

			// ログイン後からの残り時間
			TimeSpan	cSpanLogin		= Singleton<TimeManager>.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime(cFriendList[i].m_FriendStruct.last_play);
			// Same 14-hour rule and truncated key as the first pass.
			float		fLoginLimit		= 14.0f - (float)cSpanLogin.TotalHours;

			if(fLoginLimit < 0)
			{
				continue;
			}
			cFriendList[i].m_SortNum	= (uint)fLoginLimit;
			cSortSubTmp.Add(cFriendList[i]);
		}

		cSortSubTmp.Sort(SortExec);
		for(int i = 0; i < cSortSubTmp.m_BufferSize; ++i)
		{
			cDestFriendList.Add(cSortSubTmp[i]);
		}
		cSortSubTmp.Release();

//次に申請中にしてあったものを回復
		for(int i = 0; i < cFriendList.m_BufferSize; ++i)
		{
			if(cFriendList[i] == null)
			{
				continue;
			}
			// The third pass takes FRIEND_STATE_SUCCESS entries only.
			if(cFriendList[i].m_FriendStruct.friend_state != (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_SUCCESS)
			{
				continue;
			}

			LocalSaveFriendUse	cFriendUse	= Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(cFriendList[i].m_FriendStruct.user_id);

			// A SUCCESS friend with no use record skips the one-hour check entirely.
			if(cFriendUse != null)
			{
				// 使用から1時間経過していなければ対象外
				DateTime	cLocalUseTime	= TimeUtil.ConvertServerTimeToLocalTime(cFriendUse.m_FriendUseTime);
				TimeSpan	cSpanUse		= Singleton<TimeManager>.Instance.m_TimeNow - cLocalUseTime;
				if(cSpanUse.TotalHours <= 1.0)
				{
					continue;
				}
			}

			// 既に取得済みなら処理外
			bool		bGetCheck		= false;
			// The scan covers the whole input list, not cDestFriendList. A SUCCESS entry is
			// dropped whenever any other index in cFriendList carries the same user_id.
			for(int i_sub = 0; i_sub < cFriendList.m_BufferSize; ++i_sub)
			{
				if(i == i_sub)
				{
					continue;
				}
				if(cFriendList[i_sub] == null)
				{
					continue;
				}
				if(cFriendList[i_sub].m_FriendStruct.user_id != cFriendList[i].m_FriendStruct.user_id)
				{
					continue;
				}
				bGetCheck				= true;
				break;
			}
			if(bGetCheck == true)
			{
				continue;
			}

			// A random key from RandManager.GetRand(0, 100) makes the descending sort below a
			// shuffle of this pass.
			cFriendList[i].m_SortNum				= RandManager.GetRand(0, 100);
			cSortSubTmp.Add(cFriendList[i]);
		}

		cSortSubTmp.Sort(SortExec);
		for(int i = 0; i < cSortSubTmp.m_BufferSize; ++i)
		{
			cDestFriendList.Add(cSortSubTmp[i]);
		}
		cSortSubTmp.Release();

		// The result is pass 1, then pass 2, then pass 3, each sorted within itself.
		return cDestFriendList;
	}

	/// <summary>
	/// リストを変更する。
	/// </summary>
	private void ChangeListUnit()
	{
		// Acts only on a touch release that Input2DManager reports as matching its press, and only
		// while m_ButtonListUnitSwitch is false.
		if(Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
			{
				// リストのスイッチが入っていない場合
				if(m_ButtonListUnitSwitch == false)
				{
					// ページ送りするかどうか
					int	nPage						= 0;

					{
						// A release on neither the prev nor the next object leaves nPage at 0, so
						// nothing happens.
						if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_PREV])
						{
							nPage						= -1;
						}
						if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTUNIT_NEXT])
						{
							nPage						= 1;
						}
					}

					// ページめくり
					if(nPage != 0)
					{
						// ページ数が1以下なら処理をしない
						if(m_ListUnitNum <= 1)
						{
							// SE
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
							// With one page or none there is nowhere to move, so only the NG sound
							// plays.
							return;
						}

						// ページめくり
						if(MainMenuParam.m_FilterSelectElement == -1)
						{
							// When m_FilterSelectElement is -1, paging runs over the full list;
							// otherwise it runs over the filter list. Out-of-range pages wrap
							// inside SetupCurrentListUnit: on page 0 of 3, prev asks for -1 and
							// lands on 2.
							SetupCurrentListUnit(m_ListUnitCurrent + nPage, false);
						}
						else
						{
							SetupCurrentListUnit(m_ListUnitCurrent + nPage, true);
						}
						// SE
						SoundUtil.PlaySE(SEID.SE_MENU_OK);

						ResetFadeTiming();
					}
				}
			}
		}
	}

	/// <summary>
	/// ユニットリストの状態をセットアップする。
	/// </summary>
	//	[param]	nListUnitNum
	//			リストのブロック
	//	[param]	bFilter
	//			絞込みリストを使うか
	private void SetupCurrentListUnit(int nListUnitNum, bool bFilter)
	{
		// The page total comes from the filter list in filter mode, but the walk below still goes
		// over every entry of m_SortListUnit.
		int	nMaxSort				= m_SortListUnit.m_BufferSize;
		if(bFilter == true)
		{
			nMaxSort			= m_UnitFilterList.m_BufferSize;
		}
		// 全体の数を作ってしまう
		m_ListUnitNum			= MainMenuUtil.GetListPageMaxNo(nMaxSort, 100, ref m_UnitObjPrev, ref m_UnitObjNext);
	
		// 現在のリストのブロックが最大数を超えているなら最初へ
		if(nListUnitNum >= m_ListUnitNum)
		{
			// Wrapping: with 3 pages, a request for 3 becomes 0 and a request for -1 becomes 2.
			nListUnitNum			= 0;
		}
		// マイナスの場合は最大数へ
		else if(nListUnitNum < 0)
		{
			nListUnitNum			= m_ListUnitNum - 1;
		}
		m_ListUnitCurrent		= nListUnitNum;

		// The label shows a 1-based page, for example 1 of 3.
		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LISTUNIT_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), m_ListUnitCurrent + 1, m_ListUnitNum));

		// 全て解除
		for(int i = 0; i < m_SortListUnit.m_BufferSize; ++i)
		{
			if(m_SortListUnit[i].m_UnitObject == null)
			{
				continue;
			}
			// Every existing icon is detached first, so only the entries chosen below end up under
			// the grid.
			m_SortListUnit[i].m_UnitObject.transform.parent	= null;
		}

		// Window for unfiltered mode, where the counter equals the index. Take 250 entries. Page 0
		// gives nStart 0 and nEnd 150, showing indexes 150 to 249. Page 1 shows 50 to 149. Page 2
		// clamps nEnd to 0 and shows 0 to 49. Page 0 is therefore the tail of the list.
		int	nStart							= m_ListUnitCurrent * 100;
		int	nEnd							= nMaxSort - (m_ListUnitCurrent + 1) * 100;
		if(nEnd							< 0)
		{
			nEnd						= 0;
		}

		int	nChkMax							= nMaxSort;
		bool	bFindCheck					= false;
		// The walk goes from the last index down, and nChkMax drops by one for each entry visited,
		// matched or not.
		for(int i = m_SortListUnit.m_BufferSize - 1; i >= 0; --i)
		{
			bFindCheck						= false;

			if(bFilter == true)
			{
				for(int i_sub = m_UnitFilterList.m_BufferSize - 1; i_sub >= 0; --i_sub)
				{
					// Entries are matched to the filter list by master fix_id.
					if(m_SortListUnit[i].m_UnitMasterData.fix_id == m_UnitFilterList[i_sub].m_UnitMasterData.fix_id)
					{
						bFindCheck					= true;
						break;
					}
				}
				--nChkMax;
			}
			else
			{
				--nChkMax;
				bFindCheck					= true;
			}

			if((nChkMax >= nEnd)
			&& (nChkMax < nMaxSort - nStart)
			&& (bFindCheck == true))
			{
				bool		bObjCreate		= true;

				// ユニットアイコン
				if(m_SortListUnit[i].m_UnitObject == null)
				{
					// Icons are created on demand when they first fall inside the window. A false
					// result leaves the icon unenabled.
					bObjCreate				= CreateListObjElem(i);
				}
				else
				{
					// An existing icon is re-attached to the unit grid with unit scale and zero
					// position.
					m_SortListUnit[i].m_UnitObject.transform.parent			= m_DragNGUIGlidObjUnit.transform;
					m_SortListUnit[i].m_UnitObject.transform.localScale		= new Vector3(1, 1, 1);
					m_SortListUnit[i].m_UnitObject.transform.localPosition	= new Vector3(0, 0, 0);
				}

				MainMenuListSort.AddPartsToUnitIcon(m_SortListUnit[i].m_UnitIconParts, m_SortListUnit[i].m_UnitStruct, null, m_SortListUnit[i].m_UnitMasterData);

				if(bObjCreate == true)
				{
					UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, true);
				}
			}
			else
			{
				// Entries outside the window or not matched by the filter are disabled. They stay
				// detached from the grid.
				UnityUtil.SetObjectEnabled(m_SortListUnit[i].m_UnitObject, false);
			}
		}
		SetupHaveUnitIconAddParts();

		// ソートフィルターグリッド再配置
		GlidRefresh();
	}

	/// <summary>
	/// Instantiates and dresses the icon for entry nNum and parents it under the unit grid. It
	/// returns false when the icon should not be shown.
	/// </summary>
	private bool CreateListObjElem(int nNum)
	{
		bool		bObjCreate	= true;

		m_SortListUnit[nNum].m_UnitObject			= (GameObject)GameObject.Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon084) as GameObject;
		m_SortListUnit[nNum].m_UnitObject.transform.parent			= m_DragNGUIGlidObjUnit.transform;
		m_SortListUnit[nNum].m_UnitObject.transform.localScale		= new Vector3(1, 1, 1);
		m_SortListUnit[nNum].m_UnitObject.transform.localPosition	= new Vector3(0, 0, 1);
		// The icon parts component is added at runtime and set to the 84 size, and the page setup
		// and sort code then use it through m_UnitIconParts.
		m_SortListUnit[nNum].m_UnitIconParts			= m_SortListUnit[nNum].m_UnitObject.AddComponent<MainMenuPartsCharaIcon>();
		m_SortListUnit[nNum].m_UnitIconParts.m_CharaIconType				= MainMenuPartsCharaIcon.CHARAICON.SIZE_084;

		// The drag panel component is added by name, and the visibility switch is tied to the unit
		// drag panel.
		UnityUtil.AddComponent(m_SortListUnit[nNum].m_UnitObject, "UIDragPanelContents");
		m_SortListUnit[nNum].m_UnitIconParts.SetupVisibleSwitch(m_SortListUnit[nNum].m_UnitObject, m_DragNGUIDragPanelObjUnit);

		m_SortListUnit[nNum].m_UnitIconParts.SetObjectIconAlpha(m_SortListUnit[nNum].m_UnitMasterData);

		if(m_SortListUnit[nNum].m_CharaFavorite == true)
		{
			m_SortListUnit[nNum].m_UnitIconParts.SetObjectFavorite();
		}
		// A nonzero link_info shows the link mark; otherwise any link mark is removed.
		if(m_SortListUnit[nNum].m_UnitStruct.link_info != 0)
		{
			m_SortListUnit[nNum].m_UnitIconParts.SetObjectLink(m_SortListUnit[nNum].m_UnitStruct, null);
		}
		else
		{
			m_SortListUnit[nNum].m_UnitIconParts.DelObjectLink();
		}

// チュートリアル中なので　シークレット時のチュートリアルキャラはUIに出さない
		if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.TutorialChkGroupActive(TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND))
		{
			// These defaults stay in place when first_select_num matches none of the three listed
			// types.
			uint		nLowTarget		= (uint)CHARA_ID.KAZUYA;
			uint		nMidTarget		= (uint)CHARA_ID.HARUKA;
			uint		nHighTarget		= (uint)CHARA_ID.OBORO;
			switch((PlayerProfileIconData.TYPE)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
			{
			case PlayerProfileIconData.TYPE.LOW:
				nLowTarget			= (uint)CHARA_ID.KAZUYA;
				break;
			case PlayerProfileIconData.TYPE.MEAN_SIX_SIDES:
				nLowTarget			= (uint)CHARA_ID.HORO;
				break;
			case PlayerProfileIconData.TYPE.QUEEN:
				nLowTarget			= (uint)CHARA_ID.SUZUKA;
				break;
			}
			switch((PlayerProfileIconData.TYPE)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
			{
			case PlayerProfileIconData.TYPE.LOW:
				nMidTarget			= (uint)CHARA_ID.HARUKA;
				break;
			case PlayerProfileIconData.TYPE.MEAN_SIX_SIDES:
				nMidTarget			= (uint)CHARA_ID.MORIO;
				break;
			case PlayerProfileIconData.TYPE.QUEEN:
				nMidTarget			= (uint)CHARA_ID.TSUBAKI;
				break;
			}
			switch((PlayerProfileIconData.TYPE)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
			{
			case PlayerProfileIconData.TYPE.LOW:
				nHighTarget			= (uint)CHARA_ID.OBORO;
				break;
			case PlayerProfileIconData.TYPE.MEAN_SIX_SIDES:
				nHighTarget			= (uint)CHARA_ID.TATTSU;
				break;
			case PlayerProfileIconData.TYPE.QUEEN:
				nHighTarget			= (uint)CHARA_ID.YUKI;
				break;
			}
			// While the unit-blend tutorial group is active, a unit whose id is one of the three
			// targets is detached and reported as not created, so the caller leaves it unenabled.
			if(m_SortListUnit[nNum].m_UnitStruct.id == nLowTarget || m_SortListUnit[nNum].m_UnitStruct.id == nMidTarget || m_SortListUnit[nNum].m_UnitStruct.id == nHighTarget)
			{
				bObjCreate		= false;
				m_SortListUnit[nNum].m_UnitObject.transform.parent							= null;
			}
		}
		return bObjCreate;
	}

	/// <summary>
	/// リストを変更する。
	/// </summary>
	private void ChangeListFriend()
	{
		// Same gate as ChangeListUnit, but it checks m_ButtonListFriendSwitch and the friend
		// prev/next objects.
		if(Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			// リリースが一致した場合ページ送りフラグを送る
			if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
			{
				// リストのスイッチが入っていない場合
				if(m_ButtonListFriendSwitch == false)
				{
					// ページ送りするかどうか
					int	nPage						= 0;

					{
						if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTFRIEND_PREV])
						{
							nPage						= -1;
						}
						if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_LISTFRIEND_NEXT])
						{
							nPage						= 1;
						}
					}

					// ページめくり
					if(nPage != 0)
					{
						// ページ数が1以下なら処理をしない
						if(m_ListFriendNum <= 1)
						{
							// SE
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
							return;
						}

						// m_FilterSelectElementFriend set to -1 means unfiltered paging.
						// m_PremiumListActive chooses between the premium and normal friend lists.
						if(MainMenuParam.m_FilterSelectElementFriend == -1)
						{
							// ページめくり
							SetupCurrentListFriend(m_ListFriendCurrent + nPage, m_PremiumListActive, false);
						}
						else
						{
							// ページめくり
							SetupCurrentListFriend(m_ListFriendCurrent + nPage, m_PremiumListActive, true);
						}

						// SE
						SoundUtil.PlaySE(SEID.SE_MENU_OK);

						ResetFadeTiming();
					}
				}
			}
		}
	}

	/// <summary>
	/// フレンドリストの状態をセットアップする。
	/// </summary>
	//	[param]	nListFriendNum
	//			リストのブロック
	//	[param]	bPremium
	//			プレミアムリストか
	//	[param]	bFilter
	//			絞込みリストを使うか
	private void SetupCurrentListFriend(int nListFriendNum, bool bPremium, bool bFilter)
	{
		// 全体の数を作ってしまう
		int		nFriendStateCnt			= 0;
		// The page total comes from GetFriendListStateCnt over the filter list or the full list,
		// depending on bFilter.
		if(bFilter == true)
		{
			nFriendStateCnt			= GetFriendListStateCnt(m_FriendFilterList);
		}
		else
		{
			nFriendStateCnt			= GetFriendListStateCnt(m_SortListFriend);
		}
		m_ListFriendNum			= MainMenuUtil.GetListPageMaxNo(nFriendStateCnt, 100, ref m_FriendObjPrev, ref m_FriendObjNext);

		// 現在のリストのブロックが最大数を超えているなら最初へ
		if(nListFriendNum >= m_ListFriendNum)
		{
			// Same wrap rule as the unit list: past the end goes to page 0, and below 0 goes to
			// the last page.
			nListFriendNum			= 0;
		}
		// マイナスの場合は最大数へ
		else if(nListFriendNum < 0)
		{
			nListFriendNum			= m_ListFriendNum - 1;
		}
		m_ListFriendCurrent		= nListFriendNum;

		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LISTFRIEND_GROUP_RATE], string.Format(GameTextUtil.GetText("PAGE_NUM_RATE"), m_ListFriendCurrent + 1, m_ListFriendNum));

		// 全て解除
		for(int i = 0; i < m_SortListFriend.m_BufferSize; ++i)
		{
			// Detach all icons before choosing the page.
			if(m_SortListFriend[i].m_UnitObject == null)
			{
				continue;
			}
			m_SortListFriend[i].m_UnitObject.transform.parent	= null;
		}

		// The window math is the same as on the unit side, with nFriendStateCnt in place of
		// nMaxSort.
		int	nStart							= m_ListFriendCurrent * 100;
		int	nEnd							= nFriendStateCnt - (m_ListFriendCurrent + 1) * 100;
		if(nEnd							< 0)
		{
			nEnd						= 0;
		}

		int	nChkMax							= nFriendStateCnt;
		bool	bFindCheck					= false;
		for(int i = m_SortListFriend.m_BufferSize - 1; i >= 0; --i)
		{
			// Unlike the unit side, no icon is created here. Entries without an object are
			// skipped, and they do not decrement nChkMax.
			if(m_SortListFriend[i].m_UnitObject == null)
			{
				continue;
			}

			bFindCheck						= false;
			// In premium mode only FRIEND_STATE_PREMIUM entries are considered; otherwise those
			// entries are excluded. Excluded entries are disabled without decrementing nChkMax, so
			// the counter runs over the shown kind only.
			if(bPremium == true)
			{
				if(m_SortListFriend[i].m_FriendStruct.friend_state != (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM)
				{
					UnityUtil.SetObjectEnabled(m_SortListFriend[i].m_UnitObject, false);
					continue;
				}
			}
			else
			{
				if(m_SortListFriend[i].m_FriendStruct.friend_state == (uint)ServerDataDefine.FRIEND_STATE.FRIEND_STATE_PREMIUM)
				{
					UnityUtil.SetObjectEnabled(m_SortListFriend[i].m_UnitObject, false);
					continue;
				}
			}

			if(bFilter == true)
			{
				for(int i_sub = m_FriendFilterList.m_BufferSize - 1; i_sub >= 0; --i_sub)
				{
					if(m_SortListFriend[i].m_UnitMasterData.fix_id == m_FriendFilterList[i_sub].m_UnitMasterData.fix_id)
					{
						bFindCheck					= true;
						break;
					}
				}
				--nChkMax;
			}
			else
			{
				bFindCheck					= true;
				--nChkMax;
			}

			if((nChkMax >= nEnd)
			&& (nChkMax < nFriendStateCnt - nStart)
			&& (bFindCheck == true))
			{
				// An in-window entry is re-attached to the friend grid, reset, filled with icon
				// parts and enabled.
				m_SortListFriend[i].m_UnitObject.transform.parent			= m_DragNGUIGlidObjFriend.transform;
				m_SortListFriend[i].m_UnitObject.transform.localScale		= new Vector3(1, 1, 1);
				m_SortListFriend[i].m_UnitObject.transform.localPosition	= new Vector3(0, 0, 0);
				MainMenuListSort.AddPartsToUnitIcon(m_SortListFriend[i].m_UnitIconParts, m_SortListFriend[i].m_FriendStruct.unit, m_SortListFriend[i].m_FriendStruct, m_SortListFriend[i].m_UnitMasterData);

				UnityUtil.SetObjectEnabled(m_SortListFriend[i].m_UnitObject, true);
			}
			else
			{
				// Entries outside the window, or not in the filter list, stay detached and
				// disabled.
				UnityUtil.SetObjectEnabled(m_SortListFriend[i].m_UnitObject, false);
			}
		}

		// ソートフィルターグリッド再配置
		GlidRefreshFriend();
	}
}
