/*
 * Shows a detail dialog for one unit: a caption (a plain caption, or a friend's name, rank and
 * last play time), the main unit's stats, an optional linked sub unit with link odds and link
 * points, a message line and up to three buttons. OpenRequest stores the requested status and asks
 * the base Dialog to open. When the layout switch becomes active, LayoutSwitchSetting makes that
 * status current and calls DialogSetup. DialogSetup finds the child objects once through
 * ObjectInitialize, fills the labels, adds up the dialog height from the section constants, then
 * scales the background and places each section. Update waits for the open fade to finish before
 * it shows the tutorial arrow and the back button.
 */
using System;
using UnityEngine;

/// <summary>
/// Keeps two statuses: the one most recently requested through OpenRequest and the one DialogSetup
/// last applied, which Update reads every frame.
/// </summary>
public class DialogUnit : Dialog
{
	// Start ダイアログ高さ設定
	private const float		CAPTION_HEIGHT = 65.0f;

	private const float		UNIT_STATUS_HEIGHT = 360.0f;

	private const float		MESSAGE_HEIGHT = 30.0f;

	private const float		BUTTON_HEIGHT = 65.0f;

	/// <summary>
	/// Added to the height only when button_message3 is non-empty, which is also the only case
	/// where the third button is shown and wired.
	/// </summary>
	private const float		BUTTON3_HEIGHT = 40.0f;

	/// <summary>
	/// Extra downward shift for the back button when its object carries a BoxCollider. It is
	/// applied below the bottom edge of the dialog.
	/// </summary>
	private const float		BACK_OFFSET_Y = 30.0f;
	// End ダイアログ高さ設定

	private const float		TUTORIAL_ARROW_HEIGHT = 12.0f;

	/// <summary>
	/// The LINKER_ constants index m_DialogObjects. A new slot needs an index below LINKER_MAX, or
	/// LINKER_MAX raised, because the array is sized from it.
	/// </summary>
	private const int LINKER_CAPTION_NORMAL = 0;

	private const int LINKER_CAPTION_FRIEND = 1;

	private const int LINKER_UNITSTATUS_ROOT = 2;

	private const int LINKER_BUTTON_ROOT = 3;

	private const int LINKER_BUTTON_1 = 4;

	private const int LINKER_BUTTON_2 = 5;

	private const int LINKER_BUTTON_3 = 6;

	private const int LINKER_BUTTON_RET = 7;

	private const int LINKER_SAFETY_COL = 8;

	private const int LINKER_BACK_GROUND = 9;

	private const int LINKER_ICON_MAIN_UNIT = 10;

	private const int LINKER_ICON_SUB_UNIT = 11;

	private const int LINKER_LAST_PLAY_LABEL = 12;

	// チュートリアル中のみ表示する
	private const int LINKER_TUTORIAL_ARROW = 13;

	/// <summary>
	/// Size of m_DialogObjects; it must stay one more than the largest LINKER_ index.
	/// </summary>
	private const int LINKER_MAX = 14;

	/// <summary>
	/// The status DialogSetup last applied. Update reads backbutton_enable from it every frame once
	/// the fade has finished.
	/// </summary>
	private DialogUnitStatus	m_NowDialogStatus = null;

	/// <summary>
	/// Set by OpenRequest and copied into m_NowDialogStatus when the layout switch activates. It is
	/// never cleared, so a later activation applies the same status again.
	/// </summary>
	private DialogUnitStatus	m_NextDialogStatus = null;

	[HideInInspector]
	private GameObject[]		m_DialogObjects = new GameObject[LINKER_MAX];

	/// <summary>
	/// Guards ObjectInitialize so the name lookups run only on the first DialogSetup.
	/// </summary>
	private bool				m_ObjectInitialize = false;

	/// <summary>
	/// Copied from the status's tutorial_arrow at the end of DialogSetup. Update moves the arrow to
	/// button 1 and shows it only after the fade ends.
	/// </summary>
	private bool				m_TutorialArrowEnable = false;

	/// <summary>
	/// The label and sprite references are filled by ObjectInitialize. Each stays null if its node
	/// is missing, and DialogSetup checks every one before writing to it.
	/// </summary>
	private UILabel				m_CaptionLabel = null;

	private UILabel				m_UserNameLabel = null;

	private UILabel				m_UserRankLabel = null;

	private UILabel				m_MainUnitNameLabel = null;

	private UILabel				m_MainUnitRaceLabel = null;

	private UILabel				m_MainUnitLvLabel = null;

	private UILabel				m_MainUnitSLvLabel = null;

	private UILabel				m_MainUnitHPLabel = null;

	private UILabel				m_MainUnitAtkLabel = null;

	private UILabel				m_MainUnitPlusLabel = null;

	private UISprite			m_MainLinkIcon = null;

	private UILabel				m_SubUnitNameLabel = null;

	private UILabel				m_SubUnitLvLabel = null;

	/// <summary>
	/// The caption, value and "Pars" labels for skill odds and link points are toggled as sets of
	/// three, depending on whether a sub unit exists and whether the main unit is a self-link.
	/// </summary>
	private UILabel				m_SubUnitSkillOddsCaptionLabel = null;

	private UILabel				m_SubUnitSkillOddsLabel = null;

	private UILabel				m_SubUnitSkillOddsParsLabel = null;

	private UILabel				m_SubUnitLinkPointCaptionLabel = null;

	private UILabel				m_SubUnitLinkPointLabel = null;

	private UILabel				m_SubUnitLinkPointParsLabel = null;

	private UILabel				m_SubUnitPlusLabel = null;

	private UISprite			m_SubLinkIcon = null;

	private UILabel				m_LatestPlayLabel = null;

	private UILabel				m_MainMessageLabel = null;

	private UILabel				m_Button1Label = null;

	private UILabel				m_Button2Label = null;

	private UILabel				m_Button3Label = null;

	// Use this for initialization
	protected override void Awake()
	{
		// Only defers to the base class. Child lookup happens later, inside DialogSetup.
		base.Awake();
	}

	/// <summary>
	/// Looks up child objects by name under this dialog and caches them in fields and
	/// m_DialogObjects. A label is cached only when its node exists, so a renamed node in the
	/// prefab leaves that label null rather than throwing.
	/// </summary>
	protected void ObjectInitialize()
	{
		if(!m_ObjectInitialize)
		{
			// The flag is set before any lookup, so nodes that are missing are never searched for
			// again on later setups.
			m_ObjectInitialize = true;

			// キャプションダイアログ
			m_DialogObjects[LINKER_CAPTION_NORMAL] = UnityUtil.GetChildNode(gameObject, "DialogCaption");
			if(m_DialogObjects[LINKER_CAPTION_NORMAL] != null)
			{
				GameObject objCaption = UnityUtil.GetChildNode(m_DialogObjects[LINKER_CAPTION_NORMAL], "CaptionLabel");
				if(objCaption != null)
				{
					m_CaptionLabel = objCaption.GetComponent<UILabel>();
				}
			}

			// キャプションダイアログ・フレンド
			m_DialogObjects[LINKER_CAPTION_FRIEND] = UnityUtil.GetChildNode(gameObject, "DialogFriendCaption");
			if(m_DialogObjects[LINKER_CAPTION_FRIEND] != null)
			{
				GameObject objUserName = UnityUtil.GetChildNode(m_DialogObjects[LINKER_CAPTION_FRIEND], "UserName");
				if(objUserName != null)
				{
					m_UserNameLabel = objUserName.GetComponent<UILabel>();
				}

				GameObject objUserRank = UnityUtil.GetChildNode(m_DialogObjects[LINKER_CAPTION_FRIEND], "UserRank");
				if(objUserRank != null)
				{
					m_UserRankLabel = objUserRank.GetComponent<UILabel>();
				}
			}

			// ユニットステータスダイアログ
			m_DialogObjects[LINKER_UNITSTATUS_ROOT] = UnityUtil.GetChildNode(gameObject, "UnitStatus");
			// メインユニットのコントロールオブジェクト
			GameObject objMainUnitData = UnityUtil.GetChildNode(m_DialogObjects[LINKER_UNITSTATUS_ROOT], "MainUnitData");
			// メインユニット名
			GameObject objMainUnitName = UnityUtil.GetChildNode(objMainUnitData, "GroupUnitName", "ElemValue");
			if(objMainUnitName != null)
			{
				m_MainUnitNameLabel = objMainUnitName.GetComponent<UILabel>();
			}
			// メインユニット種族
			GameObject objMainUnitRace = UnityUtil.GetChildNode(objMainUnitData, "GroupUnitRace", "ElemValue");
			if(objMainUnitRace != null)
			{
				m_MainUnitRaceLabel = objMainUnitRace.GetComponent<UILabel>();
			}
			// メインユニットLv
			GameObject objMainUnitLv = UnityUtil.GetChildNode(objMainUnitData, "GroupUnitLV", "ElemValue");
			if(objMainUnitLv != null)
			{
				m_MainUnitLvLabel = objMainUnitLv.GetComponent<UILabel>();
			}
			// メインユニットスキルLv
			GameObject objMainUnitSLv = UnityUtil.GetChildNode(objMainUnitData, "GroupUnitSkill", "ElemValue");
			if(objMainUnitSLv != null)
			{
				m_MainUnitSLvLabel = objMainUnitSLv.GetComponent<UILabel>();
			}
			// メインユニットHP
			GameObject objMainUnitHP = UnityUtil.GetChildNode(objMainUnitData, "GroupUnitHP", "ElemValue");
			if(objMainUnitHP != null)
			{
				m_MainUnitHPLabel = objMainUnitHP.GetComponent<UILabel>();
			}
			// メインユニットAtk
			GameObject objMainUnitAtk = UnityUtil.GetChildNode(objMainUnitData, "GroupUnitAtk", "ElemValue");
			if(objMainUnitAtk != null)
			{
				m_MainUnitAtkLabel = objMainUnitAtk.GetComponent<UILabel>();
			}
			// メインユニット＋
			GameObject objMainUnitSkill = UnityUtil.GetChildNode(objMainUnitData, "GroupUnitPlus", "ElemValue");
			if(objMainUnitSkill != null)
			{
				m_MainUnitPlusLabel = objMainUnitSkill.GetComponent<UILabel>();
			}
			// The icon is kept as a GameObject in the array because
			// MainMenuPartsCharaIcon.StatSetObjectIcon takes the object, not a component.
			m_DialogObjects[LINKER_ICON_MAIN_UNIT] = UnityUtil.GetChildNode(objMainUnitData, "GroupUnitIcon", "CharaIcon");
			// メインユニットリンクアイコン
			GameObject objMainLinkIcon = UnityUtil.GetChildNode(gameObject, "LinkObject", "LinkIconMain");
			if(objMainLinkIcon != null)
			{
				m_MainLinkIcon = objMainLinkIcon.GetComponent<UISprite>();
			}

			// サブユニットのコントロールオブジェクト
			GameObject objSubUnitData = UnityUtil.GetChildNode(m_DialogObjects[LINKER_UNITSTATUS_ROOT], "SubUnitData");
			// サブユニット名
			GameObject objSubUnitName = UnityUtil.GetChildNode(objSubUnitData, "GroupUnitName", "ElemValue");
			if(objSubUnitName != null)
			{
				m_SubUnitNameLabel = objSubUnitName.GetComponent<UILabel>();
			}
			// サブユニットLv
			GameObject objSubUnitLv = UnityUtil.GetChildNode(objSubUnitData, "GroupUnitLV", "ElemValue");
			if(objSubUnitLv != null)
			{
				m_SubUnitLvLabel = objSubUnitLv.GetComponent<UILabel>();
			}
			// The sub unit's odds group and link point group each supply three labels, ElemLabel,
			// ElemValue and ElemPercent, which are shown and hidden together.
			GameObject objSubUnitLinkAve = UnityUtil.GetChildNode(objSubUnitData, "GroupUnitLinkAve");
			// サブユニットリンクスキル発動率(ラベル)
			GameObject objSubUnitSkillOddsCaption = UnityUtil.GetChildNode(objSubUnitLinkAve, "ElemLabel");
			if(objSubUnitSkillOddsCaption != null)
			{
				m_SubUnitSkillOddsCaptionLabel = objSubUnitSkillOddsCaption.GetComponent<UILabel>();
			}
			// サブユニットリンクスキル発動率(数値)
			GameObject objSubUnitSkillOdds = UnityUtil.GetChildNode(objSubUnitLinkAve, "ElemValue");
			if(objSubUnitSkillOdds != null)
			{
				m_SubUnitSkillOddsLabel = objSubUnitSkillOdds.GetComponent<UILabel>();
			}
			// サブユニットリンクスキル発動率(パーセンテージ)
			GameObject objSubUnitSkillOddsPars = UnityUtil.GetChildNode(objSubUnitLinkAve, "ElemPercent");
			if(objSubUnitSkillOddsPars != null)
			{
				m_SubUnitSkillOddsParsLabel = objSubUnitSkillOddsPars.GetComponent<UILabel>();
			}
			GameObject objSubUnitLinkPoint = UnityUtil.GetChildNode(objSubUnitData, "GroupUnitLinkPoint");
			// サブユニットリンクポイント(ラベル)
			GameObject objSubUnitLinkPointCaption = UnityUtil.GetChildNode(objSubUnitLinkPoint, "ElemLabel");
			if(objSubUnitLinkPointCaption != null)
			{
				m_SubUnitLinkPointCaptionLabel = objSubUnitLinkPointCaption.GetComponent<UILabel>();
			}
			// サブユニットリンクポイント(数値)
			GameObject objSubUnitLinkPoint2 = UnityUtil.GetChildNode(objSubUnitLinkPoint, "ElemValue");
			if(objSubUnitLinkPoint2 != null)
			{
				m_SubUnitLinkPointLabel = objSubUnitLinkPoint2.GetComponent<UILabel>();
			}
			// サブユニットリンクポイント(パーセンテージ)
			GameObject objSubUnitLinkPointPars = UnityUtil.GetChildNode(objSubUnitLinkPoint, "ElemPercent");
			if(objSubUnitLinkPointPars != null)
			{
				m_SubUnitLinkPointParsLabel = objSubUnitLinkPointPars.GetComponent<UILabel>();
			}
			// サブユニット＋
			GameObject objSubUnitSkill = UnityUtil.GetChildNode(objSubUnitData, "GroupUnitPlus", "ElemValue");
			if(objSubUnitSkill != null)
			{
				m_SubUnitPlusLabel = objSubUnitSkill.GetComponent<UILabel>();
			}
			m_DialogObjects[LINKER_ICON_SUB_UNIT] = UnityUtil.GetChildNode(objSubUnitData, "GroupUnitIcon", "CharaIcon");
			// サブユニットリンクアイコン
			GameObject objSubLinkIcon = UnityUtil.GetChildNode(gameObject, "LinkObject", "LinkIconSub");
			if(objSubLinkIcon != null)
			{
				m_SubLinkIcon = objSubLinkIcon.GetComponent<UISprite>();
			}

			// メインメッセージ
			GameObject objMainMessage = UnityUtil.GetChildNode(m_DialogObjects[LINKER_UNITSTATUS_ROOT], "DialogMessage");
			if(objMainMessage != null)
			{
				m_MainMessageLabel = objMainMessage.GetComponent<UILabel>();
			}

			// フレンド最終プレイ
			m_DialogObjects[LINKER_LAST_PLAY_LABEL] = UnityUtil.GetChildNode(gameObject, "GroupUserLastPlay");
			if(m_DialogObjects[LINKER_LAST_PLAY_LABEL] != null)
			{
				GameObject objMainLatestPlay = UnityUtil.GetChildNode(m_DialogObjects[LINKER_LAST_PLAY_LABEL], "ElemValue");
				if(objMainLatestPlay != null)
				{
					m_LatestPlayLabel = objMainLatestPlay.GetComponent<UILabel>();
				}
			}
			
			//-----------------------------------------------------
			
			// ボタン
			m_DialogObjects[LINKER_BUTTON_ROOT] = UnityUtil.GetChildNode(gameObject, "DialogButton");
			// Unlike the unit labels, each button's UILabel is read from the button object itself,
			// not from an ElemValue child.
			m_DialogObjects[LINKER_BUTTON_1] = UnityUtil.GetChildNode(m_DialogObjects[LINKER_BUTTON_ROOT], "Button_1");
			if(m_DialogObjects[LINKER_BUTTON_1] != null)
			{
				m_Button1Label = m_DialogObjects[LINKER_BUTTON_1].GetComponent<UILabel>();
			}
			m_DialogObjects[LINKER_BUTTON_2] = UnityUtil.GetChildNode(m_DialogObjects[LINKER_BUTTON_ROOT], "Button_2");
			if(m_DialogObjects[LINKER_BUTTON_2] != null)
			{
				m_Button2Label = m_DialogObjects[LINKER_BUTTON_2].GetComponent<UILabel>();
			}
			m_DialogObjects[LINKER_BUTTON_3] = UnityUtil.GetChildNode(m_DialogObjects[LINKER_BUTTON_ROOT], "Button_3");
			if(m_DialogObjects[LINKER_BUTTON_3] != null)
			{
				m_Button3Label = m_DialogObjects[LINKER_BUTTON_3].GetComponent<UILabel>();
			}

			// 戻るコリジョン
			m_DialogObjects[LINKER_BUTTON_RET] = UnityUtil.GetChildNode(gameObject, "Button_Ret");
			// The safety collision is wired in DialogSetup either as a second back button or with
			// eDIALOG_BTN_NONE, depending on backbutton_enable.
			m_DialogObjects[LINKER_SAFETY_COL] = UnityUtil.GetChildNode(gameObject, "SafetyCollide");
			// ダイアログ背景
			m_DialogObjects[LINKER_BACK_GROUND] = UnityUtil.GetChildNode(gameObject, "DialgoBG");

			// チュートリアルの下矢印
			m_DialogObjects[LINKER_TUTORIAL_ARROW] = UnityUtil.GetChildNode(gameObject, "CheckArrowDTapDialog");
		}
	}

	// Update is called once per frame
	protected override void Update()
	{
		// While the layout switch has not finished, the base Update and the arrow and back-button
		// logic below are all skipped.
		if(LayoutSwitchUpdate() == false) {
			return;
		}
		base.Update();
		// The tutorial arrow and the back button appear only after the top fade animation reports
		// it has finished, so they do not show during the open animation.
		if(m_AnimationClipFadeTop.FadeFinishCheckNeglectLoop()) {
			if(m_TutorialArrowEnable && UnityUtil.ChkObjectEnabled(m_DialogObjects[LINKER_TUTORIAL_ARROW]) == false) {
				// ワールド空間上のポジション情報を格納し、ローカル座標で高さを調整して再設定する
				Vector3 v = m_DialogObjects[LINKER_BUTTON_1].transform.position;
				// The arrow takes button 1's world position so it lines up across different
				// parents, then its local y is raised by TUTORIAL_ARROW_HEIGHT (12) to sit above
				// the button.
				m_DialogObjects[LINKER_TUTORIAL_ARROW].transform.position = v;
				v = m_DialogObjects[LINKER_TUTORIAL_ARROW].transform.localPosition;
				v.y += TUTORIAL_ARROW_HEIGHT;
				m_DialogObjects[LINKER_TUTORIAL_ARROW].transform.localPosition = v;
				UnityUtil.SetObjectEnabled(m_DialogObjects[LINKER_TUTORIAL_ARROW], true);
			}
			// DialogSetup disables the back button. It is turned back on here, once, after the
			// fade. The ChkObjectEnabled test stops this from repeating every frame.
			if(m_NowDialogStatus.backbutton_enable && UnityUtil.ChkObjectEnabled(m_DialogObjects[LINKER_BUTTON_RET]) == false) {
				UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_BUTTON_RET], m_NowDialogStatus.backbutton_enable);
			}
		}
	}

	/// <summary>
	/// Returns false when the status is null, has neither a friend unit nor unit_status, or the
	/// main unit has no master chara data. Otherwise it fills every section, lays it out and
	/// returns true. friend_status takes priority over unit_status.
	/// </summary>
	protected bool DialogSetup(DialogUnitStatus cDialogStatus)
	{
		if(cDialogStatus == null) {
			return false;
		}

		ObjectInitialize();

		// Start ダイアログ高さ設定
		float DialogHeight = CAPTION_HEIGHT + UNIT_STATUS_HEIGHT + BUTTON_HEIGHT;
		// End ダイアログ高さ設定

		ServerDataDefine.PacketStructUnit	cMainUnitData = null;
		ServerDataDefine.PacketStructUnit	cSubUnitData = null;

		// Friend path. The sub unit comes from the friend's unit_link, and only when the friend's
		// main unit is marked LINK_INFO_SELF_LINK; otherwise the dialog shows no sub unit.
		if(cDialogStatus.friend_status != null && cDialogStatus.friend_status.unit != null)
		{
			cMainUnitData = cDialogStatus.friend_status.unit;
			
			if(cMainUnitData.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK) {
				cSubUnitData = cDialogStatus.friend_status.unit_link;
			}
			
			// Friend mode hides the plain caption and shows the friend caption and the last-play
			// group. The unit_status branch does the reverse.
			UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_CAPTION_NORMAL], false);
			UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_CAPTION_FRIEND], true);
			UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_LAST_PLAY_LABEL], true);
			
			if(m_UserNameLabel != null)
			{
				m_UserNameLabel.text = cDialogStatus.friend_status.user_name;
			}

			if(m_UserRankLabel != null)
			{
				// The rank is inserted into the FORMAT_USER_RANK text as a string.
				m_UserRankLabel.text = string.Format(GameTextUtil.GetText("FORMAT_USER_RANK"), cDialogStatus.friend_status.user_rank.ToString());
			}

			if(m_LatestPlayLabel != null)
			{
				// The server time is converted to local time and subtracted from TimeManager's
				// current time. The largest whole unit is shown: 26 hours gives TotalDays 1.08, so
				// "1 day"; 90 minutes gives "1 hour"; 5 minutes gives "5 minutes".
				DateTime clastPlay = TimeUtil.ConvertServerTimeToLocalTime(cDialogStatus.friend_status.last_play);
				DateTime cNow = Singleton<TimeManager>.Instance.m_TimeNow;

				TimeSpan cTime = cNow - clastPlay;

				string strLatest = string.Empty;

				if((int)cTime.TotalDays > 0) {
					strLatest = string.Format(GameTextUtil.GetText("DIALOG_LAST_PLAY_DAY"), (int)cTime.TotalDays);
				}else if((int)cTime.TotalHours > 0) {
					strLatest = string.Format(GameTextUtil.GetText("DIALOG_LAST_PLAY_HOUR"), (int)cTime.TotalHours);
				}else if((int)cTime.TotalMinutes > 0) {
					strLatest = string.Format(GameTextUtil.GetText("DIALOG_LAST_PLAY_MINUTE"), (int)cTime.TotalMinutes);
				}else{
					// A gap under one minute, including a negative one, is shown as 1 minute
					// rather than 0.
					strLatest = string.Format(GameTextUtil.GetText("DIALOG_LAST_PLAY_MINUTE"), 1);				
				}
				
				m_LatestPlayLabel.text = strLatest;
			}
		}
		else if(cDialogStatus.unit_status != null)
		{
			// Own-unit path. The sub unit is looked up by link_unique_id whatever link_info says,
			// so a sub unit may be shown while the skill-odds trio stays hidden.
			cMainUnitData = cDialogStatus.unit_status;
			cSubUnitData = CharaLinkUtil.GetLinkUnit(cMainUnitData.link_unique_id);
			
			UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_CAPTION_NORMAL], true);
			UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_CAPTION_FRIEND], false);
			UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_LAST_PLAY_LABEL], false);
			
			if(m_CaptionLabel != null)
			{
				m_CaptionLabel.text = cDialogStatus.caption_message;
			}
		}
		else
		{
			return false;
		}

		if(cMainUnitData == null) {
			return false;
		}

		// The caption objects have already been switched when this lookup can return false, so a
		// failed setup leaves them changed.
		MasterDataParamChara	cMainCharaData = MasterDataUtil.GetCharaParamFromID(cMainUnitData.id);
		MasterDataParamChara	cSubCharaData = null;
		if(cSubUnitData != null) {
			cSubCharaData = MasterDataUtil.GetCharaParamFromID(cSubUnitData.id);
		}
	
		if(cMainCharaData == null) {
			return false;
		}


		//---------------------------
		// サブユニットのボードを表示
		if(cSubUnitData != null) {
			// The sub unit's name and icon need master data, but its level comes straight from the
			// server unit, so the level is set even when the master lookup fails.
			if(cSubCharaData != null) {
				if(m_SubUnitNameLabel != null) {
					m_SubUnitNameLabel.text = cSubCharaData.name;
				}
				
				MainMenuPartsCharaIcon.StatSetObjectIcon(m_DialogObjects[LINKER_ICON_SUB_UNIT], cSubCharaData, "chara_icon_empty");
			}

			if(m_SubUnitLvLabel != null) {
				m_SubUnitLvLabel.text = cSubUnitData.level.ToString();
			}

			// Skill odds appear only when the main unit is the self-link side. Otherwise all three
			// odds labels are hidden, while link points are still shown below.
			if(cMainUnitData.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK) {
				float odds = GetLinkSkillOdds(cMainUnitData, cSubUnitData);
				
				if(m_SubUnitSkillOddsCaptionLabel != null) {
					m_SubUnitSkillOddsCaptionLabel.enabled = true;
				}
				if(m_SubUnitSkillOddsLabel != null) {
					m_SubUnitSkillOddsLabel.enabled = true;
					m_SubUnitSkillOddsLabel.text = odds.ToString("0.0");
				}
				if(m_SubUnitSkillOddsParsLabel != null) {
					m_SubUnitSkillOddsParsLabel.enabled = true;
				}
			} else {
				if(m_SubUnitSkillOddsCaptionLabel != null) {
					m_SubUnitSkillOddsCaptionLabel.enabled = false;
				}
				if(m_SubUnitSkillOddsLabel != null) {
					m_SubUnitSkillOddsLabel.enabled = false;
				}
				if(m_SubUnitSkillOddsParsLabel != null) {
					m_SubUnitSkillOddsParsLabel.enabled = false;
				}
			}

			if(m_SubUnitLinkPointCaptionLabel != null) {
				m_SubUnitLinkPointCaptionLabel.enabled = true;
			}

			// Link points are the main unit's link_point divided by 100. For example, 10050 gives
			// "100.5" in light blue and 9990 gives "99.9" in white. GetLinkPoint returns 0 when
			// the pair is not mutually linked, which shows as "0.0" in white.
			float link = GetLinkPoint(cMainUnitData, cSubUnitData);
			
			if(m_SubUnitLinkPointLabel != null) {
				m_SubUnitLinkPointLabel.enabled = true;
				m_SubUnitLinkPointLabel.text = link.ToString("0.0");
				
				if(link >= 100.0f) {
					m_SubUnitLinkPointLabel.color = ColorUtil.COLOR_LIGHT_BLUE;
				}
				else {
					m_SubUnitLinkPointLabel.color = ColorUtil.COLOR_WHITE;
				}
			}
			if(m_SubUnitLinkPointParsLabel != null) {
				m_SubUnitLinkPointParsLabel.enabled = true;
				
				if(link >= 100.0f) {
					m_SubUnitLinkPointParsLabel.color = ColorUtil.COLOR_LIGHT_BLUE;
				}
				else {
					m_SubUnitLinkPointParsLabel.color = ColorUtil.COLOR_WHITE;
				}
			}
			
			if(m_SubUnitPlusLabel != null) {
				// The plus value is add_hp + add_pow. For example, 3 and 2 show "+5", while a
				// total of 0 shows a single space.
				if(cSubUnitData.add_hp + cSubUnitData.add_pow > 0) {
					m_SubUnitPlusLabel.text = "+" + (cSubUnitData.add_hp + cSubUnitData.add_pow);
				}
				else {
					m_SubUnitPlusLabel.text = " ";
				}
			}
			
			if(m_SubLinkIcon != null) {
				m_SubLinkIcon.spriteName = CharaLinkUtil.GetLinkIconSpriteName(cSubUnitData);
			}
		} else {
			// With no sub unit, the name is blank, the level and odds value show the INFO_EMPTY
			// text, the percent sign and all three link point labels are hidden, and the icon
			// falls back to chara_icon_empty.
			if(m_SubUnitNameLabel != null) {
				m_SubUnitNameLabel.text = string.Empty;
			}

			if(m_SubUnitLvLabel != null) {
				m_SubUnitLvLabel.text = GameTextUtil.GetText("INFO_EMPTY");
			}

			if(m_SubUnitSkillOddsCaptionLabel != null) {
				m_SubUnitSkillOddsCaptionLabel.enabled = true;
			}
			if(m_SubUnitSkillOddsLabel != null) {
				m_SubUnitSkillOddsLabel.enabled = true;
				m_SubUnitSkillOddsLabel.text = GameTextUtil.GetText("INFO_EMPTY");
			}
			if(m_SubUnitSkillOddsParsLabel != null) {
				m_SubUnitSkillOddsParsLabel.enabled = false;
			}

			if(m_SubUnitLinkPointCaptionLabel != null) {
				m_SubUnitLinkPointCaptionLabel.enabled = false;
			}
			if(m_SubUnitLinkPointLabel != null) {
				m_SubUnitLinkPointLabel.enabled = false;
			}
			if(m_SubUnitLinkPointParsLabel != null) {
				m_SubUnitLinkPointParsLabel.enabled = false;
			}

			MainMenuPartsCharaIcon.StatSetObjectIcon(m_DialogObjects[LINKER_ICON_SUB_UNIT], null, "chara_icon_empty");

			if(m_SubUnitPlusLabel != null) {
				m_SubUnitPlusLabel.text = " ";
			}
			
			if(m_SubLinkIcon != null) {
				m_SubLinkIcon.spriteName = CharaLinkUtil.GetLinkIconSpriteName(cSubUnitData);
			}
		}


		//---------------------------
		// キャラ作成
		CharaOnce cChara = new CharaOnce();

		// The sub unit's stats and the link points feed the character build only for a self-linked
		// main unit with a sub unit found. Otherwise zeros are passed for every sub parameter.
		if(cMainUnitData.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK && cSubUnitData != null) {
			cChara.CharaSetupFromID(	cMainUnitData.id,
										(int)cMainUnitData.level,
										(int)cMainUnitData.limitbreak_lv,
										(int)cMainUnitData.add_pow,
										(int)cMainUnitData.add_hp,

										cSubUnitData.id,
										(int)cSubUnitData.level,
										(int)cSubUnitData.add_pow,
										(int)cSubUnitData.add_hp,
										
										(int)cMainUnitData.link_point
										);
		} else {
			cChara.CharaSetupFromID(	cMainUnitData.id,
										(int)cMainUnitData.level,
										(int)cMainUnitData.limitbreak_lv,
										(int)cMainUnitData.add_pow,
										(int)cMainUnitData.add_hp,
										
										0,	// ID
										0,	// Level
										0,	// Add Power
										0,	// Add HP
										
										0	// Link Point
										);
		}

		//---------------------------
		// ステータスの調整

		int iHP  = cChara.m_CharaHP;
		// HP and attack come from the CharaOnce build, so they include any link contribution,
		// unlike the level label below.
		int iPow = cChara.m_CharaPow;

		if(cMainCharaData != null)
		{
			if(m_MainUnitNameLabel != null)
			{
				m_MainUnitNameLabel.text = cMainCharaData.name;
			}
			if(m_MainUnitRaceLabel != null)
			{
				m_MainUnitRaceLabel.text = GameTextUtil.GetKindToText(cMainCharaData.kind, cMainCharaData.sub_kind);
			}
			if(m_MainUnitSLvLabel != null)
			{
				// Start スキル限界突破表記対応
				MasterDataSkillLimitBreak cMasterSkillLimitBreak = MasterDataUtil.GetLimitBreakSkillParamFromID(cMainCharaData.skill_limitbreak);

				// The skill level shown is limitbreak_lv + 1, capped by the master's level_max.
				// For example, with level_max 5, limitbreak_lv 2 shows "3", and limitbreak_lv 5
				// shows the max word. A missing master entry shows INFO_EMPTY.
				if(cMasterSkillLimitBreak == null) {
					m_MainUnitSLvLabel.text = GameTextUtil.GetText("INFO_EMPTY");
				}
				else if(cMasterSkillLimitBreak.level_max <= cMainUnitData.limitbreak_lv) {
					m_MainUnitSLvLabel.text = GameTextUtil.GetText("UNIT_DETAIL_LIMITBREAK_LV_MAX_WORD");
				}
				else {
					m_MainUnitSLvLabel.text = (cMainUnitData.limitbreak_lv + 1).ToString();
				}
				// End スキル限界突破表記対応
			}
		}

		// ユニットのレベルは下限保証によるレベルアップを反映しないため、生のデータを表示。
		if(m_MainUnitLvLabel != null)
		{
			m_MainUnitLvLabel.text = cMainUnitData.level.ToString();
		}

		if(m_MainUnitHPLabel != null)
		{
			m_MainUnitHPLabel.text = iHP.ToString();
		}

		if(m_MainUnitAtkLabel != null)
		{
			m_MainUnitAtkLabel.text = iPow.ToString();
		}

		// The main icon uses the master data from the built CharaOnce, not cMainCharaData.
		MainMenuPartsCharaIcon.StatSetObjectIcon(m_DialogObjects[LINKER_ICON_MAIN_UNIT], cChara.m_CharaMasterDataParam, "chara_icon_empty");

		if(m_MainUnitPlusLabel != null)
		{
			if(cMainUnitData.add_hp + cMainUnitData.add_pow > 0)
			{
				m_MainUnitPlusLabel.text = "+" + (cMainUnitData.add_hp + cMainUnitData.add_pow);
			}
			else
			{
				m_MainUnitPlusLabel.text = " ";
			}
		}
	
		if(m_MainLinkIcon != null) {
			m_MainLinkIcon.spriteName = CharaLinkUtil.GetLinkIconSpriteName(cMainUnitData);
		}
		
		if(m_MainMessageLabel != null)
		{
			// A non-empty main message shows its label and adds MESSAGE_HEIGHT (30). The layout
			// code below repeats this test to shift the buttons down.
			if(cDialogStatus.main_message != string.Empty)
			{
				UnityUtil.SetObjectEnabled(m_MainMessageLabel.gameObject, true);
				
				m_MainMessageLabel.text = cDialogStatus.main_message;

				DialogHeight += MESSAGE_HEIGHT;
			}
			else
			{
				UnityUtil.SetObjectEnabled(m_MainMessageLabel.gameObject, false);
			}
		}

		if(m_Button1Label != null)
		{
			m_Button1Label.text = cDialogStatus.button_message1;
			m_Button1Label.color = cDialogStatus.button_color1;
		}

		// Passes the button object, its button id and the status's sound value to the base
		// SetButtonObject. Buttons 1 and 2 are always wired, even when their text is empty.
		SetButtonObject(m_DialogObjects[LINKER_BUTTON_1], EDIALOG_BTN.eDIALOG_BTN_01, cDialogStatus.button_se1);


		if(m_Button2Label != null)
		{
			m_Button2Label.text = cDialogStatus.button_message2;
			m_Button2Label.color = cDialogStatus.button_color2;
		}

		SetButtonObject(m_DialogObjects[LINKER_BUTTON_2], EDIALOG_BTN.eDIALOG_BTN_02, cDialogStatus.button_se2);


		if(m_Button3Label != null)
		{
			// The third button is shown and wired only when it has text, and only then does the
			// dialog grow by BUTTON3_HEIGHT (40).
			if(cDialogStatus.button_message3 != string.Empty)
			{
				UnityUtil.SetObjectEnabled(m_Button3Label.gameObject, true);
				
				m_Button3Label.text = cDialogStatus.button_message3;
				m_Button3Label.color = cDialogStatus.button_color3;

				DialogHeight += BUTTON3_HEIGHT;

				SetButtonObject(m_DialogObjects[LINKER_BUTTON_3], EDIALOG_BTN.eDIALOG_BTN_03, cDialogStatus.button_se3);
			}
			else
			{
				UnityUtil.SetObjectEnabled(m_Button3Label.gameObject, false);
			}
		}

		// 戻るコリジョン
		UnityUtil.SetObjectEnabledOnce(m_DialogObjects[LINKER_BUTTON_RET], false);

		// The back button was just disabled, so wiring it here does not show it. Update enables it
		// after the fade if backbutton_enable is set.
		SetButtonObject(m_DialogObjects[LINKER_BUTTON_RET], EDIALOG_BTN.eDIALOG_BTN_RET, cDialogStatus.backbutton_se);
		// With the back button enabled, the safety collision also acts as back. Otherwise it is
		// wired with eDIALOG_BTN_NONE.
		if(cDialogStatus.backbutton_enable) {
			SetButtonObject(m_DialogObjects[LINKER_SAFETY_COL], EDIALOG_BTN.eDIALOG_BTN_RET, cDialogStatus.backbutton_se);
		}
		else {
			SetButtonObject(m_DialogObjects[LINKER_SAFETY_COL], EDIALOG_BTN.eDIALOG_BTN_NONE, cDialogStatus.backbutton_se);
		}
		
		//-----------------------------------------------------
		// ダイアログ背景の大きさを変える
		if(m_DialogObjects[LINKER_BACK_GROUND] != null)
		{
			// Only the y scale changes, and it becomes the total height, for example 490 for a
			// dialog with no message and two buttons.
			Vector3 vScale = m_DialogObjects[LINKER_BACK_GROUND].transform.localScale;
			vScale.y = DialogHeight;
			m_DialogObjects[LINKER_BACK_GROUND].transform.localScale = vScale;
		}
	
		//-----------------------------------------------------
		
		float fHeightStep = DialogHeight * 0.5f;
		// Sections are placed top-down from half the height. With height 520 (a message, no third
		// button): start at 260, caption at 195, unit status centred at 195 - 180 = 15, then 195 -
		// 360 = -165, the message takes it to -195, and the button root goes at -195.
		float fLocalPosition = fHeightStep;

		fLocalPosition -= CAPTION_HEIGHT;
		UnityUtil.SetLocalPositionY(m_DialogObjects[LINKER_CAPTION_NORMAL], fLocalPosition);
		UnityUtil.SetLocalPositionY(m_DialogObjects[LINKER_CAPTION_FRIEND], fLocalPosition);

		float fUnitStatusStep = fLocalPosition - UNIT_STATUS_HEIGHT * 0.5f;
		UnityUtil.SetLocalPositionY(m_DialogObjects[LINKER_UNITSTATUS_ROOT], fUnitStatusStep);
		fLocalPosition -= UNIT_STATUS_HEIGHT;

		if(cDialogStatus.main_message != string.Empty)
		{
			fLocalPosition -= MESSAGE_HEIGHT;
		}

		UnityUtil.SetLocalPositionY(m_DialogObjects[LINKER_BUTTON_ROOT], fLocalPosition);

		if(m_DialogObjects[LINKER_BUTTON_RET] != null && cDialogStatus.backbutton_enable)
		{
			// ボックスコライダーの有無に従って戻るのコリジョン位置を調整
			BoxCollider cBoxCollider = m_DialogObjects[LINKER_BUTTON_RET].GetComponent<BoxCollider>();

			// The back button sits at the bottom edge, -height / 2. For example, 490 gives -245,
			// or -275 when a BoxCollider is present.
			float fBackFrameStep = DialogHeight * -0.5f;
			if(cBoxCollider != null) {
				fBackFrameStep -= BACK_OFFSET_Y;
			}

			UnityUtil.SetLocalPositionY(m_DialogObjects[LINKER_BUTTON_RET], fBackFrameStep);
		}

		// Read from m_NowDialogStatus, which LayoutSwitchSetting sets to the same object just
		// before calling DialogSetup. The arrow stays hidden until Update reveals it.
		m_TutorialArrowEnable = m_NowDialogStatus.tutorial_arrow;
		UnityUtil.SetObjectEnabled(m_DialogObjects[LINKER_TUTORIAL_ARROW], false);

		return true;
	}

	/// <summary>
	/// Accepts the pair in either order. Both units must be linked and point to each other's
	/// unique_id. The self-link one is taken as main and the other as sub. If both are self-link,
	/// no sub is found and the result is 0. The odds come from the sub's master data and the main's
	/// link_point, divided by 100, so 250 becomes 2.5.
	/// </summary>
	private float GetLinkSkillOdds(ServerDataDefine.PacketStructUnit cUnitDataA, ServerDataDefine.PacketStructUnit cUnitDataB)
	{
		ServerDataDefine.PacketStructUnit cMainUnit = null;
		ServerDataDefine.PacketStructUnit cSubUnit = null;
		
		if(cUnitDataA == null || cUnitDataB == null) {
			return 0.0f;
		}
		if(cUnitDataA.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_NONE) {
			return 0.0f;
		}
		if(cUnitDataB.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_NONE) {
			return 0.0f;
		}
		if(cUnitDataA.link_unique_id != cUnitDataB.unique_id) {
			return 0.0f;
		}
		if(cUnitDataA.unique_id != cUnitDataB.link_unique_id) {
			return 0.0f;
		}

		if(cUnitDataA.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK) {
			cMainUnit = cUnitDataA;
		} else {
			cSubUnit = cUnitDataA;
		}
		
		if(cUnitDataB.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK) {
			cMainUnit = cUnitDataB;
		} else {
			cSubUnit = cUnitDataB;
		}

		if(cMainUnit == null || cSubUnit == null) {
			return 0.0f;
		}

		MasterDataParamChara	cCharaData = MasterDataUtil.GetCharaParamFromID(cSubUnit.id);

		uint uiLinkOdds = CharaLinkUtil.GetLinkSkillOdds(cCharaData, (int)cMainUnit.link_point);
		float fOdds = (float)uiLinkOdds;
		fOdds /= 100.0f;

		return fOdds;
	}

	/// <summary>
	/// Runs the same pairing checks as GetLinkSkillOdds, returns 0 when they fail, and otherwise
	/// returns the main unit's link_point divided by 100.
	/// </summary>
	private float GetLinkPoint(ServerDataDefine.PacketStructUnit cUnitDataA, ServerDataDefine.PacketStructUnit cUnitDataB)
	{
		ServerDataDefine.PacketStructUnit cMainUnit = null;
		ServerDataDefine.PacketStructUnit cSubUnit = null;
		
		if(cUnitDataA == null || cUnitDataB == null) {
			return 0.0f;
		}
		if(cUnitDataA.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_NONE) {
			return 0.0f;
		}
		if(cUnitDataB.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_NONE) {
			return 0.0f;
		}
		if(cUnitDataA.link_unique_id != cUnitDataB.unique_id) {
			return 0.0f;
		}
		if(cUnitDataA.unique_id != cUnitDataB.link_unique_id) {
			return 0.0f;
		}

		if(cUnitDataA.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK) {
			cMainUnit = cUnitDataA;
		} else {
			cSubUnit = cUnitDataA;
		}
		
		if(cUnitDataB.link_info == (uint)ServerDataDefine.LINK_INFO.LINK_INFO_SELF_LINK) {
			cMainUnit = cUnitDataB;
		} else {
			cSubUnit = cUnitDataB;
		}
		
		if(cMainUnit == null || cSubUnit == null) {
			return 0.0f;
		}

		float fLinkPoint = (float)cMainUnit.link_point;
		fLinkPoint /= 100.0f;

		return fLinkPoint;
	}

	/// <summary>
	/// Setup is deferred, not run here. The status is stored, and the base open request leads to
	/// LayoutSwitchSetting, which applies it. If this is called twice before activation, the later
	/// status wins.
	/// </summary>
	public void OpenRequest(DialogUnitStatus cDialogStatus)
	{
		m_NextDialogStatus = cDialogStatus;
		
		OpenRequest(true);
	}

	//--------------------------------------------------------------

	// オーバーライド可能ポイント
	// レイアウト変更完了を知らせる為の関数
	protected override void LayoutSwitchSetting(bool bActive)
	{
		// Deactivation only runs the base logic. Activation with a pending status makes it current
		// and rebuilds the dialog through DialogSetup, whose result is not checked.
		base.LayoutSwitchSetting(bActive);

		if(bActive == false) {
			return;
		}

		if(m_NextDialogStatus == null) {
			return;
		}

		m_NowDialogStatus = m_NextDialogStatus;

		DialogSetup(m_NowDialogStatus);
	}
}
