/*
 * Holds the title screen's scene references as public fields of a Singleton<SceneObjReferTitle>
 * subclass. These cover the title camera and anchors, one object per title page, debug API test
 * pages, logo sequence objects, a debug server-select object, a busy dialog and the agreement and
 * policy dialogs. There are no methods, so code that shows a page or dialog reads the matching
 * field directly and gets null if it was never set.
 */
using UnityEngine;

public class SceneObjReferTitle : Singleton<SceneObjReferTitle> {

	public GameObject								m_TitleMenuGroupCamera						= null;
	public GameObject								m_TitleMenuGroupAnchor						= null;
	public GameObject								m_TitleMenuStatusBarAnchor					= null;

	public int m_____________________________;

	/// <summary>
	/// Eighteen page objects, starting with an empty page. They are separate fields rather than a
	/// collection, so adding a page means adding a field here.
	/// </summary>
	public GameObject								m_TitleMenuPageEmpty						= null;
	public GameObject								m_TitleMenuPageAppVersionUp					= null;
	public GameObject								m_TitleMenuPageInformation					= null;
	public GameObject								m_TitleMenuPageInformationDetail			= null;
	public GameObject								m_TitleMenuPageLoadAssetBundle				= null;
	public GameObject								m_TitleMenuPageLoadMasterData				= null;
	public GameObject								m_TitleMenuPageLoadStoreProduct				= null;
	public GameObject								m_TitleMenuPageRestoreChk					= null;
	public GameObject								m_TitleMenuPageUserAuthentication			= null;
	public GameObject								m_TitleMenuPageWaitInput					= null;
	public GameObject								m_TitleMenuPageAssetBundleSelect			= null;
	public GameObject								m_TitleMenuPageAssetBundleSelectFull		= null;
	public GameObject								m_TitleMenuPageAssetBundleAddressSelect		= null;
	public GameObject								m_TitleMenuPageSubMenuList					= null;
	public GameObject								m_TitleMenuPageTransferMenu					= null;
	public GameObject								m_TitleMenuPageTransferOrder				= null;
	public GameObject								m_TitleMenuPageTransferExec					= null;
	public GameObject								m_TitleMenuPageLocalMasterClear				= null;

	public int m______________________________;

	/// <summary>
	/// Three debug API test pages numbered in steps of ten: 000, 010 and 020.
	/// </summary>
	public GameObject								m_TitleMenuPageDebugAPITestSelect000		= null;
	public GameObject								m_TitleMenuPageDebugAPITestSelect010		= null;
	public GameObject								m_TitleMenuPageDebugAPITestSelect020		= null;

	public int m_______________________________;

	// ロゴアニメーションシーケンス
	public GameObject								m_TitleLogoSeqEmpty							= null;
	/// <summary>
	/// Besides the empty entry, the logo sequence has an active-logo object and a single numbered
	/// background, 00.
	/// </summary>
	public GameObject								m_TitleLogoSeqLogoActive					= null;
	public GameObject								m_TitleLogoSeqLogoBG_00						= null;

	public int m________________________________;

	// デバッグメニュー用の要素オブジェクト
	public GameObject								m_OriginObjDebugSelectServer				= null;	// サーバー選択

	// 通信中のダイアログ
	public GameObject								m_TitleBusyDialog							= null;

	public int m_________________________________;

	/// <summary>
	/// The agreement, confirmation and return dialogs each have a policy counterpart further down.
	/// Each counterpart is its own field, so the two sets are assigned independently.
	/// </summary>
	public GameObject								m_AgreementDialog							= null;
	public GameObject								m_Webview									= null;
	public GameObject								m_ConfirmationDialog						= null;
	public GameObject								m_ReturnDialog								= null;
	public GameObject								m_PolicyAgreementDialog						= null;
	public GameObject								m_PolicyConfirmationDialog					= null;
	public GameObject								m_PolicyReturnDialog						= null;
}
