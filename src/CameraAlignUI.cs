/*
 * Moves a UI object up or down once to keep it at the top or bottom edge when the UIRoot's manual
 * height differs from the height the layout was built for. Start finds the UIRoot and its resize
 * component. Update waits until that resize reports it is done, applies the offset and then
 * removes the script.
 */
using UnityEngine;

/// <summary>
/// 位置合わせ用スクリプト
/// </summary>
public class CameraAlignUI : MonoBehaviour
{
	/// <summary>
	/// 位置合わせタイプ
	/// </summary>
	public enum EMODE
	{
		eSCREEN_CENTER = 0,                 //< 中央
		eSCREEN_TOP,                        //< 上
		eSCREEN_BOTTOM,                     //< 下
	}

	/// <summary>
	/// 位置合わせタイプ
	/// </summary>
	public EMODE m_Position;

	/// <summary>
	/// 高さ
	/// </summary>
	public int m_Height = 960;

	/// <summary>
	/// 幅
	/// </summary>
	public int m_Width = 640;

	public UIRoot m_UIRoot;

	public bool m_InfluenceStatusBar;

	[HideInInspector]
	public CameraScreenResizeNGUI m_UIRootResize;

	// Use this for initialization
	protected void Start()
	{
		if (m_UIRoot == null)
		{
			// Walks up the parent chain until a GameObject with a UIRoot is found or the top of
			// the hierarchy is reached.
			GameObject parent = gameObject.transform.parent.gameObject;
			while(parent != null)
			{
				UIRoot root = parent.GetComponent<UIRoot>();
				if(root == null)
				{
					if(parent.transform == null || parent.transform.parent == null)
					{
						break;
					}
					parent = parent.transform.parent.gameObject;
				}
				else
				{
					m_UIRoot = root;
					break;
				}
			}
		}

		if(m_UIRoot != null)
		{
			m_UIRootResize = m_UIRoot.gameObject.GetComponent<CameraScreenResizeNGUI>();
		}
	}

	void Update()
	{
		if(m_UIRoot == null)
		{
			return;
		}

		if(m_UIRootResize != null && !m_UIRootResize.m_ResizeEnd)
		{
			Debug.LogError("Resize Wait...");
			return;
		}

		// Half the extra height: with a manualHeight of 1136 and m_Height of 960, addY is 88, so
		// TOP raises the object by 88, BOTTOM lowers it by 88 and CENTER leaves it in place.
		float addY = (m_UIRoot.manualHeight - m_Height) / 2.0f;

		switch (m_Position)
		{
			case EMODE.eSCREEN_CENTER:
				addY = 0;
				break;
			case EMODE.eSCREEN_TOP:
				break;
			case EMODE.eSCREEN_BOTTOM:
				addY = addY * -1;
				break;
			default:
				addY = 0;
				break;
		}

		Vector3 local = transform.localPosition;
		local.y += addY;
		transform.localPosition = local;

		// Removing the component makes the offset apply only once; if it stayed, the offset would
		// be added again every frame.
		DestroyImmediate(this);
	}
}
