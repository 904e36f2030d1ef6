/*
 * Static helpers for the main menu. Builders fill placeholder unit and friend packets from
 * character master data, and small converters turn flags, elements, friend states and elapsed
 * times into sort keys. Checks over quest master data and the player's clear flags decide whether
 * a quest or area category is playable, whether the lunch-time gacha window is open, and which
 * area correction values apply. UI helpers set up the seven element filter buttons, keep their
 * highlight in step with a selection stored in MainMenuParam, and size paging controls. Most
 * methods read shared singletons (TimeManager's current time, MasterDataManager, UserDataAdmin's
 * player struct), so those must be loaded before any call.
 */
using System;
using UnityEngine;

/// <summary>
/// All members are static and the class has no fields, so each result depends only on its
/// arguments, the singletons and the MainMenuParam values read at call time.
/// </summary>
public static class MainMenuUtil
{
    /// <summary>
    /// Builds a unit packet that did not come from the server, from a character ID plus the given
    /// level, limit-break level and attack/HP bonuses. Returns null when the ID has no character
    /// master entry. The defense bonus is always 0 and unique_id is fixed at 1. The acquisition
    /// time is TimeManager's current time converted to server time. The level is stored as given,
    /// without clamping to the character's range.
    /// </summary>
    public static ServerDataDefine.PacketStructUnit CreateDummyUnit(
        uint unUnitID,
        uint unUnitLevel,
        uint unUnitLevelLBS,
        uint unUnitAddAtk,
        uint unUnitAddHP,
        uint unLinkPoint = 0,
        uint unLinkType = 0)
    {
        MasterDataParamChara dataChara = MasterDataUtil.GetCharaParamFromID(unUnitID);
        if (dataChara == null)
        {
            return null;
        }

        //リミットブレイク設定レベルチェック
        MasterDataSkillLimitBreak dataLBS = MasterDataUtil.GetLimitBreakSkillParamFromID(dataChara.skill_limitbreak);
        // The limit-break level is capped at the skill's level_max only when the character has a
        // limit-break skill entry; a request of 10 against level_max 5 stores 5. With no entry the
        // value passes through unchanged.
        if (dataLBS != null && unUnitLevelLBS > dataLBS.level_max)
        {
            unUnitLevelLBS = (uint)dataLBS.level_max;
        }

        ServerDataDefine.PacketStructUnit pDataUnit = new ServerDataDefine.PacketStructUnit();
        pDataUnit.id = unUnitID;
        pDataUnit.level = unUnitLevel;
        pDataUnit.limitbreak_lv = unUnitLevelLBS;
        pDataUnit.add_pow = unUnitAddAtk;
        pDataUnit.add_hp = unUnitAddHP;
        pDataUnit.add_def = 0;
        pDataUnit.get_time = TimeUtil.ConvertLocalTimeToServerTime(Singleton<TimeManager>.Instance.m_TimeNow);
        pDataUnit.unique_id = 1;
        if (dataChara != null)
        {
            // exp is CharaUtil's EXP status value for this character at unUnitLevel, so the stored
            // exp always matches the requested level.
            pDataUnit.exp = (uint)CharaUtil.GetStatusValue(dataChara, (int)unUnitLevel, CharaUtil.VALUE.EXP);
        }
        else
        {
            pDataUnit.exp = 0;
        }

        pDataUnit.link_info = unLinkType;
        // Link type 0 clears link point and link ID. Types 1 and 2 both store unLinkPoint and set
        // link_unique_id to 1, the same value used as unique_id. Any other type leaves link_point
        // and link_unique_id as the new packet holds them, while link_info still records the type.
        switch (unLinkType)
        {
            case 0:
                //リンクなし
                pDataUnit.link_point = 0;
                pDataUnit.link_unique_id = 0;
                break;
            case 1:
            case 2:
                pDataUnit.link_point = unLinkPoint;
                pDataUnit.link_unique_id = 1;
                break;
        }

        return pDataUnit;
    }

    /// <summary>
    /// Builds a friend packet for a helper with no real account: user_id 0, rank 1, zero friend
    /// points and state values, last_play set to now in server time, and strName as the shown name.
    /// Its unit carries no bonuses and limit-break level 0. Its exp is the character's EXP status
    /// value at unUnitLevel.
    /// </summary>
    public static ServerDataDefine.PacketStructFriend CreateDummyFriend(uint unUnitID, uint unUnitLevel, string strName = "Acquire")
    {
        ServerDataDefine.PacketStructFriend pDataFriend = new ServerDataDefine.PacketStructFriend();
        pDataFriend.friend_point = 0;
        pDataFriend.friend_state = 0;
        pDataFriend.friend_state_update = 0;
        pDataFriend.last_play = TimeUtil.ConvertLocalTimeToServerTime(Singleton<TimeManager>.Instance.m_TimeNow);
        pDataFriend.user_id = 0;
        pDataFriend.user_name = strName;
        pDataFriend.user_rank = 1;
        pDataFriend.unit = new ServerDataDefine.PacketStructUnit();
        pDataFriend.unit.add_def = 0;
        pDataFriend.unit.add_hp = 0;
        pDataFriend.unit.add_pow = 0;
        pDataFriend.unit.get_time = TimeUtil.ConvertLocalTimeToServerTime(Singleton<TimeManager>.Instance.m_TimeNow);
        pDataFriend.unit.id = unUnitID;
        pDataFriend.unit.level = unUnitLevel;
        pDataFriend.unit.unique_id = 1;
        pDataFriend.unit.limitbreak_lv = 0;
        pDataFriend.unit.exp = (uint)CharaUtil.GetStatusValue(MasterDataUtil.GetCharaParamFromID(unUnitID), (int)unUnitLevel, CharaUtil.VALUE.EXP);

        return pDataFriend;
    }

    /// <summary>
    /// Friend-unit variant of CreateDummyUnit that also takes a defense bonus and, unlike
    /// CreateDummyUnit, clamps the level into the character's range. Returns null for an unknown
    /// character ID. Link fields follow the same type rules as CreateDummyUnit.
    /// </summary>
    public static ServerDataDefine.PacketStructUnit CreateDummyFriendUnit(uint unit_id, uint unit_lv, uint add_atk, uint add_hp, uint add_def, uint lbs_lv, uint unLinkPoint = 0, uint unLinkType = 0)
    {
        MasterDataParamChara dataChara = MasterDataUtil.GetCharaParamFromID(unit_id);
        if (dataChara == null)
        {
            return null;
        }

        MasterDataSkillLimitBreak dataLBS = null;
        dataLBS = MasterDataUtil.GetLimitBreakSkillParamFromID(dataChara.skill_limitbreak);
        // The limit-break level is capped at the skill's maximum only when a skill entry exists
        // for the character.
        if (dataLBS != null)
        {
            if (lbs_lv > dataLBS.level_max)
            {
                lbs_lv = (uint)dataLBS.level_max;
            }
        }

        //ユニットレベル丸め込み
        if (unit_lv > dataChara.level_max)
        {
            // The level is forced into [level_min, level_max]: with min 1 and max 99, 120 becomes
            // 99 and 0 becomes 1. The clamped level, not the requested one, drives the exp lookup
            // below.
            unit_lv = (uint)dataChara.level_max;
        }
        if (unit_lv < dataChara.level_min)
        {
            unit_lv = (uint)dataChara.level_min;
        }

        ServerDataDefine.PacketStructUnit dataUnit = new ServerDataDefine.PacketStructUnit();
        if (dataUnit == null)
        {
            return null;
        }

        dataUnit.id = unit_id;
        dataUnit.level = unit_lv;
        dataUnit.add_pow = add_atk;
        dataUnit.add_hp = add_hp;
        dataUnit.add_def = add_def;
        dataUnit.limitbreak_lv = lbs_lv;
        dataUnit.get_time = TimeUtil.ConvertLocalTimeToServerTime(Singleton<TimeManager>.Instance.m_TimeNow);
        dataUnit.unique_id = 1;
        if (dataChara != null)
        {
            dataUnit.exp = (uint)CharaUtil.GetStatusValue(dataChara, (int)unit_lv, CharaUtil.VALUE.EXP);
        }
        else
        {
            dataUnit.exp = 0;
        }

        dataUnit.link_info = unLinkType;
        switch (unLinkType)
        {
            case 0:
                //リンクなし
                dataUnit.link_point = 0;
                dataUnit.link_unique_id = 0;
                break;
            case 1:
            case 2:
                dataUnit.link_point = unLinkPoint;
                dataUnit.link_unique_id = 1;
                break;
        }

        return dataUnit;
    }

    /// <summary>
    /// Sort key that puts favorites first in an ascending sort: favorite gives 1, anything else
    /// gives 2.
    /// </summary>
    public static byte GetSortNumFavorite(bool bFavorite)
    {
        return bFavorite ? (byte)1 : (byte)2;
    }

    /// <summary>
    /// Same 1/2 key as GetSortNumFavorite, so units assigned to a party come first in an ascending
    /// sort.
    /// </summary>
    public static byte GetSortNumPartyAssign(bool bAssign)
    {
        return bAssign ? (byte)1 : (byte)2;
    }

    /// <summary>
    /// Kinds 0 to 8 pass through unchanged as the key. Any other value logs an error and returns 0,
    /// so it sorts together with kind 0.
    /// </summary>
    public static byte GetSortNumKind(int nKind)
    {
        switch (nKind)
        {
            case 0:
                return 0;
            case 1:
                return 1;
            case 2:
                return 2;
            case 3:
                return 3;
            case 4:
                return 4;
            case 5:
                return 5;
            case 6:
                return 6;
            case 7:
                return 7;
            case 8:
                return 8;
        }

        Debug.LogError("Kind NG!! - " + nKind);
        return 0;
    }

    /// <summary>
    /// Maps each element to a display order: fire 1, water 2, wind 3, light 4, dark 5, naught 6.
    /// This order is independent of the enum values. Unknown elements log an error and return 0,
    /// which sorts before fire.
    /// </summary>
    public static byte GetSortNumElement(int nElement)
    {
        switch (nElement)
        {
            case MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT:
                return 6;
            case MasterDataDefineLabel.ELEMENT_TYPE.FIRE:
                return 1;
            case MasterDataDefineLabel.ELEMENT_TYPE.WATER:
                return 2;
            case MasterDataDefineLabel.ELEMENT_TYPE.LIGHT:
                return 4;
            case MasterDataDefineLabel.ELEMENT_TYPE.DARK:
                return 5;
            case MasterDataDefineLabel.ELEMENT_TYPE.WIND:
                return 3;
        }

        Debug.LogError("Element NG!! - " + nElement);
        return 0;
    }

    /// <summary>
    /// Groups friend states into three sort buckets: none 1, both lost states 2, battle and win 3.
    /// An unknown state returns 0 without logging, so it sorts first.
    /// </summary>
    public static byte GetSortNumFriendState(uint unFriendState)
    {
        switch (unFriendState)
        {
            case (uint)ServerDataDefine.EventFriendState.STATE_NONE:    //0
                return 1;
            case (uint)ServerDataDefine.EventFriendState.STATE_LOST:    //2
                return 2;
            case (uint)ServerDataDefine.EventFriendState.STATE_LOGIN_LOST:  //1
                return 2;
            case (uint)ServerDataDefine.EventFriendState.STATE_BATTLE:  //3
                return 3;
            case (uint)ServerDataDefine.EventFriendState.STATE_WIN: //4
                return 3;
        }
        return 0;
    }

    /// <summary>
    /// Minutes from the login time (server time converted to local) to TimeManager's now, saturated
    /// at 65535. Two days ago gives 2880; anything 65535 minutes or older (about 45 days) shares
    /// the top key.
    /// </summary>
    public static ushort GetSortNumLoginTime(ulong unLoginTime)
    {
        TimeSpan span = Singleton<TimeManager>.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime(unLoginTime);
        int nSpanMinute = (int)span.TotalMinutes;
        if (nSpanMinute > ushort.MaxValue)
        {
            return ushort.MaxValue;
        }
        return (ushort)nSpanMinute;
    }

    /// <summary>
    /// Same elapsed-minutes calculation and 65535 cap as GetSortNumLoginTime, applied to the friend
    /// state update time.
    /// </summary>
    public static ushort GetSortNumFriendStateUpdate(ulong unStateUpdateTime)
    {
        TimeSpan span = Singleton<TimeManager>.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime(unStateUpdateTime);
        int nSpanMinute = (int)span.TotalMinutes;
        if (nSpanMinute > ushort.MaxValue)
        {
            return ushort.MaxValue;
        }
        return (ushort)nSpanMinute;
    }

    /// <summary>
    /// Elapsed minutes since the unit was obtained, returned as uint, so its range is far wider
    /// than the ushort keys above.
    /// </summary>
    public static uint GetSortNumUnitGetTime(ulong unUnitGetTime)
    {
        TimeSpan span = Singleton<TimeManager>.Instance.m_TimeNow - TimeUtil.ConvertServerTimeToLocalTime(unUnitGetTime);
        uint unSpanMinute = (uint)span.TotalMinutes;
        if (unSpanMinute > uint.MaxValue)
        {
            return uint.MaxValue;
        }
        return unSpanMinute;
    }

    /// <summary>
    /// Turns a rate scaled by 100 into a one-decimal multiplier string and passes it as format
    /// argument 0 to the localized text for strBonusMsgKey.
    /// </summary>
    public static string ConvertBonusMsg(string strBonusMsgKey, int nBonusRate)
    {
        // Only the hundreds and tens digits are used. 150 gives n1 1 and nD 5, so the text is 1.5;
        // 200 gives 2 with no decimal part. The units digit is dropped, so 155 also gives 1.5. The
        // modulo keeps a single digit, so 1250 gives 2.5.
        int n1 = (nBonusRate / 100) % 10;
        int nD = (nBonusRate / 10) % 10;
        int n2 = (nBonusRate / 1) % 10;

        string strDec = string.Empty;
        if (nD == 0)
        {
            strDec = string.Empty + n1;
        }
        else
        {
            strDec = string.Empty + n1 + "." + nD;
        }

        return string.Format(GameTextUtil.GetText(strBonusMsgKey), strDec);
    }

    //ランチタイムガチャ開始確認
    public static bool CheckLunchTimeGacha()
    {
        // Returns true only when the player has not already used the lunch gacha today and
        // TimeManager's now lies inside today's window [start, end). Missing player data or a
        // missing TimeManager yields false.
        if (Singleton<UserDataAdmin>.Instance == null || Singleton<UserDataAdmin>.Instance.m_StructPlayer == null)
        {
            return false;
        }

        if (Singleton<TimeManager>.Instance == null)
        {
            return false;
        }

        // A nonzero lunch_play_time is compared by calendar date only (local year, month and day).
        // Any earlier use today blocks the gacha, while one yesterday does not. A zero value skips
        // this check.
        if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.lunch_play_time != 0)
        {
            DateTime dateTimeLT = TimeUtil.ConvertServerTimeToLocalTime(Singleton<UserDataAdmin>.Instance.m_StructPlayer.lunch_play_time);
            DateTime dateTimeLTDate = new DateTime(dateTimeLT.Year, dateTimeLT.Month, dateTimeLT.Day);

            DateTime dateTimeDate = new DateTime(Singleton<TimeManager>.Instance.m_TimeNow.Year, Singleton<TimeManager>.Instance.m_TimeNow.Month, Singleton<TimeManager>.Instance.m_TimeNow.Day);

            if (dateTimeLTDate == dateTimeDate)
            {
                //ランチで回してる。
                return false;
            }
        }

        //正しいデータ確認
        if (MainMenuParam.m_LunchTimeStart >= MainMenuParam.m_LunchTimeEnd)
        {
            // A window whose start is not before its end is treated as closed, and that includes
            // one meant to cross midnight.
            return false;
        }

        // Start and end are HHMM integers, so 1130 splits into hour 11 and minute 30. Both are
        // added to today's midnight: 1130 to 1300 gives today 11:30 inclusive to 13:00 exclusive.
        int nLTStartH = MainMenuParam.m_LunchTimeStart / 100;
        int nLTStartM = MainMenuParam.m_LunchTimeStart % 100;
        int nLTEndH = MainMenuParam.m_LunchTimeEnd / 100;
        int nLTEndM = MainMenuParam.m_LunchTimeEnd % 100;

        DateTime dateTimeStart = new DateTime(Singleton<TimeManager>.Instance.m_TimeNow.Year, Singleton<TimeManager>.Instance.m_TimeNow.Month, Singleton<TimeManager>.Instance.m_TimeNow.Day, 0, 0, 0);
        DateTime dateTimeEnd = new DateTime(Singleton<TimeManager>.Instance.m_TimeNow.Year, Singleton<TimeManager>.Instance.m_TimeNow.Month, Singleton<TimeManager>.Instance.m_TimeNow.Day, 0, 0, 0);

        dateTimeStart = dateTimeStart.AddHours(nLTStartH);
        dateTimeStart = dateTimeStart.AddMinutes(nLTStartM);
        dateTimeEnd = dateTimeEnd.AddHours(nLTEndH);
        dateTimeEnd = dateTimeEnd.AddMinutes(nLTEndM);

        bool bLunchTime = false;
        if (Singleton<TimeManager>.Instance.m_TimeNow >= dateTimeStart && Singleton<TimeManager>.Instance.m_TimeNow < dateTimeEnd)
        {
            bLunchTime = true;
        }
        //ランチタイムじゃ無かった場合
        if (!bLunchTime)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Collects the quest-select parameters for one area. These are whether any eligible quest
    /// exists, whether all eligible quests are cleared, a guerrilla boss entry, and seven
    /// correction values together with the master entries they came from. Returns null if the area
    /// ID is not found or no eligible quest exists.
    /// </summary>
    public static MainMenuSeqQuestSelect.AreaParam CreateAreaParamAmend(uint nAreaID)
    {
        MainMenuSeqQuestSelect.AreaParam area = new MainMenuSeqQuestSelect.AreaParam();
        area.m_AreaMasterDataAmendList = new TemplateList<MasterDataAreaAmend>();
        MasterDataArea dataArea = null;
        // Searches the area table from the end down to index 1, so index 0 is never examined and
        // the last entry with a matching fix_id wins.
        for (int i = Singleton<MasterDataManager>.Instance.m_MasterDataArea.Length - 1; i >= 1; --i)
        {
            if (Singleton<MasterDataManager>.Instance.m_MasterDataArea[i].fix_id == nAreaID)
            {
                dataArea = Singleton<MasterDataManager>.Instance.m_MasterDataArea[i];
                break;
            }
        }
        if (dataArea == null)
        {
            Debug.Log("AreaID:" + nAreaID + " is not found.");
            return null;
        }
        bool bDataClear = true;
        bool bLoopAct = false;
        MasterDataGuerrillaBoss dataGB = null;

        // A quest is eligible if it belongs to the area and has active value 2, unless it is
        // one-time and already cleared. bDataClear stays true only when every eligible quest is
        // cleared. The guerrilla boss lookup is retried on each eligible quest until one returns
        // an entry.
        for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; ++i)
        {
            if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i] == null) { continue; }
            if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i].area_id != dataArea.fix_id) { continue; }
            if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i].active != 2) { continue; }
            if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i].once == (int)ServerDataDefine.QUEST_ONCE_TYPE.ONCE
               && ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i].fix_id) == true)
            {
                //ワンスタイム消化済
                continue;
            }
            //反復可能or未消化
            if (dataGB == null)
            {
                dataGB = MasterDataUtil.GetGuerrillaBossParamFromQuestID(Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i].fix_id);
            }

            bLoopAct = true;
            if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i].fix_id) == false)
            {
                bDataClear = false;
            }
        }

        //開催されるエリアが存在しない
        if (bLoopAct == false)
        {
            return null;
        }

        area.m_QuestSelectAreaGuerrillaBoss = dataGB;
        //エリアクリア状態記憶
        area.m_QuestSelectAreaCleard = bDataClear;
        //補正値を戻しておく
        area.m_QuestSelectAreaAmendStamina = 100;
        area.m_QuestSelectAreaAmendEXP = 100;
        area.m_QuestSelectAreaAmendCoin = 100;
        area.m_QuestSelectAreaAmendDrop = 100;
        area.m_QuestSelectAreaAmendTicket = 100;
        area.m_QuestSelectAreaAmendGuerrillaBoss = 100;
        area.m_QuestSelectAreaAmendLinkPoint = 100;

        MasterDataAreaAmend dataAreaAmend = null;
        // During a beginner boost, the boost supplies stamina, EXP and coin. The area's own
        // STAMINA, EXP and MONEY entries are not looked up in this branch, so they neither join
        // m_AreaMasterDataAmendList nor set m_QuestSelectAreaAmendFlag, and the boost values do
        // not set the flag either.
        if (MainMenuParam.m_BeginnerBoost != null)
        {
            //初心者ブースト期間の場合は補正値を入れ替え
            area.m_QuestSelectAreaAmendStamina = MainMenuParam.m_BeginnerBoost.boost_stamina_use;
            area.m_QuestSelectAreaAmendEXP = MainMenuParam.m_BeginnerBoost.boost_exp;
            area.m_QuestSelectAreaAmendCoin = MainMenuParam.m_BeginnerBoost.boost_money;
            //残りの値はマスタから読む
            dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.DROP_ITEM);
            if (dataAreaAmend != null)
            {
                area.m_QuestSelectAreaAmendDrop = dataAreaAmend.amend_value;
                area.m_QuestSelectAreaAmendFlag = true;
                area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
            }
            dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.TICKET);
            if (dataAreaAmend != null)
            {
                area.m_QuestSelectAreaAmendTicket = dataAreaAmend.amend_value;
                area.m_QuestSelectAreaAmendFlag = true;
                area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
            }
            dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.GUERRILLA_BOSS);
            if (dataAreaAmend != null)
            {
                area.m_QuestSelectAreaAmendGuerrillaBoss = dataAreaAmend.amend_value;
                area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                area.m_QuestSelectAreaAmendFlag = true;
            }
            dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.LINK_POINT);
            if (dataAreaAmend != null)
            {
                area.m_QuestSelectAreaAmendLinkPoint = dataAreaAmend.amend_value;
                area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                area.m_QuestSelectAreaAmendFlag = true;
            }
        }
        else
        {
            // Without a boost, each of the seven correction types is looked up for the area. Every
            // entry found overrides its default, is appended to m_AreaMasterDataAmendList in
            // lookup order, and raises m_QuestSelectAreaAmendFlag, so the flag means at least one
            // master correction applies.
            if (Singleton<MasterDataManager>.Instance != null && Singleton<MasterDataManager>.Instance.m_MasterDataAreaAmend != null)
            {
                dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.STAMINA);
                //指定の通常クエストエリア補正値がある場合は置き換え、フラグを立てる
                if (dataAreaAmend != null)
                {
                    area.m_QuestSelectAreaAmendStamina = dataAreaAmend.amend_value;
                    area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                    area.m_QuestSelectAreaAmendFlag = true;
                }
                dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.EXP);
                if (dataAreaAmend != null)
                {
                    area.m_QuestSelectAreaAmendEXP = dataAreaAmend.amend_value;
                    area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                    area.m_QuestSelectAreaAmendFlag = true;
                }
                dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.MONEY);
                if (dataAreaAmend != null)
                {
                    area.m_QuestSelectAreaAmendCoin = dataAreaAmend.amend_value;
                    area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                    area.m_QuestSelectAreaAmendFlag = true;
                }
                dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.TICKET);
                if (dataAreaAmend != null)
                {
                    area.m_QuestSelectAreaAmendTicket = dataAreaAmend.amend_value;
                    area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                    area.m_QuestSelectAreaAmendFlag = true;
                }
                dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.DROP_ITEM);
                if (dataAreaAmend != null)
                {
                    area.m_QuestSelectAreaAmendDrop = dataAreaAmend.amend_value;
                    area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                    area.m_QuestSelectAreaAmendFlag = true;
                }
                dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.GUERRILLA_BOSS);
                if (dataAreaAmend != null)
                {
                    area.m_QuestSelectAreaAmendGuerrillaBoss = dataAreaAmend.amend_value;
                    area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                    area.m_QuestSelectAreaAmendFlag = true;
                }
                dataAreaAmend = MasterDataUtil.GetAreaAmendParamFromAreaID(dataArea.fix_id, (uint)ServerDataDefine.AREA_AMEND_TYPE.LINK_POINT);
                if (dataAreaAmend != null)
                {
                    area.m_QuestSelectAreaAmendLinkPoint = dataAreaAmend.amend_value;
                    area.m_AreaMasterDataAmendList.Add(dataAreaAmend);
                    area.m_QuestSelectAreaAmendFlag = true;
                }
            }
        }

        return area;
    }

    /// <summary>
    /// Checks whether adding the given coin, ticket, friend point and tip amounts would push the
    /// player's holdings over their caps: 4200000000 for coins, 99999 for the others. Zero amounts
    /// are skipped. One resource over its cap returns that resource's own error type; when a second
    /// one is found the result is PRM_LIMIT_ERR_OTHER.
    /// </summary>
    public static PRM_LIMIT_ERROR_TYPE ChkPrmLimit(uint cAddCoin, uint cAddTicket, uint cAddFp, uint cAddTip)
    {
        PRM_LIMIT_ERROR_TYPE eRetType = PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_CHECK_OK;
        bool bCheckOk = true;

        //コイン
        if (cAddCoin > 0)
        {
            uint unNewCoin = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money + cAddCoin;
            if (unNewCoin > 4200000000)
            {
                eRetType = PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_COIN;
                bCheckOk = false;
            }
        }

        //チケット
        if (cAddTicket > 0)
        {
            uint unNewTicket = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_ticket + cAddTicket;
            if (unNewTicket > 99999)
            {
                // Reaching here with bCheckOk already false means a second resource failed, so the
                // combined error is returned at once. If coins and friend points are both over,
                // OTHER comes back at the friend point check and the tip check never runs.
                if (!bCheckOk)
                {
                    eRetType = PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_OTHER;
                    return eRetType;
                }
                eRetType = PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_TICKET;
                bCheckOk = false;
            }
        }

        //フレンドポイント
        if (cAddFp > 0)
        {
            uint unNewFp = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_friend_pt + cAddFp;
            if (unNewFp > 99999)
            {
                if (!bCheckOk)
                {
                    eRetType = PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_OTHER;
                    return eRetType;
                }
                eRetType = PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_FP;
                bCheckOk = false;
            }
        }

        //チップ
        if (cAddTip > 0)
        {
            uint unNewTip = Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone + cAddTip;
            if (unNewTip > 99999)
            {
                if (!bCheckOk)
                {
                    eRetType = PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_OTHER;
                    return eRetType;
                }
                eRetType = PRM_LIMIT_ERROR_TYPE.PRM_LIMIT_ERR_TIP;
                bCheckOk = false;
            }
        }

        return eRetType;
    }

    /// <summary>
    /// Friend points earned for choosing this helper. A null helper logs an error and returns 0.
    /// Otherwise a base taken from friend_state (none 20, win 50, lost, login-lost and battle 5,
    /// any other state 0) is multiplied by the factor for uEventFP and rounded up.
    /// </summary>
    public static uint GetSelectFriendPoint(ServerDataDefine.PacketStructFriend cHelper, uint uEventFP)
    {
        uint uFriendPoint = 0;

        if (cHelper == null)
        {
            Debug.LogError("SelectFriendNone");
            return 0;
        }

        bool bCheckLastUseFriendShip = false;

        // Any local-save record for this helper's user_id, whatever it contains, makes the reward
        // 0.
        bCheckLastUseFriendShip = Singleton<LocalSaveManager>.Instance.GetLocalSaveUseFriend(cHelper.user_id) != null;

        if (bCheckLastUseFriendShip == false)
        {
            switch (cHelper.friend_state)
            {
                case (uint)ServerDataDefine.EventFriendState.STATE_NONE:
                    uFriendPoint = 20;
                    break;
                case (uint)ServerDataDefine.EventFriendState.STATE_LOST:
                    uFriendPoint = 5;
                    break;
                case (uint)ServerDataDefine.EventFriendState.STATE_LOGIN_LOST:
                    uFriendPoint = 5;
                    break;
                case (uint)ServerDataDefine.EventFriendState.STATE_BATTLE:
                    uFriendPoint = 5;
                    break;
                case (uint)ServerDataDefine.EventFriendState.STATE_WIN:
                    uFriendPoint = 50;
                    break;
            }

            // The base is held as a float so that the fractional multipliers apply before
            // rounding.
            float post = (float)uFriendPoint;

            // Each listed event code selects a fixed multiplier from 1.5 to 10. Any other code
            // leaves the base unchanged.
            switch (uEventFP)
            {
                case 110100:
                    post = post * 1.5f;
                    break;
                case 110200:
                    post = post * 2;
                    break;
                case 110300:
                    post = post * 2.5f;
                    break;
                case 110400:
                    post = post * 3f;
                    break;
                case 110500:
                    post = post * 4f;
                    break;
                case 110600:
                    post = post * 5f;
                    break;
                case 110700:
                    post = post * 10f;
                    break;
                default:
                    break;
            }

            //小数切り捨て
            uFriendPoint = (uint)post;
            // Truncating to uint and then testing the fraction rounds fractional results up. 5 x
            // 1.5 = 7.5 truncates to 7; 7.5 * 10 % 10 is 5, so the result becomes 8. 20 x 2.5 = 50
            // has no fraction and stays 50.
            if ((post * 10 % 10) > 0)
            {
                //切り上げ
                ++uFriendPoint;
            }
        }

        return uFriendPoint;
    }

    /// <summary>
    /// Decides whether questId can be played now. First it gathers, in master order, the active
    /// (value 2) quests in questId's area whose area event is running and whose prerequisite area
    /// is fully cleared. The first uncleared quest in that list ends the walk and is playable only
    /// if it is questId. A cleared quest reached before that point is playable if it is questId and
    /// not one-time. questId must exist in master data, because its area_id is read directly.
    /// </summary>
    public static bool ChkQuestPlayableFmId(uint questId)
    {
        //是否进行中
        bool ret = false;

        TemplateList<QuestParam> questParamList = new TemplateList<QuestParam>();
        MasterDataQuest masterDataQuest = MasterDataUtil.GetQuestParamFromID(questId);

        for (int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; i++)
        {
            //地区open判定
            MasterDataQuest quest = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[i];
            // Only quests sharing the requested quest's area with active value 2 are considered.
            // The lookups below then drop any quest whose area entry or area category is missing.
            if (quest == null || quest.area_id != masterDataQuest.area_id || quest.active != 2)
            {
                continue;
            }

            MasterDataArea area = MasterDataUtil.GetAreaParamFromID(quest.area_id);
            if (area == null)
            {
                continue;
            }

            MasterDataAreaCategory areaCategory = MasterDataUtil.GetAreaCategoryParamFromID(area.area_cate_id);
            if (areaCategory == null)
            {
                continue;
            }

            // A missing TimeEventManager is treated the same as an inactive event, so the quest is
            // skipped.
            if (Singleton<TimeEventManager>.Instance == null || Singleton<TimeEventManager>.Instance.ChkEventActive(area.event_id) == false)
            {
                continue;
            }

            // When a prerequisite area is set, every quest listed under it, whatever its active
            // value, must be cleared; a single uncleared one excludes this quest.
            if (area.pre_area != 0)
            {
                bool bPreChk = true;

                for (int j = 0; j < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; j++)
                {
                    //前提とかも見る
                    if (Singleton<MasterDataManager>.Instance.m_MasterDataQuest[j] == null || Singleton<MasterDataManager>.Instance.m_MasterDataQuest[j].area_id != area.pre_area)
                    {
                        continue;
                    }

                    //クリア済フラグ
                    if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, Singleton<MasterDataManager>.Instance.m_MasterDataQuest[j].fix_id) == false)
                    {
                        bPreChk = false;
                        break;
                    }
                }

                if (bPreChk == false)
                {
                    //前提条件を満たしてないから見ない。
                    continue;
                }
            }

            // Clear state comes from the player's quest clear bit flags, checked by the quest's
            // fix_id.
            bool bClear = false;

            //クリア済フラグ
            if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, quest.fix_id))
            {
                bClear = true;
            }

            QuestParam param = new QuestParam();
            param.m_QuestMasterData = quest;
            param.m_QuestClear = bClear;
            questParamList.Add(param);
        }

        // Suppose the area's quests are A (cleared, repeatable), B (uncleared) and C. Asking for A
        // returns true and asking for B returns true, but asking for C returns false because the
        // walk stops at B. A cleared one-time quest returns false, as does a quest that never made
        // it into the list.
        for (int questNo = 0; questNo < questParamList.m_BufferSize; questNo++)
        {
            if (questParamList[questNo].m_QuestClear == false)
            {
                if (questParamList[questNo].m_QuestMasterData.fix_id == questId)
                {
                    ret = true;
                }
                break;
            }
            else
            {
                if (questParamList[questNo].m_QuestMasterData.fix_id == questId)
                {
                    //リピートできる
                    if (questParamList[questNo].m_QuestMasterData.once != (int)ServerDataDefine.QUEST_ONCE_TYPE.ONCE)
                    {
                        ret = true;
                    }
                    break;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Pairs a quest master entry with the player's clear flag for it; ChkQuestPlayableFmId builds
    /// its list from these.
    /// </summary>
    public class QuestParam
    {
        public MasterDataQuest m_QuestMasterData;

        public bool m_QuestClear;
    }

    /// <summary>
    /// Checks every area category of type unAreaCateType and every area in those categories,
    /// stopping at the first area that qualifies. With the default check type, an area qualifies
    /// when its event is active and the quest returned by GetQuestParamFromAreaID passes
    /// ChkQuestPlayableFmId. With any other type, an area qualifies when any of its active (value
    /// 2) quests is already cleared. A missing or empty category list returns false.
    /// </summary>
    public static bool ChkQuestPlayableFmAreaCateType(uint unAreaCateType, uint unChkType)
    {
        bool bRet = false;

        //カテゴリタイプからカテゴリID指定
        MasterDataAreaCategory[] AreaCategoryMasterDataList = MasterDataUtil.GetAreaCategoryParamFromCateType(unAreaCateType);

        if (AreaCategoryMasterDataList == null || AreaCategoryMasterDataList.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < AreaCategoryMasterDataList.Length; i++)
        {
            if (AreaCategoryMasterDataList[i] == null || AreaCategoryMasterDataList[i].fix_id == 0)
            {
                continue;
            }

            //カテゴリIDからエリアリスト指定
            MasterDataArea[] AreaMasterDataList = MasterDataUtil.GetAreaParamFromCateID(AreaCategoryMasterDataList[i].fix_id);
            if (AreaMasterDataList == null || AreaMasterDataList.Length == 0)
            {
                continue;
            }

            for (int j = 0; j < AreaMasterDataList.Length; j++)
            {
                if (AreaMasterDataList[j] == null)
                {
                    continue;
                }

                if (unChkType == (uint)ServerDataDefine.QUEST_CHK_TYPE.CHK_TYPE_DEFAULT)
                {
                    if (Singleton<TimeEventManager>.Instance == null || Singleton<TimeEventManager>.Instance.ChkEventActive(AreaMasterDataList[j].event_id) == false)
                    {
                        continue;
                    }

                    MasterDataQuest questMasterData = MasterDataUtil.GetQuestParamFromAreaID(AreaMasterDataList[j].fix_id);
                    if (questMasterData == null)
                    {
                        continue;
                    }

                    bool bPreChk = true;

                    if (AreaMasterDataList[j].pre_area != 0)
                    {
                        if (questMasterData.area_id == AreaMasterDataList[j].pre_area)
                        {
                            //クリア済フラグ
                            if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, questMasterData.fix_id))
                            {
                                bPreChk = true;
                            }
                        }
                    }

                    if (bPreChk == false)
                    {
                        //前提条件を満たしてないから見ない。
                        continue;
                    }

                    // bRet is overwritten for each area, but the breaks below stop at the first
                    // true, so a later false cannot undo it.
                    bRet = ChkQuestPlayableFmId(questMasterData.fix_id);
                }
                else
                {
                    // For the non-default type, one cleared active quest in the area is enough,
                    // and that true result breaks out of all three loops.
                    for (int k = 0; k < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length; k++)
                    {
                        MasterDataQuest quest = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[k];
                        if (quest == null || quest.area_id != AreaMasterDataList[j].fix_id || quest.active != 2)
                        {
                            continue;
                        }

                        //クリア済フラグ
                        if (ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear, quest.fix_id))
                        {
                            bRet = true;
                        }

                        if (bRet)
                        {
                            break;
                        }
                    }
                }

                if (bRet)
                {
                    break;
                }
            }

            if (bRet)
            {
                break;
            }
        }

        return bRet;
    }

    /// <summary>
    /// Builds the element filter entries from cObj's children Button_0 to Button_6. The index order
    /// is fire, water, wind, light, dark, naught, then a no-filter entry marked SELECT_NONE. Each
    /// entry caches its ButtonBg and Button children. Element entries get the selected-style sprite
    /// from GetElemFilterSpriteName, while the no-filter button's sprite is left as is.
    /// </summary>
    public static FilterSelectInfo[] SetFilterElementsInfoList(GameObject cObj)
    {
        FilterSelectInfo[] cFilterList;
        // The array length, loop bound and switch cases all assume exactly seven buttons, so
        // adding a filter means changing all three together.
        cFilterList = new FilterSelectInfo[7];

        string strObjName = "Button_";

        for (int i = 0; i < 7; i++)
        {
            FilterSelectInfo cInfo = new FilterSelectInfo();

            cInfo.m_Obj = UnityUtil.GetChildNode(cObj, strObjName + i);

            switch (i)
            {
                case 0:
                    cInfo.m_ObjNo = MasterDataDefineLabel.ELEMENT_TYPE.FIRE;
                    break;
                case 1:
                    cInfo.m_ObjNo = MasterDataDefineLabel.ELEMENT_TYPE.WATER;
                    break;
                case 2:
                    cInfo.m_ObjNo = MasterDataDefineLabel.ELEMENT_TYPE.WIND;
                    break;
                case 3:
                    cInfo.m_ObjNo = MasterDataDefineLabel.ELEMENT_TYPE.LIGHT;
                    break;
                case 4:
                    cInfo.m_ObjNo = MasterDataDefineLabel.ELEMENT_TYPE.DARK;
                    break;
                case 5:
                    cInfo.m_ObjNo = MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT;
                    break;
                case 6:
                    cInfo.m_ObjNo = FilterSelectInfo.SELECT_NONE;
                    break;
            }

            cInfo.m_ObjButtonBg = UnityUtil.GetChildNode(cInfo.m_Obj, "ButtonBg");
            cInfo.m_ObjButton = UnityUtil.GetChildNode(cInfo.m_Obj, "Button");

            if (cInfo.m_ObjNo != FilterSelectInfo.SELECT_NONE)
            {
                string strIconName = GetElemFilterSpriteName(cInfo.m_ObjNo, true);
                UnityUtil.SetUIAtlasSprite(cInfo.m_ObjButton, strIconName);
            }
            cFilterList[i] = cInfo;
        }

        return cFilterList;
    }

    /// <summary>
    /// One filter button: its root object, its Button and ButtonBg children, and the element type
    /// it selects. m_ObjNo is SELECT_NONE (-1) for the clear-filter button and for any entry not
    /// yet assigned.
    /// </summary>
    public class FilterSelectInfo
    {
        public const int SELECT_NONE = -1;

        public GameObject m_Obj;

        public GameObject m_ObjButton;

        public GameObject m_ObjButtonBg;

        public int m_ObjNo = SELECT_NONE;
    }

    /// <summary>
    /// Marks every entry whose m_ObjNo equals nNo as selected and all others as unselected. On a
    /// match, nNo is stored in MainMenuParam's friend-list filter when bList2 is true, otherwise in
    /// the unit-list filter. If nNo matches no entry, every background is hidden and the stored
    /// filter is left unchanged.
    /// </summary>
    public static void SwitchFilterIcon(int nNo, ref FilterSelectInfo[] cFilterObjList, bool bList2 = false)
    {
        bool bSelect = false;

        for (int i = 0; i < cFilterObjList.Length; i++)
        {
            if (nNo == cFilterObjList[i].m_ObjNo)
            {
                bSelect = true;
                if (bList2)
                {
                    MainMenuParam.m_FilterSelectElementFriend = cFilterObjList[i].m_ObjNo;
                }
                else
                {
                    MainMenuParam.m_FilterSelectElement = cFilterObjList[i].m_ObjNo;
                }
            }
            else
            {
                bSelect = false;
            }

            // Element entries only show or hide ButtonBg. The SELECT_NONE entry, and any
            // unrecognized m_ObjNo, also tint the Button sprite: purple when selected, yellow
            // otherwise.
            switch (cFilterObjList[i].m_ObjNo)
            {
                case MasterDataDefineLabel.ELEMENT_TYPE.FIRE:
                case MasterDataDefineLabel.ELEMENT_TYPE.WATER:
                case MasterDataDefineLabel.ELEMENT_TYPE.WIND:
                case MasterDataDefineLabel.ELEMENT_TYPE.LIGHT:
                case MasterDataDefineLabel.ELEMENT_TYPE.DARK:
                case MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT:

                    if (bSelect)
                    {
                        UnityUtil.SetObjectEnabled(cFilterObjList[i].m_ObjButtonBg, true);
                    }
                    else
                    {
                        UnityUtil.SetObjectEnabled(cFilterObjList[i].m_ObjButtonBg, false);
                    }

                    break;

                case FilterSelectInfo.SELECT_NONE:
                default:

                    if (bSelect)
                    {
                        UnityUtil.SetObjectEnabled(cFilterObjList[i].m_ObjButtonBg, true);
                        UnityUtil.SetUISpriteColor(cFilterObjList[i].m_ObjButton, ColorUtil.COLOR_PURPLE);
                    }
                    else
                    {
                        UnityUtil.SetObjectEnabled(cFilterObjList[i].m_ObjButtonBg, false);
                        UnityUtil.SetUISpriteColor(cFilterObjList[i].m_ObjButton, ColorUtil.COLOR_YELLOW);
                    }

                    break;
            }
        }

    }

    /// <summary>
    /// Returns the atlas sprite name for an element filter icon, using the _off variant when
    /// bSelect is false. An element outside the six known ones yields an empty string.
    /// </summary>
    public static string GetElemFilterSpriteName(int nElem, bool bSelect)
    {
        string strSpriteName = string.Empty;

        if (bSelect)
        {
            switch (nElem)
            {
                case MasterDataDefineLabel.ELEMENT_TYPE.FIRE:
                    strSpriteName = "mm_elemental_fire";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.WATER:
                    strSpriteName = "mm_elemental_water";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.WIND:
                    strSpriteName = "mm_elemental_wind";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.LIGHT:
                    strSpriteName = "mm_elemental_light";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.DARK:
                    strSpriteName = "mm_elemental_dark";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT:
                    strSpriteName = "mm_elemental_nothing";
                    break;
            }
        }
        else
        {
            switch (nElem)
            {
                case MasterDataDefineLabel.ELEMENT_TYPE.FIRE:
                    strSpriteName = "mm_elemental_fire_off";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.WATER:
                    strSpriteName = "mm_elemental_water_off";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.WIND:
                    strSpriteName = "mm_elemental_wind_off";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.LIGHT:
                    strSpriteName = "mm_elemental_light_off";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.DARK:
                    strSpriteName = "mm_elemental_dark_off";
                    break;
                case MasterDataDefineLabel.ELEMENT_TYPE.NAUGHT:
                    strSpriteName = "mm_elemental_nothing_off";
                    break;
            }
        }

        return strSpriteName;
    }

    /// <summary>
    /// Resets a filter button set to the no-filter state: the SELECT_NONE entry is highlighted and
    /// -1 is written to the chosen MainMenuParam filter.
    /// </summary>
    public static void InitFilterIcon(ref FilterSelectInfo[] cFilterObjList, bool bList2 = false)
    {
        SwitchFilterIcon(FilterSelectInfo.SELECT_NONE, ref cFilterObjList, bList2);
    }

    //アチーブメントの最大ページ数を取得(第2引数の件数が1ページ)
    public static int GetAchievementListPageMaxNo(int nAchievementTotal, int nListNumPage)
    {
        // Pages needed for nAchievementTotal items at nListNumPage per page, rounded up and never
        // below 1. 25 items at 10 per page gives 2, plus 1 for the remainder, so 3; 0 items gives
        // 1. nListNumPage must be nonzero, since integer division by zero throws
        // DivideByZeroException.
        int nMaxPageNo = nAchievementTotal / nListNumPage;
        //割り切れなかった場合は1加算
        if (((nAchievementTotal % nListNumPage) > 0) || (nMaxPageNo == 0))
        {
            nMaxPageNo++;
        }

        return nMaxPageNo;
    }

    /// <summary>
    /// Computes the same page count as GetAchievementListPageMaxNo, then updates the prev/next
    /// controls. With a single page, the UIButtonColor on each label's parent is disabled and both
    /// labels turn gray. Otherwise those components are re-enabled and the labels turn yellow. Both
    /// label objects must be non-null because their transforms are read directly; a missing parent
    /// or UIButtonColor is simply skipped.
    /// </summary>
    public static int GetListPageMaxNo(int nListNumTotal,int nListNumPage, ref GameObject cPrevObj, ref GameObject cNextObj)
    {
        int nMaxPageNo = 0;

        nMaxPageNo = nListNumTotal / nListNumPage;
        if ((nListNumTotal % nListNumPage) > 0 || nMaxPageNo == 0)	//■あまりの計算
        {
            nMaxPageNo++;
        }

        Transform ParentPrev = cPrevObj.transform.parent;
        Transform ParentNext = cNextObj.transform.parent;
        UIButtonColor ButtonColorPrev = null;
        UIButtonColor ButtonColorNext = null;
        if (ParentPrev != null)
        {
            ButtonColorPrev = ParentPrev.gameObject.GetComponent<UIButtonColor>();
        }

        if (ParentNext != null)
        {
            ButtonColorNext = ParentNext.gameObject.GetComponent<UIButtonColor>();
        }
        Color pageButtonColor = ColorUtil.GetColor(APP_COLOR.LABEL_YELLOW);

        if (nMaxPageNo <= 1)
        {
            //0か1ページの場合
            pageButtonColor = ColorUtil.GetColor(APP_COLOR.LABEL_GRAY);
            if (ButtonColorPrev != null)
            {
                ButtonColorPrev.enabled = false;
            }
            if (ButtonColorNext != null)
            {
                ButtonColorNext.enabled = false;
            }
        }
        else
        {
            if (ButtonColorPrev != null)
            {
                ButtonColorPrev.enabled = true;
            }
            if (ButtonColorNext != null)
            {
                ButtonColorNext.enabled = true;
            }
        }
        UnityUtil.SetUILabelColor(cPrevObj, pageButtonColor);
        UnityUtil.SetUILabelColor(cNextObj, pageButtonColor);

        return nMaxPageNo;
    }

    /// <summary>
    /// Maps the selected sort index to its entry in cSortTypeList. The value 99 returns the first
    /// SEQ_SORT_TYPE_FILTER entry, if the list has one. When the list starts with the filter entry,
    /// indices shift by one to skip it: for [FILTER, A, B], index 0 gives A and index 1 gives B.
    /// Without a leading filter, index i gives entry i. A null or empty list, or no match, returns
    /// SEQ_INIT.
    /// </summary>
    public static MAINMENU_SORT_SEQ GetSelectNowSortType(MAINMENU_SORT_SEQ[] cSortTypeList, int nSelectSortTypeNow)
    {
        if (cSortTypeList == null || cSortTypeList.Length == 0)
        {
            return MAINMENU_SORT_SEQ.SEQ_INIT;
        }

        int nNo = 0;

        for (int i = 0; i < cSortTypeList.Length; i++)
        {
            if (cSortTypeList[i] == MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER)
            {
                if (nSelectSortTypeNow == 99)
                {
                    return cSortTypeList[i];
                }
            }

            nNo = i;

            if (cSortTypeList[0] == MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER)
            {
                //先頭がフィルターだったら１つずらす 
                nNo++;
            }

            if (i == nSelectSortTypeNow)
            {
                return cSortTypeList[nNo];
            }
        }

        return MAINMENU_SORT_SEQ.SEQ_INIT;
    }
}
