/*
 * Runs the quest information page of the in-game menu. MenuSetup clears the five text labels and
 * rebuilds the grid of units gained in the quest from InGameQuestData, one prefab instance per
 * unit, each with a rarity sprite and a marker for added power or HP. It also hides the list
 * behind a mask while the grid repositions. MenuUpdate waits for the grid to finish, lifts the
 * mask, and then, every frame, fills the area, quest number, quest name, floor and ticket labels
 * from master data and the game managers. It returns false while the page stays open and true only
 * when quest or area master data is missing.
 */
using UnityEngine;

public class InGameMenuQuestInfo : InGameMenu
{
    private UILabel m_labelAreaStage = null;
    private UILabel m_labelQuestNum = null;
    private UILabel m_labelQuestName = null;
    private UILabel m_labelFloorNum = null;
    private UILabel m_labelTicketNum = null;

    /// <summary>
    /// m_ObjListSetup stays true from MenuSetup until MenuUpdate sees the grid finish
    /// repositioning, and it also decides whether the mask is shown.
    /// </summary>
    private GameObject m_ObjListEmpty = null;
    private GameObject m_ObjListMask = null;
    private bool m_ObjListSetup = false;

    // メニュー設定処理.
    public override bool MenuSetup () 
    {
        base.MenuSetup();

        {
            // labelArea
            GameObject Reference = UnityUtil.GetChildNode(this.gameObject, "area_text");
            // Each label that is found is cleared so no old text shows before MenuUpdate fills it.
            // A label that was never found stays null, and MenuUpdate skips it.
            if (Reference != null)
            {
                m_labelAreaStage = Reference.GetComponent<UILabel>();
                m_labelAreaStage.text = string.Empty;
            }

            // labelQuest
            Reference = UnityUtil.GetChildNode(this.gameObject, "quest_title_num");
            if (Reference != null)
            {
                m_labelQuestNum = Reference.GetComponent<UILabel>();
                m_labelQuestNum.text = string.Empty;
            }

            // labelQuest
            Reference = UnityUtil.GetChildNode(this.gameObject, "quest_text");
            if (Reference != null)
            {
                m_labelQuestName = Reference.GetComponent<UILabel>();
                m_labelQuestName.text = string.Empty;
            }

            // labelStageScore
            Reference = UnityUtil.GetChildNode(this.gameObject, "floor_text");
            if (Reference != null)
            {
                m_labelFloorNum = Reference.GetComponent<UILabel>();
                m_labelFloorNum.text = string.Empty;
            }

            // labelStagePand
            Reference = UnityUtil.GetChildNode(this.gameObject, "ticket_text");
            if (Reference != null)
            {
                m_labelTicketNum = Reference.GetComponent<UILabel>();
                m_labelTicketNum.text = string.Empty;
            }

            m_ObjListEmpty = UnityUtil.GetChildNode(this.gameObject, "ListEmptyLabel");

            // 獲得駒のグリッド表示.
            {
                string SpriteName;
                // 獲得駒の表示.
                {
                    InGameQuestData InGameQuestDataInfo = Singleton<InGameQuestData>.Instance;
                    GameObject ListElementParent	= Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoListGrid;
                    GameObject ListElement			= Singleton<SceneObjReferGameMain>.Instance.m_GameObjQuestInfoListElement;
                    GameObject ListElementInst;
                    GameObject ListElementChild1;
                    GameObject ListElementChild2;
                    Vector3 v;

                    int NewCount = 0;

                    // 生成しているオブジェクトを削除する.
                    if ( ( ListElement != null ) && ( InGameQuestDataInfo != null ) )
                    {
                        // Old entries are destroyed first so the grid is rebuilt on every setup.
                        // GameObject.Destroy takes effect at the end of the frame, so the old
                        // children still exist while the new ones are added. With no prefab or no
                        // quest data, nothing is cleared or created and NewCount stays 0.
                        foreach(Transform SubObj in ListElementParent.transform )
                        {
                            GameObject ObjectInfo = SubObj.gameObject;
                            if (ObjectInfo == null) continue;
                            GameObject.Destroy(ObjectInfo);
                        }

                        // 駒情報
                        for (int i = 0; i < InGameQuestDataInfo.m_AcquireUnit.Length; i++)
                        {
                            // Empty slots and units without cached character master data are
                            // skipped and not counted.
                            if (InGameQuestDataInfo.m_AcquireUnit[i]== null){
                                continue;
                            }
                            MasterDataParamChara MaterDataCharaParam = null;
                            InGameUtil.GetMasterDataCharaParamChached( InGameQuestDataInfo.m_AcquireUnit[i].m_UnitID, out MaterDataCharaParam );
                            if (MaterDataCharaParam ==null){
                                continue;
                            }
                            // リストの要素を作成.
                            {
                                ListElementInst = GameObject.Instantiate(ListElement) as GameObject;
                                if (ListElementInst== null) continue;

                                // Setting transform.parent keeps the world scale, so the prefab's
                                // local scale is saved and restored. The position is zeroed, and
                                // UIGrid arranges the entries.
                                v = ListElementInst.transform.localScale;

                                ListElementInst.transform.parent		= ListElementParent.transform;
                                ListElementInst.transform.localPosition	= GlobalDefine.VECTOR_ZERO;
                                ListElementInst.transform.localScale	= v;
                            }

                            ListElementChild1 = UnityUtil.GetChildNode(ListElementInst, "chessPiece");
                            ListElementChild2 = UnityUtil.GetChildNode(ListElementInst, "plus");

                            SpriteName = GetUnitSprite(MaterDataCharaParam.rare); 
                            UnityUtil.SetUIAtlasSprite(ListElementChild1, SpriteName);

                            // The plus marker shows when the unit has any added power or HP; for
                            // example, AddPow 0 with AddHP 50 shows it.
                            if ( (InGameQuestDataInfo.m_AcquireUnit[i].m_UnitAddPow != 0) ||
                                (InGameQuestDataInfo.m_AcquireUnit[i].m_UnitAddHP != 0) )
                            {
                                UnityUtil.SetObjectEnabled(ListElementChild2, true);
                            }
                            else
                            {
                                UnityUtil.SetObjectEnabled(ListElementChild2, false);
                            }
                            NewCount++;
                        }
                    }

                    // The empty-list label shows exactly when no entry was created.
                    if (m_ObjListEmpty != null)
                    {
                        if (NewCount == 0)
                        {
                            UnityUtil.SetObjectEnabledOnce(m_ObjListEmpty, true);
                        }
                        else
                        {
                            UnityUtil.SetObjectEnabledOnce(m_ObjListEmpty, false);
                        }
                    }

                    // ListのResetPosition
                    UIGrid GridInfo = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoListGrid.GetComponent<UIGrid>();
                    if (GridInfo != null)
                    {
                        // UIGrid repositions on its next update and then clears repositionNow,
                        // which MenuUpdate polls. The scrollbar appears only above five entries: 6
                        // units show it and 5 hide it.
                        GridInfo.repositionNow = true;
                        if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoListScrollBar != null)
                        {
                            if (NewCount > 5)
                            {
                                UnityUtil.SetObjectEnabled(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoListScrollBar, true);
                            }
                            else
                            {
                                UnityUtil.SetObjectEnabled(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoListScrollBar, false);
                            }
                        }
                    }

                    // Grid Reset.
                    if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoList != null)
                    {
                        // The list panel is reset and hidden, and the mask is shown, until
                        // MenuUpdate sees the grid done. Without the list object, m_ObjListSetup
                        // is not set here and MenuUpdate goes straight to the labels.
                        UnityUtil.SetDraggablePanelReset(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoList);

                        m_ObjListMask = UnityUtil.GetChildNode(this.gameObject, "unit_list_mask");
                        m_ObjListSetup = true;

                        // 描画しないように.
                        UnityUtil.SetObjectEnabledOnce(m_ObjListMask, m_ObjListSetup);
                        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoList, false);
                    }
                }

            }
        }

        return true;    // true:完了 false:遷移中 
    }

    // メニュー更新処理.
    public override bool MenuUpdate () 
    {
        base.MenuUpdate();

        // The list panel is enabled before the grid is checked. While repositionNow is still set,
        // the method returns false and skips the labels for that frame.
        if (m_ObjListSetup == true)
        {
            UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoList, true);

            UIGrid GridInfo = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestInfoListGrid.GetComponent<UIGrid>();
            if ((GridInfo != null) && (GridInfo.repositionNow == true))
            {
                return false;
            }

            m_ObjListSetup = false;
            UnityUtil.SetObjectEnabledOnce(m_ObjListMask, m_ObjListSetup);
        }


        // Missing quest or area master data returns true, which makes the manager close this page,
        // call MenuEnd and queue the 0 from NextMenu.
        MasterDataQuest MaterDataQuestInfo = MasterDataUtil.GetQuestParamFromID(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID);
        MasterDataArea MaterDataAreaInfo = null;
        InGameUtil.GetMasterDataAreaParamChached( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaID, out MaterDataAreaInfo );
        if ((MaterDataQuestInfo == null) || (MaterDataAreaInfo == null))
        {
            return true;
        }

        if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain == null)
        {
            return true;
        }


        // Area Info.
        if (m_labelAreaStage != null)
        {
            m_labelAreaStage.text = MaterDataAreaInfo.area_name;
        }

        if ((m_labelQuestNum != null) && (Singleton<InGameManager>.Instance != null))
        {
            // The zero-based selection is shown one-based with two digits, so 0 gives "01" and 11
            // gives "12".
            m_labelQuestNum.text = (Singleton<InGameManager>.Instance.m_QuestMissionSelect + 1).ToString("00");
        }

        if (m_labelQuestName != null)
        {
            m_labelQuestName.text = MaterDataQuestInfo.quest_name;
        }

        if ((m_labelFloorNum != null) && (Singleton<SceneGoesParam>.Instance != null) &&
            (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null))
        {
            //表示階層
            int floor = Singleton<InGameManager>.Instance.m_QuestFloor;
            //表示MAX階数
            int questMax = Singleton<InGameManager>.Instance.m_QuestFloorMax;

            // The floor counts come from FieldManager, and the current floor is raised by one once
            // m_QuestFloor reaches floorUnder. A negative final value gets a B prefix: -2 with a
            // maximum of 10 shows "B2/10", and 3 shows "3/10".
            int displayFloor = Singleton<FieldManager>.Instance.GetDisplayFloorCount(floor);
            int displayFloorMax = Singleton<FieldManager>.Instance.GetDisplayFloorCountMax(questMax);
            int floorUnder = Singleton<FieldManager>.Instance.floorUnder;
            if(floor>=floorUnder){
                displayFloor++;
            }

            if (displayFloor<0) {
                m_labelFloorNum.text = "B" + Mathf.Abs(displayFloor) + "/" + displayFloorMax;
            } else {
                m_labelFloorNum.text = displayFloor + "/" + displayFloorMax;
            }
        }

        if ((m_labelTicketNum != null) && (Singleton<SceneGoesParam>.Instance != null) &&
            (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null))
        {
            // Shows 0 when there is no InGameQuestData.
            int Cnt = 0;
            InGameQuestData InGameQuestDataInfo = Singleton<InGameQuestData>.Instance;
            if (InGameQuestDataInfo != null)
            {
                Cnt = InGameQuestDataInfo.GetAcquireTicketTotal();
            }

            m_labelTicketNum.text = Cnt.ToString();
        }

        // The labels are rewritten every frame while the page is open.
        return false;   // true:完了 false:遷移中 
    }

    // メニュー終了処理.
    public override bool MenuEnd()
    {
        base.MenuEnd();
        return true;    // true:完了 false:遷移中 
    }




    // 次のメニューの取得.
    public override int NextMenu()
    {
        base.NextMenu();
        return 0;    // 0:ボタン指定なし
    }

    /// <summary>
    /// Maps rarity 0 to 5 onto chara_icon_rare01 to chara_icon_rare06. Any other rarity returns an
    /// empty string.
    /// </summary>
    private string GetUnitSprite (int rarity) 
    {
        // 駒の色の取得.
        string SpriteName = string.Empty;

        //駒の色を決定()
        switch(rarity){
        case 0:
            SpriteName = "chara_icon_rare01";
            break;
        case 1:
            SpriteName = "chara_icon_rare02";
            break;
        case 2:
            SpriteName = "chara_icon_rare03";
            break;
        case 3:
            SpriteName = "chara_icon_rare04";
            break;
        case 4:
            SpriteName = "chara_icon_rare05";
            break;
        case 5:
            SpriteName = "chara_icon_rare06";
            break;
        }

        return SpriteName;
    }

}
