/*
 * Runs a debug option page in the main menu where one of five rows sets the worker-load level.
 * Start caches child objects into an array indexed by the constants below. Update waits for the
 * page switch to finish, then reads the touch release. Tapping a row stores that row's index in
 * ResidentParam.m_OptionWorkLoadLevel and requests a switch back to SEQ_OPTION. The back button or
 * the title returns without saving. When the page is activated, PageSwitchSetting moves the marker
 * to the saved row.
 */
using UnityEngine;
//--------------------------------------------------------------
//  メニューシーケンス/デバッグオプション_作業者負荷演算
//--------------------------------------------------------------
public class MainMenuSeqDebugOptionWorkLoad : MainMenuSeq
{
	//--------------------------------------------------------------
	// 定数値

	// シーケンスリンカー
	const int LINKER_SELECT_0 = 0x00;       //  [0] 0件〜25件
	/// <summary>
	/// These values are both slots in m_LinkerObject and, for rows 0 to 4, the level value that
	/// gets saved.
	/// </summary>
	const int LINKER_SELECT_1 = 0x01;       //  [1] 26件〜50件
	const int LINKER_SELECT_2 = 0x02;       //  [2] 51件〜75件
	const int LINKER_SELECT_3 = 0x03;       //  [3] 76件〜100件
	const int LINKER_SELECT_4 = 0x04;       //  [4] 100件
	const int LINKER_SELECT_NOW = 0x05;     //  [5] 現在の設定地点
	const int LINKER_BACK = 0x06;           //  [6] 一つ前のページへ戻る
    /// <summary>
    /// Sizes m_LinkerObject, so it must stay one past the highest slot.
    /// </summary>
    const int LINKER_MAX = 0x07;            //  [ ] 最大数

	//--------------------------------------------------------------
	//--------------------------------------------------------------
	// GameObjectのリンカー
	GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
	
	//--------------------------------------------------------------
	//  初期化
	protected override void Start()
	{
		// サブクラスの実行
		base.Start();

		// 対象オブジェクトの取得
		m_LinkerObject[LINKER_SELECT_0] = UnityUtil.GetChildNode(this.gameObject, "ListElement0");
		m_LinkerObject[LINKER_SELECT_1] = UnityUtil.GetChildNode(this.gameObject, "ListElement1");
		m_LinkerObject[LINKER_SELECT_2] = UnityUtil.GetChildNode(this.gameObject, "ListElement2");
		m_LinkerObject[LINKER_SELECT_3] = UnityUtil.GetChildNode(this.gameObject, "ListElement3");
		m_LinkerObject[LINKER_SELECT_4] = UnityUtil.GetChildNode(this.gameObject, "ListElement4");
		// This slot holds the selection marker rather than a selectable row.
		m_LinkerObject[LINKER_SELECT_NOW] = UnityUtil.GetChildNode(this.gameObject, "PageSelectPos");
		// The page title doubles as the touch target for going back.
		m_LinkerObject[LINKER_BACK] = UnityUtil.GetChildNode(this.gameObject, "PageTitle");
	}


	//--------------------------------------------------------------
	//  更新
	public void Update()
	{
		//----------------------------------
		// ページの切り替え完了を待つ
		if (!PageSwitchUpdate()) { return; }

		//----------------------------------
		// タッチ入力が有効だったらそこから処理をすすめる
		if (Input2DManager.Instance && Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			//----------------------------------
			// 選択された項目
			int SelecIndex = -1;

			// A row counts only when the release hit its object and the equal-trigger flag is set.
			// If several slots matched, the last assignment to SelecIndex wins.
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_0] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) { MainMenuManager.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false, false); SelecIndex = LINKER_SELECT_0; SoundUtil.PlaySE(SEID.SE_MENU_OK); }
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_1] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) { MainMenuManager.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false, false); SelecIndex = LINKER_SELECT_1; SoundUtil.PlaySE(SEID.SE_MENU_OK); }
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_2] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) { MainMenuManager.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false, false); SelecIndex = LINKER_SELECT_2; SoundUtil.PlaySE(SEID.SE_MENU_OK); }
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_3] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) { MainMenuManager.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false, false); SelecIndex = LINKER_SELECT_3; SoundUtil.PlaySE(SEID.SE_MENU_OK); }
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SELECT_4] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) { MainMenuManager.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false, false); SelecIndex = LINKER_SELECT_4; SoundUtil.PlaySE(SEID.SE_MENU_OK); }

			// -1 means no row was tapped, so the saved level changes only on an actual selection.
			if(SelecIndex != -1)
			{
				// 保存
				ResidentParam.m_OptionWorkLoadLevel = SelecIndex;
			}
		}


		//----------------------------------
		// その他押下状態の更新
		bool Action = false;

		// TS
		if (Input2DManager.Instance.m_BackButonInputTrigger) { Action = true; }

		// タッチ
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BACK] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) { Action = true; }

		// 構成
		if (Action)
		{ 
			// Same target sequence as a row selection, but the third argument is true here and
			// false for rows, and a different sound plays.
			MainMenuManager.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_OPTION, false, true);
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
		}

	}


	// ---------------------------------------------
	/// <summary>
	/// ページ切り替え時のGameObjectのActive設定を指定
	/// 選択中マーカーを現在の設定項目の位置へ移動する
	/// </summary>
	// ---------------------------------------------
	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		// 全体を登録
		base.PageSwitchSetting(bActive, bBack);

		// もし非アクティブ化なら以下の処理は行わない
		if (!bActive) { return; }


		// 各ラベルのポジションに選択中マーカーを移動する
		int SelectIndex = ResidentParam.m_OptionWorkLoadLevel;
		// The saved level is used directly as an index into m_LinkerObject, so only values 0 to 4
		// place the marker on a row.
		if (m_LinkerObject[LINKER_SELECT_NOW] != null && SelectIndex >= 0)
		{
			// Y comes from the chosen row, while X and Z come from the marker. For example, a row
			// at (10, -40, 0) and a marker at (-120, 0, 0) put the marker at (-120, -40, 0).
			Vector3 LocalV = m_LinkerObject[SelectIndex].transform.localPosition;
			LocalV.x = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.x;
			LocalV.z = m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition.z;
			// Vector3 is a struct, so the edited copy must be assigned back for the move to take
			// effect.
			m_LinkerObject[LINKER_SELECT_NOW].transform.localPosition = LocalV;
		}
	}
}
