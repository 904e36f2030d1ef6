/*
 * Cycles a label through a list of texts, fading each one in over a fixed cycle. Awake resets
 * every serialized field to its default, and Update finds the label on the same object lazily,
 * clearing its text on the frame it is found. AddText, DelText and DelAllText edit the list from
 * outside, and AddText also calls ResetFade.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class CtrUIFadeLabel : MonoBehaviour
{
	private class TextData
	{
		public string m_Text;

		public Color m_Color;

		public TextData(string strText, Color color)
		{
			m_Text = strText;
			m_Color = color;
		}
	}

	private const float ALPHA_1 = 1f;

	private const float ALPHA_0 = 0f;

	private const float DEFAULT_CYCLE = 1.75f;

	private const float DEFAULT_TIME = 0f;

	private const float DEFAULT_OFFSET = 5f;

	[SerializeField]
	private TemplateList<TextData> m_TextList;

	[SerializeField]
	private UILabel m_ObjLabel;

	[SerializeField]
	private float m_FadeCycle;

	[SerializeField]
	private float m_FadeRate;

	private int m_CurrentIndex;

	[SerializeField]
	private float m_Offset;

	private float m_CurrentTime;

	private void Awake()
	{
		m_ObjLabel = null;
		m_TextList = new TemplateList<TextData>();
		m_CurrentIndex = 0;
		m_FadeCycle = DEFAULT_CYCLE;
		m_CurrentTime = Time.time;
		m_FadeRate = 1f / m_FadeCycle;
		m_Offset = DEFAULT_OFFSET;
	}

	private void Update()
	{
		if (m_ObjLabel == null)
		{
			m_ObjLabel = base.gameObject.GetComponent<UILabel>();
			if (m_ObjLabel == null)
			{
				return;
			}
			m_ObjLabel.text = string.Empty;
		}
		else
		{
			Color color = m_ObjLabel.color;
			float alpha = color.a;
			float alphaFrom = ALPHA_1;
			float alphaTo = ALPHA_1;
			if (m_TextList == null || m_TextList.m_BufferSize <= 0)
			{
				return;
			}
			// A single entry needs no fade: it is shown once, in its full colour, while the label
			// text is empty.
			if (m_TextList.m_BufferSize == 1)
			{
				if (m_ObjLabel.text == string.Empty)
				{
					m_ObjLabel.text = m_TextList[0].m_Text;
					m_ObjLabel.color = m_TextList[0].m_Color;
				}
			}
			else
			{
				alphaFrom = ALPHA_0;
				alphaTo = ALPHA_1 + m_Offset;
				float elapsed = Time.time - m_CurrentTime;
				Color color2 = m_ObjLabel.color;
				// Lerp clamps its factor to 0..1, and aiming at 1 plus the offset makes the alpha
				// pass 1 early: with the defaults it reaches 1 after about 0.29 of the 1.75
				// seconds and 6 at the end.
				alpha = Mathf.Lerp(alphaFrom, alphaTo, m_FadeRate * elapsed);
				if (elapsed >= m_FadeCycle)
				{
					// After a full cycle the index wraps to the next entry, whose RGB replaces the
					// colour, starting again at alpha 0.
					m_CurrentIndex = (m_CurrentIndex + 1) % m_TextList.m_BufferSize;
					m_ObjLabel.text = m_TextList[m_CurrentIndex].m_Text;
					m_CurrentTime = Time.time;
					color2.r = m_TextList[m_CurrentIndex].m_Color.r;
					color2.g = m_TextList[m_CurrentIndex].m_Color.g;
					color2.b = m_TextList[m_CurrentIndex].m_Color.b;
					alpha = ALPHA_0;
				}
				m_ObjLabel.color = new Color(color2.r, color2.g, color2.b, alpha);
			}
		}
	}

	public void AddText(string strText)
	{
		AddText(strText, ColorUtil.COLOR_WHITE);
	}

	public void AddText(string strText, Color color)
	{
		if (!(strText == string.Empty) && m_TextList != null)
		{
			m_TextList.Add(new TextData(strText, color));
			ResetFade();
		}
	}

	public void DelAllText(bool reset_text = false)
	{
		if (m_TextList != null)
		{
			m_TextList.Release();
		}
		if (m_ObjLabel != null && reset_text)
		{
			m_ObjLabel.text = string.Empty;
		}
	}

	public void DelText(string strText)
	{
		if (!(strText == string.Empty))
		{
			if (m_TextList != null)
			{
				for (int i = 0; i < m_TextList.m_BufferSize; i++)
				{
					if (m_TextList[i].m_Text == strText)
					{
						// Only the first matching entry is removed, and the label text below is
						// cleared whether or not a match was found.
						m_TextList.RemoveAt(i);
						break;
					}
				}
			}
			if (m_ObjLabel != null)
			{
				m_ObjLabel.text = string.Empty;
			}
		}
	}

	public void ResetFade()
	{
		// With the rate at 1 / cycle, as Awake sets it, this moves the timer back by one second:
		// the next Update shows alpha 6 / 1.75 ≈ 3.4, and the switch to the next entry comes 0.75
		// seconds later.
		m_CurrentTime = Time.time - 1f / m_FadeRate / m_FadeCycle;
		m_CurrentIndex = 0;
		if (m_ObjLabel != null)
		{
			Color color = default(Color);
			color.r = m_ObjLabel.color.r;
			color.g = m_ObjLabel.color.g;
			color.b = m_ObjLabel.color.b;
			color.a = ALPHA_1;
			m_ObjLabel.color = color;
		}
	}
}
