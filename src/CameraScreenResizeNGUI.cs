using UnityEngine;

/// <summary>
/// NGUI用リサイズスクリプト
/// Sits on the UIRoot. A screen taller than the m_ManualWidth x m_ManualHeight layout gets a taller
/// root (640x1136 gives manualHeight 1136), so the 640 width still fills the screen; otherwise the
/// layout height is kept. m_ResizeEnd tells CameraAlignUI the height is final.
/// </summary>
public class CameraScreenResizeNGUI : MonoBehaviour
{
	/// <summary>
	/// 横の解像度
	/// </summary>
	public int				m_ManualWidth = 640;

	/// <summary>
	/// 縦の解像度
	/// </summary>
	public int				m_ManualHeight = 960;

	/// <summary>
	/// リサイズ完了
	/// </summary>
	[HideInInspector]
	public bool				m_ResizeEnd = false;

	void Start()
	{
		UIRoot cRoot = gameObject.GetComponent<UIRoot>();
		if (cRoot == null)
		{
			Debug.LogError("ScreenResize UIRoot None! - " + gameObject.name);
			m_ResizeEnd = true;
			return;
		}

		// Same ratio as CameraScreenResizeNormal: screen aspect over layout aspect.
		float ratio = (float)(Screen.height * m_ManualWidth) / (float)(Screen.width * m_ManualHeight);
		cRoot.manualHeight = (ratio <= 1.0f) ? m_ManualHeight : m_ManualWidth * Screen.height / Screen.width;

		m_ResizeEnd = true;
	}
}
