/*
 * Stretches the object's Y scale once, using a factor computed once from the screen size and
 * shared through statics by every instance. Portrait screens at 3:2 or taller get 640/width ×
 * height/960; a 640×1136 screen gives about 1.18. The script then removes itself.
 */
using UnityEngine;

/// <summary>
/// 位置合わせ用スクリプト
/// </summary>
public class CameraScaleUI : MonoBehaviour
{
	private static float m_ResizeScale = 1.0f;
	private static bool m_ResizeScaleCalc = false;

	void Start()
	{
		if (!m_ResizeScaleCalc)
		{
			float screenHeight = Screen.height;
			float screenWidth = Screen.width;

			float ratio = screenHeight / screenWidth;
			// 3:2より大きいサイズはリサイズする
			if (screenHeight > screenWidth &&
				ratio >= 1.5f)
			{
				m_ResizeScale = 640.0f / screenWidth * screenHeight / 960.0f;
			}
			else
			{
				m_ResizeScale = 1.0f;
			}

			m_ResizeScaleCalc = true;
		}
	}

	void Update()
	{
		Vector3 vScale = gameObject.transform.localScale;
		vScale.y *= m_ResizeScale;
		gameObject.transform.localScale = vScale;

		DestroyImmediate(this);
	}
}
