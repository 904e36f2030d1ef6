/*
 * Drives a yes/no retire prompt. MenuSetup must run first to find the YES and NO child objects.
 * After that, MenuUpdate compares each touch release against them; YES retires the quest. Either
 * button stores a non-zero next-menu ID, which NextMenu reports to the caller.
 */
using UnityEngine;

public class InGameMenuRetire : InGameMenu {
	const int LINKER_NONE = 0;
	const int LINKER_YES = 1;
	const int LINKER_NO = 2;
	const int LINKER_MAX = 3;

	int m_NextMenuID;
	/// <summary>
	/// Sized by LINKER_MAX so the LINKER_* constants index it directly; slot LINKER_NONE is never
	/// filled.
	/// </summary>
	GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];

	public InGameMenuRetire() : base() {
	}

	public override bool MenuSetup() {
		base.MenuSetup();

		m_NextMenuID = 0;

		m_LinkerObject[LINKER_YES] = UnityUtil.GetChildNode(gameObject, "YES");
		m_LinkerObject[LINKER_NO]  = UnityUtil.GetChildNode(gameObject, "NO");

		return true;
	}

	public override bool MenuUpdate() {
		base.MenuUpdate();

		// タッチ入力
		if(Input2DManager.Instance == null) {
			return false;
		}

		// ボタン判定
		int nButtonID = LINKER_NONE;
		// A press counts only when the released object is the button and the release-trigger flag
		// is also true.
		if((Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_YES]) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)) {
			// 決定
			nButtonID = LINKER_YES;
		} else if((Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NO]) && (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)) {
			// 戻る
			nButtonID = LINKER_NO;
		}

		// ボタン動作
		switch(nButtonID) {
		case LINKER_YES:
			m_NextMenuID = 1;
			Singleton<InGameQuestData>.Instance.QuestRetire();
			SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
			break;
		case LINKER_NO:
			m_NextMenuID = 2;
			SoundUtil.PlaySE(SEID.SE_MM_A02_CHECK2);
			break;
		}

		// MenuSetup is the only place in this class that resets the ID to 0, so after a choice
		// every later call returns true.
		if(m_NextMenuID != 0) {
			return true;
		}
		return false;
	}

	public override bool MenuEnd() {
		base.MenuEnd();
		return true;
	}

	public override int NextMenu() {
		base.NextMenu();
		return m_NextMenuID;
	}
}
