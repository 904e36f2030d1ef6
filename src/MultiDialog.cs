/*
 * Holds the settings for a general-purpose popup and builds that popup from them.
 * MultiDialogStatus carries the caption, message, button and back-key options, and its
 * SetParamDialog presets fill it from InitParam defaults. MultiDialog takes a status through
 * OpenRequest and keeps it as the next status. When the base class activates the layout switch,
 * LayoutSwitchSetting makes it the current status and runs DialogSetup, which toggles the named
 * child objects, sets the button ids, and sizes and places everything around the computed
 * background height. Each frame, Update handles the back key, and once the fade-in ends it shows
 * the tutorial arrow and the return button.
 */
using UnityEngine;
using System;

/// <summary>
/// 汎用ダイアログ更新情報
/// </summary>
[Serializable]
public class MultiDialogStatus {
	public bool caption_enable;							// キャプション表示
	public string caption_message;						// キャプション表示文言

	public string main_message;							// 表示文言
	public UIWidget.Pivot main_pivot;					// 表示文言ピボット
	/// <summary>
	/// DialogSetup multiplies this by the message object's vertical scale, so it sets height in
	/// lines, not pixels.
	/// </summary>
	public int main_lines;								// 表示行数
    /// <summary>
    /// This becomes the message label's lineWidth, and half of it is the horizontal offset for left
    /// and right pivots.
    /// </summary>
    public int main_width;                              // 表示横幅
    /// <summary>
    /// OpenRequest cuts any value above 2 down to 2, and zero or less hides the button row and
    /// shrinks the dialog by the button band.
    /// </summary>
    public int button_num;								// ボタン数
	public string button_message1;						// ボタン1
	public string button_message2;						// ボタン2
	public SEID button_se;								// 押下時ボタンSE

	public bool backbutton_enable;						// 戻るボタン表示
	public SEID backbutton_se;							// 戻るボタンSE
	/// <summary>
	/// When this is not NONE, a back-key press is sent as this button; with RET, that only happens
	/// while the return button object is enabled.
	/// </summary>
	public EDIALOG_BTN backkey_callbtn;					// 戻るキーコールボタン
	public SEID backkey_se;								// 戻るキーSE

	public bool metabon_enable;							// メタボン表示
	public bool wall_enable;							// 背面の壁
	/// <summary>
	/// When set, the back key is ignored, and button 2, the return button and SafetyCollide get no
	/// button id.
	/// </summary>
	public bool tutorial_arrow;							// チュートリアル用の矢印用ボタン表示

	public bool input_enable;							// ユーザー文字列入力
	/// <summary>
	/// Only the top and bottom pivot rows move the input row; every other value leaves it at the
	/// message centre.
	/// </summary>
	public UIWidget.Pivot input_pivot;					// 入力ラベルの上下

	public MultiDialogStatus() {
		InitParam();
	}

	// パラメータ初期化
	public void InitParam() {
		caption_enable = false;
		caption_message = string.Empty;

		main_message = string.Empty;
		main_pivot = UIWidget.Pivot.Center;
		main_lines = 1;
        main_width = 580;
		button_num = 0;
		button_message1 = string.Empty;
		button_message2 = string.Empty;
		button_se = SEID.SE_MENU_OK;

		backbutton_enable = false;
		backbutton_se = SEID.SE_MENU_RET;
		backkey_callbtn = EDIALOG_BTN.eDIALOG_BTN_NONE;
		backkey_se = SEID.SE_NONE;

		metabon_enable = false;
		wall_enable = false;
		tutorial_arrow = false;

		input_enable = false;
		input_pivot = UIWidget.Pivot.Center;
	}

	// ダイアログフォーマット情報取得
	public void SetParamDialog0B(string strMsg, bool bWall) {
		InitParam();

		caption_enable = false;

		main_message = strMsg;
		main_lines = 3;

		button_num = 0;

		backbutton_enable = false;
		metabon_enable = true;
		wall_enable = bWall;
	}

	/// <summary>
	/// Only the button text is looked up through GameTextUtil.GetText by key; the title and message
	/// are used as passed.
	/// </summary>
	public void SetParamDialog1B(string strTitle, string strMsg, string strBtnKey, bool bWall) {
		InitParam();

		caption_enable = true;
		caption_message = strTitle;

		main_message = strMsg;
		main_lines = 5;

		button_num = 1;
		button_message1 = GameTextUtil.GetText(strBtnKey);

		backbutton_enable = false;
		metabon_enable = true;
		wall_enable = bWall;
	}

	public void SetParamDialog1BMiddle(string strTitle, string strMsg, string strBtnKey, bool bWall) {
		// The line count has to be overridden after this call, because SetParamDialog1B resets
		// every field through InitParam.
		SetParamDialog1B(strTitle, strMsg, strBtnKey, bWall);

		main_lines = 10;
	}

	public void SetParamDialog2B(string strTitle, string strMsg, string strBtnKey1, string strBtnKey2, bool bWall) {
		InitParam();

		caption_enable = true;
		caption_message = strTitle;

		main_message = strMsg;
		main_lines = 5;

		button_num = 2;
		button_message1 = GameTextUtil.GetText(strBtnKey1);
		button_message2 = GameTextUtil.GetText(strBtnKey2);

		backbutton_enable = false;
		metabon_enable = true;
		wall_enable = bWall;
	}

	public void SetParamDialog2BMiddle(string strTitle, string strMsg, string strBtnKey1, string strBtnKey2, bool bWall) {
		SetParamDialog2B(strTitle, strMsg, strBtnKey1, strBtnKey2, bWall);

		main_lines = 10;
	}

	/// <summary>
	/// Top-left pivot with 17 lines anchors long text at the upper-left of the message area instead
	/// of centring it, and the metabon is hidden.
	/// </summary>
	public void SetParamDialog2BBig(string strTitle, string strMsg, string strBtnKey1, string strBtnKey2, bool bWall) {
		SetParamDialog2B(strTitle, strMsg, strBtnKey1, strBtnKey2, bWall);

		main_lines = 17;
		main_pivot = UIWidget.Pivot.TopLeft;

		metabon_enable = false;
	}

	/// <summary>
	/// Always has a wall, and never has a caption, buttons or metabon.
	/// </summary>
	public void SetParamDialogError(string strMsg) {
		InitParam();

		caption_enable = false;

		main_message = strMsg;
		main_lines = 3;

		button_num = 0;

		backbutton_enable = false;
		metabon_enable = false;
		wall_enable = true;
	}

    /// <summary>
    /// Fixed OK button, 12 top-left lines, and a 540 line width, narrower than the 580 default.
    /// </summary>
    public void SetParamMsgWindow(string strTitle, string strMsg)
    {
        InitParam();

        caption_enable = true;
        caption_message = strTitle;

        main_message = strMsg;
        main_lines = 12;
        main_width = 540;
        main_pivot = UIWidget.Pivot.TopLeft;

        button_num = 1;
        button_message1 = GameTextUtil.GetText("BTN_OK");

        backbutton_enable = false;
        metabon_enable = true;
        wall_enable = true;
    }
};

/// <summary>
/// 汎用ダイアログ
/// </summary>
public class MultiDialog : Dialog {
    //===================================================================
    // linkerとあわせてください
    // MultiDialogから参照するときはprotectedにしてください
    //===================================================================
    const int LINKER_CAPTION_ROOT		= 0;			// DialogCaption
    const int LINKER_CAPTION_LABEL		= 1;			// CaptionLabel
	const int LINKER_MESSAGE			= 2;			// DialogMessage
	const int LINKER_BUTTON_ROOT		= 3;			// DialogButton
	const int LINKER_METABON			= 4;			// MetabonRoot
	const int LINKER_SAFETYFADE			= 5;			// SafetyFade
	const int LINKER_DIALOGBG			= 6;			// DialogBG
	/// <summary>
	/// Button_1 and Button_2 must stay adjacent, because DialogSetup's layout loop reaches them as
	/// LINKER_BUTTONS_1 + loop.
	/// </summary>
	const int LINKER_BUTTONS_1			= 7;			// Button_1
	const int LINKER_BUTTONS_2			= 8;			// Button_2
	const int LINKER_BUTTONS_RET		= 9;			// Button_Ret
	const int LINKER_SAFETY_COL			= 10;			// SafetyCollide
	const int LINKER_TUTORIAL_ARROW     = 11;           // CheckArrowDTapDialog
    const int LINKER_INPUT_ROOT         = 12;           // InputRoot
	/// <summary>
	/// Sizes m_DialogObjects, so it must stay one above the highest index.
	/// </summary>
	const int LINKER_MAX				= 13;
	[HideInInspector]
	UnityEngine.GameObject[]	m_DialogObjects	= new UnityEngine.GameObject[LINKER_MAX];

	// ダイアログサイズ格納
    const float MULTIDIALOG_CAPTION_ENABLE_SIZE	= 83f;	// キャプションあり
	/// <summary>
	/// Without a caption the top band shrinks from 83 to 18, and DialogSetup moves the message
	/// centre up by half the difference, 32.5, so the text stays centred between the bands.
	/// </summary>
	const float MULTIDIALOG_CAPTION_DISABLE_SIZE= 18f;	// キャプションなし
	const float MULTIDIALOG_CAPTION_OFFSET		= 65f;	// キャプション位置のオフセット

    /// <summary>
    /// The button band works the same way: without buttons it shrinks to 18 and the message centre
    /// moves down by 32.5.
    /// </summary>
    const float MULTIDIALOG_BUTTON_ENABLE_SIZE	= 83f;	// ボタンあり
	const float MULTIDIALOG_BUTTON_DISABLE_SIZE	= 18f;	// ボタンなし
	const float MULTIDIALOG_BUTTON_OFFSET		= 65f;	// ボタン位置のオフセット

	const float MULTIDIALOG_BACK_OFFSET_Y		= 30f;	// 戻るボタン位置のオフセット
	const float MULTIDIALOG_METABON_OFFSET_Y	= 63f;	// メタボン位置のオフセット

	/// <summary>
	/// Used both as the clamp in OpenRequest and as the iteration count of the button placement
	/// loop.
	/// </summary>
	const int MULTIDIALOG_BUTTON_MAX			= 2;	// ボタン配置できる最大数
                        
	const float MULTIDIALOG_TUTORIAL_ARROW_HEIGHT = 12f; // チュートリアル用矢印を表示する場合の上にあげる量

    UILabel m_InputLabel;

	/// <summary>
	/// All three are recomputed from zero in each DialogSetup; size is the background's y scale,
	/// centre is the message's y offset from the dialog centre.
	/// </summary>
	protected float m_fDialogSize = 0;					// ダイアログサイズ
	protected float m_fDialogCenter = 0;				// ダイアログ中心取得
	protected float m_fMessageHigh = 0;					// 本文高さ取得

	/// <summary>
	/// Start and DialogSetup both call ObjectInitialize; this flag makes the child lookup run once,
	/// whichever comes first.
	/// </summary>
	bool m_ObjectInitialize = false;
	bool m_TutorialArrowEnable = false;                 // 矢印を表示するかどうか
	/// <summary>
	/// OpenRequest writes only the next status; LayoutSwitchSetting copies it here on activation,
	/// and Update and DialogSetup read only this one.
	/// </summary>
	MultiDialogStatus m_NowDialogStatus = null;			// 現在ダイアログ情報
	MultiDialogStatus m_NextDialogStatus = null;		// 次回ダイアログ情報

	protected override void Start() {
		// Dialog継承クラス
		base.Start();

		// オブジェクト初期化
		ObjectInitialize();
	}

    protected override void Update()
    {
        // レイアウト切り替え処理に移行するならリターン
        if ( !LayoutSwitchUpdate() )
        {
            return;
        }

        // 親呼び出し
        base.Update();

        // 戻るキー押下処理
        if ( !m_NowDialogStatus.tutorial_arrow )
        {
            // Because DialogSetup hides the return button until the fade-in ends, a RET back key
            // is held off until then; other targets are forwarded at once.
            if ( m_NowDialogStatus.backkey_callbtn != EDIALOG_BTN.eDIALOG_BTN_RET ||
                ( m_NowDialogStatus.backkey_callbtn == EDIALOG_BTN.eDIALOG_BTN_RET
                && UnityUtil.ChkObjectEnabled( m_DialogObjects[ LINKER_BUTTONS_RET ] ) ) )
            {
                BackKeyProc();
            }
        }

        // フェードイン後処理
        if ( m_AnimationClipFadeTop.FadeFinishCheckNeglectLoop() )
        {
            // TIPSの右下アローを表示指定されていれば表示
            if ( m_TutorialArrowEnable
                && !UnityUtil.ChkObjectEnabled( m_DialogObjects[ LINKER_TUTORIAL_ARROW ] ) )
            {
                // World position is copied from Button_1 first, then the 12-unit lift is applied
                // in local space, so the offset is in the parent's units.
                Vector3 pos = m_DialogObjects[ LINKER_BUTTONS_1 ].transform.position;
                m_DialogObjects[ LINKER_TUTORIAL_ARROW ].transform.position = pos;
                pos = m_DialogObjects[ LINKER_TUTORIAL_ARROW ].transform.localPosition;
                pos.y += MULTIDIALOG_TUTORIAL_ARROW_HEIGHT;
                m_DialogObjects[ LINKER_TUTORIAL_ARROW ].transform.localPosition = pos;
                UnityUtil.SetObjectEnabled( m_DialogObjects[ LINKER_TUTORIAL_ARROW ], true );
            }

            // DiloagOpenRetで設定する場合は開いた後ボタンを有効にする
            if ( m_NowDialogStatus.backbutton_enable
                && !UnityUtil.ChkObjectEnabled( m_DialogObjects[ LINKER_BUTTONS_RET ] ) )
            {
                // DialogSetup always leaves the return button off; it is switched on here only
                // after the fade-in, and only when backbutton_enable is set.
                UnityUtil.SetObjectEnabledOnce( m_DialogObjects[ LINKER_BUTTONS_RET ],
                    m_NowDialogStatus.backbutton_enable );
            }
        }
    }

	// 戻るキー押下処理
	protected void BackKeyProc() {
		// Acts only on a frame where InputDialogManager reports the back trigger, and plays
		// backkey_se, which defaults to SE_NONE.
		if ( InputDialogManager.Instance.m_BackButonInputTrigger
			&& m_NowDialogStatus != null ) {
			if ( m_NowDialogStatus.backkey_callbtn != EDIALOG_BTN.eDIALOG_BTN_NONE ) {
				PushButton( m_NowDialogStatus.backkey_callbtn, m_NowDialogStatus.backkey_se );
			}
		}
	}

	// オブジェクト初期化
	protected void ObjectInitialize() {
		if(m_ObjectInitialize == false) {
			m_ObjectInitialize = true;

			// 各オブジェクト取得
            m_DialogObjects[ LINKER_CAPTION_ROOT ] = UnityUtil.GetChildNode( gameObject, "DialogCaption" );
			m_DialogObjects[ LINKER_CAPTION_LABEL ] = UnityUtil.GetChildNode( gameObject, "CaptionLabel" );
			m_DialogObjects[ LINKER_MESSAGE ] = UnityUtil.GetChildNode( gameObject, "DialogMessage" );
			m_DialogObjects[ LINKER_BUTTON_ROOT ] = UnityUtil.GetChildNode( gameObject, "DialogButton" );
			m_DialogObjects[ LINKER_METABON ] = UnityUtil.GetChildNode( gameObject, "MetabonRoot" );
			m_DialogObjects[ LINKER_SAFETYFADE ] = UnityUtil.GetChildNode( gameObject, "SafetyFade" );
			m_DialogObjects[ LINKER_DIALOGBG ] = UnityUtil.GetChildNode( gameObject, "DialogBG" );
			m_DialogObjects[ LINKER_BUTTONS_1 ] = UnityUtil.GetChildNode( gameObject, "Button_1" );
			m_DialogObjects[ LINKER_BUTTONS_2 ] = UnityUtil.GetChildNode( gameObject, "Button_2" );
			m_DialogObjects[ LINKER_BUTTONS_RET ] = UnityUtil.GetChildNode( gameObject, "Button_Ret" );
			m_DialogObjects[ LINKER_SAFETY_COL ] = UnityUtil.GetChildNode( gameObject, "SafetyCollide" );
            m_DialogObjects[ LINKER_TUTORIAL_ARROW ] = UnityUtil.GetChildNode( gameObject, "CheckArrowDTapDialog" );
            m_DialogObjects[ LINKER_INPUT_ROOT ] = UnityUtil.GetChildNode( gameObject, "InputRoot" );

			// If InputLabel is missing, m_InputLabel stays null, and both input positioning and
			// GetInputString skip it.
			GameObject obj = UnityUtil.GetChildNode( m_DialogObjects[ LINKER_INPUT_ROOT ], "InputLabel" );
			if ( obj != null ) {
				m_InputLabel = obj.GetComponent< UILabel >();
			}
		}
	}

	// ダイアログセットアップ処理
	protected void DialogSetup() {
		// オブジェクト初期化
		ObjectInitialize();

		// セーフティフェード設定
		UnityUtil.SetObjectEnabled( m_DialogObjects[ LINKER_SAFETYFADE ], m_NowDialogStatus.wall_enable );

		// メタボン設定
		UnityUtil.SetObjectEnabled( m_DialogObjects[ LINKER_METABON ], m_NowDialogStatus.metabon_enable );

		// キャプションラベル設定
		UnityUtil.SetObjectEnabled( m_DialogObjects[ LINKER_CAPTION_ROOT ], m_NowDialogStatus.caption_enable );
		if ( m_NowDialogStatus.caption_enable ) {
			UnityUtil.SetUILabelValue( m_DialogObjects[ LINKER_CAPTION_LABEL ], m_NowDialogStatus.caption_message );
		}

		// メッセージラベル設定
		UILabel Label = UnityUtil.GetUILabel( m_DialogObjects[ LINKER_MESSAGE ] );
		if(Label != null) {
			Label.text = m_NowDialogStatus.main_message;
		}

		// Runs before any button is given an id for the new status.
		ResetButtonObject();

		// ボタン設定
		UnityUtil.SetObjectEnabled( m_DialogObjects[ LINKER_BUTTON_ROOT ], m_NowDialogStatus.button_num > 0 );
		if ( m_NowDialogStatus.button_num > 0 ) {
			bool isActiveButton1 = false;
			bool isActiveButton2 = false;

			// ボタン文字列設定
			if ( m_NowDialogStatus.button_num >= 1 ) {
				UnityUtil.SetUILabelValue( m_DialogObjects[ LINKER_BUTTONS_1 ], m_NowDialogStatus.button_message1 );
				SetButtonObject( m_DialogObjects[ LINKER_BUTTONS_1 ], EDIALOG_BTN.eDIALOG_BTN_01, m_NowDialogStatus.button_se );
				isActiveButton1 = true;
			}
			// In tutorial mode button 2 still gets its label and is shown, but it is not given a
			// button id.
			if ( m_NowDialogStatus.button_num >= MULTIDIALOG_BUTTON_MAX ) {
				UnityUtil.SetUILabelValue( m_DialogObjects[ LINKER_BUTTONS_2 ], m_NowDialogStatus.button_message2 );
                if ( !m_NowDialogStatus.tutorial_arrow )
                {
					SetButtonObject( m_DialogObjects[ LINKER_BUTTONS_2 ], EDIALOG_BTN.eDIALOG_BTN_02,  m_NowDialogStatus.button_se );
				}
				isActiveButton2 = true;
			}

			// 有効なモノだけOnにする
			UnityUtil.SetObjectEnabled( m_DialogObjects[ LINKER_BUTTONS_1 ], isActiveButton1 );
			UnityUtil.SetObjectEnabled( m_DialogObjects[ LINKER_BUTTONS_2 ], isActiveButton2 );

			// ボタン配置
			float DialogWidth = m_DialogObjects[ LINKER_DIALOGBG ].transform.localScale.x;
			// Splits the background width into equal slots: with width 600 and two buttons, the
			// slot is 300 and the buttons sit at x = -150 and 150. With one button, button 1 sits
			// at 0 and the hidden button 2 goes to 600.
			float ButtonMax = DialogWidth / m_NowDialogStatus.button_num;
			for ( int loop = 0 ; loop < MULTIDIALOG_BUTTON_MAX ; loop++ ) {
				Vector3 btnPos = m_DialogObjects[ LINKER_BUTTONS_1 + loop ].transform.localPosition;
				btnPos.x = ButtonMax * loop + ButtonMax * 0.5f - DialogWidth * 0.5f;
				m_DialogObjects[ LINKER_BUTTONS_1 + loop ].transform.localPosition = btnPos;
			}
		}

		// 戻るボタン
        UnityUtil.SetObjectEnabled( m_DialogObjects[ LINKER_BUTTONS_RET ], false );
        // Outside tutorial mode SafetyCollide reports RET only when the back button is enabled, so
        // a tap on it then acts like the return button.
        if ( !m_NowDialogStatus.tutorial_arrow )
        {
            SetButtonObject( m_DialogObjects[ LINKER_BUTTONS_RET ], EDIALOG_BTN.eDIALOG_BTN_RET, m_NowDialogStatus.backbutton_se );
		    if ( m_NowDialogStatus.backbutton_enable ) {
			    SetButtonObject( m_DialogObjects[ LINKER_SAFETY_COL ], EDIALOG_BTN.eDIALOG_BTN_RET, m_NowDialogStatus.backbutton_se );
		    }
		    else {
			    SetButtonObject( m_DialogObjects[ LINKER_SAFETY_COL ], EDIALOG_BTN.eDIALOG_BTN_NONE, m_NowDialogStatus.backbutton_se );
		    }
        }
        else
        {
            SetButtonObject( m_DialogObjects[ LINKER_BUTTONS_RET ], EDIALOG_BTN.eDIALOG_BTN_NONE, m_NowDialogStatus.backbutton_se );
            SetButtonObject( m_DialogObjects[ LINKER_SAFETY_COL ], EDIALOG_BTN.eDIALOG_BTN_NONE, m_NowDialogStatus.backbutton_se );
        }

		// ダイアログサイズ
		m_fDialogSize = 0f;
		m_fDialogCenter = 0f;
		m_fMessageHigh = 0f;

		// For example, a message scale of 30 with 5 lines gives a height of 150.
		if ( m_DialogObjects[ LINKER_MESSAGE ] != null ) {
			m_fMessageHigh = m_DialogObjects[ LINKER_MESSAGE ].transform.localScale.y;
			m_fMessageHigh = m_fMessageHigh * m_NowDialogStatus.main_lines;
		}

		if ( m_NowDialogStatus.caption_enable ) {	// キャプション有効
			m_fDialogSize += MULTIDIALOG_CAPTION_ENABLE_SIZE;
		}
		else {	// キャプション無効
			m_fDialogSize += MULTIDIALOG_CAPTION_DISABLE_SIZE;
			m_fDialogCenter += ( MULTIDIALOG_CAPTION_ENABLE_SIZE - MULTIDIALOG_CAPTION_DISABLE_SIZE ) * 0.5f;
		}
		if ( m_NowDialogStatus.button_num > 0 ) {	// ボタンあり
			m_fDialogSize += MULTIDIALOG_BUTTON_ENABLE_SIZE;
		}
		else {	// ボタンなし
			m_fDialogSize += MULTIDIALOG_BUTTON_DISABLE_SIZE;
			m_fDialogCenter -= ( MULTIDIALOG_BUTTON_ENABLE_SIZE - MULTIDIALOG_BUTTON_DISABLE_SIZE ) * 0.5f;
		}
		// With a caption, buttons and that 150, the height is 83 + 83 + 150 = 316. Without caption
		// and buttons, 3 lines of 30 give 18 + 18 + 90 = 126 and a centre of 32.5 - 32.5 = 0.
		m_fDialogSize += m_fMessageHigh;

		// ダイアログサイズ設定
		Vector3 scale = m_DialogObjects[ LINKER_DIALOGBG ].transform.localScale;
		// Only the height changes; the width stays as authored and is the same value used for
		// button spacing.
		scale.y = m_fDialogSize;
		m_DialogObjects[ LINKER_DIALOGBG ].transform.localScale = scale;

		// 子供たちの設定
		if ( m_NowDialogStatus.caption_enable ) {
			// At height 316 the caption sits at 158 - 65 = 93, and the button row below mirrors it
			// at -93.
			UnityUtil.SetLocalPositionY( m_DialogObjects[ LINKER_CAPTION_ROOT ],
										m_fDialogSize * 0.5f - MULTIDIALOG_CAPTION_OFFSET );
		}
		if ( m_NowDialogStatus.button_num > 0 ) {
			UnityUtil.SetLocalPositionY( m_DialogObjects[ LINKER_BUTTON_ROOT ],
										( m_fDialogSize * 0.5f - MULTIDIALOG_BUTTON_OFFSET )  * -1f );
		}
		if ( m_NowDialogStatus.backbutton_enable ) {
			// The return button hangs 30 below the bottom edge (-188 at height 316), and the
			// metabon sits 63 above the top edge (221).
			UnityUtil.SetLocalPositionY( m_DialogObjects[ LINKER_BUTTONS_RET ],
										m_fDialogSize * 0.5f * -1f - MULTIDIALOG_BACK_OFFSET_Y );
		}
		if ( m_NowDialogStatus.metabon_enable ) {	// ヘルプ
			UnityUtil.SetLocalPositionY( m_DialogObjects[ LINKER_METABON ],
										m_fDialogSize * 0.5f + MULTIDIALOG_METABON_OFFSET_Y );
		}

		// メッセージラベルの位置調整
		Vector3 pos = Label.transform.localPosition;
		// The label starts at the message-area centre; the pivot switches below then move it so
		// the chosen pivot point lands on the matching edge or corner of that area.
		pos.y = m_fDialogCenter;

        Label.lineWidth = m_NowDialogStatus.main_width;

        // 各ピボット
		Label.pivot = m_NowDialogStatus.main_pivot;
		switch ( m_NowDialogStatus.main_pivot ) {
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.BottomLeft:
				// With lineWidth 580, a left pivot puts the text's left edge at -290, so
				// left-aligned text fills the same centred column.
				pos.x = Label.lineWidth * 0.5f * -1;
				break;
			case UIWidget.Pivot.TopRight:
			case UIWidget.Pivot.Right:
			case UIWidget.Pivot.BottomRight:
                pos.x = Label.lineWidth * 0.5f;
				break;
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.Bottom:
			default:
				pos.x = 0;
				break;
		}

		switch ( m_NowDialogStatus.main_pivot ) {
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.TopRight:
				// Top pivots anchor the label at the top of the message area: centre plus half the
				// message height.
				pos.y += m_fMessageHigh * 0.5f;
				break;
			case UIWidget.Pivot.BottomLeft:
			case UIWidget.Pivot.Bottom:
			case UIWidget.Pivot.BottomRight:
				pos.y += m_fMessageHigh * 0.5f * -1f;
				break;
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Right:
			default:
				pos.y = pos.y;
				break;
		}

		Label.transform.localPosition = pos;

        // 右下矢印表示フラグ設定して矢印はオフ
        m_TutorialArrowEnable = m_NowDialogStatus.tutorial_arrow;
        // The arrow is hidden here; Update shows it beside Button_1 once the fade-in ends.
        UnityUtil.SetObjectEnabledOnce( m_DialogObjects[ LINKER_TUTORIAL_ARROW ], false );

        // 入力ラベル
        UnityUtil.SetObjectEnabledOnce( m_DialogObjects[ LINKER_INPUT_ROOT ], m_NowDialogStatus.input_enable );
        if ( m_NowDialogStatus.input_enable 
            && m_InputLabel != null ) {
            Vector3 inputPos = m_DialogObjects[ LINKER_INPUT_ROOT ].transform.localPosition;
			inputPos.y = m_fDialogCenter;

			// Half the input label's own height, so a top or bottom input row sits just inside the
			// message area's edge.
			float sizeOffset = m_InputLabel.gameObject.transform.localScale.y * 0.5f;

			switch( m_NowDialogStatus.input_pivot ) {
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.TopRight:
				inputPos.y += m_fMessageHigh * 0.5f - sizeOffset;
				break;
			case UIWidget.Pivot.BottomLeft:
			case UIWidget.Pivot.Bottom:
			case UIWidget.Pivot.BottomRight:
				inputPos.y += ( m_fMessageHigh * 0.5f - sizeOffset ) * -1f;
				break;
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Right:
			default:
				inputPos.y = inputPos.y;
				break;
			}
            m_DialogObjects[ LINKER_INPUT_ROOT ].transform.localPosition = inputPos;
        }
	}

	// ダイアログオープンリクエスト
	public void OpenRequest(MultiDialogStatus cDialogStatus) {
		// The status is kept by reference, so the clamp below also changes the caller's object.
		// Nothing is shown until the next layout-switch activation.
		m_NextDialogStatus = cDialogStatus;
		if ( m_NextDialogStatus.button_num > MULTIDIALOG_BUTTON_MAX ) {
			// 最大値制限
			m_NextDialogStatus.button_num = MULTIDIALOG_BUTTON_MAX;
		}
		// Clears any earlier press so a result from a previous opening does not carry into this
		// one.
		m_DialogPushButton = EDIALOG_BTN.eDIALOG_BTN_NONE;
	}

	// レイアウト切り替え設定処理
	protected override void LayoutSwitchSetting( bool bActive ) {
		base.LayoutSwitchSetting( bActive );

		// Deactivation leaves the current status untouched; only activation takes the pending
		// status.
		if ( bActive == false ) {
			return;
		}

		// The next status is not cleared, so activating again without a new OpenRequest rebuilds
		// the same layout.
		m_NowDialogStatus = m_NextDialogStatus;
		if ( m_NowDialogStatus == null ) {
			return;
		}

		DialogSetup();
	}

	// ダイアログクローズ
	public override void Close() {
		base.Close();

		SetButtonSelectAutoClose( true );
	}

    public string GetInputString()
    {
        // Returns null when the input row is inactive or has no label; otherwise returns the
        // label's current text.
        if ( m_DialogObjects[ LINKER_INPUT_ROOT ].activeSelf 
            && m_InputLabel != null ) {
            return m_InputLabel.text;
        }

        return null;
    }
}
