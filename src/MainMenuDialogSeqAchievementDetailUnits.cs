/*
 * Extends the achievement detail dialog with six icons for the required units. Start first runs
 * the base lookups, then finds the nodes TermsIcon1 to TermsIcon6 and attaches a
 * MainMenuPartsCharaIcon with an empty-slot sprite to each one. On activation, after the base
 * setup, the same achievement lookup is repeated. achievement_param_1 to achievement_param_6 are
 * read as character IDs for the six slots, and counter is read as a bit mask that decides which
 * slots lose their question mark.
 */
using UnityEngine;
using ServerDataDefine;

public class MainMenuDialogSeqAchievementDetailUnits : MainMenuDialogSeqAchievementDetail
{
	// インスペクタ参照用
	private const int LINKER_DIALOG_TERMS_ICON_1 = 0;
	private const int LINKER_DIALOG_TERMS_ICON_2 = 1;
	private const int LINKER_DIALOG_TERMS_ICON_3 = 2;
	private const int LINKER_DIALOG_TERMS_ICON_4 = 3;
	private const int LINKER_DIALOG_TERMS_ICON_5 = 4;
	private const int LINKER_DIALOG_TERMS_ICON_6 = 5;
	/// <summary>
	/// This is separate from the base class's private LINKER_MAX and sizes m_IconLinker only.
	/// </summary>
	private const int LINKER_MAX = 6;

	// Local Members
	private MainMenuPartsCharaIcon m_Terms_Icon_1 = null;
	private MainMenuPartsCharaIcon m_Terms_Icon_2 = null;
	private MainMenuPartsCharaIcon m_Terms_Icon_3 = null;
	private MainMenuPartsCharaIcon m_Terms_Icon_4 = null;
	private MainMenuPartsCharaIcon m_Terms_Icon_5 = null;
	private MainMenuPartsCharaIcon m_Terms_Icon_6 = null;
	private GameObject[] m_IconLinker = new GameObject[LINKER_MAX];
	
	// ------------------------------------------------

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		m_IconLinker[LINKER_DIALOG_TERMS_ICON_1] = UnityUtil.GetChildNode( this.gameObject, "TermsIcon1" );
		m_IconLinker[LINKER_DIALOG_TERMS_ICON_2] = UnityUtil.GetChildNode( this.gameObject, "TermsIcon2" );
		m_IconLinker[LINKER_DIALOG_TERMS_ICON_3] = UnityUtil.GetChildNode( this.gameObject, "TermsIcon3" );
		m_IconLinker[LINKER_DIALOG_TERMS_ICON_4] = UnityUtil.GetChildNode( this.gameObject, "TermsIcon4" );
		m_IconLinker[LINKER_DIALOG_TERMS_ICON_5] = UnityUtil.GetChildNode( this.gameObject, "TermsIcon5" );
		m_IconLinker[LINKER_DIALOG_TERMS_ICON_6] = UnityUtil.GetChildNode( this.gameObject, "TermsIcon6" );

		// The icon components are added to the nodes at runtime. The literal indices 0 to 5 match
		// the LINKER_DIALOG_TERMS_ICON_ constants.
		m_Terms_Icon_1 = m_IconLinker[0].AddComponent<MainMenuPartsCharaIcon>();
		m_Terms_Icon_1.m_CharaEmptySprite = "chara_icon_empty";
		m_Terms_Icon_2 = m_IconLinker[1].AddComponent<MainMenuPartsCharaIcon>();
		m_Terms_Icon_2.m_CharaEmptySprite = "chara_icon_empty";
		m_Terms_Icon_3 = m_IconLinker[2].AddComponent<MainMenuPartsCharaIcon>();
		m_Terms_Icon_3.m_CharaEmptySprite = "chara_icon_empty";
		m_Terms_Icon_4 = m_IconLinker[3].AddComponent<MainMenuPartsCharaIcon>();
		m_Terms_Icon_4.m_CharaEmptySprite = "chara_icon_empty";
		m_Terms_Icon_5 = m_IconLinker[4].AddComponent<MainMenuPartsCharaIcon>();
		m_Terms_Icon_5.m_CharaEmptySprite = "chara_icon_empty";
		m_Terms_Icon_6 = m_IconLinker[5].AddComponent<MainMenuPartsCharaIcon>();
		m_Terms_Icon_6.m_CharaEmptySprite = "chara_icon_empty";
	}

	// 有効化・無効化切り替わり
	protected override void LayoutSwitchSetting( bool bActive )
	{
		// The base class sets up buttons, labels and the reward before the unit icons are filled
		// in here.
		base.LayoutSwitchSetting( bActive );
		if(bActive == false) return;
		
		// 実績リストの表示
		MasterDataAchievementConverted achievementMaster = MasterDataUtil.GetAchievementParamFromID( MainMenuParam.m_AchievementDetail_FixID, MainMenuParam.m_AchievementList_Category, Singleton<LocalSaveManager>.Instance.LoadFuncSortTypeAchievement() );
		if(achievementMaster == null)
		{
			Debug.LogError( "Achievement Error!" );
			return;
		}

		MainMenuPartsCharaIcon[] iconPartsArray = new MainMenuPartsCharaIcon[]
		{
			m_Terms_Icon_1,
			m_Terms_Icon_2,
			m_Terms_Icon_3,
			m_Terms_Icon_4,
			m_Terms_Icon_5,
			m_Terms_Icon_6
		};

		uint[] termsArray = new uint[]
		{
			achievementMaster.achievement_param_1,
			achievementMaster.achievement_param_2,
			achievementMaster.achievement_param_3,
			achievementMaster.achievement_param_4,
			achievementMaster.achievement_param_5,
			achievementMaster.achievement_param_6
		};

		// Bit n of counter belongs to slot n. For example, a counter of 5 (binary 101) clears the
		// question mark on slots 0 and 2 only.
		uint uRewardBit = achievementMaster.counter;

		for( int uIconLoop = 0; uIconLoop < iconPartsArray.Length; ++uIconLoop )
		{
			uint uCharaID = termsArray[uIconLoop];
			MainMenuPartsCharaIcon pIconParts = iconPartsArray[uIconLoop];

			// A character ID of 0 means the slot has no required unit, so it is emptied and shows
			// no question mark.
			if( uCharaID != 0 )
			{
				// 設定
				pIconParts.SetObjectIcon( uCharaID );
				// The question mark is always set first and then removed if the bit is on, so each
				// activation starts from a known state.
				pIconParts.SetObjectQuestion();

				// ビットがオンならハテナを消す
				if( ( uRewardBit & ( 1 << uIconLoop ) ) != 0 )
				{
					pIconParts.DelObjectQuestion();
				}
			}
			else
			{
				// 条件ユニットが無い枠は空にする
				pIconParts.SetObjectIcon( (MasterDataParamChara)null );
				pIconParts.DelObjectQuestion();
			}
		}
	}
}
