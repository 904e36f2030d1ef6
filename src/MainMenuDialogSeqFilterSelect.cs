/*
 * Runs a filter-selection dialog in the main menu. On Start it finds named child buttons and
 * builds four SelectInfo lists: elements, kinds, sub-kinds and priority. Element buttons toggle by
 * swapping their label sprite, kind and sub-kind buttons toggle by tinting background and label
 * between white and gray, and priority buttons behave as a radio group. When the layout turns
 * active, LayoutSwitchSetting resets every button and then replays the selections stored in
 * MainMenuParam. Update handles at most one action per frame: Clear resets, OK packs the selected
 * numbers back into MainMenuParam and requests a sort, and back, NG or the safety area reopens the
 * sort dialog.
 */
using UnityEngine;

public class MainMenuDialogSeqFilterSelect : LayoutSwitchSeq
{
	private const int LINKER_BACK		= 0;
	private const int LINKER_BUTTON_YES	= 1;
	private const int LINKER_BUTTON_NO	= 2;
	private const int LINKER_BUTTON_CLEAR	= 3;
	private const int LINKER_MSG		= 4;
	private const int LINKER_SAFETY		= 5;
	private const int LINKER_MAX		= 6;
	
	/// <summary>
	/// Sizes of the selection arrays; the Set*InfoList loops run to the group's child count, so
	/// each group must have no more children than its array has slots.
	/// </summary>
	private const int ELEMENT_MAX		= 6;
	private const int KIND_MAX		= 8;
	private const int KINDSUB_MAX		= 7;
	
	
	private Dialog m_Dialog;
	
	private GameObject m_DialogRootObj;
	
	private GameObject m_DialogElementObj;
	private GameObject m_DialogKindsObj;
	private GameObject m_DialogKindsSubObj;
	private GameObject m_DialogPriorityObj;
	
	
	/// <summary>
	/// White marks a selected button and gray an unselected one throughout the class.
	/// </summary>
	private Color COLOR_BUTTON_MASK_OFF = Color.white;
	private Color COLOR_BUTTON_MASK_ON = Color.gray;
	
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
	
	private SelectInfo[] m_ElementsInfoList = new SelectInfo[ELEMENT_MAX];
	private SelectInfo[] m_KindsInfoList = new SelectInfo[KIND_MAX];
	private SelectInfo[] m_KindsSubInfoList = new SelectInfo[KINDSUB_MAX];
	/// <summary>
	/// Four priority slots, matching the four cases in SetFilterButtonInfoList.
	/// </summary>
	private SelectInfo[] m_PriorityInfoList = new SelectInfo[4];
	
	
	/// <summary>
	/// State for one button: its root object, background and label objects, whether it is selected,
	/// and the number written to MainMenuParam when it is; indices not covered by a switch keep
	/// SELECT_NONE.
	/// </summary>
	public class SelectInfo
	{
		public const int SELECT_NONE = -1;
		
		public GameObject m_Obj = null;
		public GameObject m_ObjButtonBg = null;
		public GameObject m_ObjButtonMsg = null;
		public bool m_ObjSelect = false;
		public int m_ObjNo = SELECT_NONE;
		public SelectInfo() {}
	}
	
	protected override void Start()
	{
		base.Start();
		
		m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode( this.gameObject, "ButtonOK" );
		m_LinkerObject[LINKER_BUTTON_NO] = UnityUtil.GetChildNode( this.gameObject, "ButtonNG" );
		m_LinkerObject[LINKER_BUTTON_CLEAR] = UnityUtil.GetChildNode( this.gameObject, "ButtonClear" );
		m_LinkerObject[LINKER_MSG] = UnityUtil.GetChildNode( this.gameObject, "_Msg" );
		m_LinkerObject[LINKER_SAFETY] = UnityUtil.GetChildNode( this.gameObject, "_DialogAlpha" );
		
		// The NG button starts hidden and is re-enabled in Update once the top fade animation
		// reports finished.
		UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_BUTTON_NO], false );
		
		m_DialogRootObj = UnityUtil.GetChildNode( this.gameObject, "_DialogRoot" );
		m_DialogElementObj = UnityUtil.GetChildNode( this.gameObject, "Elements" );
		m_DialogKindsObj = UnityUtil.GetChildNode( this.gameObject, "Kinds" );
		m_DialogKindsSubObj = UnityUtil.GetChildNode( this.gameObject, "KindsSub" );

		m_DialogPriorityObj = UnityUtil.GetChildNode( this.gameObject, "Priority" );
		
		// Kinds and KindsSub share SetKindsInfoList, so both get numbers 1, 2, 3... by child
		// position.
		SetElementsInfoList( m_DialogElementObj, ref m_ElementsInfoList );
		SetKindsInfoList( m_DialogKindsObj, ref m_KindsInfoList );
		SetKindsInfoList( m_DialogKindsSubObj, ref m_KindsSubInfoList );
		SetFilterButtonInfoList( m_DialogPriorityObj, ref m_PriorityInfoList );
		
	}
	
	/// <summary>
	/// Builds the element list from children named Button_0, Button_1..., each holding "Button" and
	/// "ButtonMsg" nodes; the number is not the index, e.g. index 0 gets 2 and index 5 gets 1.
	/// </summary>
	private void SetElementsInfoList( GameObject obj, ref SelectInfo[] selectInfoList  )
	{
		string buttonBaseName = "Button_";
		SelectInfo elementElem;
		
		for( int i = 0 ; i < obj.transform.childCount ; i++ )
		{
			elementElem = new SelectInfo();
			switch( i )
			{
			case 0:
				elementElem.m_ObjNo = 2;	// fire
				break;
			case 1:
				elementElem.m_ObjNo = 3;	// water
				break;
			case 2:
				elementElem.m_ObjNo = 6;	// wind
				break;
			case 3:
				elementElem.m_ObjNo = 4;	// light
				break;
			case 4:
				elementElem.m_ObjNo = 5;	// dark
				break;
			case 5:
				elementElem.m_ObjNo = 1;	// nothing
				break;
			}
			
			elementElem.m_Obj = UnityUtil.GetChildNode( obj, buttonBaseName + i.ToString() );
			elementElem.m_ObjButtonBg = UnityUtil.GetChildNode( elementElem.m_Obj, "Button" );
			elementElem.m_ObjButtonMsg = UnityUtil.GetChildNode( elementElem.m_Obj, "ButtonMsg" );
			elementElem.m_ObjSelect = false;
			
			selectInfoList[i] = elementElem;
		}
	}
	
	/// <summary>
	/// Assigns m_ObjNo = index + 1 for indices 0 to 7, so Button_3 carries number 4.
	/// </summary>
	private void SetKindsInfoList( GameObject obj, ref SelectInfo[] selectInfoList  )
	{
		string buttonBaseName = "Button_";
		SelectInfo kindElem;
		
		for( int i = 0 ; i < obj.transform.childCount ; i++ )
		{
			kindElem = new SelectInfo();
			switch( i )
			{
			case 0:
				kindElem.m_ObjNo = 1;
				break;
			case 1:
				kindElem.m_ObjNo = 2;
				break;
			case 2:
				kindElem.m_ObjNo = 3;
				break;
			case 3:
				kindElem.m_ObjNo = 4;
				break;
			case 4:
				kindElem.m_ObjNo = 5;
				break;
			case 5:
				kindElem.m_ObjNo = 6;
				break;
			case 6:
				kindElem.m_ObjNo = 7;
				break;
			case 7:
				kindElem.m_ObjNo = 8;
				break;
			}
			
			kindElem.m_Obj = UnityUtil.GetChildNode( obj, buttonBaseName + i.ToString() );
			kindElem.m_ObjButtonBg = UnityUtil.GetChildNode( kindElem.m_Obj, "Button" );
			kindElem.m_ObjButtonMsg = UnityUtil.GetChildNode( kindElem.m_Obj, "ButtonMsg" );
			kindElem.m_ObjSelect = false;
			
			selectInfoList[i] = kindElem;
		}
	}
	/// <summary>
	/// Every label is first tinted gray, then case 0 is marked selected and tinted white, making
	/// number 1 the default priority; the background node is not looked up here, so priority
	/// buttons only recolor their label.
	/// </summary>
	private void SetFilterButtonInfoList( GameObject obj, ref SelectInfo[] objList  )
	{
		string buttonBaseName = "Button_";
		SelectInfo filterButtonInfo;
		
		for( int i =0 ; i < obj.transform.childCount ; i++)
		{
			filterButtonInfo = new SelectInfo();
			filterButtonInfo.m_Obj = UnityUtil.GetChildNode( obj, buttonBaseName + i.ToString() );
			filterButtonInfo.m_ObjButtonMsg = UnityUtil.GetChildNode( filterButtonInfo.m_Obj, "ButtonMsg" );
			UnityUtil.SetUISpriteColor( filterButtonInfo.m_ObjButtonMsg, COLOR_BUTTON_MASK_ON );
			switch( i )
			{
			case 0:
				filterButtonInfo.m_ObjNo = 1;
				filterButtonInfo.m_ObjSelect = true;
				UnityUtil.SetUISpriteColor( filterButtonInfo.m_ObjButtonMsg, COLOR_BUTTON_MASK_OFF );
				break;
			case 1:
				filterButtonInfo.m_ObjNo = 2;
				filterButtonInfo.m_ObjSelect = false;
				break;
			case 2:
				filterButtonInfo.m_ObjNo = 3;
				filterButtonInfo.m_ObjSelect = false;
				break;
			case 3:
				filterButtonInfo.m_ObjNo = 4;
				filterButtonInfo.m_ObjSelect = false;
				break;
			}
			
			objList[i] = filterButtonInfo;
		}
		
	}
	
	/// <summary>
	/// Each branch below returns once it handles an input, so branch order decides priority: child
	/// dialog, Clear, OK, selection toggles, then exit.
	/// </summary>
	private void Update()
	{
		bool isExit = false;
		
		if( !LayoutSwitchUpdate() )
		{
			return;
		}
		
		if( m_AnimationClipFadeTop.FadeFinishCheck() )
		{
			if( UnityUtil.ChkObjectEnabled( m_LinkerObject[LINKER_BUTTON_NO] ) == false )
			{
				UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_BUTTON_NO], true );
			}
		}
		
		// While m_Dialog is set, input goes only to it; the reference is dropped once it reports a
		// pushed button, or after closing it on the back button.
		if( m_Dialog != null )
		{
			if( m_Dialog.m_DialogPushButton != 0 )
			{
				m_Dialog = null;
			}
			else if( Input2DManager.Instance.m_BackButonInputTrigger )
			{
				m_Dialog.Close();
				m_Dialog = null;
			}
			return;
		}
		
		if( Input2DManager.Instance.m_TouchObjectRelease != null )
		{
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_CLEAR] )
			{
				// A release on the object only counts when the release trigger flag is also set;
				// the same check guards every button below.
				if( Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
				{
					InitButtonSelect();
					
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					return;
				}
			}
		}
		
		if( Input2DManager.Instance.m_TouchObjectRelease != null )
		{
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_YES] )
			{
				if( Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
				{
					// Selected numbers are packed at the front and the rest stays 0; e.g. with
					// fire (2) and dark (5) chosen the array is {2,5,0,0,0,0}, and
					// LayoutSwitchSetting stops reading at the first 0.
					int iNo = 0;
					
					MainMenuParam.m_DialogFilterSelectElement = null;
					
					MainMenuParam.m_DialogFilterSelectElement = new int[ m_ElementsInfoList.Length ];
					
					for( int i = 0 ; i < m_ElementsInfoList.Length ; i++ )
					{
						if( m_ElementsInfoList[i].m_ObjSelect )
						{
							MainMenuParam.m_DialogFilterSelectElement[iNo] = m_ElementsInfoList[i].m_ObjNo;
							iNo++;
						}
					}
					
					iNo = 0;
					
					MainMenuParam.m_DialogFilterSelectKind = null;
					
					MainMenuParam.m_DialogFilterSelectKind = new int[ m_KindsInfoList.Length ];
					
					for( int i = 0 ; i < m_KindsInfoList.Length ; i++ )
					{
						if( m_KindsInfoList[i].m_ObjSelect )
						{
							MainMenuParam.m_DialogFilterSelectKind[iNo] = m_KindsInfoList[i].m_ObjNo;
							iNo++;
						}
					}
					
					iNo = 0;
					
					MainMenuParam.m_DialogFilterSelectKindSub = null;
					
					MainMenuParam.m_DialogFilterSelectKindSub = new int[ m_KindsSubInfoList.Length ];
					
					for( int i = 0 ; i < m_KindsSubInfoList.Length ; i++ )
					{
						if( m_KindsSubInfoList[i].m_ObjSelect )
						{
							MainMenuParam.m_DialogFilterSelectKindSub[iNo] = m_KindsSubInfoList[i].m_ObjNo;
							iNo++;
						}
					}
					
					// Falls back to 1 if no priority button is selected; the loop takes the first
					// selected one.
					MainMenuParam.m_DialogFilterSelectPriority = 1;

					for( int i = 0 ; i < m_PriorityInfoList.Length ; i++ )
					{
						if( m_PriorityInfoList[i].m_ObjSelect )
						{
							MainMenuParam.m_DialogFilterSelectPriority = m_PriorityInfoList[i].m_ObjNo;
							break;
						}
					}

					MainMenuParam.m_ReqestSort = true;
					
					MainMenuParam.m_DialogEnterSortType = 99;
					
					// Closing after OK sets m_IsDialog false and ends the dialog, while the exit
					// path sets it true and starts another dialog.
					MainMenuParam.m_IsDialog = false;
					Singleton<MainMenuDialogManager>.Instance.DialogEnd();
					 
					SoundUtil.PlaySE( SEID.SE_MENU_OK2 );
					return;
				}
			}
		}
		
		// Element buttons toggle by sprite, kind and sub-kind buttons by color, and priority
		// buttons switch as a radio group.
		if( Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
		{
			for( int i = 0 ; i < m_ElementsInfoList.Length ; i++ )
			{
				if( Input2DManager.Instance.m_TouchObjectRelease == m_ElementsInfoList[i].m_Obj )
				{
					SwitchActiveIconElement( ref m_ElementsInfoList, i );
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					return;
				}
			}
			
			for( int i = 0 ; i < m_KindsInfoList.Length ; i++ )
			{
				if( Input2DManager.Instance.m_TouchObjectRelease == m_KindsInfoList[i].m_Obj )
				{
					SwitchActiveIcon( ref m_KindsInfoList, i );
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					return;
				}
			}
			
			for( int i = 0 ; i < m_KindsSubInfoList.Length ; i++ )
			{
				if( Input2DManager.Instance.m_TouchObjectRelease == m_KindsSubInfoList[i].m_Obj )
				{
					SwitchActiveIcon( ref m_KindsSubInfoList, i );
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					return;
				}
			}
			
			for( int i = 0 ; i < m_PriorityInfoList.Length ; i++ )
			{
				if( Input2DManager.Instance.m_TouchObjectRelease == m_PriorityInfoList[i].m_Obj )
				{
					SwitchActiveButton( ref m_PriorityInfoList, i );
					SoundUtil.PlaySE( SEID.SE_MENU_OK );
					return;
				}
			}
		}
		
		// Back, NG or the safety area exit without writing anything to MainMenuParam, so the
		// stored filter stays as it was and the sort dialog opens again.
		if( Input2DManager.Instance.m_BackButonInputTrigger )
		{
			isExit = true;
		}
		
		if( Input2DManager.Instance.m_TouchObjectRelease != null )
		{
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_NO]
			||  Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SAFETY] )
			{
				if( Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
				{
					isExit = true;
				}
			}
		}
		
		if( isExit )
		{
			MainMenuParam.m_IsDialog = true;
			Singleton<MainMenuDialogManager>.Instance.DialogStart( MM_DIALOG.DIALOG_SORT_UNIT_AREA );
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
			return;
		}
	}
	
	/// <summary>
	/// Runs on activation only; InitButtonSelect first puts every button in its default state, then
	/// the stored filter is replayed onto it.
	/// </summary>
	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );
		
		if( bActive == false ) return;
		
		InitButtonSelect();
		
		UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_BUTTON_NO], false );
		
		if( MainMenuParam.m_DialogFilterSelectElement != null && MainMenuParam.m_DialogFilterSelectElement.Length > 0 )
		{
			for( int i = 0 ; i < MainMenuParam.m_DialogFilterSelectElement.Length ; i++ )
			{
				// A value of 0 or less ends the list, which relies on the zero padding written by
				// the OK branch.
				if( MainMenuParam.m_DialogFilterSelectElement[i] <= 0 )
				{
					break;
				}
				for( int j = 0 ; j < m_ElementsInfoList.Length ; j++ )
				{
					if( MainMenuParam.m_DialogFilterSelectElement[i] == m_ElementsInfoList[j].m_ObjNo )
					{
						// This toggles rather than sets, which works because InitButtonSelect just
						// deselected every element; a number listed twice would toggle it back
						// off.
						SwitchActiveIconElement( ref m_ElementsInfoList, j );
						break;
					}
				}
			}
		}

		if( MainMenuParam.m_DialogFilterSelectKind != null && MainMenuParam.m_DialogFilterSelectKind.Length > 0 )
		{
			for( int i = 0 ; i < MainMenuParam.m_DialogFilterSelectKind.Length ; i++ )
			{
				if( MainMenuParam.m_DialogFilterSelectKind[i] <= 0 )
				{
					break;
				}
				for( int j = 0 ; j < m_KindsInfoList.Length ; j++ )
				{
					if( MainMenuParam.m_DialogFilterSelectKind[i] == m_KindsInfoList[j].m_ObjNo )
					{
						m_KindsInfoList[j].m_ObjSelect = true;
						UnityUtil.SetUISpriteColor( m_KindsInfoList[j].m_ObjButtonBg, COLOR_BUTTON_MASK_OFF );
						UnityUtil.SetUISpriteColor( m_KindsInfoList[j].m_ObjButtonMsg, COLOR_BUTTON_MASK_OFF );
						break;
					}
				}
			}
		}

		if( MainMenuParam.m_DialogFilterSelectKindSub != null && MainMenuParam.m_DialogFilterSelectKindSub.Length > 0 )
		{
			for( int i = 0 ; i < MainMenuParam.m_DialogFilterSelectKindSub.Length ; i++ )
			{
				if( MainMenuParam.m_DialogFilterSelectKindSub[i] <= 0 )
				{
					break;
				}
				for( int j = 0 ; j < m_KindsSubInfoList.Length ; j++ )
				{
					if( MainMenuParam.m_DialogFilterSelectKindSub[i] == m_KindsSubInfoList[j].m_ObjNo )
					{
						m_KindsSubInfoList[j].m_ObjSelect = true;
						UnityUtil.SetUISpriteColor( m_KindsSubInfoList[j].m_ObjButtonBg, COLOR_BUTTON_MASK_OFF );
						UnityUtil.SetUISpriteColor( m_KindsSubInfoList[j].m_ObjButtonMsg, COLOR_BUTTON_MASK_OFF );
						break;
					}
				}
			}
		}
		
		// A stored priority of 0 or less keeps the default from InitButtonSelect; a positive value
		// that matches no button leaves every priority button deselected.
		if( MainMenuParam.m_DialogFilterSelectPriority > 0 )
		{
			for( int i = 0 ; i < m_PriorityInfoList.Length ; i++ )
			{
				if( MainMenuParam.m_DialogFilterSelectPriority == m_PriorityInfoList[i].m_ObjNo )
				{
					m_PriorityInfoList[i].m_ObjSelect = true;
					UnityUtil.SetUISpriteColor( m_PriorityInfoList[i].m_ObjButtonMsg, COLOR_BUTTON_MASK_OFF );
				}
				else
				{
					m_PriorityInfoList[i].m_ObjSelect = false;
					UnityUtil.SetUISpriteColor( m_PriorityInfoList[i].m_ObjButtonMsg, COLOR_BUTTON_MASK_ON );
				}
			}
		}
	}
	
	/// <summary>
	/// Flips the element's selection and picks its label sprite by m_ObjNo: the "_off" sprite when
	/// turning it off, the plain one when turning it on.
	/// </summary>
	private void SwitchActiveIconElement( ref SelectInfo[] objList, int iNo )
	{
		string spriteName = string.Empty;
		
		if( objList[iNo].m_ObjSelect )
		{
			switch( objList[iNo].m_ObjNo )
			{
			case 2:
				spriteName = "mm_elemental_fire_off";
				break;
			case 3:
				spriteName = "mm_elemental_water_off";
				break;
			case 6:
				spriteName = "mm_elemental_wind_off";
				break;
			case 4:
				spriteName = "mm_elemental_light_off";
				break;
			case 5:
				spriteName = "mm_elemental_dark_off";
				break;
			case 1:
				spriteName = "mm_elemental_nothing_off";
				break;
			}
				
			objList[iNo].m_ObjSelect = false;
		}
		else
		{
			switch( objList[iNo].m_ObjNo )
			{
			case 2:
				spriteName = "mm_elemental_fire";
				break;
			case 3:
				spriteName = "mm_elemental_water";
				break;
			case 6:
				spriteName = "mm_elemental_wind";
				break;
			case 4:
				spriteName = "mm_elemental_light";
				break;
			case 5:
				spriteName = "mm_elemental_dark";
				break;
			case 1:
				spriteName = "mm_elemental_nothing";
				break;
			}
				
			objList[iNo].m_ObjSelect = true;
		}
		
		// The label is looked up again by the "ButtonMsg" name under the button root instead of
		// using the stored m_ObjButtonMsg.
		UnityUtil.SetUIAtlasSprite( UnityUtil.GetChildNode( objList[iNo].m_Obj, "ButtonMsg" ), spriteName );
	}
	
	/// <summary>
	/// Flips selection and tints both background and label: white when selected, gray when not.
	/// </summary>
	private void SwitchActiveIcon( ref SelectInfo[] objList, int iNo )
	{
		if( objList[iNo].m_ObjSelect )
		{
			objList[iNo].m_ObjSelect = false;
			UnityUtil.SetUISpriteColor( objList[iNo].m_ObjButtonBg, COLOR_BUTTON_MASK_ON );
			UnityUtil.SetUISpriteColor( objList[iNo].m_ObjButtonMsg, COLOR_BUTTON_MASK_ON );
		}
		else
		{
			objList[iNo].m_ObjSelect = true;
			UnityUtil.SetUISpriteColor( objList[iNo].m_ObjButtonBg, COLOR_BUTTON_MASK_OFF );
			UnityUtil.SetUISpriteColor( objList[iNo].m_ObjButtonMsg, COLOR_BUTTON_MASK_OFF );
		}
	}
	
	/// <summary>
	/// Clicking the already-selected button returns at once, so one priority always stays selected;
	/// otherwise the clicked button turns white and all others gray.
	/// </summary>
	private void SwitchActiveButton( ref SelectInfo[] objList, int iNo )
	{
		if( objList[iNo].m_ObjSelect )
		{
			return;
		}
		for( int i = 0 ; i < objList.Length ; i++ )
		{
			if( iNo == i )
			{
				objList[i].m_ObjSelect = true;
				UnityUtil.SetUISpriteColor( objList[i].m_ObjButtonMsg, COLOR_BUTTON_MASK_OFF );
			}
			else
			{
				objList[i].m_ObjSelect = false;
				UnityUtil.SetUISpriteColor( objList[i].m_ObjButtonMsg, COLOR_BUTTON_MASK_ON );
			}
		}
	}
	
	/// <summary>
	/// Deselects every element, kind and sub-kind button and puts priority back on number 1.
	/// </summary>
	private void InitButtonSelect()
	{
		ClearElementButton( ref m_ElementsInfoList );
		ClearButton( ref m_KindsInfoList );
		
		ClearButton( ref m_KindsSubInfoList );
		
		for( int i = 0 ; i < m_PriorityInfoList.Length ; i++ )
		{
			if( m_PriorityInfoList[i].m_ObjNo == 1 )
			{
				m_PriorityInfoList[i].m_ObjSelect = true;
				UnityUtil.SetUISpriteColor( m_PriorityInfoList[i].m_ObjButtonMsg, COLOR_BUTTON_MASK_OFF );
			}
			else
			{
				m_PriorityInfoList[i].m_ObjSelect = false;
				UnityUtil.SetUISpriteColor( m_PriorityInfoList[i].m_ObjButtonMsg, COLOR_BUTTON_MASK_ON );
			}
		}
	}
	
	/// <summary>
	/// Unlike elements, kind buttons are cleared by color alone.
	/// </summary>
	private void ClearButton( ref SelectInfo[] objList )
	{
		for( int i = 0 ; i < objList.Length ; i++ )
		{
			UnityUtil.SetUISpriteColor( objList[i].m_ObjButtonBg, COLOR_BUTTON_MASK_ON );
			UnityUtil.SetUISpriteColor( objList[i].m_ObjButtonMsg, COLOR_BUTTON_MASK_ON );
			objList[i].m_ObjSelect = false;
		}
	}
	
	/// <summary>
	/// Forces each element to selected and then toggles it, so SwitchActiveIconElement turns it off
	/// and applies its "_off" sprite through the same number-to-sprite mapping.
	/// </summary>
	private void ClearElementButton( ref SelectInfo[] objList )
	{
		for( int i = 0 ; i < objList.Length ; i++ )
		{
			objList[i].m_ObjSelect = true;
			SwitchActiveIconElement( ref objList, i );
		}
	}
}
