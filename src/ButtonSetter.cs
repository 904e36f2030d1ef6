/*
 * Extends LabelSetter: at Start it colors the label from m_LabelColor and sets up a UIButtonColor
 * with the same default color, adding one if none is assigned.
 */
using UnityEngine;

public class ButtonSetter : LabelSetter {

	public GameObject m_TargetLabelObject;

	public UIButtonColor m_ButtonColor;

	protected override void Start()
	{
		Color targetColor = ColorUtil.GetColor( m_LabelColor );

		if( m_TargetLabelObject != null )
		{
			m_WorkUILabel = m_TargetLabelObject.GetComponent<UILabel>();
		}
		else
		{
			m_WorkUILabel = gameObject.GetComponent<UILabel>();
		}

		if( m_WorkUILabel != null )
		{
			m_WorkUILabel.color = targetColor;
		}

		if( m_ButtonColor == null )
		{
			m_ButtonColor = gameObject.AddComponent< UIButtonColor >();
		}

		if( m_ButtonColor != null )
		{
			// tweenTarget is m_TargetLabelObject, which may be null when the label was taken from
			// this GameObject instead.
			m_ButtonColor.tweenTarget	= m_TargetLabelObject;
			m_ButtonColor.defaultColor	= targetColor;
			m_ButtonColor.duration = 0.0f;
			m_ButtonColor.rev_duration = 0.2f;

			m_ButtonColor.disable_hover = true;
		}
	}
}
