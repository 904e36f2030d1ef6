/*
 * Sets a UILabel's color on Start and, on the first Update after GameTextManager reports setup,
 * replaces the label text with the entry found for m_LabelTextKey. A key that is not found logs
 * the object's hierarchy path and fills the label with a repeated error marker. In every case the
 * component then destroys itself, so the lookup runs only once per object.
 */
using UnityEngine;

// ============================================================================ //
//!  表示

public class LabelSetter : MonoBehaviour
{
	// ============================= Public ============================= //
	public	string			m_LabelTextKey = string.Empty;
	public	APP_COLOR		m_LabelColor;
	// ============================= Private ============================= //
	protected	UILabel		m_WorkUILabel = null;

	// 初期化系関数 -------------------------------------------
	protected virtual void	Awake()
	{
	}
	protected virtual void	Start()
	{
		// The label is fetched only here; if there is none, the later text step is skipped as
		// well.
		m_WorkUILabel = this.gameObject.GetComponent<UILabel>();
		if( m_WorkUILabel != null ){
			m_WorkUILabel.color = ColorUtil.GetColor( m_LabelColor );
		}
	}

	// ゲームMainLoop -----------------------------------------
	private bool m_WorkTextTry = false;
	public void Update()
	{
		if( m_WorkTextTry == false ){
			if( Singleton<GameTextManager>.Instance != null && Singleton<GameTextManager>.Instance.isSetup == true ){
				m_WorkTextTry = true;

				// An empty key skips the lookup, but the component is still destroyed below.
				if( m_LabelTextKey.Length > 0 )
				{
					string vText = string.Empty;
					bool ret = Singleton<GameTextManager>.Instance.GetTextTry( m_LabelTextKey, ref vText );
					if( ret == true ){
						if( m_WorkUILabel != null ){
							m_WorkUILabel.text = vText;
						}
					}else{
						string vDir = string.Empty;
						GetObjDir( this.gameObject, ref vDir );
						Debug.LogError( "LabelSetter Error! - " + vDir );
						if( m_WorkUILabel != null ){
							m_WorkUILabel.text = "Error!" + "Error!" + "Error!" + "Error!" + "Error!" + "Error!" + "Error!" + "Error!" + "Error!" ;
						}
					}
				}

				Object.DestroyImmediate( this );
			}
		}
	}

	/// <summary>
	/// Builds the path from the leaf upward: for C under P under root R, the string grows C, /C,
	/// P/C, /P/C, R/P/C.
	/// </summary>
	private void GetObjDir( GameObject cObj, ref string strGetDir )
	{
		if( cObj == null ){ return; }
		strGetDir = cObj.name + strGetDir;
		if( cObj.transform.parent != null ){
			strGetDir = "/" + strGetDir;
			GetObjDir( cObj.transform.parent.gameObject, ref strGetDir );
		}
	}
}
