/*
 * Gathers the main menu's scene references as public fields of a class derived from
 * Singleton<SceneObjReferMainMenu>. These cover camera, anchor and fixed-layer objects, enemy
 * shadow materials by element, UI atlases and textures, and character icon objects in six size
 * groups with their overlay parts. They also cover original objects for list rows and debug icons,
 * effect objects, effect prefabs and a footer prefab. The class has no methods, so other code
 * reads each field directly. Nothing here assigns, checks or copies a field, so an unset reference
 * stays null.
 */
using UnityEngine;

public class SceneObjReferMainMenu : Singleton<SceneObjReferMainMenu> {

	/// <summary>
	/// The first eight fields are plain GameObject references to the camera, two anchors, four
	/// fixed layers and the transition object. None is typed more narrowly, so any component on
	/// them has to be fetched by the reader.
	/// </summary>
	public GameObject								m_MainMenuGroupCamera				= null;
	public GameObject								m_MainMenuGroupAnchor				= null;
	public GameObject								m_MainMenuStatusBarAnchor			= null;
	public GameObject								m_MainMenuFixLayerPlayerParam		= null;
	public GameObject								m_MainMenuFixLayerLinker			= null;
	public GameObject								m_MainMenuFixLayerReview			= null;
	public GameObject								m_MainMenuFixLayerAchievementLink	= null;
	public GameObject								m_MainMenuTransition				= null;

	public int m__________________________;

	/// <summary>
	/// Six shadow materials, one per element name (Fire, Water, Wind, Dark, Light, Naught). They
	/// lack the explicit null initializer the GameObject fields have, which changes nothing, since
	/// reference fields default to null.
	/// </summary>
	public Material								m_MaterialEnemyShadowFire;
	public Material								m_MaterialEnemyShadowWater;
	public Material								m_MaterialEnemyShadowWind;
	public Material								m_MaterialEnemyShadowDark;
	public Material								m_MaterialEnemyShadowLight;
	public Material								m_MaterialEnemyShadowNaught;

	public int m_____________________________;

	// UITexture の差し替え用テクスチャ
	public UIAtlas[]								m_MainMenuAtlasArea					= null;
	/// <summary>
	/// This single atlas is separate from the area atlas array on the line above. That array can
	/// hold any number of atlases or be null, so indexing into it is bounded only by its length.
	/// </summary>
	public UIAtlas								m_MainMenuAtlasGacha				= null;

	public UIAtlas								m_MainMenuAtlas						= null;	// GrayToAlpha
	/// <summary>
	/// Kept beside the GrayToAlpha atlas as a separate field; nothing in this class chooses between
	/// the two.
	/// </summary>
	public UIAtlas								m_MainMenuAtlasTexCol				= null;
	
	/// <summary>
	/// Three separate Texture2D slots. Nothing here links them to the atlas fields, so replacing
	/// one texture does not update any UIAtlas.
	/// </summary>
	public Texture2D							m_MainMenuAtlasTexture				= null;
	public Texture2D							m_MainMenuAtlasTextureTrueColor		= null;
	public Texture2D							m_MainMenuAtlasTexturePVRClear		= null;

	public int m______________________________;

	// CharaIcon
	public GameObject							m_CharaIcon080						= null;
	/// <summary>
	/// The 080 group is one base object followed by 25 add-on objects, one per overlay kind. The
	/// same 25 kinds repeat in the 090 and 105 groups, so a kind added to one group is not added to
	/// the others.
	/// </summary>
	public GameObject							m_CharaIcon080_Add_Collide			= null;
	public GameObject							m_CharaIcon080_Add_Favorite			= null;
	public GameObject							m_CharaIcon080_Add_Link				= null;
	public GameObject							m_CharaIcon080_Add_Level			= null;
	public GameObject							m_CharaIcon080_Add_Party			= null;
	public GameObject							m_CharaIcon080_Add_BlendBase		= null;
	public GameObject							m_CharaIcon080_Add_BlendParts		= null;
	public GameObject							m_CharaIcon080_Add_BlendLink		= null;
	public GameObject							m_CharaIcon080_Add_Selected			= null;
	public GameObject							m_CharaIcon080_Add_SelectNG			= null;
	public GameObject							m_CharaIcon080_Add_SelectArea		= null;
	public GameObject							m_CharaIcon080_Add_UserName			= null;
	public GameObject							m_CharaIcon080_Add_FriendPt			= null;
	public GameObject							m_CharaIcon080_Add_FriendHelper		= null;
	public GameObject							m_CharaIcon080_Add_FriendPremium	= null;
	public GameObject							m_CharaIcon080_Add_HaveNot			= null;
	public GameObject							m_CharaIcon080_Add_Sale				= null;
	public GameObject							m_CharaIcon080_Add_QuestID			= null;
	public GameObject							m_CharaIcon080_Add_QuestClear		= null;
	public GameObject							m_CharaIcon080_Add_QuestWanted		= null;
	public GameObject							m_CharaIcon080_Add_Question			= null;
	public GameObject							m_CharaIcon080_Add_FriendStateWaitMe= null;
	public GameObject							m_CharaIcon080_Add_FriendStateWaitHim=null;
	public GameObject							m_CharaIcon080_Add_FilterNG			= null;
	public GameObject							m_CharaIcon080_Add_Msg				= null;
	public int m______;
	/// <summary>
	/// The 090 group is the only one with a second base object (the _2L field). Its add-on list
	/// otherwise matches the 080 group field for field.
	/// </summary>
	public GameObject							m_CharaIcon090						= null;
	public GameObject							m_CharaIcon090_2L					= null;
	public GameObject							m_CharaIcon090_Add_Collide			= null;
	public GameObject							m_CharaIcon090_Add_Favorite			= null;
	public GameObject							m_CharaIcon090_Add_Link				= null;
	public GameObject							m_CharaIcon090_Add_Level			= null;
	public GameObject							m_CharaIcon090_Add_Party			= null;
	public GameObject							m_CharaIcon090_Add_BlendBase		= null;
	public GameObject							m_CharaIcon090_Add_BlendParts		= null;
	public GameObject							m_CharaIcon090_Add_BlendLink		= null;
	public GameObject							m_CharaIcon090_Add_Selected			= null;
	public GameObject							m_CharaIcon090_Add_SelectNG			= null;
	public GameObject							m_CharaIcon090_Add_SelectArea		= null;
	public GameObject							m_CharaIcon090_Add_UserName			= null;
	public GameObject							m_CharaIcon090_Add_FriendPt			= null;
	public GameObject							m_CharaIcon090_Add_FriendHelper		= null;
	public GameObject							m_CharaIcon090_Add_FriendPremium	= null;
	public GameObject							m_CharaIcon090_Add_HaveNot			= null;
	public GameObject							m_CharaIcon090_Add_Sale				= null;
	public GameObject							m_CharaIcon090_Add_QuestID			= null;
	public GameObject							m_CharaIcon090_Add_QuestClear		= null;
	public GameObject							m_CharaIcon090_Add_QuestWanted		= null;
	public GameObject							m_CharaIcon090_Add_Question			= null;
	public GameObject							m_CharaIcon090_Add_FriendStateWaitMe= null;
	public GameObject							m_CharaIcon090_Add_FriendStateWaitHim=null;
	public GameObject							m_CharaIcon090_Add_FilterNG			= null;
	public GameObject							m_CharaIcon090_Add_Msg				= null;
	public int m_______;
	/// <summary>
	/// The 105 group mirrors the 080 group: one base object and the same 25 add-ons in the same
	/// order.
	/// </summary>
	public GameObject							m_CharaIcon105						= null;
	public GameObject							m_CharaIcon105_Add_Collide			= null;
	public GameObject							m_CharaIcon105_Add_Favorite			= null;
	public GameObject							m_CharaIcon105_Add_Link				= null;
	public GameObject							m_CharaIcon105_Add_Level			= null;
	public GameObject							m_CharaIcon105_Add_Party			= null;
	public GameObject							m_CharaIcon105_Add_BlendBase		= null;
	public GameObject							m_CharaIcon105_Add_BlendParts		= null;
	public GameObject							m_CharaIcon105_Add_BlendLink		= null;
	public GameObject							m_CharaIcon105_Add_Selected			= null;
	public GameObject							m_CharaIcon105_Add_SelectNG			= null;
	public GameObject							m_CharaIcon105_Add_SelectArea		= null;
	public GameObject							m_CharaIcon105_Add_UserName			= null;
	public GameObject							m_CharaIcon105_Add_FriendPt			= null;
	public GameObject							m_CharaIcon105_Add_FriendHelper		= null;
	public GameObject							m_CharaIcon105_Add_FriendPremium	= null;
	public GameObject							m_CharaIcon105_Add_HaveNot			= null;
	public GameObject							m_CharaIcon105_Add_Sale				= null;
	public GameObject							m_CharaIcon105_Add_QuestID			= null;
	public GameObject							m_CharaIcon105_Add_QuestClear		= null;
	public GameObject							m_CharaIcon105_Add_QuestWanted		= null;
	public GameObject							m_CharaIcon105_Add_Question			= null;
	public GameObject							m_CharaIcon105_Add_FriendStateWaitMe= null;
	public GameObject							m_CharaIcon105_Add_FriendStateWaitHim=null;
	public GameObject							m_CharaIcon105_Add_FilterNG			= null;
	public GameObject							m_CharaIcon105_Add_Msg				= null;
	public int m____________;
	/// <summary>
	/// The 051 group has only a base object and a SelectNG add-on. Any other overlay kind has no
	/// field at this size.
	/// </summary>
	public GameObject							m_CharaIcon051						= null;
	public GameObject							m_CharaIcon051_Add_SelectNG			= null;
	public int m________;
	/// <summary>
	/// The 064 group has 20 add-ons. It lacks FriendPt, FriendHelper, FriendPremium, QuestID,
	/// QuestClear and QuestWanted, and it adds SelectArea_Purple, which only the 064 and 084 groups
	/// have.
	/// </summary>
	public GameObject							m_CharaIcon064						= null;
	public GameObject							m_CharaIcon064_Add_Collide			= null;
	public GameObject							m_CharaIcon064_Add_Favorite			= null;
	public GameObject							m_CharaIcon064_Add_Link				= null;
	public GameObject							m_CharaIcon064_Add_Level			= null;
	public GameObject							m_CharaIcon064_Add_Party			= null;
	public GameObject							m_CharaIcon064_Add_BlendBase		= null;
	public GameObject							m_CharaIcon064_Add_BlendParts		= null;
	public GameObject							m_CharaIcon064_Add_BlendLink		= null;
	public GameObject							m_CharaIcon064_Add_Selected			= null;
	public GameObject							m_CharaIcon064_Add_SelectNG			= null;
	public GameObject							m_CharaIcon064_Add_SelectArea		= null;
	public GameObject							m_CharaIcon064_Add_SelectArea_Purple= null;
	public GameObject							m_CharaIcon064_Add_UserName			= null;
	public GameObject							m_CharaIcon064_Add_HaveNot			= null;
	public GameObject							m_CharaIcon064_Add_Sale				= null;
	public GameObject							m_CharaIcon064_Add_Question			= null;
	public GameObject							m_CharaIcon064_Add_FriendStateWaitMe= null;
	public GameObject							m_CharaIcon064_Add_FriendStateWaitHim=null;
	public GameObject							m_CharaIcon064_Add_FilterNG			= null;
	public GameObject							m_CharaIcon064_Add_Msg				= null;
	public int m_________;
	/// <summary>
	/// The 084 group has 21 add-ons. It keeps the three friend parts but lacks QuestID, QuestClear,
	/// QuestWanted and both FriendStateWait parts, and it adds SelectArea_Purple.
	/// </summary>
	public GameObject							m_CharaIcon084						= null;
	public GameObject							m_CharaIcon084_Add_Collide			= null;
	public GameObject							m_CharaIcon084_Add_Favorite			= null;
	public GameObject							m_CharaIcon084_Add_Link				= null;
	public GameObject							m_CharaIcon084_Add_Level			= null;
	public GameObject							m_CharaIcon084_Add_Party			= null;
	public GameObject							m_CharaIcon084_Add_BlendBase		= null;
	public GameObject							m_CharaIcon084_Add_BlendParts		= null;
	public GameObject							m_CharaIcon084_Add_BlendLink		= null;
	public GameObject							m_CharaIcon084_Add_Selected			= null;
	public GameObject							m_CharaIcon084_Add_SelectNG			= null;
	public GameObject							m_CharaIcon084_Add_SelectArea		= null;
	public GameObject							m_CharaIcon084_Add_SelectArea_Purple= null;
	public GameObject							m_CharaIcon084_Add_UserName			= null;
	public GameObject							m_CharaIcon084_Add_FriendPt			= null;
	public GameObject							m_CharaIcon084_Add_FriendHelper		= null;
	public GameObject							m_CharaIcon084_Add_FriendPremium	= null;
	public GameObject							m_CharaIcon084_Add_HaveNot			= null;
	public GameObject							m_CharaIcon084_Add_Sale				= null;
	public GameObject							m_CharaIcon084_Add_Question			= null;
	public GameObject							m_CharaIcon084_Add_FilterNG			= null;
	public GameObject							m_CharaIcon084_Add_Msg				= null;
	public int m___________;

	// イベントスケジュールリスト要素用のオリジナルオブジェクト
	public GameObject							m_OriginObjEventScheduleList		= null;

	// 実績リスト要素用のオリジナルオブジェクト
	public GameObject							m_OriginObjAchivementList			= null;

	// クエスト選択画面要素用のオリジナルオブジェクト
	public GameObject							m_OriginObjQuestSelectAreaCate		= null;	// エリアカテゴリ
	public GameObject							m_OriginObjQuestSelectArea			= null;	// エリア
	public GameObject							m_OriginObjQuestSelectQuest			= null;	// クエスト

	// ソート要素用のオリジナルオブジェクト
	public GameObject							m_OriginObjSortElem					= null;
	/// <summary>
	/// An empty original object listed beside the sort element. It is its own field; the class
	/// applies no fallback to it when m_OriginObjSortElem is null.
	/// </summary>
	public GameObject							m_OriginObjEmpty					= null;

	public GameObject							m_OriginObjSelectArea				= null;
	public GameObject							m_OriginObjSelectHelp				= null;
	public GameObject							m_OriginObjPresent					= null;
	public GameObject							m_OriginObjMonthlyPresent			= null;
	public GameObject							m_OriginObjMonthlyMark				= null;
	public GameObject							m_OriginObjGettingUnit				= null;
	public GameObject							m_OriginObjEvolCutinFriend			= null;
	public GameObject							m_OriginObjEvolCutinParts			= null;

	// ガチャホーム要素用のオリジナルオブジェクト
	public GameObject							m_OriginObjGachaItem				= null;

	// デバッグメニュー用の要素オブジェクト
	public GameObject							m_OriginObjDebugSelectQuest			= null;	// クエストリスト選択
	public GameObject							m_OriginObjDebugAreaIcon			= null;	// エリア用テクスチャをはっつけるやつ
	public GameObject							m_OriginObjDebugUnitIcon			= null;	// ユニット用テクスチャをはっつけるやつ
	public GameObject							m_OriginObjDebugPanelIcon			= null;	// パネル用テクスチャをはっつけるやつ

	// エフェクト
	public GameObject							m_EffectEvolCutinFriend				= null;
	/// <summary>
	/// With the field above, these share the EvolCutin Friend and Parts names of two original
	/// objects further up. They are separate fields, so setting one pair leaves the other
	/// untouched.
	/// </summary>
	public GameObject							m_EffectEvolCutinParts				= null;
	public GameObject							m_EffectEvolFix						= null;
	public GameObject							m_EffectLevelUp						= null;
	public GameObject							m_EffectLevelUpGauge				= null;
	public GameObject							m_EffectSkillLevelUp				= null;
	public GameObject							m_EffectLinkOn						= null;
	public GameObject							m_EffectRankUp						= null;
	/// <summary>
	/// LevelUp and RankUp each come with a Gauge variant, and the button-active effect comes in M
	/// and S sizes. Each variant is its own field.
	/// </summary>
	public GameObject							m_EffectRankUpGauge					= null;
	public GameObject							m_EffectButtonActiveM				= null;
	public GameObject							m_EffectButtonActiveS				= null;

	public int m_______________________________;

	// エフェクトプレファブ
	public GameObject							m_EffectPrefabGachaRare1			= null;
	/// <summary>
	/// With the field above, these are six numbered rarity prefabs held as separate fields rather
	/// than an array. No field exists for 0 or for 7, so a numbered lookup outside 1 to 6 has
	/// nothing here to use.
	/// </summary>
	public GameObject							m_EffectPrefabGachaRare2			= null;
	public GameObject							m_EffectPrefabGachaRare3			= null;
	public GameObject							m_EffectPrefabGachaRare4			= null;
	public GameObject							m_EffectPrefabGachaRare5			= null;
	public GameObject							m_EffectPrefabGachaRare6			= null;
	/// <summary>
	/// ToUnit and ToUnitNew are separate prefabs, as are the two Answer prefabs, and nothing in
	/// this class picks one over the other.
	/// </summary>
	public GameObject							m_EffectPrefabGachaToUnit			= null;
	public GameObject							m_EffectPrefabGachaToUnitNew		= null;
	public GameObject							m_EffectPrefabGachaAnswerToPiece	= null;
	public GameObject							m_EffectPrefabGachaAnswerToUnit		= null;
	public GameObject							m_EffectPrefabFriendSelect			= null;

	public int m________________________________;

	// フッタープレファブ
	public GameObject							m_FooterPrefabLinker				= null;
}
