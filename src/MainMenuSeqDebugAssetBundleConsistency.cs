/*
 * Debug page that checks, for a range of character IDs, whether character master data and the
 * character mesh asset bundle agree. Start caches child objects by index and shows the range input
 * window. When OK is tapped, Update validates the two range fields, and a span shorter than the
 * master data count needs a second tap with the same values. It then requests a pre-download for
 * each ID. Once loading ends, Update lists each ID where only one side exists and shows a retry
 * button. Retry and page switches call DestroyObject to clear results and restore the input
 * window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainMenuSeqDebugAssetBundleConsistency : MainMenuSeq {
	

	/// <summary>
	/// Indices into m_LinkerObject, filled in Start from named child objects; LINKER_MAX is the
	/// array size, so any new index must stay below it.
	/// </summary>
	private const int LINKER_LIST_NAME = 0;
	private const int LINKER_DEBUG_MODE_TITLE = 1;
	private const int LINKER_ASSETBUNDLE_CURRENT = 2;
	private const int LINKER_ASSETBUNDLE_LABEL = 3;
	private const int LINKER_LIST_GRID = 4;
	private const int LINKER_BUTTON_MODE = 5;
	private const int LINKER_INPUT_START = 6;
	private const int LINKER_INPUT_END = 7;
	private const int LINKER_PARTS_INPUT_WINDOW = 8;
	private const int LINKER_LIMIT_FIX = 9;
	private const int LINKER_LOAD_ASSET_BUNDLE = 10;
	private const int LINKER_LABEL_SET_BUTTON = 11;
	private const int LINKER_LABEL_SET_TITLE = 12;
	private const int LINKER_LABEL_SET_DETAIL = 13;
	private const int LINKER_PROGRESS_BAR_OBJECT = 14;
	private const int LINKER_PROGRESS_LOADING_PERCENT = 15;
	private const int LINKER_BUTTON_RETRAY = 16;
	private const int LINKER_MAX = 17;

	private const int INPUT_LIMIT = 9999;

	/// <summary>
	/// Order matters: Update uses &lt; ERROR_MAX to pick errors and &lt; WARNING_MAX to pick
	/// warnings, so ERROR_MAX and WARNING_MAX serve only as bounds and any new value must sit
	/// inside the right group.
	/// </summary>
	private enum INPUT_RESULT{
		INIT,
		ERROR_NOT_NUMBER,
		ERROR_NEGATIVE_NUMBER,
		ERROR_MAX,
		WARNING_LESS_MAXIMUM,
		WARNING_MAX,
		NICE,
	}

	private enum INPUT_STATUS{
		NORMAL,
		ERROR,
		WARNING,
	}

	private enum LIST_UP_MODE{
		NONE,
		CHECK_CONSISTENCY,

		MAX,
	}

	/// <summary>
	/// isOperation is set once a check starts and cleared after its results are listed;
	/// PreviousInputStart/End and isConfirmed hold a warned range so that the same range is
	/// accepted on the next tap.
	/// </summary>
	private class ListUpManage{
		public LIST_UP_MODE currentMode;
		public bool isInputLimitNumber;
		public bool isConfirmed;
		public bool isOperation;
		public string PreviousInputStart;
		public string PreviousInputEnd;
	}

	// キャラデータと、アセットバンドルデータの整合チェック用
	private class IntegrityCheck{
		/// <summary>
		/// Either field may be null for an ID, depending on what the master lookup and the
		/// pre-download request returned; FormatListString reports the mismatches between the two.
		/// </summary>
		public MasterDataParamChara mMasterData;
		public AssetBundleResource mAssetBundleData;
	}

	// マスターデータのIDの上限
	private int nMaxFixId;
	/// <summary>
	/// Texts are looked up once when the page object is created and are indexed by INPUT_STATUS in
	/// SetUIInputWindowSettings.
	/// </summary>
	private Dictionary<INPUT_STATUS, string> dWIndowTitle = new Dictionary<INPUT_STATUS, string>(){
		{ INPUT_STATUS.NORMAL,		GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_TITLE_NORMAL")	},
		{ INPUT_STATUS.ERROR,		GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_TITLE_ERROR")	},
		{ INPUT_STATUS.WARNING,		GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_TITLE_WARNING")	},
	};

	private Dictionary<INPUT_STATUS, string> dInputButton = new Dictionary<INPUT_STATUS, string>(){
		{ INPUT_STATUS.NORMAL,		GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_BUTTON_NORMAL")	},
		{ INPUT_STATUS.ERROR,		GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_BUTTON_ERROR")	},
		{ INPUT_STATUS.WARNING,		GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_BUTTON_WARNING")	},
	};

	/// <summary>
	/// Holds text only for INIT, the two errors and WARNING_LESS_MAXIMUM, which are the only
	/// results SetUIInputWindowSettings receives; the WARNING_LESS_MAXIMUM text is a format string
	/// filled with the stored range.
	/// </summary>
	private Dictionary<INPUT_RESULT, string> dMassageResult = new Dictionary<INPUT_RESULT, string>(){
		{ INPUT_RESULT.INIT,					GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_NOTE_INIT")						},
		{ INPUT_RESULT.ERROR_NOT_NUMBER,		GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_NOTE_ERROR_NOT_NUMBER")			},
		{ INPUT_RESULT.ERROR_NEGATIVE_NUMBER,	GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_NOTE_ERROR_NEGATIVE_NUMBER")	},
		{ INPUT_RESULT.WARNING_LESS_MAXIMUM,	GameTextUtil.GetText("DEBUG_ASSETBUNDLE_CONSISTENCY_NOTE_WARNING_LESS_MAXIMUM")		},
	};

	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];		// 取得
	private ListUpManage m_ListUpManage = new ListUpManage();				// テストの管理情報
	private IntegrityCheck[] m_IntegrityCheck;
	private UIFilledSprite m_ProgressBarMain;								// ゲージ用
	
	protected override void Start()
	{
		base.Start();
		
		// Number of character master entries; CheckRangeSpecification warns when the entered span
		// is smaller than this.
		this.nMaxFixId = MasterDataManager.Instance.m_MasterDataParamChara.Length;

		// リンクのセット
		this.m_LinkerObject[LINKER_LIST_NAME] = UnityUtil.GetChildNode(this.gameObject, "AssetBundleName");
		this.m_LinkerObject[LINKER_DEBUG_MODE_TITLE] = UnityUtil.GetChildNode(this.gameObject, "DebugModeTitle");
		this.m_LinkerObject[LINKER_ASSETBUNDLE_CURRENT] = UnityUtil.GetChildNode(this.gameObject, "ListElement");
		this.m_LinkerObject[LINKER_ASSETBUNDLE_LABEL] = UnityUtil.GetChildNode(this.gameObject, "ElementAssetBundleListLabel");
		this.m_LinkerObject[LINKER_LIST_GRID] = UnityUtil.GetChildNode(this.gameObject, "UIGrid");
		this.m_LinkerObject[LINKER_BUTTON_MODE] = UnityUtil.GetChildNode(this.gameObject, "ButtonMode");
		this.m_LinkerObject[LINKER_INPUT_START] = UnityUtil.GetChildNode(this.gameObject, "InputSearchStartingPoint");
		this.m_LinkerObject[LINKER_INPUT_END] = UnityUtil.GetChildNode(this.gameObject, "InputSearchEndPoint");
		this.m_LinkerObject[LINKER_PARTS_INPUT_WINDOW] = UnityUtil.GetChildNode(this.gameObject, "PartsInputLimit");
		this.m_LinkerObject[LINKER_LIMIT_FIX] = UnityUtil.GetChildNode(this.gameObject, "ButtonOK");
		this.m_LinkerObject[LINKER_LOAD_ASSET_BUNDLE] = UnityUtil.GetChildNode(this.gameObject, "PageLoadAssetBundle");
		this.m_LinkerObject[LINKER_LABEL_SET_BUTTON] = UnityUtil.GetChildNode(this.gameObject, "ButtonOKMsg");
		this.m_LinkerObject[LINKER_LABEL_SET_TITLE] = UnityUtil.GetChildNode(this.gameObject, "ButtonTitle");
		this.m_LinkerObject[LINKER_LABEL_SET_DETAIL] = UnityUtil.GetChildNode(this.gameObject, "ButtonDetail");
		this.m_LinkerObject[LINKER_PROGRESS_BAR_OBJECT] = UnityUtil.GetChildNode(this.gameObject, "BarMain");
		// Must follow the BarMain lookup above, since the gauge component is taken from that
		// object.
		this.m_ProgressBarMain   = m_LinkerObject[LINKER_PROGRESS_BAR_OBJECT].gameObject.GetComponent<UIFilledSprite>();
		this.m_LinkerObject[LINKER_PROGRESS_LOADING_PERCENT] = UnityUtil.GetChildNode(this.gameObject, "LoadMsg");
		this.m_LinkerObject[LINKER_BUTTON_RETRAY] = UnityUtil.GetChildNode(this.gameObject, "ButtonRetry");

		// 展開
		this.MoveGameObject(this.m_LinkerObject[LINKER_LOAD_ASSET_BUNDLE].gameObject, false);
		// The loading page and retry button start moved aside; MoveGameObject hides by shifting x
		// rather than by deactivating.
		this.MoveGameObject(this.m_LinkerObject[LINKER_BUTTON_RETRAY].gameObject, false);

		// 初期設定
		this.SetUIInputWindowSettings(INPUT_STATUS.NORMAL, INPUT_RESULT.INIT);
		this.SetUpDebugModeSettings(LIST_UP_MODE.CHECK_CONSISTENCY);
	}

	// 各テストの設定
	private void SetUpDebugModeSettings(LIST_UP_MODE mode){
		// Replaces m_ListUpManage with a fresh object, which drops any stored previous input and
		// confirmation, then shows or hides the input window.
		m_ListUpManage = SetTestManageParams(mode);
		SwitchEffectGameObject(m_ListUpManage);
	}

	// Modeによって見た目パラメーターを設定する
	private ListUpManage SetTestManageParams(LIST_UP_MODE mode){
		ListUpManage nlUpManage = new ListUpManage();
		switch(mode){
			case LIST_UP_MODE.CHECK_CONSISTENCY:
				{
					// 現在のタイプ
					nlUpManage.currentMode = mode;
					nlUpManage.isInputLimitNumber = true;
					nlUpManage.isOperation = false;
					// テスト用パラメーター
					m_ListUpManage.isConfirmed = false;
					break;
				}
		}
		// Any other mode returns an object with default values, so the input window is hidden and
		// no operation is marked.
		return nlUpManage;
	}

	// 入力ウィンドウの設定
	private void SetUIInputWindowSettings(INPUT_STATUS m_Status, INPUT_RESULT m_OutResult){
		// 確認ボタン
		UILabel m_ComponentLabel = m_LinkerObject[LINKER_LABEL_SET_BUTTON].GetComponent<UILabel>();
		if(m_ComponentLabel != null){
			m_ComponentLabel.text = dInputButton[m_Status];
		}

		// タイトル
		m_ComponentLabel = m_LinkerObject[LINKER_LABEL_SET_TITLE].GetComponent<UILabel>();
		if(m_ComponentLabel != null){
			m_ComponentLabel.text = dWIndowTitle[m_Status];
		}

		// 説明
		m_ComponentLabel = m_LinkerObject[LINKER_LABEL_SET_DETAIL].GetComponent<UILabel>();
		if(m_ComponentLabel != null){
			if(m_OutResult == INPUT_RESULT.WARNING_LESS_MAXIMUM){
				// Update stores PreviousInputStart/End before calling this with a warning, so the
				// message shows the normalized range, for example 10 and 50.
				m_ComponentLabel.text = string.Format(dMassageResult[m_OutResult], m_ListUpManage.PreviousInputStart, m_ListUpManage.PreviousInputEnd);
			}else{
				m_ComponentLabel.text = dMassageResult[m_OutResult];
			}
		}
	}

	// テスト種別によって必要な部品を出す
	private void SwitchEffectGameObject(ListUpManage mode){
		// 数値入力窓の表示非表示
		MoveGameObject(m_LinkerObject[LINKER_PARTS_INPUT_WINDOW], mode.isInputLimitNumber);
	}

	// ゲームオブジェクトの移動
	private void MoveGameObject(GameObject target, bool bView){
		// Only x changes: 0 puts the object in view and 750 moves it aside, while y and z are
		// kept.
		Vector3 ObjectLocalPosition = target.transform.localPosition;
		if(bView == true){
			ObjectLocalPosition.x = 0;
			target.transform.localPosition = ObjectLocalPosition;
		}else{
			ObjectLocalPosition.x = 750;
			target.transform.localPosition = ObjectLocalPosition;
		}
	}

	// 実行
	public void Update()
	{
		// ページの切り替え時の処理
		if(PageSwitchUpdate() == false){
			// While the base page is switching, no loading or input is handled this frame.
			return;
		}

		// ローディング中
		if(AssetBundleManager.Instance != null && AssetBundleManager.Instance.ChkLoading()){
			// Progress goes to both gauge and label; 0.456 fills 0.456 and shows 45% because the
			// cast truncates. Returning here ignores taps while loading.
			float fftPercent = Singleton<AssetBundleManager>.Instance.GetLoadingProgress();
			// ゲージ描画
			m_ProgressBarMain.fillAmount = fftPercent;
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PROGRESS_LOADING_PERCENT].gameObject, (int)(fftPercent*100.0f) + "%");
			return;
		}else{
			if(LoadingManager.Instance != null){
				// Requested on every frame in which no bundle is loading.
				LoadingManager.Instance.RequestLoadingFinish(LOADING_TYPE.ASSETBUNDLE);
			}
		}

		if(Singleton<Input2DManager>.Instance != null  && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger){
			if( Input2DManager.Instance.m_TouchObjectRelease == this.m_LinkerObject[LINKER_LIMIT_FIX] ){
				string m_SearchStartingPointParam = UnityUtil.GetUILabelValue(m_LinkerObject[LINKER_INPUT_START]);
				string m_SearchEndPointParam = UnityUtil.GetUILabelValue(m_LinkerObject[LINKER_INPUT_END]);
				// 入力が数値かを判定
				INPUT_RESULT fCheckNumericalRange = CheckRangeSpecification(ref m_SearchStartingPointParam, ref m_SearchEndPointParam);
				// 入力値が大丈夫かを判定(前回と同じ値はOKとする)
				if((fCheckNumericalRange == INPUT_RESULT.NICE) 
					|| (m_ListUpManage.PreviousInputStart == m_SearchStartingPointParam && m_ListUpManage.PreviousInputEnd == m_SearchEndPointParam && m_ListUpManage.isConfirmed == true)){
					// Accepted when the range is NICE, or when it equals the warned range from the
					// previous tap. Both strings were normalized by CheckRangeSpecification:
					// fields 50 and 10 are stored as 10 and 50, and a second tap with the same
					// fields normalizes again and matches. int.Parse cannot fail here because the
					// strings were rewritten from parsed ints.
					m_ListUpManage.isOperation = true;
					// 整合性チェック
					CheckIntegrityOfTheInputRange(int.Parse(m_SearchStartingPointParam), int.Parse(m_SearchEndPointParam));
					// ローディング画面に移行
					MoveGameObject(m_LinkerObject[LINKER_LOAD_ASSET_BUNDLE].gameObject, true);
					// 入力ウィンドウから移動
					MoveGameObject(m_LinkerObject[LINKER_PARTS_INPUT_WINDOW].gameObject, false);
				}else if(fCheckNumericalRange  < INPUT_RESULT.ERROR_MAX){
					// エラー処理
					// 前回の値を破棄
					m_ListUpManage.PreviousInputStart = null;
					// Errors drop any warned range, so a later warning must be confirmed again.
					m_ListUpManage.PreviousInputEnd = null;
					// 確認していない状態にする
					m_ListUpManage.isConfirmed = false;
					// 警告状態処理
					SetUIInputWindowSettings(INPUT_STATUS.ERROR, fCheckNumericalRange);
				}else if(fCheckNumericalRange < INPUT_RESULT.WARNING_MAX){
					// Stored before SetUIInputWindowSettings so its message can show this range;
					// the next tap with the same range proceeds.
					m_ListUpManage.PreviousInputStart = m_SearchStartingPointParam;
					m_ListUpManage.PreviousInputEnd = m_SearchEndPointParam;
					m_ListUpManage.isConfirmed = true;
					// 警告状態処理
					SetUIInputWindowSettings(INPUT_STATUS.WARNING, fCheckNumericalRange);
				}
			}else if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_RETRAY]){
				// Clears the results and resets the input window for another run.
				DestroyObject();
				// ボタンを隠す
				MoveGameObject(m_LinkerObject[LINKER_BUTTON_RETRAY].gameObject, false);
			}
		}

		// Runs on the first frame after a started check in which no bundle is loading.
		if(m_ListUpManage.isOperation == true && AssetBundleManager.Instance.ChkLoading() == false){
			// ローディング表示を消す
			MoveGameObject(m_LinkerObject[LINKER_LOAD_ASSET_BUNDLE].gameObject, false);

			int ListUpCount = 0;
			// Nullじゃないのと無いのをリストアップ
			if(m_ListUpManage.currentMode == LIST_UP_MODE.CHECK_CONSISTENCY){
				// Entries below the start ID stay null and are skipped. ListUpCount counts the
				// rows actually added and also serves as the next row position.
				for(int i=0; i<m_IntegrityCheck.Length; i++){
					if(m_IntegrityCheck[i] != null){
						if(ListUpCorrespondingData(FormatListString(i, m_IntegrityCheck[i]), ListUpCount) == true){
							ListUpCount ++;
						}
					}
				}
			}

			// 何も表示しなかった場合は何も問題がないということで
			Debug.Log("ListUpCount = " + ListUpCount);
			if(ListUpCount == 0){
				// A single row tells the user no mismatch was found.
				ListUpCorrespondingData("No Problem", 0);
			}

			// The label written by ListUpCorrespondingData is disabled once listing ends.
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_ASSETBUNDLE_LABEL], false);
			m_ListUpManage.isOperation = false;

			// ボタンを表示する
			MoveGameObject(m_LinkerObject[LINKER_BUTTON_RETRAY].gameObject, true);
		}
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		// Every page switch, in or out, clears the results and resets the input state.
		DestroyObject();
	}

	private void DestroyObject(){
		// キャラ情報を初期化
		if(m_IntegrityCheck != null){
			for(int i=0; i < m_IntegrityCheck.Length; i++){
				if(m_IntegrityCheck[i] != null){
					// Entries are nulled but the array is kept; CheckIntegrityOfTheInputRange
					// allocates a new one on the next run.
					m_IntegrityCheck[i] = null;
				}
			}
		}

		// 名前表示の子要素削除
		if(m_LinkerObject[LINKER_LIST_GRID] != null && m_LinkerObject[LINKER_LIST_GRID].transform.childCount > 0){
			foreach(Transform ChildObject in m_LinkerObject[LINKER_LIST_GRID].transform){
				// Removes every listed row from the grid.
				UnityEngine.Object.Destroy(ChildObject.gameObject);
			}
		}
		// ゲージ0%
		if(m_ProgressBarMain != null){
			m_ProgressBarMain.fillAmount = 0;
		}
		if(m_LinkerObject[LINKER_PROGRESS_LOADING_PERCENT] != null){
			UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_PROGRESS_LOADING_PERCENT].gameObject, "0%");
		}

		// 表示窓を初期化
		this.SetUIInputWindowSettings(INPUT_STATUS.NORMAL, INPUT_RESULT.INIT);
		// Resets the window texts and replaces m_ListUpManage, which drops the stored range and
		// confirmation.
		this.SetUpDebugModeSettings(LIST_UP_MODE.CHECK_CONSISTENCY);

		// リストの並びを整える
		m_LinkerObject[LINKER_LIST_GRID].GetComponent<UIGrid>().Reposition();

		// ドラックパネルの位置を整える
		UnityUtil.GetChildNode(this.gameObject, "UIDraggablePanel").GetComponent<UIDraggablePanel>().ResetPosition();
	}

	/*
	* CheckIntegrityOfTheInputRange
	* 指定した範囲内のマスターデータとマスターデータ内にあるアセットバンドルの整合性を確認する
	* MasterDataParamChara_ModelReference
	* マスターデータ内に含まれる参照しているアセットバンドルのフルパス
	* MasterDataParamChara * GetCharaParamFromID(uint nCharaID)
	* Data/Page/MenuDataDownLoad.cs
	*/
	private void CheckIntegrityOfTheInputRange(int nInputRangeStart, int nInputRangeEnd){
		// 初期化チェック
		if(MasterDataManager.Instance == null){
			Debug.LogError("MasterDataManager None!");
			return;
		}

		if(AssetBundleManager.Instance == null){
			Debug.LogError("AssetBundleManager None!");
			return;
		}

		// ロード中でなければリクエストをクリアする
		if(AssetBundleManager.Instance.ChkLoading() == false){
			Debug.LogError("AssetBundleManager Request Clear!");
			// Pending bundle requests are cleared only when nothing is loading, before the new
			// ones are added.
			AssetBundleManager.Instance.ClearAssetBundleRequest();
			UnityUtil.ResourceRefresh();
		}

		if(LoadingManager.Instance == null){
			Debug.LogError("LoadingManager None!");
			return;
		}

		// メモリ確保
		m_IntegrityCheck = new IntegrityCheck[nInputRangeEnd + 1];

		// 未ダウンロードをリストアップ
		for(int i=nInputRangeStart; i<=nInputRangeEnd; i++){
			// The array size is end+1 so each index equals its character ID; range 10 to 50 gives
			// 51 slots, with 0 to 9 left null. Update waits until ChkLoading is false before
			// reading these results.
			m_IntegrityCheck[i] = new IntegrityCheck();
			m_IntegrityCheck[i].mMasterData = MasterDataUtil.GetCharaParamFromID((uint)i);
			m_IntegrityCheck[i].mAssetBundleData = AssetBundleUtil.RequestCharaMeshPreDownload((uint)i);
		}
	}

	/*
	* CheckRangeSpecification()
	* 入力値の確認
	* 
	*/
	private INPUT_RESULT CheckRangeSpecification(ref string sParamA, ref string sParamB){
		// 入力が数値かを判定
		INPUT_RESULT nEnteredValueA = IsNumbersAvailable(sParamA);
		// Each field is parsed on its own. Only the two error results from IsNumbersAvailable are
		// acted on here; its WARNING_LESS_MAXIMUM is replaced by the span check below.
		INPUT_RESULT nEnteredValueB = IsNumbersAvailable(sParamB);
		if(nEnteredValueA == INPUT_RESULT.ERROR_NOT_NUMBER && nEnteredValueB == INPUT_RESULT.ERROR_NOT_NUMBER){
			// An error only when both fields fail to parse; a single unparsable field is treated
			// as 0 below.
			return INPUT_RESULT.ERROR_NOT_NUMBER;
		}

		if(nEnteredValueA == INPUT_RESULT.ERROR_NEGATIVE_NUMBER || nEnteredValueB == INPUT_RESULT.ERROR_NEGATIVE_NUMBER){
			return INPUT_RESULT.ERROR_NEGATIVE_NUMBER;
		}
		
		// 数値を変換
		sParamA = (nEnteredValueA == INPUT_RESULT.ERROR_NOT_NUMBER) ? "0" : sParamA;
		// For example, fields "abc" and "20" become "0" and "20".
		sParamB = (nEnteredValueB == INPUT_RESULT.ERROR_NOT_NUMBER) ? "0" : sParamB;

		// 入力値の大小関係を比較
		int nEnteredValueDrag = (int.Parse(sParamA) < int.Parse(sParamB)) ? int.Parse(sParamA) : int.Parse(sParamB);
		int nEnteredValueDrop = (nEnteredValueDrag == int.Parse(sParamA)) ? int.Parse(sParamB) : int.Parse(sParamA);

		// 入力値を変換
		sParamA = nEnteredValueDrag.ToString();
		// Writes the sorted values back through ref, so Update sees and stores the normalized
		// range.
		sParamB = nEnteredValueDrop.ToString();

		// Span check: with 500 master entries, 0 to 20 gives 20 < 500 and warns, while 0 to 600 is
		// NICE.
		if((nEnteredValueDrop - nEnteredValueDrag) < this.nMaxFixId){
			return INPUT_RESULT.WARNING_LESS_MAXIMUM;
		}

		return INPUT_RESULT.NICE;
	}

	/*
	* IsNumbersAvailable()
	* 入力した値が数値かどうかを返す
	* Int.TryParse = http://msdn.microsoft.com/ja-jp/library/f02979c7.aspx
	*/
	private INPUT_RESULT IsNumbersAvailable(string sNumber){
		int nResultValue;
	
		// Fails on empty text, non-digits or values outside the int range.
		if(!int.TryParse(sNumber, out nResultValue)){
			return INPUT_RESULT.ERROR_NOT_NUMBER;
		}

		if(nResultValue < 0){
			return INPUT_RESULT.ERROR_NEGATIVE_NUMBER;
		}

		// The value is non-negative here, so the cast keeps it; it is compared against the master
		// entry count.
		if((uint)nResultValue < this.nMaxFixId){
			return INPUT_RESULT.WARNING_LESS_MAXIMUM;
		}

		return INPUT_RESULT.NICE;
	}

	/// <summary>
	/// Returns row text only when exactly one side exists; when master data is missing, the asset
	/// side counts only if its download reached LOAD_SUCCESS. Both present or both missing returns
	/// null, so the ID is not listed.
	/// </summary>
	private string FormatListString(int SearchNumber, IntegrityCheck nIntegrityCheck){
		string sStringListUp = null;
		// 両方ともNULLでない
		if(nIntegrityCheck.mMasterData != null && nIntegrityCheck.mAssetBundleData != null){
		}else if(nIntegrityCheck.mMasterData == null && nIntegrityCheck.mAssetBundleData == null){
		}else{
			// どっちかがNULL
			if(nIntegrityCheck.mMasterData != null && nIntegrityCheck.mAssetBundleData == null){
				// For example, ID 12 with master data but no bundle resource gives "No.12
				// Data[true]Asset[false]".
				sStringListUp = string.Format("No.{0} Data[{1}]Asset[{2}]", SearchNumber, "true", "false");
			}else if(nIntegrityCheck.mMasterData == null && nIntegrityCheck.mAssetBundleData != null){
				if(nIntegrityCheck.mAssetBundleData.m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS){
					sStringListUp = string.Format("No.{0} Data[{1}]Asset[{2}]", SearchNumber, "false", "true");
				}
			}else{
				Debug.Log(nIntegrityCheck.mMasterData);
				Debug.Log(ASSETBUNDLE_STEP.LOAD_SUCCESS);
			}
		}
		return sStringListUp;
	}

	// ゲームオブジェクトの生成
	private bool ListUpCorrespondingData(string sStringListUp, int nDrawCount){
		if(sStringListUp == null){
			// Null means there is nothing to show, so the caller does not advance its row count.
			return false;
		}

		// 一覧を表示させるゲームオブジェクトを作成
		UILabel m_ComponentLabel = m_LinkerObject[LINKER_ASSETBUNDLE_LABEL].GetComponent<UILabel>();
		if(m_ComponentLabel != null){
			m_ComponentLabel.text = sStringListUp;
		}

		// 名前の表示
		GameObject m_ChildDebugModeTitle = (GameObject)GameObject.Instantiate(m_LinkerObject[LINKER_ASSETBUNDLE_CURRENT].gameObject);
		m_ChildDebugModeTitle.transform.parent = m_LinkerObject[LINKER_LIST_GRID].transform;
		Vector3 pos = m_LinkerObject[LINKER_ASSETBUNDLE_CURRENT].transform.localPosition;
		pos.y = nDrawCount * -100 + 15;
		m_ChildDebugModeTitle.transform.localPosition = pos;
		// Reparenting keeps the world scale, so local scale is reset to 1 under the grid.
		m_ChildDebugModeTitle.transform.localScale = new Vector3(1, 1, 1);
		UnityUtil.SetObjectEnabled(m_ChildDebugModeTitle, true);

		return true;
	}

}
