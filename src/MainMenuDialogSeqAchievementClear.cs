/*
 * Drives the achievement-clear dialog. When the layout switcher activates it, the dialog looks up
 * the cleared achievement whose id is held in MainMenuParam.m_AchievementClear_FixID. From the
 * first present id it fills the mission text, a reward line and an icon, and it keeps the
 * achievement's category. Once the switch transition allows updates, the back button, Yes and No
 * each play a sound and set the answer flags. Each also deletes the stored achievement from
 * ResidentParam, zeroes the id and closes through DialogEnd. Only Yes copies the category into
 * m_AchievementList_Category_Bf.
 */
using UnityEngine;

public class MainMenuDialogSeqAchievementClear : LayoutSwitchSeq
{
	//================================================================
	//	定数
	//================================================================
	//	リンクオブジェクト番号
	private const int LINKER_BUTTON_YES			= 0;
	/// <summary>
	/// Indices into m_LinkerObject; Start fills each slot by looking up a child by name.
	/// </summary>
	private const int LINKER_BUTTON_NO			= 1;
	private const int LINKER_DIALOG_TITLE		= 2;
	private const int LINKER_DIALOG_MESSAGE		= 3;
	private const int LINKER_DIALOG_MISSION		= 4;
	private const int LINKER_DIALOG_PRESENT_ICON= 5;
	private const int LINKER_MAX				= 6;

	//================================================================
	//	メンバ変数
	//================================================================
	int		m_AchievementCate;
	/// <summary>
	/// Holds LINKER_MAX slots. Update compares the button entries by reference against the released
	/// touch object, and the rest are label and icon targets.
	/// </summary>
	GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];	//	リンクオブジェクト配列(UILabel)

	//================================================================
	//	初期化
	//================================================================
	//	初期化
	protected override void Start()
	{
		//	レイヤ設定
		base.Start();
		//	リンク先オブジェクト取得
		m_LinkerObject[LINKER_BUTTON_YES]		= UnityUtil.GetChildNode(this.gameObject, "ButtonYes"		);
		m_LinkerObject[LINKER_BUTTON_NO]		= UnityUtil.GetChildNode(this.gameObject, "ButtonNo"		);
		m_LinkerObject[LINKER_DIALOG_TITLE]		= UnityUtil.GetChildNode(this.gameObject, "DialogTitle"		);
		// Reward and mission texts use a two-level lookup, the ElemValue child under GroupReward
		// or GroupMission.
		m_LinkerObject[LINKER_DIALOG_MESSAGE]	= UnityUtil.GetChildNode(this.gameObject, "GroupReward", "ElemValue"	);
		m_LinkerObject[LINKER_DIALOG_MISSION]	= UnityUtil.GetChildNode(this.gameObject, "GroupMission", "ElemValue"	);
		m_LinkerObject[LINKER_DIALOG_PRESENT_ICON]	= UnityUtil.GetChildNode(this.gameObject, "PresentIcon"		);
	}
	
	//================================================================
	//	更新
	//================================================================
	//	更新
	public void Update()
	{
		//	レイヤ表示切り替え更新。表示遷移中は更新しない
		if( !LayoutSwitchUpdate() )
			return;

		//	ボタン入力キャンセル
		if( Input2DManager.Instance != null && Input2DManager.Instance.m_BackButonInputTrigger ) 
		{
			// The back button takes the same path as No: AnswerOpen false, AnswerWait true.
			SoundUtil.PlaySE(SEID.SE_MENU_RET);
			MainMenuParam.m_AchievementClear_AnswerOpen = false;
			MainMenuParam.m_AchievementClear_AnswerWait = true;
			// The deletion has to run before the id is zeroed, because it is keyed by that id.
			ResidentParam.DelAchievementClear( MainMenuParam.m_AchievementClear_FixID );
			MainMenuParam.m_AchievementClear_FixID = 0;
			Singleton<MainMenuDialogManager>.Instance.DialogEnd();
		}
		
		// Yes and No react only when a released object exists and the release trigger flag is set.
		// Any other released object is ignored.
		if( Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger ) 
		{
			//	はいボタン
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_BUTTON_YES ] )
			{
				SoundUtil.PlaySE(SEID.SE_MENU_OK);
				// The category comes from the last activation. It keeps its earlier value, or 0 on
				// first use, if that activation returned early or found no present ids.
				MainMenuParam.m_AchievementList_Category_Bf = (uint)m_AchievementCate;
				MainMenuParam.m_AchievementClear_AnswerOpen = true;
				MainMenuParam.m_AchievementClear_AnswerWait = false;
				ResidentParam.DelAchievementClear( MainMenuParam.m_AchievementClear_FixID );
				MainMenuParam.m_AchievementClear_FixID = 0;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}

			//	いいえボタン
			if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[ LINKER_BUTTON_NO ] )
			{
				SoundUtil.PlaySE(SEID.SE_MENU_RET);
				MainMenuParam.m_AchievementClear_AnswerOpen = false;
				MainMenuParam.m_AchievementClear_AnswerWait = true;
				ResidentParam.DelAchievementClear( MainMenuParam.m_AchievementClear_FixID );
				MainMenuParam.m_AchievementClear_FixID = 0;
				Singleton<MainMenuDialogManager>.Instance.DialogEnd();
			}
		}
	}

	//================================================================
	//	切替
	//================================================================
	//	表示切り替わり時に呼ばれる仮想関数
	protected override void LayoutSwitchSetting(bool bActive)
	{
		// The base handling runs first. Deactivation stops here and leaves the labels and the icon
		// as they were.
		base.LayoutSwitchSetting(bActive);

		//	オブジェクトを持っていない場合は非表示のタイミング
		if( !bActive )
			return;

		//	クリア情報取得
		ServerDataDefine.PacketAchievement wData = ResidentParam.GetAchievementClear( MainMenuParam.m_AchievementClear_FixID );
		// With no stored data for the id, the dialog stays up with its previous contents and
		// m_AchievementCate is not updated.
		if( wData == null ){
			Debug.LogError( "Achievement Error!" );
			return;
		}

		//	星再生
		SoundUtil.PlaySE(SEID.SE_MM_B05_RARE_STAR_PUT);
		// Only present_ids[0] drives the text and the icon. The total count is used only for unit
		// rewards.
		if( wData.present_ids == null || wData.present_ids.Length <= 0 )
		{
			//	error
			Debug.LogError( "AchievementMaster.present_ids None!" );
		}else{
			//	placement, first.
			MasterDataPresent PresentParam = MasterDataUtil.GetPresentParamFromID(wData.present_ids[ 0 ]);
			if( PresentParam != null )
			{

				UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_MISSION], wData.draw_msg );

				string sReward = string.Empty;
				// Maps present_type to a text key formatted with present_param1. Types 6, 0, 4 or
				// any other unlisted type leave the reward text empty. For example, type 1 with
				// present_param1 500 formats the coin text with 500.
				switch( PresentParam.present_type )
				{
				case 1: sReward = string.Format( GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_COIN"		), PresentParam.present_param1											);		break;
				case 2: sReward = string.Format( GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_FP"			), PresentParam.present_param1											);		break;
				case 3: sReward = string.Format( GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TIP"			), PresentParam.present_param1											);		break;
				case 5: sReward = string.Format( GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TIP"			), PresentParam.present_param1											);		break;
				case 6: sReward = string.Empty;																																						break;
				// With three present ids whose first is a unit, the text shows that unit's name
				// and the count 3.
				case 7:	if( wData.present_ids.Length > 1 ){
							sReward = string.Format( GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_UNIT_CNT"), MasterDataUtil.GetCharaNameFromID((uint)PresentParam.present_param1), wData.present_ids.Length );
						}else{
							sReward = string.Format( GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_UNIT"	), MasterDataUtil.GetCharaNameFromID((uint)PresentParam.present_param1)						);
						}																																											break;
				case 8: sReward = string.Format( GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_TICKET"		), PresentParam.present_param1							);		break;
				case 9: sReward = string.Format( GameTextUtil.GetText("ACHIEVEMENT_BONUS_SHORT_PARTY_PRESET"),PresentParam.present_param1											);		break;
				}
				UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_DIALOG_MESSAGE], sReward );

				//	アイコン表示
				string sIconSpriteName = "zenvitia_icon";
				// The main menu atlas is the default. Only type 7 switches to a character icon
				// atlas and sprite chosen by the character's fix_id.
				UIAtlas wIconAtlas = Singleton<SceneObjReferMainMenu>.Instance.m_MainMenuAtlas;
				// Types not listed, such as 4, keep the default sprite name set above.
				switch( PresentParam.present_type )
				{
				case 0: sIconSpriteName = "zenvitia_icon";										break;
				case 1: sIconSpriteName = "coin_icon";											break;
				case 2: sIconSpriteName = "friend_point_icon";									break;
				case 3: sIconSpriteName = "tip_icon";											break;
				case 5: sIconSpriteName = "tip_icon";											break;
				case 6: sIconSpriteName = "divine1";											break;
				case 8: sIconSpriteName = "casino_ticket";										break;
				case 9: sIconSpriteName = "divine1";											break;
				case 7:
					MasterDataParamChara wCharaParam = MasterDataUtil.GetCharaParamFromID( (uint)PresentParam.present_param1 );
					wIconAtlas = ResidentResourceUtil.GetCharaIconAtlas( wCharaParam.fix_id, false );
					sIconSpriteName = ResidentResourceUtil.GetCharaIconSpriteName( wCharaParam.fix_id );
					break;
				}
				UnityUtil.SetUIAtlasSprite(m_LinkerObject[LINKER_DIALOG_PRESENT_ICON], wIconAtlas,	sIconSpriteName );
			}
			// Set even when the present lookup returned null, since this line sits outside that
			// check.
			m_AchievementCate = wData.category;
		}
	}
}
