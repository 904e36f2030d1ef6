/*
 * Fixed pool of four on-screen acquire messages, made from copies of one source object.
 * SetupAcquireMsg instantiates the copies and caches their Animation and UILabel.
 * PlayRequestAcquireMSg puts text into the first free slot and starts its animation.
 * UpdateAcquireMsg, called each frame, clears slots whose animation has finished so they can be
 * reused. A request that arrives while all four slots are busy is dropped.
 */
using UnityEngine;

public class DrawAcquireMsg
{
	//==============================================================================
	// Constant Define
	//==============================================================================
	private const int ACQUIRE_MSG_MAX = 4;		//! 獲得表示最大数

	//==============================================================================
	// Member Variable
	//==============================================================================
	private MsgObject[] m_acAcquireMsg = new MsgObject[ACQUIRE_MSG_MAX];	//! 獲得表示オブジェクト

	//==============================================================================
	// Class Private
	//==============================================================================
	/// <summary>
	/// 獲得表示オブジェクトクラス.
	/// </summary>
	private class MsgObject
	{
		public bool m_bUse;							//! 使用中?
		public GameObject m_cGameObject;			//! 共通パーツ(x4)
		public UILabel m_cUILabel;					//! Text
		public Animation m_cAnimation;				//! Anime
		/// <summary>
		/// These flags are cached at setup, so the display and per-frame code can skip missing
		/// components without repeating null checks.
		/// </summary>
		public bool m_bHasUILabel;					//! Text 持ってる?
		public bool m_bHasAnimation;				//! Anime 持ってる?

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MsgObject()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void ClearMsg()
		{
			// Hides the slot and marks it free; the text is emptied as well as disabled.
			if (m_bHasUILabel)
			{
				//テキスト
				m_cUILabel.text = string.Empty;
				m_cUILabel.enabled = false;
			}
			if (m_bHasAnimation)
			{
				//アニメーション
				m_cAnimation.Stop();
				m_cAnimation.enabled = false;
			}

			m_bUse = false;
		}

		/// <summary>
		/// 反映
		/// </summary>
		/// <param name="strMsg">表示するメッセージ</param>
		public void SetupMsg(string strMsg)
		{
			if (m_bHasUILabel)
			{
				//テキスト
				m_cUILabel.text = strMsg;
				m_cUILabel.enabled = true;
			}
			if (m_bHasAnimation)
			{
				//アニメーション
				m_cAnimation.enabled = true;
				// Plays the default clip; the end of this clip is what UpdateAcquireMsg waits for.
				m_cAnimation.Play();
			}

			m_bUse = true;
		}
	}

	/// <summary>
	/// 獲得表示オブジェクトの初期化.
	/// </summary>
	/// <param name="obj">使われるソース</param>
	public void SetupAcquireMsg(GameObject obj)
	{
		// With a null source, no slots are created.
		if (obj == null)
		{
			return;
		}

		// One instance per slot from the same source.
		for(int i=0 ; i< m_acAcquireMsg.Length ; i++)
		{
			m_acAcquireMsg[i] = new MsgObject();

			// Components are looked up on the root object of the copy only.
			m_acAcquireMsg[i].m_cGameObject = Object.Instantiate(obj) as GameObject;
			m_acAcquireMsg[i].m_cAnimation = m_acAcquireMsg[i].m_cGameObject.GetComponent(typeof(Animation)) as Animation;
			m_acAcquireMsg[i].m_cUILabel = m_acAcquireMsg[i].m_cGameObject.GetComponent(typeof(UILabel)) as UILabel;

			//持ってんのかな
			m_acAcquireMsg[i].m_bHasAnimation = (null != m_acAcquireMsg[i].m_cAnimation) ? true : false;
			m_acAcquireMsg[i].m_bHasUILabel = (null != m_acAcquireMsg[i].m_cUILabel) ? true : false;
			//初期化
			if(m_acAcquireMsg[i].m_bHasAnimation) m_acAcquireMsg[i].m_cAnimation.enabled = false;
			if(m_acAcquireMsg[i].m_bHasUILabel) m_acAcquireMsg[i].m_cUILabel.enabled = false;

			//置き場
			m_acAcquireMsg[i].m_cGameObject.transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupInGameWideUse.transform;
		}
	}

	/// <summary>
	/// 獲得表示オブジェクトの更新処理
	/// </summary>
	public void UpdateAcquireMsg()
	{
		for (int i = 0; i < m_acAcquireMsg.Length; i++)
		{
			if (false == m_acAcquireMsg[i].m_bUse)
			{
				continue;
			}

			//Animationを持っていない、またはまだ再生中か？
			if (!m_acAcquireMsg[i].m_bHasAnimation || m_acAcquireMsg[i].m_cAnimation.isPlaying)
			{
				continue;
			}

			m_acAcquireMsg[i].ClearMsg();
		}
	}

	/// <summary>
	/// 獲得表示要求
	/// </summary>
	/// <param name="strText">表示するテキスト</param>
	public void PlayRequestAcquireMSg(string strText)
	{
		//表示を行えるクラスを取得
		MsgObject cMsgObject = null;
		// When no slot is free, the text is not shown and nothing is reported.
		if (!GetBlankMsg(out cMsgObject))
		{
			return;
		}

		cMsgObject.SetupMsg(strText);
	}

	/// <summary>
	/// 次に使う獲得表示オブジェクトクラスを返します
	/// </summary>
	/// <param name="cRet">戻り参照先</param>
	/// <returns>存在するならTrue</returns>
	private bool GetBlankMsg(out MsgObject cRet)
	{
		cRet = null;
		// Returns the lowest-index free slot; for example, with slots 0 and 1 busy it gives slot
		// 2. With all four busy, cRet stays null and the result is false.
		for (int i = 0; i < m_acAcquireMsg.Length; i++)
		{
			//誰か使っている
			if (m_acAcquireMsg[i].m_bUse)
			{
				continue;
			}

			cRet = m_acAcquireMsg[i];
			return true;
		}

		return false;
	}
}
