/*
 * Drives the main-menu header: each frame Update reads the player data singleton and rewrites
 * rank, name, stamina, EXP and the currency counters, then runs the message bar, caption, unit
 * cutin and user-detail popup. Other code posts requests through the static methods
 * UnderMsgRequest, CaptionRequest and CaptionUnitCutinRequest, which bump a static counter and
 * store the payload. Each frame the instance compares that counter with its own last-seen copy and
 * applies only the latest payload, so several requests between two frames collapse into the last
 * one. Start must run first: it fills m_LayerObject by child name, and every update method indexes
 * that array. Taps on the header or the friend button queue a menu switch only when
 * CheckSwitchRequest finds nothing blocking.
 */
using System;
using UnityEngine;

public class MainMenuFixPlayerParam : MonoBehaviour
{
	//プラットフォームによって変更していい値ではないですにゃ！
	private const int LAYER_RANK = 0;
	private const int LAYER_NAME = 1;
	private const int LAYER_STAMINA_COUNT = 2;
	private const int LAYER_STAMINA_GAUGE = 3;
	private const int LAYER_EXP_NEXT = 4;
	private const int LAYER_EXP_GAUGE = 5;
	private const int LAYER_INFO_COUNTER = 6;
	private const int LAYER_COIN_COUNTER = 7;
	private const int LAYER_TICKET_COUNTER = 8;
	private const int LAYER_TIP_COUNTER = 9;
	private const int LAYER_CAPTION_MAIN = 10;
	private const int LAYER_CAPTION_SUB = 11;
	private const int LAYER_CAPTION_CUTIN = 12;
	private const int LAYER_CAPTION_SHADOW = 13;
	private const int LAYER_CAPTION_BG = 14;
	private const int LAYER_MSG_ROOT = 15;
	private const int LAYER_MSG_BAR = 16;
	private const int LAYER_HEADER = 17;
	private const int LAYER_DEBUG_ATLAS = 19;
	private const int LAYER_USERDETAIL_ROOT = 20;
	private const int LAYER_USERDETAIL_LEFT_COL = 21;
	private const int LAYER_USERDETAIL_RIGHT_COL = 22;
	private const int LAYER_FRIENDINFO_BTN = 23;
	/// <summary>
	/// Sizes m_LayerObject, so every LAYER_ index above must stay below this value.
	/// </summary>
	private const int LAYER_MAX = 24;

	/// <summary>
	/// CUTIN_NONE hides the cutin, CUTIN_SELECT shows the unit ID passed with the request, and
	/// CUTIN_LEADER re-reads the current party leader every frame.
	/// </summary>
	public enum CAPTION_CUTIN_TYPE
	{
		CUTIN_NONE = 0,
		CUTIN_LEADER,
		CUTIN_SELECT,

		CUTIN_MAX
	}
	/// <summary>
	/// Values index CAPTION_SPRITE_NANE, so the order here and the order of that array must match;
	/// CSD_NONE and CSD_MAX hide the main caption sprite.
	/// </summary>
	public enum CAPTION_STRING_DETAIL
	{
		CSD_NONE = 0,
		CSD_BEGINNERSINFO,
		CSD_CATALOG,
		CSD_EVOLVE,
		CSD_FRIENDSELECT,
		CSD_FRIENDS,
		CSD_LEVELUP,
		CSD_MISSION,
		CSD_OTHERS,
		CSD_PARTY,
		CSD_PRESENTINFO,
		CSD_QUEST,
		CSD_QUESTLIST,
		CSD_SCRATCH,
		CSD_SELL,
		CSD_SHOP,
		CSD_UNITDETAIL,
		CSD_UNITSELECT,
		CSD_UNITS,
		CSD_LOGINBONUS,

		CSD_MAX
	}


	GameObject[] m_LayerObject = new GameObject[LAYER_MAX];
	
	UILabel m_Rank;
	UILabel m_UserName;
	UILabel m_StaminaCount;
	UILabel m_ExpNext;
	string m_HeaderStaminaFormat;             // include \n
	string m_HeaderStaminaMaxFormat;          // include \n
	string m_HeaderExpFormat;                 // include \n
	UIFilledSprite m_StaminaGauge;
	UIFilledSprite m_ExpGauge;

	MainMenuPartsHeaderCounter m_InfomationCount;
	MainMenuPartsHeaderCounter m_CoinCount;
	MainMenuPartsHeaderCounter m_TicketCount;
	MainMenuPartsHeaderCounter m_TipCount;

	UISprite m_CaptionMain;
	AssetAutoSetCharaTexture m_CutinTexture;
	
	/// <summary>
	/// These hold the last values written to the labels and start at -1, so the first Update treats
	/// every value as changed and writes it.
	/// </summary>
	int m_DrawingParamValueRank = -1;
	int m_DrawingParamValueStamina = -1;
	int m_DrawingParamValueStaminaMax = -1;
	string m_DrawingParamValueName = string.Empty;
	int m_DrawingParamValueEXP = -1;

	/// <summary>
	/// Last values of the static request counters that this instance has applied; a mismatch with
	/// the static counter means a new request is waiting.
	/// </summary>
	uint m_CaptionRequestAcess = 0;
	uint m_CaptionRequestUnitAcess = 0;
	uint m_CaptionUnitID = 0;

	bool m_ActiveHeaderTouch = true;

	uint m_WorkMessageRequestAccess = 0;
	float m_WorkMessageScrollTime = 0.0f;

	UILabel m_UserDetailMessage1;
    UILabel m_UserDetailMessage2;
    UILabel m_UserDetailMessage3;
    string m_strDetailMsgUpper;
    string m_strDetailMsgMiddle;
    string m_strDetailMsgLower;

	/// <summary>
	/// Starts at CSD_MAX; Start then requests CSD_NONE, so the first UpdateCaption sees a change
	/// and hides the caption sprite.
	/// </summary>
	CAPTION_STRING_DETAIL m_CaptionDetail = CAPTION_STRING_DETAIL.CSD_MAX;
    string m_CaptionSubMeg = string.Empty;
    string m_WorkMessage   = string.Empty;

	/// <summary>
	/// 21 entries, one per CAPTION_STRING_DETAIL value from CSD_NONE to CSD_MAX, so indexing with
	/// any enum value stays in range.
	/// </summary>
	static string[] CAPTION_SPRITE_NANE =
	{
		"none",
		"mm_cap_beginner's_info",
		"mm_cap_catalog",
		"mm_cap_evolve",
		"mm_cap_friend_select",
		"mm_cap_friends",
		"mm_cap_level_up",
		"mm_cap_mission",
		"mm_cap_others",
		"mm_cap_party",
		"mm_cap_present_info",
		"mm_cap_quest",
		"mm_cap_quest_list",
		"mm_cap_scratch",
		"mm_cap_sell",
		"mm_cap_shop",
		"mm_cap_unit_detail",
		"mm_cap_unit_select",
		"mm_cap_units",
		"mm_cap_login_bonus",
		"none",
	};
	/// <summary>
	/// Static request state is shared by every instance; callers only write it, and UpdateCaption
	/// and UpdateCaptionUnitCutin read it.
	/// </summary>
	static uint m_CaptionRequestInput = 0;
	static CAPTION_STRING_DETAIL m_CaptionRequestDetail = CAPTION_STRING_DETAIL.CSD_MAX;
    static string m_CaptionRequestSubMeg = string.Empty;

	static uint m_CaptionRequestUnitInput = 0;
	static uint m_CaptionRequestUnitID = 0;
	static CAPTION_CUTIN_TYPE m_CaptionRequestCutinType = CAPTION_CUTIN_TYPE.CUTIN_NONE;

	static uint m_MsgBarRequestInput = 0;
	static string m_MsgBarRequestInputMsg = string.Empty;

	/**
	 * Start
	 */
	protected virtual void Start ()
	{
		// Each child is found by name under this object; the lines below call GetComponent or
		// AddComponent on the result directly, so each named child must exist in the prefab.
		m_LayerObject[LAYER_RANK] = UnityUtil.GetChildNode(this.gameObject, "LabelRank");
		m_LayerObject[LAYER_NAME] = UnityUtil.GetChildNode(this.gameObject, "LabelUserName");
		m_LayerObject[LAYER_STAMINA_COUNT] = UnityUtil.GetChildNode(this.gameObject, "LabelStaminaCount");
		m_LayerObject[LAYER_STAMINA_GAUGE] = UnityUtil.GetChildNode(this.gameObject, "GaugeStamina");
        m_LayerObject[LAYER_EXP_NEXT] = UnityUtil.GetChildNode(this.gameObject, "LabelEXPCount");
		m_LayerObject[LAYER_EXP_GAUGE] = UnityUtil.GetChildNode(this.gameObject, "GaugeEXP");
		m_LayerObject[LAYER_INFO_COUNTER] = UnityUtil.GetChildNode(this.gameObject, "InfomationCounter");
		m_LayerObject[LAYER_COIN_COUNTER] = UnityUtil.GetChildNode(this.gameObject, "CoinCounter");
		m_LayerObject[LAYER_TICKET_COUNTER] = UnityUtil.GetChildNode(this.gameObject, "TicketCounter");
		m_LayerObject[LAYER_TIP_COUNTER] = UnityUtil.GetChildNode(this.gameObject, "TipCounter");
		m_LayerObject[LAYER_CAPTION_MAIN] = UnityUtil.GetChildNode(this.gameObject, "SpriteMenuCaption");
		m_LayerObject[LAYER_CAPTION_SUB] = UnityUtil.GetChildNode(this.gameObject, "LabelMenuSubCaption");
		m_LayerObject[LAYER_CAPTION_CUTIN] = UnityUtil.GetChildNode(this.gameObject, "UnitCutin");
		m_LayerObject[LAYER_CAPTION_SHADOW] = UnityUtil.GetChildNode(this.gameObject, "Gradation");
		m_LayerObject[LAYER_CAPTION_BG] = UnityUtil.GetChildNode(this.gameObject, "CaptionBG");
		m_LayerObject[LAYER_MSG_ROOT] = UnityUtil.GetChildNode(this.gameObject, "Message");
		m_LayerObject[LAYER_MSG_BAR] = UnityUtil.GetChildNode(this.gameObject, "Label_message");
		m_LayerObject[LAYER_HEADER] = UnityUtil.GetChildNode(this.gameObject, "Caption");
        m_LayerObject[LAYER_USERDETAIL_ROOT] = UnityUtil.GetChildNode(this.gameObject, "UserDetail");
        m_LayerObject[LAYER_USERDETAIL_LEFT_COL] = UnityUtil.GetChildNode(this.gameObject, "LeftUserDetail");
        m_LayerObject[LAYER_USERDETAIL_RIGHT_COL] = UnityUtil.GetChildNode(this.gameObject, "RightUserDetail");
		m_LayerObject[LAYER_FRIENDINFO_BTN] = UnityUtil.GetChildNode(this.gameObject, "FriendInfoButton");
        
		m_Rank = m_LayerObject[LAYER_RANK].GetComponent<UILabel>();
		m_UserName = m_LayerObject[LAYER_NAME].GetComponent<UILabel>();
		m_StaminaCount = m_LayerObject[LAYER_STAMINA_COUNT].GetComponent<UILabel>();
		m_ExpNext = m_LayerObject[LAYER_EXP_NEXT].GetComponent<UILabel>();
		m_StaminaGauge = m_LayerObject[LAYER_STAMINA_GAUGE].GetComponent<UIFilledSprite>();
		m_ExpGauge = m_LayerObject[LAYER_EXP_GAUGE].GetComponent<UIFilledSprite>();
		// The counters and the cutin texture are added as new components at runtime instead of
		// being fetched from the prefab.
		m_InfomationCount = m_LayerObject[LAYER_INFO_COUNTER].AddComponent<MainMenuPartsHeaderCounter>();
		m_CoinCount = m_LayerObject[LAYER_COIN_COUNTER].AddComponent<MainMenuPartsHeaderCounter>();
		m_TicketCount = m_LayerObject[LAYER_TICKET_COUNTER].AddComponent<MainMenuPartsHeaderCounter>();
		m_TipCount = m_LayerObject[LAYER_TIP_COUNTER].AddComponent<MainMenuPartsHeaderCounter>();
		m_CaptionMain = m_LayerObject[LAYER_CAPTION_MAIN].GetComponent<UISprite>();
		m_CutinTexture = m_LayerObject[LAYER_CAPTION_CUTIN].AddComponent<AssetAutoSetCharaTexture>();
        m_UserDetailMessage1 = UnityUtil.GetChildNode(m_LayerObject[LAYER_USERDETAIL_ROOT], "Message1").GetComponent<UILabel>();
        m_UserDetailMessage2 = UnityUtil.GetChildNode(m_LayerObject[LAYER_USERDETAIL_ROOT], "Message2").GetComponent<UILabel>();
        m_UserDetailMessage3 = UnityUtil.GetChildNode(m_LayerObject[LAYER_USERDETAIL_ROOT], "Message3").GetComponent<UILabel>();

        //開始時はキャプションを非表示
		CaptionRequest(CAPTION_STRING_DETAIL.CSD_NONE, null);
		//イラストを非表示
		CaptionUnitCutinRequest(CAPTION_CUTIN_TYPE.CUTIN_NONE, 0);
        //ユーザ情報を非表示
        UnityUtil.SetObjectEnabled(m_LayerObject[LAYER_USERDETAIL_ROOT], false);

		// The counters get different first arguments (99, 999999999, 9999, 999) and a second
		// argument of 0, as read by MainMenuPartsHeaderCounter.
		m_InfomationCount.SetupData(99, 0);
		m_CoinCount.SetupData(999999999, 0);
		m_TicketCount.SetupData(9999, 0);
		m_TipCount.SetupData(999, 0);
	}

	/**
	 * Update
	 */
	public void Update ()
	{
		// Until player data exists, nothing in the header updates; posted requests stay in the
		// static fields and are applied on the first frame the data is present, because counters
		// are compared rather than reset.
		if (Singleton<UserDataAdmin>.Instance == null ||
			Singleton<UserDataAdmin>.Instance.m_StructPlayer == null)
		{
			return;
		}
        UpdateUserDetail();
		UpdateScrollMessage();
		UpdateCaption();
		UpdateCaptionUnitCutin();

		if (m_Rank != null)
		{
			// Rank text is rewritten only when the value differs from the cached one.
			if (m_DrawingParamValueRank != Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank)
			{
				m_DrawingParamValueRank = (int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank;
				m_Rank.text = Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank.ToString();
			}
		}

		if (m_StaminaCount != null)
		{
			// A change to either current or maximum stamina recomputes the gauge as now / max, for
			// example 30 / 60 gives a fill of 0.5.
			if (m_DrawingParamValueStamina != Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now ||
				m_DrawingParamValueStaminaMax != Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max)
			{
				m_DrawingParamValueStamina = (int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now;
				m_DrawingParamValueStaminaMax = (int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max;

				if (m_StaminaGauge != null) {
					m_StaminaGauge.fillAmount = (float)Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now / (float)Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max;
				}

				// status bar info
				// ステータスバー情報格納
				LocalNotificationUtil.m_StaminaNow = Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now;					// スタミナ
			}

			// The label below is reformatted every frame, even when stamina is unchanged, because
			// the recovery countdown changes each second.
			bool active = false;
			string nmRcvStamina = string.Empty;
			if (Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_now < Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_max) {
				// 自然回復が始まる基準時間（次回回復までの時間）算出
				DateTime recvLocalDateTime = TimeUtil.ConvertServerTimeToLocalTime(Singleton<UserDataAdmin>.Instance.m_StructPlayer.stamina_recover);
				// Next recovery is 180 seconds after the converted stamina_recover time, and the
				// countdown is that moment minus TimeManager's current time.
				DateTime nextDateTime = recvLocalDateTime.AddSeconds(180); // 3 minute(180 second)
				DateTime nowDateTime = Singleton<TimeManager>.Instance.m_TimeNow;
				TimeSpan diffTimeSpan = nextDateTime - nowDateTime;
				// Only the Minutes and Seconds components are used, so a gap of 95 seconds shows
				// as "1:35".
				int nmSpanSec = diffTimeSpan.Seconds;
				nmRcvStamina = diffTimeSpan.Minutes + ":";
				// Writes the seconds as two digits: tens then units, so 7 seconds becomes "0" then
				// "7", giving "2:07" for 2 minutes 7 seconds.
				nmRcvStamina += (nmSpanSec / 10) % 10;
				nmRcvStamina += (nmSpanSec / 1) % 10;
				active = true;
			}
			// Below maximum the three-argument format with the countdown is used; at or above
			// maximum the two-argument format without it.
			if (active) {
				if (m_HeaderStaminaFormat == null) {
					m_HeaderStaminaFormat = GameTextUtil.GetText("HEADER_STAMINA_LABEL_FORMAT");
				}
				m_StaminaCount.text = string.Format(m_HeaderStaminaFormat,
                    m_DrawingParamValueStamina,
                    m_DrawingParamValueStaminaMax,
					nmRcvStamina);
			} else {
				if (m_HeaderStaminaMaxFormat == null) {
					m_HeaderStaminaMaxFormat = GameTextUtil.GetText("HEADER_STAMINA_MAX_LABEL_FORMAT");
				}
				m_StaminaCount.text = string.Format(m_HeaderStaminaMaxFormat,
					m_DrawingParamValueStamina,
					m_DrawingParamValueStaminaMax);
			}
		}

		// EXP needs the rank master table; the block runs only when EXP changes, not when rank
		// alone changes.
		if (m_ExpNext != null && Singleton<MasterDataManager>.Instance.m_MasterDataUserRank != null)
		{
			if (m_DrawingParamValueEXP != Singleton<UserDataAdmin>.Instance.m_StructPlayer.exp)
			{
				m_DrawingParamValueEXP = (int)Singleton<UserDataAdmin>.Instance.m_StructPlayer.exp;

				int need = 0;
				int next = 0;
				foreach (MasterDataUserRank master in Singleton<MasterDataManager>.Instance.m_MasterDataUserRank)
				{
					// The entry for the next rank (fix_id equal to rank + 1) gives need as the EXP
					// span of that rank and next as exp_next_total minus current EXP.
					if (master.fix_id == Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank + 1)
					{
						need = (int)master.exp_next;
						next = (int)(master.exp_next_total - Singleton<UserDataAdmin>.Instance.m_StructPlayer.exp);
						break;
					}
				}

				if (m_HeaderExpFormat == null) {
					m_HeaderExpFormat = GameTextUtil.GetText("HEADER_EXP_LABEL_FORMAT");
				}
				// Example: need 100, exp_next_total 500, EXP 460 gives next 40 and a fill of 1 -
				// 40/100 = 0.6. With no next-rank entry next stays 0, so "-" and a full gauge are
				// shown.
				if (next > 0)
				{
					m_ExpNext.text = string.Format(m_HeaderExpFormat, next.ToString());
					m_ExpGauge.fillAmount = 1.0f - (float)next / (float)need;
				}
				else
				{
					m_ExpNext.text = string.Format(m_HeaderExpFormat, "-");
					m_ExpGauge.fillAmount = 1.0f;
				}
			}
		}

		if (m_UserName != null)
		{
			if (m_DrawingParamValueName != Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name)
			{
				m_DrawingParamValueName = Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name;
				m_UserName.text = Singleton<UserDataAdmin>.Instance.m_StructPlayer.user.user_name;
			}
		}

		if (m_InfomationCount != null)
		{
			// Counts non-null entries in the present list every frame; a null list gives 0.
			uint present_count = 0;
			if (Singleton<UserDataAdmin>.Instance.m_StructPresentList != null)
			{
				present_count = 0;
				for (int i = 0; i < Singleton<UserDataAdmin>.Instance.m_StructPresentList.Length; i++)
				{
					if (Singleton<UserDataAdmin>.Instance.m_StructPresentList[i] == null)
					{
						continue;
					}
					present_count++;
				}
			}
			m_InfomationCount.SetNum(present_count);
		}

		if (m_CoinCount != null)
		{
			// Counters receive the value every frame, unlike the cached labels above.
			m_CoinCount.SetNum(Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money);
		}

		if (m_TipCount != null)
		{
			m_TipCount.SetNum(Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone);
		}

		if (m_TicketCount != null)
		{
			m_TicketCount.SetNum(Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_ticket);
		}

		// Taps need header touch enabled, a release object flagged by
		// m_TouchObjectReleaseEqualTriger, and every tutorial finished.
		if (m_ActiveHeaderTouch &&
			Input2DManager.Instance.m_TouchObjectRelease != null &&
			Input2DManager.Instance.m_TouchObjectReleaseEqualTriger &&
			Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			if (Input2DManager.Instance.m_TouchObjectRelease == m_LayerObject[LAYER_HEADER]) {
				// A tap on the header goes to the top page with a home voice and the OK sound; the
				// friend button goes to friend info with the OK sound only.
				if (CheckSwitchRequest()) {
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_TOP_PAGE, false, false);
					SoundUtil.PlaySE(SEID.VOICE_INGAME_MM_HOME);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			} else if (Input2DManager.Instance.m_TouchObjectRelease == m_LayerObject[LAYER_FRIENDINFO_BTN]) {
				if (CheckSwitchRequest()) {
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_FRIEND_INFO, false, false);
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
				}
			}
		}

	}


//
//
//下部メッセージバー制御
//
//
	public static void UnderMsgRequest(string strMsg)
	{
		// Bumping the counter marks a new request even when the text is the same, which restarts
		// the scroll; a null message hides the bar.
		m_MsgBarRequestInput++;
		m_MsgBarRequestInputMsg = strMsg;
	}

	/// <summary>
	/// On a new request the bar is shown or hidden and the label jumps to x 640. After that it
	/// slides left fast until x is under 20, holds at 0 for one second, then creeps left until it
	/// is fully off screen and starts over at 640.
	/// </summary>
	public  void UpdateScrollMessage()
	{
		bool msgswitch = false;
		if (m_WorkMessageRequestAccess != m_MsgBarRequestInput)
		{
			m_WorkMessageScrollTime = 0f;

			m_WorkMessageRequestAccess = m_MsgBarRequestInput;
			m_WorkMessage = m_MsgBarRequestInputMsg;

			if (m_WorkMessage == null)
			{
				UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_MSG_ROOT], false);
			}
			else
			{
				UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_MSG_ROOT], true);
				UnityUtil.SetUILabelValue(m_LayerObject[LAYER_MSG_BAR], m_WorkMessage);
			}
			msgswitch = true;
		}

		if (m_WorkMessage != null)
		{
			// Scales per-frame steps to a 30 FPS frame: at 60 FPS deltaTime is about 0.0167,
			// giving 0.5, so the label moves 20 units per frame and keeps the same speed per
			// second.
			float timeAdjust = Time.deltaTime / 0.033333335f;//この計算式は30FPS基準

			Vector3 point = m_LayerObject[LAYER_MSG_BAR].transform.localPosition;
			if (msgswitch)
			{
				point.x = 640f;
			}
			else if (point.x >= 20f)
			{
				// Resetting the hold timer here means every loop back from 640 holds at 0 again; a
				// step that lands below 20, say from 30 to -10, is snapped to 0 by the next
				// branch.
				point.x -= 40f * timeAdjust;
				m_WorkMessageScrollTime = 0f;
			}
			else if(m_WorkMessageScrollTime < 1.0f)
			{
				m_WorkMessageScrollTime += Time.deltaTime;
				point.x = 0f;
			}
			else
			{
				point.x -= 3f * timeAdjust;
				float MsgScaleCalc = m_LayerObject[LAYER_MSG_BAR].transform.localScale.x;
				// Treats text length times the label's x scale as its width; 50 characters at
				// scale 20 wrap once x goes below -1000.
				if (point.x < -(m_WorkMessage.Length * MsgScaleCalc))
				{
					point.x = 640f;
				}
			}
			m_LayerObject[LAYER_MSG_BAR].transform.localPosition = point;
		}
	}
//
//
//キャプション制御
//
//
	public static void CaptionRequest(CAPTION_STRING_DETAIL CaptionDetail, string CaptionSubMsg = null)
	{
		// The counter wraps to 0 explicitly at uint.MaxValue; a null sub message is stored as
		// empty so UpdateCaption can call Equals on it.
		if (m_CaptionRequestInput == uint.MaxValue)
		{
			m_CaptionRequestInput = 0;
		}
		else
		{
			m_CaptionRequestInput++;
		}
		m_CaptionRequestDetail = CaptionDetail;
		m_CaptionRequestSubMeg = CaptionSubMsg;
		if( m_CaptionRequestSubMeg == null )
		{
			m_CaptionRequestSubMeg = string.Empty;
		}
	}	
	/// <summary>
	/// Changes only the sub message; the caption sprite from the last detail request stays as it
	/// is.
	/// </summary>
	public static void CaptionRequest(string CaptionSubMsg)
	{
		if (m_CaptionRequestInput == uint.MaxValue)
		{
			m_CaptionRequestInput = 0;
		}
		else
		{
			m_CaptionRequestInput++;
		}
		m_CaptionRequestSubMeg = CaptionSubMsg;
		if (m_CaptionRequestSubMeg == null)
		{
			m_CaptionRequestSubMeg = string.Empty;
		}
	}
	/// <summary>
	/// Returns the last requested sub message, not what is on screen yet, and never null.
	/// </summary>
	public static string GetCaptionSubMsg()
	{
		string strGetB = string.Empty;
		if (m_CaptionRequestSubMeg == null)
		{
			strGetB = string.Empty;
		}
		else
		{
			strGetB = m_CaptionRequestSubMeg;
		}
		return strGetB;
	}
	/// <summary>
	/// Returns the last message passed to UnderMsgRequest, or empty when that was null.
	/// </summary>
	public static string GetMsgBarInputMsg()
	{
		string strGetC = string.Empty;
		if (m_MsgBarRequestInputMsg == null)
		{
			strGetC = string.Empty;
		}
		else
		{
			strGetC = m_MsgBarRequestInputMsg;
		}
		return strGetC;
	}
	/// <summary>
	/// On a new request the sprite is touched only if the detail changed and the sub label only if
	/// its text changed, so repeated identical requests only sync the counter.
	/// </summary>
	public void UpdateCaption()
	{
		if (m_CaptionRequestAcess != m_CaptionRequestInput)
		{
			if (m_CaptionDetail != m_CaptionRequestDetail)
			{
				m_CaptionDetail = m_CaptionRequestDetail;
				bool bDispCaption = true;
				string strCaptionName = CAPTION_SPRITE_NANE[(int)m_CaptionDetail];
				if ((m_CaptionDetail == CAPTION_STRING_DETAIL.CSD_NONE) ||
					(m_CaptionDetail == CAPTION_STRING_DETAIL.CSD_MAX))
				{
					bDispCaption = false;
				}
				UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_MAIN], bDispCaption);
				if (bDispCaption && (m_CaptionMain != null))
				{
					m_CaptionMain.spriteName = strCaptionName;
					m_CaptionMain.MakePixelPerfect();
				}
			}

			if (!m_CaptionSubMeg.Equals(m_CaptionRequestSubMeg))
			{
				bool bDisplay = true;
				m_CaptionSubMeg = m_CaptionRequestSubMeg;
				if (m_CaptionSubMeg.Equals(string.Empty))
				{
					bDisplay = false;
				}
				UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_SUB], bDisplay);
				if (bDisplay)
				{
					UnityUtil.SetUILabelValue(m_LayerObject[LAYER_CAPTION_SUB], m_CaptionSubMeg);

					float MainScaleCalc = m_LayerObject[LAYER_CAPTION_MAIN].transform.localScale.x;
                    // Places the sub caption to the right of the main sprite, using its x scale as
                    // width: a scale of 200 gives -320 + 200 + 40 = -80.
                    float fLabelPosition = (-320f) + MainScaleCalc + 40;
					UnityUtil.SetLocalPositionX(m_LayerObject[LAYER_CAPTION_SUB], fLabelPosition);
				}
			}

			m_CaptionRequestAcess = m_CaptionRequestInput;
		}
	}

//
//
//キャラ切り抜き制御
//
//
	public static void CaptionUnitCutinRequest(CAPTION_CUTIN_TYPE CutinType, uint UnitFixID = 0)
	{
		if (m_CaptionRequestUnitInput == uint.MaxValue)
		{
			m_CaptionRequestUnitInput = 0;
		}
		else
		{
			m_CaptionRequestUnitInput++;
		}
		m_CaptionRequestCutinType = CutinType;
		m_CaptionRequestUnitID = UnitFixID;
	}	
	/// <summary>
	/// NONE and SELECT act only on a new request; LEADER runs every frame, so a change of leader
	/// shows without any new request.
	/// </summary>
	public void UpdateCaptionUnitCutin()
	{
		if (m_CaptionRequestCutinType == CAPTION_CUTIN_TYPE.CUTIN_NONE)
		{
			if (m_CaptionRequestUnitAcess == m_CaptionRequestUnitInput)
			{
				return;
			}
			
			m_CaptionRequestUnitAcess = m_CaptionRequestUnitInput;

			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_CUTIN], false);
			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_SHADOW], false);
			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_BG], false);
			// Clearing the ID makes a later SELECT or LEADER for the unit that was shown before
			// redraw instead of returning early.
			m_CaptionUnitID = 0;
		}
		else if (m_CaptionRequestCutinType == CAPTION_CUTIN_TYPE.CUTIN_SELECT)
		{
			if (m_CaptionRequestUnitAcess == m_CaptionRequestUnitInput)
			{
				return;
			}
			
			m_CaptionRequestUnitAcess = m_CaptionRequestUnitInput;

			//対象ユニットが変わっていなければ、再描画しない
			if (m_CaptionUnitID == m_CaptionRequestUnitID)
			{
				return;
			}
			
			m_CaptionUnitID = m_CaptionRequestUnitID;
			
			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_CUTIN], true);
			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_SHADOW], true);
			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_BG], true);
			
			ChangeCutinUI(m_CaptionUnitID);
		}
		else if (m_CaptionRequestCutinType == CAPTION_CUTIN_TYPE.CUTIN_LEADER)
		{
			m_CaptionRequestUnitAcess = m_CaptionRequestUnitInput;

			//現在のパーティのリーダーを表示
			uint UnitFixID = 0;
			if ((Singleton<UserDataAdmin>.Instance != null)
				&& (Singleton<UserDataAdmin>.Instance.m_StructPartyAssign != null)
				&& (Singleton<UserDataAdmin>.Instance.m_StructPartyAssign.Length > 0))
			{
				int Currentparty = Singleton<UserDataAdmin>.Instance.m_StructPlayer.unit_party_current;
				// Slot 0 of the current party's assignment is taken as the leader and looked up by
				// unique_id to get the unit's ID.
				ServerDataDefine.PacketStructUnit LeaderData = Singleton<UserDataAdmin>.Instance.SearchChara(Singleton<UserDataAdmin>.Instance.m_StructPartyAssign[Currentparty][0].unique_id);
				if (LeaderData != null)
				{
					UnitFixID = LeaderData.id;
				}
			}

			// With no leader found the previous cutin stays on screen.
			if (UnitFixID == 0)
			{
				//チュートリアルorエラー
				return;
			}

			//対象ユニットが変わっていなければ、再描画しない
			if (m_CaptionUnitID == UnitFixID)
			{
				return;
			}
			
			m_CaptionUnitID = UnitFixID;

			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_CUTIN], true);
			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_SHADOW], true);
			UnityUtil.SetObjectEnabledOnce(m_LayerObject[LAYER_CAPTION_BG], true);
			
			ChangeCutinUI(m_CaptionUnitID);
		}

		
		return;

	}

    /// <summary>
    /// Fills the three detail strings: with bRankEtc true they show rank, EXP left to the next rank
    /// and current EXP; otherwise coins, tickets and stones. They are cleared first so no text from
    /// the other mode remains.
    /// </summary>
    public void UserDetailSwitchLayerPosition(float rPition,bool bRankEtc)
    {
        //左側アイコン用
        m_strDetailMsgUpper = null;
        m_strDetailMsgMiddle = null;
        m_strDetailMsgLower = null;

        if (bRankEtc == true)
        {
            m_strDetailMsgUpper = string.Format(GameTextUtil.GetText("HEADER_DETAIL_RANK"), Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank);
            m_strDetailMsgLower = string.Format(GameTextUtil.GetText("HEADER_DETAIL_EXP_NOW"), Singleton<UserDataAdmin>.Instance.m_StructPlayer.exp);

            int need = 0;
            foreach (MasterDataUserRank master in Singleton<MasterDataManager>.Instance.m_MasterDataUserRank)
            {
                if (master.fix_id == Singleton<UserDataAdmin>.Instance.m_StructPlayer.rank + 1)
                {
                    need = (int)(master.exp_next_total - Singleton<UserDataAdmin>.Instance.m_StructPlayer.exp);
                    break;
                }
            }
            // Here need is the EXP still missing, exp_next_total minus EXP, and " -" is shown when
            // it is not positive or no next-rank entry exists.
            m_strDetailMsgMiddle = string.Format(GameTextUtil.GetText("HEADER_DETAIL_EXP_NEXT"), (need > 0) ? need.ToString() : " -");
        }
        else
        {
            m_strDetailMsgUpper = string.Format(GameTextUtil.GetText("HEADER_DETAIL_COIN"), Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_money);
            m_strDetailMsgMiddle = string.Format(GameTextUtil.GetText("HEADER_DETAIL_TICKET"), Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_ticket);
            m_strDetailMsgLower = string.Format(GameTextUtil.GetText("HEADER_DETAIL_STONE"), Singleton<UserDataAdmin>.Instance.m_StructPlayer.have_stone);
        }
    }
    /// <summary>
    /// Shows the popup only while a touch is held on the left column or friend button (rank and
    /// EXP) or the right column (currencies); any other touch, or no touch, hides it. Texts are
    /// rebuilt every frame while held.
    /// </summary>
    public void UpdateUserDetail()
    {
        if (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObject != null)
        {
            if ((Input2DManager.Instance.m_TouchObject == m_LayerObject[LAYER_USERDETAIL_LEFT_COL]) ||
				(Input2DManager.Instance.m_TouchObject == m_LayerObject[LAYER_FRIENDINFO_BTN]))
            {
                Vector3 vecMoveLayer = m_LayerObject[LAYER_USERDETAIL_ROOT].transform.localPosition;
                // A touch on the left half of the screen puts the popup at x 140, the right half
                // at -140; with a screen 1080 wide, a touch at x 300 gives 140.
                if (Input2DManager.Instance.m_TouchInputPos.x < Screen.width / 2f)
                {
                    vecMoveLayer.x = 140.0f;
                }
                else
                {
                    vecMoveLayer.x = -140.0f;
                }
                m_LayerObject[LAYER_USERDETAIL_ROOT].transform.localPosition = vecMoveLayer;

                UnityUtil.SetObjectEnabled(m_LayerObject[LAYER_USERDETAIL_ROOT], true);
                UserDetailSwitchLayerPosition(vecMoveLayer.x,true);
                if (m_UserDetailMessage1 != null)
                {
                    m_UserDetailMessage1.text = m_strDetailMsgUpper;
                }
                if (m_UserDetailMessage2 != null)
                {
                    m_UserDetailMessage2.text = m_strDetailMsgMiddle;
                }
                if (m_UserDetailMessage3 != null)
                {
                    m_UserDetailMessage3.text = m_strDetailMsgLower;
                }
            }
            else if (Input2DManager.Instance.m_TouchObject == m_LayerObject[LAYER_USERDETAIL_RIGHT_COL])
            {
                Vector3 vecMoveLayer = m_LayerObject[LAYER_USERDETAIL_ROOT].transform.localPosition;
                if (Input2DManager.Instance.m_TouchInputPos.x < Screen.width / 2f)
                {
                    vecMoveLayer.x = 140.0f;
                }
                else
                {
                    vecMoveLayer.x = -140.0f;
                }
                m_LayerObject[LAYER_USERDETAIL_ROOT].transform.localPosition = vecMoveLayer;

                UnityUtil.SetObjectEnabled(m_LayerObject[LAYER_USERDETAIL_ROOT], true);
                UserDetailSwitchLayerPosition(vecMoveLayer.x, false);
                if (m_UserDetailMessage1 != null)
                {
                    m_UserDetailMessage1.text = m_strDetailMsgUpper;
                }
                if (m_UserDetailMessage2 != null)
                {
                    m_UserDetailMessage2.text = m_strDetailMsgMiddle;
                }
                if (m_UserDetailMessage3 != null)
                {
                    m_UserDetailMessage3.text = m_strDetailMsgLower;
                }
            }
            else
            {
                UnityUtil.SetObjectEnabled(m_LayerObject[LAYER_USERDETAIL_ROOT], false);
            }
        }
        else
        {
            UnityUtil.SetObjectEnabled(m_LayerObject[LAYER_USERDETAIL_ROOT], false);
        }
    }
	/// <summary>
	/// Gates only the tap-to-switch handling in Update; the user-detail popup still responds.
	/// </summary>
	public void SetHeaderTouchActive(bool enable)
	{
		if (m_ActiveHeaderTouch != enable)
		{
			m_ActiveHeaderTouch = enable;
		}
	}
	
	/// <summary>
	/// Master values are stored in thousandths: an offsetX of 250 becomes 0.25 and a tiling of 1500
	/// becomes 1.5, used on both axes.
	/// </summary>
	void ChangeCutinUI(uint unID)
	{
		MasterDataParamChara Param = MasterDataUtil.GetCharaParamFromID(unID);
		if( (Param != null) && (m_CutinTexture != null))
		{
			m_CutinTexture.SetCharaID(Param.fix_id);

			Vector2 tmpOffset;
			tmpOffset.x = Param.img_cutin_mm_offsetX * 0.001f;
			tmpOffset.y = Param.img_cutin_mm_offsetY * 0.001f;
			Vector2 tmpTiling =new Vector2();
			tmpTiling.x = Param.img_cutin_mm_tiling * 0.001f;
			tmpTiling.y = tmpTiling.x;

			// Renderer.material gives this renderer its own material copy, so the offset and
			// tiling set below leave other users of the shared material as they are.
			Material tmpMaterial = m_CutinTexture.renderer.material;
			Texture objTexBase = Resources.Load("CardDM/Texture/alpha0") as Texture;

			tmpMaterial.SetTexture("_MainTex", objTexBase);
			tmpMaterial.SetTextureOffset("_MainTex", tmpOffset);
			tmpMaterial.SetTextureScale("_MainTex", tmpTiling);

		}
	}

	/// <summary>
	/// Blocks a switch when MainMenuManager is missing or reports control NG, server communication
	/// has not all finished, or either dialog manager has an active dialog; missing server or
	/// dialog managers do not block.
	/// </summary>
	private bool CheckSwitchRequest()
	{
		if (!Singleton<MainMenuManager>.HasInstance ||
			Singleton<MainMenuManager>.Instance.CheckMenuControlNG()) { return false; }
		if (Singleton<ServerDataManager>.HasInstance &&
			!Singleton<ServerDataManager>.Instance.ChkCommunicateFinishAll()) { return false; }
		if (Singleton<DialogManager>.HasInstance &&
			Singleton<DialogManager>.Instance.CheckDialogActive()) { return false; }
		if (Singleton<MainMenuDialogManager>.HasInstance &&
			Singleton<MainMenuDialogManager>.Instance.DialogActiveChk()) { return false; }
		return true;
	}
}
