/*
 * Holds public references to the dialog root, camera and anchor, the individual dialogs, a screen
 * mask root and a text asset. They sit in a method-less Singleton<SceneObjReferResident> subclass
 * that never assigns or checks them.
 */
using UnityEngine;

public class SceneObjReferResident : Singleton<SceneObjReferResident> {

	public GameObject								m_GameObjDialogRoot					= null;		// ダイアログルート
	public GameObject								m_GameObjDialogCamera				= null;
	public GameObject								m_GameObjDialogAnchor				= null;
	public GameObject								m_GameObjDialog_Empty				= null;		// カラ
	public GameObject								m_GameObjDialog_Shop_AgeVerification= null;
	public GameObject								m_GameObjDialog_Shop_Buy_Select		= null;		// 課金処理
	public GameObject								m_GameObjDialog_Multi				= null;		// ミッション報告
	public GameObject								m_GameObjDialog_Friend				= null;		// ともだち選択
	public GameObject								m_GameObjDialog_Unit				= null;		// ユニット選択

	public GameObject								m_GameObjScreenMaskRoot				= null;
	
	public TextAsset m_Text;
}
