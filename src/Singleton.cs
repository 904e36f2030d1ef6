using UnityEngine;

/// <summary>
/// シングルトン基底クラス
/// One instance a type: the first to wake is the instance, a later one removes itself.
/// Each instance is counted in SingletonCounter so SceneManager can wait until all have started.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : class
{
	private static T		s_Instance = null;

	private bool			m_InstanceOK = false;		//!< このオブジェクトがインスタンスとして登録された
	private bool			m_StartCounted = false;		//!< 開始数に加算済み

	//! @brief インスタンス
	public static T Instance
	{
		get{ return s_Instance; }
	}

	//! @brief インスタンスが存在するか
	public static bool HasInstance
	{
		get{ return (s_Instance as Object) != null; }
	}

	//! @brief このオブジェクトがインスタンスとして有効か
	public bool InstanceOK
	{
		get{ return m_InstanceOK; }
	}

	protected virtual void Awake()
	{
		//!< 破棄済みのインスタンスは null 扱い
		Object cOld = s_Instance as Object;
		if( cOld != null && cOld != this )
		{
			//!< 重複：後から来た方は動かさずに破棄
			Debug.LogWarning( "Singleton Duplicate ! - " + typeof(T).Name );
			enabled = false;
			Destroy( this );
			return;
		}

		s_Instance = this as T;
		m_InstanceOK = true;
		SingletonCounter.SingletonTotalCt++;
	}

	protected virtual void Start()
	{
		if( m_InstanceOK == false || m_StartCounted == true ) return;

		m_StartCounted = true;
		SingletonCounter.SingletonStartCt++;
	}

	protected virtual void OnDestroy()
	{
		if( m_InstanceOK == false ) return;

		m_InstanceOK = false;
		if( (object)s_Instance == (object)this )
		{
			s_Instance = null;
		}

		SingletonCounter.SingletonTotalCt--;
		if( m_StartCounted == true )
		{
			m_StartCounted = false;
			SingletonCounter.SingletonStartCt--;
		}
	}
}
