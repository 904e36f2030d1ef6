/*
 * Runs the sort selection dialog, which has one button per entry of
 * MainMenuParam.m_DialogSelectSortType. Tapping the filter entry opens the filter dialog, and
 * tapping any other entry records that sort and ends. Start caches the backdrop, root, background,
 * back button and grid. Each activation rebuilds the buttons through InitButtonList, scales the
 * background to the button count and hides the back button. Update checks sort button taps first,
 * then the back button, the hardware back key and backdrop taps, and shows the back button again
 * once the top fade finishes. m_SelectNowLabel holds the currently highlighted label.
 */
using UnityEngine;


public class MainMenuDialogSeqSortSelect : LayoutSwitchSeq
{
	//設定の切り替え
	private const float		UI_SORT_DEFAULT_WIDGHT		=  604.0f;	//見た目は620
	private const float		UI_SORT_DEFAULT_HEIGHT		=  70.0f;	//ボタン２個分
	
	private const float		UI_SORT_DIALOG_MIN_HEIGHT	=  364.0f;	//フィルタ、絞込ボタン×２　＋　50 
	
	/// <summary>
	/// Gap between the background's height and the back button.
	/// </summary>
	private const float		UI_SORT_DIALOG_BACKBTN_OFS	=  30.0f;	
	
	private const float		UI_SORT_ELEM_HEIGHT			=  48.0f;

	private const float SORT_DIALOG_BUTTON_HEIGHT = 50.0f;

	private GameObject		m_DialogAlphaObj;
	private GameObject		m_DialogRootObj;
	private GameObject		m_DialogBGObj;
	private GameObject		m_DragGridObj;
 	private GameObject		m_DialogBackObj;
	
	/// <summary>
	/// Filled by InitButtonList with indexes that match MainMenuParam.m_DialogSelectSortType.
	/// Update looks buttons up by that same index.
	/// </summary>
	private GameObject[]	m_SortButtonArray;
	
	private UILabel			m_SelectNowLabel;

	protected override void Start()
	{
		base.Start();
		
		m_DialogAlphaObj	= UnityUtil.GetChildNode(gameObject,	"_DialogAlpha" );
		m_DialogRootObj		= UnityUtil.GetChildNode(gameObject,	"_DialogRoot" );
		m_DialogBGObj		= UnityUtil.GetChildNode(m_DialogRootObj,	"_BG" );
		
		m_DialogBackObj		= UnityUtil.GetChildNode(gameObject,	"Button_Ret" );
		m_DragGridObj		= UnityUtil.GetChildNode(m_DialogRootObj, "UIGrid" );	
	}

	public  void Update()
	{
		bool DialogselectCheck = false;

		if( !LayoutSwitchUpdate() )
		{
			return;
		}
		
		//ボタン押下チェック
		for(int cnt = 0 ; cnt<MainMenuParam.m_DialogSelectSortType.Length ; cnt++)
		{
			if(Input2DManager.Instance.m_TouchObjectRelease != null)
			{
				if(Input2DManager.Instance.m_TouchObjectRelease == m_SortButtonArray[cnt] )
				{
					if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
					{
						GameObject ChildObj = UnityUtil.GetChildNode(m_SortButtonArray[cnt],"ButtonMsg");
						UILabel	SelectLabel = ChildObj.GetComponent<UILabel>();

						// The highlight moves to the tapped label, turning the previous one white.
						// Tapping the label that is already highlighted leaves it purple.
						if(m_SelectNowLabel != SelectLabel)
						{
							if(m_SelectNowLabel != null)
							{
								m_SelectNowLabel.color = ColorUtil.COLOR_WHITE;
							}
							SelectLabel.color = ColorUtil.COLOR_PURPLE;
						}

						// The filter entry opens the filter dialog with m_IsDialog true. It
						// neither calls DialogEnd nor sets m_ReqestSort.
						if(MainMenuParam.m_DialogSelectSortType[cnt] == MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER)
						{
							MainMenuParam.m_IsDialog = true;
							Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_FILTER_UNIT_AREA);
							
							SoundUtil.PlaySE( SEID.SE_MENU_OK );
						}
						else
						{		
							// When the filter entry sits at index 0, every sort button is shifted
							// by one. For example, with types {FILTER, ATTACK, HP}, tapping HP at
							// index 2 stores 1. A filter entry at any other index gets no
							// correction.
							if(MainMenuParam.m_DialogSelectSortType[0] == MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER)	//filterが０に来ていた場合、狂っちゃうので補正をいれる
							{
								MainMenuParam.m_DialogEnterSortType = ( cnt - 1 );
							}
							else
							{
								MainMenuParam.m_DialogEnterSortType = ( cnt );	
							}
							MainMenuParam.m_ReqestSort = true;
							MainMenuParam.m_IsDialog = false;
							Singleton<MainMenuDialogManager>.Instance.DialogEnd();
							
							SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
						}
						// Any handled sort tap returns here, which skips the close checks for this
						// frame.
						return;
					}
				}
			}
		}

		if(Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			if(Input2DManager.Instance.m_TouchObjectRelease == m_DialogBackObj)
			{
				if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
				{
					DialogselectCheck = true;
				}
			}
		}
		
		if(Input2DManager.Instance.m_BackButonInputTrigger == true)
		{
			DialogselectCheck = true;
		}
		
		if(Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			if(Input2DManager.Instance.m_TouchObjectRelease == m_DialogAlphaObj)
			{
				if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
				{
					DialogselectCheck = true;
				}
			}
		}
		
		
		// The back button, the hardware back key and a backdrop tap all cancel without setting
		// m_ReqestSort.
		if( DialogselectCheck == true)
		{
			MainMenuParam.m_IsDialog = false;
			
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
			return;
		}
		
		// The back button hidden during setup reappears once the top fade finishes, and it is
		// enabled only while it is still disabled.
		if(m_AnimationClipFadeTop.FadeFinishCheckNeglectLoop() == true)
		{
			if( UnityUtil.ChkObjectEnabled( m_DialogBackObj ) == false)
			{
				UnityUtil.SetObjectEnabledOnce( m_DialogBackObj, true );
			}
		}

		

	}
	
	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting(bActive);
		
		if( bActive == false )
		{
			return;
		}
		
		InitButtonList();
	}
	

	private void InitButtonList()
	{
		// Buttons from the previous activation are destroyed so that repeated activations don't
		// pile up children under the grid.
		if(m_SortButtonArray != null)
		{
			for(int cnt2 = 0 ; cnt2 < m_SortButtonArray.Length ; cnt2++)
			{
				if(m_SortButtonArray[cnt2] != null)
				{
					GameObject.DestroyObject( m_SortButtonArray[cnt2] );
					m_SortButtonArray[cnt2] = null;
				}
			}
			
			m_SortButtonArray = null;
		}
		
		//reset
		m_SelectNowLabel = null;
		
		int ElementCount = MainMenuParam.m_DialogSelectSortType.Length;
		
		m_SortButtonArray = new GameObject[ElementCount];
		
		
		// GameTextKey keeps the previous entry's key when a sort type matches no case. Before the
		// first match, the favorite key is used.
		string GameTextKey	= "SORT_TYPE_FAVORITE";
		string NameValue	= "SORT_TYPE_FAVORITE";
		
		string strElement = "Button_";
		// This format text is prefixed to every button name.
		string FormatText = Singleton<GameTextManager>.Instance.GetText( "BTN_FORMAT_ZENKAKU" );
		
		for(int cnt = 0; cnt < ElementCount ; cnt++)
		{
			m_SortButtonArray[cnt] = Instantiate(Singleton<SceneObjReferMainMenu>.Instance.m_OriginObjSortElem) as GameObject;
			
			m_SortButtonArray[cnt].transform.parent = m_DragGridObj.transform;
			m_SortButtonArray[cnt].transform.localScale = Vector3.one;
			m_SortButtonArray[cnt].transform.localPosition = Vector3.zero;
			// The buttons are named Button_00, Button_01 and so on, with the index written as two
			// digits.
			m_SortButtonArray[cnt].name = strElement.ToString()+ cnt.ToString("D2");
			
			UILabel	AddLabel = UnityUtil.GetChildNode(m_SortButtonArray[cnt],"ButtonMsg").GetComponent<UILabel>();
			
			switch(MainMenuParam.m_DialogSelectSortType[cnt])
			{
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FILTER :
				GameTextKey = "SORT_TYPE_FILTER";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ATTACK :
				GameTextKey = "SORT_TYPE_ATK";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_COST :
				GameTextKey = "WORD_COST";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ELEMENT :
				GameTextKey = "SORT_TYPE_ELEMENT";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_HP :
				GameTextKey = "SORT_TYPE_HP";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_ID :
				GameTextKey = "SORT_TYPE_ID";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_GET :
				GameTextKey = "SORT_TYPE_GET";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_KIND :
				GameTextKey = "SORT_TYPE_KIND";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_PLUS :
				GameTextKey = "SORT_TYPE_PLUS";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_DEFAULT :
				GameTextKey = "SORT_TYPE_DEFAULT";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LOGIN_TIME :
				GameTextKey = "SORT_TYPE_LOGIN_TIME";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RANK :
				GameTextKey = "SORT_TYPE_RANK";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_WAIT_HIM :
				GameTextKey = "SORT_TYPE_WAIT_HIM";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_WAIT_ME :
				GameTextKey = "SORT_TYPE_WAIT_ME";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_FAVORITE :
				GameTextKey = "SORT_TYPE_FAVORITE";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_LEVEL :
				GameTextKey = "SORT_TYPE_LEVEL";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_RARE :
				GameTextKey = "SORT_TYPE_RARE";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_MISSION_CLEAR :
				GameTextKey = "SORT_TYPE_MISSION_CLEAR";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_MISSION_CHALLENGING :
				GameTextKey = "SORT_TYPE_MISSION_CHALLENGING";
				break;
			case MAINMENU_SORT_SEQ.SEQ_SORT_TYPE_MISSION_ACQUIRED :
				GameTextKey = "SORT_TYPE_MISSION_ACQUIRED";
				break;
			}
			

			
			
			
			// Text and color are set only when the lookup succeeds with a non-null name. Otherwise
			// a placeholder is shown if NameValue is non-null, and the label keeps its prefab
			// color.
			bool retpossible = Singleton<GameTextManager>.Instance.GetTextTry( GameTextKey , ref NameValue );

			if( retpossible == true && NameValue != null)
			{
				AddLabel.text = FormatText + NameValue;
			
				// The button for the active sort starts purple and becomes m_SelectNowLabel.
				if(MainMenuParam.m_DialogNowSortType == MainMenuParam.m_DialogSelectSortType[cnt] )	
				{
					AddLabel.color = ColorUtil.COLOR_PURPLE;
					m_SelectNowLabel = AddLabel;
				}
				else
				{
					AddLabel.color = ColorUtil.COLOR_WHITE;
				}

			}
			else
			{
				if(NameValue != null)
				{
					AddLabel.text = "?????????";

				}
			}



		}
		
		UIGrid	ListGrid = m_DragGridObj.GetComponent<UIGrid>();
		
		if(ListGrid)
		{
			// Asks UIGrid to lay out the newly created buttons.
			ListGrid.repositionNow = true;
		}
		
		

		// Example: 5 buttons give 70 + 48 × 2 = 166, plus 48 for the odd button = 214, which is
		// then raised to the 364 minimum. 14 buttons give 70 + 48 × 7 = 406.
		float DialogBaseScaleY = UI_SORT_DEFAULT_HEIGHT + (UI_SORT_ELEM_HEIGHT * (ElementCount / 2));

		if( (ElementCount%2) > 0)
		{
			DialogBaseScaleY = DialogBaseScaleY + UI_SORT_ELEM_HEIGHT;
		}

		if(UI_SORT_DIALOG_MIN_HEIGHT > DialogBaseScaleY)
		{
			DialogBaseScaleY = UI_SORT_DIALOG_MIN_HEIGHT;
		}
		

		
		// The background's scale, not its size, carries the width and height. The back button is
		// placed below the background's y position by the height plus 30; for example, y 0 and
		// height 406 put it at −436.
		m_DialogBGObj.transform.localScale = new Vector3( UI_SORT_DEFAULT_WIDGHT , DialogBaseScaleY ,1.0f);
		
		Vector3 vCurLocalPos = m_DialogBGObj.transform.localPosition;

		m_DialogBackObj.transform.localPosition = new Vector3( 0.0f ,vCurLocalPos.y - (DialogBaseScaleY + UI_SORT_DIALOG_BACKBTN_OFS) ,0.0f);
		
		// The back button stays hidden until Update sees the top fade finish.
		UnityUtil.SetObjectEnabledOnce( m_DialogBackObj, false );

	}
}
