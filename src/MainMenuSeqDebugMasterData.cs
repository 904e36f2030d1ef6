/*
 * Debug page that lets the user pick one of the master data tables, type a fix_id, and read every
 * public field of the matching record as text. Next and Prev step an index through EMASTERDATANAME
 * with wrap-around and relabel the table name. Decide reads the number from the fix ID label,
 * takes the current table's array from MasterDataManager, scans it with reflection for a record
 * whose fix_id field matches, and writes the formatted record or an error message to the message
 * label. selectMasterDataNum is the only state; the enum and both switches must stay in the same
 * order.
 */
using System;
using System.Reflection;
using UnityEngine;

public class MainMenuSeqDebugMasterData : MainMenuSeq
{
    private const int LINKER_NEXT = 0;
    private const int LINKER_PREV = 1;
    private const int LINKER_DECIDE = 2;
    private const int LINKER_MASTERDATA_NAME = 3;
    private const int LINKER_FIX_ID = 4;
    private const int LINKER_MESSAGE_BOX = 5;
    /// <summary>
    /// Slot count for m_LinkerObject; Start fills slots 0 to 5.
    /// </summary>
    private const int LINKER_MAX = 7;

    /// <summary>
    /// Current position in EMASTERDATANAME, starting at the first table and kept in range by
    /// ChangeMasterData.
    /// </summary>
    private int selectMasterDataNum = 0;

    /// <summary>
    /// UI parts looked up once in Start by child name and indexed by the LINKER_ constants; the
    /// button slots are compared against released objects, and the other slots are read or written
    /// as labels.
    /// </summary>
    private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

    void Start()
    {
        base.Start ();

        //操作レイヤー以下に配置されたパーツをリンク
        m_LinkerObject[LINKER_NEXT] = UnityUtil.GetChildNode(gameObject, "ButtonNext");
        m_LinkerObject[LINKER_PREV] = UnityUtil.GetChildNode(gameObject, "ButtonPrev");
        m_LinkerObject[LINKER_DECIDE] = UnityUtil.GetChildNode(gameObject, "ButtonDecide");
        m_LinkerObject[LINKER_MASTERDATA_NAME] = UnityUtil.GetChildNode(gameObject, "LabelMasterDataName");
        m_LinkerObject[LINKER_FIX_ID] = UnityUtil.GetChildNode(gameObject, "LabelFixID");
        // The fix ID slot is read by SetMessageBox, and the message slot receives either the
        // lookup result or an error text.
        m_LinkerObject[LINKER_MESSAGE_BOX] = UnityUtil.GetChildNode(gameObject, "MessageText");

        // Shows the name for index 0 straight away, before any button is pressed.
        SetMasterDataName();

    }

    void Update()
    {
        // Input is ignored on frames where PageSwitchUpdate returns false.
        if (PageSwitchUpdate() == false)
            return;

        // Only a release that the input manager flags with m_TouchObjectReleaseEqualTriger is
        // handled, and the released object is compared with each button in turn.
        if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger) {
            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NEXT])
                ChangeMasterData(1);

            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PREV])
                ChangeMasterData(-1);

            // Decide leaves the selected table unchanged and only runs the lookup for the typed
            // fix_id.
            if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_DECIDE])
                SetMessageBox();
        }
    }

    /// <summary>
    /// Each member's value is the index stored in selectMasterDataNum. SetMasterDataName and
    /// GetMasterDataString both switch on these values, so adding a table needs a member before
    /// eMASTERDATA_MAX and a case in each switch.
    /// </summary>
    private enum EMASTERDATANAME
    {
        /// <summary>
        /// Starting explicitly at zero makes the values run 0, 1, 2 and onward without gaps,
        /// matching the wrap bounds in ChangeMasterData.
        /// </summary>
        eMASTERDATA_USERRANK = 0,
        eMASTERDATA_PRESENT,
        eMASTERDATA_ACHIEVEMENTCONVERTED,
        eMASTERDATA_DEFAULPARTY,
        eMASTERDATA_AREA,
        eMASTERDATA_QUEST,
        eMASTERDATA_QUESTFLOOR,
        eMASTERDATA_QUEST_REQUIREMENT,
        eMASTERDATA_PARAMCHARA,
        eMASTERDATA_PARAMCHARAEVOL,
        eMASTERDATA_PARAMPANEL,
        eMASTERDATA_PARAMENEMY,
        eMASTERDATA_ENEMYGROUP,
        eMASTERDATA_SKILLACTIVE,
        eMASTERDATA_SKILLLEADER,
        eMASTERDATA_SKILLPASSIVE,
        eMASTERDATA_SKILLLIMITBREAK,
        eMASTERDATA_SKILLBOOST,
        eMASTERDATA_EVENT,
        eMASTERDATA_AREAAMEND,
        eMASTERDATA_NOTIFICATION,
        eMASTERDATA_GUERRILLABOSS,
        eMASTERDATA_GACHA,
        eMASTERDATA_STOREPRODUCT,
        eMASTERDATA_STOREPRODUCTVENT,
        eMASTERDATA_ASSETBUNDLEPATH,
        eMASTERDATA_INFORMATION,
        eMASTERDATA_ENEMYACTIONTABLE,
        eMASTERDATA_ENEMYACTIONPARAM,
        eMASTERDATA_STATUSAILMENTPARAM,
		/// <summary>
		/// Last real table, with value 30; the selection wraps between this member and index 0.
		/// </summary>
		eMASTERDATA_BEGINNERBOOST,
        /// <summary>
        /// Count of the members above, 31, used only as the wrap bound and never as a table.
        /// </summary>
        eMASTERDATA_MAX,
    };


    /// <summary>
    /// Moves the selection by changeNum and wraps at both ends. The callers pass only 1 or -1, so
    /// one reset per end is enough: from 30, Next gives 31, which resets to 0; from 0, Prev gives
    /// -1, which becomes 30.
    /// </summary>
    private void ChangeMasterData(int changeNum)
    {
        selectMasterDataNum += changeNum;

        //ループさせる場合
        if (selectMasterDataNum >= (int)EMASTERDATANAME.eMASTERDATA_MAX)
            selectMasterDataNum = 0;
        if (selectMasterDataNum < 0)
            selectMasterDataNum = (int)EMASTERDATANAME.eMASTERDATA_MAX - 1;

        // The name label is refreshed after every move, but the message box keeps the previous
        // result until Decide is pressed again.
        SetMasterDataName();
    }


    /// <summary>
    /// Maps the current index to the table's class name and writes it under a fixed heading to the
    /// master data name label.
    /// </summary>
    private void SetMasterDataName()
    {
        string masterDataName = string.Empty;
        switch (selectMasterDataNum) {
            case (int)EMASTERDATANAME.eMASTERDATA_USERRANK:
                masterDataName = "MasterDataUserRank";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PRESENT:
                masterDataName = "MasterDataPresent";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ACHIEVEMENTCONVERTED:
                masterDataName = "MasterDataAchievementConverted";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_DEFAULPARTY:
                masterDataName = "MasterDataDefaultParty";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_AREA:
                masterDataName = "MasterDataArea";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_QUEST:
                masterDataName = "MasterDataQuest";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_QUESTFLOOR:
                masterDataName = "MasterDataQuestFloor";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_QUEST_REQUIREMENT:
                masterDataName = "MasterDataQuestRequirement";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PARAMCHARA:
                masterDataName = "MasterDataParamChara";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PARAMCHARAEVOL:
                masterDataName = "MasterDataParamCharaEvol";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PARAMPANEL:
                masterDataName = "MasterDataParamPanel";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PARAMENEMY:
                masterDataName = "MasterDataParamEnemy";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ENEMYGROUP:
                masterDataName = "MasterDataEnemyGroup";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLACTIVE:
                masterDataName = "MasterDataSkillActive";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLLEADER:
                masterDataName = "MasterDataSkillLeader";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLPASSIVE:
                masterDataName = "MasterDataSkillPassive";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLLIMITBREAK:
                masterDataName = "MasterDataSkillLimitBreak";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLBOOST:
                masterDataName = "MasterDataSkillBoost";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_EVENT:
                masterDataName = "MasterDataEvent";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_AREAAMEND:
                masterDataName = "MasterDataAreaAmend";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_NOTIFICATION:
                masterDataName = "MasterDataNotification";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_GUERRILLABOSS:
                masterDataName = "MasterDataGuerrillaBoss";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_GACHA:
                masterDataName = "MasterDataGacha";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_STOREPRODUCT:
                masterDataName = "MasterDataStoreProduct";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_STOREPRODUCTVENT:
                masterDataName = "MasterDataStoreProductEvent";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ASSETBUNDLEPATH:
                masterDataName = "MasterDataAssetBundlePath";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_INFORMATION:
                masterDataName = "MasterDataInformation";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ENEMYACTIONTABLE:
                masterDataName = "MasterDataEnemyActionTable";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ENEMYACTIONPARAM:
                masterDataName = "MasterDataEnemyActionParam";
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_STATUSAILMENTPARAM:
                masterDataName = "MasterDataStatusAilmentParam";
                break;
			case (int)EMASTERDATANAME.eMASTERDATA_BEGINNERBOOST:
				masterDataName = "MasterDataBeginnerBoost";
				break;
            default:
                // Reached only if selectMasterDataNum lies outside the enum values, which
                // ChangeMasterData keeps from happening.
                masterDataName = "Error";
                break;
        };

        UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER_MASTERDATA_NAME], "マスターデータ名:\n " + masterDataName);
    }


    /// <summary>
    /// Reads the fix ID label as an integer, then shows either an input prompt or the lookup result
    /// in the message label.
    /// </summary>
    private void SetMessageBox()
    {
        // The second argument is the fallback passed to the label reader, and the check below
        // treats any result equal to it as invalid input, so typing that exact number also shows
        // the prompt.
        int fixID = UnityUtil.GetUILabelValueInt(m_LinkerObject[(int)LINKER_FIX_ID], -65535);
        if (fixID == -65535) {
            UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER_MESSAGE_BOX], "数字のみを入力してください。");
            return;
        }
        UnityUtil.SetUILabelValue(m_LinkerObject[(int)LINKER_MESSAGE_BOX], GetMasterDataString(fixID));
    }



    /// <summary>
    /// Returns the formatted record whose fix_id field equals fix_id, or one of three messages: no
    /// array for the table, no field named fix_id, or no matching record.
    /// </summary>
    private string GetMasterDataString(int fix_id)
    {
        // Stays null in the default case or when the manager's array is null; both end in the
        // no-master-data message.
        object[] getMasterData = null;

        switch (selectMasterDataNum) {
            case (int)EMASTERDATANAME.eMASTERDATA_USERRANK:
                // Each typed master data array is stored in object[] through array covariance, so
                // the search below runs the same way for every table.
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataUserRank;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PRESENT:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataPresent;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ACHIEVEMENTCONVERTED:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_DEFAULPARTY:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataDefaultParty;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_AREA:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataArea;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_QUEST:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataQuest;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_QUESTFLOOR:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_QUEST_REQUIREMENT:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataQuestRequirement;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PARAMCHARA:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PARAMCHARAEVOL:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataParamCharaEvol;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PARAMPANEL:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataParamPanel;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_PARAMENEMY:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataParamEnemy;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ENEMYGROUP:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataParamEnemyGroup;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLACTIVE:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataSkillActive;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLLEADER:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataSkillLeader;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLPASSIVE:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataSkillPassive;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLLIMITBREAK:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataSkillLimitBreak;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_SKILLBOOST:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataSkillBoost;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_EVENT:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataEvent;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_AREAAMEND:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataAreaAmend;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_NOTIFICATION:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataNotification;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_GUERRILLABOSS:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataGuerrillaBoss;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_GACHA:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataGacha;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_STOREPRODUCT:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataStoreProduct;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_STOREPRODUCTVENT:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataStoreProductEvent;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ASSETBUNDLEPATH:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_INFORMATION:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataInformation;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ENEMYACTIONTABLE:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataEnemyActionTable;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_ENEMYACTIONPARAM:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataEnemyActionParam;
                break;
            case (int)EMASTERDATANAME.eMASTERDATA_STATUSAILMENTPARAM:
                getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataStatusAilmentParam;
                break;
		case (int)EMASTERDATANAME.eMASTERDATA_BEGINNERBOOST:
			// These cases must match SetMasterDataName case for case, or the label would name a
			// different table from the one being searched.
			getMasterData = Singleton<MasterDataManager>.Instance.m_MasterDataBeginnerBoost;
			break;
            default:
                break;
        };

        if (getMasterData != null) {

            //番地検索
            for (int num = 0; num < getMasterData.Length; num++) {
                // Linear scan in array order, in which the first record with a matching fix_id
                // wins.
                object romData = getMasterData[num];
                int myFixID = 0;


                // Looks up a public instance field named fix_id on each record's runtime type; if
                // the field is absent, the method returns at the first record without checking the
                // rest.
                FieldInfo myFixidField = romData.GetType().GetField("fix_id");
                if (myFixidField != null) {
                    // The value goes through ToString and int.Parse so the comparison works
                    // whatever integer type fix_id has; a stored 120 becomes the string 120 and
                    // then the int 120.
                    string myfixId_str = myFixidField.GetValue(romData).ToString();
                    myFixID = int.Parse(myfixId_str);
                }
                else {
                    return "マスターデータ内にfiX_idという項目が存在しません。";
                }
                if (fix_id == myFixID) {
                    return EnumerationMemberToString(romData);
                }

            }
            // Reached when every record was checked without a match, which includes an empty
            // array.
            return "そのfixIDは存在しません。";
        }
        // Reached when no array was picked or the manager's array was null.
        return "マスターデータが存在しません";



    }

    /// <summary>
    /// Builds text from every public field of obj, in the order GetFields returns them. A scalar
    /// field becomes its name and a colon, then its value indented on the next line, then a blank
    /// line. An array field lists each element with its index and ends with one blank line.
    /// </summary>
    private static string EnumerationMemberToString(object obj)
    {
        string returnStr = string.Empty;
        // Only public fields are listed; properties and non-public fields are left out.
        FieldInfo[] fields = obj.GetType().GetFields();

        foreach (FieldInfo field in fields) {
            object value = field.GetValue(obj);
            // The runtime type of the value decides the format, so a field declared as object that
            // holds an array is also expanded.
            if (value.GetType().IsArray) {
                int num = 0;
                // Elements are numbered from 0 in enumeration order; an array field named a that
                // holds 4 and 5 gives a[0] with 4, then a[1] with 5, then one blank line.
                foreach (object element in (Array)value) {
                    returnStr += field.Name + "[" + num.ToString() + "]:\n " + element.ToString() + "\n";
                    num++;
                }
                returnStr += "\n";
            }
            else {
                // Each scalar entry ends with a blank line so the fields appear as separate blocks
                // in the message label.
                returnStr += field.Name + ":\n " + field.GetValue(obj).ToString() + "\n\n";
            }
        }
        return returnStr;
    }



}
