/*
 * Drives the menu page for an evolution quest: it lists every quest in the area of the quest
 * chosen for the pending evolution, and shows that quest's details, boss and pickup enemies,
 * stamina, cost and any bonus. Start caches the page's child nodes once, and PageSwitchSetting
 * rebuilds all displayed data each time the page becomes active, reading MainMenuParam and master
 * data and writing the area amend percentages back into MainMenuParam. Update then runs every
 * frame: it handles the back action, the Detail/Story tab switch and the start button, gated by
 * the evolution-quest tutorial steps. SearchQuestBoss and SearchQuestPickup walk the quest floor
 * table from its end to choose enemy character ids for the icons.
 */
using UnityEngine;
using System;

/*---------------------------------------------------*/
//								進化クエスト
/*---------------------------------------------------*/
public class MainMenuSeqPartyEvolveQuest : MainMenuSeq
{
	//-------------------------------------------------
	//	const
	//-------------------------------------------------
	private const int Linker_Back = 0;
	/// <summary>
	/// Indices into m_Linker, the tappable nodes that Update compares against touch results;
	/// Linker_Max (5) sizes the array.
	/// </summary>
	private const int Linker_Quest_On = Linker_Back + 1;
	private const int Linker_Quest_Off = Linker_Quest_On + 1;
	private const int Linker_Window_Detail = Linker_Quest_Off + 1;
	private const int Linker_Window_Story = Linker_Window_Detail + 1;
	private const int Linker_Max = Linker_Window_Story + 1;

	/// <summary>
	/// Indices into m_Object, 0 to 12, so Object_Max is 13. Start fills only the first ten; the
	/// three Beginner indices are used only with m_BeginnerLabelSwitch, which shares this index
	/// space.
	/// </summary>
	private const int Object_Area_Name = 0;
	private const int Object_Quest_SerialNum = Object_Area_Name + 1;
	private const int Object_Quest_Story = Object_Quest_SerialNum + 1;
	private const int Object_Quest_Floor = Object_Quest_Story + 1;
	private const int Object_Quest_Stamina = Object_Quest_Floor + 1;
	private const int Object_Quest_Name = Object_Quest_Stamina + 1;
	private const int Object_Quest_Cost = Object_Quest_Name + 1;
	private const int Object_Quest_Type_Limited = Object_Quest_Cost + 1;
	private const int Object_Quest_Type_Normal = Object_Quest_Type_Limited + 1;
	private const int Object_Quest_Elem = Object_Quest_Type_Normal + 1;
	private const int Object_Quest_Stamina_Beginner = Object_Quest_Elem + 1;
	private const int Object_Quest_Cost_Beginner = Object_Quest_Stamina_Beginner + 1;
	private const int Object_Quest_Bonus_Beginner = Object_Quest_Cost_Beginner + 1;
	private const int Object_Max = Object_Quest_Bonus_Beginner + 1;

	/// <summary>
	/// Tab states passed to WindowSwitch; Window_None leaves both tab panes as they are.
	/// </summary>
	private const int Window_None = -1;
	private const int Window_Detail = 0;
	private const int Window_Story = Window_Detail + 1;
	private const int Window_Max = Window_Story + 1;

	/// <summary>
	/// Slot 0 is the large boss icon and slots 1 to 5 the pickup icons, so Enemy_Max is 6 and the
	/// pickup arrays built from it have Enemy_Max-1 = 5 entries.
	/// </summary>
	private const int Enemy_Boss = 0;
	private const int Enemy_Pick_1 = Enemy_Boss + 1;
	private const int Enemy_Pick_2 = Enemy_Pick_1 + 1;
	private const int Enemy_Pick_3 = Enemy_Pick_2 + 1;
	private const int Enemy_Pick_4 = Enemy_Pick_3 + 1;
	private const int Enemy_Pick_5 = Enemy_Pick_4 + 1;
	private const int Enemy_Max = Enemy_Pick_5 + 1;

	//-------------------------------------------------
	//	member
	//-------------------------------------------------
	private GameObject[] m_QuestObject = null;
	private MainMenuPartsCharaIcon[] m_QuestObjectParts = null;
	/// <summary>
	/// The scroll panel node; Start adds a DraggablePanelMoveCheck to it only if the node exists.
	/// </summary>
	private GameObject m_DraggablePanelObj = null;
	private DraggablePanelMoveCheck m_DraggablePanelChk = null;

	private GameObject[] m_Linker = new GameObject[Linker_Max];
	private GameObject[] m_Object = new GameObject[Object_Max];
	private GameObject m_WindowCurrentDetail = null;
	private GameObject m_WindowCurrentStory = null;
	/// <summary>
	/// Last tab passed to WindowSwitch; it is set even when the value is not a known tab.
	/// </summary>
	private int m_WindowNow = Window_None;

	private GameObject[] m_QuestEnemy = new GameObject[Enemy_Max];
	private MainMenuPartsCharaIcon[] m_QuestEnemyParts = new MainMenuPartsCharaIcon[Enemy_Max];

	/// <summary>
	/// Sized by Object_Max but only the three Beginner indices are filled, and each stays null if
	/// its node is missing, so every use checks for null.
	/// </summary>
	private CtrUILabelSwitch[] m_BeginnerLabelSwitch = new CtrUILabelSwitch[Object_Max];

	/// <summary>
	/// Per-quest data holder; m_EnemyPickUp has five entries, one per pickup icon, and
	/// m_EnemyBossID starts at 1, the same fallback SearchQuestBoss returns.
	/// </summary>
	public class QuestParam
	{
		public uint m_QuestFloor = 0;
		public bool m_QuestClear = false;
		public bool m_QuestPlayable = false;
		public uint m_MasterDataAccess = 0;
		public uint m_MasterDataFixID = 0;
		public uint m_EnemyBossID = 1;
		public uint[] m_EnemyPickUp = new uint[5];
	};

	//-------------------------------------------------
	//	method
	//-------------------------------------------------
	///<summary>
	///生成して最初に通る
	///</summary>
	protected override void Start()
	{
		// Base setup runs first so the sequence is initialised before its child nodes are looked
		// up.
		base.Start();

		// Both tab panes are cached here; WindowSwitch only toggles these two references.
		m_WindowCurrentDetail = UnityUtil.GetChildNode(this.gameObject, "TabWindowDetail");
		m_WindowCurrentStory = UnityUtil.GetChildNode(this.gameObject, "TabWindowStory");

		m_Linker[Linker_Back] = UnityUtil.GetChildNode(this.gameObject, "PageTitle");
		m_Linker[Linker_Quest_On] = UnityUtil.GetChildNode(this.gameObject, "ButtonQuestStartOn");
		m_Linker[Linker_Quest_Off] = UnityUtil.GetChildNode(this.gameObject, "ButtonQuestStartOff");
		m_Linker[Linker_Window_Detail] = UnityUtil.GetChildNode(this.gameObject, "SwitchTabDetail");
		m_Linker[Linker_Window_Story] = UnityUtil.GetChildNode(this.gameObject, "SwitchTabStory");

		m_Object[Object_Area_Name] = UnityUtil.GetChildNode(this.gameObject, "AreaName");
		m_Object[Object_Quest_SerialNum] = UnityUtil.GetChildNode(this.gameObject, "MarkAreaName");
		m_Object[Object_Quest_Story] = UnityUtil.GetChildNode(this.gameObject, "LavelQuestStory");
		m_Object[Object_Quest_Floor] = UnityUtil.GetChildNode(this.gameObject, "LabelFloor");
		m_Object[Object_Quest_Stamina] = UnityUtil.GetChildNode(this.gameObject, "LabelStamina");
		m_Object[Object_Quest_Name] = UnityUtil.GetChildNode(this.gameObject, "LavelQuestName");
		m_Object[Object_Quest_Cost] = UnityUtil.GetChildNode(this.gameObject, "LavelQuestCost");
		m_Object[Object_Quest_Elem] = UnityUtil.GetChildNode(this.gameObject, "WindowElem");
		m_Object[Object_Quest_Type_Limited] = UnityUtil.GetChildNode(this.gameObject, "AreaTypeLimited");
		m_Object[Object_Quest_Type_Normal] = UnityUtil.GetChildNode(this.gameObject, "AreaTypeNormal");

		m_QuestEnemy[Enemy_Boss] = UnityUtil.GetChildNode(this.gameObject, "BossCharaIcon");
		m_QuestEnemy[Enemy_Pick_1] = UnityUtil.GetChildNode(this.gameObject, "EnemyChara1");
		m_QuestEnemy[Enemy_Pick_2] = UnityUtil.GetChildNode(this.gameObject, "EnemyChara2");
		m_QuestEnemy[Enemy_Pick_3] = UnityUtil.GetChildNode(this.gameObject, "EnemyChara3");
		m_QuestEnemy[Enemy_Pick_4] = UnityUtil.GetChildNode(this.gameObject, "EnemyChara4");
		m_QuestEnemy[Enemy_Pick_5] = UnityUtil.GetChildNode(this.gameObject, "EnemyChara5");

		// The six enemy nodes are used without a null check, so the page's hierarchy must contain
		// all of them.
		m_QuestEnemyParts[Enemy_Boss] = m_QuestEnemy[Enemy_Boss].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[Enemy_Pick_1] = m_QuestEnemy[Enemy_Pick_1].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[Enemy_Pick_2] = m_QuestEnemy[Enemy_Pick_2].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[Enemy_Pick_3] = m_QuestEnemy[Enemy_Pick_3].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[Enemy_Pick_4] = m_QuestEnemy[Enemy_Pick_4].AddComponent<MainMenuPartsCharaIcon>();
		m_QuestEnemyParts[Enemy_Pick_5] = m_QuestEnemy[Enemy_Pick_5].AddComponent<MainMenuPartsCharaIcon>();

		// The boss icon uses the 105 size and the five pickups the 080 size.
		m_QuestEnemyParts[Enemy_Boss].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_105;
		m_QuestEnemyParts[Enemy_Pick_1].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		m_QuestEnemyParts[Enemy_Pick_2].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		m_QuestEnemyParts[Enemy_Pick_3].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		m_QuestEnemyParts[Enemy_Pick_4].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_080;
		m_QuestEnemyParts[Enemy_Pick_5].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_080;

		m_DraggablePanelObj = UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel");
		if (m_DraggablePanelObj != null)
		{
			m_DraggablePanelChk = m_DraggablePanelObj.AddComponent<DraggablePanelMoveCheck>();
		}

		{
			// Each of the three beginner labels reuses an existing CtrUILabelSwitch if the node
			// has one and otherwise adds one by type name and fetches it again.
			GameObject tempObj = UnityUtil.GetChildNode( this.gameObject, "LabelStaminaBeginner" );
			if( tempObj != null ){
				m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner] = tempObj.GetComponent<CtrUILabelSwitch>();
				if( m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner] == null ){
					UnityUtil.AddComponent( tempObj, "CtrUILabelSwitch" );
					m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner] = tempObj.GetComponent<CtrUILabelSwitch>();
				}
				m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner].SetUILayoutOverwriteParam();
				m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner].SetColor( ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
				// Stamina and cost labels get the overwrite layout and IsFadeOne(true); the bonus
				// label below gets the default layout and no fade call.
				m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner].IsFadeOne(true);
			}

			tempObj = UnityUtil.GetChildNode( this.gameObject, "LavelQuestCostBeginner" );
			if( tempObj != null ){
				m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner] = tempObj.GetComponent<CtrUILabelSwitch>();
				if( m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner] == null ){
					UnityUtil.AddComponent( tempObj, "CtrUILabelSwitch" );
					m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner] = tempObj.GetComponent<CtrUILabelSwitch>();
				}
				m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner].SetUILayoutOverwriteParam();
				m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner].SetColor( ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
				m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner].IsFadeOne(true);
			}

			tempObj = UnityUtil.GetChildNode( this.gameObject, "AreaBonus" );
			if( tempObj != null ){
				m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner] = tempObj.GetComponent<CtrUILabelSwitch>();
				if( m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner] == null ){
					UnityUtil.AddComponent( tempObj, "CtrUILabelSwitch" );
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner] = tempObj.GetComponent<CtrUILabelSwitch>();
				}
				m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].SetUILayoutDefaultParam();
				m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].SetColor( ColorUtil.GetColor( APP_COLOR.LABEL_YELLOW ) );
			}
		}
	}

	///<summary>
	///ページ更新
	///</summary>
	public void Update()
	{
		//----
		if( PageSwitchUpdate() == false )
		{
			// ページ切り替え中
			return;
		}

		//----
		bool bTutorialWindow = false;
		// Both flags stay false when there is no TutorialManager or all tutorials are finished, so
		// back and start work normally outside the tutorial.
		bool bTutorialButtonAct = false;
		if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			// Either evolution-quest step queued as next is started here, so entering this page
			// during the tutorial begins the step on its first updated frame.
			if (Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5250_00_EVOL_QUEST_MSG ||
				Singleton<TutorialManager>.Instance.m_TutorialStepNext == TUTORIAL_STEP.STEP_NEW_5250_10_EVOL_QUEST_TAP)
			{
				Singleton<TutorialManager>.Instance.TutorialStepStart(Singleton<TutorialManager>.Instance.m_TutorialStepNext);
			}

			// Once the message step's layout is no longer active the step is ended and the rest of
			// this frame is skipped, so no tap can be handled in the same frame.
			if (!Singleton<TutorialManager>.Instance.TutorialLayoutActiveChk() && 
				Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5250_00_EVOL_QUEST_MSG)
			{
				Singleton<TutorialManager>.Instance.TutorialStepEnd();
				return;
			}

			// While a tutorial runs the back action is always blocked; the start button is blocked
			// too unless the current step is the tap step.
			bTutorialWindow = true;
			bTutorialButtonAct = true;
			if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5250_10_EVOL_QUEST_TAP)
			{
				bTutorialButtonAct = false;
			}
		}

		//----
		if( bTutorialWindow == false )
		{
			// ページ戻る
			bool bBackTrigger = false;
			// Back is taken from the hardware back button or from releasing a touch on the page
			// title that began on it (m_TouchObjectReleaseEqualTriger).
			if( Input2DManager.Instance.m_BackButonInputTrigger )
			{
				bBackTrigger = true;
			}
			if( (Input2DManager.Instance.m_TouchObjectRelease != null) && (Input2DManager.Instance.m_TouchObjectRelease == m_Linker[Linker_Back]) && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
			{
				bBackTrigger = true;
			}
			if( bBackTrigger )
			{
				// Returns to SEQ_PARTY_EVOLVE2 with the extra arguments false and true, unlike the
				// error exits in PageSwitchSetting, which pass only the sequence.
				Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2, false, true);
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
			}
		}

		//----
		if( Input2DManager.Instance.m_TouchObjectTriger != null )
		{
			// Tab switching reacts on touch-down, not release, and is not gated by the tutorial
			// flags.
			if( Input2DManager.Instance.m_TouchInputTriger )
			{
				if( Input2DManager.Instance.m_TouchObjectTriger == m_Linker[Linker_Window_Detail] )
				{
					WindowSwitch( Window_Detail );
					SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
				}
			}
			if( Input2DManager.Instance.m_TouchInputTriger )
			{
				if( Input2DManager.Instance.m_TouchObjectTriger == m_Linker[Linker_Window_Story] )
				{
					WindowSwitch( Window_Story );
					SoundUtil.PlaySE(SEID.SE_MM_A03_TAB);
				}
			}
		}

		//----
		if( bTutorialButtonAct == false )
		{
			if( Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null )
			{
				// The start button needs press and release on the same node, so dragging off it
				// cancels the start.
				if( Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
				{
					// クエスト開始
					if( Input2DManager.Instance.m_TouchObjectRelease == m_Linker[Linker_Quest_On] )
					{
						// Requests the quest confirmation sequence; during the tap tutorial step
						// that step is ended after the request.
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE_QUEST_FIX);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);

						if( Singleton<TutorialManager>.Instance != null &&
							Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5250_10_EVOL_QUEST_TAP)
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
						}
					}
				}
			}
		}
	}

	///<summary>
	///MainMenuParam.m_EvolMasterDataの使用
	///</summary>
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		// Base handling runs for both activation and deactivation; everything after this only runs
		// when the page is shown.
		base.PageSwitchSetting( bActive, bBack );

		if( ! bActive )
		{
			return;
		}

		//----
		MainMenuFixPlayerParam.UnderMsgRequest( Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_UNIT_EVO_QUEST") );

		// Each activation resets the view to the Detail tab.
		WindowSwitch( Window_Detail );

		//----
		if( m_QuestObject != null ){
			for( int ii = 0 ; ii < m_QuestObject.Length ; ii++ )
			{
				// Icons are detached before Destroy because Unity destroys objects at the end of
				// the frame; detached, they are no longer grid children when the new icons are
				// laid out below.
				if(m_QuestObject[ii]!=null){ m_QuestObject[ii].transform.parent = null; }
				UnityEngine.Object.Destroy(m_QuestObject[ii]);
				m_QuestObject[ii] = null;
			}
		}
		if( m_QuestObjectParts != null ){
			for( int ii = 0 ; ii < m_QuestObjectParts.Length ; ii++ )
			{
				m_QuestObjectParts[ii] = null;
			}
		}

		// All three evolution parameters must be set by the previous page; otherwise the page logs
		// and requests a return to SEQ_PARTY_EVOLVE2.
		if( MainMenuParam.m_EvolMasterData == null ||
			MainMenuParam.m_EvolQuestUnitBase == null ||
			MainMenuParam.m_EvolQuestUnitHelper == null )
		{
			Debug.LogError("Evol Param Error!!");
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
			return;
		}

		//	クエストデータ検索
		MasterDataQuest tMasterDataQuest = MasterDataUtil.GetQuestParamFromID(MainMenuParam.m_EvolMasterData.quest_id);
		if( tMasterDataQuest == null )
		{
			Debug.LogError("Quest MasterData ID Error!! - "+MainMenuParam.m_EvolMasterData.quest_id);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
			return;
		}

		MasterDataArea tMasterDataArea = MasterDataUtil.GetAreaParamFromID(tMasterDataQuest.area_id);
		if( tMasterDataArea == null )
		{
			Debug.LogError("Area MasterData ID Error!! - "+tMasterDataQuest.area_id);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_EVOLVE2);
			return;
		}

		UnityUtil.SetUILabelValue( m_Object[Object_Area_Name], tMasterDataArea.area_name );

		// area_element values 1 to 6 each pick a sprite; 7 and any unlisted value fall back to the
		// same sprite as 1.
		switch( tMasterDataArea.area_element )
		{
			case 1:
				UnityUtil.SetUIAtlasSprite( m_Object[Object_Quest_Elem], "chara_detail_elem_mu" ); break;
			case 2:
				UnityUtil.SetUIAtlasSprite( m_Object[Object_Quest_Elem], "chara_detail_elem_hi" ); break;
			case 3:
				UnityUtil.SetUIAtlasSprite( m_Object[Object_Quest_Elem], "chara_detail_elem_mizu" ); break;
			case 4:
				UnityUtil.SetUIAtlasSprite( m_Object[Object_Quest_Elem], "chara_detail_elem_hikari" ); break;
			case 5:
				UnityUtil.SetUIAtlasSprite( m_Object[Object_Quest_Elem], "chara_detail_elem_yami" ); break;
			case 6:
				UnityUtil.SetUIAtlasSprite( m_Object[Object_Quest_Elem], "chara_detail_elem_kaze" ); break;
			case 7:
				UnityUtil.SetUIAtlasSprite( m_Object[Object_Quest_Elem], "chara_detail_elem_mu" ); break;
			default:
				UnityUtil.SetUIAtlasSprite( m_Object[Object_Quest_Elem], "chara_detail_elem_mu" ); break;
		}

		// Type 1 is a normal area and shows the Normal object; any other type shows the Limited one.
		// The two objects are always toggled as a pair, so exactly one of them is visible.
		if( tMasterDataArea.type == 1 )
		{
			// 通常
			UnityUtil.SetObjectEnabled( m_Object[Object_Quest_Type_Normal], true );
			UnityUtil.SetObjectEnabled( m_Object[Object_Quest_Type_Limited], false );
		}
		else
		{
			// 期間限定
			UnityUtil.SetObjectEnabled( m_Object[Object_Quest_Type_Normal], false );
			UnityUtil.SetObjectEnabled( m_Object[Object_Quest_Type_Limited], true );
		}

		//------
		int nQuestSerialNum = 0;

		//エリア内のクエストを調べる
		TemplateList<int> tHitQuestList = new TemplateList<int>();
		// Holds indices into m_MasterDataQuest, not quest ids; Alloc(16) is an initial capacity,
		// not a limit.
		tHitQuestList.Alloc(16);
		tHitQuestList.Clear();

		// Collects the area's quests in master table order. The serial number is the list size
		// right after the selected quest is added, so it is 1-based: if the selected quest is the
		// third match, nQuestSerialNum is 3; it stays 0 if the quest is never matched.
		for( int ii = 0 ; ii < Singleton<MasterDataManager>.Instance.m_MasterDataQuest.Length ; ii++ ) 
		{
			MasterDataQuest tMQuestIn = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[ii];
			if( tMQuestIn == null ){ continue; }
			if( tMQuestIn.area_id != tMasterDataArea.fix_id ){ continue; }
			tHitQuestList.Add( ii );

			if( tMQuestIn.fix_id == tMasterDataQuest.fix_id ){
				nQuestSerialNum = tHitQuestList.m_BufferSize;
			}
		}

		// With no quests in the area the page stops here, before the start buttons at the end are
		// set.
		if( tHitQuestList.m_BufferSize <= 0 )
		{
			// Quest非存在
			Debug.LogError("Area Assign Quest None!! - "+tMasterDataArea.fix_id);
			return;
		}

		// 100 is the neutral value for every amend; the bonus label below only reacts to values
		// other than 100.
		MainMenuParam.m_EvolQuestSelectAreaAmendStamina = 100;
		MainMenuParam.m_EvolQuestSelectAreaAmendEXP = 100;
		MainMenuParam.m_EvolQuestSelectAreaAmendCoin = 100;
		MainMenuParam.m_EvolQuestSelectAreaAmendDrop = 100;
		MainMenuParam.m_EvolQuestSelectAreaAmendTicket = 100;

		uint unStamina = 0;
		if( tMasterDataQuest != null ){
			unStamina = (uint)tMasterDataQuest.quest_stamina;
		}
		// A beginner boost converts the stamina cost and overrides the stamina and coin amends,
		// and it also disables the area amend scan below.
		if( MainMenuParam.m_BeginnerBoost != null ){
			unStamina = MasterDataUtil.ConvertBeginnerBoostStamina( ref MainMenuParam.m_BeginnerBoost, unStamina );
			MainMenuParam.m_EvolQuestSelectAreaAmendStamina = MainMenuParam.m_BeginnerBoost.boost_stamina_use;
			MainMenuParam.m_EvolQuestSelectAreaAmendCoin = MainMenuParam.m_BeginnerBoost.boost_build_money;
		}

		MasterDataAreaAmend tMasterDataAreaAmend = null;
		// Scans amends for this area that have active equal to 2, match the user group (0 matches
		// every group) and lie within their time window. Each match overwrites the amend kind
		// chosen by its amend code (1 to 5), so a later row wins over an earlier one of the same
		// kind.
		if( Singleton<MasterDataManager>.Instance != null && Singleton<MasterDataManager>.Instance.m_MasterDataAreaAmend != null  && MainMenuParam.m_BeginnerBoost == null)
		{
			int nUserGroup = SystemUtil.GetUserGroup();
			for( int ii = 0 ; ii < Singleton<MasterDataManager>.Instance.m_MasterDataAreaAmend.Length ; ii++ )
			{
				MasterDataAreaAmend tMDAreaAmend = Singleton<MasterDataManager>.Instance.m_MasterDataAreaAmend[ii];
				if( tMDAreaAmend == null ){ continue; }
				if( tMDAreaAmend.area_id != tMasterDataArea.fix_id ){ continue; }
				if( tMDAreaAmend.active != 2 ){ continue; }

				if( tMDAreaAmend.user_group != 0 && tMDAreaAmend.user_group != nUserGroup ){ continue; }
				bool bAmendActive = Singleton<TimeManager>.Instance.CheckWithinTime( tMDAreaAmend.timing_start, tMDAreaAmend.timing_end ); 
				if( ! bAmendActive ){ continue; }

				switch( tMDAreaAmend.amend )
				{
					case 1:	MainMenuParam.m_EvolQuestSelectAreaAmendStamina = tMDAreaAmend.amend_value; break;
					case 2:	MainMenuParam.m_EvolQuestSelectAreaAmendEXP = tMDAreaAmend.amend_value; break;
					case 3:	MainMenuParam.m_EvolQuestSelectAreaAmendCoin = tMDAreaAmend.amend_value; break;
					case 4:	MainMenuParam.m_EvolQuestSelectAreaAmendDrop = tMDAreaAmend.amend_value; break;
					case 5:	MainMenuParam.m_EvolQuestSelectAreaAmendTicket = tMDAreaAmend.amend_value; break;
				}

				tMasterDataAreaAmend = tMDAreaAmend;
			}
		}

		// ビギナーブースト
		if( m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner] != null ){
			string pBonusMsg = string.Empty;
			// With a boost the label shows only the boost text, and is cleared if that text is
			// empty.
			if( MainMenuParam.m_BeginnerBoost != null ){
				pBonusMsg = GameTextUtil.GetText("BEGINNER_BOOST_QUEST_LABEL");
				if( pBonusMsg != null && pBonusMsg.Length != 0 ){
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].ClrText();
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].AddText( pBonusMsg );
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].MessageFixUpdate();
				}
				else {
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].ClrText();
				}
			}
			else
			{
				// Without a boost only one bonus is shown, in the order stamina, EXP, coin, drop,
				// ticket. For example, with EXP at 150 and coin at 200, only the EXP message is
				// built.
				if( MainMenuParam.m_EvolQuestSelectAreaAmendStamina != 100 ){
					pBonusMsg = GameTextUtil.GetText("MM_QUEST_BONUS_STAMINA");
				}
				else if( MainMenuParam.m_EvolQuestSelectAreaAmendEXP != 100 ){
					pBonusMsg
					= MainMenuUtil.ConvertBonusMsg( "MM_QUEST_BONUS_RATE_EXP",  MainMenuParam.m_EvolQuestSelectAreaAmendEXP );
				}
				else if( MainMenuParam.m_EvolQuestSelectAreaAmendCoin != 100 ){
					pBonusMsg = MainMenuUtil.ConvertBonusMsg( "MM_QUEST_BONUS_RATE_MONEY",  MainMenuParam.m_EvolQuestSelectAreaAmendCoin );
				}
				else if( MainMenuParam.m_EvolQuestSelectAreaAmendDrop != 100 ){
					pBonusMsg = MainMenuUtil.ConvertBonusMsg( "MM_QUEST_BONUS_RATE_DROP",  MainMenuParam.m_EvolQuestSelectAreaAmendDrop );
				}
				else if( MainMenuParam.m_EvolQuestSelectAreaAmendTicket != 100 ){
					pBonusMsg = MainMenuUtil.ConvertBonusMsg( "MM_QUEST_BONUS_RATE_TICKET",  MainMenuParam.m_EvolQuestSelectAreaAmendTicket );
				}

				if( pBonusMsg != null && pBonusMsg.Length != 0 ){
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].ClrText();
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].AddText( pBonusMsg );
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].MessageFixUpdate();
				}
				else{
					m_BeginnerLabelSwitch[Object_Quest_Bonus_Beginner].ClrText();
				}
			}
		}

		//
		int nHitQuestNum = tHitQuestList.m_BufferSize;
		// The arrays are sized to the hit count; a slot whose quest fails the recheck below stays
		// null.
		m_QuestObject = new GameObject[nHitQuestNum];
		m_QuestObjectParts = new MainMenuPartsCharaIcon[nHitQuestNum];

		GameObject GridObj = UnityUtil.GetChildNode( this.gameObject, "UIGrid" );
		GameObject DraggablePanel = UnityUtil.GetChildNode( this.gameObject, "UIDraggablePanel" );

		Vector3 vObjectPos = new Vector3( 0.0f, 0.0f, 0.0f );
		Vector3 vObjectScale = new Vector3( 1.0f, 1.0f, 1.0f );
		Vector3 vObjectOffset = new Vector3( 0.0f, -100.0f, 0.0f );
		// Each icon is instantiated from the shared 105 prefab at local origin with unit scale;
		// the UIGrid reposition below lays them out.
		for( int ii = 0 ; ii < tHitQuestList.m_BufferSize ; ii++ )
		{
			int nCountIn = tHitQuestList[ii];
			MasterDataQuest tQuestDataIn = Singleton<MasterDataManager>.Instance.m_MasterDataQuest[nCountIn];
			if( tQuestDataIn == null || tQuestDataIn.area_id != tMasterDataArea.fix_id )
			{
				Debug.LogError("Quest Select Error!");
				continue;
			}

			// クリアフラグ
			bool bQuestClear = false;
			bool bQuestSelect = false;

			// Cleared state comes from the player's quest-clear bit flags indexed by quest fix_id.
			if(ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear,tQuestDataIn.fix_id)==true)
			{
				bQuestClear = true;
			}

			if( tQuestDataIn.fix_id == MainMenuParam.m_EvolMasterData.quest_id ){
				bQuestSelect = true;
			}

			//
			m_QuestObject[ii] = UnityEngine.Object.Instantiate( Singleton<SceneObjReferMainMenu>.Instance.m_CharaIcon105 ) as GameObject;
			m_QuestObject[ii].transform.parent = GridObj.transform;
			m_QuestObject[ii].transform.localScale = vObjectScale;
			m_QuestObject[ii].transform.localPosition = vObjectPos;
			m_QuestObjectParts[ii] = m_QuestObject[ii].AddComponent<MainMenuPartsCharaIcon>();
			m_QuestObjectParts[ii].m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_105;
			m_QuestObjectParts[ii].SetDraggablePanel();
			// Labels are 1-based, so the first quest in the list is named "Quest:1".
			m_QuestObjectParts[ii].SetObjectUserName( "Quest:"+(ii+1), 0 );


			m_QuestObjectParts[ii].SetObjectIcon( SearchQuestBoss(tQuestDataIn.fix_id) );

			if( bQuestClear ){
				m_QuestObjectParts[ii].SetObjectQuestClear();
			}
			else{
				m_QuestObjectParts[ii].DelObjectQuestClear();
			}
			// Only the quest chosen for the evolution gets the selected highlight; every other
			// quest is marked NG.
			if( ! bQuestSelect ){
				m_QuestObjectParts[ii].SetObjectSelectNG();
				m_QuestObjectParts[ii].DelObjectSelectArea();
			}
			else{
				m_QuestObjectParts[ii].DelObjectSelectNG();
				m_QuestObjectParts[ii].SetObjectSelectArea();
			}

			UnityUtil.SetObjectEnabled( m_QuestObject[ii], true );
		}

		UIGrid pGrid = GridObj.GetComponent<UIGrid>();
		if( pGrid != null ){
			// repositionNow asks the grid to lay out the new children; the panel is then reset and
			// given an auto lock with the value 650.
			pGrid.repositionNow = true;
		}
		UnityUtil.SetDraggablePanelReset( DraggablePanel );
		UnityUtil.SetDraggablePanelAutoLock( DraggablePanel, GridObj, 650 );

		//ストーリー情報
		int nFloorCount = 0;

		//	クエスト数
		for( int ii = 0 ; ii < Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length ; ii++ ) 
		{
			MasterDataQuestFloor tMDQuestFloorIn = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[ii];
			if( tMDQuestFloorIn == null ){ continue; }
			if( tMDQuestFloorIn.quest_id != tMasterDataQuest.fix_id ){ continue; }
			if( tMDQuestFloorIn.under != 0 ){ continue; }

			nFloorCount++;
		}

		UnityUtil.SetUILabelValue( m_Object[Object_Quest_SerialNum], string.Format( GameTextUtil.GetText("QUEST_SELECT_QUEST_SERIAL"), nQuestSerialNum ) );
		UnityUtil.SetUILabelValue( m_Object[Object_Quest_Story], tMasterDataQuest.story );
		UnityUtil.SetUILabelValue( m_Object[Object_Quest_Floor], nFloorCount );
		UnityUtil.SetUILabelValue( m_Object[Object_Quest_Stamina], unStamina );
		UnityUtil.SetUILabelValue( m_Object[Object_Quest_Name], tMasterDataQuest.quest_name );
		// The cost label shows MainMenuParam.m_EvolPrice in the reward-coin format text, not a
		// value from the quest data.
		UnityUtil.SetUILabelValue( m_Object[Object_Quest_Cost], string.Format( GameTextUtil.GetText("QUEST_SELECT_REWARD_COIN"), MainMenuParam.m_EvolPrice ) );

		// ビギナーブースト
		if( MainMenuParam.m_BeginnerBoost != null ){
			// Each beginner label is cleared first and gets text only when its boost value differs
			// from 100, so an unchanged value leaves the label empty.
			if( m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner] != null ){
				m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner].ClrText();
				if( MainMenuParam.m_BeginnerBoost.boost_stamina_use != 100 ){
					m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner].AddText( unStamina.ToString() );
				}
				m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner].MessageFixUpdate();
			}
			if( m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner] != null ){
				m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner].ClrText();
				if( MainMenuParam.m_BeginnerBoost.boost_build_money != 100 ){
					m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner].AddText( string.Format( GameTextUtil.GetText("QUEST_SELECT_REWARD_COIN"), MainMenuParam.m_EvolPrice ) );
				}
				m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner].MessageFixUpdate();
			}
		}
		else {
			if( m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner] != null ){
				m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner].ClrText();
			}
			if( m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner] != null ){
				m_BeginnerLabelSwitch[Object_Quest_Cost_Beginner].ClrText();
			}
		}

		//-----
		if( unStamina > Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now)
		{
			UnityUtil.SetUILabelColor( m_Object[Object_Quest_Stamina], Color.red );
			if( m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner] != null ){
				m_BeginnerLabelSwitch[Object_Quest_Stamina_Beginner].ClrText();
			}
		}
		else
		{
			UnityUtil.SetUILabelColor( m_Object[Object_Quest_Stamina], Color.white );
		}


		//-----
		m_QuestEnemyParts[Enemy_Boss].SetObjectIcon( SearchQuestBoss(tMasterDataQuest.fix_id) );
		if(ServerDataUtil.ChkBitFlag(ref Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_quest_clear,tMasterDataQuest.fix_id)==true)
		{
			m_QuestEnemyParts[Enemy_Boss].SetObjectQuestClear();
			m_QuestEnemyParts[Enemy_Boss].DelObjectQuestWanted();
			m_QuestEnemyParts[Enemy_Boss].DelObjectQuestion();
		}
		else
		{
			m_QuestEnemyParts[Enemy_Boss].DelObjectQuestClear();
			m_QuestEnemyParts[Enemy_Boss].SetObjectQuestWanted();
			m_QuestEnemyParts[Enemy_Boss].SetObjectQuestion();
		}

		// Gathers the five pickup icons into a 0-based array that lines up with the array
		// SearchQuestPickup returns.
		MainMenuPartsCharaIcon[] ppQuestEnemyParts = new MainMenuPartsCharaIcon[Enemy_Max-1];
		ppQuestEnemyParts[0] = m_QuestEnemyParts[Enemy_Pick_1];
		ppQuestEnemyParts[1] = m_QuestEnemyParts[Enemy_Pick_2];
		ppQuestEnemyParts[2] = m_QuestEnemyParts[Enemy_Pick_3];
		ppQuestEnemyParts[3] = m_QuestEnemyParts[Enemy_Pick_4];
		ppQuestEnemyParts[4] = m_QuestEnemyParts[Enemy_Pick_5];

		uint[] unPickList = SearchQuestPickup( tMasterDataQuest.fix_id );
		uint unLabelNum = 0;
		if( unPickList != null )
		{
			for( uint ii = 0 ; ii < unPickList.Length ; ii++ )
			{
				if( ppQuestEnemyParts.Length < ii ){ continue; }
				if( ppQuestEnemyParts[ii] == null ){ continue; }
				// A zero id means no enemy was found for that slot, so the icon is emptied and
				// marked NG.
				if( unPickList[ii] == 0 ){
					ppQuestEnemyParts[ii].SetObjectIcon( null );
					ppQuestEnemyParts[ii].SetObjectSelectNG();
				}
				else
				{
					ppQuestEnemyParts[ii].SetObjectIcon( unPickList[ii] );
					ppQuestEnemyParts[ii].DelObjectSelectNG();
				}
			}
			// A null result leaves unLabelNum at 0, so the loop below empties all five pickup
			// icons; a non-null result always has five entries and the loop does nothing.
			unLabelNum = (uint)unPickList.Length;
		}

		for( uint ii = unLabelNum ; ii < ppQuestEnemyParts.Length ; ii++ )
		{
			if( ppQuestEnemyParts[ii] == null ){ continue; }
			ppQuestEnemyParts[ii].SetObjectIcon( null );
			ppQuestEnemyParts[ii].SetObjectSelectNG();
		}

		// Start buttons are only switched here, after every earlier exit of this method has been
		// passed.
		UnityUtil.SetObjectEnabled( m_Linker[Linker_Quest_Off], false );
		UnityUtil.SetObjectEnabled( m_Linker[Linker_Quest_On], true );
	}

	///<summary>
	///表示ウインドウを切り替える
	///</summary>
	private void WindowSwitch( int nWindowType )
	{
		// Stored before the switch, so an unknown value is still remembered after the error is
		// logged.
		m_WindowNow = nWindowType;

		switch( nWindowType )
		{
			case Window_None:
			{
			}
			break;

			case Window_Detail:
			{
				UnityUtil.SetObjectEnabled( m_WindowCurrentDetail, true );
				UnityUtil.SetObjectEnabled( m_WindowCurrentStory, false );
			}
			break;

			case Window_Story:
			{
				UnityUtil.SetObjectEnabled( m_WindowCurrentDetail, false );
				UnityUtil.SetObjectEnabled( m_WindowCurrentStory, true );
			}
			break;

			default:
			{
				Debug.LogError("WindowSwitch Type Error!");
			}
			break;
		}
	}

	///<summary>
	///クエストのボスキャラ取得
	///</summary>
	private uint SearchQuestBoss(uint unQuestID)
	{
		// Returns 1 when the quest is unknown or no boss floor yields an enemy.
		MasterDataQuest tMasterDataQuest = MasterDataUtil.GetQuestParamFromID( unQuestID );
		if( tMasterDataQuest == null )
		{
			Debug.LogError("Master Data None!");
			return 1;
		}

		// Scans from the end of the floor table, so the last floor of the quest with a boss group
		// whose group and enemy both resolve wins; its first enemy's chara_id is returned.
		for( int ii = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length-1 ; ii >= 0  ; ii-- ) 
		{
			MasterDataQuestFloor tMDQuestFloorIn = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[ii];
			if( tMDQuestFloorIn == null ){ continue; }
			if( tMDQuestFloorIn.quest_id != tMasterDataQuest.fix_id ){ continue; }
			if( tMDQuestFloorIn.boss_group_id == 0 ){ continue; }

			MasterDataEnemyGroup tMDEnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID( tMDQuestFloorIn.boss_group_id );
			if( tMDEnemyGroup == null )
			{
				Debug.LogError("EnemyGroup None! - "+tMDQuestFloorIn.boss_group_id);
				continue;
			}
			MasterDataParamEnemy tMDParamEnemy = MasterDataUtil.GetEnemyParamFromID( tMDEnemyGroup.enemy_id_1 );
			if( tMDParamEnemy == null )
			{
				Debug.LogError("EnemyData None! - "+tMDEnemyGroup.enemy_id_1);
				continue;
			}
			Debug.Log("Quest:" + tMasterDataQuest.quest_name + " , "+tMDParamEnemy.chara_id);
			return tMDParamEnemy.chara_id;
		}

		return 1;
	}

	///<summary>
	///クエスト中の登場キャラを検索
	///</summary>
	private uint[] SearchQuestPickup(uint unQuestID)
	{
		// Five slots start at 0, and 0 marks an empty slot for the caller.
		uint[] unPickupID = new uint[ Enemy_Max -1 ];
		unPickupID[0] = 0;
		unPickupID[1] = 0;
		unPickupID[2] = 0;
		unPickupID[3] = 0;
		unPickupID[4] = 0;

		uint unPickupInPos = 0;
		bool bTopBoss = false;

		// Returns null only when the quest id has no master data.
		MasterDataQuest tMasterDataQuest = MasterDataUtil.GetQuestParamFromID( unQuestID );
		if( tMasterDataQuest == null )
		{
			Debug.LogError("Master Data None!");
			return null;
		}

		//----最終ボスから
		for( int ii = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length-1 ; ii >= 0 ; ii-- ) 
		{
			MasterDataQuestFloor tMDQuestFloorIn = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[ii];
			if( tMDQuestFloorIn == null ){ continue; }
			if( tMDQuestFloorIn.quest_id != tMasterDataQuest.fix_id ){ continue; }
			if( tMDQuestFloorIn.boss_group_id == 0 ){ continue; }

			MasterDataEnemyGroup tMDEnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID( tMDQuestFloorIn.boss_group_id );
			if( tMDEnemyGroup == null )
			{
				Debug.LogError("EnemyGroup None! - "+tMDQuestFloorIn.boss_group_id);
				continue;
			}

			//　最終ボスはスキップ
			if( ! bTopBoss ){
				bTopBoss = true;
				continue;
			}
	
			MasterDataParamEnemy tMDParamEnemy = MasterDataUtil.GetEnemyParamFromID( tMDEnemyGroup.enemy_id_1 );
			if( tMDParamEnemy == null )
			{
				Debug.LogError("EnemyData None! - "+tMDEnemyGroup.enemy_id_1);
				continue;
			}
			unPickupID[unPickupInPos] = tMDParamEnemy.chara_id;
			unPickupInPos++;
			// Filling all five slots returns at once, so the second pass never runs.
			if( unPickupInPos >= unPickupID.Length ){
				return unPickupID;
			}
		}

		//----出現してるもの
		for( int ii = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor.Length-1 ; ii >= 0  ; ii-- ) 
		{
			MasterDataQuestFloor tMDQuestFloorIn = Singleton<MasterDataManager>.Instance.m_MasterDataQuestFloor[ii];
			if( tMDQuestFloorIn == null ){ continue; }
			if( tMDQuestFloorIn.quest_id != tMasterDataQuest.fix_id ){ continue; }
			if( tMDQuestFloorIn.boss_group_id == 0 ){ continue; }

			uint[] unEnemyGroupIDs = new uint[]{
				tMDQuestFloorIn.enemy_group_id_1, tMDQuestFloorIn.enemy_group_id_2, tMDQuestFloorIn.enemy_group_id_3, tMDQuestFloorIn.enemy_group_id_4,
				tMDQuestFloorIn.enemy_group_id_5, tMDQuestFloorIn.enemy_group_id_6, tMDQuestFloorIn.enemy_group_id_7,
			};
			for( int jj = 0 ; jj < unEnemyGroupIDs.Length ; jj++ )
			{
				uint unEnemyGroupID = unEnemyGroupIDs[jj];
				if(unEnemyGroupID == 0 ){ continue; }

				MasterDataEnemyGroup tMDEnemyGroup = MasterDataUtil.GetEnemyGroupParamFromID( unEnemyGroupID );
				if( tMDEnemyGroup == null ){ continue; }

				uint[] unEnemyIDs = new uint[]{
					tMDEnemyGroup.enemy_id_1, tMDEnemyGroup.enemy_id_2, tMDEnemyGroup.enemy_id_3, tMDEnemyGroup.enemy_id_4,
					tMDEnemyGroup.enemy_id_5, tMDEnemyGroup.enemy_id_6, tMDEnemyGroup.enemy_id_7,
				};
				for( int kk = 0 ; kk < unEnemyIDs.Length ; kk++ )
				{
					uint unEnemyID = unEnemyIDs[kk];
					if( unEnemyID == 0 ){ continue; }

					MasterDataParamEnemy tMDParamEnemy = MasterDataUtil.GetEnemyParamFromID( unEnemyID );
					if( tMDParamEnemy == null )
					{
						Debug.LogError("EnemyData None! - "+tMDEnemyGroup.enemy_id_1);
						continue;
					}

					bool bSkip = false;
					// Compares only the slots filled so far, so 0 entries in unused slots never
					// cause a skip.
					for( int zz = 0 ; zz < unPickupInPos ; zz++ )
					{
						if( unPickupID[zz] != tMDParamEnemy.chara_id ){ continue; }
						bSkip = true;
						break;
					}
					if( bSkip ){ continue; }

					unPickupID[unPickupInPos] = tMDParamEnemy.chara_id;
					unPickupInPos++;
					if( unPickupInPos >= unPickupID.Length ){
						return unPickupID;
					}
				}
			}
		}

		// Reached with fewer than five finds; the remaining slots keep 0.
		return unPickupID;
	}
}
