// Part of the NGUI stand-in: a panel dragged by touch; it holds its panel and scroll bar.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar verticalScrollBar = null;
	/// <summary>Where ResetPosition leaves the contents: 0 top/left, 1 bottom/right.</summary>
	public Vector2 relativePositionOnReset = Vector2.zero;

	private UIPanel m_Panel = null;

	public UIPanel panel
	{
		get
		{
			if (m_Panel == null)
			{
				m_Panel = GetComponent<UIPanel>();
			}
			return m_Panel;
		}
	}

	public void ResetPosition()
	{
		if (verticalScrollBar != null)
		{
			verticalScrollBar.scrollValue = relativePositionOnReset.y;
		}
	}
}
