/*
 * Drives the in-game HUD, the player's queue of move requests and what happens when a board panel
 * is turned over. UIUpdate and MenuUIUpdate refresh the party HP gauge and text, the SP icons or
 * SP number, the ailment icon, the menu and the danger caution objects. Move requests sit in a
 * 30-slot ring buffer addressed by two ever-growing counters: m_PlayerMoveReqInput counts pushes
 * and m_PlayerMoveReqAccess counts pops. PanelAnimRequest starts a card's flip and stores its cell
 * in m_ReqCellActivityPosX/Z, which CellActivity later reads to turn the cell's event into
 * CellActivityParam flags. Cards and field cells share the index z*5+x on a 5x5 board.
 */
using UnityEngine;

public partial class InGameManager : Singleton<InGameManager> {
	/// <summary>
	/// Refreshes the HUD, caching the last shown values in the *Prv fields so widgets are rewritten
	/// only when a value changes. ChkLBSStanbyEffect runs on both the early-return path and the
	/// normal path.
	/// </summary>
	private void UIUpdate() {

		//パーティ設定が完了していない間はUI表示も行わない
		if ((m_PlayerParty == null) || (!m_PlayerParty.m_PartySetupOK)) {
			ChkLBSStanbyEffect();
			return;
		}
		
		// Both cached values are updated before the widgets, so the next frame skips this block.
		// Example: HP 450 of 600 sets the slider to 0.75 and the label to "450 / 600". A max of 0
		// leaves the slider at 0 and avoids a division by zero.
		if ((m_PartyTotalHPPrv != m_PlayerParty.m_PartyTotalHP) || (m_PartyTotalHPMaxPrv != m_PlayerParty.m_PartyTotalHPMax)) {
			m_PartyTotalHPPrv		= m_PlayerParty.m_PartyTotalHP;
			m_PartyTotalHPMaxPrv	= m_PlayerParty.m_PartyTotalHPMax;
			if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyHPGauge != null) {
				float sldVal = 0f;
				if (m_PlayerParty.m_PartyTotalHPMax > 0) {
					sldVal = (float)m_PlayerParty.m_PartyTotalHP / m_PlayerParty.m_PartyTotalHPMax;
				}
				UISlider cSlider = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyHPGauge.GetComponent<UISlider>();
				if (cSlider != null) {
					cSlider.sliderValue = sldVal;
				}
			}
			if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyHPText != null) {
				UILabel cLabel = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyHPText.GetComponent<UILabel>();
				if (cLabel) {
					cLabel.text = m_PlayerParty.m_PartyTotalHP.ToString() + " / " + m_PlayerParty.m_PartyTotalHPMax.ToString();
				}
			}
		}
		
		// Each of the 20 SP icons i stays visible while total SP is greater than i. Example: SP
		// drops from 5 to 3, so icons 3 and 4 play the used-SP effect at their generate points and
		// are hidden, while icons 0 to 2 stay shown.
		if (m_PartyTotalSPPrv != m_PlayerParty.m_PartyTotalSP) {
			m_PartyTotalSPPrv = m_PlayerParty.m_PartyTotalSP;
			
			// An unknown option value falls into the animated icon mode through the default label.
			switch (ResidentParam.m_OptionSPPattern) {
			default:
			case 0:		//アニメーション付きで表示
				for (int i = 0; i < 20; i++) {
					if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartySP[i] == null) {
						continue;
					}
					if (Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSPEffGenerate[i] == null) {
						continue;
					}
					
					// The enabled check lets the effect fire only on the frame an icon is hidden,
					// not again for icons that are already hidden.
					if (m_PlayerParty.m_PartyTotalSP <= i) {
						//使ったSPアイコン演出は非表示にした場合。演出エフェクト生成
						if (UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartySP[i])) {
							if (Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjInGameUseSP != null) {
								Vector3	vecPos  = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSPEffGenerate[i].position;
								Singleton<EffectManager>.Instance.CreateEffect2D(ref vecPos, Singleton<SceneObjReferGameMain>.Instance.m_2DEffectObjInGameUseSP, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup2DRoot);
							}
							UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartySP[i], false);
						}
					}
					else {
						UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartySP[i], true);
					}
				}
				// In icon mode the numeric SP label is always hidden.
				UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSPLabel, false);
				break;

			// Number mode shows SP as text and hides every icon across the full icon array, with
			// no effects played.
			case 1:		//数字の表記に切り替えてアニメーションはしない
				GameObject cSPLabel = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceSPLabel;
				if (cSPLabel) {
					UnityUtil.SetObjectEnabledOnce(cSPLabel, true);

					UILabel cUILabel = cSPLabel.GetComponent<UILabel>();
					if(cUILabel) {
						cUILabel.text = m_PlayerParty.m_PartyTotalSP.ToString();
					}

				}
				for (int i = 0; i < Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartySP.Length; i++) {
					UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartySP[i], false);
				}
				break;
			}
		}
		
		// The ailment icon is not cached and is rebuilt from m_PlayerPartyCharaAilment on every
		// call.
		if (Singleton<SceneObjReferGameMain>.Instance.m_AilmentIconPlayer != null) {
			StatusAilmentChara	cAilmentIcon	= StatusAilmentUtil.GetAilmentChara(m_PlayerPartyCharaAilment);
			Singleton<SceneObjReferGameMain>.Instance.m_AilmentIconPlayer.SetStatus(cAilmentIcon);
		}


		ChkLBSStanbyEffect();

	}
	/// <summary>
	/// Opens or closes the in-game menu. Releasing a touch on the menu button asks for mode 2. The
	/// back button asks for mode 4, but only when the target window, the party detail window and
	/// the skill window are all closed. The tutorial may override the request. If the menu is
	/// already open, any request closes it whatever the mode.
	/// </summary>
	private void MenuUIUpdate() {
		int					nMode		= 2;
		bool				bOpen		= false;
		
		if(Input2DManager.Instance != null) {
			if(Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceMenuButton) {
				bOpen = true;
			}
			if(Input2DManager.Instance.m_BackButonInputTrigger) {
				if(!UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceTargetWindow)) {
					if(!UnityUtil.ChkObjectEnabled(m_PartyDetailWindow)) {
						if(!InGameSkillWindow.Instance.isActive) {
							bOpen 	= true;
							nMode	= 4;
						}
					}
				}
			}
		}
		
		bOpen = InGameTutorialUtil.TutorialMenuButton(bOpen);
		
		if (bOpen) {
			if (InGameMenuManager.Instance.IsOpenGameMenu()) {
				InGameMenuManager.Instance.CloseInGameMenu();
			} else {
				InGameMenuManager.Instance.OpenInGameMenu(nMode);
			}
		}

		// The four caution objects are switched together, and only when Caution0's state differs
		// from the party's danger mode, so Caution0 stands in for the whole set.
		bool isCutIn = false;
		if(this.m_PlayerParty != null)
		{
			if(this.m_PlayerParty.ChkDangerMode())
				isCutIn = true;
		}
		if(UnityUtil.ChkObjectEnabled(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceCaution0) != isCutIn)
		{
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceCaution0, isCutIn);
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceCaution1, isCutIn);
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceCaution2, isCutIn);
			UnityUtil.SetObjectEnabledOnce(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceCaution3, isCutIn);
		}
	}
	/// <summary>
	/// Gives the number of pending requests. AddMoveRequest keeps this between 0 and 30.
	/// </summary>
	private int GetMoveRequestInputed() {
		return (m_PlayerMoveReqInput - m_PlayerMoveReqAccess);		//入力済み分のみを返す
	}
	/// <summary>
	/// Resets both counters, which empties the queue. Old entries stay in m_PlayerMoveReq but can
	/// no longer be reached, and the chain flag is cleared with them.
	/// </summary>
	public void ClrMoveRequest() {
		m_PlayerMoveReqInput	= 0;
		m_PlayerMoveReqAccess	= 0;
		m_PlayerMoveChain		= false;
	}
	public bool AddMoveRequest(int nCellX, int nCellZ, int nAction) {
		return AddMoveRequest(nCellX, nCellZ, nAction, true);
	}
	/// <summary>
	/// Rejects a request when 30 are already pending, when the cell is outside the 5x5 board, or
	/// when it repeats the last pending cell. Returns true only when the request is stored.
	/// Example: Input 31 and Access 5 give 26 pending requests; the last one is in slot 30%30=0 and
	/// the new one goes to slot 31%30=1.
	/// </summary>
	public bool AddMoveRequest(int nCellX, int nCellZ, int nAction, bool bUseSP) {
		if ((m_PlayerMoveReqInput - m_PlayerMoveReqAccess) >= 30) {
			return false;
		}
		
		//座標がおかしければリクエストに加えない
		if ((nCellX >= 5) || (nCellZ >= 5)) {
			return false;
		}
		if ((nCellX < 0)                            || (nCellZ < 0)                            ) {
			return false;
		}
		
		//１つ前と同じ座標ならリクエストに加えない
		if (m_PlayerMoveReqInput > m_PlayerMoveReqAccess) {
			int nCntPre = ((m_PlayerMoveReqInput - 1) % 30);
			if ((m_PlayerMoveReq[nCntPre].m_MoveCellIndexX == nCellX) &&
				(m_PlayerMoveReq[nCntPre].m_MoveCellIndexZ == nCellZ)) {
				return false;
			}
		}
		
		int nCnt = (m_PlayerMoveReqInput % 30);
		
		// Fields are written into the existing slot object. Any reference handed out earlier for
		// this slot sees the new values.
		m_PlayerMoveReq[nCnt].m_MoveCellIndexX = nCellX;
		m_PlayerMoveReq[nCnt].m_MoveCellIndexZ = nCellZ;
		m_PlayerMoveReq[nCnt].m_MoveAction     = nAction;
		m_PlayerMoveReq[nCnt].m_UseSP          = bUseSP;
		
		m_PlayerMoveReqInput++;
		
		return true;
	}
	/// <summary>
	/// Pops the oldest pending request by advancing Access and returns that slot's object. A later
	/// AddMoveRequest that wraps onto the same slot overwrites it.
	/// </summary>
	private InGameMoveReq ErsMoveRequest() {
		if (m_PlayerMoveReqInput == m_PlayerMoveReqAccess) {
			return null;
		}
		
		int nCnt = (m_PlayerMoveReqAccess % 30);
		m_PlayerMoveReqAccess++;
		
		return m_PlayerMoveReq[nCnt];
	}
	/// <summary>
	/// Peeks at the oldest pending request without consuming it. Returns null when the queue is
	/// empty.
	/// </summary>
	public InGameMoveReq GetMoveRequest() {
		if (m_PlayerMoveReqInput == m_PlayerMoveReqAccess) {
			return null;
		}
		
		int nCnt = (m_PlayerMoveReqAccess % 30);
		return m_PlayerMoveReq[nCnt];
	}
	/// <summary>
	/// Removes the newest request, undoing the last input, by moving Input back one.
	/// </summary>
	private InGameMoveReq ErsMoveRequestFinal() {
		if (m_PlayerMoveReqInput == m_PlayerMoveReqAccess) {
			return null;
		}
		
		int nCnt = ((m_PlayerMoveReqInput-1) % 30);
		m_PlayerMoveReqInput--;
		
		return m_PlayerMoveReq[nCnt];
	}
	/// <summary>
	/// Counts back from the newest request: offset 0 is the newest and offset 1 the one before it.
	/// Example: Input 12 and Access 10 give slot 11 for offset 0, slot 10 for offset 1, and null
	/// for offset 2.
	/// </summary>
	private InGameMoveReq GetMoveRequestFinal(int nOffset) {
		if ((m_PlayerMoveReqInput - nOffset) <= m_PlayerMoveReqAccess) {
			return null;
		}
		
		int nCnt = ((m_PlayerMoveReqInput-1-nOffset) % 30);
		// The C# remainder takes the sign of the dividend, so a negative Input-1-nOffset would
		// give a negative slot. This guard returns null instead of indexing with it.
		if (nCnt < 0) {
			return null;
		}
		
		return m_PlayerMoveReq[nCnt];
	}
	/// <summary>
	/// Counts forward from the oldest pending request. Example: Access 28, Input 33 and offset 3
	/// give slot (28+3)%30 = 1. An offset at or beyond the pending count returns null.
	/// </summary>
	public InGameMoveReq GetMoveRequestOffset(int nOffset) {
		if ((m_PlayerMoveReqInput - m_PlayerMoveReqAccess) <= nOffset) {
			return null;
		}
		
		int nCnt = ((m_PlayerMoveReqAccess+nOffset) % 30);
		return m_PlayerMoveReq[nCnt];
	}
	private bool ChkMoveRequest() {
		return (m_PlayerMoveReqInput > m_PlayerMoveReqAccess);
	}
	/// <summary>
	/// When blank is true, every card gets a blank back panel. Otherwise each card's material comes
	/// from the field cell with the same index, using the expect flag. The field cell array must
	/// have at least as many entries as m_inGameCard. All emphasis meshes are hidden afterwards,
	/// which readies the pool for ExpectPanelAdd.
	/// </summary>
	private void ExpectPanelReset(bool blank, bool expect) {
		FieldCell[]		fieldCell = GetFieldCell(m_QuestFloor);
		if (fieldCell == null) {
			return;
		}
		
		if (blank) {
			for (int n = 0; n < m_inGameCard.Length; n++) {
				m_inGameCard[n].SetBackPanelMaterialBlank();
			}
		}
		else {
			for (int n = 0; n < m_inGameCard.Length; n++) {
				m_inGameCard[n].SetBackPanelMaterial(fieldCell[n], expect);
			}
		}

		if(m_bHasMeshSideCellEmphasis) {
			// 強調表示を隠す
			for(int i = 0, count = m_acMeshSideCellEmphasis.Length; i < count; ++i) {
				m_acMeshSideCellEmphasis[i].enabled = false;
			}
		}
	}
	/// <summary>
	/// Highlights one cell on the expected route. Example: cell (3,2) maps to panel index 2*5+3 =
	/// 13.
	/// </summary>
	private void ExpectPanelAdd(int nCellX, int nCellZ, bool blank) {
		if ((nCellX < 0) || (nCellZ < 0)) {
			return;
		}
		if ((nCellX >= 5) || (nCellZ >= 5)) {
			return;
		}
		
		int nCntPanel = (nCellZ * 5) + nCellX;

		Vector3 vecEmphasisCellCenter = InGameUtil.GetCellCenter(nCellX,nCellZ);
		// Takes the first disabled mesh from the emphasis pool. When every mesh is already in use,
		// this cell gets no emphasis. This step comes before the blank return, so emphasis appears
		// in blank mode too.
		if(m_bHasMeshSideCellEmphasis) {
			// 空いているのを探して見えるようにしてくる
			for(int i = 0, count = m_acMeshSideCellEmphasis.Length; i < count; ++i) {
				if(m_acMeshSideCellEmphasis[i].enabled) continue;

				m_acMeshSideCellEmphasis[i].enabled = true;
				m_acMeshSideCellEmphasis[i].transform.position = vecEmphasisCellCenter + InGameDefine.VECTOR_EMPHASIS;
				break;
			}
		}


		if (blank) {
			return;
		}
		
		if (m_FieldFloor         == null) {
			return;
		}
		if (m_FieldFloor[m_QuestFloor] == null) {
			return;
		}
		if (m_FieldFloor[m_QuestFloor].fieldCell == null) {
			return;
		}
		FieldCell[]		fieldCell = m_FieldFloor[m_QuestFloor].fieldCell;

		
		//強調表示除外パネル種類リストチェック
		bool				bExcept		= false;
		// Display types 7, 8, 9 and 10 never get the caution material. Type 0 and any unlisted
		// type are not excluded.
		switch (fieldCell[nCntPanel].m_CellDisplay) {	//強調表示除外パネル
		default:
		case 0:		//通常マス
			bExcept = false;
			break;
		case 7:		//強調表示リストに登録されているカード種類
			bExcept = true;
			break;
		case 9:
			bExcept = true;
			break;
		case 8:
			bExcept = true;
			break;
		case 10:
			bExcept = true;
			break;
		}
		if (bExcept) {
			return;
		}
		// A card with caution level 0 keeps its current material.
		if (m_inGameCard[nCntPanel].cautionLevel == 0) {
			return;
		}
		
		m_inGameCard[nCntPanel].SetBackPanelMaterial(fieldCell[nCntPanel], true);
	}
	/// <summary>
	/// Returns false while any enabled card's flip animation is in state 1. Disabled cards are
	/// ignored, and unlike PanelAnimAllFinishChk this version does not skip null cards.
	/// </summary>
	private bool PanelAnimAllFinishChkAnswer() {
		for (int i = 0; i < m_inGameCard.Length; i++) {
			if (m_inGameCard[i].cardEnable == false) {
				continue;
			}
			
			if (m_inGameCard[i].reverseAnim			== null) {
				continue;
			}
			if (m_inGameCard[i].reverseAnim.m_PanelAnimationState != 1) {
				continue;
			}
			
			return false;
		}
		
		return true;
	}
	/// <summary>
	/// Same check as the answer version, but disabled cards count too and null card entries are
	/// skipped.
	/// </summary>
	private bool PanelAnimAllFinishChk() {
		for (int i = 0; i < m_inGameCard.Length; i++) {

			if(m_inGameCard[i] == null) {
				continue;
			}
			if (m_inGameCard[i].reverseAnim			== null) {
				continue;
			}
			if (m_inGameCard[i].reverseAnim.m_PanelAnimationState != 1) {
				continue;
			}
			
			return false;
		}
		
		return true;
	}
	/// <summary>
	/// Starts a flip only from animation state 0 on an enabled card. The coordinates are not
	/// range-checked here. The motion name depends on the cell's display type, its event type and
	/// m_AnswerMode.
	/// </summary>
	private bool PanelAnimRequest(int nCellX, int nCellZ) {
		if (m_FieldFloor         == null) {
			return false;
		}
		if (m_FieldFloor[m_QuestFloor] == null) {
			return false;
		}
		FieldCell[]		fieldCell = m_FieldFloor[m_QuestFloor].fieldCell;
		
		int				nCntPanel = (nCellZ * 5) + nCellX;
		if(m_inGameCard[nCntPanel] == null) {
			return false;
		}
		if (!m_inGameCard[nCntPanel].cardEnable) {
			return false;
		}
		
		if (m_inGameCard[nCntPanel].reverseAnim == null) {
			return false;
		}
		if (m_inGameCard[nCntPanel].reverseAnim.m_PanelAnimationState != 0) {
			return false;
		}
		m_inGameCard[nCntPanel].Flip(false);
		
		string		strMotion;
		strMotion = InGameUtil.GetFlipMotionName(fieldCell[nCntPanel].m_CellDisplay, fieldCell[nCntPanel].m_CellEventType, m_AnswerMode);
		
		bool bSuccess = m_inGameCard[nCntPanel].reverseAnim.PanelAnimStart(strMotion, nCellX, nCellZ);
		if (!bSuccess) {
			return false;
		}
		
		//起動後にパネルイベント終了後処理の対象セルのみ確保してイベント終了処理に処理を移行する
		m_ReqCellActivityPosX = nCellX;
		m_ReqCellActivityPosZ = nCellZ;
		
		return true;
	}
	/// <summary>
	/// Spawns the pickup effect for a flipping panel. The card is found by matching its animation
	/// object, and the cell index comes from the coordinates the animation stored rather than from
	/// the array position. An unmatched object logs an error and returns.
	/// </summary>
	public void CellActivityEffect(GameObject cGameObj) {
		int nCntPanel = -1;
		for (int i = 0; i < m_inGameCard.Length; i++) {
			if(m_inGameCard[i].reverseAnim.gameObject != cGameObj) continue;
			nCntPanel = (m_inGameCard[i].reverseAnim.m_PanelCellZ * 5) + m_inGameCard[i].reverseAnim.m_PanelCellX;
			break;
		}
		
		if (nCntPanel == -1) {
			Debug.LogError("CardActivity GameObj Error!");
			return;
		}
		
		FieldCell[]  fieldCell = m_FieldFloor[m_QuestFloor].fieldCell;
		if(fieldCell == null) {
			return;
		}
		
		if(fieldCell[nCntPanel] == null) {
			return;
		}
		
		GameObject gameObj = null;
		
		switch (fieldCell[nCntPanel].m_CellEventType) {
		
		//[アイテム出現]
		case (short)InGameDefine.EEVENT.ITEM:
			ServerDataDefine.PacketStructQuestBuildItem		structQuestBuildItem	= null;
			int cellDisplay = 0;
			int nQuestItemID	= 0;
			
			cellDisplay = fieldCell[nCntPanel].m_CellDisplay;
			nQuestItemID	= fieldCell[nCntPanel].m_CellEventParam;
			
			// Item cells spawn an effect only for the seven level display types; any other display
			// gets no effect.
			if(
				cellDisplay != (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_LOW &&
				cellDisplay != (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_MIDDLE1 &&
				cellDisplay != (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_MIDDLE2 &&
				cellDisplay != (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_STANDARD &&
				cellDisplay != (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_MIDDLE3 &&
				cellDisplay != (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_HIGH &&
				cellDisplay != (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_HIGHEST
			) {
				return;
			}
				
			// LOW through HIGHEST map to level effects 1 through 7 in that order.
			switch (cellDisplay) {
			case (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_LOW:
				gameObj = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelGetItemLV1;
				break;
			case (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_MIDDLE1:
				gameObj = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelGetItemLV2;
				break;
			case (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_MIDDLE2:
				gameObj = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelGetItemLV3;
				break;
			case (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_STANDARD:
				gameObj = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelGetItemLV4;
				break;
			case (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_MIDDLE3:
				gameObj = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelGetItemLV5;
				break;
			case (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_HIGH:
				gameObj = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelGetItemLV6;
				break;
			case (int)MasterDataDefineLabel.CellType.CELLTYE_LEVEL_HIGHEST:
				gameObj = Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelGetItemLV7;
				break;
			default:
				Debug.LogError("FieldCreate Except Over!! - " + fieldCell[nCntPanel].m_CellDisplay + " , " + "");
				break;
			}
			
			structQuestBuildItem = InGameUtil.GetQuestBuildItem(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, nQuestItemID);
			
			// The build item's panel master data can replace the level effect: a ticket shows the
			// rare-card effect, and SP healing shows the SP heal effect.
			if (structQuestBuildItem != null) {
				MasterDataParamPanel		panelParamCheck;
				panelParamCheck = MasterDataUtil.GetPanelParamFromID(structQuestBuildItem.item_id);
				if (panelParamCheck != null) {
					switch (panelParamCheck.effective_type) {				//エフェクトタイプで表示切り替えを行う
					case (int)MasterDataDefineLabel.EffectiveType.TICKET:		//ミッションチケット
						gameObj	= Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelCardRare;
						break;
					case (int)MasterDataDefineLabel.EffectiveType.SP_HEAL:
						gameObj	= Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjSPHeal;
						break;
					}
				}
			}
			
			break;
		
		case (int)InGameDefine.EEVENT.KEY:
			gameObj		= Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjPanelGetKey;
			break;
			
		// Traps spawn no effect here, so gameObj stays null and the method returns below.
		case (int)InGameDefine.EEVENT.TRAP:
			break;
			
		case (int)InGameDefine.EEVENT.HEAL:
			gameObj		= Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjSPHeal;
			break;
			
		case (int)InGameDefine.EEVENT.BATTLE:
			gameObj		= Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjEnemy;
			break;
			
		default:
			break;
		}
		
		if (gameObj == null) {
			return;
		}
		
		// The effect is placed at the player. CreateEffect3D receives vecPos by ref, so the world
		// position is set first, then raised by 0.05 in local y.
		Vector3		vecPos    = m_GameObjPlayer.gameObject.transform.position;
		GameObject	gameObject = Singleton<EffectManager>.Instance.CreateEffect3D(ref vecPos, gameObj, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot);
		if (gameObject != null) {
			gameObject.transform.position	= vecPos;
			vecPos							= gameObject.transform.localPosition;
			vecPos.y						+= 0.05f;
			gameObject.transform.localPosition	= vecPos;
		}
	}
	/// <summary>
	/// Converts the event of the cell stored by PanelAnimRequest into flags on cPanelParam and
	/// plays its sound. The player-state flags (move, damage, HP, SP, poison, ailment) are for the
	/// caller to apply; money and tickets are applied later by CellActivityPreProc. A card that is
	/// already disabled does nothing.
	/// </summary>
	private void CellActivity(ref CellActivityParam cPanelParam) {
		if (m_FieldFloor         == null) {
			return;
		}
		if (m_FieldFloor[m_QuestFloor] == null) {
			return;
		}
		FieldCell[]		fieldCell = m_FieldFloor[m_QuestFloor].fieldCell;
		
		SEID			seIndex = SEID.SE_NONE;		//アクティビティ発生音必要時格納用
		
		int				nPosX;
		int				nPosZ;
		int				nCntPanel;
		nPosX    = m_ReqCellActivityPosX;
		nPosZ    = m_ReqCellActivityPosZ;
		nCntPanel = (nPosZ * 5) + nPosX;
		
		//エラーチェックは処理をリクエストする前に行うので、なしにしておく
		
		if(m_inGameCard[nCntPanel].cardEnable == false) {
			return;
		}
		
		// Reset on every activity, so only a trap in this call can leave GOOD or BAD set.
		m_TrapEffectRequest = REQ_TRAPEFFECT.NONE;	//トラップリクエストを初期化しておく
		
		switch (fieldCell[nCntPanel].m_CellEventType) {
		
		//[空マス]
		case (short)InGameDefine.EEVENT.NON:
		
		// Empty and unknown events fall to the shared tail: no sound, the tutorial check, and then
		// the card is disabled.
		default:
			break;
			
		//[マガジンマス]
		case (short)InGameDefine.EEVENT.KEY:
			seIndex = SEID.SE_INGAME_ACTIVITY_KEY;
			cPanelParam.m_AcquireKey = true;
			break;
			
		//[罠マス]
		case (short)InGameDefine.EEVENT.TRAP:
		{
			int	nTrapID = fieldCell[nCntPanel].m_CellEventParam;
			
			ServerDataDefine.PacketStructQuestBuildTrap structQuestBuildTrap = null;
			structQuestBuildTrap = InGameUtil.GetQuestBuildTrap(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, nTrapID);
			if (structQuestBuildTrap == null) {
				break;
			}
			
			uint uiDBTrapID	= structQuestBuildTrap.trap_id;						//罠パラメータチェック時に使用
			
			MasterDataParamPanel	masterDataPanelParam;
			masterDataPanelParam = MasterDataUtil.GetPanelParamFromID(uiDBTrapID);
			if (masterDataPanelParam == null) {
				break;
			}
			
			bool			bAvoid    = false;			//罠回避成功
			bool			bCrLink   = false;			//応用型で成功
			int				nCrNumber = 0;				//誰のスキルで回避成功？
			// Normal passives are checked first, across all 5 party slots, and the first match
			// wins. Link passives are checked only when no normal passive avoids the trap.
			// nCrNumber records which member avoided it, for the event window.
			for (int i = 0; i < 5; i++) {
				if (m_PlayerPartyChara[i] == null) {
					continue;
				}
				if (m_PlayerPartyChara[i].m_bHasCharaMasterDataParam == false) {
					continue;
				}
				
				//通常パッシブチェック
				if (InGameUtil.PassiveChkPassTrap(m_PlayerPartyChara[i],
												  masterDataPanelParam.trap_type,
												  ESKILLTYPE.ePASSIVE)) {
					bAvoid    = true;
					nCrNumber = i;
					break;
				}
			}
			if (bAvoid == false) {
				for (int i = 0; i < 5; i++) {
					if (m_PlayerPartyChara[i] == null) {
						continue;
					}
					if (m_PlayerPartyChara[i].m_bHasCharaMasterDataParam == false) {
						continue;
					}
					
					//応用型パッシブチェック
					if (InGameUtil.PassiveChkPassTrap(m_PlayerPartyChara[i],
													  masterDataPanelParam.trap_type,
													  ESKILLTYPE.eLINKPASSIVE)) {
						bAvoid = true;
						bCrLink = true;
						nCrNumber = i;
						break;
					}
				}
			}
			
			// The trap is avoided. The event window shows the saving member's passive skill, and
			// the cancel sound and an effect 0.5 above the player play only when the window
			// exists.
			if (bAvoid) {
				m_TrapEffectRequest = REQ_TRAPEFFECT.GOOD;
				
				InGameEventWindow	cEventWindow = Singleton<SceneObjReferGameMain>.Instance.m_EventWindow;
				if (cEventWindow != null) {
					cEventWindow.SetTrapSafe(uiDBTrapID,
											 nCrNumber,
											 (int)m_PlayerPartyChara[nCrNumber].m_CharaMasterDataParam.skill_passive,
											 bCrLink);
					cEventWindow.OpenWindow(InGameEventWindow.EMODE.eTRAP_SAFE);
					cEventWindow.CloseWindow();
					SoundUtil.PlaySE(SEID.SE_TRAP_CANCEL);
					
					Vector3	vecPos = m_GameObjPlayer.gameObject.transform.position;
					vecPos.y += 0.5f;
					Singleton<EffectManager>.Instance.CreateEffect2D(ref vecPos, Singleton<SceneObjReferGameMain>.Instance.m_3DEffectObjTrapCancel, Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot);
				}
			}
			else {
				// The trap is not avoided. The panel index is passed on so the caller can tell
				// which cell triggered it.
				m_TrapEffectRequest = REQ_TRAPEFFECT.BAD;
				
				InGameEventWindow	cEventWindow = Singleton<SceneObjReferGameMain>.Instance.m_EventWindow;
				if (cEventWindow != null) {
					cEventWindow.SetTrapID(uiDBTrapID);
					cEventWindow.OpenWindow(InGameEventWindow.EMODE.eTRAP);
					cEventWindow.CloseWindow();
				}
				
				cPanelParam.m_CellIndex = nCntPanel;
				
				// Unlisted effect types default to clearing the move queue and dealing
				// effective_value damage. DAMAGE_MOVE sets the pit-fall flag and stores no damage
				// value.
				switch (masterDataPanelParam.effective_type) {
				default:
					cPanelParam.m_ClrMove     = true;
					cPanelParam.m_Damage      = masterDataPanelParam.effective_value;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.DAMAGERAND_MOVE:		//ランダムダメージ、キャラ移動
					cPanelParam.m_RandMove    = true;
					cPanelParam.m_ClrMove     = true;
					cPanelParam.m_Damage      = masterDataPanelParam.effective_value;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.SP_DOWN:				//SP減少
					cPanelParam.m_DamageSP    = masterDataPanelParam.effective_value;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.DAMAGE_MOVE:			//固定ダメージ、キャラ移動
					cPanelParam.m_ClrMove     = true;
					cPanelParam.m_PitFall     = true;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.MOVE:				//キャラ移動
					cPanelParam.m_ClrMove     = true;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.NIGHT:				//暗闇化
					cPanelParam.m_Dark        = (uint)masterDataPanelParam.effective_value;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.BACK_MOVE:			//戻し移動
					cPanelParam.m_ClrMove     = true;
					cPanelParam.m_BackMove    = true;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.WARP:				//ワープ
					cPanelParam.m_ClrMove     = true;
					cPanelParam.m_Teleport    = true;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.RESTART:				//クエスト開始地点
					cPanelParam.m_ClrMove     = true;
					cPanelParam.m_Restart     = true;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.JEWEL_DOWN:			//ジェム減少
					cPanelParam.m_DelMoneyRate = masterDataPanelParam.effective_value;
					break;
					
				case (int)MasterDataDefineLabel.EffectiveType.POISON:
					cPanelParam.m_Poison = true;
					break;

				case (int)MasterDataDefineLabel.EffectiveType.STATUS_AILMENT:
					cPanelParam.m_StatusAilmentID = masterDataPanelParam.effective_value;
					break;
				}
			}
			break;
		}
		
		//[アイテムマス]      効果対象　お金　回復対象
		case (short)InGameDefine.EEVENT.ITEM:
		{
			// When no build item is found, the item ID stays 0 and the master lookup runs with 0.
			// A failed lookup logs an error and breaks to the shared tail, so the card is still
			// disabled.
			int	nIndexDBQuestItem	= fieldCell[nCntPanel].m_CellEventParam;
			
			uint	uiDBItemID			= 0;
			int	nDBValue			= 0;
			float fApplyRevisionValue = 0f;
			bool bGetMoneyEffectSe = false;
			ServerDataDefine.PacketStructQuestBuildItem	structQuestBuildItem;
			structQuestBuildItem = InGameUtil.GetQuestBuildItem(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, nIndexDBQuestItem);
			
			if (structQuestBuildItem != null) {
				uiDBItemID     = structQuestBuildItem.item_id;
				nDBValue       = structQuestBuildItem.param_0;
			}
			
			MasterDataParamPanel	panelParamCheck;
			panelParamCheck = MasterDataUtil.GetPanelParamFromID(uiDBItemID);
			if (panelParamCheck == null) {
				Debug.LogError("ItemID Failed! - " + fieldCell[nCntPanel].m_CellEventParam0);
				break;
			}
			
			switch (panelParamCheck.effective_type) {								//エフェクトタイプで表示切り替えを行う
			case (int)MasterDataDefineLabel.EffectiveType.HP_HEAL_CHARA:			//単体回復
				cPanelParam.m_RecoveryHP       = nDBValue;
				break;
			case (int)MasterDataDefineLabel.EffectiveType.HP_HEAL_CHARA_MAX:		//単体回復(割合)
				fApplyRevisionValue = InGameUtil.GetDBRevisionValue(nDBValue); //マイナス分離
				// Ratio healing scales the party's total max HP by the revision value from the
				// build item's param_0.
				cPanelParam.m_RecoveryHP       = (int)InGameUtil.AvoidErrorMultiple(fApplyRevisionValue, m_PlayerParty.m_PartyTotalHPMax );
				break;
			case (int)MasterDataDefineLabel.EffectiveType.SP_HEAL:					//SP回復
				cPanelParam.m_RecoverySP       = nDBValue;
				break;
			case (int)MasterDataDefineLabel.EffectiveType.NON:
			case (int)MasterDataDefineLabel.EffectiveType.CARDRARE_UP:				//カードレア(アイテム)
				break;
			case (int)MasterDataDefineLabel.EffectiveType.MONEY_INFO:				//情報込みで金額取得系
			case (int)MasterDataDefineLabel.EffectiveType.MONEY_INFO_JEWEL:			//これはジェムだったので処理を混ぜる
				{
					cPanelParam.m_AddMoney = nDBValue;
					
					seIndex = SEID.SE_INGAME_ACTIVITY_ITEM;
					bGetMoneyEffectSe = true;
					
				}
				break;
			case (int)MasterDataDefineLabel.EffectiveType.TICKET:					//ミッションチケット
				cPanelParam.m_AddTicket        = nDBValue;
				
				seIndex                        = SEID.SE_INGAME_ACTIVITY_TICKET;
				break;
			default:
				Debug.LogError("Item EffectiveType NG!! - " + panelParamCheck.effective_type);
				break;
			}
			
			// Only money items open the event window. The item ID and amount are set after the
			// open and close calls.
			if(bGetMoneyEffectSe) {
				InGameEventWindow	cEventWindow = Singleton<SceneObjReferGameMain>.Instance.m_EventWindow;
				
				if(cEventWindow != null) {
					cEventWindow.OpenWindow(InGameEventWindow.EMODE.eINIT);
					cEventWindow.CloseWindow();
					cEventWindow.SetItemID(uiDBItemID, nDBValue);
				}
			}
		}
		break;
			
		//[回復マス]
		case (short)InGameDefine.EEVENT.HEAL:
		{
			//回復マスはレアカードから出るので音はここで鳴らす
			seIndex						= SEID.SE_BATTLE_SKILL_HEAL;
			int	nIndexDBQuestItem	= fieldCell[nCntPanel].m_CellEventParam;
			
			uint	uiDBItemID			= 0;
			int	nDBValue			= 0;
			ServerDataDefine.PacketStructQuestBuildItem	structQuestBuildItem;
			structQuestBuildItem = InGameUtil.GetQuestBuildItem(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, nIndexDBQuestItem);
			
			if (structQuestBuildItem != null) {
				uiDBItemID     = structQuestBuildItem.item_id;
				nDBValue       = structQuestBuildItem.param_0;
			}
			
			MasterDataParamPanel	panelParamCheck;
			panelParamCheck = MasterDataUtil.GetPanelParamFromID(uiDBItemID);
			if (panelParamCheck == null) {
				Debug.LogError("ItemID Failed! - " + fieldCell[nCntPanel].m_CellEventParam0);
				break;
			}
			
			switch (panelParamCheck.effective_type) {
			case (int)MasterDataDefineLabel.EffectiveType.SP_HEAL:				//SP回復
				cPanelParam.m_RecoverySP   = nDBValue;
				break;
			default:
				break;
			}
			break;
		}
			
		//[戦闘マス]
		case (short)InGameDefine.EEVENT.BATTLE:
		{
			// A battle plays its sound at once, clears pending moves and queues a battle request
			// with a flip value chosen from the card's caution level.
			SoundUtil.PlaySE(SEID.SE_INGAME_ACTIVITY_ENEMY);
			
			cPanelParam.m_ClrMove = true;
			
			uint	uiCellBlockIndex = RandManager.GetRand(0, 100);
			
			int	nSuccessFlipping    = 0;
			
			ServerDataDefine.PacketStructQuestBuildBattle structQuestBattle = null;
			int nDBQuestBuildIndex	= fieldCell[nCntPanel].m_CellEventParam;
			structQuestBattle = InGameUtil.GetQuestBuildBattle(Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild, nDBQuestBuildIndex);
			
			int	nPer = InGameUtil.PassiveChkpassBackAttack();			//忍び足成功率を返す関数にしているができるだけ巨大な値を送っておかないといけない、例:UINT32max
			// Caution level 1 gives 1. Level 3 gives -1 when the 0..100 roll is at most the value
			// from PassiveChkpassBackAttack, and 0 otherwise. Level 4 and any other level give 0.
			switch (m_inGameCard[nCntPanel].cautionLevel) {
			default:
				break;
				
			case 1:			//バックアタック
				nSuccessFlipping = 1;
				break;
				
			case 3:			//先制攻撃
				nSuccessFlipping = (uiCellBlockIndex <= nPer)?-1:0;
				break;
				
			case 4:			//警告マス
				nSuccessFlipping = 0;
				break;
			}
			Singleton<BattleReqManager>.Instance.BattleRequestAdd(
				Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild,	//クエストビルドデータ
				structQuestBattle,			//エネミービルドバトルデータ
				false,										//ゲームオーバー時リトライをしないかどうか
				false,										//ミッタ時のミッション連鎖パターンかどうか(使わないときはfalse)
				nSuccessFlipping															//0:通常,1:先手必勝,-1バックアタック
			);
			
			//次に来た時はバトル処理をしないので消える
			m_inGameCard[nCntPanel].cardEnable = false;
			m_inGameCard[nCntPanel].Flip(false);
			return;
		}
		}
		
		if (seIndex != SEID.SE_NONE) {
			SoundUtil.PlaySE(seIndex);
		}
		
		//tutorial
		if (Singleton<TutorialManager>.Instance != null && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			if (m_QuestMissionID == 1 || m_QuestMissionID == 3 || m_QuestMissionID == 5)
			{
				TUTORIAL_GROUP group = TUTORIAL_GROUP.GROUP_MAX;
				switch (fieldCell[nCntPanel].m_CellEventType) 
				{
					case (short)InGameDefine.EEVENT.ITEM:
						group = TUTORIAL_GROUP.GROUP_INGAME_ITEM;
						if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(group) && !Singleton<TutorialManager>.Instance.TutorialChkGroupActive(group))
						{
							Singleton<TutorialManager>.Instance.TutorialGroupActive(group);
						}
						break;
						
					case (short)InGameDefine.EEVENT.KEY:
						group = TUTORIAL_GROUP.GROUP_INGAME_KEY;
						if (!Singleton<TutorialManager>.Instance.TutorialChkGroupFinish(group) && !Singleton<TutorialManager>.Instance.TutorialChkGroupActive(group))
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
							Singleton<TutorialManager>.Instance.TutorialGroupActive(group);
						}
						break;
						
					default:
						break;
				}
			}
		}
		
		//フラグの処理が終わったらカードを無くす時間のため、カードはなくしておく
		m_inGameCard[nCntPanel].cardEnable = false;
		m_inGameCard[nCntPanel].Flip(false);
	}
	/// <summary>
	/// Applies the money and ticket fields and zeroes each one, so calling this again does not
	/// apply them twice. DelMoney is applied only when it is negative; the other fields only when
	/// they are positive.
	/// </summary>
	private void CellActivityPreProc(ref CellActivityParam cPanelParam) {
		if (cPanelParam.m_AddMoney > 0) {
			InGameUtil.AddMoney(m_QuestFloor, cPanelParam.m_AddMoney, true);
			cPanelParam.m_AddMoney = 0;
		}
		if (cPanelParam.m_DelMoney < 0) {
			InGameUtil.DelMoney(m_QuestFloor, cPanelParam.m_DelMoney);
			cPanelParam.m_DelMoney = 0;
		}
		if (cPanelParam.m_DelMoneyRate > 0) {
			InGameUtil.DelMoneyRate(m_QuestFloor, cPanelParam.m_DelMoneyRate);
			cPanelParam.m_DelMoneyRate = 0;
		}
		if (cPanelParam.m_AddTicket > 0) {
			InGameUtil.AddTicket(m_QuestFloor, cPanelParam.m_AddTicket);
			cPanelParam.m_AddTicket = 0;
		}
	}
}
