/*
 * Runs the main-menu review button. Tapping the ReviewIcon child opens a yes/no dialog, and yes
 * sends a review-present request. When that request finishes, any returned player data is applied
 * and the store review page opens. The next app pause then shows a reward dialog, and closing it
 * fades the button out. Update runs this as a per-frame sequence that uses early returns.
 */
using UnityEngine;

public class MainMenuFixReviewBtn : MonoBehaviour {
	private const int LINKER_BTN = 0;
	private const int LINKER_MAX = 1;
	
	private AnimationClipFadeTop m_AnimationClipFadeTop = null;
	private bool m_AnimationFadeIn = true;
	/// <summary>
	/// One slot, indexed by LINKER_BTN and filled in Start, holds the object whose touch release
	/// opens the dialog.
	/// </summary>
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

	private bool m_ReviewPushed = false;
	private Dialog m_ReviewDialog = null;
	/// <summary>
	/// A nonzero value means a request is in flight: Update waits on it, and ReviewBtnFadeOut
	/// refuses to run.
	/// </summary>
	private uint m_PacketUniqueID = 0;

	private Dialog m_ReviewDialogAcquired = null;
	
	protected virtual void Start ()
	{
		m_AnimationClipFadeTop = this.gameObject.GetComponent<AnimationClipFadeTop>();
		if(m_AnimationClipFadeTop == null)
		{
			m_AnimationClipFadeTop = this.gameObject.AddComponent<AnimationClipFadeTop>();
		}
		m_LinkerObject[LINKER_BTN] = UnityUtil.GetChildNode(this.gameObject,"ReviewIcon");
	}

	//アプリのフォーカスが切り替わったら
	private void OnApplicationPause(bool bPause)
	{
		// Fires only once the store page has been opened and no reward dialog is showing. Clearing
		// the flag first stops a later pause from opening a second dialog.
		if(bPause && m_ReviewPushed && m_ReviewDialogAcquired == null)
		{
			m_ReviewPushed = false;
			m_ReviewDialogAcquired = DialogManager.Open1B("REVIEW_PRIZE_TITLE", "REVIEW_PRIZE_DETAIL", "REVIEW_PRIZE_BTN", true, true);
		}
	}
	
	public void Update()
	{
		if(m_AnimationClipFadeTop != null)
		{
			m_AnimationClipFadeTop.AnimationUpdate();
		}

		// While the reward dialog is up, Update returns early, so taps and requests are ignored.
		if(m_ReviewDialogAcquired != null)
		{
			if(m_ReviewDialogAcquired.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				m_ReviewDialogAcquired = null;
			}
			else
			{
				if(Input2DManager.Instance.m_BackButonInputTrigger)
				{
					m_ReviewDialogAcquired.Close();
					m_ReviewDialogAcquired = null;
				}
			}

			if(m_ReviewDialogAcquired == null)
			{
				ReviewBtnFadeOut();
			}
			return;
		}

		if(m_ReviewDialog != null)
		{
			if(m_ReviewDialog.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				if(m_ReviewDialog.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					// Only the first button (yes) sends the request; any other answer just drops
					// the dialog.
					m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_ReviewPresent();
				}
				m_ReviewDialog = null;
			}
			else if(Input2DManager.Instance != null && Input2DManager.Instance.m_BackButonInputTrigger)
			{
				m_ReviewDialog.Close();
				m_ReviewDialog = null;
			}
		}
		if(m_PacketUniqueID != 0)
		{
			if(ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false)
			{
				return;
			}

			PacketDataResult p = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
			if(p != null && p.m_PacketCode == ServerDataDefine.API_CODE.API_CODE_SUCCESS)
			{
				//データ上書き
				if( ServerDataParam.m_RecvPacketReviewPresent != null && 
					ServerDataParam.m_RecvPacketReviewPresent.result != null && 
					ServerDataParam.m_RecvPacketReviewPresent.result.player != null)
				{
					UserDataAdmin.Instance.m_StructPlayer	= ServerDataParam.m_RecvPacketReviewPresent.result.player;
				}
			}
			// The response is cleared and the store page opens whether or not the request
			// succeeded.
			ServerDataParam.m_RecvPacketReviewPresent = null;
			m_PacketUniqueID = 0;

			Application.OpenURL(GlobalDefine.WEB_LINK_PLAYSTORE_REVIEW);
			m_ReviewPushed = true;
			return;
		}

		if(Input2DManager.Instance && 
		   Input2DManager.Instance.m_TouchObjectRelease != null &&
		   (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger))
		{
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BTN] )
			{
				m_ReviewDialog = DialogManager.Open2B("REVIEW_TITLE", "REVIEW_MSG", "REVIEW_BTN_YES", "REVIEW_BTN_NO", true, true);
			}
		}
	}
	
	public void ReviewBtnFadeIn()
	{
		// The flag starts true, so the button counts as shown until it first fades out.
		if(m_AnimationFadeIn)
		{
			return;
		}

		m_AnimationFadeIn = true;
		if(m_AnimationClipFadeTop != null)
		{
			m_AnimationClipFadeTop.AnimationObjectActive();
			m_AnimationClipFadeTop.AnimationTriger(true, false);
		}
	}
	
	public void ReviewBtnFadeOut()
	{
		if(m_PacketUniqueID != 0)
		{
			//送信中
			return;
		}

		if(m_AnimationFadeIn == false)
		{
			return;
		}

		m_AnimationFadeIn = false;
		if(m_AnimationClipFadeTop != null)
		{
			m_AnimationClipFadeTop.AnimationTriger(false, false);
		}
	}
}
