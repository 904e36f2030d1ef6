/*
 * Makes the Light on the same GameObject drift between random intensities. Each Update advances a
 * timer, and once it passes the current cycle length, a new random cycle length and a new target
 * intensity are drawn, with the old target becoming the starting point. Between draws the
 * intensity is blended linearly from the old target to the new one by elapsed time over cycle
 * length, so changes are smooth ramps rather than jumps.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////
//
//	光源の強さをランダムに明滅させる
//
public class CtrLightFlicker : MonoBehaviour {
	//================================================================
	// メンバ変数
	//================================================================
	/// <summary>
	/// フラッシュ間隔カウンター
	/// </summary>
	[HideInInspector]
	private float m_FlickerDeltaNow = 0.0f;

	/// <summary>
	/// フラッシュ最大間隔サイクル
	/// </summary>
	[HideInInspector]
	private float m_FlickerDeltaMax = 0.0f;

	/// <summary>
	/// フラッシュ0時の高さ
	/// </summary>
	[HideInInspector]
	private float m_FlickerIntensity0 = 0.0f;

	/// <summary>
	/// フラッシュ1時の高さ
	/// </summary>
	[HideInInspector]
	private float m_FlickerIntensity1 = 0.0f;

	/// <summary>
	/// 光源コンポーネント
	/// </summary>
	[HideInInspector]
	private Light m_FlickerLight = null;

	/// <summary>
	/// フラッシュ高さ最小値
	/// </summary>
	public float m_FlickerIntensityMin = 6.0f;

	/// <summary>
	/// フラッシュ高さ最大値
	/// </summary>
	public float m_FlickerIntensityMax = 8.0f;

	/// <summary>
	/// フラッシュサイクル時間最小値
	/// </summary>
	public float m_FlickerCycleMin = 0.01f;

	/// <summary>
	/// フラッシュサイクル時間最大値
	/// </summary>
	public float m_FlickerCycleMax = 1.0f;
	//================================================================
	// メンバ関数
	//================================================================
	//----------------------------------------------------------------
	//	初期化
	//----------------------------------------------------------------
	void Start () {
		// Starting above the initial zero cycle length forces a draw on the first Update; since
		// both intensities begin at 0, the first ramp rises from 0 to the first target.
		m_FlickerDeltaNow = m_FlickerCycleMin;
		m_FlickerLight = gameObject.GetComponent<Light>();
	}

	//----------------------------------------------------------------
	//	更新
	//----------------------------------------------------------------
	void Update () {
		m_FlickerDeltaNow += Time.deltaTime;
		if ( m_FlickerDeltaNow > m_FlickerDeltaMax ) {
			{
				float fRand = ( (float)RandManager.GetRand(0,100) * 0.01f );
				m_FlickerDeltaNow = (0.0f);
				// fRand weights the minimum: with the defaults and fRand 0.25, this gives
				// 0.01*0.25 + 1.0*0.75 = 0.7525 seconds.
				m_FlickerDeltaMax =
					( m_FlickerCycleMin * fRand +
					  m_FlickerCycleMax * ( 1.0f - fRand ) );
			}
			{
				float fRand = ( (float)RandManager.GetRand(0,100) * 0.01f );
				m_FlickerIntensity0 = m_FlickerIntensity1;
				// The target uses the same blend: with the defaults and fRand 0.25, this gives
				// 6*0.25 + 8*0.75 = 7.5.
				m_FlickerIntensity1 =
					( m_FlickerIntensityMin * fRand +
					  m_FlickerIntensityMax * ( 1.0f - fRand ) );
			}
		}

		if ( m_FlickerLight != null ) {
			// The rate runs from 0 right after a draw toward 1 at the end of the cycle.
			float fRate = m_FlickerDeltaNow / m_FlickerDeltaMax;
			m_FlickerLight.intensity = ( m_FlickerIntensity1 * fRate + m_FlickerIntensity0 * ( 1.0f - fRate ) );
		}
	}
}
