/*
 * Base class for dialogs that map up to ten registered button objects to result codes and sound
 * effects. Each frame, Update compares the object InputDialogManager reports as released against
 * the registered buttons and routes a match to PushButton. PushButton records the result in
 * m_DialogPushButton, closes through DialogManager when auto-close is on, and plays the sound.
 * OpenRequest resets the result and auto-close state, and LayoutSwitchSetting hides the
 * "SafetyFade" child when no wall was requested.
 */
using UnityEngine;

//*****************************************************************************
// ウィンドウ
//*****************************************************************************
public class Dialog : LayoutSwitchSeq {
	/// <summary>
	/// Fixed slot count; registrations beyond this many distinct objects are rejected.
	/// </summary>
	private const int					BUTTON_MAX = 10;
	[HideInInspector]
	public EDIALOG_BTN					m_DialogPushButton	= EDIALOG_BTN.eDIALOG_BTN_NONE;		// 押されたボタンは何か
	private bool						m_DialogWall		= false;							// 外側を広げるか
	private bool						m_ButtonSelectAutoClose = true;							// ボタン押下時のDialog自動終了
	[HideInInspector]
	private UnityEngine.GameObject[]	m_ButtonObj			= new UnityEngine.GameObject[BUTTON_MAX];
	[HideInInspector]
	private EDIALOG_BTN[]				m_ButtonRetCode		= new EDIALOG_BTN[BUTTON_MAX];
	[HideInInspector]
	private SEID[]						m_ButtonPushSE		= new SEID[BUTTON_MAX];


	//-------------------------------------------------------------------------
	public Dialog()
	{
	}

	//-------------------------------------------------------------------------
	// 初期化
	protected override void Awake()
	{
		base.Awake();
	}

	//-------------------------------------------------------------------------
	// 初期化 2
	protected override void Start()
	{
		base.Start();
	}

	//-------------------------------------------------------------------------
	public void OnDestroy()
	{
	}

	//-------------------------------------------------------------------------
	// ボタンオブジェクトを登録
	public bool SetButtonObject(UnityEngine.GameObject goButton, EDIALOG_BTN eReturnCode, SEID ePushSE)
	{
		// Null buttons are refused, so a missing child node fails registration without taking a
		// slot.
		if (goButton == null)
		{
			return false;
		}
		// Slots are searched in order: the first empty slot takes a new button, and an already
		// registered button found earlier gets its code and sound replaced instead of a second
		// slot.
		for (int i = 0; i < BUTTON_MAX; i++)
		{
			if (m_ButtonObj[i] == null)
			{
				m_ButtonObj[i] = goButton;
				m_ButtonRetCode[i] = eReturnCode;
				m_ButtonPushSE[i] = ePushSE;
				return true;
			}
			else if (m_ButtonObj[i] == goButton)
			{
				m_ButtonRetCode[i] = eReturnCode;
				m_ButtonPushSE[i] = ePushSE;
				return true;
			}
		}
		// Reached only when all ten slots hold other objects.
		return false;
	}
	//-------------------------------------------------------------------------
	// ボタンオブジェクトをリセット
	// ※ ただのリセットなので、存在確認は上位側で行うこと
	public void ResetButtonObject()
	{
		// Only object references are cleared; stale codes and sounds stay until the next
		// registration overwrites them.
		for (int i = 0; i < BUTTON_MAX; i++)
		{
			m_ButtonObj[i] = null;
		}
	}
	//-------------------------------------------------------------------------
	// 更新
	protected virtual void Update()
	{
		// Input is handled only when the layout switch reports it is ready.
		if (LayoutSwitchUpdate() == false)
		{
			return;
		}

		// Reacts only to a release on the same object where the touch started, as flagged by
		// m_TouchObjectReleaseEqualTriger.
		if (InputDialogManager.Instance != null 
			&& InputDialogManager.Instance.m_TouchObjectRelease != null 
			&& InputDialogManager.Instance.m_TouchObjectReleaseEqualTriger == true)
		{
			UnityEngine.GameObject goTouchObject = InputDialogManager.Instance.m_TouchObjectRelease;

			// 登録したボタンとの参照チェック
			EDIALOG_BTN eDialogButton = EDIALOG_BTN.eDIALOG_BTN_NONE;
			SEID ePushSE = SEID.SE_NONE;
			for (int i = 0; i < BUTTON_MAX; i++)
			{
				if (m_ButtonObj[i] == null)
				{
					continue;
				}
				if (m_ButtonObj[i] == goTouchObject)
				{
					eDialogButton	= m_ButtonRetCode[i];
					ePushSE			= m_ButtonPushSE[i];
					break;
				}
			}
			// A button registered with the eDIALOG_BTN_NONE code is matched but ignored.
			if (eDialogButton != EDIALOG_BTN.eDIALOG_BTN_NONE)
			{
				PushButton(eDialogButton, ePushSE);
			}
		}
	}
	//-------------------------------------------------------------------------
	// Dialogのボタン押下時の処理
	// ※ Dialog共通の処理をここに書くべし
	public void PushButton(EDIALOG_BTN ePushBtn, SEID ePushSE)
	{
		// The result is stored before Close so it is set however the close request is handled.
		m_DialogPushButton = ePushBtn;

		// Dialogの自動消去
		if (m_ButtonSelectAutoClose == true)
		{
			Close();
		}

		// SE::効果音
		if (ePushSE != SEID.SE_NONE)
		{
			SoundUtil.PlaySE(ePushSE);
		}
	}
	//--------------------------------------------------
	// オープン
	public void OpenRequest(bool bSafetyWall)
	{
		// Must be called before the layout activates, because LayoutSwitchSetting reads this flag.
		m_DialogWall = bSafetyWall;
		m_DialogPushButton = EDIALOG_BTN.eDIALOG_BTN_NONE;

		// ボタン押下時のDialog自動終了
		SetButtonSelectAutoClose(true);
	}
	//--------------------------------------------------
	// ボタン押下時のDialog自動終了
	public void SetButtonSelectAutoClose(bool bAutoClose)
	{
		m_ButtonSelectAutoClose = bAutoClose;
	}
	//--------------------------------------------------
	// クローズ
	public virtual void Close()
	{
		if (DialogManager.Instance != null)
		{
			DialogManager.Instance.DialogRequestClose(this.gameObject);
		}
	}
	//-------------------------------------------------------------------------
	// レイアウト起動時の処理
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if (bActive == false)
		{
			return;
		}
		// This only ever turns the child off; when a wall is requested, "SafetyFade" keeps
		// whatever state it already has.
		if (m_DialogWall == false)
		{
			UnityUtil.SetObjectEnabled(UnityUtil.GetChildNode(this.gameObject, "SafetyFade"), false);
		}
	}
};
