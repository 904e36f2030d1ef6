/*
 * Singleton for the 2D camera shake. The first instance to wake becomes Instance, any later one
 * destroys its own GameObject, and Instance is cleared only when that same object is destroyed.
 */
using UnityEngine;

/// <summary>
/// カメラの揺れ制御（２Ｄ空間用）
/// </summary>
public class CameraShake2DManager : CameraShakeManager
{
	[HideInInspector]
	public	static CameraShake2DManager	Instance	= null;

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
