/*
 * Builds 64-bit sort keys and filter decisions for unit and friend icon lists, and sets the value
 * shown on each icon. SortUnitNum reads the shared MainMenuParam.m_SortTypeCommon and hands off to
 * one key builder. Friend rules are used when a friend record is given, the VerForm rules (party
 * flag in the top bits) when bPartyChk is set, and the plain owned-unit rules otherwise. Each key
 * packs fields at fixed bit offsets, so comparing two ulongs orders by the highest field first,
 * usually falling back to draw_id. Filter builders and Check functions read filter selections from
 * MainMenuParam statics, so those must be set before keys are built, and AddPartsToUnitIcon uses
 * the same sort type to pick the icon readout.
 */
using UnityEngine;

using ServerDataDefine;



// ==========================================
// 共通パーツアイテム描画部品 ソート用class
// ==========================================

public static class MainMenuListSort
{
	// ==========================================
	// ソートロジック関数群
	// ==========================================
	// ソートルール　所持解放ユニット（UnitID、レベル)
	public static int SortUnitFromID(PacketStructUnit cUnit0 , PacketStructUnit cUnit1)
	{
		// Orders by id ascending, then by level descending. For two units with id 5 at levels 10
		// and 20, the first call returns 1, so the level-20 unit comes first. It returns 0 only
		// when both id and level match, which fits the Comparison<PacketStructUnit> shape expected
		// by List.Sort.
		if(cUnit0.id > cUnit1.id)
			return 1;
		if(cUnit0.id < cUnit1.id)
			return -1;
		if(cUnit0.level < cUnit1.level)
			return 1;
		if(cUnit0.level > cUnit1.level)
			return -1;
		return 0;
	}

	// パーツにパラメータを加算　Lv　（フレンドリスト））
	public static void FriendPartsLevel(MainMenuPartsCharaIcon cParts , PacketStructUnit cUnit , MasterDataParamChara cCharaMasterData)
	{
		// A null icon part means there is nothing to update, so every readout helper returns early
		// and leaves the icon as it was.
		if(cParts==null) return;

		// The plus value is the sum of the hp and pow bonus points. The sum is assigned to uint
		// without a cast, so both fields are unsigned-compatible; with add_hp 12 and add_pow 8 the
		// icon shows +20.
		uint nPlus = (cUnit.add_hp + cUnit.add_pow);
		uint nLv = (uint)cUnit.level;
		// The level cap comes from master data, not from the unit packet, so it is the species'
		// level_max and not a per-unit cap.
		uint nLvMax = (uint)cCharaMasterData.level_max;

		cParts.SetObjectLevelAndPlus(nLv , nLvMax , nPlus);
	}
	// パーツにパラメータを加算　Rank　（フレンドリスト））
	public static void FriendPartsRank(MainMenuPartsCharaIcon cParts , PacketStructFriend cFriendA)
	{
		// Shows the friend's user_rank in place of level. The plus value comes from cFriendA.unit,
		// so the friend record and its unit must both be non-null.
		if(cParts==null) return;
		
		uint nPlus = (cFriendA.unit.add_pow + cFriendA.unit.add_hp);
		uint nRank = (uint)cFriendA.user_rank;

		cParts.SetObjectRankAndPlus(nRank , nPlus);
	}

	// パーツにコストを加算　（フレンドリスト）
	public static void FriendPartsCost(MainMenuPartsCharaIcon cParts , PacketStructUnit cUnit ,PacketStructFriend cFriend, MasterDataParamChara cCharaMasterData)
	{
		if(cParts==null) return;

		// The plus value is computed here, the same way as in the other readouts, so the cost icon
		// carries the bonus total too.
		uint nPlus = (uint)(cUnit.add_hp + cUnit.add_pow);
		uint nCost = (uint)cCharaMasterData.party_cost;
		// リンクユニット用計算式を加算
		if(cUnit.link_info==1)
		{
			// When link_info is 1, the linked unit's cost from CharaLinkUtil is added on top of
			// master party_cost. SortCreateID_UnitCost uses the same sum, so the shown cost and
			// the sort key agree: party_cost 15 plus a link cost of 3 shows 18.
			nCost += (uint)CharaLinkUtil.GetLinkUnitCost(cUnit);
		}

		cParts.SetObjectCostAndPlus(nCost , nPlus);
	}

	// パーツに攻撃力を加算　（フレンドリスト、所持ユニットリスト）
	public static void FriendPartsPow(MainMenuPartsCharaIcon cParts , PacketStructUnit cUnit ,PacketStructFriend cFriend, MasterDataParamChara cCharaMasterData)
	{
		if(cParts==null) return;

		CharaOnce cCharaPack = new CharaOnce();
		PacketStructUnit cChara = null;
		PacketStructUnit cCharaLink = null;
		// With a friend record, the unit and link unit both come from the packet. Without one, the
		// link unit is looked up by link_unique_id from the owned units, which may return null.
		if(cFriend!=null)
		{
			cChara = cFriend.unit;
			cCharaLink = cFriend.unit_link;
		}else{
			cChara = cUnit;
			cCharaLink = CharaLinkUtil.GetLinkUnit(cUnit.link_unique_id);
		}
		// パラメータの計算
		if(cCharaLink!=null && cChara.link_info==1)
		{
			// Link stats count only when a link unit was found and link_info is 1. In every other
			// case the five link arguments are zero, so CharaOnce computes the unit on its own.
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cChara.level,
											(int)cChara.limitbreak_lv,
											(int)cChara.add_pow,
											(int)cChara.add_hp,
											cCharaLink.id,
											(int)cCharaLink.level,
											(int)cCharaLink.add_pow,
											(int)cCharaLink.add_hp,
											(int)cChara.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cChara.level,
											(int)cChara.limitbreak_lv,
											(int)cChara.add_pow,
											(int)cChara.add_hp,
											0 , 0, 0, 0, 0);
		}

		// The bonus total is taken from cUnit rather than the resolved cChara, so callers passing
		// a friend record are expected to pass that friend's unit as cUnit.
		uint nPlus = (uint)(cUnit.add_pow + cUnit.add_hp);
		// m_CharaPow is valid only after CharaSetupFromParam has filled cCharaPack. The cast to
		// uint assumes the computed power is not negative.
		cParts.SetObjectAtkAndPlus((uint)cCharaPack.m_CharaPow , nPlus);
	}

	// パーツにHPを加算　（フレンドリスト）
	public static void FriendPartsHP(MainMenuPartsCharaIcon cParts , PacketStructUnit cUnit ,PacketStructFriend cFriend, MasterDataParamChara cCharaMasterData)
	{
		if(cParts==null) return;

		// Resolves the unit and its link exactly as FriendPartsPow does. Only the final readout
		// differs, using m_CharaHP instead of m_CharaPow.
		CharaOnce cCharaPack = new CharaOnce();
		PacketStructUnit cChara = null;
		PacketStructUnit cCharaLink = null;
		if(cFriend!=null)
		{
			cChara = cFriend.unit;
			cCharaLink = cFriend.unit_link;
		}else{
			cChara = cUnit;
			cCharaLink = CharaLinkUtil.GetLinkUnit(cUnit.link_unique_id);
		}
		// パラメータの計算
		if(cCharaLink!=null && cChara.link_info==1)
		{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cChara.level,
											(int)cChara.limitbreak_lv,
											(int)cChara.add_pow,
											(int)cChara.add_hp,
											cCharaLink.id,
											(int)cCharaLink.level,
											(int)cCharaLink.add_pow,
											(int)cCharaLink.add_hp,
											(int)cChara.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cChara.level,
											(int)cChara.limitbreak_lv,
											(int)cChara.add_pow,
											(int)cChara.add_hp,
											0 , 0, 0, 0, 0);
		}

		uint nPlus = (uint)(cUnit.add_pow + cUnit.add_hp);

		// HP is shown with the same pow+hp bonus total used by the power readout.
		cParts.SetObjectHpAndPlus((uint)cCharaPack.m_CharaHP , nPlus);
	}

	// パーツに加算値を加算　（所持ユニットリスト）
	public static void FriendPartsPlus(MainMenuPartsCharaIcon cParts , PacketStructUnit cUnit , MasterDataParamChara cCharaMasterData)
	{
		if(cParts==null) return;


		// The body matches FriendPartsLevel, so the Plus sort shows level, level cap and bonus
		// total on the icon.
		uint nPlus = (cUnit.add_hp + cUnit.add_pow);
		uint nLv = (uint)cUnit.level;
		uint nLvMax = (uint)cCharaMasterData.level_max;

		cParts.SetObjectLevelAndPlus(nLv , nLvMax , nPlus);
	}
	
	// ==========================================
	// ソートキー関数群
	// ==========================================
	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Default(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit
		ushort nLoginTime = MainMenuUtil.GetSortNumLoginTime(cFriendA.last_play);		// 最終ログイン時間 16bit

		// Friend state starts at bit 50, login time (16 bits) fills bits 33 to 48, and draw_id
		// sits in the low bits. Friends group by state, then by login number, then by draw_id. For
		// example, state 2, login 100 and draw_id 300 give (2<<50)|(100<<33)|300. The fields stay
		// apart only while draw_id is below 2^33.
		return (((ulong)(nFriendState) << 50) | ((ulong)(nLoginTime) << 33) | (ulong)(cCharaMasterData.draw_id));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Element(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit
		byte nElement = MainMenuUtil.GetSortNumElement(cCharaMasterData.element);		// 属性 7bit

		// Element is the leading field at bit 50 and friend state drops to bit 33 as the second
		// key. draw_id breaks ties, so friends with equal element and state are ordered by
		// draw_id.
		return (((ulong)(nElement) << 50) | ((ulong)(nFriendState) << 33) | (ulong)(cCharaMasterData.draw_id));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Kind(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit
		byte nKind = MainMenuUtil.GetSortNumKind(cCharaMasterData.kind);				// 種類 5bit
		byte nSubKind = MainMenuUtil.GetSortNumKind(cCharaMasterData.sub_kind);			// 種類 5bit

		// Kind starts at bit 55 and sub-kind at bit 45 (a byte, so bits 45 to 52), and friend
		// state sits at 33. Main kind therefore outranks sub-kind, which outranks state. Both
		// kinds go through the same GetSortNumKind mapping.
		return (((ulong)(nKind) << 55) | ((ulong)(nSubKind) << 45) | ((ulong)(nFriendState) << 33) | (ulong)(cCharaMasterData.draw_id));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Favorite(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData, bool bFavorite)
	{
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit
		byte nFavorite = MainMenuUtil.GetSortNumFavorite(bFavorite);					// お気に入り 7bit

		// The favorite number from GetSortNumFavorite leads at bit 50, so favorites and
		// non-favorites form two blocks. Inside each block, order is by friend state and then
		// draw_id.
		return (((ulong)(nFavorite) << 50) | ((ulong)(nFriendState) << 33) | (ulong)(cCharaMasterData.draw_id));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Pow(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit

		// 攻撃力計算
		CharaOnce cCharaPack = new CharaOnce();
		// The friend's link unit fields are always passed here, with no link_info check, so
		// cFriendA.unit_link must be non-null for every friend given to this key.
		cCharaPack.CharaSetupFromParam(	cCharaMasterData,
										(int)cFriendA.unit.level,
										(int)cFriendA.unit.limitbreak_lv,
										(int)cFriendA.unit.add_pow,
										(int)cFriendA.unit.add_hp,
										cFriendA.unit_link.id,
										(int)cFriendA.unit_link.level,
										(int)cFriendA.unit_link.add_pow,
										(int)cFriendA.unit_link.add_hp,
										(int)cFriendA.unit.link_point );

		// Subtracting power from 999999 gives stronger units a smaller key, so ascending order
		// lists the strongest first: power 12000 gives 987999 in the upper half. Friend state in
		// the low bits breaks ties, and draw_id is not part of this key. The inversion holds only
		// while power stays at or below 999999.
		return (((ulong)(999999 - cCharaPack.m_CharaPow) << 32) | (ulong)nFriendState);
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_HP(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		// Builds the same CharaOnce setup as the power key, link unit included, but reads HP for
		// the ordering.
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit

		// HP計算
		CharaOnce cCharaPack = new CharaOnce();
		cCharaPack.CharaSetupFromParam(	cCharaMasterData,
										(int)cFriendA.unit.level,
										(int)cFriendA.unit.limitbreak_lv,
										(int)cFriendA.unit.add_pow,
										(int)cFriendA.unit.add_hp,
										cFriendA.unit_link.id,
										(int)cFriendA.unit_link.level,
										(int)cFriendA.unit_link.add_pow,
										(int)cFriendA.unit_link.add_hp,
										(int)cFriendA.unit.link_point );

		// HP is inverted from 999999 just like power, so higher HP sorts first. An HP of 8500
		// becomes 991499 in bits 32 up, with friend state as the tie-break.
		return (((ulong)(999999 - cCharaPack.m_CharaHP) << 32) | (ulong)nFriendState);
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Login(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		ushort nLoginTime = MainMenuUtil.GetSortNumLoginTime(cFriendA.last_play);		// 最終ログイン時間 16bit
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit

		// The login number leads at bit 42, then friend state at 33, then draw_id. The login field
		// uses only 16 bits, so its top bit ends at 57.
		return (((ulong)(nLoginTime) << 42) | ((ulong)(nFriendState) << 33) | (ulong)(cCharaMasterData.draw_id));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_FriendStateUpdate(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		ushort nLoginTime = MainMenuUtil.GetSortNumLoginTime(cFriendA.last_play);		// 最終ログイン時間 16bit
		byte nElement = MainMenuUtil.GetSortNumElement(cCharaMasterData.element);		// 属性 7bit
		ushort nFriendState = MainMenuUtil.GetSortNumFriendStateUpdate(cFriendA.friend_state_update);	// フレンド状態変更　16bit

		// The friend-state-change number leads at bit 42, element is second at bit 32, and login
		// time fills the low 16 bits; draw_id is not used. SortUnitNum uses this key for both
		// StateChange and CategoryResult.
		return (((ulong)(nFriendState) << 42) | ((ulong)(nElement) << 32) | (ulong)(nLoginTime));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Rank(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		// Inverting rank from 9999 puts higher ranks first: rank 150 becomes 9849. The short is
		// sign-extended when cast to ulong, so the ordering holds only while user_rank is at most
		// 9999.
		short nRank = (short)(9999 - cFriendA.user_rank);								// ランク
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit

		return (((ulong)(nRank) << 42) | ((ulong)(nFriendState) << 33) | (ulong)(cCharaMasterData.draw_id));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Level(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		// Unsigned subtraction puts higher levels first: level 40 becomes 60. A level above 100
		// would wrap to a value near 2^32.
		uint level = 100 - cFriendA.unit.level;								// 	レベル 7bit
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit

		return (((ulong)(level) << 42) | ((ulong)(nFriendState) << 33) | (ulong)(cCharaMasterData.draw_id));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Rare(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		// Inverting rarity from 7 puts higher rarities first: rare 5 becomes 2 at bit 42. The int
		// is cast straight to ulong, so a rare above 7 would give a very large key.
		int level = 7 - cCharaMasterData.rare;								// 	レア
		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit

		return (((ulong)(level) << 42) | ((ulong)(nFriendState) << 33) | (ulong)(cCharaMasterData.draw_id));
	}

	// ソートルール　フレンドユニットリスト
	public static ulong SortFriendCreateID_Filter(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData)
	{
		// 属性抽出
		byte nElement = 9;
		// Each match flag starts at 9 and drops to 1 when the unit passes. In an ascending sort,
		// matching units therefore come before units that fail the filter.
		byte nKind = 9;
		byte nKindSub = 9;
		// A null or empty element selection counts as all elements, and so does a first entry of 0
		// or less. Otherwise entries are read until the first one that is 0 or less, and any entry
		// equal to the unit's element marks a match; duplicate entries simply set the same flag
		// again.
		if (MainMenuParam.m_DialogFilterSelectElement != null &&
			MainMenuParam.m_DialogFilterSelectElement.Length > 0)
		{
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectElement.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectElement[i]<=0){
					if(i==0) nElement = 1; // 全属性　対象
					break;
				}
				if (cCharaMasterData.element == MainMenuParam.m_DialogFilterSelectElement[i])
					nElement = 1;
			}
		}
		else
			nElement = 1;
		// 種類抽出
		if (MainMenuParam.m_DialogFilterSelectKind != null &&
			MainMenuParam.m_DialogFilterSelectKind.Length > 0)
		{
			// Kind follows the same rules as element: an empty selection, or a first entry of 0 or
			// less, lets every kind pass.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKind.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKind[i]<=0){
					if(i==0) nKind = 1;  // 全種類　対象
					break;
				}
				if (cCharaMasterData.kind == MainMenuParam.m_DialogFilterSelectKind[i])
					nKind = 1;
			}
		}
		else
			nKind = 1;
		// 種類サブ抽出
		if (MainMenuParam.m_DialogFilterSelectKindSub != null &&
			MainMenuParam.m_DialogFilterSelectKindSub.Length > 0)
		{
			// Sub-kind has no all-kinds case, so an empty selection leaves nKindSub at 9. The loop
			// stops at the first match or at the first entry of 0 or less.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKindSub.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKindSub[i]<=0){
					break;
				}
				if (cCharaMasterData.sub_kind == MainMenuParam.m_DialogFilterSelectKindSub[i])
				{
					nKindSub = 1;
					break;
				}
			}
		}
		// 並び替え項目
		CharaOnce cCharaPack = new CharaOnce();
		// The filter's secondary key needs computed stats, so the unit is set up with its link
		// unit exactly as in the power and HP keys.
		cCharaPack.CharaSetupFromParam(	cCharaMasterData,
										(int)cFriendA.unit.level,
										(int)cFriendA.unit.limitbreak_lv,
										(int)cFriendA.unit.add_pow,
										(int)cFriendA.unit.add_hp,
										cFriendA.unit_link.id,
										(int)cFriendA.unit_link.level,
										(int)cFriendA.unit_link.add_pow,
										(int)cFriendA.unit_link.add_hp,
										(int)cFriendA.unit.link_point );
		int nFilterPriority = 0;
		// m_DialogFilterSelectPriority picks the secondary key. 1 means power and 2 means HP, each
		// taken from 999999. 3 means level taken from 100. Any other value means rarity taken from
		// 7, so larger values always sort first.
		if(MainMenuParam.m_DialogFilterSelectPriority==1){
			nFilterPriority = 999999 - cCharaPack.m_CharaPow;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==2){
			nFilterPriority = 999999 - cCharaPack.m_CharaHP;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==3){
			nFilterPriority = 100 - cCharaPack.m_CharaLevel;
		}else{
			nFilterPriority = 7 - cCharaMasterData.rare;
		}

		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit

		// Fields are added at offsets 56 (element), 48 (kind), 40 (sub-kind), 24 (priority), 16
		// (friend state) and 0 (draw_id). Each value must stay below the gap to the next field up;
		// for instance draw_id must be under 65536. Example: 1, 1, 9, rare key 2, state 3 and
		// draw_id 100 give (1<<56)+(1<<48)+(9<<40)+(2<<24)+(3<<16)+100.
		return (((ulong)(nElement) << 56) + ((ulong)(nKind) << 48) + ((ulong)(nKindSub) << 40) + ((ulong)(nFilterPriority) << 24) + ((ulong)(nFriendState) << 16) + (ulong)(cCharaMasterData.draw_id) );
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_UnitID(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// draw_id fills the upper half and the inverted level the lower half. Same-species units
		// group together with the highest level first: draw_id 250 at level 30 gives (250<<32)|70.
		return (((ulong)(cCharaMasterData.draw_id) << 32) | (ulong)(100 - cUnitA.level));	// モンスター情報ID + レベル
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_GetTime(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// The number from GetSortNumUnitGetTime leads at bit 32, and draw_id breaks ties between
		// units with the same number.
		uint nGetTime = MainMenuUtil.GetSortNumUnitGetTime(cUnitA.get_time);	// 取得日時

		return (((ulong)(nGetTime) << 32) | (ulong)(cCharaMasterData.draw_id));	// 取得順
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_Element(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// The element number leads at bit 50 and draw_id fills the low bits. The returned short is
		// widened to ulong before the shift.
		short nElement = MainMenuUtil.GetSortNumElement(cCharaMasterData.element);	// 属性 7bit

		return (((ulong)(nElement) << 50) | (ulong)(cCharaMasterData.draw_id));	// 属性
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_Kind(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		byte nKind = MainMenuUtil.GetSortNumKind(cCharaMasterData.kind);				// 種類
		byte nSubKind = MainMenuUtil.GetSortNumKind(cCharaMasterData.sub_kind);			// 種類サブ

		// Kind sits at bit 50 and sub-kind at bit 40, so main kind outranks sub-kind. draw_id
		// orders units that share both.
		return (((ulong)(nKind) << 50) | ((ulong)(nSubKind) << 40) | (ulong)(cCharaMasterData.draw_id));	// 種類
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_Favorite(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bFavorite)
	{
		byte nFavorite = MainMenuUtil.GetSortNumFavorite(bFavorite);	// お気に入り 7bit

		// Favorite number at bit 50 splits the list into favorite and non-favorite blocks, with
		// draw_id ordering each block.
		return (((ulong)(nFavorite) << 50) | (ulong)(cCharaMasterData.draw_id));	// お気に入り
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_Pow(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// 攻撃力算出
		CharaOnce cCharaPack = new CharaOnce();
		// Owned units use the shorter CharaSetupFromParam overload, which takes the link by
		// link_unique_id and link_point instead of the link unit's stats. Units with link_info
		// other than 1 pass 0 for both.
		if(cUnitA.link_info==1){
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											(long)cUnitA.link_unique_id,
											cUnitA.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											0 , 0 );
		}

		// Power is inverted from 999999 into the upper 32 bits, so the strongest units come first,
		// and draw_id settles ties.
		return (((ulong)(999999 - cCharaPack.m_CharaPow) << 32) | (ulong)(cCharaMasterData.draw_id));	// 攻撃力
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_HP(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// HP算出
		CharaOnce cCharaPack = new CharaOnce();
		// Stat setup matches SortCreateID_Pow, including the link branch; only the field read
		// afterwards differs.
		if(cUnitA.link_info==1){
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											(long)cUnitA.link_unique_id,
											cUnitA.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											0 , 0 );
		}

		// HP is inverted from 999999 into the upper half, so the highest HP comes first; for
		// example, 8500 becomes 991499.
		return (((ulong)(999999 - cCharaPack.m_CharaHP) << 32) | (ulong)(cCharaMasterData.draw_id));	// HP
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_Plus(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// Inverting the bonus total from 9999 puts larger totals first: pow 30 plus hp 20 gives
		// 9949. Because this is unsigned, a total above 9999 wraps to a value near 2^32.
		uint nPlus = 9999 - ((uint)(cUnitA.add_pow + cUnitA.add_hp));

		return (((ulong)(nPlus) << 32) | (ulong)(cCharaMasterData.draw_id));	// 加算値
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_UnitCost(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		int nCost = 0;
		// リンクユニットの場合コスト数値にリンクユニットによって決まるモンスターコスト分＋されているため注意
		if(cUnitA.link_info==1){
			// A linked unit's cost includes the link cost from CharaLinkUtil, so it sorts by the
			// same total that FriendPartsCost shows.
			nCost = cCharaMasterData.party_cost + (CharaLinkUtil.GetLinkUnitCost(cUnitA));
		}else{
			nCost = cCharaMasterData.party_cost;
		}
		
		// Cost is not inverted, so cheaper units get smaller keys and come first: party_cost 15
		// plus link cost 3 gives 18 in bits 32 up.
		return (((ulong)(nCost) << 32) | (ulong)(cCharaMasterData.draw_id));	// コスト
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_Level(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// Level is read from CharaOnce after setup rather than straight from the packet, so the
		// sort uses the level CharaOnce derives.
		CharaOnce cCharaPack = new CharaOnce();
		if(cUnitA.link_info==1){
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											(long)cUnitA.link_unique_id,
											cUnitA.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											0 , 0 );
		}
		// 100 minus the computed level puts the highest level first; level 99 gives 1 in the upper
		// half.
		return (((ulong)(100 - cCharaPack.m_CharaLevel) << 32) | (ulong)(cCharaMasterData.draw_id));	// レベル
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_Rare(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// Rarity inverted from 7 puts the rarest first, with draw_id ordering units of equal
		// rarity.
		int nRare = 7 - cCharaMasterData.rare;

		return (((ulong)(nRare) << 32) | (ulong)(cCharaMasterData.draw_id));	// レア
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_Filter(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData)
	{
		// 属性抽出
		byte nElement = 9;
		// The match flags follow the same 9 and 1 scheme as the friend filter, so units that pass
		// every test sort ahead of those that fail any of them.
		byte nKind = 9;
		byte nKindSub = 9;
		// Element selection rules are the same as in the friend filter. A null or empty list, or a
		// first entry of 0 or less, lets every element pass.
		if (MainMenuParam.m_DialogFilterSelectElement != null &&
			MainMenuParam.m_DialogFilterSelectElement.Length > 0)
		{
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectElement.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectElement[i]<=0){
					if(i==0) nElement = 1; // 全属性　対象
					break;
				}
				if (cCharaMasterData.element == MainMenuParam.m_DialogFilterSelectElement[i])
					nElement = 1;
			}
		}
		else
			nElement = 1;
		// 種類抽出
		if (MainMenuParam.m_DialogFilterSelectKind != null &&
			MainMenuParam.m_DialogFilterSelectKind.Length > 0)
		{
			// Kind is read the same way as element, with an empty or non-positive first entry
			// meaning all kinds pass.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKind.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKind[i]<=0){
					if(i==0) nKind = 1;  // 全種類　対象
					break;
				}
				if (cCharaMasterData.kind == MainMenuParam.m_DialogFilterSelectKind[i])
					nKind = 1;
			}
		}
		else
			nKind = 1;
		// 種類サブ抽出
		if (MainMenuParam.m_DialogFilterSelectKindSub != null &&
			MainMenuParam.m_DialogFilterSelectKindSub.Length > 0)
		{
			// Sub-kind passes only on an explicit match, and an empty selection leaves it at 9.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKindSub.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKindSub[i]<=0){
					break;
				}
				if (cCharaMasterData.sub_kind == MainMenuParam.m_DialogFilterSelectKindSub[i])
				{
					nKindSub = 1;
					break;
				}
			}
		}
		// 並び替え項目
		CharaOnce cCharaPack = new CharaOnce();
		// Stat setup is the same as in the owned-unit power key, so linked units are measured with
		// their link unit.
		if(cUnitA.link_info==1){
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											(long)cUnitA.link_unique_id,
											cUnitA.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											0 , 0 );
		}
		int nFilterPriority = 0;
		// Unlike the friend version, only values 1 to 4 set a priority. Any other value leaves it
		// 0, so ordering falls straight to draw_id.
		if(MainMenuParam.m_DialogFilterSelectPriority==1){
			nFilterPriority = 999999 - cCharaPack.m_CharaPow;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==2){
			nFilterPriority = 999999 - cCharaPack.m_CharaHP;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==3){
			nFilterPriority = 100 - cCharaPack.m_CharaLevel;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==4){
			nFilterPriority = 7 - cCharaMasterData.rare;
		}
		// Fields are added at offsets 48 (element), 40 (kind), 32 (sub-kind), 16 (priority) and 0
		// (draw_id), with no friend state. Each value must stay below the gap to the next field;
		// draw_id in particular must be under 65536.
		return (((ulong)(nElement) << 48) + ((ulong)(nKind) << 40) + ((ulong)(nKindSub) << 32) + ((ulong)(nFilterPriority) << 16) + (ulong)(cCharaMasterData.draw_id) );
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_UnitID(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		// The party-assignment flag is placed at bit 55 in every VerForm key, so party assignment
		// outranks the chosen sort field.
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit

		// The party flag is at bit 55, draw_id at bit 22 and the inverted level in the low bits.
		// draw_id 250 at level 30 gives (flag<<55)+(250<<22)+70. The level field has 22 bits, and
		// draw_id must stay below 2^33 to keep clear of the flag.
		return (((ulong)(nPartyAssign) << 55) + ((ulong)(cCharaMasterData.draw_id) << 22) + (ulong)(100 - cUnitA.level));	// パーティアサイン状態 + レベル
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_GetTime(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit
		uint nGetTime = MainMenuUtil.GetSortNumUnitGetTime(cUnitA.get_time);	// 取得日時

		// The party flag leads, then the acquisition number at bit 32, then draw_id, matching
		// SortCreateID_GetTime under the flag.
		return (((ulong)(nPartyAssign) << 55) + ((ulong)(nGetTime) << 32) + (ulong)(cCharaMasterData.draw_id));	// 取得順
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_Element(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit
		short nElement = MainMenuUtil.GetSortNumElement(cCharaMasterData.element);	// 属性 7bit

		// The element number moves down to bit 32 so it sits below the party flag, and draw_id
		// fills the low bits.
		return (((ulong)(nPartyAssign) << 55) + ((ulong)(nElement) << 32) + (ulong)(cCharaMasterData.draw_id));	// 属性
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_Kind(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit
		byte nKind = MainMenuUtil.GetSortNumKind(cCharaMasterData.kind);				// 種類
		byte nSubKind = MainMenuUtil.GetSortNumKind(cCharaMasterData.sub_kind);			// 種類サブ

		// Kind is at bit 42 and sub-kind at bit 33, shifted down from the plain version so that
		// both fit below the party flag at 55.
		return (((ulong)(nPartyAssign) << 55) | ((ulong)(nKind) << 42) | ((ulong)(nSubKind) << 33) | (ulong)(cCharaMasterData.draw_id));	// 種類
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_Favorite(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bFavorite, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit
		byte nFavorite = MainMenuUtil.GetSortNumFavorite(bFavorite);	// お気に入り 7bit

		// The favorite number sits at bit 32 under the party flag, so favorites group within each
		// party-assignment block.
		return (((ulong)(nPartyAssign) << 55) | ((ulong)(nFavorite) << 32) | (ulong)(cCharaMasterData.draw_id));	// お気に入り
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_Pow(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit

		// 攻撃力算出
		CharaOnce cCharaPack = new CharaOnce();
		// The setup is the same as SortCreateID_Pow, so linked units include their link unit in
		// the power used for ordering.
		if(cUnitA.link_info==1){
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											(long)cUnitA.link_unique_id,
											cUnitA.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											0 , 0 );
		}

		// Power is inverted from 999999 at bit 32 under the party flag; 999999 needs 20 bits,
		// which reaches bit 51 and stays below 55.
		return (((ulong)(nPartyAssign) << 55) + ((ulong)(999999 - cCharaPack.m_CharaPow) << 32) + (ulong)(cCharaMasterData.draw_id));	// 攻撃力
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_HP(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit

		// HP算出
		CharaOnce cCharaPack = new CharaOnce();
		// The HP setup mirrors the power key, link branch included.
		if(cUnitA.link_info==1){
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											(long)cUnitA.link_unique_id,
											cUnitA.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											0 , 0 );
		}

		// HP is inverted from 999999 at bit 32, under the party flag, so the highest HP sorts
		// first within each block.
		return (((ulong)(nPartyAssign) << 55) + ((ulong)(999999 - cCharaPack.m_CharaHP) << 32) + (ulong)(cCharaMasterData.draw_id));	// HP
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_Plus(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit
		// The bonus total is inverted from 9999 as in SortCreateID_Plus, so it wraps the same way
		// for totals above 9999.
		uint nPlus = 9999 - ((uint)(cUnitA.add_pow + cUnitA.add_hp));

		return (((ulong)(nPartyAssign) << 55) + ((ulong)(nPlus) << 32) + (ulong)(cCharaMasterData.draw_id));	// 加算値
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_UnitCost(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit

		int nCost = 0;
		// リンクユニットの場合コスト数値にリンクユニットによって決まるモンスターコスト分＋されているため注意
		if(cUnitA.link_info==1){
			// The link cost is added for linked units so that the key matches the cost that
			// FriendPartsCost shows.
			nCost = cCharaMasterData.party_cost + (CharaLinkUtil.GetLinkUnitCost(cUnitA));
		}else{
			nCost = cCharaMasterData.party_cost;
		}
		
		// Cost is left uninverted at bit 32 under the party flag, so the cheapest units come first
		// within each block.
		return (((ulong)(nPartyAssign) << 55) + ((ulong)(nCost) << 32) + (ulong)(cCharaMasterData.draw_id));	// コスト
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_Level(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit

		// Level comes from CharaOnce after setup, the same way as in SortCreateID_Level.
		CharaOnce cCharaPack = new CharaOnce();
		if(cUnitA.link_info==1){
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											(long)cUnitA.link_unique_id,
											cUnitA.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											0 , 0 );
		}
		// 100 minus the computed level at bit 32 puts the highest level first within each party
		// block.
		return (((ulong)(nPartyAssign) << 55) + ((ulong)(100 - cCharaPack.m_CharaLevel) << 32) + (ulong)(cCharaMasterData.draw_id));	// レベル
	}

	// ソートルール　所持ユニットリスト
	public static ulong SortCreateID_VerForm_Rare(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, bool bPartyAssign)
	{
		byte nPartyAssign = MainMenuUtil.GetSortNumPartyAssign(bPartyAssign);	// パーティアサイン状態 1bit
		int nRare = 7 - cCharaMasterData.rare;

		// Rarity inverted from 7 at bit 32 puts the rarest first within each party block.
		return (((ulong)(nPartyAssign) << 55) + ((ulong)(nRare) << 32) + (ulong)(cCharaMasterData.draw_id));	// レア
	}


	// ソートルール　YourPartyリスト内　抽出対象検知用　ソートルールに存在しないので注意
	public static bool CheckFilterTarget(MasterDataParamChara cCharaMasterData)
	{
		// 属性抽出
		uint nElement = 0;
		// Here the flags are plain 0 or 1 instead of sort weights, because the result is a yes or
		// no answer rather than a key.
		uint nKind = 0;
		uint nKindSub = 0;
		bool bFilterTarget = true;
		// Element uses the same selection rules as the filter keys: an empty list, or a first
		// entry of 0 or less, means every element passes.
		if (MainMenuParam.m_DialogFilterSelectElement != null &&
			MainMenuParam.m_DialogFilterSelectElement.Length > 0)
		{
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectElement.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectElement[i]<=0){
					if(i==0) nElement = 1; // 全属性　対象
					break;
				}
				if (cCharaMasterData.element == MainMenuParam.m_DialogFilterSelectElement[i])
					nElement = 1;
			}
		}
		else
			nElement = 1;
		// 種類抽出
		if (MainMenuParam.m_DialogFilterSelectKind != null &&
			MainMenuParam.m_DialogFilterSelectKind.Length > 0)
		{
			// Kind passes when the kind selection is empty, when its first entry is 0 or less, or
			// on an explicit match.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKind.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKind[i]<=0){
					if(i==0) nKind = 1;  // 全種類　対象
					break;
				}
				if (cCharaMasterData.kind == MainMenuParam.m_DialogFilterSelectKind[i])
					nKind = 1;
			}
		}
		else
			nKind = 1;
		// 種類サブ抽出
		if (MainMenuParam.m_DialogFilterSelectKindSub != null &&
			MainMenuParam.m_DialogFilterSelectKindSub.Length > 0)
		{
			// Sub-kind passes only on an explicit match before the first entry of 0 or less.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKindSub.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKindSub[i]<=0){
					break;
				}
				if (cCharaMasterData.sub_kind == MainMenuParam.m_DialogFilterSelectKindSub[i])
				{
					nKindSub = 1;
					break;
				}
			}
		}

		// A unit passes when its element matches and either kind or sub-kind matches. Kind and
		// sub-kind are alternatives, so a sub-kind match passes a unit even when its main kind was
		// not selected.
		if(nElement == 1 && ( nKind == 1 || nKindSub == 1 ))
			bFilterTarget = true;
		else
			bFilterTarget = false;

		return bFilterTarget;
	}
	// ソートルール　フレンドユニット抽出対象検知用　ソートルールに存在しないので注意
	public static ulong SortFriendCreateID_Simple_Filter(PacketStructFriend cFriendA, MasterDataParamChara cCharaMasterData, int nSortType, bool bList2 = false)
	{
		// 属性抽出
		byte nElement = 9;
		byte nKind = 9;
		byte nKindSub = 9;
		// bList2 chooses which single-element selection to compare: m_FilterSelectElementFriend or
		// m_FilterSelectElement. Any nSortType other than 99 then returns only the element flag at
		// bit 56 plus draw_id; a matching unit with draw_id 42 gets (1<<56)|42.
		if(bList2)
		{
			if(MainMenuParam.m_FilterSelectElementFriend == cCharaMasterData.element)
				nElement = 1;
		}else{
			if(MainMenuParam.m_FilterSelectElement == cCharaMasterData.element)
				nElement = 1;
		}
		// 属性のみ抽出なら早期終了
		if(nSortType!=99)
			return (((ulong)(nElement) << 56) | (ulong)(cCharaMasterData.draw_id) );

		// 種類抽出
		if (MainMenuParam.m_DialogFilterSelectKind != null &&
			MainMenuParam.m_DialogFilterSelectKind.Length > 0)
		{
			// From here on the nSortType 99 path adds the dialog's kind and sub-kind tests. The
			// dialog element list is not read, because the element flag already comes from the
			// single selection above.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKind.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKind[i]<=0){
					if(i==0) nKind = 1;  // 全種類　対象
					break;
				}
				if (cCharaMasterData.kind == MainMenuParam.m_DialogFilterSelectKind[i])
					nKind = 1;
			}
		}
		else
			nKind = 1;
		// 種類サブ抽出
		if (MainMenuParam.m_DialogFilterSelectKindSub != null &&
			MainMenuParam.m_DialogFilterSelectKindSub.Length > 0)
		{
			// Sub-kind passes only on an explicit match, as in the other filters.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKindSub.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKindSub[i]<=0){
					break;
				}
				if (cCharaMasterData.sub_kind == MainMenuParam.m_DialogFilterSelectKindSub[i])
				{
					nKindSub = 1;
					break;
				}
			}
		}
		// 並び替え項目
		CharaOnce cCharaPack = new CharaOnce();
		// The friend's link unit fields are passed unconditionally, so unit_link must be non-null
		// here as well.
		cCharaPack.CharaSetupFromParam(	cCharaMasterData,
										(int)cFriendA.unit.level,
										(int)cFriendA.unit.limitbreak_lv,
										(int)cFriendA.unit.add_pow,
										(int)cFriendA.unit.add_hp,
										cFriendA.unit_link.id,
										(int)cFriendA.unit_link.level,
										(int)cFriendA.unit_link.add_pow,
										(int)cFriendA.unit_link.add_hp,
										(int)cFriendA.unit.link_point );
		// Priority 1 to 3 picks power, HP or level, and any other value falls back to rarity, as
		// in SortFriendCreateID_Filter.
		int nFilterPriority = 0;
		if(MainMenuParam.m_DialogFilterSelectPriority==1){
			nFilterPriority = 999999 - cCharaPack.m_CharaPow;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==2){
			nFilterPriority = 999999 - cCharaPack.m_CharaHP;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==3){
			nFilterPriority = 100 - cCharaPack.m_CharaLevel;
		}else{
			nFilterPriority = 7 - cCharaMasterData.rare;
		}

		byte nFriendState = MainMenuUtil.GetSortNumFriendState(cFriendA.friend_state);	// フレンド状態 7bit

		// The layout is the same as SortFriendCreateID_Filter (56, 48, 40, 24, 16, 0), so keys
		// from both functions compare on the same fields.
		return (((ulong)(nElement) << 56) + ((ulong)(nKind) << 48) + ((ulong)(nKindSub) << 40) + ((ulong)(nFilterPriority) << 24) + ((ulong)(nFriendState) << 16) + (ulong)(cCharaMasterData.draw_id) );
	}
	// ソートルール　所持ユニット抽出対象検知用　ソートルールに存在しないので注意
	public static ulong SortCreateID_Simple_Filter(PacketStructUnit cUnitA, MasterDataParamChara cCharaMasterData, int nSortType, bool bList2 = false)
	{
		// 属性抽出
		byte nElement = 9;
		byte nKind = 9;
		byte nKindSub = 9;
		// The element flag comes from a single selected element chosen by bList2. With any
		// nSortType other than 99 the key is just that flag at bit 48 plus draw_id.
		if(bList2)
		{
			if(MainMenuParam.m_FilterSelectElementFriend == cCharaMasterData.element)
				nElement = 1;
		}else{
			if(MainMenuParam.m_FilterSelectElement == cCharaMasterData.element)
				nElement = 1;
		}
		// 属性のみ抽出なら早期終了
		if(nSortType!=99)
			return (((ulong)(nElement) << 48) | (ulong)(cCharaMasterData.draw_id) );

		// 種類抽出
		if (MainMenuParam.m_DialogFilterSelectKind != null &&
			MainMenuParam.m_DialogFilterSelectKind.Length > 0)
		{
			// The kind test uses the dialog selection, so it applies only on the nSortType 99
			// path.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKind.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKind[i]<=0){
					if(i==0) nKind = 1;  // 全種類　対象
					break;
				}
				if (cCharaMasterData.kind == MainMenuParam.m_DialogFilterSelectKind[i])
					nKind = 1;
			}
		}
		else
			nKind = 1;
		// 種類サブ抽出
		if (MainMenuParam.m_DialogFilterSelectKindSub != null &&
			MainMenuParam.m_DialogFilterSelectKindSub.Length > 0)
		{
			// Sub-kind sets its flag only on an explicit match and stops at the first entry of 0
			// or less.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKindSub.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKindSub[i]<=0){
					break;
				}
				if (cCharaMasterData.sub_kind == MainMenuParam.m_DialogFilterSelectKindSub[i])
				{
					nKindSub = 1;
					break;
				}
			}
		}
		// 並び替え項目
		CharaOnce cCharaPack = new CharaOnce();
		// Linked units pass link_unique_id and link_point to CharaOnce, the same as the other
		// owned-unit keys.
		if(cUnitA.link_info==1){
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											(long)cUnitA.link_unique_id,
											cUnitA.link_point );
		}else{
			cCharaPack.CharaSetupFromParam(	cCharaMasterData,
											(int)cUnitA.level,
											(int)cUnitA.limitbreak_lv,
											(int)cUnitA.add_pow,
											(int)cUnitA.add_hp,
											0 , 0 );
		}
		// Only priority values 1 to 4 set a secondary key; any other value leaves it 0, so draw_id
		// decides the order.
		int nFilterPriority = 0;
		if(MainMenuParam.m_DialogFilterSelectPriority==1){
			nFilterPriority = 999999 - cCharaPack.m_CharaPow;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==2){
			nFilterPriority = 999999 - cCharaPack.m_CharaHP;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==3){
			nFilterPriority = 100 - cCharaPack.m_CharaLevel;
		}else if(MainMenuParam.m_DialogFilterSelectPriority==4){
			nFilterPriority = 7 - cCharaMasterData.rare;
		}

		// The layout matches SortCreateID_Filter (48, 40, 32, 16, 0), so results from either
		// function line up on the same fields.
		return (((ulong)(nElement) << 48) + ((ulong)(nKind) << 40) + ((ulong)(nKindSub) << 32) + ((ulong)(nFilterPriority) << 16) + (ulong)(cCharaMasterData.draw_id) );
	}

	// ソートルール　YourPartyリスト内　抽出対象検知用　ソートルールに存在しないので注意
	public static bool CheckSimpleFilterTarget(MasterDataParamChara cCharaMasterData, int nSortType, bool bList2 = false)
	{
		// 属性抽出
		uint nElement = 0;
		uint nFilterElement = 0;
		uint nKind = 0;
		uint nKindSub = 0;
		bool bFilterTarget = true;
		// nElement holds the single-selection test and nFilterElement the dialog-list test. On the
		// nSortType 99 path both must pass.
		if(bList2)
		{
			if(MainMenuParam.m_FilterSelectElementFriend == cCharaMasterData.element)
				nElement = 1;
		}else{
			if(MainMenuParam.m_FilterSelectElement == cCharaMasterData.element)
				nElement = 1;
		}
		// 属性のみ抽出なら早期終了
		if(nSortType!=99){
			// For any nSortType other than 99 the answer depends only on the single element
			// selection, and kind and sub-kind are ignored.
			if(nElement == 1)
				bFilterTarget = true;
			else
				bFilterTarget = false;
			return bFilterTarget;
		}
		// 属性抽出
		if (MainMenuParam.m_DialogFilterSelectElement != null &&
			MainMenuParam.m_DialogFilterSelectElement.Length > 0)
		{
			// The dialog element list uses the same rules as elsewhere: an empty list, or a first
			// entry of 0 or less, lets every element pass.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectElement.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectElement[i]<=0){
					if(i==0) nFilterElement = 1; // 全属性　対象
					break;
				}
				if (cCharaMasterData.element == MainMenuParam.m_DialogFilterSelectElement[i])
					nFilterElement = 1;
			}
		}
		else
			nFilterElement = 1;
		// 種類抽出
		if (MainMenuParam.m_DialogFilterSelectKind != null &&
			MainMenuParam.m_DialogFilterSelectKind.Length > 0)
		{
			// Kind passes on an empty selection, a first entry of 0 or less, or an explicit match.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKind.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKind[i]<=0){
					if(i==0) nKind = 1;  // 全種類　対象
					break;
				}
				if (cCharaMasterData.kind == MainMenuParam.m_DialogFilterSelectKind[i])
					nKind = 1;
			}
		}
		else
			nKind = 1;
		// 種類サブ抽出
		if (MainMenuParam.m_DialogFilterSelectKindSub != null &&
			MainMenuParam.m_DialogFilterSelectKindSub.Length > 0)
		{
			// Sub-kind needs an explicit match to pass.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKindSub.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKindSub[i]<=0){
					break;
				}
				if (cCharaMasterData.sub_kind == MainMenuParam.m_DialogFilterSelectKindSub[i])
				{
					nKindSub = 1;
					break;
				}
			}
		}

		// On the nSortType 99 path, a unit must match both element tests and then either kind or
		// sub-kind. For example, with element 2 selected in both places and kind 3 listed, a unit
		// of element 2 and kind 3 passes.
		if(nElement == 1 && nFilterElement == 1 && ( nKind == 1 || nKindSub == 1 ))
			bFilterTarget = true;
		else
			bFilterTarget = false;

		return bFilterTarget;
	}
	// ソートルール　簡易絞り込み抽出対象検知用　属性マスキング抽出
	public static bool CheckSimpleFilterTargetMask(MasterDataParamChara cCharaMasterData, int nSortType, bool bList2)
	{
		// 属性抽出
		uint nElement = 0;
		// The steps and result are identical to CheckSimpleFilterTarget. The only difference is
		// that bList2 has no default value, so every caller must say which element selection to
		// use.
		uint nFilterElement = 0;
		uint nKind = 0;
		uint nKindSub = 0;
		bool bFilterTarget = true;
		if(bList2)
		{
			if(MainMenuParam.m_FilterSelectElementFriend == cCharaMasterData.element)
				nElement = 1;
		}else{
			if(MainMenuParam.m_FilterSelectElement == cCharaMasterData.element)
				nElement = 1;
		}
		// 属性のみ抽出なら早期終了
		if(nSortType!=99){
			if(nElement == 1)
				bFilterTarget = true;
			else
				bFilterTarget = false;
			return bFilterTarget;
		}
		// 属性抽出
		if (MainMenuParam.m_DialogFilterSelectElement != null &&
			MainMenuParam.m_DialogFilterSelectElement.Length > 0)
		{
			// The dialog element list is read the same way as in CheckSimpleFilterTarget.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectElement.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectElement[i]<=0){
					if(i==0) nFilterElement = 1; // 全属性　対象
					break;
				}
				if (cCharaMasterData.element == MainMenuParam.m_DialogFilterSelectElement[i])
					nFilterElement = 1;
			}
		}
		else
			nFilterElement = 1;
		// 種類抽出
		if (MainMenuParam.m_DialogFilterSelectKind != null &&
			MainMenuParam.m_DialogFilterSelectKind.Length > 0)
		{
			// Kind passes on an empty selection, a first entry of 0 or less, or an explicit match.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKind.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKind[i]<=0){
					if(i==0) nKind = 1;  // 全種類　対象
					break;
				}
				if (cCharaMasterData.kind == MainMenuParam.m_DialogFilterSelectKind[i])
					nKind = 1;
			}
		}
		else
			nKind = 1;
		// 種類サブ抽出
		if (MainMenuParam.m_DialogFilterSelectKindSub != null &&
			MainMenuParam.m_DialogFilterSelectKindSub.Length > 0)
		{
			// Sub-kind passes only when an entry matches before the first entry of 0 or less.
			for(int i=0;i<MainMenuParam.m_DialogFilterSelectKindSub.Length;i++)
			{
				if(MainMenuParam.m_DialogFilterSelectKindSub[i]<=0){
					break;
				}
				if (cCharaMasterData.sub_kind == MainMenuParam.m_DialogFilterSelectKindSub[i])
				{
					nKindSub = 1;
					break;
				}
			}
		}

		// The pass condition is the same as in CheckSimpleFilterTarget: both element tests, plus
		// kind or sub-kind.
		if(nElement == 1 && nFilterElement == 1 && ( nKind == 1 || nKindSub == 1 ))
			bFilterTarget = true;
		else
			bFilterTarget = false;

		return bFilterTarget;
	}
	
	// ==========================================
	// ユニット用 ソート共通関数群
	// ==========================================
	
	// アイコン用ソートロジック　YourPartyリストのみ使用
	public static ulong SortUnitNum(PacketStructUnit cUnit ,PacketStructFriend cFriend, MasterDataParamChara cCharaMasterData, bool bFavorite , bool bPartyChk = false , bool bParty = false)
	{
		// Starts at 0, and that value is returned whenever the current sort type has no case in
		// the branch taken.
		ulong nSortID = 0;

		// A non-null friend record selects the friend keys, which have no case for Cost, ID,
		// GetTime or Plus; those categories return 0 for friends.
		if(cFriend!=null)
		{
			switch(MainMenuParam.m_SortTypeCommon)
			{
			case MainMenuParam.SortCategory.Filter:
				nSortID = SortFriendCreateID_Filter(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Pow:	
				nSortID = SortFriendCreateID_Pow(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Element:	
				nSortID = SortFriendCreateID_Element(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.HP:	
				nSortID = SortFriendCreateID_HP(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Kind:	
				nSortID = SortFriendCreateID_Kind(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Default:	
				nSortID = SortFriendCreateID_Default(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Login:	
				nSortID = SortFriendCreateID_Login(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Rank:	
				nSortID = SortFriendCreateID_Rank(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.StateChange:	
				nSortID = SortFriendCreateID_FriendStateUpdate(cFriend , cCharaMasterData); break;
			// CategoryResult reuses the friend-state-change key, so both categories order friends
			// the same way.
			case MainMenuParam.SortCategory.CategoryResult:	
				nSortID = SortFriendCreateID_FriendStateUpdate(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Favorite:	
				nSortID = SortFriendCreateID_Favorite(cFriend , cCharaMasterData , bFavorite); break;
			case MainMenuParam.SortCategory.Level:	
				nSortID = SortFriendCreateID_Level(cFriend , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Rare:
				nSortID = SortFriendCreateID_Rare(cFriend , cCharaMasterData); break;
			}
		}else if(bPartyChk){
			switch(MainMenuParam.m_SortTypeCommon)
			{
			case MainMenuParam.SortCategory.Filter:
				nSortID = SortCreateID_Filter(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Pow:
				nSortID = SortCreateID_VerForm_Pow(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.Cost: 
				nSortID = SortCreateID_VerForm_UnitCost(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.Element:	
				nSortID = SortCreateID_VerForm_Element(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.HP:	
				nSortID = SortCreateID_VerForm_HP(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.ID:	
				nSortID = SortCreateID_VerForm_UnitID(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.GetTime:	
				nSortID = SortCreateID_VerForm_GetTime(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.Kind:	
				nSortID = SortCreateID_VerForm_Kind(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.Plus:	
				nSortID = SortCreateID_VerForm_Plus(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.Favorite:	
				nSortID = SortCreateID_VerForm_Favorite(cUnit , cCharaMasterData , bFavorite , bParty); break;
			case MainMenuParam.SortCategory.Level:	
				nSortID = SortCreateID_VerForm_Level(cUnit , cCharaMasterData , bParty); break;
			case MainMenuParam.SortCategory.Rare:
				nSortID = SortCreateID_VerForm_Rare(cUnit , cCharaMasterData , bParty); break;
			}
		}else{
			// Owned units without a party check use the plain keys. Default, Login, Rank,
			// StateChange and CategoryResult have no case here and leave the key at 0.
			switch(MainMenuParam.m_SortTypeCommon)
			{
			case MainMenuParam.SortCategory.Filter:
				nSortID = SortCreateID_Filter(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Pow:	
				nSortID = SortCreateID_Pow(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Cost: 
				nSortID = SortCreateID_UnitCost(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Element:	
				nSortID = SortCreateID_Element(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.HP:	
				nSortID = SortCreateID_HP(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.ID:	
				nSortID = SortCreateID_UnitID(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.GetTime:	
				nSortID = SortCreateID_GetTime(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Kind:	
				nSortID = SortCreateID_Kind(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Plus:	
				nSortID = SortCreateID_Plus(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Favorite:	
				nSortID = SortCreateID_Favorite(cUnit , cCharaMasterData , bFavorite); break;
			case MainMenuParam.SortCategory.Level:	
				nSortID = SortCreateID_Level(cUnit , cCharaMasterData); break;
			case MainMenuParam.SortCategory.Rare:
				nSortID = SortCreateID_Rare(cUnit , cCharaMasterData); break;
			}
		}

		// Units that get a key of 0 all tie at the front of an ascending order, because every
		// other key is at least 0.
		return nSortID;
	}

	// ユニットアイコンにパーツを加算
	public static void AddPartsToUnitIcon(MainMenuPartsCharaIcon cParts , PacketStructUnit cUnit ,PacketStructFriend cFriend, MasterDataParamChara cCharaMasterData)
	{
		// The readout follows the same m_SortTypeCommon as SortUnitNum, so the icon shows the
		// value the list is sorted by where one exists. A category with no case leaves the icon
		// untouched.
		switch(MainMenuParam.m_SortTypeCommon)
		{
		case MainMenuParam.SortCategory.Filter:
			// Under Filter, priority 1 shows power and 2 shows HP. Every other priority, including
			// 3 for level and 4 for rarity, shows the level readout.
			if(MainMenuParam.m_DialogFilterSelectPriority==1){
				FriendPartsPow(cParts , cUnit , cFriend , cCharaMasterData);
			}else if(MainMenuParam.m_DialogFilterSelectPriority==2){
				FriendPartsHP(cParts , cUnit , cFriend , cCharaMasterData);
			}else{
				FriendPartsLevel(cParts , cUnit , cCharaMasterData);
			}
			break;
		case MainMenuParam.SortCategory.Pow:		FriendPartsPow(cParts , cUnit , cFriend , cCharaMasterData); break;
		// Cost is the only category that shows FriendPartsCost, which adds the link unit's cost
		// when link_info is 1.
		case MainMenuParam.SortCategory.Cost:		FriendPartsCost(cParts , cUnit ,cFriend, cCharaMasterData); break;
		case MainMenuParam.SortCategory.Element:	FriendPartsLevel(cParts , cUnit , cCharaMasterData); break;
		case MainMenuParam.SortCategory.HP:			FriendPartsHP(cParts , cUnit , cFriend , cCharaMasterData); break;
		case MainMenuParam.SortCategory.ID:			FriendPartsLevel(cParts , cUnit , cCharaMasterData); break;
		case MainMenuParam.SortCategory.GetTime:	FriendPartsLevel(cParts , cUnit , cCharaMasterData); break;
		case MainMenuParam.SortCategory.Kind:		FriendPartsLevel(cParts , cUnit , cCharaMasterData); break;
		// Plus shows level with the bonus total, through FriendPartsPlus.
		case MainMenuParam.SortCategory.Plus:		FriendPartsPlus(cParts , cUnit , cCharaMasterData); break;
		case MainMenuParam.SortCategory.Default:	FriendPartsLevel(cParts , cUnit , cCharaMasterData); break;
		case MainMenuParam.SortCategory.Login:		FriendPartsLevel(cParts , cUnit,cCharaMasterData); break;
		// Rank reads cFriend, so this category expects a friend record. Every other case works
		// from cUnit and master data.
		case MainMenuParam.SortCategory.Rank:		FriendPartsRank(cParts , cFriend); break;
		case MainMenuParam.SortCategory.StateChange:FriendPartsLevel(cParts , cUnit,cCharaMasterData); break;
        case MainMenuParam.SortCategory.CategoryResult:FriendPartsLevel(cParts , cUnit,cCharaMasterData); break;
		case MainMenuParam.SortCategory.Favorite:	FriendPartsLevel(cParts , cUnit,cCharaMasterData); break;
		case MainMenuParam.SortCategory.Level:		FriendPartsLevel(cParts , cUnit,cCharaMasterData); break;
		case MainMenuParam.SortCategory.Rare:		FriendPartsLevel(cParts , cUnit,cCharaMasterData); break;
		}
	}
}
