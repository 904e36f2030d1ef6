/*
 * Awake caches the label on this GameObject and its colour, and Update rebuilds the label colour
 * from that cached value each frame. Because of this, colour changes must go through SetColor, or
 * the next frame overwrites them. Texts are filled with ClrText and AddText. The index wraps
 * modulo the text count, and SetUILayoutOverwriteParam/SetUILayoutDefaultParam swap the label's
 * line width.
 */
using UnityEngine;

/// <summary>
/// ラベル文言の切り替え表示
/// Shows the added texts in turn on the UILabel of this object, each for m_LabelSwitchCycle seconds,
/// fading at each change. Labels switched with the same cycle and the same number of texts stay in step.
/// </summary>
public class CtrUILabelSwitch : MonoBehaviour
{
	private const float FADE_TIME = 0.25f;						// 切り替え時のフェード秒数

	public float					m_LabelSwitchCycle = 3.0f;	//!< 1文言の表示秒数

	private TemplateList<string>	m_TextList = new TemplateList<string>();
	private UILabel					m_Label = null;
	private Color					m_Color = Color.white;
	private bool					m_FadeOne = false;			//!< 文言が1つでもフェードする
	private int						m_TextIndex = 0;
	private float					m_TextTime = 0.0f;
	private bool					m_LayoutSaved = false;
	private int						m_LayoutLineWidth = 0;		//!< 元の折り返し幅

	void Awake()
	{
		m_Label = gameObject.GetComponent<UILabel>();
		if (m_Label != null)
		{
			m_Color = m_Label.color;
		}
	}

	void Update()
	{
		if (m_Label == null || m_TextList.m_BufferSize <= 0)
		{
			return;
		}
		m_TextTime += Time.deltaTime;
		if (m_TextTime >= m_LabelSwitchCycle)
		{
			m_TextTime = 0.0f;
			// At the first switch the index goes from 0 to 1, so text 0 appears only through
			// MessageFixUpdate.
			m_TextIndex = (m_TextIndex + 1) % m_TextList.m_BufferSize;
			m_Label.text = m_TextList[m_TextIndex];
		}
		float fAlpha = 1.0f;
		if (m_TextList.m_BufferSize > 1 || m_FadeOne)
		{
			// Alpha ramps over FADE_TIME at both ends of a cycle. With a 3 s cycle, alpha is 0.4
			// at 0.1 s, 1 from 0.25 s to 2.75 s, and 0 at the switch. A single text stays opaque
			// unless IsFadeOne(true) was called.
			fAlpha = Mathf.Clamp01(Mathf.Min(m_TextTime, m_LabelSwitchCycle - m_TextTime) / FADE_TIME);
		}
		m_Label.color = new Color(m_Color.r, m_Color.g, m_Color.b, m_Color.a * fAlpha);
	}

	public void AddText(string strText)
	{
		// Null is stored as an empty string, so the label is never given null.
		m_TextList.Add((strText != null) ? strText : string.Empty);
	}

	public void ClrText()
	{
		m_TextList.Clear();
		m_TextIndex = 0;
		m_TextTime = 0.0f;
		if (m_Label != null)
		{
			m_Label.text = string.Empty;
		}
	}

	public int GetTextCt()
	{
		return m_TextList.m_BufferSize;
	}

	/// <summary>追加した文言を先頭から表示し直す</summary>
	public void MessageFixUpdate()
	{
		m_TextIndex = 0;
		m_TextTime = 0.0f;
		if (m_Label != null)
		{
			m_Label.text = (m_TextList.m_BufferSize > 0) ? m_TextList[0] : string.Empty;
		}
	}

	public void SetColor(Color cColor)
	{
		m_Color = cColor;
		if (m_Label != null)
		{
			m_Label.color = cColor;
		}
	}

	public void IsFadeOne(bool bFadeOne)
	{
		m_FadeOne = bFadeOne;
	}

	/// <summary>長い文言用：折り返さず1行で出す</summary>
	public void SetUILayoutOverwriteParam()
	{
		if (m_Label == null)
		{
			return;
		}
		if (!m_LayoutSaved)
		{
			m_LayoutSaved = true;
			// Only the first call saves the width, so repeated overwrites still keep the label's
			// own value for restoring.
			m_LayoutLineWidth = m_Label.lineWidth;
		}
		// A line width of 0 is the setting used here for single-line, unwrapped text.
		m_Label.lineWidth = 0;
	}

	/// <summary>ラベル本来の設定に戻す</summary>
	public void SetUILayoutDefaultParam()
	{
		if (m_Label != null && m_LayoutSaved)
		{
			// Before any overwrite nothing is saved and the label is left alone. The saved flag is
			// never cleared.
			m_Label.lineWidth = m_LayoutLineWidth;
		}
	}
}
