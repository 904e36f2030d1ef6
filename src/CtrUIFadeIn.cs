using UnityEngine;

/// <summary>
/// Fades every UISprite and UILabel found under this object at Start from alpha 0 to 1. Children
/// added after Start are not faded.
/// </summary>
public class CtrUIFadeIn : MonoBehaviour
{
	/// <summary>
	/// Label fade in start.
	/// </summary>
	public float 	m_FadeInFrameStart;

	/// <summary>
	/// Label fade in end.
	/// </summary>
	public float	m_FadeInFrameEnd;
	
	/// <summary>
	/// The fade in delta.
	/// </summary>
	[HideInInspector] private 	float		m_FadeInDelta;
	
	/// <summary>
	/// The target parts sprite.
	/// </summary>
	[HideInInspector] private 	UISprite[]	m_TargetPartsSprite;
	
	/// <summary>
	/// The target parts label.
	/// </summary>
	[HideInInspector] private	UILabel[]	m_TargetPartsLabel;

    // Use this for initialization
    void Start ()
	{
		if (this.gameObject == null)
		{
			return;
		}
		
		m_FadeInDelta 		= 0.0f;
		m_TargetPartsSprite = this.gameObject.GetComponentsInChildren<UISprite>();
		m_TargetPartsLabel 	= this.gameObject.GetComponentsInChildren<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_FadeInDelta += Time.deltaTime;

		// m_FadeInFrameEnd divides the elapsed time, so it acts as the fade length in seconds.
		// With start 0.5 and end 2, at 1.5 s the alpha is (1.5 - 0.5) / 2 = 0.5.
		float fAlpha = (m_FadeInDelta - m_FadeInFrameStart) / m_FadeInFrameEnd;
		float fColor = 1.0f;

		// The value is clamped to 0..1 so the targets stay hidden before the start and hold full
		// alpha after the fade.
		if( fAlpha < 0.0f )
		{
			fColor = 0.0f;
		}
		else if( fAlpha > 1.0f )
		{
			fColor = 1.0f;
		}else{
			fColor = fAlpha;
		}

		if (m_TargetPartsSprite != null)
		{
			for (int i = 0; i < m_TargetPartsSprite.Length; i++)
			{
				if (m_TargetPartsSprite[i] == null)
				{
					continue;
				}
				m_TargetPartsSprite[i].alpha = fColor;
			}
		}

		if (m_TargetPartsLabel != null)
		{
			for (int i = 0; i < m_TargetPartsLabel.Length; i++)
			{
				if (m_TargetPartsLabel[i] == null)
				{
					continue;
				}
				m_TargetPartsLabel[i].alpha = fColor;
				}
		}
	}
}
