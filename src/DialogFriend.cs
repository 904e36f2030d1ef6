/*
 * Shows a dialog with a caption, a message, up to three buttons and a friend's profile (leader
 * unit icon, name, rank, ID and time since last play). OpenRequest only stores the status as the
 * next one and asks the base dialog to open. When the base class activates the layout it calls
 * LayoutSwitchSetting, which promotes that status to the current one and passes it to DialogSetup.
 * DialogSetup looks up the child components once through ObjectInitialize and then fills them in.
 * Whether a third button text is given decides between the normal and the large background.
 */
using UnityEngine;
using System;

public class DialogFriend : Dialog {

	// ダイアログタイプ
	enum LINKER
	{
		LINKER_NORMAL_BG,
		LINKER_LARGE_BG,
		LINKER_MAX
	}

	// ダイアログの状態構造体
	DialogFriendStatus		m_NowDialogStatus;
	DialogFriendStatus		m_NextDialogStatus;

	bool m_ObjectInitialize = false;
	UILabel		m_CaptionLabel;				// 見出しメッセージラベル
	UILabel		m_MessageLabel;				// メッセージラベル
	UILabel		m_Button1Label;				// ボタン１のテキストラベル
	UILabel		m_Button2Label;				// ボタン２のテキストラベル
	UILabel		m_Button3Label;				// ボタン３のテキストラベル

	MainMenuPartsCharaIcon	m_LeaderUnitIcon;	// リーダーキャラアイコン画像
	UILabel					m_UserNameLabel;	// ユーザー名
	UILabel					m_UserRankLabel;	// ユーザーランク
	UILabel					m_UserIDLabel;		// ユーザーID
	UILabel					m_LatestPlayLabel;	// 最終プレイ時刻

	// ダイアログ背景の画像パーツ一覧
	[HideInInspector] GameObject[]	m_DialogObjects = new GameObject[(int)LINKER.LINKER_MAX];

	/**
	 * Awake
	 */
	// 初期化
	protected override void Awake()
	{
		base.Awake();

		// Registers the three button children as buttons 01 to 03 with no sound effect; the same
		// nodes are read again as text labels in ObjectInitialize.
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "Button_1"), EDIALOG_BTN.eDIALOG_BTN_01, SEID.SE_NONE);
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "Button_2"), EDIALOG_BTN.eDIALOG_BTN_02, SEID.SE_NONE);
		SetButtonObject(UnityUtil.GetChildNode(gameObject, "Button_3"), EDIALOG_BTN.eDIALOG_BTN_03, SEID.SE_NONE);
	}
	
	/**
	 * オブジェクト初期化
	 */
	// オブジェクト初期化
	protected void ObjectInitialize()
	{
		// The flag makes the child lookups run only on the first DialogSetup call; later calls
		// reuse the cached references.
		if (m_ObjectInitialize == false) {
			m_ObjectInitialize = true;

			// 見出しメッセージラベル
			GameObject cCaptionLabel = UnityUtil.GetChildNode(gameObject, "DialogCaptionLabel");
			m_CaptionLabel = cCaptionLabel.GetComponent<UILabel>();

			// メッセージ
			GameObject cMessageLabel = UnityUtil.GetChildNode(gameObject, "DialogMessage");
			m_MessageLabel = cMessageLabel.GetComponent<UILabel>();

			// ボタン１のテキスト
			GameObject button1Label = UnityUtil.GetChildNode(gameObject, "Button_1");
			m_Button1Label = button1Label.GetComponent<UILabel>();

			// ボタン２のテキスト
			GameObject button2Label = UnityUtil.GetChildNode(gameObject, "Button_2");
			m_Button2Label = button2Label.GetComponent<UILabel>();

			// ボタン３のテキスト
			GameObject button3Label = UnityUtil.GetChildNode(gameObject, "Button_3");
			m_Button3Label = button3Label.GetComponent<UILabel>();

			// リーダーキャラアイコン画像
			GameObject chara_icon = UnityUtil.GetChildNode(gameObject, "GroupUserIcon");
			m_LeaderUnitIcon = chara_icon.GetComponent<MainMenuPartsCharaIcon>();
			if( m_LeaderUnitIcon == null )
			{
				// Adds the icon component when the prefab lacks one, so DialogSetup always has a
				// target for SetObjectIcon.
				m_LeaderUnitIcon = chara_icon.AddComponent<MainMenuPartsCharaIcon>();	
			}
			m_LeaderUnitIcon.m_CharaIconType = MainMenuPartsCharaIcon.CHARAICON.SIZE_105;

			// ユーザー名
			GameObject user_name_base = UnityUtil.GetChildNode(gameObject, "GroupUserName");
			// Each profile value sits in an "ElemValue" child under its own group node.
			GameObject user_name = UnityUtil.GetChildNode(user_name_base, "ElemValue");
			m_UserNameLabel = user_name.GetComponent<UILabel>();

			// ユーザーランク
			GameObject user_rank_base = UnityUtil.GetChildNode(gameObject, "GroupUserRank");
			GameObject user_rank = UnityUtil.GetChildNode(user_rank_base, "ElemValue");
			m_UserRankLabel = user_rank.GetComponent<UILabel>();

			// ユーザーＩＤ
			GameObject user_id_base = UnityUtil.GetChildNode(gameObject, "GroupUserID");
			GameObject user_id = UnityUtil.GetChildNode(user_id_base, "ElemValue");
			m_UserIDLabel = user_id.GetComponent<UILabel>();

			// 最終プレイ時間
			GameObject user_last_play_base = UnityUtil.GetChildNode(gameObject, "GroupUserLastPlay");
			GameObject user_last_play = UnityUtil.GetChildNode(user_last_play_base, "ElemValue");
			m_LatestPlayLabel = user_last_play.GetComponent<UILabel>();

			// ダイアログ背景の画像パーツ
			m_DialogObjects[(int)LINKER.LINKER_NORMAL_BG] = UnityUtil.GetChildNode( gameObject, "NormalBG" );
			m_DialogObjects[(int)LINKER.LINKER_LARGE_BG]  = UnityUtil.GetChildNode( gameObject, "LargeBG" );
		}
	}

	// ステータスによりレイアウトを組む
	protected bool DialogSetup(DialogFriendStatus cDialogStatus)
	{
		if (cDialogStatus == null) {
			return false;
		}

		// オブジェクトの初期化
		ObjectInitialize();

		// 見出し
		if (m_CaptionLabel != null) {
			m_CaptionLabel.text = cDialogStatus.caption_message;
		}
		// メッセージ
		if (m_MessageLabel != null) {
			m_MessageLabel.text = cDialogStatus.main_message;
		}
		// ボタン１
		if (m_Button1Label != null) {
			m_Button1Label.text = cDialogStatus.button_message1;
		}
		// ボタン２
		if (m_Button2Label != null) {
			m_Button2Label.text = cDialogStatus.button_message2;
		}
		// ボタン３
		if (m_Button3Label != null) {
			m_Button3Label.text = cDialogStatus.button_message3;
		}
		
		// A non-empty third button text shows the third button and swaps the normal background for
		// the large one; an empty text hides the button and keeps the normal background.
		if (cDialogStatus.button_message3 != string.Empty) {
			// ボタン３の追加により背景を大きくする
			UnityUtil.SetObjectEnabled(m_Button3Label.gameObject, true);
			UnityUtil.SetObjectEnabled( m_DialogObjects[0], false );
			UnityUtil.SetObjectEnabled( m_DialogObjects[1], true );
		}
		else {
			UnityUtil.SetObjectEnabled(m_Button3Label.gameObject, false);
			UnityUtil.SetObjectEnabled( m_DialogObjects[0], true );
			UnityUtil.SetObjectEnabled( m_DialogObjects[1], false );
		}

		// Caption, message and buttons are already written at this point, so without friend data
		// the text still shows, but the profile labels keep whatever they held before.
		if (cDialogStatus.friend_status == null) {
			return false;
		}

		// リーダーキャラ
		MasterDataParamChara chara_param = MasterDataUtil.GetCharaParamFromID(cDialogStatus.friend_status.unit.id);
		// リーダーキャラアイコン画像
		if( m_LeaderUnitIcon != null && chara_param != null )
		{
			m_LeaderUnitIcon.SetObjectIcon(chara_param);
			// The plus value shown on the icon is the sum of the two bonuses, e.g. add_hp 3 plus
			// add_pow 2 gives 5, shown together with the current and maximum level.
			UInt32 add_value = cDialogStatus.friend_status.unit.add_hp + cDialogStatus.friend_status.unit.add_pow;
			UInt32 cur_lv = cDialogStatus.friend_status.unit.level;
			UInt32 max_lv = (UInt32)chara_param.level_max;
			m_LeaderUnitIcon.SetObjectLevelAndPlus(cur_lv, max_lv, add_value);
		}
		// ユーザー名
		m_UserNameLabel.text = cDialogStatus.friend_status.user_name;
		// ユーザーランク
		m_UserRankLabel.text = cDialogStatus.friend_status.user_rank.ToString();
		// ユーザーＩＤ
		string str = UnityUtil.CreateDrawUserID(cDialogStatus.friend_status.user_id);
		m_UserIDLabel.text = str;
		// 最終プレイ時間
		System.DateTime last_play = TimeUtil.ConvertServerTimeToLocalTime( cDialogStatus.friend_status.last_play );
		System.DateTime time_now = Singleton<TimeManager>.Instance.m_TimeNow;
		TimeSpan span = time_now - last_play;
		string time_string = string.Empty;
		// Picks the largest whole unit. For example, 1 day 5 hours gives TotalDays 1.2, shown as 1
		// day; 3 h 20 min gives 3 hours; 45 min gives 45 minutes. Anything under one minute,
		// including a negative span, falls through and is shown as 1 minute.
		if( (int)span.TotalDays > 0 )
		{
			time_string = string.Format( GameTextUtil.GetText("DIALOG_LAST_PLAY_DAY"),  (int)span.TotalDays );
		}
		else if( (int)span.TotalHours > 0 )
		{
			time_string = string.Format( GameTextUtil.GetText("DIALOG_LAST_PLAY_HOUR"), (int)span.TotalHours );
		}
		else if( (int)span.TotalMinutes > 0 )
		{
			time_string = string.Format( GameTextUtil.GetText("DIALOG_LAST_PLAY_MINUTE"), (int)span.TotalMinutes );
		}
		else
		{
			time_string = string.Format( GameTextUtil.GetText("DIALOG_LAST_PLAY_MINUTE"), 1 );
		}

		m_LatestPlayLabel.text = time_string;

		return true;
	}

	// ダイアログを開くリクエストを出す
	public void OpenRequest(DialogFriendStatus cDialogStatus)
	{
		// Nothing is drawn here; the status is applied when the base class later calls
		// LayoutSwitchSetting with true.
		m_NextDialogStatus = cDialogStatus;
		OpenRequest(true);
	}

	/** 外部コールバック呼び出し ここから *******************************************/

	// 各種特殊レイアウト切り替え設定
	protected override void LayoutSwitchSetting(bool bActive)
	{
		// The base handling runs first; setup happens only on activation, not on deactivation.
		base.LayoutSwitchSetting(bActive);

		// レイアウトセットアップ
		if (! bActive) {
			return;
		}

		// The status is promoted at activation time; a null status skips setup and leaves the
		// previous contents in place.
		m_NowDialogStatus = m_NextDialogStatus;
		if (m_NowDialogStatus == null) {
			return;
		}

		DialogSetup(m_NowDialogStatus);
	}
}
