/*
 * Drives the main-menu footer bar: six footer buttons, their text labels, a selection highlight
 * and a child menu list shown above the footer for the selected category. Each frame, Update runs
 * the fade animation and repaints colors when a shared request counter has changed. It then works
 * out which buttons are locked by tutorial step, server communication or open dialogs, and turns
 * taps into screen switch requests on MainMenuManager. The static on/off bit mask and counter are
 * written by UnderLinkerOnOffRequest and ChangeMenuType and read by UpdateLinkerColor, so every
 * instance of this component shares one enabled state. ChangeMenuType moves the selection and
 * fills in the category's child menu badges and event labels.
 */
using UnityEngine;

/**
メインメニューリンククラス
*/

public class MainMenuFixLayerLinker : MonoBehaviour
{
	/// <summary>
	/// Indices into m_LinkerObject; each slot holds the child node Start looks up by name, and
	/// LINKER_MAX is the array length.
	/// </summary>
	private const int LINKER_TEXT_UNIT		=	0;
	private const int LINKER_TEXT_QUEST		=	1;
	private const int LINKER_TEXT_SHOP		=	2;
	private const int LINKER_TEXT_GACHA		=	3;
	private const int LINKER_TEXT_FRIEND	=	4;
	private const int LINKER_TEXT_MENU		=	5;
	private const int LINKER_BTN_QUEST		=	6;
	private const int LINKER_BTN_UNIT		=	7;
	private const int LINKER_BTN_SHOP		=	8;
	private const int LINKER_BTN_GACHA		=	9;
	private const int LINKER_BTN_FRIEND		=	10;
	private const int LINKER_BTN_MENU		=	11;
	private const int LINKER_MSGBAR			=	12;
	private const int LINKER_LIST_FOOTER_ROOT	= 13;
	private const int LINKER_LIST_FOOTER_SELECT	= 14;
	private const int LINKER_FOOTER_PARTITION	= 15;
	/// <summary>
	/// Must stay one greater than the highest index above, or Start would write past the end of
	/// m_LinkerObject.
	/// </summary>
	private const int LINKER_MAX			= 16;
	

	/// <summary>
	/// Fade controller for the whole footer; Start takes the existing component or adds one, so it
	/// is non-null after Start.
	/// </summary>
	private AnimationClipFadeTop	m_AnimationClipFadeTop = null;
	/// <summary>
	/// Tracks the last fade direction requested, so LinkerFadeIn and LinkerFadeOut do nothing when
	/// asked for the state already set.
	/// </summary>
	private bool					m_AnimationFadeIn = true;
	private GameObject[]				m_LinkerObject = new GameObject[LINKER_MAX];
	/// <summary>
	/// Request counter, bumped by every on/off request and menu change; UpdateLinkerColor repaints
	/// only when it differs from m_LinkerOnOffRequestAccess. Being static, it is shared by all
	/// instances.
	/// </summary>
	private static uint				m_LinkerOnOffRequestInput = 0;
	/// <summary>
	/// Static bit mask of enabled footer buttons built from the BUTTON_BF_* values; starts at 0, so
	/// all buttons are off until an on/off request arrives.
	/// </summary>
	private static uint				m_LinkerOnOffRequestInputFlag = 0;
	/// <summary>
	/// Counter value at the last repaint; comparing it with m_LinkerOnOffRequestInput detects
	/// unhandled requests.
	/// </summary>
	private static uint				m_LinkerOnOffRequestAccess = 0;

	//選択中のリンク
	private FOOTER_MENU_TYPE m_SelectedMenu = FOOTER_MENU_TYPE.FOOTER_MENU_NONE;
	/// <summary>
	/// Added by Start to the FooterLinkerList node; shows the child menu list of the selected
	/// category and receives enable, color and badge requests.
	/// </summary>
	private MainMenuPartsFooterChildMenuList m_FooterChildMenuList = null;
	/// <summary>
	/// Added by Start to the menu_select_lines node; the highlight placed over the selected footer
	/// button.
	/// </summary>
	private MainMenuPartsFooterMenuSelect m_FooterSelect = null;

	/// <summary>
	/// Single-bit flags for m_LinkerOnOffRequestInputFlag; they are public so callers can combine
	/// them for the uint overload of UnderLinkerOnOffRequest, e.g. BUTTON_BF_QUEST | BUTTON_BF_UNIT
	/// = 33 enables only quest and unit.
	/// </summary>
	public const int BUTTON_BF_QUEST		= 1;
	public const int BUTTON_BF_FRIEND		= 2;
	public const int BUTTON_BF_GACHA		= 4;
	public const int BUTTON_BF_SHOP			= 8;
	public const int BUTTON_BF_MENU			= 16;
	public const int BUTTON_BF_UNIT			= 32;


	
	/**
	初期化
	*/
	protected virtual void Start ()
	{
		// Takes the fade component already on the object or adds one, so every later fade call has
		// a target.
		m_AnimationClipFadeTop = gameObject.GetComponent<AnimationClipFadeTop>();
		if (m_AnimationClipFadeTop == null)
		{
			m_AnimationClipFadeTop = gameObject.AddComponent<AnimationClipFadeTop>();
		}

		// Child lookups by node name; if a name is missing from the prefab, the slot stays empty
		// and the later color or touch code for that slot has nothing to act on.
		m_LinkerObject[LINKER_TEXT_UNIT]		= UnityUtil.GetChildNode(gameObject, "txt_unit");
		m_LinkerObject[LINKER_TEXT_QUEST]		= UnityUtil.GetChildNode(gameObject, "txt_quest");
		m_LinkerObject[LINKER_TEXT_SHOP]		= UnityUtil.GetChildNode(gameObject, "txt_shop");
		m_LinkerObject[LINKER_TEXT_GACHA]		= UnityUtil.GetChildNode(gameObject, "txt_scratch");
		m_LinkerObject[LINKER_TEXT_FRIEND]		= UnityUtil.GetChildNode(gameObject, "txt_friends");
		m_LinkerObject[LINKER_TEXT_MENU]		= UnityUtil.GetChildNode(gameObject, "txt_others");
		m_LinkerObject[LINKER_BTN_QUEST]		= UnityUtil.GetChildNode(gameObject, "menu_collide_quest");
		m_LinkerObject[LINKER_BTN_UNIT]			= UnityUtil.GetChildNode(gameObject, "menu_collide_unit");
		m_LinkerObject[LINKER_BTN_SHOP]			= UnityUtil.GetChildNode(gameObject, "menu_collide_shop");
		m_LinkerObject[LINKER_BTN_GACHA]		= UnityUtil.GetChildNode(gameObject, "menu_collide_gacha");
		m_LinkerObject[LINKER_BTN_FRIEND]		= UnityUtil.GetChildNode(gameObject, "menu_collide_friend");
		m_LinkerObject[LINKER_BTN_MENU]			= UnityUtil.GetChildNode(gameObject, "menu_collide_other");
		m_LinkerObject[LINKER_MSGBAR]			= UnityUtil.GetChildNode(gameObject, "Label_message");

		m_LinkerObject[LINKER_LIST_FOOTER_ROOT] = UnityUtil.GetChildNode(gameObject, "FooterLinkerList");
		// The list and select components must exist before ChangeMenuType below, because
		// ChangeMenuTypeNone uses m_FooterSelect.gameObject directly.
		m_FooterChildMenuList = m_LinkerObject[LINKER_LIST_FOOTER_ROOT].AddComponent<MainMenuPartsFooterChildMenuList>();
		m_LinkerObject[LINKER_LIST_FOOTER_SELECT] = UnityUtil.GetChildNode(gameObject, "menu_select_lines");
		m_FooterSelect = m_LinkerObject[LINKER_LIST_FOOTER_SELECT].AddComponent<MainMenuPartsFooterMenuSelect>();
		m_LinkerObject[LINKER_FOOTER_PARTITION]	= UnityUtil.GetChildNode(gameObject, "Footer_Partition");

		// Starts with no selection, hides the highlight, and bumps the request counter so the
		// first UpdateLinkerColor repaints every label.
		ChangeMenuType(FOOTER_MENU_TYPE.FOOTER_MENU_NONE);

		// Fires the same trigger LinkerFadeOut uses, with the fast flag, while m_AnimationFadeIn
		// stays true, so LinkerFadeIn does nothing until LinkerFadeOut has run once.
		m_AnimationClipFadeTop.AnimationTriger(false, true);
	}




	/**
	毎フレームの更新
	*/
	public void Update()
	{
		if (m_AnimationClipFadeTop != null)
		{
			// Advances the fade animation every frame, even while the main menu blocks input.
			m_AnimationClipFadeTop.AnimationUpdate();
		}


		// Runs before any input gate, so color and enable changes still show while input is
		// blocked; the tutorial RequestButtonEnable calls below come later in the same frame and
		// so take effect after this repaint.
		UpdateLinkerColor();


		//メインメニュー状態確認
		if (!Singleton<MainMenuManager>.HasInstance
		||  Singleton<MainMenuManager>.Instance.CheckMenuControlNG() 
		) {
			// When there is no MainMenuManager, or it reports menu control as blocked, no tap is
			// handled this frame.
			return;
		}

		// bFlagBtn*Lock gates taps on the footer buttons themselves; the matching b*Lock values
		// below gate taps inside the child menu list. They differ in some tutorial steps.
		bool	bFlagBtnQuestLock = false;
		bool	bFlagBtnFriendLock = false;
		bool	bFlagBtnGachaLock = false;
		bool	bFlagBtnShopLock = false;
		bool	bFlagBtnMenuLock = false;
		bool	bFlagBtnUnitLock = false;

		// Child-list locks; they start false, so outside the tutorial only the on/off bit mask
		// limits child list taps.
		bool	bQuestLock = false;
		bool	bFriendLock = false;
		bool	bGachaLock = false;
		bool	bShopLock = false;
		bool	bMenuLock = false;
		bool	bUnitLock = false;

		//チュートリアル中はSwitchNewTutorialMisson.cs参照
		if( ( Singleton<TutorialManager>.HasInstance ) && ( !Singleton<TutorialManager>.Instance.TutorialChkAllFinish() ) ){
			// While the tutorial is unfinished, each step unlocks only the control it needs, and
			// the default locks everything. For example, STEP_NEW_5020_10_FORM_FINISH_TAP locks
			// the unit footer button (bFlagBtnUnitLock true) but leaves bUnitLock false, so the
			// already open unit list still takes the tap on SEQ_PARTY_BUILDUP2.
			switch( Singleton<TutorialManager>.Instance.m_TutorialStepWork ){
				case TUTORIAL_STEP.STEP_NEW_5000_10_GO_FORM_TAP:
					bFlagBtnQuestLock					= true;
					bFlagBtnFriendLock					= true;
					bFlagBtnGachaLock					= true;
					bFlagBtnShopLock					= true;
					bFlagBtnMenuLock					= true;
					bFlagBtnUnitLock					= false;
					
					bQuestLock							= bFlagBtnQuestLock;
					bFriendLock							= bFlagBtnFriendLock;
					bGachaLock							= bFlagBtnGachaLock;
					bShopLock							= bFlagBtnShopLock;
					bMenuLock							= bFlagBtnMenuLock;
					bUnitLock							= bFlagBtnUnitLock;

					// Disables every unit child button, then re-enables only the party form entry;
					// the order matters because the second call must override the first.
					m_FooterChildMenuList.RequestButtonEnable		( FOOTER_MENU_TYPE.FOOTER_MENU_UNITS, false );
					m_FooterChildMenuList.RequestButtonEnable		( MAINMENU_SEQ.SEQ_PARTY_FORM2, true );
					
					break;
				case TUTORIAL_STEP.STEP_NEW_5020_10_FORM_FINISH_TAP:
					bFlagBtnQuestLock					= true;
					bFlagBtnFriendLock					= true;
					bFlagBtnGachaLock					= true;
					bFlagBtnShopLock					= true;
					bFlagBtnMenuLock					= true;
					bFlagBtnUnitLock					= true;
					
					bQuestLock							= bFlagBtnQuestLock;
					bFriendLock							= bFlagBtnFriendLock;
					bGachaLock							= bFlagBtnGachaLock;
					bShopLock							= bFlagBtnShopLock;
					bMenuLock							= bFlagBtnMenuLock;
					bUnitLock							= false;
					
					m_FooterChildMenuList.RequestButtonEnable		( FOOTER_MENU_TYPE.FOOTER_MENU_UNITS, false );
					m_FooterChildMenuList.RequestButtonEnable		( MAINMENU_SEQ.SEQ_PARTY_BUILDUP2, true );

					break;
				case TUTORIAL_STEP.STEP_NEW_5200_20_GO_EVOL_TAP:
					bFlagBtnQuestLock					= true;
					bFlagBtnFriendLock					= true;
					bFlagBtnGachaLock					= true;
					bFlagBtnShopLock					= true;
					bFlagBtnMenuLock					= true;
					bFlagBtnUnitLock					= true;
					
					bQuestLock							= bFlagBtnQuestLock;
					bFriendLock							= bFlagBtnFriendLock;
					bGachaLock							= bFlagBtnGachaLock;
					bShopLock							= bFlagBtnShopLock;
					bMenuLock							= bFlagBtnMenuLock;
					bUnitLock							= false;
					
					m_FooterChildMenuList.RequestButtonEnable		( FOOTER_MENU_TYPE.FOOTER_MENU_UNITS, false );
					m_FooterChildMenuList.RequestButtonEnable		( MAINMENU_SEQ.SEQ_PARTY_EVOLVE2, true );

					break;
				case TUTORIAL_STEP.STEP_NEW_7100_10_GO_SCRATCH_MSG:
					bFlagBtnQuestLock					= true;
					bFlagBtnFriendLock					= true;
					bFlagBtnGachaLock					= false;
					bFlagBtnShopLock					= true;
					bFlagBtnMenuLock					= true;
					bFlagBtnUnitLock					= true;
					
					bQuestLock							= bFlagBtnQuestLock;
					bFriendLock							= bFlagBtnFriendLock;
					bGachaLock							= bFlagBtnGachaLock;
					bShopLock							= bFlagBtnShopLock;
					bMenuLock							= bFlagBtnMenuLock;
					bUnitLock							= bFlagBtnUnitLock;
					
					// Same pattern for the scratch list: disable all of its buttons, then enable
					// only the second gacha tab.
					m_FooterChildMenuList.RequestButtonEnable		( FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH, false );
					m_FooterChildMenuList.RequestButtonEnable		( MAINMENU_SEQ.SEQ_GACHA_TAB2, true );
					
					break;
				default:
					bFlagBtnQuestLock					= true;
					bFlagBtnFriendLock					= true;
					bFlagBtnGachaLock					= true;
					bFlagBtnShopLock					= true;
					bFlagBtnMenuLock					= true;
					bFlagBtnUnitLock					= true;
					
					bQuestLock							= bFlagBtnQuestLock;
					bFriendLock							= bFlagBtnFriendLock;
					bGachaLock							= bFlagBtnGachaLock;
					bShopLock							= bFlagBtnShopLock;
					bMenuLock							= bFlagBtnMenuLock;
					bUnitLock							= bFlagBtnUnitLock;
					break;
			}
		}

		//サーバー通信前は押下禁止
		if ((Singleton<ServerDataManager>.HasInstance) && (!Singleton<ServerDataManager>.Instance.ChkCommunicateFinishAll())){
			// Until all server communication has finished, the method returns here, so no footer
			// or list tap is handled this frame.
			bFlagBtnQuestLock				= true;
			bFlagBtnFriendLock				= true;
			bFlagBtnGachaLock				= true;
			bFlagBtnShopLock				= true;
			bFlagBtnMenuLock				= true;
			bFlagBtnUnitLock				= true;
				
			bMenuLock						= bFlagBtnMenuLock;
			bQuestLock						= bFlagBtnQuestLock;
			bFriendLock						= bFlagBtnFriendLock;
			bUnitLock						= bFlagBtnUnitLock;
			bShopLock						= bFlagBtnShopLock;
			bGachaLock						= bFlagBtnGachaLock;
			
			return;
		}

		//ダイアログ表示中
		if ((Singleton<DialogManager>.HasInstance) && (Singleton<DialogManager>.Instance.CheckDialogActive()))
		{
			// An open general dialog stops footer input the same way, by returning before the
			// touch checks.
			bFlagBtnQuestLock				= true;
			bFlagBtnFriendLock				= true;
			bFlagBtnGachaLock				= true;
			bFlagBtnShopLock				= true;
			bFlagBtnMenuLock				= true;
			bFlagBtnUnitLock				= true;
					
			bMenuLock						= bFlagBtnMenuLock;
			bQuestLock						= bFlagBtnQuestLock;
			bFriendLock						= bFlagBtnFriendLock;
			bUnitLock						= bFlagBtnUnitLock;
			bShopLock						= bFlagBtnShopLock;
			bGachaLock						= bFlagBtnGachaLock;
			
			return;
		}
		
		//メインメニューダイアログ表示中
		if ((Singleton<MainMenuDialogManager>.HasInstance) && (Singleton<MainMenuDialogManager>.Instance.DialogActiveChk())){
			// An open main menu dialog also returns before the touch checks.
			bFlagBtnQuestLock				= true;
			bFlagBtnFriendLock				= true;
			bFlagBtnGachaLock				= true;
			bFlagBtnShopLock				= true;
			bFlagBtnMenuLock				= true;
			bFlagBtnUnitLock				= true;
				
			bMenuLock						= bFlagBtnMenuLock;
			bQuestLock						= bFlagBtnQuestLock;
			bFriendLock						= bFlagBtnFriendLock;
			bUnitLock						= bFlagBtnUnitLock;
			bShopLock						= bFlagBtnShopLock;
			bGachaLock						= bFlagBtnGachaLock;
			
			return;
		}
			
		{
			// A footer button fires only when the touched object is that button's collider, the
			// touch trigger is set this frame, its bit is on in the shared mask, and it is not
			// locked. Each check is independent, so the six blocks are tested in order within one
			// frame.
			if ((Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BTN_QUEST])	//クエスト
			&&	(Input2DManager.Instance.m_TouchInputTriger) 
				&&	((m_LinkerOnOffRequestInputFlag & BUTTON_BF_QUEST) != 0)
			&&  (!bFlagBtnQuestLock)
			) {
				SelectLinkerQuest();
			}
			
			if ((Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BTN_UNIT])	//ユニット
			&&	(Input2DManager.Instance.m_TouchInputTriger) 
				&&	((m_LinkerOnOffRequestInputFlag & BUTTON_BF_UNIT) != 0)
			&&  (!bFlagBtnUnitLock)
			) {
				SelectLinkerUnit();
			}

			if ((Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BTN_FRIEND])	//フレンド
			&&	(Input2DManager.Instance.m_TouchInputTriger) 
				&&	((m_LinkerOnOffRequestInputFlag & BUTTON_BF_FRIEND) != 0)
			&&  (!bFlagBtnFriendLock)
			) {
				SelectLinkerFriend();
			}
			
			if ((Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BTN_GACHA])	//ガチャ
			&&	(Input2DManager.Instance.m_TouchInputTriger) 
				&&	((m_LinkerOnOffRequestInputFlag & BUTTON_BF_GACHA) != 0) 
			&&  (!bFlagBtnGachaLock)
			) {
				SelectLinkerGacha();
			}

			if ((Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BTN_SHOP])	 //ショップ
			&&	(Input2DManager.Instance.m_TouchInputTriger) 
				&&	((m_LinkerOnOffRequestInputFlag & BUTTON_BF_SHOP) != 0) 
			&&  (!bFlagBtnShopLock)
			){
				SelectLinkerShop();
			}
			
			if ((Input2DManager.Instance.m_TouchObjectTriger == m_LinkerObject[LINKER_BTN_MENU])	//その他
			&&	(Input2DManager.Instance.m_TouchInputTriger) 
				&&	((m_LinkerOnOffRequestInputFlag & BUTTON_BF_MENU) != 0)
			&&  (!bFlagBtnMenuLock)
			) {
				SelectLinkerOthers();
			}

			// A release on the same object that was first touched is passed to the child list, but
			// only if the visible list's category is enabled in the mask and not child-locked;
			// with FOOTER_MENU_NONE or any other type, bCheckPush stays false.
			if ((Input2DManager.Instance != null)
			&&	(Input2DManager.Instance.m_TouchObjectRelease != null)
			&&	(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			&&  (m_FooterChildMenuList != null)
			) {
				FOOTER_MENU_TYPE eType = m_FooterChildMenuList.GetShowListType();
				bool	bCheckPush = false;
				switch(eType){
				case FOOTER_MENU_TYPE.FOOTER_MENU_QUEST:
					bCheckPush = ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_QUEST) != 0) && (!bQuestLock);
					break;
				case FOOTER_MENU_TYPE.FOOTER_MENU_UNITS:
					bCheckPush = ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_UNIT) != 0) && (!bUnitLock);
					break;
				case FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND:
					bCheckPush = ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_FRIEND) != 0) && (!bFriendLock);
					break;
				case FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH:
					bCheckPush = ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_GACHA) != 0) && (!bGachaLock);
					break;
				case FOOTER_MENU_TYPE.FOOTER_MENU_SHOP:
					bCheckPush = ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_SHOP) != 0) && (!bShopLock);
					break;
				case FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS:
					bCheckPush = ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_MENU) != 0) && (!bMenuLock);
					break;
				}
				if (bCheckPush){
					m_FooterChildMenuList.CheckListHit(Input2DManager.Instance.m_TouchObjectRelease);
				}
			}
		}
	}


	/// <summary>
	/// Fades the footer back in; does nothing if the last request was already a fade-in. The object
	/// is activated before the trigger, so a footer hidden by fade-out is shown again.
	/// </summary>
	public void LinkerFadeIn()
	{
		if (m_AnimationFadeIn == true)
		{
			return;
		}

		m_AnimationFadeIn = true;
		if (m_AnimationClipFadeTop != null)
		{
			m_AnimationClipFadeTop.AnimationObjectActive();
			m_AnimationClipFadeTop.AnimationTriger(true, false);
		}
	}


	/// <summary>
	/// Fades the footer out, fast when bFast is set; does nothing if already faded out.
	/// </summary>
	public void LinkerFadeOut(bool bFast)
	{
		if (m_AnimationFadeIn == false)
		{
			return;
		}
		
		m_AnimationFadeIn = false;
		if (m_AnimationClipFadeTop != null)
		{
			m_AnimationClipFadeTop.AnimationTriger(false, bFast);
		}
	}
	
	
	/// <summary>
	/// Turns all six footer buttons on (true) or off (false). The counter bump makes the next
	/// UpdateLinkerColor repaint even when the mask value has not changed.
	/// </summary>
	public void UnderLinkerOnOffRequest(bool bActiveFlag)
	{
		m_LinkerOnOffRequestInput++;
		
		if (bActiveFlag == true)
		{
			m_LinkerOnOffRequestInputFlag =	BUTTON_BF_QUEST |
											BUTTON_BF_FRIEND |
											BUTTON_BF_GACHA |
											BUTTON_BF_SHOP |
											BUTTON_BF_MENU |
											BUTTON_BF_UNIT;
		} else {
			m_LinkerOnOffRequestInputFlag =	0;
		}
	}



	//指定の大きさでON・OFF
	public void UnderLinkerOnOffRequest(uint unActiveFlag)
	{
		// Replaces the whole mask with the given bits; bits outside the six BUTTON_BF_* values are
		// stored but no code here reads them.
		m_LinkerOnOffRequestInput++;
		m_LinkerOnOffRequestInputFlag = unActiveFlag;
	}

	/// <summary>
	/// Repaints labels, the highlight, the partition line and child button enable states only when
	/// a request has arrived since the last repaint, so repeated calls in a frame cost one
	/// comparison.
	/// </summary>
	public void UpdateLinkerColor()
	{
		// Uses inequality, not greater-than, so the check still works after the uint counter
		// wraps.
		if (m_LinkerOnOffRequestAccess != m_LinkerOnOffRequestInput)
		{
			m_LinkerOnOffRequestAccess = m_LinkerOnOffRequestInput;
			
			// Splits the shared mask into one enabled flag per footer category.
			bool	bQuest			= ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_QUEST) != 0);
			bool	bFriend			= ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_FRIEND) != 0);
			bool	bGacha			= ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_GACHA) != 0);
			bool	bShop			= ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_SHOP) != 0);
			bool	bOthers			= ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_MENU) != 0);
			bool	bUnit			= ((m_LinkerOnOffRequestInputFlag & BUTTON_BF_UNIT) != 0);

			// Colors built with three components have alpha 1. Purple times gray scales each RGB
			// channel of purple to 20% and keeps purple's alpha, because gray's alpha is 1.
			Color wWhiteColor	= new Color(1.0f, 1.0f, 1.0f);
			Color wGrayColor	= new Color(0.2f, 0.2f, 0.2f);
			Color wPurpleColor = ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE);
			Color wPurpleGrayColor = ColorUtil.GetColor(APP_COLOR.LABEL_PURPLE) * wGrayColor;

			// Each category has four cases: selected and enabled gives a purple label, white
			// highlight and white/white/purple list colors; selected and disabled gives the
			// purple-gray and gray versions; an unselected label is just white or gray. Only the
			// selected category touches m_FooterSelect or the child list colors.
			if (bQuest)
			{
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_QUEST)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_QUEST], wPurpleColor);
					m_FooterSelect.SetSpriteColor(wWhiteColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_QUEST, wWhiteColor, wWhiteColor, wPurpleColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_QUEST], wWhiteColor);
				}
			} else {
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_QUEST)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_QUEST], wPurpleGrayColor);
					m_FooterSelect.SetSpriteColor(wGrayColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_QUEST, wGrayColor, wGrayColor, wPurpleGrayColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_QUEST], wGrayColor);
				}
			}

			if (bFriend)
			{
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_FRIEND], wPurpleColor);
					m_FooterSelect.SetSpriteColor(wWhiteColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND, wWhiteColor, wWhiteColor, wPurpleColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_FRIEND], wWhiteColor);
				}
			} else {
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_FRIEND], wPurpleGrayColor);
					m_FooterSelect.SetSpriteColor(wGrayColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND, wGrayColor, wGrayColor, wPurpleGrayColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_FRIEND], wGrayColor);
				}
			}

			if (bGacha)
			{
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_GACHA], wPurpleColor);
					m_FooterSelect.SetSpriteColor(wWhiteColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH, wWhiteColor, wWhiteColor, wPurpleColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_GACHA], wWhiteColor);
				}
			} else {
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_GACHA], wPurpleGrayColor);
					m_FooterSelect.SetSpriteColor(wGrayColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH, wGrayColor, wGrayColor, wPurpleGrayColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_GACHA], wGrayColor);
				}
			}

			if (bShop)
			{
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_SHOP)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_SHOP], wPurpleColor);
					m_FooterSelect.SetSpriteColor(wWhiteColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_SHOP, wWhiteColor, wWhiteColor, wPurpleColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_SHOP], wWhiteColor);
				}
			} else {
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_SHOP)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_SHOP], wPurpleGrayColor);
					m_FooterSelect.SetSpriteColor(wGrayColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_SHOP, wGrayColor, wGrayColor, wPurpleGrayColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_SHOP], wGrayColor);
				}
			}

			if (bOthers)
			{
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_MENU], wPurpleColor);
					m_FooterSelect.SetSpriteColor(wWhiteColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS, wWhiteColor, wWhiteColor, wPurpleColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_MENU], wWhiteColor);
				}
			} else {
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_MENU], wPurpleGrayColor);
					m_FooterSelect.SetSpriteColor(wGrayColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS, wGrayColor, wGrayColor, wPurpleGrayColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_MENU], wGrayColor);
				}
			}

			if (bUnit)
			{
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_UNITS)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_UNIT], wPurpleColor);
					m_FooterSelect.SetSpriteColor(wWhiteColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_UNITS, wWhiteColor, wWhiteColor, wPurpleColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_UNIT], wWhiteColor);
				}
			} else {
				if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_UNITS)
				{
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_UNIT], wPurpleGrayColor);
					m_FooterSelect.SetSpriteColor(wGrayColor);
					m_FooterChildMenuList.RequestColor(FOOTER_MENU_TYPE.FOOTER_MENU_UNITS, wGrayColor, wGrayColor, wPurpleGrayColor);
				} else {
					UnityUtil.SetUILabelColor(m_LinkerObject[LINKER_TEXT_UNIT], wGrayColor);
				}
			}

			// Shows the selection highlight only when some category is selected.
			if (m_SelectedMenu == FOOTER_MENU_TYPE.FOOTER_MENU_NONE)
			{
				UnityUtil.SetObjectEnabledOnce(m_FooterSelect.gameObject, false);
			} else {
				UnityUtil.SetObjectEnabledOnce(m_FooterSelect.gameObject, true);
			}

			//上側区切り線
			if (bQuest || bFriend || bGacha || bShop || bOthers || bUnit)
			{
				// The partition line stays white while at least one button is enabled and turns
				// gray only when all six bits are off.
				UnityUtil.SetUISpriteColor(m_LinkerObject[LINKER_FOOTER_PARTITION], wWhiteColor);
			} else {
				UnityUtil.SetUISpriteColor(m_LinkerObject[LINKER_FOOTER_PARTITION], wGrayColor);
			}

			//ボタンの有効化
			m_FooterChildMenuList.RequestButtonEnable(FOOTER_MENU_TYPE.FOOTER_MENU_QUEST, bQuest);
			// Enables the child list buttons per category from the same mask; this runs only on a
			// repaint, not every frame.
			m_FooterChildMenuList.RequestButtonEnable(FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND, bFriend);
			m_FooterChildMenuList.RequestButtonEnable(FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH, bGacha);
			m_FooterChildMenuList.RequestButtonEnable(FOOTER_MENU_TYPE.FOOTER_MENU_SHOP, bShop);
			m_FooterChildMenuList.RequestButtonEnable(FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS, bOthers);
			m_FooterChildMenuList.RequestButtonEnable(FOOTER_MENU_TYPE.FOOTER_MENU_UNITS, bUnit);
		}
	}

	/**
	メニューリンク操作
	*/
	public void ChangeMenuType(FOOTER_MENU_TYPE menuType)
	{
		// FOOTER_MENU_MAX is ignored and changes neither the selection nor the counter.
		if (menuType == FOOTER_MENU_TYPE.FOOTER_MENU_MAX) { return; }

		// Stores the selection and bumps the counter so the next UpdateLinkerColor recolors labels
		// for the new selection. A type with no case below is stored with no other effect.
		m_SelectedMenu = menuType;
		m_LinkerOnOffRequestInput++;
		switch(menuType)
		{
		case FOOTER_MENU_TYPE.FOOTER_MENU_NONE:
			ChangeMenuTypeNone();
			break;
			
		case FOOTER_MENU_TYPE.FOOTER_MENU_QUEST:
			ChangeMenuTypeQuest();
			break;
			
		case FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND:
			ChangeMenuTypeFriend();
			break;
		
		case FOOTER_MENU_TYPE.FOOTER_MENU_UNITS:
			ChangeMenuTypeUnit();
			break;
			
		case FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH:
			ChangeMenuTypeGacha();
			break;
			
		case FOOTER_MENU_TYPE.FOOTER_MENU_SHOP:
			ChangeMenuTypeShop();
			break;
					
		case FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS:
			ChangeMenuTypeOthers();
			break;
		}
	}

	/**
	 * フッター操作:デフォルト
	 */
	public void ChangeMenuTypeNone()
	{
		// Hides the highlight directly and clears the child list to no category.
		UnityUtil.SetObjectEnabledOnce(m_FooterSelect.gameObject, false);
		if (m_FooterChildMenuList != null)
		{
			m_FooterChildMenuList.RequestShowListType(FOOTER_MENU_TYPE.FOOTER_MENU_NONE);
		}
	}

	/**
	 * フッター操作:クエスト
	 */
	public void ChangeMenuTypeQuest()
	{
		// Moves the highlight onto the quest button's collider, then shows the quest list and
		// refreshes its badge.
		SetupMenuSelecter(LINKER_BTN_QUEST);
		if (m_FooterChildMenuList != null)
		{
			m_FooterChildMenuList.RequestShowListType(FOOTER_MENU_TYPE.FOOTER_MENU_QUEST);
			UpdateQuestChildMenuInfo();
		}
	}

	/// <summary>
	/// Sets the achievement list item's badge from ResidentParam.m_AchievementRewardCnt; if the
	/// list has no such item, nothing is set.
	/// </summary>
	public void UpdateQuestChildMenuInfo()
	{
		//今日の課題
		MainMenuPartsFooterChildMenu pItem = null;

		pItem = m_FooterChildMenuList.GetSelectSeqMenuItem(MAINMENU_SEQ.SEQ_QUEST_SELECT_ACHIEVEMENT_LIST);
		if(pItem != null){
			int nShowCnt = ResidentParam.m_AchievementRewardCnt;
			pItem.SetBatchRequest(nShowCnt);
		}
	}

	/**
	 * フッター操作:フレンド
	 */
	public void ChangeMenuTypeFriend()
	{
		// Shows the friend list and refreshes its present and request badges.
		SetupMenuSelecter(LINKER_BTN_FRIEND);
		if (m_FooterChildMenuList != null)
		{
			m_FooterChildMenuList.RequestShowListType(FOOTER_MENU_TYPE.FOOTER_MENU_FRIEND);
			UpdateFriendChildMenuInfo();
		}
	}

	/// <summary>
	/// Reads UserDataAdmin.Instance directly, so the UserDataAdmin singleton must exist when this
	/// is called.
	/// </summary>
	public void UpdateFriendChildMenuInfo()
	{
		//プレゼント
		{
			// Counts the non-null entries of the present list; a null list gives 0, so the badge
			// is cleared rather than left as it was.
			uint unCount = 0;
			if (Singleton<UserDataAdmin>.Instance.m_StructPresentList != null)
			{
				for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length; i ++)
				{
					if (Singleton<UserDataAdmin>.Instance.m_StructPresentList[i] == null) { continue; }
					unCount ++;
				}
			}

			MainMenuPartsFooterChildMenu pItem = null;
			pItem = m_FooterChildMenuList.GetSelectSeqMenuItem(MAINMENU_SEQ.SEQ_FRIEND_INFO);
			if(pItem != null){
				pItem.SetBatchRequest((int)unCount);
			}
		}

		//フレンド申請
		{
			// Counts requests in each direction: friend_state 2 goes to the wait-me badge, 1 to
			// the wait-him badge, and 0, 3 and 4 add nothing, as does any other value.
			uint unFriendWaitMeCount = 0;
			uint unFriendWaitHimCount = 0;
			if (Singleton<UserDataAdmin>.Instance.m_StructFriendList != null)
			{
				for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructFriendList.Length; i ++)
				{
					if (Singleton<UserDataAdmin>.Instance.m_StructFriendList[i] == null) { continue; }

					switch(Singleton<UserDataAdmin>.Instance.m_StructFriendList[i].friend_state)
					{
					case 0:	//ステータスなし　（フレンドフォロワーのみ　なので基本このデータは送られてこない)
						break;
						
					case 2:	//フレンド申請を受領
						unFriendWaitMeCount ++;
						break;
						
					case 1:	//フレンド申請中
						unFriendWaitHimCount ++;
						break;
						
					case 3:	//フレンド
						break;
						
					case 4:	//フォロワー
						break;
					}		
				}
			}

			MainMenuPartsFooterChildMenu pItem = null;
			pItem = m_FooterChildMenuList.GetSelectSeqMenuItem(MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_ME);
			if(pItem != null){
				pItem.SetBatchRequest((int)unFriendWaitMeCount);
			}

			pItem = m_FooterChildMenuList.GetSelectSeqMenuItem(MAINMENU_SEQ.SEQ_FRIEND_LIST_WAIT_HIM);
			if(pItem != null){
				pItem.SetBatchRequest((int)unFriendWaitHimCount);
			}
		}
	}

	/**
	 * フッター操作:ユニット
	 */
	public void ChangeMenuTypeUnit()
	{
		// Shows the unit list and refreshes its event labels.
		SetupMenuSelecter(LINKER_BTN_UNIT);
		if (m_FooterChildMenuList != null)
		{
			m_FooterChildMenuList.RequestShowListType(FOOTER_MENU_TYPE.FOOTER_MENU_UNITS);
			UpdateUnitChildMenuInfo();
		}
	}

	/// <summary>
	/// Rebuilds the event text on the buildup, evolve and link items: beginner boost labels first,
	/// then at most one skill level up event on the buildup item.
	/// </summary>
	public void UpdateUnitChildMenuInfo()
	{
		MainMenuPartsFooterChildMenu pItemBuildup	= m_FooterChildMenuList.GetSelectSeqMenuItem(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2);
		MainMenuPartsFooterChildMenu pItemEvolve	= m_FooterChildMenuList.GetSelectSeqMenuItem(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
		MainMenuPartsFooterChildMenu pItemLink		= m_FooterChildMenuList.GetSelectSeqMenuItem(MAINMENU_SEQ.SEQ_PARTY_LINK);

		// Clears old event text first, so a boost or event that has ended leaves no stale label.
		if (pItemBuildup != null) { pItemBuildup.ClearEventText(); }
		if (pItemEvolve != null) { pItemEvolve.ClearEventText(); }
		if (pItemLink != null) { pItemLink.ClearEventText(); }

		//出血大サービス
		if (MainMenuParam.m_BeginnerBoost != null) {
			string	strEventLabelCoin = null;
			string	strEventLabelStamina = null;
			// A boost field of 100 means no change and gives no label; any other value formats the
			// value returned by MasterDataUtil into the text. Evolve can get both the coin and the
			// stamina label.
			if (MainMenuParam.m_BeginnerBoost.boost_build_money != 100) {
				strEventLabelCoin = string.Format(GameTextUtil.GetText("BEGINNER_BOOST_USE_COIN_LABEL"), MasterDataUtil.GetBeginnerBoostDrawBuildMoney(ref MainMenuParam.m_BeginnerBoost));
			}
			if (MainMenuParam.m_BeginnerBoost.boost_stamina_use != 100) {
				strEventLabelStamina = string.Format(GameTextUtil.GetText("BEGINNER_BOOST_USE_STAMINA_LABEL"), MasterDataUtil.GetBeginnerBoostDrawStamina(ref MainMenuParam.m_BeginnerBoost));
			}
			if (pItemBuildup != null){
				if (strEventLabelCoin != null) { pItemBuildup.SetEventText(strEventLabelCoin, string.Empty); }
			}
			if (pItemEvolve != null){
				if (strEventLabelCoin != null) { pItemEvolve.SetEventText(strEventLabelCoin, string.Empty); }
				if (strEventLabelStamina != null) { pItemEvolve.SetEventText(strEventLabelStamina, string.Empty); }
			}
			if (pItemLink != null){
				if (strEventLabelCoin != null) { pItemLink.SetEventText(strEventLabelCoin, string.Empty); }
			}
		}
		//==================================						
		//	スキルレベルアップ率イベント
		//==================================
		MasterDataEvent pEvent = null;
		// Reset before the lookup, so the field stays 0 when no event is chosen or the tutorial is
		// running.
		MainMenuParam.m_BlendBuildEventSLV = 0;
		//イベント内容に限らず、開催中の一番上にある物を取ります
		if (pEvent == null) { pEvent = MasterDataUtil.GetMasterDataEventFromID(111700); }
		// Looks the IDs up from 111700 down to 111100 and keeps the first non-null result, so when
		// several are returned, the highest ID wins.
		if (pEvent == null) { pEvent = MasterDataUtil.GetMasterDataEventFromID(111600); }
		if (pEvent == null) { pEvent = MasterDataUtil.GetMasterDataEventFromID(111500); }
		if (pEvent == null) { pEvent = MasterDataUtil.GetMasterDataEventFromID(111400); }
		if (pEvent == null) { pEvent = MasterDataUtil.GetMasterDataEventFromID(111300); }
		if (pEvent == null) { pEvent = MasterDataUtil.GetMasterDataEventFromID(111200); }
		if (pEvent == null) { pEvent = MasterDataUtil.GetMasterDataEventFromID(111100); }
		// While the tutorial is unfinished, any found event is dropped and no label is shown.
		if((Singleton<TutorialManager>.Instance != null)
		&& (!Singleton<TutorialManager>.Instance.TutorialChkAllFinish()))
		{
			pEvent = null;
		}
		if (pEvent != null)
		{
			// Publishes the chosen event ID through MainMenuParam.m_BlendBuildEventSLV for other
			// code to read.
			MainMenuParam.m_BlendBuildEventSLV = pEvent.event_id;

			// 終了日時を作成
			System.DateTime dtEnd  = TimeUtil.GetDateTime(pEvent.timing_end);
			// Remaining time is the event end minus the current server-managed time, formatted as
			// a countdown string.
			System.TimeSpan dtEndTime = dtEnd - Singleton<TimeManager>.Instance.m_TimeNow;
			string	strTimeDraw = TimeUtil.GetCountDownMessage(dtEndTime);

			string	strEventLabel = string.Empty;

			// Maps each event ID to the multiplier text put into UNIT_ROOT_SLVUP_RATE, e.g. 111200
			// formats "2" and 111700 formats "10"; an ID with no case leaves the label empty.
			switch(pEvent.event_id)
			{
			case 111100:
				strEventLabel = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "1.5");
				break;
				
			case 111200:
				strEventLabel = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "2");
				break;
				
			case 111300:
				strEventLabel = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "2.5");
				break;
				
			case 111400:
				strEventLabel = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "3");
				break;
				
			case 111500:
				strEventLabel = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "4");
				break;
				
			case 111600:
				strEventLabel = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "5");
				break;
					
			case 111700:
				strEventLabel = string.Format(GameTextUtil.GetText("UNIT_ROOT_SLVUP_RATE"), "10");
				break;
			}
			if (pItemBuildup != null) { pItemBuildup.SetEventText(strEventLabel, strTimeDraw); }

		}
	}

	/**
	 * フッター操作:スクラッチ
	 */
	public void ChangeMenuTypeGacha() {
		// Shows the scratch list only; its tab contents are filled by PageSwitchGachaMenu when the
		// gacha button is tapped.
		SetupMenuSelecter(LINKER_BTN_GACHA);
		if (m_FooterChildMenuList != null) {
			m_FooterChildMenuList.RequestShowListType (FOOTER_MENU_TYPE.FOOTER_MENU_SCRATCH);
		}
	}

	/// <summary>
	/// Fills the gacha tabs (one per entry of the active gacha list), picks which tab to open, and
	/// queues the switch to it on MainMenuManager. It also clears the MainMenuParam gacha hand-off
	/// fields.
	/// </summary>
	public void PageSwitchGachaMenu ()
	{
		// Entry i of both arrays belongs to tab i; the loops below write into these arrays in
		// place.
		MasterDataGacha[] pAllGachaArray = MasterDataUtil.GetTopPriorityActiveGachaMasterList ();
		uint[] pAllGachaCountArray = MasterDataUtil.GetGachaCountMasterList ();

		// During the tutorial, one fixed gacha from the master data is forced onto its own tab.
		MasterDataGacha pTargetGachaMaster = null;
		if ((Singleton<TutorialManager>.Instance != null) && (!Singleton<TutorialManager>.Instance.TutorialChkAllFinish ())) {
			pTargetGachaMaster = MasterDataUtil.GetGachaParamFromID (10);
		}

		if (pTargetGachaMaster != null) {
			int nType = MasterDataUtil.ConvertGachaMasterToTabNum (pTargetGachaMaster);
			// With a tutorial gacha on tab nType, earlier tabs keep their gacha with a zero badge,
			// tab nType gets the tutorial gacha and its count, and later tabs are cleared. For
			// example, nType 1 with three tabs gives tab0 kept with badge 0, tab1 the tutorial
			// gacha, and tab2 empty.
			for (int i = 0; i < pAllGachaArray.Length; i++) {
				//ガチャがあるのであれば、開催していなくても表示
				if (nType == i) {
					pAllGachaArray [i] = pTargetGachaMaster;
					pAllGachaCountArray [i] = MasterDataUtil.GetGachaCountFromMaster (pTargetGachaMaster);
				} else {
					pAllGachaCountArray [i] = 0;
				}
				//ガチャ以降は消しておく
				if (nType < i) {
					// Both the array and the count are cleared after the tab update above, so
					// later tabs end up empty and without a badge.
					pAllGachaArray [i] = null;
					pAllGachaCountArray [i] = 0;
				}
			}
		}

		MasterDataGacha	pNextGacha	= null;
		// TAB1 + i relies on the gacha tab sequence values being consecutive, so tab i maps to
		// SEQ_GACHA_TAB1 + i.
		for (int i = 0; i < pAllGachaArray.Length; i++) {
			//メニューを反映
			MAINMENU_SEQ menuSeq = MAINMENU_SEQ.SEQ_GACHA_TAB1 + (int)i;				//本来はTAB1〜

			// An empty tab is disabled, grayed, captioned with the coming-soon text and given a
			// zero badge.
			if (pAllGachaArray [i] == null) {
				m_FooterChildMenuList.RequestButtonBaseEnable (menuSeq, false);
				m_FooterChildMenuList.RequestButtonBaseColor (menuSeq, ColorUtil.COLOR_GRAY);
				m_FooterChildMenuList.RequestButtonMessage (menuSeq, GameTextUtil.GetText ("SCRATCH_ROOT_TYPE_COMING"));
				m_FooterChildMenuList.RequestShowBatch (menuSeq, 0);
			} else {
				m_FooterChildMenuList.RequestButtonBaseEnable (menuSeq, true);
				m_FooterChildMenuList.RequestButtonMessage (menuSeq, pAllGachaArray [i].tab_name);
				m_FooterChildMenuList.RequestButtonBaseColor (menuSeq, ColorUtil.COLOR_WHITE);

				m_FooterChildMenuList.RequestShowBatch (menuSeq, (int)pAllGachaCountArray [i]);

				// Tracks the filled tab with the highest priority_show as the default to open; on
				// a tie, the earlier tab is kept because the comparison is strict.
				if (pNextGacha == null) {
					pNextGacha = pAllGachaArray [i];
				} else if (pNextGacha.priority_show < pAllGachaArray [i].priority_show) {
					pNextGacha = pAllGachaArray [i];
				}
			}
		}

		//ガチャを引いた直後はそのページを開く
		if (MainMenuParam.m_GachaPlayed == true
		&& (MainMenuParam.m_GachaTabSeq == MAINMENU_SEQ.SEQ_GACHA_TAB1 || MainMenuParam.m_GachaTabSeq == MAINMENU_SEQ.SEQ_GACHA_TAB2 || MainMenuParam.m_GachaTabSeq == MAINMENU_SEQ.SEQ_GACHA_TAB3)) {
			// Right after a gacha was played, the same tab (TAB1 to TAB3) is reopened and
			// highlighted, skipping every other choice below.
			m_FooterChildMenuList.RequestButtonBaseColor (MainMenuParam.m_GachaTabSeq, ColorUtil.COLOR_PURPLE);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest (MainMenuParam.m_GachaTabSeq, false);
		} else {
			//直接IDを指定されている
			if (MainMenuParam.m_GachaDirectSelectGachaID != 0) {
				// A directly requested gacha ID overrides the priority choice only if it exists
				// and passes the active check. The ID is cleared either way, so it is used once.
				MasterDataGacha pDirectGacha = MasterDataUtil.GetGachaParamFromID (MainMenuParam.m_GachaDirectSelectGachaID);
				if (pDirectGacha != null) {
					if (MasterDataUtil.CheckActiveGachaMaster (pDirectGacha)) {		//開催中
						pNextGacha = pDirectGacha;
					}
				}
				MainMenuParam.m_GachaDirectSelectGachaID = 0;
			}

			// The tutorial gacha takes precedence over both the priority pick and a direct
			// request.
			if (pTargetGachaMaster != null) {
				pNextGacha = pTargetGachaMaster;
			}

			if (pNextGacha != null) {
				int nType = MasterDataUtil.ConvertGachaMasterToTabNum (pNextGacha);
				// A negative tab number from the conversion queues no switch at all.
				if (nType >= 0) {
					MAINMENU_SEQ menuSeq = MAINMENU_SEQ.SEQ_GACHA_TAB1 + nType;

					m_FooterChildMenuList.RequestButtonBaseColor (menuSeq, ColorUtil.COLOR_PURPLE);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest (menuSeq, false);
				}
			} else {
				// With no gacha on any tab, TAB1 is selected but grayed, the caption is cleared,
				// and the gacha list screen opens with no list item.
				ChangeFooterChildMenuInfo (MAINMENU_SEQ.SEQ_GACHA_TAB1);
				m_FooterChildMenuList.RequestButtonBaseColor (MAINMENU_SEQ.SEQ_GACHA_TAB1, ColorUtil.COLOR_GRAY);
				MainMenuFixPlayerParam.CaptionRequest (MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_SCRATCH, string.Empty);
				MainMenuParam.m_GachaTabSeq = MAINMENU_SEQ.SEQ_GACHA_TAB1;
				MainMenuParam.m_GachaListItem = null;
				Singleton<MainMenuManager>.Instance.AddSwitchRequest (MAINMENU_SEQ.SEQ_GACHA_LIST, false);
			}
		}
		//フラグ系を一応クリア
		MainMenuParam.m_GachaPlayed = false;
		// SEQ_MAX serves as the no-tab value, so the played-tab check above fails on the next call
		// unless it is set again.
		MainMenuParam.m_GachaTabSeq = MAINMENU_SEQ.SEQ_MAX;
	}

	/**
	 * フッター操作:ショップ
	 */
	public void ChangeMenuTypeShop()
	{
		// Moves the highlight onto the shop button and shows the shop list.
		SetupMenuSelecter(LINKER_BTN_SHOP);
		if (m_FooterChildMenuList != null)
		{
			m_FooterChildMenuList.RequestShowListType(FOOTER_MENU_TYPE.FOOTER_MENU_SHOP);
		}
	}

	/**
	 * フッター操作:その他
	 */
	public void ChangeMenuTypeOthers()
	{
		// Moves the highlight onto the others button and shows its list.
		SetupMenuSelecter(LINKER_BTN_MENU);
		if (m_FooterChildMenuList != null)
		{
			m_FooterChildMenuList.RequestShowListType(FOOTER_MENU_TYPE.FOOTER_MENU_OTHERS);
		}
	}

	//リンクの表示・セットアップをする
	private void SetupMenuSelecter(int linkerObjectID)
	{
		// The highlight is placed at the button collider's local position and sized to the
		// collider's x and y; a button without a BoxCollider hides the highlight instead.
		BoxCollider pCollider = m_LinkerObject[linkerObjectID].GetComponent<BoxCollider>();
		if(pCollider != null)
		{
			Vector3 vPos = pCollider.gameObject.transform.localPosition;
			Vector2 vOrigin = new Vector2(vPos.x, vPos.y);
			Vector2 vSize = new Vector2(pCollider.size.x, pCollider.size.y);
			UnityUtil.SetObjectEnabledOnce(m_FooterSelect.gameObject, true);
			m_FooterSelect.SetSelect(vOrigin, vSize);
		} else {
			UnityUtil.SetObjectEnabledOnce(m_FooterSelect.gameObject, false);
		}
	}
	
	/// <summary>
	/// Selects a child list button by sequence and, only when the list accepts the selection,
	/// switches the footer to the category that owns that sequence.
	/// </summary>
	public void ChangeFooterChildMenuInfo(MAINMENU_SEQ eChangeSeq){
		if (m_FooterChildMenuList != null){
			 if (m_FooterChildMenuList.SetButtonSelect(eChangeSeq, true)) {
				FOOTER_MENU_TYPE eType = m_FooterChildMenuList.IsSeqType(eChangeSeq);
				ChangeMenuType(eType);
			}
		}
	}

	//メインメニュー操作:クエスト
	public void SelectLinkerQuest()
	{
		// Each footer tap except Others sets m_DialogDateChange before queuing its screen switch.
		MainMenuParam.m_DialogDateChange = true;
		
		// With a saved area category selection, the quest select screen opens if any area category
		// is playable; otherwise, or with no saved selection, the story area screen opens.
		if (MainMenuParam.m_QuestSelectAreaCateTypeSave != null
			&& MainMenuParam.m_QuestSelectAreaCateTypeSave.Length > 0) {
			
			//プレイできるクエストがないか？
			bool bQuestPlay = false;
			for (int i = 0; i < MainMenuParam.m_QuestAreaCateType.Length; i++) {
				if (MainMenuUtil.ChkQuestPlayableFmAreaCateType (MainMenuParam.m_QuestAreaCateType [i], 0)) {
					bQuestPlay = true;
					break;
				}
			}
			if (bQuestPlay == false) {
				Singleton<MainMenuManager>.Instance.AddSwitchRequest (MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
			} else {
				// Resets the direct quest ID and the previous page, and sets the saved-selection
				// flag before queuing quest select, so that screen starts from the saved
				// categories.
				MainMenuParam.m_QuestAreaDirectSerectQuestId = 0;
				MainMenuParam.m_QuestBeforePage = MAINMENU_SEQ.SEQ_INIT;
				MainMenuParam.m_QuestSaveSelectFlg = true;
				
				Singleton<MainMenuManager>.Instance.AddSwitchRequest (MAINMENU_SEQ.SEQ_QUEST_SELECT, false);
			}
		} else {
			Singleton<MainMenuManager>.Instance.AddSwitchRequest (MAINMENU_SEQ.SEQ_QUEST_SELECT_AREA_STORY, false);
		}
		// Every footer tap plays the shared OK sound followed by that category's voice line.
		SoundUtil.PlaySE(SEID.SE_MENU_OK);
		SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_FOOT_QUEST);
	}

	//メインメニュー操作:ユニット
	public void SelectLinkerUnit()
	{
		MainMenuParam.m_DialogDateChange = true;

		// The unit button always opens the party form screen.
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_FORM2, false);	//パーティ編成

		SoundUtil.PlaySE(SEID.SE_MENU_OK);
		SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_FOOT_UNIT);
	}
	
	//メインメニュー操作:フレンド
	public void SelectLinkerFriend()
	{
		// The friend button always opens the friend list screen.
		MainMenuParam.m_DialogDateChange = true;
		
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_LIST, false);
		SoundUtil.PlaySE(SEID.SE_MENU_OK);
		SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_FOOT_FRIEND);
	}

	//メインメニュー操作:スクラッチ
	public void SelectLinkerGacha()
	{
		// Unlike the other buttons, the gacha button does not queue a fixed screen;
		// PageSwitchGachaMenu picks the tab and queues the switch.
		MainMenuParam.m_DialogDateChange = true;
		
		//nextはAddSwitch側でやると、メインメニューの後でnextがかかるので、こっち側でかける
		PageSwitchGachaMenu ();
		SoundUtil.PlaySE(SEID.SE_MENU_OK);
		SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_FOOT_SCRATCH);
	}
	
	//メインメニュー操作:ショップ
	public void SelectLinkerShop()
	{
		// The shop button always opens the shop root screen.
		MainMenuParam.m_DialogDateChange = true;
		
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SHOP_ROOT, false);
		SoundUtil.PlaySE(SEID.SE_MENU_OK);
		SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_FOOT_SHOP);
	}
	
	//メインメニュー操作:その他
	public void SelectLinkerOthers()
	{
		// The others button opens the others info screen and, unlike the other buttons, leaves
		// m_DialogDateChange unchanged.
		Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OTHERS_INFO, false);
		SoundUtil.PlaySE(SEID.SE_MENU_OK);
		SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_FOOT_OTHERS);
	}
}
