/*
 * Tracks one panel's animation with a small state value: PanelAnimStart moves NONE to ANIM, Update
 * polls until the clip stops and sets FINISH, and PanelAnimReset returns to NONE. The component
 * and its Animation stay disabled except while a clip runs, so Update only does work during ANIM.
 */
using UnityEngine;

public class InGamePanelAnim : MonoBehaviour {
	public const int PANEL_STATE_NONE     =  0; // 何もしていない
	public const int PANEL_STATE_ANIM     =  1; // ダメージアニメ中
	public const int PANEL_STATE_ANIM_FINISH = 2; // アニメ終了
	
	public int m_PanelAnimationState; // パネルアニメのステータス
	public string m_PanelAnimationName; // パネルはアニメ名の指定
	public int m_PanelCellX; // パネルアニメセルX座標
	public int m_PanelCellZ; // パネルアニメセルZ座標

	public Animation m_PanelAnimation;		// パネルのアニメ
	public MeshRenderer m_cPanelRendererFrameBack;// パネルのマテリアル
	public MeshRenderer m_cPanelRendererMeshBack;// パネルのマテリアル
	public MeshRenderer m_cPanelRendererMesh;// パネルのマテリアル

	void Start() {
		// A panel already started by PanelAnimStart keeps playing.
		if(m_PanelAnimationState != PANEL_STATE_NONE) return;

		m_PanelAnimation = gameObject.animation;

		// Calling Play then Stop right away leaves the clip stopped rather than running on start.
		m_PanelAnimation.Play("card02_kotae") ;
		m_PanelAnimation.Stop() ;

		m_PanelAnimation.enabled = false;
		// Disabling this component stops Update calls until PanelAnimStart enables it again.
		this.enabled = false;
	}

	void Update() {
		if(m_PanelAnimationState == PANEL_STATE_ANIM) {
			if(!m_PanelAnimation.isPlaying) {
				m_PanelAnimationState =	PANEL_STATE_ANIM_FINISH; // 変更
				
				m_PanelAnimation.enabled = false;
				this.enabled = false;
			}
		}
	}

	public bool PanelAnimStart(string strAnimName, int nCellX, int nCellZ) {
		// Also refuses in FINISH, so PanelAnimReset must run before a panel can animate a second
		// time.
		if(m_PanelAnimationState != PANEL_STATE_NONE) return false;

		if(m_PanelAnimation == null) {
			m_PanelAnimation = this.gameObject.GetComponent<Animation>();
			if(m_PanelAnimation == null) {
				Debug.LogError("InGamePanelAnim Animation Component is None!!");
				return false;
			}
		}

		bool bResult;
		bResult= m_PanelAnimation.Play(strAnimName);
		// On failure no state field is changed and the component stays as it was.
		if(!bResult) {
			Debug.LogError("InGamePanelAnim Animation Failed!! - "+strAnimName );
			return false;
		}
		
		m_PanelAnimationName = strAnimName;
		m_PanelAnimationState = PANEL_STATE_ANIM;
		m_PanelCellX = nCellX;
		m_PanelCellZ = nCellZ;
		
		m_PanelAnimation.enabled = true;
		this.enabled = true;
		return true;
	}

	// アニメを初期化し、表示データ、制御データをもとに戻します
	public void PanelAnimReset() {
		if(m_PanelAnimation == null) return;

		m_PanelAnimation.Stop() ;
		// Only the state is reset; the stored name and cell coordinates keep their last values.
		m_PanelAnimationState = PANEL_STATE_NONE;
	}
}
