/*
 * Scene singleton that owns five acquire-message pools, one per acquire type constant. Start
 * builds each pool from a source object referenced by the game-main scene, Update ticks every pool
 * each frame, and AddAcquireMsg forwards text to the pool for its type. Messages should arrive
 * only after Start, because each pool's slots are created there.
 */
using UnityEngine;

/// <summary>
/// 獲得表示マネージャクラス.
/// ここからDrawAcquireMsgを叩き込む
/// </summary>
public class DrawAcquireManager : Singleton<DrawAcquireManager>
{
	//==============================================================================
	// Define
	//==============================================================================
	//獲得タイプ
	public const int ACQUIRE_TYPE_MONEY		= 0;					//獲得タイプ・ゴールド
	public const int ACQUIRE_TYPE_TICKET	= 1;					//獲得タイプ・チケット
	public const int ACQUIRE_TYPE_UNIT		= 2;					//獲得タイプ・ユニット
	public const int ACQUIRE_TYPE_HEAL		= 3;					//獲得タイプ・回復薬
	public const int ACQUIRE_TYPE_KEY		= 4;					//獲得タイプ・キー
	/// <summary>
	/// Count of the acquire types; AddAcquireMsg handles 0 through 4.
	/// </summary>
	public const int ACQUIRE_TYPE_MAX		= 5;					//獲得タイプ・最大数

	//==============================================================================
	// Member Variable
	//==============================================================================
	DrawAcquireMsg m_AcquireMsgMoney = new DrawAcquireMsg();		//! 獲得表示オブジェクト管理・ゴールド
	DrawAcquireMsg m_AcquireMsgTicket = new DrawAcquireMsg();		//! 獲得表示オブジェクト管理・チケット
	DrawAcquireMsg m_AcquireMsgUnit = new DrawAcquireMsg();			//! 獲得表示オブジェクト管理・ユニット
	DrawAcquireMsg m_AcquireMsgHeal = new DrawAcquireMsg();			//! 獲得表示オブジェクト管理・回復薬
	DrawAcquireMsg m_AcquireMsgKey= new DrawAcquireMsg();			//! 獲得表示オブジェクト管理・キー

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// オブジェクトの初期化
		m_AcquireMsgMoney.SetupAcquireMsg(Singleton<SceneObjReferGameMain>.Instance.m_GameObjAcquireMoney);
		m_AcquireMsgTicket.SetupAcquireMsg(Singleton<SceneObjReferGameMain>.Instance.m_GameObjAcquireTicket);
		m_AcquireMsgUnit.SetupAcquireMsg(Singleton<SceneObjReferGameMain>.Instance.m_GameObjAcquireMoney);
		m_AcquireMsgHeal.SetupAcquireMsg(Singleton<SceneObjReferGameMain>.Instance.m_GameObjAcquireHeal);
		m_AcquireMsgKey.SetupAcquireMsg(Singleton<SceneObjReferGameMain>.Instance.m_GameObjAcquireKey);
	}

	private void Update() 
	{
		// One tick per frame releases slots whose animation has finished.
		m_AcquireMsgMoney.UpdateAcquireMsg();
		m_AcquireMsgTicket.UpdateAcquireMsg();
		m_AcquireMsgUnit.UpdateAcquireMsg();
		m_AcquireMsgHeal.UpdateAcquireMsg();
		m_AcquireMsgKey.UpdateAcquireMsg();
	}

	/// <summary>
	/// ドロップ獲得を突っ込む
	/// </summary>
	/// <param name="strMsg">ドロップ名</param>
	/// <param name="nAcquireType">獲得タイプ</param>
	public bool AddAcquireMsg(string strMsg, int nAcquireType)
	{
		// Types outside 0-4 are ignored, and the result is true in every case, including when the
		// pool had no free slot and dropped the message.
		switch (nAcquireType)
		{
		    case DrawAcquireManager.ACQUIRE_TYPE_MONEY:
			{
				m_AcquireMsgMoney.PlayRequestAcquireMSg(strMsg);
				break;
			}
			case DrawAcquireManager.ACQUIRE_TYPE_TICKET:
			{
				m_AcquireMsgTicket.PlayRequestAcquireMSg(strMsg);
				break;
			}
			case DrawAcquireManager.ACQUIRE_TYPE_UNIT:
			{
				m_AcquireMsgUnit.PlayRequestAcquireMSg(strMsg);
				break;
			}
			case DrawAcquireManager.ACQUIRE_TYPE_HEAL:
			{
				m_AcquireMsgHeal.PlayRequestAcquireMSg(strMsg);
				break;
			}
			case DrawAcquireManager.ACQUIRE_TYPE_KEY:
			{
				m_AcquireMsgKey.PlayRequestAcquireMSg(strMsg);
				break;
			}
			default:
				break;
		}

		return true;
	}
}
