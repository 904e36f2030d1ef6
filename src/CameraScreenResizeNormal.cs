using UnityEngine;

/// <summary>
/// Normalカメラ用リサイズスクリプト
/// </summary>
public class CameraScreenResizeNormal : MonoBehaviour
{
	/// <summary>
	/// カメラインスタンス
	/// </summary>
	private Camera			m_Camera;

	/// <summary>
	/// 横の解像度
	/// </summary>
	public int				m_ManualWidth = 640;

	/// <summary>
	/// 縦の解像度
	/// </summary>
	public int				m_ManualHeight = 960;

	/// <summary>
	/// Does nothing unless the screen is taller than the 640×960 reference. ratio compares the two
	/// aspect ratios: a 640×1136 screen gives 1136×640 / (640×960) ≈ 1.18. The camera's local Y is
	/// multiplied by that ratio, and its Z is set from the new Y and half the field of view, plus a
	/// fixed −4.1 offset.
	/// </summary>
	void Start()
	{
		// カメラのセットアップ
		m_Camera = gameObject.GetComponent<Camera>();

		if (m_Camera == null)
		{
			Debug.LogError("ScreenResize Camera None! - " + gameObject.name);
			return;
		}
		float ratio = (float)(Screen.height * m_ManualWidth) / (float)(Screen.width * m_ManualHeight);
		if (ratio <= 1.0f)
		{
			return;
		}

		// 縦縮小率
		Vector3 vMovePos = m_Camera.transform.localPosition;

		vMovePos.y *=  ratio;

		// FOVの計算
		float rad = m_Camera.fieldOfView * 0.5f;
		vMovePos.z = ( vMovePos.y * Mathf.Tan(rad * Mathf.Deg2Rad));
		vMovePos.z += -4.1f;

		m_Camera.transform.localPosition = vMovePos;
	}
}
