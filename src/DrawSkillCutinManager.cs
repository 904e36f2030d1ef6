/*
 * Queues skill banner requests into a fixed pool of parameter slots and plays them one at a time
 * through a pool of three banner objects, while driving DrawCharaCutinManager's character cut-ins
 * around them. Callers fill slots through the SetSkillCutin overloads or the static SkillCutin
 * helpers, which build a BattleSkillActivity; each returns the slot index, or -1 when no slot is
 * free. CutinStart2 starts the sequence, Update shows the slot at m_SkillCutinAccessNew whenever
 * m_SkillCutinNextOK is set, and CutinStart releases the next one. Callers poll progress by slot
 * id through the ChkCutin methods, and ClrSkillCutin returns every slot, banner and index to its
 * initial state.
 */
using System;

using UnityEngine;

public class DrawSkillCutinManager : Singleton<DrawSkillCutinManager>
{
	/// <summary>
	/// Number of banner objects instantiated in Start.
	/// </summary>
	private const int CUTIN_OBJECT_NUM = 3;
	/// <summary>
	/// Size of the parameter pool. Start gives each slot an id equal to its index, so the handle
	/// returned by SetSkillCutin is also the id the ChkCutin methods search for.
	/// </summary>
	private const int CUTIN_PARAM_NUM = 150;
	private const int ERROR_CODE_NOBLANK = -1;
	/// <summary>
	/// Owner of the character whose base cut-in was last opened. At -1, a request with owner 0..4
	/// and no link unit always opens a new base cut-in.
	/// </summary>
	public int m_SkillOwnerNow = -1;
	/// <summary>
	/// Set by CutinStart2. Cleared by Update once every banner has finished and
	/// DrawCharaCutinManager is idle, or by ClrSkillCutin.
	/// </summary>
	private bool m_SkillCutinRunning;
	/// <summary>
	/// Gate for Update. A banner starts only while this is true, and it is cleared as soon as one
	/// starts, so each CutinStart or CutinStart2 call lets exactly one banner begin.
	/// </summary>
	public bool m_SkillCutinNextOK;
	/// <summary>
	/// Index of the slot Update tries to show next. Because GetBlankCutinParam fills the lowest
	/// free slot, this walks requests in the order they were queued.
	/// </summary>
	public int m_SkillCutinAccessNew;
	/// <summary>
	/// Read cursor for CutinExec. It advances independently of m_SkillCutinAccessNew.
	/// </summary>
	public int m_SkillCutinAccessExec;
	public int m_SkillCutinActivityInput;
	/// <summary>
	/// Set when Update decides a banner may start this frame. It is cleared only after a banner
	/// object actually starts, so it stays set when all three banners are busy.
	/// </summary>
	public bool m_SkillCutinStart;
	/// <summary>
	/// Set by Update when the banners have finished but DrawCharaCutinManager is still running and
	/// the current slot has a link unit. It forces the next pass into the link branch.
	/// </summary>
	public bool m_SkillLinkCutin;
	/// <summary>
	/// Indices of base and link objects inside DrawCharaCutinManager, with -1 meaning none. The
	/// Prev values are kept so the old object can be told to play its exit animation after a new
	/// one opens.
	/// </summary>
	public int m_CharaCutinBaseObjPrev = -1;
	public int m_CharaCutinBaseObjNow = -1;
	public int m_CharaCutinLinkObjPrev = -1;
	public int m_CharaCutinLinkObjNow = -1;
	public CutinObject[] m_acCutinObject;
	public CutinParam[] m_acCutinParam;
	public bool isRunning
	{
		get { return this.m_SkillCutinRunning; }
	}
	/// <summary>
	/// Builds three hidden banner objects from the scene's cut-in prefab and 150 reset parameter
	/// slots. A slot or banner must exist before anything else in this class indexes the arrays.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.m_acCutinObject = new CutinObject[CUTIN_OBJECT_NUM];
		for (int i = 0; i < this.m_acCutinObject.Length; i++)
		{
			this.m_acCutinObject[i] = new CutinObject();
			CutinObject cutinObject = this.m_acCutinObject[i];
			if (cutinObject == null)
			{
				Debug.LogError("Error : new CutinObject()");
			}
			else
			{
				// Each banner gets its own prefab instance, so up to three banners can be
				// animating at once.
				GameObject cutin_obj = UnityEngine.Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_GameObjSkillCutin) as GameObject;
				cutinObject.Setup(cutin_obj);
				cutinObject.DrawEnable(false, false);
			}
		}
		this.m_acCutinParam = new CutinParam[CUTIN_PARAM_NUM];
		for (int j = 0; j < this.m_acCutinParam.Length; j++)
		{
			this.m_acCutinParam[j] = new CutinParam();
			this.m_acCutinParam[j].id = j;
			this.m_acCutinParam[j].ResetParam();
		}
		this.m_SkillCutinActivityInput = 0;
	}
	/// <summary>
	/// Drops the banner wrapper references. Parameter slots are left as they are.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (this.m_acCutinObject != null)
		{
			for (int i = 0; i < this.m_acCutinObject.Length; i++)
			{
				this.m_acCutinObject[i] = null;
			}
			this.m_acCutinObject = null;
		}
	}
	/// <summary>
	/// Linear scan for the lowest slot not in use, returning -1 when all 150 are taken. Within this
	/// class slots are freed only through ResetCutinParam, so successive requests land in slots 0,
	/// 1, 2 and so on.
	/// </summary>
	private int GetBlankCutinParam()
	{
		int result = -1;
		for (int i = 0; i < this.m_acCutinParam.Length; i++)
		{
			if (this.m_acCutinParam[i] != null)
			{
				if (!this.m_acCutinParam[i].isUsing)
				{
					result = i;
					break;
				}
			}
		}
		return result;
	}
	private void ResetCutinParam()
	{
		for (int i = 0; i < this.m_acCutinParam.Length; i++)
		{
			if (this.m_acCutinParam[i] != null)
			{
				this.m_acCutinParam[i].ResetParam();
			}
		}
	}
	/// <summary>
	/// Returns the first idle banner and makes it visible before the caller assigns its parameters.
	/// Returns -1 when all three are busy.
	/// </summary>
	private int GetBlankCutinObject()
	{
		for (int i = 0; i < this.m_acCutinObject.Length; i++)
		{
			if (this.m_acCutinObject[i] != null)
			{
				if (!this.m_acCutinObject[i].isUsing)
				{
					this.m_acCutinObject[i].DrawEnable(true, false);
					return i;
				}
			}
		}
		return -1;
	}
	/// <summary>
	/// Out-of-range or idle indices are ignored. An active banner is hidden, its animation stopped,
	/// then its parameters reset.
	/// </summary>
	private void ReleaseCutinObject(int nIdx)
	{
		if (nIdx < 0 || nIdx >= this.m_acCutinObject.Length)
		{
			return;
		}
		if (!this.m_acCutinObject[nIdx].isUsing)
		{
			return;
		}
		this.m_acCutinObject[nIdx].DrawEnable(false, false);
		this.m_acCutinObject[nIdx].StopAnim();
		this.m_acCutinObject[nIdx].ResetParam();
	}
	private void ResetCutinObject()
	{
		for (int i = 0; i < this.m_acCutinObject.Length; i++)
		{
			this.ReleaseCutinObject(i);
		}
	}
	/// <summary>
	/// Queues every non-null activity and writes its slot index, or -1 when the pool is full, into
	/// the same position of m_SkillCutinIDArray. Null entries leave that position untouched, and
	/// the result is true even if some slots failed.
	/// </summary>
	public bool SetSkillCutin(SkillRequestParam skillRequest)
	{
		if (skillRequest == null || skillRequest.m_SkillActivityArray == null)
		{
			Debug.LogError("SkillActivity Is None!");
			return false;
		}
		BattleSkillActivity[] m_SkillActivityArray = skillRequest.m_SkillActivityArray;
		for (int i = 0; i < m_SkillActivityArray.Length; i++)
		{
			if (m_SkillActivityArray[i] != null)
			{
				skillRequest.m_SkillCutinIDArray[i] = this.SetSkillCutin(m_SkillActivityArray[i]);
			}
		}
		return true;
	}
	/// <summary>
	/// Resolves text, owner, element, animation type and link unit from the activity before
	/// reserving a slot. Returns the slot index, or -1 when the pool is full.
	/// </summary>
	public int SetSkillCutin(BattleSkillActivity cBattleSkillActivity)
	{
		if (cBattleSkillActivity == null)
		{
			Debug.LogError("SkillActivity Is None!");
			return -1;
		}
		string text_main = this.Activity_getMainText(cBattleSkillActivity);
		string text_sub = this.Activity_getSubText(cBattleSkillActivity);
		int owner = this.Activity_getOwner(cBattleSkillActivity);
		int element = this.Activity_getElement(cBattleSkillActivity);
		int anim_type = this.Activity_getAnimType(cBattleSkillActivity);
		uint cutinLinkUnitID = CharaLinkUtil.GetCutinLinkUnitID(cBattleSkillActivity);
		int blankCutinParam = this.GetBlankCutinParam();
		if (blankCutinParam == -1)
		{
			return -1;
		}
		this.m_acCutinParam[blankCutinParam].SetupParam(text_main, text_sub, owner, element, anim_type, cutinLinkUnitID);
		return blankCutinParam;
	}
	/// <summary>
	/// Queues raw values with link unit 0, so Update never routes this request into the link
	/// branch.
	/// </summary>
	public int SetSkillCutin(string text_main, string text_sub, int owner, int element, int anim_type)
	{
		int blankCutinParam = this.GetBlankCutinParam();
		if (blankCutinParam == -1)
		{
			return -1;
		}
		this.m_acCutinParam[blankCutinParam].SetupParam(text_main, text_sub, owner, element, anim_type, 0u);
		return blankCutinParam;
	}
	/// <summary>
	/// Copies an existing parameter set into a fresh slot. Returns -1 for null input or a full
	/// pool.
	/// </summary>
	public int SetSkillCutin(CutinParam cutin_param)
	{
		if (cutin_param == null)
		{
			return -1;
		}
		int blankCutinParam = this.GetBlankCutinParam();
		if (blankCutinParam == -1)
		{
			return -1;
		}
		this.m_acCutinParam[blankCutinParam].SetupParam(cutin_param);
		return blankCutinParam;
	}
	/// <summary>
	/// Opens the gate and moves the display cursor on. For example, after slot 0 has been shown,
	/// this makes Update show slot 1.
	/// </summary>
	public void CutinStart()
	{
		this.m_SkillCutinNextOK = true;
		this.m_SkillCutinAccessNew++;
	}
	/// <summary>
	/// Marks the slot at the exec cursor as executed, which ChkCutinExec reports, then moves the
	/// cursor on.
	/// </summary>
	public void CutinExec()
	{
		this.m_acCutinParam[this.m_SkillCutinAccessExec].m_SkillExec = true;
		this.m_SkillCutinAccessExec++;
	}
	/// <summary>
	/// Starts the sequence without moving the cursor, so the first banner shown is the slot at the
	/// current m_SkillCutinAccessNew (0 after ClrSkillCutin).
	/// </summary>
	public void CutinStart2()
	{
		this.m_SkillCutinRunning = true;
		this.m_SkillCutinNextOK = true;
	}
	/// <summary>
	/// Per frame while running: pick the slot under the cursor, open a base or link character
	/// cut-in if the owner or link changed, start a banner, and close character cut-ins that are no
	/// longer needed. Every frame it also hides finished banners and decides whether the sequence
	/// has ended.
	/// </summary>
	public void Update()
	{
		DrawCharaCutinManager instance = Singleton<DrawCharaCutinManager>.Instance;
		if (instance == null)
		{
			Debug.LogError("DrawCharaCutinManager Is None!");
		}
		else
		{
			CutinParam cutinParam = null;
			CutinObject cutinObject = null;
			int num = -1;
			bool flag = false;
			bool flag2 = false;
			int m_SkillCutinAccessNew = this.m_SkillCutinAccessNew;
			if (this.m_SkillCutinRunning)
			{
				// Counts used slots. Used slots sit at indices 0..count-1, so a cursor below the
				// count points at a filled slot. For example, with slots 0..2 used the count is 3,
				// and a cursor at 3 yields no slot, which triggers the closing step below.
				int num2 = 0;
				for (int i = 0; i < this.m_acCutinParam.Length; i++)
				{
					if (this.m_acCutinParam[i].isUsing)
					{
						num2++;
					}
				}
				if (m_SkillCutinAccessNew < num2)
				{
					cutinParam = this.m_acCutinParam[m_SkillCutinAccessNew];
					if (!cutinParam.isUsing)
					{
						cutinParam = null;
					}
				}
				else
				{
					cutinParam = null;
				}
				if (cutinParam != null && this.m_SkillCutinNextOK)
				{
					// A new owner without a link unit opens a base character cut-in for that owner
					// and clears any pending link request.
					if (cutinParam.owner != this.m_SkillOwnerNow && cutinParam.linkUnitID == 0u)
					{
						this.m_CharaCutinBaseObjPrev = this.m_CharaCutinBaseObjNow;
						this.m_CharaCutinBaseObjNow = instance.SetBlankCutinBaseObject();
						// With no free base object, the previous index is restored and Update
						// returns for the whole frame. Because the gate is still open, the same
						// slot is retried next frame.
						if (this.m_CharaCutinBaseObjNow == -1)
						{
							this.m_CharaCutinBaseObjNow = this.m_CharaCutinBaseObjPrev;
							return;
						}
						instance.SetCharaCutinBase(cutinParam.owner);
						instance.CutinStartBase();
						this.m_SkillOwnerNow = cutinParam.owner;
						this.m_SkillLinkCutin = false;
						flag = true;
						this.m_SkillCutinStart = true;
					}
					else if (this.m_SkillLinkCutin || (cutinParam.owner != this.m_SkillOwnerNow && cutinParam.linkUnitID != 0u))
					{
						this.m_CharaCutinLinkObjPrev = this.m_CharaCutinLinkObjNow;
						this.m_CharaCutinLinkObjNow = instance.SetBlankCutinLinkObject();
						if (this.m_CharaCutinLinkObjNow == -1)
						{
							this.m_CharaCutinLinkObjNow = this.m_CharaCutinLinkObjPrev;
							return;
						}
						instance.SetCharaCutinLink(cutinParam.linkUnitID);
						instance.CutinStartLink();
						this.m_SkillLinkCutin = false;
						flag2 = true;
						this.m_SkillCutinStart = true;
					}
					else if (cutinParam.owner == this.m_SkillOwnerNow && cutinParam.linkUnitID == 0u)
					{
						this.m_SkillCutinStart = true;
					}
					if (this.m_SkillCutinStart)
					{
						// Fetching a banner also makes it visible. The gate closes only when the
						// animation has really started.
						num = this.GetBlankCutinObject();
						if (num != -1)
						{
							cutinObject = this.m_acCutinObject[num];
							if (cutinObject != null)
							{
								cutinObject.SetCutinParam(cutinParam);
								cutinObject.StartAnim();
								this.m_SkillCutinNextOK = false;
								this.m_SkillCutinStart = false;
							}
							else
							{
								Debug.LogError("cutin_object : access error");
							}
						}
						else
						{
							Debug.LogError("no blank cutin_object");
						}
					}
				}
				// Nothing is left to show but character cut-ins are open, so both are given their
				// exit animations (1 for base, 5 for link) and forgotten.
				if ((cutinParam == null && this.m_CharaCutinBaseObjNow != -1) || (cutinParam == null && this.m_CharaCutinLinkObjNow != -1))
				{
					instance.SetCutinBaseObjAnimTypeStart(this.m_CharaCutinBaseObjNow, 1);
					instance.SetCutinLinkObjAnimTypeStart(this.m_CharaCutinLinkObjNow, 5);
					this.m_CharaCutinBaseObjNow = -1;
					this.m_CharaCutinLinkObjNow = -1;
				}
				else if (flag)
				{
					// A base cut-in was opened this frame, so the previous base and the current
					// link object play their exit animations.
					instance.SetCutinBaseObjAnimTypeStart(this.m_CharaCutinBaseObjPrev, 1);
					instance.SetCutinLinkObjAnimTypeStart(this.m_CharaCutinLinkObjNow, 5);
				}
				else if (flag2)
				{
					// A link cut-in was opened this frame, so the previous link object plays its
					// exit animation.
					instance.SetCutinLinkObjAnimTypeStart(this.m_CharaCutinLinkObjPrev, 5);
				}
			}
			// Stays true only if no banner in use is still mid-animation. Banners whose animation
			// has both started and ended are hidden here every frame.
			bool flag3 = true;
			for (int j = 0; j < this.m_acCutinObject.Length; j++)
			{
				if (this.m_acCutinObject[j] != null)
				{
					if (this.m_acCutinObject[j].isUsing)
					{
						if (this.m_acCutinObject[j].animStart && this.m_acCutinObject[j].animEnd)
						{
							this.m_acCutinObject[j].DrawEnable(false, false);
						}
						else
						{
							flag3 = false;
						}
					}
				}
			}
			// Once every banner has finished, the sequence ends if DrawCharaCutinManager is idle.
			// Otherwise a link-unit slot under the cursor raises m_SkillLinkCutin for the next
			// frame.
			if (flag3)
			{
				if (!instance.isRunning)
				{
					this.m_SkillCutinRunning = false;
				}
				else if (cutinParam != null && cutinParam.linkUnitID != 0u && !this.m_SkillLinkCutin)
				{
					this.m_SkillLinkCutin = true;
				}
			}
		}
	}
	/// <summary>
	/// Returns every slot and banner to idle, resets all cursors and indices to their start values,
	/// and clears DrawCharaCutinManager. Within this class this is how slots become reusable.
	/// </summary>
	public void ClrSkillCutin()
	{
		this.ResetCutinParam();
		this.ResetCutinObject();
		this.m_SkillCutinRunning = false;
		this.m_SkillCutinNextOK = false;
		this.m_SkillCutinAccessExec = 0;
		this.m_SkillCutinAccessNew = 0;
		this.m_SkillOwnerNow = -1;
		this.m_SkillCutinStart = false;
		this.m_SkillLinkCutin = false;
		this.m_CharaCutinBaseObjPrev = -1;
		this.m_CharaCutinBaseObjNow = -1;
		this.m_CharaCutinLinkObjPrev = -1;
		this.m_CharaCutinLinkObjNow = -1;
		DrawCharaCutinManager instance = Singleton<DrawCharaCutinManager>.Instance;
		instance.ClrCutin();
	}
	/// <summary>
	/// Reports whether the banner for the used slot with this id has started. Returns false for
	/// free or unknown ids.
	/// </summary>
	public bool ChkCutinStart(int id)
	{
		bool result = false;
		for (int i = 0; i < this.m_acCutinParam.Length; i++)
		{
			if (this.m_acCutinParam[i] != null)
			{
				if (this.m_acCutinParam[i].isUsing)
				{
					if (this.m_acCutinParam[i].id == id)
					{
						result = this.m_acCutinParam[i].m_animStart;
						break;
					}
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Reports whether CutinExec has reached the used slot with this id. Returns false for free or
	/// unknown ids.
	/// </summary>
	public bool ChkCutinExec(int id)
	{
		bool result = false;
		for (int i = 0; i < this.m_acCutinParam.Length; i++)
		{
			if (this.m_acCutinParam[i] != null)
			{
				if (this.m_acCutinParam[i].isUsing)
				{
					if (this.m_acCutinParam[i].id == id)
					{
						result = this.m_acCutinParam[i].m_SkillExec;
						break;
					}
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Reports whether the banner for the used slot with this id has ended. Returns false for free
	/// or unknown ids.
	/// </summary>
	public bool ChkCutinEnd(int id)
	{
		bool result = false;
		for (int i = 0; i < this.m_acCutinParam.Length; i++)
		{
			if (this.m_acCutinParam[i] != null)
			{
				if (this.m_acCutinParam[i].isUsing)
				{
					if (this.m_acCutinParam[i].id == id)
					{
						result = this.m_acCutinParam[i].m_animEnd;
						break;
					}
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Queues the leader skill of party member 0..4 as an eLEADER request. Returns -1 when the
	/// index is out of range, party or master data is missing, or the leader skill is not found.
	/// </summary>
	public static int SkillCutinLeader(int charaIdx)
	{
		BattleSkillActivity battleSkillActivity = new BattleSkillActivity();
		if (battleSkillActivity == null)
		{
			return -1;
		}
		if (charaIdx < 0 || charaIdx >= 5)
		{
			return -1;
		}
		if (Singleton<InGameManager>.Instance == null)
		{
			return -1;
		}
		if (Singleton<InGameManager>.Instance.m_PlayerPartyChara == null)
		{
			return -1;
		}
		CharaOnce charaOnce = Singleton<InGameManager>.Instance.m_PlayerPartyChara[charaIdx];
		if (charaOnce == null)
		{
			return -1;
		}
		if (!charaOnce.m_bHasCharaMasterDataParam)
		{
			return -1;
		}
		MasterDataSkillLeader masterDataSkillLeader = null;
		if (!InGameUtil.GetMasterDataSkillLeaderChached(charaOnce.m_CharaMasterDataParam.skill_leader, out masterDataSkillLeader))
		{
			return -1;
		}
		battleSkillActivity.m_SkillParamOwnerNum = charaIdx;
		battleSkillActivity.m_SkillParamFieldID = 0;
		battleSkillActivity.m_SkillParamSkillID = charaOnce.m_CharaMasterDataParam.skill_leader;
		battleSkillActivity.m_SkillType = ESKILLTYPE.eLEADER;
		return Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(battleSkillActivity);
	}
	/// <summary>
	/// Queues a passive skill without checking charaIdx. Activity_getOwner later maps an
	/// out-of-range owner to 0.
	/// </summary>
	public static int SkillCutinPassive(int charaIdx, uint skillID)
	{
		if (Singleton<DrawSkillCutinManager>.Instance == null)
		{
			return -1;
		}
		BattleSkillActivity battleSkillActivity = new BattleSkillActivity();
		if (battleSkillActivity == null)
		{
			return -1;
		}
		battleSkillActivity.m_SkillParamOwnerNum = charaIdx;
		battleSkillActivity.m_SkillParamFieldID = 0;
		battleSkillActivity.m_SkillParamSkillID = skillID;
		battleSkillActivity.m_SkillType = ESKILLTYPE.ePASSIVE;
		return Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(battleSkillActivity);
	}
	/// <summary>
	/// Sets m_Skip, so the animation type becomes 3 when the tutorial check allows skipping. With
	/// linkPassive, the skill comes from the link unit's master data and the type is eLINKPASSIVE.
	/// </summary>
	public static int SkillCutinPassiveTrapSafe(int charaIdx, uint skillID, bool linkPassive)
	{
		DrawSkillCutinManager instance = Singleton<DrawSkillCutinManager>.Instance;
		if (instance == null)
		{
			return -1;
		}
		BattleSkillActivity battleSkillActivity = new BattleSkillActivity();
		if (battleSkillActivity == null)
		{
			return -1;
		}
		battleSkillActivity.m_SkillParamOwnerNum = charaIdx;
		battleSkillActivity.m_SkillParamFieldID = 0;
		battleSkillActivity.m_Skip = true;
		if (!linkPassive)
		{
			battleSkillActivity.m_SkillParamSkillID = skillID;
			battleSkillActivity.m_SkillType = ESKILLTYPE.ePASSIVE;
		}
		else
		{
			MasterDataParamChara masterDataParamChara = null;
			InGameUtil.GetMasterDataCharaParamChached(CharaLinkUtil.GetLinkUnitID(battleSkillActivity.m_SkillParamOwnerNum), out masterDataParamChara);
			battleSkillActivity.m_SkillParamSkillID = masterDataParamChara.link_skill_passive;
			battleSkillActivity.m_SkillType = ESKILLTYPE.eLINKPASSIVE;
		}
		return instance.SetSkillCutin(battleSkillActivity);
	}
	/// <summary>
	/// Queues a limit break skill, which Activity_getAnimType gives animation type 2 unless it is
	/// skipped.
	/// </summary>
	public static int SkillCutinLimitBreakSkill(int charaIdx, uint skillID)
	{
		if (Singleton<DrawSkillCutinManager>.Instance == null)
		{
			return -1;
		}
		BattleSkillActivity battleSkillActivity = new BattleSkillActivity();
		if (battleSkillActivity == null)
		{
			return -1;
		}
		battleSkillActivity.m_SkillParamOwnerNum = charaIdx;
		battleSkillActivity.m_SkillParamFieldID = 0;
		battleSkillActivity.m_SkillParamSkillID = skillID;
		battleSkillActivity.m_SkillType = ESKILLTYPE.eLIMITBREAK;
		return Singleton<DrawSkillCutinManager>.Instance.SetSkillCutin(battleSkillActivity);
	}
	/// <summary>
	/// Maps a boost id back to whichever of the owner's two active skills has that skill_boost_id,
	/// then writes that skill's fix_id into the caller's activity before looking up the main text.
	/// If only skill_active1 matches, for example, its fix_id is used. Returns -1 when neither
	/// matches or the pool is full. The link unit is always 0.
	/// </summary>
	public static int SkillCutinBoost(BattleSkillActivity boostActivity)
	{
		if (Singleton<DrawSkillCutinManager>.Instance == null)
		{
			return -1;
		}
		BattleSkillActivity battleSkillActivity = boostActivity;
		if (battleSkillActivity == null || boostActivity == null)
		{
			return -1;
		}
		if (boostActivity.m_SkillParamOwnerNum < 0 || boostActivity.m_SkillParamOwnerNum >= 5)
		{
			return -1;
		}
		if (Singleton<InGameManager>.Instance == null)
		{
			return -1;
		}
		if (Singleton<InGameManager>.Instance.m_PlayerPartyChara == null)
		{
			return -1;
		}
		CharaOnce charaOnce = Singleton<InGameManager>.Instance.m_PlayerPartyChara[boostActivity.m_SkillParamOwnerNum];
		if (charaOnce == null)
		{
			return -1;
		}
		if (!charaOnce.m_bHasCharaMasterDataParam)
		{
			return -1;
		}
		MasterDataSkillActive masterDataSkillActive = null;
		MasterDataSkillActive masterDataSkillActive2 = null;
		InGameUtil.GetMasterDataSkillActiveChached(charaOnce.m_CharaMasterDataParam.skill_active0, out masterDataSkillActive);
		InGameUtil.GetMasterDataSkillActiveChached(charaOnce.m_CharaMasterDataParam.skill_active1, out masterDataSkillActive2);
		uint skillParamSkillID = 0u;
		if (masterDataSkillActive != null && masterDataSkillActive.skill_boost_id == boostActivity.m_SkillParamSkillID)
		{
			skillParamSkillID = masterDataSkillActive.fix_id;
		}
		else if (masterDataSkillActive2 != null && masterDataSkillActive2.skill_boost_id == boostActivity.m_SkillParamSkillID)
		{
			skillParamSkillID = masterDataSkillActive2.fix_id;
		}
		else
		{
			return -1;
		}
		battleSkillActivity.m_SkillParamSkillID = skillParamSkillID;
		DrawSkillCutinManager instance = Singleton<DrawSkillCutinManager>.Instance;
		string text_main = instance.Activity_getMainText(battleSkillActivity);
		string text_sub = instance.Activity_getSubText(boostActivity);
		int owner = instance.Activity_getOwner(boostActivity);
		int element = instance.Activity_getElement(boostActivity);
		int anim_type = instance.Activity_getAnimType(boostActivity);
		int blankCutinParam = instance.GetBlankCutinParam();
		if (blankCutinParam == -1)
		{
			return -1;
		}
		instance.m_acCutinParam[blankCutinParam].SetupParam(text_main, text_sub, owner, element, anim_type, 0u);
		return blankCutinParam;
	}
	/// <summary>
	/// Generic request builder for any skill type. Returns -1 when the manager is absent or the
	/// pool is full.
	/// </summary>
	public static int SkillCutinRequest(int charaIdx, uint skillID, ESKILLTYPE skillType)
	{
		DrawSkillCutinManager instance = Singleton<DrawSkillCutinManager>.Instance;
		BattleSkillActivity battleSkillActivity = new BattleSkillActivity();
		if (instance == null || battleSkillActivity == null)
		{
			return -1;
		}
		battleSkillActivity.m_SkillParamOwnerNum = charaIdx;
		battleSkillActivity.m_SkillParamFieldID = 0;
		battleSkillActivity.m_SkillParamSkillID = skillID;
		battleSkillActivity.m_SkillType = skillType;
		return instance.SetSkillCutin(battleSkillActivity);
	}
	/// <summary>
	/// Returns -1 for null. Owners outside 0..4 become 0; for example, an owner of 7 gives 0.
	/// </summary>
	private int Activity_getOwner(BattleSkillActivity activity)
	{
		int result = -1;
		if (activity == null)
		{
			return result;
		}
		result = activity.m_SkillParamOwnerNum;
		if (result < 0 || result > 4)
		{
			result = 0;
		}
		return result;
	}
	/// <summary>
	/// Picks the master table by skill type. eBOOST and eLINK read different name fields from the
	/// active skill table. Returns an empty string for other types or a failed lookup.
	/// </summary>
	private string Activity_getMainText(BattleSkillActivity activity)
	{
		uint skillParamSkillID = activity.m_SkillParamSkillID;
		string result = string.Empty;
		MasterDataSkillLeader pMasterDataSkillLeader = null;
		MasterDataSkillPassive pMasterDataSkillPassive = null;
		MasterDataSkillLimitBreak pMasterDataSkillLimitBreak = null;
		MasterDataSkillActive pMasterDataSkillActive = null;
		if (activity == null)
		{
			return result;
		}
		switch (activity.m_SkillType)
		{
		case ESKILLTYPE.eACTIVE:
			InGameUtil.GetMasterDataSkillActiveChached(skillParamSkillID, out pMasterDataSkillActive);
			if (pMasterDataSkillActive != null)
			{
				result = pMasterDataSkillActive.name;
			}
			break;
		case ESKILLTYPE.eLEADER:
			InGameUtil.GetMasterDataSkillLeaderChached(skillParamSkillID, out pMasterDataSkillLeader);
			if (pMasterDataSkillLeader != null)
			{
				result = pMasterDataSkillLeader.name;
			}
			break;
		case ESKILLTYPE.ePASSIVE:
			InGameUtil.GetMasterDataSkillPassiveChached(skillParamSkillID, out pMasterDataSkillPassive);
			if (pMasterDataSkillPassive != null)
			{
				result = pMasterDataSkillPassive.name;
			}
			break;
		case ESKILLTYPE.eLIMITBREAK:
			InGameUtil.GetMasterDataSkillLimitBreakChached(skillParamSkillID, out pMasterDataSkillLimitBreak);
			if (pMasterDataSkillLimitBreak != null)
			{
				result = pMasterDataSkillLimitBreak.name;
			}
			break;
		case ESKILLTYPE.eBOOST:
			InGameUtil.GetMasterDataSkillActiveChached(skillParamSkillID, out pMasterDataSkillActive);
			if (pMasterDataSkillActive != null)
			{
				result = pMasterDataSkillActive.skill_boost_name;
			}
			break;
		case ESKILLTYPE.eLINK:
			InGameUtil.GetMasterDataSkillActiveChached(skillParamSkillID, out pMasterDataSkillActive);
			if (pMasterDataSkillActive != null)
			{
				result = pMasterDataSkillActive.skill_link_name;
			}
			break;
		case ESKILLTYPE.eLINKPASSIVE:
			InGameUtil.GetMasterDataSkillPassiveChached(skillParamSkillID, out pMasterDataSkillPassive);
			if (pMasterDataSkillPassive != null)
			{
				result = pMasterDataSkillPassive.name;
			}
			break;
		}
		return result;
	}
	/// <summary>
	/// Fills only eACTIVE skills. Skill types 1 and 2 give "ATK n" from GetDamageValue using party
	/// slots 0 and 4 and the owner, 5 gives "HEAL" plus the sum of target values, and 7 gives an
	/// empty string. For example, targets of 120 and 80 give "HEAL 200".
	/// </summary>
	private string Activity_getSubText(BattleSkillActivity activity)
	{
		uint skillParamSkillID = activity.m_SkillParamSkillID;
		string result = string.Empty;
		MasterDataSkillActive masterDataSkillActive = null;
		if (activity == null)
		{
			return result;
		}
		ESKILLTYPE m_SkillType = activity.m_SkillType;
		if (m_SkillType == ESKILLTYPE.eACTIVE)
		{
			InGameUtil.GetMasterDataSkillActiveChached(skillParamSkillID, out masterDataSkillActive);
			if (masterDataSkillActive != null)
			{
				switch (masterDataSkillActive.skill_type)
				{
				case 1:
				case 2:
				{
					CharaOnce charaOnce = null;
					if (Singleton<InGameManager>.Instance != null && Singleton<InGameManager>.Instance.m_PlayerPartyChara != null)
					{
						int num = -1;
						if (activity.m_SkillParamOwnerNum >= 0 && activity.m_SkillParamOwnerNum < Singleton<InGameManager>.Instance.m_PlayerPartyChara.Length)
						{
							num = activity.m_SkillParamOwnerNum;
						}
						else
						{
							num = 0;
						}
						charaOnce = Singleton<InGameManager>.Instance.m_PlayerPartyChara[num];
					}
					int num2 = 0;
					if (charaOnce != null)
					{
						num2 = InGameUtil.GetDamageValue(Singleton<InGameManager>.Instance.m_PlayerPartyChara[0], Singleton<InGameManager>.Instance.m_PlayerPartyChara[4], charaOnce, null, null, false, Singleton<InGameManager>.Instance.m_PlayerPartyCharaAilment, 0, activity);
					}
					result = "ATK " + num2.ToString();
					break;
				}
				case 5:
				{
					int num3 = 0;
					if (activity.m_SkillParamTarget != null)
					{
						for (int i = 0; i < activity.m_SkillParamTarget.Length; i++)
						{
							num3 += activity.m_SkillParamTarget[i].m_SkillValue;
						}
					}
					result = "HEAL " + num3.ToString();
					break;
				}
				case 7:
					break;
				default:
					Debug.LogError("SKILL_TYPE_UNKNOWN");
					break;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Starts from the owner's element, falling back to party slot 0 when the owner index is
	/// outside 0..4 or lacks master data. eLINKPASSIVE uses the link character's element instead.
	/// Every other type except eLEADER takes a nonzero activity element.
	/// </summary>
	private int Activity_getElement(BattleSkillActivity activity)
	{
		int result = 0;
		int num = 0;
		MasterDataParamChara masterDataParamChara = null;
		if (activity.m_SkillParamOwnerNum >= 0 && activity.m_SkillParamOwnerNum < 5)
		{
			num = activity.m_SkillParamOwnerNum;
		}
		if (Singleton<InGameManager>.Instance != null && Singleton<InGameManager>.Instance.m_PlayerPartyChara != null)
		{
			if (Singleton<InGameManager>.Instance.m_PlayerPartyChara[num] != null)
			{
				if (Singleton<InGameManager>.Instance.m_PlayerPartyChara[num].m_bHasCharaMasterDataParam)
				{
					masterDataParamChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[num].m_CharaMasterDataParam;
				}
				else
				{
					masterDataParamChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[0].m_CharaMasterDataParam;
				}
			}
			else
			{
				masterDataParamChara = Singleton<InGameManager>.Instance.m_PlayerPartyChara[0].m_CharaMasterDataParam;
			}
		}
		if (masterDataParamChara != null)
		{
			result = masterDataParamChara.element;
		}
		ESKILLTYPE m_SkillType = activity.m_SkillType;
		if (m_SkillType == ESKILLTYPE.eLINKPASSIVE)
		{
			uint num2 = Singleton<InGameManager>.Instance.m_PlayerPartyChara[activity.m_SkillParamOwnerNum].m_LinkParam.m_CharaID;
			InGameUtil.GetMasterDataCharaParamChached(num2, out masterDataParamChara);
			result = masterDataParamChara.element;
		}
		else if (m_SkillType != ESKILLTYPE.eLEADER)
		{
			if (activity.m_Element != 0)
			{
				result = activity.m_Element;
			}
		}
		return result;
	}
	/// <summary>
	/// Defaults to 1 and uses 2 for limit break. 3 replaces either when the activity is marked to
	/// skip and the tutorial check returns true.
	/// </summary>
	private int Activity_getAnimType(BattleSkillActivity activity)
	{
		int result = 1;
		if (activity == null)
		{
			return result;
		}
		if (activity.m_SkillType == ESKILLTYPE.eLIMITBREAK)
		{
			result = 2;
		}
		bool flag = InGameTutorialUtil.TutorialChkCutinSkip();
		if (activity.m_Skip && flag)
		{
			result = 3;
		}
		return result;
	}
}
