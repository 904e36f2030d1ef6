/*
 * Extends a draggable panel and the objects around it by the extra height from
 * UnityUtil.CalcResizeAddHeight in a single frame, then removes itself. The panel's clip area and
 * scroll bar change only when that height is positive. The three object lists are moved or scaled
 * by whatever value is returned.
 */
using UnityEngine;

/// <summary>
/// 位置合わせ用スクリプト
/// </summary>
public class CameraScaleUIDraggablePanel : MonoBehaviour
{
	public GameObject[] m_ResizeMoveToBottomObj;
	public GameObject[] m_ResizeHalfMoveToBottomObj;
	public GameObject[] m_ResizeAddScaleObj;

	void Update()
	{
		UIDraggablePanel panel = gameObject.GetComponent<UIDraggablePanel>();
		float addHeight = UnityUtil.CalcResizeAddHeight();
		if (panel != null
		 && panel.panel != null
		 && addHeight > 0)
		{
			{
				// The clip range's y is its centre and w its height. With addHeight 176, the
				// centre moves down 88 and the height grows by 176, so the top edge stays put and
				// the area grows downward.
				UIPanel uiPanel = panel.panel;
				Vector4 v4 = uiPanel.clipRange;
				v4.y += addHeight * -0.5f;
				v4.w += addHeight;
				uiPanel.clipRange = v4;
			}

			if (panel.verticalScrollBar != null)
			{
				UIScrollBar bar = panel.verticalScrollBar;
				Vector3 v3 = bar.background.transform.localScale;
				v3.y += addHeight;
				bar.background.transform.localScale = v3;
			}
		}

		if(m_ResizeMoveToBottomObj != null)
		{
			for(int i = 0; i < m_ResizeMoveToBottomObj.Length; ++i)
			{
				if(m_ResizeMoveToBottomObj[i] == null)
				{
					continue;
				}

				// Objects in this list move down by the full added height, following the bottom
				// edge.
				Vector3 localPos = m_ResizeMoveToBottomObj[i].transform.localPosition;
				localPos.y -= addHeight;
				m_ResizeMoveToBottomObj[i].transform.localPosition = localPos;
			}
		}

		if(m_ResizeHalfMoveToBottomObj != null)
		{
			for(int i = 0; i < m_ResizeHalfMoveToBottomObj.Length; ++i)
			{
				if(m_ResizeHalfMoveToBottomObj[i] == null)
				{
					continue;
				}

				// Objects in this list move down by half the added height, following the centre of
				// the extended area.
				Vector3 localPos = m_ResizeHalfMoveToBottomObj[i].transform.localPosition;
				localPos.y -= addHeight * 0.5f;
				m_ResizeHalfMoveToBottomObj[i].transform.localPosition = localPos;
			}
		}

		if (m_ResizeAddScaleObj != null)
		{
			for (int i = 0; i < m_ResizeAddScaleObj.Length; ++i)
			{
				if (m_ResizeAddScaleObj[i] == null)
				{
					continue;
				}

				Vector3 vScale = m_ResizeAddScaleObj[i].transform.localScale;
				vScale.y += addHeight;
				m_ResizeAddScaleObj[i].transform.localScale = vScale;
			}
		}

		DestroyImmediate(this);
	}
}
