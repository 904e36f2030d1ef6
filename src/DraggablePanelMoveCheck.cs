using UnityEngine;

/// <summary>
/// ドラッグパネルの移動チェック
/// m_DraggablePanelMoved turns true once the panel moves after a press has started, and stays true
/// until the next press, so the release that ends a drag is not taken as a tap.
/// </summary>
public class DraggablePanelMoveCheck : MonoBehaviour
{
	public bool			m_DraggablePanelMoved = false;		//!< 押してから動いた
	private Vector3		m_TouchStartPos;						//!< 押した時のパネル位置

	void LateUpdate()
	{
		if (Input2DManager.Instance == null)
		{
			return;
		}
		if (Input2DManager.Instance.m_TouchInputTriger)
		{
			m_DraggablePanelMoved = false;
			m_TouchStartPos = transform.localPosition;
		}
		else if (Input2DManager.Instance.m_TouchInput && transform.localPosition != m_TouchStartPos)
		{
			m_DraggablePanelMoved = true;
		}
	}
}
