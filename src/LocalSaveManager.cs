/*
 * Saves the client's local state in two places: a key/value store reached through LocalSaveUtil,
 * and master data tables kept as MessagePack files through LocalSaveUtilToInstallFolder. Most
 * values are turned into JSON with LitJson and written under a string key, and ExecDataSave is
 * called right after each write. Favorites, friend use, notifications, options and the four scene
 * hand-off records are also held in instance fields. The Load methods fill those fields on first
 * read and the Save methods replace them. Two static reset routines delete keys and null those
 * fields, so later loads read the store again. SaveFuncRestore gathers live quest and battle state
 * from other singletons into one restore record, which LoadFuncGoesToGameRestore returns later.
 */
using UnityEngine;

public class LocalSaveManager : Singleton<LocalSaveManager>
{
		/// <summary>
		/// Stored as an int under LOCALSAVE_ASSETBUNDLE_INIT. LoadFuncAssetBundleInit returns the
		/// first value, 0, when the key is absent, and LocalSaveRenew carries the stored value
		/// across a full wipe.
		/// </summary>
		public enum ASSETBUNDLE_INIT
		{
				ASSETBUNDLE_INIT_FIRST = 0,
				ASSETBUNDLE_INIT_RESET,
				ASSETBUNDLE_INIT_CACHE
		};

		/// <summary>
		/// Agreement states are stored as the ints 0, 1 and 2 under the information and policy
		/// keys. When the tracked document version text changes, LoadFuncInformationOK and
		/// LoadFuncInformationPolicyOK turn a stored AGREE_OK back into FOX_CALLED.
		/// </summary>
		public enum AGREEMENT : int
		{
				NONE = 0,
				FOX_CALLED,
				AGREE_OK
		};

		/// <summary>
		/// Declared as a public constant; no method in this class reads it.
		/// </summary>
		public const string SAVE_SCHEME = "jp.zenvitia.divinegate";

		//★おいらくまで引き継ぐローカルデータのキー
		public const string LOCALSAVE_GOES_TO_GAME_RESTORE = "divinegate_GOES_TO_GAME_RESTORE";	//おいらくまでのデータ
		/// <summary>
		/// RefreshTransfer removes the four scene hand-off keys in this group. LocalSaveRenew reads
		/// the UUID, server address and quality level before it wipes the store and writes them
		/// back afterwards; the UUID and address are written back only when their renew flag is
		/// false.
		/// </summary>
		public const string LOCALSAVE_GOES_TO_GAME_START = "divinegate_GOES_TO_GAME_START";	//おいらくまでのデータ
		public const string LOCALSAVE_GOES_TO_MENU_RESULT = "divinegate_GOES_TO_MENU_RESULT";	//おいらくまでのデータ
		public const string LOCALSAVE_GOES_TO_MENU_RETIRE = "divinegate_GOES_TO_MENU_RETIRE";	//おいらくまでのデータ
		public const string LOCALSAVE_UPDATE_COUNTER = "divinegate_UPDATE_COUNTER";				//アップデートカウンタ
		public const string LOCALSAVE_UUID = "divinegate_USER_UUID";							//UUID
		public const string LOCALSAVE_USER_ID = "divinegate_USER_ID";							//USERID
		public const string LOCALSAVE_USER_ID_TRANSFER = "divinegate_USER_ID_TRANSFER";			//TransferUserID
		public const string LOCALSAVE_SERVER_IP = "divinegate_API_TEST_IP";						//API TEST IP addr
		public const string LOCALSAVE_SERVER_AWS_TYPE = "divinegate_AWS_TYPE";					//AWS TYPE
		public const string LOCALSAVE_QUALITY = "divinegate_QUALITY";							//Profilerクォリティ

		//★おいらくまで破棄するローカルデータのキー
		public const string LOCALSAVE_LOGIN = "divinegate_LOGINPARAM";								//おいではあったがなくならないかも
		/// <summary>
		/// LocalSaveRenew does not carry these keys over, because it deletes the whole store.
		/// RefreshTransfer removes only some of them by name, such as favorites, friend use and
		/// notification requests, and it rewrites the tutorial group instead of deleting it.
		/// </summary>
		public const string LOCALSAVE_TUTORIAL_GROUP = "divinegate_TUTORIAL_GROUP";					//チュートリアル結果
		public const string LOCALSAVE_TUTORIAL_SKIP = "divinegate_TUTORIAL_SKIP";					//Tutorial Skip State
		public const string LOCALSAVE_FAVORITE_FRIEND = "divinegate_FAVOTIRE_FRIEND";				//お気に入り
		public const string LOCALSAVE_FAVORITE_UNIT = "divinegate_FAVOTIRE_UNIT";					//お気に入り
		public const string LOCALSAVE_OPTION = "divinegate_OPTION";									//Option
		public const string LOCALSAVE_MASTER_HASH = "divinegate_MASTER_HASH_LIST";					//マスターハッシュコード情報
		/// <summary>
		/// Master tables are saved through LocalSaveUtilToInstallFolder under the EMASTERDATA
		/// member name, and no method here builds a key from this prefix.
		/// </summary>
		public const string LOCALSAVE_MASTER = "divinegate_MASTER_";								//マスターデータ
		public const string LOCALSAVE_FRIEND_USE = "divinegate_FRIEND_USE";							//Friend Use
		public const string LOCALSAVE_NOTIFICATION_REQUEST = "divinegate_NOTIFICATION_REQUEST";		//NotificationRequest
		public const string LOCALSAVE_INFORMATION = "divinegate_INFORMATION_2nd";					//Information Check
		public const string LOCALSAVE_INFORMATION_VER = "divinegate_INFORMATION_2nd_VER";			//Information Ver
		public const string LOCALSAVE_INFORMATION_POLICY = "divinegate_INFORMATION_POLICY";			//Information Policy Check
		public const string LOCALSAVE_INFORMATION_POLICY_VER = "divinegate_INFORMATION_POLICY_VER";	//Information Policy Ver
		public const string LOCALSAVE_FRIEND_POINT_ACTIVE = "divinegate_QUEST_FP_ACTIVE";			//Quest Friend
		public const string LOCALSAVE_ASSETBUNDLE_VER = "divinegate_ASSETBUNDLE_VER";				//Asset Bundle Ver
		public const string LOCALSAVE_ASSETBUNDLE_VER_LIST = "divinegate_ASSETBUNDLE_VER_LIST";		//Asset Bundle Ver List
		public const string LOCALSAVE_ASSETBUNDLE_INIT = "divinegate_ASSETBUNDLE_INIT";				//Asset Bundle Init
		public const string LOCALSAVE_INGAME_CONTINUE = "divinegate_INGAME_CONTINUE";				//Continue Param
		public const string LOCALSAVE_INGAME_RESET = "divinegate_INGAME_RESET";						//Reset Param

		/// <summary>
		/// Holds in-progress quest data as JSON written by SaveFuncScratch. RefreshTransfer removes
		/// it, and saving null writes an empty string, which LoadFuncScratch treats as absent.
		/// </summary>
		public const string LOCALSAVE_SCRATCH = "divinegate_SCRATCH";								//Scratch Param

		//Sort Type
		public const string LOCALSAVE_SORT_PARTY_FORM = "divinegate_SORT_PARTY_FORM";				//SortType		Party Form
		/// <summary>
		/// Each sort key stores a plain int through SaveFuncSortType and reads back as 0 when it
		/// has never been written.
		/// </summary>
		public const string LOCALSAVE_SORT_BUILD_UNIT = "divinegate_SORT_BUILD_UNIT";				//SortType		Build Unit
		public const string LOCALSAVE_SORT_BUILD_FRIEND = "divinegate_SORT_BUILD_FRIEND";			//SortType		Build Friend
		public const string LOCALSAVE_SORT_EVOLVE_UNIT = "divinegate_SORT_EVOLVE_UNIT";				//SortType		Evolve Unit
		public const string LOCALSAVE_SORT_EVOLVE_FRIEND = "divinegate_SORT_EVOLVE_FRIEND";			//SortType		Evolve Friend
		public const string LOCALSAVE_SORT_LINK_UNIT = "divinegate_SORT_LINK_UNIT";					//SortType		Link Unit
		public const string LOCALSAVE_SORT_UNIT_SALE = "divinegate_SORT_UNIT_SALE";					//SortType		Unit	Sale
		public const string LOCALSAVE_SORT_UNIT_LIST = "divinegate_SORT_UNIT_LIST";					//SortType		Unit List
		public const string LOCALSAVE_SORT_FRIEND_LIST = "divinegate_SORT_FRIEND_LIST";				//SortType		Friend List
		public const string LOCALSAVE_SORT_FRIEND_WAIT_ME = "divinegate_SORT_FRIEND_WAIT_ME";		//SortType		Friend Wait:Me
		public const string LOCALSAVE_SORT_FRIEND_WAIT_HIM = "divinegate_SORT_FRIEND_WAIT_HIM";		//SortType		Friend Wait:Him
		public const string LOCALSAVE_SORT_QUEST_FRIEND = "divinegate_SORT_QUEST_FRIEND";			//SortType		Friend List:Quest
		public const string LOCALSAVE_SORT_ACHIEVEMENT = "divinegate_SORT_ACHIEVEMENT";				//SortType		Achievement

		//Filter State
		public const string LOCALSAVE_FILTER_PARTY_FORM = "divinegate_FILTER_PARTY_FORM";			//Filter:Party Form
		/// <summary>
		/// Each filter key stores a LocalSaveFilter as JSON. LoadFuncFilterState creates and saves
		/// a default filter the first time a key is read.
		/// </summary>
		public const string LOCALSAVE_FILTER_BUILD_UNIT = "divinegate_FILTER_BUILD_UNIT";			//Filter:Build Unit
		public const string LOCALSAVE_FILTER_BUILD_FRIEND = "divinegate_FILTER_BUILD_FRIEND";		//Filter:Build Friend
		public const string LOCALSAVE_FILTER_EVOLVE_UNIT = "divinegate_FILTER_EVOLVE_UNIT";			//Filter:Evolve Unit
		public const string LOCALSAVE_FILTER_EVOLVE_FRIEND = "divinegate_FILTER_EVOLVE_FRIEND";		//Filter:Evolve Friend
		public const string LOCALSAVE_FILTER_LINK_UNIT = "divinegate_FILTER_LINK_UNIT";				//Filter:Link Unit
		public const string LOCALSAVE_FILTER_UNIT_SALE = "divinegate_FILTER_UNIT_SALE";				//Filter:Unit	Sale
		public const string LOCALSAVE_FILTER_UNIT_LIST = "divinegate_FILTER_UNIT_LIST";				//Filter:Unit List
		public const string LOCALSAVE_FILTER_FRIEND_LIST = "divinegate_FILTER_FRIEND_LIST";			//Filter:Friend List
		public const string LOCALSAVE_FILTER_FRIEND_WAIT_ME = "divinegate_FILTER_FRIEND_WAIT_ME";	//Filter:Friend Wait:Me
		public const string LOCALSAVE_FILTER_FRIEND_WAIT_HIM = "divinegate_FILTER_FRIEND_WAIT_HIM";	//Filter:Friend Wait:Him
		public const string LOCALSAVE_FILTER_QUEST_FRIEND = "divinegate_FILTER_QUEST_FRIEND";		//Filter:Friend List:Quest

		//Etc.
		public const string LOCALSAVE_SAVE_RENEW_UUID = "divinegate_RENEW_UUID";					//Renew Completed UUID
		/// <summary>
		/// The login calendar value is an int written by SaveFuncAddLoginLastest;
		/// LoadFuncLoginLastest returns 0 if it was never saved.
		/// </summary>
		public const string LOCALSAVE_CALENDAR = "divinegate_LOGIN_CALENDAR";						//Login Calendar
		public const string LOCALSAVE_ACHIEVEMENT_ENSYUTSU = "divinegate_ACHIEVEMENT_ENSYUTSU";		//Achievement Ensyutsu
		/// <summary>
		/// Stored as a JSON object that wraps the number, not as a bare int. An absent or
		/// unparsable value loads as 1, and LocalSaveRenew keeps the value across a wipe.
		/// </summary>
		public const string LOCALSAVE_PACKET_UNIQUE_ID = "divinegate_PACKET_UNIQUE_ID";				//再送用のPacketUniqueID
		public const string LOCALSAVE_RESTORE_VERSION = "divinegate_RESTORE_VER";					//おいら君復帰バージョン確認
		/// <summary>
		/// SaveFuncRestoreVersion writes this marker and LoadFuncRestoreVersionCheck compares
		/// against it. Any other stored text, or none at all, makes the check return false. The
		/// result marker below has the same text but its own key, so the two checks change
		/// independently.
		/// </summary>
		public const string LOCALSAVE_RESTORE_VERSION_ID = "320after";								//おいら君復帰バージョン確認
		public const string LOCALSAVE_RESULT_VERSION = "divinegate_RESULT_VER";						//おいら君結果バージョン確認
		public const string LOCALSAVE_RESULT_VERSION_ID = "320after";								//おいら君結果バージョン確認

		//■ローカル記録領域キー
		//キーと値をペアで記録するlocal save field

		public SceneGoesParamToGameMainRestore m_SaveGoesDataToGameMainRestore = null;	//復帰情報
		/// <summary>
		/// The four hand-off fields are caches behind the GoesTo load methods: a non-null value is
		/// returned without touching the store. Each matching Save method assigns its argument
		/// here, so saving null both writes an empty string and empties the cache.
		/// </summary>
		public SceneGoesParamToGameMain m_SaveGoesDataToGameMain = null;				//ゲーム再開始情報
		private SceneGoesParamToMainMenu m_SaveGoesDataToMainMenuResult = null;			//ゲーム終了写真館再始情報
		private SceneGoesParamToMainMenuRetire m_SaveGoesDataToMainMenuRetire = null;	//ゲームリタイヤ写真館再始情報
		/// <summary>
		/// Holds the favorite unit ids after the first successful load. Null means either not yet
		/// loaded or nothing stored. The favorite methods replace it with whatever list they just
		/// wrote.
		/// </summary>
		private TemplateList<long> m_LocalSaveFavoriteUnit = null;						//JustOnce Get Favorite Unit
		private TemplateList<uint> m_LocalSaveFavoriteFriend = null;					//JustOnce Get Favorite Friend
		private LocalSaveOption m_LocalSaveOption = null;								//JustOnce Get Option
		/// <summary>
		/// -1 means the tutorial group has not been read yet; any value of 0 or more is returned
		/// directly by LoadFuncTutorialGroup. RefreshTransfer stores int.MaxValue here through
		/// SaveFuncTutorialGroup. LocalSaveRenew resets it to -1, so the next read goes to the
		/// wiped store and yields 0.
		/// </summary>
		private int m_LocalSaveTutorialFlag = -1;										//JustOnce Get TutorialGroup
		private TemplateList<LocalSaveFriendUse> m_LocalSaveFriendUse = null;					//JustOnce Get Friend Use
		/// <summary>
		/// RemoveFuncNotificationRequest changes only this cached list. The removal reaches the
		/// store only when the parameterless SaveFuncNotificationRequest runs.
		/// </summary>
		private TemplateList<LocalSaveEventNotification> m_LocalSaveNotificationRequest = null;	//Request Notification pop-up

		// Binary Codeを利用する際に、下記のImportant情報が必要になります
		// Import this line and use ObjectPacker
		private static MsgPack.ObjectPacker m_MsgPack = new MsgPack.ObjectPacker();

		//pro2に触る前にローカルデータを全てクリアする
		public static void RefreshTransfer()
		{
				// Removes a fixed set of keys one by one instead of wiping the store. Keys not
				// named here survive, such as the UUID, options, sort and filter settings, asset
				// bundle data and the master hash list. The caches are nulled afterwards, so the
				// next Load call reads the store again instead of returning data for the removed
				// keys.
				Debug.Log(" SaveData Transfer Refresh.");
				//１）連続データを全部消す
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_GOES_TO_GAME_RESTORE);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_GOES_TO_GAME_START);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_GOES_TO_MENU_RESULT);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_GOES_TO_MENU_RETIRE);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_FRIEND_POINT_ACTIVE);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_INGAME_CONTINUE);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_INGAME_RESET);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_RESTORE_VERSION);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_RESULT_VERSION);

				LocalSaveUtil.ExecDataRemove(LOCALSAVE_LOGIN);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_USER_ID);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_SCRATCH);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_ACHIEVEMENT_ENSYUTSU);

				// The tutorial group is overwritten with int.MaxValue instead of removed.
				// SaveFuncTutorialGroup also sets m_LocalSaveTutorialFlag, so the cache changes
				// with it. Removing the key alone would leave the cache holding the old group.
				Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(int.MaxValue);		//★必ず必要
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_FAVORITE_FRIEND);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_FAVORITE_UNIT);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_FRIEND_USE);
				LocalSaveUtil.ExecDataRemove(LOCALSAVE_NOTIFICATION_REQUEST);

				//２）キャッシュされたデータを全部破棄する
				Singleton<LocalSaveManager>.Instance.m_LocalSaveFavoriteUnit = null;
				Singleton<LocalSaveManager>.Instance.m_LocalSaveFavoriteFriend = null;
				Singleton<LocalSaveManager>.Instance.m_LocalSaveOption = null;
				Singleton<LocalSaveManager>.Instance.m_LocalSaveFriendUse = null;
				Singleton<LocalSaveManager>.Instance.m_SaveGoesDataToGameMainRestore = null;
				Singleton<LocalSaveManager>.Instance.m_SaveGoesDataToGameMain = null;
				Singleton<LocalSaveManager>.Instance.m_SaveGoesDataToMainMenuResult = null;
				Singleton<LocalSaveManager>.Instance.m_SaveGoesDataToMainMenuRetire = null;

				//３）保存している可能性のある情報をリフレッシュする
				if (Singleton<ServerForgery>.Instance != null) { Singleton<ServerForgery>.Instance.UserParamLoad(); }		// ローカルパラメータロード
				if (Singleton<TutorialManager>.Instance != null) { Singleton<TutorialManager>.Instance.TutorialStepRenew(); }	// チュートリアル段階調整
		}

		//pro2に触る前にローカルデータを全てクリアする
		public static void LocalSaveRenew(bool bUUIDRenew, bool bServerAddressRenew)
		{
				// Clears the entire store and then rebuilds only selected values. The values to
				// keep are read first because ExecDataDelete removes every key. Reading them
				// afterwards would give defaults, such as an empty UUID or packet id 1.
				Debug.Log(" SaveData Deleted.");
				//１）重要キーの救済
				string strUUID = Singleton<LocalSaveManager>.Instance.LoadFuncUUID();		//★必ず必要
				// LoadFuncServerAddressIP returns a fixed literal instead of the stored key. When
				// bServerAddressRenew is false, that literal is what gets written back.
				string strServerAddressIP = Singleton<LocalSaveManager>.Instance.LoadFuncServerAddressIP();
				string strAssetBundleVer = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundlePathVersion();
				TemplateList<uint> cAssetBundleVerList = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundlePathVersionList();
				LocalSaveManager.ASSETBUNDLE_INIT eAssetBundleInit = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundleInit();
				int nQuality = Singleton<LocalSaveManager>.Instance.LoadFuncQualityLevel();
				uint unPacketUniqueID = Singleton<LocalSaveManager>.Instance.LoadFuncPacketUniqueID();

				//２）全部のセーブデータを消す → セーブデータはキャッシュ読み出しなので削除削除してもばれなくてOKでーす
				LocalSaveUtil.ExecDataDelete();

				//３）キャッシュ捨てても良いけど
				Singleton<LocalSaveManager>.Instance.m_LocalSaveFavoriteUnit = null;
				// Every cache is dropped after the wipe. Without this, the loaders would keep
				// returning favorites, options or hand-off data whose keys no longer exist.
				Singleton<LocalSaveManager>.Instance.m_LocalSaveFavoriteFriend = null;
				Singleton<LocalSaveManager>.Instance.m_LocalSaveOption = null;
				// Resetting to -1 rather than 0 makes LoadFuncTutorialGroup read the store again,
				// and after the wipe that read returns its default of 0.
				Singleton<LocalSaveManager>.Instance.m_LocalSaveTutorialFlag = -1;	//★必ず必要
				Singleton<LocalSaveManager>.Instance.m_LocalSaveFriendUse = null;
				Singleton<LocalSaveManager>.Instance.m_SaveGoesDataToGameMainRestore = null;
				Singleton<LocalSaveManager>.Instance.m_SaveGoesDataToGameMain = null;
				Singleton<LocalSaveManager>.Instance.m_SaveGoesDataToMainMenuResult = null;
				Singleton<LocalSaveManager>.Instance.m_SaveGoesDataToMainMenuRetire = null;

				//４）重要キーを戻す
				if (bUUIDRenew == false) { Singleton<LocalSaveManager>.Instance.SaveFuncUUID(strUUID); }	// UUIDの更新をしない
				if (bServerAddressRenew == false) { Singleton<LocalSaveManager>.Instance.SaveFuncServerAddressIP(strServerAddressIP); }	// ServerAddressの更新をしない

				Singleton<LocalSaveManager>.Instance.SaveFuncQualityLevel(nQuality);
				Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundleInit(eAssetBundleInit);
				Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundlePathVersion(strAssetBundleVer);
				// A null version list, which LoadFuncAssetBundlePathVersionList returns when
				// nothing was stored, is written back as an empty string and so still loads as
				// null.
				Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundlePathVersionList(cAssetBundleVerList);
				Singleton<LocalSaveManager>.Instance.SaveFuncPacketUniqueID(unPacketUniqueID);

				//最後の５）キャッシュ読み出しで上書きしていく
				if (Singleton<LocalSaveManager>.Instance != null) { Singleton<LocalSaveManager>.Instance.LoadFuncLocalData(); }	// ローカル
				if (Singleton<LocalSaveManager>.Instance != null) { Singleton<LocalSaveManager>.Instance.LoadFuncRestore(); }	// 復帰
				if (Singleton<LocalSaveManager>.Instance != null) { Singleton<LocalSaveManager>.Instance.LoadFuncUUID(); }	// UUID

				//６）保存している可能性のある情報をリフレッシュする
				if (Singleton<ServerForgery>.Instance != null) { Singleton<ServerForgery>.Instance.UserParamLoad(); }		// ローカルパラメータロード
				if (Singleton<TutorialManager>.Instance != null) { Singleton<TutorialManager>.Instance.TutorialStepRenew(); }	// チュートリアル段階調整
		}

		public static void SaveVersionSafety()
		{
		}

		//ログイン
		public void SaveFuncLoginParam(ServerDataDefine.RecvLoginParamValue cLoginParam)
		{
				// Turns the whole login parameter object into JSON and saves it at once;
				// LoadFuncLoginParam reverses this.
				string strSaveData = LitJson.JsonMapper.ToJson(cLoginParam);
				LocalSaveUtil.SetValueString(LOCALSAVE_LOGIN, strSaveData);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Returns null when nothing is stored. Otherwise it deserializes the stored JSON into a
		/// new object on every call, with no cache.
		/// </summary>
		public ServerDataDefine.RecvLoginParamValue LoadFuncLoginParam()
		{
				string strLoginParam = LocalSaveUtil.GetValueString(LOCALSAVE_LOGIN, string.Empty);
				if (strLoginParam.Length <= 0) { return null; }

				return LitJson.JsonMapper.ToObject<ServerDataDefine.RecvLoginParamValue>(strLoginParam);
		}

		//nTutorialGroup
		public void SaveFuncTutorialGroup(int nTutorialGroupBF)
		{
				// Writes the store first and then the cache, so a following LoadFuncTutorialGroup
				// returns the same value without reading the store.
				LocalSaveUtil.SetValueInt(LOCALSAVE_TUTORIAL_GROUP, nTutorialGroupBF);
				LocalSaveUtil.ExecDataSave();
				this.m_LocalSaveTutorialFlag = nTutorialGroupBF;
		}
		/// <summary>
		/// Uses the cache once it holds 0 or more. A negative value means not loaded and triggers a
		/// read that returns 0 when the key is absent. Example: a fresh store returns 0 and caches
		/// it; after SaveFuncTutorialGroup(3), it returns 3.
		/// </summary>
		public int LoadFuncTutorialGroup()
		{
				if (m_LocalSaveTutorialFlag < 0)
				{
						this.m_LocalSaveTutorialFlag = LocalSaveUtil.GetValueInt(LOCALSAVE_TUTORIAL_GROUP, 0);
				}

				return this.m_LocalSaveTutorialFlag;
		}

		/// <summary>
		/// The tutorial skip state is an int with no cache; LoadFuncTutorialSkip reads the store
		/// each time and returns 0 if it was never written.
		/// </summary>
		public void SaveFuncTutorialSkip(int num)
		{
				LocalSaveUtil.SetValueInt(LOCALSAVE_TUTORIAL_SKIP, num);
				LocalSaveUtil.ExecDataSave();
		}

		public int LoadFuncTutorialSkip()
		{
				return LocalSaveUtil.GetValueInt(LOCALSAVE_TUTORIAL_SKIP, 0);
		}


		//実績解除情報
		public void SaveFuncAchievementEnsyutsu(uint[] aunAddAchievementID)		// 複数登録
		{
				// A null argument returns before touching the store. Otherwise the stored list is
				// loaded, each new id is appended unless already present, and the whole list is
				// written back as a JSON array. Example: stored [5,7] plus argument [7,9,9] gives
				// [5,7,9], because ChkInside finds the second 9 once the first has been added.
				if (aunAddAchievementID == null) { return; }

				//取得して追加して
				uint[] aunAchievementIDList = this.LoadFuncAchievementEnsyutsu();
				TemplateList<uint> cTL_AchievementIDList = new TemplateList<uint>(aunAchievementIDList);

				for (int i = 0; i < aunAddAchievementID.Length; ++i)
				{
						//もし既に登録されていたら追加しない
						if (cTL_AchievementIDList.ChkInside(TemplateListSort.ChkInsideUint, aunAddAchievementID[i])) { continue; }

						cTL_AchievementIDList.Add(aunAddAchievementID[i]);
				}

				//土に戻す
				var strAchievementIDList = LitJson.JsonMapper.ToJson(cTL_AchievementIDList.ToArray());
				LocalSaveUtil.SetValueString(LOCALSAVE_ACHIEVEMENT_ENSYUTSU, strAchievementIDList);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Same merge for a single id, except that it returns without writing when the id is
		/// already stored, so a duplicate causes no save.
		/// </summary>
		public void SaveFuncAchievementEnsyutsu(uint unAddAchievementID)		// 単数登録
		{
				//取得して追加して
				uint[] aunAchievementIDList = this.LoadFuncAchievementEnsyutsu();
				TemplateList<uint> cTL_AchievementIDList = new TemplateList<uint>(aunAchievementIDList);

				//もし既に登録されていたら追加しない
				if (cTL_AchievementIDList.ChkInside(TemplateListSort.ChkInsideUint, unAddAchievementID)) { return; }

				cTL_AchievementIDList.Add(unAddAchievementID);

				//土に戻す
				var strAchievementIDList = LitJson.JsonMapper.ToJson(cTL_AchievementIDList.ToArray());
				LocalSaveUtil.SetValueString(LOCALSAVE_ACHIEVEMENT_ENSYUTSU, strAchievementIDList);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Parses the stored JSON array on every call, with no cache. Both an absent key and a null
		/// parse result give null, so callers must handle null rather than an empty array.
		/// </summary>
		public uint[] LoadFuncAchievementEnsyutsu()
		{
				var strAchievementIDList = LocalSaveUtil.GetValueString(LOCALSAVE_ACHIEVEMENT_ENSYUTSU, string.Empty);
				if (strAchievementIDList.Length <= 0) { return null; }

				uint[] aunAchievementIDList = LitJson.JsonMapper.ToObject<uint[]>(strAchievementIDList);
				if (aunAchievementIDList == null) { return null; }

				return aunAchievementIDList;
		}

		//pStructFriend cFriendList
		public void SaveFuncAddFavoriteFriendClip(ServerDataDefine.PacketStructFriend[] acFriendList)
		{
				//お気に入り情報ロード
				TemplateList<uint> cAddFavoriteFriend = this.LoadFuncAddFavoriteFriend();
				// Nothing is pruned when no favorites are stored. Otherwise a favorite stays only
				// if the friend list holds an entry with the same user_id and friend_state 0.
				// Example: favorites [10,20,30] and friends {10 with state 0, 20 with state 1}
				// leave [10]; the trimmed list is saved and cached.
				if (cAddFavoriteFriend == null) { return; }

				//お気に入り差分クリップ
				TemplateList<uint> cAddFavoriteFriendClip = new TemplateList<uint>();
				for (int i = 0; i < cAddFavoriteFriend.m_BufferSize; ++i)
				{
						bool bListOut = false;
						for (int j = 0; j < acFriendList.Length; ++j)
						{
								if (acFriendList[j].friend_state != 0) { continue; }
								if (acFriendList[j].user_id != cAddFavoriteFriend[i]) { continue; }

								bListOut = true;
								break;
						}

						if (bListOut == false) { continue; }

						cAddFavoriteFriendClip.Add(cAddFavoriteFriend[i]);
				}

				//お気に入りの更新をローカルに保存
				cAddFavoriteFriend = cAddFavoriteFriendClip;
				string sSaveData = LitJson.JsonMapper.ToJson(cAddFavoriteFriend);
				LocalSaveUtil.SetValueString(LOCALSAVE_FAVORITE_FRIEND, sSaveData);
				LocalSaveUtil.ExecDataSave();

				this.m_LocalSaveFavoriteFriend = cAddFavoriteFriend;
		}


		// int nou_latest
		public void SaveFuncAddLoginLastest(int unLoginDate)
		{
				// The date is stored as a plain int, with no conversion or validation here.
				LocalSaveUtil.SetValueInt(LOCALSAVE_CALENDAR, unLoginDate);
				LocalSaveUtil.ExecDataSave();
		}

		// int nou_latest
		public int LoadFuncLoginLastest()
		{
				// Returns 0 when no login date was ever saved.
				int nLoginDate = LocalSaveUtil.GetValueInt(LOCALSAVE_CALENDAR, 0);
				return nLoginDate;
		}
		
		// 再送用のPacketUniqueIDを保存
		public void SaveFuncPacketUniqueID(uint unPacketID)
		{
				// The id is wrapped in a LocalSavePacketUniqueID object before serializing, so the
				// stored text is a JSON object and LoadFuncPacketUniqueID deserializes the same
				// wrapper.
				LocalSavePacketUniqueID cStore = new LocalSavePacketUniqueID();
				cStore.m_PacketUniqueID = unPacketID;

				string sSaveData = LitJson.JsonMapper.ToJson(cStore);
				LocalSaveUtil.SetValueString(LOCALSAVE_PACKET_UNIQUE_ID, sSaveData);
				LocalSaveUtil.ExecDataSave();
		}

		/// <summary>
		/// An absent value and a failed deserialization both return 1, so a fresh store yields 1
		/// rather than 0.
		/// </summary>
		public uint LoadFuncPacketUniqueID()
		{
				string sLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_PACKET_UNIQUE_ID, string.Empty);
				if (sLoadData.Length <= 0) { return 1; }

				LocalSavePacketUniqueID cStore = LitJson.JsonMapper.ToObject<LocalSavePacketUniqueID>(sLoadData);
				if (cStore == null) { return 1; }

				return cStore.m_PacketUniqueID;
		}

		// uint unUserID
		public void SaveFuncAddFavoriteFriend(uint unUserID, bool bAdd, bool bSub)
		{
				//お気に入り情報ロード
				TemplateList<uint> cAddFavoriteFriend = this.LoadFuncAddFavoriteFriend();

				// bAdd takes precedence: when it is true, bSub is ignored. Adding an id already in
				// the list returns without saving. Otherwise the id is appended, to a new empty
				// list if none was stored.
				if (bAdd == true)	//取得してお気に入りに追加する
				{
						if (cAddFavoriteFriend == null) { cAddFavoriteFriend = new TemplateList<uint>(); }

						for (int i = 0; i < cAddFavoriteFriend.m_BufferSize; ++i)
						{
								if (cAddFavoriteFriend[i] != unUserID) { continue; }	//既に登録されてるので何もしない

								//既に登録されてるので何もしない
								return;
						}
						
						cAddFavoriteFriend.Add(unUserID);
				}
				else
					if (bSub == true)//取得して削除する
					{
							if (cAddFavoriteFriend == null) { return; }	//考えにくい

							// Removal builds a copy without the id. If no element was dropped, the
							// method returns early and nothing is written. Example: [4,8] minus 8
							// saves [4]; [4,8] minus 9 saves nothing.
							TemplateList<uint> cAddFavoriteFriendClip = new TemplateList<uint>();
							for (int i = 0; i < cAddFavoriteFriend.m_BufferSize; ++i)
							{
									if (cAddFavoriteFriend[i] == unUserID) { continue; } //対象人物の場合は残さない

									cAddFavoriteFriendClip.Add(cAddFavoriteFriend[i]);
							}

							if (cAddFavoriteFriend.m_BufferSize == cAddFavoriteFriendClip.m_BufferSize) { return; } //消すカードが見当たらない
							cAddFavoriteFriend = cAddFavoriteFriendClip;
					}

				//お気に入りの更新をローカルに保存
				string sSaveData = LitJson.JsonMapper.ToJson(cAddFavoriteFriend);
				// Reached after a successful add or remove, or when both flags are false; in the
				// last case the loaded list is written back unchanged. The loaded list may be the
				// cached instance itself, so an add has already changed the cache before this
				// write.
				LocalSaveUtil.SetValueString(LOCALSAVE_FAVORITE_FRIEND, sSaveData);
				LocalSaveUtil.ExecDataSave();

				this.m_LocalSaveFavoriteFriend = cAddFavoriteFriend;
		}
		/// <summary>
		/// Returns the cached list when present; otherwise it reads and deserializes the stored
		/// JSON and caches the result. An empty store returns null without caching, so every such
		/// call reads the store again.
		/// </summary>
		public TemplateList<uint> LoadFuncAddFavoriteFriend()
		{
				if (this.m_LocalSaveFavoriteFriend != null) { return this.m_LocalSaveFavoriteFriend; }

				string strAddFavoriteFriend = LocalSaveUtil.GetValueString(LOCALSAVE_FAVORITE_FRIEND, string.Empty);
				if (strAddFavoriteFriend.Length <= 0) { return null; }

				TemplateList<uint> stAddFavoriteFriend = LitJson.JsonMapper.ToObject<TemplateList<uint>>(strAddFavoriteFriend);
				if (stAddFavoriteFriend == null) { return null; }

				this.m_LocalSaveFavoriteFriend = stAddFavoriteFriend;
				return stAddFavoriteFriend;
		}

		/// <summary>
		/// Same pruning as the friend version, but matched on unique_id alone with no state check.
		/// An absent favorites list returns without writing. Example: favorites [100,200] and units
		/// {200,300} leave [200].
		/// </summary>
		public void SaveFuncAddFavoriteUnitClip(ServerDataDefine.PacketStructUnit[] acUnitList)
		{
				//お気に入り情報ロード
				TemplateList<long> cAddFavoriteUnit = this.LoadFuncAddFavoriteUnit();
				if (cAddFavoriteUnit == null) { return; }

				//お気に入り差分クリップ
				TemplateList<long> cAddFavoriteUnitClip = new TemplateList<long>();
				for (int i = 0; i < cAddFavoriteUnit.m_BufferSize; ++i)
				{
						bool bListOut = false;
						for (int j = 0; j < acUnitList.Length; ++j)
						{
								if (acUnitList[j].unique_id != cAddFavoriteUnit[i]) { continue; }

								bListOut = true;
								break;
						}

						if (bListOut == false) { continue; }

						cAddFavoriteUnitClip.Add(cAddFavoriteUnit[i]);
				}

				//お気に入りの更新をローカルに保存
				cAddFavoriteUnit = cAddFavoriteUnitClip;
				string sSaveData = LitJson.JsonMapper.ToJson(cAddFavoriteUnit);
				LocalSaveUtil.SetValueString(LOCALSAVE_FAVORITE_UNIT, sSaveData);
				LocalSaveUtil.ExecDataSave();

				this.m_LocalSaveFavoriteUnit = cAddFavoriteUnit;
		}
		// long unUnitID
		public void SaveFuncAddFavoriteUnit(long unUnitID, bool bAdd, bool bSub)
		{
				//お気に入り情報ロード
				TemplateList<long> cAddFavoriteUnit = this.LoadFuncAddFavoriteUnit();

				// Works like SaveFuncAddFavoriteFriend with long unit ids. bAdd wins over bSub,
				// and both a duplicate add and a removal that finds nothing return without
				// writing. A successful change is saved and cached.
				if (bAdd == true)	//取得してお気に入りに追加する
				{
						if (cAddFavoriteUnit == null) { cAddFavoriteUnit = new TemplateList<long>(); }

						for (int i = 0; i < cAddFavoriteUnit.m_BufferSize; ++i)
						{
								if (cAddFavoriteUnit[i] != unUnitID) { continue; }	//既に登録されてるので何もしない

								//既に登録されてるので何もしない
								return;
						}
						
						cAddFavoriteUnit.Add(unUnitID);
				}
				else
					if (bSub == true)//取得して削除する
					{
							if (cAddFavoriteUnit == null) { return; }	//考えにくい

							TemplateList<long> cAddFavoriteUnitClip = new TemplateList<long>();
							for (int i = 0; i < cAddFavoriteUnit.m_BufferSize; ++i)
							{
									if (cAddFavoriteUnit[i] == unUnitID) { continue; } //対象人物の場合は残さない

									cAddFavoriteUnitClip.Add(cAddFavoriteUnit[i]);
							}

							if (cAddFavoriteUnit.m_BufferSize == cAddFavoriteUnitClip.m_BufferSize) { return; } //消すカードが見当たらない
							cAddFavoriteUnit = cAddFavoriteUnitClip;
					}

				//お気に入りの更新をローカルに保存
				string sSaveData = LitJson.JsonMapper.ToJson(cAddFavoriteUnit);
				LocalSaveUtil.SetValueString(LOCALSAVE_FAVORITE_UNIT, sSaveData);
				LocalSaveUtil.ExecDataSave();

				this.m_LocalSaveFavoriteUnit = cAddFavoriteUnit;
		}
		/// <summary>
		/// Returns the cached favorite unit ids when present, otherwise reads the store. An empty
		/// or unparsable stored value returns null and leaves the cache unset.
		/// </summary>
		public TemplateList<long> LoadFuncAddFavoriteUnit()
		{
				if (this.m_LocalSaveFavoriteUnit != null) { return this.m_LocalSaveFavoriteUnit; }

				string strAddFavoriteUnit = LocalSaveUtil.GetValueString(LOCALSAVE_FAVORITE_UNIT, string.Empty);
				if (strAddFavoriteUnit.Length <= 0) { return null; }

				TemplateList<long> stAddFavoriteUnit = LitJson.JsonMapper.ToObject<TemplateList<long>>(strAddFavoriteUnit);
				if (stAddFavoriteUnit == null) { return null; }

				this.m_LocalSaveFavoriteUnit = stAddFavoriteUnit;
				return stAddFavoriteUnit;
		}


		//フレンド再使用は１４ｈ縛りを付ける
		public void SaveFuncUseFriend(uint unUserID)
		{
				// User id 0 is ignored. Otherwise the method records when a friend was used. It
				// first refreshes an existing entry for the same id, then tries to reuse the first
				// entry whose last use is at least 14 hours old, and appends a new entry only when
				// neither is found. Times are stored in server time and converted to local time
				// for comparison with TimeManager.m_TimeNow.
				if (unUserID == 0) { return; }


				TemplateList<LocalSaveFriendUse> cFriendUse = this.LoadFuncUseFriend();
				if (cFriendUse == null)
				{
						cFriendUse = new TemplateList<LocalSaveFriendUse>();
				}

				//１）使用済みフレンドに同じ人が居ないかを探す
				bool bSR = false;
				// bSR is still false here, so this first search runs on every call that passes the
				// id check.
				if (bSR == false)
				{
						for (int i = 0; i < cFriendUse.m_BufferSize; ++i)
						{
								if (cFriendUse[i] == null) { continue; }
								if (cFriendUse[i].m_FriendID != unUserID) { continue; }

								//使用時刻を更新する
								cFriendUse[i].m_FriendUseTime = TimeUtil.ConvertLocalTimeToServerTime(Singleton<TimeManager>.Instance.m_TimeNow);
								bSR = true;
								break;
						}
				}

				//２）使用済みフレンドに１４ｈ以上たったフレンドがいるかを探す
				if (bSR == false)
				{
						// Example: with entry A used 3 hours ago and B used 20 hours ago, using a
						// new friend C overwrites B with C and the current time, so the list stays
						// at two entries.
						for (int i = 0; i < cFriendUse.m_BufferSize; ++i)
						{
								if (cFriendUse[i] == null) { continue; }

								System.DateTime dUsedLocalTime = TimeUtil.ConvertServerTimeToLocalTime(cFriendUse[i].m_FriendUseTime);		//浪費時刻

								System.TimeSpan cTiemSpan = Singleton<TimeManager>.Instance.m_TimeNow - dUsedLocalTime;		//浪費からの経過時刻

								if (cTiemSpan.TotalHours < 14) { continue; } //14時間以上経過していなかったら入れ替えない
								
								//14時間以上経過しているので入れ替え
								cFriendUse[i].m_FriendID = unUserID;
								cFriendUse[i].m_FriendUseTime = TimeUtil.ConvertLocalTimeToServerTime(Singleton<TimeManager>.Instance.m_TimeNow);
								bSR = true;
								break;
						}
				}


				//３）入れ替え先が無い場合は追加する
				if (bSR == false)
				{
						// The append path is reached only when the friend is not listed and every
						// entry is either null or used less than 14 hours ago.
						LocalSaveFriendUse cUse = new LocalSaveFriendUse();
						cUse.m_FriendID = unUserID;
						cUse.m_FriendUseTime = TimeUtil.ConvertLocalTimeToServerTime(Singleton<TimeManager>.Instance.m_TimeNow);
						cFriendUse.Add(cUse);
						bSR = true;
				}

				// The whole list is saved and cached. When the loaded list was the cache instance,
				// the in-place updates above have already changed the cache.
				string sSaveData = LitJson.JsonMapper.ToJson(cFriendUse);
				LocalSaveUtil.SetValueString(LOCALSAVE_FRIEND_USE, sSaveData);
				LocalSaveUtil.ExecDataSave();

				this.m_LocalSaveFriendUse = cFriendUse;
		}
		/// <summary>
		/// Returns the cached friend use list when present, otherwise reads the store; returns
		/// null, not an empty list, when nothing is stored.
		/// </summary>
		public TemplateList<LocalSaveFriendUse> LoadFuncUseFriend()
		{
				if (this.m_LocalSaveFriendUse != null) { return this.m_LocalSaveFriendUse; }

				string sLoadPacket = LocalSaveUtil.GetValueString(LOCALSAVE_FRIEND_USE, string.Empty);
				if (sLoadPacket.Length <= 0) { return null; }

				TemplateList<LocalSaveFriendUse> cLoadPacket = LitJson.JsonMapper.ToObject<TemplateList<LocalSaveFriendUse>>(sLoadPacket);
				if (cLoadPacket == null) { return null; }

				this.m_LocalSaveFriendUse = cLoadPacket;
				return cLoadPacket;
		}
		/// <summary>
		/// Returns the first entry with a matching id, but only while it is recent. If more than 14
		/// hours have passed since its use, or no entry matches, it returns null. Example: a friend
		/// used 10 hours ago returns the entry; one used 15 hours ago returns null.
		/// </summary>
		public LocalSaveFriendUse GetLocalSaveUseFriend(uint unUserID)
		{
				TemplateList<LocalSaveFriendUse> cLoadPacket = this.LoadFuncUseFriend();
				if (cLoadPacket == null) { return null; }

				for (int i = 0; i < cLoadPacket.m_BufferSize; ++i)
				{
						if (cLoadPacket[i] == null) { continue; }
						if (cLoadPacket[i].m_FriendID != unUserID) { continue; }
						
						System.DateTime dUsedLocalTime = TimeUtil.ConvertServerTimeToLocalTime(cLoadPacket[i].m_FriendUseTime);		//浪費時刻
						if ((Singleton<TimeManager>.Instance.m_TimeNow - dUsedLocalTime).TotalHours > 14) { return null; }	//時間経過している

						return cLoadPacket[i];
				}

				return null;
		}

		//タイトルマスターデータのマスターハッシュリスト情報
		public void SaveFuncMasterHashList(ServerDataDefine.PacketStructMasterHash[] acMasterHashList)
		{
				// Null writes an empty string instead of removing the key, and
				// LoadFuncMasterHashList reads that back as null. A non-null array is wrapped in
				// LocalSaveMasterHash before serializing, because the loader deserializes that
				// wrapper.
				if (acMasterHashList == null)
				{
						LocalSaveUtil.SetValueString(LOCALSAVE_MASTER_HASH, string.Empty);
						LocalSaveUtil.ExecDataSave();
						return;
				}

				LocalSaveMasterHash cMasterHash = new LocalSaveMasterHash();
				cMasterHash.m_MasterHash = acMasterHashList;

				var strMasterHashList = LitJson.JsonMapper.ToJson(cMasterHash);
				LocalSaveUtil.SetValueString(LOCALSAVE_MASTER_HASH, strMasterHashList);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Returns the array inside the stored wrapper, or null for an absent, empty or unparsable
		/// value; no cache is kept.
		/// </summary>
		public ServerDataDefine.PacketStructMasterHash[] LoadFuncMasterHashList()
		{
				string strMasterHashList = LocalSaveUtil.GetValueString(LOCALSAVE_MASTER_HASH, string.Empty);
				if (strMasterHashList == null || strMasterHashList.Length <= 0) { return null; }

				LocalSaveMasterHash cMasterHash = LitJson.JsonMapper.ToObject<LocalSaveMasterHash>(strMasterHashList);
				if (cMasterHash == null) { return null; }

				return cMasterHash.m_MasterHash;
		}


		/// <summary>
		/// Each typed loader passes its EMASTERDATA value to LoadFuncMaster&lt;T&gt; and returns
		/// the array, or null when the file is missing or cannot be unpacked.
		/// LoadFuncMasterGuerrilla and LoadFuncMasterGuerrillaBoss read the same table.
		/// </summary>
		public MasterDataUserRank[] LoadFuncMasterUserRank()
		{ return (MasterDataUserRank[])LoadFuncMaster<MasterDataUserRank>(EMASTERDATA.eMASTERDATA_USER_RANK); }
		public MasterDataLoginChain[] LoadFuncMasterLoginChain()
		{ return (MasterDataLoginChain[])LoadFuncMaster<MasterDataLoginChain>(EMASTERDATA.eMASTERDATA_LOGIN_CHAIN); }
		public MasterDataLoginTotal[] LoadFuncMasterLoginTotal()
		{ return (MasterDataLoginTotal[])LoadFuncMaster<MasterDataLoginTotal>(EMASTERDATA.eMASTERDATA_LOGIN_TOTAL); }
		public MasterDataLoginEvent[] LoadFuncMasterLoginEvent()
		{ return (MasterDataLoginEvent[])LoadFuncMaster<MasterDataLoginEvent>(EMASTERDATA.eMASTERDATA_LOGIN_EVENT); }
		public MasterDataDefaultParty[] LoadFuncMasterDefParty()
		{ return (MasterDataDefaultParty[])LoadFuncMaster<MasterDataDefaultParty>(EMASTERDATA.eMASTERDATA_DEFAULT_PARTY); }
		public MasterDataArea[] LoadFuncMasterArea()
		{ return (MasterDataArea[])LoadFuncMaster<MasterDataArea>(EMASTERDATA.eMASTERDATA_AREA); }
		public MasterDataQuest[] LoadFuncMasterQuest()
		{ return (MasterDataQuest[])LoadFuncMaster<MasterDataQuest>(EMASTERDATA.eMASTERDATA_QUEST); }
		public MasterDataQuestFloor[] LoadFuncMasterQuestFloor()
		{ return (MasterDataQuestFloor[])LoadFuncMaster<MasterDataQuestFloor>(EMASTERDATA.eMASTERDATA_QUEST_FLOOR); }
		public MasterDataParamChara[] LoadFuncMasterChara()
		{ return (MasterDataParamChara[])LoadFuncMaster<MasterDataParamChara>(EMASTERDATA.eMASTERDATA_PARAM_CHARA); }
		public MasterDataParamCharaEvol[] LoadFuncMasterCharaEvol()
		{ return (MasterDataParamCharaEvol[])LoadFuncMaster<MasterDataParamCharaEvol>(EMASTERDATA.eMASTERDATA_PARAM_CHARA_EVOL); }
		public MasterDataParamPanel[] LoadFuncMasterPanel()
		{ return (MasterDataParamPanel[])LoadFuncMaster<MasterDataParamPanel>(EMASTERDATA.eMASTERDATA_PARAM_PANEL); }
		public MasterDataParamPanelGroup[] LoadFuncMasterPanelGroup()
		{ return (MasterDataParamPanelGroup[])LoadFuncMaster<MasterDataParamPanelGroup>(EMASTERDATA.eMASTERDATA_PARAM_PANEL_GROUP); }
		public MasterDataParamEnemy[] LoadFuncMasterEnemy()
		{ return (MasterDataParamEnemy[])LoadFuncMaster<MasterDataParamEnemy>(EMASTERDATA.eMASTERDATA_PARAM_ENEMY); }
		public MasterDataEnemyGroup[] LoadFuncMasterEnemyGroup()
		{ return (MasterDataEnemyGroup[])LoadFuncMaster<MasterDataEnemyGroup>(EMASTERDATA.eMASTERDATA_ENEMY_GROUP); }
		public MasterDataSkillActive[] LoadFuncMasterSkillActive()
		{ return (MasterDataSkillActive[])LoadFuncMaster<MasterDataSkillActive>(EMASTERDATA.eMASTERDATA_SKILL_ACTIVE); }
		public MasterDataSkillPassive[] LoadFuncMasterSkillPassive()
		{ return (MasterDataSkillPassive[])LoadFuncMaster<MasterDataSkillPassive>(EMASTERDATA.eMASTERDATA_SKILL_PASSIVE); }
		public MasterDataSkillLimitBreak[] LoadFuncMasterSkillLimitBreak()
		{ return (MasterDataSkillLimitBreak[])LoadFuncMaster<MasterDataSkillLimitBreak>(EMASTERDATA.eMASTERDATA_SKILL_LIMITBREAK); }
		public MasterDataSkillLeader[] LoadFuncMasterSkillLeader()
		{ return (MasterDataSkillLeader[])LoadFuncMaster<MasterDataSkillLeader>(EMASTERDATA.eMASTERDATA_SKILL_LEADER); }
		public MasterDataSkillBoost[] LoadFuncMasterSkillBoost()
		{ return (MasterDataSkillBoost[])LoadFuncMaster<MasterDataSkillBoost>(EMASTERDATA.eMASTERDATA_SKILL_BOOST); }
		public MasterDataEvent[] LoadFuncMasterEvent()
		{ return (MasterDataEvent[])LoadFuncMaster<MasterDataEvent>(EMASTERDATA.eMASTERDATA_EVENT); }
		public MasterDataAreaAmend[] LoadFuncMasterAreaAmend()
		{ return (MasterDataAreaAmend[])LoadFuncMaster<MasterDataAreaAmend>(EMASTERDATA.eMASTERDATA_AREA_AMEND); }
		public MasterDataGuerrillaBoss[] LoadFuncMasterGuerrilla()
		{ return (MasterDataGuerrillaBoss[])LoadFuncMaster<MasterDataGuerrillaBoss>(EMASTERDATA.eMASTERDATA_GUERRILLA_BOSS); }
		public MasterDataGacha[] LoadFuncMasterGacha()
		{ return (MasterDataGacha[])LoadFuncMaster<MasterDataGacha>(EMASTERDATA.eMASTERDATA_GACHA); }
		public MasterDataPresent[] LoadFuncMasterPresent()
		{ return (MasterDataPresent[])LoadFuncMaster<MasterDataPresent>(EMASTERDATA.eMASTERDATA_LOGIN_PRESENT); }
		public MasterDataNotification[] LoadFuncMasterNotification()
		{ return (MasterDataNotification[])LoadFuncMaster<MasterDataNotification>(EMASTERDATA.eMASTERDATA_NOTIFICATION); }
		public MasterDataGuerrillaBoss[] LoadFuncMasterGuerrillaBoss()
		{ return (MasterDataGuerrillaBoss[])LoadFuncMaster<MasterDataGuerrillaBoss>(EMASTERDATA.eMASTERDATA_GUERRILLA_BOSS); }
		public MasterDataStoreProduct[] LoadFuncMasterStoreProduct()
		{ return (MasterDataStoreProduct[])LoadFuncMaster<MasterDataStoreProduct>(EMASTERDATA.eMASTERDATA_STORE_PRODUCT); }
		public MasterDataAssetBundlePath[] LoadFuncMasterAssetBundlePath()
		{ return (MasterDataAssetBundlePath[])LoadFuncMaster<MasterDataAssetBundlePath>(EMASTERDATA.eMASTERDATA_ASSET_BUNDLE_PATH); }
		public MasterDataInformation[] LoadFuncMasterInformation()
		{ return (MasterDataInformation[])LoadFuncMaster<MasterDataInformation>(EMASTERDATA.eMASTERDATA_INFORMATION); }
		public MasterDataEnemyAbility[] LoadFuncMasterEnemyAbility()
		{ return (MasterDataEnemyAbility[])LoadFuncMaster<MasterDataEnemyAbility>(EMASTERDATA.eMASTERDATA_ENEMY_ABILITY); }
		public MasterDataEnemyActionTable[] LoadFuncMasterEnemyActionTable()
		{ return (MasterDataEnemyActionTable[])LoadFuncMaster<MasterDataEnemyActionTable>(EMASTERDATA.eMASTERDATA_ENEMY_ACTION_TABLE); }
		public MasterDataEnemyActionParam[] LoadFuncMasterEnemyActionParam()
		{ return (MasterDataEnemyActionParam[])LoadFuncMaster<MasterDataEnemyActionParam>(EMASTERDATA.eMASTERDATA_ENEMY_ACTION_PARAM); }
		public MasterDataStatusAilmentParam[] LoadFuncMasterStatusAilment()
		{ return (MasterDataStatusAilmentParam[])LoadFuncMaster<MasterDataStatusAilmentParam>(EMASTERDATA.eMASTERDATA_STATUS_AILMENT); }
		public MasterDataBeginnerBoost[] LoadFuncMasterBeginnerBoost()
		{ return (MasterDataBeginnerBoost[])LoadFuncMaster<MasterDataBeginnerBoost>(EMASTERDATA.eMASTERDATA_BEGINNER_BOOST); }
		public MasterDataAchievementConverted[] LoadFuncMasterAchievement()
		{ return (MasterDataAchievementConverted[])LoadFuncMaster<MasterDataAchievementConverted>(EMASTERDATA.eMASTERDATA_ACHIEVEMENT); }
		public MasterDataQuestRequirement[] LoadFuncMasterQuestRequirement()
		{ return (MasterDataQuestRequirement[])LoadFuncMaster<MasterDataQuestRequirement>(EMASTERDATA.eMASTERDATA_QUEST_REQUIREMENT); }
		public MasterDataAreaCategory[] LoadFuncMasterAreaCategory()
		{ return (MasterDataAreaCategory[])LoadFuncMaster<MasterDataAreaCategory>(EMASTERDATA.eMASTERDATA_AREA_CATEGORY); }
		public MasterDataTextDefinition[] LoadFuncMasterTextDefinition()
		{ return (MasterDataTextDefinition[])LoadFuncMaster<MasterDataTextDefinition>(EMASTERDATA.eMASTERDATA_TEXT_DEFINITION); }
		public MasterDataLinkSystem[] LoadFuncMasterLinkSystem()
		{ return (MasterDataLinkSystem[])LoadFuncMaster<MasterDataLinkSystem>(EMASTERDATA.eMASTERDATA_LINK_SYSTEM); }
		public MasterDataTopPage[] LoadFuncMasterTopPage()
		{ return (MasterDataTopPage[])LoadFuncMaster<MasterDataTopPage>(EMASTERDATA.eMASTERDATA_TOPPAGE); }
		public MasterDataAudioData[] LoadFuncMasterAudioData()
		{ return (MasterDataAudioData[])LoadFuncMaster<MasterDataAudioData>(EMASTERDATA.eMASTERDATA_AUDIODATA); }

		/// <summary>
		/// Each typed saver packs its array with MessagePack into the file named after its
		/// EMASTERDATA value and returns whether the write succeeded.
		/// </summary>
		public bool SaveFuncMasterUserRank(MasterDataUserRank[] cMasterData)
		{ return SaveFuncMaster<MasterDataUserRank>(EMASTERDATA.eMASTERDATA_USER_RANK, cMasterData); }
		public bool SaveFuncMasterLoginChain(MasterDataLoginChain[] cMasterData)
		{ return SaveFuncMaster<MasterDataLoginChain>(EMASTERDATA.eMASTERDATA_LOGIN_CHAIN, cMasterData); }
		public bool SaveFuncMasterLoginTotal(MasterDataLoginTotal[] cMasterData)
		{ return SaveFuncMaster<MasterDataLoginTotal>(EMASTERDATA.eMASTERDATA_LOGIN_TOTAL, cMasterData); }
		public bool SaveFuncMasterLoginEvent(MasterDataLoginEvent[] cMasterData)
		{ return SaveFuncMaster<MasterDataLoginEvent>(EMASTERDATA.eMASTERDATA_LOGIN_EVENT, cMasterData); }
		public bool SaveFuncMasterLoginMonthly(MasterDataLoginMonthly[] cMasterData)
		{ return SaveFuncMaster<MasterDataLoginMonthly>(EMASTERDATA.eMASTERDATA_LOGIN_MONTHLY, cMasterData); }
		public bool SaveFuncMasterDefParty(MasterDataDefaultParty[] cMasterData)
		{ return SaveFuncMaster<MasterDataDefaultParty>(EMASTERDATA.eMASTERDATA_DEFAULT_PARTY, cMasterData); }
		public bool SaveFuncMasterArea(MasterDataArea[] cMasterData)
		{ return SaveFuncMaster<MasterDataArea>(EMASTERDATA.eMASTERDATA_AREA, cMasterData); }
		public bool SaveFuncMasterQuest(MasterDataQuest[] cMasterData)
		{ return SaveFuncMaster<MasterDataQuest>(EMASTERDATA.eMASTERDATA_QUEST, cMasterData); }
		public bool SaveFuncMasterQuestFloor(MasterDataQuestFloor[] cMasterData)
		{ return SaveFuncMaster<MasterDataQuestFloor>(EMASTERDATA.eMASTERDATA_QUEST_FLOOR, cMasterData); }
		public bool SaveFuncMasterChara(MasterDataParamChara[] cMasterData)
		{ return SaveFuncMaster<MasterDataParamChara>(EMASTERDATA.eMASTERDATA_PARAM_CHARA, cMasterData); }
		public bool SaveFuncMasterCharaEvol(MasterDataParamCharaEvol[] cMasterData)
		{ return SaveFuncMaster<MasterDataParamCharaEvol>(EMASTERDATA.eMASTERDATA_PARAM_CHARA_EVOL, cMasterData); }
		public bool SaveFuncMasterPanel(MasterDataParamPanel[] cMasterData)
		{ return SaveFuncMaster<MasterDataParamPanel>(EMASTERDATA.eMASTERDATA_PARAM_PANEL, cMasterData); }
		public bool SaveFuncMasterPanelGroup(MasterDataParamPanelGroup[] cMasterData)
		{ return SaveFuncMaster<MasterDataParamPanelGroup>(EMASTERDATA.eMASTERDATA_PARAM_PANEL_GROUP, cMasterData); }
		public bool SaveFuncMasterEnemy(MasterDataParamEnemy[] cMasterData)
		{ return SaveFuncMaster<MasterDataParamEnemy>(EMASTERDATA.eMASTERDATA_PARAM_ENEMY, cMasterData); }
		public bool SaveFuncMasterEnemyAbility(MasterDataEnemyAbility[] cMasterData)
		{ return SaveFuncMaster<MasterDataEnemyAbility>(EMASTERDATA.eMASTERDATA_ENEMY_ABILITY, cMasterData); }
		public bool SaveFuncMasterEnemyGroup(MasterDataEnemyGroup[] cMasterData)
		{ return SaveFuncMaster<MasterDataEnemyGroup>(EMASTERDATA.eMASTERDATA_ENEMY_GROUP, cMasterData); }
		public bool SaveFuncMasterSkillActive(MasterDataSkillActive[] cMasterData)
		{ return SaveFuncMaster<MasterDataSkillActive>(EMASTERDATA.eMASTERDATA_SKILL_ACTIVE, cMasterData); }
		public bool SaveFuncMasterSkillPassive(MasterDataSkillPassive[] cMasterData)
		{ return SaveFuncMaster<MasterDataSkillPassive>(EMASTERDATA.eMASTERDATA_SKILL_PASSIVE, cMasterData); }
		public bool SaveFuncMasterSkillLimitBreak(MasterDataSkillLimitBreak[] cMasterData)
		{ return SaveFuncMaster<MasterDataSkillLimitBreak>(EMASTERDATA.eMASTERDATA_SKILL_LIMITBREAK, cMasterData); }
		public bool SaveFuncMasterSkillLeader(MasterDataSkillLeader[] cMasterData)
		{ return SaveFuncMaster<MasterDataSkillLeader>(EMASTERDATA.eMASTERDATA_SKILL_LEADER, cMasterData); }
		public bool SaveFuncMasterSkillBoost(MasterDataSkillBoost[] cMasterData)
		{ return SaveFuncMaster<MasterDataSkillBoost>(EMASTERDATA.eMASTERDATA_SKILL_BOOST, cMasterData); }
		public bool SaveFuncMasterEvent(MasterDataEvent[] cMasterData)
		{ return SaveFuncMaster<MasterDataEvent>(EMASTERDATA.eMASTERDATA_EVENT, cMasterData); }
		public bool SaveFuncMasterAreaAmend(MasterDataAreaAmend[] cMasterData)
		{ return SaveFuncMaster<MasterDataAreaAmend>(EMASTERDATA.eMASTERDATA_AREA_AMEND, cMasterData); }
		public bool SaveFuncMasterGacha(MasterDataGacha[] cMasterData)
		{ return SaveFuncMaster<MasterDataGacha>(EMASTERDATA.eMASTERDATA_GACHA, cMasterData); }
		public bool SaveFuncMasterPresent(MasterDataPresent[] cMasterData)
		{ return SaveFuncMaster<MasterDataPresent>(EMASTERDATA.eMASTERDATA_LOGIN_PRESENT, cMasterData); }
		public bool SaveFuncMasterAchievement(MasterDataAchievementConverted[] cMasterData)
		{ return SaveFuncMaster<MasterDataAchievementConverted>(EMASTERDATA.eMASTERDATA_ACHIEVEMENT, cMasterData); }
		public bool SaveFuncMasterNotification(MasterDataNotification[] cMasterData)
		{ return SaveFuncMaster<MasterDataNotification>(EMASTERDATA.eMASTERDATA_NOTIFICATION, cMasterData); }
		public bool SaveFuncMasterGuerrillaBoss(MasterDataGuerrillaBoss[] cMasterData)
		{ return SaveFuncMaster<MasterDataGuerrillaBoss>(EMASTERDATA.eMASTERDATA_GUERRILLA_BOSS, cMasterData); }
		public bool SaveFuncMasterStoreProduct(MasterDataStoreProduct[] cMasterData)
		{ return SaveFuncMaster<MasterDataStoreProduct>(EMASTERDATA.eMASTERDATA_STORE_PRODUCT, cMasterData); }
		public bool SaveFuncMasterStoreProductEvent(MasterDataStoreProductEvent[] cMasterData)
		{ return SaveFuncMaster<MasterDataStoreProductEvent>(EMASTERDATA.eMASTERDATA_STORE_PRODUCT_EVENT, cMasterData); }
		public bool SaveFuncMasterAssetBundlePath(MasterDataAssetBundlePath[] cMasterData)
		{ return SaveFuncMaster<MasterDataAssetBundlePath>(EMASTERDATA.eMASTERDATA_ASSET_BUNDLE_PATH, cMasterData); }
		public bool SaveFuncMasterInformation(MasterDataInformation[] cMasterData)
		{ return SaveFuncMaster<MasterDataInformation>(EMASTERDATA.eMASTERDATA_INFORMATION, cMasterData); }
		public bool SaveFuncMasterEnemyActionTable(MasterDataEnemyActionTable[] cMasterData)
		{ return SaveFuncMaster<MasterDataEnemyActionTable>(EMASTERDATA.eMASTERDATA_ENEMY_ACTION_TABLE, cMasterData); }
		public bool SaveFuncMasterEnemyActionParam(MasterDataEnemyActionParam[] cMasterData)
		{ return SaveFuncMaster<MasterDataEnemyActionParam>(EMASTERDATA.eMASTERDATA_ENEMY_ACTION_PARAM, cMasterData); }
		public bool SaveFuncMasterStatusAilment(MasterDataStatusAilmentParam[] cMasterData)
		{ return SaveFuncMaster<MasterDataStatusAilmentParam>(EMASTERDATA.eMASTERDATA_STATUS_AILMENT, cMasterData); }
		public bool SaveFuncMasterBeginnerBoost(MasterDataBeginnerBoost[] cMasterData)
		{ return SaveFuncMaster<MasterDataBeginnerBoost>(EMASTERDATA.eMASTERDATA_BEGINNER_BOOST, cMasterData); }
		public bool SaveFuncMasterQuestRequirement(MasterDataQuestRequirement[] cMasterData)
		{ return SaveFuncMaster<MasterDataQuestRequirement>(EMASTERDATA.eMASTERDATA_QUEST_REQUIREMENT, cMasterData); }
		public bool SaveFuncMasterAreaCategory(MasterDataAreaCategory[] cMasterData)
		{ return SaveFuncMaster<MasterDataAreaCategory>(EMASTERDATA.eMASTERDATA_AREA_CATEGORY, cMasterData); }
		public bool SaveFuncMasterTextDefinition(MasterDataTextDefinition[] cMasterData)
		{ return SaveFuncMaster<MasterDataTextDefinition>(EMASTERDATA.eMASTERDATA_TEXT_DEFINITION, cMasterData); }
		public bool SaveFuncMasterLinkSystem(MasterDataLinkSystem[] cMasterData)
		{ return SaveFuncMaster<MasterDataLinkSystem>(EMASTERDATA.eMASTERDATA_LINK_SYSTEM, cMasterData); }
		public bool SaveFuncMasterTopPage(MasterDataTopPage[] cMasterData)
		{ return SaveFuncMaster<MasterDataTopPage>(EMASTERDATA.eMASTERDATA_TOPPAGE, cMasterData); }
		public bool SaveFuncMasterAudioData(MasterDataAudioData[] cMasterData)
		{ return SaveFuncMaster<MasterDataAudioData>(EMASTERDATA.eMASTERDATA_AUDIODATA, cMasterData); }

		/// <summary>
		/// Writes an empty array for each listed master table in turn. Each step runs only while
		/// bInitOK is still true, so the sequence stops at the first failed write and the tables
		/// after it are left as they were. Returns false if any write failed.
		/// </summary>
		public bool InitFuncMasterDataSaveField()
		{
				bool bInitOK = true;
				//ほぼ、存在有無のみチェックしている
				if (bInitOK == true) { bInitOK = SaveFuncMasterAssetBundlePath(new MasterDataAssetBundlePath[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterInformation(new MasterDataInformation[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterGacha(new MasterDataGacha[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterPresent(new MasterDataPresent[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterAchievement(new MasterDataAchievementConverted[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterEvent(new MasterDataEvent[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterNotification(new MasterDataNotification[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterUserRank(new MasterDataUserRank[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterDefParty(new MasterDataDefaultParty[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterStoreProduct(new MasterDataStoreProduct[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterAreaAmend(new MasterDataAreaAmend[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterBeginnerBoost(new MasterDataBeginnerBoost[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterGuerrillaBoss(new MasterDataGuerrillaBoss[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterStatusAilment(new MasterDataStatusAilmentParam[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterPanel(new MasterDataParamPanel[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterQuestFloor(new MasterDataQuestFloor[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterEnemyGroup(new MasterDataEnemyGroup[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterArea(new MasterDataArea[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterQuest(new MasterDataQuest[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterChara(new MasterDataParamChara[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterCharaEvol(new MasterDataParamCharaEvol[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterSkillActive(new MasterDataSkillActive[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterSkillPassive(new MasterDataSkillPassive[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterSkillLimitBreak(new MasterDataSkillLimitBreak[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterSkillLeader(new MasterDataSkillLeader[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterSkillBoost(new MasterDataSkillBoost[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterEnemy(new MasterDataParamEnemy[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterEnemyAbility(new MasterDataEnemyAbility[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterEnemyActionTable(new MasterDataEnemyActionTable[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterEnemyActionParam(new MasterDataEnemyActionParam[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterQuestRequirement(new MasterDataQuestRequirement[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterAreaCategory(new MasterDataAreaCategory[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterTextDefinition(new MasterDataTextDefinition[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterLinkSystem(new MasterDataLinkSystem[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterTopPage(new MasterDataTopPage[0]); }
				if (bInitOK == true) { bInitOK = SaveFuncMasterAudioData(new MasterDataAudioData[0]); }

				return bInitOK;
		}

		/// <summary>
		/// Text version: returns whatever LocalSaveUtilToInstallFolder.Load gives for the enum
		/// name, with no parsing and no exception handling.
		/// </summary>
		public string LoadFuncMaster(EMASTERDATA eMasterType)
		{
				Debug.Log("MasterData Load ... " + eMasterType);
				string strMasterData = LocalSaveUtilToInstallFolder.Load(eMasterType.ToString());

				return strMasterData;
		}
		/// <summary>
		/// Reads the bytes stored under the enum member's name and unpacks them as T[] with the
		/// shared ObjectPacker. Any exception, whether from a missing file or from data packed for
		/// another type, is logged and turned into null. Callers therefore cannot tell a missing
		/// table from an unreadable one.
		/// </summary>
		public T[] LoadFuncMaster<T>(EMASTERDATA eMasterType)
		{
				Debug.Log("MasterData Load ... " + eMasterType);

				try
				{
						byte[] bin = LocalSaveUtilToInstallFolder.LoadByte(eMasterType.ToString());
						var unpackedData = m_MsgPack.Unpack<T[]>(bin);

						return unpackedData;
				}
				catch (System.Exception oException) { Debug.Log(string.Format("System.FormatException -> Non Data unpack!! {0} {1}", eMasterType, oException.Message)); return null; } //起こり得る
		}

		/// <summary>
		/// Writes the text through LocalSaveUtilToInstallFolder.Save under the enum name and
		/// returns its result, logging before and after.
		/// </summary>
		public bool SaveFuncMaster(EMASTERDATA eMasterType, string strMasterData)
		{
				Debug.Log("MasterData Save - " + eMasterType);
				bool bSave = LocalSaveUtilToInstallFolder.Save(eMasterType.ToString(), strMasterData);
				Debug.Log("MasterData Save - " + eMasterType + " , " + bSave);

				return bSave;
		}
		/// <summary>
		/// Failures while packing or writing are caught and returned as false instead of thrown,
		/// which lets InitFuncMasterDataSaveField stop its sequence at the first failure.
		/// </summary>
		public bool SaveFuncMaster<T>(EMASTERDATA eMasterType, T[] cMasterData)
		{
				bool bSave = false;
				try
				{
						byte[] bin = m_MsgPack.Pack(cMasterData);
						bSave = LocalSaveUtilToInstallFolder.SaveByte(eMasterType.ToString(), bin);
				}
				catch (System.Exception) { bSave = false; }

				return bSave;
		}
		/// <summary>
		/// Updates or inserts one event's notification flag. If an entry with the same id exists,
		/// the first one has m_Push overwritten; otherwise a new entry is appended. The full list
		/// is then saved and cached. Example: with entries {7:true}, calling (7,false) changes that
		/// entry, and calling (9,true) adds a second one.
		/// </summary>
		public void SaveFuncNotificationRequest(uint unRequestEventID, bool bNotification)
		{
				TemplateList<LocalSaveEventNotification> cAddNotificationRequest = LoadFuncNotificationRequest();
				if (cAddNotificationRequest == null)
				{
						cAddNotificationRequest = new TemplateList<LocalSaveEventNotification>();
				}

				bool bSameFix = false;
				for (int i = 0; i < cAddNotificationRequest.m_BufferSize; ++i)
				{
						if (cAddNotificationRequest[i] == null) { continue; }
						if (cAddNotificationRequest[i].m_FixID != unRequestEventID) { continue; }

						bSameFix = true;
						cAddNotificationRequest[i].m_Push = bNotification;
						break;
				}

				if (bSameFix == false)
				{
						bSameFix = true;
						LocalSaveEventNotification cAdd = new LocalSaveEventNotification();
						cAdd.m_FixID = unRequestEventID;
						cAdd.m_Push = bNotification;
						cAddNotificationRequest.Add(cAdd);
				}

				string sSaveData = LitJson.JsonMapper.ToJson(cAddNotificationRequest);
				LocalSaveUtil.SetValueString(LOCALSAVE_NOTIFICATION_REQUEST, sSaveData);
				LocalSaveUtil.ExecDataSave();

				this.m_LocalSaveNotificationRequest = cAddNotificationRequest;		//Read Limit
		}
		/// <summary>
		/// Returns the cached list when present, otherwise reads the store; returns null when the
		/// store holds nothing or cannot be parsed.
		/// </summary>
		public TemplateList<LocalSaveEventNotification> LoadFuncNotificationRequest()
		{
				if (this.m_LocalSaveNotificationRequest != null) { return this.m_LocalSaveNotificationRequest; }

				string strAddNotificationRequest = LocalSaveUtil.GetValueString(LOCALSAVE_NOTIFICATION_REQUEST, string.Empty);
				if (strAddNotificationRequest.Length <= 0) { return null; }

				TemplateList<LocalSaveEventNotification> stAddNotificationRequest = LitJson.JsonMapper.ToObject<TemplateList<LocalSaveEventNotification>>(strAddNotificationRequest);
				if (stAddNotificationRequest == null) { return null; }

				this.m_LocalSaveNotificationRequest = stAddNotificationRequest;
				return stAddNotificationRequest;
		}
		/// <summary>
		/// Returns the first entry whose m_FixID matches, or null when there is no list or no
		/// match; it only reads and never saves.
		/// </summary>
		public LocalSaveEventNotification CheckFuncNotificationRequest(uint unRequestEventID)
		{
				TemplateList<LocalSaveEventNotification> cNotification = LoadFuncNotificationRequest();
				if (cNotification == null) { return null; }

				for (int i = 0; i < cNotification.m_BufferSize; ++i)
				{
						if (cNotification[i] == null) { continue; }
						if (cNotification[i].m_FixID != unRequestEventID) { continue; }

						return cNotification[i];
				}

				return null;
		}
		/// <summary>
		/// Removes the first matching entry from the cached list only; the store keeps the old list
		/// until the parameterless SaveFuncNotificationRequest is called. With nothing stored, it
		/// returns without change.
		/// </summary>
		public void RemoveFuncNotificationRequest(uint unRequestEventID)
		{
				TemplateList<LocalSaveEventNotification> cNotification = LoadFuncNotificationRequest();
				if (cNotification == null) { return; }

				for (int i = 0; i < cNotification.m_BufferSize; ++i)
				{
						if (cNotification[i] == null) { continue; }
						if (cNotification[i].m_FixID != unRequestEventID) { continue; }

						cNotification.Remove(cNotification[i]);
						break;
				}

				this.m_LocalSaveNotificationRequest = cNotification;
		}
		/// <summary>
		/// Writes the cached notification list back to the store. It does nothing when the cache
		/// was never filled, so it must follow LoadFuncNotificationRequest or a method that calls
		/// it.
		/// </summary>
		public void SaveFuncNotificationRequest()
		{
				if (m_LocalSaveNotificationRequest != null)
				{
						string sSaveData = LitJson.JsonMapper.ToJson(m_LocalSaveNotificationRequest);
						LocalSaveUtil.SetValueString(LOCALSAVE_NOTIFICATION_REQUEST, sSaveData);
						LocalSaveUtil.ExecDataSave();
				}
		}

		// QUEST進行中情報
		public void SaveFuncScratch(LocalSaveScratch sScratchParam)
		{
				// Null clears the quest data by storing an empty string; any other value is stored
				// as JSON. Both paths save at once.
				if (sScratchParam == null)
				{
						LocalSaveUtil.SetValueString(LOCALSAVE_SCRATCH, string.Empty); LocalSaveUtil.ExecDataSave();
						Debug.Log("Scratch Param Clear!");
				}
				else
				{
						string sLoadPacket = LitJson.JsonMapper.ToJson(sScratchParam);
						LocalSaveUtil.SetValueString(LOCALSAVE_SCRATCH, sLoadPacket);
						LocalSaveUtil.ExecDataSave();
						Debug.Log("Scratch Param Save ... ");
				}
		}
		/// <summary>
		/// Has no cache and returns null for the empty string left by a clear.
		/// </summary>
		public LocalSaveScratch LoadFuncScratch()
		{
				string sLoadPacket = LocalSaveUtil.GetValueString(LOCALSAVE_SCRATCH, string.Empty);
				if (sLoadPacket.Length <= 0) { return null; }

				return LitJson.JsonMapper.ToObject<LocalSaveScratch>(sLoadPacket);
		}

		/// <summary>
		/// Same clear-or-store pattern as SaveFuncScratch, applied to the continue counters.
		/// </summary>
		public void SaveFuncInGameContinue(LocalSaveContinue cContinueParam = null)
		{
				if (cContinueParam == null)
				{
						LocalSaveUtil.SetValueString(LOCALSAVE_INGAME_CONTINUE, string.Empty); LocalSaveUtil.ExecDataSave();
						Debug.Log("Continue Param Clear!");
				}
				else
				{
						string sLoadPacket = LitJson.JsonMapper.ToJson(cContinueParam);
						LocalSaveUtil.SetValueString(LOCALSAVE_INGAME_CONTINUE, sLoadPacket);
						LocalSaveUtil.ExecDataSave();
						Debug.Log("Continue Param Save ... " + cContinueParam.nContinueCt + " , " + cContinueParam.nContinueNext);
				}
		}
		/// <summary>
		/// Never returns null for an absent value: a missing key produces counters of 1 and 1,
		/// which are saved at once so later reads find them. A present value is deserialized on
		/// every call, with no cache.
		/// </summary>
		public LocalSaveContinue LoadFuncInGameContinue()
		{
				string sLoadPacket = LocalSaveUtil.GetValueString(LOCALSAVE_INGAME_CONTINUE, string.Empty);
				if (sLoadPacket.Length <= 0)
				{
						// 初期化 ... デバイス別継続回数をセットアップ
						LocalSaveContinue cContinue = new LocalSaveContinue();
						cContinue.nContinueCt = 1;
						cContinue.nContinueNext = 1;
						SaveFuncInGameContinue(cContinue);

						return cContinue;
				}

				return LitJson.JsonMapper.ToObject<LocalSaveContinue>(sLoadPacket);
		}

		/// <summary>
		/// Same clear-or-store pattern, applied to the reset counters.
		/// </summary>
		public void SaveFuncInGameReset(LocalSaveReset cResetParam = null)
		{
				if (cResetParam == null)
				{
						LocalSaveUtil.SetValueString(LOCALSAVE_INGAME_RESET, string.Empty); LocalSaveUtil.ExecDataSave();
						Debug.Log("Reset Param Clear!");
				}
				else
				{
						string sLoadPacket = LitJson.JsonMapper.ToJson(cResetParam);
						LocalSaveUtil.SetValueString(LOCALSAVE_INGAME_RESET, sLoadPacket);
						LocalSaveUtil.ExecDataSave();
						Debug.Log("Reset Param Save ... " + cResetParam.nResetCt + " , " + cResetParam.nResetNext);
				}
		}
		/// <summary>
		/// Like LoadFuncInGameContinue: the first read creates, saves and returns reset counters of
		/// 1 and 1.
		/// </summary>
		public LocalSaveReset LoadFuncInGameReset()
		{
				string sLoadPacket = LocalSaveUtil.GetValueString(LOCALSAVE_INGAME_RESET, string.Empty);
				if (sLoadPacket.Length <= 0)
				{
						// 初期化 ... デバイス別継続回数をセットアップ
						LocalSaveReset cReset = new LocalSaveReset();
						cReset.nResetCt = 1;
						cReset.nResetNext = 1;
						SaveFuncInGameReset(cReset);

						return cReset;
				}

				return LitJson.JsonMapper.ToObject<LocalSaveReset>(sLoadPacket);
		}

		//Asset Bundle キャッシュの更新通知
		public void SaveFuncAssetBundleInit(LocalSaveManager.ASSETBUNDLE_INIT eInit)
		{
				// The enum is stored as its int value.
				LocalSaveUtil.SetValueInt(LOCALSAVE_ASSETBUNDLE_INIT, (int)eInit);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Casts the stored int back to the enum without a range check; absent data yields
		/// ASSETBUNDLE_INIT_FIRST.
		/// </summary>
		public LocalSaveManager.ASSETBUNDLE_INIT LoadFuncAssetBundleInit()
		{
				int nResult = LocalSaveUtil.GetValueInt(LOCALSAVE_ASSETBUNDLE_INIT, (int)LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_FIRST);
				return (LocalSaveManager.ASSETBUNDLE_INIT)nResult;
		}

		//Asset Bundle パス用バージョン
		public void SaveFuncAssetBundlePathVersion(string strAssetBundleVer)
		{
				// Stored exactly as given, including an empty string.
				LocalSaveUtil.SetValueString(LOCALSAVE_ASSETBUNDLE_VER, strAssetBundleVer);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Returns an empty string when no version was stored.
		/// </summary>
		public string LoadFuncAssetBundlePathVersion()
		{
				return LocalSaveUtil.GetValueString(LOCALSAVE_ASSETBUNDLE_VER, string.Empty);
		}
		//Asset Bundle ダウンロードバージョンリスト
		public TemplateList<uint> LoadFuncAssetBundlePathVersionList()
		{
				// Returns null when absent; otherwise it deserializes a new list on every call.
				string strScoreData = LocalSaveUtil.GetValueString(LOCALSAVE_ASSETBUNDLE_VER_LIST, string.Empty);
				if (strScoreData.Length <= 0) { return null; }

				return LitJson.JsonMapper.ToObject<TemplateList<uint>>(strScoreData);
		}
		/// <summary>
		/// Null is stored as an empty string, which the loader maps back to null, so null survives
		/// a save and load.
		/// </summary>
		public void SaveFuncAssetBundlePathVersionList(TemplateList<uint> cAssetBundleVersionList)
		{
				if (cAssetBundleVersionList == null)
				{
						LocalSaveUtil.SetValueString(LOCALSAVE_ASSETBUNDLE_VER_LIST, string.Empty);
						LocalSaveUtil.ExecDataSave();
				}
				else
				{
						string sSaveData = LitJson.JsonMapper.ToJson(cAssetBundleVersionList);
						LocalSaveUtil.SetValueString(LOCALSAVE_ASSETBUNDLE_VER_LIST, sSaveData);
						LocalSaveUtil.ExecDataSave();
				}
		}

		//UpdateCounter
		public void SaveFuncUpdateCounter(string strUpdateCounter)
		{
				// The update counter is kept as plain text; it reads as an empty string when never
				// saved.
				LocalSaveUtil.SetValueString(LOCALSAVE_UPDATE_COUNTER, strUpdateCounter);
				LocalSaveUtil.ExecDataSave();
		}
		public string LoadFuncUpdateCounter()
		{
				return LocalSaveUtil.GetValueString(LOCALSAVE_UPDATE_COUNTER, string.Empty);
		}

		//Quest フレンド
		public void SaveFuncQuestFriendPointActiveDel()
		{
				// Clears by writing an empty string, which LoadFuncQuestFriendPointActive reads as
				// null.
				LocalSaveUtil.SetValueString(LOCALSAVE_FRIEND_POINT_ACTIVE, string.Empty);
				LocalSaveUtil.ExecDataSave();
		}

		/// <summary>
		/// Both point values are wrapped in a LocalSaveQuestFriend and stored as one JSON object.
		/// </summary>
		public void SaveFuncQuestFriendPointActive(uint unFriendPoint, uint unFriendPointHave)
		{
				LocalSaveQuestFriend cQuestFriend = new LocalSaveQuestFriend();
				cQuestFriend.m_FriendPt = unFriendPoint;
				cQuestFriend.m_FriendPtHave = unFriendPointHave;

				var strFriendPointActive = LitJson.JsonMapper.ToJson(cQuestFriend);
				LocalSaveUtil.SetValueString(LOCALSAVE_FRIEND_POINT_ACTIVE, strFriendPointActive);
				LocalSaveUtil.ExecDataSave();
		}
		public LocalSaveQuestFriend LoadFuncQuestFriendPointActive()
		{
				var strFriendPointActive = LocalSaveUtil.GetValueString(LOCALSAVE_FRIEND_POINT_ACTIVE, string.Empty);
				if (strFriendPointActive.Length <= 0) { return null; }

				return LitJson.JsonMapper.ToObject<LocalSaveQuestFriend>(strFriendPointActive);
		}


		//戻らない情報
		public void SaveFuncUserID(uint unUserID)
		{
				// The user id is stored as decimal text; for example, 12345 becomes "12345".
				var strUUID = unUserID.ToString();
				LocalSaveUtil.SetValueString(LOCALSAVE_USER_ID, strUUID);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Falls back to "0" when absent, and text that does not parse as a uint also yields 0, so
		/// 0 means no user id.
		/// </summary>
		public uint LoadFuncUserID()
		{
				var strUserID = LocalSaveUtil.GetValueString(LOCALSAVE_USER_ID, "0");

				uint unUserID = 0;
				if (uint.TryParse(strUserID, out unUserID))
				{
						return unUserID;
				}

				return 0;
		}

		//戻らない情報
		public void SaveTransferInputUserID(uint unUserID)
		{
				// Kept under its own key, which RefreshTransfer does not remove but LocalSaveRenew
				// wipes with everything else.
				var strUUID = unUserID.ToString();
				LocalSaveUtil.SetValueString(LOCALSAVE_USER_ID_TRANSFER, strUUID);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Same parsing as LoadFuncUserID: absent or unparsable text gives 0.
		/// </summary>
		public uint LoadTransferInputUserID()
		{
				var strUserID = LocalSaveUtil.GetValueString(LOCALSAVE_USER_ID_TRANSFER, "0");

				uint unUserID = 0;
				if (uint.TryParse(strUserID, out unUserID))
				{
						return unUserID;
				}

				return 0;
		}
		/// <summary>
		/// Stored exactly as given. LocalSaveRenew reads this value before its wipe and writes it
		/// back unless asked to renew it.
		/// </summary>
		public void SaveFuncUUID(string strUUID)
		{
				LocalSaveUtil.SetValueString(LOCALSAVE_UUID, strUUID);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Returns an empty string when no UUID exists.
		/// </summary>
		public string LoadFuncUUID()
		{
				return LocalSaveUtil.GetValueString(LOCALSAVE_UUID, string.Empty);
		}
		/// <summary>
		/// Returns true only for a non-empty stored UUID, reading the store directly as
		/// LoadFuncUUID does.
		/// </summary>
		public bool ChkKeyChainUUID()
		{
				string UUID = LocalSaveUtil.GetValueString(LOCALSAVE_UUID, string.Empty);
				if (UUID.Length > 0)
				{
						return true;
				}

				return false;
		}
		/// <summary>
		/// Stores the agreement state as an int; LoadFuncInformationOK may overwrite it when the
		/// tracked version changes.
		/// </summary>
		public void SaveFuncInformationOK(AGREEMENT eAgree)
		{
				LocalSaveUtil.SetValueInt(LOCALSAVE_INFORMATION, (int)eAgree);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Compares the version text saved with the last decision against the current patch text.
		/// When they differ, the stored state decides what is written: NONE only clears the
		/// second-time flag, and FOX_CALLED keeps its state and clears both flags. AGREE_OK is
		/// downgraded to FOX_CALLED with the second-time flag set to 1. Example: stored AGREE_OK
		/// with a changed version returns 1.
		/// </summary>
		public int LoadFuncInformationOK()
		{
				var local_ver = LocalSaveUtil.GetValueString(LOCALSAVE_INFORMATION_VER, string.Empty);
				var new_ver = Singleton<PatchManager>.Instance.GetPatchText("SAVE_KEY_USERPOLICY_ANDROID");  //どっちの版に同意を得るか？
				if (local_ver != new_ver)
				{
						var ok = LocalSaveUtil.GetValueInt(LOCALSAVE_INFORMATION, (int)AGREEMENT.NONE);
						switch (ok)
						{
								case (int)AGREEMENT.NONE:       // 未同意
										// These flags are written straight to PlayerPrefs, not
										// through LocalSaveUtil.
										PlayerPrefs.SetInt("agree_secondTime_kiyaku", 0);
										break;
								case (int)AGREEMENT.FOX_CALLED: // 未同意(サーバ未参照)
										SaveFuncInformationOK(AGREEMENT.FOX_CALLED);

										PlayerPrefs.SetInt("agree_ok", 0);
										PlayerPrefs.SetInt("agree_secondTime_kiyaku", 0);
										break;
								case (int)AGREEMENT.AGREE_OK:   // 同意済み
										SaveFuncInformationOK(AGREEMENT.FOX_CALLED);

										PlayerPrefs.SetInt("agree_ok", 0);
										PlayerPrefs.SetInt("agree_secondTime_kiyaku", 1);
										break;
						}
						// The new version text is saved here, so a second call with the same
						// version skips the switch and just returns the stored state.
						LocalSaveUtil.SetValueString(LOCALSAVE_INFORMATION_VER, new_ver);
						LocalSaveUtil.ExecDataSave();
				}

				// Read after any downgrade, so on a version change the caller sees FOX_CALLED
				// instead of AGREE_OK.
				return LocalSaveUtil.GetValueInt(LOCALSAVE_INFORMATION, (int)AGREEMENT.NONE);
		}
		/// <summary>
		/// Policy version of SaveFuncInformationOK, using its own key.
		/// </summary>
		public void SaveFuncInformationPolicyOK(AGREEMENT eAgree)
		{
				LocalSaveUtil.SetValueInt(LOCALSAVE_INFORMATION_POLICY, (int)eAgree);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Same version-change handling as LoadFuncInformationOK, but with the policy version key,
		/// the privacy policy patch text and the policy PlayerPrefs flags.
		/// </summary>
		public int LoadFuncInformationPolicyOK()
		{
				var local_ver = LocalSaveUtil.GetValueString(LOCALSAVE_INFORMATION_POLICY_VER, string.Empty);
				var new_ver = Singleton<PatchManager>.Instance.GetPatchText("SAVE_KEY_PRIVACYPOLICY_ANDROID");  //どっちの版に同意を得るか？

				if (local_ver != new_ver)
				{
						var ok = LocalSaveUtil.GetValueInt(LOCALSAVE_INFORMATION_POLICY, (int)AGREEMENT.NONE);
						switch (ok)
						{
								case (int)AGREEMENT.NONE:       // 未同意
										PlayerPrefs.SetInt("agree_secondTime_policy", 0);
										break;
								case (int)AGREEMENT.FOX_CALLED: // 未同意(サーバ未参照)
										SaveFuncInformationPolicyOK(AGREEMENT.FOX_CALLED);

										PlayerPrefs.SetInt("agree_ok_policy", 0);
										PlayerPrefs.SetInt("agree_secondTime_policy", 0);
										break;
								case (int)AGREEMENT.AGREE_OK:   // 同意済み
										SaveFuncInformationPolicyOK(AGREEMENT.FOX_CALLED);

										PlayerPrefs.SetInt("agree_ok_policy", 0);
										PlayerPrefs.SetInt("agree_secondTime_policy", 1);
										break;
						}
						LocalSaveUtil.SetValueString(LOCALSAVE_INFORMATION_POLICY_VER, new_ver);
						LocalSaveUtil.ExecDataSave();
				}

				return LocalSaveUtil.GetValueInt(LOCALSAVE_INFORMATION_POLICY, (int)AGREEMENT.NONE);
		}
		/// <summary>
		/// Stores the quality level as an int; LocalSaveRenew keeps it across a wipe.
		/// </summary>
		public void SaveFuncQualityLevel(int nQualityLevel)
		{
				LocalSaveUtil.SetValueInt(LOCALSAVE_QUALITY, nQualityLevel);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Returns -1 when never saved, which tells an unset level apart from level 0.
		/// </summary>
		public int LoadFuncQualityLevel()
		{
				return LocalSaveUtil.GetValueInt(LOCALSAVE_QUALITY, -1);
		}
		/// <summary>
		/// Stored exactly as given, with no cache; reads as an empty string when never saved.
		/// </summary>
		public void SaveFuncRenewRequestedUUID(string strNewUUID)
		{
				LocalSaveUtil.SetValueString(LOCALSAVE_SAVE_RENEW_UUID, strNewUUID);
				LocalSaveUtil.ExecDataSave();
		}
		public string LoadFuncRenewRequestedUUID()
		{
				return LocalSaveUtil.GetValueString(LOCALSAVE_SAVE_RENEW_UUID, string.Empty);
		}
		/// <summary>
		/// Stores an int under a key chosen by the caller; the per-screen wrappers below pass the
		/// sort key constants.
		/// </summary>
		public void SaveFuncSortType(string strSortTypeKey, int nSortType)
		{
				LocalSaveUtil.SetValueInt(strSortTypeKey, nSortType);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Returns 0 for a key that was never written.
		/// </summary>
		public int LoadFuncSortType(string strSortTypeKey)
		{
				return LocalSaveUtil.GetValueInt(strSortTypeKey, 0);
		}
		public void SaveFuncSortTypePartyForm(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_PARTY_FORM, nSortType); }
		public void SaveFuncSortTypeBuildUnit(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_BUILD_UNIT, nSortType); }
		public void SaveFuncSortTypeBuildFriend(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_BUILD_FRIEND, nSortType); }
		public void SaveFuncSortTypeEvolveUnit(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_EVOLVE_UNIT, nSortType); }
		public void SaveFuncSortTypeEvolveFriend(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_EVOLVE_FRIEND, nSortType); }
		public void SaveFuncSortTypeLinkUnit(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_LINK_UNIT, nSortType); }
		public void SaveFuncSortTypeUnitSale(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_UNIT_SALE, nSortType); }
		public void SaveFuncSortTypeUnitList(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_UNIT_LIST, nSortType); }
		public void SaveFuncSortTypeFriendList(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_FRIEND_LIST, nSortType); }
		public void SaveFuncSortTypeFriendWaitMe(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_FRIEND_WAIT_ME, nSortType); }
		public void SaveFuncSortTypeFriendWaitHim(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_FRIEND_WAIT_HIM, nSortType); }
		public void SaveFuncSortTypeQuestFriend(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_QUEST_FRIEND, nSortType); }
		public void SaveFuncSortTypeAchievement(int nSortType) { SaveFuncSortType(LOCALSAVE_SORT_ACHIEVEMENT, nSortType); }
		public int LoadFuncSortTypePartyForm() { return LoadFuncSortType(LOCALSAVE_SORT_PARTY_FORM); }
		public int LoadFuncSortTypeBuildUnit() { return LoadFuncSortType(LOCALSAVE_SORT_BUILD_UNIT); }
		public int LoadFuncSortTypeBuildFriend() { return LoadFuncSortType(LOCALSAVE_SORT_BUILD_FRIEND); }
		public int LoadFuncSortTypeEvolveUnit() { return LoadFuncSortType(LOCALSAVE_SORT_EVOLVE_UNIT); }
		public int LoadFuncSortTypeEvolveFriend() { return LoadFuncSortType(LOCALSAVE_SORT_EVOLVE_FRIEND); }
		public int LoadFuncSortTypeLinkUnit() { return LoadFuncSortType(LOCALSAVE_SORT_LINK_UNIT); }
		public int LoadFuncSortTypeUnitSale() { return LoadFuncSortType(LOCALSAVE_SORT_UNIT_SALE); }
		public int LoadFuncSortTypeUnitList() { return LoadFuncSortType(LOCALSAVE_SORT_UNIT_LIST); }
		public int LoadFuncSortTypeFriendList() { return LoadFuncSortType(LOCALSAVE_SORT_FRIEND_LIST); }
		public int LoadFuncSortTypeFriendWaitMe() { return LoadFuncSortType(LOCALSAVE_SORT_FRIEND_WAIT_ME); }
		public int LoadFuncSortTypeFriendWaitHim() { return LoadFuncSortType(LOCALSAVE_SORT_FRIEND_WAIT_HIM); }
		public int LoadFuncSortTypeQuestFriend() { return LoadFuncSortType(LOCALSAVE_SORT_QUEST_FRIEND); }
		public int LoadFuncSortTypeAchievement() { return LoadFuncSortType(LOCALSAVE_SORT_ACHIEVEMENT); }
		/// <summary>
		/// Stores the filter as JSON under a key chosen by the caller; the wrappers below pass the
		/// filter key constants.
		/// </summary>
		public void SaveFuncFilterState(string strFilterKey, LocalSaveFilter cLocalSaveFilter)
		{
				string strSaveData = LitJson.JsonMapper.ToJson(cLocalSaveFilter);
				LocalSaveUtil.SetValueString(strFilterKey, strSaveData);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// A missing key is filled with a default filter, saved and read back. If that read still
		/// finds nothing, an error is logged and null is returned. The stored text is deserialized
		/// on every call with no cache, so each call gets a new object.
		/// </summary>
		public LocalSaveFilter LoadFuncFilterState(string strFilterKey)
		{
				string strLoadData = LocalSaveUtil.GetValueString(strFilterKey, string.Empty);
				if (strLoadData.Length <= 0)
				{
						//データが存在しなかったら作る
						LocalSaveFilter cLocalSaveFilter = new LocalSaveFilter();
						// The default filter has null element, kind and sub-kind lists and
						// priority 1.
						cLocalSaveFilter.m_FilterElements = null;
						cLocalSaveFilter.m_FilterKinds = null;
						cLocalSaveFilter.m_FilterKindsSub = null;
						cLocalSaveFilter.m_FilterPriority = 1;	//standard
						SaveFuncFilterState(strFilterKey, cLocalSaveFilter);

						//生成できたか確認する
						strLoadData = LocalSaveUtil.GetValueString(strFilterKey, string.Empty);
						if (strLoadData.Length <= 0) { Debug.LogError("SaveData Filter Create Error!"); return null; }
				}

				LocalSaveFilter cLoadFilterParam = LitJson.JsonMapper.ToObject<LocalSaveFilter>(strLoadData);
				if (cLoadFilterParam == null) { Debug.LogError("SaveData Filter ToObject Error!"); return null; }

				return cLoadFilterParam;
		}
		public void SaveFuncFilterTypePartyForm(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_PARTY_FORM, cFilter); }
		public void SaveFuncFilterTypeBuildUnit(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_BUILD_UNIT, cFilter); }
		public void SaveFuncFilterTypeBuildFriend(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_BUILD_FRIEND, cFilter); }
		public void SaveFuncFilterTypeEvolveUnit(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_EVOLVE_UNIT, cFilter); }
		public void SaveFuncFilterTypeEvolveFriend(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_EVOLVE_FRIEND, cFilter); }
		public void SaveFuncFilterTypeLinkUnit(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_LINK_UNIT, cFilter); }
		public void SaveFuncFilterTypeUnitSale(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_UNIT_SALE, cFilter); }
		public void SaveFuncFilterTypeUnitList(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_UNIT_LIST, cFilter); }
		public void SaveFuncFilterTypeFriendList(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_FRIEND_LIST, cFilter); }
		public void SaveFuncFilterTypeFriendWaitMe(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_FRIEND_WAIT_ME, cFilter); }
		public void SaveFuncFilterTypeFriendWaitHim(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_FRIEND_WAIT_HIM, cFilter); }
		public void SaveFuncFilterTypeQuestFriend(LocalSaveFilter cFilter) { SaveFuncFilterState(LOCALSAVE_FILTER_QUEST_FRIEND, cFilter); }
		public LocalSaveFilter LoadFuncFilterTypePartyForm() { return LoadFuncFilterState(LOCALSAVE_FILTER_PARTY_FORM); }
		public LocalSaveFilter LoadFuncFilterTypeBuildUnit() { return LoadFuncFilterState(LOCALSAVE_FILTER_BUILD_UNIT); }
		public LocalSaveFilter LoadFuncFilterTypeBuildFriend() { return LoadFuncFilterState(LOCALSAVE_FILTER_BUILD_FRIEND); }
		public LocalSaveFilter LoadFuncFilterTypeEvolveUnit() { return LoadFuncFilterState(LOCALSAVE_FILTER_EVOLVE_UNIT); }
		public LocalSaveFilter LoadFuncFilterTypeEvolveFriend() { return LoadFuncFilterState(LOCALSAVE_FILTER_EVOLVE_FRIEND); }
		public LocalSaveFilter LoadFuncFilterTypeLinkUnit() { return LoadFuncFilterState(LOCALSAVE_FILTER_LINK_UNIT); }
		public LocalSaveFilter LoadFuncFilterTypeUnitSale() { return LoadFuncFilterState(LOCALSAVE_FILTER_UNIT_SALE); }
		public LocalSaveFilter LoadFuncFilterTypeUnitList() { return LoadFuncFilterState(LOCALSAVE_FILTER_UNIT_LIST); }
		public LocalSaveFilter LoadFuncFilterTypeFriendList() { return LoadFuncFilterState(LOCALSAVE_FILTER_FRIEND_LIST); }
		public LocalSaveFilter LoadFuncFilterTypeFriendWaitMe() { return LoadFuncFilterState(LOCALSAVE_FILTER_FRIEND_WAIT_ME); }
		public LocalSaveFilter LoadFuncFilterTypeFriendWaitHim() { return LoadFuncFilterState(LOCALSAVE_FILTER_FRIEND_WAIT_HIM); }
		public LocalSaveFilter LoadFuncFilterTypeQuestFriend() { return LoadFuncFilterState(LOCALSAVE_FILTER_QUEST_FRIEND); }
		/// <summary>
		/// Writes the address to its key; LoadFuncServerAddressIP does not read this key back.
		/// </summary>
		public void SaveFuncServerAddressIP(string strAddress)
		{
				LocalSaveUtil.SetValueString(LOCALSAVE_SERVER_IP, strAddress);
				LocalSaveUtil.ExecDataSave();
		}
		/// <summary>
		/// Returns a fixed literal on every call without reading the store.
		/// </summary>
		public string LoadFuncServerAddressIP()
		{
				return "game-server.example";
		}
		/// <summary>
		/// Stored as an int; LoadFuncAssetBundlePosType returns a fixed value and does not read it
		/// back.
		/// </summary>
		public void SaveFuncAssetBundlePosType(AssetBundleManager.ASSETBUNDLE_POS_TYPE eAssetBundlePosType)
		{
				LocalSaveUtil.SetValueInt(LOCALSAVE_SERVER_AWS_TYPE, (int)eAssetBundlePosType);
				LocalSaveUtil.ExecDataSave();
		}
		public AssetBundleManager.ASSETBUNDLE_POS_TYPE LoadFuncAssetBundlePosType()
		{
				return AssetBundleManager.ASSETBUNDLE_POS_TYPE.TYPE_RELEASE;
		}
		public void SaveFuncLocalData()
		{
		}
		public LocalSaveStruct LoadFuncLocalData()
		{
				return null;
		}
		/// <summary>
		/// Stores the given options and caches that same object, so later LoadFuncOption calls
		/// return it without parsing.
		/// </summary>
		public void SaveFuncOption(LocalSaveOption cLocalSaveOption)
		{
				string strSaveData = LitJson.JsonMapper.ToJson(cLocalSaveOption);
				LocalSaveUtil.SetValueString(LOCALSAVE_OPTION, strSaveData);
				LocalSaveUtil.ExecDataSave();
				this.m_LocalSaveOption = cLocalSaveOption;
		}
		/// <summary>
		/// With bFixNew false, the existing options are loaded and only BGM, SE, voice and TIPS are
		/// overwritten, so guide and notification settings are kept. With bFixNew true, a new
		/// LocalSaveOption starts from its field defaults. Example: bFixNew false keeps a stored
		/// m_OptionGuide of 1, while bFixNew true leaves it at the type's default.
		/// </summary>
		public void SaveFuncOption(int nOptionBGM, int nOptionSE, int nOptionVoice, int nOptionTIPS, bool bFixNew)
		{
				LocalSaveOption cLocalSaveOption = null;
				if (bFixNew == false) { cLocalSaveOption = this.LoadFuncOption(); }
				if (cLocalSaveOption == null) { cLocalSaveOption = new LocalSaveOption(); }

				cLocalSaveOption.m_OptionBGM = nOptionBGM;
				cLocalSaveOption.m_OptionSE = nOptionSE;
				cLocalSaveOption.m_OptionVoice = nOptionVoice;
				cLocalSaveOption.m_OptionTIPS = nOptionTIPS;

				string strSaveData = LitJson.JsonMapper.ToJson(cLocalSaveOption);
				LocalSaveUtil.SetValueString(LOCALSAVE_OPTION, strSaveData);
				LocalSaveUtil.ExecDataSave();
				this.m_LocalSaveOption = cLocalSaveOption;
		}
		/// <summary>
		/// Returns the cache when set. A missing key creates the defaults below, saves them and
		/// reads the text back. The parsed object, not the one just saved, becomes the cache. If
		/// the save or the parse fails, an error is logged and null is returned.
		/// </summary>
		public LocalSaveOption LoadFuncOption()
		{
				if (this.m_LocalSaveOption != null) { return this.m_LocalSaveOption; }

				string strLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_OPTION, string.Empty);
				if (strLoadData.Length <= 0)
				{
						//データが存在しなかったら作る
						LocalSaveOption cLocalSaveOption = new LocalSaveOption();
						// Defaults for an empty store: BGM, guide and SE are 1; TIPS, voice and
						// all notification settings are 0.
						cLocalSaveOption.m_OptionBGM = 1;
						cLocalSaveOption.m_OptionGuide = 1;
						cLocalSaveOption.m_OptionSE = 1;
						cLocalSaveOption.m_OptionTIPS = 0;	//昔の標準
						cLocalSaveOption.m_OptionVoice = 0;
						cLocalSaveOption.m_OptionNotification = 0;
						cLocalSaveOption.m_NotificationCasino = 0;
						cLocalSaveOption.m_NotificationEvent = 0;
						cLocalSaveOption.m_NotificationSeisekiden = 0;

						SaveFuncOption(cLocalSaveOption);

						//生成できたか確認する
						strLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_OPTION, string.Empty); if (strLoadData.Length <= 0) { Debug.LogError("SaveData Option Create Error!"); return null; }
				}

				LocalSaveOption cLoadOption = LitJson.JsonMapper.ToObject<LocalSaveOption>(strLoadData);
				if (cLoadOption == null) { Debug.LogError("SaveData Option ToObject Error!"); return null; }

				this.m_LocalSaveOption = cLoadOption;
				return this.m_LocalSaveOption;
		}
	
		/// <summary>
		/// Returns true only when the stored marker equals LOCALSAVE_RESTORE_VERSION_ID; absent or
		/// different text logs an error and returns false.
		/// </summary>
		public bool LoadFuncRestoreVersionCheck()
		{
				string cLoad = LocalSaveUtil.GetValueString(LOCALSAVE_RESTORE_VERSION, string.Empty);
				if (cLoad != LOCALSAVE_RESTORE_VERSION_ID) { Debug.LogError("Version Restore Delete!"); return false; }

				return true;
		}

		/// <summary>
		/// Writes the marker, logging at error level.
		/// </summary>
		public void SaveFuncRestoreVersion()
		{
				Debug.LogError("Version Restore Save! - " + LOCALSAVE_RESTORE_VERSION_ID);
				LocalSaveUtil.SetValueString(LOCALSAVE_RESTORE_VERSION, LOCALSAVE_RESTORE_VERSION_ID);
				LocalSaveUtil.ExecDataSave();
		}


		/// <summary>
		/// Reads the quest id straight from the stored JSON text with GetValueFronJson, without
		/// deserializing or touching the cache. Returns 0 when nothing is stored or the field is
		/// not found.
		/// </summary>
		public uint LoadFuncGoesToGameRestoreQuestID()
		{
				string sLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_GAME_RESTORE, string.Empty);
				if (sLoadData == null || sLoadData.Length <= 0) { return 0; }

				return GetValueFronJson(sLoadData, "m_QuestMissionID", 0);
		}
		/// <summary>
		/// Checks presence only: any non-empty stored text counts, whether or not it parses.
		/// </summary>
		public bool LoadFuncGoesToGameRestoreChk()
		{
				string sLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_GAME_RESTORE, string.Empty);
				if (sLoadData != null && sLoadData.Length > 0) { return true; }

				return false;
		}
		/// <summary>
		/// Returns the cache when set; otherwise it deserializes and caches the stored record.
		/// Returns null when the key is empty, which includes after
		/// SaveFuncGoesToGameRestore(null).
		/// </summary>
		public SceneGoesParamToGameMainRestore LoadFuncGoesToGameRestore()
		{
				if (this.m_SaveGoesDataToGameMainRestore != null) { return m_SaveGoesDataToGameMainRestore; }

				string sLoadPacket = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_GAME_RESTORE, string.Empty);
				if (sLoadPacket.Length <= 0) { return null; }

				this.m_SaveGoesDataToGameMainRestore = LitJson.JsonMapper.ToObject<SceneGoesParamToGameMainRestore>(sLoadPacket);
				return m_SaveGoesDataToGameMainRestore;
		}
		/// <summary>
		/// Null writes an empty string and clears the cache; otherwise the record is stored as JSON
		/// and the same object becomes the cache.
		/// </summary>
		public void SaveFuncGoesToGameRestore(SceneGoesParamToGameMainRestore cGoesParam = null)
		{
				string sSavePacket = string.Empty;
				if (cGoesParam != null)
				{
						sSavePacket = LitJson.JsonMapper.ToJson(cGoesParam);
				}

				LocalSaveUtil.SetValueString(LOCALSAVE_GOES_TO_GAME_RESTORE, sSavePacket);
				LocalSaveUtil.ExecDataSave();
				this.m_SaveGoesDataToGameMainRestore = cGoesParam;
		}


		//Jsonからパラメータの値を取得
		public uint GetValueFronJson(string strJson, string strParamKey, uint unSafetyValue)
		{
				// Reads an unsigned number from JSON text without a parser. It finds the first
				// occurrence of the key, skips the key plus two characters for the closing quote
				// and colon, and collects digits until the first non-digit. Example:
				// {"m_QuestMissionID":123} gives 123. Empty input returns 0, while a missing key
				// or no digits returns unSafetyValue. A space after the colon means no digits are
				// read, so unSafetyValue is returned.
				if (strJson == null || strJson.Length <= 0) { return 0; }

				int nPos = strJson.IndexOf(strParamKey, 0);
				if (nPos < 0) { return unSafetyValue; }

				nPos += strParamKey.Length + 2;

				string strProc = string.Empty;
				int nIdx = 0;
				while (true)
				{
						if (strJson[nPos + nIdx] < '0' || strJson[nPos + nIdx] > '9') { break; }
						strProc += strJson[nPos + nIdx];
						++nIdx;
				}

				uint unResult = 0;
				if (uint.TryParse(strProc, out unResult)) { return unResult; }

				return unSafetyValue;
		}

		//クエストIDの取得
		public uint LoadFuncGoesToGameStartQuestID()
		{
				// Reads the quest id of the pending game-start record from raw text, like the
				// restore version; returns 0 when absent.
				string sLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_GAME_START, string.Empty);
				if (sLoadData == null || sLoadData.Length <= 0) { return 0; }

				return GetValueFronJson(sLoadData, "m_QuestMissionID", 0);
		}
		//ゲーム開始情報の存在チェック
		public bool LoadFuncGoesToGameStartChk()
		{
				// Returns true whenever the start key holds any text.
				string sLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_GAME_START, string.Empty);
				if (sLoadData != null && sLoadData.Length > 0) { return true; }

				return false;
		}
		//ゲーム開始情報のロード
		public SceneGoesParamToGameMain LoadFuncGoesToGameStart()
		{
				// Returns the cached game start record when set, otherwise reads the store;
				// returns null when the key is empty.
				if (this.m_SaveGoesDataToGameMain != null) { return m_SaveGoesDataToGameMain; }

				string sLoadPacket = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_GAME_START, string.Empty);
				if (sLoadPacket.Length <= 0) { return null; }

				this.m_SaveGoesDataToGameMain = LitJson.JsonMapper.ToObject<SceneGoesParamToGameMain>(sLoadPacket);
				return m_SaveGoesDataToGameMain;
		}
		//ゲーム開始情報のセーブ
		public void SaveFuncGoesToGameStart(SceneGoesParamToGameMain cGoesParam = null)
		{
				// Null clears both the stored text and the cache; otherwise the record is stored
				// as JSON and the argument is cached.
				string sSavePacket = string.Empty;
				if (cGoesParam != null)
				{
						sSavePacket = LitJson.JsonMapper.ToJson(cGoesParam);
				}

				LocalSaveUtil.SetValueString(LOCALSAVE_GOES_TO_GAME_START, sSavePacket);
				LocalSaveUtil.ExecDataSave();
				this.m_SaveGoesDataToGameMain = cGoesParam;
		}

		/// <summary>
		/// Same marker check as LoadFuncRestoreVersionCheck, under the result key.
		/// </summary>
		public bool LoadFuncResultVersionCheck()
		{
				string cLoad = LocalSaveUtil.GetValueString(LOCALSAVE_RESULT_VERSION, string.Empty);
				if (cLoad != LOCALSAVE_RESULT_VERSION_ID) { Debug.LogError("Version Result Delete!"); return false; }

				return true;
		}

		/// <summary>
		/// Writes the result marker, logging at info level rather than error level as the restore
		/// marker does.
		/// </summary>
		public void SaveFuncResultVersion()
		{
				Debug.Log("Version Result Save! - " + LOCALSAVE_RESULT_VERSION_ID);
				LocalSaveUtil.SetValueString(LOCALSAVE_RESULT_VERSION, LOCALSAVE_RESULT_VERSION_ID);
				LocalSaveUtil.ExecDataSave();
		}

		//クエストIDの取得
		public uint LoadFuncGoesToMenuResultQuestID()
		{
				// Looks up m_QuestID instead of m_QuestMissionID; returns 0 when the record is
				// absent or the field is not found.
				string sLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_MENU_RESULT, string.Empty);
				if (sLoadData == null || sLoadData.Length <= 0) { return 0; }

				return GetValueFronJson(sLoadData, "m_QuestID", 0);
		}
		//ゲーム終了情報の存在チェック
		public bool LoadFuncGoesToMenuResultChk()
		{
				// Returns true whenever the result key holds any text.
				string sLoadData = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_MENU_RESULT, string.Empty);
				if (sLoadData != null && sLoadData.Length > 0) { return true; }

				return false;
		}
		//ゲーム終了情報のロード
		public SceneGoesParamToMainMenu LoadFuncGoesToMenuResult()
		{
				// Returns the cached result record when set, otherwise reads the store; returns
				// null when the key is empty.
				if (this.m_SaveGoesDataToMainMenuResult != null) { return m_SaveGoesDataToMainMenuResult; }

				string sLoadPacket = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_MENU_RESULT, string.Empty);
				if (sLoadPacket.Length <= 0) { return null; }

				this.m_SaveGoesDataToMainMenuResult = LitJson.JsonMapper.ToObject<SceneGoesParamToMainMenu>(sLoadPacket);
				return m_SaveGoesDataToMainMenuResult;
		}
		//ゲーム終了情報のセーブ
		public void SaveFuncGoesToMenuResult(SceneGoesParamToMainMenu cGoesParam = null)
		{
				// Null clears both the stored text and the cache; otherwise the record is stored
				// as JSON and the argument is cached.
				string sSavePacket = string.Empty;
				if (cGoesParam != null)
				{
						sSavePacket = LitJson.JsonMapper.ToJson(cGoesParam);
				}

				LocalSaveUtil.SetValueString(LOCALSAVE_GOES_TO_MENU_RESULT, sSavePacket);
				LocalSaveUtil.ExecDataSave();
				this.m_SaveGoesDataToMainMenuResult = cGoesParam;
		}

		//ゲームリタイヤ情報のロード
		public SceneGoesParamToMainMenuRetire LoadFuncGoesToMenuRetire()
		{
				// Returns the cached retire record when set, otherwise reads the store; returns
				// null when its key is empty.
				if (this.m_SaveGoesDataToMainMenuRetire != null) { return m_SaveGoesDataToMainMenuRetire; }

				string sLoadPacket = LocalSaveUtil.GetValueString(LOCALSAVE_GOES_TO_MENU_RETIRE, string.Empty);
				if (sLoadPacket.Length <= 0) { return null; }

				this.m_SaveGoesDataToMainMenuRetire = LitJson.JsonMapper.ToObject<SceneGoesParamToMainMenuRetire>(sLoadPacket);
				return m_SaveGoesDataToMainMenuRetire;
		}
		//ゲームリタイヤ情報のセーブ
		public void SaveFuncGoesToMenuRetire(SceneGoesParamToMainMenuRetire cGoesParam = null)
		{
				// Same clear-or-store pattern, applied to the retire record.
				string sSavePacket = string.Empty;
				if (cGoesParam != null)
				{
						sSavePacket = LitJson.JsonMapper.ToJson(cGoesParam);
				}

				LocalSaveUtil.SetValueString(LOCALSAVE_GOES_TO_MENU_RETIRE, sSavePacket);
				LocalSaveUtil.ExecDataSave();
				this.m_SaveGoesDataToMainMenuRetire = cGoesParam;
		}

		//復帰
		public SceneGoesParamToGameMainRestore LoadFuncRestore()
		{
				// Calls LoadFuncGoesToGameRestore, so it shares that method's cache.
				return this.LoadFuncGoesToGameRestore();
		}

		//復帰情報削除
		public void SaveFuncRestoreDelete()
		{
				//ゲームリタイヤ情報の削除
				SaveFuncGoesToGameRestore(null);
		}

		/// <summary>
		/// おいら君情報の保存
		/// </summary>
		public void SaveFuncRestore()
		{
				// Builds a new restore record from the live InGameManager, FieldManager,
				// InGameQuestData, StatusAilmentsManager and BattleManager state, then saves it
				// through SaveFuncGoesToGameRestore. If InGameManager, its party array or
				// FieldManager is missing, it logs and returns without saving, leaving any earlier
				// record in place. Arrays inside the record are filled by index, so
				// SceneGoesParamToGameMainRestore must allocate them beforehand.
				SceneGoesParamToGameMainRestore cStoreParam = new SceneGoesParamToGameMainRestore();
				if (cStoreParam == null) { Debug.Log(" LocalSaveError!"); return; }


				//プレイヤー
				if (Singleton<InGameManager>.Instance != null && Singleton<InGameManager>.Instance.m_PlayerPartyChara != null && Singleton<FieldManager>.Instance != null)
				{
						//State状態の復帰情報保存
						for (int i = 0; i < 5; ++i)
						{
								// Party slots 0 to 4 are copied; an empty slot or one without
								// master data keeps the record's default values.
								if (Singleton<InGameManager>.Instance.m_PlayerPartyChara[i] == null) { continue; }
								if (Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaMasterDataParam == null) { continue; }
								cStoreParam.m_PartyCharaID[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaMasterDataParam.fix_id;
								cStoreParam.m_PartyCharaLevel[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaLevel;
								cStoreParam.m_PartyCharaLBSLv[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaLBSLv;
								cStoreParam.m_PartyCharaPlusPow[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaPlusPow;
								cStoreParam.m_PartyCharaPlusHP[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaPlusHP;
								cStoreParam.m_PartyCharaLimitBreak[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_CharaLimitBreak;
								cStoreParam.m_PartyCharaLinkID[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_LinkParam.m_CharaID;
								cStoreParam.m_PartyCharaLinkLv[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_LinkParam.m_CharaLv;
								cStoreParam.m_PartyCharaLinkPlusPow[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_LinkParam.m_CharaPlusPow;
								cStoreParam.m_PartyCharaLinkPlusHP[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_LinkParam.m_CharaPlusHP;
								cStoreParam.m_PartyCharaLinkPoint[i] = Singleton<InGameManager>.Instance.m_PlayerPartyChara[i].m_LinkParam.m_CharaLinkPoint;
						}

						//プレイヤー状態
						cStoreParam.m_QuestFloor = Singleton<InGameManager>.Instance.m_QuestFloor;
						cStoreParam.m_QuestAreaID = Singleton<InGameManager>.Instance.m_QuestAreaID;
						cStoreParam.m_QuestMissionID = Singleton<InGameManager>.Instance.m_QuestMissionID;
						cStoreParam.m_QuestMissionTotal = Singleton<InGameManager>.Instance.m_QuestMissionTotal;
						cStoreParam.m_QuestMissionSelect = Singleton<InGameManager>.Instance.m_QuestMissionSelect;
						cStoreParam.m_QuestClear = Singleton<InGameManager>.Instance.m_InGameClear;
						cStoreParam.m_QuestAnswerMode = Singleton<InGameManager>.Instance.m_AnswerMode;
						cStoreParam.m_FriendRegisterState = Singleton<InGameManager>.Instance.m_FriendRegisterState;
						cStoreParam.m_QuestDamageMax = Singleton<InGameManager>.Instance.m_QuestDamageMax;
						cStoreParam.m_QuestTotalTurn = Singleton<InGameManager>.Instance.m_QuestTotalTurn;

						//☆１）フィールド情報
						FieldFloor[] pFloor = Singleton<FieldManager>.Instance.fieldFloor;
						FieldFloor cFloor = null;

						InGameCard[] pCard = null;
						RestoreFloor cRstFloor = null;

						// Each floor gets a RestoreFloor holding its key, boss and panel state,
						// and null floors leave null entries. The current floor, the one at index
						// m_QuestFloor, copies enable and caution values from the live in-game
						// cards. Other floors copy them from their field cells, using each cell's
						// m_Color as the caution level.
						int nSetValue = 0;
						if (pFloor != null)
						{
								nSetValue = pFloor.Length;
								cStoreParam.m_QuestFloorParam = new global::RestoreFloor[nSetValue];
								for (int i = 0; i < cStoreParam.m_QuestFloorParam.Length; ++i)
								{
										cFloor = pFloor[i];
										if (cFloor == null) { continue; }

										cStoreParam.m_QuestFloorParam[i] = new RestoreFloor();
										cRstFloor = cStoreParam.m_QuestFloorParam[i];
										cRstFloor.m_GetKey = cFloor.getKey;
										cRstFloor.m_BossKilled = cFloor.bossKill;
										cRstFloor.m_BossStart = cFloor.bossStart;

										//フィールド情報
										if (Singleton<InGameManager>.Instance.m_QuestFloor == i)
										{
												//カレントフロアのみ最新データ
												pCard = Singleton<InGameManager>.Instance.m_inGameCard;

												if (pCard != null)
												{
														for (int j = 0; j < pCard.Length; ++j)
														{
																// m_PanelEnable and m_cautionLevel are indexed by
																// card position, so those arrays in RestoreFloor
																// must be at least as long as the card array.
																cRstFloor.m_PanelEnable[j] = pCard[j].cardEnable;
																cRstFloor.m_cautionLevel[j] = pCard[j].cautionLevel;
														}
												}
										}
										else
										{
												//それ以外はサーバー情報
												FieldCell[] pCell = null;
												pCell = cFloor.fieldCell;
												for (int j = 0; j < pCell.Length; ++j)
												{
														cRstFloor.m_PanelEnable[j] = pCell[j].cellEnable;
														cRstFloor.m_cautionLevel[j] = pCell[j].m_Color;
												}
										}
								}
						}


						//「ユニット」の累積記録
						for (int i = 0; i < 100; ++i) { cStoreParam.m_AcquireUnit[i] = Singleton<InGameQuestData>.Instance.m_AcquireUnit[i]; }//リザルト情報壊れる為、セーブ無しも考慮すべし

						//「ジェル」の累積記録
						for (int i = 0; i < 100; ++i) { cStoreParam.m_AcquireMoney[i] = Singleton<InGameQuestData>.Instance.m_AcquireMoney[i]; }//リザルト情報壊れる為、セーブ無しも考慮すべし

						//「チケット」の累積記録
						for (int i = 0; i < 100; ++i) { cStoreParam.m_AcquireTicket[i] = Singleton<InGameQuestData>.Instance.m_AcquireTicket[i]; }//リザルト情報壊れる為、セーブ無しも考慮すべし


						//☆２０）パーティ合計情報
						cStoreParam.m_QuestHP = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHP;
						// Current and maximum party HP and SP are copied as totals.
						cStoreParam.m_QuestSP = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalSP;
						cStoreParam.m_QuestHPMax = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalHPMax;
						cStoreParam.m_QuestSPMax = Singleton<InGameManager>.Instance.m_PlayerParty.m_PartyTotalSPMax;

						//☆２１）パーティ状態異常
						StatusAilmentChara cStatusPly = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara(Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment);
						// Only ailment slots marked as used are copied, at their original index;
						// unused slots keep the record's defaults.
						if (cStatusPly != null)
						{
								for (int i = 0; i < cStatusPly.cAilment.Length; ++i)
								{
										if (cStatusPly.cAilment[i] == null) { continue; }
										if (cStatusPly.cAilment[i].bUsed == false) { continue; }

										cStoreParam.m_PartyAilment[i] = cStatusPly.cAilment[i];				//とりあえず受け入れて使わないように対策
								}
						}

						//☆２２）位置プレイヤー情報
						cStoreParam.m_PlayerCellX = Singleton<InGameManager>.Instance.m_PlayerCellX;
						cStoreParam.m_PlayerCellZ = Singleton<InGameManager>.Instance.m_PlayerCellZ;
						// All three target fields are set to -1 when no move request is pending.
						InGameMoveReq cMoveReq = Singleton<InGameManager>.Instance.GetMoveRequest();
						if (cMoveReq != null)
						{
								cStoreParam.m_MoveTargetCellX = cMoveReq.m_MoveCellIndexX;
								cStoreParam.m_MoveTargetCellZ = cMoveReq.m_MoveCellIndexZ;
								cStoreParam.m_MoveAction = cMoveReq.m_MoveAction;
						}
						else
						{
								cStoreParam.m_MoveTargetCellX = -1;
								cStoreParam.m_MoveTargetCellZ = -1;
								cStoreParam.m_MoveAction = -1;
						}


						// ☆２３）ブースト情報 : ゲーム再起動後の有効化はバッチが落ちるバグが潜んでいるらしく使用しない
						cStoreParam.m_BattleBoost = null;

						//★復帰バトル情報
						if (Singleton<BattleManager>.Instance.m_BattleActive == true)
						{
								// Battle details are captured only while a battle is active;
								// otherwise the battle fields keep the record's defaults and
								// m_BattleBoost stays null.
								cStoreParam.m_QuestBattle = Singleton<BattleManager>.Instance.m_BattleActive;

								//☆１）バトル発生Index情報（アドミン画面、Index求む）
								cStoreParam.m_BattleRestore.m_BattleUniqueID = Singleton<BattleManager>.Instance.m_BattleRequest.m_QuestBuildBattle.unique_id;
								cStoreParam.m_BattleRestore.m_Chain = Singleton<BattleManager>.Instance.m_BattleRequest.m_BattleEnemyChain;
								cStoreParam.m_BattleRestore.m_Boss = Singleton<BattleManager>.Instance.m_BattleRequest.m_BattleEnemyBoss;
								cStoreParam.m_BattleRestore.m_BattleTurnOffset = Singleton<BattleManager>.Instance.m_BattleRequest.m_BattleTurnOffset;

								//☆２）バトル内ターン
								cStoreParam.m_BattleTotalTurn = Singleton<BattleManager>.Instance.m_BattleTotalTurn;

								//☆３）プレイヤーバトルバフ状態異常
								cStoreParam.m_UpdateStatusAilmentPlayer = Singleton<BattleManager>.Instance.m_UpdatedStatusAilmentPlayer;
								// For delayed ailments, a live entry is copied field by field,
								// while an empty slot instead gets new BattleSkillTarget objects
								// in every target position.
								for (int i = 0; i < cStoreParam.m_StatusAilmentDelay.Length; ++i)
								{
										if (Singleton<BattleManager>.Instance.m_acDelayAilment[i] != null)
										{
												cStoreParam.m_StatusAilmentDelay[i].m_nSkillParamOwnerNum = Singleton<BattleManager>.Instance.m_acDelayAilment[i].m_SkillParamOwnerNum;
												cStoreParam.m_StatusAilmentDelay[i].m_nStatusAilmentTarget = Singleton<BattleManager>.Instance.m_acDelayAilment[i].m_statusAilment_target;

												for (int j = 0; j < Singleton<BattleManager>.Instance.m_acDelayAilment[i].m_SkillParamTarget.Length; ++j)
												{
														cStoreParam.m_StatusAilmentDelay[i].m_acSkillParamTarget[j] = Singleton<BattleManager>.Instance.m_acDelayAilment[i].m_SkillParamTarget[j];
												}

												for (int j = 0; j < Singleton<BattleManager>.Instance.m_acDelayAilment[i].m_statusAilment.Length; ++j)
												{
														cStoreParam.m_StatusAilmentDelay[i].m_anStatusAilment[j] = Singleton<BattleManager>.Instance.m_acDelayAilment[i].m_statusAilment[j];
												}
										}
										else
										{
												for (int j = 0; j < cStoreParam.m_StatusAilmentDelay[i].m_acSkillParamTarget.Length; ++j)
												{
														cStoreParam.m_StatusAilmentDelay[i].m_acSkillParamTarget[j] = new BattleSkillTarget();
												}
										}
								}


								//☆３）全体乱数
								cStoreParam.m_BattleSeed = Singleton<BattleManager>.Instance.m_BattleSeed;

								//☆４）敵パラ情報
								StatusAilmentChara cStatusAil = null;
								// Up to 8 enemy slots are copied. For each present enemy, its used
								// ailments, its action table seed and step, and its action switch
								// are stored at the same index. An enemy with no ailment record
								// leaves the loop iteration at the continue, so its seed, step and
								// switch are not copied either.
								for (int i = 0; i < 8; ++i)
								{
										if (Singleton<BattleManager>.Instance.m_EnemyParam[i] == null) { continue; }
										cStoreParam.m_BattleEnemy[i] = Singleton<BattleManager>.Instance.m_EnemyParam[i];

										cStatusAil = Singleton<StatusAilmentsManager>.Instance.GetAilmentChara(cStoreParam.m_BattleEnemy[i].m_EnemyAilmentID);
										if (cStatusAil == null) { continue; }		//状態異常なし
										// Only the first 10 ailment slots are checked, and a slot
										// is skipped when the record has no ailment holder for
										// that enemy.
										for (int j = 0; j < 10; ++j)
										{
												if (cStatusAil.cAilment[j] == null) { continue; }
												if (cStatusAil.cAilment[j].bUsed == false) { continue; }
												if (cStoreParam.m_BattleEnemyAilment[i] == null) { continue; }

												cStoreParam.m_BattleEnemyAilment[i].m_EnemyAilment[j] = cStatusAil.cAilment[j];
										}

										//☆５）敵エネミー情報
										EnemyActionTableControl cControl = EnemyActionTableControlManager.GetEnemyActCtlr(i);
										if (cControl != null)
										{
												cStoreParam.m_BattleEnemyRandSeed[i] = cControl.m_RandomSeed;
												cStoreParam.m_BattleEnemyActStep[i] = cControl.m_ActionStep;
										}

										//☆９）敵カード行動情報
										cStoreParam.m_EnemyActionSwitch[i] = Singleton<BattleManager>.Instance.m_abEnemyActionSwitch[i];
								}


								//☆６）カード発動制限ラッチ情報
								cStoreParam.m_EnemyReactChkSkillID = Singleton<BattleManager>.Instance.m_EnemyReactChkSkillID;


								//☆７)プレイヤー手札情報
								//編成順では無いので取り出せない : TimeStamp決めればいらない?
								if (cStoreParam.m_BattleHandCardElem != null && Singleton<BattleManager>.Instance.m_BattleHandCardParam != null)
								{
										// Hand cards 0 to 4 store only their element; a null card
										// leaves the default.
										for (int i = 0; i < 5; ++i)
										{
												if (Singleton<BattleManager>.Instance.m_BattleHandCardParam[i] == null) { continue; }
												cStoreParam.m_BattleHandCardElem[i] = Singleton<BattleManager>.Instance.m_BattleHandCardParam[i].m_CardElement;
										}
								}

								//☆８)バトルフィールド情報
								if (cStoreParam.m_BattleFieldPanelElem != null && Singleton<BattleManager>.Instance.m_BattleFieldCardParam != null)
								{
										// Copies five rows of up to five field cards into a flat
										// array: row nSelect supplies cards at nIdx 0 to 4, then
										// the next row is used. A null row skips five flat slots,
										// through i += 4 plus the loop's increment. Example with
										// 25 slots and row 1 null: row 0 fills slots 0 to 4, slots
										// 5 to 9 stay untouched, and row 2 fills 10 to 14. nSelect
										// wraps with % 5.
										int nSelect = 0;
										int nIdx = 0;
										int nMax = cStoreParam.m_BattleFieldPanelElem.Length;
										BattleCard[] pCardElem = Singleton<BattleManager>.Instance.m_BattleFieldCardParam[nSelect];
										for (int i = 0; i < nMax; ++i)
										{
												if (pCardElem == null)
												{
														++nSelect;
														nSelect %= 5;
														pCardElem = Singleton<BattleManager>.Instance.m_BattleFieldCardParam[nSelect];
														nIdx = 0;
														i += 4;
														continue;
												}

												if (pCardElem[nIdx] != null) { cStoreParam.m_BattleFieldPanelElem[i] = pCardElem[nIdx].m_CardElement; }
												++nIdx;
												if (nIdx >= 5)
												{
														++nSelect;
														nSelect %= 5;
														pCardElem = Singleton<BattleManager>.Instance.m_BattleFieldCardParam[nSelect];
														nIdx = 0;
												}
										}
								}


								//☆９）ブースト情報 : ゲーム再起動後の有効化はバッチが落ちるバグが潜んでいるらしく使用しない
								if (Singleton<BattleManager>.Instance.m_abBoostField != null)
								{
										// The boost array has a fixed length of five and is copied
										// only when the manager's array has the same length. On a
										// mismatch, an error is logged and five false values are
										// saved.
										cStoreParam.m_BattleBoost = new bool[5];
										if (cStoreParam.m_BattleBoost != null)
										{
												int nBoost = cStoreParam.m_BattleBoost.Length;
												int nManager = Singleton<BattleManager>.Instance.m_abBoostField.Length;

												//配列格納長チェック
												if (nBoost != nManager)
												{
														Debug.LogError("[Error] LocalSave Boost BufferSize");
												}
												else
												{
														for (int i = 0; i < cStoreParam.m_BattleBoost.Length; ++i) { cStoreParam.m_BattleBoost[i] = Singleton<BattleManager>.Instance.m_abBoostField[i]; }
												}
										}
								}

								//☆１０）バトルドロップユニット情報
								cStoreParam.m_BattleDrop = Singleton<BattleManager>.Instance.m_AcquireDropUnit;

								//☆１１）バトルStep管理
								cStoreParam.m_ProcStep = Singleton<BattleManager>.Instance.m_ProcStep;
								// The battle and player procedure steps are saved along with the
								// rest of the battle state.
								cStoreParam.m_ProcStep_player = Singleton<BattleManager>.Instance.m_ProcStep_player;	//プレイヤー管理
						}
				}
				else
				{
						// This path saves nothing, so any restore record already in the store and
						// cache stays as it was.
						Debug.Log(" LocalSaveError!");
						return;
				}

				// Reached only when the live objects existed. It stores the record as JSON and
				// makes it the cached restore record.
				SaveFuncGoesToGameRestore(cStoreParam);
		}

		public void SaveFuncMasterVersion()
		{
		}

}
