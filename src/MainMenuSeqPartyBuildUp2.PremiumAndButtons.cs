/*
 * Fetches premium helper friends for the current base unit and shows the matching buttons for each
 * window. UpdatePremiumExec moves one stage per call and keeps its progress in m_PacketUniqueID,
 * so it has to be called again until m_PremiumExec clears. On success it drops the old premium
 * entries from m_SortListFriend, appends the received ones, sets m_PremiumExecFinish and rebuilds
 * the list. ButtonSwitch shows or hides the buttons for m_WindowNow, picks the premium toggle from
 * m_PremiumListActive, updates the filter icons and ends with SwitchBlendBtn.
 */
using UnityEngine;
using System;
//----------------------------------------------------------------------------------------------------
//! @brief パーティーフォーメーションメイン(改造版)
/*--------------------------------------------------------------------------------------------------*/
public partial class MainMenuSeqPartyBuildUp2 : MainMenuSeq
{
	//------------------------------------------------------------
	//! プレミアムユーザーパケット更新
	/*------------------------------------------------------------*/
	private void UpdatePremiumExec()
	{
		//まずはパケット取得
		if( m_EvolWorkUnitBase == null ){
			// The request is keyed by the base unit's unique_id, so without a base unit the run is
			// abandoned and its state cleared.
			Debug.LogError("Base Unit Error!");
			m_PacketUniqueID = 0;
			m_PremiumExec = false;
			return;
		}

		// Zero means no request is in flight: send one and return, and the next call begins
		// checking it.
		if( m_PacketUniqueID == 0 ){
			//パケット送信
			m_PacketUniqueID = ServerDataUtilSend.SendPacketAPI_QuestHelperGetBuild(m_EvolWorkUnitBase.m_UnitStruct.unique_id);
			return;
		}

		//パケットが返ってきたか確認
		if( ServerDataUtilSend.CheckPacketFinish(m_PacketUniqueID) == false ){
			return;
		}

		//パケットの結果取得
		PacketDataResult packetResult = ServerDataUtilSend.GetPacketResult(m_PacketUniqueID);
		
		//正しいか確認
		if( packetResult == null || packetResult.m_PacketCode != ServerDataDefine.API_CODE.API_CODE_SUCCESS ){
			// On a null or failed result, show the error dialog, play the NG sound and request
			// this same sequence again.
			m_BlendErrDialogWideUse = DialogManager.Open1B("ERROR_MSG_WIDEUSE_TITLE", "ERROR_MSG_WIDEUSE", "BTN_OK", true, true);
			SoundUtil.PlaySE(SEID.SE_MENU_NG);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_PARTY_BUILDUP2, false, false);
			return;
		}

		//プレミアム部分を削除
		if( m_SortListFriend != null ){
			
			//新しいリストを作る
			TemplateList<SortParamFriend> tempFriendList = new TemplateList<SortParamFriend>();
			tempFriendList.Clear();

			// Non-premium entries are copied to a new list, and premium ones are destroyed, so
			// only the received set stays premium.
			for( int i=0; i<m_SortListFriend.m_BufferSize; ++i ){

				if( m_SortListFriend[i].m_CharaPremium == false ){
					
					tempFriendList.Add(m_SortListFriend[i]);
				}
				
				else{
					// Detaching first takes the object out of its parent's hierarchy at once,
					// because the destroy itself is deferred to the end of the frame.
					m_SortListFriend[i].m_UnitObject.transform.parent = null;
					UnityEngine.Object.DestroyObject(m_SortListFriend[i].m_UnitObject);
					m_SortListFriend[i] = null;
				}
			}
			
			// Each premium slot was nulled above, so releasing the old buffer leaves only the kept
			// entries in tempFriendList.
			m_SortListFriend.Release();
			m_SortListFriend = tempFriendList;
		}

		//いよいよプレミアム生成
		if( ServerDataParam.m_RecvPacketQuestHelperGetBuild != null &&
			ServerDataParam.m_RecvPacketQuestHelperGetBuild.result != null ){

			// A null result from the filter adds no premium entries, but the run still finishes
			// below.
			ServerDataDefine.PacketStructFriend[] packetStruct = UserDataAdmin.FriendListClipNotExist(ServerDataParam.m_RecvPacketQuestHelperGetBuild.result.friend);
			
			if( packetStruct != null ){
				
				for( int i=0; i<packetStruct.Length; ++i ){
					
					SortParamFriend sortParam = new SortParamFriend();
					
					sortParam.m_FriendStruct		= packetStruct[i];
					sortParam.m_UnitObject			= null;
					sortParam.m_UnitIconParts		= null;
					sortParam.m_UnitMasterData		= null;
					sortParam.m_CharaLevelMax		= false;
					// This flag is what lets the next run find and remove these entries.
					sortParam.m_CharaPremium		= true;

						//プレミアムユーザー
						if( sortParam.m_FriendStruct.friend_state != 4 ){
							// Premium entries are forced to friend_state 4 even when the server
							// sent another value.
							Debug.LogError("Friend Premium Flag Error!");
							sortParam.m_FriendStruct.friend_state = 4;
						}
					
					m_SortListFriend.Add( sortParam );
				}
			}
		}
		
		//リザルトパケットは捨てていい
		ServerDataParam.m_RecvPacketQuestHelperGetBuild = null;
		// Resetting the ID lets a later run send a fresh request instead of reading this finished
		// packet.
		m_PacketUniqueID	= 0;
		m_PremiumExec		= false;
		m_PremiumExecFinish = true;

		//まずはリメイク部分を適用
		SetupFriendListRemake(true);
	}
	
	
	//------------------------------------------------------------
	//! ボタンの外観切り替え
	/*------------------------------------------------------------*/
	private void ButtonSwitch()
	{
		if( m_WindowNow == WINDOW_UNIT_BASE ){			//サポート
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_CLEAR], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_FRIEND], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_UNIT_SELECT], false);
		}else if( m_WindowNow == WINDOW_UNIT_PARTS ){	//ベースキャラ
			// The effect plays only when the friend button is hidden now and about to appear.
			if( UnityUtil.ChkObjectEnabled(m_LinkerObject[LINKER_BUTTON_FRIEND]) == false ){
				//エフェクト生成
				Vector3 effectPos = m_LinkerObject[LINKER_BUTTON_FRIEND].transform.position;
				Singleton<EffectManager>.Instance.CreateEffect2D(ref effectPos, Singleton<SceneObjReferMainMenu>.Instance.m_EffectButtonActiveS, gameObject);
			}
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_CLEAR], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_FRIEND], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_UNIT_SELECT], false);
		}else if( m_WindowNow == WINDOW_FRIEND ){	//フレンド
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_CLEAR], true);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_FRIEND], false);
			UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_UNIT_SELECT], true);
			//プレミアム介入
			if( m_EvolWorkUnitBase == null ){
				// With no base unit the premium request cannot be sent, so both toggles stay
				// hidden.
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM], false);
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF], false);
			}else{
				// Exactly one of PREMIUM and PREMIUM_OFF is shown, chosen by whether the premium
				// list is active.
				if( m_PremiumListActive == true ){
					UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM], false);
					UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF], true);
				}else{
					UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM], true);
					UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_BUTTON_PREMIUM_OFF], false);
					//ラベルが反映されてないかもしれないので更新
					if( m_PremiumBtnLabelSwitch != null ){
						m_PremiumBtnLabelSwitch.MessageFixUpdate();
					}
				}
			}
		}
		
		if( m_WindowNow == WINDOW_FRIEND ){
			// The friend window uses its own filter selection and list, and the other windows
			// share the general ones.
			MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElementFriend, ref m_FilterInfoListFriend, true);
		}else{
			MainMenuUtil.SwitchFilterIcon(MainMenuParam.m_FilterSelectElement, ref m_FilterInfoList, false);
		}
		
		SwitchBlendBtn();
	}
}
