/*
 * Toggles a two-state menu switch. Start looks up the btn_on and btn_off children under the ON and
 * OFF child objects. Update reads the object released by the Input2DManager touch, sets Enable,
 * and then shows or hides the four buttons. Setting Enable raises m_Switch, so the visibility pass
 * runs once on the next Update instead of every frame.
 */
using UnityEngine;

/// <summary>
/// メニュースイッチ
/// </summary>
public class MenuSwitch : MonoBehaviour {
	GameObject m_Button_on_00;
	GameObject m_Button_on_01;
	GameObject m_Button_off_00;
	GameObject m_Button_off_01;
	bool m_Enable;				//	false
	/// <summary>
	/// Starts true so that the first Update applies the visibility for the initial disabled state.
	/// </summary>
	bool m_Switch = true;
	
	//	ゲッタ
	public bool Enable {
		get { return m_Enable; }
		set {
			m_Enable = value;
			// Raised even when the value is unchanged, so every assignment reapplies the button
			// visibility once.
			m_Switch = true;
		}
	}
	
	// Use this for initialization
	void Start () {
		GameObject sf =null;
		
		sf = UnityUtil.GetChildNode( this.gameObject, "OFF" );
		m_Button_off_00 = UnityUtil.GetChildNode( sf, "btn_on" );
		m_Button_off_01 = UnityUtil.GetChildNode( sf, "btn_off" );
		
		sf = UnityUtil.GetChildNode( this.gameObject, "ON" );
		m_Button_on_00 = UnityUtil.GetChildNode( sf, "btn_on" );
		m_Button_on_01 = UnityUtil.GetChildNode( sf, "btn_off" );
		
		if (
			( m_Button_off_00 == null )||
			( m_Button_off_01 == null )||
			( m_Button_on_00 == null )||
			( m_Button_on_01 == null ) )
		{
			Debug.LogError( "Button Object is Null." );
		}
	}
	
	void Update () {
		// If any lookup in Start failed, the switch does nothing: the state never changes and no
		// button is shown or hidden.
		if (
			( m_Button_off_00 == null )||
			( m_Button_off_01 == null )||
			( m_Button_on_00 == null )||
			( m_Button_on_01 == null ) )
		{
			return;
		}
		
		if ( Input2DManager.Instance ) {
			GameObject obj = Input2DManager.Instance.m_TouchObjectRelease;
			if ( obj == m_Button_on_01 ) {	Enable = true;   }
			else if ( obj == m_Button_off_01 ) {	Enable = false;  }
		}
		
		if ( m_Switch ) {
			m_Switch = false;
			if ( !m_Enable ) {
				UnityUtil.SetObjectEnabledOnce( m_Button_on_00, false );
				UnityUtil.SetObjectEnabledOnce( m_Button_on_01, true  );
				UnityUtil.SetObjectEnabledOnce( m_Button_off_00, true  );
				UnityUtil.SetObjectEnabledOnce( m_Button_off_01, false );
			}
			else {
				UnityUtil.SetObjectEnabledOnce( m_Button_off_00, false );
				UnityUtil.SetObjectEnabledOnce( m_Button_off_01, true  );
				UnityUtil.SetObjectEnabledOnce( m_Button_on_00, true  );
				UnityUtil.SetObjectEnabledOnce( m_Button_on_01, false );
			}
		}
	}
}
