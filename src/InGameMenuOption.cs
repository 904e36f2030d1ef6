/*
 * Runs the option page of the in-game menu, which has four rows (BGM, sound effects, guide and
 * voice), each with a MenuSwitch whose Enable flag mirrors the saved option data. MenuSetup reads
 * the saved LocalSaveOption, sets each switch, shows the matching ON/OFF button sprites and caches
 * the state in the m_*Enable fields. MenuUpdate then compares each switch with its cached value
 * every frame, writes any change into the save data with a check sound, and saves. The voice row
 * only takes part while PatchManager has the VOICE_PUBLICATION key, and it stores its flag with
 * the opposite encoding.
 */
using UnityEngine;

public class InGameMenuOption : InGameMenu
{

    /// <summary>
    /// Row indices into m_OptionItem. LINKER_ITEM_NONE shares index 0 with LINKER_ITEM_00.
    /// </summary>
    private const int LINKER_ITEM_NONE = 0;
    private const int LINKER_ITEM_00 = 0;
    private const int LINKER_ITEM_01 = 1;
    private const int LINKER_ITEM_02 = 2;
    private const int LINKER_ITEM_03 = 3;
    private const int LINKER_ITEM_MAX = 4;

    private const int LINKER_NONE = 0;
    private const int LINKER_MAX = 2;

    private GameObject[] m_OptionItem = new GameObject[LINKER_ITEM_MAX];

    /// <summary>
    /// Returned by NextMenu. It is set to 0 in MenuSetup and changed nowhere else in this class.
    /// </summary>
    private int m_NextMenuID = 0;


    /// <summary>
    /// The last switch states seen, which MenuUpdate uses to detect a change. MenuSetup sets them
    /// equal to the switches, so reopening the page writes nothing until a switch is flipped.
    /// </summary>
    private bool m_BGMEnable;
    private bool m_SEEnable;
    private bool m_GuideEnable;

    private bool m_VoiceEnable;

    /// <summary>
    /// Runs each time the manager activates this page and always returns true, so the page moves to
    /// its update step after one frame.
    /// </summary>
    public override bool MenuSetup()
    {
        base.MenuSetup();

        m_NextMenuID = 0;

        // Rows are found by child name under this page on every setup, and the index each row gets
        // here is the one used below.
        m_OptionItem[LINKER_ITEM_00] = UnityUtil.GetChildNode(this.gameObject, "item_bgm");
        m_OptionItem[LINKER_ITEM_01] = UnityUtil.GetChildNode(this.gameObject, "item_se");
        m_OptionItem[LINKER_ITEM_02] = UnityUtil.GetChildNode(this.gameObject, "item_guide");
        m_OptionItem[LINKER_ITEM_03] = UnityUtil.GetChildNode(this.gameObject, "item_voice");

        foreach (GameObject OptionItemInfo in m_OptionItem) 
        {
            if (!OptionItemInfo) Debug.LogError(OptionItemInfo.name + ": NullReference.");
        }
     
        // With no saved option data, the switches and cached flags keep their previous values and
        // no sprite is shown or hidden.
        LocalSaveOption LoadData = Singleton<LocalSaveManager>.Instance.LoadFuncOption();

        if (LoadData != null)
        {
            GameObject ChildOn = null;
            GameObject ChildOff = null;
            
            MenuSwitch reference = m_OptionItem[LINKER_ITEM_00].GetComponent<MenuSwitch>();
            
            if (reference != null)
            {
                // A saved value of 1 means on, and any other value means off. Example: m_OptionBGM
                // 1 sets Enable to true, which shows btn_on under ON and btn_off under OFF and
                // hides the other two.
                reference.Enable = LoadData.m_OptionBGM == 1;
                m_BGMEnable = reference.Enable;

                // ON/OFF.
                ChildOn = UnityUtil.GetChildNode(m_OptionItem[LINKER_ITEM_00], "ON");
                ChildOff = UnityUtil.GetChildNode(m_OptionItem[LINKER_ITEM_00], "OFF");

                if (m_BGMEnable == true)
                {
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_on"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_off"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_on"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_off"), true);
                }
                else
                {
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_on"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_off"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_on"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_off"), false);
                }
            }

            // The sound-effect row uses the same 1-is-on encoding and sprite pattern as the BGM
            // row.
            reference = m_OptionItem[LINKER_ITEM_01].GetComponent<MenuSwitch>();
            
            if (reference != null)
            {
                reference.Enable = LoadData.m_OptionSE == 1;
                m_SEEnable = reference.Enable;

                // ON/OFF.
                ChildOn = UnityUtil.GetChildNode(m_OptionItem[LINKER_ITEM_01], "ON");
                ChildOff = UnityUtil.GetChildNode(m_OptionItem[LINKER_ITEM_01], "OFF");

                if (m_SEEnable == true)
                {
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_on"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_off"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_on"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_off"), true);
                }
                else
                {
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_on"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_off"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_on"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_off"), false);
                }
            }

            // The guide row uses the same 1-is-on encoding and sprite pattern.
            reference = m_OptionItem[LINKER_ITEM_02].GetComponent<MenuSwitch>();
            
            if (reference != null)
            {
                reference.Enable = LoadData.m_OptionGuide == 1;
                m_GuideEnable = reference.Enable;

                // ON/OFF.
                ChildOn = UnityUtil.GetChildNode(m_OptionItem[LINKER_ITEM_02], "ON");
                ChildOff = UnityUtil.GetChildNode(m_OptionItem[LINKER_ITEM_02], "OFF");

                if (m_GuideEnable == true)
                {
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode( ChildOn ,"btn_on"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode( ChildOn ,"btn_off"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode( ChildOff ,"btn_on"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode( ChildOff ,"btn_off"), true);
                }
                else
                {
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn ,"btn_on"), false);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn ,"btn_off"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff ,"btn_on"), true);
                    UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff ,"btn_off"), false);
                }
            }


            // Without the VOICE_PUBLICATION key the voice row is hidden, and MenuUpdate skips it
            // as well, so m_VoiceEnable and the saved voice value stay untouched.
            if (Singleton<PatchManager>.Instance!= null && Singleton<PatchManager>.Instance.IsFindPatchKey("VOICE_PUBLICATION"))
            {
                reference = m_OptionItem[LINKER_ITEM_03].GetComponent<MenuSwitch>();

                if (reference != null)
                {
                    // Voice uses the reverse encoding, where a saved 0 means on. Example:
                    // m_OptionVoice 0 gives Enable true, which shows btn_on under ON.
                    reference.Enable = LoadData.m_OptionVoice == 0;
                    m_VoiceEnable = reference.Enable;

                    // ON/OFF.
                    ChildOn = UnityUtil.GetChildNode(m_OptionItem[LINKER_ITEM_03], "ON");
                    ChildOff = UnityUtil.GetChildNode(m_OptionItem[LINKER_ITEM_03], "OFF");

                    if (m_VoiceEnable == true)
                    {
                        UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_on"), true);
                        UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_off"), false);
                        UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_on"), false);
                        UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_off"), true);
                    }
                    else
                    {
                        UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_on"), false);
                        UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOn, "btn_off"), true);
                        UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_on"), true);
                        UnityUtil.SetObjectEnabledOnce(UnityUtil.GetChildNode(ChildOff, "btn_off"), false);
                    }
                }
            }
            else
            {
                UnityUtil.SetObjectEnabledOnce(m_OptionItem[LINKER_ITEM_03], false);
            }
        }
        return true;
    }
    
    // メニュー更新処理.
    public override bool MenuUpdate()
    {
        // Returns true only when Input2DManager or LocalSaveManager is missing, which lets the
        // manager end this page. Otherwise it returns false every frame, and the page stays open
        // until the manager closes it through a tab, the close button, the mask or the back
        // button.
        base.MenuUpdate();
        
        if (Input2DManager.Instance== null) 
        {
            return true;    // true:完了 false:遷移中 
        }
        
        if ( Singleton<LocalSaveManager>.Instance== null) 
        {
            return true;    // true:完了 false:遷移中 
        }
        
        
        {
            // Each row reloads the option data and writes only when the switch differs from its
            // cached state. It then saves the data every frame, whether or not anything changed.
            // The two branches come down to storing 1 when Enable is true and 0 when it is false.
            MenuSwitch reference = m_OptionItem[LINKER_ITEM_00].GetComponent<MenuSwitch>();
            if (reference != null)
            {
                LocalSaveOption LoadData = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
                
                if (reference.Enable == true)
                {
                    // Example: the player turns BGM off, so Enable is false while m_BGMEnable is
                    // still true. m_OptionBGM becomes 0, the cache follows, and the check sound
                    // plays once; after that the two states match and nothing more is written.
                    if (reference.Enable != m_BGMEnable)
                    {
                        LoadData.m_OptionBGM = 1;
                        m_BGMEnable = reference.Enable;
                        SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
                    }
                }
                else
                {
                    if (reference.Enable != m_BGMEnable)
                    {
                        LoadData.m_OptionBGM = 0;
                        m_BGMEnable = reference.Enable;
                        SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
                    }
                }

                Singleton<LocalSaveManager>.Instance.SaveFuncOption(LoadData);
            }
        }
        
        {
            // The sound-effect row follows the same compare, write and save pattern as BGM.
            MenuSwitch reference = m_OptionItem[LINKER_ITEM_01].GetComponent<MenuSwitch>();
            if (reference != null)
            {
                LocalSaveOption LoadData = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
                
                if (reference.Enable == true)
                {
                    if (reference.Enable != m_SEEnable)
                    {
                        LoadData.m_OptionSE = 1;
                        m_SEEnable = reference.Enable;
                        SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
                    }
                }
                else
                {
                    if (reference.Enable != m_SEEnable)
                    {
                        LoadData.m_OptionSE = 0;
                        m_SEEnable = reference.Enable;
                        SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
                    }
                }

                Singleton<LocalSaveManager>.Instance.SaveFuncOption(LoadData);
            }
        }
        
        {
            // The guide row follows the same pattern.
            MenuSwitch reference = m_OptionItem[LINKER_ITEM_02].GetComponent<MenuSwitch>();
            if (reference != null)
            {
                LocalSaveOption LoadData = Singleton<LocalSaveManager>.Instance.LoadFuncOption();
                
                if (reference.Enable == true)
                {
                    if (reference.Enable != m_GuideEnable)
                    {
                        LoadData.m_OptionGuide = 1;
                        m_GuideEnable = reference.Enable;
                        SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
                    }
                }
                else
                {
                    if (reference.Enable != m_GuideEnable)
                    {
                        LoadData.m_OptionGuide = 0;
                        m_GuideEnable = reference.Enable;
                        SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
                    }
                }

                Singleton<LocalSaveManager>.Instance.SaveFuncOption(LoadData);
            }
        }
        // Uses the same patch-key gate as MenuSetup, so the voice value is only written while the
        // row is shown.
        if (Singleton<PatchManager>.Instance!= null && Singleton<PatchManager>.Instance.IsFindPatchKey("VOICE_PUBLICATION"))
        {
            MenuSwitch reference = m_OptionItem[LINKER_ITEM_03].GetComponent<MenuSwitch>();
            if (reference != null)
            {
                LocalSaveOption LoadData = Singleton<LocalSaveManager>.Instance.LoadFuncOption();

                if (reference.Enable == true)
                {
                    if (reference.Enable != m_VoiceEnable)
                    {
                        // Inverted as in MenuSetup: turning voice on stores 0 and turning it off
                        // stores 1.
                        LoadData.m_OptionVoice = 0;
                        m_VoiceEnable = reference.Enable;
                        SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
                    }
                }
                else
                {
                    if (reference.Enable != m_VoiceEnable)
                    {
                        LoadData.m_OptionVoice = 1;
                        m_VoiceEnable = reference.Enable;
                        SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
                    }
                }

                Singleton<LocalSaveManager>.Instance.SaveFuncOption(LoadData);
            }
        }        
        // While the managers exist the page never finishes by itself.
        return false;
    }



    // メニュー終了処理.
    public override bool MenuEnd()
    {
        // Finishes at once. It is reached only after MenuUpdate returns true, because a tab change
        // or close skips it.
        base.MenuEnd();
        return true;    // true:完了 false:遷移中 
    }

    // 次のメニューの取得.
    public override int NextMenu()
    {
        // The manager queues this value as the next page after MenuEnd.
        base.NextMenu();
        return m_NextMenuID;    // 0:ボタン指定なし
    }




}
