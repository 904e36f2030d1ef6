/*
 * On each enable, fills only the Message child label with game text, choosing the key by the
 * player's first_select_num: 1 for fire, 2 for water, 3 for wind. It returns without changes while
 * the text manager is missing or holds no text.
 */
using UnityEngine;

// ============================================================================ //
//!  チュートリアルDialogテキスト
//　ゲームテキストはOnEnable時のみセットして、終わる

public class LabelSetterTutorialDialogMini : MonoBehaviour
{
	// ============================= Public ============================= //
	public	string			m_LabelTextKeyMsgFire = string.Empty;
	public	string			m_LabelTextKeyMsgWater = string.Empty;
	public	string			m_LabelTextKeyMsgWind = string.Empty;
	
	// 初期化系関数 -------------------------------------------
	protected virtual void	OnEnable()
	{
		if( Singleton<GameTextManager>.Instance == null || Singleton<GameTextManager>.Instance.textCount == 0 ){
			return;
		}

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
		UnityUtil.SetUILabelValue( cMessage, GameTextUtil.GetText( vLabelMsgKey ) );
		// ---------------------------------------------------------------- //	
	}
	
}
