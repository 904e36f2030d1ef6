/*
 * Sets up the title menu scene. Awake attaches a TitleMenuManager. Start resets the title
 * parameters and several resident and store flags, then asks the patch manager for an update.
 * Update waits until the base scene is ready, then moves the manager's start state from 0 to 1.
 */
using UnityEngine;

[AddComponentMenu("Scripts/SceneMode/SceneModeTitleMenu")]

/// <summary>
/// シーンモード：タイトルメニュー
/// </summary>
public class SceneModeTitleMenu : SceneMode<SceneModeTitleMenu>
{
	/// <summary>タイトルメニュー進行管理クラスのインスタンス.</summary>
	[HideInInspector] public TitleMenuManager m_ManagerTitleMenu = null;

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.m_ManagerTitleMenu = this.gameObject.AddComponent<TitleMenuManager>();
	}

	/// <summary>
	/// 開始.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		TitleMenuParam.ParamReset();
		ResidentParam.m_StartingFirstInformation = false;
		ResidentParam.m_StartingFirstScratch = false;
		StoreParam.m_StoreProductEventRenew = true;

		//パッチ更新.
		if(PatchManager.Instance != null)
		{
			PatchManager.Instance.PatchUpdateRequest(true, true);
		}
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	protected override void OnDestroy()
	{
		this.m_ManagerTitleMenu = null;

		base.OnDestroy();
	}

	/// <summary>
	/// 反復更新.
	/// </summary>
	private void Update()
	{
		bool scene_ready = this.UpdateSceneReady();
		if (scene_ready == false)
		{
			return;
		}
		
		// Only 0 is changed, so later states set by the manager are kept on every following frame.
		if (this.m_ManagerTitleMenu.m_TitleMenuStartOK == 0)
		{
			this.m_ManagerTitleMenu.m_TitleMenuStartOK = 1;//起動成功.
		}
	}
}
