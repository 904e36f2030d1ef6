/*
 * Handles per-frame touch input for three windows of the party build-up screen: choosing the base
 * unit, filling six material slots, and choosing a friend unit. Each handler matches the object
 * released this frame, from Input2DManager, against the m_UnitObject of the entries in
 * m_SortListUnit or m_SortListFriend. A tap either refuses with an NG sound, changes a selection
 * directly, or opens a dialog. Dialogs are a two-step handshake through MainMenuParam: the tap
 * stores the chosen struct and clears the OK flag, and later calls finish the selection once the
 * OK flag is set. The shared selection state is m_EvolWorkUnitBase, m_EvolWorkUnitParts[0..5],
 * m_EvolWorkFriend and m_UnitTotal; assign area 0 is the base, 1–6 are the material slots and 7 is
 * the friend.
 */
using System;
using UnityEngine;

public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq
{
	#region WindowUpdate
	/// <summary>
	/// While the base dialog is open, this only waits for its result; otherwise it handles taps on
	/// the unit list.
	/// </summary>
	private void UpdateWindowUnitBase()
	{
		// Called every frame, so this branch does nothing until the OK flag and the stored struct
		// are both set.
		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_BLEND_BUILD_BASE) == true)
		{
			if((MainMenuParam.m_DialogBlendBuildBaseOK) && (MainMenuParam.m_DialogBlendBuildBase != null))
			{
				// 確定設置
				for(int i = 0;i < m_SortListUnit.m_BufferSize;i++)
				{
					// Compares by reference against the struct stored when the dialog was opened
					// in the branch below.
					if(m_SortListUnit[i].m_UnitStruct == MainMenuParam.m_DialogBlendBuildBase)
					{
						m_EvolWorkUnitBase = m_SortListUnit[i];
						// プレミアムをリセットさせる
						m_PremiumExecFinish = false;
						// プレミアムを再探索させるAとBのリストを再作成
						SetupFriendListRemake(false);
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						m_BlendUnitIconParts[0].SetAssignEffect();
						// Once a base is set, focus moves on to the next assign area instead of
						// staying on slot 0.
						SelectAssignAreaNext();
						if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5110_20_BUILD_BASE_TAP)
						{

								Singleton<TutorialManager>.Instance.TutorialStepEnd ();
						}
						break;
					}
				}

				// ソートタイプが装備できるかどうか = 99 の場合、更新する
				if( MainMenuParam.m_FilterSelectElement == -1 )
				{
					// Re-applies the filter mask only when sort type 99 is active and no element
					// filter is chosen (-1), so the list reflects the changed selection.
					if(m_SortListUnitSortType == 99)
					{
						SetUnitListFilterMask(m_SortListUnitSortType);
					}
				}
				
				// Clearing both values consumes the confirmation; otherwise the next frame, with
				// the dialog still active, would match and assign the base again and replay the
				// sound.
				MainMenuParam.m_DialogBlendBuildBaseOK = false;
				MainMenuParam.m_DialogBlendBuildBase = null;
				// 描画タイミングリセット
				ResetFadeTiming();
			}
		}
		else
		{
			// ドラッグ中はキャラ詳細をチェックしない
			if((m_DragNGUIDragPanelChkUnit == null) || (m_DragNGUIDragPanelChkUnit.m_DraggablePanelMoved == false))
			{
				// Runs before tap handling on every non-drag frame, including frames where no tap
				// is processed.
				DispUnitDetail();
				// Only a short tap released in this very frame counts, and only while the base
				// assign button is not clipped.
				if((Input2DManager.Instance.m_LongPressObject == null)											// ロングタップなし
				&& (Input2DManager.Instance.m_TouchObjectRelease != null)			// リリースオブジェクトあり
				&& (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true)// リリースが今回だった
				&& (m_ButtonClipAssignBase == false))								// クリック操作できる
				{
					// 素材との衝突チェック
					for(int i=0;i<m_SortListUnit.m_BufferSize;i++)
					{
						// Skips incomplete entries and every entry whose object is not the
						// released one.
						if((m_SortListUnit[i] == null) || (m_SortListUnit[i].m_UnitStruct == null) || (m_SortListUnit[i].m_UnitObject == null)
							|| (m_SortListUnit[i].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease) )
						{
							continue;
						}

						// A unit already placed as material can't become the base; the tap is
						// refused and the scan ends.
						if((m_SortListUnit[i] == m_EvolWorkUnitParts[0])
						|| (m_SortListUnit[i] == m_EvolWorkUnitParts[1])
						|| (m_SortListUnit[i] == m_EvolWorkUnitParts[2])
						|| (m_SortListUnit[i] == m_EvolWorkUnitParts[3])
						|| (m_SortListUnit[i] == m_EvolWorkUnitParts[4])
						|| (m_SortListUnit[i] == m_EvolWorkUnitParts[5]))
						{
							// ロングタップしていない時、かつ素材にすべく接触したことに該当する条件
							SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT_NG);
							break;
						}
						else if(m_EvolWorkUnitBase == m_SortListUnit[i])
						{
							// ラストを含めた設定を消す
							m_EvolWorkUnitBase = null;
							// プレミアムをリセットさせる
							m_PremiumExecFinish = false;
							// プレミアムを再探索させるAとBのリストを再作成
							SetupFriendListRemake(false);
							SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
							m_BlendUnitIconParts[0].SetAssignEffect();
							// Deselecting the base sends focus back to area 0, the base slot.
							SelectAssignArea(0);
						}
						else
						{
							// チュートリアル用
							if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5110_10_BUILD_BASE_TAP)
							{
								// During this tutorial step only the first character of the
								// default party chosen by first_select_num may be tapped; any
								// other unit gets the NG sound and no dialog.
								MasterDataDefaultParty chkparty = MasterDataUtil.GetPartyParamFromID((UInt32)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
								if (chkparty == null)
								{
									Debug.LogError("Party SelectNum Error! - " + Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num);
									// If the party lookup fails, the error is logged and the scan
									// ends without opening a dialog.
									break ;
								}
								if (chkparty.party_chara0_id != m_SortListUnit[i].m_UnitStruct.id)
								{
									SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT_NG);
									break ;
								}

								Singleton<TutorialManager>.Instance.TutorialStepEnd();
							}

							// ダイアログ立ち上げ
							MainMenuParam.m_DialogBlendBuildBaseOK = false;
							// The OK flag is cleared before the struct is stored, so the
							// dialog-active branch waits for a fresh confirmation rather than a
							// leftover one.
							MainMenuParam.m_DialogBlendBuildBase = m_SortListUnit[i].m_UnitStruct;
							Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_BLEND_BUILD_BASE);
							SoundUtil.PlaySE(SEID.SE_MENU_OK);
						}
						// At most one tapped entry is handled per frame.
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Places or removes material units in the six slots, keeping the owned-count label in step.
	/// </summary>
	private void UpdateWindowUnitMaterial()
	{
		// ドラッグ中はキャラ詳細をチェックしない
		if((m_DragNGUIDragPanelChkUnit == null) || (m_DragNGUIDragPanelChkUnit.m_DraggablePanelMoved == false))
		{
			DispUnitDetail();
			// Tap handling is blocked while the parts assign button is clipped, but DispUnitDetail
			// above still runs.
			if(m_ButtonClipAssignParts == false)
			{
				if((Input2DManager.Instance.m_LongPressObject == null)											// ロングタップなし
				&& (Input2DManager.Instance.m_TouchObjectRelease != null)			// リリースオブジェクトあり
				&& (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))// リリースが今回だった
				{
					// 素材との衝突チェック
					for(int i=0;i<m_SortListUnit.m_BufferSize;i++)
					{
						if((m_SortListUnit[i] == null) || (m_SortListUnit[i].m_UnitStruct == null) || (m_SortListUnit[i].m_UnitObject == null)
							|| (m_SortListUnit[i].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease) )
						{
							continue;
						}

						// チュートリアル用
						if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5120_10_BUILD_PARTS_TAP)
						{

							// Maps first_select_num to the two unit ids allowed in this tutorial
							// step; for example 2 gives ID 95 and PartsID 208. Any value other
							// than 1–3 leaves both ids at 0.
							UInt32 ID = 0;
							UInt32 PartsID = 0;
							switch ((UInt32)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
							{
							case 1:
								{
									ID = 93;
								}
								break;
							case 2:
								{
									ID = 95;
								}
								break;
							case 3:
								{
									ID = 91;
								}
								break;
							}
							switch ((UInt32)Singleton<UserDataAdmin>.Instance.m_StructPlayer.first_select_num)
							{
							case 1:
								{
									PartsID = 205;
								}
								break;
							case 2:
								{
									PartsID = 208;
								}
								break;
							case 3:
								{
									PartsID = 211;
								}
								break;
							}

							if ((ID != m_SortListUnit[i].m_UnitStruct.id) && (PartsID != m_SortListUnit[i].m_UnitStruct.id))
							{
								SoundUtil.PlaySE(SEID.SE_MENU_NG);
								// Uses continue, not break, so a refused tap keeps scanning the
								// remaining entries.
								continue ;
							}
						}

						// A tapped unit that already sits in a slot is removed from every slot
						// holding it, which turns the tap into a cancel.
						bool chgmemflag = false;
						if(m_EvolWorkUnitParts[0] == m_SortListUnit[i])
						{
							m_EvolWorkUnitParts[0] = null;
							chgmemflag = true;
						}
						if(m_EvolWorkUnitParts[1] == m_SortListUnit[i])
						{
							m_EvolWorkUnitParts[1] = null;
							chgmemflag = true;
						}
						if(m_EvolWorkUnitParts[2] == m_SortListUnit[i])
						{
							m_EvolWorkUnitParts[2] = null;
							chgmemflag = true;
						}
						if(m_EvolWorkUnitParts[3] == m_SortListUnit[i])
						{
							m_EvolWorkUnitParts[3] = null;
							chgmemflag = true;
						}
						if(m_EvolWorkUnitParts[4] == m_SortListUnit[i])
						{
							m_EvolWorkUnitParts[4] = null;
							chgmemflag = true;
						}
						if(m_EvolWorkUnitParts[5] == m_SortListUnit[i])
						{
							m_EvolWorkUnitParts[5] = null;
							chgmemflag = true;
						}
						// 既に素材設置されていた場合はキャンセル処理
						// 元に戻すキャラだったら設定消す
						if(chgmemflag == true)
						{
							// Picks the first empty slot as a 1-based area; for example, with
							// slots 0 and 2 filled and slot 1 just cleared, it gives area 2. A
							// slot was just cleared, so at least one is null and setArea never
							// stays -1.
							int setArea = -1;
							if(m_EvolWorkUnitParts[0] == null)
							{
								setArea = 1;
							}
							else if(m_EvolWorkUnitParts[1] == null)
							{
								setArea = 2;
							}
							else if(m_EvolWorkUnitParts[2] == null)
							{
								setArea = 3;
							}
							else if(m_EvolWorkUnitParts[3] == null)
							{
								setArea = 4;
							}
							else if(m_EvolWorkUnitParts[4] == null)
							{
								setArea = 5;
							}
							else if(m_EvolWorkUnitParts[5] == null)
							{
								setArea = 6;
							}
							SoundUtil.PlaySE(SEID.SE_MENU_RET);
							SelectAssignArea(setArea);

							// 素材設置可能数の算出
							UInt32 max_unit = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
							// m_UnitTotal rises by one when a material is removed here and falls
							// by one when one is placed below, so the label follows the slots.
							m_UnitTotal += 1;
							// 進化ボタン、所持数加算
							if(m_UnitTotal <= max_unit){
								UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, max_unit));
							}else{
								// When the count exceeds total_unit it is wrapped in NGUI red
								// color markup; for example, 101 against a max of 100 shows in
								// red.
								UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]"+m_UnitTotal+"[-]", max_unit));
							}
							// ここからは実行しない
							continue;
						}

						// 設置条件チェックから
						bool issetextra = false;
						// m_EvolWorkAccessParts 1–6 names the focused slot, index 0–5; any other
						// value leaves issetextra false.
						switch(m_EvolWorkAccessParts)
						{
						case 1:issetextra = (m_EvolWorkUnitParts[0] != null)?true:false;	break;
						case 2:issetextra = (m_EvolWorkUnitParts[1] != null)?true:false;	break;
						case 3:issetextra = (m_EvolWorkUnitParts[2] != null)?true:false;	break;
						case 4:issetextra = (m_EvolWorkUnitParts[3] != null)?true:false;	break;
						case 5:issetextra = (m_EvolWorkUnitParts[4] != null)?true:false;	break;
						case 6:issetextra = (m_EvolWorkUnitParts[5] != null)?true:false;	break;
						}
						// 既に素材が設置されている場合
						if(issetextra == true)
						{
							// 設置不可
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
						}
						else if((m_SortListUnit[i].m_CharaPartyAssign == true)
						|| (m_SortListUnit[i].m_CharaFavorite == true)
						|| (m_EvolWorkUnitBase == m_SortListUnit[i])
						|| (m_EvolWorkUnitParts[0] == m_SortListUnit[i])
						|| (m_EvolWorkUnitParts[1] == m_SortListUnit[i])
						|| (m_EvolWorkUnitParts[2] == m_SortListUnit[i])
						|| (m_EvolWorkUnitParts[3] == m_SortListUnit[i])
						|| (m_EvolWorkUnitParts[4] == m_SortListUnit[i])
						|| (m_EvolWorkUnitParts[5] == m_SortListUnit[i])
						|| (m_SortListUnit[i].m_UnitStruct.link_info == 1)
						|| (m_SortListUnit[i].m_UnitStruct.link_info == 2) )
						{
							// パーティ編成中とお気に入りの場合はNG
							// 親になっている場合はNG
							// 素材になっている場合はNG
							SoundUtil.PlaySE(SEID.SE_MENU_NG);
						}
						else
						{
							// Party members, favorites, the base, already-placed units and units
							// with link_info 1 or 2 were refused above; this places the unit in
							// the focused slot.
							bool issetextra2 = false;
							switch(m_EvolWorkAccessParts)
							{
							case 1:m_EvolWorkUnitParts[0] = m_SortListUnit[i];	issetextra2 = true;	break;
							case 2:m_EvolWorkUnitParts[1] = m_SortListUnit[i];	issetextra2 = true;	break;
							case 3:m_EvolWorkUnitParts[2] = m_SortListUnit[i];	issetextra2 = true;	break;
							case 4:m_EvolWorkUnitParts[3] = m_SortListUnit[i];	issetextra2 = true;	break;
							case 5:m_EvolWorkUnitParts[4] = m_SortListUnit[i];	issetextra2 = true;	break;
							case 6:m_EvolWorkUnitParts[5] = m_SortListUnit[i];	issetextra2 = true;	break;
							}
							if(issetextra2 == true)
							{
								SoundUtil.PlaySE(SEID.SE_MENU_OK);
								// After a placement, focus moves to the next area so repeated taps
								// fill slots in turn.
								SelectAssignAreaNext();

								// チュートリアル用
								if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5120_10_BUILD_PARTS_TAP)
								{
									Singleton<TutorialManager>.Instance.TutorialStepEnd();
								}

								// 素材設置可能数の算出
								UInt32 max_unit = Singleton<UserDataAdmin>.Instance.m_StructPlayer.total_unit;
								m_UnitTotal -= 1;
								// 進化ボタン、所持数加算
								if(m_UnitTotal <= max_unit){
									UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), m_UnitTotal, max_unit));
								}else{
									UnityUtil.SetUILabelValue(UnityUtil.GetChildNode(base.gameObject, "NumMsg"), string.Format(GameTextUtil.GetText("UNIT_HAVE_RATE"), "[ff0000]"+m_UnitTotal+"[-]", max_unit));
								}
							}
							// Only this branch ends the scan; the NG branches above let the loop
							// keep checking later entries.
							break;
						}
					}

					// ソートタイプが装備できるかどうか = 99 の場合、更新する
					if( MainMenuParam.m_FilterSelectElement == -1 )
					{
						if(m_SortListUnitSortType == 99)
						{
							SetUnitListFilterMask(m_SortListUnitSortType);
						}
					}
					// 描画タイミングリセット
					ResetFadeTiming();
				}
			}
		}
	}

	/// <summary>
	/// Handles friend selection, the premium on/off buttons, the unit-select button, and long-press
	/// detail for friend entries.
	/// </summary>
	private void UpdateWindowFriend()
	{

		if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk(MM_DIALOG.DIALOG_BLEND_BUILD_FRIEND) == true)
		{
			// Works like the base dialog handshake: it waits for the OK flag and stored struct,
			// then applies them once.
			if((MainMenuParam.m_DialogBlendBuildFriendOK) && (MainMenuParam.m_DialogBlendBuildFriend != null))
			{
				// 確定設置
				for(int i = 0;i < m_SortListFriend.m_BufferSize;i++)
				{
					if(m_SortListFriend[i].m_FriendStruct == MainMenuParam.m_DialogBlendBuildFriend)
					{
						m_EvolWorkFriend = m_SortListFriend[i];
						SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
						m_BlendUnitIconParts[7].SetAssignEffect();
						SelectAssignArea(7);
						// チュートリアル用
						if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5140_20_BUILD_FRIEND_TAP)
						{
							Singleton<TutorialManager>.Instance.TutorialStepEnd();
						}

						break;
					}
					else
					{
						// Entries checked before the match lose their selected mark; entries after
						// it are untouched because of the break.
						m_SortListFriend[i].m_UnitIconParts.DelObjectSelected();
					}
				}
				
				// Consumes the confirmation so it is not applied again on the next frame while the
				// dialog is still open.
				MainMenuParam.m_DialogBlendBuildFriendOK = false;
				MainMenuParam.m_DialogBlendBuildFriend = null;
				// 描画タイミングリセット
				ResetFadeTiming();
			}
		}
		else
		{
			if((Input2DManager.Instance.m_TouchObjectRelease != null)			// リリースオブジェクトあり
			&& (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))// リリースが今回だった
			{
				// The premium button clears the friend and focuses area 7. If the premium search
				// has already finished, the list is rebuilt with true at once; otherwise
				// m_PremiumExec is set. The return keeps this release from also counting as a
				// friend tap.
				if((m_ButtonClipPremium == false)
				&& (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_PREMIUM]))
				{
					SoundUtil.PlaySE(SEID.SE_MENU_OK2);
					m_EvolWorkFriend = null;
					SelectAssignArea(7);
					if(m_PremiumExecFinish == true)
					{
						SetupFriendListRemake(true);
					}
					else
					{
						m_PremiumExec = true;
					}
					return;
				}
				else if(Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF])
				{
					// Premium off has no return, so the same release still goes through the
					// unit-select and friend-tap checks below.
					SoundUtil.PlaySE(SEID.SE_MENU_RET);
					m_EvolWorkFriend = null;
					SelectAssignArea(7);
					SetupFriendListRemake(false);
				}
				// The unit-select button moves focus to the first material slot.
				if((m_ButtonClipGoParts == false)
				&& (Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_UNIT_SELECT]))
				{
					SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_SELECT);
					SelectAssignArea(1);
					return;
				}
			}

			// ドラッグ中はキャラ詳細をチェックしない
			if((m_DragNGUIDragPanelChkFriend == null) || (m_DragNGUIDragPanelChkFriend.m_DraggablePanelMoved == false))
			{
				// A long press on a friend entry copies its unit and link unit values into
				// MainMenuParam and switches to the character detail sequence.
				if((m_ButtonClipUnitDetail == false)				// ボタンクリック可能
				&& (Input2DManager.Instance.m_LongPressObject != null))		// ロングタップあり
				{
					// キャラ詳細立ち上げ
					for(int i=0;i<m_SortListFriend.m_BufferSize;i++)
					{
						if((m_SortListFriend[i] == null) || (m_SortListFriend[i].m_FriendStruct == null) || (m_SortListFriend[i].m_UnitObject == null)
							|| (m_SortListFriend[i].m_UnitObject != Input2DManager.Instance.m_LongPressObject) )
						{
							continue;
						}
						// 必要な情報をセットする

						MainMenuParam.m_CharaDetailCharaLevel							= m_SortListFriend[i].m_FriendStruct.unit.level;
						MainMenuParam.m_CharaDetailCharaID								= m_SortListFriend[i].m_FriendStruct.unit.id;
						MainMenuParam.m_CharaDetailCharaExp								= m_SortListFriend[i].m_FriendStruct.unit.exp;
						MainMenuParam.m_CharaDetailCharaAddPow							= m_SortListFriend[i].m_FriendStruct.unit.add_pow;
						MainMenuParam.m_CharaDetailCharaAddHP							= m_SortListFriend[i].m_FriendStruct.unit.add_hp;
						MainMenuParam.m_CharaDetailCharaLBSkillLV						= m_SortListFriend[i].m_FriendStruct.unit.limitbreak_lv;
						MainMenuParam.m_CharaDetailCharaLinkTYPE						= m_SortListFriend[i].m_FriendStruct.unit_link.link_info;
						MainMenuParam.m_CharaDetailCharaLinkID							= m_SortListFriend[i].m_FriendStruct.unit_link.id;
						MainMenuParam.m_CharaDetailCharaLinkLv							= m_SortListFriend[i].m_FriendStruct.unit_link.level;
						MainMenuParam.m_CharaDetailCharaLinkAddPow						= m_SortListFriend[i].m_FriendStruct.unit_link.add_pow;
						MainMenuParam.m_CharaDetailCharaLinkAddHP						= m_SortListFriend[i].m_FriendStruct.unit_link.add_hp;
						// The link point is read from the friend's own unit, not from unit_link.
						MainMenuParam.m_CharaDetailCharaLinkPoint						= m_SortListFriend[i].m_FriendStruct.unit.link_point;
						// Records this sequence as m_CharaDetailBack before the switch request is
						// made.
						MainMenuParam.m_CharaDetailBack		 = MAINMENU_SEQ.SEQ_PARTY_BUILDUP2;
						Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_CHARA_DETAIL, false, false);
						SoundUtil.PlaySE(SEID.SE_MENU_OK);

						// Returning here skips the tap check below for this frame.
						return;
					}
				}
				
				// Tap handling for friends needs no long press, a release in this frame, and an
				// unclipped friend assign button.
				if((m_ButtonClipAssignFriend == false)				// ボタンクリック可能
				&& (Input2DManager.Instance.m_LongPressObject == null)							// ロングタップなし
				&& (Input2DManager.Instance.m_TouchObjectRelease != null)			// リリースオブジェクトあり
				&& (Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true))// リリースが今回だった
				{
					// 素材との衝突チェック
					for(int i=0;i<m_SortListFriend.m_BufferSize;i++)
					{
						if((m_SortListFriend[i] == null) || (m_SortListFriend[i].m_FriendStruct == null) || (m_SortListFriend[i].m_UnitObject == null)
							|| (m_SortListFriend[i].m_UnitObject != Input2DManager.Instance.m_TouchObjectRelease) )
						{
							continue;
						}

						// Tapping the already chosen friend deselects it without a dialog.
						if(m_EvolWorkFriend == m_SortListFriend[i])
						{
							// ラストを含めた設定を消す
							m_EvolWorkFriend = null;
							SoundUtil.PlaySE(SEID.SE_MAINMENU_BLEND_CLEAR);
							SelectAssignArea(7);
						}
						else
						{
							// チュートリアル用
							if(Singleton<TutorialManager>.Instance != null && Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_5140_10_BUILD_FRIEND_TAP)
							{
								Singleton<TutorialManager>.Instance.TutorialStepEnd();
							}

							// 素材との紐付け立ち上げ
							MainMenuParam.m_DialogBlendBuildFriendOK = false;
							MainMenuParam.m_DialogBlendBuildFriend = m_SortListFriend[i].m_FriendStruct;
							Singleton<MainMenuDialogManager>.Instance.DialogStart(MM_DIALOG.DIALOG_BLEND_BUILD_FRIEND);
							SoundUtil.PlaySE(SEID.SE_MENU_OK);
						}
						break;
					}

					// 描画タイミングリセット
					ResetFadeTiming();
				}
			}
		}
	}
	#endregion
}
