/*
 * Drives the in-game menu as a singleton that owns the quest info, option and retire pages, their
 * tabs and labels, and the close controls found under the 2D instance root. OpenInGameMenu and
 * CloseInGameMenu only queue a request and toggle the menu root object, and Update does the work
 * each frame. Update promotes a queued page into m_CurrentMenu and steps it through MenuSetup,
 * MenuUpdate and MenuEnd, moving on each time the call returns true, then queues the page's
 * NextMenu. It also turns released touches into tab changes or a close, and recolors the tabs
 * whenever the current page changes.
 */
using UnityEngine;


public class InGameMenuManager : Singleton<InGameMenuManager>
{
    /// <summary>
    /// Phases held in m_CurrentStep. NextStep only cycles ACTIVATE, UPDATE, DIACTIVATE and NONE, so
    /// END and MAX are never assigned in this class.
    /// </summary>
    private const int GAMEMENU_STEP_NONE = 0;
    private const int GAMEMENU_STEP_ACTIVATE = 1;
    private const int GAMEMENU_STEP_UPDATE = 2;
    private const int GAMEMENU_STEP_DIACTIVATE = 3;
    private const int GAMEMENU_STEP_END = 4;

    private const int GAMEMENU_STEP_MAX = 5;


    /// <summary>
    /// Indexed by InGameMenuID. Start fills only the quest info, retire and option slots, and
    /// Update treats any null slot as no page to run.
    /// </summary>
    private InGameMenu[] m_InGameMenu = new InGameMenu[InGameMenuID.GAMEMENU_MAX];
    private GameObject m_CloseButton = null;
    private GameObject m_MaskCollision = null;
    private UILabel[] m_TabLabel = null;
    private GameObject[] m_PageButtonSprite = new GameObject[InGameMenuID.GAMEMENU_MAX];
    private GameObject[] m_PageButton = new GameObject[InGameMenuID.GAMEMENU_MAX];
    /// <summary>
    /// m_NextMenu holds a request that Update promotes into m_CurrentMenu only once m_CurrentMenu
    /// is back to GAMEMENU_NONE.
    /// </summary>
    private int m_CurrentMenu = InGameMenuID.GAMEMENU_NONE;
    private int m_NextMenu = InGameMenuID.GAMEMENU_NONE;
    private int m_CurrentStep = GAMEMENU_STEP_NONE;
    /// <summary>
    /// Set by OpenInGameMenu and cleared at the end of every Update, so the back-button check skips
    /// the first Update after an open.
    /// </summary>
    private bool m_OpenFrame = false;



    // ==========================================================================================

    protected override void Awake()
    {
        base.Awake();

        m_TabLabel = new UILabel[InGameMenuID.GAMEMENU_MAX];
    }

    protected override void Start()
    {
        base.Start();

        GameObject InstanceInfoRoot = Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot;

        {
            m_InGameMenu[InGameMenuID.GAMEMENU_QUESTINFO] = UnityUtil.GetChildNode(InstanceInfoRoot, "page_questinfo").AddComponent<InGameMenuQuestInfo >();
            m_InGameMenu[InGameMenuID.GAMEMENU_RETIRE] = UnityUtil.GetChildNode(InstanceInfoRoot, "page_retire").AddComponent<InGameMenuRetire>();
            m_InGameMenu[InGameMenuID.GAMEMENU_OPTION] = UnityUtil.GetChildNode(InstanceInfoRoot, "page_option").AddComponent<InGameMenuOption>();
  
            // The scene tab order differs from the ID order: tab0 and Text00 belong to quest info,
            // tab1 and Text01 to option, and tab2 and Text02 to retire. The Button child gets
            // recolored, and released touches are compared with the Collision child.
            GameObject PageButtonInfo = UnityUtil.GetChildNode(InstanceInfoRoot, "tab0");
            m_PageButtonSprite[InGameMenuID.GAMEMENU_QUESTINFO] = UnityUtil.GetChildNode(PageButtonInfo, "Button");
            m_PageButton[InGameMenuID.GAMEMENU_QUESTINFO] = UnityUtil.GetChildNode(PageButtonInfo, "Collision");

            PageButtonInfo = UnityUtil.GetChildNode(InstanceInfoRoot, "tab1");
            m_PageButtonSprite[InGameMenuID.GAMEMENU_OPTION] = UnityUtil.GetChildNode(PageButtonInfo, "Button");
            m_PageButton[InGameMenuID.GAMEMENU_OPTION] = UnityUtil.GetChildNode(PageButtonInfo, "Collision");

            PageButtonInfo = UnityUtil.GetChildNode(InstanceInfoRoot, "tab2");
            m_PageButtonSprite[InGameMenuID.GAMEMENU_RETIRE] = UnityUtil.GetChildNode(PageButtonInfo, "Button");
            m_PageButton[InGameMenuID.GAMEMENU_RETIRE] = UnityUtil.GetChildNode(PageButtonInfo, "Collision");
       
            GameObject LabelRootInfo = UnityUtil.GetChildNode(InstanceInfoRoot, "Text00");
            m_TabLabel[InGameMenuID.GAMEMENU_QUESTINFO] = LabelRootInfo.GetComponent<UILabel>();
            LabelRootInfo = UnityUtil.GetChildNode(InstanceInfoRoot, "Text01");
            m_TabLabel[InGameMenuID.GAMEMENU_OPTION] = LabelRootInfo.GetComponent<UILabel>();
            LabelRootInfo = UnityUtil.GetChildNode(InstanceInfoRoot, "Text02");
            m_TabLabel[InGameMenuID.GAMEMENU_RETIRE] = LabelRootInfo.GetComponent<UILabel>();

            m_CloseButton = UnityUtil.GetChildNode(InstanceInfoRoot, "menu_close");

            m_MaskCollision = UnityUtil.GetChildNode(InstanceInfoRoot, "mask_back");
        }
    }

    private void Update()
    {
        // Outside the window timing the menu is marked closed on every frame, and the next
        // in-timing Update turns that mark into a full reset.
        bool IsInGame = InGameUtil.ChkInGameOpenWindowTiming();
        if (IsInGame == false)
        {
            CloseInGameMenu();
            return;
        }

         // Example: after a tab press sets m_NextMenu to OPTION and m_CurrentMenu to NONE, this
         // step makes OPTION current at the ACTIVATE step and clears the request.
         if ( (m_CurrentMenu == InGameMenuID.GAMEMENU_NONE) &&
              (m_NextMenu != InGameMenuID.GAMEMENU_NONE) )
         {
             m_CurrentMenu = m_NextMenu;
             m_CurrentStep = GAMEMENU_STEP_ACTIVATE;
             m_NextMenu = InGameMenuID.GAMEMENU_NONE;
         }

         if (Singleton<InGameQuestData>.Instance)
         {
             // A retire in progress overrides even a request promoted just above, and it keeps
             // every page window closed for as long as the flag stays set.
             if (Singleton<InGameQuestData>.Instance.m_InGameRetire == true)
             {
                 // ƒŠƒ^ƒCƒA‚·‚é‚Ì‚ÅAƒƒjƒ…[‚Í‚·‚×‚Ä•‚¶‚é
                 m_CurrentMenu = InGameMenuID.GAMEMENU_NONE;
                 m_CurrentStep = GAMEMENU_STEP_NONE;
                 CloseAllMenu();
                 return;
             }
         }

         // Catches both the close mark from CloseInGameMenu and any ID whose slot Start left
         // empty. In either case the state returns to idle and every page window is closed.
         if ((m_InGameMenu[m_CurrentMenu] == null) ||
             (m_CurrentMenu == InGameMenuID.GAMEMENU_CLOSE))
         {
             m_CurrentMenu = InGameMenuID.GAMEMENU_NONE;
             m_CurrentStep = GAMEMENU_STEP_NONE;
             CloseAllMenu();
             return;
         }

         bool ColorUpdate = false;

         switch (m_CurrentStep)
         {
         case GAMEMENU_STEP_NONE:
             break;

         // OpenWindow repeats on each frame until MenuSetup reports true. InGameMenuOption and
         // InGameMenuQuestInfo return true on the first call, so they reach UPDATE after one
         // frame.
         case GAMEMENU_STEP_ACTIVATE:
             m_InGameMenu[m_CurrentMenu].OpenWindow();
             if (m_InGameMenu[m_CurrentMenu].MenuSetup() == true)
             {
                 NextStep();
             }
             ColorUpdate = true;
             break;

         case GAMEMENU_STEP_UPDATE:
             if (m_InGameMenu[m_CurrentMenu].MenuUpdate() == true)
             {
                 NextStep();
             }
             break;

         // Once MenuEnd succeeds, the page's NextMenu is queued and the step wraps to NONE. A
         // queued value other than GAMEMENU_NONE is promoted on the next frame.
         case GAMEMENU_STEP_DIACTIVATE:
             m_InGameMenu[m_CurrentMenu].CloseWindow();
             if (m_InGameMenu[m_CurrentMenu].MenuEnd() == true)
             {
                 m_NextMenu = m_InGameMenu[m_CurrentMenu].NextMenu();
                 m_CurrentMenu = InGameMenuID.GAMEMENU_NONE;
                 NextStep();
                 ColorUpdate = true;
             }
                 break;

         default:
             break;
         }


        // Tab Inside.
        if ((Input2DManager.Instance) &&
            (Input2DManager.Instance.m_TouchObjectRelease!= null))
        {
            // Tabs are tested in the order quest info, retire, option, and -1 means the released
            // object was not a tab.
            int NextMenu = -1;
            if ((m_PageButton[InGameMenuID.GAMEMENU_QUESTINFO] != null) && 
                (Input2DManager.Instance.m_TouchObjectRelease == m_PageButton[InGameMenuID.GAMEMENU_QUESTINFO] ))
            {
                NextMenu = InGameMenuID.GAMEMENU_QUESTINFO;
            }
            else if ((m_PageButton[InGameMenuID.GAMEMENU_RETIRE] != null) &&
                (Input2DManager.Instance.m_TouchObjectRelease== m_PageButton[InGameMenuID.GAMEMENU_RETIRE] ))
            {
                NextMenu = InGameMenuID.GAMEMENU_RETIRE;
            }
            else if ((m_PageButton[InGameMenuID.GAMEMENU_OPTION] != null) &&
                (Input2DManager.Instance.m_TouchObjectRelease== m_PageButton[InGameMenuID.GAMEMENU_OPTION] ))
            {
                NextMenu = InGameMenuID.GAMEMENU_OPTION;
            }
            
            // Pressing the tab of the page already current does nothing. Otherwise the current
            // window is closed directly, skipping MenuEnd and NextMenu, and the chosen page is
            // queued. The tabs are recolored now with no page current, and again when ACTIVATE
            // runs on the next frame, which highlights the new tab.
            if ( (NextMenu != -1) &&
                 (NextMenu != m_CurrentMenu) )
            {
                // Window‚ÅŽÀ‘•
                if (m_InGameMenu[m_CurrentMenu] != null) m_InGameMenu[m_CurrentMenu].CloseWindow();

                m_NextMenu = NextMenu;
                m_CurrentMenu = InGameMenuID.GAMEMENU_NONE;
                m_CurrentStep = GAMEMENU_STEP_NONE;
                
                // change the color of tab!
                ColorUpdate = true;

                SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
            }

            if ((m_CloseButton != null) &&
            (Input2DManager.Instance.m_TouchObjectRelease == m_CloseButton))
            {
                CloseInGameMenu();
            }

            // A release on the background mask closes the menu only when
            // m_TouchObjectReleaseEqualTriger is also set.
            if ((Input2DManager.Instance.m_TouchObjectRelease == m_MaskCollision) &&
                (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))
            {
                CloseInGameMenu();
            }
        }

        if ((Input2DManager.Instance != null) &&
            (Input2DManager.Instance.m_BackButonInputTrigger == true) &&
            (m_OpenFrame == false))
        {
            CloseInGameMenu();
        }

        if (ColorUpdate == true)
        {
            ColorUpdate = false;

            //  tab color update.
            APP_COLOR NowColor = APP_COLOR.LABEL_WHITE;
            // The tab whose index equals m_CurrentMenu turns white and every other tab turns the
            // gray tab color. Null labels and sprites are skipped.
            for (int i = 0; i < m_PageButtonSprite.Length; i++)
            {
                if (i == m_CurrentMenu) NowColor = APP_COLOR.LABEL_WHITE;
                else NowColor = APP_COLOR.LABEL_GRAY_TAB;

                if (m_TabLabel[i] != null)
                {
                    m_TabLabel[i].color = ColorUtil.GetColor(NowColor);
                }
                if (m_PageButtonSprite[i] != null)
                {
                    UnityUtil.SetUISpriteColor(m_PageButtonSprite[i], ColorUtil.GetColor(NowColor));
                }
            }
        }

        m_OpenFrame = false;
    }

    public void OpenInGameMenu()
    {
        OpenInGameMenu(InGameMenuID.GAMEMENU_QUESTINFO);
    }

    /// <summary>
    /// Ignored unless idle, so it cannot replace a running page or a close that Update has not yet
    /// processed. The page itself opens on the next Update through the promotion step.
    /// </summary>
    public void OpenInGameMenu(int menuID)
    {
        if (m_CurrentMenu != InGameMenuID.GAMEMENU_NONE)
        {
            return;
        }

        m_NextMenu = menuID;
        m_CurrentStep = GAMEMENU_STEP_ACTIVATE;

        // menu active
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceMenu, true);
        
        m_OpenFrame = true;
    }

    public void CloseInGameMenu()
    {
        // The step set here is never read, because Update returns at the GAMEMENU_CLOSE check
        // before the step switch. The root is hidden at once, while the page windows are closed on
        // the next Update.
        m_CurrentMenu = InGameMenuID.GAMEMENU_CLOSE;
        m_CurrentStep = GAMEMENU_STEP_ACTIVATE;

        // menu diactive
        UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceMenu, false);
    }
    
    /// <summary>
    /// Returns true while a close is still pending. It returns false between a tab press or a
    /// page's MenuEnd and the promotion of the queued page.
    /// </summary>
    public bool IsOpenGameMenu()
    {
        if (m_CurrentMenu != InGameMenuID.GAMEMENU_NONE)
        {
            return true;
        }
        return false;
    }

    private void NextStep()
    {
        switch (m_CurrentStep)
        {
        case GAMEMENU_STEP_NONE :
            m_CurrentStep = GAMEMENU_STEP_ACTIVATE;
            break;
        case GAMEMENU_STEP_ACTIVATE:
            m_CurrentStep = GAMEMENU_STEP_UPDATE;
            break;

        case GAMEMENU_STEP_UPDATE:
            m_CurrentStep = GAMEMENU_STEP_DIACTIVATE;
            break;

        case GAMEMENU_STEP_DIACTIVATE:
            m_CurrentStep = GAMEMENU_STEP_NONE;
            break;

        default:
            m_CurrentStep = GAMEMENU_STEP_NONE;
            break;
        }
    }

    /// <summary>
    /// The implicit Unity bool test skips both empty slots and destroyed components.
    /// </summary>
    private void CloseAllMenu () 
    {
        for (int i = 0; i < InGameMenuID.GAMEMENU_MAX; i++) 
        {
            InGameMenu CurrentMenu = m_InGameMenu[i];
            if (!CurrentMenu) continue;
            CurrentMenu.CloseWindow();
        }
    }
}
