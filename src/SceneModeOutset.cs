using UnityEngine;

[AddComponentMenu("Scripts/SceneMode/SceneModeOutset")]

/// <summary>
/// シーンモード：ゲームスタート時リソース
/// ゲームが起動して最初に使用する管理クラス
/// </summary>
public class SceneModeOutset : SceneMode<SceneModeOutset>
{
	public GameObject[] m_DebugBuildOnlyObject = null;//デバッグビルドの場合のみ使用するオブジェクト.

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
	/// 破棄.
	/// </summary>
	protected override void OnDestroy()
	{
		if (this.m_DebugBuildOnlyObject != null)
		{
			for (int i = 0; i < this.m_DebugBuildOnlyObject.Length; ++i)
			{
				// The Unity comparison also skips objects destroyed before this scene ends.
				if (this.m_DebugBuildOnlyObject[i] == null)//Unity null check.
				{
					continue;
				}
				// Objects used only in debug builds are turned off when the startup scene goes
				// away.
				UnityUtil.SetObjectEnabled(this.m_DebugBuildOnlyObject[i], false);
			}
		}
		base.OnDestroy();
	}

	/// <summary>
	/// 反復更新.
	/// </summary>
	private void Update()
	{
		// Nothing follows the check, so this only drives the base class's readiness state.
		bool scene_ready = this.UpdateSceneReady();
		if (scene_ready == false)
		{
			return;
		}
	}
}
