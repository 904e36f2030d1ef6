/*
 * Sets up an in-game session in one call: it waits for the load flag and scene singletons, takes
 * quest parameters from either a mid-quest restore record or the normal scene hand-off, then
 * builds the map, the 5x5 grids of collision panels and cards, and the field area through
 * FieldManager. It fills many InGameManager fields that later steps read, such as m_inGameCard,
 * m_GameObjPanelCollide, m_PlayerMoveReq and the floor counters. It returns the next step taken
 * from m_InGameStepArray, or eINGAME_STEP_MAX while prerequisites are missing, or
 * eINGAME_STEP_ERROR when map resources cannot be found.
 */
using System;
using UnityEngine;

public partial class InGameManager : Singleton<InGameManager>
{
	//	初期化処理
	private EINGAME_STEP StepFuncReady()
	{
		//	システムのロード完了通知を待つ
		if (!m_InGameStartOK)
		{
			// Returning eINGAME_STEP_MAX here and in the two checks below leaves every field
			// untouched, so nothing is built until m_InGameStartOK is set and both SceneGoesParam
			// and SceneObjReferGameMain exist.
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		//	パラメーターを取得する
		if (Singleton<SceneGoesParam>.Instance == null)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		//	放浪先を準備する
		if (Singleton<SceneObjReferGameMain>.Instance == null)
		{
			return EINGAME_STEP.eINGAME_STEP_MAX;
		}

		//	保存パラメーターの上書き
		//	TutorialManagerが阻害するなら、処理を殺す
		if(Singleton<TutorialManager>.Instance != null
		   && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			// While the tutorial is unfinished the restore record is discarded, so a tutorial
			// quest always takes the normal parameter path below and the floor override near the
			// end is skipped too.
			Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore = null;
		}

		// A restore record takes priority over m_SceneGoesParamToGameMain and also carries the
		// clear flag, max damage, total turns and floor, so the quest resumes where it stopped.
		if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null)
		{
			//	弱化パネルで途中終了からの復帰
			m_QuestAreaID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestAreaID;
			m_QuestMissionID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestMissionID;
			m_QuestMissionTotal = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestMissionTotal;
			m_QuestMissionSelect = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestMissionSelect;
			m_InGameClear = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestClear;
			m_QuestDamageMax = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestDamageMax;
			m_QuestTotalTurn = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestTotalTurn;
			m_FriendRegisterState = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_FriendRegisterState;
		}
		else
		{
			// When neither record exists the quest fields keep whatever values they already had.
			if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain != null)
			{
				m_QuestAreaID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaID;
				m_QuestMissionID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID;
				m_QuestMissionTotal = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaInsideMissionTotal;
				m_QuestMissionSelect = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestAreaInsideMissionSelect;
				// A fresh start zeroes the damage and turn totals, but m_InGameClear is not
				// touched on this path.
				m_QuestDamageMax = 0;
				m_QuestTotalTurn = 0;
				// Without a party friend, m_FriendRegisterState keeps its previous value.
				if( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyFriend != null )
				{
					m_FriendRegisterState = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_PartyFriend.friend_state;
				}
			}
		}


		m_QuestClear = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestClear;
		m_QuestClearAnim = Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceQuestClearAnim;

		//	ゲーム内の各キャラクターやカード郡を置くルート部
		m_GameObjRoot = Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRoot;


		//	マスターから引っ張ったパラメータでフィールドなどを用意
		MasterDataArea cArea = MasterDataUtil.GetAreaParamFromID(m_QuestAreaID);

		// An area ID with no master data stops setup before any map object is created.
		if( cArea == null )
		{
			return EINGAME_STEP.eINGAME_STEP_ERROR;
		}

		if( cArea != null )
		{
			// The prefab is taken from SceneObjReferGameMain only if none is set yet; the logged
			// text is the area's mesh name with a prefab folder prefix and is only reported, not
			// loaded.
			if( m_GameObjDoor == null )
			{
				m_GameObjDoor = Singleton<SceneObjReferGameMain>.Instance.m_ResourceMapDoor;
				if( m_GameObjDoor == null )
				{
					Debug.LogError("Prefab/InGame/InGameField/" + cArea.mesh_door);
				}
			}
			if( m_GameObjLand == null )
			{
				m_GameObjLand = Singleton<SceneObjReferGameMain>.Instance.m_ResourceMapField;
				if( m_GameObjLand == null )
				{
					Debug.LogError("Prefab/InGame/InGameField/" + cArea.mesh_map);
				}
			}

			//	Doorのメッシュ生成
			if( null == m_MapDoor && null != m_GameObjDoor)
			{
				m_MapDoor = UnityEngine.Object.Instantiate(m_GameObjDoor) as GameObject;
			}
			else
			{
				// This branch runs when the door prefab is missing and also when m_MapDoor already
				// exists, so a second pass through this step ends in an error here.
				Debug.LogError("Map:Door:Mesh NotFound.");
				return EINGAME_STEP.eINGAME_STEP_ERROR;
			}
			//	LandのMesh生成
			if( null == m_MapLand && null != m_GameObjLand)
			{
				m_MapLand = UnityEngine.Object.Instantiate( m_GameObjLand ) as GameObject;
			}
			else
			{
				Debug.LogError("Map:Land:Mesh NotFound.");
				return EINGAME_STEP.eINGAME_STEP_ERROR;
			}

			//	親の変更
			if( null != m_MapDoor && null != m_MapLand)
			{
				m_MapLand.transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRootMap.transform;
				m_MapDoor.transform.parent = Singleton<SceneObjReferGameMain>.Instance.m_InstanceGroup3DRootMap.transform;
			}

			//	Texture取得
			m_MapTex = Singleton<SceneObjReferGameMain>.Instance.m_ResourceMapTex;
			if(null == m_MapTex)
			{
				Debug.LogError("Map:Texture NotFound.");
				return EINGAME_STEP.eINGAME_STEP_ERROR;
			}


			if( null != Singleton<SceneObjReferGameMain>.Instance.m_MaterialFloor )
			{
				// The area texture is written into the shared floor material, so every renderer
				// using that material shows the new map.
				Singleton<SceneObjReferGameMain>.Instance.m_MaterialFloor.SetTexture("_MainTex", m_MapTex);
			}
			else
			{
				Debug.LogError("Map:Material NotFound.");
				return EINGAME_STEP.eINGAME_STEP_ERROR;
			}
		}


		//	フィールドギミック用ブロックの初期化
		int nSCEmpCnt = 5;
		// Five side-cell emphasis renderers are created hidden under the game root; other code
		// switches them on when needed.
		m_acMeshSideCellEmphasis = new MeshRenderer[nSCEmpCnt];
		m_bHasMeshSideCellEmphasis = true;
		for (int nI = 0; nI < nSCEmpCnt; ++nI)
		{
			GameObject cObj = null;
			cObj = UnityEngine.Object.Instantiate(Singleton<SceneObjReferGameMain>.Instance.m_GameObjSideCellEmphasis) as GameObject;

			//	親の指定
			cObj.transform.parent = m_GameObjRoot.transform;

			m_acMeshSideCellEmphasis[nI] = cObj.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			m_acMeshSideCellEmphasis[nI].enabled = false;
		}


		//	プレイヤーの移動要求管理
		m_PlayerMoveReq = new InGameMoveReq[30];
		for (int nI = 0; nI < m_PlayerMoveReq.Length; nI++)
		{
			// Thirty move-request slots are allocated once here rather than created per move.
			m_PlayerMoveReq[nI] = new InGameMoveReq();
		}


		//	生成に失敗してたらゲーム中断
		if (m_GameObjRoot == null)
		{
			Debug.LogError("InGame GameObject Instance Is Null !!" + m_GameObjPlayer);
			// Only m_InGameStep is changed; the method goes on, and the final return indexes the
			// step array from this value.
			m_InGameStep = EINGAME_STEP.eINGAME_STEP_ERROR;
		}

		//	スキルリクエストの要求データ
		m_SkillRequestLimitBreak.m_SkillActivityArray = new BattleSkillActivity[1];
		// The limit-break skill request holds exactly one activity, cut-in ID and end flag.
		m_SkillRequestLimitBreak.m_SkillCutinIDArray = new int[1];
		m_SkillRequestLimitBreak.m_SkillEndArray = new bool[1];

		for (int nI = 0; nI < m_SkillRequestLimitBreak.m_SkillActivityArray.Length; nI++)
		{
			m_SkillRequestLimitBreak.m_SkillActivityArray[nI] = new BattleSkillActivity();
		}

		//	当たり判定用に作っておいた物
		GameObject cOrgGameObjPanelReverse	 = Singleton<SceneObjReferGameMain>.Instance.m_GameObjPanelReverse;
		GameObject cOrgGameObjPanelCollide	 = Singleton<SceneObjReferGameMain>.Instance.m_GameObjPanelCollide;
		GameObject cOrgGameObjPanelReverseMesh	= null;
		if( null != cOrgGameObjPanelReverse )
		{
			// The mesh is the first child of the reverse-panel prefab; each card repeats this
			// lookup on its own instance below.
			cOrgGameObjPanelReverseMesh	= cOrgGameObjPanelReverse.transform.GetChild(0).gameObject;
		}
		else
		{
			Debug.LogError("cOrgGameObjPanelReverse is null.");
		}

		//	回転はしない
		Quaternion cQure = new Quaternion();

		//	当たり判定を、そのまま配置すると上から見た時に被りすぎて曖昧になるので0.01補正をする

		int bNum = 0;
		// Collision panels are laid out row by row, so index = nY * 5 + nX; for example nX = 2, nY
		// = 1 gives index 7.
		m_GameObjPanelCollide = new GameObject[5 * 5];
		for (int nY = 0; nY < 5; nY++)
		{
			for (int nX = 0; nX < 5; nX++)
			{
				Vector3 bClipPos = InGameUtil.GetCellCenter(nX, nY);
				bClipPos.y = 0.01f; //　全てのパネルの当たり判定位置高さを統一させる
								// これがないと、タップ時の判定計算で
								// 視点に近いX,Zの交点の座標にある判定が当たってしまう

				m_GameObjPanelCollide[bNum] = UnityEngine.Object.Instantiate(cOrgGameObjPanelCollide, bClipPos, cQure) as GameObject;
				//	親ノードの変更

				m_GameObjPanelCollide[bNum].transform.parent = m_GameObjRoot.transform;

				bNum++;
			}
		}


		//	基本的にすでにしているが、念のために
		InGameUtil.SetupMaterial();


		//	アトラスを予め生成しておく
		UIAtlas cAtlas = null;
		UIAtlas.Sprite cSprite = null;

		//	アトラスを予め生成しておく
		if( null != cArea && null != Singleton<SceneObjReferGameMain>.Instance.m_AtlasObjPanel )
		{
			// Fetched only when the area and the panel atlas object both exist; the box icon is
			// requested first, then the key icon, with the second result replacing the first in
			// cAtlas.
			cAtlas = InGameUtil.GetPanelAtlas(cArea.res_icon_box, ref cSprite);

			cAtlas = InGameUtil.GetPanelAtlas(cArea.res_icon_key, ref cSprite);
		}

		//	初期パネルの生成指示
		int bX = 0;
		int bY = 0;
		Vector3 cClipPos;

		//	パネルの生成
		m_inGameCard = new InGameCard[5 * 5];
		for (int nI = 0; nI < m_inGameCard.Length; nI++)
		{
			// Cards use the same row-major order as the collision panels: nI = 13 gives bX = 3 and
			// bY = 2.
			m_inGameCard[nI] = new InGameCard();

			//	カード本体の生成
			m_inGameCard[nI].card = UnityEngine.Object.Instantiate(cOrgGameObjPanelReverse) as GameObject;
			//	子供のGameObject
			cOrgGameObjPanelReverseMesh	 = m_inGameCard[nI].card.transform.GetChild(0).gameObject;
			//	子供のGameObjectからInGamePanelAnim
			m_inGameCard[nI].reverseAnim = cOrgGameObjPanelReverseMesh.GetComponent<InGamePanelAnim>();

			//	共通Materialを設定する
			//	面
			m_inGameCard[nI].reverseAnim.m_cPanelRendererMesh.sharedMaterial = Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePanel;
			//	背面
			m_inGameCard[nI].reverseAnim.m_cPanelRendererMeshBack.sharedMaterial = Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstancePanel;

			//	座標を割り出す

			//	配置位置
			bX = nI % 5;
			bY = nI / 5;

			cClipPos = InGameUtil.GetCellCenter(bX, bY);
			// Lifting the card 0.1 above the cell center keeps it off the floor surface.
			cClipPos.y += 0.1f;

			//	カードの親の指定
			m_inGameCard[nI].card.transform.parent = m_GameObjRoot.transform;

			//	派生を考慮して初期配置
			m_inGameCard[nI].card.transform.position = cClipPos;

			//	プロパティの設定
			m_inGameCard[nI].SetupGameCard(bX,bY, cArea.res_icon_key, cArea.res_icon_box);

			if( null != cArea && null != m_inGameCard[nI].reverseAnim.m_cPanelRendererFrameBack)
			{
				// The area element indexes the frame material array, so each element draws its own
				// card frame color.
				Material cMaterial = Singleton<SceneObjReferGameMain>.Instance.m_MaterialInstanceFrame[ cArea.area_element ];

				MeshRenderer cMeshRenderer = m_inGameCard[nI].reverseAnim.m_cPanelRendererFrameBack;
				if (null != cMeshRenderer)
				{
					// Assigning .material gives this renderer its own material copy in Unity,
					// unlike the sharedMaterial used for the faces.
					cMeshRenderer.material = cMaterial;
				}
			}
		}

		//	SP切れ演出用UIの用意
		m_GameObjUISPLimitOver = UnityUtil.GetChildNode(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupProgress, "ProgressSPLimit");

		//	鍵GETし演出用UIの用意
		m_GameObjUIGetKey = UnityUtil.GetChildNode(Singleton<SceneObjReferGameMain>.Instance.m_UIInstanceGroupProgress, "ProgressGetKey");

		//	初回フロア構成

		//	TutorialManagerが阻害するなら、処理を殺す
		if(Singleton<TutorialManager>.Instance != null
		   && !Singleton<TutorialManager>.Instance.TutorialChkAllFinish())
		{
			//	チュートリアル中
			uint iMissionID = 0;
			
			if( (null != Singleton<InGameManager>.Instance) && (null != Singleton<SceneGoesParam>.Instance) )
			{
				if( null != Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain )
				{
					// The tutorial group is chosen by the quest's fix_id when master data exists,
					// and by the raw mission ID otherwise.
					iMissionID = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMain.m_QuestMissionID;
					
					//	クエストマスタの取得
					MasterDataQuest pQuestParam = MasterDataUtil.GetQuestParamFromID(iMissionID);
					if( null != pQuestParam )
					{
						//	IDチェックに実装してあるFix_IDに置き換える
						iMissionID = pQuestParam.fix_id;
					}
				}
			}
			//	タイル生成処理
			Singleton<FieldManager>.Instance.CreateFieldArea( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild );

			//	初期手配置
			if( (1==iMissionID) || (3==iMissionID) || (5==iMissionID) )
			{
				// fix_id 1, 3 or 5 activate the quest-start tutorial group, and 2, 4 or 6 the
				// evolution group; any other ID activates neither.
				Singleton<TutorialManager>.Instance.TutorialGroupActive( TUTORIAL_GROUP.GROUP_INGAME_QUESTIN );
			}
			if( (2==iMissionID) || (4==iMissionID) || (6==iMissionID) )
			{
				Singleton<TutorialManager>.Instance.TutorialGroupActive( TUTORIAL_GROUP.GROUP_INGAME_EVOL );
			}
		}
		else	//	普通の処理
		{
			//	タイル生成処理
			Singleton<FieldManager>.Instance.CreateFieldArea( Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild );

		}


		//	階数の初期化処理
		m_QuestFloor = Singleton<FieldManager>.Instance.startFloor;
		//	弱化パネルで途中終了からの復帰
		if (Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore != null)
		{
			// A restore record overrides FieldManager's start floor with the floor that was saved.
			m_QuestFloor = Singleton<SceneGoesParam>.Instance.m_SceneGoesParamToGameMainRestore.m_QuestFloor;
		}


		// Read after CreateFieldArea so the maximum reflects the field just built.
		m_QuestFloorMax = Singleton<FieldManager>.Instance.GetFieldAreaMax();

		//	切り替え
		m_FloorSwitchParam = new InGameFloorSwitch[2];
		// Both switch slots must exist before FloorSwitchRequestStartQuest is called.
		m_FloorSwitchParam[0] = new InGameFloorSwitch();
		m_FloorSwitchParam[1] = new InGameFloorSwitch();

		//	初期化
		FloorSwitchRequestStartQuest();

		// These UI references are taken only after the quest start is requested, at the end of
		// setup.
		m_PartyDetailWindow = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyDetailWindow;
		m_PartyDetailCollision = Singleton<SceneObjReferGameMain>.Instance.m_UIInstancePartyDetailCollision;

		//	次処理に移行する
		return m_InGameStepArray[(int)m_InGameStep + 1];
	}
}
