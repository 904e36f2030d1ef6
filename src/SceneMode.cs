using UnityEngine;

/// <summary>
/// シーンモード基底クラス
/// s_SceneChangeOK is false from the scene mode's Awake until the scene is ready, so SceneManager
/// holds further scene loads while a scene is still starting up.
/// </summary>
public class SceneMode<T> : MonoBehaviour
{
	//! @brief シーン切り替え許可（起動完了）
	public static bool		s_SceneChangeOK = true;

	private bool			m_SceneReady = false;

	protected virtual void Awake()
	{
		m_SceneReady = false;
		s_SceneChangeOK = false;
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
		s_SceneChangeOK = true;
	}

	/// <summary>
	/// シーン起動完了の更新
	/// The scene counts as ready once the level load has finished and every singleton alive has
	/// run its Start. Once ready it stays ready.
	/// </summary>
	protected bool UpdateSceneReady()
	{
		if( m_SceneReady == true ) return true;

		if( Application.isLoadingLevel ) return false;
		if( SingletonCounter.SingletonStartCt != SingletonCounter.SingletonTotalCt ) return false;

		m_SceneReady = true;
		s_SceneChangeOK = true;
		return true;
	}
}
