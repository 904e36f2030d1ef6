/*
 * Keeps an array of registered layouts and switches the shown one through a six-state cycle driven
 * by Update. Requests go into a ring buffer; the head request is read during the switch and
 * removed only when the new layout starts fading in, so ChkLayoutRequestStack stays true for the
 * whole switch. Each state handler returns true to advance, and m_SwitchTriger marks a state's
 * first frame so the fade states start their animation once and then poll LayoutSwitchFinishCheck.
 * A LayoutSwitchSeq's event methods can hold a state by returning true.
 */
using UnityEngine;

/// <summary>
/// レイアウト（ページ・ダイアログ）切り替え管理
/// Each slot holds one layout object with its LayoutSwitchSeq. A request switches the shown layout:
/// the current one runs its disable events and fades out, then the next one is turned on, runs its
/// enable event and fades in. Requests are queued and run one at a time once m_LayoutStartOK is set.
/// </summary>
public class LayoutSwitchManager : MonoBehaviour
{
	/// <summary>
	/// Ring buffer size; one slot always stays empty to tell full from empty, so at most 9 requests
	/// can wait.
	/// </summary>
	private const int DEF_REQUEST_MAX = 10;								// 要求記憶上限

	private const int SWITCH_STATE_REQUEST_CHK			= 0;			// 要求待ち
	private const int SWITCH_STATE_OLD_FADE_OUT_BEFORE	= 1;			// 旧レイアウト非表示前処理
	private const int SWITCH_STATE_OLD_FADE_OUT			= 2;			// 旧レイアウトフェードアウト
	private const int SWITCH_STATE_OLD_FADE_OUT_AFTER	= 3;			// 旧レイアウト非表示後処理
	private const int SWITCH_STATE_NEW_FADE_IN_BEFORE	= 4;			// 新レイアウト表示前処理
	private const int SWITCH_STATE_NEW_FADE_IN			= 5;			// 新レイアウトフェードイン

	/// <summary>外部から起動許可されるまで切り替えない</summary>
	public bool					m_LayoutStartOK = false;
	/// <summary>レイアウトに設定するレイヤー（負なら変更しない）</summary>
	public int					m_LayoutLayerMask = -1;

	private LayoutSwitchObj[]	m_LayoutSwitchObj = new LayoutSwitchObj[0];
	private int[]				m_RequestID = new int[DEF_REQUEST_MAX];
	private bool[]				m_RequestFast = new bool[DEF_REQUEST_MAX];
	/// <summary>
	/// Index of the request being processed; it equals m_RequestInput when the queue is empty.
	/// </summary>
	private int					m_RequestAccess = 0;					// 受付側
	private int					m_RequestInput = 0;					// 入力側
	/// <summary>
	/// Stays set after the switch finishes, until SetLayoutAllDisable clears it.
	/// </summary>
	private int					m_RequestLast = -1;					// 最後に要求されたレイアウト

	private int					m_SwitchState = SWITCH_STATE_REQUEST_CHK;
	private bool				m_SwitchTriger = false;
	private int					m_LayoutCurrent = -1;					// 表示中のレイアウト（切り替え中は-1）
	/// <summary>
	/// Layout fading out, taken from m_LayoutCurrent in LayoutSwitchOldFadeOut and cleared once its
	/// object is disabled.
	/// </summary>
	private int					m_LayoutPrev = -1;
	/// <summary>
	/// Layout being brought in, taken from the head request; -1 outside the fade-in states.
	/// </summary>
	private int					m_LayoutNext = -1;

	/// <summary>レイアウト数設定（SetLayoutSwitch より先に）</summary>
	public void SetLayoutMax(int nMax)
	{
		// Replaces the array and drops any earlier registrations; IDs must then be below nMax.
		m_LayoutSwitchObj = new LayoutSwitchObj[nMax];
	}

	/// <summary>
	/// レイアウト登録：bInstantiate なら cObject を複製して cParent の下に置き、そうでなければ cObject をそのまま使う。
	/// The object gets a component of cSeqType and starts hidden.
	/// </summary>
	public void SetLayoutSwitch(int nID, GameObject cObject, bool bInstantiate, GameObject cParent, System.Type cSeqType)
	{
		if (nID < 0 || nID >= m_LayoutSwitchObj.Length)
		{
			Debug.LogError("LayoutSwitch ID Error! - " + nID);
			return;
		}

		LayoutSwitchObj cObj = new LayoutSwitchObj();
		cObj.m_LayoutID				= nID;
		cObj.m_LayoutInstantiate	= bInstantiate;
		cObj.m_OriginObject			= cObject;
		cObj.m_OriginComponent		= cSeqType;
		cObj.m_PrentObject			= cParent;
		// The record is stored even when cObject is null, so the ID can still be requested; a
		// switch to it then completes without showing anything.
		m_LayoutSwitchObj[nID]		= cObj;

		if (cObject == null)
		{
			Debug.LogError("LayoutSwitch Object None! - " + nID);
			return;
		}

		GameObject cLayout = cObject;
		if (bInstantiate)
		{
			cLayout = Instantiate(cObject) as GameObject;
		}
		// 複製したもの（またはどこにも属さないもの）を親の下に置く
		if (cParent != null && (bInstantiate || cLayout.transform.parent == null))
		{
			cLayout.transform.parent		= cParent.transform;
			cLayout.transform.localPosition	= Vector3.zero;
			cLayout.transform.localScale	= Vector3.one;
		}
		if (m_LayoutLayerMask >= 0)
		{
			UnityUtil.SetObjectLayer(cLayout, m_LayoutLayerMask);
		}
		// 非表示にしてからコンポーネントを付ける（表示時に起動）
		UnityUtil.SetObjectEnabled(cLayout, false);
		cObj.m_LayoutGameObj	= cLayout;
		// An inactive object does not run the added component's Awake or Start until it is
		// enabled, which LayoutSwitchNewFadeInBefore waits for through m_LayoutSwitchStartOK.
		cObj.m_LayoutSwitchSeq	= cLayout.AddComponent(cSeqType) as LayoutSwitchSeq;
		if (cObj.m_LayoutSwitchSeq != null)
		{
			// Lets the page ask this manager about pending requests in LayoutSwitchUpdate.
			cObj.m_LayoutSwitchSeq.m_LayoutSwitchManager = this;
		}
	}

	/// <summary>レイアウト登録（Resources のパス指定）</summary>
	public void SetLayoutSwitchFromName(int nID, string strPath, bool bInstantiate, GameObject cParent, System.Type cSeqType)
	{
		GameObject cObject = Resources.Load(strPath) as GameObject;
		if (cObject == null)
		{
			Debug.LogError("LayoutSwitch Resource Not Found ... " + strPath);
		}
		// Called even when loading failed, so the ID is still registered and the null-object error
		// is logged as well.
		SetLayoutSwitch(nID, cObject, bInstantiate, cParent, cSeqType);
		if (nID >= 0 && nID < m_LayoutSwitchObj.Length && m_LayoutSwitchObj[nID] != null)
		{
			m_LayoutSwitchObj[nID].m_OriginObjectPath = strPath;
		}
	}

	/// <summary>切り替え開始許可</summary>
	public void SetLayoutStartOK()
	{
		m_LayoutStartOK = true;
	}

	/// <summary>切り替え要求：要求が溢れたか、未登録なら false</summary>
	public bool AddSwitchRequest(int nID, bool bFast)
	{
		if (GetLayoutSwitchObj(nID) == null)
		{
			Debug.LogError("LayoutSwitch Request None! - " + nID);
			return false;
		}
		// Example with size 10: input 9 and access 0 give next 0, so the request is refused as
		// full.
		int nNext = (m_RequestInput + 1) % DEF_REQUEST_MAX;
		if (nNext == m_RequestAccess)
		{
			return false;
		}
		m_RequestID[m_RequestInput]		= nID;
		m_RequestFast[m_RequestInput]	= bFast;
		m_RequestInput	= nNext;
		// Set on acceptance, before the switch runs, so ChkLayoutActive is already true for a
		// layout that is only queued.
		m_RequestLast	= nID;
		return true;
	}

	/// <summary>指定レイアウトが表示中か、表示される予定か</summary>
	public bool ChkLayoutActive(int nID)
	{
		return m_RequestLast == nID || m_LayoutCurrent == nID;
	}

	/// <summary>表示中のレイアウト（切り替え中は -1）</summary>
	public int GetLayoutCurrent()
	{
		return m_LayoutCurrent;
	}

	/// <summary>切り替え要求も切り替え動作も無く、表示中のフェードも終わっている</summary>
	public bool GetLayoutPauseOK()
	{
		if (ChkLayoutRequestNG())
		{
			return false;
		}
		LayoutSwitchObj cObj = GetLayoutSwitchObj(m_LayoutCurrent);
		return cObj == null || cObj.m_LayoutSwitchSeq == null || cObj.m_LayoutSwitchSeq.LayoutSwitchFinishCheck();
	}

	public LayoutSwitchObj GetLayoutSwitchObj(int nID)
	{
		if (nID < 0 || nID >= m_LayoutSwitchObj.Length)
		{
			return null;
		}
		return m_LayoutSwitchObj[nID];
	}

	/// <summary>切り替え時のフェード終了チェック（表示に関らず）</summary>
	public bool ChkLayoutAnimationFinish(int nID)
	{
		LayoutSwitchObj cObj = GetLayoutSwitchObj(nID);
		if (cObj == null || ChkLayoutRequestNG())
		{
			return false;
		}
		return cObj.m_LayoutSwitchSeq == null || cObj.m_LayoutSwitchSeq.LayoutSwitchFinishCheck();
	}

	/// <summary>要求待ちか切り替え動作中なら true</summary>
	public bool ChkLayoutRequestNG()
	{
		return m_SwitchState != SWITCH_STATE_REQUEST_CHK || ChkLayoutRequestStack();
	}

	/// <summary>未処理の切り替え要求があるか</summary>
	public bool ChkLayoutRequestStack()
	{
		return m_RequestInput != m_RequestAccess;
	}

	/// <summary>全レイアウトを即時非表示にし、要求も破棄</summary>
	public void SetLayoutAllDisable()
	{
		for (int i = 0; i < m_LayoutSwitchObj.Length; i++)
		{
			LayoutSwitchObj cObj = m_LayoutSwitchObj[i];
			if (cObj == null || cObj.m_LayoutGameObj == null)
			{
				continue;
			}
			// Only the layout shown or being shown gets a fast hide, so its fade state ends
			// hidden.
			if (i == m_LayoutCurrent || i == m_LayoutNext)
			{
				if (cObj.m_LayoutSwitchSeq != null && cObj.m_LayoutSwitchSeq.m_AnimationClipFadeTop != null)
				{
					cObj.m_LayoutSwitchSeq.LayoutSwitchTriger(false, true);
				}
			}
			UnityUtil.SetObjectEnabled(cObj.m_LayoutGameObj, false);
		}
		// Drops every queued request by moving the read index up to the write index.
		m_RequestAccess	= m_RequestInput;
		m_RequestLast	= -1;
		m_SwitchState	= SWITCH_STATE_REQUEST_CHK;
		m_LayoutCurrent	= -1;
		m_LayoutPrev	= -1;
		m_LayoutNext	= -1;
	}

	public void Update()
	{
		if (!m_LayoutStartOK)
		{
			return;
		}

		bool bNext = false;
		switch (m_SwitchState)
		{
			case SWITCH_STATE_REQUEST_CHK:			bNext = ChkLayoutRequestStack();		break;
			case SWITCH_STATE_OLD_FADE_OUT_BEFORE:	bNext = LayoutSwitchOldFadeOutBefore();	break;
			case SWITCH_STATE_OLD_FADE_OUT:			bNext = LayoutSwitchOldFadeOut();		break;
			case SWITCH_STATE_OLD_FADE_OUT_AFTER:	bNext = LayoutSwitchOldFadeOutAfter();	break;
			case SWITCH_STATE_NEW_FADE_IN_BEFORE:	bNext = LayoutSwitchNewFadeInBefore();	break;
			case SWITCH_STATE_NEW_FADE_IN:			bNext = LayoutSwitchNewFadeIn();		break;
		}

		// 次の状態へ：トリガーは状態が進んだ直後のフレームだけ立つ
		m_SwitchTriger = bNext;
		if (bNext)
		{
			// After NEW_FADE_IN (5) the state wraps to 0, REQUEST_CHK, which picks up the next
			// queued request.
			m_SwitchState = (m_SwitchState + 1) % (SWITCH_STATE_NEW_FADE_IN + 1);
		}
	}

	// 旧レイアウト：非表示前処理
	private bool LayoutSwitchOldFadeOutBefore()
	{
		LayoutSwitchSeq cSeq = GetSeq(m_LayoutCurrent);
		// An event returning true holds the switch in this state; a missing current layout passes
		// at once.
		return cSeq == null || !cSeq.LayoutSwitchEventDisableBefore();
	}

	// 旧レイアウト：フェードアウト
	private bool LayoutSwitchOldFadeOut()
	{
		// First frame in this state: hide m_LayoutCurrent with the head request's fast flag, then
		// poll its fade on later frames.
		if (m_SwitchTriger)
		{
			m_LayoutPrev	= m_LayoutCurrent;
			// The current layout reads -1 from here until the new layout starts fading in.
			m_LayoutCurrent	= -1;
			LayoutSwitchSeq cSeq = GetSeq(m_LayoutPrev);
			if (cSeq != null)
			{
				cSeq.LayoutSwitchTriger(false, m_RequestFast[m_RequestAccess]);
			}
			return false;
		}
		LayoutSwitchSeq cPrev = GetSeq(m_LayoutPrev);
		return cPrev == null || cPrev.LayoutSwitchFinishCheck();
	}

	// 旧レイアウト：非表示後処理
	private bool LayoutSwitchOldFadeOutAfter()
	{
		LayoutSwitchSeq cSeq = GetSeq(m_LayoutPrev);
		// The object is disabled only after the DisableAfter event stops holding.
		if (cSeq != null && cSeq.LayoutSwitchEventDisableAfter())
		{
			return false;
		}
		LayoutSwitchObj cObj = GetLayoutSwitchObj(m_LayoutPrev);
		if (cObj != null)
		{
			UnityUtil.SetObjectEnabled(cObj.m_LayoutGameObj, false);
		}
		m_LayoutPrev = -1;
		return true;
	}

	// 新レイアウト：有効化して起動を待ち、表示前処理
	private bool LayoutSwitchNewFadeInBefore()
	{
		m_LayoutNext = m_RequestID[m_RequestAccess];
		LayoutSwitchObj cObj = GetLayoutSwitchObj(m_LayoutNext);
		if (cObj == null || cObj.m_LayoutGameObj == null)
		{
			// Unregistered or objectless IDs go straight on to the fade-in state.
			return true;
		}
		if (!UnityUtil.ChkObjectEnabled(cObj.m_LayoutGameObj))
		{
			// 有効化：Start が走るまで 1 フレーム待つ
			UnityUtil.SetObjectEnabled(cObj.m_LayoutGameObj, true);
			return false;
		}
		if (cObj.m_LayoutSwitchSeq == null)
		{
			return true;
		}
		if (!cObj.m_LayoutSwitchSeq.m_LayoutSwitchStartOK)
		{
			return false;
		}
		// EnableBefore returning true keeps the layout enabled but not yet faded in.
		return !cObj.m_LayoutSwitchSeq.LayoutSwitchEventEnableBefore();
	}

	// 新レイアウト：フェードイン（ここで要求を受付済みにする）
	private bool LayoutSwitchNewFadeIn()
	{
		if (m_SwitchTriger)
		{
			bool bFast = m_RequestFast[m_RequestAccess];
			// The request leaves the queue only here, after its layout has been chosen and
			// enabled.
			m_RequestAccess	= (m_RequestAccess + 1) % DEF_REQUEST_MAX;
			m_LayoutCurrent	= m_LayoutNext;
			m_LayoutNext	= -1;
			LayoutSwitchSeq cSeq = GetSeq(m_LayoutCurrent);
			if (cSeq != null)
			{
				cSeq.LayoutSwitchTriger(true, bFast);
			}
			return false;
		}
		LayoutSwitchSeq cCurrent = GetSeq(m_LayoutCurrent);
		// Returns true once the fade-in finishes, which wraps the state back to REQUEST_CHK.
		return cCurrent == null || cCurrent.LayoutSwitchFinishCheck();
	}

	private LayoutSwitchSeq GetSeq(int nID)
	{
		LayoutSwitchObj cObj = GetLayoutSwitchObj(nID);
		return (cObj != null) ? cObj.m_LayoutSwitchSeq : null;
	}
}
