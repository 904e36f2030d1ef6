/*
 * Drives a two-button on/off option control under a given root object. InitObjectLink finds the
 * ButtonOn and ButtonOff children with their colliders, labels and arrows. SetValue recolours them
 * and chooses which colliders take touches, and the two hit tests map a touched object to a switch
 * action. It is a plain class, so the owner must call InitObjectLink first; before that, the other
 * methods do nothing or return false.
 */
using UnityEngine;


public class MainMenuPartsOptionSwitch
{
	private const int OBJECT_ROOT                 = 0;
	private const int SWITCH_ON_OBJECT            = 1;
	private const int SWITCH_OFF_OBJECT           = 2;
	private const int OBJECT_MAX                  = 3;

	private UnityEngine.GameObject[]		m_ObjectRefer 	 = new UnityEngine.GameObject[OBJECT_MAX];
	private UnityEngine.BoxCollider 		m_ColliderON 	 = null;
	private UnityEngine.BoxCollider 		m_ColliderOFF 	 = null;
	private UILabel 						m_LabelON 		 = null;
	private UILabel 						m_LabelOFF 		 = null;
	private UISprite						m_ArrowON 		 = null;
	private UISprite						m_ArrowOFF 		 = null;
	private bool							m_ObjectLinked   = false;
	private bool							m_NowValue   	 = false;
	private bool							m_BothHit        = false;
	
	/// <summary>
	/// bBothHit keeps both buttons touchable in SetValue, instead of only the one that would change
	/// the value.
	/// </summary>
	public void InitObjectLink(UnityEngine.GameObject rootObject,bool bBothHit)
	{
		m_ObjectRefer[OBJECT_ROOT]        = rootObject;
		m_ObjectRefer[SWITCH_ON_OBJECT]   = UnityUtil.GetChildNode( m_ObjectRefer[OBJECT_ROOT] , "ButtonOn" );
		m_ObjectRefer[SWITCH_OFF_OBJECT]  = UnityUtil.GetChildNode( m_ObjectRefer[OBJECT_ROOT] , "ButtonOff" );
		
		m_ColliderON 					  = m_ObjectRefer[SWITCH_ON_OBJECT].GetComponent<BoxCollider>();
		m_ColliderOFF 					  = m_ObjectRefer[SWITCH_OFF_OBJECT].GetComponent<BoxCollider>();
		m_LabelON  						  = UnityUtil.GetChildNode( m_ObjectRefer[SWITCH_ON_OBJECT] , "ButtonMsg").GetComponent<UILabel>();
		m_LabelOFF 						  = UnityUtil.GetChildNode( m_ObjectRefer[SWITCH_OFF_OBJECT] , "ButtonMsg").GetComponent<UILabel>();
		m_ArrowON 						  = UnityUtil.GetChildNode( m_ObjectRefer[SWITCH_ON_OBJECT] , "arrow").GetComponent<UISprite>();
		m_ArrowOFF 						  = UnityUtil.GetChildNode( m_ObjectRefer[SWITCH_OFF_OBJECT] , "arrow").GetComponent<UISprite>();
		
		m_ObjectLinked 					  = true;
		
		m_BothHit                         = bBothHit;
	}
	
	public void SetValue(bool value)
	{
		if(m_ObjectLinked == false)
		{
			return;	
		}
		
		m_NowValue = value;

		// Without bBothHit, value true enables only the off collider and false enables only the on
		// collider, so the current side cannot be pressed.
		if(m_BothHit)
		{
			m_ColliderON.enabled = true;
			m_ColliderOFF.enabled = true;
		}
		else
		{
			m_ColliderON.enabled = !m_NowValue;
			m_ColliderOFF.enabled = m_NowValue;
		}

		// The active side is white and the other side gray; each arrow copies its label's colour.
		m_LabelON.color = m_NowValue ? ColorUtil.COLOR_WHITE : ColorUtil.COLOR_GRAY;
		m_LabelOFF.color = !m_NowValue ? ColorUtil.COLOR_WHITE : ColorUtil.COLOR_GRAY;
		
		m_ArrowON.color = m_LabelON.color;
		m_ArrowOFF.color = m_LabelOFF.color;
	}
	
	/// <summary>
	/// True only for a touch on the button of the opposite state, such as the off button while the
	/// value is true; touching the current side returns false.
	/// </summary>
	public bool IsHitChangeSwitch(UnityEngine.GameObject hitObject)
	{
		if(m_ObjectLinked == false)
		{
			return false;	
		}
		
		if(m_NowValue == true)
		{
			if(hitObject == m_ObjectRefer[SWITCH_OFF_OBJECT])
			{				
				return true;
			}
		}
		else
		{
			if(hitObject == m_ObjectRefer[SWITCH_ON_OBJECT])
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Unlike IsHitChangeSwitch, this reports a touch on either button and writes which one through
	/// hitButton (true for on); hitButton is left unchanged on a miss.
	/// </summary>
	public bool IsHitSwitch(UnityEngine.GameObject hitObject,ref bool hitButton)
	{
		if(m_ObjectLinked == false)
		{
			return false;	
		}
		
		if(hitObject == m_ObjectRefer[SWITCH_ON_OBJECT])
		{				
			hitButton = true;
			return true;
		}
		else if(hitObject == m_ObjectRefer[SWITCH_OFF_OBJECT])
		{
			hitButton = false;
			return true;	
		}
		
		return false;
	}
}
