/*
 * Shows a scrollable message dialog filled with MainMenuParam.m_DialogQuestLimitText and ends it
 * on the OK button or the back key. Start caches the OK button, the message label, the draggable
 * panel and the grid element's box collider, along with the collider's default size and center. On
 * activation, LayoutSwitchSetting fills the label and resets the scroll. It then stretches the
 * element collider to the message height when the text is taller than the default. Update only
 * waits for a close input and calls DialogEnd.
 */
using UnityEngine;

public class MainMenuDialogSeqQuestLimit : LayoutSwitchSeq
{
	/// <summary>
	/// These are indexes into m_LinkerObject.
	/// </summary>
	private const int LINKER_BUTTON_YES		= 0;
	private const int LINKER_MESSAGE		= 1;
	private const int LINKER_MAX			= 2;

	private GameObject[]		m_LinkerObject		= new GameObject[LINKER_MAX];

	private UIGrid					m_DragNGUIGrid;
	private GameObject				m_DragNGUIDragPanelObj;
	private GameObject				m_DragNGUIGridObj;

	private BoxCollider				m_DragPanelCollider;
	/// <summary>
	/// The collider's scene size and center, captured once in Start and restored for messages that
	/// fit.
	/// </summary>
	private Vector3					m_DragPanelCollidDefSize;
	private Vector3					m_DragPanelCollidDefCenter;
	
	protected override void Start()
	{
		base.Start();
		
		m_LinkerObject[ LINKER_BUTTON_YES ]			= UnityUtil.GetChildNode( gameObject, "ButtonOK" );
		m_LinkerObject[ LINKER_MESSAGE ]			= UnityUtil.GetChildNode( gameObject , "_PageMsg" );

		m_DragNGUIDragPanelObj	= UnityUtil.GetChildNode( gameObject, "UIDraggablePanel" );
		m_DragNGUIGridObj		= UnityUtil.GetChildNode( gameObject, "UIGrid" );

		// If the grid or its Element node is missing, the collider stays null and both defaults
		// stay zero vectors.
		if( m_DragNGUIGridObj != null)
		{
			m_DragNGUIGrid			= m_DragNGUIGridObj.GetComponent<UIGrid>();

			GameObject ElementObj	= UnityUtil.GetChildNode( m_DragNGUIGridObj, "Element" );
			if( ElementObj != null)
			{
				m_DragPanelCollider		= ElementObj.GetComponent<BoxCollider>();
				if(m_DragPanelCollider != null)
				{
					m_DragPanelCollidDefSize	= m_DragPanelCollider.size;
					m_DragPanelCollidDefCenter	= m_DragPanelCollider.center;
				}
			}

		}
	}

	public  void Update()
	{
		if( !LayoutSwitchUpdate() )
		{
			return;
		}
		
		bool DialogselectCheck = false;
		

		if(Input2DManager.Instance.m_BackButonInputTrigger == true)
		{
			DialogselectCheck = true;
		}
		
		// A release on the OK button counts only when m_TouchObjectReleaseEqualTriger is also
		// true.
		if(Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_BUTTON_YES ] )
			{
				if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)
				{
					DialogselectCheck = true;
				}
			}
		}
				

		// Closing sets no MainMenuParam flag. It only ends the dialog and plays the return sound.
		if(DialogselectCheck == true)
		{
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
			return;
		}
	}
	
	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting(bActive);
		
		if( bActive == false )
		{
			return;
		}

		// The label is cleared first, so when the text is missing it stays empty instead of
		// showing the previous message.
		UnityUtil.SetUILabelValue( m_LinkerObject[ LINKER_MESSAGE ] , string.Empty );	

		//Reset
		UnityUtil.SetDraggablePanelReset( m_DragNGUIDragPanelObj );

		// A null text stops setup after the clear and the scroll reset, and the collider keeps its
		// last size.
		if(MainMenuParam.m_DialogQuestLimitText == null)
		{
			Debug.LogError("Quest Limit Text None!!");
			return;
		}


		UnityUtil.SetUILabelValue( m_LinkerObject[ LINKER_MESSAGE ] , MainMenuParam.m_DialogQuestLimitText );	

		UIPanel SetUIDragPanel = m_DragNGUIDragPanelObj.GetComponent<UIPanel>();
		// Zeroes the clip offset while keeping the clip width and height, and moves the panel back
		// to its origin, undoing any earlier drag.
		SetUIDragPanel.clipRange =  new Vector4(0 ,0 ,SetUIDragPanel.clipRange.z ,SetUIDragPanel.clipRange.w);
		m_DragNGUIDragPanelObj.transform.localPosition = new Vector3(0,0,0);
		
		UILabel LabelNode = m_LinkerObject[ LINKER_MESSAGE ].GetComponent<UILabel>();
		
		// The displayed height is the label's relative height times its y scale.
		float fMessageHeight = LabelNode.relativeSize.y * LabelNode.transform.localScale.y;
		
		// Example: a default height of 300 and a message height of 500 give size y 500 and center
		// y (300 − 500) × 0.5 = −100. With a default center y of 0, the top edge stays at 150 and
		// the bottom moves from −150 to −350.
		if(fMessageHeight > m_DragPanelCollidDefSize.y)
		{
			float Oouset = (m_DragPanelCollidDefSize.y - fMessageHeight)* 0.5f;
			
			m_DragPanelCollider.size	= new Vector3(m_DragPanelCollidDefSize.x ,fMessageHeight ,m_DragPanelCollidDefSize.z);
			m_DragPanelCollider.center	= new Vector3(m_DragPanelCollidDefCenter.x, Oouset ,m_DragPanelCollidDefCenter.z);
		
		}
		else
		{
			m_DragPanelCollider.size = m_DragPanelCollidDefSize;
			m_DragPanelCollider.center = m_DragPanelCollidDefCenter;
		}
		
	
		
		
	}

}
