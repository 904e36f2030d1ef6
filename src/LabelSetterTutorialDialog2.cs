/*
 * On each enable, fills two button labels, the DialogTitle and the Message child labels with game
 * text, choosing the message key by the player's first_select_num: 1 for fire, 2 for water, 3 for
 * wind. No text-manager check comes first here, so every enable calls GameTextUtil.GetText for all
 * four labels.
 */
using UnityEngine;

// ============================================================================ //
//!  チュートリアルDialogテキスト
//　ゲームテキストはOnEnable時のみセットして、終わる

public class LabelSetterTutorialDialog2 : MonoBehaviour
{
	// ============================= Public ============================= //
	public	string			m_LabelTextKeyTitle = string.Empty;
	public	string			m_LabelTextKeyMsgFire = string.Empty;
	public	string			m_LabelTextKeyMsgWater = string.Empty;
	public	string			m_LabelTextKeyMsgWind = string.Empty;
	public	string			m_LabelTextKeyButton1 = string.Empty;
	public	string			m_LabelTextKeyButton2 = string.Empty;
	
	// 初期化系関数 -------------------------------------------
	protected virtual void	OnEnable()
	{
		// Each button's label sits two levels down, under Button1 or Button2 and then ButtonMsg.
		GameObject cButtonMsg1 = UnityUtil.GetChildNode( this.gameObject, "Button1", "ButtonMsg" );
		GameObject cButtonMsg2 = UnityUtil.GetChildNode( this.gameObject, "Button2", "ButtonMsg" );
		GameObject cDialogTitle = UnityUtil.GetChildNode( this.gameObject, "DialogTitle" );
		GameObject cMessage = UnityUtil.GetChildNode( this.gameObject, "Message" );
		
		// チュートリアルでは属性ごとに分ける
		string vLabelMsgKey = m_LabelTextKeyMsgFire;
		// With no user data or a first_select_num outside 1 to 3, the fire key chosen above stays
		// in use.
		if( Singleton<UserDataAdmin>.Instance != null && Singleton<UserDataAdmin>.Instance.m_StructPlayer != null ){
			switch( Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num )
			{
			case 1 : vLabelMsgKey = m_LabelTextKeyMsgFire; break;
			case 2 : vLabelMsgKey = m_LabelTextKeyMsgWater; break;
			case 3 : vLabelMsgKey = m_LabelTextKeyMsgWind; break;
			}			
		}
		
		// ---------------------------------------------------------------- //	
		UnityUtil.SetUILabelValue( cButtonMsg1, GameTextUtil.GetText( m_LabelTextKeyButton1 ) );
		UnityUtil.SetUILabelValue( cButtonMsg2, GameTextUtil.GetText( m_LabelTextKeyButton2 ) );
		UnityUtil.SetUILabelValue( cDialogTitle, GameTextUtil.GetText( m_LabelTextKeyTitle ) );
		UnityUtil.SetUILabelValue( cMessage, GameTextUtil.GetText( vLabelMsgKey ) );
		// ---------------------------------------------------------------- //	
	}
	
}
