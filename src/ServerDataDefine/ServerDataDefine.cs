/*
 * Serializable classes that describe the request and response bodies exchanged with the game
 * server. Each Send class starts with a PacketStructHeaderSend followed by that request's own
 * fields. Each Recv class pairs a PacketStructHeaderRecv with a result object that holds the
 * returned values. Shared structs such as terminal, player, quest, master hash and friend are
 * reused across many packets. The classes hold only public fields and no logic. Under Unity's
 * serializer the field names become the keys, so renaming a field changes which key is written or
 * read.
 */
using UnityEngine;
using System;

namespace ServerDataDefine
{
    //---送受信[パケット]用構造体---


    //■共通ヘッダ
    [System.Serializable]
    public class PacketStructHeaderSend
    {
        /// <summary>
        /// This common header is embedded as the header field of every Send class in this file. It
        /// carries the version string, an unsigned id, terminal info, rank and a signed 64-bit ott.
        /// </summary>
        public string api_version;
        public uint packet_unique_id;
        public PacketStructTerminal terminal;
        public uint rank;
        public Int64 ott;

    };

    //システム関連

    //アチーブメント
    [System.Serializable]
    public class PacketAchievement
    {
        /// <summary>
        /// The present_ids field is an array, so one achievement can list several present ids. The
        /// server_state field is signed, unlike fix_id.
        /// </summary>
        public uint fix_id;
        public int category;
        public string draw_msg;
        public uint[] present_ids;
        public int server_state;
    };

    //システム　ターミナル情報
    [System.Serializable]
    public class PacketStructTerminal
    {
        /// <summary>
        /// The platform field is sent as a number, while name and os are free strings. The same
        /// struct appears both inside the header and directly in the create, authenticate and renew
        /// requests.
        /// </summary>
        public uint platform;
        public string name;
        public string os;
    };

    //起動

    //起動認証
    [System.Serializable]
    public class PacketStructBoot
    {
        public string scheme;
    };

    /// <summary>
    /// Describes one downloadable file by name and folder, with an int version.
    /// RecvAssetBundlePathValue returns an array of these.
    /// </summary>
    [System.Serializable]
    public class PacketStructAssetPath
    {
        public string filename;
        public string folder;
        public int version;
    };

    //ユーザー関連

    //ユーザー情報
    [System.Serializable]
    public class PacketStructUser
    {
        public uint user_id;
        public string user_name;
        public uint user_group;

    };

    //システム

    //ユーザーとは別の汎用的なもの
    [System.Serializable]
    public class PacketStructSystem
    {
        /// <summary>
        /// The server clock is an unsigned 64-bit value, wider than the 32-bit ids used elsewhere.
        /// </summary>
        public UInt64 server_time;
    };

    //獲得ユニット
    [System.Serializable]
    public class PacketStructUnitGet
    {
        /// <summary>
        /// Unit stats are all unsigned, so bonus values cannot be negative here. Quest drops use
        /// signed plus_pow and plus_hp instead.
        /// </summary>
        public uint id;                        //ユニットID
        public uint level;                     //レベル
        public uint add_pow;                   //追加攻撃力
        public uint add_def;                   //追加防御力
        public uint add_hp;                    //追加HP
    };

    //獲得デバッグユニット
    [System.Serializable]
    public class PacketStructUnitGetDebug
    {
        /// <summary>
        /// Matches PacketStructUnitGet field for field, plus limitbreak_lv.
        /// </summary>
        public uint id;                        //ユニットID
        public uint limitbreak_lv;             //リミットブレイクレベル
        public uint level;                     //レベル
        public uint add_pow;                   //追加攻撃力
        public uint add_def;                   //追加防御力
        public uint add_hp;                    //追加HP
    };

    //獲得クエスト

    [System.Serializable]
    //受信で使用する獲得クエスト
    public class PacketStructQuest
    {
        public uint quest_id;				// 前回クリア時点のクエストID
        public uint quest_status;           // クエストの状態 
        public uint continue_ct;			// コンティニュー回数
        public uint reset_ct;               // リセットした回数
    };

    //マスターデータのハッシュ値
    [System.Serializable]
    public class PacketStructMasterHash
    {
        /// <summary>
        /// Both the request and the response use this struct. SendGetMasterDataAll sends an array
        /// of these, while RecvMasterDataWideUse returns a single one.
        /// </summary>
        public uint type;
        public string hash;
        public uint timing;
    };

    //ログインボーナス
    [System.Serializable]
    public class PacketStructLoginBonus
    {
        public uint type;                      //プレゼントのマスターID
        public uint value;                     //まとめ獲得した回数
        public int bonus_type;
    };

    [System.Serializable]
    public class PacketStructLoginMonthly
    {
        /// <summary>
        /// This is the newer monthly shape and holds converted master rows.
        /// RecvLoginPackValue.result_monthly uses this type, not PacketStructLoginMonthlyOld.
        /// </summary>
        public MasterDataLoginMonthlyConverted[] monthly_list;//月獲得プレゼント
        public uint[] login_list;               //月毎の連続ログイン日数
    };

    [System.Serializable]
    public class PacketStructLoginMonthlyOld
    {
        public int flag;                        //月毎ログインボーナス実施中
        public int monthly_max;                 //月毎ログインボーナスの最大回数

        /// <summary>
        /// Unlike the newer class, the old shape ships its present master rows in present_list next
        /// to the monthly list.
        /// </summary>
        public MasterDataLoginMonthlyOld[] monthly_list;//月獲得プレゼント
        public MasterDataPresent[] present_list;        //プレゼントのマスター
        public uint[] login_list;               //月毎の連続ログイン日数
    };

    [System.Serializable]
    public class PacketStructPartyAssign
    {
        /// <summary>
        /// Holds four fixed unit slots as signed 64-bit ids, the same type SendUnitSale uses for
        /// unit_unique_id.
        /// </summary>
        public Int64 unit0_unique_id;
        public Int64 unit1_unique_id;
        public Int64 unit2_unique_id;
        public Int64 unit3_unique_id;
    };

    //ストア
    //イベント商品取得用情報。
    [System.Serializable]
    public class PacketStructEventPurchase
    {
        public string product_id;          //プロダクトID
        public uint event_id;
    };

    //クエスト
    [System.Serializable]
    public class PacketStructQuestResult
    {
        /// <summary>
        /// Carries a plain int array of ids, sent with no other result fields.
        /// </summary>
        public int[] panel_unique;
    };

    [System.Serializable]
    public class PacketStructQuestBuildPanel
    {
        public PacketStructQuestBuildPanelDetail[] panel_detail;
    };

    [System.Serializable]
    public class PacketStructQuestBuildPanelDetail
    {
        /// <summary>
        /// The panel, item, trap and drop build structs each start with an int unique_id, followed
        /// by their own kind-specific ids and values.
        /// </summary>
        public int unique_id;
        public int star;
        public int risk;
        public int type;
        public int type_unique;
    };

    [System.Serializable]
    public class PacketStructQuestBuildItem
    {
        public int unique_id;
        public uint item_id;
        public int param_0;
    };

    [System.Serializable]
    public class PacketStructQuestBuildTrap
    {
        public int unique_id;
        public uint trap_id;
    };

    [System.Serializable]
    public class PacketStructQuestBuildDrop
    {
        public int unique_id;
        public uint unit_id;
        public int plus_pow;
        public int plus_hp;
        public int floor;
    };


    //サーバーから受けとる構造体

    [System.Serializable]
    public class RecvHeaderChecker
    {
        /// <summary>
        /// This class contains only the header. Any response body can be read into it when just the
        /// header is needed, before choosing the full Recv type.
        /// </summary>
        public PacketStructHeaderRecv header;
    };

    [System.Serializable]
    public class RecvMasterDataWideUse
    {
        public PacketStructHeaderRecv header;
        public PacketStructMasterHash master_hash;
    };

    [System.Serializable]
    public class SendCreateUser
    {
        /// <summary>
        /// Create, authenticate and renew requests carry the uuid and terminal next to the header,
        /// even though the header also has a terminal field.
        /// </summary>
        public PacketStructHeaderSend header;
        public PacketStructTerminal terminal;
        public string uuid;
    };

    //ユーザー登録
    [System.Serializable]
    public class RecvCreateUser
    {
        public PacketStructHeaderRecv header;
        public RecvCreateUserValue result;
    };

    /// <summary>
    /// Unlike most result classes, this one is not marked System.Serializable.
    /// </summary>
    public class RecvCreateUserValue
    {
        public PacketStructPlayer player;
        public PacketStructSystem system;

    };


    //認証

    //認証(送信)
    [System.Serializable]
    public class SendUserAuthentication
    {
        public PacketStructHeaderSend header;
        public PacketStructTerminal terminal;
        public PacketStructBoot boot;
        public string uuid;

    };

    //認証(受信)
    [System.Serializable]
    public class RecvUserAuthentication
    {
        public PacketStructHeaderRecv header;
        public RecvUserAuthenticationValue result;
    };

    [System.Serializable]
    public class RecvUserAuthenticationValue
    {
        /// <summary>
        /// Authentication returns the quest state as well, which create and renew do not.
        /// </summary>
        public PacketStructPlayer player;
        public PacketStructSystem system;
        public PacketStructQuest quest;
    };


    //アセットバンドル|パスファイル

    //アセットバンドルのパスファイル(送信)
    [System.Serializable]
    public class SendAssetBundlePath
    {
        public PacketStructHeaderSend header;
    };

    //アセットバンドルのパスファイル(受信)
    [System.Serializable]
    public class RecvAssetBundlePath
    {
        public PacketStructHeaderRecv header;
        public RecvAssetBundlePathValue result;
    };

    //受け取りたい値
    [System.Serializable]
    public class RecvAssetBundlePathValue
    {
        /// <summary>
        /// The result is an array, so one call lists many asset files.
        /// </summary>
        public PacketStructAssetPath[] asset_path;
    }

    //システム


    [System.Serializable]
    public class SendRenameUser
    {
        public PacketStructHeaderSend header;
        public string user_name;
    };

    [System.Serializable]
    public class RecvRenameUser
    {
        public PacketStructHeaderRecv header;
        public RecvRenameUserValue result;
    };

    [System.Serializable]
    public class RecvRenameUserValue
    {
        /// <summary>
        /// The server echoes the user name back in the result.
        /// </summary>
        public string user_name;
    };


    //デフォルトパーティ変更

    [System.Serializable]
    public class SendSelectDefParty
    {
        public PacketStructHeaderSend header;
        /// <summary>
        /// The chosen party is sent as an unsigned index, whereas SendUnitPartyAssign uses a signed
        /// party_current.
        /// </summary>
        public uint select_party;
    };

    [System.Serializable]
    public class RecvSelectDefParty
    {
        public PacketStructHeaderRecv header;
        public RecvSelectDefPartyValue result;
    };

    public class RecvSelectDefPartyValue
    {
        public PacketStructPlayer player;
    };
    //システム

    //ユーザー再構築

    [System.Serializable]
    public class SendRenewUser
    {
        public PacketStructHeaderSend header;
        public PacketStructTerminal terminal;
        public string uuid;
    };

    [System.Serializable]
    public class RecvRenewUser
    {
        public PacketStructHeaderRecv header;
        public RecvRenewUserValue result;
    };

    public class RecvRenewUserValue
    {
        public PacketStructPlayer player;
        public PacketStructSystem system;
    };



    // uuid再構築

    [System.Serializable]
    public class SendCheckRenewUser
    {
        public PacketStructHeaderSend header;
        /// <summary>
        /// Sends the new uuid and the old user id. The reply carries uuid_new in
        /// RecvCheckRenewUserValue.
        /// </summary>
        public string uuid_after;
        public uint user_id_before;
    };

    [System.Serializable]
    public class RecvCheckRenewUser
    {
        public PacketStructHeaderRecv header;
        public RecvCheckRenewUserValue result;
    };

    [System.Serializable]
    public class RecvCheckRenewUserValue
    {
        public string uuid_new;
    };
    
    //マスターデータ

    // マスターデータ取得(全部門)

    [System.Serializable]
    public class SendGetMasterDataAll
    {
        public PacketStructHeaderSend header;
        /// <summary>
        /// The client sends every master hash it holds plus the achievement ids already viewed.
        /// </summary>
        public PacketStructMasterHash[] hash;
        public uint[] achievement_viewed;
    };

    [System.Serializable]
    public class RecvMasterDataAll
    {
        public PacketStructHeaderRecv header;
        public RecvMasterDataAllValue result;
    };
    
    [System.Serializable]
    public class SendGetMasterDataAchievement
    {
        public PacketStructHeaderSend header;
        public uint[] achievement_viewed;   //取得済みアチーブメントID
        public uint achievement_cate;		//対象カテゴリ
        public uint achievement_page_no;	//ページ番号
        public uint achievement_sort_type;	//ソート順
    };
    
    [System.Serializable]
    public class RecvMasterDataAchievement
    {
        public PacketStructHeaderRecv header;
        public RecvMasterDataAchievementValue result;
    };

    [System.Serializable]
    public class RecvMasterDataAchievementValue
    {
        /// <summary>
        /// Returns one page of achievement rows, selected by the category, page and sort fields of
        /// the request.
        /// </summary>
        public MasterDataAchievementConverted[] master_array_achievement;
        public uint achievement_all_num;				//現在カテゴリに該当するアチーブメントの総数
        public uint achievement_clear_num;				//現在カテゴリのクリア総数
    };


    // ストア

    // イベント商品をすべて取得する
    // ここにとった値を入れます
    [System.Serializable]
    public class SendGetStoreProductEvent
    {
        public PacketStructHeaderSend header;
    };

    [System.Serializable]
    public class RecvGetStoreProductEvent
    {
        public PacketStructHeaderRecv header;
        public RecvGetStoreProductEventValue result;
    };

    [System.Serializable]
    public class RecvGetStoreProductEventValue
    {
        /// <summary>
        /// The result is an array, so all event products arrive at once.
        /// </summary>
        public MasterDataStoreProductEvent[] store_product_event;
    };


    [System.Serializable]
    public class SendLoginPack
    {
        /// <summary>
        /// Each int flag sits under a comment naming a single request. RecvLoginPackValue has a
        /// matching result field for each of them, and adds the monthly login data and the lunch
        /// window.
        /// </summary>
        public PacketStructHeaderSend header;
        //LoginParam
        public int get_login;
        //FriendListGet
        public int get_friend;
        //QuestHelperGet
        public int get_helper;
        //PresentListGet
        public int get_present;
    };

    [System.Serializable]
    public class RecvLoginPack
    {
        public PacketStructHeaderRecv header;
        public RecvLoginPackValue result;
    };

    [System.Serializable]
    public class RecvLoginPackValue
    {
        /// <summary>
        /// These result types are the same Value classes returned by the standalone LoginParam,
        /// FriendListGet, QuestHelperGet and PresentListGet requests.
        /// </summary>
        public RecvLoginParamValue result_login_param;

        public RecvFriendListGetValue result_friend;

        public RecvQuestHelperGetValue result_helper;

        public RecvPresentListGetValue result_present;

        public PacketStructLoginMonthly result_monthly;

		//ランチセットの時間、lunch_st:0 から 3600-1までの値を 1時以降として、そこに加算して算出してください
		public int lunch_st;
		public int lunch_end;

    };


    [System.Serializable]
    public class SendLoginParam
    {
        public PacketStructHeaderSend header;
    };

    [System.Serializable]
    public class RecvLoginParam
    {
        public PacketStructHeaderRecv header;
        public RecvLoginParamValue result;
    };

    [System.Serializable]
    public class SendFriendListGet
    {
        public PacketStructHeaderSend header;
    };

    [System.Serializable]
    public class RecvFriendListGet
    {
        public PacketStructHeaderRecv header;
        public RecvFriendListGetValue result;
    };

    [System.Serializable]
    public class RecvFriendListGetValue
    {
        /// <summary>
        /// Request, consent and refusal each send an array of user ids and get back an array of
        /// friends. Search sends one id and gets back a single friend.
        /// </summary>
        public PacketStructFriend[] friend;
    };

    [System.Serializable]
    public class SendFriendRequest
    {
        public PacketStructHeaderSend header;
        public uint[] user_id;
    };

    [System.Serializable]
    public class RecvFriendRequest
    {
        public PacketStructHeaderRecv header;
        public RecvFriendRequestValue result;
    };

    [System.Serializable]
    public class RecvFriendRequestValue
    {
        public PacketStructFriend[] friend;
    };

    [System.Serializable]
    public class SendFriendConsent
    {
        public PacketStructHeaderSend header;
        public uint[] user_id;
    };

    [System.Serializable]
    public class RecvFriendConsent
    {
        public PacketStructHeaderRecv header;
        public RecvFriendConsentValue result;
    };

    [System.Serializable]
    public class RecvFriendConsentValue
    {
        public PacketStructFriend[] friend;
    };

    [System.Serializable]
    public class SendFriendRefusal
    {
        public PacketStructHeaderSend header;
        public uint[] user_id;
    };

    [System.Serializable]
    public class RecvFriendRefusal
    {
        public PacketStructHeaderRecv header;
        public RecvFriendRefusalValue result;
    };

    [System.Serializable]
    public class RecvFriendRefusalValue
    {
        public PacketStructFriend[] friend;
    };

    [System.Serializable]
    public class SendFriendSearch
    {
        public PacketStructHeaderSend header;
        public uint user_id;
    };

    [System.Serializable]
    public class RecvFriendSearch
    {
        public PacketStructHeaderRecv header;
        public RecvFriendSearchValue result;
    };

    [System.Serializable]
    public class RecvFriendSearchValue
    {
        public PacketStructFriend friend;
    };

    [System.Serializable]
    public class SendUnitPartyAssign
    {
        public PacketStructHeaderSend header;
        /// <summary>
        /// Sends an array of four-slot assignments together with the index of the current party.
        /// </summary>
        public PacketStructPartyAssign[] party_assign;
        public int party_current;
    };

    [System.Serializable]
    public class RecvUnitPartyAssign
    {
        public PacketStructHeaderRecv header;
        public RecvUnitPartyAssignValue result;
    };

    [System.Serializable]
    public class RecvUnitPartyAssignValue
    {
        public PacketStructPlayer player;
    }

    [System.Serializable]
    public class SendUnitSale
    {
        public PacketStructHeaderSend header;
        // 販売するユニット（10体以上含む場合はエラーとなる）
        public Int64[] unit_unique_id;
    };

    [System.Serializable]
    public class RecvUnitSale
    {
        public PacketStructHeaderRecv header;
        public RecvUnitSaleValue result;
    };

    [System.Serializable]
    public class RecvUnitSaleValue
    {
        /// <summary>
        /// Sale, party assignment and default-party selection all return the updated player in
        /// place of a per-call result.
        /// </summary>
        public PacketStructPlayer player;
    };
}
