/*
 * Requests a set of master-data tables from the server when the layout becomes active. Each frame
 * it then waits for that request to finish, copies every non-null table into MasterDataManager,
 * and compares the saved asset-bundle version counts with new ones to decide whether the local
 * asset-bundle cache state must be reset. LayoutSwitchSetting sends the request and keeps its ID
 * in m_ServerUniqueID. Update reads the result through that ID and through the shared
 * ServerDataParam.m_RecvPacketMasterDataAll, which it sets to null once applied. After that it
 * saves an update counter, cancels local notifications and asks TitleMenuManager to switch page.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitleMenuSeqLoadMasterData : LayoutSwitchSeq
{
    //==============================================================
    uint m_ServerUniqueID;

    //==============================================================
    public TitleMenuSeqLoadMasterData()
    {
    }

    //==============================================================
    protected override void Start()
    {
        base.Start();
    }

    //==============================================================
    public void Update()
    {
        // Polling waits first on LayoutSwitchUpdate and then on every pending packet finishing, so
        // the result lookup below never runs while the request is still in flight.
        if (!LayoutSwitchUpdate()) { return; }

        if (!ServerDataUtilSend.CheckPacketFinishAll()) { return; }

        PacketDataResult packet_data = ServerDataUtilSend.GetPacketResult(m_ServerUniqueID);
        // A missing or failed result only logs and returns without switching page, so the same ID
        // is checked again on every later frame.
        if (packet_data == null || packet_data.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS)
        {
            Debug.LogError("PacketResult None!");
            return;
        }

        // Each table is copied only when its array is non-null, so a null field leaves the value
        // MasterDataManager already held.
        if (ServerDataParam.m_RecvPacketMasterDataAll != null && ServerDataParam.m_RecvPacketMasterDataAll.result != null)
        {
            LocalSaveManager local_save_mgr = Singleton<LocalSaveManager>.Instance;

            if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_asset_path != null)
            {
                Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath = ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_asset_path;
            }

            if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_information != null)
            {
                Singleton<MasterDataManager>.Instance.m_MasterDataInformation = ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_information;
            }

            if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_gacha != null)
            {
                Singleton<MasterDataManager>.Instance.m_MasterDataGacha = ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_gacha;
            }

            if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_present != null)
            {
                Singleton<MasterDataManager>.Instance.m_MasterDataPresent = ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_present;
            }

            if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_achievement != null)
            {
                Singleton<MasterDataManager>.Instance.m_MasterDataAchievementConverted = ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_achievement;
            }

            if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_event != null)
            {
                Singleton<MasterDataManager>.Instance.m_MasterDataEvent = ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_event;
            }

            if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_notification != null)
            {
                Singleton<MasterDataManager>.Instance.m_MasterDataNotification = ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_notification;
            }

            if (ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_begginer_boost != null)
            {
                Singleton<MasterDataManager>.Instance.m_MasterDataBeginnerBoost = ServerDataParam.m_RecvPacketMasterDataAll.result.master_array_begginer_boost;
            }

            // The asset bundle path is required: if neither this packet nor earlier state set it,
            // an error dialog opens and the title scene is requested, without clearing the
            // received packet or switching page.
            if (Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath == null)
            {
                Debug.LogError("MasterData None! - m_MasterDataAssetBundlePath ");
                DialogManager.Open1B("ERROR_MSG_USER_TITLE", "ERROR_MSG_USER", "BTN_HAI", true, true);
                Singleton<SceneManager>.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
                return;
            }

            if (Singleton<MasterDataManager>.Instance != null && Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath != null)
            {
                Debug.Log("AssetBundle Path Update!");
                // Rebuilds the asset-bundle package parameters from the path table just stored.
                Singleton<AssetBundleManager>.Instance.SetupAssetBundlePackageParam();
            }

            if (Singleton<MasterDataManager>.Instance.m_MasterDataAssetBundlePath != null)
            {
                //読み込み済みのアセットバンドルの時間更新チェック
                TemplateList<uint> save_version_ct_array = Singleton<LocalSaveManager>.Instance.LoadFuncAssetBundlePathVersionList();
                // The new list is filled from the path table now held by MasterDataManager.
                TemplateList<uint> new_version_ct_array = new TemplateList<uint>();
                MasterDataUtil.GetMasterDataAssetPathUpdateCtList(ref new_version_ct_array);

                bool update_flg = false;
                bool update_init_flg = false;
                // Example: saved [10,20] and new [10,25] have equal sizes, so the loop reaches
                // index 1, finds 20 != 25 and sets update_flg; a null saved list instead sets
                // update_init_flg.
                if (save_version_ct_array == null || new_version_ct_array == null)
                {
                    update_init_flg = true;
                }
                else if (save_version_ct_array.m_BufferSize != new_version_ct_array.m_BufferSize)
                {
                    update_flg = true;
                }
                else
                {
                    for (int idx = 0; idx < save_version_ct_array.m_BufferSize; ++idx)
                    {
                        if (save_version_ct_array[idx] != new_version_ct_array[idx])
                        {
                            update_flg = true;
                            break;
                        }
                    }
                }

                if (update_flg || update_init_flg)
                {
                    Debug.Log("AssetBundle List Version Update!! All Cache Clear!!");
                    // The new list is saved so the next comparison matches until the server sends
                    // different counts.
                    Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundlePathVersionList(new_version_ct_array);
                    if (update_init_flg)
                    {
                        // No saved list counts as a first-time setup; a size or value mismatch
                        // counts as a reset.
                        Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundleInit(LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_FIRST);
                    }
                    else
                    {
                        Singleton<LocalSaveManager>.Instance.SaveFuncAssetBundleInit(LocalSaveManager.ASSETBUNDLE_INIT.ASSETBUNDLE_INIT_RESET);
                    }
                }
            }

            // The shared packet is cleared after being applied so the same data is not applied
            // twice.
            ServerDataParam.m_RecvPacketMasterDataAll = null;
        }
        else
        {
            // With no packet body this only logs and still goes on to the counter update and page
            // switch.
            Debug.LogError("MasterHash None!");
        }

        //サーバーからのマスター参照時にデータ更新回数用カウンター更新
        if (Singleton<PatchManager>.Instance != null && Singleton<LocalSaveManager>.Instance != null)
        {
            // The counter text always comes from the patch key with the ANDROID suffix and is
            // saved as is.
            string data_update_count = Singleton<PatchManager>.Instance.GetPatchText("DATA_UPDATE_COUNTER_ANDROID");
            Singleton<LocalSaveManager>.Instance.SaveFuncUpdateCounter(data_update_count);
            Debug.Log("DataUpdate ... " + data_update_count);
        }
        LocalNotificationUtil.CancelNotification();
        Singleton<TitleMenuManager>.Instance.AddSwitchRequest(TITLEMENU_SEQ.SEQ_SWITCH_PAGE, false);
    }

    //==============================================================
    protected override void LayoutSwitchSetting(bool bActive)
    {
        base.LayoutSwitchSetting(bActive);
        // Only activation sends the request; deactivation is just passed to the base class.
        if (!bActive) { return; }

        // Eight table IDs are requested in one packet; Update copies the matching result arrays.
        TemplateList<EMASTERDATA> master_id_array = new TemplateList<EMASTERDATA>();
        master_id_array.Add(EMASTERDATA.eMASTERDATA_ASSET_BUNDLE_PATH);
        master_id_array.Add(EMASTERDATA.eMASTERDATA_INFORMATION);
        master_id_array.Add(EMASTERDATA.eMASTERDATA_GACHA);
        master_id_array.Add(EMASTERDATA.eMASTERDATA_LOGIN_PRESENT);
        master_id_array.Add(EMASTERDATA.eMASTERDATA_ACHIEVEMENT);
        master_id_array.Add(EMASTERDATA.eMASTERDATA_EVENT);
        master_id_array.Add(EMASTERDATA.eMASTERDATA_NOTIFICATION);
        master_id_array.Add(EMASTERDATA.eMASTERDATA_BEGINNER_BOOST);

        m_ServerUniqueID = ServerDataUtilSend.SendPacketAPI_GetMasterDataAll(master_id_array);
    }
}
