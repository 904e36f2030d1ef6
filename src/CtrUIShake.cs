using UnityEngine;

/// <summary>
/// UIの揺れ
/// ShakeRequest moves the object around its rest position (set by ShakeDefaultPosSet); the swing
/// shrinks to nothing over the given time and the object ends back at rest.
/// </summary>
public class CtrUIShake : MonoBehaviour
{
	private Vector3		m_DefaultPos;			//!< 揺れの中心
	private Vector3		m_ShakePower;			//!< 揺れ幅
	private float		m_ShakeTime = 0.0f;		//!< 揺れ時間
	private float		m_ShakeDelta = 0.0f;	//!< 残り時間
	private int			m_ShakeCount = 0;

	void Awake()
	{
		m_DefaultPos = transform.localPosition;
	}

	/// <summary>現在位置を揺れの中心にする</summary>
	public void ShakeDefaultPosSet()
	{
		m_DefaultPos = transform.localPosition;
		m_ShakeDelta = 0.0f;
	}

	/// <summary>揺れ開始</summary>
	public void ShakeRequest(Vector3 vPower, float fTime)
	{
		m_ShakePower = vPower;
		m_ShakeTime = fTime;
		m_ShakeDelta = fTime;
		m_ShakeCount = 0;
	}

	void Update()
	{
		if (m_ShakeDelta <= 0.0f)
		{
			return;
		}
		m_ShakeDelta -= Time.deltaTime;
		if (m_ShakeDelta <= 0.0f || m_ShakeTime <= 0.0f)
		{
			m_ShakeDelta = 0.0f;
			transform.localPosition = m_DefaultPos;
			return;
		}
		// 左上・右下…と交互に振り、残り時間に比例して小さくする
		float fRate = m_ShakeDelta / m_ShakeTime;
		float fSign = ((m_ShakeCount++ & 1) == 0) ? 1.0f : -1.0f;
		transform.localPosition = m_DefaultPos + new Vector3(m_ShakePower.x * fRate * fSign, m_ShakePower.y * fRate * -fSign, m_ShakePower.z * fRate * fSign);
	}

	void OnDisable()
	{
		if (m_ShakeDelta > 0.0f)
		{
			m_ShakeDelta = 0.0f;
			transform.localPosition = m_DefaultPos;
		}
	}
}
