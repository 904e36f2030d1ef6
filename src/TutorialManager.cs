/*
 * Runs the tutorial as a fixed table of groups and steps that SetupGroup builds at Awake, along
 * with two lookups: from each step to its group and from each step to its layout. A page arms a
 * group with TutorialGroupActive, which places the group's first step in m_TutorialStepNext.
 * TutorialStepStart then moves that step into m_TutorialStepWork and requests its layout, and
 * TutorialStepEnd asks the group for the following step or finishes the group and writes its bit
 * to the save. Layout switches go through a single pending request that Update retries, so
 * requests made before Start or during a busy switch are not lost.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアル管理
/// Each TUTORIAL_GROUP owns a list of steps run in order. A group is activated by the page that
/// guides it; its steps are started and ended by the pages (m_TutorialStepNext is the step to
/// start, m_TutorialStepWork the one running). Finished groups are kept as bits in the local
/// save (bit n = group n; int.MaxValue = all done). A step may show a layout: a message closed
/// by its button, the starter party pick, or a guide that stays up until the step ends.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	/// <summary>
	/// Each value is a slot index in the LayoutSwitchManager set up in Start, and MAX is the slot
	/// count given to SetLayoutMax. A new layout goes before MAX and needs its own
	/// SetLayoutSwitchFromName line.
	/// </summary>
	private enum TUTORIAL_LAYOUT
	{
		NONE = 0,			// 表示なし
		PARTY_SELECT,		// 初期パーティ選択
		CLOSE_ONLY,			// メッセージ（ボタン１つ）
		CLOSE_ONLY2,		// メッセージ（ボタン２つ）
		GUIDE,				// 操作案内（ステップ終了まで表示）
		MAX,
	}

	/// <summary>
	/// Joined with each layout prefab name in Start.
	/// </summary>
	private const string DATAPATH_TUTORIAL = "Prefab/Tutorial/";

	public TUTORIAL_STEP	m_TutorialStepWork		= TUTORIAL_STEP.STEP_EMPTY;		//!< 実行中のステップ
	public TUTORIAL_STEP	m_TutorialStepNext		= TUTORIAL_STEP.STEP_EMPTY;		//!< 次に開始するステップ
	/// <summary>
	/// Reset to BTN_NONE at every TutorialStepStart and read by TutorialStepEnd, where BTN_2 can
	/// divert the group to the step's NG course.
	/// </summary>
	public TUTORIAL_BTN		m_TutorialStepWorkInput	= TUTORIAL_BTN.BTN_NONE;		//!< レイアウトで押されたボタン
	/// <summary>
	/// Reset to 0 at every TutorialStepStart; nothing in this class reads it.
	/// </summary>
	public int				m_TutorialStepWorkCount	= 0;							//!< ステップ内の処理カウンタ

	/// <summary>
	/// One TutorialGroup per TUTORIAL_GROUP value, indexed by the enum value. The same index is the
	/// bit number used in the saved finish field.
	/// </summary>
	private TutorialGroup[]									m_Group			= new TutorialGroup[(int)TUTORIAL_GROUP.GROUP_MAX];
	/// <summary>
	/// Filled only by AddStep. STEP_EMPTY is never added, so a lookup with it fails; this is how
	/// start, end and clear calls ignore the empty step.
	/// </summary>
	private Dictionary<TUTORIAL_STEP, TUTORIAL_GROUP>		m_StepGroup		= new Dictionary<TUTORIAL_STEP, TUTORIAL_GROUP>();
	/// <summary>
	/// TutorialStepStart indexes this map directly. That cannot throw for a step already found in
	/// m_StepGroup, because AddStep writes both maps together.
	/// </summary>
	private Dictionary<TUTORIAL_STEP, TUTORIAL_LAYOUT>		m_StepLayout	= new Dictionary<TUTORIAL_STEP, TUTORIAL_LAYOUT>();

	private LayoutSwitchManager	m_Layout			= null;
	/// <summary>
	/// True from the start of a step whose layout is not NONE until TutorialLayoutClose runs.
	/// </summary>
	private bool				m_LayoutActive		= false;
	/// <summary>
	/// Layout index waiting to be switched to, or -1 for none. It holds only the latest request, so
	/// a newer request replaces one that has not yet been taken.
	/// </summary>
	private int					m_LayoutRequest		= -1;

	/// <summary>
	/// SetupGroup must run before TutorialStepRenew, because Renew walks m_Group. At this point
	/// m_Layout is still null, so Renew's layout request stays pending until Update can place it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		SetupGroup();
		TutorialStepRenew();
	}

	protected override void Start()
	{
		base.Start();

		// The layout manager is created here, so layout requests made before Start only wait in
		// m_LayoutRequest.
		m_Layout = gameObject.AddComponent<LayoutSwitchManager>();
		m_Layout.SetLayoutMax((int)TUTORIAL_LAYOUT.MAX);
		m_Layout.m_LayoutLayerMask = LayerMask.NameToLayer("TUTORIAL");	// チュートリアル用カメラのみが見る
		m_Layout.SetLayoutSwitchFromName((int)TUTORIAL_LAYOUT.NONE,			DATAPATH_TUTORIAL + "TutorialEmpty",		true, gameObject, typeof(MainMenuDialogSeqWait));
		m_Layout.SetLayoutSwitchFromName((int)TUTORIAL_LAYOUT.PARTY_SELECT,	DATAPATH_TUTORIAL + "TutorialPartySelect",	true, gameObject, typeof(TutorialUISeqPartySelect));
		m_Layout.SetLayoutSwitchFromName((int)TUTORIAL_LAYOUT.CLOSE_ONLY,	DATAPATH_TUTORIAL + "TutorialCloseOnly",	true, gameObject, typeof(TutorialUISeqCloseOnly));
		m_Layout.SetLayoutSwitchFromName((int)TUTORIAL_LAYOUT.CLOSE_ONLY2,	DATAPATH_TUTORIAL + "TutorialCloseOnly2",	true, gameObject, typeof(TutorialUISeqCloseOnly2));
		m_Layout.SetLayoutSwitchFromName((int)TUTORIAL_LAYOUT.GUIDE,		DATAPATH_TUTORIAL + "TutorialGuide",		true, gameObject, typeof(TutorialUISeqWait));
		// The first request is for the empty layout, so no step layout is up at launch.
		m_Layout.AddSwitchRequest((int)TUTORIAL_LAYOUT.NONE, true);

		// The save may not have been readable in Awake.
		TutorialStepRenew();
	}

	public void Update()
	{
		// Does nothing until Start has created the layout manager.
		if (m_Layout == null)
		{
			return;
		}
		if (!m_Layout.m_LayoutStartOK)
		{
			m_Layout.SetLayoutStartOK();
		}
		// A switch refused while another one runs is asked again until it is taken.
		if (m_LayoutRequest >= 0 && m_Layout.AddSwitchRequest(m_LayoutRequest, false))
		{
			// Cleared only once the manager accepts the switch; until then the same index is
			// offered again on each frame.
			m_LayoutRequest = -1;
		}
	}

	//================================================================
	//	全体
	//================================================================
	/// <summary>
	/// チュートリアル全終了（最後のグループまで終わった）
	/// </summary>
	public bool TutorialChkAllFinish()
	{
		// Reads only the last group's flag. Finishing that group sets every group's flag, and the
		// int.MaxValue it saves makes TutorialStepRenew restore all groups as finished.
		return m_Group[(int)TUTORIAL_GROUP.GROUP_MAINMENU_FINISH].m_GroupFinish;
	}

	/// <summary>
	/// スキップ選択済み
	/// </summary>
	public bool TutorialChkSkip()
	{
		// False when no save manager exists. Any nonzero stored value counts as skip chosen.
		return Singleton<LocalSaveManager>.HasInstance && Singleton<LocalSaveManager>.Instance.LoadFuncTutorialSkip() != 0;
	}

	/// <summary>
	/// スキップ適用：クエストと育成の案内を終了扱いにする（パーティ選択、スクラッチ、リネーム、終了は残す）
	/// </summary>
	public void TutorialSetSkip()
	{
		// Every other group goes through TutorialGroupFinish. That clears any of its running or
		// pending steps and saves its bit, one group at a time.
		for (int i = 0; i < (int)TUTORIAL_GROUP.GROUP_MAX; i++)
		{
			TUTORIAL_GROUP eGroup = (TUTORIAL_GROUP)i;
			if (eGroup == TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_SELECT
			|| eGroup == TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH
			|| eGroup == TUTORIAL_GROUP.GROUP_MAINMENU_RENAME
			|| eGroup == TUTORIAL_GROUP.GROUP_MAINMENU_FINISH)
			{
				continue;
			}
			TutorialGroupFinish(eGroup);
		}
	}

	/// <summary>
	/// セーブからグループの終了状態を読み直す（実行中の状態は捨てる）
	/// </summary>
	public void TutorialStepRenew()
	{
		// Bit i of the stored value gives group i's finish flag. For example, 5 (binary 101) marks
		// groups 0 and 2 finished, and int.MaxValue marks all of them. Every group is also set
		// inactive, so pages must call TutorialGroupActive again.
		int nFinishBF = LoadFinishBF();
		for (int i = 0; i < (int)TUTORIAL_GROUP.GROUP_MAX; i++)
		{
			m_Group[i].SetGroupActive(false);
			m_Group[i].SetGroupFinish((nFinishBF & (1 << i)) != 0);
		}
		// Any running or pending step is dropped and the empty layout is requested.
		m_TutorialStepWork = TUTORIAL_STEP.STEP_EMPTY;
		m_TutorialStepNext = TUTORIAL_STEP.STEP_EMPTY;
		LayoutRequest(TUTORIAL_LAYOUT.NONE);
	}

	//================================================================
	//	グループ
	//================================================================
	/// <summary>
	/// グループ開始：最初のステップが次のステップになる
	/// </summary>
	public void TutorialGroupActive(TUTORIAL_GROUP eGroup)
	{
		TutorialGroup cGroup = m_Group[(int)eGroup];
		// Changes the flag in memory only. The save keeps its bit, so a later TutorialStepRenew
		// brings back a saved finish.
		cGroup.SetGroupFinish(false);
		cGroup.SetGroupActive(true);
		TutorialStepParam cNext = cGroup.GetStepNext();
		// A group that yields no next step leaves m_TutorialStepNext as STEP_EMPTY.
		m_TutorialStepNext = (cNext != null) ? cNext.m_Step : TUTORIAL_STEP.STEP_EMPTY;
	}

	public bool TutorialChkGroupActive(TUTORIAL_GROUP eGroup)
	{
		return m_Group[(int)eGroup].m_GroupActive;
	}

	public bool TutorialChkGroupFinish(TUTORIAL_GROUP eGroup)
	{
		return m_Group[(int)eGroup].m_GroupFinish;
	}

	/// <summary>
	/// グループ終了（セーブする）。最後のグループが終わればチュートリアル全体が終わる
	/// </summary>
	public void TutorialGroupFinish(TUTORIAL_GROUP eGroup)
	{
		// Clears this group's running or pending step first, so its layout is closed before the
		// group is marked finished.
		StepClear(eGroup);
		m_Group[(int)eGroup].SetGroupFinish(true);
		if (eGroup == TUTORIAL_GROUP.GROUP_MAINMENU_FINISH)
		{
			for (int i = 0; i < (int)TUTORIAL_GROUP.GROUP_MAX; i++)
			{
				m_Group[i].SetGroupFinish(true);
			}
			// int.MaxValue sets bits 0 through 30, so a reload marks every group finished whatever
			// the group count.
			SaveFinishBF(int.MaxValue);
			return;
		}
		// ORs this group's bit into the stored value. For example, stored 2 and group 3 give 10.
		// With no save manager the load gives 0 and the save does nothing.
		SaveFinishBF(LoadFinishBF() | (1 << (int)eGroup));
	}

	/// <summary>
	/// グループを未実行に戻す（セーブは TutorialGroupRebootSave）
	/// </summary>
	public void TutorialGroupReboot(TUTORIAL_GROUP eGroup)
	{
		// Changes memory only. Without TutorialGroupRebootSave the stored bit stays set, and the
		// next TutorialStepRenew marks the group finished again.
		StepClear(eGroup);
		m_Group[(int)eGroup].SetGroupActive(false);
		m_Group[(int)eGroup].SetGroupFinish(false);
	}

	/// <summary>
	/// セーブ上のグループ終了を取り消す
	/// </summary>
	public void TutorialGroupRebootSave(TUTORIAL_GROUP eGroup)
	{
		// Clears one bit. For example, stored 14 (binary 1110) with group 2 becomes 10 (binary
		// 1010).
		SaveFinishBF(LoadFinishBF() & ~(1 << (int)eGroup));
	}

	//================================================================
	//	ステップ
	//================================================================
	/// <summary>
	/// ステップ開始：グループをそのステップへ進め、レイアウトを出す
	/// </summary>
	public void TutorialStepStart(TUTORIAL_STEP eStep)
	{
		TUTORIAL_GROUP eGroup;
		// A step not registered in SetupGroup is ignored without a log.
		if (!m_StepGroup.TryGetValue(eStep, out eGroup))
		{
			return;
		}
		TutorialGroup cGroup = m_Group[(int)eGroup];
		// The group must have been armed by TutorialGroupActive and not finished; otherwise
		// nothing changes and an error is logged.
		if (!cGroup.m_GroupActive || cGroup.m_GroupFinish)
		{
			Debug.LogError("Tutorial Step Start Group Not Active! - " + eStep + " , " + eGroup);
			return;
		}
		// If the group refuses the step, the current working state is left exactly as it was.
		if (!cGroup.SetStepNext(eStep))
		{
			return;
		}

		// Per-step state starts fresh: no pending step, no button pressed, counter at zero.
		m_TutorialStepWork		= eStep;
		m_TutorialStepNext		= TUTORIAL_STEP.STEP_EMPTY;
		m_TutorialStepWorkInput	= TUTORIAL_BTN.BTN_NONE;
		m_TutorialStepWorkCount	= 0;

		TUTORIAL_LAYOUT eLayout = m_StepLayout[eStep];
		// Steps registered with NONE leave the flag false, so TutorialLayoutActiveChk reports no
		// layout for them.
		m_LayoutActive = (eLayout != TUTORIAL_LAYOUT.NONE);
		LayoutRequest(eLayout);
	}

	/// <summary>
	/// ステップ終了：グループの次のステップへ（グループ最後ならグループ終了）
	/// Button 2 takes the step's NG course when it has one. Ending a step that is not running
	/// does nothing.
	/// </summary>
	public void TutorialStepEnd()
	{
		TUTORIAL_GROUP eGroup;
		// With no running step (STEP_EMPTY), this lookup fails and the call does nothing.
		if (!m_StepGroup.TryGetValue(m_TutorialStepWork, out eGroup))
		{
			return;
		}
		TutorialGroup cGroup = m_Group[(int)eGroup];
		TutorialStepParam cStep = cGroup.GetStepNow();
		// Also returns when the group has no current step, so a repeated end call is harmless.
		if (!cGroup.m_GroupActive || cGroup.m_GroupFinish || cStep == null)
		{
			return;
		}

		// Success is false only when button 2 was pressed and the step has an NG course; STEP_MAX
		// means it has none. For STEP_NEW_1400_START, button 2 therefore takes the course set up
		// with the once-more step.
		bool bSuccess = !(m_TutorialStepWorkInput == TUTORIAL_BTN.BTN_2 && cStep.m_IrregularNextStep_NG != TUTORIAL_STEP.STEP_MAX);
		cGroup.SetStepFinish(bSuccess);

		// The working and pending steps are emptied and the layout closed before deciding what
		// follows.
		m_TutorialStepWork = TUTORIAL_STEP.STEP_EMPTY;
		m_TutorialStepNext = TUTORIAL_STEP.STEP_EMPTY;
		TutorialLayoutClose();

		// SetStepFinish decides whether that was the group's last step. When it was, the finish is
		// saved; the StepClear inside TutorialGroupFinish then has nothing left to clear.
		if (cGroup.m_GroupFinish)
		{
			TutorialGroupFinish(eGroup);
			return;
		}
		// A saving step marks its group done in the save, so a restart does not run the rest.
		if ((cStep.m_StepStatus & TutorialStepParam.BF_SAVE) != 0)
		{
			SaveFinishBF(LoadFinishBF() | (1 << (int)eGroup));
		}
		// The group is asked for its next step after SetStepFinish, so an NG course chosen above
		// shows up here.
		TutorialStepParam cNext = cGroup.GetStepNext();
		if (cNext != null)
		{
			m_TutorialStepNext = cNext.m_Step;
		}
	}

	//================================================================
	//	レイアウト
	//================================================================
	/// <summary>
	/// ステップのレイアウト表示中
	/// </summary>
	public bool TutorialLayoutActiveChk()
	{
		return m_LayoutActive;
	}

	/// <summary>
	/// レイアウトを閉じる（ステップは続く）
	/// </summary>
	public void TutorialLayoutClose()
	{
		// Hides only the layout; m_TutorialStepWork is kept, so TutorialStepEnd still ends the
		// step normally.
		m_LayoutActive = false;
		LayoutRequest(TUTORIAL_LAYOUT.NONE);
	}

	//================================================================
	//	内部
	//================================================================
	private void LayoutRequest(TUTORIAL_LAYOUT eLayout)
	{
		// Tries the switch immediately. If the manager does not exist yet or refuses the switch,
		// the index stays pending for Update.
		m_LayoutRequest = (int)eLayout;
		if (m_Layout != null && m_Layout.AddSwitchRequest(m_LayoutRequest, false))
		{
			m_LayoutRequest = -1;
		}
	}

	// 指定グループの実行中・次のステップを外す
	private void StepClear(TUTORIAL_GROUP eGroup)
	{
		TUTORIAL_GROUP eStepGroup;
		// Clears the working or pending step only when it belongs to this group, so another
		// group's running step is untouched.
		if (m_StepGroup.TryGetValue(m_TutorialStepWork, out eStepGroup) && eStepGroup == eGroup)
		{
			m_TutorialStepWork = TUTORIAL_STEP.STEP_EMPTY;
			TutorialLayoutClose();
		}
		if (m_StepGroup.TryGetValue(m_TutorialStepNext, out eStepGroup) && eStepGroup == eGroup)
		{
			m_TutorialStepNext = TUTORIAL_STEP.STEP_EMPTY;
		}
	}

	private int LoadFinishBF()
	{
		if (!Singleton<LocalSaveManager>.HasInstance)
		{
			// With no save manager every group reads as unfinished.
			return 0;
		}
		return Singleton<LocalSaveManager>.Instance.LoadFuncTutorialGroup();
	}

	private void SaveFinishBF(int nFinishBF)
	{
		if (Singleton<LocalSaveManager>.HasInstance)
		{
			Singleton<LocalSaveManager>.Instance.SaveFuncTutorialGroup(nFinishBF);
		}
	}

	private void AddStep(TUTORIAL_GROUP eGroup, TUTORIAL_STEP eStep, TUTORIAL_LAYOUT eLayout, uint unStepBF = TutorialStepParam.BF_NONE)
	{
		// The order of AddStep calls for a group is that group's step order.
		m_Group[(int)eGroup].AddStepParam(eStep, unStepBF);
		m_StepGroup[eStep] = eGroup;
		m_StepLayout[eStep] = eLayout;
	}

	/// <summary>
	/// グループとステップの登録（グループ番号が優先度）
	/// </summary>
	private void SetupGroup()
	{
		for (int i = 0; i < (int)TUTORIAL_GROUP.GROUP_MAX; i++)
		{
			m_Group[i] = new TutorialGroup((TUTORIAL_GROUP)i, (uint)i);
		}

		// Short aliases that keep the step table below in aligned columns.
		const TUTORIAL_LAYOUT N = TUTORIAL_LAYOUT.NONE;
		const TUTORIAL_LAYOUT P = TUTORIAL_LAYOUT.PARTY_SELECT;
		const TUTORIAL_LAYOUT C = TUTORIAL_LAYOUT.CLOSE_ONLY;
		const TUTORIAL_LAYOUT C2 = TUTORIAL_LAYOUT.CLOSE_ONLY2;
		const TUTORIAL_LAYOUT G = TUTORIAL_LAYOUT.GUIDE;

		// メインメニュー パーティー選択
		TUTORIAL_GROUP g = TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_SELECT;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_0000_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_0000_00_PARTY_MSG,			C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_0010_00_PARTY_SELECT,			P);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_0020_00_QUEST_START,			N);

		// メインメニュー パーティー編成
		g = TUTORIAL_GROUP.GROUP_MAINMENU_PARTY_FORM;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5000_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5000_10_GO_FORM_TAP,			G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5010_00_FORM_BASE_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5010_10_FORM_BASE_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5010_20_FORM_BASE_ASSIGN,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5010_30_FORM_BASE_FIX,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5020_00_FORM_FINISH_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5020_10_FORM_FINISH_TAP,		G);

		// メインメニュー 強化合成
		g = TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_BLEND;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5100_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5110_10_BUILD_BASE_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5110_20_BUILD_BASE_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5120_00_BUILD_PARTS_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5120_10_BUILD_PARTS_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5130_00_BUILD_GO_FRIEND_MSG,	C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5130_10_BUILD_GO_FRIEND_TAP,	G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5140_00_BUILD_FRIEND_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5140_10_BUILD_FRIEND_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5140_20_BUILD_FRIEND_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5150_00_BUILD_FRIEND_FIX,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5160_00_FINISH,				G);

		// メインメニュー 進化合成
		g = TUTORIAL_GROUP.GROUP_MAINMENU_UNIT_EVOL;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5200_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5200_10_GO_EVOL_TAP,			G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5200_15_GO_EVOL_MSG,			C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5200_20_GO_EVOL_TAP,			G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5210_00_EVOL_BASE_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5210_10_EVOL_BASE_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5210_20_EVOL_BASE_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5220_00_EVOL_PARTS_PRESENT,	C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5230_00_EVOL_GO_FRIEND_MSG,	C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5230_10_EVOL_GO_FRIEND_TAP,	G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5240_00_EVOL_FRIEND_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5240_10_EVOL_FRIEND_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5240_20_EVOL_FRIEND_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5240_30_EVOL_FRIEND_FIX,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5250_00_EVOL_QUEST_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5250_10_EVOL_QUEST_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5260_00_EVOL_QUEST_START_MSG,	C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5260_10_EVOL_QUEST_START_TAP,	G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_5270_00_FINISH,				G);

		// メインメニュー スクラッチ（7100_START からは 7110 へ、スキップ時は 7100_00_..._TUTORIALSKIP から）
		g = TUTORIAL_GROUP.GROUP_MAINMENU_SCRATCH;
		// The skip entry 7100_00_..._TUTORIALSKIP is registered among the normal steps. How it is
		// reached is set by the irregular course below and by the pages that start it.
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7100_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7100_00_GO_SCRATCH_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7100_10_GO_SCRATCH_MSG,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7100_00_GO_SCRATCH_MSG_TUTORIALSKIP, C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7110_00_SCRATCH_MSG,			C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7110_10_SCRATCH_TAP,			G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7110_20_SCRATCH_FIX,			G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7120_00_SCRATCH_PLAY_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7120_10_SCRATCH_PLAY_TAP,		G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7120_20_SCRATCH_PLAY_ANS,		G, TutorialStepParam.BF_SAVE);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7130_00_SCRATCH_RESULT_MSG,	C);
		m_Group[(int)g].SetIrregularNextStep(TUTORIAL_STEP.STEP_NEW_7100_START, TUTORIAL_STEP.STEP_NEW_7110_00_SCRATCH_MSG, TUTORIAL_STEP.STEP_NEW_7100_00_GO_SCRATCH_MSG);

		// メインメニュー リネーム
		g = TUTORIAL_GROUP.GROUP_MAINMENU_RENAME;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7200_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7210_00_RENAME_MSG,			C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7210_10_RENAME_INPUT,			G);

		// チュートリアル終了（クエスト出発まで）
		g = TUTORIAL_GROUP.GROUP_MAINMENU_FINISH;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_10_TAP,					G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_20_TAP,					G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_30_TAP,					G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_40_TAP,					G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_50_TAP,					G);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_50_10_TAP,				G);
		// This step shows no layout, so nothing tutorial-related is drawn between 9000_50_10 and
		// 9000_80.
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_70_TAP,					N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_9000_80_TAP,					G);

		// クエスト１
		g = TUTORIAL_GROUP.GROUP_INGAME_QUESTIN;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1000_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1000_10_GO_KEY_MOVE,			N);
		g = TUTORIAL_GROUP.GROUP_INGAME_FIRSTSTEP;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1005_START,					N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1005_00_FIRSTSTEP_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1005_10_FIRSTSTEP_MOVE,		N);
		// Single-step groups are registered inline without reassigning g.
		AddStep(TUTORIAL_GROUP.GROUP_INGAME_KEY,	TUTORIAL_STEP.STEP_NEW_1010_START, C);
		AddStep(TUTORIAL_GROUP.GROUP_INGAME_KEY_00,	TUTORIAL_STEP.STEP_NEW_1011_START, C);
		g = TUTORIAL_GROUP.GROUP_INGAME_DOOR;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1020_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1020_10_TAP_BOSS_TAP,			N);
		g = TUTORIAL_GROUP.GROUP_INGAME_ITEM;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1100_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1100_10_SP_MSG,				C);
		// This group's only step has no layout.
		AddStep(TUTORIAL_GROUP.GROUP_INGAME_NONE,	TUTORIAL_STEP.STEP_NEW_1150_START, N);
		g = TUTORIAL_GROUP.GROUP_INGAME_BATTLE;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1200_START,					N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1200_00_DEMO_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1200_05_DEMO_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1200_10_DEMO_PLAY,			N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1210_00_DEMO_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1210_00_DEMO_MSG2,			C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1220_00_PLAY_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1220_10_PLAY_MSG_MINI,		N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1230_00_NG_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1240_00_OK_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1250_00_FREE_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1250_10_FREE_MSG_MINI,		N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1260_00_SUCCESS,				C);
		g = TUTORIAL_GROUP.GROUP_INGAME_BATTLE_BOSS;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1300_START,					N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1300_00_FREE_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1300_10_FREE_MSG_MINI,		N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1310_00_HEAL_MSG_ADD_PANEL,	C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1320_00_HEAL_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1320_10_HEAL_MSG_MINI,		N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1330_00_HEAL_NG_MSG,			C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1340_00_HEAL_OK_MSG,			C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1340_10_ACTIVESKILL_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1340_20_ACTIVESKILL_SELECT,	N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1340_30_ACTIVESKILL_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1340_40_ACTIVESKILL_SELECT,	N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1340_45_ACTIVESKILL_WAIT,		N);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1340_50_ACTIVESKILL_MSG,		C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1340_60_BOOST_MSG,			C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1350_00_FREE_MSG_MINI,		N);
		// Button 1 ends the quest, button 2 plays once more.
		g = TUTORIAL_GROUP.GROUP_INGAME_QUESTOUT;
		// Uses the two-button layout so the player can choose; the two follow-up steps show
		// one-button messages.
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1400_START,					C2);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1400_10_QUEST_END_ONCEMORE,	C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1400_20_QUEST_END_FINISH,		C);
		m_Group[(int)g].SetIrregularNextStep(TUTORIAL_STEP.STEP_NEW_1400_START, TUTORIAL_STEP.STEP_NEW_1400_20_QUEST_END_FINISH, TUTORIAL_STEP.STEP_NEW_1400_10_QUEST_END_ONCEMORE);
		g = TUTORIAL_GROUP.GROUP_INGAME_GAMEOVER;
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1500_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_1500_10_FREE_CONTINUE_MSG,	C);

		// クエスト２
		g = TUTORIAL_GROUP.GROUP_INGAME_EVOL;
		// Both the 6000 and 7000 steps belong to GROUP_INGAME_EVOL and run in this order.
		AddStep(g, TUTORIAL_STEP.STEP_NEW_6000_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_6000_10_EVOL_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7000_START,					C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7000_10_EVOL_MSG,				C);
		AddStep(g, TUTORIAL_STEP.STEP_NEW_7000_20_EVOL_MSG,				C);
	}
}
