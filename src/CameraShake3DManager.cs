/*
 * Singleton for the 3D camera shake. The first instance to wake becomes Instance, any later one
 * destroys its own GameObject, and Instance is cleared only when that same object is destroyed.
 */
using UnityEngine;

/// <summary>
/// カメラの揺れ制御（３Ｄ空間用）
/// </summary>
public class CameraShake3DManager : CameraShakeManager
{
	[HideInInspector]
	public	static CameraShake3DManager	Instance	= null;

	protected override void Awake()
	{
		base.Awake();
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// カメラシェイク用
	/// </summary>
	public void CalahCall()
	{
	}
}
