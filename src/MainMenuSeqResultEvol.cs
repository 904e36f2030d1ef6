/*
 * Shows the evolution result. When the page is shown, PageSwitchSetting sets captions and looks up
 * the evolved unit by the static unique id that the result-send page filled in. It also draws the
 * pre-evolution base unit. Update then runs a three-step state machine. The first ready frame
 * swaps in the evolved chara and plays the switch animation and sound. The animation ending, or a
 * touch, moves to waiting, and a later touch requests the quest result info page.
 */
using UnityEngine;

//----------------------------------------------------------------------------
//	MainMenu : SEQ : ResultEvol
//	進化クエストの結果：進化前のキャラから進化後のキャラへ切り替えて見せ、タッチでクエスト結果へ
//----------------------------------------------------------------------------
public class MainMenuSeqResultEvol : MainMenuSeq
{
	/// <summary>進化後のユニット（ResultServerSend が進化クエストの結果から入れる）</summary>
	public static long		s_EvolUnitUniqueID = 0;

	private const int		STEP_BEFORE		= 0;	// 進化前を表示中
	private const int		STEP_SWITCH		= 1;	// 切り替え演出中
	private const int		STEP_AFTER		= 2;	// 進化後を表示：タッチ待ち

	/// <summary>
	/// Reset to STEP_BEFORE on each showing, so a repeat visit starts again from the pre-evolution
	/// display.
	/// </summary>
	private int				m_Step = STEP_BEFORE;
	private GameObject		m_CharaIcon = null;
	private GameObject		m_CharaName = null;
	private AnimationClipResultEvol m_Animation = null;
	private MasterDataParamChara m_CharaAfter = null;

	protected override void Start()
	{
		base.Start();
		m_ResumePatchUpdateRequest = false;
		m_CharaIcon = UnityUtil.GetChildNode(gameObject, "CharaIcon");
		m_CharaName = UnityUtil.GetChildNode(gameObject, "CharaName");
		m_Animation = gameObject.GetComponent<AnimationClipResultEvol>();
	}

	private void Update()
	{
		if (PageSwitchUpdate() == false)
		{
			return;
		}

		// Read once per frame; in STEP_SWITCH a touch only skips to STEP_AFTER, so leaving the
		// page needs another touch on a later frame.
		bool bTouch = (Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger);
		switch (m_Step)
		{
			case STEP_BEFORE:
				// 進化後に切り替え
				SetChara(m_CharaAfter);
				if (m_Animation != null)
				{
					m_Animation.PlayAnimation(AnimationClipResultEvol.EVOL_ANIM.CHARA_SWITCH_AFTER);
				}
				SoundUtil.PlaySE(SEID.SE_MM_D10_EVOLVE_COMP);
				m_Step = STEP_SWITCH;
				break;

			case STEP_SWITCH:
				// Advances when there is no animation component, the animation has stopped, or the
				// player touched to skip.
				if (m_Animation == null || !m_Animation.ChkAnimationPlaying() || bTouch)
				{
					m_Step = STEP_AFTER;
				}
				break;

			case STEP_AFTER:
				if (bTouch)
				{
					SoundUtil.PlaySE(SEID.SE_MENU_OK);
					Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_RESULT_INFO);
				}
				break;
		}
	}

	private void SetChara(MasterDataParamChara cChara)
	{
		// A null chara is passed straight to the icon helper and gives an empty name label.
		MainMenuPartsCharaIcon.StatSetObjectIconAlpha(m_CharaIcon, cChara);
		UnityUtil.SetUILabelValue(m_CharaName, (cChara != null) ? cChara.name : string.Empty);
	}

	protected override void PageSwitchSetting(bool bActive, bool bBack)
	{
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == false)
		{
			return;
		}

		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_EVOLVE, GameTextUtil.GetText("CAPTION_SUB_MSG_UNIT_EVOLVE"));
		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_RESULT"));

		//	進化前：クエストに連れて行ったベースユニット　進化後：結果で受け取ったユニット
		ServerDataDefine.PacketStructUnit cAfter = Singleton<UserDataAdmin>.Instance.SearchChara(s_EvolUnitUniqueID);
		// If the unique id is not found in user data, m_CharaAfter stays null and the
		// after-display shows an empty name.
		m_CharaAfter = (cAfter != null) ? MasterDataUtil.GetCharaParamFromID(cAfter.id) : null;
		SetChara((MainMenuParam.m_EvolQuestUnitBase != null) ? MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_EvolQuestUnitBase.id) : null);
		m_Step = STEP_BEFORE;
	}
}
