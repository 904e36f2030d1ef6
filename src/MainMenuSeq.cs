/*
 * Base component for main-menu pages. The manager calls PageSwitchTriger to show or hide a page.
 * That call updates the visible flag, runs PageSwitchSetting (subclasses load data and send
 * requests there) and starts the fade, and PageSwitchFinishCheck later reports when the fade has
 * ended. Subclasses call PageSwitchUpdate at the top of Update and skip their logic unless it
 * returns true. Two static fields are shared by every page: a pending patch refresh (for example
 * one started when the visible page resumes) and the go-to-title dialog. After a refresh, a
 * data-update counter that differs from the saved one sends the game back to the title scene.
 */
using UnityEngine;

// -------------------------
// メインメニュー：各ページ進行の基底クラス
// MainMenuManager がページのプレハブに付けて、切り替え要求ごとに PageSwitchTriger で出し入れする
// -------------------------
public class MainMenuSeq : MonoBehaviour
{
	/// <summary>起動完了：MainMenuManager はこれが立つまで切り替えを進めない</summary>
	public bool							m_MainMenuSeqStartOK = false;
	/// <summary>アプリ復帰時にパッチを取り直すか（ログイン系のページは Start で落とす）</summary>
	protected bool						m_ResumePatchUpdateRequest = true;
	/// <summary>このページが表示された回数（初回表示で 1）</summary>
	protected int						m_PageCurrentCt = 0;
	/// <summary>
	/// Start finds or adds this component, and PageSwitchTriger and PageSwitchUpdate use it without
	/// a null check, so both need Start to have run first; m_MainMenuSeqStartOK records that it
	/// has.
	/// </summary>
	protected AnimationClipFadeTop		m_AnimationClipFadeTop = null;

	private bool						m_PageSwitchActive = false;		// 表示中（フェードイン要求済み）

	/// <summary>
	/// Static, so a refresh requested by one page is completed by whichever page next gets past the
	/// early checks in PageSwitchUpdate.
	/// </summary>
	private static bool					s_PatchUpdateWait = false;		// パッチ取り直しの結果待ち
	/// <summary>
	/// Static, so only one go-to-title dialog is tracked across all pages.
	/// </summary>
	private static Dialog				s_DialogGotoTitle = null;		// タイトルに戻るダイアログ

	protected virtual void Start()
	{
		m_AnimationClipFadeTop = gameObject.GetComponent<AnimationClipFadeTop>();
		if (m_AnimationClipFadeTop == null)
		{
			m_AnimationClipFadeTop = gameObject.AddComponent<AnimationClipFadeTop>();
		}
		m_MainMenuSeqStartOK = true;
	}

	/// <summary>各ページの Update の頭で呼ぶ：表示中で切り替えが終わっていれば true</summary>
	protected bool PageSwitchUpdate()
	{
		m_AnimationClipFadeTop.AnimationUpdate();
		// The fade keeps advancing while the page is hidden or menu control is blocked; only the
		// page logic is held back.
		if (!m_PageSwitchActive || MainMenuManager.Instance == null || MainMenuManager.Instance.CheckMenuControlNG())
		{
			return false;
		}

		// パッチを取り直したら、データ更新回数がタイトルで保存したものと違えばタイトルから読み直す
		if (s_PatchUpdateWait && PatchManager.Instance != null && PatchManager.Instance.CheckRequestFinishText())
		{
			s_PatchUpdateWait = false;
			// If LocalSaveManager is missing the comparison is skipped and the page carries on. On
			// a mismatch the title is reloaded, BGM stops and false is returned, so the page does
			// nothing this frame.
			if (LocalSaveManager.Instance != null && !PatchManager.Instance.CheckPatchText("DATA_UPDATE_COUNTER_ANDROID", LocalSaveManager.Instance.LoadFuncUpdateCounter()))
			{
				SceneManager.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
				SoundUtil.StopBGM(false);
				return false;
			}
		}
		return true;
	}

	/// <summary>ページの切り替え時の処理：継承先で使用する（override したら base を必ず呼ぶ）</summary>
	protected virtual void PageSwitchSetting(bool bActive, bool bBack)
	{
		if (bActive)
		{
			m_PageCurrentCt++;
		}
	}

	/// <summary>パッチ（テキスト・バナー）の取り直しを要求する</summary>
	protected void RequestPatchUpdate()
	{
		if (PatchManager.Instance == null)
		{
			return;
		}
		PatchManager.Instance.PatchUpdateRequest(true, true);
		// Set only after the request is made, so the next PageSwitchUpdate polls for its end; with
		// no PatchManager nothing is flagged.
		s_PatchUpdateWait = true;
	}

	/// <summary>戻るキーでタイトルに戻る確認：処理中なら true（呼び出し側はその後の処理をしない）</summary>
	protected bool BackToTitleCommon()
	{
		// While the dialog exists, true is returned every frame so the caller pauses. When a
		// button is pressed, button 01 loads the title and any other button only drops the
		// reference.
		if (s_DialogGotoTitle != null)
		{
			if (s_DialogGotoTitle.m_DialogPushButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				if (s_DialogGotoTitle.m_DialogPushButton == EDIALOG_BTN.eDIALOG_BTN_01)
				{
					SceneManager.Instance.RequestLoad(ESCENE.eSCENE_TITLE);
					SoundUtil.StopBGM(false);
				}
				s_DialogGotoTitle = null;
			}
			return true;
		}
		if (Input2DManager.Instance != null && Input2DManager.Instance.m_BackButonInputTrigger)
		{
			// 他のダイアログの上には出さない
			if (DialogManager.Instance.CheckDialogActive() == false)
			{
				// Returning true at once keeps the caller from also handling the same back press.
				s_DialogGotoTitle = DialogManager.OpenGotoTitle();
				return true;
			}
		}
		return false;
	}

	//	切り替えイベント：true を返す間、MainMenuManager は次の段階に進まない
	public virtual bool PageSwitchEventDisableBefore()							{ return false; }
	public virtual bool PageSwitchEventDisableAfter(MAINMENU_SEQ eNextMainMenuSeq)	{ return false; }
	public virtual bool PageSwitchEventEnableBefore()							{ return false; }
	public virtual bool PageSwitchEventEnableAfter()							{ return false; }

	/// <summary>MainMenuManager から：表示・非表示の切り替え開始（全ページに来る）</summary>
	public void PageSwitchTriger(bool bActive, bool bFast, bool bBack)
	{
		// A repeated call with the same state is ignored, so PageSwitchSetting and the show
		// counter run once per real change.
		if (bActive == m_PageSwitchActive)
		{
			return;
		}
		m_PageSwitchActive = bActive;
		if (bActive)
		{
			m_AnimationClipFadeTop.AnimationObjectActive();
		}
		PageSwitchSetting(bActive, bBack);
		m_AnimationClipFadeTop.AnimationTriger(bActive, bFast);
	}

	/// <summary>MainMenuManager から：切り替えのフェードが終わったか（消えたページはフェード後に無効になる）</summary>
	public bool PageSwitchFinishCheck()
	{
		if (m_AnimationClipFadeTop == null)
		{
			// With no fade component yet (Start not run), the switch counts as finished.
			return true;
		}
		m_AnimationClipFadeTop.AnimationUpdate();
		return m_AnimationClipFadeTop.FadeFinishCheckNeglectLoop();
	}

	private void OnApplicationPause(bool bPause)
	{
		// 表示中のページだけが復帰時にパッチを取り直す
		if (!bPause && m_PageSwitchActive && m_ResumePatchUpdateRequest)
		{
			// Pages that clear m_ResumePatchUpdateRequest in Start, such as the result and setup
			// pages, never reach this request.
			RequestPatchUpdate();
		}
	}
}
