// Part of the NGUI stand-in: a text input; typed text goes to the label on the same object.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string defaultText = "";

	private string m_Text = "";

	public string text
	{
		get { return m_Text; }
		set
		{
			m_Text = value;
			UILabel label = GetComponent<UILabel>();
			if (label != null)
			{
				label.text = value;
			}
		}
	}
}
