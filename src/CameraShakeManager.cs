/*
 * Shakes a camera around a stored base position with a random offset that shrinks each frame.
 * CameraSetup must run first so the base position is recorded. ShakeRequest then starts a shake,
 * and Update moves the camera until the offset is small, then puts it back at the base.
 */
using UnityEngine;

/// <summary>
/// カメラの揺れ制御
/// </summary>
public class CameraShakeManager : MonoBehaviour
{
	/// <summary>
	/// カメラインスタンス
	/// </summary>
	public Camera			m_Camera;

	/// <summary>
	/// カメラがシェイク中
	/// </summary>
	public bool				m_CameraShakeActive				= false;

	/// <summary>
	/// カメラシェイクの補正率
	/// </summary>
	public float				m_CameraShakeMultRate;
	private Vector3			m_CameraBasePos					= new Vector3();
	public Vector3			m_CameraShakeRange				= new Vector3();

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public void Update()
	{
		if (!m_CameraShakeActive)
		{
			return;
		}

		if(m_Camera == null)
		{
			return;
		}

		// カメラシェイク
		float multiRate = 1.0f - (1.0f - m_CameraShakeMultRate) * (0.8f + ((float)RandManager.GetRand(0, 20) * 0.01f)); // 0.8 ～ 1.0 の間
		// The camera moves by the current range before the range shrinks, so the first frame uses
		// the full requested range.
		m_Camera.transform.position = m_CameraBasePos + m_CameraShakeRange;
		m_CameraShakeRange *= multiRate;
		if (RandManager.GetRand(0, 2) % 2 == 0)
		{
			m_CameraShakeRange.x *= -1;
		}
		if (RandManager.GetRand(0, 2) % 2 == 0)
		{
			m_CameraShakeRange.y *= -1;
		}
		if (RandManager.GetRand(0, 2) % 2 == 0)
		{
			m_CameraShakeRange.z *= -1;
		}

		// 補正値が小さくなったので、終了
		if (m_CameraShakeRange.sqrMagnitude < 0.1f)
		{
			m_CameraShakeActive = false;
			m_Camera.transform.position = m_CameraBasePos;
		}
	}

	/// <summary>
	/// カメラシェイクを要求する
	/// </summary>
	/// <param name="vShakeRange">シェイクの幅</param>
	/// <param name="fShakeMultRate">補正レート</param>
	public void ShakeRequest(Vector3 vShakeRange, float fShakeMultRate)
	{
		m_CameraShakeActive = true;
		m_CameraShakeRange = vShakeRange;
		m_CameraShakeMultRate = fShakeMultRate;
	}

	/// <summary>
	/// カメラのセットアップ
	/// </summary>
	/// <param name="cCamera">カメラインスタンス</param>
	public void CameraSetup(Camera cCamera)
	{
		m_Camera = cCamera;
		if (m_Camera != null)
		{
			m_CameraBasePos = cCamera.transform.position;
		}
	}
}
