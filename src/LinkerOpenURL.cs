/*
 * Opens m_LinkerURL when this object is pressed and then released as the same touch, polling
 * Input2DManager every Update. A press on this object arms m_TriggerMe and records the object's
 * position, and a press on another object disarms it. Any later movement of the object sets
 * m_Moved and cancels the tap.
 */
using UnityEngine;

public class LinkerOpenURL : MonoBehaviour
{
	public	string				m_LinkerURL = string.Empty;
	
	private bool				m_TriggerMe		= false;
	private Vector3				m_TriggerPos 	= new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Starts true, so no release counts until a press on this object clears it.
	/// </summary>
	private bool				m_Moved			= true;
	
	// =========================================================================== //
	
	// 初期化系関数 -------------------------------------------
	protected virtual void	Awake()
	{
		
	}
	protected virtual void	Start()
	{

	}
	
	// ----------------------------------------------------------------------------- //
	// ゲームMainLoop.
	// ----------------------------------------------------------------------------- //
	public void	Update()
	{
		if(Input2DManager.Instance != null){
			// 押した時。
			if(Input2DManager.Instance.m_TouchInputTriger == true &&
			   Input2DManager.Instance.m_TouchObjectTriger  != null){

				// 新しくずらすかを判定し、位置を記録する。
				if(Input2DManager.Instance.m_TouchObjectTriger == this.gameObject ){
						// ずらしを止める。
						m_Moved = false;
						m_TriggerMe	= true;
						m_TriggerPos = this.gameObject.transform.position;
				}else{
					// 押している軌跡に自分がいない。
					m_TriggerMe = false;
				}
			}
		}

		// 対象を押して離した場合。
		if(m_TriggerMe == true &&
		   m_Moved     == false &&
		   Input2DManager.Instance != null){
			if(Input2DManager.Instance.m_TouchObjectRelease != null &&
			   Input2DManager.Instance.m_TouchObjectRelease == this.gameObject &&
			   (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)){
				// Disarmed after opening, so one release opens the URL only once.
				Application.OpenURL( m_LinkerURL );
				m_TriggerMe = false;
			}
		}

		// ずれている場合はタッチ解除。
		if(m_TriggerMe == true &&
		   m_Moved == false){
			// Any change of position since the press, however small, counts as movement and
			// cancels the tap.
			if((this.gameObject.transform.position - m_TriggerPos).sqrMagnitude > 0.0f ){
				m_Moved = true;
			}
		}
	}
}
