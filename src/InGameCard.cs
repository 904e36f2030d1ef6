/*
 * Drives the look of one board panel. It binds the panel to a FieldCell, whose event data and
 * enable flag the read-only properties pass through, and keeps its own panel state and color level
 * beside it. SetupGameCard must run first, because it caches the front and back meshes whose UVs
 * the material setters rewrite to show one sprite from an atlas. Flip and RestoreGameCardParam
 * change the state, and UpdateGameCard then switches the front, back and back-frame renderers on
 * or off to match. Per-renderer material copies made for front faces go into a static list shared
 * by every card, so RemoveMaterial can destroy them together.
 */
using UnityEngine;

public class InGameCard
{
	/// <summary>
	/// Indexed by the cell's display type 1 to 6, so slot 0 holds an empty string;
	/// SetBackPanelMaterial picks the B, Y or R table by cautionLevel.
	/// </summary>
	public static readonly string[] PANEL_SPRITENAME_B		= { string.Empty, "panel_b_1",		"panel_b_2", "panel_b_3", "panel_b_4", "panel_b_5",  "panel_b_6"  };
	public static readonly string[] PANEL_SPRITENAME_Y		= { string.Empty, "panel_y_1",		"panel_y_2", "panel_y_3", "panel_y_4", "panel_y_5",  "panel_y_6"  };
	public static readonly string[] PANEL_SPRITENAME_R		= { string.Empty, "panel_r_1",		"panel_r_2", "panel_r_3", "panel_r_4", "panel_r_5",  "panel_r_6"  };
	public static readonly string   PANEL_SPRITENAME_BLANK	= "panel_blank";
	public static readonly string   PANEL_SPRITENAME_HEART_SP	= "panel_Heart_SP";
	public static readonly string   PANEL_SPRITENAME_QUESTION	= "panel_Question";
	public static readonly string   PANEL_SPRITENAME_ATTENTION	= "panel_Attention";

	public GameObject			card;

	public Mesh					panelFMesh;
	public Mesh					panelBMesh;
	public InGamePanelAnim		reverseAnim; //カードに付いてるInGamePanelAnim.Script

	private static Quaternion	defaultRotation = new Quaternion(0, 0, 0, 0);
	private string				strKey			= "town_key";
	private string				strBox			= "town_box";
	private EINGAME_PANEL_STATE	panelState = EINGAME_PANEL_STATE.eINGAME_PANEL_STATE_NONE;
	/// <summary>
	/// Shared by every card; holds the material copies made for non-shared front faces until
	/// RemoveMaterial destroys them.
	/// </summary>
	private static TemplateList< Material >	materialList = null;

	/// <summary>
	/// Current color level, held between cautionLevelBase and 4 by AddCautionLevel; panelColor
	/// reports this value, not the cell's color.
	/// </summary>
	public int					cautionLevel;
	public int					cautionLevelBase;

	public int nCellX = 0;
	public int nCellZ = 0;
	/// <summary>
	/// Bound by SetupGameCardParam. While it is null, the properties below return 0 or false and
	/// the update methods that check it do nothing.
	/// </summary>
	private FieldCell			fieldCell = null;



	/// <summary>
	/// Destroys each recorded material and drops the list, so the next AddMaterial starts a fresh
	/// one; returns at once when nothing was recorded.
	/// </summary>
	public static void RemoveMaterial()
	{
		if( materialList == null )
		{
			return;
		}

		// Walks m_BufferSize entries and skips slots that are already null.
		for( int i = 0; i < materialList.m_BufferSize; i++ )
		{
			if( materialList[ i ] == null )
			{
				continue;
			}

			Object.Destroy( materialList[ i ] );
			materialList[ i ] = null;
		}
		materialList = null;
	}



	/// <summary>
	/// Null materials are ignored; the shared list is created on first use.
	/// </summary>
	private void AddMaterial( Material mat )
	{
		if( mat == null )
		{
			return;
		}

		if( materialList == null )
		{
			materialList = new TemplateList< Material >();
		}

		materialList.Add( mat );
	}



	/// <summary>
	/// Reads through to the bound cell on every call, so it follows later changes to that cell;
	/// returns 0 when no cell is bound.
	/// </summary>
	public int panelEventParam //セルイベントパラメータ
	{
		get
		{
			if (fieldCell == null)
			{
				return 0;
			}
			else
			{
				return fieldCell.m_CellEventParam;
			}
		}
	}



	/// <summary>
	/// Same cell field that SetFrontPanelMaterial switches on to choose the front sprite.
	/// </summary>
	public int panelType //パネルタイプ
	{
		get
		{
			if (fieldCell == null)
			{
				return 0;
			}
			else
			{
				return fieldCell.m_CellEventType;
			}
		}
	}



	public int panelColor //パネル色
	{
		get
		{
			return cautionLevel;
		}
	}



	/// <summary>
	/// Display type that SetBackPanelMaterial uses to pick the back sprite; 0 when unbound.
	/// </summary>
	public int panelDisplay //表記用パネルタイプ
	{
		get
		{
			if (fieldCell == null)
			{
				return 0;
			}
			else
			{
				return fieldCell.m_CellDisplay;
			}
		}
	}



	public bool cardEnable
	{
		get
		{
			if( fieldCell == null )
			{
				return false;
			}
			else
			{
				return fieldCell.cellEnable;
			}
		}
		// Writes are dropped without error while no cell is bound.
		set
		{
			if (fieldCell == null)
			{
				return;
			}
			else
			{
				fieldCell.cellEnable = value;
			}
		}
	}



	/// <summary>
	/// Caches the front and back meshes from the renderers held by reverseAnim and gives both
	/// renderers the scene's shared panel material. Returns false and skips the remaining steps if
	/// any renderer, filter or mesh is missing.
	/// </summary>
	public bool SetupGameCard(int x, int z, string key, string box)
	{
		MeshRenderer	renderer		= reverseAnim.m_cPanelRendererMesh;
		MeshRenderer	rendererBack	= reverseAnim.m_cPanelRendererMeshBack;
		if( renderer == null || rendererBack == null )
		{
			return false;
		}

		MeshFilter		filterF			= null;
		filterF							= renderer.gameObject.GetComponent< MeshFilter >();
		if( filterF == null )
		{
			return false;
		}
		// Reading MeshFilter.mesh gives this filter its own mesh instance, so the UV writes in the
		// material setters change this card only.
		panelFMesh	= filterF.mesh;

		MeshFilter		filterB			= null;
		filterB							= rendererBack.gameObject.GetComponent< MeshFilter >();
		if( filterB == null )
		{
			return false;
		}
		panelBMesh	= filterB.mesh;

		if( panelFMesh == null || panelBMesh == null )
		{
			return false;
		}

		reverseAnim.m_cPanelRendererMesh.sharedMaterial					= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanel;
		reverseAnim.m_cPanelRendererMeshBack.sharedMaterial				= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanel;

		reverseAnim.m_cPanelRendererMesh.enabled						= true;
		reverseAnim.m_cPanelRendererMeshBack.enabled					= true;

		panelState = EINGAME_PANEL_STATE.eINGAME_PANEL_STATE_NONE;

		// An empty key or box keeps the current name, which starts as the town default;
		// SetFrontPanelMaterial uses these names for key and box cells.
		if( key != string.Empty )
			strKey = key;

		if( box != string.Empty )
			strBox = box;

		return true;
	}



	/// <summary>
	/// The current and base levels both start from the cell's color, so AddCautionLevel can never
	/// push the level below it. A null cell leaves any earlier binding in place.
	/// </summary>
	public void SetupGameCardParam( FieldCell cell )
	{
		if ( cell == null )
		{
			return;
		}

		cautionLevel		= cell.m_Color;
		cautionLevelBase	= cell.m_Color;
		fieldCell			= cell;
	}

	/// <summary>
	/// Flip refreshes renderers only when the state changes, so UpdateGameCard runs again after the
	/// level is set. An enabled card ends in the USED state. The level is stored as given, without
	/// the clamping that AddCautionLevel applies.
	/// </summary>
	public void RestoreGameCardParam( bool card_enable, int caution_level )
	{
		if( fieldCell == null )
		{
			return;
		}

		fieldCell.cellEnable	= card_enable;
		Flip( card_enable );

		cautionLevel			= caution_level;
		UpdateGameCard();
	}



	/// <summary>
	/// Returns the card to the NONE state, resets the panel animation, sets the first child's
	/// rotation and reactivates the card object; UpdateGameCard is not called here.
	/// </summary>
	public void Reset()
	{
		panelState = EINGAME_PANEL_STATE.eINGAME_PANEL_STATE_NONE;

		if(reverseAnim)
		{
			reverseAnim.PanelAnimReset();
		}

		if( card )
		{
			GameObject cardFront = card.transform.GetChild( 0 ).gameObject;
			if(cardFront)
			{
				cardFront.transform.rotation = defaultRotation;
			}
			UnityUtil.SetObjectEnabledOnce( card, true );
		}
	}



	// オブジェイントの更新(表示非表示の設定)
	public void UpdateGameCard()
	{
		// With no bound cell, no renderer is touched.
		if( fieldCell == null )
		{
			return;
		}

		// Animation state 1 turns all three renderers on so both faces can be seen while it runs,
		// whatever the cell's enable flag or the panel state.
		if( reverseAnim != null && reverseAnim.m_PanelAnimationState == 1 )
		{
			//めくり遷移中
			if( reverseAnim.m_cPanelRendererMesh.enabled == false )
				reverseAnim.m_cPanelRendererMesh.enabled = true;

			if( reverseAnim.m_cPanelRendererMeshBack.enabled == false )
				reverseAnim.m_cPanelRendererMeshBack.enabled = true;

			if( reverseAnim.m_cPanelRendererFrameBack.enabled == false )
				reverseAnim.m_cPanelRendererFrameBack.enabled = true;
		}
		else
		{
			// A disabled cell hides all three renderers, overriding the panel state.
			if( fieldCell.cellEnable == false )
			{
				//消えている
				if( reverseAnim.m_cPanelRendererMesh.enabled == true )
					reverseAnim.m_cPanelRendererMesh.enabled = false;

				if( reverseAnim.m_cPanelRendererMeshBack.enabled == true )
					reverseAnim.m_cPanelRendererMeshBack.enabled = false;

				if( reverseAnim.m_cPanelRendererFrameBack.enabled == true )
					reverseAnim.m_cPanelRendererFrameBack.enabled = false;
			}
			else
			{
				// In the USED state the renderers named Back are shown and the Mesh renderer is
				// hidden; the NONE state is the reverse.
				if( panelState == EINGAME_PANEL_STATE.eINGAME_PANEL_STATE_USED )
				{
					// Each flag is read before it is written, so a renderer's enabled value is set
					// only when it actually changes.
					if( reverseAnim.m_cPanelRendererMesh.enabled == true )
						reverseAnim.m_cPanelRendererMesh.enabled = false;

					if( reverseAnim.m_cPanelRendererMeshBack.enabled == false )
						reverseAnim.m_cPanelRendererMeshBack.enabled = true;

					if( reverseAnim.m_cPanelRendererFrameBack.enabled == false )
						reverseAnim.m_cPanelRendererFrameBack.enabled = true;
				}
				else
				{
					if( reverseAnim.m_cPanelRendererMesh.enabled == false )
						reverseAnim.m_cPanelRendererMesh.enabled = true;

					if( reverseAnim.m_cPanelRendererMeshBack.enabled == true )
						reverseAnim.m_cPanelRendererMeshBack.enabled = false;

					if( reverseAnim.m_cPanelRendererFrameBack.enabled == true )
						reverseAnim.m_cPanelRendererFrameBack.enabled = false;
				}
			}
		}
	}



	/// <summary>
	/// Maps true to USED and false to NONE. A call that would not change the state returns without
	/// touching the renderers.
	/// </summary>
	public void Flip(bool flip)
	{
		EINGAME_PANEL_STATE	panelnextstate;

		if (flip)
		{
			panelnextstate = EINGAME_PANEL_STATE.eINGAME_PANEL_STATE_USED;
		}
		else
		{
			panelnextstate = EINGAME_PANEL_STATE.eINGAME_PANEL_STATE_NONE;
		}

		if (panelState == panelnextstate)
		{
			return;
		}

		panelState = panelnextstate;
		UpdateGameCard();
	}


	/// <summary>
	/// True only in the USED state, which UpdateGameCard draws with the back renderers.
	/// </summary>
	public bool IsFront()
	{
		if (panelState == EINGAME_PANEL_STATE.eINGAME_PANEL_STATE_USED)
		{
			return true;
		}
		else
		{
			return false;
		}
	}



	/// <summary>
	/// Adds level, caps the result at 4, then raises it to cautionLevelBase if it is lower. With
	/// base 1 and current 3, adding 3 gives 6, capped to 4; adding -5 gives -2, raised to 1.
	/// Because the floor is applied last, a base above 4 wins over the cap.
	/// </summary>
	public void AddCautionLevel( int level )
	{
		int nextLevel = cautionLevel + level;

		if( nextLevel >= 5 )
		{
			nextLevel = 4; //最大値補正
		}

		if ( nextLevel <= cautionLevelBase )
		{
			nextLevel = cautionLevelBase; //初めの色が下限
		}

		cautionLevel = nextLevel;
	}



	/// <summary>
	/// Puts the blank sprite on the back face. It needs panelBMesh from SetupGameCard. The atlas is
	/// looked up by sprite name; the scene's panel atlas field only decides whether the method
	/// runs.
	/// </summary>
	public void SetBackPanelMaterialBlank()
	{
		if( Singleton< SceneObjReferGameMain >.Instance == null || Singleton< SceneObjReferGameMain >.Instance.m_AtlasObjPanel == null )
		{
			return;
		}

		if( null == reverseAnim.m_cPanelRendererMeshBack )
		{
			return;
		}

		Material		mat					= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanel;
		if( mat == null )
		{
			return;
		}

		//リソースロード時に作成したマテリアルインスタンスを破棄（非常に大事）
		Object.Destroy( reverseAnim.m_cPanelRendererMeshBack.material );
		reverseAnim.m_cPanelRendererMeshBack.material		= null;

		// Clearing and then assigning the shared material leaves the back renderer on the scene's
		// panel material rather than a private copy.
		reverseAnim.m_cPanelRendererMeshBack.sharedMaterial	= null;
		reverseAnim.m_cPanelRendererMeshBack.sharedMaterial	= mat;



		string	spriteName				= PANEL_SPRITENAME_BLANK;

		UIAtlas			atlas			= InGameUtil.GetPanelAtlas( spriteName );
		if( atlas != null )
		{
			UIAtlas.Sprite	sprite			= atlas.GetSprite( spriteName );
			if( sprite != null )
			{
				Vector2 [ ]		uvPoints	= new Vector2[ 4 ];
				// Each UV is an edge of the sprite's inner rect divided by the atlas size, and v
				// is flipped as 1 minus y over height. For xMin 64 in a 256-wide atlas, u is 0.25.
				uvPoints[ 0 ]				= new Vector2( sprite.inner.xMin / atlas.texture.width, 1.0f - sprite.inner.yMax / atlas.texture.height ); // 左下
				uvPoints[ 1 ]				= new Vector2( sprite.inner.xMax / atlas.texture.width, 1.0f - sprite.inner.yMin / atlas.texture.height ); // 右上
				uvPoints[ 2 ]				= new Vector2( sprite.inner.xMax / atlas.texture.width, 1.0f - sprite.inner.yMax / atlas.texture.height ); // 右下
				uvPoints[ 3 ]				= new Vector2( sprite.inner.xMin / atlas.texture.width, 1.0f - sprite.inner.yMin / atlas.texture.height ); // 左上
				panelBMesh.uv				= uvPoints;
			}
		}
	}



	/// <summary>
	/// Chooses the back sprite from the cell's display type. Expect mode shows a colored type
	/// sprite chosen by cautionLevel; the other mode maps a few special types to fixed sprites.
	/// </summary>
	public void SetBackPanelMaterial( FieldCell cell, bool expectMode )
	{
		if( Singleton< SceneObjReferGameMain >.Instance == null || Singleton< SceneObjReferGameMain >.Instance.m_AtlasObjPanel == null )
		{
			return;
		}

		// Returns early if the back renderer has no shared material yet.
		if( null == reverseAnim.m_cPanelRendererMeshBack || null == reverseAnim.m_cPanelRendererMeshBack.sharedMaterial )
		{
			return;
		}


		Material		mat				= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanel;

		int				type			= cell.m_CellDisplay;
		string			spriteName		= string.Empty;

		if( expectMode == true )
		{
			//敵探索
			if( type != 1	&&
				type != 2	&&
				type != 3	&&
				type != 4	&&
				type != 5	&&
				type != 6 )
			{
				return;
			}
			// Level 1 picks the B table, level 2 the Y table, levels 3 and 4 the R table. For type
			// 3 at level 2 the sprite is panel_y_3. Level 0, or any other value, leaves a null
			// name.
			switch( cautionLevel )
			{
			case 0:
				spriteName		= null;
				break;

			case 1:
				spriteName		= PANEL_SPRITENAME_B[ type ];
				break;

			case 2:
				spriteName		= PANEL_SPRITENAME_Y[ type ];
				break;

			case 3:
				spriteName		= PANEL_SPRITENAME_R[ type ];
				break;

			case 4:
				spriteName		= PANEL_SPRITENAME_R[ type ];
				break;

			default:
				spriteName		= null;
				break;
			}

		}
		else
		{
			//キー探索
			switch( type )
			{
			case 7:
				spriteName		= PANEL_SPRITENAME_ATTENTION;
				break;

			case 8:
			case 9:
				spriteName		= PANEL_SPRITENAME_QUESTION;
				break;

			case 10:
				spriteName		= PANEL_SPRITENAME_HEART_SP;
				break;

			// Type 0 and every unlisted type fall back to the blank sprite.
			case 0:
			default:
				spriteName		= PANEL_SPRITENAME_BLANK;
				break;
			}
		}

		// 見えない状態の場合は処理を抜ける
		if( spriteName == string.Empty )
		{
			return;
		}

		UIAtlas.Sprite		sprite		= null;
		// The cached lookup returns the atlas and fills sprite by ref. The UVs are rewritten only
		// when the sprite was found.
		UIAtlas				atlas		= InGameUtil.GetPanelAtlasSpriteCached( spriteName, ref sprite );
		if( sprite != null )
		{
			int				atlas_width		= atlas.texture.width;
			int				atlas_height	= atlas.texture.height;

			Vector2 [ ]		uvPoints		= new Vector2[ 4 ];
			uvPoints[ 0 ]					= new Vector2( sprite.inner.xMin / atlas_width, 1.0f - sprite.inner.yMax / atlas_height ); // 左下
			uvPoints[ 1 ]					= new Vector2( sprite.inner.xMax / atlas_width, 1.0f - sprite.inner.yMin / atlas_height ); // 右上
			uvPoints[ 2 ]					= new Vector2( sprite.inner.xMax / atlas_width, 1.0f - sprite.inner.yMax / atlas_height ); // 右下
			uvPoints[ 3 ]					= new Vector2( sprite.inner.xMin / atlas_width, 1.0f - sprite.inner.yMin / atlas_height ); // 左上
			panelBMesh.uv					= uvPoints;
		}

		// The panel material is set even when no sprite was found, and the earlier UVs stay in
		// place.
		reverseAnim.m_cPanelRendererMeshBack.renderer.sharedMaterial	=  mat;
	}



	/// <summary>
	/// Picks material, atlas and sprite for the front face from the cell's event type. An unlisted
	/// type leaves atlas null, and the method returns without changes. Trap, item and enemy faces
	/// get a per-renderer material copy; the others use a scene-wide shared material.
	/// </summary>
	public void SetFrontPanelMaterial(FieldCell cell)
	{
		string			spriteName			= "panel_blank_frame";
		UIAtlas			atlas				= null;
		Material		mat					= null;
		bool			isSharedMaterial	= true;
		GameObject		meshObj				= reverseAnim.m_cPanelRendererMesh.gameObject;
		if( meshObj == null )
		{
			return;
		}

		switch( cell.m_CellEventType )
		{
		case 0:
		case 1:
			mat					= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanel;
			spriteName			= "panel_blank_frame";
			atlas				= InGameUtil.GetPanelAtlas( spriteName );

			break;

		case 5:
			mat					= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanelKey;
			spriteName			= strKey;
			atlas				= InGameUtil.GetPanelAtlas( spriteName );
			break;

		case 4:
			ServerDataDefine.PacketStructQuestBuild			questBuild				= Singleton< SceneGoesParam >.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild;
			// The trap is looked up in the current quest build by the cell's event param; with no
			// match, the blank frame is shown.
			ServerDataDefine.PacketStructQuestBuildTrap		questBuildTrap			= InGameUtil.GetQuestBuildTrap( questBuild, cell.m_CellEventParam );
			if( questBuildTrap != null )
			{
				spriteName = InGameUtil.GetTrapSpriteName( questBuildTrap.trap_id );
			}
			else
			{
				spriteName = "panel_blank_frame";
			}
			mat					= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanel;
			atlas				= InGameUtil.GetPanelAtlas( spriteName );
			isSharedMaterial	= false;
			break;

		case 2:
			ServerDataDefine.PacketStructQuestBuild			questBuild2				= Singleton< SceneGoesParam >.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild;
			ServerDataDefine.PacketStructQuestBuildItem		questBuildItem			= InGameUtil.GetQuestBuildItem( questBuild2, cell.m_CellEventParam );
			// The box sprite stays as the fallback when the item is missing or its sprite name is
			// empty.
			spriteName			= strBox;
			if( questBuildItem != null )
			{
				string				item_sprite_name		= InGameUtil.GetItemSpriteName( questBuildItem.item_id );
				if( item_sprite_name != string.Empty )
                {
					spriteName	= item_sprite_name;
                }
			}
			mat					= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanel;
			atlas				= InGameUtil.GetPanelAtlas( spriteName );
			isSharedMaterial	= false;
			break;

		case 3:
			uint[]	enemy_list;
			int[]	drop_list;
			ServerDataDefine.PacketStructQuestBuild			questBuild3				= Singleton< SceneGoesParam >.Instance.m_SceneGoesParamToGameMainBuild.m_QuestBuild;
			ServerDataDefine.PacketStructQuestBuildBattle	questBuildBattle		= InGameUtil.GetQuestBuildBattle( questBuild3, cell.m_CellEventParam );
			enemy_list															= null;
			drop_list															= null;

			if( questBuildBattle != null )
			{
				enemy_list	= questBuildBattle.enemy_list;
				drop_list	= questBuildBattle.drop_list;
			}

			if( enemy_list != null && drop_list != null )
			{
				BattleReq		battle = new BattleReq();
				if( battle != null )
				{
					battle.SetupBattleReq( 0, false, 0, false, false, questBuild3, questBuildBattle );
					uint		enemyId		= 0;
					int			i			= 0;
					// Takes the first nonzero enemy id. If every entry is zero, the id stays 0 and
					// the master-data lookup decides what follows.
					for( i = 0; i < enemy_list.Length; i++ )
					{
						if( enemy_list[ i ] == 0 )
						{
							continue;
						}

						enemyId		= enemy_list[ i ];
						break;
					}

					MasterDataParamEnemy		enemy_data		= MasterDataUtil.GetEnemyParamFromID( enemyId );
					if( enemy_data != null )
					{
						MasterDataParamChara		chara_data		= null;
						InGameUtil.GetMasterDataCharaParamChached( enemy_data.chara_id, out chara_data );
						if( chara_data != null )
						{
							//キャラアイコンが存在するAtlasを探す
							string		chara_icon_sprite_name	= ResidentResourceUtil.GetCharaIconSpriteName( chara_data.fix_id );
							UIAtlas		chara_icon_atlas_obj	= null;
							// Uses the first atlas in the array that holds the icon. If none holds
							// it, atlas stays null and the face is left unchanged.
							for( i = 0; i < Singleton< SceneObjReferGameMain >.Instance.m_AtlasObjCharaIconArray.Length; i++ )
							{
								chara_icon_atlas_obj		= Singleton< SceneObjReferGameMain >.Instance.m_AtlasObjCharaIconArray[ i ];
								if( chara_icon_atlas_obj == null )
								{
									continue;
								}

								if( UnityUtil.FindSpriteInAtlas( chara_icon_atlas_obj, chara_icon_sprite_name ) == false )
								{
									continue;
								}

								spriteName			= chara_icon_sprite_name;
								atlas				= chara_icon_atlas_obj;
								mat					= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanelEnemy;
								isSharedMaterial	= false;
								break;
							}
						}
						else
						{
							Debug.LogError( "EnemyMasterData None!! - " + enemy_data.chara_id );
						}
					}
					else
					{
						Debug.LogError( "EnemyMasterData None!! - " + enemyId );
					}
				}
			}
			break;

		case 6:
			mat					= Singleton< SceneObjReferGameMain >.Instance.m_MaterialInstancePanel;
			spriteName			= "heal_sp";
			atlas				= InGameUtil.GetPanelAtlas( spriteName );
			break;
		}

		if( atlas == null || mat == null || spriteName == null )
		{
			return;
		}

		// On the shared path, setting mainTexture changes the single material that every
		// shared-face card uses. Otherwise Renderer.material gives this renderer its own copy,
		// which is recorded so RemoveMaterial can destroy it.
		if( isSharedMaterial == true )
        {
			meshObj.renderer.sharedMaterial				= mat;
			meshObj.renderer.sharedMaterial.mainTexture	= atlas.texture;
        }
		else
		{
			meshObj.renderer.material					= mat;
			meshObj.renderer.material.mainTexture		= atlas.texture;
			AddMaterial( meshObj.renderer.material );
		}

		UIAtlas.Sprite		sprite		= atlas.GetSprite( spriteName );
		if( sprite != null )
		{
			// Each front corner takes the UV that the back layout gives its paired corner, 0 with
			// 1 and 2 with 3, so both u and v are swapped relative to the back face.
			Vector2 [ ]		uvPoints				= new Vector2[ 4 ];
			//フロントは左右が逆
			uvPoints[ 0 ]					= new Vector2( sprite.inner.xMax / atlas.texture.width, 1.0f - sprite.inner.yMin / atlas.texture.height ); // 左下
			uvPoints[ 1 ]					= new Vector2( sprite.inner.xMin / atlas.texture.width, 1.0f - sprite.inner.yMax / atlas.texture.height ); // 右上
			uvPoints[ 2 ]					= new Vector2( sprite.inner.xMin / atlas.texture.width, 1.0f - sprite.inner.yMin / atlas.texture.height ); // 右下
			uvPoints[ 3 ]					= new Vector2( sprite.inner.xMax / atlas.texture.width, 1.0f - sprite.inner.yMax / atlas.texture.height ); // 左上
			panelFMesh.uv					= uvPoints;
		}
	}
}
