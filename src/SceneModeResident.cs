using UnityEngine;

[AddComponentMenu("Scripts/SceneMode/SceneModeResident")]

/// <summary>
/// シーンモード：常駐管理シーン
/// </summary>
public class SceneModeResident : SceneMode<SceneModeResident>
{
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// 開始.
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}


	/// <summary>
	/// 反復更新.
	/// </summary>
	private void Update()
	{
		// Nothing follows the check; this only keeps the base class's readiness state moving.
		bool scene_ready = this.UpdateSceneReady();
		if (scene_ready == false)
		{
			return;
		}
	}
}
